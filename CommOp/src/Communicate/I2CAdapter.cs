/*
 * Sets the contract each I2C adapter fills in: open with link data, scan a port, read and write
 * I2CData, close, and report whether it is open. The virtual members give inert defaults that a
 * subclass may replace: Open() returns false, ReadI2cData returns null and the byte writes do
 * nothing. DataSent and OnError let the owning layer listen, and subclass code raises them through
 * OnDataSent and OnErrorMsg.
 */
using System;
using System.Collections.Generic;

namespace CommOp.Communicate
{
    /// <summary>
    /// Base class for all I2C adapter
    /// </summary>
    public abstract class I2CAdapter
    {
        public CommOp.Data.I2CLinkData mLinkData;

        #region Abstract

        public abstract bool Open(CommOp.Data.I2CLinkData data);
        public abstract void Close();
        public abstract byte[] ScanDevices(byte port);
        public abstract Byte[] ReadData(CommOp.Data.I2CData data);
        public abstract bool Write(CommOp.Data.I2CData data);
        public abstract bool IsOpen	{ get; }

        #endregion

        #region Virtual

        public virtual bool Open() { return false;  }
        public virtual void Write(byte[] buffer, int offset, int count) { }
        public virtual void Write(byte[] buffer) { }
        public virtual bool Init() { return true; }

        /// <summary>
        /// Read data from I2C port
        /// </summary>
        /// <param name="address">The address of slave device</param>
        /// <param name="readCount">Number of bytes to read</param>
        /// <returns>Data read from the device</returns>
        public virtual byte[] ReadI2cData(byte address, byte readCount) { return null; }
        #endregion

        #region Events

        /// <summary>
        /// Subscribing uses a compare-and-swap loop. It combines the new handler with the current
        /// delegate and stores the result only if no other thread changed the field in between,
        /// else it tries again. Concurrent add and remove calls therefore keep every handler
        /// without a lock.
        /// </summary>
        public event DataSentEventHandler DataSent
        {
            add
            {
                DataSentEventHandler prevHandler;
                DataSentEventHandler newHandler;
                do
                {
                    prevHandler = DataSentHandler;
                    newHandler = (DataSentEventHandler)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref DataSentHandler, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                DataSentEventHandler prevHandler;
                DataSentEventHandler newHandler;
                do
                {
                    prevHandler = DataSentHandler;
                    newHandler = (DataSentEventHandler)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref DataSentHandler, newHandler, prevHandler) != prevHandler);
            }
        }
        /// <summary>
        /// Backing delegate for DataSent; null while nobody is subscribed.
        /// </summary>
        DataSentEventHandler DataSentHandler;

        /// <summary>
        /// Uses the same lock-free add and remove loop as DataSent, on its own backing field.
        /// </summary>
        public event MessageHandler OnError
        {
            add
            {
                MessageHandler prevHandler;
                MessageHandler newHandler;
                do
                {
                    prevHandler = OnErrorHandler;
                    newHandler = (MessageHandler)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref OnErrorHandler, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                MessageHandler prevHandler;
                MessageHandler newHandler;
                do
                {
                    prevHandler = OnErrorHandler;
                    newHandler = (MessageHandler)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref OnErrorHandler, newHandler, prevHandler) != prevHandler);
            }
        }
        MessageHandler OnErrorHandler;

        /// <summary>
        /// Does nothing when no handler is attached. The sender is passed on as given, so a
        /// subclass can name itself or another source.
        /// </summary>
        public void OnErrorMsg(object sender, MessageArgs e)
        {
            if (null != OnErrorHandler)
            {
                OnErrorHandler(sender, e);
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached, as with OnErrorMsg.
        /// </summary>
        public void OnDataSent(object sender, DataSentEventArgs e)
        {
            if (null != DataSentHandler)
            {
                DataSentHandler(sender, e);
            }
        }
        #endregion
    }
}
