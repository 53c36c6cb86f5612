/*
 * Checks the main window's start-up, board and DRAM-set selection, set editing, log level
 * filtering, saved settings, the system-menu About entry and hex or decimal edit values.
 * NativeOutput captures what native code writes to descriptor 1 by pointing it at a file in
 * Ui.Folder with dup2, running the action, flushing C stdio and restoring the descriptor saved by
 * dup.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using usbtool;
using Xunit;

namespace DirectUSB.Tests
{
    public unsafe class WindowTests
    {
        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int target);

        [DllImport("libc")]
        private static extern int fflush(IntPtr stream);

        /// <summary>What native code prints on standard output while the action runs.</summary>
        private static string NativeOutput(Action action)
        {
            var path = Path.Combine(Ui.Folder, "stdout.txt");
            var saved = dup(1);
            using (var file = File.Create(path))
            {
                // Casts the FileStream's handle to a descriptor number, which relies on that
                // handle being the file's descriptor on the libc platform these imports load from.
                dup2((int) file.SafeFileHandle.DangerousGetHandle(), 1);
                action();
                // fflush with a null stream flushes every open output stream, so C-buffered text
                // reaches the file before descriptor 1 is restored instead of appearing later on
                // the real standard output.
                fflush(IntPtr.Zero);
                dup2(saved, 1);
            }
            return File.ReadAllText(path);
        }

        [Fact]
        public void StartsWithBoardsAndClosesSavingSettings()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Assert.Equal("DirectUSB", form.Text);
                Assert.Equal(7, Ui.Get<TabControl>(form, "tabControl").TabCount);
                Assert.Equal(0, Ui.Get<Label>(form, "label_LED").ImageIndex);
                Assert.Equal(new[] { "EVB-A", "EVB-B" }, Ui.Items(form, "comboBox_Board"));
                Ui.Close(form);
                Assert.True(File.Exists(Path.Combine(Ui.Folder, "setting.ini")));
            });
        }

        [Fact]
        public void ChoosingABoardListsItsSetsAndShowsTheDRAMSet()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Ui.Get<ComboBox>(form, "comboBox_Board").SelectedIndex = 1;
                Assert.Equal(new[] { "133MHz", "100MHz" }, Ui.Items(form, "comboBox_Freq"));
                Assert.Equal(new[] { "266MHz", "200MHz" }, Ui.Items(form, "comboBox_Core"));
                Assert.Equal("0x00000002", Ui.Text(form, "textBox_ARCH"));
                Assert.Equal("0x00850C20", Ui.Text(form, "textBox_PLL"));
                Ui.Get<ComboBox>(form, "comboBox_Freq").SelectedIndex = 1;
                // The PLL box follows the chosen frequency, and the current chip's dram_set
                // follows its index, here 1.
                Assert.Equal("0x00640C20", Ui.Text(form, "textBox_PLL"));
                Assert.Equal(1u, Module1.BRALANIA_Chip_Get_Current()->dram_set);
                Ui.Close(form);
            });
        }

        [Fact]
        public void EditApplyKeepsTheChangeAndFileRereadsBoardIni()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                var board = Ui.Get<ComboBox>(form, "comboBox_Board");
                Ui.Click(form, "button_edit_Click");
                Assert.True(Ui.Get<TextBox>(form, "textBox_CFG").Enabled);
                Ui.SetText(form, "textBox_CFG", "0x12345678");
                Ui.Click(form, "button_Apply_Click");
                // Switching to another board and back reselects the sets, so the edited CFG
                // surviving shows Apply kept it; button_File then rereads the board ini and brings
                // back 0x00000A09.
                board.SelectedIndex = 1;
                board.SelectedIndex = 0;
                Assert.Equal("0x12345678", Ui.Text(form, "textBox_CFG"));
                Ui.Click(form, "button_File_Click");
                Assert.Equal("0x00000A09", Ui.Text(form, "textBox_CFG"));
                Ui.Close(form);
            });
        }

        [Fact]
        public void LevelDropsMessagesAboveIt()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Ui.Get<ComboBox>(form, "comboBox_Level").SelectedItem = "ERROR";
                Module1.BRALANIA_Log(Module1.BRALANIA_LOG_INFO, "info line");
                Module1.BRALANIA_Log(Module1.BRALANIA_LOG_ERROR, "error line");
                Ui.Get<ComboBox>(form, "comboBox_Level").SelectedItem = "DEBUG";
                Module1.BRALANIA_Log(Module1.BRALANIA_LOG_DEBUG, "debug line");
                // ERROR drops the INFO line but keeps the ERROR one, and the later switch to DEBUG
                // lets the DEBUG line through, each ending in CRLF.
                Assert.DoesNotContain("info line", Ui.Status(form));
                Assert.Contains("error line\r\n", Ui.Status(form));
                Assert.Contains("debug line\r\n", Ui.Status(form));
                var status = Ui.Get<TextBox>(form, "textBox_status");
                status.Clear();
                // Ctrl+C goes to the emptied status box; the test only needs the handler to return
                // without throwing.
                Ui.Call(form, "textBox_status_KeyDown", status, new KeyEventArgs(Keys.Control | Keys.C));
                form.Hide();
                // With the form hidden the message is expected on native standard output, and %20
                // coming through unchanged shows the text is printed as given, not used as a
                // format.
                Assert.EndsWith("fw%20file.bin\r\n", NativeOutput(() => Module1.BRALANIA_Log(Module1.BRALANIA_LOG_ERROR, "fw%20file.bin")));
                Ui.Close(form);
            });
        }

        [Fact]
        public void SettingsComeBackAfterARestartAndDefaultsWithoutThem()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Ui.Get<ComboBox>(form, "comboBox_Level").SelectedItem = "DEBUG";
                Ui.Click(form, "checkBox_Verify_Click");
                form.SetBootLoaderPath(@"\tmp\bld.bin");
                form.SetSA("0x80000000");
                form.SetEA("0x80100000");
                form.SetWriteWithEthernet(1);
                Module1.serial_number = 77;
                Ui.Close(form);

                // keepSettings: true restarts from the setting.ini written by the last close, so
                // level, firmware check, boot loader path, end address, Ethernet flag and serial
                // number come back; the plain Start below begins from INFO, check 0 and an empty
                // path.
                form = Ui.Start(keepSettings: true);
                Assert.Equal("DEBUG", Ui.Text(form, "comboBox_Level"));
                Assert.Equal(1, form.GetCheckFW());
                Assert.Equal(@"\tmp\bld.bin", Ui.Text(form, "comboBox_BootLoader"));
                Assert.Equal(0x80100000u, form.GetEndAddress());
                Assert.Equal(1, form.GetWriteWithEthernet());
                Assert.Equal("77", Ui.Text(form, "textBox_SerialNumber"));
                Ui.Close(form);

                form = Ui.Start();
                Assert.Equal("INFO", Ui.Text(form, "comboBox_Level"));
                Assert.Equal(0, form.GetCheckFW());
                Assert.Equal("", Ui.Text(form, "comboBox_BootLoader"));
                Ui.Close(form);
            });
        }

        [Fact]
        public void SystemMenuAboutOpensTheAboutBox()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Form_About shown = null;
                // The WndProc call below does not return while the About box is open, so this
                // Windows Forms timer, which still ticks in the dialog's message loop, looks for
                // the box every 100 ms, stops itself and clicks OK.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    shown = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<Form_About>(Application.OpenForms));
                    if (shown != null)
                    {
                        timer.Stop();
                        Ui.Get<Button>(shown, "button_ok").PerformClick();
                    }
                };
                timer.Start();
                // 0x112 is the Windows system-command message, sent here with command 101, which
                // the test expects to open the About box.
                var message = Message.Create(form.Handle, 0x112, (IntPtr) 101, IntPtr.Zero);
                Ui.Call(form, "WndProc", message);
                Assert.NotNull(shown);
                Assert.True(shown.IsDisposed);
                Ui.Close(form);
            });
        }

        [Fact]
        public void EditValuesAreHexWith0xOrDecimal()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                var box = Ui.Get<TextBox>(form, "textBox_TargetData");
                // Hex needs a 0x or 0X prefix and takes either letter case, spaces are trimmed,
                // empty or unparsable text gives 0, and 0XFFFFFFFF reaches uint.MaxValue.
                foreach (var (text, value) in new[] { ("0x1f", 31u), (" 42 ", 42u), ("", 0u), ("zz", 0u), ("0XFFFFFFFF", uint.MaxValue) })
                {
                    box.Text = text;
                    Assert.Equal(value, form.GetEditValue(box));
                }
                // SetEditValue writes eight uppercase hex digits after 0x, so 31 becomes
                // 0x0000001F.
                form.SetEditValue(box, 31);
                Assert.Equal("0x0000001F", box.Text);
                Ui.Close(form);
            });
        }
    }
}
