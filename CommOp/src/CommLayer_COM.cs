/*
 * Opens a SerialPort from the ComLinkData settings, then runs a background thread that polls for
 * received bytes and for CTS, DSR and CD changes until Close sets the closed flag. Open records
 * the pin states right after opening, so only later changes are reported. Write sends and counts
 * bytes, one at a time with a pause when pacing is on, while a ComStatus item drives RTS, DTR and
 * Break instead. Open failures and read-loop errors are reported through Message, and the status
 * then becomes Fail or Disconnected.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using CommOp.Data;

namespace CommOp
{
    /// <summary>
    /// Serial port link. A reading thread raises the received bytes and watches CTS, DSR and CD,
    /// since SerialPort's DataReceived and PinChanged are not raised under Mono; PinChanged
    /// reports RI and break where it is raised.
    /// </summary>
    internal class CommLayer_COM : CommLayerBase
    {
        private SerialPort mPort;
        private Thread mReadThread;
        /// <summary>
        /// volatile because Close sets it on one thread while the read thread polls it; it starts
        /// true so a layer that was never opened counts as closed.
        /// </summary>
        private volatile bool mClosed = true;
        /// <summary>
        /// Last seen pin states; after Open only the read thread changes them, and any difference
        /// from them is reported.
        /// </summary>
        private bool mCts, mDsr, mCD;

        public CommLayer_COM()
        {
            mLinkData = new ComLinkData();
        }

        public override void Open()
        {
            ComLinkData com = (ComLinkData)mLinkData;
            // Reopening first closes the old port and thread, which also raises a Disconnected
            // status before the new attempt.
            if (mPort != null)
                Close();
            mPort = new SerialPort(com.PortName, com.BaudRate, com.Parity, com.DataBits, com.StopBits);
            mPort.Handshake = com.Handshake;
            mPort.PinChanged += new SerialPinChangedEventHandler(OnPinChanged);
            try
            {
                mPort.Open();
                mCts = mPort.CtsHolding;
                mDsr = mPort.DsrHolding;
                mCD = mPort.CDHolding;
            }
            catch (Exception e)
            {
                // The port is dropped on failure and no read thread is started.
                mPort = null;
                OnMessageOutput(this, new MessageArgs(e.Message));
                ChangeLinkStatus(LinkStatus.Fail);
                return;
            }
            // Cleared before the thread starts, otherwise the read loop would exit at once.
            mClosed = false;
            mReadThread = new Thread(new ThreadStart(ReadDataThread));
            mReadThread.IsBackground = true;
            mReadThread.Start();
            ChangeLinkStatus(LinkStatus.Connected);
        }

        public override void Close()
        {
            mClosed = true;
            if (mReadThread != null)
            {
                // Waits at most one second for the loop to notice the flag; the thread is a
                // background thread, so one that has not ended does not keep the process alive.
                mReadThread.Join(1000);
                mReadThread = null;
            }
            if (mPort != null && mPort.IsOpen)
                mPort.Close();
            mPort = null;
            ChangeLinkStatus(LinkStatus.Disconnected);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (HasPacingBetweenBytes)
            {
                for (int i = 0; i < count; i++)
                {
                    // Example: 3 bytes with PacingBetweenBytes 5 give three rounds of one byte
                    // written followed by a 5 ms sleep, so the call takes at least 15 ms. The
                    // count is added only after every write has returned.
                    mPort.Write(buffer, offset + i, 1);
                    Thread.Sleep(PacingBetweenBytes);
                }
            }
            else
                mPort.Write(buffer, offset, count);
            mDataSentInfo.AddData(count);
        }

        /// <summary>
        /// ComStatus data sets RTS, DTR and Break (Indeterminate leaves a line as it is); other
        /// data is written.
        /// </summary>
        public override void Write(CommonData data)
        {
            if (data.Format != emViewFormat.ComStatus)
            {
                base.Write(data);
                return;
            }
            if (data.RTSEnable != CheckState.Indeterminate)
                mPort.RtsEnable = data.RTSEnable == CheckState.Checked;
            if (data.DTREnable != CheckState.Indeterminate)
                mPort.DtrEnable = data.DTREnable == CheckState.Checked;
            if (data.BreakStatus != CheckState.Indeterminate)
                mPort.BreakState = data.BreakStatus == CheckState.Checked;
        }

        private void ReadDataThread()
        {
            // The loop works on a local copy of the port, because Close sets mPort to null while
            // this loop may still be running.
            SerialPort port = mPort;
            while (!mClosed)
            {
                try
                {
                    // Polling with a 10 ms sleep when nothing is waiting sets how quickly new
                    // bytes and pin changes are seen.
                    int count = port.BytesToRead;
                    if (count > 0)
                    {
                        mData = new byte[count];
                        // Read may return fewer bytes than requested, so the event gets its own
                        // array of exactly the count returned.
                        count = port.Read(mData, 0, count);
                        byte[] data = new byte[count];
                        Array.Copy(mData, data, count);
                        DataReceivedEventArgs e = new DataReceivedEventArgs(data);
                        e.DataSourceDescription = port.PortName;
                        MyDataReceived(this, e);
                    }
                    else
                        Thread.Sleep(10);
                    CheckLine("CTS", port.CtsHolding, ref mCts);
                    CheckLine("DSR", port.DsrHolding, ref mDsr);
                    CheckLine("CD", port.CDHolding, ref mCD);
                }
                catch (Exception e)
                {
                    // An exception after Close has set the flag is the expected end of the loop
                    // and is not reported; otherwise the message is shown and the link is marked
                    // Disconnected. Either way the thread ends.
                    if (!mClosed)
                    {
                        OnMessageOutput(this, new MessageArgs(e.Message));
                        ChangeLinkStatus(LinkStatus.Disconnected);
                    }
                    break;
                }
            }
        }

        private void CheckLine(string name, bool state, ref bool last)
        {
            // An unchanged state raises nothing; for example, CTS going from false to true raises
            // the line status "CTS ON".
            if (state == last)
                return;
            last = state;
            OnLineStatusChanged(name + (state ? " ON" : " OFF"));
        }

        private void OnPinChanged(object sender, SerialPinChangedEventArgs e)
        {
            // Only ring and break are reported here; CTS, DSR and CD are left to the polling loop.
            if (e.EventType == SerialPinChange.Ring)
                OnLineStatusChanged("RI");
            else if (e.EventType == SerialPinChange.Break)
                OnLineStatusChanged("Break");
        }
    }
}
