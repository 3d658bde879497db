/*
 * Terminal-style panel: every key press in the text box becomes its own CommonData item raised
 * through Send, with no buffering into lines. Sending is switched by a flag the owner sets through
 * IsSendEnable, not by a button. ControlData carries only the Add to List tick.
 */
using System;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// A terminal: each key typed is sent at once; Enter sends the CR setting of the options.
    /// </summary>
    public class ctlTermianlQuickSend : ctlQuickSend
    {
        private GroupBox groupBox1;
        private TextBox txtTerminal;
        private Panel panel1;
        private CheckBox chkAddToList;
        private Button btnClear;
        /// <summary>
        /// Starts false, so typing has no effect until the owner enables sending.
        /// </summary>
        private bool mIsSendEnable = false;
        private static int SendDataCount = 0;

        public ctlTermianlQuickSend()
        {
            InitializeComponent();
        }

        public override BaseData ControlData
        {
            get
            {
                TerminalQuickSendControlData data = new TerminalQuickSendControlData();
                data.AddToList = chkAddToList.Checked;
                return data;
            }
            set
            {
                TerminalQuickSendControlData data = value as TerminalQuickSendControlData;
                if (data != null)
                    chkAddToList.Checked = data.AddToList;
            }
        }

        public override bool IsSendEnable
        {
            get { return mIsSendEnable; }
            set { mIsSendEnable = value; }
        }

        public override bool AddToSendDataList
        {
            get { return chkAddToList.Checked; }
            set { chkAddToList.Checked = value; }
        }

        public override void Init(BaseData data)
        {
            ControlData = data;
        }

        private void txtTerminal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys typed while sending is disabled are neither shown nor sent.
            if (!mIsSendEnable)
            {
                e.Handled = true;
                return;
            }
            // e.Handled stays false on this path, so the typed character also appears in the box.
            CommonData data = new CommonData();
            // The key is converted with the options' CR string as its line-break setting.
            data.Content = CommonData.GetBytesFromTextString(e.KeyChar.ToString(), mConfig.Options.GetCRString());
            if (Config.Options.UseTimeStamp)
                data.Comments = DateTime.Now.ToLongTimeString();
            // Static, so every terminal panel shares it; the first key press is named Send00000.
            data.Name = string.Format("Send{0:D5}", SendDataCount++);
            Send(this, new SendDataEventArgs(data));
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clears only the display. Nothing already sent is affected.
            txtTerminal.Clear();
        }

        private void chkAddToList_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.Options.IsAddToList = chkAddToList.Checked;
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.txtTerminal = new TextBox();
            this.panel1 = new Panel();
            this.chkAddToList = new CheckBox();
            this.btnClear = new Button();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.txtTerminal.Dock = DockStyle.Fill;
            this.txtTerminal.Multiline = true;
            this.txtTerminal.ScrollBars = ScrollBars.Vertical;
            this.txtTerminal.Name = "txtTerminal";
            this.txtTerminal.KeyPress += new KeyPressEventHandler(this.txtTerminal_KeyPress);
            this.btnClear.Location = new System.Drawing.Point(11, 0);
            this.btnClear.Size = new System.Drawing.Size(105, 23);
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.chkAddToList.Location = new System.Drawing.Point(11, 28);
            this.chkAddToList.Size = new System.Drawing.Size(105, 17);
            this.chkAddToList.Text = "Add to List";
            this.chkAddToList.CheckedChanged += new EventHandler(this.chkAddToList_CheckedChanged);
            this.panel1.Controls.Add(this.btnClear);
            this.panel1.Controls.Add(this.chkAddToList);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Size = new System.Drawing.Size(125, 78);
            this.groupBox1.Controls.Add(this.txtTerminal);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Text = "Quick Send - Terminal";
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(640, 103);
            this.Name = "ctlTermianlQuickSend";
            this.Size = new System.Drawing.Size(648, 103);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
