/*
 * Serializable settings for the quick send panels. A QuickSendListControlData holds a BaseList of
 * QuickSendListItemData, and each item pairs a tab name with one of the panel data objects
 * declared below. Save and Load write and read the whole object graph with BinaryFormatter, so
 * every type that can be reached from Items must stay [Serializable]. Both methods catch every
 * exception and report it as false instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CommOp.Data
{
    /// <summary>
    /// The quick send panel list: one item a tab, saved as a .qsp file.
    /// </summary>
    [Serializable]
    public class QuickSendListControlData : BaseData
    {
        /// <summary>
        /// Items is replaced as a whole by Load, so any earlier reference taken to this list no
        /// longer tracks the loaded data.
        /// </summary>
        public BaseList Items = new BaseList();

        public bool Save(string path)
        {
            try
            {
                // FileMode.Create truncates an existing file before it is written, so a Serialize
                // that fails partway can leave a shortened file behind.
                using (FileStream fs = new FileStream(path, FileMode.Create))
                    new BinaryFormatter().Serialize(fs, this);
                return true;
            }
            catch (Exception)
            {
                // Any I/O or serialization error gives false and is not passed to the caller.
                return false;
            }
        }

        public bool Load(string path)
        {
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                    Items = ((QuickSendListControlData)new BinaryFormatter().Deserialize(fs)).Items;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    [Serializable]
    public class QuickSendListItemData : BaseData
    {
        public string Name = "";
        /// <summary>
        /// Holds one of the panel data objects, for example a StandardQuickSendControlData for the
        /// default "Standard" tab that MainForm builds.
        /// </summary>
        public BaseData ControlData;
    }

    [Serializable]
    public class StandardQuickSendControlData : BaseData
    {
        public bool AddCR;
        public bool AddToList;
        public bool CheckSum;
        public bool Clear;
        public int Rate = 1;
        /// <summary>
        /// Created with the panel, so a new Standard panel always has a CommonData to edit.
        /// </summary>
        public CommonData CommonData = new CommonData();
    }

    [Serializable]
    public class TerminalQuickSendControlData : BaseData
    {
        public bool AddToList;
    }

    [Serializable]
    public class NCDQuickSendControlData : BaseData
    {
        public bool AddToList;
        public bool ApiMode;
        public int Rate = 1;
        /// <summary>
        /// Unlike the Standard panel, this has no initializer and stays null until it is set.
        /// </summary>
        public CommonData CommonData;
    }

    /// <summary>
    /// The structure data panel's fields.
    /// </summary>
    [Serializable]
    public class CustomizedData : BaseData
    {
        public bool AddToList;
        /// <summary>
        /// Parallel: the type name and the value of each field, in the order they are packed.
        /// </summary>
        public string[] FieldTypes = new string[0];
        /// <summary>
        /// Both arrays start empty rather than null, so code that reads them needs no null check.
        /// </summary>
        public string[] FieldValues = new string[0];
    }

    [Serializable]
    public class BinarySendControlData : BaseData
    {
        public bool AddToList;
        public bool CheckSum;
        public int Rate = 1;
        public string Expression = "";
        public emViewFormat Format = emViewFormat.Hex;
        /// <summary>
        /// The defaults run PP from 0 up to 255 and MM from 255 down to 0, and each Value starts at
        /// its own From end.
        /// </summary>
        public int PPFrom, PPStep = 1, PPTo = 255, PPValue;
        public int MMFrom = 255, MMStep = 1, MMTo, MMValue = 255;
    }

    [Serializable]
    public class HttpControlData : BaseData
    {
        public bool AddToList;
        /// <summary>
        /// A new HTTP panel starts as a GET of "/" with an empty host, empty headers and an empty
        /// body.
        /// </summary>
        public string Method = "GET";
        public string Path = "/";
        public string Host = "";
        public string Headers = "";
        public string Body = "";
    }

    [Serializable]
    public class I2CQuickSendControlData : BaseData
    {
        public bool AddToList;
        public byte Address;
        public string WriteData = "";
        public int ReadLength;
    }
}
