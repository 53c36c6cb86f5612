/*
 * Exercises uploading from simulated boards after programming them with Firmware. One test saves
 * the first 512 bytes as ptb.bin and shows their text, others read the whole flash back into a
 * chosen file or fail without one, and two drive Module1 directly. Form state 1 is what these
 * tests treat as success and 2 as failure.
 */
using System.IO;
using System.Linq;
using usbtool;
using Xunit;

namespace DirectUSB.Tests
{
    public class UploadTests
    {
        /// <summary>
        /// Programming writes over the flash without erasing it, so this is the largest firmware
        /// that any test programs.
        /// </summary>
        private static readonly byte[] Firmware = System.Text.Encoding.ASCII.GetBytes("FW 1.0\0").Concat(Enumerable.Range(0, 100000).Select(i => (byte) (i % 251))).ToArray();

        /// <summary>
        /// Programs Firmware through the download button with boot type 1 and a boot loader of 16
        /// zero bytes, and fails the calling test unless the form reaches state 1, so every upload
        /// starts from known flash contents. The bytes after Firmware's text cycle through 0 to
        /// 250, a period of 251 that never lines up with a power-of-two offset, so a shifted or
        /// repeated block would not compare equal.
        /// </summary>
        private static usbtool.Form_main StartProgrammed()
        {
            var form = Ui.Start();
            Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.bin", new byte[16]));
            Ui.SetText(form, "comboBox_FirmwaveProgramming", Ui.WriteFile("fw.bin", Firmware));
            form.SetBootType(1);
            Ui.ClickAndWait(form, "button_DownLoad_Click", "button_DownLoad");
            Assert.Equal(1, form.GetState());
            return form;
        }

        [Fact]
        public void PTBIsSavedBesideTheProgramAndItsTextShown()
        {
            Ui.Run(() =>
            {
                var form = StartProgrammed();
                var messages = Ui.DismissMessages(form);
                var ptb = Path.Combine(Ui.Folder, "ptb.bin");
                // Removing any earlier ptb.bin means the comparison below can only pass on bytes
                // this upload wrote.
                File.Delete(ptb);
                form.SetUploadType(0);
                Ui.ClickAndWait(form, "button_Upload_Click", "button_Upload");
                Assert.Equal(1, form.GetState());
                Assert.Equal(Firmware.Take(512), File.ReadAllBytes(ptb));
                Ui.Until(() => messages.Count == 1);
                // The shown text stops at the NUL in Firmware's prefix.
                Assert.Equal("FW 1.0", messages[0]);
                Ui.Close(form);
            });
        }

        [Fact]
        public void FirmwareSavingWritesTheProgrammedFlash()
        {
            Ui.Run(() =>
            {
                var form = StartProgrammed();
                var saved = Path.Combine(Ui.Folder, "saved.bin");
                File.Delete(saved);
                form.SetUploadType(1);
                Ui.SetText(form, "comboBox_FWSAVE", saved);
                Ui.ClickAndWait(form, "button_Upload_Click", "button_Upload");
                Assert.Equal(1, form.GetState());
                Assert.Equal(Firmware, File.ReadAllBytes(saved));
                Ui.Close(form);
            });
        }

        [Fact]
        public void FirmwareSavingWithoutAPathFails()
        {
            Ui.Run(() =>
            {
                var form = StartProgrammed();
                form.SetUploadType(1);
                Ui.ClickAndWait(form, "button_Upload_Click", "button_Upload");
                Assert.Equal(2, form.GetState());
                Assert.Contains("No firmware saving file \"\"", Ui.Status(form));
                Ui.Close(form);
            });
        }

        [Fact]
        public void ABoardThatFailsFailsTheUploadWhenALaterBoardPasses()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start(boards: 2, powerUp: true);
                Ui.DismissMessages(form);
                Ui.SetText(form, "comboBox_BootLoader", Ui.WriteFile("bld.bin", new byte[16]));
                Ui.Click(form, "button_Connect_Click");
                form.SetupFile(Ui.Get<System.Windows.Forms.ComboBox>(form, "comboBox_BootLoader"), 0);
                // Writes 0 at 0xB3010000 on board 0 only. The assertions expect board 1 still to
                // save its 512 bytes while the overall state ends at 2, so a later pass does not
                // clear an earlier failure.
                Module1.BRALANIA_USB_Memory_Write(0, 0xB3010000, 0);
                form.SetUploadType(0);
                form.UploadProcess();
                Assert.Contains("1: Saved 512 bytes", Ui.Status(form));
                Assert.Equal(2, form.GetState());
                Ui.Close(form);
            });
        }

        [Fact]
        public void ScanOpensABoardThatCameOntoTheBus()
        {
            Ui.Run(() =>
            {
                var form = Ui.Start();
                Ui.Click(form, "button_Connect_Click");
                System.Environment.SetEnvironmentVariable("DUSB_BOARDS", "2");
                // Raising the simulated count to 2 after connecting lets the first scan open
                // exactly one new board, at index 1, and a second scan with nothing new returns 0.
                Assert.Equal(1, Module1.BRALANIA_USB_Dev_Try_Scan());
                Assert.Equal(1, Module1.BRALANIA_USB_Dev_Valid(1));
                Assert.Equal(0, Module1.BRALANIA_USB_Dev_Try_Scan());
                Ui.Close(form);
            });
        }
    }
}
