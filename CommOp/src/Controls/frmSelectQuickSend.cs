/*
 * Dialog that offers every quick send panel type in a drop-down list and takes an optional name;
 * after OK the caller reads TypeSelected and ItemName.
 */
using System;
using System.Windows.Forms;

namespace CommOp.Controls
{
    /// <summary>
    /// Asks for the type and the name of a new quick send panel.
    /// </summary>
    public class frmSelectQuickSend : Form
    {
        public enum SelectQuickSendType { Standard, Terminal, NCD, Customized, Binary, CopyCurrent, Http, I2C }

        private ComboBox cmbType;
        private TextBox txtName;
        private Label label1;
        private Label label2;
        private Button btnOK;
        private Button btnCancel;

        public frmSelectQuickSend()
        {
            InitializeComponent();
            // Enum.GetNames lists names in value order, so combo index i is enum value i, which
            // the casts in TypeSelected rely on.
            cmbType.Items.AddRange(System.Enum.GetNames(typeof(SelectQuickSendType)));
            cmbType.SelectedIndex = 0;
        }

        public SelectQuickSendType TypeSelected
        {
            get { return (SelectQuickSendType)cmbType.SelectedIndex; }
            set { cmbType.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// The name typed, or the type's name when none is.
        /// </summary>
        public string ItemName
        {
            // Whitespace-only text counts as empty: a blank name with Terminal selected gives
            // "Terminal", and "  Panel1 " gives "Panel1".
            get { return txtName.Text.Trim().Length > 0 ? txtName.Text.Trim() : TypeSelected.ToString(); }
        }

        private void InitializeComponent()
        {
            this.cmbType = new ComboBox();
            this.txtName = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.Text = "Type:";
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.Location = new System.Drawing.Point(70, 12);
            this.cmbType.Size = new System.Drawing.Size(180, 21);
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.Text = "Name:";
            this.txtName.Location = new System.Drawing.Point(70, 40);
            this.txtName.Size = new System.Drawing.Size(180, 20);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(94, 72);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 72);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(264, 106);
            this.Controls.AddRange(new Control[] { this.label1, this.cmbType, this.label2, this.txtName, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Quick Send Panel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
