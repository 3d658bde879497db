/*
 * Read-only dialog that shows one byte buffer three ways, with its length and one checksum row per
 * checksum method. Setting Data refills every box at once. The form keeps no copy of the bytes, so
 * the view changes only when Data is set again.
 */
using System;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// Shows data in Text, Hex and Dec, its length and its checksum by each method.
    /// </summary>
    public class frmCalculator : Form
    {
        private CommOp.Data.Configuration mConfig;
        private TextBox txtText;
        private TextBox txtHex;
        private TextBox txtDec;
        private Label lbLength;
        private ListView lvCheckSum;
        private Button btnClose;

        public frmCalculator(CommOp.Data.Configuration config)
        {
            mConfig = config;
            InitializeComponent();
        }

        public CommonData Data
        {
            set
            {
                // A null CommonData or null Content is shown as an empty buffer, so the length
                // reads 0 and each checksum is taken over no bytes.
                byte[] bytes = (value == null || value.Content == null) ? new byte[0] : value.Content;
                txtText.Text = CommonData.GetViewString(bytes, emViewFormat.Text);
                txtHex.Text = CommonData.GetViewString(bytes, emViewFormat.Hex);
                txtDec.Text = CommonData.GetViewString(bytes, emViewFormat.Dec);
                // Both placeholders use the same argument, so 26 bytes gives "Length: 26 (0x1A)".
                lbLength.Text = string.Format("Length: {0} (0x{0:X})", bytes.Length);
                lvCheckSum.Items.Clear();
                // Rows are rebuilt from the enum values on every set, so each method defined in
                // emCheckSumMethod gets a row, with its result shown in hex.
                foreach (ByteLib.emCheckSumMethod method in System.Enum.GetValues(typeof(ByteLib.emCheckSumMethod)))
                    lvCheckSum.Items.Add(new ListViewItem(new string[] { method.ToString(), CommonData.GetViewString(ByteLib.CheckSum(bytes, method), emViewFormat.Hex) }));
            }
        }

        /// <summary>
        /// Adds a caption and a read-only box on one row at height y. The label sits 3 pixels lower
        /// to line up with the box text.
        /// </summary>
        private TextBox AddBox(string caption, int y)
        {
            Label label = new Label();
            label.Location = new System.Drawing.Point(12, y + 3);
            label.Size = new System.Drawing.Size(40, 13);
            label.Text = caption;
            TextBox box = new TextBox();
            box.ReadOnly = true;
            box.Location = new System.Drawing.Point(56, y);
            box.Size = new System.Drawing.Size(316, 20);
            this.Controls.Add(label);
            this.Controls.Add(box);
            return box;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.txtText = AddBox("Text:", 12);
            this.txtHex = AddBox("Hex:", 38);
            this.txtDec = AddBox("Dec:", 64);
            this.lbLength = new Label();
            this.lbLength.Location = new System.Drawing.Point(12, 92);
            this.lbLength.Size = new System.Drawing.Size(360, 13);
            this.lvCheckSum = new ListView();
            this.lvCheckSum.View = View.Details;
            this.lvCheckSum.FullRowSelect = true;
            this.lvCheckSum.Columns.Add("Check Sum", 180);
            this.lvCheckSum.Columns.Add("Value", 120);
            this.lvCheckSum.Location = new System.Drawing.Point(12, 112);
            this.lvCheckSum.Size = new System.Drawing.Size(360, 170);
            this.btnClose = new Button();
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(297, 290);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "Close";
            this.Controls.Add(this.lbLength);
            this.Controls.Add(this.lvCheckSum);
            this.Controls.Add(this.btnClose);
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 324);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Calculator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
