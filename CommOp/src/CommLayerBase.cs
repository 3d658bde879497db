/*
 * Common base for communication links, holding the link settings, status, byte counters and the
 * events the links raise. Derived classes implement Open, Close and Write, and call
 * ChangeLinkStatus when the link state moves. They pass received bytes through MyDataReceived, so
 * the receive counter is updated before subscribers see the bytes. Counters use Interlocked
 * because worker threads add to them while other threads read the totals.
 */
using System;
using System.Threading;
using CommOp.Data;

namespace CommOp
{
    /// <summary>
    /// Counts the bytes a link has sent.
    /// </summary>
    public class DataSentInfo
    {
        private long mTotal;

        /// <summary>
        /// Interlocked.Read gives an untorn 64-bit read, even in a 32-bit process.
        /// </summary>
        public long Total { get { return Interlocked.Read(ref mTotal); } }

        public void AddData(int count)
        {
            Interlocked.Add(ref mTotal, count);
        }
    }

    /// <summary>
    /// Base of every link. Its events come on the layer's worker threads.
    /// </summary>
    public abstract class CommLayerBase
    {
        /// <summary>
        /// Settings that Open reads; OpenWithPara stores them just before calling Open, and a
        /// derived constructor may supply defaults.
        /// </summary>
        protected LinkData mLinkData;
        protected byte[] mData;
        protected DataSentInfo mDataSentInfo = new DataSentInfo();
        private LinkStatus mLinkStatus = LinkStatus.Disconnected;
        private long mBytesReceived;

        /// <summary>
        /// Read by derived Write implementations; in the serial link, when the flag is set,
        /// PacingBetweenBytes is the Thread.Sleep delay in milliseconds after each byte.
        /// </summary>
        public bool HasPacingBetweenBytes;
        public int PacingBetweenBytes;

        public event DataReceivedEventHandler DataReceived;
        public event DataSentEventHandler DataSent;
        public event LinkStatusChangeEventHandler LinkStatusChanged;
        public event LineStatusChangeEventHandler LineStatusChanged;
        public event MessageHandler Message;

        public abstract void Open();

        public virtual void OpenWithPara(LinkData data)
        {
            mLinkData = data;
            Open();
        }

        public abstract void Close();

        public abstract void Write(byte[] buffer, int offset, int count);

        public virtual void Write(CommonData data)
        {
            // Sends the whole Content array; a layer overrides this for data formats that are not
            // plain bytes.
            Write(data.Content, 0, data.Content.Length);
        }

        /// <summary>
        /// Reads what the data asks for; only the I2C layers read on request.
        /// </summary>
        public virtual void ReadData(CommonData data)
        {
        }

        public virtual bool IsConnected
        {
            // A Fail status counts as not connected, the same as Disconnected.
            get { return LinkStatus == LinkStatus.Connected; }
        }

        public virtual LinkStatus LinkStatus
        {
            get { return mLinkStatus; }
        }

        public LinkData LinkData
        {
            get { return mLinkData; }
        }

        public long BytesSent
        {
            get { return mDataSentInfo.Total; }
        }

        public long BytesReceived
        {
            get { return Interlocked.Read(ref mBytesReceived); }
        }

        protected void ChangeLinkStatus(LinkStatus status)
        {
            // The status is stored before the event is raised, so handlers that read LinkStatus
            // see the new value.
            mLinkStatus = status;
            // The delegate is copied to a local so that a handler removed on another thread
            // between the null check and the call cannot lead to a call on null.
            LinkStatusChangeEventHandler handler = LinkStatusChanged;
            if (handler != null)
                handler(this, new LinkStatusChangeEventArgs(status));
        }

        protected void MyDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Counting happens before the event is raised, so handlers see a BytesReceived total
            // that already includes these bytes.
            Interlocked.Add(ref mBytesReceived, e.Data.Length);
            DataReceivedEventHandler handler = DataReceived;
            if (handler != null)
                handler(sender, e);
        }

        protected void OnLineStatusChanged(string info)
        {
            LineStatusChangeEventHandler handler = LineStatusChanged;
            if (handler != null)
                handler(this, new LineStatusChangeEventArgs(info));
        }

        public void OnDataSent(object sender, DataSentEventArgs e)
        {
            DataSentEventHandler handler = DataSent;
            if (handler != null)
                handler(sender, e);
        }

        public void OnMessageOutput(object sender, MessageArgs e)
        {
            MessageHandler handler = Message;
            if (handler != null)
                handler(sender, e);
        }
    }
}
