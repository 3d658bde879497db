/*
 * Fixed-size about box that fills a version label from HelpFunction.GetBuildVersion when it loads,
 * and hands the text of a clickable label to the system shell when that label is clicked. The OK
 * button closes the dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CommOp
{
    /// <summary>
    /// Summary description for AboutDialog.
    /// </summary>
    public class AboutDialog : Form
    {
        private System.Windows.Forms.Label WebAddress;
        private Button btnOK;
        private Label versionInfo;
        private Label lbVersion;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AboutDialog()
        {
            InitializeComponent();
        }

        private void WebAddress_Click(object sender, EventArgs e)
        {
            try
            {
                // The label text goes straight to the shell. If no handler can open it, a
                // Win32Exception is thrown; catching it and tracing the message keeps the dialog
                // open instead of crashing it.
                Process.Start(WebAddress.Text);
            }
            catch (Win32Exception win)
            {
                Trace.WriteLine(win.Message);
            }
        }

        private void AboutDialog_Load(object sender, EventArgs e)
        {
            // This replaces the designer placeholder "v". AutoSize lets the label grow to fit the
            // version string.
            lbVersion.Text = HelpFunction.GetBuildVersion();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // This releases designer components only on an explicit Dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnOK = new Button();
            versionInfo = new Label();
            WebAddress = new Label();
            lbVersion = new Label();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(209, 268);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 25);
            btnOK.TabIndex = 3;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // versionInfo
            // 
            versionInfo.AutoSize = true;
            versionInfo.BackColor = Color.Transparent;
            versionInfo.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            versionInfo.ForeColor = Color.DarkBlue;
            versionInfo.Location = new Point(276, 214);
            versionInfo.Name = "versionInfo";
            versionInfo.Size = new Size(193, 16);
            versionInfo.TabIndex = 4;
            versionInfo.Text = "Copyright © 2022 Northwind Tools";
            // 
            // WebAddress
            // 
            WebAddress.AutoSize = true;
            WebAddress.BackColor = Color.Transparent;
            WebAddress.Cursor = Cursors.Hand;
            WebAddress.Font = new Font("Arial", 9.75F, FontStyle.Italic | FontStyle.Bold |
                                                       FontStyle.Underline, GraphicsUnit.Point, 0);
            WebAddress.ForeColor = Color.DarkBlue;
            WebAddress.Location = new Point(279, 245);
            WebAddress.Name = "WebAddress";
            WebAddress.Size = new Size(197, 16);
            WebAddress.TabIndex = 0;
            WebAddress.Text = "https://www.vendor.example";
            WebAddress.Click += WebAddress_Click;
            // 
            // lbVersion
            // 
            lbVersion.AutoSize = true;
            lbVersion.BackColor = Color.Transparent;
            lbVersion.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbVersion.ForeColor = Color.DarkBlue;
            lbVersion.Location = new Point(296, 178);
            lbVersion.Name = "lbVersion";
            lbVersion.Size = new Size(16, 18);
            lbVersion.TabIndex = 5;
            lbVersion.Text = "v";
            // 
            // AboutDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.cover;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(499, 301);
            Controls.Add(lbVersion);
            Controls.Add(versionInfo);
            Controls.Add(btnOK);
            Controls.Add(WebAddress);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About Comm Operator";
            Load += AboutDialog_Load;
            ResumeLayout(false);
            PerformLayout();
        }


        #endregion
    }
}
