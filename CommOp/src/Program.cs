/*
 * Gates startup of a WinForms app on registration: the registration check runs before the main
 * form, may show a registration dialog, and throws once an unregistered evaluation has expired,
 * which Main's empty catch absorbs so the app quietly exits.
 */
using System;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;

namespace CommOp
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Must run before Application.Run, so a thrown expiry skips the main form.
                CheckRegistration();

                Application.Run(new MainForm());
            }
            catch (Exception)
            {
            }
        }

        private static void CheckRegistration()
        {
            RegisterCheck.Install();

            bool fullRegisted = RegisterCheck.CheckFullRegistration();
            if (fullRegisted)
                return;

            if (!fullRegisted)
            {
                fullRegisted = RegisterCheck.CheckFullRegistration();
                if (fullRegisted)
                    return;

                RegisterForm frmRegister = new RegisterForm();
                // An OK result continues startup without checking registration again.
                if (frmRegister.ShowDialog() == DialogResult.OK)
                    return;
                else
                {
                    // A dialog not closed with OK still lets the app start while the evaluation
                    // has not expired.
                    if (!RegisterCheck.CheckExpiration())
                    {
                        string verMsg = string.Format("Evaluation Version Expired! Build {0}", HelpFunction.GetBuildVersion());
                        throw new Exception(verMsg);
                    }
                }
            }
        }
    }
}
