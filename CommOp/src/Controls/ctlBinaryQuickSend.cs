/*
 * A Windows Forms panel for quick-sending binary data. The user types an expression in hex or
 * decimal, a per-panel parser Element turns it into bytes, and each send raises the base Send
 * event with a numbered copy that can carry an appended checksum. A send runs SendData() to
 * UpdateData, then GetSendData, then SendData(CommonData), which records history in TraceContent,
 * adds options in ProcessDataByOptions, sends, and then advances the ++ and -- counters. The
 * counter settings are static on IncreaseOperator and DecreaseOperator, and the numeric boxes edit
 * them. Repeated sending runs off timerRepeat, and ControlData round-trips every setting through
 * BinarySendControlData.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CommOp.Data;
using CommOp.Parser;

using Element = CommOp.Parser.Element;

namespace CommOp.Controls
{
	/// <summary>
	/// Summary description for ctlQuickSend.
	/// </summary>
	public class ctlBinaryQuickSend : ctlQuickSend
	{
		#region Constructor & Destructor
		public ctlBinaryQuickSend()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region public properties
		/// <summary>
		/// The getter builds a new BinarySendControlData snapshot on every call. The setter casts
		/// its argument, so any other BaseData subtype throws InvalidCastException.
		/// </summary>
		public override BaseData ControlData
		{
			get
			{
				BinarySendControlData data = new BinarySendControlData();

				data.AddToList = chkAddToList.Checked;
				data.CheckSum = chkCheckSum.Checked;
				// The decimal Value is cast to int. The boxes keep the default of zero decimal
				// places, so nothing is lost.
				data.Rate = (int)numRate.Value;
				data.Expression = txtQuickSend.Text;
				// Index 0 is "HEX" and any other index is treated as decimal.
				data.Format = cmbShowFormat.SelectedIndex == 0 ? emViewFormat.Hex : emViewFormat.Dec;
				data.PPFrom = (int)numPPFrom.Value;
				data.PPStep = (int)numPPStep.Value;
				data.PPTo = (int)numPPTo.Value;
				data.PPValue = (int)numPPValue.Value;
				data.MMFrom = (int)numMMFrom.Value;
				data.MMStep = (int)numMMStep.Value;
				data.MMTo = (int)numMMTo.Value;
				data.MMValue = (int)numMMValue.Value;

				return data;
			}
			set
			{
				if (value != null)
				{
					var data = (BinarySendControlData)value;

					// Setting the index first may raise cmbShowFormat_SelectedIndexChanged and
					// convert the old text. The next lines then overwrite that text with the
					// stored Expression, so the stored text wins.
					cmbShowFormat.SelectedIndex = (data.Format == emViewFormat.Hex) ? 0 : 1;
					chkAddToList.Checked = data.AddToList;
					chkCheckSum.Checked = data.CheckSum;
					txtQuickSend.Text = data.Expression;
					// NumericUpDown rejects values outside its range, so stored data must keep
					// Rate at 1 or more and the counters within 0 to 255.
					numRate.Value = data.Rate;
					// Each assignment raises the matching ValueChanged handler, which writes to
					// the static counters. Loading data therefore changes the counter settings for
					// every panel.
					numPPFrom.Value = data.PPFrom;
					numPPStep.Value = data.PPStep;
					numPPTo.Value = data.PPTo;
					numPPValue.Value = data.PPValue;
					numMMFrom.Value = data.MMFrom;
					numMMStep.Value = data.MMStep;
					numMMTo.Value = data.MMTo;
					numMMValue.Value = data.MMValue;
				}
				else
				{
					// Null resets the panel through the Data setter to an empty CommonData.
					Data = new CommonData();
				}
			}
		}

		/// <summary>
		/// The getter reads only btnSend, while the setter enables or disables both send buttons
		/// together.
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

		public override CommonData Data
		{
			get
			{
				// Reading Data reparses the current text first, so the returned content matches
				// what is shown.
				UpdateData();

				return mData;
			}
			set
			{
				// Wait entries carry no bytes, so this panel ignores them and keeps its current
				// data.
				if (value.Format == emViewFormat.WaitTime || value.Format == emViewFormat.WaitPeriod)
				{
					return ;
				}

				// The object passed in is kept by reference. Later calls to UpdateData and
				// btnCalc_Click write Content and Format into the caller's object.
				this.mData = value;
				if (mData != null)
				{
					// The combo first: its handler converts the text it finds to the new format.
					RefreshComboBox();
					// The text is set after the combo handler has run, so mData's own view string
					// replaces any converted text.
					txtQuickSend.Text = mData.GetViewString();
				}
			}
		}
		#endregion

		#region private varibles
		/// <summary>
		/// This holds the last TraceCount sent items, newest in slot 0. Entries are matched by
		/// their view text.
		/// </summary>
		protected CommonData[] mInstanceDataList = new CommonData[TraceCount];
		/// <summary>
		/// This is the history slot that ProcessList restores. TraceContent resets it to 0 on every
		/// send.
		/// </summary>
		protected int mInstancePt = 0;
		private const int TraceCount = 10;
		/// <summary>
		/// Shared by all instances and only ever incremented, so send names keep rising for the
		/// life of the process.
		/// </summary>
		private static int SendDataCount = 0;
		#endregion
		

		/// <summary>
		/// This is the current data. GetSendData copies it for each send, so its Format and other
		/// fields carry into what is sent.
		/// </summary>
		protected CommonData mData = new CommonData();
        /// <summary>
        /// One parser serves this panel. Each Parse replaces its content, and it also drives the
        /// counter Update and Reset.
        /// </summary>
        [NonSerialized]
        private CommOp.Parser.Element mElement = new CommOp.Parser.Element();

		#region Event handlers
		/// <summary>
		/// 添加到列表并发送到各个串口
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSend_Click(object sender, EventArgs e)
		{
			SendData();
		}
		#endregion

		#region public methods
		/// <summary>
		/// 从对应的数据类型初始化控件
		/// </summary>
		/// <param name="data"></param>
		public override void Init(BaseData data)
		{
			// Initialization simply applies the settings through the ControlData setter, including
			// its null reset.
			this.ControlData = data;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Reparses the text into mData using the format shown in the combo. It returns false when
		/// parsing failed, which leaves Content null.
		/// </summary>
		bool UpdateData()
		{
			mData.Content = GetInstanceData(true);
			mData.Format = cmbShowFormat.SelectedIndex == 0 ? emViewFormat.Hex : emViewFormat.Dec;

			return mData.Content != null;
		}


		private void SendData()
		{
			// The Enter key also comes through here, so a disabled Send button blocks it too.
			if (!btnSend.Enabled)
			{
				return;
			}

			// UpdateData runs first so that the copy made in GetSendData takes the current combo
			// format from mData.
			UpdateData();

			CommonData senddata = GetSendData();

			if ( senddata != null)
			{
				SendData(senddata);
			}
		}

		/// <summary>
		/// The steps run in order: record history, clone, add the checksum and timestamp, name,
		/// raise Send, then advance the counters. This overload is also the one the timer calls,
		/// and it does not check btnSend.
		/// </summary>
		protected void SendData(CommonData senddata)
		{
			// History stores the data as parsed, before the checksum, comments and name are added,
			// so matches are made on the user's own text.
			TraceContent(senddata);

			// 发送的是克隆对象，为了防止内部数据世界被改变
			CommonData cloneData = (CommonData)senddata.Copy();
			// Only the clone gets the checksum. senddata and the history entry keep the bare
			// bytes.
			cloneData.Content = this.ProcessDataByOptions(senddata.Content);

			if (Config.Options.UseTimeStamp)
			{
				cloneData.Comments = DateTime.Now.ToLongTimeString();
			}
			// The counter is static, so numbering is shared by every instance of this control. D5
			// pads to five digits, so 42 gives "Send00042".
			cloneData.Name = string.Format("Send{0:D5}", SendDataCount);
			SendDataCount++;

			// 通知发送
			this.Send(this,			// 发送源是当前发送控件
				new SendDataEventArgs(cloneData));
            // The Update call advances the ++ and -- counters after each send. The Current Value
            // boxes then show the new values, and both boxes only accept 0 to 255.
            mElement.Update();
            // Each assignment raises ValueChanged, which writes the same value back to the static
            // counter.
            numPPValue.Value = CommOp.Parser.IncreaseOperator.Value;
            numMMValue.Value = CommOp.Parser.DecreaseOperator.Value;
		}

		/// <summary>
		/// 根据设定选项看看是否需要添加校验，获取最终数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private byte[] ProcessDataByOptions(byte[] data)
		{
			// The bytes are boxed into an ArrayList so the checksum bytes can be appended. An
			// empty input gives an empty list.
			ArrayList myData = new ArrayList(data);
			if (chkCheckSum.Checked)
			{
				// The checksum is taken over the whole payload with the method set in the options.
				// It is appended after the data, so a 3-byte payload with a 2-byte checksum
				// becomes 5 bytes.
				byte[] checksum = ByteLib.CheckSum((byte[])myData.ToArray(typeof(byte)), mConfig.Options.CheckSumMethod);

				myData.AddRange(checksum);
			}
			// ToArray with typeof(byte) unboxes the list back into a byte array.
			return (byte[])myData.ToArray(typeof(byte));
		}


		/// <summary>
		/// Validation here checks the text against mData.Format, not the combo. Only valid text is
		/// synced into mData and opened in the editor, and OK applies the edited result through the
		/// Data setter.
		/// </summary>
		private void btnEdit_Click(object sender, EventArgs e)
		{
			if (CheckInstanceInputValid())
			{
				mData.Content = GetInstanceData(true);
                mData.Format = cmbShowFormat.SelectedIndex == 0 ? emViewFormat.Hex : emViewFormat.Dec;
				frmDataEditor frm = new frmDataEditor(mData, mConfig);

				if (frm.ShowDialog() == DialogResult.OK)
				{
					this.Data = frm.Data;
				}
			}

			Refresh();
		}


		/// <summary>
		/// The combo index picks the parser mode. Index 0 parses as hex, and anything else parses
		/// as decimal. A parse error gives null.
		/// </summary>
		private byte[] GetInstanceData(bool isRaw)
		{
			emViewFormat format = cmbShowFormat.SelectedIndex == 0 ? emViewFormat.Hex : emViewFormat.Dec;
			string content = txtQuickSend.Text;
			byte[] bytes = new byte[0];
			switch (format)
			{
				case emViewFormat.Dec:
					bytes = GetDecByte(content);
					break;
				case emViewFormat.Hex:
					bytes = GetHexByte(content);
					break;
			}

			return bytes;
		}

		/// <summary>
		/// Parse is called with true for hex input, and the flattened bytes are returned.
		/// </summary>
		private byte[] GetHexByte(string hexStr)
		{
			try
			{
                // Any parse error is turned into null. Callers treat null as invalid input and
                // never send it.
                mElement.Parse(hexStr, true);
				return mElement.GetAllData();
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// The same as GetHexByte, but Parse is called with false for decimal input.
		/// </summary>
		private byte[] GetDecByte(string decStr)
		{
			try
			{
                mElement.Parse(decStr, false);
				return mElement.GetAllData();
			}
			catch(Exception)
			{
				return null;
			}
		}

		private void RefreshComboBox()
		{
			// "HEX" is item 0 and "DEC" item 1; any other format shows as HEX.
			int index = mData.Format == emViewFormat.Dec ? 1 : 0;
			// SelectedIndexChanged is raised only when the index actually changes. Reselecting the
			// same format leaves the text alone.
			cmbShowFormat.SelectedIndex = index;
		}

		/// <summary>
		/// When the user switches format, the current text is rewritten in the new base with
		/// Element's static converters. Index 1 converts to decimal and index 0 converts to hex.
		/// </summary>
		private void cmbShowFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Before mConfig is set, switching the format leaves the text as typed.
			if (mConfig != null)
			{
				if (cmbShowFormat.SelectedIndex == 1)
				{
					string str = txtQuickSend.Text;
					// 现在是要转成Dec
					str = Element.GetDecString(str);
					txtQuickSend.Text = str;
				}
				else
				{
					string str = txtQuickSend.Text;
					// 现在是要转成Hex
					str = Element.GetHexString(str);
					txtQuickSend.Text = str;
				}
			}
			Refresh();
		}

		/// <summary>
		/// On failure a message is shown, then the offending span from the validator is selected
		/// and focused so the user can fix it in place.
		/// </summary>
		private bool CheckInstanceInputValid()
		{
			HelpFunction.ValidateResult valid = HelpFunction.CheckInput(txtQuickSend.Text, mData.Format);
			if (!valid.IsValid)
			{
				MessageBox.Show("Wrong input data, please correct the selected text.");
				txtQuickSend.Select(valid.StartPosition, valid.Length);
				txtQuickSend.Focus();
			}

			return valid.IsValid;
		}

		/// <summary>
		/// 处理激活列表选中
		/// </summary>
		private void ProcessList()
		{
			// An empty slot keeps the current format and text. Otherwise the entry's format and
			// view string are shown with all text selected, so typing replaces it.
			CommonData entry = this.mInstanceDataList[mInstancePt];

			this.cmbShowFormat.Text = (entry == null) ? this.cmbShowFormat.Text : entry.Format.ToString();
			string str = (entry == null) ? this.txtQuickSend.Text : entry.GetViewString();

			this.txtQuickSend.Text = str;
			this.txtQuickSend.SelectionStart = 0;
			this.txtQuickSend.SelectAll();


			this.Refresh();
		}

		private void txtQuickSend_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Handled is set so the key gets no further processing by the text box.
				e.Handled = true;
				string content = txtQuickSend.Text;
				int pos = txtQuickSend.SelectionStart;
				// Enter sends rather than adding a line. The character before the caret is removed
				// and the caret moves to the end.
				txtQuickSend.Text = content.Remove(pos - 1, 1);
				txtQuickSend.SelectionStart = txtQuickSend.Text.Length;
				SendData();
			}
		}

		/// <summary>
		/// 将该串口成功发送的记录保存到内部记录中
		/// 有三种情况：
		/// 1.如果发送的和第一条相同，则返回；
		/// 2.如果发送的比第一条新，则移动所有记录再插入；
		/// 3.如果发送的在最近TraceCount中能找到，则将该该记录提前到第一条。
		/// </summary>
		private void TraceContent(CommonData data)
		{
			// 指向第一条
			mInstancePt = 0;


			// 找匹配项
			for (int i = 0; i < TraceCount; i++)
			{
				// 如果找到了匹配的项
				if (mInstanceDataList[i] != null &&
					mInstanceDataList[i].GetViewString() == data.GetViewString())
				{
					{
                        // Copy the match first, because the shift below overwrites slot i when j
                        // equals i.
                        CommonData match = (CommonData)mInstanceDataList[i].Copy();

						// Move entries 0 to i-1 down one slot so the match can go to the top.
						// Entries after slot i keep their places.
						for (int  j = i; j > 0; j--)
						{
							// Each slot receives a copy rather than a shared reference. For
							// example, a match at i = 3 moves slots 2, 1 and 0 to 3, 2 and 1, and
							// the match goes to slot 0.
							mInstanceDataList[j] = (CommonData)mInstanceDataList[j - 1].Copy();
						}
						mInstanceDataList[0] = (CommonData)match.Copy();

						// Returning here skips the insert path, so no two entries in the history
						// share a view text.
						return ;
					}
				}
			}

			// 如果没找到合适匹配，往下移动，第一条为最新
			for (int i = 0; i < TraceCount; i++)
			{
				// Shift everything down one slot from the bottom up, so the entry in slot 9 drops
				// off. For example, i = 0 copies slot 8 into slot 9, and i = 9 clamps the index to
				// 0 and copies slot 0 onto itself. Slot 0 is then overwritten below.
				int index = TraceCount - i - 2 > 0 ? TraceCount - i - 2 : 0;
				// Empty slots stay null. Once all ten slots are full, the old slot 9 entry is
				// lost.
				mInstanceDataList[TraceCount - i - 1] = mInstanceDataList[index] == null ? null : (CommonData)mInstanceDataList[index].Copy();
			}
			// A copy is stored so later changes to the sent object do not alter the history.
			mInstanceDataList[0] = (CommonData)data.Copy();

			Refresh();
		}


		public override void Refresh()
		{
			// The base repaint runs first, and the scan that follows stops at the first null
			// history slot.
			base.Refresh();

			// 找到末尾，然后统计是否找到空处了
			int firstEmpty = 0;
			for (int i = 0; i < this.mInstanceDataList.Length; i++)
			{
				if (mInstanceDataList[i] == null)
				{
 					firstEmpty = i;
					break ;
				}
			}
		}
		#endregion

		/// <summary>
		/// Unlike the combo handler, this handler and the other two option handlers use mConfig
		/// without a null check. mConfig must therefore be set before these boxes change, including
		/// changes made through the ControlData setter.
		/// </summary>
		private void chkCheckSum_CheckedChanged(object sender, EventArgs e)
		{
			mConfig.Options.IsCheckSum = chkCheckSum.Checked;
		}

		private void chkAddToList_CheckedChanged(object sender, EventArgs e)
		{
			mConfig.Options.IsAddToList = chkAddToList.Checked;
		}

		private void timerRepeat_Tick(object sender, EventArgs e)
		{
			// Stopping the timer during the send and enabling it again afterwards starts the next
			// interval when this send ends, so ticks never overlap a send.
			timerRepeat.Enabled = false;
			// When sending is disabled the tick only skips its send. The timer is still
			// re-enabled, so repeating resumes once sending is enabled again.
			if (IsSendEnable)
			{
				// This uses the text as it is now, so edits made while repeating are picked up on
				// the next tick.
				CommonData senddata = GetSendData();
				if (senddata != null)
				{
					// This calls the overload directly, so the btnSend.Enabled check in SendData()
					// is not applied here.
					SendData(senddata);
				}
			}
			timerRepeat.Enabled = true;
		}

		private void numRate_ValueChanged(object sender, EventArgs e)
		{
			mConfig.Options.QuickSendRepeatRate = (int)numRate.Value;
		}

		/// <summary>
		/// 菜单扩展按钮的处理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCalc_Click(object sender, EventArgs e)
		{
			mData.Content = GetInstanceData(true);
			mData.Format = cmbShowFormat.SelectedIndex == 0 ? emViewFormat.Hex : emViewFormat.Dec;

			frmCalculator frm = new frmCalculator(mConfig);
			frm.Data = this.Data;
			frm.ShowDialog();
		}

		/// <summary>
		/// The text is reparsed on every change so the label shows the byte count or an error. The
		/// count excludes any checksum, because ProcessDataByOptions is not applied.
		/// </summary>
		private void txtQuickSend_TextChanged(object sender, EventArgs e)
		{
			// 获取数据，如果出错了就不能更新
			CommonData data = GetSendData();

			if (data != null)
			{
				if (data.Content != null)
				{
					lbInfo.IsShowText = false;
					lbInfo.Value = new int[] { data.Content.Length };
					lbInfo.ForeColor = Color.Black;
				}
			}
			else
			{
				// Whitespace-only text counts as empty, so it shows length zero rather than "Wrong
				// Data".
				if (txtQuickSend.Text.Trim() != string.Empty)
				{
					lbInfo.IsShowText = true;
					lbInfo.Text = "Wrong Data";
					lbInfo.ForeColor = Color.Red;
				}
				else
				{
					lbInfo.IsShowText = false;
					// A one-element array holds the default zero, so the label shows a length of
					// 0.
					lbInfo.Value = new int[1];
					lbInfo.ForeColor = Color.Black;
				}
			}
		}

		protected override void StartSendingRepeatedly()
		{
			// The data is sent once right away, and the timer then handles the repeats.
			if (!IsSendEnable)
			{
				return;
			}

			// 立刻发送一次
			SendData();

			// 根据发送的内容设置间隔
			int interval = 1;

			// 如果设置了rate，那么就当作rate来处理
			if (numRate.Value != 0)
			{
				// Rate is sends per second, and integer division gives the timer period in
				// milliseconds. For example, 1 gives 1000, 3 gives 333, and 100 gives 10.
				interval = 1000 / (int)(numRate.Value);
			}
			// numRate runs from 1 to its default maximum of 100, so the interval stays between
			// 1000 and 10 milliseconds.
			timerRepeat.Interval = interval;
			timerRepeat.Enabled = true;
			// mIsSending records that repeating is active, and StopSendingRepeatedly clears it.
			mIsSending = true;
			btnSendRepeatly.Text = "Stop Sending";
		}

		#region get data
		/// <summary>
		/// Returns a copy of mData with freshly parsed content, or null when the text does not
		/// parse.
		/// </summary>
		private CommonData GetSendData()
		{
			// This copies mData so format and other fields carry over, while the content is
			// reparsed from the text on each call.
			CommonData data = (CommonData)mData.Copy();
			data.Content = GetInstanceData(false);

			if (data.Content == null)
			{
				return null;
			}

			return data;
		}
		#endregion

		#region stop send
		/// <summary>
		/// Disabling the timer stops further ticks, and the button text is restored.
		/// </summary>
		public override void StopSendingRepeatedly()
		{
			timerRepeat.Enabled = false;
			mIsSending = false;
			btnSendRepeatly.Text = "Send Repeatedly";
		}

		/// <summary>
		/// Forwards the designer-wired click to btnSendRepeatly_Click.
		/// </summary>
		private void btnSendRepeatly_Click_1(object sender, EventArgs e)
		{
			btnSendRepeatly_Click(sender, e);
		}
		#endregion

		/// <summary>
		/// Returns a fresh panel with designer defaults. This panel's text, history and mData are
		/// not copied.
		/// </summary>
		public override ctlQuickSend Clone()
		{
			return new ctlBinaryQuickSend();
		}

        /// <summary>
        /// Reset is triggered by the user here and restores the shared static counters. It
        /// therefore affects every panel, not just this one.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Reset restores the counters first and then copies them into the boxes. Each
            // assignment raises ValueChanged, which writes the same value back.
            mElement.Reset();
            numPPFrom.Value     = CommOp.Parser.IncreaseOperator.From;
            numPPStep.Value     = CommOp.Parser.IncreaseOperator.Step;
            numPPTo.Value       = CommOp.Parser.IncreaseOperator.To;
            numPPValue.Value    = CommOp.Parser.IncreaseOperator.Value;
            numMMFrom.Value     = CommOp.Parser.DecreaseOperator.From;
            numMMStep.Value     = CommOp.Parser.DecreaseOperator.Step;
            numMMTo.Value       = CommOp.Parser.DecreaseOperator.To;
            numMMValue.Value    = CommOp.Parser.DecreaseOperator.Value;
            
        }

        private void numPPStart_ValueChanged(object sender, EventArgs e)
        {
            // These handlers write to static counter state on IncreaseOperator and
            // DecreaseOperator, so the settings are shared by every parser and every panel.
            CommOp.Parser.IncreaseOperator.From = (int)numPPFrom.Value;
        }

        private void numPPStop_ValueChanged(object sender, EventArgs e)
        {
            CommOp.Parser.IncreaseOperator.To = (int)numPPTo.Value;
        }

        private void numPPStep_ValueChanged(object sender, EventArgs e)
        {
            CommOp.Parser.IncreaseOperator.Step = (int)numPPStep.Value;
        }

        private void numPPValue_ValueChanged(object sender, EventArgs e)
        {
            CommOp.Parser.IncreaseOperator.Value = (int)numPPValue.Value;
        }

        private void numMMFrom_ValueChanged(object sender, EventArgs e)
        {
            CommOp.Parser.DecreaseOperator.From = (int)numMMFrom.Value;
        }

        private void numMMTo_ValueChanged(object sender, EventArgs e)
        {
            CommOp.Parser.DecreaseOperator.To = (int)numMMTo.Value;
        }

        private void numMMStep_ValueChanged(object sender, EventArgs e)
        {
            CommOp.Parser.DecreaseOperator.Step = (int)numMMStep.Value;
        }

        private void numMMValue_ValueChanged(object sender, EventArgs e)
        {
            CommOp.Parser.DecreaseOperator.Value = (int)numMMValue.Value;
        }

		#region Component Designer generated code
		protected System.Windows.Forms.NumericUpDown numRate;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Button btnCalc;
		protected System.Windows.Forms.Button btnSendRepeatly;
		protected System.Windows.Forms.Timer timerRepeat;
		protected System.Windows.Forms.ComboBox cmbShowFormat;
		protected System.Windows.Forms.Button btnSend;
		protected System.Windows.Forms.Button btnEdit;
		protected System.Windows.Forms.CheckBox chkAddToList;
		protected System.Windows.Forms.RichTextBox txtQuickSend;
		protected System.Windows.Forms.Panel panel1;
		protected System.Windows.Forms.CheckBox chkCheckSum;
		protected System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		/// <summary>
		/// lbInfo shows either the parsed byte count or the "Wrong Data" text.
		/// txtQuickSend_TextChanged switches it between the two with IsShowText.
		/// </summary>
		private NumLabel lbInfo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnReset;
		protected System.Windows.Forms.NumericUpDown numMMValue;
		protected System.Windows.Forms.Label label8;
		protected System.Windows.Forms.NumericUpDown numMMStep;
		protected System.Windows.Forms.Label label9;
		protected System.Windows.Forms.NumericUpDown numMMTo;
		protected System.Windows.Forms.Label label10;
		protected System.Windows.Forms.NumericUpDown numMMFrom;
		protected System.Windows.Forms.Label label11;
		protected System.Windows.Forms.NumericUpDown numPPValue;
		protected System.Windows.Forms.Label label7;
		protected System.Windows.Forms.NumericUpDown numPPStep;
		protected System.Windows.Forms.Label label6;
		protected System.Windows.Forms.NumericUpDown numPPTo;
		protected System.Windows.Forms.Label label5;
		protected System.Windows.Forms.NumericUpDown numPPFrom;
		protected System.Windows.Forms.Label label4;
		/// <summary>
		/// timerRepeat is created inside this container, so disposing components in Dispose also
		/// disposes the timer.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// numRate is limited to a minimum of 1, and each counter box runs from 0 to 255. The ++
		/// defaults are From 0 and To 255, and the -- defaults are From 255 and To 0. Each box's
		/// ValueChanged handler is attached after its starting value is assigned.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.numRate = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCalc = new System.Windows.Forms.Button();
			this.btnSendRepeatly = new System.Windows.Forms.Button();
			this.timerRepeat = new System.Windows.Forms.Timer(this.components);
			this.cmbShowFormat = new System.Windows.Forms.ComboBox();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.chkAddToList = new System.Windows.Forms.CheckBox();
			this.txtQuickSend = new System.Windows.Forms.RichTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.numMMValue = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.numMMStep = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.numMMTo = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.numMMFrom = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.numPPValue = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.numPPStep = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.numPPTo = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.numPPFrom = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbInfo = new NumLabel();
			this.chkCheckSum = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnReset = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numRate)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMMValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMMStep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMMTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMMFrom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPStep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPFrom)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// numRate
			// 
			this.numRate.Location = new System.Drawing.Point(57, 52);
			this.numRate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numRate.Name = "numRate";
			this.numRate.Size = new System.Drawing.Size(59, 20);
			this.numRate.TabIndex = 11;
			this.numRate.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
			"HEX",
			"DEC"});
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
			this.btnEdit.Visible = false;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// chkAddToList
			// 
			this.chkAddToList.AutoSize = true;
			this.chkAddToList.Location = new System.Drawing.Point(48, 55);
			this.chkAddToList.Name = "chkAddToList";
			this.chkAddToList.Size = new System.Drawing.Size(76, 17);
			this.chkAddToList.TabIndex = 9;
			this.chkAddToList.Text = "Add to List";
			this.chkAddToList.UseVisualStyleBackColor = true;
			this.chkAddToList.CheckedChanged += new System.EventHandler(this.chkAddToList_CheckedChanged);
			// 
			// txtQuickSend
			// 
			this.txtQuickSend.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtQuickSend.Location = new System.Drawing.Point(0, 0);
			this.txtQuickSend.Name = "txtQuickSend";
			this.txtQuickSend.Size = new System.Drawing.Size(502, 40);
			this.txtQuickSend.TabIndex = 13;
			this.txtQuickSend.Text = "";
			this.txtQuickSend.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtQuickSend_KeyPress);
			this.txtQuickSend.TextChanged += new System.EventHandler(this.txtQuickSend_TextChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.numMMValue);
			this.panel1.Controls.Add(this.label8);
			this.panel1.Controls.Add(this.numMMStep);
			this.panel1.Controls.Add(this.label9);
			this.panel1.Controls.Add(this.numMMTo);
			this.panel1.Controls.Add(this.label10);
			this.panel1.Controls.Add(this.numMMFrom);
			this.panel1.Controls.Add(this.label11);
			this.panel1.Controls.Add(this.numPPValue);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.numPPStep);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.numPPTo);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.numPPFrom);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.lbInfo);
			this.panel1.Controls.Add(this.chkCheckSum);
			this.panel1.Controls.Add(this.chkAddToList);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 40);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(502, 75);
			this.panel1.TabIndex = 12;
			// 
			// numMMValue
			// 
			this.numMMValue.Location = new System.Drawing.Point(392, 32);
			this.numMMValue.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numMMValue.Name = "numMMValue";
			this.numMMValue.Size = new System.Drawing.Size(42, 20);
			this.numMMValue.TabIndex = 26;
			this.numMMValue.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numMMValue.ValueChanged += new System.EventHandler(this.numMMValue_ValueChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(317, 36);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(74, 13);
			this.label8.TabIndex = 25;
			this.label8.Text = "Current Value:";
			// 
			// numMMStep
			// 
			this.numMMStep.Location = new System.Drawing.Point(246, 32);
			this.numMMStep.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numMMStep.Name = "numMMStep";
			this.numMMStep.Size = new System.Drawing.Size(42, 20);
			this.numMMStep.TabIndex = 24;
			this.numMMStep.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numMMStep.ValueChanged += new System.EventHandler(this.numMMStep_ValueChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(214, 36);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(32, 13);
			this.label9.TabIndex = 23;
			this.label9.Text = "Step:";
			// 
			// numMMTo
			// 
			this.numMMTo.Location = new System.Drawing.Point(159, 32);
			this.numMMTo.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numMMTo.Name = "numMMTo";
			this.numMMTo.Size = new System.Drawing.Size(42, 20);
			this.numMMTo.TabIndex = 21;
			this.numMMTo.ValueChanged += new System.EventHandler(this.numMMTo_ValueChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(136, 36);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(23, 13);
			this.label10.TabIndex = 19;
			this.label10.Text = "To:";
			// 
			// numMMFrom
			// 
			this.numMMFrom.Location = new System.Drawing.Point(78, 32);
			this.numMMFrom.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numMMFrom.Name = "numMMFrom";
			this.numMMFrom.Size = new System.Drawing.Size(42, 20);
			this.numMMFrom.TabIndex = 22;
			this.numMMFrom.Value = new decimal(new int[] { 255, 0, 0, 0 });
			this.numMMFrom.ValueChanged += new System.EventHandler(this.numMMFrom_ValueChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(45, 36);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(33, 13);
			this.label11.TabIndex = 20;
			this.label11.Text = "From:";
			// 
			// numPPValue
			// 
			this.numPPValue.Location = new System.Drawing.Point(392, 6);
			this.numPPValue.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numPPValue.Name = "numPPValue";
			this.numPPValue.Size = new System.Drawing.Size(42, 20);
			this.numPPValue.TabIndex = 18;
			this.numPPValue.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numPPValue.ValueChanged += new System.EventHandler(this.numPPValue_ValueChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.BackColor = System.Drawing.SystemColors.Control;
			this.label7.Location = new System.Drawing.Point(317, 10);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(74, 13);
			this.label7.TabIndex = 17;
			this.label7.Text = "Current Value:";
			// 
			// numPPStep
			// 
			this.numPPStep.Location = new System.Drawing.Point(246, 6);
			this.numPPStep.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numPPStep.Name = "numPPStep";
			this.numPPStep.Size = new System.Drawing.Size(42, 20);
			this.numPPStep.TabIndex = 16;
			this.numPPStep.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numPPStep.ValueChanged += new System.EventHandler(this.numPPStep_ValueChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(214, 10);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(32, 13);
			this.label6.TabIndex = 15;
			this.label6.Text = "Step:";
			// 
			// numPPTo
			// 
			this.numPPTo.Location = new System.Drawing.Point(159, 6);
			this.numPPTo.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numPPTo.Name = "numPPTo";
			this.numPPTo.Size = new System.Drawing.Size(42, 20);
			this.numPPTo.TabIndex = 14;
			this.numPPTo.Value = new decimal(new int[] { 255, 0, 0, 0 });
			this.numPPTo.ValueChanged += new System.EventHandler(this.numPPStop_ValueChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(136, 10);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(23, 13);
			this.label5.TabIndex = 13;
			this.label5.Text = "To:";
			// 
			// numPPFrom
			// 
			this.numPPFrom.Location = new System.Drawing.Point(78, 6);
			this.numPPFrom.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
			this.numPPFrom.Name = "numPPFrom";
			this.numPPFrom.Size = new System.Drawing.Size(42, 20);
			this.numPPFrom.TabIndex = 14;
			this.numPPFrom.ValueChanged += new System.EventHandler(this.numPPStart_ValueChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(45, 10);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(33, 13);
			this.label4.TabIndex = 13;
			this.label4.Text = "From:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(13, 34);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "--";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(13, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 16);
			this.label2.TabIndex = 12;
			this.label2.Text = "++";
			// 
			// lbInfo
			// 
			this.lbInfo.AutoSize = true;
			this.lbInfo.IsShowText = false;
			this.lbInfo.Location = new System.Drawing.Point(347, 55);
			this.lbInfo.Name = "lbInfo";
			this.lbInfo.Prefix = "Length:";
			this.lbInfo.Size = new System.Drawing.Size(91, 13);
			this.lbInfo.TabIndex = 11;
			this.lbInfo.Text = "Length: 0x0 [Hex]";
			this.lbInfo.Value = new int[1];
			// 
			// chkCheckSum
			// 
			this.chkCheckSum.AutoSize = true;
			this.chkCheckSum.Location = new System.Drawing.Point(215, 55);
			this.chkCheckSum.Name = "chkCheckSum";
			this.chkCheckSum.Size = new System.Drawing.Size(81, 17);
			this.chkCheckSum.TabIndex = 9;
			this.chkCheckSum.Text = "Check Sum";
			this.chkCheckSum.UseVisualStyleBackColor = true;
			this.chkCheckSum.CheckedChanged += new System.EventHandler(this.chkCheckSum_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.panel3);
			this.groupBox1.Controls.Add(this.panel2);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(703, 134);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Quick Send - Binary";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Controls.Add(this.panel1);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(3, 16);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(502, 115);
			this.panel3.TabIndex = 3;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.txtQuickSend);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(502, 40);
			this.panel4.TabIndex = 13;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnReset);
			this.panel2.Controls.Add(this.btnCalc);
			this.panel2.Controls.Add(this.btnSend);
			this.panel2.Controls.Add(this.numRate);
			this.panel2.Controls.Add(this.btnEdit);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.cmbShowFormat);
			this.panel2.Controls.Add(this.btnSendRepeatly);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(505, 16);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(195, 115);
			this.panel2.TabIndex = 2;
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(11, 78);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(75, 23);
			this.btnReset.TabIndex = 12;
			this.btnReset.Text = "Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// ctlBinaryQuickSend
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.groupBox1);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.MinimumSize = new System.Drawing.Size(640, 140);
			this.Name = "ctlBinaryQuickSend";
			this.Size = new System.Drawing.Size(709, 140);
			((System.ComponentModel.ISupportInitialize)(this.numRate)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMMValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMMStep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMMTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMMFrom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPStep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPPFrom)).EndInit();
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
