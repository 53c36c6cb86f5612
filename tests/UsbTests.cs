/*
 * Checks connecting, word access and device set-up against simulated boards started through Ui,
 * reading results from the status text, the form state and lamp image indexes, where 1 is taken as
 * a good board and 2 as a failed one. Lamp reads one slot of the per-board lamp array held by the
 * m_dlgLed dialog.
 */
using System.Windows.Forms;
using Xunit;

namespace DirectUSB.Tests
{
    public unsafe class UsbTests
    {
        /// <summary>
        /// Slot is the board index; a slot past the end of the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static int Lamp(Form form, int slot)
        {
            return Ui.Get<Label[]>(Ui.Get<Form>(form, "m_dlgLed"), "m_staticLED")[slot].ImageIndex;
        }

        [Fact]
        public void ConnectTurnsTheLampGreen()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Ui.Click(form, "button_Connect_Click");
                Assert.Equal(1, Ui.Get<Label>(form, "label_LED").ImageIndex);
                Assert.Equal(1, Module1.BRALANIA_USB_Dev_Valid(0));
                // With a single board only label_LED is expected to change and the per-board
                // dialog stays hidden; the three-board test below expects it shown.
                Assert.False(Ui.Get<Form>(form, "m_dlgLed").Visible);
                Ui.Close(form);
                // Closing the form is expected to release the board, so index 0 is no longer valid
                // afterwards.
                Assert.Equal(0, Module1.BRALANIA_USB_Dev_Valid(0));
            });
        }

        [Fact]
        public void ConnectWithThreeBoardsShowsThreeGreenLamps()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(boards: 3);
                Ui.Click(form, "button_Connect_Click");
                Assert.True(Ui.Get<Form>(form, "m_dlgLed").Visible);
                Assert.Equal(new[] { 1, 1, 1 }, new[] { Lamp(form, 0), Lamp(form, 1), Lamp(form, 2) });
                Ui.Close(form);
            });
        }

        [Fact]
        public void WrittenWordReadsBack()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(boards: 2);
                Ui.SetText(form, "textBox_TargetAddress", "0x80000100");
                Ui.SetText(form, "textBox_TargetData", "0x12345678");
                Ui.Click(form, "button_Write_Click");
                // Clearing the box first means the read must put the value back itself; its status
                // line carries the board prefix, here 1 of the two boards.
                Ui.SetText(form, "textBox_TargetData", "");
                Ui.Click(form, "button_Read_Click");
                Assert.Equal("0x12345678", Ui.Text(form, "textBox_TargetData"));
                Assert.Contains("1: 0x80000100: 0x12345678", Ui.Status(form));
                Ui.Close(form);
            });
        }

        [Fact]
        public void DeviceListsThePLLAndTheDRAMWordsOfTheSelectedSets()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(powerUp: true);
                Ui.Get<ComboBox>(form, "comboBox_Freq").SelectedIndex = 1;
                Ui.Get<ComboBox>(form, "comboBox_Core").SelectedIndex = 1;
                Ui.Click(form, "button_Device_Click");
                // Index 1 in both the frequency and core lists picks which PLL and DRAM words are
                // logged; each line carries the prefix "0:" and ends in CRLF.
                Assert.Contains("0: PLL: 0x00150C01\r\n0: CFG: 0x00000A09\r\n0: EXT: 0x00000001\r\n0: MODE: 0x00000532\r\n", Ui.Status(form));
                Assert.Contains("0: DLLO: 0x00000008", Ui.Status(form));
                Ui.Close(form);
            });
        }

        [Fact]
        public void ConnectWithoutBoardsSaysSo()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(boards: 0);
                Ui.Click(form, "button_Connect_Click");
                Assert.Contains("No board found", Ui.Status(form));
                // No board leaves state 0, not the 2 that the failure tests expect.
                Assert.Equal(0, form.GetState());
                Ui.Close(form);
            });
        }

        [Fact]
        public void DRAMSetWithoutCFGFailsTheConnect()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(boards: 2, powerUp: true);
                Ui.Click(form, "button_edit_Click");
                // CFG set to 0 and applied makes the DRAM set-up fail on connect, so board 1's
                // lamp and the main lamp both show 2 and the message names the frequency.
                Ui.SetText(form, "textBox_CFG", "0");
                Ui.Click(form, "button_Apply_Click");
                Ui.Click(form, "button_Connect_Click");
                Assert.Equal(2, Lamp(form, 1));
                Assert.Equal(2, Ui.Get<Label>(form, "label_LED").ImageIndex);
                Assert.Contains("Board 1: DRAM set-up at 200MHz failed", Ui.Status(form));
                Ui.Close(form);
            });
        }

        [Fact]
        public void UnmappedAddressesAndFlashInTheBootROMFail()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(powerUp: true);
                Ui.Click(form, "button_Connect_Click");
                var handle = Module1.BRALANIA_USB_Dev_Get_Handle(0);
                uint data = 7;
                // After connecting with powerUp the board is expected to stay in the ROM state,
                // where the accesses below fail.
                Assert.Equal(_bralania_state.BRALANIA_STATE_ROM, Module1.BRALANIA_USB_Dev_Get_State(0));
                Assert.True(Module1.BRALANIA_USB_Simple_Memory_Read(handle, 0x10000000, &data) < 0);
                Assert.True(Module1.BRALANIA_USB_Memory_Write(0, 0xBC000000, 1) < 0);
                // The 8-byte read runs from 0x81FFFFFC to 0x82000003, across 0x82000000, and must
                // fail; data still holding 7 afterwards shows neither failed read wrote into it.
                Assert.True(Module1.BRALANIA_USB_Bulk_Read(handle, 0x81FFFFFC, (sbyte*) &data, 8) < 0);
                Assert.Equal(7u, data);
                Assert.Contains("Write 0xBC000000 failed", Ui.Status(form));
                Ui.Close(form);
            });
        }
    }
}
