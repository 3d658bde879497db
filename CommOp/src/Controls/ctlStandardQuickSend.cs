/*
 * Implements a quick-send panel in which the user enters data as text, hex or decimal digits, or
 * picks a file or COM signal states, and sends it once or on a timer. Typed text is checked with
 * HelpFunction.CheckInput and turned into bytes by GetInstanceData. UpdateData or the Data getter
 * copies the editors into the shared mData. GetSendData copies mData, and SendData records that
 * copy in a ten-slot history, adds the checksum, timestamp and name, and raises Send. Checkbox and
 * rate changes are written straight into mConfig.Options, so mConfig must exist before those
 * controls change.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// mConfig, mIsSending, Send and btnSendRepeatly_Click are not declared in this class and come
    /// from ctlQuickSend.
    /// </summary>
    public class ctlStandardQuickSend : ctlQuickSend
    {
        #region Constant
        /// <summary>
        /// Number of history slots. It sizes mInstanceDataList and bounds the loops in
        /// TraceContent, GoToPrev and Refresh.
        /// </summary>
        private const int TraceCount = 10;
        #endregion

        #region Components管理器类

        private System.ComponentModel.IContainer components = null;

        #endregion Components管理器类

        #region Define items

        /// <summary>
        /// Sent-data history with the newest entry at index 0. Slots fill from the front, so every
        /// null lies after every filled slot, and Refresh relies on that.
        /// </summary>
        protected CommonData[] mInstanceDataList = new CommonData[TraceCount];
        /// <summary>
        /// History index shown by ProcessList. 0 is the newest entry, and TraceContent resets it to
        /// 0 on each send.
        /// </summary>
        protected int mInstancePt = 0;
        protected System.Windows.Forms.NumericUpDown numRate;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.CheckBox chkAddReturn;
        protected System.Windows.Forms.Button btnCalc;
        protected System.Windows.Forms.Button btnSendRepeatly;
        protected System.Windows.Forms.Timer timerRepeat;
        protected System.Windows.Forms.ComboBox cmbShowFormat;
        protected System.Windows.Forms.Button btnSend;
        protected System.Windows.Forms.Button btnEdit;
        protected System.Windows.Forms.CheckBox chkAddToList;
        protected System.Windows.Forms.Button btnPrev;
        protected System.Windows.Forms.RichTextBox txtQuickSend;
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.CheckBox chkCheckSum;
        protected System.Windows.Forms.CheckBox chkClear;
        protected System.Windows.Forms.Button btnNext;
        protected System.Windows.Forms.GroupBox groupBox1;
        private ctlFilename ctlFilename1;
        private ctlComStatus ctlComStatus1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private NumLabel lbInfo;
        /// <summary>
        /// Static, so every instance of this control draws from one counter and names are unique
        /// across all of them.
        /// </summary>
        private static int SendDataCount = 0;
        /// <summary>
        /// Current data behind the editors. Edits in the text box reach its Content only through
        /// UpdateData, a format change, Edit or Calc.
        /// </summary>
        protected CommonData mData = new CommonData();
        #endregion

        #region Constructors and Destructors
        /// <summary>
        ///  构造函数
        /// </summary>
        public ctlStandardQuickSend()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The getter builds a fresh snapshot and reads Data, which runs UpdateData first. The
        /// setter accepts only StandardQuickSendControlData; null just resets the data.
        /// </summary>
        public override BaseData ControlData
        {
            get
            {
                StandardQuickSendControlData tempData = new StandardQuickSendControlData();
                tempData.AddCR = chkAddReturn.Checked;
                tempData.AddToList = chkAddToList.Checked;
                tempData.CheckSum = chkCheckSum.Checked;
                tempData.Clear = chkClear.Checked;
                tempData.Rate = (int)(numRate.Value);
                tempData.CommonData = Data;
                return tempData;
            }
            set
            {
                if (value != null)
                {
                    // Any other BaseData subtype throws InvalidCastException here.
                    StandardQuickSendControlData tempData = (StandardQuickSendControlData)value;
                    // Setting each checkbox raises its CheckedChanged handler, which writes to
                    // mConfig.Options, so mConfig must be set before this runs.
                    chkAddReturn.Checked = tempData.AddCR;
                    chkAddToList.Checked = tempData.AddToList;
                    chkCheckSum.Checked = tempData.CheckSum;
                    chkClear.Checked = tempData.Clear;
                    // numRate allows 1 to 100 by default. A stored Rate outside that range makes
                    // NumericUpDown throw ArgumentOutOfRangeException.
                    numRate.Value = tempData.Rate;
                    Data = tempData.CommonData;
                }
                else
                {
                    Data = new CommonData();
                }
            }
        }

        /// <summary>
        /// One flag drives both send buttons. The getter reads only btnSend.
        /// </summary>
        public override bool IsSendEnable
        {
            get
            {
                return btnSend.Enabled;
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
        /// The getter ignores UpdateData's result. With invalid text it returns mData holding the
        /// content from the last valid sync.
        /// </summary>
        public override CommonData Data
        {
            get
            {
                UpdateData();
                return mData;
            }
            set
            {
                // value.Format is read before the null test, so value must not be null. Wait
                // formats are ignored, and mData keeps its old value.
                if (value.Format == emViewFormat.WaitTime || value.Format == emViewFormat.WaitPeriod)
                {
                    return;
                }
                mData = value;
                if (mData != null)
                {
                    // The combo first, so the text is read in its new format. Its handler is
                    // detached, as it would re-read the old text with mData.Format.
                    cmbShowFormat.SelectedIndexChanged -= new System.EventHandler(this.cmbShowFormat_SelectedIndexChanged);
                    RefreshComboBox();
                    cmbShowFormat.SelectedIndexChanged += new System.EventHandler(this.cmbShowFormat_SelectedIndexChanged);
                    // Rendered from mData.Format, which the combo now matches.
                    txtQuickSend.Text = mData.GetViewString();
                    ctlFilename1.Filename = mData.Filename;
                    ctlComStatus1.RtsEnable = mData.RTSEnable;
                    ctlComStatus1.DtrEnable = mData.DTREnable;
                    ctlComStatus1.BreakStatus = mData.BreakStatus;
                    // Refresh shows the editor that fits the new format and updates the history
                    // buttons.
                    Refresh();
                }
            }
        }

        /// <summary>
        ///  初始化
        /// </summary>
        public override void Init(BaseData data)
        {
            ControlData = data;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {            
            SendData();
        }
        #endregion

        #region Private and Protected Functions
        /// <summary>
        /// Parses the text in mData.Format, the format the text was written in. Only if it parses
        /// are the editors copied into mData. On false, mData is left as it was. Raw conversion
        /// means Add CR is not applied to the stored content.
        /// </summary>
        private bool UpdateData()
        {
            var result = HelpFunction.CheckInput(txtQuickSend.Text, mData.Format);
            bool ret = false;
            if(result.IsValid)
            {
                mData.Content = GetInstanceData(true);
                mData.Format = (emViewFormat)cmbShowFormat.SelectedIndex;
                mData.Filename = ctlFilename1.Filename;
                mData.DTREnable = ctlComStatus1.DtrEnable;
                mData.RTSEnable = ctlComStatus1.RtsEnable;
                mData.BreakStatus = ctlComStatus1.BreakStatus;
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Used by the Send button and the Enter key. Invalid text shows a message and selects the
        /// bad span, and nothing is sent.
        /// </summary>
        private void SendData()
        {
            if (!btnSend.Enabled)
            {
                return;
            }
            var result = HelpFunction.CheckInput(txtQuickSend.Text, mData.Format);
            if (!result.IsValid)
            {
                System.Windows.Forms.MessageBox.Show("Wrong input data, please correct the selected text.");
                txtQuickSend.SelectionStart = result.StartPosition;
                txtQuickSend.SelectionLength = result.Length;
                txtQuickSend.Select(result.StartPosition, result.Length);
            }            
            else
            {
                UpdateData();
                var data = GetSendData();
                if (data != null)
                {
                    SendData(data);
                    // Only text-editor formats are cleared. File and COM status content stays in
                    // mData.
                    if (chkClear.Checked && IsTxtEditMode(mData.Format))
                    {
                        txtQuickSend.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// The history gets the content as typed, before the checksum. The copy sent out carries
        /// the checksum, an optional time and a name. Names start at Send00000, and D5 only pads:
        /// counter 7 gives Send00007, and 100000 gives Send100000.
        /// </summary>
        protected void SendData(CommonData senddata)
        {
            TraceContent(senddata);
            var dataToSend = (CommonData)senddata.Copy();
            dataToSend.Content = ProcessDataByOptions(senddata.Content);
            if (Config.Options.UseTimeStamp)
            {
                dataToSend.Comments = DateTime.Now.ToLongTimeString();
            }

            dataToSend.Name = string.Format("Send{0:D5}", SendDataCount++);
            Send(this, new SendDataEventArgs(dataToSend));
        }

        /// <summary>
        /// The checksum covers all the bytes and is appended after them. With n content bytes and a
        /// k-byte checksum, the result has n+k bytes. Unchecked, the same bytes come back in a new
        /// array.
        /// </summary>
        private byte[] ProcessDataByOptions(byte[] data)
        {
            ArrayList alSendData = new ArrayList(data);

            if (chkCheckSum.Checked)
            {
                byte[] checkSum = ByteLib.CheckSum((byte[])alSendData.ToArray(typeof(byte)),
                    mConfig.Options.CheckSumMethod);
                alSendData.AddRange(checkSum);
            }
            
            return (byte[])alSendData.ToArray(typeof(byte));
        }

        /// <summary>
        /// Syncs mData like UpdateData does, but shows an error on bad input. The dialog's result
        /// goes through the Data setter, so the combo, text and sub-editors are rebuilt. Cancel
        /// leaves mData holding the synced values.
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            if (CheckInstanceInputValid())
            {
                mData.Content = GetInstanceData(true);
                mData.Format = (emViewFormat)cmbShowFormat.SelectedIndex;
                mData.Filename = ctlFilename1.Filename;
                mData.DTREnable = ctlComStatus1.DtrEnable;
                mData.RTSEnable = ctlComStatus1.RtsEnable;
                mData.BreakStatus = ctlComStatus1.BreakStatus;
                frmDataEditor frm = new frmDataEditor(mData, mConfig);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    this.Data = frm.Data;
                }
            }
            Refresh();
        }

        /// <summary>
        /// Takes the format from the combo, not mData.Format. File and COM status have no text, so
        /// their stored Content is returned. With isRaw false, Text mode adds a trailing "\r" when
        /// Add CR is checked, e.g. "AB" becomes "AB\r" before conversion.
        /// </summary>
        private byte[] GetInstanceData(bool isRaw)
        {
            emViewFormat showFormat = (emViewFormat)cmbShowFormat.SelectedIndex;

            if(!IsTxtEditMode(showFormat))
            {
                return mData.Content;
            }

            string text = txtQuickSend.Text;
            byte[] sendData = new byte[0];

            switch (showFormat)
            {
                case emViewFormat.Text:
                    if (chkAddReturn.Checked && !isRaw)
                    {
                        text += "\r";
                    }
                    // The conversion receives the configured CR string from mConfig.Options.
                    sendData = CommonData.GetBytesFromTextString(text, mConfig.Options.GetCRString());
                    break;
                case emViewFormat.Dec:
                    sendData = CommonData.GetBytesFromDecString(text);
                    break;
                case emViewFormat.Hex:
                    sendData = CommonData.GetBytesFromHexString(text);
                    break;
            }
            return sendData;
        }

        /// <summary>
        /// The combo index and emViewFormat are cast to each other in both directions, so the combo
        /// items must stay in the enum's numeric order.
        /// </summary>
        private void RefreshComboBox()
        {
            cmbShowFormat.SelectedIndex = (int)(mData.Format);
        }

        private void cmbShowFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the user leaves Dec or Hex for any other format and the current text does not
            // parse, the old selection is restored.
            if ((mData.Format == emViewFormat.Dec || mData.Format == emViewFormat.Hex) && 
                !CheckInstanceInputValid())
            {
                cmbShowFormat.SelectedIndexChanged -= new System.EventHandler(this.cmbShowFormat_SelectedIndexChanged);
                cmbShowFormat.SelectedIndex = (int)(mData.Format);
                cmbShowFormat.SelectedIndexChanged += new System.EventHandler(this.cmbShowFormat_SelectedIndexChanged);
                return;
            }
            
            // Without mConfig no conversion runs and mData.Format stays behind the combo.
            // Otherwise the text is parsed in the old format and then shown again in the new one.
            if (mConfig != null)
            {
                if (IsTxtEditMode(mData.Format))
                {
                    mData.Content = CommonData.GetBytes(txtQuickSend.Text, mData.Format, mConfig.Options.GetCRString());
                }                
                mData.Format = (emViewFormat)cmbShowFormat.SelectedIndex;
                txtQuickSend.Text = mData.GetViewString();
                txtQuickSend.Visible = (mData.Format != emViewFormat.File);
            }
            this.Refresh();
        }

        /// <summary>
        /// Checks the text against mData.Format. On failure it shows a message, selects the bad
        /// span and focuses the box before returning false.
        /// </summary>
        private bool CheckInstanceInputValid()
        {
            var result = HelpFunction.CheckInput(txtQuickSend.Text, mData.Format);
            if (!result.IsValid)
            {
                MessageBox.Show("Wrong input data, please correct the selected text.");
                txtQuickSend.Select(result.StartPosition, result.Length);
                txtQuickSend.Focus();
            }
            return result.IsValid;
        }

        /// <summary>
        /// Shows the history slot at mInstancePt. A null slot keeps the current text, format and
        /// filename. Only the editors change here, and mData follows on the next sync.
        /// </summary>
        private void ProcessList()
        {
            CommonData instanceData = mInstanceDataList[mInstancePt];
            cmbShowFormat.Text = instanceData == null ? cmbShowFormat.Text : instanceData.Format.ToString();
            string showText = instanceData == null ? txtQuickSend.Text : instanceData.GetViewString() ;
            txtQuickSend.Text = showText;
            ctlFilename1.Filename = instanceData == null ? ctlFilename1.Filename : instanceData.Filename;
            txtQuickSend.SelectionStart = 0;
            txtQuickSend.SelectAll();
            Refresh();
        }
        #endregion

        #region Events
        private void txtQuickSend_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Up and Ctrl+Down step through the history.
            if (e.Control && e.KeyValue == (int)Keys.Up)
            {
                GoToPrev();
            }
            if (e.Control && e.KeyValue == (int)Keys.Down)
            {
                GotoNext();
            }
        }

        /// <summary>
        /// Enter sends instead of starting a new line. The code removes the one character just
        /// before the caret as the typed break, then moves the caret to the end.
        /// </summary>
        private void txtQuickSend_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;

                string text = txtQuickSend.Text;
                int position = txtQuickSend.SelectionStart;
                txtQuickSend.Text = text.Remove(position - 1, 1);
                txtQuickSend.SelectionStart = txtQuickSend.Text.Length;
                SendData();
            }
        }

        /// <summary>
        /// Moves a repeated entry to the front, or pushes a new one in and drops the oldest.
        /// Entries match when their view strings are equal, e.g. sending C with [A,B,C] gives
        /// [C,A,B]. Entries are stored through Copy().
        /// </summary>
        private void TraceContent(CommonData data)
        {
            mInstancePt = 0;

            for( int i=0; i<TraceCount; i++ )
            {
                if( mInstanceDataList[i] != null && 
                    mInstanceDataList[i].GetViewString() == data.GetViewString())
                {
                    CommonData match = (CommonData)mInstanceDataList[i].Copy();
                    // Slots 0..i-1 shift down one, overwriting slot i, which was saved in match.
                    for( int j=i; j>0; j--)
                    {
                        mInstanceDataList[j] = (CommonData)mInstanceDataList[j-1].Copy();
                    }
                    mInstanceDataList[0] = (CommonData)match.Copy();

                    return;
                }
            }

            for(int k=0; k<TraceCount; k++)
            {
                // Copies slot 8-k into slot 9-k, from the oldest end, so nothing is read after
                // being overwritten. At k=9 the index clamps to 0, and slot 0 copies onto itself
                // until the line below replaces it.
                int idx = TraceCount - k - 2 > 0 ? TraceCount - k - 2 : 0;
                mInstanceDataList[TraceCount - 1 - k] = mInstanceDataList[idx] == null ? null : (CommonData)mInstanceDataList[idx].Copy();
            }
            mInstanceDataList[0] = (CommonData)data.Copy();
            this.Refresh();
        }

        /// <summary>
        /// Moves toward older entries. The pointer can land on a null slot, and ProcessList then
        /// leaves the display alone.
        /// </summary>
        private void GoToPrev()
        {
            mInstancePt++;
            // The pointer is clamped to the last slot.
            mInstancePt = mInstancePt > TraceCount - 1 ? TraceCount - 1 : mInstancePt;
            ProcessList();
        }

        /// <summary>
        /// Moves toward newer entries, stopping at index 0.
        /// </summary>
        private void GotoNext()
        {
            mInstancePt--;
            mInstancePt = mInstancePt < 0 ? 0 : mInstancePt;
            ProcessList();
        }
        private void btnPrev_Click(object sender, EventArgs e)
        {
            GoToPrev();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {            
            GotoNext();
        }
        #endregion

        #region Overwrite Functions
        public override void Refresh()
        {
            base.Refresh();
            // count is the index of the first empty history slot, or 10 when all are full. With
            // three entries, count is 3, so Prev stays enabled only while the pointer is 0 or 1.
            int count = mInstanceDataList.Length;
            for (int i = 0; i < mInstanceDataList.Length; i++)
            {
                if (mInstanceDataList[i] == null)
                {
                    count = i;
                    break;
                }
            }
            btnPrev.Enabled = mInstancePt < count - 1;
            btnNext.Enabled = mInstancePt > 0;
            // Add CR only affects Text conversion, so it is enabled only in that format.
            chkAddReturn.Enabled = (mData.Format == emViewFormat.Text);
            txtQuickSend.Visible = IsTxtEditMode(mData.Format);
            ctlFilename1.Visible = mData.Format == emViewFormat.File;
            ctlComStatus1.Visible = mData.Format == emViewFormat.ComStatus;
        }
        #endregion

        /// <summary>
        /// True for the formats edited as text in txtQuickSend. File and COM status use their own
        /// sub-controls.
        /// </summary>
        private bool IsTxtEditMode(emViewFormat format)
        {
            return (format == emViewFormat.Dec ||
                    format == emViewFormat.Hex ||
                    format == emViewFormat.Text);
        }

        #region Check Changed
        /// <summary>
        /// Each checkbox handler writes its state into mConfig.Options, and each fails if mConfig
        /// is null.
        /// </summary>
        private void chkClear_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.Options.IsClearContent = chkClear.Checked;
        }

        private void chkAddReturn_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.Options.IsAddCR = chkAddReturn.Checked;
        }

        private void chkCheckSum_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.Options.IsCheckSum = chkCheckSum.Checked;
        }

        private void chkAddToList_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.Options.IsAddToList = chkAddToList.Checked;
        }
        #endregion Check Changed
        /// <summary>
        /// The timer stops while a send runs and is started again afterward, so each interval
        /// counts from the end of the last send. Each tick converts the current text again without
        /// validating it. While sending is disabled, ticks keep coming and send nothing.
        /// </summary>
        private void timerRepeat_Tick(object sender, EventArgs e)
        {
            timerRepeat.Enabled = false;
            if (IsSendEnable)
            {
                var data = GetSendData();
                SendData(data);
            }
            timerRepeat.Enabled = true;
        }

        private void numRate_ValueChanged(object sender, EventArgs e)
        {
            mConfig.Options.QuickSendRepeatRate = (int)numRate.Value;
        }

        /// <summary>
        /// Stores the converted content and format in mData. Reading Data then runs UpdateData
        /// again before the calculator gets it. The dialog's result is not used.
        /// </summary>
        private void btnCalc_Click(object sender, EventArgs e)
        {
            if (CheckInstanceInputValid())
            {
                mData.Content = GetInstanceData(true);
                mData.Format = (emViewFormat)cmbShowFormat.SelectedIndex;
                frmCalculator frm = new frmCalculator(mConfig);
                frm.Data = Data;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// The length counts the bytes as they would be sent, including the Add CR suffix but not
        /// the checksum. It converts with the combo's format after validating with mData.Format.
        /// </summary>
        private void txtQuickSend_TextChanged(object sender, EventArgs e)
        {
            if (HelpFunction.CheckInput(txtQuickSend.Text, mData.Format).IsValid)
            {
                lbInfo.IsShowText = false;
                lbInfo.Value = new int[] { GetInstanceData(false).Length };
                lbInfo.ForeColor = Color.Black;
            }
            else
            {
                lbInfo.IsShowText = true;
                lbInfo.Text = "Wrong Data";
                lbInfo.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Sends once at once, then starts the timer. The interval is 1000 / rate ms, so rate 1
        /// gives 1000 ms and rate 3 gives 333 ms. Since the minimum rate is 1, the 1 ms fallback
        /// only applies if the minimum changes.
        /// </summary>
        protected override void StartSendingRepeatedly()
        {
            if (!IsSendEnable)
            {
                return;
            }

            var result = HelpFunction.CheckInput(txtQuickSend.Text, mData.Format);
            if (!result.IsValid)
            {
                System.Windows.Forms.MessageBox.Show("Wrong input data, please correct the selected text.");
                txtQuickSend.SelectionStart = result.StartPosition;
                txtQuickSend.SelectionLength = result.Length;
                txtQuickSend.Select(result.StartPosition, result.Length);
            }
            else
            {
                UpdateData();
                CommonData data = GetSendData();
                // Empty content starts nothing and shows no message.
                if (data.Content.Length != 0)
                {
                    SendData(data);
                    int interval = 1;
                    if (numRate.Value != 0)
                    {
                        interval = 1000 / (int)numRate.Value;
                    }
                    timerRepeat.Interval = interval;
                    timerRepeat.Enabled = true;
                    mIsSending = true;
                    btnSendRepeatly.Text = "Stop Sending";
                }
            }
        }

        /// <summary>
        /// Does not sync mData itself, so callers run UpdateData first when fields other than
        /// Content must be current.
        /// </summary>
        private CommonData GetSendData()
        {
            CommonData data = (CommonData)mData.Copy();
            data.Content = GetInstanceData(false);
            return data;
        }

        public override void StopSendingRepeatedly()
        {
            timerRepeat.Enabled = false;
            mIsSending = false;
            btnSendRepeatly.Text = "Send Repeatedly";
        }

        private void btnSendRepeatly_Click_1(object sender, EventArgs e)
        {
            btnSendRepeatly_Click(sender, e);
        }

        /// <summary>
        /// Returns a new, empty control with none of this one's state. It needs Init before use.
        /// </summary>
        public override ctlQuickSend Clone()
        {
            return new ctlStandardQuickSend();
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为true；否则为false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.numRate = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chkAddReturn = new System.Windows.Forms.CheckBox();
            this.btnCalc = new System.Windows.Forms.Button();
            this.btnSendRepeatly = new System.Windows.Forms.Button();
            this.timerRepeat = new System.Windows.Forms.Timer(this.components);
            this.cmbShowFormat = new System.Windows.Forms.ComboBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.chkAddToList = new System.Windows.Forms.CheckBox();
            this.btnPrev = new System.Windows.Forms.Button();
            this.ctlComStatus1 = new CommOp.Controls.ctlComStatus();
            this.ctlFilename1 = new CommOp.Controls.ctlFilename();
            this.txtQuickSend = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbInfo = new CommOp.Controls.NumLabel();
            this.chkCheckSum = new System.Windows.Forms.CheckBox();
            this.chkClear = new System.Windows.Forms.CheckBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.numRate)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // numRate
            // 
            this.numRate.Location = new System.Drawing.Point(57, 52);
            this.numRate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRate.Name = "numRate";
            this.numRate.Size = new System.Drawing.Size(59, 20);
            this.numRate.TabIndex = 11;
            this.numRate.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRate.ValueChanged += new System.EventHandler(this.numRate_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Rate:";
            // 
            // chkAddReturn
            // 
            this.chkAddReturn.AutoSize = true;
            this.chkAddReturn.Location = new System.Drawing.Point(196, 4);
            this.chkAddReturn.Name = "chkAddReturn";
            this.chkAddReturn.Size = new System.Drawing.Size(63, 17);
            this.chkAddReturn.TabIndex = 9;
            this.chkAddReturn.Text = "Add CR";
            this.chkAddReturn.UseVisualStyleBackColor = true;
            this.chkAddReturn.CheckedChanged += new System.EventHandler(this.chkAddReturn_CheckedChanged);
            // 
            // btnCalc
            // 
            this.btnCalc.Location = new System.Drawing.Point(128, 51);
            this.btnCalc.Name = "btnCalc";
            this.btnCalc.Size = new System.Drawing.Size(59, 23);
            this.btnCalc.TabIndex = 12;
            this.btnCalc.Text = "Calc";
            this.btnCalc.UseVisualStyleBackColor = true;
            this.btnCalc.Click += new System.EventHandler(this.btnCalc_Click);
            // 
            // btnSendRepeatly
            // 
            this.btnSendRepeatly.Location = new System.Drawing.Point(11, 26);
            this.btnSendRepeatly.Name = "btnSendRepeatly";
            this.btnSendRepeatly.Size = new System.Drawing.Size(105, 23);
            this.btnSendRepeatly.TabIndex = 9;
            this.btnSendRepeatly.Text = "Send Repeatedly";
            this.btnSendRepeatly.UseVisualStyleBackColor = true;
            this.btnSendRepeatly.Click += new System.EventHandler(this.btnSendRepeatly_Click_1);
            // 
            // timerRepeat
            // 
            this.timerRepeat.Tick += new System.EventHandler(this.timerRepeat_Tick);
            // 
            // cmbShowFormat
            // 
            this.cmbShowFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShowFormat.FormattingEnabled = true;
            this.cmbShowFormat.Items.AddRange(new object[] {
            "TEXT",
            "HEX",
            "DEC",
            "FILE",
            "COM Status"});
            this.cmbShowFormat.Location = new System.Drawing.Point(128, 1);
            this.cmbShowFormat.Name = "cmbShowFormat";
            this.cmbShowFormat.Size = new System.Drawing.Size(59, 21);
            this.cmbShowFormat.TabIndex = 8;
            this.cmbShowFormat.SelectedIndexChanged += new System.EventHandler(this.cmbShowFormat_SelectedIndexChanged);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(11, 0);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(105, 23);
            this.btnSend.TabIndex = 6;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(128, 26);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(59, 23);
            this.btnEdit.TabIndex = 7;
            this.btnEdit.Text = "&Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // chkAddToList
            // 
            this.chkAddToList.AutoSize = true;
            this.chkAddToList.Location = new System.Drawing.Point(116, 4);
            this.chkAddToList.Name = "chkAddToList";
            this.chkAddToList.Size = new System.Drawing.Size(76, 17);
            this.chkAddToList.TabIndex = 9;
            this.chkAddToList.Text = "Add to List";
            this.chkAddToList.UseVisualStyleBackColor = true;
            this.chkAddToList.CheckedChanged += new System.EventHandler(this.chkAddToList_CheckedChanged);
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(0, 2);
            this.btnPrev.Margin = new System.Windows.Forms.Padding(0);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(25, 21);
            this.btnPrev.TabIndex = 10;
            this.btnPrev.Text = "<";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // ctlComStatus1
            // 
            this.ctlComStatus1.BreakStatus = System.Windows.Forms.CheckState.Unchecked;
            this.ctlComStatus1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlComStatus1.DtrEnable = System.Windows.Forms.CheckState.Unchecked;
            this.ctlComStatus1.Location = new System.Drawing.Point(0, 0);
            this.ctlComStatus1.Name = "ctlComStatus1";
            this.ctlComStatus1.RtsEnable = System.Windows.Forms.CheckState.Unchecked;
            this.ctlComStatus1.Size = new System.Drawing.Size(441, 52);
            this.ctlComStatus1.TabIndex = 15;
            // 
            // ctlFilename1
            // 
            this.ctlFilename1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlFilename1.Filename = "";
            this.ctlFilename1.Location = new System.Drawing.Point(0, 0);
            this.ctlFilename1.Name = "ctlFilename1";
            this.ctlFilename1.Size = new System.Drawing.Size(441, 52);
            this.ctlFilename1.TabIndex = 14;
            // 
            // txtQuickSend
            // 
            this.txtQuickSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtQuickSend.Location = new System.Drawing.Point(0, 0);
            this.txtQuickSend.Name = "txtQuickSend";
            this.txtQuickSend.Size = new System.Drawing.Size(441, 52);
            this.txtQuickSend.TabIndex = 13;
            this.txtQuickSend.Text = "";
            this.txtQuickSend.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtQuickSend_KeyDown);
            this.txtQuickSend.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtQuickSend_KeyPress);
            this.txtQuickSend.TextChanged += new System.EventHandler(this.txtQuickSend_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbInfo);
            this.panel1.Controls.Add(this.btnPrev);
            this.panel1.Controls.Add(this.chkCheckSum);
            this.panel1.Controls.Add(this.chkClear);
            this.panel1.Controls.Add(this.btnNext);
            this.panel1.Controls.Add(this.chkAddToList);
            this.panel1.Controls.Add(this.chkAddReturn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 52);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(441, 26);
            this.panel1.TabIndex = 12;
            // 
            // lbInfo
            // 
            this.lbInfo.AutoSize = true;
            this.lbInfo.IsShowText = false;
            this.lbInfo.Location = new System.Drawing.Point(346, 4);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Prefix = "Length:";
            this.lbInfo.Size = new System.Drawing.Size(91, 13);
            this.lbInfo.TabIndex = 11;
            this.lbInfo.Text = "Length: 0x0 [Hex]";
            this.lbInfo.Value = new int[] {
        0};
            // 
            // chkCheckSum
            // 
            this.chkCheckSum.AutoSize = true;
            this.chkCheckSum.Location = new System.Drawing.Point(263, 4);
            this.chkCheckSum.Name = "chkCheckSum";
            this.chkCheckSum.Size = new System.Drawing.Size(81, 17);
            this.chkCheckSum.TabIndex = 9;
            this.chkCheckSum.Text = "Check Sum";
            this.chkCheckSum.UseVisualStyleBackColor = true;
            this.chkCheckSum.CheckedChanged += new System.EventHandler(this.chkCheckSum_CheckedChanged);
            // 
            // chkClear
            // 
            this.chkClear.AutoSize = true;
            this.chkClear.Location = new System.Drawing.Point(62, 4);
            this.chkClear.Name = "chkClear";
            this.chkClear.Size = new System.Drawing.Size(50, 17);
            this.chkClear.TabIndex = 9;
            this.chkClear.Text = "Clear";
            this.chkClear.UseVisualStyleBackColor = true;
            this.chkClear.CheckedChanged += new System.EventHandler(this.chkClear_CheckedChanged);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(27, 2);
            this.btnNext.Margin = new System.Windows.Forms.Padding(0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(25, 21);
            this.btnNext.TabIndex = 10;
            this.btnNext.Text = ">";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel3);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(642, 97);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Quick Send - Standard";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 16);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(441, 78);
            this.panel3.TabIndex = 3;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.txtQuickSend);
            this.panel4.Controls.Add(this.ctlComStatus1);
            this.panel4.Controls.Add(this.ctlFilename1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(441, 52);
            this.panel4.TabIndex = 13;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCalc);
            this.panel2.Controls.Add(this.btnSend);
            this.panel2.Controls.Add(this.numRate);
            this.panel2.Controls.Add(this.btnEdit);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.cmbShowFormat);
            this.panel2.Controls.Add(this.btnSendRepeatly);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(444, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(195, 78);
            this.panel2.TabIndex = 2;
            // 
            // ctlStandardQuickSend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MinimumSize = new System.Drawing.Size(640, 103);
            this.Name = "ctlStandardQuickSend";
            this.Size = new System.Drawing.Size(648, 103);
            ((System.ComponentModel.ISupportInitialize)(this.numRate)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
