/*
 * Three three-state check boxes for RTS, DTR and Break. Each property reads and writes its box's
 * CheckState directly, and the control keeps no other copy of the values.
 */
using System.Windows.Forms;

namespace CommOp.Controls
{
    /// <summary>
    /// The serial lines to set: checked sets the line, unchecked clears it, indeterminate leaves
    /// it as it is.
    /// </summary>
    public class ctlComStatus : UserControl
    {
        private CheckBox chkRts;
        private CheckBox chkDtr;
        private CheckBox chkBreak;

        public ctlComStatus()
        {
            InitializeComponent();
        }

        public CheckState RtsEnable
        {
            get { return chkRts.CheckState; }
            set { chkRts.CheckState = value; }
        }

        public CheckState DtrEnable
        {
            get { return chkDtr.CheckState; }
            set { chkDtr.CheckState = value; }
        }

        public CheckState BreakStatus
        {
            get { return chkBreak.CheckState; }
            set { chkBreak.CheckState = value; }
        }

        /// <summary>
        /// ThreeState is set on every box, so Indeterminate can be set and read back as well as
        /// Checked and Unchecked.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkRts = new CheckBox();
            this.chkDtr = new CheckBox();
            this.chkBreak = new CheckBox();
            this.SuspendLayout();
            this.chkRts.ThreeState = true;
            this.chkRts.Location = new System.Drawing.Point(8, 4);
            this.chkRts.Size = new System.Drawing.Size(60, 17);
            this.chkRts.Text = "RTS";
            this.chkDtr.ThreeState = true;
            this.chkDtr.Location = new System.Drawing.Point(78, 4);
            this.chkDtr.Size = new System.Drawing.Size(60, 17);
            this.chkDtr.Text = "DTR";
            this.chkBreak.ThreeState = true;
            this.chkBreak.Location = new System.Drawing.Point(148, 4);
            this.chkBreak.Size = new System.Drawing.Size(70, 17);
            this.chkBreak.Text = "Break";
            this.Controls.Add(this.chkRts);
            this.Controls.Add(this.chkDtr);
            this.Controls.Add(this.chkBreak);
            this.Name = "ctlComStatus";
            this.Size = new System.Drawing.Size(230, 26);
            this.ResumeLayout(false);
        }
    }
}
