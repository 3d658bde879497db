/*
 * Dialog with a single name box. ItemName passes text in and out unchanged, without trimming, and
 * OK or Cancel close the dialog through their DialogResult.
 */
using System.Windows.Forms;

namespace CommOp.Controls
{
    /// <summary>
    /// Asks for a new name.
    /// </summary>
    public class frmRenameListItem : Form
    {
        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public frmRenameListItem()
        {
            InitializeComponent();
        }

        public string ItemName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }

        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.txtName.Location = new System.Drawing.Point(12, 12);
            this.txtName.Size = new System.Drawing.Size(238, 20);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(94, 42);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 42);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(264, 76);
            this.Controls.AddRange(new Control[] { this.txtName, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Rename";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
