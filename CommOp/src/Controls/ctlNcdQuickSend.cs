/*
 * Turns a text box of decimal byte values into outgoing data and raises the inherited Send event,
 * either once per click or repeatedly on a timer. The Data getter parses the text afresh on every
 * read and, in API mode, wraps the bytes in a frame with a length byte and a checksum. Both send
 * paths read Data and pass it to SendData(CommonData), which renames, timestamps and raises Send.
 * ControlData saves and restores the checkboxes, the rate and the unframed bytes. A repeat run
 * begins with StartSendingRepeatedly and ends through StopSendingRepeatedly, which the timer tick
 * also calls once sending is no longer allowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.Threading;
using CommOp.Data;
using System.Drawing;
using System.Media;



namespace CommOp.Controls
{
    public class ctlNcdQuickSend : ctlQuickSend
    {
        protected Panel panel1;
        protected CheckBox chkAddToList;
        protected NumericUpDown numRate;
        protected Label label1;
        protected Button btnSendRepeatly;
        protected Button btnSend;
        protected GroupBox groupBox1;
        protected System.Windows.Forms.Timer timerRepeat;
        private Panel panel3;
        private Panel panel2;
        protected CheckBox chkAPI;
        protected RichTextBox txtQuickSend;
        protected Button btnCalc;
        protected CheckBox chkClear;
        private System.ComponentModel.IContainer components = null;
        
        public ctlNcdQuickSend()
        {
            InitializeComponent();
            
        }

        private static int SendDataCount = 0;
        /// <summary>
        /// Each read builds a new settings object from the current control states; nothing is
        /// cached between reads.
        /// </summary>
        public override BaseData ControlData
        {
            get
            {
                NCDQuickSendControlData controlData = new NCDQuickSendControlData();
                controlData.AddToList = chkAddToList.Checked;
                controlData.ApiMode = chkAPI.Checked;
                controlData.Rate = (int)numRate.Value;

                // When the text does not parse, CommonData is left unset on the saved settings, so
                // only the checkboxes and rate are kept.
                if (ValidContent)
                {
                    // Stores the raw bytes without the API frame. ApiMode is saved separately, so
                    // restoring the settings wraps the bytes once, not twice.
                    byte[] bytes = CommonData.GetBytesFromDecString(txtQuickSend.Text);

                    CommonData cd = new CommonData();
                    cd.Comments = "NCD Data";
                    cd.Name = "Ncd Command";
                    cd.Content = bytes;
                    cd.Format = emViewFormat.Dec;
                    controlData.CommonData = cd;
                }

               
               
                return controlData;
            }
            set
            {
                if (value == null) return;
                // Throws if the value is not NCDQuickSendControlData.
                NCDQuickSendControlData controlData = (NCDQuickSendControlData)value;

                chkAddToList.Checked = controlData.AddToList;
                chkAPI.Checked = controlData.ApiMode;
                // NumericUpDown throws ArgumentOutOfRangeException if the saved Rate lies outside
                // its Minimum of 1 and Maximum.
                numRate.Value = controlData.Rate;
               
                // API mode is restored before the bytes, so the frame is added on the next read of
                // Data rather than being written into the text.
                this.Data = controlData.CommonData;
            }
        }

        /// <summary>
        /// Parses the whole text on every call, and IsSendEnable calls it on every timer tick.
        /// </summary>
        private bool ValidContent
        {
            get
            {
                // Any parse exception counts as invalid content.
                bool isValid = false;
                try
                {
                    byte[] bytes = CommonData.GetBytesFromDecString(txtQuickSend.Text);
                    isValid = true;
                }
                catch
                {
                    isValid = false;
                }
                return isValid;
            }
        }

        public override bool IsSendEnable
        {
            get
            {
                // Both must hold: the button is enabled and the whole text parses as decimal
                // bytes.
                return btnSend.Enabled & ValidContent;
            }
            set
            {
                btnSend.Enabled = value;
                btnSendRepeatly.Enabled = value;
            }
        }

        public override bool AddToSendDataList
        {
            get
            {
                return chkAddToList.Checked;
            }
            set
            {
                chkAddToList.Checked = value;
            }
        }

        /// <summary>
        /// The getter does not catch parse errors, so callers check ValidContent before reading it.
        /// </summary>
        public override CommonData Data
        {
            get
            {
                byte[] bytes = CommonData.GetBytesFromDecString(txtQuickSend.Text);

                if (chkAPI.Checked)
                {
                    // API frame layout is 0xAA, payload length, payload, checksum. For payload
                    // {254, 1} the frame is {0xAA, 2, 254, 1, checkSum}, five bytes. The length
                    // byte holds only 0-255.
                    byte[] frame = new byte[bytes.Length + 3];
                    frame[0] = 0xaa;
                    // Lengths over 255 wrap silently in the default unchecked context: a 300-byte
                    // payload writes 44.
                    frame[1] = (byte)bytes.Length;
                    Array.Copy(bytes, 0, frame, 2, bytes.Length);
                    // The checksum is taken over the whole frame while its last slot is still
                    // zero, and only its first byte is used.
                    byte checkSum = ByteLib.CheckSum_A_B(frame)[0];
                    frame[bytes.Length + 2] = checkSum;
                    bytes = frame;
                }

                CommonData cd = new CommonData();
                cd.Comments = "NCD Data";
                cd.Name = "Ncd Command";
                cd.Content = bytes;
                cd.Format = emViewFormat.Dec;
                return cd;
            }
            set
            {
                // Null, empty content, or a format other than Dec or Hex leaves the current text
                // unchanged.
                if (value == null) return;

                if (value.Format != emViewFormat.Dec && value.Format != emViewFormat.Hex)
                    return;
                if (value.Content.Length < 1)
                    return;

                 // The setter writes only the text; API mode and the other options are not changed
                 // by it.
                 txtQuickSend.Text = value.GetViewString();

                
            }
        }

        /// <summary>
        /// Applies saved settings through the ControlData setter, which ignores null.
        /// </summary>
        public override void Init(BaseData data)
        {
            ControlData = data;

        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (ValidContent)
            {
                SendData();
            }
            else
            {
                MessageBox.Show("Invalid content");
            }
        }

        /// <summary>
        /// Reads Data twice, so the text is parsed twice. In API mode the frame always has at least
        /// three bytes, so the empty-content check can only stop a send when API mode is off.
        /// </summary>
        private void SendData()
        {
            CommonData cd = Data;
            if (Data.Content.Length == 0)
                return;
            SendData(cd);
            if (chkClear.Checked)
            {
                // Clearing happens only after a single send, not during repeated sending.
                txtQuickSend.Clear();
            }
        }

       

        /// <summary>
        /// Only Content is copied from the argument. Name is replaced by the counter, and Comments
        /// is set only when timestamps are enabled.
        /// </summary>
        protected void SendData(CommonData senddata)
        {
            CommonData cd = new CommonData();
            cd.Content = senddata.Content;
            cd.Format = emViewFormat.Dec;

            if (Config.Options.UseTimeStamp)
                cd.Comments = DateTime.Now.ToLongTimeString();

            // The counter is static, so names run on across every instance, e.g. "Send00042".
            cd.Name = string.Format("Send{0:D5}", SendDataCount);
            SendDataCount++;

            Send(this, new SendDataEventArgs(cd));
        }

        private void chkAddToList_CheckedChanged(object sender, EventArgs e)
        {
            // The option is written to the shared config as soon as the box changes, including
            // when the ControlData setter sets it.
            mConfig.Options.IsAddToList = chkAddToList.Checked;
        }

        private void timerRepeat_Tick(object sender, EventArgs e)
        {
            // The timer is off while sending so ticks cannot pile up. It restarts only if sending
            // is still allowed, so invalid text or a disabled button ends the run.
            timerRepeat.Enabled = false;
            if (IsSendEnable)
            {
                // Data is read again on each tick, so edits to the text take effect on the next
                // send.
                SendData(Data);
                timerRepeat.Enabled = true;
            }
            else
            {
                StopSendingRepeatedly();
            }
        }

        private void numRate_ValueChanged(object sender, EventArgs e)
        {
            // The interval of a run in progress is not updated; a new rate takes effect when
            // StartSendingRepeatedly runs again.
            mConfig.Options.QuickSendRepeatRate = (int)numRate.Value;
        }

        protected override void StartSendingRepeatedly()
        {
            // Returns quietly, without a message, when the button is disabled or the text does not
            // parse.
            if (!IsSendEnable) return;
            CommonData cd = Data;
            if (Data.Content.Length == 0)
                return;
            // The first frame goes out at once; the timer only handles the repeats.
            SendData(cd);
            // The 1 ms fallback is used only for a rate of 0, which would otherwise divide by
            // zero; the designer sets Minimum to 1.
            int interval = 1;
            if (numRate.Value != 0)
            {
                // Rate is sends per second, so the interval is 1000 / rate ms with integer
                // division: rate 4 gives 250 ms, rate 3 gives 333 ms.
                interval = 1000 / (int)numRate.Value;
            }

            timerRepeat.Interval = interval;
            timerRepeat.Enabled = true;
            // The inherited flag records that a run is active until StopSendingRepeatedly clears
            // it.
            mIsSending = true;
            btnSendRepeatly.Text = "Stop Sending";
            
        }
        /// <summary>
        /// Can be called when no run is active; it only resets the timer, the flag and the button
        /// text.
        /// </summary>
        public override void StopSendingRepeatedly()
        {
            timerRepeat.Enabled = false;
            mIsSending = false;
            btnSendRepeatly.Text = "Send Repeatedly";
        }




        /// <summary>
        /// The designer wires the button to this handler, which forwards to the inherited click
        /// handler.
        /// </summary>
        private void btnSendRepeatly_Click_1(object sender, EventArgs e)
        {
            btnSendRepeatly_Click(sender, e);
        }

        public override ctlQuickSend Clone()
        {
            // Returns a new control; the current settings and text are not copied.
            return new ctlNcdQuickSend();
        }

        private void btnCalc_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the calculator closes.
            frmCalculator frm = new frmCalculator(mConfig);
            // In API mode the calculator receives the framed bytes; text that is no list of decimal
            // bytes gives it none.
            if (ValidContent)
                frm.Data = Data;
            frm.ShowDialog();
        }

        /// <summary>
        /// The components container owns timerRepeat, so disposing it also stops and frees the
        /// repeat timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The buttons and rate box sit in a panel docked right. The text box fills the rest, above
        /// a bottom strip of checkboxes. The timer is created inside components so that Dispose
        /// releases it, and numRate starts at its minimum of 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new Panel();
            this.chkClear = new CheckBox();
            this.chkAPI = new CheckBox();
            this.chkAddToList = new CheckBox();
            this.numRate = new NumericUpDown();
            this.label1 = new Label();
            this.btnSendRepeatly = new Button();
            this.btnSend = new Button();
            this.groupBox1 = new GroupBox();
            this.panel3 = new Panel();
            this.txtQuickSend = new RichTextBox();
            this.panel2 = new Panel();
            this.btnCalc = new Button();
            this.timerRepeat = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRate)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkClear);
            this.panel1.Controls.Add(this.chkAPI);
            this.panel1.Controls.Add(this.chkAddToList);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 51);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(415, 20);
            this.panel1.TabIndex = 12;
            // 
            // chkClear
            // 
            this.chkClear.AutoSize = true;
            this.chkClear.Location = new Point(265, 2);
            this.chkClear.Name = "chkClear";
            this.chkClear.Size = new Size(50, 17);
            this.chkClear.TabIndex = 9;
            this.chkClear.Text = "Clear";
            this.chkClear.UseVisualStyleBackColor = true;
            // 
            // chkAPI
            // 
            this.chkAPI.AutoSize = true;
            this.chkAPI.Location = new Point(129, 0);
            this.chkAPI.Name = "chkAPI";
            this.chkAPI.Size = new Size(73, 17);
            this.chkAPI.TabIndex = 9;
            this.chkAPI.Text = "API Mode";
            this.chkAPI.UseVisualStyleBackColor = true;
            // 
            // chkAddToList
            // 
            this.chkAddToList.AutoSize = true;
            this.chkAddToList.Location = new Point(6, 0);
            this.chkAddToList.Name = "chkAddToList";
            this.chkAddToList.Size = new Size(76, 17);
            this.chkAddToList.TabIndex = 9;
            this.chkAddToList.Text = "Add to List";
            this.chkAddToList.UseVisualStyleBackColor = true;
            this.chkAddToList.CheckedChanged += new EventHandler(this.chkAddToList_CheckedChanged);
            // 
            // numRate
            // 
            this.numRate.Location = new Point(58, 49);
            this.numRate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRate.Name = "numRate";
            this.numRate.Size = new Size(59, 20);
            this.numRate.TabIndex = 11;
            this.numRate.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRate.ValueChanged += new EventHandler(this.numRate_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(21, 53);
            this.label1.Name = "label1";
            this.label1.Size = new Size(33, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Rate:";
            // 
            // btnSendRepeatly
            // 
            this.btnSendRepeatly.Location = new Point(14, 24);
            this.btnSendRepeatly.Name = "btnSendRepeatly";
            this.btnSendRepeatly.Size = new Size(105, 23);
            this.btnSendRepeatly.TabIndex = 9;
            this.btnSendRepeatly.Text = "Send Repeatedly";
            this.btnSendRepeatly.UseVisualStyleBackColor = true;
            this.btnSendRepeatly.Click += new EventHandler(this.btnSendRepeatly_Click_1);
            // 
            // btnSend
            // 
            this.btnSend.Location = new Point(14, 0);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(105, 23);
            this.btnSend.TabIndex = 6;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel3);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(616, 90);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Quick Send - NCD Relay Board";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtQuickSend);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(3, 16);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(415, 71);
            this.panel3.TabIndex = 4;
            // 
            // txtQuickSend
            // 
            this.txtQuickSend.Dock = DockStyle.Fill;
            this.txtQuickSend.Location = new Point(0, 0);
            this.txtQuickSend.Name = "txtQuickSend";
            this.txtQuickSend.Size = new Size(415, 51);
            this.txtQuickSend.TabIndex = 14;
            this.txtQuickSend.Text = "";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCalc);
            this.panel2.Controls.Add(this.numRate);
            this.panel2.Controls.Add(this.btnSend);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.btnSendRepeatly);
            this.panel2.Dock = DockStyle.Right;
            this.panel2.Location = new Point(418, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(195, 71);
            this.panel2.TabIndex = 3;
            // 
            // btnCalc
            // 
            this.btnCalc.Location = new Point(125, 24);
            this.btnCalc.Name = "btnCalc";
            this.btnCalc.Size = new Size(67, 23);
            this.btnCalc.TabIndex = 13;
            this.btnCalc.Text = "Calc";
            this.btnCalc.UseVisualStyleBackColor = true;
            this.btnCalc.Click += new EventHandler(this.btnCalc_Click);
            // 
            // timerRepeat
            // 
            this.timerRepeat.Tick += new EventHandler(this.timerRepeat_Tick);
            // 
            // ctlNcdQuickSend
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new Size(622, 96);
            this.Name = "ctlNcdQuickSend";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRate)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
