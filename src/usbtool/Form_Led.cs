/*
 * Shows a grid of up to 32 status indicators, 8 per row, each with a number above it. Each
 * indicator is a designer-made label that takes its picture from imageList1. The constructor
 * collects these labels into a zero-based array, creates the number labels, and moves and resizes
 * both onto a fixed grid. SetCount shows only the first count indicators and resizes the form to
 * fit. SetIdle, SetOK, SetFail and SetWait choose image 0, 1, 2 or 3 for a single indicator.
 * Closing the window only hides it, so the same instance and its icons stay available to be shown
 * again.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace usbtool
{
    public class Form_Led : System.Windows.Forms.Form
    {
        // state of LED
        private Label label_LED1;
        private Label label_LED2;
        private Label label_LED3;
        private Label label_LED4;
        private Label label_LED8;
        private Label label_LED7;
        private Label label_LED6;
        private Label label_LED5;
        private Label label_LED16;
        private Label label_LED15;
        private Label label_LED14;
        private Label label_LED13;
        private Label label_LED12;
        private Label label_LED11;
        private Label label_LED10;
        private Label label_LED9;
        private Label label_LED32;
        private Label label_LED31;
        private Label label_LED30;
        private Label label_LED29;
        private Label label_LED28;
        private Label label_LED27;
        private Label label_LED26;
        private Label label_LED25;
        private Label label_LED24;
        private Label label_LED23;
        private Label label_LED22;
        private Label label_LED21;
        private Label label_LED20;
        private Label label_LED19;
        private Label label_LED18;
        private Label label_LED17;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Maps zero-based index i to label_LED(i+1). The fields are declared and added out of
        /// numeric order, so every index-based method relies on this array's order.
        /// </summary>
        private Label[] m_staticLED;
        private ImageList imageList1;

        /// <summary>
        /// Holds the "1." to "32." captions that the constructor creates. Visibility is kept in
        /// step with m_staticLED by SetCount.
        /// </summary>
        private Label[] m_staticNumber;

        public Form_Led()
        {
            InitializeComponent();

            int i;
            Point topLeft = new Point();
            Size numberSize = new Size(4, 12), number = new Size(32, 12),
                led = new Size(32, 32);

            //LED index
            m_staticLED = new Label[32]
                {
                label_LED1, label_LED2, label_LED3, label_LED4,
                label_LED5, label_LED6, label_LED7, label_LED8,
                label_LED9, label_LED10, label_LED11, label_LED12,
                label_LED13, label_LED14, label_LED15, label_LED16,
                label_LED17, label_LED18, label_LED19, label_LED20,
                label_LED21, label_LED22, label_LED23, label_LED24,
                label_LED25, label_LED26, label_LED27, label_LED28,
                label_LED29, label_LED30, label_LED31, label_LED32
                    };
            m_staticNumber = new Label[32];
            // Align LEDs and label on the form
            for (i = 0; i < 32; i++)
            {
                // Each cell is 36 px wide and 44 px tall, with an 8 px margin. For example, i = 10
                // gives column 2, row 1, so the cell starts at (80, 52).
                topLeft = new Point((i % 8) * 36 + 8, (i / 8) * 44 + 8);

                m_staticNumber[i] = new Label();
                m_staticNumber[i].Location = topLeft;
                m_staticNumber[i].Size = number;
                m_staticNumber[i].Font = this.Font;
                m_staticNumber[i].Text = (i + 1).ToString() + ".";
                this.Controls.Add(m_staticNumber[i]);

                // Adding the Size (4, 12) to the Point places the icon below the 12 px high number
                // label, so i = 10 lands at (84, 64). This replaces the designer's position, and
                // the 36×36 size is replaced by 32×32.
                m_staticLED[i].Location = topLeft + numberSize;
                m_staticLED[i].Size = led;
            }
            
            //default form size.
            SetSize(8, 4);
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region windows form designer
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Led));
            this.label_LED1 = new System.Windows.Forms.Label();
            this.label_LED2 = new System.Windows.Forms.Label();
            this.label_LED3 = new System.Windows.Forms.Label();
            this.label_LED4 = new System.Windows.Forms.Label();
            this.label_LED8 = new System.Windows.Forms.Label();
            this.label_LED7 = new System.Windows.Forms.Label();
            this.label_LED6 = new System.Windows.Forms.Label();
            this.label_LED5 = new System.Windows.Forms.Label();
            this.label_LED16 = new System.Windows.Forms.Label();
            this.label_LED15 = new System.Windows.Forms.Label();
            this.label_LED14 = new System.Windows.Forms.Label();
            this.label_LED13 = new System.Windows.Forms.Label();
            this.label_LED12 = new System.Windows.Forms.Label();
            this.label_LED11 = new System.Windows.Forms.Label();
            this.label_LED10 = new System.Windows.Forms.Label();
            this.label_LED9 = new System.Windows.Forms.Label();
            this.label_LED32 = new System.Windows.Forms.Label();
            this.label_LED31 = new System.Windows.Forms.Label();
            this.label_LED30 = new System.Windows.Forms.Label();
            this.label_LED29 = new System.Windows.Forms.Label();
            this.label_LED28 = new System.Windows.Forms.Label();
            this.label_LED27 = new System.Windows.Forms.Label();
            this.label_LED26 = new System.Windows.Forms.Label();
            this.label_LED25 = new System.Windows.Forms.Label();
            this.label_LED24 = new System.Windows.Forms.Label();
            this.label_LED23 = new System.Windows.Forms.Label();
            this.label_LED22 = new System.Windows.Forms.Label();
            this.label_LED21 = new System.Windows.Forms.Label();
            this.label_LED20 = new System.Windows.Forms.Label();
            this.label_LED19 = new System.Windows.Forms.Label();
            this.label_LED18 = new System.Windows.Forms.Label();
            this.label_LED17 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // label_LED1
            // 
            this.label_LED1.ImageIndex = 0;
            this.label_LED1.ImageList = this.imageList1;
            this.label_LED1.Location = new System.Drawing.Point(12, 9);
            this.label_LED1.Name = "label_LED1";
            this.label_LED1.Size = new System.Drawing.Size(36, 36);
            this.label_LED1.TabIndex = 4;
            // 
            // label_LED2
            // 
            this.label_LED2.ImageIndex = 0;
            this.label_LED2.ImageList = this.imageList1;
            this.label_LED2.Location = new System.Drawing.Point(54, 9);
            this.label_LED2.Name = "label_LED2";
            this.label_LED2.Size = new System.Drawing.Size(36, 36);
            this.label_LED2.TabIndex = 5;
            // 
            // label_LED3
            // 
            this.label_LED3.ImageIndex = 0;
            this.label_LED3.ImageList = this.imageList1;
            this.label_LED3.Location = new System.Drawing.Point(96, 9);
            this.label_LED3.Name = "label_LED3";
            this.label_LED3.Size = new System.Drawing.Size(36, 36);
            this.label_LED3.TabIndex = 6;
            // 
            // label_LED4
            // 
            this.label_LED4.ImageIndex = 0;
            this.label_LED4.ImageList = this.imageList1;
            this.label_LED4.Location = new System.Drawing.Point(138, 9);
            this.label_LED4.Name = "label_LED4";
            this.label_LED4.Size = new System.Drawing.Size(36, 36);
            this.label_LED4.TabIndex = 7;
            // 
            // label_LED8
            // 
            this.label_LED8.ImageIndex = 0;
            this.label_LED8.ImageList = this.imageList1;
            this.label_LED8.Location = new System.Drawing.Point(306, 9);
            this.label_LED8.Name = "label_LED8";
            this.label_LED8.Size = new System.Drawing.Size(36, 36);
            this.label_LED8.TabIndex = 11;
            // 
            // label_LED7
            // 
            this.label_LED7.ImageIndex = 0;
            this.label_LED7.ImageList = this.imageList1;
            this.label_LED7.Location = new System.Drawing.Point(264, 9);
            this.label_LED7.Name = "label_LED7";
            this.label_LED7.Size = new System.Drawing.Size(36, 36);
            this.label_LED7.TabIndex = 10;
            // 
            // label_LED6
            // 
            this.label_LED6.ImageIndex = 0;
            this.label_LED6.ImageList = this.imageList1;
            this.label_LED6.Location = new System.Drawing.Point(222, 9);
            this.label_LED6.Name = "label_LED6";
            this.label_LED6.Size = new System.Drawing.Size(36, 36);
            this.label_LED6.TabIndex = 9;
            // 
            // label_LED5
            // 
            this.label_LED5.ImageIndex = 0;
            this.label_LED5.ImageList = this.imageList1;
            this.label_LED5.Location = new System.Drawing.Point(180, 9);
            this.label_LED5.Name = "label_LED5";
            this.label_LED5.Size = new System.Drawing.Size(36, 36);
            this.label_LED5.TabIndex = 8;
            // 
            // label_LED16
            // 
            this.label_LED16.ImageIndex = 0;
            this.label_LED16.ImageList = this.imageList1;
            this.label_LED16.Location = new System.Drawing.Point(306, 55);
            this.label_LED16.Name = "label_LED16";
            this.label_LED16.Size = new System.Drawing.Size(36, 36);
            this.label_LED16.TabIndex = 19;
            // 
            // label_LED15
            // 
            this.label_LED15.ImageIndex = 0;
            this.label_LED15.ImageList = this.imageList1;
            this.label_LED15.Location = new System.Drawing.Point(264, 55);
            this.label_LED15.Name = "label_LED15";
            this.label_LED15.Size = new System.Drawing.Size(36, 36);
            this.label_LED15.TabIndex = 18;
            // 
            // label_LED14
            // 
            this.label_LED14.ImageIndex = 0;
            this.label_LED14.ImageList = this.imageList1;
            this.label_LED14.Location = new System.Drawing.Point(222, 55);
            this.label_LED14.Name = "label_LED14";
            this.label_LED14.Size = new System.Drawing.Size(36, 36);
            this.label_LED14.TabIndex = 17;
            // 
            // label_LED13
            // 
            this.label_LED13.ImageIndex = 0;
            this.label_LED13.ImageList = this.imageList1;
            this.label_LED13.Location = new System.Drawing.Point(180, 55);
            this.label_LED13.Name = "label_LED13";
            this.label_LED13.Size = new System.Drawing.Size(36, 36);
            this.label_LED13.TabIndex = 16;
            // 
            // label_LED12
            // 
            this.label_LED12.ImageIndex = 0;
            this.label_LED12.ImageList = this.imageList1;
            this.label_LED12.Location = new System.Drawing.Point(138, 55);
            this.label_LED12.Name = "label_LED12";
            this.label_LED12.Size = new System.Drawing.Size(36, 36);
            this.label_LED12.TabIndex = 15;
            // 
            // label_LED11
            // 
            this.label_LED11.ImageIndex = 0;
            this.label_LED11.ImageList = this.imageList1;
            this.label_LED11.Location = new System.Drawing.Point(96, 55);
            this.label_LED11.Name = "label_LED11";
            this.label_LED11.Size = new System.Drawing.Size(36, 36);
            this.label_LED11.TabIndex = 14;
            // 
            // label_LED10
            // 
            this.label_LED10.ImageIndex = 0;
            this.label_LED10.ImageList = this.imageList1;
            this.label_LED10.Location = new System.Drawing.Point(54, 55);
            this.label_LED10.Name = "label_LED10";
            this.label_LED10.Size = new System.Drawing.Size(36, 36);
            this.label_LED10.TabIndex = 13;
            // 
            // label_LED9
            // 
            this.label_LED9.ImageIndex = 0;
            this.label_LED9.ImageList = this.imageList1;
            this.label_LED9.Location = new System.Drawing.Point(12, 55);
            this.label_LED9.Name = "label_LED9";
            this.label_LED9.Size = new System.Drawing.Size(36, 36);
            this.label_LED9.TabIndex = 12;
            // 
            // label_LED32
            // 
            this.label_LED32.ImageIndex = 0;
            this.label_LED32.ImageList = this.imageList1;
            this.label_LED32.Location = new System.Drawing.Point(306, 148);
            this.label_LED32.Name = "label_LED32";
            this.label_LED32.Size = new System.Drawing.Size(36, 36);
            this.label_LED32.TabIndex = 35;
            // 
            // label_LED31
            // 
            this.label_LED31.ImageIndex = 0;
            this.label_LED31.ImageList = this.imageList1;
            this.label_LED31.Location = new System.Drawing.Point(264, 148);
            this.label_LED31.Name = "label_LED31";
            this.label_LED31.Size = new System.Drawing.Size(36, 36);
            this.label_LED31.TabIndex = 34;
            // 
            // label_LED30
            // 
            this.label_LED30.ImageIndex = 0;
            this.label_LED30.ImageList = this.imageList1;
            this.label_LED30.Location = new System.Drawing.Point(222, 148);
            this.label_LED30.Name = "label_LED30";
            this.label_LED30.Size = new System.Drawing.Size(36, 36);
            this.label_LED30.TabIndex = 33;
            // 
            // label_LED29
            // 
            this.label_LED29.ImageIndex = 0;
            this.label_LED29.ImageList = this.imageList1;
            this.label_LED29.Location = new System.Drawing.Point(180, 148);
            this.label_LED29.Name = "label_LED29";
            this.label_LED29.Size = new System.Drawing.Size(36, 36);
            this.label_LED29.TabIndex = 32;
            // 
            // label_LED28
            // 
            this.label_LED28.ImageIndex = 0;
            this.label_LED28.ImageList = this.imageList1;
            this.label_LED28.Location = new System.Drawing.Point(138, 148);
            this.label_LED28.Name = "label_LED28";
            this.label_LED28.Size = new System.Drawing.Size(36, 36);
            this.label_LED28.TabIndex = 31;
            // 
            // label_LED27
            // 
            this.label_LED27.ImageIndex = 0;
            this.label_LED27.ImageList = this.imageList1;
            this.label_LED27.Location = new System.Drawing.Point(96, 148);
            this.label_LED27.Name = "label_LED27";
            this.label_LED27.Size = new System.Drawing.Size(36, 36);
            this.label_LED27.TabIndex = 30;
            // 
            // label_LED26
            // 
            this.label_LED26.ImageIndex = 0;
            this.label_LED26.ImageList = this.imageList1;
            this.label_LED26.Location = new System.Drawing.Point(54, 148);
            this.label_LED26.Name = "label_LED26";
            this.label_LED26.Size = new System.Drawing.Size(36, 36);
            this.label_LED26.TabIndex = 29;
            // 
            // label_LED25
            // 
            this.label_LED25.ImageIndex = 0;
            this.label_LED25.ImageList = this.imageList1;
            this.label_LED25.Location = new System.Drawing.Point(12, 148);
            this.label_LED25.Name = "label_LED25";
            this.label_LED25.Size = new System.Drawing.Size(36, 36);
            this.label_LED25.TabIndex = 28;
            // 
            // label_LED24
            // 
            this.label_LED24.ImageIndex = 0;
            this.label_LED24.ImageList = this.imageList1;
            this.label_LED24.Location = new System.Drawing.Point(306, 101);
            this.label_LED24.Name = "label_LED24";
            this.label_LED24.Size = new System.Drawing.Size(36, 36);
            this.label_LED24.TabIndex = 27;
            // 
            // label_LED23
            // 
            this.label_LED23.ImageIndex = 0;
            this.label_LED23.ImageList = this.imageList1;
            this.label_LED23.Location = new System.Drawing.Point(264, 101);
            this.label_LED23.Name = "label_LED23";
            this.label_LED23.Size = new System.Drawing.Size(36, 36);
            this.label_LED23.TabIndex = 26;
            // 
            // label_LED22
            // 
            this.label_LED22.ImageIndex = 0;
            this.label_LED22.ImageList = this.imageList1;
            this.label_LED22.Location = new System.Drawing.Point(222, 101);
            this.label_LED22.Name = "label_LED22";
            this.label_LED22.Size = new System.Drawing.Size(36, 36);
            this.label_LED22.TabIndex = 25;
            // 
            // label_LED21
            // 
            this.label_LED21.ImageIndex = 0;
            this.label_LED21.ImageList = this.imageList1;
            this.label_LED21.Location = new System.Drawing.Point(180, 101);
            this.label_LED21.Name = "label_LED21";
            this.label_LED21.Size = new System.Drawing.Size(36, 36);
            this.label_LED21.TabIndex = 24;
            // 
            // label_LED20
            // 
            this.label_LED20.ImageIndex = 0;
            this.label_LED20.ImageList = this.imageList1;
            this.label_LED20.Location = new System.Drawing.Point(138, 101);
            this.label_LED20.Name = "label_LED20";
            this.label_LED20.Size = new System.Drawing.Size(36, 36);
            this.label_LED20.TabIndex = 23;
            // 
            // label_LED19
            // 
            this.label_LED19.ImageIndex = 0;
            this.label_LED19.ImageList = this.imageList1;
            this.label_LED19.Location = new System.Drawing.Point(96, 101);
            this.label_LED19.Name = "label_LED19";
            this.label_LED19.Size = new System.Drawing.Size(36, 36);
            this.label_LED19.TabIndex = 22;
            // 
            // label_LED18
            // 
            this.label_LED18.ImageIndex = 0;
            this.label_LED18.ImageList = this.imageList1;
            this.label_LED18.Location = new System.Drawing.Point(54, 101);
            this.label_LED18.Name = "label_LED18";
            this.label_LED18.Size = new System.Drawing.Size(36, 36);
            this.label_LED18.TabIndex = 21;
            // 
            // label_LED17
            // 
            this.label_LED17.ImageIndex = 0;
            this.label_LED17.ImageList = this.imageList1;
            this.label_LED17.Location = new System.Drawing.Point(12, 101);
            this.label_LED17.Name = "label_LED17";
            this.label_LED17.Size = new System.Drawing.Size(36, 36);
            this.label_LED17.TabIndex = 20;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "icon_idle.ico");
            this.imageList1.Images.SetKeyName(1, "icon_ok.ico");
            this.imageList1.Images.SetKeyName(2, "icon_fail.ico");
            this.imageList1.Images.SetKeyName(3, "icon_wait.ico");
            // 
            // Form_Led
            // 
            this.ClientSize = new System.Drawing.Size(359, 196);
            this.Controls.Add(this.label_LED32);
            this.Controls.Add(this.label_LED31);
            this.Controls.Add(this.label_LED30);
            this.Controls.Add(this.label_LED29);
            this.Controls.Add(this.label_LED28);
            this.Controls.Add(this.label_LED27);
            this.Controls.Add(this.label_LED26);
            this.Controls.Add(this.label_LED25);
            this.Controls.Add(this.label_LED24);
            this.Controls.Add(this.label_LED23);
            this.Controls.Add(this.label_LED22);
            this.Controls.Add(this.label_LED21);
            this.Controls.Add(this.label_LED20);
            this.Controls.Add(this.label_LED19);
            this.Controls.Add(this.label_LED18);
            this.Controls.Add(this.label_LED17);
            this.Controls.Add(this.label_LED16);
            this.Controls.Add(this.label_LED15);
            this.Controls.Add(this.label_LED14);
            this.Controls.Add(this.label_LED13);
            this.Controls.Add(this.label_LED12);
            this.Controls.Add(this.label_LED11);
            this.Controls.Add(this.label_LED10);
            this.Controls.Add(this.label_LED9);
            this.Controls.Add(this.label_LED8);
            this.Controls.Add(this.label_LED7);
            this.Controls.Add(this.label_LED6);
            this.Controls.Add(this.label_LED5);
            this.Controls.Add(this.label_LED4);
            this.Controls.Add(this.label_LED3);
            this.Controls.Add(this.label_LED2);
            this.Controls.Add(this.label_LED1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Led";
            this.Text = "Multi-Status";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Led_FormClosing);
            this.ResumeLayout(false);

        }
        #endregion
        public int SetSize(
            int columns,
            int rows)
        {
            // Sets the outer Width and Height, which include the border and title bar, using the
            // same 36 and 44 px cell pitch as the constructor. For example, (8, 4) gives 304 ×
            // 222. The method always returns 0.
            this.Width = columns * 36 + 16;
            this.Height = rows * 44 + 46;

            return 0;
        }
        /// <summary>
        /// recount led number on the form.
        /// </summary>
        /// <remarks>
        /// if count is 8 or less, show one line LED
        /// else, show matrix LED, 8 LEDs per line.
        /// 
        /// the count max equals to 32.
        /// </remarks>
        /// <param name="count">count</param>
        /// <returns>0 success, -1 bad input</returns>
        public int SetCount(int count)
        {
            int index;
            int rows, columns;

            if (count > 32) //out of range
            {
                return -1;  //bad input
            }

            // Indicators from 0 to count−1 are shown. The second loop then continues from where
            // this one stopped and hides the rest.
            for (index = 0; index < count; index++)
            {
                m_staticNumber[index].Visible = true;
                m_staticLED[index].Visible = true;
            }
            for (; index < 32; index++)
            {
                m_staticNumber[index].Visible = false;
                m_staticLED[index].Visible = false;
            }

            // This rounds up to whole rows. A count of 5 gives 1 row of 5 columns, and 12 gives 2
            // rows of 8. A count of 0 gives 0 rows, falls to the else branch and gets 8 columns,
            // so the form becomes 304 × 46.
            rows = (count + 7) / 8;
            if (rows == 1)
            {
                columns = count;
            }
            else
            {
                columns = 8;
            }

            SetSize(columns, rows);

            return 0;
        }

        /// <summary>
        /// change icon to Idle
        /// </summary>
        /// <param name="index">led index</param>
        /// <returns>0 success, -1 bad input</returns>
        public int SetIdle(int index)
        {
            if (index >= 32) //out of range
            {
                return -1;  //bad input
            }
            // Indexes are zero-based, so index 0 is the indicator labelled "1.". Image 0 is the
            // entry keyed icon_idle.ico.
            m_staticLED[index].ImageIndex = 0;

            return 0;
        }
        /// <summary>
        /// change icon to Wait
        /// </summary>
        /// <param name="index">led index</param>
        /// <returns>0 success, -1 bad input</returns>
        public int SetWait(int index)
        {
            if (index >= 32) //out of range
            {
                return -1;  //bad input
            }
            // Image 3 is the entry keyed icon_wait.ico.
            m_staticLED[index].ImageIndex = 3;

            return 0;
        }
        /// <summary>
        /// change icon to OK
        /// </summary>
        /// <param name="index">led index</param>
        /// <returns>0 success, -1 bad input</returns>
        public int SetOK(int index)
        {
            if (index >= 32) //out of range
            {
                return -1;  //bad input
            }
            // Image 1 is the entry keyed icon_ok.ico.
            m_staticLED[index].ImageIndex = 1;

            return 0;
        }
        /// <summary>
        /// change icon to Fail
        /// </summary>
        /// <param name="index">led index</param>
        /// <returns>0 success, -1 bad input</returns>
        public int SetFail(int index)
        {
            if (index >= 32) //out of range
            {
                return -1;  //bad input
            }
            // Image 2 is the entry keyed icon_fail.ico.
            m_staticLED[index].ImageIndex = 2;

            return 0;
        }

        /// <summary>
        /// event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_Led_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps the form from being disposed. Hiding it keeps the
            // indicator states, so a later Show displays them unchanged.
            e.Cancel = true;
            this.Hide();

            return;
        }
    }
}
