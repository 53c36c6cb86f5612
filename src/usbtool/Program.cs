using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DirectUSB.Tests")]

namespace usbtool
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    internal static unsafe class Program
    {
        /// <summary>
        /// An argument is a firmware file, which the window downloads as soon as it loads.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                Module1.auto_download = true;
                Module1.auto_download_path = (sbyte*) Marshal.StringToHGlobalAnsi(args[0]).ToPointer();
            }
            Application.Run(new Form_main());
        }
    }
}
