/*
 * A text box that holds a file path, with a browse button that opens a file dialog and writes the
 * chosen path back into the box.
 */
using System;
using System.Windows.Forms;

namespace CommOp.Controls
{
    /// <summary>
    /// A file path with a browse button.
    /// </summary>
    public class ctlFilename : UserControl
    {
        private TextBox txtFilename;
        private Button btnBrowse;

        public ctlFilename()
        {
            InitializeComponent();
        }

        public string Filename
        {
            get { return txtFilename.Text; }
            // A null value is stored as an empty string.
            set { txtFilename.Text = value ?? ""; }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current path. Cancelling it leaves Filename unchanged.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = Filename;
            if (dlg.ShowDialog() == DialogResult.OK)
                Filename = dlg.FileName;
        }

        private void InitializeComponent()
        {
            this.txtFilename = new TextBox();
            this.btnBrowse = new Button();
            this.SuspendLayout();
            this.txtFilename.Dock = DockStyle.Fill;
            this.btnBrowse.Dock = DockStyle.Right;
            this.btnBrowse.Size = new System.Drawing.Size(30, 20);
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.Controls.Add(this.txtFilename);
            this.Controls.Add(this.btnBrowse);
            this.Name = "ctlFilename";
            this.Size = new System.Drawing.Size(300, 22);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
