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
        /// <summary>
        /// The queue of test bodies that the UI thread runs in order.
        /// </summary>
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            // The thread consumes the queue forever. It is a background thread so it does not keep
            // the process alive, and it is STA as Windows Forms requires.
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
            // The body's exception is caught on the UI thread, so the thread survives. done is
            // always set, and the error is rethrown wrapped on the test's own thread.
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
        /// with this many stand-in boards on the bus, first unplugged to start in their boot ROM
        /// when powerUp is set.</summary>
        public static Form_main Start(bool keepSettings = false, int boards = 1, bool powerUp = false)
        {
            // The scan with zero boards runs before the board count is set, so boards are found
            // afresh when the window starts.
            if (powerUp)
            {
                Environment.SetEnvironmentVariable("DUSB_BOARDS", "0");
                Module1.usb_find_devices();
            }
            Environment.SetEnvironmentVariable("DUSB_BOARDS", boards.ToString());
            if (!keepSettings)
            {
                // Without keepSettings, the last run's setting.ini is removed so the window starts
                // from its defaults.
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
            // At least one DoEvents always runs, with 5 ms sleeps until the time is up.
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
            // The condition is checked before every pump, and the Assert throws "timed out" after
            // 20 seconds.
            var end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Pump(20);
            }
        }

        /// <summary>
        /// Closes every message box that opens while the window is open, and keeps their texts.
        /// </summary>
        public static System.Collections.Generic.List<string> DismissMessages(Form_main form)
        {
            var texts = new System.Collections.Generic.List<string>();
            var seen = new System.Collections.Generic.HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread during pumps, so it can see and close
            // boxes that open while the test waits.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (form.IsDisposed)
                {
                    timer.Dispose();
                    return;
                }
                foreach (var open in System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                {
                    if (!(open is Form_main) && !(open is Form_Led) && open.Visible)
                    {
                        // A box may still be open on a later tick. The seen set records each box's
                        // text only once, while Close is repeated.
                        if (seen.Add(open))
                        {
                            // The private msgbox_text field is used when the box has one, and
                            // otherwise the window caption is used.
                            var text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            texts.Add(text != null ? (string) text.GetValue(open) : open.Text);
                        }
                        open.Close();
                    }
                }
            };
            timer.Start();
            return texts;
        }

        /// <summary>Clicks a button whose work runs on threads, and waits until it is enabled again.</summary>
        public static void ClickAndWait(Form_main form, string handler, string button)
        {
            Click(form, handler);
            // States 3, 4 and 5 count as busy, so the wait also needs a state outside them as well
            // as an enabled button.
            Until(() => Get<Button>(form, button).Enabled && form.GetState() != 3 && form.GetState() != 4 && form.GetState() != 5);
        }

        public static string WriteFile(string name, byte[] bytes)
        {
            var path = Path.Combine(Folder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        public static uint ReadWord(Form_main form, uint address)
        {
            SetText(form, "textBox_TargetAddress", "0x" + address.ToString("X8"));
            // The data box is cleared first so a failed read cannot return the value left by an
            // earlier read.
            SetText(form, "textBox_TargetData", "");
            Click(form, "button_Read_Click");
            return form.GetEditValue(Get<TextBox>(form, "textBox_TargetData"));
        }

        public static T Get<T>(object owner, string name)
        {
            // Only instance fields that are not public are looked up.
            return (T) owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        public static void Click(Form_main form, string handler)
        {
            // Handlers are invoked directly with a null sender and empty event args, then messages
            // are pumped.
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
