using System;

namespace CommOp.Data
{
    /// <summary>
    /// An item of a data list: it copies itself and gives its row for a list view.
    /// </summary>
    [Serializable]
    public abstract class BaseData
    {
        public string Comments = "";

        public virtual BaseData Copy()
        {
            return (BaseData)MemberwiseClone();
        }

        public virtual string[] GetItemStrings()
        {
            return new string[] { "", GetType().Name, "", Comments };
        }
    }

    /// <summary>
    /// An item of the send list that the main window carries out instead of sending.
    /// </summary>
    [Serializable]
    public abstract class CommandData : BaseData
    {
    }

    /// <summary>
    /// Sends the bytes of a file.
    /// </summary>
    [Serializable]
    public class SendFileCmd : CommandData
    {
        public string Filename = "";

        public SendFileCmd()
        {
        }

        public SendFileCmd(string filename)
        {
            Filename = filename;
        }

        public override string[] GetItemStrings()
        {
            return new string[] { System.IO.Path.GetFileName(Filename), "Send File", Filename, Comments };
        }
    }
}
