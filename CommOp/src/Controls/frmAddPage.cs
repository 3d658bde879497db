/*
 * Dialog that asks for a page name, prefilled with a default, and enables OK only while the name
 * has some non-space text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommOp.Controls
{
    /// <summary>
    /// Asks for the name of a new send list page.
    /// </summary>
    public class frmAddPage : Form
    {
        private Label label1;
        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public frmAddPage()
        {
            InitializeComponent();
        }

        public string PageName
        {
            // Trimmed on read, so "  Log  " returns "Log"; the setter stores the value unchanged.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = PageName.Length > 0;
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            txtName = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new Point(12, 15);
            label1.Text = "Page name:";
            txtName.Location = new Point(85, 12);
            txtName.Size = new Size(190, 20);
            txtName.Text = "Page1";
            txtName.TextChanged += new EventHandler(txtName_TextChanged);
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(119, 45);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(200, 45);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(287, 80);
            Controls.AddRange(new Control[] { label1, txtName, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "New Page";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
