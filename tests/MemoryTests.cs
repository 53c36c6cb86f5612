using usbtool;
using Xunit;

namespace DirectUSB.Tests
{
    public class MemoryTests
    {
        private static usbtool.Form_main StartTest(string end, bool random)
        {
            var form = Ui.Start(boards: 2);
            form.SetSA("0x80000000");
            form.SetEA(end);
            form.SetTC("2");
            form.SetRD("0x12345678");
            // SetIC gives the increment, and SetIncrement(1) turns it on.
            form.SetIC("1");
            form.SetIncrement(1);
            form.SetRandom(random ? 1 : 0);
            Ui.ClickAndWait(form, "button_MemoryTest_Click", "button_MemoryTest");
            return form;
        }

        [Fact]
        public void PassesFillTheRangeWithTheIncrementingPattern()
        {
            Ui.Run(() =>
            {
                var form = StartTest("0x80100000", false);
                Assert.Equal(1, form.GetState());
                Assert.Contains("1: Memory test passed: 2 passes over 0x80000000-0x80100000", Ui.Status(form));
                // The last word, 0x800FFFFC, is word 0x3FFFF of the range, so it holds 0x12345678
                // + 0x3FFFF.
                Assert.Equal(0x12345678u + 0x3FFFF, Ui.ReadWord(form, 0x800FFFFC));
                Ui.Close(form);
            });
        }

        [Fact]
        public void RandomMakesANewPatternAndShowsIt()
        {
            Ui.Run(() =>
            {
                var form = StartTest("0x80000100", true);
                // The random pattern is shown in textBox_Random, and the first word of the range
                // must equal it.
                var pattern = form.GetEditValue(Ui.Get<System.Windows.Forms.TextBox>(form, "textBox_Random"));
                Assert.Equal(1, form.GetState());
                Assert.Equal(pattern, Ui.ReadWord(form, 0x80000000));
                Ui.Close(form);
            });
        }

        [Fact]
        public void ARangePastTheDRAMFails()
        {
            Ui.Run(() =>
            {
                var form = StartTest("0x82100000", false);
                Assert.Equal(2, form.GetState());
                // The range runs past the DRAM, and the failing 65536-byte write is the one at
                // 0x82000000.
                Assert.Contains("0: Write of 65536 bytes at 0x82000000 failed", Ui.Status(form));
                Assert.Contains("0: Memory test failed", Ui.Status(form));
                form.SetEA("0x80100000");
                // Zeroing 0xB3010000 on board 0 makes it fail again while board 1 passes, so the
                // state stays 2.
                Module1.BRALANIA_USB_Memory_Write(0, 0xB3010000, 0);
                form.MemTestProcess();
                Assert.Contains("1: Memory test passed", Ui.Status(form));
                Assert.Equal(2, form.GetState());
                // Board 0's register goes back to the value shown in textBox_CFG.
                Module1.BRALANIA_USB_Memory_Write(0, 0xB3010000, form.GetEditValue(Ui.Get<System.Windows.Forms.TextBox>(form, "textBox_CFG")));
                Ui.Close(form);
            });
        }
    }
}
