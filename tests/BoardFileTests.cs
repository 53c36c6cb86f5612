/*
 * Checks how board.ini is parsed through the window's File button. Each test writes a board file
 * and clicks the button. It then asserts what Module1 reports about boards, DRAM sets, PLL sets
 * and the current chip's memory words, and restores the shipped file afterwards.
 */
using System.IO;
using Xunit;

namespace DirectUSB.Tests
{
    public unsafe class BoardFileTests
    {
        /// <summary>Reads the given board.ini with the File button, then puts the shipped one back.</summary>
        private static void WithBoardFile(string text, System.Action check)
        {
            var path = Path.Combine(Ui.Folder, "board.ini");
            var shipped = File.ReadAllText(path);
            Ui.Run(() =>
            {
                var form = Ui.Start();
                // The test text goes in only after the window has started. The finally block puts
                // the shipped text back even when a check fails, so later tests see the shipped
                // file.
                File.WriteAllText(path, text);
                try
                {
                    Ui.Click(form, "button_File_Click");
                    check();
                }
                finally
                {
                    File.WriteAllText(path, shipped);
                    Ui.Close(form);
                }
            });
        }

        [Fact]
        public void DefinesNameValuesAndUnknownNamesReadAsZero()
        {
            // BASE and MHZ_A are plain defines, ALIAS names another define, and NO_SUCH_NAME is
            // defined nowhere.
            WithBoardFile("[define]\r\nBASE 0x80000000\r\nMHZ_A 200\r\nALIAS MHZ_A\r\n\r\n[B1]\r\nbase BASE\r\nsize 0x100000\r\ndram ALIAS 1 2 NO_SUCH_NAME\r\ncore MHZ_A\r\n", () =>
            {
                Assert.Equal(1, Module1.BRALANIA_Get_Board_Count());
                Assert.Equal("B1", new string(Module1.BRALANIA_Get_Board_Name(0)));
                Assert.Equal(200, Module1.BRALANIA_Get_DRAMSet_Frequency(0, 0));
                var values = Module1.BRALANIA_Get_DRAMSet_Values(0, 0);
                // ALIAS resolves through MHZ_A to the frequency, so the values start at 1 and 2.
                // The unknown name reads 0, and slot 17, never given, is 0 too.
                Assert.Equal(new uint[] { 1, 2, 0, 0 }, new[] { values[0], values[1], values[2], values[17] });
                Assert.Equal(200, Module1.BRALANIA_Get_PLLSet_Frequency(0, 0));
                var memory = Module1.BRALANIA_Chip_Get_Current()->memory;
                // word[3] is base + size − 1, 0x80000000 + 0x100000 − 1 = 0x800FFFFF, and word[6]
                // is base + size.
                Assert.Equal(new uint[] { 0x80000000, 0x800FFFFF, 0x80000000, 0x800A0000, 0x80100000 },
                    new[] { memory.word[2], memory.word[3], memory.word[4], memory.word[5], memory.word[6] });
            });
        }

        [Fact]
        public void LinesOutsideABoardAndUnknownKeysAreSkipped()
        {
            // The comment and the stray line come before any section, bogus is not a known key,
            // core has an extra 7, and B2 has no lines at all.
            WithBoardFile("; comment\nstray 5\n[B1]\nbogus 1 2\ncore 100 7\n[B2]\n", () =>
            {
                Assert.Equal(2, Module1.BRALANIA_Get_Board_Count());
                Assert.Equal(1, Module1.BRALANIA_Get_PLLSet_Count(0));
                Assert.Equal(0, Module1.BRALANIA_Get_DRAMSet_Count(1));
                // Neither board has a dram line, so selecting DRAM set 0 returns -1 and B2's set 0
                // has no values.
                Assert.Equal(-1, Module1.BRALANIA_Set_DRAMSet(0));
                Assert.True(Module1.BRALANIA_Get_DRAMSet_Values(1, 0) == null);
            });
        }
    }
}
