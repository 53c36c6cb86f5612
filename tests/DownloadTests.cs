using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using usbtool;
using Xunit;

namespace DirectUSB.Tests
{
    public unsafe class DownloadTests
    {
        private static byte[] Bytes(int length, int seed)
        {
            // Each byte is i * 7 + seed, truncated, so Bytes(4, 3) is 3, 10, 17, 24. Reading a
            // word back therefore shows where a file landed.
            return Enumerable.Range(0, length).Select(i => (byte) (i * 7 + seed)).ToArray();
        }

        /// <summary>A 32-bit ELF file with one loadable segment at address, entered at entry.</summary>
        private static byte[] Elf(uint address, uint entry, byte[] body)
        {
            // 84 bytes are the 52-byte ELF header plus one 32-byte program header, and the body
            // follows at offset 84.
            var file = new byte[84 + body.Length];
            // Identity bytes: the magic, then class 1 (32-bit), data 1 (little-endian, as
            // BitConverter writes on a little-endian host) and version 1.
            new byte[] { 0x7F, (byte) 'E', (byte) 'L', (byte) 'F', 1, 1, 1 }.CopyTo(file, 0);
            // e_entry sits at 24, followed by e_phoff = 52 at 28, e_ehsize = 52 at 40, e_phentsize
            // = 32 at 42 and e_phnum = 1 at 44.
            BitConverter.GetBytes(entry).CopyTo(file, 24);
            BitConverter.GetBytes(52u).CopyTo(file, 28);
            BitConverter.GetBytes((ushort) 52).CopyTo(file, 40);
            BitConverter.GetBytes((ushort) 32).CopyTo(file, 42);
            BitConverter.GetBytes((ushort) 1).CopyTo(file, 44);
            // The program header starts at 52 with p_type 1 (PT_LOAD) and p_offset 84. Both
            // p_vaddr and p_paddr hold the load address, and both p_filesz and p_memsz hold the
            // body length.
            BitConverter.GetBytes(1u).CopyTo(file, 52);
            BitConverter.GetBytes(84u).CopyTo(file, 56);
            BitConverter.GetBytes(address).CopyTo(file, 60);
            BitConverter.GetBytes(address).CopyTo(file, 64);
            BitConverter.GetBytes((uint) body.Length).CopyTo(file, 68);
            BitConverter.GetBytes((uint) body.Length).CopyTo(file, 72);
            body.CopyTo(file, 84);
            return file;
        }

        private static void Download(Form_main form, int bootType)
        {
            form.SetBootType(bootType);
            // The handler hands the work to threads, so this waits for the button to come back.
            Ui.ClickAndWait(form, "button_DownLoad_Click", "button_DownLoad");
        }

        [Fact]
        public void BootLoaderBinLoadsAtTheDRAMBaseAndRuns()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(boards: 2);
                var bytes = Bytes(1000, 3);
                Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.bin", bytes));
                Download(form, 0);
                Assert.Equal(1, form.GetState());
                // With two boards the lines are prefixed by board index, and a plain binary lands
                // at 0x80000000.
                Assert.Contains("1: Loaded " + Path.Combine(Ui.Folder, "bld.bin") + ": 1000 bytes at 0x80000000", Ui.Status(form));
                Assert.Contains("1: Run from 0x80000000", Ui.Status(form));
                Assert.Equal(BitConverter.ToUInt32(bytes, 0), Ui.ReadWord(form, 0x80000000));
                // After the download, board 1 reports the boot loader state instead of its boot
                // ROM.
                Assert.Equal(_bralania_state.BRALANIA_STATE_BLD, Module1.BRALANIA_USB_Dev_Get_State(1));
                Ui.Close(form);
            });
        }

        [Fact]
        public void BootLoaderElfLoadsByItsProgramHeaders()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                var body = Bytes(64, 9);
                Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.elf", Elf(0x80001000, 0x80001010, body)));
                Download(form, 0);
                Assert.Equal(1, form.GetState());
                Assert.Contains("64 bytes at 0x80001000", Ui.Status(form));
                // The load address comes from the program header and the run address from e_entry,
                // 0x80001010, not from the segment start.
                Assert.Contains("Run from 0x80001010", Ui.Status(form));
                Assert.Equal(BitConverter.ToUInt32(body, 0), Ui.ReadWord(form, 0x80001000));
                Ui.Close(form);
            });
        }

        [Fact]
        public void FirmwareIsProgrammedVerifiedAndNumbered()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(boards: 2, powerUp: true);
                var messages = Ui.DismissMessages(form);
                var firmware = Bytes(70000, 5);
                Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.bin", Bytes(16, 1)));
                Ui.SetText(form, "comboBox_FirmwaveProgramming", Ui.WriteFile("fw.bin", firmware));
                form.SetCheckFW(1);
                form.SetPreDownload(true);
                Ui.SetText(form, "textBox_1", "0x11111111");
                Ui.SetText(form, "textBox_8", "0x88888888");
                // Starting at 5 with step 2, board 0 takes 5, board 1 takes 7, and the counter
                // ends at 9.
                Module1.serial_number = 5;
                Module1.serial_increase_step = 2;
                Download(form, 1);
                Assert.Equal(1, form.GetState());
                Assert.Equal(9u, Module1.serial_number);
                Assert.Equal("9", Ui.Text(form, "textBox_SerialNumber"));
                // One message box per board is expected, collected by DismissMessages.
                Ui.Until(() => messages.Count == 2);
                Assert.Contains(messages, text => text.Contains("1: Firmware verified: 70000 bytes"));
                Assert.Equal(BitConverter.ToUInt32(firmware, 0), Ui.ReadWord(form, 0xBC000000));
                Assert.Equal(0x88888888u, Ui.ReadWord(form, 0x800A001C));
                for (int i = 0; i < 2; i++)
                {
                    uint serial;
                    Module1.BRALANIA_USB_Simple_Memory_Read(Module1.BRALANIA_USB_Dev_Get_Handle(i), 0x800A0020, &serial);
                    // The low 16 bits of each board's word at 0x800A0020 hold the character of its
                    // serial, '5' on board 0 and '7' on board 1.
                    Assert.Equal("57"[i], (char) (serial & 0xFFFF));
                }
                Ui.Close(form);
            });
        }

        [Fact]
        public void KernelLoadsWithTheDSPImagesAfterIt()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                var dsp = Path.Combine(Ui.Folder, "dsp");
                Directory.CreateDirectory(dsp);
                File.WriteAllBytes(Path.Combine(dsp, "a.bin"), Bytes(10, 1));
                File.WriteAllBytes(Path.Combine(dsp, "b.bin"), Bytes(8, 2));
                Ui.SetText(form, "comboBox_Kernel", Ui.WriteFile("kernel.bin", Bytes(100, 4)));
                Ui.SetText(form, "comboBox_DSP", dsp);
                // The DSP files are placed after the 100-byte kernel. a.bin starts at 0x80100000 +
                // 100 = 0x80100064. Its 10 bytes end at 0x8010006E, so b.bin starts at the next
                // word boundary, 0x80100070.
                form.SetBootType(2);
                form.SetDownloadDSP(1);
                Download(form, 2);
                Assert.Equal(1, form.GetState());
                Assert.Contains("a.bin: 10 bytes at 0x80100064", Ui.Status(form));
                Assert.Contains("b.bin: 8 bytes at 0x80100070", Ui.Status(form));
                Assert.Contains("Run from 0x80100000", Ui.Status(form));
                Assert.Equal(BitConverter.ToUInt32(Bytes(8, 2), 0), Ui.ReadWord(form, 0x80100070));
                Ui.SetText(form, "comboBox_Kernel", Path.Combine(Ui.Folder, "missing.bin"));
                Download(form, 2);
                // A kernel path that does not exist fails the whole download with state 2.
                Assert.Equal(2, form.GetState());
                Assert.Contains("No kernel file", Ui.Status(form));
                Ui.Close(form);
            });
        }

        [Fact]
        public void AnArgumentDownloadsThatFirmwareWhenTheWindowLoads()
        {
            Ui.Run(() =>
            {
                var bld = Ui.WriteFile("bld.bin", Bytes(16, 1));
                var firmware = Ui.WriteFile("auto.bin", Bytes(300, 8));
                // keepSettings keeps this setting.ini, whose boot loader list holds one entry, so
                // the window has a boot loader to use.
                File.WriteAllText(Path.Combine(Ui.Folder, "setting.ini"), "[BootLoader]\nCount=1\n0=" + bld + "\n");
                Module1.auto_download = true;
                Module1.auto_download_path = (sbyte*) System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(firmware);
                try
                {
                    var form = Ui.Start(keepSettings: true);
                    // No button is clicked. The window starts the download itself, so the test
                    // waits for either end state.
                    Ui.Until(() => form.GetState() == 1 || form.GetState() == 2);
                    Assert.Equal(1, form.GetBootType());
                    Assert.Contains("auto.bin: 300 bytes at 0xBC000000", Ui.Status(form));
                    Assert.Equal(1, form.GetState());
                    Ui.Close(form);
                }
                finally
                {
                    // The flag is cleared even on failure so later windows do not download on
                    // their own.
                    Module1.auto_download = false;
                }
            });
        }

        [Fact]
        public void ASecondDroppedFileReplacesTheFirst()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                var box = Ui.Get<ComboBox>(form, "comboBox_BootLoader");
                foreach (var file in new[] { Ui.WriteFile("one.bin", Bytes(2048, 1)), Ui.WriteFile("two.bin", Bytes(1024, 1)) })
                {
                    // Each drop carries one file, and the second drop should replace the box text,
                    // not add to it.
                    var data = new DataObject(DataFormats.FileDrop, new[] { file });
                    Ui.Call(form, "comboBox_BootLoader_DragDrop", box, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                }
                Assert.Equal(Path.Combine(Ui.Folder, "two.bin"), box.Text);
                Download(form, 0);
                Assert.Contains("two.bin: 1024 bytes at 0x80000000", Ui.Status(form));
                Ui.Close(form);
            });
        }

        [Fact]
        public void UcodeFilesFollowEachOtherFromRAMStartAndStopAtRAMSize()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.bin", Bytes(16, 1)));
                form.SetLoadHAL(1);
                // With RAM at 0x80200000 and size 0x100, code takes 0x80200000–0x8020007F and memd
                // starts at 0x80200080. sub1 would start at 0x80200100, the end of the RAM, so the
                // download fails.
                form.SetRAMInfo(0x80200000, 0x100);
                Ui.SetText(form, "textBox_Code", Ui.WriteFile("code.bin", Bytes(0x80, 6)));
                Ui.SetText(form, "textBox_Memd", Ui.WriteFile("memd.bin", Bytes(0x80, 7)));
                Ui.SetText(form, "textBox_Sub1", Ui.WriteFile("sub1.bin", Bytes(4, 8)));
                Download(form, 0);
                Assert.Contains("memd.bin: 128 bytes at 0x80200080", Ui.Status(form));
                Assert.Contains("4 bytes at 0x80200100 do not fit below 0x80200100", Ui.Status(form));
                Assert.Equal(2, form.GetState());
                // Filling with 'x' shows how far GetFileInfo writes.
                var names = stackalloc sbyte[16];
                for (var i = 0; i < 16; i++)
                {
                    names[i] = (sbyte) 'x';
                }
                Ui.SetText(form, "textBox_Code", "0123456789");
                // With a limit of 8 the name is cut to 7 characters plus a terminating zero, so
                // names[8] keeps its 'x'.
                form.GetFileInfo(names, null, null, null, 8);
                Assert.Equal("0123456", new string(names));
                Assert.Equal((sbyte) 'x', names[8]);
                Ui.Close(form);
            });
        }

        [Fact]
        public void CheckReportsTheFirstByteThatDiffersFromTheFile()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                var firmware = Bytes(300, 2);
                Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.bin", Bytes(16, 1)));
                Ui.SetText(form, "comboBox_FirmwaveProgramming", Ui.WriteFile("fw.bin", firmware));
                Download(form, 1);
                // Flipping byte 200 (0xC8) in the file after programming leaves the board with the
                // old byte. Verify should name 0xBC0000C8, with the file's new byte expected and
                // the old one read.
                firmware[200] ^= 0xFF;
                Ui.WriteFile("fw.bin", firmware);
                Assert.Equal(-1, Module1.BRALANIA_USB_Check_FWPROG(0));
                Assert.Contains(string.Format("Verify failed at 0xBC0000C8: 0x{0:X2} expected, 0x{1:X2} read", firmware[200], firmware[200] ^ 0xFF), Ui.Status(form));
                Module1.BRALANIA_USB_Dev_Bind_Task(0);
                // After binding task 0, the result string reports the failed verify for board 0.
                Assert.Equal("0: Firmware verify failed", new string(Module1.BRALANIA_Get_FWPROG_Result_String()));
                Ui.Close(form);
            });
        }

        [Fact]
        public void AnEmptyPathOrAFirmwareLargerThanTheFlashFails()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Download(form, 0);
                // With no boot loader path the download fails before any transfer, and the quoted
                // path is empty.
                Assert.Contains("No boot loader file \"\"", Ui.Status(form));
                Assert.Equal(2, form.GetState());
                Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.bin", Bytes(16, 1)));
                Ui.SetText(form, "comboBox_FirmwaveProgramming", Ui.WriteFile("big.bin", new byte[0x400001]));
                Download(form, 1);
                // 0x400001 bytes is 4194305. The flash ends at 0xBC000000 + 0x400000 = 0xBC400000,
                // so the file is one byte too long.
                Assert.Contains("4194305 bytes at 0xBC000000 do not fit below 0xBC400000", Ui.Status(form));
                Assert.Equal(2, form.GetState());
                Assert.Equal(2, Ui.Get<Label>(form, "label_LED").ImageIndex);
                Ui.Close(form);
            });
        }
    }
}
