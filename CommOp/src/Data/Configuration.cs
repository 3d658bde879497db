/*
 * Settings types that are all reachable from Configuration and all marked Serializable, so Save
 * and Load write and read them as one BinaryFormatter object graph. Field initializers supply
 * every default, so a new Configuration is a complete default setup, and Load falls back to one
 * when reading fails. Options also turns its hex line-end setting into the characters that are
 * sent.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CommOp.Data
{
    [Serializable]
    public class Options
    {
        /// <summary>
        /// In .NET time format strings "hh" is the 12-hour clock.
        /// </summary>
        public string TimeFormat = "hh:mm:ss";
        public ByteLib.emCheckSumMethod CheckSumMethod = ByteLib.emCheckSumMethod.Sum;
        /// <summary>
        /// Holds hex byte text rather than the characters themselves; GetCRString converts it.
        /// </summary>
        public string CRstring = "0D 0A";
        public string CustomizedCRString = "0D 0A";
        public bool HasPacingBetweenBytes = false;
        public int PacingBetweenBytes = 0;
        public string PerlInterperterPath = "perl";
        public string RubyInterperterPath = "ruby";
        public string PythonInterperterPath = "python3";
        public int AutoSendInterval = 1000;
        public bool UseTimeStamp = false;
        public bool IsCheckSum = false;
        public bool IsAddToList = false;
        public bool IsClearContent = false;
        public bool IsAddCR = false;
        public int QuickSendRepeatRate = 1;
        public bool IsSendListLoop = false;
        public int SendListRepeatRate = 0;
        public int SendListInterval = 1;
        public int SendListIntervalUnit = 1;

        /// <summary>
        /// The line end the CR setting's hex bytes stand for, for example "0D 0A" gives "\r\n".
        /// </summary>
        public string GetCRString()
        {
            // Parses the hex tokens, then reads each byte back as one Latin-1 character, so "0D"
            // alone gives "\r". An invalid token in CRstring lets the parse exception reach the
            // caller.
            return CommonData.GetViewString(CommonData.GetBytesFromHexString(CRstring), emViewFormat.Text);
        }
    }

    [Serializable]
    public class LogWindowOptions
    {
        public enum emViewMode { RawMode, LineMode }

        public emViewMode ViewMode = emViewMode.LineMode;
        public bool LineBreakOnTimeout = true;
        public int TimeOutForLineBreak = 500;
        public bool LineBreakOnCarriageReturn = true;
        public Color ColorForSentText = Color.Blue;
        public Color ColorForRecText = Color.Black;
        public Color ColorForStatusText = Color.Green;
        public string SentPrompt = "Sent: ";
        public string RecPrompt = "Recv: ";
        public string StatusPrompt = "Status: ";
        public bool ShowStatusInformation = true;
        public bool ShowVisibleAscIICodeOnly = false;
    }

    [Serializable]
    public class LogFileOptions
    {
        /// <summary>
        /// Evaluated when the object is constructed, so the default is a Log subfolder of whatever
        /// GetCurrentPath returns at that moment.
        /// </summary>
        public string LogFolder = Path.Combine(HelpFunction.GetCurrentPath(), "Log");
        public string LogFileName = "CommOp.log";
        public bool LogAutomatically = false;
        public bool LogToNewFile = false;
    }

    [Serializable]
    public class WebInterfaceOptions
    {
        public int Port = 8080;
    }

    [Serializable]
    public class ViewStatus
    {
        public emViewFormat ViewFormat = emViewFormat.Text;
        public bool IsShowTime = false;
        public bool IsShowSendData = true;
        public bool IsShowDataSource = false;
    }

    /// <summary>
    /// How the log window shows one ASCII code: its symbol string, nothing, or the character.
    /// </summary>
    [Serializable]
    public class AsciiSymbol
    {
        public string Symbol = "";
        public bool UseSymbol = false;
        public bool ShowNothing = false;
    }

    [Serializable]
    public class AsciiData
    {
        /// <summary>
        /// The ASCII code this entry describes, equal to its index in Configuration.AsciiSymbols.
        /// </summary>
        public int id;
        public AsciiSymbol Symbol = new AsciiSymbol();

        public AsciiData(int id)
        {
            this.id = id;
        }
    }

    /// <summary>
    /// Everything the screens keep between runs; saved as CommOp.cfg next to the program.
    /// </summary>
    [Serializable]
    public class Configuration
    {
        public Options Options = new Options();
        public LogWindowOptions LogWindowOptions = new LogWindowOptions();
        public LogFileOptions LogFile = new LogFileOptions();
        public WebInterfaceOptions WebInterfaceOption = new WebInterfaceOptions();
        public ViewStatus ViewStatus = new ViewStatus();
        /// <summary>
        /// No initializer, so a new Configuration holds null here; the same is true of
        /// QuickSendPanels.
        /// </summary>
        public LinkData QuickLink;
        public BaseList SendDataList = new BaseList();
        public ArrayList TabDataList = new ArrayList();
        public ArrayList FileTagList = new ArrayList();
        public string DefaultCopFileFolder = HelpFunction.GetDefaultCopFolder();
        public string DefaultSendDataListFolder = HelpFunction.GetDefaultSdsFolder();
        public BaseData QuickSendPanels;
        public BaseList AutoSendRules = new BaseList();
        public AsciiData[] AsciiSymbols = CreateAsciiSymbols();

        /// <summary>
        /// Builds one entry for each 7-bit ASCII code from 0 to 127. Each starts with an empty
        /// Symbol and with UseSymbol and ShowNothing false.
        /// </summary>
        private static AsciiData[] CreateAsciiSymbols()
        {
            AsciiData[] symbols = new AsciiData[128];
            for (int i = 0; i < symbols.Length; i++)
                symbols[i] = new AsciiData(i);
            return symbols;
        }

        public static string GetConfigPath()
        {
            return Path.Combine(HelpFunction.GetCurrentPath(), ProductInfo.CONFIG_FILE);
        }

        public void Save(string path)
        {
            // FileMode.Create overwrites an existing file. Everything reachable is serialized, so
            // an object in an ArrayList field that is not serializable makes Serialize throw.
            using (FileStream fs = new FileStream(path, FileMode.Create))
                new BinaryFormatter().Serialize(fs, this);
        }

        /// <summary>
        /// The saved configuration, or a new one when the file is missing or unreadable.
        /// </summary>
        public static Configuration Load(string path)
        {
            // Any exception is swallowed and yields defaults, whether the file is missing, corrupt
            // or of another type, so callers cannot tell a first run from a failed read.
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                    return (Configuration)new BinaryFormatter().Deserialize(fs);
            }
            catch (Exception)
            {
                return new Configuration();
            }
        }
    }
}
