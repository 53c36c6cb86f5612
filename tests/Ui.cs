using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using usbtool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DirectUSB.Tests
{
    /// <summary>
    /// Runs test bodies on one UI thread, where the windows live, and reaches their private parts.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
                foreach (var action in Work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static string Folder => AppDomain.CurrentDomain.BaseDirectory;

        public static void Run(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try
                    {
                        body();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        /// <summary>Starts the window as Main does, with or without the settings of a last run, and
        /// with this many stand-in boards on the bus.</summary>
        public static Form_main Start(bool keepSettings = false, int boards = 1)
        {
            Environment.SetEnvironmentVariable("DUSB_BOARDS", boards.ToString());
            if (!keepSettings)
            {
                File.Delete(Path.Combine(Folder, "setting.ini"));
            }
            var form = new Form_main();
            form.Show();
            Pump();
            return form;
        }

        public static void Close(Form_main form)
        {
            form.Close();
            Pump();
        }

        public static void Pump(int milliseconds = 50)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            while (DateTime.Now < end);
        }

        /// <summary>Pumps the window until the condition holds, or fails after 20 seconds.</summary>
        public static void Until(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Pump(20);
            }
        }

        public static T Get<T>(object owner, string name)
        {
            return (T) owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        public static void Click(Form_main form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
            Pump();
        }

        public static string Text(Form_main form, string box)
        {
            return Get<Control>(form, box).Text;
        }

        public static string[] Items(Form_main form, string combo)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(Get<ComboBox>(form, combo).Items), item => item.ToString()));
        }

        public static string Status(Form_main form)
        {
            return Get<TextBox>(form, "textBox_status").Text;
        }

        public static void SetText(Form_main form, string box, string text)
        {
            Get<Control>(form, box).Text = text;
        }
    }
}
