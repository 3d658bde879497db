using System;
using System.IO;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp.Controls
{
    /// <summary>
    /// Base of the log windows: the text calls MainForm makes, and the log file that gets each
    /// shown text while logging is on.
    /// </summary>
    public class ctlLogWindow : ctlBase
    {
        private string mLogFilePath = null;

        public virtual void Clear()
        {
        }

        public virtual string GetText()
        {
            return "";
        }

        public virtual void SetContentText(string txt)
        {
        }

        public virtual string[] GetLines()
        {
            return new string[0];
        }

        public virtual void Copy()
        {
        }

        public bool IsLogging
        {
            get { return mLogFilePath != null; }
        }

        /// <summary>
        /// The file being written, or null while logging is off.
        /// </summary>
        public string LogFilePath
        {
            get { return mLogFilePath; }
        }

        /// <summary>
        /// Logs to LogFolder\LogFileName, appending; with LogToNewFile every start writes a new
        /// file whose name carries the date and time, for example CommOp_20240131_154502.log.
        /// </summary>
        public void StartLogging()
        {
            LogFileOptions options = mConfig.LogFile;
            string name = options.LogFileName;
            if (options.LogToNewFile)
                name = Path.GetFileNameWithoutExtension(name) + DateTime.Now.ToString("_yyyyMMdd_HHmmss") + Path.GetExtension(name);
            try
            {
                Directory.CreateDirectory(options.LogFolder);
                mLogFilePath = Path.Combine(options.LogFolder, name);
            }
            catch (Exception ex)
            {
                // A folder that cannot be made leaves logging off and says why in the log.
                mLogFilePath = null;
                OnMessage(this, new MessageArgs("Log file: " + ex.Message));
            }
        }

        public void StopLogging()
        {
            mLogFilePath = null;
        }

        protected void Log(string text)
        {
            if (mLogFilePath != null)
                File.AppendAllText(mLogFilePath, text);
        }

        /// <summary>
        /// The data in the view format; in Text each code 0..127 shows as its ASCII symbol says:
        /// its symbol string, nothing, or the character.
        /// </summary>
        protected string GetViewString(byte[] data)
        {
            if (mConfig.ViewStatus.ViewFormat != emViewFormat.Text)
                return CommonData.GetViewString(data, mConfig.ViewStatus.ViewFormat);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in data)
            {
                AsciiSymbol symbol = b < mConfig.AsciiSymbols.Length ? mConfig.AsciiSymbols[b].Symbol : null;
                if (symbol == null || !symbol.UseSymbol)
                    sb.Append(CommonData.GetViewString(new byte[] { b }, emViewFormat.Text));
                else if (!symbol.ShowNothing)
                    sb.Append(symbol.Symbol);
            }
            return sb.ToString();
        }

        protected void ScrollToEndOfTextBox(RichTextBox textBox)
        {
            textBox.SelectionStart = textBox.TextLength;
            textBox.ScrollToCaret();
        }
    }
}
