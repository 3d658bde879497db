/*
 * Feeds bytes to a standard log window that sits in a shown form, as if they were received from or
 * sent over a link, and checks what the window shows and what it writes to a log file. The
 * constructor gives each test a fresh form, window and configuration. Dispose removes the
 * temporary log folder. Several tests change options on the configuration after it has been
 * assigned to the window, so the window is expected to read its settings as each block arrives.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CommOp;
using CommOp.Controls;
using CommOp.Data;
using Xunit;

namespace CommOp.Tests
{
    [Collection("WinForms")]
    public class LogWindowTests : IDisposable
    {
        private readonly Form mHost = new Form();
        private readonly ctlStandardLogWindow mLog = new ctlStandardLogWindow();
        private readonly Configuration mConfig = new Configuration();
        /// <summary>
        /// The GUID makes the folder unique for each test instance, so no two runs share a log
        /// file; Dispose deletes the folder and its contents.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "logwin" + Guid.NewGuid().ToString("N"));

        public LogWindowTests()
        {
            // Lines break on the timeout and not on CR unless a test switches this, so data
            // received within the timeout continues the current line.
            mConfig.LogWindowOptions.LineBreakOnTimeout = true;
            mConfig.LogWindowOptions.LineBreakOnCarriageReturn = false;
            mConfig.LogFile.LogFolder = mFolder;
            mConfig.LogFile.LogFileName = "test.log";
            mLog.Config = mConfig;
            mHost.Controls.Add(mLog);
            // Showing the form creates the control's window before any data is passed to it.
            mHost.Show();
        }

        public void Dispose()
        {
            mHost.Dispose();
            if (Directory.Exists(mFolder))
                Directory.Delete(mFolder, true);
        }

        private void Receive(string text)
        {
            mLog.OnDataReceived(new DataReceivedEventArgs(Encoding.ASCII.GetBytes(text)));
        }

        private void Sent(string text)
        {
            mLog.OnDataSent(Encoding.ASCII.GetBytes(text));
        }

        [Fact]
        public void LineModeShowsDataWithPrompts()
        {
            Receive("hello");
            Sent("ping");
            Receive("pong");
            // A received block that follows other output is expected to begin after an empty line;
            // a sent block goes straight onto its own line with its prompt.
            Assert.Equal(new[] { "", "Recv: hello", "Sent: ping", "", "Recv: pong" }, mLog.GetLines());
        }

        [Fact]
        public void RawModeShowsOnlyTheData()
        {
            // Raw mode is set after construction: the data shows with no prompts or line breaks,
            // and the status message adds nothing.
            mConfig.LogWindowOptions.ViewMode = LogWindowOptions.emViewMode.RawMode;
            Receive("hello");
            Sent("ping");
            mLog.OnMessage(this, new MessageArgs("status"));
            Assert.Equal("helloping", mLog.GetText());
        }

        [Fact]
        public void LinesBreakOnTheCrSetting()
        {
            mConfig.LogWindowOptions.LineBreakOnTimeout = false;
            mConfig.LogWindowOptions.LineBreakOnCarriageReturn = true;
            mConfig.ViewStatus.ViewFormat = emViewFormat.Hex;
            mConfig.Options.CRstring = "0D 0A";
            // A lone LF is no line end under the CR LF setting.
            Receive("a\nb\r\nc");
            // Traced in hex, "a\nb\r\nc" gives 61 0A 62 0D 0A and then 63; only the full 0D 0A
            // pair ends a line, so "63" starts the second line.
            Assert.Equal(new[] { "61 0A 62 0D 0A", "63" }, mLog.GetLines());
        }

        [Fact]
        public void ShownTextGoesToTheLogFileWhileLogging()
        {
            Receive("before");
            // Text shown before StartLogging and after StopLogging must not reach the file.
            mLog.StartLogging();
            Receive("hello");
            Sent("ping");
            mLog.StopLogging();
            Receive("after");
            string path = Path.Combine(mFolder, "test.log");
            // "hello" follows "before" within the line break timeout, so it gets no prompt.
            Assert.Equal("hello\r\nSent: ping\r\n", File.ReadAllText(path));
            // Without LogToNewFile the next run appends to the same file.
            mLog.StartLogging();
            Sent("again");
            // When LogToNewFile is off, the second run keeps the plain file name in the log
            // folder.
            Assert.Equal(path, mLog.LogFilePath);
            Assert.Equal("hello\r\nSent: ping\r\n\r\nSent: again\r\n", File.ReadAllText(path));
        }

        [Fact]
        public void LogToNewFileStartsADatedFile()
        {
            mConfig.LogFile.LogToNewFile = true;
            mLog.StartLogging();
            Sent("ping");
            string name = Path.GetFileName(mLog.LogFilePath);
            // The expected name puts an eight-digit group and a six-digit group between the base
            // name and the extension, and the plain "test.log" is never created.
            Assert.Matches(@"^test_\d{8}_\d{6}\.log$", name);
            Assert.Equal("Sent: ping\r\n", File.ReadAllText(mLog.LogFilePath));
            Assert.False(File.Exists(Path.Combine(mFolder, "test.log")));
        }
    }
}
