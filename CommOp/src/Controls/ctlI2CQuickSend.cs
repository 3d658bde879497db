/*
 * Panel for one I2C transfer. The Send click checks the write text as hex, builds an I2CData from
 * the address, the write bytes and the read length, and raises Send with it. ControlData moves the
 * same four values to and from an I2CQuickSendControlData and ignores values of any other type.
 */
using System;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// One I2C transfer: the hex bytes are written to the 7-bit address, then Read Length bytes
    /// are read back when it is above 0.
    /// </summary>
    public class ctlI2CQuickSend : ctlQuickSend
    {
        private GroupBox groupBox1;
        private Label label1;
        private Label label2;
        private Label label3;
        private NumericUpDown numAddress;
        private TextBox txtWrite;
        private NumericUpDown numReadLength;
        private Panel panel1;
        private Button btnSend;
        private CheckBox chkAddToList;
        /// <summary>
        /// Static, so every I2C panel shares it; names go Send00000, Send00001 and so on across
        /// panels.
        /// </summary>
        private static int SendDataCount = 0;

        public ctlI2CQuickSend()
        {
            InitializeComponent();
        }

        public override BaseData ControlData
        {
            get
            {
                I2CQuickSendControlData data = new I2CQuickSendControlData();
                data.AddToList = chkAddToList.Checked;
                // The byte cast keeps the value, because numAddress is capped at 0x7F.
                data.Address = (byte)numAddress.Value;
                data.WriteData = txtWrite.Text;
                data.ReadLength = (int)numReadLength.Value;
                return data;
            }
            set
            {
                I2CQuickSendControlData data = value as I2CQuickSendControlData;
                if (data != null)
                {
                    chkAddToList.Checked = data.AddToList;
                    // NumericUpDown throws ArgumentOutOfRangeException when given a stored value
                    // outside its range: above 0x7F here, or above 255 for the read length.
                    numAddress.Value = data.Address;
                    txtWrite.Text = data.WriteData;
                    numReadLength.Value = data.ReadLength;
                }
            }
        }

        public override bool IsSendEnable
        {
            get { return btnSend.Enabled; }
            set { btnSend.Enabled = value; }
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

        private void btnSend_Click(object sender, EventArgs e)
        {
            // On bad hex nothing is sent. The check gives the start and length of the bad text,
            // and that span is selected so the user sees what to correct.
            HelpFunction.ValidateResult result = HelpFunction.CheckInput(txtWrite.Text, emViewFormat.Hex);
            if (!result.IsValid)
            {
                MessageBox.Show("Wrong input data, please correct the selected text.");
                txtWrite.Select(result.StartPosition, result.Length);
                return;
            }
            I2CData data = new I2CData();
            data.Address = (byte)numAddress.Value;
            data.Content = CommonData.GetBytesFromHexString(txtWrite.Text);
            // numReadLength tops out at 255, so the cast keeps the value. A length of 0 makes the
            // transfer write-only, because IsRead follows from it.
            data.ReadDataLength = (byte)numReadLength.Value;
            data.IsRead = data.ReadDataLength > 0;
            if (Config.Options.UseTimeStamp)
                data.Comments = DateTime.Now.ToLongTimeString();
            data.Name = string.Format("Send{0:D5}", SendDataCount++);
            Send(this, new SendDataEventArgs(data));
        }

        private void chkAddToList_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.Options.IsAddToList = chkAddToList.Checked;
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.numAddress = new NumericUpDown();
            this.txtWrite = new TextBox();
            this.numReadLength = new NumericUpDown();
            this.panel1 = new Panel();
            this.btnSend = new Button();
            this.chkAddToList = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numReadLength)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(8, 22);
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.Text = "Address (Hex):";
            this.numAddress.Hexadecimal = true;
            this.numAddress.Maximum = 0x7F;
            this.numAddress.Location = new System.Drawing.Point(100, 19);
            this.numAddress.Size = new System.Drawing.Size(60, 20);
            this.label2.Location = new System.Drawing.Point(180, 22);
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.Text = "Read Length:";
            this.numReadLength.Maximum = 255;
            this.numReadLength.Location = new System.Drawing.Point(262, 19);
            this.numReadLength.Size = new System.Drawing.Size(60, 20);
            this.label3.Location = new System.Drawing.Point(8, 50);
            this.label3.Size = new System.Drawing.Size(90, 13);
            this.label3.Text = "Write (Hex):";
            this.txtWrite.Location = new System.Drawing.Point(100, 47);
            this.txtWrite.Size = new System.Drawing.Size(380, 20);
            this.btnSend.Location = new System.Drawing.Point(11, 0);
            this.btnSend.Size = new System.Drawing.Size(105, 23);
            this.btnSend.Text = "&Send";
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            this.chkAddToList.Location = new System.Drawing.Point(11, 28);
            this.chkAddToList.Size = new System.Drawing.Size(105, 17);
            this.chkAddToList.Text = "Add to List";
            this.chkAddToList.CheckedChanged += new EventHandler(this.chkAddToList_CheckedChanged);
            this.panel1.Controls.Add(this.btnSend);
            this.panel1.Controls.Add(this.chkAddToList);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Size = new System.Drawing.Size(125, 78);
            this.groupBox1.Controls.AddRange(new Control[] { this.label1, this.numAddress, this.label2, this.numReadLength, this.label3, this.txtWrite, this.panel1 });
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Text = "Quick Send - I2C";
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(640, 103);
            this.Name = "ctlI2CQuickSend";
            this.Size = new System.Drawing.Size(648, 103);
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numReadLength)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
