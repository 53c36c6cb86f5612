/*
 * Main window of a USB board tool. It fills its lists from the native core in Module1, restores
 * and saves its options in setting.ini, and runs download, memory test, upload and MAC read or
 * write jobs on worker threads. A job's Start method disables its button and starts a flow thread
 * plus a clock thread. The flow thread sets m_iState to 3, 4 or 5, works through the 32 device
 * slots, and ends with 1 (ok) or 2 (fail). Workers reach controls through the Invoke wrappers,
 * which marshal only while the form is visible; jobs start after ReConnect, and closing aborts
 * threads before settings are saved.
 */
namespace usbtool
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    public unsafe partial class Form_main : Form
    {
        /// <summary>
        /// Frequency of the DRAM set chosen last, stored by SetDRAMFreq from
        /// BRALANIA_Get_DRAMSet_Frequency.
        /// </summary>
        private int m_iFreq = 0;
        private int m_iSuper = 0;
        /// <summary>
        /// 0 boot loader, 1 firmware programming, 2 kernel. SetupBootFile picks the file from it,
        /// UpdateUI picks the enabled controls, and DownloadProcess copies it into each device
        /// thread's record.
        /// </summary>
        private int m_iBootType;
        /// <summary>
        /// Nonzero adds the DSP folder after the kernel and ORs BRALANIA_FLAG_DSP into the download
        /// flags.
        /// </summary>
        private int m_iDownloadDSP;
        /// <summary>
        /// Nonzero makes DownloadProcess pass flag bits 4 and 8, so each device is checked after
        /// firmware programming and the result text is shown.
        /// </summary>
        private int m_iPatchCheckFW;
        /// <summary>
        /// These three flags choose which MAC slots WriteMAC and ReadMAC handle; the check boxes
        /// and group boxes mirror them.
        /// </summary>
        private int m_iWriteWithEthernet;
        private int m_iWriteWithWIFI;
        private int m_iWriteWithUSBEthernet;
        /// <summary>
        /// Overall state: 0 not connected, 1 ok, 2 fail, 3 download running, 4 memory test running,
        /// 5 upload or MAC job running. CalculateTime and ReinitProcess poll it from other threads
        /// to learn when a job has ended.
        /// </summary>
        private int m_iState = 0;
        /// <summary>
        /// Unmanaged array of 32 ints, one per device slot, allocated in the constructor and
        /// written only through SetDevState.
        /// </summary>
        private int* m_iDevState;
        private int m_iTabID;
        /// <summary>
        /// 0/1 flags toggled by the Random and Increment boxes and read by GetPattern and
        /// GetIncrement.
        /// </summary>
        private int m_iRandom;
        private int m_iIncrement;
        private string m_strBoard;
        private string m_strFWDoneMsg;
        private bool m_checkPreDownload;
        private int m_iUseUUID;
        /// <summary>
        /// Number of Guid hex characters handed to the core as serial text. It is set to 32, the
        /// full length of the "N" format.
        /// </summary>
        private uint m_iUUIDSize;
        private Guid m_UUID;
        private int m_iLoadHAL;
        /// <summary>
        /// Eight-word unmanaged buffer refilled by GetPreDownloadData; callers receive a pointer
        /// into it.
        /// </summary>
        private uint* m_iPreData;
        private int m_iUploadType;
        /// <summary>
        /// 260-byte ANSI buffers. One holds the full program file name; the other holds the folder
        /// once InitProgramPath has cut the name.
        /// </summary>
        private sbyte* m_szProgramName;
        private sbyte* m_szProgramPath;
        private char* m_szProgramVersion;
        private dusb_tab_map_s* m_tabmap;
        /// <summary>
        /// Runs the current job. Every Start method replaces it, and it is joined by
        /// WaitFlowAndClock or aborted on close.
        /// </summary>
        private Thread thread_flow;
        private Thread thread_clock;
        private Thread thread_monitor;
        /// <summary>
        /// One download thread per device slot, null where no thread ran in the last download.
        /// </summary>
        private Thread[] usb_thread;
        /// <summary>
        /// Scans for devices during upload and MAC jobs. It starts after the state moves to 5 and
        /// is aborted when the job ends.
        /// </summary>
        private Thread reinit_thread;
        /// <summary>
        /// Lamp window with one lamp per slot. Connect shows it only when more than one device is
        /// found.
        /// </summary>
        private Form_Led m_dlgLed;
        /// <summary>
        /// Cancelled and closed when the form closes.
        /// </summary>
        private void* hDirectory;
        private OpenFileDialog openFileDialog1;
        private GroupBox groupBox_Config;
        private ComboBox comboBox_Core;
        private Label label_Core;
        private ComboBox comboBox_Freq;
        private Label label_DRAM;
        private ComboBox comboBox_Board;
        private Label label_Board;
        private TabControl tabControl;
        private TabPage tabPage_Download;
        private TabPage tabPage_Memory;
        private Button button_BootLoader;
        private ComboBox comboBox_BootLoader;
        private RadioButton radioButton_BootLoader;
        private TabPage tabPage_Option;
        private CheckBox checkBox_Verify;
        private Button button_FirmwaveProgramming;
        private ImageList imageList1;
        private ComboBox comboBox_FirmwaveProgramming;
        private RadioButton radioButton_FirmwaveProgramming;
        private Button button_DSP;
        private ComboBox comboBox_DSP;
        private CheckBox checkBox_DSP;
        private Button button_Kernel;
        private ComboBox comboBox_Kernel;
        private RadioButton radioButton_Kernel;
        private Label label_Status;
        private Label label_LED;
        private Label label_Time;
        private Label label_Level;
        private ComboBox comboBox_Level;
        private Button button_Clear;
        private TextBox textBox_status;
        private ProgressBar progressBar1;
        private Button button_Connect;
        private Button button_DownLoad;
        private Button button_MemoryTest;
        private Button button_Upload;
        private TextBox textBox_EndAddress;
        private Label label_EndAddress;
        private TextBox textBox_StartAddress;
        private Label label_StartAddress;
        private TextBox textBox_TargetData;
        private Label label_TargetData;
        private TextBox textBox_TargetAddress;
        private Label label_TargetAddress;
        private TextBox textBox_TestCounts;
        private Label label_TestCounts;
        private TextBox textBox_Random;
        private TextBox textBox_Increment;
        private CheckBox checkBox_Increment;
        private CheckBox checkBox_Random;
        private Label label_TestPattern;
        private Button button_Write;
        private Button button_Read;
        private TextBox textBox_1;
        private Label label_1;
        private CheckBox checkBox_PreDownload;
        private TextBox textBox_SerialNumber;
        private RadioButton radioButton_Customized;
        private RadioButton radioButton_UUID;
        private Label label_SerialNumber;
        private TextBox textBox_8;
        private Label label_8;
        private TextBox textBox_7;
        private Label label_7;
        private TextBox textBox_6;
        private Label label_6;
        private TextBox textBox_5;
        private Label label_5;
        private TextBox textBox_4;
        private Label label_4;
        private TextBox textBox_3;
        private Label label_3;
        private TextBox textBox_2;
        private Label label_2;
        private Button button_Reset;
        private TabPage tabPage_DRAM;
        private Label label_ARCH;
        private TabPage tabPage_Upload;
        private TabPage tabPage_Ucode;
        private TextBox textBox_DLL1;
        private Label label_DLL1;
        private TextBox textBox_TIM1;
        private Label label_TIM1;
        private TextBox textBox_PLL;
        private Label label_PLL;
        private TextBox textBox_DLL0;
        private Label label_DLL0;
        private TextBox textBox_MODE;
        private Label label_MODE;
        private TextBox textBox_ARCH;
        private TextBox textBox_DLLO;
        private Label label_DLLO;
        private TextBox textBox_EXT3;
        private Label label_EXT3;
        private TextBox textBox_EXT1;
        private Label label_EXT1;
        private TextBox textBox_DLLC;
        private Label label_DLLC;
        private TextBox textBox_EXT2;
        private Label label1_EXT2;
        private TextBox textBox_EXT0;
        private Label label1_EXT0;
        private TextBox textBox_DLL3;
        private Label label_DLL3;
        private TextBox textBox_REF;
        private Label label_REF;
        private TextBox textBox_EXT;
        private Label label_EXT;
        private TextBox textBox_DLL2;
        private Label label_DLL2;
        private TextBox textBox_TIM2;
        private Label label_TIM2;
        private TextBox textBox_CFG;
        private Label label_CFG;
        private Button button_Apply;
        private Button button_File;
        private Button button_Device;
        private Button button_FWSAVE;
        private ComboBox comboBox_FWSAVE;
        private RadioButton radioButton_Firmware_Saving;
        private RadioButton radioButton_PTB;
        private TextBox textBox_Memd;
        private Label label_Memd;
        private TextBox textBox_RAMSize;
        private Label label_RAMSize;
        private TextBox textBox_Code;
        private Label label_Code;
        private TextBox textBox_RAMStart;
        private Label label_RAMStart;
        private TextBox textBox_Sub1;
        private Label label_Sub1;
        private TextBox textBox_Data;
        private Label label_Data;
        private CheckBox checkBox_HAL;
        private IContainer components = null;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button button_edit;
        private TabPage tabPage_Mac;
        private Button button_Get;
        private Button button_Set;
        private GroupBox groupBox_Ethernet;
        private NumericUpDown numericUpDown_Ethernet;
        private TextBox textBox_Ethernet_Input;
        private TextBox textBox_Ethernet_File;
        private RadioButton radioButton_Ethernet_Input;
        private RadioButton radioButton_Ethernet_File;
        private Button button_Ethernet;
        private CheckBox checkBox_WriteWithEthernet;
        private GroupBox groupBox_WIFI;
        private Button button_WIFI;
        private NumericUpDown numericUpDown_WIFI;
        private TextBox textBox_WIFI_Input;
        private TextBox textBox_WIFI_File;
        private RadioButton radioButton_WIFI_Input;
        private RadioButton radioButton_WIFI_File;
        private CheckBox checkBox_WriteWithWIFI;
        private CheckBox checkBox_WriteWithUSBEthernet;
        private GroupBox groupBox_USBEthernet;
        private Button button_USBEthernet;
        private NumericUpDown numericUpDown_USBEthernet;
        private TextBox textBox_USBEthernet_Input;
        private TextBox textBox_USBEthernet_File;
        private RadioButton radioButton_USBEthernet_Input;
        private RadioButton radioButton_USBEthernet_File;
        private NotifyIcon notifyIcon1;

        public Form_main()
        {
            // Controls must exist before the board list, the saved settings and the lamp calls
            // below touch them.
            this.InitializeComponent();
            // Sized for 32 slots, the count that every device loop in this class walks.
            this.m_iDevState = (int*) Marshal.AllocHGlobal(0x20 * sizeof(int)).ToPointer();
            this.m_iPreData = (uint*) Marshal.AllocHGlobal(8 * sizeof(uint)).ToPointer();
            // 260 bytes each, the size InitProgramPath passes to GetModuleFileNameA.
            this.m_szProgramName = (sbyte*) Marshal.AllocHGlobal(260).ToPointer();
            this.m_szProgramPath = (sbyte*) Marshal.AllocHGlobal(260).ToPointer();
            this.usb_thread = new Thread[0x20];
            this.m_iUUIDSize = 32;
            this.m_dlgLed = new Form_Led();
            // Must run before UpdateRegistry, which builds the setting.ini path from the program
            // path this call hands to the core.
            this.InitProgramPath();
            Module1.BRALANIA_Init();
            // Registers the window handle with the core. FormClosed makes the same call with 0 to
            // undo it.
            Module1.BRALANIA_Set_Callback(this.Handle.ToPointer(), null, null, 1);
            // Board names come from the core, so BRALANIA_Init has to come before this loop.
            for (uint i = 0; i < Module1.BRALANIA_Get_Board_Count(); i++)
            {
                this.comboBox_Board.Items.Add(new string(Module1.BRALANIA_Get_Board_Name(i)));
            }
            if (this.comboBox_Board.Items.Count > 0)
            {
                // Selecting the first board fires comboBox_Board_SelectedIndexChanged, which runs
                // SetBoard and fills the DRAM and core lists.
                this.comboBox_Board.SelectedIndex = 0;
            }
            // Settings are restored after the lists are filled, so SetBD, SetFQ and SetCR can find
            // the saved entries. With no saved value, each list keeps its current selection.
            this.UpdateRegistry(0);
            // The monitor thread runs for the life of the form and is aborted in FormClosed.
            this.thread_monitor = new Thread(() => Module1.DetectUSBProcess(null));
            this.thread_monitor.Start();
        }

        /// <summary>
        /// Appends core log text to the status box from any thread. Invoke is synchronous, so a
        /// worker waits until the UI thread has appended the text.
        /// </summary>
        public void AddMsgMethod(string msg)
        {
            if (this.textBox_status.InvokeRequired && this.Visible)
            {
                AddMsgDelegate method = new AddMsgDelegate(this.AddMsgMethod);
                base.Invoke(method, new object[] { msg });
            }
            else if (this.Visible)
            {
                this.textBox_status.AppendText(msg);
            }
            else
            {
                // While the form is hidden, messages go to the console instead of the status box.
                // _cprintf takes its text as a format, so a '%' in the message is doubled.
                IntPtr text = Marshal.StringToHGlobalAnsi(msg.Replace("%", "%%"));
                Module1._cprintf((sbyte*) text.ToPointer());
                Marshal.FreeHGlobal(text);
            }
        }

        /// <summary>
        /// Sets the progress range. Like the other setters here, it marshals to the UI thread only
        /// while the form is visible; otherwise it touches the control on the caller's thread.
        /// </summary>
        public void SetProgRangeMethod(int lower, int upper)
        {
            if (this.progressBar1.InvokeRequired && this.Visible)
            {
                SetProgRangeDelegate method = new SetProgRangeDelegate(this.SetProgRangeMethod);
                base.Invoke(method, new object[] { lower, upper });
            }
            else
            {
                this.progressBar1.Minimum = lower;
                this.progressBar1.Maximum = upper;
            }
        }

        public void SetProgPosMethod(int pos)
        {
            if (this.progressBar1.InvokeRequired && this.Visible)
            {
                SetProgPosDelegate method = new SetProgPosDelegate(this.SetProgPosMethod);
                base.Invoke(method, new object[] { pos });
            }
            else
            {
                // Only the top end is clamped: with a range of 0 to 100, a position of 130 shows
                // as 100.
                if (pos > this.progressBar1.Maximum)
                {
                    pos = this.progressBar1.Maximum;
                }
                this.progressBar1.Value = pos;
            }
        }

        /// <summary>
        /// States 0, 1 and 2 show the idle, ok and fail images, and 3 to 5 all share the wait
        /// image. Any other value leaves the image alone but is still stored.
        /// </summary>
        public void SetState(int state)
        {
            if (this.label_LED.InvokeRequired && this.Visible)
            {
                SetStateDelegate method = new SetStateDelegate(this.SetState);
                base.Invoke(method, new object[] { state });
            }
            else
            {
                switch (state)
                {
                    case 0:
                        this.label_LED.ImageIndex = 0;
                        break;

                    case 1:
                        this.label_LED.ImageIndex = 1;
                        break;

                    case 2:
                        this.label_LED.ImageIndex = 2;
                        break;

                    case 3:
                    case 4:
                    case 5:
                        this.label_LED.ImageIndex = 3;
                        break;
                }
                // Stored on the thread that changed the lamp, so GetState sees the new value only
                // after the image is set.
                this.m_iState = state;
            }
        }

        /// <summary>
        /// Stores the state of device slot index and shows it on its lamp: 0 idle, 1 ok, 2 fail,
        /// 3 or more wait.
        /// </summary>
        public void SetDevState(int index, int state)
        {
            if (this.m_dlgLed.InvokeRequired && this.Visible)
            {
                SetDevStateDelegate method = new SetDevStateDelegate(this.SetDevState);
                base.Invoke(method, new object[] { index, state });
            }
            else
            {
                // index must lie in 0..31, the size of the m_iDevState buffer.
                this.m_iDevState[index] = state;
                switch (state)
                {
                    case 0:
                        this.m_dlgLed.SetIdle(index);
                        break;

                    case 1:
                        this.m_dlgLed.SetOK(index);
                        break;

                    case 2:
                        this.m_dlgLed.SetFail(index);
                        break;

                    default:
                        this.m_dlgLed.SetWait(index);
                        break;
                }
            }
        }

        /// <summary>
        /// Called from download threads. Invoke keeps the worker blocked until the user closes the
        /// box.
        /// </summary>
        public void ShowMsg(string msg)
        {
            if (base.InvokeRequired && this.Visible)
            {
                ShowMsgDelegate method = new ShowMsgDelegate(this.ShowMsg);
                base.Invoke(method, new object[] { msg });
            }
            else
            {
                MessageBox.Show(msg, "DirectUSB", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        public void ShowTime(TimeSpan time)
        {
            if (this.label_Time.InvokeRequired && this.Visible)
            {
                ShowTimeDelegate method = new ShowTimeDelegate(this.ShowTime);
                base.Invoke(method, new object[] { time });
            }
            else
            {
                // Minutes are truncated from the total, not wrapped at 60: 75 seconds shows 01:15,
                // and 125 minutes 10 seconds shows 125:10.
                this.label_Time.Text = string.Format("Time: {0:D2}:{1:D2}", (int) time.TotalMinutes, time.Seconds);
            }
        }

        /// <summary>
        /// Releases the designer components first. The form's own resources are released even if
        /// that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// Each End method re-enables the button its Start method disabled. The flow thread calls
        /// it just before setting the final state.
        /// </summary>
        public void EndDownload()
        {
            if (this.button_Connect.InvokeRequired && this.Visible)
            {
                EndDownloadDelegate method = new EndDownloadDelegate(this.EndDownload);
                base.Invoke(method);
            }
            else
            {
                this.button_DownLoad.Enabled = true;
            }
        }

        public void EndMemTest()
        {
            if (this.button_MemoryTest.InvokeRequired && this.Visible)
            {
                EndMemTestDelegate method = new EndMemTestDelegate(this.EndMemTest);
                base.Invoke(method);
            }
            else
            {
                this.button_MemoryTest.Enabled = true;
            }
        }

        public void EndReadMAC()
        {
            if (this.button_Get.InvokeRequired && this.Visible)
            {
                EndReadMACDelegate method = new EndReadMACDelegate(this.EndReadMAC);
                base.Invoke(method);
            }
            else
            {
                this.button_Get.Enabled = true;
            }
        }

        public void EndUpload()
        {
            if (this.button_Upload.InvokeRequired && this.Visible)
            {
                EndUploadDelegate method = new EndUploadDelegate(this.EndUpload);
                base.Invoke(method);
            }
            else
            {
                this.button_Upload.Enabled = true;
            }
        }

        public void EndWriteMAC()
        {
            if (this.button_Set.InvokeRequired && this.Visible)
            {
                EndWriteMACDelegate method = new EndWriteMACDelegate(this.EndWriteMAC);
                base.Invoke(method);
            }
            else
            {
                this.button_Set.Enabled = true;
            }
        }

        /// <summary>
        /// Reads a box from any thread. When marshalled, the object Invoke returns is turned back
        /// into a string.
        /// </summary>
        public string GetTextBox(TextBox tb)
        {
            if (tb.InvokeRequired && this.Visible)
            {
                GetTextBoxDelegate method = new GetTextBoxDelegate(this.GetTextBox);
                object[] args = new object[] { tb };
                return base.Invoke(method, args).ToString();
            }
            return tb.Text;
        }

        public void SetTextBox(TextBox tb, string str)
        {
            if (tb.InvokeRequired && this.Visible)
            {
                SetTextBoxDelegate method = new SetTextBoxDelegate(this.SetTextBox);
                base.Invoke(method, new object[] { tb, str });
            }
            else
            {
                tb.Text = str;
            }
        }

        /// <summary>
        /// A box holds hex with 0x, or decimal. Empty or unreadable text gives 0.
        /// </summary>
        public uint GetEditValue(TextBox tb)
        {
            string text = this.GetTextBox(tb).Trim();
            uint val;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                // Hex after the prefix: "0x1F" gives 31. TryParse sets val to 0 on failure, so
                // "0x", "0xZZ" or a value above 0xFFFFFFFF all read as 0.
                uint.TryParse(text.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out val);
            }
            else
            {
                // Plain decimal: "42" gives 42, while "-1" or "1F" give 0.
                uint.TryParse(text, out val);
            }
            return val;
        }

        public void SetEditValue(TextBox tb, uint val)
        {
            // Always eight upper-case hex digits: 31 becomes "0x0000001F", which GetEditValue
            // reads back as 31.
            this.SetTextBox(tb, "0x" + val.ToString("X8"));
        }

        /// <summary>
        /// Setting Value fires ValueChanged, which for the MAC spinners loads the matching line of
        /// the address file.
        /// </summary>
        public void SetNumericUpDown(NumericUpDown ud, int val)
        {
            if (ud.InvokeRequired && this.Visible)
            {
                SetNumericUpDownDelegate method = new SetNumericUpDownDelegate(this.SetNumericUpDown);
                base.Invoke(method, new object[] { ud, val });
            }
            else
            {
                ud.Value = val;
            }
        }

        public int GetNumericUpDown(NumericUpDown ud)
        {
            if (ud.InvokeRequired && this.Visible)
            {
                GetNumericUpDownDelegate method = new GetNumericUpDownDelegate(this.GetNumericUpDown);
                return int.Parse(base.Invoke(method, new object[] { ud }).ToString());
            }
            // The value must fit in a short for decimal.ToInt16. The marshalled path instead
            // parses the int that Invoke returns.
            return decimal.ToInt16(ud.Value);
        }

        /// <summary>
        /// Creates and lays out every control and wires its events. The boot loader, PTB and each
        /// Input radio start checked. The DRAM boxes and Apply stay disabled until Edit is pressed.
        /// The Level items ERROR, INFO and DEBUG sit at the indices used as debug levels. The image
        /// list order idle, ok, fail, wait matches the indices SetState uses.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_main));
            this.groupBox_Config = new GroupBox();
            this.button_edit = new Button();
            this.comboBox_Core = new ComboBox();
            this.label_Core = new Label();
            this.comboBox_Freq = new ComboBox();
            this.label_DRAM = new Label();
            this.comboBox_Board = new ComboBox();
            this.label_Board = new Label();
            this.tabControl = new TabControl();
            this.tabPage_DRAM = new TabPage();
            this.button_Apply = new Button();
            this.button_File = new Button();
            this.button_Device = new Button();
            this.textBox_DLLO = new TextBox();
            this.label_DLLO = new Label();
            this.textBox_EXT3 = new TextBox();
            this.label_EXT3 = new Label();
            this.textBox_EXT1 = new TextBox();
            this.label_EXT1 = new Label();
            this.textBox_DLLC = new TextBox();
            this.label_DLLC = new Label();
            this.textBox_EXT2 = new TextBox();
            this.label1_EXT2 = new Label();
            this.textBox_EXT0 = new TextBox();
            this.label1_EXT0 = new Label();
            this.textBox_DLL3 = new TextBox();
            this.label_DLL3 = new Label();
            this.textBox_REF = new TextBox();
            this.label_REF = new Label();
            this.textBox_EXT = new TextBox();
            this.label_EXT = new Label();
            this.textBox_DLL2 = new TextBox();
            this.label_DLL2 = new Label();
            this.textBox_TIM2 = new TextBox();
            this.label_TIM2 = new Label();
            this.textBox_CFG = new TextBox();
            this.label_CFG = new Label();
            this.textBox_DLL1 = new TextBox();
            this.label_DLL1 = new Label();
            this.textBox_TIM1 = new TextBox();
            this.label_TIM1 = new Label();
            this.textBox_PLL = new TextBox();
            this.label_PLL = new Label();
            this.textBox_DLL0 = new TextBox();
            this.label_DLL0 = new Label();
            this.textBox_MODE = new TextBox();
            this.label_MODE = new Label();
            this.textBox_ARCH = new TextBox();
            this.label_ARCH = new Label();
            this.tabPage_Download = new TabPage();
            this.checkBox_HAL = new CheckBox();
            this.button_DSP = new Button();
            this.comboBox_DSP = new ComboBox();
            this.checkBox_DSP = new CheckBox();
            this.button_Kernel = new Button();
            this.comboBox_Kernel = new ComboBox();
            this.radioButton_Kernel = new RadioButton();
            this.checkBox_Verify = new CheckBox();
            this.button_FirmwaveProgramming = new Button();
            this.comboBox_FirmwaveProgramming = new ComboBox();
            this.radioButton_FirmwaveProgramming = new RadioButton();
            this.button_BootLoader = new Button();
            this.comboBox_BootLoader = new ComboBox();
            this.radioButton_BootLoader = new RadioButton();
            this.tabPage_Memory = new TabPage();
            this.textBox_Random = new TextBox();
            this.textBox_Increment = new TextBox();
            this.checkBox_Increment = new CheckBox();
            this.checkBox_Random = new CheckBox();
            this.label_TestPattern = new Label();
            this.button_Write = new Button();
            this.button_Read = new Button();
            this.textBox_TargetData = new TextBox();
            this.label_TargetData = new Label();
            this.textBox_TargetAddress = new TextBox();
            this.label_TargetAddress = new Label();
            this.textBox_TestCounts = new TextBox();
            this.label_TestCounts = new Label();
            this.textBox_EndAddress = new TextBox();
            this.label_EndAddress = new Label();
            this.textBox_StartAddress = new TextBox();
            this.label_StartAddress = new Label();
            this.tabPage_Upload = new TabPage();
            this.button_FWSAVE = new Button();
            this.comboBox_FWSAVE = new ComboBox();
            this.radioButton_Firmware_Saving = new RadioButton();
            this.radioButton_PTB = new RadioButton();
            this.tabPage_Option = new TabPage();
            this.button_Reset = new Button();
            this.textBox_SerialNumber = new TextBox();
            this.radioButton_Customized = new RadioButton();
            this.radioButton_UUID = new RadioButton();
            this.label_SerialNumber = new Label();
            this.textBox_8 = new TextBox();
            this.label_8 = new Label();
            this.textBox_7 = new TextBox();
            this.label_7 = new Label();
            this.textBox_6 = new TextBox();
            this.label_6 = new Label();
            this.textBox_5 = new TextBox();
            this.label_5 = new Label();
            this.textBox_4 = new TextBox();
            this.label_4 = new Label();
            this.textBox_3 = new TextBox();
            this.label_3 = new Label();
            this.textBox_2 = new TextBox();
            this.label_2 = new Label();
            this.textBox_1 = new TextBox();
            this.label_1 = new Label();
            this.checkBox_PreDownload = new CheckBox();
            this.tabPage_Ucode = new TabPage();
            this.textBox_Data = new TextBox();
            this.label_Data = new Label();
            this.textBox_Sub1 = new TextBox();
            this.label_Sub1 = new Label();
            this.textBox_Memd = new TextBox();
            this.label_Memd = new Label();
            this.textBox_RAMSize = new TextBox();
            this.label_RAMSize = new Label();
            this.textBox_Code = new TextBox();
            this.label_Code = new Label();
            this.textBox_RAMStart = new TextBox();
            this.label_RAMStart = new Label();
            this.tabPage_Mac = new TabPage();
            this.checkBox_WriteWithUSBEthernet = new CheckBox();
            this.groupBox_USBEthernet = new GroupBox();
            this.button_USBEthernet = new Button();
            this.numericUpDown_USBEthernet = new NumericUpDown();
            this.textBox_USBEthernet_Input = new TextBox();
            this.textBox_USBEthernet_File = new TextBox();
            this.radioButton_USBEthernet_Input = new RadioButton();
            this.radioButton_USBEthernet_File = new RadioButton();
            this.checkBox_WriteWithWIFI = new CheckBox();
            this.groupBox_WIFI = new GroupBox();
            this.button_WIFI = new Button();
            this.numericUpDown_WIFI = new NumericUpDown();
            this.textBox_WIFI_Input = new TextBox();
            this.textBox_WIFI_File = new TextBox();
            this.radioButton_WIFI_Input = new RadioButton();
            this.radioButton_WIFI_File = new RadioButton();
            this.checkBox_WriteWithEthernet = new CheckBox();
            this.groupBox_Ethernet = new GroupBox();
            this.button_Ethernet = new Button();
            this.numericUpDown_Ethernet = new NumericUpDown();
            this.textBox_Ethernet_Input = new TextBox();
            this.textBox_Ethernet_File = new TextBox();
            this.radioButton_Ethernet_Input = new RadioButton();
            this.radioButton_Ethernet_File = new RadioButton();
            this.button_Set = new Button();
            this.button_Get = new Button();
            this.label_Status = new Label();
            this.label_LED = new Label();
            this.imageList1 = new ImageList(this.components);
            this.label_Time = new Label();
            this.label_Level = new Label();
            this.comboBox_Level = new ComboBox();
            this.button_Clear = new Button();
            this.textBox_status = new TextBox();
            this.progressBar1 = new ProgressBar();
            this.button_Connect = new Button();
            this.button_DownLoad = new Button();
            this.button_MemoryTest = new Button();
            this.button_Upload = new Button();
            this.openFileDialog1 = new OpenFileDialog();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.groupBox_Config.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage_DRAM.SuspendLayout();
            this.tabPage_Download.SuspendLayout();
            this.tabPage_Memory.SuspendLayout();
            this.tabPage_Upload.SuspendLayout();
            this.tabPage_Option.SuspendLayout();
            this.tabPage_Ucode.SuspendLayout();
            this.tabPage_Mac.SuspendLayout();
            this.groupBox_USBEthernet.SuspendLayout();
            this.numericUpDown_USBEthernet.BeginInit();
            this.groupBox_WIFI.SuspendLayout();
            this.numericUpDown_WIFI.BeginInit();
            this.groupBox_Ethernet.SuspendLayout();
            this.numericUpDown_Ethernet.BeginInit();
            base.SuspendLayout();
            this.groupBox_Config.Controls.Add(this.button_edit);
            this.groupBox_Config.Controls.Add(this.comboBox_Core);
            this.groupBox_Config.Controls.Add(this.label_Core);
            this.groupBox_Config.Controls.Add(this.comboBox_Freq);
            this.groupBox_Config.Controls.Add(this.label_DRAM);
            this.groupBox_Config.Controls.Add(this.comboBox_Board);
            this.groupBox_Config.Controls.Add(this.label_Board);
            this.groupBox_Config.Location = new Point(12, 12);
            this.groupBox_Config.Name = "groupBox_Config";
            this.groupBox_Config.Size = new Size(0x1d2, 68);
            this.groupBox_Config.TabIndex = 0;
            this.groupBox_Config.TabStop = false;
            this.groupBox_Config.Text = "Config";
            this.button_edit.Location = new Point(0x193, 0x21);
            this.button_edit.Name = "button_edit";
            this.button_edit.Size = new Size(0x30, 0x17);
            this.button_edit.TabIndex = 14;
            this.button_edit.Text = "Edit";
            this.button_edit.UseVisualStyleBackColor = true;
            this.button_edit.Click += new EventHandler(this.button_edit_Click);
            this.comboBox_Core.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Core.FormattingEnabled = true;
            this.comboBox_Core.Location = new Point(0x144, 0x22);
            this.comboBox_Core.Name = "comboBox_Core";
            this.comboBox_Core.Size = new Size(0x47, 20);
            this.comboBox_Core.TabIndex = 5;
            this.comboBox_Core.SelectedIndexChanged += new EventHandler(this.comboBox_Core_SelectedIndexChanged);
            this.label_Core.AutoSize = true;
            this.label_Core.Location = new Point(0x11f, 0x24);
            this.label_Core.Name = "label_Core";
            this.label_Core.Size = new Size(0x1f, 12);
            this.label_Core.TabIndex = 4;
            this.label_Core.Text = "Core:";
            this.comboBox_Freq.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Freq.FormattingEnabled = true;
            this.comboBox_Freq.Location = new Point(0xcd, 0x22);
            this.comboBox_Freq.Name = "comboBox_Freq";
            this.comboBox_Freq.Size = new Size(0x4c, 20);
            this.comboBox_Freq.TabIndex = 3;
            this.comboBox_Freq.SelectedIndexChanged += new EventHandler(this.comboBox_Freq_SelectedIndexChanged);
            this.label_DRAM.AutoSize = true;
            this.label_DRAM.Location = new Point(0x9d, 0x25);
            this.label_DRAM.Name = "label_DRAM";
            this.label_DRAM.Size = new Size(0x2a, 12);
            this.label_DRAM.TabIndex = 2;
            this.label_DRAM.Text = "DRAM:";
            this.comboBox_Board.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Board.FormattingEnabled = true;
            this.comboBox_Board.Location = new Point(0x31, 0x21);
            this.comboBox_Board.Name = "comboBox_Board";
            this.comboBox_Board.Size = new Size(0x66, 20);
            this.comboBox_Board.TabIndex = 1;
            this.comboBox_Board.SelectedIndexChanged += new EventHandler(this.comboBox_Board_SelectedIndexChanged);
            this.label_Board.AutoSize = true;
            this.label_Board.Location = new Point(6, 0x21);
            this.label_Board.Name = "label_Board";
            this.label_Board.Size = new Size(0x25, 12);
            this.label_Board.TabIndex = 0;
            this.label_Board.Text = "Board:";
            this.tabControl.Controls.Add(this.tabPage_DRAM);
            this.tabControl.Controls.Add(this.tabPage_Download);
            this.tabControl.Controls.Add(this.tabPage_Memory);
            this.tabControl.Controls.Add(this.tabPage_Upload);
            this.tabControl.Controls.Add(this.tabPage_Option);
            this.tabControl.Controls.Add(this.tabPage_Ucode);
            this.tabControl.Controls.Add(this.tabPage_Mac);
            this.tabControl.Location = new Point(12, 0x56);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(470, 280);
            this.tabControl.TabIndex = 1;
            this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabPage_DRAM.Controls.Add(this.button_Apply);
            this.tabPage_DRAM.Controls.Add(this.button_File);
            this.tabPage_DRAM.Controls.Add(this.button_Device);
            this.tabPage_DRAM.Controls.Add(this.textBox_DLLO);
            this.tabPage_DRAM.Controls.Add(this.label_DLLO);
            this.tabPage_DRAM.Controls.Add(this.textBox_EXT3);
            this.tabPage_DRAM.Controls.Add(this.label_EXT3);
            this.tabPage_DRAM.Controls.Add(this.textBox_EXT1);
            this.tabPage_DRAM.Controls.Add(this.label_EXT1);
            this.tabPage_DRAM.Controls.Add(this.textBox_DLLC);
            this.tabPage_DRAM.Controls.Add(this.label_DLLC);
            this.tabPage_DRAM.Controls.Add(this.textBox_EXT2);
            this.tabPage_DRAM.Controls.Add(this.label1_EXT2);
            this.tabPage_DRAM.Controls.Add(this.textBox_EXT0);
            this.tabPage_DRAM.Controls.Add(this.label1_EXT0);
            this.tabPage_DRAM.Controls.Add(this.textBox_DLL3);
            this.tabPage_DRAM.Controls.Add(this.label_DLL3);
            this.tabPage_DRAM.Controls.Add(this.textBox_REF);
            this.tabPage_DRAM.Controls.Add(this.label_REF);
            this.tabPage_DRAM.Controls.Add(this.textBox_EXT);
            this.tabPage_DRAM.Controls.Add(this.label_EXT);
            this.tabPage_DRAM.Controls.Add(this.textBox_DLL2);
            this.tabPage_DRAM.Controls.Add(this.label_DLL2);
            this.tabPage_DRAM.Controls.Add(this.textBox_TIM2);
            this.tabPage_DRAM.Controls.Add(this.label_TIM2);
            this.tabPage_DRAM.Controls.Add(this.textBox_CFG);
            this.tabPage_DRAM.Controls.Add(this.label_CFG);
            this.tabPage_DRAM.Controls.Add(this.textBox_DLL1);
            this.tabPage_DRAM.Controls.Add(this.label_DLL1);
            this.tabPage_DRAM.Controls.Add(this.textBox_TIM1);
            this.tabPage_DRAM.Controls.Add(this.label_TIM1);
            this.tabPage_DRAM.Controls.Add(this.textBox_PLL);
            this.tabPage_DRAM.Controls.Add(this.label_PLL);
            this.tabPage_DRAM.Controls.Add(this.textBox_DLL0);
            this.tabPage_DRAM.Controls.Add(this.label_DLL0);
            this.tabPage_DRAM.Controls.Add(this.textBox_MODE);
            this.tabPage_DRAM.Controls.Add(this.label_MODE);
            this.tabPage_DRAM.Controls.Add(this.textBox_ARCH);
            this.tabPage_DRAM.Controls.Add(this.label_ARCH);
            this.tabPage_DRAM.Location = new Point(4, 0x15);
            this.tabPage_DRAM.Name = "tabPage_DRAM";
            this.tabPage_DRAM.Size = new Size(0x1ce, 0xff);
            this.tabPage_DRAM.TabIndex = 3;
            this.tabPage_DRAM.Text = "DRAM";
            this.tabPage_DRAM.UseVisualStyleBackColor = true;
            this.button_Apply.Enabled = false;
            this.button_Apply.Location = new Point(0x177, 0xbb);
            this.button_Apply.Name = "button_Apply";
            this.button_Apply.Size = new Size(0x34, 0x17);
            this.button_Apply.TabIndex = 0x26;
            this.button_Apply.Text = "Apply";
            this.button_Apply.UseVisualStyleBackColor = true;
            this.button_Apply.Click += new EventHandler(this.button_Apply_Click);
            this.button_File.Location = new Point(0x13d, 0xbb);
            this.button_File.Name = "button_File";
            this.button_File.Size = new Size(0x34, 0x17);
            this.button_File.TabIndex = 0x25;
            this.button_File.Text = "File";
            this.button_File.UseVisualStyleBackColor = true;
            this.button_File.Click += new EventHandler(this.button_File_Click);
            this.button_Device.Location = new Point(0x103, 0xbb);
            this.button_Device.Name = "button_Device";
            this.button_Device.Size = new Size(0x34, 0x17);
            this.button_Device.TabIndex = 0x24;
            this.button_Device.Text = "Device";
            this.button_Device.UseVisualStyleBackColor = true;
            this.button_Device.Click += new EventHandler(this.button_Device_Click);
            this.textBox_DLLO.Enabled = false;
            this.textBox_DLLO.Location = new Point(0x153, 150);
            this.textBox_DLLO.Name = "textBox_DLLO";
            this.textBox_DLLO.Size = new Size(0x58, 0x16);
            this.textBox_DLLO.TabIndex = 0x23;
            this.label_DLLO.AutoSize = true;
            this.label_DLLO.Location = new Point(0x125, 0x99);
            this.label_DLLO.Name = "label_DLLO";
            this.label_DLLO.Size = new Size(0x2a, 12);
            this.label_DLLO.TabIndex = 0x22;
            this.label_DLLO.Text = "DLL-O:";
            this.textBox_EXT3.Enabled = false;
            this.textBox_EXT3.Location = new Point(0xc7, 150);
            this.textBox_EXT3.Name = "textBox_EXT3";
            this.textBox_EXT3.Size = new Size(0x58, 0x16);
            this.textBox_EXT3.TabIndex = 0x21;
            this.label_EXT3.AutoSize = true;
            this.label_EXT3.Location = new Point(0x99, 0x99);
            this.label_EXT3.Name = "label_EXT3";
            this.label_EXT3.Size = new Size(0x24, 12);
            this.label_EXT3.TabIndex = 0x20;
            this.label_EXT3.Text = "EXT3:";
            this.textBox_EXT1.Enabled = false;
            this.textBox_EXT1.Location = new Point(0x3b, 150);
            this.textBox_EXT1.Name = "textBox_EXT1";
            this.textBox_EXT1.Size = new Size(0x58, 0x16);
            this.textBox_EXT1.TabIndex = 0x1f;
            this.label_EXT1.AutoSize = true;
            this.label_EXT1.Location = new Point(13, 0x99);
            this.label_EXT1.Name = "label_EXT1";
            this.label_EXT1.Size = new Size(0x24, 12);
            this.label_EXT1.TabIndex = 30;
            this.label_EXT1.Text = "EXT1:";
            this.textBox_DLLC.Enabled = false;
            this.textBox_DLLC.Location = new Point(0x153, 0x7a);
            this.textBox_DLLC.Name = "textBox_DLLC";
            this.textBox_DLLC.Size = new Size(0x58, 0x16);
            this.textBox_DLLC.TabIndex = 0x1d;
            this.label_DLLC.AutoSize = true;
            this.label_DLLC.Location = new Point(0x125, 0x7d);
            this.label_DLLC.Name = "label_DLLC";
            this.label_DLLC.Size = new Size(0x2a, 12);
            this.label_DLLC.TabIndex = 0x1c;
            this.label_DLLC.Text = "DLL-C:";
            this.textBox_EXT2.Enabled = false;
            this.textBox_EXT2.Location = new Point(0xc7, 0x7a);
            this.textBox_EXT2.Name = "textBox_EXT2";
            this.textBox_EXT2.Size = new Size(0x58, 0x16);
            this.textBox_EXT2.TabIndex = 0x1b;
            this.label1_EXT2.AutoSize = true;
            this.label1_EXT2.Location = new Point(0x99, 0x7d);
            this.label1_EXT2.Name = "label1_EXT2";
            this.label1_EXT2.Size = new Size(0x24, 12);
            this.label1_EXT2.TabIndex = 0x1a;
            this.label1_EXT2.Text = "EXT2:";
            this.textBox_EXT0.Enabled = false;
            this.textBox_EXT0.Location = new Point(0x3b, 0x7a);
            this.textBox_EXT0.Name = "textBox_EXT0";
            this.textBox_EXT0.Size = new Size(0x58, 0x16);
            this.textBox_EXT0.TabIndex = 0x19;
            this.label1_EXT0.AutoSize = true;
            this.label1_EXT0.Location = new Point(13, 0x7d);
            this.label1_EXT0.Name = "label1_EXT0";
            this.label1_EXT0.Size = new Size(0x24, 12);
            this.label1_EXT0.TabIndex = 0x18;
            this.label1_EXT0.Text = "EXT0:";
            this.textBox_DLL3.Enabled = false;
            this.textBox_DLL3.Location = new Point(0x153, 0x5e);
            this.textBox_DLL3.Name = "textBox_DLL3";
            this.textBox_DLL3.Size = new Size(0x58, 0x16);
            this.textBox_DLL3.TabIndex = 0x17;
            this.label_DLL3.AutoSize = true;
            this.label_DLL3.Location = new Point(0x125, 0x61);
            this.label_DLL3.Name = "label_DLL3";
            this.label_DLL3.Size = new Size(0x24, 12);
            this.label_DLL3.TabIndex = 0x16;
            this.label_DLL3.Text = "DLL3:";
            this.textBox_REF.Enabled = false;
            this.textBox_REF.Location = new Point(0xc7, 0x5e);
            this.textBox_REF.Name = "textBox_REF";
            this.textBox_REF.Size = new Size(0x58, 0x16);
            this.textBox_REF.TabIndex = 0x15;
            this.label_REF.AutoSize = true;
            this.label_REF.Location = new Point(0x99, 0x61);
            this.label_REF.Name = "label_REF";
            this.label_REF.Size = new Size(0x1d, 12);
            this.label_REF.TabIndex = 20;
            this.label_REF.Text = "REF:";
            this.textBox_EXT.Enabled = false;
            this.textBox_EXT.Location = new Point(0x3b, 0x5e);
            this.textBox_EXT.Name = "textBox_EXT";
            this.textBox_EXT.Size = new Size(0x58, 0x16);
            this.textBox_EXT.TabIndex = 0x13;
            this.label_EXT.AutoSize = true;
            this.label_EXT.Location = new Point(13, 0x61);
            this.label_EXT.Name = "label_EXT";
            this.label_EXT.Size = new Size(30, 12);
            this.label_EXT.TabIndex = 0x12;
            this.label_EXT.Text = "EXT:";
            this.textBox_DLL2.Enabled = false;
            this.textBox_DLL2.Location = new Point(0x153, 0x42);
            this.textBox_DLL2.Name = "textBox_DLL2";
            this.textBox_DLL2.Size = new Size(0x58, 0x16);
            this.textBox_DLL2.TabIndex = 0x11;
            this.label_DLL2.AutoSize = true;
            this.label_DLL2.Location = new Point(0x125, 0x45);
            this.label_DLL2.Name = "label_DLL2";
            this.label_DLL2.Size = new Size(0x24, 12);
            this.label_DLL2.TabIndex = 0x10;
            this.label_DLL2.Text = "DLL2:";
            this.textBox_TIM2.Enabled = false;
            this.textBox_TIM2.Location = new Point(0xc7, 0x42);
            this.textBox_TIM2.Name = "textBox_TIM2";
            this.textBox_TIM2.Size = new Size(0x58, 0x16);
            this.textBox_TIM2.TabIndex = 15;
            this.label_TIM2.AutoSize = true;
            this.label_TIM2.Location = new Point(0x99, 0x45);
            this.label_TIM2.Name = "label_TIM2";
            this.label_TIM2.Size = new Size(0x23, 12);
            this.label_TIM2.TabIndex = 14;
            this.label_TIM2.Text = "TIM2:";
            this.textBox_CFG.Enabled = false;
            this.textBox_CFG.Location = new Point(0x3b, 0x42);
            this.textBox_CFG.Name = "textBox_CFG";
            this.textBox_CFG.Size = new Size(0x58, 0x16);
            this.textBox_CFG.TabIndex = 13;
            this.label_CFG.AutoSize = true;
            this.label_CFG.Location = new Point(13, 0x45);
            this.label_CFG.Name = "label_CFG";
            this.label_CFG.Size = new Size(30, 12);
            this.label_CFG.TabIndex = 12;
            this.label_CFG.Text = "CFG:";
            this.textBox_DLL1.Enabled = false;
            this.textBox_DLL1.Location = new Point(0x153, 0x26);
            this.textBox_DLL1.Name = "textBox_DLL1";
            this.textBox_DLL1.Size = new Size(0x58, 0x16);
            this.textBox_DLL1.TabIndex = 11;
            this.label_DLL1.AutoSize = true;
            this.label_DLL1.Location = new Point(0x125, 0x29);
            this.label_DLL1.Name = "label_DLL1";
            this.label_DLL1.Size = new Size(0x24, 12);
            this.label_DLL1.TabIndex = 10;
            this.label_DLL1.Text = "DLL1:";
            this.textBox_TIM1.Enabled = false;
            this.textBox_TIM1.Location = new Point(0xc7, 0x26);
            this.textBox_TIM1.Name = "textBox_TIM1";
            this.textBox_TIM1.Size = new Size(0x58, 0x16);
            this.textBox_TIM1.TabIndex = 9;
            this.label_TIM1.AutoSize = true;
            this.label_TIM1.Location = new Point(0x99, 0x29);
            this.label_TIM1.Name = "label_TIM1";
            this.label_TIM1.Size = new Size(0x23, 12);
            this.label_TIM1.TabIndex = 8;
            this.label_TIM1.Text = "TIM1:";
            this.textBox_PLL.Enabled = false;
            this.textBox_PLL.Location = new Point(0x3b, 0x26);
            this.textBox_PLL.Name = "textBox_PLL";
            this.textBox_PLL.Size = new Size(0x58, 0x16);
            this.textBox_PLL.TabIndex = 7;
            this.label_PLL.AutoSize = true;
            this.label_PLL.Location = new Point(13, 0x29);
            this.label_PLL.Name = "label_PLL";
            this.label_PLL.Size = new Size(0x1c, 12);
            this.label_PLL.TabIndex = 6;
            this.label_PLL.Text = "PLL:";
            this.textBox_DLL0.Enabled = false;
            this.textBox_DLL0.Location = new Point(0x153, 10);
            this.textBox_DLL0.Name = "textBox_DLL0";
            this.textBox_DLL0.Size = new Size(0x58, 0x16);
            this.textBox_DLL0.TabIndex = 5;
            this.label_DLL0.AutoSize = true;
            this.label_DLL0.Location = new Point(0x125, 13);
            this.label_DLL0.Name = "label_DLL0";
            this.label_DLL0.Size = new Size(0x24, 12);
            this.label_DLL0.TabIndex = 4;
            this.label_DLL0.Text = "DLL0:";
            this.textBox_MODE.Enabled = false;
            this.textBox_MODE.Location = new Point(0xc7, 10);
            this.textBox_MODE.Name = "textBox_MODE";
            this.textBox_MODE.Size = new Size(0x58, 0x16);
            this.textBox_MODE.TabIndex = 3;
            this.label_MODE.AutoSize = true;
            this.label_MODE.Location = new Point(0x99, 13);
            this.label_MODE.Name = "label_MODE";
            this.label_MODE.Size = new Size(0x29, 12);
            this.label_MODE.TabIndex = 2;
            this.label_MODE.Text = "MODE:";
            this.textBox_ARCH.Enabled = false;
            this.textBox_ARCH.Location = new Point(0x3b, 10);
            this.textBox_ARCH.Name = "textBox_ARCH";
            this.textBox_ARCH.Size = new Size(0x58, 0x16);
            this.textBox_ARCH.TabIndex = 1;
            this.label_ARCH.AutoSize = true;
            this.label_ARCH.Location = new Point(13, 13);
            this.label_ARCH.Name = "label_ARCH";
            this.label_ARCH.Size = new Size(40, 12);
            this.label_ARCH.TabIndex = 0;
            this.label_ARCH.Text = "ARCH:";
            this.tabPage_Download.Controls.Add(this.checkBox_HAL);
            this.tabPage_Download.Controls.Add(this.button_DSP);
            this.tabPage_Download.Controls.Add(this.comboBox_DSP);
            this.tabPage_Download.Controls.Add(this.checkBox_DSP);
            this.tabPage_Download.Controls.Add(this.button_Kernel);
            this.tabPage_Download.Controls.Add(this.comboBox_Kernel);
            this.tabPage_Download.Controls.Add(this.radioButton_Kernel);
            this.tabPage_Download.Controls.Add(this.checkBox_Verify);
            this.tabPage_Download.Controls.Add(this.button_FirmwaveProgramming);
            this.tabPage_Download.Controls.Add(this.comboBox_FirmwaveProgramming);
            this.tabPage_Download.Controls.Add(this.radioButton_FirmwaveProgramming);
            this.tabPage_Download.Controls.Add(this.button_BootLoader);
            this.tabPage_Download.Controls.Add(this.comboBox_BootLoader);
            this.tabPage_Download.Controls.Add(this.radioButton_BootLoader);
            this.tabPage_Download.Location = new Point(4, 0x15);
            this.tabPage_Download.Name = "tabPage_Download";
            this.tabPage_Download.Padding = new Padding(3);
            this.tabPage_Download.Size = new Size(0x1ce, 0xff);
            this.tabPage_Download.TabIndex = 0;
            this.tabPage_Download.Text = "Download";
            this.tabPage_Download.UseVisualStyleBackColor = true;
            this.checkBox_HAL.AutoSize = true;
            this.checkBox_HAL.Location = new Point(0xe8, 20);
            this.checkBox_HAL.Name = "checkBox_HAL";
            this.checkBox_HAL.Size = new Size(0x2f, 0x10);
            this.checkBox_HAL.TabIndex = 13;
            this.checkBox_HAL.Text = "HAL";
            this.checkBox_HAL.UseVisualStyleBackColor = true;
            this.checkBox_HAL.Click += new EventHandler(this.checkBox_HAL_Click);
            this.button_DSP.Location = new Point(0x174, 0xb6);
            this.button_DSP.Name = "button_DSP";
            this.button_DSP.Size = new Size(0x4b, 0x17);
            this.button_DSP.TabIndex = 12;
            this.button_DSP.Text = "Choose";
            this.button_DSP.UseVisualStyleBackColor = true;
            this.button_DSP.Click += new EventHandler(this.button_DSP_Click);
            this.comboBox_DSP.AllowDrop = true;
            this.comboBox_DSP.FormattingEnabled = true;
            this.comboBox_DSP.Location = new Point(20, 0xb9);
            this.comboBox_DSP.Name = "comboBox_DSP";
            this.comboBox_DSP.Size = new Size(0x15a, 20);
            this.comboBox_DSP.TabIndex = 11;
            this.comboBox_DSP.DragDrop += new DragEventHandler(this.comboBox_DSP_DragDrop);
            this.comboBox_DSP.DragEnter += new DragEventHandler(this.comboBox_DSP_DragEnter);
            this.comboBox_DSP.DropDown += new EventHandler(this.comboBox_DSP_DropDown);
            this.checkBox_DSP.AutoSize = true;
            this.checkBox_DSP.Location = new Point(20, 0xa3);
            this.checkBox_DSP.Name = "checkBox_DSP";
            this.checkBox_DSP.Size = new Size(0x7f, 0x10);
            this.checkBox_DSP.TabIndex = 10;
            this.checkBox_DSP.Text = "DSP Images Directory";
            this.checkBox_DSP.UseVisualStyleBackColor = true;
            this.checkBox_DSP.Click += new EventHandler(this.checkBox_DSP_Click);
            this.button_Kernel.Location = new Point(0x174, 0x86);
            this.button_Kernel.Name = "button_Kernel";
            this.button_Kernel.Size = new Size(0x4b, 0x17);
            this.button_Kernel.TabIndex = 9;
            this.button_Kernel.Text = "Choose";
            this.button_Kernel.UseVisualStyleBackColor = true;
            this.button_Kernel.Click += new EventHandler(this.button_Kernel_Click);
            this.comboBox_Kernel.AllowDrop = true;
            this.comboBox_Kernel.FormattingEnabled = true;
            this.comboBox_Kernel.Location = new Point(20, 0x89);
            this.comboBox_Kernel.Name = "comboBox_Kernel";
            this.comboBox_Kernel.Size = new Size(0x15a, 20);
            this.comboBox_Kernel.TabIndex = 8;
            this.comboBox_Kernel.DragDrop += new DragEventHandler(this.comboBox_Kernel_DragDrop);
            this.comboBox_Kernel.DragEnter += new DragEventHandler(this.comboBox_Kernel_DragEnter);
            this.comboBox_Kernel.DropDown += new EventHandler(this.comboBox_Kernel_DropDown);
            this.radioButton_Kernel.AutoSize = true;
            this.radioButton_Kernel.Location = new Point(20, 0x73);
            this.radioButton_Kernel.Name = "radioButton_Kernel";
            this.radioButton_Kernel.Size = new Size(0x36, 0x10);
            this.radioButton_Kernel.TabIndex = 7;
            this.radioButton_Kernel.Text = "Kernel";
            this.radioButton_Kernel.UseVisualStyleBackColor = true;
            this.radioButton_Kernel.Click += new EventHandler(this.radioButton_Kernel_Click);
            this.checkBox_Verify.AutoSize = true;
            this.checkBox_Verify.Location = new Point(0xe8, 0x43);
            this.checkBox_Verify.Name = "checkBox_Verify";
            this.checkBox_Verify.Size = new Size(0x36, 0x10);
            this.checkBox_Verify.TabIndex = 6;
            this.checkBox_Verify.Text = "Verify";
            this.checkBox_Verify.UseVisualStyleBackColor = true;
            this.checkBox_Verify.Click += new EventHandler(this.checkBox_Verify_Click);
            this.button_FirmwaveProgramming.Location = new Point(0x174, 0x56);
            this.button_FirmwaveProgramming.Name = "button_FirmwaveProgramming";
            this.button_FirmwaveProgramming.Size = new Size(0x4b, 0x17);
            this.button_FirmwaveProgramming.TabIndex = 5;
            this.button_FirmwaveProgramming.Text = "Choose";
            this.button_FirmwaveProgramming.UseVisualStyleBackColor = true;
            this.button_FirmwaveProgramming.Click += new EventHandler(this.button_FirmwaveProgramming_Click);
            this.comboBox_FirmwaveProgramming.AllowDrop = true;
            this.comboBox_FirmwaveProgramming.FormattingEnabled = true;
            this.comboBox_FirmwaveProgramming.Location = new Point(20, 0x59);
            this.comboBox_FirmwaveProgramming.Name = "comboBox_FirmwaveProgramming";
            this.comboBox_FirmwaveProgramming.Size = new Size(0x15a, 20);
            this.comboBox_FirmwaveProgramming.TabIndex = 4;
            this.comboBox_FirmwaveProgramming.DragDrop += new DragEventHandler(this.comboBox_FirmwaveProgramming_DragDrop);
            this.comboBox_FirmwaveProgramming.DragEnter += new DragEventHandler(this.comboBox_FirmwaveProgramming_DragEnter);
            this.comboBox_FirmwaveProgramming.DropDown += new EventHandler(this.comboBox_FirmwaveProgramming_DropDown);
            this.radioButton_FirmwaveProgramming.AutoSize = true;
            this.radioButton_FirmwaveProgramming.Location = new Point(20, 0x43);
            this.radioButton_FirmwaveProgramming.Name = "radioButton_FirmwaveProgramming";
            this.radioButton_FirmwaveProgramming.Size = new Size(0x86, 0x10);
            this.radioButton_FirmwaveProgramming.TabIndex = 3;
            this.radioButton_FirmwaveProgramming.Text = "Firmware Programming";
            this.radioButton_FirmwaveProgramming.UseVisualStyleBackColor = true;
            this.radioButton_FirmwaveProgramming.Click += new EventHandler(this.radioButton_FirmwaveProgramming_Click);
            this.button_BootLoader.Location = new Point(0x174, 0x26);
            this.button_BootLoader.Name = "button_BootLoader";
            this.button_BootLoader.Size = new Size(0x4b, 0x17);
            this.button_BootLoader.TabIndex = 2;
            this.button_BootLoader.Text = "Choose";
            this.button_BootLoader.UseVisualStyleBackColor = true;
            this.button_BootLoader.Click += new EventHandler(this.button_BootLoader_Click);
            this.comboBox_BootLoader.AccessibleDescription = "";
            this.comboBox_BootLoader.AllowDrop = true;
            this.comboBox_BootLoader.FormattingEnabled = true;
            this.comboBox_BootLoader.Location = new Point(20, 0x29);
            this.comboBox_BootLoader.Name = "comboBox_BootLoader";
            this.comboBox_BootLoader.Size = new Size(0x15a, 20);
            this.comboBox_BootLoader.TabIndex = 1;
            this.comboBox_BootLoader.DragDrop += new DragEventHandler(this.comboBox_BootLoader_DragDrop);
            this.comboBox_BootLoader.DragEnter += new DragEventHandler(this.comboBox_BootLoader_DragEnter);
            this.comboBox_BootLoader.DropDown += new EventHandler(this.comboBox_BootLoader_DropDown);
            this.radioButton_BootLoader.AutoSize = true;
            this.radioButton_BootLoader.Checked = true;
            this.radioButton_BootLoader.Location = new Point(20, 0x13);
            this.radioButton_BootLoader.Name = "radioButton_BootLoader";
            this.radioButton_BootLoader.Size = new Size(0x83, 0x10);
            this.radioButton_BootLoader.TabIndex = 0;
            this.radioButton_BootLoader.TabStop = true;
            this.radioButton_BootLoader.Text = "Boot Loader (Melritec)";
            this.radioButton_BootLoader.UseVisualStyleBackColor = true;
            this.radioButton_BootLoader.Click += new EventHandler(this.radioButton_BootLoader_Click);
            this.tabPage_Memory.Controls.Add(this.textBox_Random);
            this.tabPage_Memory.Controls.Add(this.textBox_Increment);
            this.tabPage_Memory.Controls.Add(this.checkBox_Increment);
            this.tabPage_Memory.Controls.Add(this.checkBox_Random);
            this.tabPage_Memory.Controls.Add(this.label_TestPattern);
            this.tabPage_Memory.Controls.Add(this.button_Write);
            this.tabPage_Memory.Controls.Add(this.button_Read);
            this.tabPage_Memory.Controls.Add(this.textBox_TargetData);
            this.tabPage_Memory.Controls.Add(this.label_TargetData);
            this.tabPage_Memory.Controls.Add(this.textBox_TargetAddress);
            this.tabPage_Memory.Controls.Add(this.label_TargetAddress);
            this.tabPage_Memory.Controls.Add(this.textBox_TestCounts);
            this.tabPage_Memory.Controls.Add(this.label_TestCounts);
            this.tabPage_Memory.Controls.Add(this.textBox_EndAddress);
            this.tabPage_Memory.Controls.Add(this.label_EndAddress);
            this.tabPage_Memory.Controls.Add(this.textBox_StartAddress);
            this.tabPage_Memory.Controls.Add(this.label_StartAddress);
            this.tabPage_Memory.Location = new Point(4, 0x15);
            this.tabPage_Memory.Name = "tabPage_Memory";
            this.tabPage_Memory.Padding = new Padding(3);
            this.tabPage_Memory.Size = new Size(0x1ce, 0xff);
            this.tabPage_Memory.TabIndex = 1;
            this.tabPage_Memory.Text = "Memory";
            this.tabPage_Memory.UseVisualStyleBackColor = true;
            this.textBox_Random.Location = new Point(0x157, 12);
            this.textBox_Random.Name = "textBox_Random";
            this.textBox_Random.Size = new Size(100, 0x16);
            this.textBox_Random.TabIndex = 0x10;
            this.textBox_Increment.Location = new Point(0x157, 40);
            this.textBox_Increment.Name = "textBox_Increment";
            this.textBox_Increment.Size = new Size(100, 0x16);
            this.textBox_Increment.TabIndex = 15;
            this.checkBox_Increment.AutoSize = true;
            this.checkBox_Increment.Location = new Point(0x10a, 0x2a);
            this.checkBox_Increment.Name = "checkBox_Increment";
            this.checkBox_Increment.Size = new Size(0x47, 0x10);
            this.checkBox_Increment.TabIndex = 14;
            this.checkBox_Increment.Text = "Increment";
            this.checkBox_Increment.UseVisualStyleBackColor = true;
            this.checkBox_Increment.CheckedChanged += new EventHandler(this.checkBox_Increment_CheckedChanged);
            this.checkBox_Random.AutoSize = true;
            this.checkBox_Random.Location = new Point(0x10a, 0x12);
            this.checkBox_Random.Name = "checkBox_Random";
            this.checkBox_Random.Size = new Size(0x40, 0x10);
            this.checkBox_Random.TabIndex = 13;
            this.checkBox_Random.Text = "Random";
            this.checkBox_Random.UseVisualStyleBackColor = true;
            this.checkBox_Random.Click += new EventHandler(this.checkBox_Random_Click);
            this.label_TestPattern.AutoSize = true;
            this.label_TestPattern.Location = new Point(0xc5, 0x10);
            this.label_TestPattern.Name = "label_TestPattern";
            this.label_TestPattern.Size = new Size(0x3e, 12);
            this.label_TestPattern.TabIndex = 12;
            this.label_TestPattern.Text = "Test Pattern:";
            this.button_Write.Location = new Point(0xc4, 0xa4);
            this.button_Write.Name = "button_Write";
            this.button_Write.Size = new Size(0x4b, 0x17);
            this.button_Write.TabIndex = 11;
            this.button_Write.Text = "Write";
            this.button_Write.UseVisualStyleBackColor = true;
            this.button_Write.Click += new EventHandler(this.button_Write_Click);
            this.button_Read.Location = new Point(0xc4, 0x84);
            this.button_Read.Name = "button_Read";
            this.button_Read.Size = new Size(0x4b, 0x17);
            this.button_Read.TabIndex = 10;
            this.button_Read.Text = "Read";
            this.button_Read.UseVisualStyleBackColor = true;
            this.button_Read.Click += new EventHandler(this.button_Read_Click);
            this.textBox_TargetData.Location = new Point(90, 0xa4);
            this.textBox_TargetData.Name = "textBox_TargetData";
            this.textBox_TargetData.Size = new Size(100, 0x16);
            this.textBox_TargetData.TabIndex = 9;
            this.label_TargetData.AutoSize = true;
            this.label_TargetData.Location = new Point(6, 0xa7);
            this.label_TargetData.Name = "label_TargetData";
            this.label_TargetData.Size = new Size(0x3e, 12);
            this.label_TargetData.TabIndex = 8;
            this.label_TargetData.Text = "Target Data:";
            this.textBox_TargetAddress.Location = new Point(90, 0x86);
            this.textBox_TargetAddress.Name = "textBox_TargetAddress";
            this.textBox_TargetAddress.Size = new Size(100, 0x16);
            this.textBox_TargetAddress.TabIndex = 7;
            this.label_TargetAddress.AutoSize = true;
            this.label_TargetAddress.Location = new Point(6, 0x89);
            this.label_TargetAddress.Name = "label_TargetAddress";
            this.label_TargetAddress.Size = new Size(0x4e, 12);
            this.label_TargetAddress.TabIndex = 6;
            this.label_TargetAddress.Text = "Target Address:";
            this.textBox_TestCounts.Location = new Point(90, 0x49);
            this.textBox_TestCounts.Name = "textBox_TestCounts";
            this.textBox_TestCounts.Size = new Size(0x41, 0x16);
            this.textBox_TestCounts.TabIndex = 5;
            this.label_TestCounts.AutoSize = true;
            this.label_TestCounts.Location = new Point(6, 0x4c);
            this.label_TestCounts.Name = "label_TestCounts";
            this.label_TestCounts.Size = new Size(0x3f, 12);
            this.label_TestCounts.TabIndex = 4;
            this.label_TestCounts.Text = "Test Counts:";
            this.textBox_EndAddress.Location = new Point(90, 0x2a);
            this.textBox_EndAddress.Name = "textBox_EndAddress";
            this.textBox_EndAddress.Size = new Size(100, 0x16);
            this.textBox_EndAddress.TabIndex = 3;
            this.label_EndAddress.AutoSize = true;
            this.label_EndAddress.Location = new Point(6, 0x2d);
            this.label_EndAddress.Name = "label_EndAddress";
            this.label_EndAddress.Size = new Size(0x43, 12);
            this.label_EndAddress.TabIndex = 2;
            this.label_EndAddress.Text = "End Address:";
            this.textBox_StartAddress.Location = new Point(90, 13);
            this.textBox_StartAddress.Name = "textBox_StartAddress";
            this.textBox_StartAddress.Size = new Size(100, 0x16);
            this.textBox_StartAddress.TabIndex = 1;
            this.label_StartAddress.AutoSize = true;
            this.label_StartAddress.Location = new Point(6, 0x10);
            this.label_StartAddress.Name = "label_StartAddress";
            this.label_StartAddress.Size = new Size(0x45, 12);
            this.label_StartAddress.TabIndex = 0;
            this.label_StartAddress.Text = "Start Address:";
            this.tabPage_Upload.Controls.Add(this.button_FWSAVE);
            this.tabPage_Upload.Controls.Add(this.comboBox_FWSAVE);
            this.tabPage_Upload.Controls.Add(this.radioButton_Firmware_Saving);
            this.tabPage_Upload.Controls.Add(this.radioButton_PTB);
            this.tabPage_Upload.Location = new Point(4, 0x15);
            this.tabPage_Upload.Name = "tabPage_Upload";
            this.tabPage_Upload.Size = new Size(0x1ce, 0xff);
            this.tabPage_Upload.TabIndex = 4;
            this.tabPage_Upload.Text = "Upload";
            this.tabPage_Upload.UseVisualStyleBackColor = true;
            this.button_FWSAVE.Location = new Point(0x16d, 0x39);
            this.button_FWSAVE.Name = "button_FWSAVE";
            this.button_FWSAVE.Size = new Size(0x4b, 0x17);
            this.button_FWSAVE.TabIndex = 4;
            this.button_FWSAVE.Text = "Choose";
            this.button_FWSAVE.UseVisualStyleBackColor = true;
            this.button_FWSAVE.Click += new EventHandler(this.button_FWSAVE_Click);
            this.comboBox_FWSAVE.AllowDrop = true;
            this.comboBox_FWSAVE.FormattingEnabled = true;
            this.comboBox_FWSAVE.Location = new Point(0x1c, 60);
            this.comboBox_FWSAVE.Name = "comboBox_FWSAVE";
            this.comboBox_FWSAVE.Size = new Size(0x14b, 20);
            this.comboBox_FWSAVE.TabIndex = 3;
            this.comboBox_FWSAVE.DragDrop += new DragEventHandler(this.comboBox_FWSAVE_DragDrop);
            this.comboBox_FWSAVE.DragEnter += new DragEventHandler(this.comboBox_FWSAVE_DragEnter);
            this.comboBox_FWSAVE.DropDown += new EventHandler(this.comboBox_FWSAVE_DropDown);
            this.radioButton_Firmware_Saving.AutoSize = true;
            this.radioButton_Firmware_Saving.Location = new Point(13, 0x26);
            this.radioButton_Firmware_Saving.Name = "radioButton_Firmware_Saving";
            this.radioButton_Firmware_Saving.Size = new Size(0x66, 0x10);
            this.radioButton_Firmware_Saving.TabIndex = 1;
            this.radioButton_Firmware_Saving.Text = "&Firmware Saving";
            this.radioButton_Firmware_Saving.UseVisualStyleBackColor = true;
            this.radioButton_Firmware_Saving.Click += new EventHandler(this.radioButton_Firmware_Saving_Click);
            this.radioButton_PTB.AutoSize = true;
            this.radioButton_PTB.Checked = true;
            this.radioButton_PTB.Location = new Point(13, 0x10);
            this.radioButton_PTB.Name = "radioButton_PTB";
            this.radioButton_PTB.Size = new Size(0x2c, 0x10);
            this.radioButton_PTB.TabIndex = 0;
            this.radioButton_PTB.TabStop = true;
            this.radioButton_PTB.Text = "PTB";
            this.radioButton_PTB.UseVisualStyleBackColor = true;
            this.radioButton_PTB.Click += new EventHandler(this.radioButton_PTB_Click);
            this.tabPage_Option.Controls.Add(this.button_Reset);
            this.tabPage_Option.Controls.Add(this.textBox_SerialNumber);
            this.tabPage_Option.Controls.Add(this.radioButton_Customized);
            this.tabPage_Option.Controls.Add(this.radioButton_UUID);
            this.tabPage_Option.Controls.Add(this.label_SerialNumber);
            this.tabPage_Option.Controls.Add(this.textBox_8);
            this.tabPage_Option.Controls.Add(this.label_8);
            this.tabPage_Option.Controls.Add(this.textBox_7);
            this.tabPage_Option.Controls.Add(this.label_7);
            this.tabPage_Option.Controls.Add(this.textBox_6);
            this.tabPage_Option.Controls.Add(this.label_6);
            this.tabPage_Option.Controls.Add(this.textBox_5);
            this.tabPage_Option.Controls.Add(this.label_5);
            this.tabPage_Option.Controls.Add(this.textBox_4);
            this.tabPage_Option.Controls.Add(this.label_4);
            this.tabPage_Option.Controls.Add(this.textBox_3);
            this.tabPage_Option.Controls.Add(this.label_3);
            this.tabPage_Option.Controls.Add(this.textBox_2);
            this.tabPage_Option.Controls.Add(this.label_2);
            this.tabPage_Option.Controls.Add(this.textBox_1);
            this.tabPage_Option.Controls.Add(this.label_1);
            this.tabPage_Option.Controls.Add(this.checkBox_PreDownload);
            this.tabPage_Option.Location = new Point(4, 0x15);
            this.tabPage_Option.Name = "tabPage_Option";
            this.tabPage_Option.Size = new Size(0x1ce, 0xff);
            this.tabPage_Option.TabIndex = 2;
            this.tabPage_Option.Text = "Option";
            this.tabPage_Option.UseVisualStyleBackColor = true;
            this.button_Reset.Location = new Point(0x11a, 0x73);
            this.button_Reset.Name = "button_Reset";
            this.button_Reset.Size = new Size(0x4b, 0x17);
            this.button_Reset.TabIndex = 0x15;
            this.button_Reset.Text = "Reset";
            this.button_Reset.UseVisualStyleBackColor = true;
            this.button_Reset.Click += new EventHandler(this.button_Reset_Click);
            this.textBox_SerialNumber.Enabled = false;
            this.textBox_SerialNumber.Location = new Point(8, 0x74);
            this.textBox_SerialNumber.Name = "textBox_SerialNumber";
            this.textBox_SerialNumber.Size = new Size(0x10c, 0x16);
            this.textBox_SerialNumber.TabIndex = 20;
            this.radioButton_Customized.AutoSize = true;
            this.radioButton_Customized.Location = new Point(0xcf, 0x5e);
            this.radioButton_Customized.Name = "radioButton_Customized";
            this.radioButton_Customized.Size = new Size(0x4e, 0x10);
            this.radioButton_Customized.TabIndex = 0x13;
            this.radioButton_Customized.TabStop = true;
            this.radioButton_Customized.Text = "Customized";
            this.radioButton_Customized.UseVisualStyleBackColor = true;
            this.radioButton_Customized.Click += new EventHandler(this.radioButton_Customized_Click);
            this.radioButton_UUID.AutoSize = true;
            this.radioButton_UUID.Location = new Point(150, 0x5e);
            this.radioButton_UUID.Name = "radioButton_UUID";
            this.radioButton_UUID.Size = new Size(0x33, 0x10);
            this.radioButton_UUID.TabIndex = 0x12;
            this.radioButton_UUID.TabStop = true;
            this.radioButton_UUID.Text = "UUID";
            this.radioButton_UUID.UseVisualStyleBackColor = true;
            this.radioButton_UUID.Click += new EventHandler(this.radioButton_UUID_Click);
            this.label_SerialNumber.AutoSize = true;
            this.label_SerialNumber.Location = new Point(11, 0x5e);
            this.label_SerialNumber.Name = "label_SerialNumber";
            this.label_SerialNumber.Size = new Size(0x4b, 12);
            this.label_SerialNumber.TabIndex = 0x11;
            this.label_SerialNumber.Text = "Serial Number:";
            this.textBox_8.Location = new Point(0x127, 0x3b);
            this.textBox_8.Name = "textBox_8";
            this.textBox_8.Size = new Size(0x3e, 0x16);
            this.textBox_8.TabIndex = 0x10;
            this.label_8.AutoSize = true;
            this.label_8.Location = new Point(0x113, 0x3e);
            this.label_8.Name = "label_8";
            this.label_8.Size = new Size(14, 12);
            this.label_8.TabIndex = 15;
            this.label_8.Text = "8:";
            this.textBox_7.Location = new Point(0xcf, 0x3b);
            this.textBox_7.Name = "textBox_7";
            this.textBox_7.Size = new Size(0x3e, 0x16);
            this.textBox_7.TabIndex = 14;
            this.label_7.AutoSize = true;
            this.label_7.Location = new Point(0xbb, 0x3e);
            this.label_7.Name = "label_7";
            this.label_7.Size = new Size(14, 12);
            this.label_7.TabIndex = 13;
            this.label_7.Text = "7:";
            this.textBox_6.Location = new Point(0x77, 0x3b);
            this.textBox_6.Name = "textBox_6";
            this.textBox_6.Size = new Size(0x3e, 0x16);
            this.textBox_6.TabIndex = 12;
            this.label_6.AutoSize = true;
            this.label_6.Location = new Point(0x63, 0x3e);
            this.label_6.Name = "label_6";
            this.label_6.Size = new Size(14, 12);
            this.label_6.TabIndex = 11;
            this.label_6.Text = "6:";
            this.textBox_5.Location = new Point(0x1f, 0x3b);
            this.textBox_5.Name = "textBox_5";
            this.textBox_5.Size = new Size(0x3e, 0x16);
            this.textBox_5.TabIndex = 10;
            this.label_5.AutoSize = true;
            this.label_5.Location = new Point(11, 0x3e);
            this.label_5.Name = "label_5";
            this.label_5.Size = new Size(14, 12);
            this.label_5.TabIndex = 9;
            this.label_5.Text = "5:";
            this.textBox_4.Location = new Point(0x127, 0x20);
            this.textBox_4.Name = "textBox_4";
            this.textBox_4.Size = new Size(0x3e, 0x16);
            this.textBox_4.TabIndex = 8;
            this.label_4.AutoSize = true;
            this.label_4.Location = new Point(0x113, 0x23);
            this.label_4.Name = "label_4";
            this.label_4.Size = new Size(14, 12);
            this.label_4.TabIndex = 7;
            this.label_4.Text = "4:";
            this.textBox_3.Location = new Point(0xcf, 0x20);
            this.textBox_3.Name = "textBox_3";
            this.textBox_3.Size = new Size(0x3e, 0x16);
            this.textBox_3.TabIndex = 6;
            this.label_3.AutoSize = true;
            this.label_3.Location = new Point(0xbb, 0x23);
            this.label_3.Name = "label_3";
            this.label_3.Size = new Size(14, 12);
            this.label_3.TabIndex = 5;
            this.label_3.Text = "3:";
            this.textBox_2.Location = new Point(0x77, 0x20);
            this.textBox_2.Name = "textBox_2";
            this.textBox_2.Size = new Size(0x3e, 0x16);
            this.textBox_2.TabIndex = 4;
            this.label_2.AutoSize = true;
            this.label_2.Location = new Point(0x63, 0x23);
            this.label_2.Name = "label_2";
            this.label_2.Size = new Size(14, 12);
            this.label_2.TabIndex = 3;
            this.label_2.Text = "2:";
            this.textBox_1.Location = new Point(0x1f, 0x20);
            this.textBox_1.Name = "textBox_1";
            this.textBox_1.Size = new Size(0x3e, 0x16);
            this.textBox_1.TabIndex = 2;
            this.label_1.AutoSize = true;
            this.label_1.Location = new Point(11, 0x23);
            this.label_1.Name = "label_1";
            this.label_1.Size = new Size(14, 12);
            this.label_1.TabIndex = 1;
            this.label_1.Text = "1:";
            this.checkBox_PreDownload.AutoSize = true;
            this.checkBox_PreDownload.Location = new Point(13, 0x10);
            this.checkBox_PreDownload.Name = "checkBox_PreDownload";
            this.checkBox_PreDownload.Size = new Size(150, 0x10);
            this.checkBox_PreDownload.TabIndex = 0;
            this.checkBox_PreDownload.Text = "Enable Pre-Download Data";
            this.checkBox_PreDownload.UseVisualStyleBackColor = true;
            this.checkBox_PreDownload.Click += new EventHandler(this.checkBox_PreDownload_Click);
            this.tabPage_Ucode.Controls.Add(this.textBox_Data);
            this.tabPage_Ucode.Controls.Add(this.label_Data);
            this.tabPage_Ucode.Controls.Add(this.textBox_Sub1);
            this.tabPage_Ucode.Controls.Add(this.label_Sub1);
            this.tabPage_Ucode.Controls.Add(this.textBox_Memd);
            this.tabPage_Ucode.Controls.Add(this.label_Memd);
            this.tabPage_Ucode.Controls.Add(this.textBox_RAMSize);
            this.tabPage_Ucode.Controls.Add(this.label_RAMSize);
            this.tabPage_Ucode.Controls.Add(this.textBox_Code);
            this.tabPage_Ucode.Controls.Add(this.label_Code);
            this.tabPage_Ucode.Controls.Add(this.textBox_RAMStart);
            this.tabPage_Ucode.Controls.Add(this.label_RAMStart);
            this.tabPage_Ucode.Location = new Point(4, 0x15);
            this.tabPage_Ucode.Name = "tabPage_Ucode";
            this.tabPage_Ucode.Size = new Size(0x1ce, 0xff);
            this.tabPage_Ucode.TabIndex = 5;
            this.tabPage_Ucode.Text = "Ucode";
            this.tabPage_Ucode.UseVisualStyleBackColor = true;
            this.textBox_Data.Location = new Point(0x117, 100);
            this.textBox_Data.Name = "textBox_Data";
            this.textBox_Data.Size = new Size(100, 0x16);
            this.textBox_Data.TabIndex = 11;
            this.label_Data.AutoSize = true;
            this.label_Data.Location = new Point(0xf3, 0x67);
            this.label_Data.Name = "label_Data";
            this.label_Data.Size = new Size(0x1a, 12);
            this.label_Data.TabIndex = 10;
            this.label_Data.Text = "Data";
            this.textBox_Sub1.Location = new Point(0x117, 0x48);
            this.textBox_Sub1.Name = "textBox_Sub1";
            this.textBox_Sub1.Size = new Size(100, 0x16);
            this.textBox_Sub1.TabIndex = 9;
            this.label_Sub1.AutoSize = true;
            this.label_Sub1.Location = new Point(0xf3, 0x4b);
            this.label_Sub1.Name = "label_Sub1";
            this.label_Sub1.Size = new Size(0x1d, 12);
            this.label_Sub1.TabIndex = 8;
            this.label_Sub1.Text = "Sub1";
            this.textBox_Memd.Location = new Point(0x117, 0x2c);
            this.textBox_Memd.Name = "textBox_Memd";
            this.textBox_Memd.Size = new Size(100, 0x16);
            this.textBox_Memd.TabIndex = 7;
            this.label_Memd.AutoSize = true;
            this.label_Memd.Location = new Point(0xcd, 0x2f);
            this.label_Memd.Name = "label_Memd";
            this.label_Memd.Size = new Size(0x44, 12);
            this.label_Memd.TabIndex = 6;
            this.label_Memd.Text = "Memd / Sub0";
            this.textBox_RAMSize.Location = new Point(0x4c, 0x29);
            this.textBox_RAMSize.Name = "textBox_RAMSize";
            this.textBox_RAMSize.Size = new Size(100, 0x16);
            this.textBox_RAMSize.TabIndex = 5;
            this.label_RAMSize.AutoSize = true;
            this.label_RAMSize.Location = new Point(15, 0x2c);
            this.label_RAMSize.Name = "label_RAMSize";
            this.label_RAMSize.Size = new Size(0x35, 12);
            this.label_RAMSize.TabIndex = 4;
            this.label_RAMSize.Text = "RAM Size";
            this.textBox_Code.Location = new Point(0x117, 13);
            this.textBox_Code.Name = "textBox_Code";
            this.textBox_Code.Size = new Size(100, 0x16);
            this.textBox_Code.TabIndex = 3;
            this.label_Code.AutoSize = true;
            this.label_Code.Location = new Point(0xf3, 0x10);
            this.label_Code.Name = "label_Code";
            this.label_Code.Size = new Size(0x1e, 12);
            this.label_Code.TabIndex = 2;
            this.label_Code.Text = "Code";
            this.textBox_RAMStart.Location = new Point(0x4c, 13);
            this.textBox_RAMStart.Name = "textBox_RAMStart";
            this.textBox_RAMStart.Size = new Size(100, 0x16);
            this.textBox_RAMStart.TabIndex = 1;
            this.label_RAMStart.AutoSize = true;
            this.label_RAMStart.Location = new Point(15, 0x10);
            this.label_RAMStart.Name = "label_RAMStart";
            this.label_RAMStart.Size = new Size(0x37, 12);
            this.label_RAMStart.TabIndex = 0;
            this.label_RAMStart.Text = "RAM Start";
            this.tabPage_Mac.Controls.Add(this.checkBox_WriteWithUSBEthernet);
            this.tabPage_Mac.Controls.Add(this.groupBox_USBEthernet);
            this.tabPage_Mac.Controls.Add(this.checkBox_WriteWithWIFI);
            this.tabPage_Mac.Controls.Add(this.groupBox_WIFI);
            this.tabPage_Mac.Controls.Add(this.checkBox_WriteWithEthernet);
            this.tabPage_Mac.Controls.Add(this.groupBox_Ethernet);
            this.tabPage_Mac.Controls.Add(this.button_Set);
            this.tabPage_Mac.Controls.Add(this.button_Get);
            this.tabPage_Mac.Location = new Point(4, 0x15);
            this.tabPage_Mac.Name = "tabPage_Mac";
            this.tabPage_Mac.Size = new Size(0x1ce, 0xff);
            this.tabPage_Mac.TabIndex = 6;
            this.tabPage_Mac.Text = "MAC";
            this.tabPage_Mac.UseVisualStyleBackColor = true;
            this.checkBox_WriteWithUSBEthernet.AutoSize = true;
            this.checkBox_WriteWithUSBEthernet.Location = new Point(20, 0x97);
            this.checkBox_WriteWithUSBEthernet.Name = "checkBox_WriteWithUSBEthernet";
            this.checkBox_WriteWithUSBEthernet.Size = new Size(0x75, 0x10);
            this.checkBox_WriteWithUSBEthernet.TabIndex = 0x17;
            this.checkBox_WriteWithUSBEthernet.Text = "Write USB Ethernet";
            this.checkBox_WriteWithUSBEthernet.UseVisualStyleBackColor = true;
            this.checkBox_WriteWithUSBEthernet.Click += new EventHandler(this.checkBox_WriteWithUSBEthernet_Click);
            this.groupBox_USBEthernet.Controls.Add(this.button_USBEthernet);
            this.groupBox_USBEthernet.Controls.Add(this.numericUpDown_USBEthernet);
            this.groupBox_USBEthernet.Controls.Add(this.textBox_USBEthernet_Input);
            this.groupBox_USBEthernet.Controls.Add(this.textBox_USBEthernet_File);
            this.groupBox_USBEthernet.Controls.Add(this.radioButton_USBEthernet_Input);
            this.groupBox_USBEthernet.Controls.Add(this.radioButton_USBEthernet_File);
            this.groupBox_USBEthernet.Location = new Point(14, 0x9a);
            this.groupBox_USBEthernet.Name = "groupBox_USBEthernet";
            this.groupBox_USBEthernet.Size = new Size(0x1b1, 70);
            this.groupBox_USBEthernet.TabIndex = 0x16;
            this.groupBox_USBEthernet.TabStop = false;
            this.button_USBEthernet.Location = new Point(0x121, 14);
            this.button_USBEthernet.Name = "button_USBEthernet";
            this.button_USBEthernet.Size = new Size(0x4b, 0x17);
            this.button_USBEthernet.TabIndex = 0x15;
            this.button_USBEthernet.Text = "Choose";
            this.button_USBEthernet.UseVisualStyleBackColor = true;
            this.button_USBEthernet.Click += new EventHandler(this.button_USBEthernet_Click);
            this.numericUpDown_USBEthernet.Location = new Point(370, 14);
            this.numericUpDown_USBEthernet.Name = "numericUpDown_USBEthernet";
            this.numericUpDown_USBEthernet.Size = new Size(0x37, 0x16);
            this.numericUpDown_USBEthernet.TabIndex = 0x13;
            this.numericUpDown_USBEthernet.ValueChanged += new EventHandler(this.numericUpDown_USBEthernet_ValueChanged);
            this.textBox_USBEthernet_Input.Location = new Point(0x40, 0x29);
            this.textBox_USBEthernet_Input.Name = "textBox_USBEthernet_Input";
            this.textBox_USBEthernet_Input.Size = new Size(0xd5, 0x16);
            this.textBox_USBEthernet_Input.TabIndex = 0x12;
            this.textBox_USBEthernet_File.Location = new Point(0x40, 14);
            this.textBox_USBEthernet_File.Name = "textBox_USBEthernet_File";
            this.textBox_USBEthernet_File.Size = new Size(0xd5, 0x16);
            this.textBox_USBEthernet_File.TabIndex = 10;
            this.radioButton_USBEthernet_Input.AutoSize = true;
            this.radioButton_USBEthernet_Input.Checked = true;
            this.radioButton_USBEthernet_Input.Location = new Point(6, 0x2b);
            this.radioButton_USBEthernet_Input.Name = "radioButton_USBEthernet_Input";
            this.radioButton_USBEthernet_Input.Size = new Size(0x33, 0x10);
            this.radioButton_USBEthernet_Input.TabIndex = 1;
            this.radioButton_USBEthernet_Input.TabStop = true;
            this.radioButton_USBEthernet_Input.Text = "Input:";
            this.radioButton_USBEthernet_Input.UseVisualStyleBackColor = true;
            this.radioButton_USBEthernet_File.AutoSize = true;
            this.radioButton_USBEthernet_File.Location = new Point(6, 0x15);
            this.radioButton_USBEthernet_File.Name = "radioButton_USBEthernet_File";
            this.radioButton_USBEthernet_File.Size = new Size(0x2b, 0x10);
            this.radioButton_USBEthernet_File.TabIndex = 0;
            this.radioButton_USBEthernet_File.Text = "File:";
            this.radioButton_USBEthernet_File.UseVisualStyleBackColor = true;
            this.radioButton_USBEthernet_File.CheckedChanged += new EventHandler(this.radioButton_USBEthernet_File_CheckedChanged);
            this.checkBox_WriteWithWIFI.AutoSize = true;
            this.checkBox_WriteWithWIFI.Location = new Point(20, 0x4e);
            this.checkBox_WriteWithWIFI.Name = "checkBox_WriteWithWIFI";
            this.checkBox_WriteWithWIFI.Size = new Size(0x4e, 0x10);
            this.checkBox_WriteWithWIFI.TabIndex = 0x15;
            this.checkBox_WriteWithWIFI.Text = "Write WIFI";
            this.checkBox_WriteWithWIFI.UseVisualStyleBackColor = true;
            this.checkBox_WriteWithWIFI.Click += new EventHandler(this.checkBox_WriteWithWIFI_Click);
            this.groupBox_WIFI.Controls.Add(this.button_WIFI);
            this.groupBox_WIFI.Controls.Add(this.numericUpDown_WIFI);
            this.groupBox_WIFI.Controls.Add(this.textBox_WIFI_Input);
            this.groupBox_WIFI.Controls.Add(this.textBox_WIFI_File);
            this.groupBox_WIFI.Controls.Add(this.radioButton_WIFI_Input);
            this.groupBox_WIFI.Controls.Add(this.radioButton_WIFI_File);
            this.groupBox_WIFI.Location = new Point(14, 80);
            this.groupBox_WIFI.Name = "groupBox_WIFI";
            this.groupBox_WIFI.Size = new Size(0x1b1, 70);
            this.groupBox_WIFI.TabIndex = 20;
            this.groupBox_WIFI.TabStop = false;
            this.button_WIFI.Location = new Point(0x121, 14);
            this.button_WIFI.Name = "button_WIFI";
            this.button_WIFI.Size = new Size(0x4b, 0x17);
            this.button_WIFI.TabIndex = 0x15;
            this.button_WIFI.Text = "Choose";
            this.button_WIFI.UseVisualStyleBackColor = true;
            this.button_WIFI.Click += new EventHandler(this.button_WIFI_Click);
            this.numericUpDown_WIFI.Location = new Point(370, 14);
            this.numericUpDown_WIFI.Name = "numericUpDown_WIFI";
            this.numericUpDown_WIFI.Size = new Size(0x37, 0x16);
            this.numericUpDown_WIFI.TabIndex = 0x13;
            this.numericUpDown_WIFI.ValueChanged += new EventHandler(this.numericUpDown_WIFI_ValueChanged);
            this.textBox_WIFI_Input.Location = new Point(0x40, 0x2b);
            this.textBox_WIFI_Input.Name = "textBox_WIFI_Input";
            this.textBox_WIFI_Input.Size = new Size(0xd5, 0x16);
            this.textBox_WIFI_Input.TabIndex = 0x12;
            this.textBox_WIFI_File.Location = new Point(0x40, 14);
            this.textBox_WIFI_File.Name = "textBox_WIFI_File";
            this.textBox_WIFI_File.Size = new Size(0xd5, 0x16);
            this.textBox_WIFI_File.TabIndex = 10;
            this.radioButton_WIFI_Input.AutoSize = true;
            this.radioButton_WIFI_Input.Checked = true;
            this.radioButton_WIFI_Input.Location = new Point(6, 0x2b);
            this.radioButton_WIFI_Input.Name = "radioButton_WIFI_Input";
            this.radioButton_WIFI_Input.Size = new Size(0x33, 0x10);
            this.radioButton_WIFI_Input.TabIndex = 1;
            this.radioButton_WIFI_Input.TabStop = true;
            this.radioButton_WIFI_Input.Text = "Input:";
            this.radioButton_WIFI_Input.UseVisualStyleBackColor = true;
            this.radioButton_WIFI_File.AutoSize = true;
            this.radioButton_WIFI_File.Location = new Point(6, 0x15);
            this.radioButton_WIFI_File.Name = "radioButton_WIFI_File";
            this.radioButton_WIFI_File.Size = new Size(0x2b, 0x10);
            this.radioButton_WIFI_File.TabIndex = 0;
            this.radioButton_WIFI_File.Text = "File:";
            this.radioButton_WIFI_File.UseVisualStyleBackColor = true;
            this.radioButton_WIFI_File.CheckedChanged += new EventHandler(this.radioButton_WIFI_File_CheckedChanged);
            this.checkBox_WriteWithEthernet.AutoSize = true;
            this.checkBox_WriteWithEthernet.Location = new Point(20, 3);
            this.checkBox_WriteWithEthernet.Name = "checkBox_WriteWithEthernet";
            this.checkBox_WriteWithEthernet.Size = new Size(0x79, 0x10);
            this.checkBox_WriteWithEthernet.TabIndex = 0x13;
            this.checkBox_WriteWithEthernet.Text = "Write Ethernet MAC";
            this.checkBox_WriteWithEthernet.UseVisualStyleBackColor = true;
            this.checkBox_WriteWithEthernet.Click += new EventHandler(this.checkBox_WriteWithEthernet_Click);
            this.groupBox_Ethernet.Controls.Add(this.button_Ethernet);
            this.groupBox_Ethernet.Controls.Add(this.numericUpDown_Ethernet);
            this.groupBox_Ethernet.Controls.Add(this.textBox_Ethernet_Input);
            this.groupBox_Ethernet.Controls.Add(this.textBox_Ethernet_File);
            this.groupBox_Ethernet.Controls.Add(this.radioButton_Ethernet_Input);
            this.groupBox_Ethernet.Controls.Add(this.radioButton_Ethernet_File);
            this.groupBox_Ethernet.Location = new Point(14, 6);
            this.groupBox_Ethernet.Name = "groupBox_Ethernet";
            this.groupBox_Ethernet.Size = new Size(0x1b1, 70);
            this.groupBox_Ethernet.TabIndex = 0x12;
            this.groupBox_Ethernet.TabStop = false;
            this.button_Ethernet.Location = new Point(0x121, 14);
            this.button_Ethernet.Name = "button_Ethernet";
            this.button_Ethernet.Size = new Size(0x4b, 0x17);
            this.button_Ethernet.TabIndex = 0x15;
            this.button_Ethernet.Text = "Choose";
            this.button_Ethernet.UseVisualStyleBackColor = true;
            this.button_Ethernet.Click += new EventHandler(this.button_Ethernet_Click);
            this.numericUpDown_Ethernet.Location = new Point(370, 14);
            this.numericUpDown_Ethernet.Name = "numericUpDown_Ethernet";
            this.numericUpDown_Ethernet.Size = new Size(0x37, 0x16);
            this.numericUpDown_Ethernet.TabIndex = 0x13;
            this.numericUpDown_Ethernet.ValueChanged += new EventHandler(this.numericUpDown_Ethernet_ValueChanged);
            this.textBox_Ethernet_Input.Location = new Point(0x40, 0x29);
            this.textBox_Ethernet_Input.Name = "textBox_Ethernet_Input";
            this.textBox_Ethernet_Input.Size = new Size(0xd5, 0x16);
            this.textBox_Ethernet_Input.TabIndex = 0x12;
            this.textBox_Ethernet_File.Location = new Point(0x40, 14);
            this.textBox_Ethernet_File.Name = "textBox_Ethernet_File";
            this.textBox_Ethernet_File.Size = new Size(0xd5, 0x16);
            this.textBox_Ethernet_File.TabIndex = 10;
            this.radioButton_Ethernet_Input.AutoSize = true;
            this.radioButton_Ethernet_Input.Checked = true;
            this.radioButton_Ethernet_Input.Location = new Point(6, 0x2b);
            this.radioButton_Ethernet_Input.Name = "radioButton_Ethernet_Input";
            this.radioButton_Ethernet_Input.Size = new Size(0x33, 0x10);
            this.radioButton_Ethernet_Input.TabIndex = 1;
            this.radioButton_Ethernet_Input.TabStop = true;
            this.radioButton_Ethernet_Input.Text = "Input:";
            this.radioButton_Ethernet_Input.UseVisualStyleBackColor = true;
            this.radioButton_Ethernet_File.AutoSize = true;
            this.radioButton_Ethernet_File.Location = new Point(6, 0x15);
            this.radioButton_Ethernet_File.Name = "radioButton_Ethernet_File";
            this.radioButton_Ethernet_File.Size = new Size(0x2b, 0x10);
            this.radioButton_Ethernet_File.TabIndex = 0;
            this.radioButton_Ethernet_File.Text = "File:";
            this.radioButton_Ethernet_File.UseVisualStyleBackColor = true;
            this.radioButton_Ethernet_File.CheckedChanged += new EventHandler(this.radioButton_Ethernet_File_CheckedChanged);
            this.button_Set.Location = new Point(0x11d, 0xe4);
            this.button_Set.Name = "button_Set";
            this.button_Set.Size = new Size(0x4b, 0x17);
            this.button_Set.TabIndex = 15;
            this.button_Set.Text = "Set";
            this.button_Set.UseVisualStyleBackColor = true;
            this.button_Set.Click += new EventHandler(this.button_Set_Click);
            this.button_Get.Location = new Point(0x174, 0xe4);
            this.button_Get.Name = "button_Get";
            this.button_Get.Size = new Size(0x4b, 0x17);
            this.button_Get.TabIndex = 11;
            this.button_Get.Text = "Get";
            this.button_Get.UseVisualStyleBackColor = true;
            this.button_Get.Click += new EventHandler(this.button_Get_Click);
            this.label_Status.AutoSize = true;
            this.label_Status.Location = new Point(0x12, 0x17a);
            this.label_Status.Name = "label_Status";
            this.label_Status.Size = new Size(0x23, 12);
            this.label_Status.TabIndex = 2;
            this.label_Status.Text = "Status:";
            this.label_LED.ImageIndex = 0;
            this.label_LED.ImageList = this.imageList1;
            this.label_LED.Location = new Point(0x3b, 0x16d);
            this.label_LED.Name = "label_LED";
            this.label_LED.Size = new Size(80, 0x24);
            this.label_LED.TabIndex = 3;
            this.imageList1.ImageStream = (ImageListStreamer) resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "icon_idle.ico");
            this.imageList1.Images.SetKeyName(1, "icon_ok.ico");
            this.imageList1.Images.SetKeyName(2, "icon_fail.ico");
            this.imageList1.Images.SetKeyName(3, "icon_wait.ico");
            this.label_Time.AutoSize = true;
            this.label_Time.Location = new Point(0xb8, 0x17a);
            this.label_Time.Name = "label_Time";
            this.label_Time.Size = new Size(0x3e, 12);
            this.label_Time.TabIndex = 4;
            this.label_Time.Text = "Time: 00:00";
            this.label_Level.AutoSize = true;
            this.label_Level.Location = new Point(0x115, 0x179);
            this.label_Level.Name = "label_Level";
            this.label_Level.Size = new Size(0x22, 12);
            this.label_Level.TabIndex = 5;
            this.label_Level.Text = "Level:";
            this.comboBox_Level.DisplayMember = "1";
            this.comboBox_Level.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Level.FormattingEnabled = true;
            this.comboBox_Level.Items.AddRange(new object[] { "ERROR", "INFO", "DEBUG" });
            this.comboBox_Level.Location = new Point(0x143, 0x176);
            this.comboBox_Level.Name = "comboBox_Level";
            this.comboBox_Level.Size = new Size(0x4e, 20);
            this.comboBox_Level.TabIndex = 6;
            this.comboBox_Level.SelectedIndexChanged += new EventHandler(this.comboBox_Level_SelectedIndexChanged);
            this.button_Clear.Location = new Point(0x197, 0x174);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Size = new Size(0x4b, 0x17);
            this.button_Clear.TabIndex = 13;
            this.button_Clear.Text = "Clear";
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new EventHandler(this.button_Clear_Click);
            this.textBox_status.Location = new Point(0x10, 0x191);
            this.textBox_status.Multiline = true;
            this.textBox_status.Name = "textBox_status";
            this.textBox_status.RightToLeft = RightToLeft.No;
            this.textBox_status.ScrollBars = ScrollBars.Both;
            this.textBox_status.Size = new Size(470, 0x8a);
            this.textBox_status.TabIndex = 15;
            this.textBox_status.WordWrap = false;
            this.textBox_status.KeyDown += new KeyEventHandler(this.textBox_status_KeyDown);
            this.progressBar1.Location = new Point(0x10, 0x221);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(470, 0x17);
            this.progressBar1.TabIndex = 0x10;
            this.button_Connect.Location = new Point(0x1e4, 12);
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Size = new Size(0x69, 0x1f);
            this.button_Connect.TabIndex = 0x11;
            this.button_Connect.Text = "&Connect";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new EventHandler(this.button_Connect_Click);
            this.button_DownLoad.Location = new Point(0x1e4, 0x31);
            this.button_DownLoad.Name = "button_DownLoad";
            this.button_DownLoad.Size = new Size(0x69, 0x1f);
            this.button_DownLoad.TabIndex = 0x12;
            this.button_DownLoad.Text = "&DownLoad";
            this.button_DownLoad.UseVisualStyleBackColor = true;
            this.button_DownLoad.Click += new EventHandler(this.button_DownLoad_Click);
            this.button_MemoryTest.Location = new Point(0x1e4, 0x56);
            this.button_MemoryTest.Name = "button_MemoryTest";
            this.button_MemoryTest.Size = new Size(0x69, 0x1f);
            this.button_MemoryTest.TabIndex = 0x13;
            this.button_MemoryTest.Text = "&MemoryTest";
            this.button_MemoryTest.UseVisualStyleBackColor = true;
            this.button_MemoryTest.Click += new EventHandler(this.button_MemoryTest_Click);
            this.button_Upload.Location = new Point(0x1e4, 0x7b);
            this.button_Upload.Name = "button_Upload";
            this.button_Upload.Size = new Size(0x69, 0x1f);
            this.button_Upload.TabIndex = 20;
            this.button_Upload.Text = "&Upload";
            this.button_Upload.UseVisualStyleBackColor = true;
            this.button_Upload.Click += new EventHandler(this.button_Upload_Click);
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x254, 0x242);
            base.Controls.Add(this.button_Upload);
            base.Controls.Add(this.button_MemoryTest);
            base.Controls.Add(this.button_DownLoad);
            base.Controls.Add(this.button_Connect);
            base.Controls.Add(this.progressBar1);
            base.Controls.Add(this.textBox_status);
            base.Controls.Add(this.button_Clear);
            base.Controls.Add(this.comboBox_Level);
            base.Controls.Add(this.label_Level);
            base.Controls.Add(this.label_Time);
            base.Controls.Add(this.label_LED);
            base.Controls.Add(this.label_Status);
            base.Controls.Add(this.tabControl);
            base.Controls.Add(this.groupBox_Config);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Name = "Form_main";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DirectUSB";
            base.Load += new EventHandler(this.Form_main_Load);
            base.FormClosed += new FormClosedEventHandler(this.Form_main_FormClosed);
            this.groupBox_Config.ResumeLayout(false);
            this.groupBox_Config.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPage_DRAM.ResumeLayout(false);
            this.tabPage_DRAM.PerformLayout();
            this.tabPage_Download.ResumeLayout(false);
            this.tabPage_Download.PerformLayout();
            this.tabPage_Memory.ResumeLayout(false);
            this.tabPage_Memory.PerformLayout();
            this.tabPage_Upload.ResumeLayout(false);
            this.tabPage_Upload.PerformLayout();
            this.tabPage_Option.ResumeLayout(false);
            this.tabPage_Option.PerformLayout();
            this.tabPage_Ucode.ResumeLayout(false);
            this.tabPage_Ucode.PerformLayout();
            this.tabPage_Mac.ResumeLayout(false);
            this.tabPage_Mac.PerformLayout();
            this.groupBox_USBEthernet.ResumeLayout(false);
            this.groupBox_USBEthernet.PerformLayout();
            this.numericUpDown_USBEthernet.EndInit();
            this.groupBox_WIFI.ResumeLayout(false);
            this.groupBox_WIFI.PerformLayout();
            this.numericUpDown_WIFI.EndInit();
            this.groupBox_Ethernet.ResumeLayout(false);
            this.groupBox_Ethernet.PerformLayout();
            this.numericUpDown_Ethernet.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Selects a board by exact text; unknown text leaves the selection unchanged. SetLV does
        /// the same for the level list.
        /// </summary>
        public void SetBD(string str)
        {
            int index = this.comboBox_Board.Items.IndexOf(str);
            if (index >= 0)
            {
                this.comboBox_Board.SelectedIndex = index;
            }
        }

        public void SetLV(string str)
        {
            int index = this.comboBox_Level.Items.IndexOf(str);
            if (index >= 0)
            {
                this.comboBox_Level.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Selects the first item that starts with str. strstr returns the address of the first
        /// match, so equality with the item's start means a prefix. With items "400MHz" and
        /// "533MHz", "533" picks the second; "33" is found inside "533MHz" but not at its start, so
        /// it picks neither.
        /// </summary>
        public void SelectComboText(ComboBox cb, string str)
        {
            sbyte* text = (sbyte*) Marshal.StringToHGlobalAnsi(str).ToPointer();
            for (int i = 0; i < cb.Items.Count; i++)
            {
                sbyte* item = (sbyte*) Marshal.StringToHGlobalAnsi(cb.Items[i].ToString()).ToPointer();
                sbyte* match = Module1.strstr(item, text);
                // Freed before the test; afterwards only the two addresses are compared and
                // nothing is read through them.
                Marshal.FreeHGlobal((IntPtr) item);
                if (match == item)
                {
                    cb.SelectedIndex = i;
                    break;
                }
            }
            Marshal.FreeHGlobal((IntPtr) text);
        }

        /// <summary>
        /// DRAM and core entries are saved as full text such as "533MHz", and prefix matching
        /// accepts that text back.
        /// </summary>
        public void SetFQ(string str)
        {
            this.SelectComboText(this.comboBox_Freq, str);
        }

        public void SetCR(string str)
        {
            this.SelectComboText(this.comboBox_Core, str);
        }

        /// <summary>
        /// Moves the typed text to the front of the list and selects it. Items a, b, c with text c
        /// become c, a, b; new text is inserted first; text already first stays where it is.
        /// </summary>
        public void SetComboBoxIndex(ComboBox combo)
        {
            int index = combo.Items.IndexOf(combo.Text);
            if (index < 0)
            {
                combo.Items.Insert(0, combo.Text);
            }
            else if (index > 0)
            {
                combo.Items.RemoveAt(index);
                combo.Items.Insert(0, combo.Text);
            }
            combo.SelectedIndex = 0;
        }

        /// <summary>
        /// The path setters switch the boot type first, so the matching group is enabled, then put
        /// the path at the head of its list.
        /// </summary>
        public void SetBootLoaderPath(string str)
        {
            this.SetBootType(0);
            this.comboBox_BootLoader.Text = str;
            this.SetComboBoxIndex(this.comboBox_BootLoader);
        }

        public void SetFirmwaveProgrammingPath(string str)
        {
            this.SetBootType(1);
            this.comboBox_FirmwaveProgramming.Text = str;
            this.SetComboBoxIndex(this.comboBox_FirmwaveProgramming);
        }

        public void SetKernelPath(string str)
        {
            this.SetBootType(2);
            this.comboBox_Kernel.Text = str;
            this.SetComboBoxIndex(this.comboBox_Kernel);
        }

        public void SetDSPPath(string str)
        {
            // The DSP folder path turns the DSP flag on. Its combo is enabled only if the boot
            // type is already kernel.
            this.SetDownloadDSP(1);
            this.comboBox_DSP.Text = str;
            this.SetComboBoxIndex(this.comboBox_DSP);
        }

        public void SetTargetAddress(string str)
        {
            this.textBox_TargetAddress.Text = str;
        }

        public void SetTargetData(string str)
        {
            this.textBox_TargetData.Text = str;
        }

        public int GetDownloadDSP()
        {
            return this.m_iDownloadDSP;
        }

        public int SetDownloadDSP(int download_dsp)
        {
            // The check box follows the flag alone, but the DSP combo and button also need kernel
            // mode.
            bool enabled = (this.m_iBootType == 2) && (download_dsp != 0);
            this.checkBox_DSP.Checked = download_dsp != 0;
            this.comboBox_DSP.Enabled = enabled;
            this.button_DSP.Enabled = enabled;
            this.m_iDownloadDSP = download_dsp;
            return 0;
        }

        /// <summary>
        /// Hands the current mode's files to the core and returns the first nonzero result. Kernel
        /// mode adds the DSP folder only when the kernel succeeded and DSP is on. An unknown boot
        /// type gives -1.
        /// </summary>
        public int SetupBootFile()
        {
            int ret;
            switch (this.m_iBootType)
            {
                case 0:
                    ret = this.SetupFile(this.comboBox_BootLoader, 0);
                    break;

                case 1:
                    ret = this.SetupFile(this.comboBox_FirmwaveProgramming, 1);
                    break;

                case 2:
                    ret = this.SetupFile(this.comboBox_Kernel, 2);
                    if ((ret == 0) && (this.m_iDownloadDSP != 0))
                    {
                        ret = this.SetupFile(this.comboBox_DSP, 3);
                    }
                    break;

                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Hands the combo's path to the core as file type 0 boot loader, 1 firmware, 2 kernel, 3
        /// DSP folder or 4 firmware saving target, and moves it to the front of the list. An empty
        /// path, or a missing file or folder to read, is refused with a message.
        /// </summary>
        public int SetupFile(ComboBox combo, int file_type)
        {
            if (combo.InvokeRequired && this.Visible)
            {
                SetupFileDelegate method = new SetupFileDelegate(this.SetupFile);
                return (int) base.Invoke(method, new object[] { combo, file_type });
            }
            string path = combo.Text.Trim();
            // Type 3 must name an existing folder. Type 4 is a save target and need not exist.
            // Every other type must be an existing file.
            if ((path == "") || ((file_type == 3) ? !Directory.Exists(path) : ((file_type != 4) && !File.Exists(path))))
            {
                // The message names the kind of file through bralania_file_names[file_type].
                Module1.BRALANIA_Log(Module1.BRALANIA_LOG_ERROR, string.Format("No {0} \"{1}\"", Module1.bralania_file_names[file_type], path));
                return -1;
            }
            // The path moves to the front of its list before the core receives it, so setting.ini
            // later saves it first.
            this.SetComboBoxIndex(combo);
            IntPtr text = Marshal.StringToHGlobalAnsi(path);
            int ret = Module1.BRALANIA_Set_File(file_type, (sbyte*) text.ToPointer());
            // The ANSI copy is freed as soon as BRALANIA_Set_File returns.
            Marshal.FreeHGlobal(text);
            return ret;
        }

        public int GetWriteWithEthernet()
        {
            return this.m_iWriteWithEthernet;
        }

        /// <summary>
        /// Each MAC setter keeps the flag, its check box and its group box's enabled state in step.
        /// </summary>
        public int SetWriteWithEthernet(int write_mac)
        {
            this.checkBox_WriteWithEthernet.Checked = write_mac != 0;
            this.groupBox_Ethernet.Enabled = write_mac != 0;
            this.m_iWriteWithEthernet = write_mac;
            return 0;
        }

        public int GetWriteWithWIFI()
        {
            return this.m_iWriteWithWIFI;
        }

        public int SetWriteWithWIFI(int write_mac)
        {
            this.checkBox_WriteWithWIFI.Checked = write_mac != 0;
            this.groupBox_WIFI.Enabled = write_mac != 0;
            this.m_iWriteWithWIFI = write_mac;
            return 0;
        }

        public int GetWriteWithUSBEthernet()
        {
            return this.m_iWriteWithUSBEthernet;
        }

        public int SetWriteWithUSBEthernet(int write_mac)
        {
            this.checkBox_WriteWithUSBEthernet.Checked = write_mac != 0;
            this.groupBox_USBEthernet.Enabled = write_mac != 0;
            this.m_iWriteWithUSBEthernet = write_mac;
            return 0;
        }

        public int GetCheckFW()
        {
            return this.m_iPatchCheckFW;
        }

        public int SetCheckFW(int check_fw)
        {
            this.checkBox_Verify.Checked = check_fw != 0;
            this.m_iPatchCheckFW = check_fw;
            return 0;
        }

        public int GetBootType()
        {
            return this.m_iBootType;
        }

        /// <summary>
        /// Exactly one of the three groups is enabled: boot_type 1 calls UpdateUI(0, 0),
        /// UpdateUI(1, 1) and UpdateUI(2, 0). Any other value disables all three groups but is
        /// still stored.
        /// </summary>
        public int SetBootType(int boot_type)
        {
            int kernel;
            int firmware;
            int boot_loader = 0;
            firmware = 0;
            kernel = 0;
            this.m_iBootType = boot_type;
            switch (boot_type)
            {
                case 0:
                    boot_loader = 1;
                    break;

                case 1:
                    firmware = 1;
                    break;

                case 2:
                    kernel = 1;
                    break;
            }
            this.UpdateUI(0, boot_loader);
            this.UpdateUI(1, firmware);
            this.UpdateUI(2, kernel);
            return 0;
        }

        /// <summary>
        /// Plain text setters used by UpdateRegistry, so saved text comes back exactly as stored.
        /// </summary>
        public void SetSA(string str)
        {
            this.textBox_StartAddress.Text = str;
        }

        public void SetEA(string str)
        {
            this.textBox_EndAddress.Text = str;
        }

        public void SetTC(string str)
        {
            this.textBox_TestCounts.Text = str;
        }

        public void SetRD(string str)
        {
            this.textBox_Random.Text = str;
        }

        public void SetIC(string str)
        {
            this.textBox_Increment.Text = str;
        }

        /// <summary>
        /// Writes the same Target Data word to Target Address on every valid device, connecting
        /// first if the state is 0. Each device is bound to this thread before its call.
        /// </summary>
        public void WriteAddress()
        {
            if (this.CheckConnect() == 0)
            {
                for (int i = 0; i < 0x20; i++)
                {
                    if (Module1.BRALANIA_USB_Dev_Valid(i) != 0)
                    {
                        Module1.BRALANIA_USB_Dev_Bind_Task(i);
                        uint addr = this.GetEditValue(this.textBox_TargetAddress);
                        uint data = this.GetEditValue(this.textBox_TargetData);
                        Module1.BRALANIA_USB_Memory_Write(i, addr, data);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one word from every valid device and shows it in Target Data and the status box.
        /// </summary>
        public void ReadAddress()
        {
            if (this.CheckConnect() == 0)
            {
                for (int i = 0; i < 0x20; i++)
                {
                    if (Module1.BRALANIA_USB_Dev_Valid(i) != 0)
                    {
                        Module1.BRALANIA_USB_Dev_Bind_Task(i);
                        uint addr = this.GetEditValue(this.textBox_TargetAddress);
                        uint data;
                        // Only a successful read updates the boxes, so with several devices Target
                        // Data ends with the value from the last device that answered.
                        if (Module1.BRALANIA_USB_Simple_Memory_Read(Module1.BRALANIA_USB_Dev_Get_Handle(i), addr, &data) == 0)
                        {
                            this.SetEditValue(this.textBox_TargetData, data);
                            Module1.BRALANIA_Log(Module1.BRALANIA_LOG_INFO, string.Format("0x{0:X8}: 0x{1:X8}", addr, data));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turning Random on greys out the pattern box, which GetPattern then fills with the value
        /// it draws. Increment works the other way round: its box is editable only when the flag is
        /// on.
        /// </summary>
        public int SetRandom(int enabled)
        {
            this.checkBox_Random.Checked = enabled != 0;
            this.textBox_Random.Enabled = enabled == 0;
            this.m_iRandom = enabled;
            return 0;
        }

        public int SetIncrement(int enabled)
        {
            this.checkBox_Increment.Checked = enabled != 0;
            this.textBox_Increment.Enabled = enabled != 0;
            this.m_iIncrement = enabled;
            return 0;
        }

        public uint GetStartAddress()
        {
            return this.GetEditValue(this.textBox_StartAddress);
        }

        public uint GetEndAddress()
        {
            return this.GetEditValue(this.textBox_EndAddress);
        }

        public uint GetCount()
        {
            return this.GetEditValue(this.textBox_TestCounts);
        }

        public uint GetPattern()
        {
            uint pattern;
            if (this.m_iRandom != 0)
            {
                // Seeded from the current second, so two patterns drawn within the same second are
                // equal.
                Module1.srand((uint) Module1._time64(null));
                // Builds the word from four rand results. The second result is shifted unmasked,
                // but only its low byte survives, in the top byte. With low bytes 0x12, 0x34,
                // 0x56, 0x78 in draw order, the pattern is 0x34125678.
                uint first = (uint) (Module1.rand() & 0xff);
                uint first_two = ((uint) (Module1.rand() << 8) | first) << 8;
                uint first_three = ((uint) (Module1.rand() & 0xff) | first_two) << 8;
                pattern = (uint) (Module1.rand() & 0xff) | first_three;
                // The drawn value is written back to the box, where it can be seen.
                this.SetEditValue(this.textBox_Random, pattern);
                return pattern;
            }
            // With Random off, the box's own value is the pattern.
            pattern = this.GetEditValue(this.textBox_Random);
            return pattern;
        }

        public uint GetIncrement()
        {
            // With Increment off, the step is 0.
            if (this.m_iIncrement != 0)
            {
                return this.GetEditValue(this.textBox_Increment);
            }
            return 0;
        }

        /// <summary>
        /// Regenerates the serial text for the new mode, then shows the number the core reports.
        /// </summary>
        public int SetUseUUID(int use_uuid)
        {
            this.m_iUseUUID = use_uuid;
            this.radioButton_UUID.Checked = use_uuid != 0;
            this.radioButton_Customized.Checked = use_uuid == 0;
            this.SetSerialString();
            this.ShowSerialNumber(Module1.BRALANIA_Get_FWPROG_SerNum());
            return 0;
        }

        /// <summary>
        /// In UUID mode the core gets the first m_iUUIDSize characters of a new Guid; in
        /// customized mode it uses serial_number.
        /// </summary>
        public void SetSerialString()
        {
            if (this.m_iUseUUID != 0)
            {
                this.m_UUID = Guid.NewGuid();
                // Guid "N" format is 32 hex digits with no hyphens, so with m_iUUIDSize at 32 the
                // whole Guid is used. The ANSI copy stays allocated because serial_uuid keeps
                // pointing to it.
                Module1.serial_uuid = (sbyte*) Marshal.StringToHGlobalAnsi(this.m_UUID.ToString("N").Substring(0, (int) this.m_iUUIDSize)).ToPointer();
            }
            else
            {
                Module1.serial_uuid = null;
            }
        }

        public void ShowSerialNumber(sbyte* serial)
        {
            this.SetTextBox(this.textBox_SerialNumber, new string(serial));
        }

        /// <summary>
        /// The eight data boxes and the serial mode radios follow enable, and the check box is set
        /// last to match.
        /// </summary>
        public void SetPreDownload([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            this.m_checkPreDownload = enable;
            this.textBox_1.Enabled = enable;
            this.textBox_2.Enabled = enable;
            this.textBox_3.Enabled = enable;
            this.textBox_4.Enabled = enable;
            this.textBox_5.Enabled = enable;
            this.textBox_6.Enabled = enable;
            this.textBox_7.Enabled = enable;
            this.textBox_8.Enabled = enable;
            this.radioButton_UUID.Enabled = enable;
            this.radioButton_Customized.Enabled = enable;
            this.checkBox_PreDownload.Checked = enable;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetPreDownload()
        {
            return this.m_checkPreDownload;
        }

        /// <summary>
        /// Refills the shared eight-word buffer from the boxes on each call and hands out a pointer
        /// to it, so the caller's data changes with the next call. Either out-parameter may be
        /// null, and the count is always 8.
        /// </summary>
        public void GetPreDownloadData(uint** data, uint* count)
        {
            this.m_iPreData[0] = this.GetEditValue(this.textBox_1);
            this.m_iPreData[1] = this.GetEditValue(this.textBox_2);
            this.m_iPreData[2] = this.GetEditValue(this.textBox_3);
            this.m_iPreData[3] = this.GetEditValue(this.textBox_4);
            this.m_iPreData[4] = this.GetEditValue(this.textBox_5);
            this.m_iPreData[5] = this.GetEditValue(this.textBox_6);
            this.m_iPreData[6] = this.GetEditValue(this.textBox_7);
            this.m_iPreData[7] = this.GetEditValue(this.textBox_8);
            if (data != null)
            {
                *data = this.m_iPreData;
            }
            if (count != null)
            {
                *count = 8;
            }
        }

        /// <summary>
        /// data must point to at least eight words.
        /// </summary>
        public void SetPreDownloadData(uint* data)
        {
            this.SetEditValue(this.textBox_1, data[0]);
            this.SetEditValue(this.textBox_2, data[1]);
            this.SetEditValue(this.textBox_3, data[2]);
            this.SetEditValue(this.textBox_4, data[3]);
            this.SetEditValue(this.textBox_5, data[4]);
            this.SetEditValue(this.textBox_6, data[5]);
            this.SetEditValue(this.textBox_7, data[6]);
            this.SetEditValue(this.textBox_8, data[7]);
        }

        public int SetLoadHAL(int load_hal)
        {
            this.checkBox_HAL.Checked = load_hal != 0;
            this.m_iLoadHAL = load_hal;
            return 0;
        }

        public int GetLoadHAL()
        {
            return this.m_iLoadHAL;
        }

        /// <summary>
        /// Either pointer may be null; an unreadable box gives 0.
        /// </summary>
        public void GetRAMInfo(uint* addr, uint* size)
        {
            if (addr != null)
            {
                *addr = this.GetEditValue(this.textBox_RAMStart);
            }
            if (size != null)
            {
                *size = this.GetEditValue(this.textBox_RAMSize);
            }
        }

        public void SetRAMInfo(uint addr, uint size)
        {
            this.SetEditValue(this.textBox_RAMStart, addr);
            this.SetEditValue(this.textBox_RAMSize, size);
        }

        /// <summary>
        /// Each non-null buffer receives the ANSI text of its box, cut to buf_size - 1 bytes, and a
        /// terminator.
        /// </summary>
        public void GetFileInfo(sbyte* code, sbyte* memd, sbyte* sub1, sbyte* data, uint buf_size)
        {
            IntPtr text;
            sbyte* source;
            sbyte* target;
            sbyte ch;
            if (code != null)
            {
                text = Marshal.StringToHGlobalAnsi(this.textBox_Code.Text);
                source = (sbyte*) text.ToPointer();
                target = code;
                do
                {
                    // Copies until the source's terminator, or until one byte is left for the
                    // terminator. With buf_size 4 and text "abcdef", the buffer receives "abc" and
                    // then 0.
                    ch = (target < code + buf_size - 1) ? *source++ : (sbyte) 0;
                    *target++ = ch;
                }
                while (ch != 0);
                Marshal.FreeHGlobal(text);
            }
            if (memd != null)
            {
                text = Marshal.StringToHGlobalAnsi(this.textBox_Memd.Text);
                source = (sbyte*) text.ToPointer();
                target = memd;
                do
                {
                    ch = (target < memd + buf_size - 1) ? *source++ : (sbyte) 0;
                    *target++ = ch;
                }
                while (ch != 0);
                Marshal.FreeHGlobal(text);
            }
            if (sub1 != null)
            {
                text = Marshal.StringToHGlobalAnsi(this.textBox_Sub1.Text);
                source = (sbyte*) text.ToPointer();
                target = sub1;
                do
                {
                    ch = (target < sub1 + buf_size - 1) ? *source++ : (sbyte) 0;
                    *target++ = ch;
                }
                while (ch != 0);
                Marshal.FreeHGlobal(text);
            }
            if (data != null)
            {
                text = Marshal.StringToHGlobalAnsi(this.textBox_Data.Text);
                source = (sbyte*) text.ToPointer();
                target = data;
                do
                {
                    ch = (target < data + buf_size - 1) ? *source++ : (sbyte) 0;
                    *target++ = ch;
                }
                while (ch != 0);
                Marshal.FreeHGlobal(text);
            }
        }

        /// <summary>
        /// Each pointer must be a NUL-terminated ANSI string.
        /// </summary>
        public void SetFileInfo(sbyte* code, sbyte* memd, sbyte* sub1, sbyte* data)
        {
            this.textBox_Code.Text = new string(code);
            this.textBox_Memd.Text = new string(memd);
            this.textBox_Sub1.Text = new string(sub1);
            this.textBox_Data.Text = new string(data);
        }

        public char* GetProgramVersion()
        {
            return this.m_szProgramVersion;
        }

        public int InitProgramPath()
        {
            Module1.GetModuleFileNameA(null, this.m_szProgramName, 260);
            sbyte* pointerProgram = this.m_szProgramName;
            sbyte* pointerPath = this.m_szProgramPath;
            sbyte ch;
            do
            {
                ch = *pointerProgram++;
                *pointerPath++ = ch;
            }
            while (ch != 0);
            sbyte* lastSeparator = Module1.strrchr(this.m_szProgramPath, '\\');
            if (lastSeparator == null)
            {
                return -1;
            }
            *lastSeparator = 0;
            Module1.BRALANIA_Set_Program_Path(this.m_szProgramPath);
            Directory.SetCurrentDirectory(new string(this.m_szProgramPath));
            return 0;
        }

        public sbyte* GetProgramPath()
        {
            return this.m_szProgramPath;
        }

        /// <summary>
        /// Edit enables every DRAM box together with Apply; the designer leaves them disabled.
        /// </summary>
        public int UpdateUIBoard(int enable)
        {
            bool flag = enable != 0;
            this.textBox_ARCH.Enabled = flag;
            this.textBox_PLL.Enabled = flag;
            this.textBox_CFG.Enabled = flag;
            this.textBox_EXT.Enabled = flag;
            this.textBox_MODE.Enabled = flag;
            this.textBox_TIM1.Enabled = flag;
            this.textBox_TIM2.Enabled = flag;
            this.textBox_REF.Enabled = flag;
            this.textBox_DLL0.Enabled = flag;
            this.textBox_DLL1.Enabled = flag;
            this.textBox_DLL2.Enabled = flag;
            this.textBox_DLL3.Enabled = flag;
            this.textBox_EXT0.Enabled = flag;
            this.textBox_EXT1.Enabled = flag;
            this.textBox_EXT2.Enabled = flag;
            this.textBox_EXT3.Enabled = flag;
            this.textBox_DLLC.Enabled = flag;
            this.textBox_DLLO.Enabled = flag;
            this.button_Apply.Enabled = flag;
            return 0;
        }

        /// <summary>
        /// Type 0 is PTB and type 1 is firmware saving. Its radio on the Upload tab is checked, and
        /// the Download tab's boot type is left as it is.
        /// </summary>
        public int SetUploadType(int type)
        {
            int num;
            int num2 = 0;
            num = 0;
            this.m_iUploadType = type;
            if (type != 0)
            {
                if (type == 1)
                {
                    num = 1;
                }
            }
            else
            {
                num2 = 1;
            }
            this.radioButton_PTB.Checked = num2 != 0;
            this.radioButton_Firmware_Saving.Checked = num != 0;
            return 0;
        }

        /// <summary>
        /// Each mode has its own option box: HAL with the boot loader, Verify with firmware
        /// programming, DSP with the kernel. The DSP path controls also need the DSP flag.
        /// </summary>
        public int UpdateUI(int boot_type, int enable)
        {
            bool enabled = enable != 0;
            switch (boot_type)
            {
                case 0:
                    this.radioButton_BootLoader.Checked = enabled;
                    this.comboBox_BootLoader.Enabled = enabled;
                    this.button_BootLoader.Enabled = enabled;
                    this.checkBox_HAL.Enabled = enabled;
                    break;

                case 1:
                    this.radioButton_FirmwaveProgramming.Checked = enabled;
                    this.comboBox_FirmwaveProgramming.Enabled = enabled;
                    this.button_FirmwaveProgramming.Enabled = enabled;
                    this.checkBox_Verify.Enabled = enabled;
                    break;

                case 2:
                    this.radioButton_Kernel.Checked = enabled;
                    this.comboBox_Kernel.Enabled = enabled;
                    this.button_Kernel.Enabled = enabled;
                    this.checkBox_DSP.Enabled = enabled;
                    this.comboBox_DSP.Enabled = enabled && (this.m_iDownloadDSP != 0);
                    this.button_DSP.Enabled = enabled && (this.m_iDownloadDSP != 0);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Makes the board current in the core and lists its DRAM and core sets. Selecting the
        /// first of each hands it to the core and shows the DRAM set.
        /// </summary>
        public void SetBoard(int board_idx)
        {
            this.m_strBoard = this.comboBox_Board.Text;
            // The board index is also passed as the chip index that the core makes current.
            Module1.BRALANIA_Chip_Set_Current(Module1.BRALANIA_Chip_Get((uint) board_idx));
            this.comboBox_Freq.Items.Clear();
            for (uint i = 0; i < Module1.BRALANIA_Get_DRAMSet_Count((uint) board_idx); i++)
            {
                // Each list entry is a frequency with "MHz" appended. SelectComboText later
                // matches saved text against these entries by prefix.
                this.comboBox_Freq.Items.Add(Module1.BRALANIA_Get_DRAMSet_Frequency((uint) board_idx, i) + "MHz");
            }
            this.comboBox_Core.Items.Clear();
            for (uint i = 0; i < Module1.BRALANIA_Get_PLLSet_Count((uint) board_idx); i++)
            {
                this.comboBox_Core.Items.Add(Module1.BRALANIA_Get_PLLSet_Frequency((uint) board_idx, i) + "MHz");
            }
            if (this.comboBox_Freq.Items.Count > 0)
            {
                // Selecting index 0 fires the DRAM and core handlers, which hand set 0 to the core
                // and show the DRAM values.
                this.comboBox_Freq.SelectedIndex = 0;
            }
            if (this.comboBox_Core.Items.Count > 0)
            {
                this.comboBox_Core.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The 18 boxes in the order of a DRAM set's values: ARCH, PLL, then the controller words.
        /// </summary>
        private TextBox[] GetDRAMBoxes()
        {
            return new TextBox[] {
                this.textBox_ARCH, this.textBox_PLL, this.textBox_CFG, this.textBox_EXT, this.textBox_MODE, this.textBox_TIM1,
                this.textBox_TIM2, this.textBox_REF, this.textBox_DLL0, this.textBox_DLL1, this.textBox_DLL2, this.textBox_DLL3,
                this.textBox_EXT0, this.textBox_EXT1, this.textBox_EXT2, this.textBox_EXT3, this.textBox_DLLC, this.textBox_DLLO };
        }

        /// <summary>
        /// Shows the 18 values of the selected DRAM set in the boxes as 0x-prefixed hex. When the
        /// core returns no value array, every box shows 0x00000000.
        /// </summary>
        private void ShowDRAMSet()
        {
            uint* values = Module1.BRALANIA_Get_DRAMSet_Values((uint) this.comboBox_Board.SelectedIndex, (uint) this.comboBox_Freq.SelectedIndex);
            TextBox[] boxes = this.GetDRAMBoxes();
            for (int i = 0; i < boxes.Length; i++)
            {
                this.SetEditValue(boxes[i], (values != null) ? values[i] : 0);
            }
        }

        /// <summary>
        /// Only set_idx reaches the core.
        /// </summary>
        public int SetCoreFreq(int board_idx, int set_idx)
        {
            Module1.BRALANIA_Set_PLLSet((uint) set_idx);
            return 0;
        }

        /// <summary>
        /// Hands the DRAM set to the core and records its frequency.
        /// </summary>
        public int SetDRAMFreq(int board_idx, int set_idx)
        {
            Module1.BRALANIA_Set_DRAMSet((uint) set_idx);
            this.m_iFreq = Module1.BRALANIA_Get_DRAMSet_Frequency((uint) board_idx, (uint) set_idx);
            return 0;
        }

        /// <summary>
        /// Marshals the four strings to Unicode for WritePrivateProfileStringW, frees them after
        /// the call and returns the API's result.
        /// </summary>
        public int WriteProfileStringW(string appName, string keyName, string val, string filePath)
        {
            IntPtr ptr = Marshal.StringToHGlobalUni(appName);
            IntPtr ptr2 = Marshal.StringToHGlobalUni(keyName);
            IntPtr ptr3 = Marshal.StringToHGlobalUni(val);
            IntPtr ptr4 = Marshal.StringToHGlobalUni(filePath);
            int ret = Module1.WritePrivateProfileStringW((char*) ptr.ToPointer(), (char*) ptr2.ToPointer(), (char*) ptr3.ToPointer(), (char*) ptr4.ToPointer());
            Marshal.FreeHGlobal(ptr);
            Marshal.FreeHGlobal(ptr2);
            Marshal.FreeHGlobal(ptr3);
            Marshal.FreeHGlobal(ptr4);
            return ret;
        }

        public string GetProfileStringW(string appName, string keyName, string defaultValue, string filePath)
        {
            // Uses a 1024-character stack buffer; GetPrivateProfileStringW cuts longer values to
            // fit and terminates the text. fixed pins the strings for the duration of the call.
            char* buffer = stackalloc char[0x400];
            fixed (char* app = appName, key = keyName, def = defaultValue, file = filePath)
            {
                Module1.GetPrivateProfileStringW(app, key, def, buffer, 0x400, file);
            }
            return new string(buffer);
        }

        /// <summary>
        /// Each list is stored as a section with a Count key and keys "0", "1" and so on, so three
        /// items become Count=3 and keys 0 to 2. At most 20 items are saved. Loading appends the
        /// stored items and selects the first.
        /// </summary>
        public int UpdateRegistryCombo(int isSave, ComboBox combo, sbyte* str_session)
        {
            int i;
            string filePath = new string(Module1.BRALANIA_Get_Program_Path()) + @"\" + "setting.ini";
            if (isSave != 0)
            {
                int count = combo.Items.Count;
                if (count > 20)
                {
                    count = 20;
                }
                this.WriteProfileStringW(new string(str_session), "Count", count.ToString(), filePath);
                i = 0;
                while (i < count)
                {
                    this.WriteProfileStringW(new string(str_session), i.ToString(), combo.Items[i].ToString(), filePath);
                    i++;
                }
            }
            else
            {
                // Count defaults to "0"; text that is not a number makes int.Parse throw.
                int count = int.Parse(this.GetProfileStringW(new string(str_session), "Count", "0", filePath));
                i = 0;
                while (i < count)
                {
                    string str = this.GetProfileStringW(new string(str_session), i.ToString(), "", filePath);
                    combo.Items.Add(str);
                    i++;
                }
                if (count > 0)
                {
                    combo.SelectedIndex = 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// Saves, or restores through their setters, the recent-file lists, the options and the
        /// serial numbers in setting.ini beside the program. A missing key keeps the current value.
        /// </summary>
        public int UpdateRegistry(int isSave)
        {
            string file = new string(Module1.BRALANIA_Get_Program_Path()) + @"\setting.ini";
            // Saving writes the current value and returns it, so the setters below reapply what is
            // already shown. Loading returns the stored value, or the current one when the key is
            // missing.
            string text(string key, string val)
            {
                if (isSave != 0)
                {
                    this.WriteProfileStringW("Setting", key, val, file);
                    return val;
                }
                return this.GetProfileStringW("Setting", key, val, file);
            }
            uint number(string key, uint val)
            {
                // TryParse sets val to 0 on failure, so a present but malformed key such as "abc"
                // gives 0, not the current value.
                uint.TryParse(text(key, val.ToString()), out val);
                return val;
            }
            sbyte* ansi(string str)
            {
                return (sbyte*) Marshal.StringToHGlobalAnsi(str).ToPointer();
            }
            // On load, the stored paths are appended to the recent-file lists.
            this.UpdateRegistryCombo(isSave, this.comboBox_BootLoader, ansi("BootLoader"));
            this.UpdateRegistryCombo(isSave, this.comboBox_FirmwaveProgramming, ansi("FirmwareProgramming"));
            this.UpdateRegistryCombo(isSave, this.comboBox_Kernel, ansi("Kernel"));
            this.UpdateRegistryCombo(isSave, this.comboBox_DSP, ansi("DSP"));
            this.UpdateRegistryCombo(isSave, this.comboBox_FWSAVE, ansi("FirmwareSaving"));
            // Board comes before DRAM and Core because, on load, selecting the board rebuilds the
            // other two lists; they must be set after it.
            this.SetBD(text("Board", this.comboBox_Board.Text));
            this.SetFQ(text("DRAM", this.comboBox_Freq.Text));
            this.SetCR(text("Core", this.comboBox_Core.Text));
            // The default Level text is the list item at the current debug level index.
            this.SetLV(text("Level", this.comboBox_Level.Items[(int) Module1.bralania_debug_level].ToString()));
            this.SetUploadType((int) number("UploadType", (uint) this.m_iUploadType));
            // Boot type is restored before DownloadDSP because SetDownloadDSP enables the DSP
            // controls only in kernel mode.
            this.SetBootType((int) number("BootType", (uint) this.m_iBootType));
            this.SetCheckFW((int) number("CheckFW", (uint) this.m_iPatchCheckFW));
            this.SetDownloadDSP((int) number("DownloadDSP", (uint) this.m_iDownloadDSP));
            this.SetLoadHAL((int) number("LoadHAL", (uint) this.m_iLoadHAL));
            this.SetPreDownload(number("PreDownload", this.m_checkPreDownload ? 1u : 0u) != 0);
            uint* data;
            // Reads the boxes into the shared buffer, so each box's value is the default for its
            // key PreDownloadData0 to PreDownloadData7. The results are then written back.
            this.GetPreDownloadData(&data, null);
            for (int i = 0; i < 8; i++)
            {
                data[i] = number("PreDownloadData" + i, data[i]);
            }
            this.SetPreDownloadData(data);
            // The serial counters live in Module1 globals, not in controls.
            Module1.initial_serial_number = number("InitialSerialNumber", Module1.initial_serial_number);
            Module1.serial_increase_step = number("SerialIncreaseStep", Module1.serial_increase_step);
            Module1.serial_number = number("SerialNumber", Module1.serial_number);
            // The UUID mode is applied after the serial globals, so the number it shows is the
            // restored one.
            this.SetUseUUID((int) number("UseUUID", (uint) this.m_iUseUUID));
            this.SetSA(text("StartAddress", this.textBox_StartAddress.Text));
            this.SetEA(text("EndAddress", this.textBox_EndAddress.Text));
            this.SetTC(text("TestCounts", this.textBox_TestCounts.Text));
            this.SetRD(text("Random", this.textBox_Random.Text));
            this.SetIC(text("Increment", this.textBox_Increment.Text));
            // The flags come after the texts, so the random and increment boxes get their enabled
            // state last.
            this.SetRandom((int) number("RandomOn", (uint) this.m_iRandom));
            this.SetIncrement((int) number("IncrementOn", (uint) this.m_iIncrement));
            this.SetTargetAddress(text("TargetAddress", this.textBox_TargetAddress.Text));
            this.SetTargetData(text("TargetData", this.textBox_TargetData.Text));
            uint addr;
            uint size;
            // The RAM boxes' current values serve as defaults for RAMStart and RAMSize.
            this.GetRAMInfo(&addr, &size);
            this.SetRAMInfo(number("RAMStart", addr), number("RAMSize", size));
            // Each text goes through an ANSI copy because SetFileInfo takes ANSI pointers.
            this.SetFileInfo(ansi(text("Code", this.textBox_Code.Text)), ansi(text("Memd", this.textBox_Memd.Text)), ansi(text("Sub1", this.textBox_Sub1.Text)), ansi(text("Data", this.textBox_Data.Text)));
            this.SetWriteWithEthernet((int) number("WriteWithEthernet", (uint) this.m_iWriteWithEthernet));
            this.SetWriteWithWIFI((int) number("WriteWithWIFI", (uint) this.m_iWriteWithWIFI));
            this.SetWriteWithUSBEthernet((int) number("WriteWithUSBEthernet", (uint) this.m_iWriteWithUSBEthernet));
            return 0;
        }

        /// <summary>
        /// Opens a file dialog from the combo's current path and puts the chosen file first in the
        /// list. Returns -1 when the dialog is cancelled.
        /// </summary>
        public int SetupCombo(ComboBox combo)
        {
            string text = combo.Text;
            string initialDirectory = "";
            this.openFileDialog1.Title = "Open File";
            this.openFileDialog1.Filter = "Binary or ELF Files (*.bin;*.elf;*.e2b)|*.bin;*.elf;*.e2b|All files (*.*)|*.*";
            text = text.Replace('/', '\\').Trim();
            if (text != "")
            {
                // The dialog starts in the folder that holds the current entry; a folder that does
                // not exist is ignored below.
                initialDirectory = Directory.GetParent(text).FullName;
            }
            if (File.Exists(text))
            {
                this.openFileDialog1.FileName = text;
            }
            else
            {
                this.openFileDialog1.FileName = "";
            }
            if (Directory.Exists(initialDirectory))
            {
                this.openFileDialog1.InitialDirectory = initialDirectory;
            }
            string fileName = "";
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                fileName = this.openFileDialog1.FileName;
            }
            if (fileName == "")
            {
                return -1;
            }
            int index = combo.Items.IndexOf(fileName);
            if (index < 0)
            {
                combo.Items.Insert(0, fileName);
            }
            else
            {
                combo.Items.RemoveAt(index);
                combo.Items.Insert(0, fileName);
            }
            // Clearing the selection first makes selecting index 0 a real change, even when the
            // file was already first.
            combo.SelectedIndex = -1;
            combo.SelectedIndex = 0;
            // Makes the program folder the current directory again, since the dialog may have
            // moved it.
            this.InitProgramPath();
            return 0;
        }

        /// <summary>
        /// Fills a MAC file box from a dialog that starts at the box's current file or folder;
        /// returns -1 on cancel.
        /// </summary>
        public int SetupText(TextBox text)
        {
            string str = "";
            this.openFileDialog1.Title = "Open File";
            this.openFileDialog1.Filter = "All files (*.*)|*.*";
            str = text.Text;
            str = str.Replace('/', '\\');
            if (File.Exists(str))
            {
                this.openFileDialog1.FileName = str;
            }
            else if (Directory.Exists(str))
            {
                this.openFileDialog1.InitialDirectory = str;
            }
            string fileName = "";
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                fileName = this.openFileDialog1.FileName;
            }
            if (fileName == "")
            {
                return -1;
            }
            text.Text = fileName;
            return 0;
        }

        public int GetState()
        {
            return this.m_iState;
        }

        /// <summary>
        /// Disables Download, then starts the flow thread and the clock thread. EndDownload
        /// re-enables the button when the flow ends.
        /// </summary>
        public int StartDownload()
        {
            this.button_DownLoad.Enabled = false;
            this.thread_flow = new Thread(new ThreadStart(this.DownloadProcess));
            this.thread_flow.Start();
            this.thread_clock = new Thread(new ThreadStart(this.CalculateTime));
            this.thread_clock.Start();
            return 0;
        }

        public int StartMemTest()
        {
            this.button_MemoryTest.Enabled = false;
            this.thread_flow = new Thread(new ThreadStart(this.MemTestProcess));
            this.thread_flow.Start();
            this.thread_clock = new Thread(new ThreadStart(this.CalculateTime));
            this.thread_clock.Start();
            return 0;
        }

        public int StartUpload()
        {
            this.button_Upload.Enabled = false;
            // Boards still in their boot ROM need the boot loader first, as in DownloadProcess.
            this.SetupFile(this.comboBox_BootLoader, 0);
            this.thread_flow = new Thread(new ThreadStart(this.UploadProcess));
            this.thread_flow.Start();
            this.thread_clock = new Thread(new ThreadStart(this.CalculateTime));
            this.thread_clock.Start();
            return 0;
        }

        /// <summary>
        /// The MAC jobs also hand the boot loader over first, then run WriteMACProcess or
        /// ReadMACProcess on the flow thread.
        /// </summary>
        public int StartWriteMAC()
        {
            this.button_Set.Enabled = false;
            this.SetupFile(this.comboBox_BootLoader, 0);
            this.thread_flow = new Thread(new ThreadStart(this.WriteMACProcess));
            this.thread_flow.Start();
            this.thread_clock = new Thread(new ThreadStart(this.CalculateTime));
            this.thread_clock.Start();
            return 0;
        }

        public int StartReadMAC()
        {
            this.button_Get.Enabled = false;
            this.SetupFile(this.comboBox_BootLoader, 0);
            this.thread_flow = new Thread(new ThreadStart(this.ReadMACProcess));
            this.thread_flow.Start();
            this.thread_clock = new Thread(new ThreadStart(this.CalculateTime));
            this.thread_clock.Start();
            return 0;
        }

        /// <summary>
        /// Blocks the caller until the flow and clock threads have ended.
        /// </summary>
        public void WaitFlowAndClock()
        {
            if (this.thread_flow != null)
            {
                this.thread_flow.Join();
            }
            if (this.thread_clock != null)
            {
                this.thread_clock.Join();
            }
        }

        /// <summary>
        /// Any nonzero state, including fail or a running job, counts as connected; only state 0
        /// leads to Connect.
        /// </summary>
        public int CheckConnect()
        {
            if (this.GetState() != 0)
            {
                return 0;
            }
            return this.Connect();
        }

        /// <summary>
        /// Releases the core's USB devices, sets every slot lamp to idle and returns the state to
        /// 0.
        /// </summary>
        public void Disconnect()
        {
            Module1.BRALANIA_USB_Deinit();
            for (int i = 0; i < 0x20; i++)
            {
                this.SetDevState(i, 0);
            }
            this.SetState(0);
        }

        /// <summary>
        /// The job buttons go through here, so each job starts from a fresh device scan.
        /// </summary>
        public int ReConnect()
        {
            if (this.m_iState != 0)
            {
                this.Disconnect();
            }
            return this.Connect();
        }

        /// <summary>
        /// Returns -1 only when BRALANIA_USB_Init finds no device. A device whose DRAM init fails
        /// gets a fail lamp and sets the overall state to 2, yet the result is still 0, so the
        /// caller's job goes ahead.
        /// </summary>
        public int Connect()
        {
            int i;
            int count = Module1.BRALANIA_USB_Init();
            if (count <= 0)
            {
                return -1;
            }
            if (count > 1)
            {
                this.m_dlgLed.SetCount(count);
                this.m_dlgLed.Show();
            }
            bool failed = false;
            for (i = 0; i < 0x20; i++)
            {
                if (Module1.BRALANIA_USB_Dev_Valid(i) != 0)
                {
                    // A BRALANIA_USB_Dev_Get_InitDram result below 0 marks the slot as failed; any
                    // other value counts as ok.
                    if (Module1.BRALANIA_USB_Dev_Get_InitDram(i) < 0)
                    {
                        this.SetDevState(i, 2);
                        failed = true;
                    }
                    else
                    {
                        this.SetDevState(i, 1);
                    }
                }
            }
            if (failed)
            {
                this.SetState(2);
                return 0;
            }
            this.SetState(1);
            return 0;
        }

        /// <summary>
        /// Puts the first dropped path at the front of the combo and selects it; any exception is
        /// swallowed.
        /// </summary>
        public void DragDropFile(object sender, DragEventArgs e)
        {
            ComboBox box = (ComboBox) sender;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] data = (string[]) e.Data.GetData(DataFormats.FileDrop);
                try
                {
                    int index = box.Items.IndexOf(data[0]);
                    if (index < 0)
                    {
                        box.Items.Insert(0, data[0]);
                    }
                    else
                    {
                        box.Items.RemoveAt(index);
                        box.Items.Insert(0, data[0]);
                    }
                    box.SelectedIndex = -1;
                    box.SelectedIndex = 0;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Accepts a drop only when the first path is longer than four characters and ends in .elf,
        /// .e2b or .bin, in any case. "a.ELF" passes, but ".bin" alone does not. The DSP combo uses
        /// the same test.
        /// </summary>
        public void DragEnterFile(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] strArray = (string[]) e.Data.GetData(DataFormats.FileDrop);
                if (strArray[0].Length > 4)
                {
                    string str = strArray[0].Substring(strArray[0].Length - 4).ToLower();
                    if ((!(str == ".elf") && !(str == ".e2b")) && !(str == ".bin"))
                    {
                        e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// First waits up to about one second (1001 sleeps of 1 ms) while the state still holds the
        /// last result, giving the new job time to set 3, 4 or 5. If the job has already ended with
        /// 1, nothing is timed. Otherwise the label is updated about once a second from the start
        /// time until the state becomes 1 or 2.
        /// </summary>
        public void CalculateTime()
        {
            int retries = 1000;
            while ((this.GetState() == 1) || (this.GetState() == 2))
            {
                Thread.Sleep(1);
                if (retries-- < 0)
                {
                    break;
                }
            }
            DateTime now = DateTime.Now;
            if (this.GetState() != 1)
            {
                while (this.GetState() != 2)
                {
                    DateTime time2 = DateTime.Now;
                    TimeSpan time = time2.Subtract(now);
                    this.ShowTime(time);
                    Thread.Sleep(0x3e8);
                    if (this.GetState() == 1)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Calls BRALANIA_USB_Dev_Try_Scan repeatedly, without pause, until the state becomes 1 or
        /// 2. The job threads start it after setting state 5 and abort it at the end.
        /// </summary>
        public void ReinitProcess()
        {
            while ((this.GetState() != 1) && (this.GetState() != 2))
            {
                Module1.BRALANIA_USB_Dev_Try_Scan();
            }
        }

        /// <summary>
        /// Hands the files over, then runs one DownloadProcessDevice thread per valid device. When
        /// they have all ended, OK shows only if every device succeeded.
        /// </summary>
        public void DownloadProcess()
        {
            this.SetState(3);
            int ret = this.SetupBootFile();
            if ((ret == 0) && (this.m_iBootType == 1))
            {
                // Boards still in their boot ROM need the boot loader before the firmware.
                this.SetupFile(this.comboBox_BootLoader, 0);
            }
            // Verify adds 12, which sets bits 4 and 8 that DownloadProcessDevice tests: 4 runs the
            // firmware check and 8 shows its result text.
            uint flags = ((this.m_iPatchCheckFW != 0) ? 12u : 0u) | ((this.m_iDownloadDSP != 0) ? Module1.BRALANIA_FLAG_DSP : 0u);
            // One parameter record per slot in unmanaged memory, freed only after every device
            // thread has been joined.
            download_param_s* param = (download_param_s*) Marshal.AllocHGlobal(0x20 * sizeof(download_param_s)).ToPointer();
            uint serial = Module1.serial_number;
            for (int i = 0; i < 0x20; i++)
            {
                // The record is read as four ints: boot type, flags, slot index and result. The
                // result starts as the setup result, so a setup failure reaches the join loop.
                int* fields = (int*) (param + i);
                fields[0] = this.m_iBootType;
                fields[1] = (int) flags;
                fields[2] = i;
                fields[3] = ret;
                // Clearing the slot keeps threads from an earlier run out of the join loop. No
                // thread starts when setup failed.
                this.usb_thread[i] = null;
                if ((ret == 0) && (Module1.BRALANIA_USB_Dev_Valid(i) != 0))
                {
                    // The threads run side by side, so each board's serial text is fixed before they
                    // start: a new UUID, or the number that firmware programming reaches by then.
                    this.SetSerialString();
                    string text = (Module1.serial_uuid != null) ? new string(Module1.serial_uuid) : serial.ToString();
                    // Only firmware programming advances the number: with serial 100 and step 2,
                    // devices in slots 0 and 3 get "100" and "102".
                    serial += (this.m_iBootType == 1) ? Module1.serial_increase_step : 0u;
                    // text is declared inside the loop, so each lambda captures its own copy. The
                    // thread stores it in bralania_task_serial before running the device download.
                    this.usb_thread[i] = new Thread(data => { Module1.bralania_task_serial = text; this.DownloadProcessDevice(data); });
                    // The pointer is wrapped in Download_Param because a pointer cannot be passed
                    // as the thread's object argument.
                    this.usb_thread[i].Start(new Download_Param { param = param + i });
                }
            }
            for (int i = 0; i < 0x20; i++)
            {
                if (this.usb_thread[i] != null)
                {
                    this.usb_thread[i].Join();
                    // Keeps the last nonzero device result in slot order: if slot 1 returns -3 and
                    // slot 4 returns 0, ret stays -3.
                    ret = (((int*) (param + i))[3] != 0) ? ((int*) (param + i))[3] : ret;
                }
            }
            Marshal.FreeHGlobal((IntPtr) param);
            this.ShowSerialNumber(Module1.BRALANIA_Get_FWPROG_SerNum());
            // The button is re-enabled before the final state is set, so the clock thread stops
            // only after that.
            this.EndDownload();
            dusb_state_t state = (ret == 0) ? dusb_state_t.DUSB_STATE_OK : dusb_state_t.DUSB_STATE_FAIL;
            this.SetState((int) state);
        }

        /// <summary>
        /// Runs on a device thread: it marks its lamp busy, binds the slot to this thread and
        /// downloads.
        /// </summary>
        public void DownloadProcessDevice(object data)
        {
            // data is the Download_Param built in DownloadProcess. The record stays allocated
            // until DownloadProcess has joined this thread.
            download_param_s* param = ((Download_Param) data).param;
            int* fields = (int*) param;
            _boot_type_t type = (_boot_type_t) fields[0];
            uint flash_flag = (uint) fields[1];
            int index = fields[2];
            this.SetDevState(index, 3);
            Module1.BRALANIA_USB_Dev_Bind_Task(index);
            int ret = Module1.BRALANIA_USB_Download(index, type, flash_flag);
            if ((ret == 0) && (type == _boot_type_t.BOOT_TYPE_FWPROG))
            {
                // Device threads share serial_number, so the step is added under serial_lock.
                lock (Module1.serial_lock)
                {
                    Module1.serial_number += Module1.serial_increase_step;
                }
                // The firmware check runs only for firmware programming with Verify on, and its
                // result replaces the download's result.
                if ((flash_flag & 4) != 0)
                {
                    ret = Module1.BRALANIA_USB_Check_FWPROG(index);
                    if ((flash_flag & 8) != 0)
                    {
                        sbyte* point = Module1.BRALANIA_Get_FWPROG_Result_String();
                        if (point != null)
                        {
                            this.ShowMsg(new string(point));
                        }
                    }
                }
            }
            // The result goes back into the record for the join loop in DownloadProcess.
            fields[3] = ret;
            dusb_state_t state = (ret == 0) ? dusb_state_t.DUSB_STATE_OK : dusb_state_t.DUSB_STATE_FAIL;
            this.SetDevState(fields[2], (int) state);
        }

        /// <summary>
        /// Works on the device index the core reports first, once BRALANIA_USB_BLD_First succeeds.
        /// A negative index or a nonzero result is returned as it is.
        /// </summary>
        public int Upload()
        {
            int ret;
            int index = Module1.BRALANIA_USB_Dev_Get_First_Index();
            if (index < 0)
            {
                return index;
            }
            ret = Module1.BRALANIA_USB_BLD_First(index);
            if (ret != 0)
            {
                return ret;
            }
            // Any other upload type saves nothing and returns the BLD_First result.
            switch (this.m_iUploadType)
            {
                // The version message buffer is cleared first, so a box appears only if
                // BRALANIA_Save_PTB put text there. The box opens on the calling thread.
                case 0:
                    *Module1.Get_Version_Msg() = 0;
                    ret = Module1.BRALANIA_Save_PTB(index);
                    if (*Module1.Get_Version_Msg() != 0)
                    {
                        MessageBox.Show(null, new string(Module1.Get_Version_Msg()), new string(Module1.BRALANIA_Get_Version_Type()), MessageBoxButtons.OK);
                    }
                    break;

                case 1:
                    // Type 4 lets the save target be a file that does not exist yet.
                    ret = this.SetupFile(this.comboBox_FWSAVE, 4);
                    if (ret == 0)
                    {
                        ret = Module1.BRALANIA_Save_Kernel(index);
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Writes the address of each checked interface (Ethernet, WIFI, USB Ethernet) into its slot
        /// of the bound board's MAC block. Negative results are returned unchanged, as in Upload.
        /// </summary>
        public int WriteMAC()
        {
            int index = Module1.BRALANIA_USB_Dev_Get_First_Index();
            if (index < 0)
            {
                return index;
            }
            int ret = Module1.BRALANIA_USB_BLD_First(index);
            // Interfaces run in the order Ethernet, WIFI, USB Ethernet and stop at the first
            // failure. Slots 0, 1 and 2 place them 0, 8 and 16 bytes past BRALANIA_MAC_ADDRESS.
            if ((ret == 0) && (this.m_iWriteWithEthernet != 0))
            {
                ret = this.WriteMACSlot(index, 0, this.textBox_Ethernet_Input, this.radioButton_Ethernet_File, this.numericUpDown_Ethernet);
            }
            if ((ret == 0) && (this.m_iWriteWithWIFI != 0))
            {
                ret = this.WriteMACSlot(index, 1, this.textBox_WIFI_Input, this.radioButton_WIFI_File, this.numericUpDown_WIFI);
            }
            if ((ret == 0) && (this.m_iWriteWithUSBEthernet != 0))
            {
                ret = this.WriteMACSlot(index, 2, this.textBox_USBEthernet_Input, this.radioButton_USBEthernet_File, this.numericUpDown_USBEthernet);
            }
            return ret;
        }

        /// <summary>
        /// Reads the slot of each checked interface from the bound board into its input box.
        /// </summary>
        public int ReadMAC()
        {
            int index = Module1.BRALANIA_USB_Dev_Get_First_Index();
            if (index < 0)
            {
                return index;
            }
            int ret = Module1.BRALANIA_USB_BLD_First(index);
            // Same order and slots as WriteMAC.
            if ((ret == 0) && (this.m_iWriteWithEthernet != 0))
            {
                ret = this.ReadMACSlot(index, 0, this.textBox_Ethernet_Input);
            }
            if ((ret == 0) && (this.m_iWriteWithWIFI != 0))
            {
                ret = this.ReadMACSlot(index, 1, this.textBox_WIFI_Input);
            }
            if ((ret == 0) && (this.m_iWriteWithUSBEthernet != 0))
            {
                ret = this.ReadMACSlot(index, 2, this.textBox_USBEthernet_Input);
            }
            return ret;
        }

        /// <summary>
        /// The input must be six hex bytes separated by ':' or '-'. In file mode a written address
        /// moves the spinner to the file's next line.
        /// </summary>
        private int WriteMACSlot(int index, int slot, TextBox input, RadioButton file, NumericUpDown updown)
        {
            string text = this.GetTextBox(input).Trim();
            string[] parts = text.Split(new char[] { ':', '-' });
            // Eight bytes, so the address fills two 32-bit words; bytes 6 and 7 stay 0.
            byte[] mac = new byte[8];
            for (int i = 0; i < 6; i++)
            {
                // Each part must be exactly two hex digits: "00:11:22:33:44:55" passes, but
                // "0:11:22:33:44:55" does not.
                if ((parts.Length != 6) || (parts[i].Length != 2) || !byte.TryParse(parts[i], System.Globalization.NumberStyles.HexNumber, null, out mac[i]))
                {
                    Module1.BRALANIA_Log(Module1.BRALANIA_LOG_ERROR, string.Format("\"{0}\" is not a MAC address", text));
                    return -1;
                }
            }
            uint address = Module1.BRALANIA_MAC_ADDRESS + (uint) (slot * 8);
            // BitConverter uses the machine's byte order. On a little-endian machine,
            // "00:11:22:33:44:55" is written as 0x33221100 and then 0x00005544.
            int ret = Module1.BRALANIA_USB_Memory_Write(index, address, BitConverter.ToUInt32(mac, 0));
            if (ret == 0)
            {
                ret = Module1.BRALANIA_USB_Memory_Write(index, address + 4, BitConverter.ToUInt32(mac, 4));
            }
            if (ret == 0)
            {
                Module1.BRALANIA_Log(Module1.BRALANIA_LOG_INFO, string.Format("MAC {0} written at 0x{1:X8}", text, address));
                // Stepping the spinner fires ValueChanged, which loads the next line of the file
                // into the input box for the next board.
                if (file.Checked && (this.GetNumericUpDown(updown) < updown.Maximum))
                {
                    this.SetNumericUpDown(updown, this.GetNumericUpDown(updown) + 1);
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses the same layout as WriteMACSlot: slot times 8 bytes past BRALANIA_MAC_ADDRESS, low
        /// word first, then high word.
        /// </summary>
        private int ReadMACSlot(int index, int slot, TextBox input)
        {
            uint address = Module1.BRALANIA_MAC_ADDRESS + (uint) (slot * 8);
            void* handle = Module1.BRALANIA_USB_Dev_Get_Handle(index);
            uint low;
            uint high;
            // If either read fails, the method returns -1 and leaves the box unchanged.
            if ((Module1.BRALANIA_USB_Simple_Memory_Read(handle, address, &low) != 0) || (Module1.BRALANIA_USB_Simple_Memory_Read(handle, address + 4, &high) != 0))
            {
                return -1;
            }
            // The two words are joined back in the same byte order: low 0x33221100 and high
            // 0x00005544 give "00:11:22:33:44:55" in upper-case hex.
            byte[] mac = BitConverter.GetBytes(((ulong) high << 32) | low);
            string text = BitConverter.ToString(mac, 0, 6).Replace('-', ':');
            this.SetTextBox(input, text);
            Module1.BRALANIA_Log(Module1.BRALANIA_LOG_INFO, string.Format("MAC {0} read at 0x{1:X8}", text, address));
            return 0;
        }

        /// <summary>
        /// Reads all test settings once, so every device gets the same range, count, pattern and
        /// step; a random pattern is drawn once per run.
        /// </summary>
        public void MemTestProcess()
        {
            this.SetState(4);
            uint startAddress = this.GetStartAddress();
            uint endAddress = this.GetEndAddress();
            uint count = this.GetCount();
            uint pattern = this.GetPattern();
            uint increment = this.GetIncrement();
            int ret = 0;
            for (int i = 0; i < 0x20; i++)
            {
                if (Module1.BRALANIA_USB_Dev_Valid(i) != 0)
                {
                    Module1.BRALANIA_USB_Dev_Bind_Task(i);
                    // Results are ORed, so any nonzero device result ends in the fail state.
                    ret |= Module1.BRALANIA_Test_Memory(i, startAddress, endAddress, count, pattern, increment);
                }
            }
            this.EndMemTest();
            dusb_state_t state = (ret == 0) ? dusb_state_t.DUSB_STATE_OK : dusb_state_t.DUSB_STATE_FAIL;
            this.SetState((int) state);
        }

        public void UploadProcess()
        {
            this.reinit_thread = new Thread(new ThreadStart(this.ReinitProcess));
            // State 5 is set before the scan thread starts; if the previous 1 or 2 were still in
            // place, ReinitProcess would return at once.
            this.SetState(5);
            this.reinit_thread.Start();
            int ret = 0;
            for (int i = 0; i < 0x20; i++)
            {
                if (Module1.BRALANIA_USB_Dev_Valid(i) != 0)
                {
                    Module1.BRALANIA_USB_Dev_Bind_Task(i);
                    // Upload returns negative codes as well; ORing keeps any failure nonzero.
                    ret |= this.Upload();
                }
            }
            this.EndUpload();
            dusb_state_t state = (ret == 0) ? dusb_state_t.DUSB_STATE_OK : dusb_state_t.DUSB_STATE_FAIL;
            this.SetState((int) state);
            // The scan is signalled after the final state is set, then the scan thread is aborted
            // in case it is still running.
            Module1.BRALANIA_USB_Dev_Signal_Scan();
            if (this.reinit_thread != null)
            {
                this.reinit_thread.Abort();
            }
        }

        /// <summary>
        /// Same pattern as UploadProcess, running WriteMAC for each valid device.
        /// </summary>
        public void WriteMACProcess()
        {
            this.reinit_thread = new Thread(new ThreadStart(this.ReinitProcess));
            this.SetState(5);
            this.reinit_thread.Start();
            int ret = 0;
            for (int i = 0; i < 0x20; i++)
            {
                if (Module1.BRALANIA_USB_Dev_Valid(i) != 0)
                {
                    Module1.BRALANIA_USB_Dev_Bind_Task(i);
                    ret |= this.WriteMAC();
                }
            }
            this.EndWriteMAC();
            dusb_state_t state = (ret == 0) ? dusb_state_t.DUSB_STATE_OK : dusb_state_t.DUSB_STATE_FAIL;
            this.SetState((int) state);
            Module1.BRALANIA_USB_Dev_Signal_Scan();
            if (this.reinit_thread != null)
            {
                this.reinit_thread.Abort();
            }
        }

        /// <summary>
        /// Same pattern as UploadProcess, running ReadMAC for each valid device.
        /// </summary>
        public void ReadMACProcess()
        {
            this.reinit_thread = new Thread(new ThreadStart(this.ReinitProcess));
            this.SetState(5);
            this.reinit_thread.Start();
            int ret = 0;
            for (int i = 0; i < 0x20; i++)
            {
                if (Module1.BRALANIA_USB_Dev_Valid(i) != 0)
                {
                    Module1.BRALANIA_USB_Dev_Bind_Task(i);
                    ret |= this.ReadMAC();
                }
            }
            this.EndReadMAC();
            dusb_state_t state = (ret == 0) ? dusb_state_t.DUSB_STATE_OK : dusb_state_t.DUSB_STATE_FAIL;
            this.SetState((int) state);
            Module1.BRALANIA_USB_Dev_Signal_Scan();
            if (this.reinit_thread != null)
            {
                this.reinit_thread.Abort();
            }
        }

        private void button_Connect_Click(object sender, EventArgs e)
        {
            this.ReConnect();
        }

        /// <summary>
        /// Download, MemoryTest, Upload, Set and Get all reconnect first and start their job only
        /// when at least one device was found.
        /// </summary>
        private void button_DownLoad_Click(object sender, EventArgs e)
        {
            if (this.ReConnect() == 0)
            {
                this.StartDownload();
            }
        }

        private void comboBox_Board_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = this.comboBox_Board.SelectedIndex;
            this.SetBoard(selectedIndex);
        }

        private void button_BootLoader_Click(object sender, EventArgs e)
        {
            this.SetupCombo(this.comboBox_BootLoader);
        }

        private void button_FirmwaveProgramming_Click(object sender, EventArgs e)
        {
            this.SetupCombo(this.comboBox_FirmwaveProgramming);
        }

        private void button_Kernel_Click(object sender, EventArgs e)
        {
            this.SetupCombo(this.comboBox_Kernel);
        }

        /// <summary>
        /// Picks the DSP folder with a folder browser and moves it to the front of the list.
        /// </summary>
        private void button_DSP_Click(object sender, EventArgs e)
        {
            string fullPath;
            string path = this.comboBox_DSP.Text;
            path = path.Replace('/', '\\');
            if (Directory.Exists(path))
            {
                this.folderBrowserDialog1.SelectedPath = path;
            }
            this.folderBrowserDialog1.Description = "Choose DSP folder:";
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                fullPath = this.folderBrowserDialog1.SelectedPath;
            }
            else
            {
                fullPath = "";
            }
            if (!(fullPath == ""))
            {
                int index = this.comboBox_DSP.Items.IndexOf(fullPath);
                if (index < 0)
                {
                    this.comboBox_DSP.Items.Insert(0, fullPath);
                }
                else
                {
                    this.comboBox_DSP.Items.RemoveAt(index);
                    this.comboBox_DSP.Items.Insert(0, fullPath);
                }
                this.comboBox_DSP.SelectedIndex = -1;
                this.comboBox_DSP.SelectedIndex = 0;
            }
        }

        private void radioButton_BootLoader_Click(object sender, EventArgs e)
        {
            this.SetBootType(0);
        }

        private void radioButton_FirmwaveProgramming_Click(object sender, EventArgs e)
        {
            this.SetBootType(1);
        }

        private void radioButton_Kernel_Click(object sender, EventArgs e)
        {
            this.SetBootType(2);
        }

        /// <summary>
        /// The toggle handlers flip the stored flag instead of reading the box, and the setter then
        /// writes Checked to match.
        /// </summary>
        private void checkBox_Verify_Click(object sender, EventArgs e)
        {
            if (this.m_iPatchCheckFW != 0)
            {
                this.SetCheckFW(0);
            }
            else
            {
                this.SetCheckFW(1);
            }
        }

        private void checkBox_DSP_Click(object sender, EventArgs e)
        {
            if (this.m_iDownloadDSP != 0)
            {
                this.SetDownloadDSP(0);
            }
            else
            {
                this.SetDownloadDSP(1);
            }
        }

        private void button_Clear_Click(object sender, EventArgs e)
        {
            this.textBox_status.Clear();
        }

        private void button_MemoryTest_Click(object sender, EventArgs e)
        {
            if (this.ReConnect() == 0)
            {
                this.StartMemTest();
            }
        }

        private void button_Upload_Click(object sender, EventArgs e)
        {
            if (this.ReConnect() == 0)
            {
                this.StartUpload();
            }
        }

        private void button_Read_Click(object sender, EventArgs e)
        {
            this.ReadAddress();
        }

        private void button_Write_Click(object sender, EventArgs e)
        {
            this.WriteAddress();
        }

        private void checkBox_PreDownload_Click(object sender, EventArgs e)
        {
            bool enable = !this.m_checkPreDownload;
            this.SetPreDownload(enable);
        }

        private void radioButton_UUID_Click(object sender, EventArgs e)
        {
            this.SetUseUUID(1);
        }

        private void radioButton_Customized_Click(object sender, EventArgs e)
        {
            this.SetUseUUID(0);
        }

        /// <summary>
        /// Sets the serial number back to its initial value and shows what the core then reports.
        /// </summary>
        private void button_Reset_Click(object sender, EventArgs e)
        {
            Module1.serial_number = Module1.initial_serial_number;
            this.ShowSerialNumber(Module1.BRALANIA_Get_FWPROG_SerNum());
        }

        /// <summary>
        /// Adds an entry with flags 0 and no text to the system menu, then the About entry with id
        /// 101 that WndProc handles. With auto_download set, the given firmware file is selected
        /// and a download starts at once if a device is found.
        /// </summary>
        private void Form_main_Load(object sender, EventArgs e)
        {
            HMENU__* menu = Module1.GetSystemMenu((HWND__*) this.Handle.ToPointer(), 0);
            Module1.AppendMenuW(menu, 0u, 0u, null);
            IntPtr aboutText = Marshal.StringToHGlobalUni("About Direct USB(&A)...");
            Module1.AppendMenuW(menu, 0u, 101u, (char*) aboutText.ToPointer());
            Marshal.FreeHGlobal(aboutText);
            if (Module1.auto_download)
            {
                this.SetFirmwaveProgrammingPath(new string(Module1.auto_download_path));
                if (this.ReConnect() == 0)
                {
                    this.StartDownload();
                }
            }
        }

        /// <summary>
        /// WM_SYSCOMMAND with the About entry's id opens the About box.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == 0x112) && ((int) m.WParam == 101))
            {
                using (Form_About about = new Form_About())
                {
                    about.ShowDialog(this);
                }
                return;
            }
            base.WndProc(ref m);
        }

        private void Form_main_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Undoes the constructor's callback registration before the threads are stopped.
            Module1.BRALANIA_Set_Callback(this.Handle.ToPointer(), null, null, 0);
            if ((this.thread_flow != null) && this.thread_flow.IsAlive)
            {
                this.thread_flow.Abort();
            }
            for (int i = 0; i < this.usb_thread.Length; i++)
            {
                if ((this.usb_thread[i] != null) && this.usb_thread[i].IsAlive)
                {
                    this.usb_thread[i].Abort();
                }
            }
            if ((this.reinit_thread != null) && this.reinit_thread.IsAlive)
            {
                this.reinit_thread.Abort();
            }
            if ((this.thread_clock != null) && this.thread_clock.IsAlive)
            {
                this.thread_clock.Abort();
            }
            // Disconnects only if a connection was made. Then the monitor stops, the directory
            // handle is closed, settings are saved, and freeRoot runs last.
            if (this.GetState() != 0)
            {
                this.Disconnect();
            }
            this.thread_monitor.Abort();
            Module1.CancelIo(this.hDirectory);
            Module1.CloseHandle(this.hDirectory);
            this.UpdateRegistry(1);
            Module1.freeRoot();
        }

        private void checkBox_Random_Click(object sender, EventArgs e)
        {
            if (this.m_iRandom != 0)
            {
                this.SetRandom(0);
            }
            else
            {
                this.SetRandom(1);
            }
        }

        /// <summary>
        /// Wired to CheckedChanged, so it also fires when SetIncrement itself changes Checked. The
        /// nested call sees the old flag and stores the new value, then the outer call stores the
        /// same value, so both agree.
        /// </summary>
        private void checkBox_Increment_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_iIncrement != 0)
            {
                this.SetIncrement(0);
            }
            else
            {
                this.SetIncrement(1);
            }
        }

        private void button_Device_Click(object sender, EventArgs e)
        {
            if (this.CheckConnect() == 0)
            {
                // Calls BRALANIA_Display_Device_DRAM with 0, connecting first if needed.
                Module1.BRALANIA_Display_Device_DRAM(0);
            }
        }

        private void comboBox_Level_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list index is the debug level: ERROR 0, INFO 1, DEBUG 2.
            Module1.bralania_debug_level = (uint) this.comboBox_Level.SelectedIndex;
        }

        private void comboBox_Freq_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Hands the set to the core first, then refreshes the boxes from the same board and
            // set indices.
            this.SetDRAMFreq(this.comboBox_Board.SelectedIndex, this.comboBox_Freq.SelectedIndex);
            this.ShowDRAMSet();
        }

        private void comboBox_Core_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetCoreFreq(this.comboBox_Board.SelectedIndex, this.comboBox_Core.SelectedIndex);
        }

        private void button_edit_Click(object sender, EventArgs e)
        {
            this.UpdateUIBoard(1);
        }

        private void button_Apply_Click(object sender, EventArgs e)
        {
            // Writes the edited boxes straight into the core's value array through its pointer, in
            // GetDRAMBoxes order. With no array, nothing is written.
            uint* values = Module1.BRALANIA_Get_DRAMSet_Values((uint) this.comboBox_Board.SelectedIndex, (uint) this.comboBox_Freq.SelectedIndex);
            TextBox[] boxes = this.GetDRAMBoxes();
            for (int i = 0; (values != null) && (i < boxes.Length); i++)
            {
                values[i] = this.GetEditValue(boxes[i]);
            }
        }

        private void button_File_Click(object sender, EventArgs e)
        {
            // Re-reads the chip data in the core, then rebuilds the lists for the selected board.
            Module1.BRALANIA_Chip_Init();
            this.SetBoard(this.comboBox_Board.SelectedIndex);
        }

        private void radioButton_PTB_Click(object sender, EventArgs e)
        {
            this.SetUploadType(0);
        }

        private void radioButton_Firmware_Saving_Click(object sender, EventArgs e)
        {
            this.SetUploadType(1);
        }

        private void button_FWSAVE_Click(object sender, EventArgs e)
        {
            this.SetupCombo(this.comboBox_FWSAVE);
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_iTabID = this.tabControl.SelectedIndex;
        }

        private void checkBox_HAL_Click(object sender, EventArgs e)
        {
            if (this.m_iLoadHAL != 0)
            {
                this.SetLoadHAL(0);
            }
            else
            {
                this.SetLoadHAL(1);
            }
        }

        /// <summary>
        /// Widens the drop-down to the widest item, adding the scroll bar width when there are more
        /// items than MaxDropDownItems. It never narrows the drop-down.
        /// </summary>
        private void Adjust_comboBox(ComboBox senderComboBox)
        {
            int i;
            int width = senderComboBox.DropDownWidth;
            Font font = senderComboBox.Font;
            Graphics graphics = senderComboBox.CreateGraphics();
            int vert_scroll_width = (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
            for (i = 0; i < senderComboBox.Items.Count; i++)
            {
                int item_width = (int) graphics.MeasureString(senderComboBox.Items[i].ToString(), font).Width + vert_scroll_width;
                if (width < item_width)
                {
                    width = item_width;
                }
            }
            graphics.Dispose();
            senderComboBox.DropDownWidth = width;
        }

        private void comboBox_BootLoader_DragDrop(object sender, DragEventArgs e)
        {
            this.DragDropFile(sender, e);
        }

        private void comboBox_BootLoader_DragEnter(object sender, DragEventArgs e)
        {
            this.DragEnterFile(e);
        }

        private void comboBox_BootLoader_DropDown(object sender, EventArgs e)
        {
            this.Adjust_comboBox((ComboBox) sender);
        }

        private void comboBox_DSP_DragDrop(object sender, DragEventArgs e)
        {
            this.DragDropFile(sender, e);
        }

        private void comboBox_DSP_DragEnter(object sender, DragEventArgs e)
        {
            this.DragEnterFile(e);
        }

        private void comboBox_DSP_DropDown(object sender, EventArgs e)
        {
            this.Adjust_comboBox((ComboBox) sender);
        }

        private void comboBox_FirmwaveProgramming_DragDrop(object sender, DragEventArgs e)
        {
            this.DragDropFile(sender, e);
        }

        private void comboBox_FirmwaveProgramming_DragEnter(object sender, DragEventArgs e)
        {
            this.DragEnterFile(e);
        }

        private void comboBox_FirmwaveProgramming_DropDown(object sender, EventArgs e)
        {
            this.Adjust_comboBox((ComboBox) sender);
        }

        private void comboBox_FWSAVE_DragDrop(object sender, DragEventArgs e)
        {
            this.DragDropFile(sender, e);
        }

        private void comboBox_FWSAVE_DragEnter(object sender, DragEventArgs e)
        {
            this.DragEnterFile(e);
        }

        private void comboBox_FWSAVE_DropDown(object sender, EventArgs e)
        {
            this.Adjust_comboBox((ComboBox) sender);
        }

        private void comboBox_Kernel_DragDrop(object sender, DragEventArgs e)
        {
            this.DragDropFile(sender, e);
        }

        private void comboBox_Kernel_DragEnter(object sender, DragEventArgs e)
        {
            this.DragEnterFile(e);
        }

        private void comboBox_Kernel_DropDown(object sender, EventArgs e)
        {
            this.Adjust_comboBox((ComboBox) sender);
        }

        private void button_Set_Click(object sender, EventArgs e)
        {
            if (this.ReConnect() == 0)
            {
                this.StartWriteMAC();
            }
        }

        private void button_Get_Click(object sender, EventArgs e)
        {
            if (this.ReConnect() == 0)
            {
                this.StartReadMAC();
            }
        }

        private void checkBox_WriteWithUSBEthernet_Click(object sender, EventArgs e)
        {
            if (this.m_iWriteWithUSBEthernet != 0)
            {
                this.SetWriteWithUSBEthernet(0);
            }
            else
            {
                this.SetWriteWithUSBEthernet(1);
            }
        }

        private void checkBox_WriteWithEthernet_Click(object sender, EventArgs e)
        {
            if (this.m_iWriteWithEthernet != 0)
            {
                this.SetWriteWithEthernet(0);
            }
            else
            {
                this.SetWriteWithEthernet(1);
            }
        }

        private void checkBox_WriteWithMAC_Click(object sender, EventArgs e)
        {
        }

        private void checkBox_WriteWithWIFI_Click(object sender, EventArgs e)
        {
            if (this.m_iWriteWithWIFI != 0)
            {
                this.SetWriteWithWIFI(0);
            }
            else
            {
                this.SetWriteWithWIFI(1);
            }
        }

        /// <summary>
        /// Counts the file's lines and shows the first one: a five-line file gives the spinner a
        /// range of 1 to 5 set at 1, and an empty file gives 0 to 0. Setting Value fires
        /// ValueChanged, which rereads the chosen line.
        /// </summary>
        private void SetMacFile(TextBox file, NumericUpDown updown, TextBox input)
        {
            if ((file.Text.Trim() == "") || !File.Exists(file.Text))
            {
                return;
            }
            string firstLine = null;
            int count = 0;
            StreamReader reader = new StreamReader(file.Text);
            string line = reader.ReadLine();
            while (line != null)
            {
                if (count == 0)
                {
                    firstLine = line;
                }
                count++;
                line = reader.ReadLine();
            }
            reader.Close();
            if (count == 0)
            {
                updown.Minimum = 0;
                updown.Value = 0;
            }
            else
            {
                updown.Minimum = 1;
                updown.Value = 1;
                input.Text = firstLine;
            }
            updown.Maximum = count;
        }

        /// <summary>
        /// Puts line number Value of the file into the input box: with Value 3 the loop advances
        /// twice and the third line is shown. When the file ends sooner, the spinner's value and
        /// maximum are pulled down to the number of lines read.
        /// </summary>
        private void UpDownChange(TextBox file, NumericUpDown updown, TextBox input)
        {
            if ((file.Text.Trim() == "") || !File.Exists(file.Text))
            {
                return;
            }
            StreamReader reader = new StreamReader(file.Text);
            int lines = 0;
            int remaining = decimal.ToInt32(updown.Value);
            string line = reader.ReadLine();
            if (line != null)
            {
                while (remaining > 1)
                {
                    lines++;
                    remaining--;
                    line = reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                }
            }
            reader.Close();
            if (remaining > 1)
            {
                if (lines == 0)
                {
                    updown.Minimum = 0;
                    updown.Value = 0;
                }
                else
                {
                    updown.Minimum = 1;
                    updown.Value = lines;
                    this.SetTextBox(input, line);
                }
                updown.Maximum = lines;
            }
            else
            {
                this.SetTextBox(input, line);
            }
        }

        /// <summary>
        /// Choosing a file loads its first line and sets the spinner's range.
        /// </summary>
        private void button_Ethernet_Click(object sender, EventArgs e)
        {
            this.SetupText(this.textBox_Ethernet_File);
            this.SetMacFile(this.textBox_Ethernet_File, this.numericUpDown_Ethernet, this.textBox_Ethernet_Input);
        }

        private void button_WIFI_Click(object sender, EventArgs e)
        {
            this.SetupText(this.textBox_WIFI_File);
            this.SetMacFile(this.textBox_WIFI_File, this.numericUpDown_WIFI, this.textBox_WIFI_Input);
        }

        private void button_USBEthernet_Click(object sender, EventArgs e)
        {
            this.SetupText(this.textBox_USBEthernet_File);
            this.SetMacFile(this.textBox_USBEthernet_File, this.numericUpDown_USBEthernet, this.textBox_USBEthernet_Input);
        }

        private void numericUpDown_Ethernet_ValueChanged(object sender, EventArgs e)
        {
            this.UpDownChange(this.textBox_Ethernet_File, this.numericUpDown_Ethernet, this.textBox_Ethernet_Input);
        }

        private void numericUpDown_WIFI_ValueChanged(object sender, EventArgs e)
        {
            this.UpDownChange(this.textBox_WIFI_File, this.numericUpDown_WIFI, this.textBox_WIFI_Input);
        }

        /// <summary>
        /// File mode enables the file box, Choose button and spinner and reloads the current line.
        /// Input mode leaves only the typed address editable.
        /// </summary>
        private void radioButton_Ethernet_File_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButton_Ethernet_File.Checked)
            {
                this.textBox_Ethernet_File.Enabled = true;
                this.button_Ethernet.Enabled = true;
                this.numericUpDown_Ethernet.Enabled = true;
                this.textBox_Ethernet_Input.Enabled = false;
                this.UpDownChange(this.textBox_Ethernet_File, this.numericUpDown_Ethernet, this.textBox_Ethernet_Input);
            }
            else
            {
                this.textBox_Ethernet_File.Enabled = false;
                this.button_Ethernet.Enabled = false;
                this.numericUpDown_Ethernet.Enabled = false;
                this.textBox_Ethernet_Input.Enabled = true;
            }
        }

        private void radioButton_WIFI_File_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButton_WIFI_File.Checked)
            {
                this.textBox_WIFI_File.Enabled = true;
                this.button_WIFI.Enabled = true;
                this.numericUpDown_WIFI.Enabled = true;
                this.textBox_WIFI_Input.Enabled = false;
                this.UpDownChange(this.textBox_WIFI_File, this.numericUpDown_WIFI, this.textBox_WIFI_Input);
            }
            else
            {
                this.textBox_WIFI_File.Enabled = false;
                this.button_WIFI.Enabled = false;
                this.numericUpDown_WIFI.Enabled = false;
                this.textBox_WIFI_Input.Enabled = true;
            }
        }

        private void radioButton_USBEthernet_File_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButton_USBEthernet_File.Checked)
            {
                this.textBox_USBEthernet_File.Enabled = true;
                this.button_USBEthernet.Enabled = true;
                this.numericUpDown_USBEthernet.Enabled = true;
                this.textBox_USBEthernet_Input.Enabled = false;
                this.UpDownChange(this.textBox_USBEthernet_File, this.numericUpDown_USBEthernet, this.textBox_USBEthernet_Input);
            }
            else
            {
                this.textBox_USBEthernet_File.Enabled = false;
                this.button_USBEthernet.Enabled = false;
                this.numericUpDown_USBEthernet.Enabled = false;
                this.textBox_USBEthernet_Input.Enabled = true;
            }
        }

        private void numericUpDown_USBEthernet_ValueChanged(object sender, EventArgs e)
        {
            this.UpDownChange(this.textBox_USBEthernet_File, this.numericUpDown_USBEthernet, this.textBox_USBEthernet_Input);
        }

        /// <summary>
        /// Ctrl+A selects the whole log and suppresses the key; Ctrl+C copies only when something
        /// is selected.
        /// </summary>
        private void textBox_status_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                Keys keyCode = e.KeyCode;
                if (keyCode == Keys.A)
                {
                    this.textBox_status.SelectAll();
                    e.SuppressKeyPress = true;
                }
                else if ((keyCode == Keys.C) && (this.textBox_status.SelectionLength > 0))
                {
                    Clipboard.SetText(this.textBox_status.SelectedText);
                }
            }
        }

        /// <summary>
        /// Carries a parameter record pointer through Thread.Start, since a pointer cannot be boxed
        /// as object.
        /// </summary>
        public class Download_Param
        {
            public download_param_s* param;
        }

        /// <summary>
        /// Delegates for the Invoke wrappers above, one per marshalled method.
        /// </summary>
        public delegate void AddMsgDelegate(string msg);

        public delegate void EndDownloadDelegate();

        public delegate void EndMemTestDelegate();

        public delegate void EndReadMACDelegate();

        public delegate void EndUploadDelegate();

        public delegate void EndWriteMACDelegate();

        public delegate int GetNumericUpDownDelegate(NumericUpDown ud);

        public delegate string GetTextBoxDelegate(TextBox tb);

        public delegate void SetNumericUpDownDelegate(NumericUpDown ud, int val);

        public delegate void SetDevStateDelegate(int index, int state);

        public delegate void SetProgPosDelegate(int pos);

        public delegate void SetProgRangeDelegate(int lower, int upper);

        public delegate void SetStateDelegate(int state);

        public delegate void SetTextBoxDelegate(TextBox tb, string str);

        public delegate int SetupFileDelegate(ComboBox combo, int file_type);

        public delegate void ShowMsgDelegate(string msg);

        public delegate void ShowTimeDelegate(TimeSpan time);

        public delegate void UpdateConfigdDelegate();
    }
}
