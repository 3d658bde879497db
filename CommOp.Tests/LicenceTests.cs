/*
 * Tests the registration and evaluation checks against a record file kept in a fresh temp folder.
 * The constructor points RegisterCheck.RecordFile at that folder, and Dispose restores the
 * previous path and deletes the folder. xUnit builds a new instance for each test, so every test
 * starts with no record.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CommOp;
using Xunit;

namespace CommOp.Tests
{
    public class LicenceTests : IDisposable
    {
        private readonly string savedRecord = RegisterCheck.RecordFile;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "CommOpLicence" + Guid.NewGuid().ToString("N"));

        public LicenceTests()
        {
            RegisterCheck.RecordFile = Path.Combine(dir, "CommOp.reg");
        }

        public void Dispose()
        {
            RegisterCheck.RecordFile = savedRecord;
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        [Fact]
        public void IsCorrectRefusesAKey()
        {
            Assert.False(ProductInfo.IsCorrect("ABCD-EFGH-1234-5678"));
        }

        [Fact]
        public void RegisterWithAKeyStoresNothing()
        {
            // Install writes the record; its text is kept to show afterwards that the refused key
            // changed nothing.
            RegisterCheck.Install();
            string record = File.ReadAllText(RegisterCheck.RecordFile);
            using (RegisterForm form = new RegisterForm())
            {
                form.Show();
                form.Controls["txtKey"].Text = "ABCD-EFGH-1234-5678";
                ((Button)form.Controls["btnRegister"]).PerformClick();
                // Runs pending window messages before the form's state is checked.
                Application.DoEvents();
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.Equal("The key was refused.", form.Controls["lbInfo"].Text);
                // A record just installed shows the full 30-day period on the try button.
                Assert.Contains("30 days left", form.Controls["btnTry"].Text);
            }
            Assert.Equal(record, File.ReadAllText(RegisterCheck.RecordFile));
        }

        [Fact]
        public void NoStoredKeyIsNoFullRegistration()
        {
            // There is no full registration, either before the record file exists or after
            // Install.
            Assert.False(RegisterCheck.CheckFullRegistration());
            RegisterCheck.Install();
            Assert.False(RegisterCheck.CheckFullRegistration());
        }

        [Fact]
        public void EvaluationEndsAfterThePeriod()
        {
            RegisterCheck.Install();
            Assert.True(RegisterCheck.CheckExpiration());

            // Writes a stamp one day older than the evaluation period, in round-trip format;
            // Install must then leave it in place for the expiry check to fail.
            File.WriteAllText(RegisterCheck.RecordFile, DateTime.Now.AddDays(-RegisterCheck.EvaluationDays - 1).ToString("o"));
            RegisterCheck.Install();
            Assert.False(RegisterCheck.CheckExpiration());
        }

        [Fact]
        public void AboutAndSplashShowTheBuildVersion()
        {
            // Both forms must show a background image and the build version in lbVersion.
            foreach (Form form in new Form[] { new AboutDialog(), new frmSplashScreen() })
            {
                using (form)
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.NotNull(form.BackgroundImage);
                    Assert.Equal(HelpFunction.GetBuildVersion(), form.Controls["lbVersion"].Text);
                }
            }
        }
    }
}
