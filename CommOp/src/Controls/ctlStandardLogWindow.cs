using CommOp.Data;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace CommOp.Controls
{
    /// <summary>
    /// Log view that appends received, sent and status text to a RichTextBox, each in its own
    /// colour, and passes the same text to Log. A received line left open at the end of one chunk
    /// is held in CRBuffer until a later chunk closes it.
    /// </summary>
    public class ctlStandardLogWindow : CommOp.Controls.ctlLogWindow
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtDisplay = new System.Windows.Forms.RichTextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtDisplay);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(3, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.groupBox1.Size = new System.Drawing.Size(471, 130);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data Log";
            // 
            // txtDisplay
            // 
            this.txtDisplay.DetectUrls = false;
            this.txtDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDisplay.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDisplay.HideSelection = false;
            this.txtDisplay.Location = new System.Drawing.Point(3, 14);
            this.txtDisplay.Name = "txtDisplay";
            this.txtDisplay.Size = new System.Drawing.Size(465, 114);
            this.txtDisplay.TabIndex = 0;
            this.txtDisplay.Text = "";
            // 
            // ctlStandardLogWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 11F);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.Name = "ctlStandardLogWindow";
            this.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.Size = new System.Drawing.Size(477, 130);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.RichTextBox txtDisplay;
        private DateTime mLastRecTime = DateTime.MinValue;
        private bool mIsNewLine = true;
        private bool mIsSendUpdate = true;
        private byte[] CRBuffer = null;

        /// <summary>
        /// Reads and writes the group box caption, not the user control's own text.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.groupBox1.Text;
            }
            set
            {
                this.groupBox1.Text = value;
            }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            set
            {
                // Also set on txtDisplay, because the text box fills the control and receives the
                // right clicks.
                base.ContextMenuStrip = value;
                this.txtDisplay.ContextMenuStrip = value;
            }
        }

        public ctlStandardLogWindow()
        {
            this.InitializeComponent();
        }

        public override void Clear()
        {
            this.txtDisplay.Clear();
            // Setting None and then Both leaves both scroll bars on, whatever they were before.
            this.txtDisplay.ScrollBars = RichTextBoxScrollBars.None;
            this.txtDisplay.ScrollBars = RichTextBoxScrollBars.Both;
            // Drops the held partial line, so the next chunk is split from its own start.
            this.CRBuffer = null;
        }

        public override string GetText()
        {
            return this.txtDisplay.Text;
        }

        /// <summary>
        /// Replaces the shown text with txt, appending only the new tail when txt extends what is
        /// shown. Runs synchronously on the UI thread. txt must not be null.
        /// </summary>
        public override void SetContentText(string txt)
        {
            if (this.InvokeRequired)
            {
                ctlStandardLogWindow._SetContentText d = new _SetContentText(this.SetContentText);
                this.Invoke(d, new object[]
                {
            txt
                });
            }
            else
            {
                // RichTextBox keeps line breaks as "\n", so the comparison uses the folded text.
                // With "ab\n" shown and txt "ab\r\ncd", only "cd" is appended. An empty box always
                // takes the append path.
                string newTxt = txt.Replace("\r\n", "\n");
                if (newTxt.StartsWith(this.txtDisplay.Text))
                {
                    string addText = newTxt.Remove(0, this.txtDisplay.Text.Length);
                    this.txtDisplay.AppendText(addText);
                }
                else
                {
                    // Otherwise the unfolded txt is set, and only when it differs.
                    if (this.txtDisplay.Text != txt)
                    {
                        this.txtDisplay.Text = txt;
                    }
                }
                this.ScrollToEndOfTextBox(this.txtDisplay);
            }
        }

        public override string[] GetLines()
        {
            return this.txtDisplay.Lines;
        }

        public override void Copy()
        {
            this.txtDisplay.SelectAll();
            this.txtDisplay.Copy();
        }

        public override void OnDataReceived(DataReceivedEventArgs e)
        {
            // BeginInvoke does not wait, so the receiving thread is not held up. e is read later
            // on the UI thread.
            if (this.txtDisplay.InvokeRequired)
            {
                ctlStandardLogWindow._SafeSetRecTextCall d = new _SafeSetRecTextCall(this.SafeSetRecText);
                this.BeginInvoke(d, new object[]
                {
            e
                });
            }
            else
            {
                this.SafeSetRecText(e);
            }
        }

        public override void OnDataSent(byte[] data)
        {
            if (this.mConfig.ViewStatus.IsShowSendData)
            {
                this.SafeSetSendText(data, true);
            }
        }

        public override void OnLineStatusChanged(object sender, LineStatusChangeEventArgs e)
        {
            this.SafeSetStatusText(e.Info);
        }

        public override void OnMessage(object sender, MessageArgs e)
        {
            this.SafeSetStatusText(e.Message);
        }

        /// <summary>
        /// Writes one status line in ColorForStatusText. Nothing is written in raw mode or when
        /// status information is off.
        /// </summary>
        private void SafeSetStatusText(string info)
        {
            if (this.txtDisplay.InvokeRequired)
            {
                ctlStandardLogWindow._SafeSetStatusText d = new _SafeSetStatusText(this.SafeSetStatusText);
                this.BeginInvoke(d, new object[]
                {
            info
                });
            }
            else
            {
                if (this.mConfig.LogWindowOptions.ViewMode == LogWindowOptions.emViewMode.RawMode || !this.mConfig.LogWindowOptions.ShowStatusInformation)
                {
                    return;
                }
                StringBuilder sb = new StringBuilder();
                // Status text always starts on a line of its own.
                if (!this.mIsNewLine)
                {
                    sb.AppendLine();
                }
                sb.Append(this.mConfig.LogWindowOptions.StatusPrompt);
                if (this.mConfig.ViewStatus.IsShowTime)
                {
                    string time = DateTime.Now.ToString(this.mConfig.Options.TimeFormat);
                    sb.AppendFormat("({0})", time);
                }
                sb.AppendLine(info);
                Color fontColor = this.mConfig.LogWindowOptions.ColorForStatusText;
                string showString = sb.ToString();
                // Every line break form becomes "\r\n". "\r\n" is folded to "\r" first so it is
                // not doubled: "a\r\nb\nc" becomes "a\rb\rc" and then "a\r\nb\r\nc". NUL
                // characters are dropped.
                showString = showString.Replace("\r\n", "\r");
                showString = showString.Replace("\n", "\r");
                showString = showString.Replace("\r", "\r\n");
                showString = showString.Replace("\0", "");
                // A zero-length selection at the end makes SelectionColor apply to the appended
                // text only.
                this.txtDisplay.SelectionLength = 0;
                this.txtDisplay.SelectionStart = this.txtDisplay.TextLength;
                this.txtDisplay.SelectionColor = fontColor;
                this.txtDisplay.AppendText(showString);
                this.ScrollToEndOfTextBox(this.txtDisplay);
                this.Log(showString);
                // The text built above ends with a line break.
                this.mIsNewLine = true;
            }
        }

        private void SafeSetRecText(DataReceivedEventArgs e)
        {
            // Console links replace the whole content with the ASCII text of the data instead of
            // appending.
            if (this.mConfig.QuickLink as ConsoleLinkData != null)
            {
                string text = System.Text.Encoding.ASCII.GetString(e.Data);
                this.SetContentText(text);
                return;
            }

            if (this.mConfig.ViewStatus.ViewFormat == emViewFormat.Text && this.mConfig.LogWindowOptions.ShowVisibleAscIICodeOnly)
            {
                e.Data = this.RemoveInvisibleAscIICode(e.Data);
            }

            // Data filtered down to nothing adds no text and leaves mLastRecTime unchanged.
            if (e.Data.Length == 0)
            {
                return;
            }
            string showString = this.GetShowRecvString(e);
            Color fontColor = this.mConfig.LogWindowOptions.ColorForRecText;
            // Same line break folding as in SafeSetStatusText.
            showString = showString.Replace("\r\n", "\r");
            showString = showString.Replace("\n", "\r");
            showString = showString.Replace("\r", "\r\n");
            showString = showString.Replace("\0", "");
            this.txtDisplay.SelectionLength = 0;
            this.txtDisplay.SelectionStart = this.txtDisplay.TextLength;
            this.txtDisplay.SelectionColor = fontColor;
            this.txtDisplay.AppendText(showString);
            this.ScrollToEndOfTextBox(this.txtDisplay);
            this.Log(showString);
        }

        private void SafeSetSendText(byte[] data, bool isSendData)
        {
            if (this.txtDisplay.InvokeRequired)
            {
                ctlStandardLogWindow._SafeSetTextCall d = new _SafeSetTextCall(this.SetSendText);
                this.BeginInvoke(d, new object[]
                {
            data,
            isSendData
                });
            }
            else
            {
                this.SetSendText(data, isSendData);
            }
        }

        /// <summary>
        /// Same steps as SafeSetRecText, using ColorForSentText.
        /// </summary>
        private void SetSendText(byte[] data, bool isSendData)
        {
            if (this.mConfig.QuickLink as ConsoleLinkData != null)
            {
                string text = System.Text.Encoding.ASCII.GetString(data);
                this.SetContentText(text);
                return;
            }

            if (this.mConfig.ViewStatus.ViewFormat == emViewFormat.Text && this.mConfig.LogWindowOptions.ShowVisibleAscIICodeOnly)
            {
                data = this.RemoveInvisibleAscIICode(data);
            }

            if (data.Length == 0)
            {
                return;
            }
            string showString = string.Empty;
            Color fontColor = this.mConfig.LogWindowOptions.ColorForSentText;
            if (isSendData)
            {
                showString = this.GetShowSendString(data);
            }
            showString = showString.Replace("\r\n", "\r");
            showString = showString.Replace("\n", "\r");
            showString = showString.Replace("\r", "\r\n");
            showString = showString.Replace("\0", "");
            this.txtDisplay.SelectionLength = 0;
            this.txtDisplay.SelectionStart = this.txtDisplay.TextLength;
            this.txtDisplay.SelectionColor = fontColor;
            this.txtDisplay.AppendText(showString);
            this.ScrollToEndOfTextBox(this.txtDisplay);
            this.Log(showString);
        }

        /// <summary>
        /// Ends a line after each occurrence of the CR string from the options. That string must
        /// not be empty, because CRBytes[0] is read. Bytes after the last occurrence are shown at
        /// once and kept in CRBuffer, so an occurrence split across two chunks is still found.
        /// </summary>
        private string BreakLine(byte[] data)
        {
            byte[] CRBytes = Encoding.ASCII.GetBytes(this.mConfig.Options.GetCRString());
            byte[] showData = new byte[data.Length];
            Array.Copy(data, showData, data.Length);
            StringBuilder sb = new StringBuilder();
            if (this.CRBuffer != null)
            {
                // The held bytes are already on screen. They are joined only to find an occurrence
                // that starts inside them.
                byte[] joined = new byte[this.CRBuffer.Length + data.Length];
                Array.Copy(this.CRBuffer, joined, this.CRBuffer.Length);
                Array.Copy(data, 0, joined, this.CRBuffer.Length, data.Length);
                for (int iData = 0; iData < joined.Length; iData++)
                {
                    if (joined[iData] == CRBytes[0])
                    {
                        int CREndPosition = -1;
                        for (int iCR = 0; iCR < CRBytes.Length; iCR++)
                        {
                            if (iData + iCR < joined.Length)
                            {
                                if (joined[iData + iCR] != CRBytes[iCR])
                                {
                                    CREndPosition = -1;
                                    break;
                                }
                                CREndPosition = iData + iCR;
                            }
                            else
                            {
                                CREndPosition = -1;
                                break;
                            }
                        }
                        if (CREndPosition != -1)
                        {
                            // Offset in data just past the end of the occurrence. With CR "\r\n",
                            // CRBuffer "ab\r" (3 bytes) and data "\ncd", the match ends at 3 in
                            // "ab\r\ncd", so startIndex = 3 - 3 + 1 = 1. "\n" closes the line and
                            // "cd" is handled below.
                            int startIndex = CREndPosition - this.CRBuffer.Length + 1;
                            byte[] showBuffer = new byte[startIndex];
                            Array.Copy(data, showBuffer, startIndex);
                            string tempText = this.GetViewString(showBuffer);
                            sb.AppendLine(tempText);
                            this.CRBuffer = null;
                            showData = new byte[data.Length - startIndex];
                            Array.Copy(data, startIndex, showData, 0, data.Length - startIndex);
                            break;
                        }
                    }
                }
            }
            // No occurrence completed, so the chunk is shown as it is, with no line break.
            if (this.CRBuffer != null)
            {
                string bufferText = this.GetViewString(data);
                sb.Append(bufferText);
                return sb.ToString();
            }
            // CRBuffer is null from here. lastNoCRPosition is the index of the last byte of the
            // previous occurrence, or -1 before any.
            int lastNoCRPosition = -1;
            for (int iData = 0; iData < showData.Length; iData++)
            {
                if (showData[iData] == CRBytes[0])
                {
                    int CREndPosition = -1;
                    for (int iCR = 0; iCR < CRBytes.Length; iCR++)
                    {
                        if (iData + iCR < showData.Length)
                        {
                            if (showData[iData + iCR] != CRBytes[iCR])
                            {
                                CREndPosition = -1;
                                break;
                            }
                            CREndPosition = iData + iCR;
                        }
                        else
                        {
                            CREndPosition = -1;
                            break;
                        }
                    }
                    if (CREndPosition != -1)
                    {
                        // Each segment includes its CR bytes. For "ab\r\ncd" with "\r\n", the
                        // match ends at 3, so the segment length is 3 - (-1) = 4 ("ab\r\n") and
                        // "cd" is held.
                        int showDataLength = CREndPosition - lastNoCRPosition;
                        byte[] showBuffer = new byte[showDataLength];
                        Array.Copy(showData, lastNoCRPosition + 1, showBuffer, 0, showDataLength);
                        string tempText = this.GetViewString(showBuffer);
                        sb.AppendLine(tempText);
                        lastNoCRPosition = CREndPosition;
                        // Skips the rest of the matched bytes; the loop increment then moves past
                        // them.
                        iData = iData + CRBytes.Length - 1;
                    }
                }
            }
            // Nothing is held when the data ends with the CR string.
            if (lastNoCRPosition < (showData.Length - 1))
            {
                this.CRBuffer = new byte[(showData.Length - 1) - lastNoCRPosition];
                Array.Copy(showData, lastNoCRPosition + 1, this.CRBuffer, 0, this.CRBuffer.Length);
                string bufferText = this.GetViewString(CRBuffer);
                sb.Append(bufferText);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds the received text. Raw mode returns the plain view string with no prompt and
        /// leaves the timing and line state unchanged.
        /// </summary>
        protected string GetShowRecvString(DataReceivedEventArgs e)
        {
            LogWindowOptions lwOption = this.mConfig.LogWindowOptions;
            if (lwOption.ViewMode == LogWindowOptions.emViewMode.RawMode)
            {
                return this.GetViewString(e.Data);
            }
            DateTime now = DateTime.Now;
            // mLastRecTime starts at MinValue and is reset by GetShowSendString. With
            // LineBreakOnTimeout on, the first chunk and the first after a send therefore always
            // get a prompt. Later chunks get one only after a gap longer than TimeOutForLineBreak
            // milliseconds.
            TimeSpan span = now - this.mLastRecTime;
            this.mLastRecTime = now;
            StringBuilder sb = new StringBuilder();
            if ((span.TotalMilliseconds > this.mConfig.LogWindowOptions.TimeOutForLineBreak) && this.mConfig.LogWindowOptions.LineBreakOnTimeout)
            {
                sb.AppendLine();
                sb.Append(lwOption.RecPrompt);
                if (this.mConfig.ViewStatus.IsShowTime)
                {
                    string time = now.ToString(this.mConfig.Options.TimeFormat);
                    sb.AppendFormat("({0})", time);
                }
                if ((this.mConfig.ViewStatus.IsShowDataSource && ((e.DataSourceDescription != string.Empty) && (e.DataSourceDescription != null))))
                {
                    sb.AppendFormat("({0})", e.DataSourceDescription);
                }
            }
            if (this.mConfig.LogWindowOptions.LineBreakOnCarriageReturn)
            {
                sb.Append(this.BreakLine(e.Data));
            }
            else
            {
                string viewString = this.GetViewString(e.Data);
                sb.Append(viewString);
            }
            this.mIsSendUpdate = false;
            // Received text may end mid-line, so the next sent or status text starts a new line
            // first.
            this.mIsNewLine = false;
            return sb.ToString();
        }

        /// <summary>
        /// Sent data always takes a whole line of its own, starting with SentPrompt.
        /// </summary>
        protected string GetShowSendString(byte[] data)
        {
            String sTime = string.Empty;
            this.mLastRecTime = DateTime.MinValue;
            LogWindowOptions lwOption = this.mConfig.LogWindowOptions;
            if (lwOption.ViewMode == LogWindowOptions.emViewMode.RawMode)
            {
                return this.GetViewString(data);
            }
            StringBuilder sb = new StringBuilder();
            if (!this.mIsNewLine)
            {
                sb.AppendLine();
            }
            sb.Append(lwOption.SentPrompt);
            if (this.mConfig.ViewStatus.IsShowTime)
            {
                sTime = DateTime.Now.ToString(this.mConfig.Options.TimeFormat);
                sb.Append("(" + sTime + ") ");
            }
            sb.AppendLine(this.GetViewString(data));
            this.mIsNewLine = true;
            this.mIsSendUpdate = true;
            return sb.ToString();
        }

        /// <summary>
        /// Keeps '\n', '\r' and bytes 0x20 to 0x7F. Tabs and every other control or non-ASCII byte
        /// are dropped. Empty input gives an empty array.
        /// </summary>
        protected byte[] RemoveInvisibleAscIICode(byte[] data)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < data.Length; i++)
            {
                if ((data[i] == '\n') || (data[i] == '\r'))
                {
                    list.Add(data[i]);
                }
                else
                {
                    if ((data[i] >= ' ') && (data[i] <= '\x007f'))
                    {
                        list.Add(data[i]);
                    }
                }
            }
            return (byte[])list.ToArray(typeof(byte));
        }

        /// <summary>
        /// Each signature must match the method it wraps for Invoke and BeginInvoke.
        /// </summary>
        private delegate void _SafeSetTextCall(byte[] data, bool isSendData);
        private delegate void _SafeSetStatusText(string info);
        private delegate void _SafeSetRecTextCall(DataReceivedEventArgs e);
        private delegate void _SetContentText(string txt);
    }
}
