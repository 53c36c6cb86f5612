/*
 * Exercises the MAC tab's Set and Get buttons on boards that start in their boot ROM, so each
 * action first loads the named boot loader. It covers Ethernet and Wi-Fi addresses typed in and
 * USB Ethernet addresses taken line by line from a file. It also checks that one failing board
 * fails the whole run and that malformed text is refused.
 */
using System.Windows.Forms;
using usbtool;
using Xunit;

namespace DirectUSB.Tests
{
    public class MacTests
    {
        /// <summary>Boards in their boot ROM, with a boot loader named but not yet handed over.</summary>
        private static Form_main StartWithBootLoader(int boards = 1)
        {
            var form = Ui.Start(boards: boards, powerUp: true);
            Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("mac-bld.bin", new byte[16]));
            return form;
        }

        [Fact]
        public void SetWritesAndGetReadsBackEachCheckedInterface()
        {
            Ui.Run(() =>
            {
                var form = StartWithBootLoader();
                form.SetWriteWithEthernet(1);
                form.SetWriteWithWIFI(1);
                Ui.SetText(form, "textBox_Ethernet_Input", "00:11:22:33:44:55");
                // The Wi-Fi address uses dashes and is read back with colons, so both separators
                // are accepted.
                Ui.SetText(form, "textBox_WIFI_Input", "00-11-22-33-44-66");
                Ui.ClickAndWait(form, "button_Set_Click", "button_Set");
                Assert.Equal(1, form.GetState());
                // Set first hands the boards the boot loader, which shows up as a load line in the
                // status.
                Assert.Contains("mac-bld.bin: 16 bytes at 0x80000000", Ui.Status(form));
                Ui.SetText(form, "textBox_Ethernet_Input", "");
                Ui.SetText(form, "textBox_WIFI_Input", "");
                Ui.ClickAndWait(form, "button_Get_Click", "button_Get");
                Assert.Equal("00:11:22:33:44:55", Ui.Text(form, "textBox_Ethernet_Input"));
                Assert.Equal("00:11:22:33:44:66", Ui.Text(form, "textBox_WIFI_Input"));
                Assert.Equal(0u, Ui.ReadWord(form, 0xB302000C) >> 16);
                Ui.Close(form);
            });
        }

        [Fact]
        public void USBEthernetChoosesAFileAndEachSetMovesToItsNextLine()
        {
            Ui.Run(() =>
            {
                var form = StartWithBootLoader(2);
                Ui.DismissMessages(form);
                Ui.Get<TabControl>(form, "tabControl").SelectedTab = Ui.Get<TabPage>(form, "tabPage_Mac");
                form.SetWriteWithUSBEthernet(1);
                Ui.Get<RadioButton>(form, "radioButton_USBEthernet_File").Checked = true;
                // The file holds three addresses, one per line.
                Ui.SetText(form, "textBox_USBEthernet_File", Ui.WriteFile("macs.txt", System.Text.Encoding.ASCII.GetBytes("00:AA:BB:CC:DD:01\n00:AA:BB:CC:DD:02\n00:AA:BB:CC:DD:03\n")));
                Ui.Get<Button>(form, "button_USBEthernet").PerformClick();
                Ui.Pump();
                Assert.Equal("00:AA:BB:CC:DD:01", Ui.Text(form, "textBox_USBEthernet_Input"));
                Ui.ClickAndWait(form, "button_Set_Click", "button_Set");
                Ui.Pump();
                Assert.Equal(3, form.GetNumericUpDown(Ui.Get<NumericUpDown>(form, "numericUpDown_USBEthernet")));
                Assert.Equal("00:AA:BB:CC:DD:03", Ui.Text(form, "textBox_USBEthernet_Input"));
                Ui.ReadWord(form, 0xB3020014);
                // Each board's word at 0xB3020014 ends in DD and then 01 or 02, the last two bytes
                // of the address that board received.
                Assert.Contains("0: 0xB3020014: 0x000001DD", Ui.Status(form));
                Assert.Contains("1: 0xB3020014: 0x000002DD", Ui.Status(form));
                Ui.SetText(form, "textBox_USBEthernet_File", Ui.WriteFile("none.txt", new byte[0]));
                Ui.Get<Button>(form, "button_USBEthernet").PerformClick();
                Ui.Pump();
                // An empty file sets the counter to 0.
                Assert.Equal(0, form.GetNumericUpDown(Ui.Get<NumericUpDown>(form, "numericUpDown_USBEthernet")));
                Ui.Close(form);
            });
        }

        [Fact]
        public void ABoardThatFailsFailsSetAndGetWhenALaterBoardPasses()
        {
            Ui.Run(() =>
            {
                var form = StartWithBootLoader(2);
                form.SetWriteWithEthernet(1);
                Ui.SetText(form, "textBox_Ethernet_Input", "00:11:22:33:44:55");
                Ui.Click(form, "button_Connect_Click");
                form.SetupFile(Ui.Get<ComboBox>(form, "comboBox_BootLoader"), 0);
                // Writing 0 to 0xB3010000 on board 0 makes that board fail, while board 1 still
                // succeeds.
                Module1.BRALANIA_USB_Memory_Write(0, 0xB3010000, 0);
                form.WriteMACProcess();
                Assert.Contains("1: MAC 00:11:22:33:44:55 written", Ui.Status(form));
                // The write on board 1 succeeded, yet the overall state is the failure state 2.
                Assert.Equal(2, form.GetState());
                form.ReadMACProcess();
                Assert.Equal(2, form.GetState());
                Ui.Close(form);
            });
        }

        [Fact]
        public void TextThatIsNotSixHexBytesIsRefused()
        {
            Ui.Run(() =>
            {
                var form = StartWithBootLoader();
                form.SetWriteWithEthernet(1);
                // The cases are too few bytes, a non-hex pair, and groups that are not two digits.
                foreach (var text in new[] { "00:11:22", "00:11:22:33:44:GG", "0:11:22:33:44:555" })
                {
                    Ui.SetText(form, "textBox_Ethernet_Input", text);
                    Ui.ClickAndWait(form, "button_Set_Click", "button_Set");
                    Assert.Equal(2, form.GetState());
                    Assert.Contains("\"" + text + "\" is not a MAC address", Ui.Status(form));
                }
                // Image 2 of the LED label is the one shown after a refusal.
                Assert.Equal(2, Ui.Get<Label>(form, "label_LED").ImageIndex);
                Ui.Close(form);
            });
        }
    }
}
