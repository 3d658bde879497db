/*
 * Shows a dialog that closes with OK once RegisterCheck.Register accepts the typed key; a refused
 * key keeps it open and shows a refusal message. Buy opens ProductInfo.DefaultBuyUrl, and the
 * evaluate button closes the dialog with Cancel through CancelButton. The days left are read once,
 * when the form is built.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CommOp
{
    /// <summary>
    /// 注册窗口: key entry, Buy, and going on with the evaluation.
    /// </summary>
    public class RegisterForm : Form
    {
        private Label lbKey;
        private TextBox txtKey;
        private Label lbInfo;
        private Button btnRegister;
        private Button btnBuy;
        private Button btnTry;

        public RegisterForm()
        {
            InitializeComponent();
            int days = RegisterCheck.DaysLeft();
            lbInfo.Text = days > 0 ? string.Format("Evaluation: {0} day(s) left.", days) : "The evaluation period has expired.";
            // After expiry, days is 0, so the button reads "(0 days left)".
            btnTry.Text = string.Format("&Evaluate ({0} days left)", days);
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // Register stores the key itself, and setting DialogResult to OK closes the modal
            // dialog.
            if (RegisterCheck.Register(txtKey.Text.Trim()))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            lbInfo.Text = "The key was refused.";
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(ProductInfo.DefaultBuyUrl);
            }
            catch (Win32Exception win)
            {
                Trace.WriteLine(win.Message);
            }
        }

        private void InitializeComponent()
        {
            lbKey = new Label();
            txtKey = new TextBox();
            lbInfo = new Label();
            btnRegister = new Button();
            btnBuy = new Button();
            btnTry = new Button();
            SuspendLayout();
            lbKey.AutoSize = true;
            lbKey.Location = new Point(12, 15);
            lbKey.Name = "lbKey";
            lbKey.Text = "Registration key:";
            txtKey.Location = new Point(110, 12);
            txtKey.Name = "txtKey";
            txtKey.Size = new Size(260, 20);
            txtKey.TabIndex = 0;
            lbInfo.AutoSize = true;
            lbInfo.Location = new Point(12, 45);
            lbInfo.Name = "lbInfo";
            btnRegister.Location = new Point(12, 75);
            btnRegister.Name = "btnRegister";
            btnRegister.Size = new Size(90, 25);
            btnRegister.TabIndex = 1;
            btnRegister.Text = "&Register";
            btnRegister.Click += btnRegister_Click;
            btnBuy.Location = new Point(108, 75);
            btnBuy.Name = "btnBuy";
            btnBuy.Size = new Size(90, 25);
            btnBuy.TabIndex = 2;
            btnBuy.Text = "&Buy";
            btnBuy.Click += btnBuy_Click;
            btnTry.DialogResult = DialogResult.Cancel;
            btnTry.Location = new Point(204, 75);
            btnTry.Name = "btnTry";
            btnTry.Size = new Size(166, 25);
            btnTry.TabIndex = 3;
            AcceptButton = btnRegister;
            CancelButton = btnTry;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 112);
            Controls.Add(lbKey);
            Controls.Add(txtKey);
            Controls.Add(lbInfo);
            Controls.Add(btnRegister);
            Controls.Add(btnBuy);
            Controls.Add(btnTry);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RegisterForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Register Comm Operator";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
