/*
 * Link states, delegates and event argument classes that the communication layers and the UI pass
 * to each other. Each argument class carries a single public field, which its constructor sets.
 */
using System;
using CommOp.Data;

namespace CommOp
{
    /// <summary>
    /// MainForm shows the current value in its status bar next to the link name.
    /// </summary>
    public enum LinkStatus { Disconnected, Connecting, Listening, Connected, Fail }

    public enum emErrorType { OK, HexString }

    public delegate void SendClickHandler(object sender, SendDataEventArgs e);
    public delegate void FileDropHandler(object sender, string[] e);
    /// <summary>
    /// Matches SendDataList.OnCommandItem, which MainForm points at RunCommand.
    /// </summary>
    public delegate void OnCommandData(CommandData data);
    /// <summary>
    /// Has the signature of MainForm.OpenLink, which is assigned to SendDataList.OnOpenPort.
    /// </summary>
    public delegate void _OpenPortByDataHandler(LinkData data);
    public delegate void MessageHandler(object sender, MessageArgs e);
    public delegate void DataSentEventHandler(object sender, DataSentEventArgs e);
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
    public delegate void LinkStatusChangeEventHandler(object sender, LinkStatusChangeEventArgs e);
    public delegate void LineStatusChangeEventHandler(object sender, LineStatusChangeEventArgs e);

    public class SendDataEventArgs : EventArgs
    {
        /// <summary>
        /// Passed by reference; MainForm stores the result of Copy rather than this object when it
        /// adds the data to the send list.
        /// </summary>
        public CommonData Data;

        public SendDataEventArgs(CommonData data)
        {
            Data = data;
        }
    }

    public class MessageArgs : EventArgs
    {
        public string Message;

        public MessageArgs(string message)
        {
            Message = message;
        }
    }

    public class DataSentEventArgs : EventArgs
    {
        /// <summary>
        /// The bytes that were written; FT232HI2C passes only the payload, without the address
        /// byte.
        /// </summary>
        public byte[] Data;

        public DataSentEventArgs(byte[] data)
        {
            Data = data;
        }
    }

    public class LinkStatusChangeEventArgs : EventArgs
    {
        public LinkStatus Status;

        public LinkStatusChangeEventArgs(LinkStatus status)
        {
            Status = status;
        }
    }

    public class LineStatusChangeEventArgs : EventArgs
    {
        /// <summary>
        /// MainForm forwards it to LogWindow.OnLineStatusChanged on the UI thread.
        /// </summary>
        public string Info;

        public LineStatusChangeEventArgs(string info)
        {
            Info = info;
        }
    }
}
