/*
 * Puts an I2C adapter behind the common link layer. Open picks and opens an adapter from the
 * I2CLinkData, hooks the adapter's sent and error events into this layer, and reports the link
 * status. Reads and writes take I2CData and pass it to the adapter; a read with a positive length
 * raises the received-data event with the adapter's bytes. Connection state and link status are
 * worked out from the adapter on each access.
 */
using System;
using System.Threading;
using CommOp.Data;

namespace CommOp.Communicate
{
    /// <summary>
    /// Class of I2C layer
    /// </summary>
    class I2CLayer : CommLayerBase
    {
        #region Member variables

        /// <summary>
        /// Null until Open. Write and ScanDevices use it without a null check.
        /// </summary>
        private I2CAdapter mDevice = null;
        private bool mClosed = true;

        public I2CAdapter Device
        {
            get { return mDevice; }
            set { mDevice = value; }
        }

        private Thread mReadThread = null;
        #endregion

        public I2CLayer()
        {
            
        }


        /// <summary>
        /// Constructor for comm layer
        /// </summary>
        /// <param name="linkData">Link data the UI layer sent</param>
        public I2CLayer(CommOp.Data.LinkData linkData)
        {
            mLinkData = linkData;
        }


        /// <summary>
        /// Marks the layer closed, gives any read thread up to one second before aborting it, and
        /// then closes the adapter only if it reports open. The adapter object is kept, so Device
        /// still returns it while IsConnected reads false.
        /// </summary>
        public override void Close()
        {
            
            mClosed = true;
            if (mReadThread != null)
            {
                mReadThread.Join(1000);

                if (mReadThread.IsAlive)
                {
                    mReadThread.Abort();
                }

                mReadThread = null;
            }

            if (null != mDevice)
            {
                if (mDevice.IsOpen)
                {
                    mDevice.Close();
                }
            }
        }


        public byte[] ScanDevices(byte port)
        {
            return mDevice.ScanDevices(port);
        }

        public override void Open()
        {
            CommOp.Data.I2CLinkData linkData = (CommOp.Data.I2CLinkData)mLinkData;

            // Each Open builds a new adapter chosen by AdapterType, after closing the one that is
            // open. An unknown type throws before anything is opened.
            Close();
            if (linkData.AdapterType == CommOp.Data.I2CLinkData.I2CAdapterType.FTDI_232H)
            {
                mDevice = new FT232HI2C();
            }
            else if (linkData.AdapterType == CommOp.Data.I2CLinkData.I2CAdapterType.NCD_BridgeX5)
            {
                mDevice = new NcdBridgeX5();
            }
            else if (linkData.AdapterType == CommOp.Data.I2CLinkData.I2CAdapterType.Robot_Electronics)
            {
                mDevice = new RobotElectronicsI2C();
            }
            else
            {
                throw new NotImplementedException("Unknow I2C Adapter Type");
            }

            // The bool result of Open is not used. IsOpen alone sets the status and decides
            // whether Init runs and the events get hooked.
            this.mDevice.Open(linkData);
            ChangeLinkStatus((mDevice.IsOpen ? LinkStatus.Connected : LinkStatus.Disconnected));

            if (mDevice.IsOpen)
            {
                mClosed = false;
                mDevice.Init();
                // The handlers are added once per Open. Each Open makes a new adapter, so they do
                // not pile up on one object.
                this.mDevice.DataSent += new DataSentEventHandler(OnDataSent);
                this.mDevice.OnError += new MessageHandler(OnMessageOutput);
            }
        }

        /// <summary>
        /// Does nothing for data that is not I2CData, data not flagged as a read, a read length of
        /// zero, or a null result from the adapter. Only a non-null buffer raises the event.
        /// </summary>
        public override void ReadData(CommOp.Data.CommonData data)
        {
            if (data is CommOp.Data.I2CData)
            {
                CommOp.Data.I2CData i2cData = (CommOp.Data.I2CData)data;

                if (i2cData.IsRead)
                {
                    if (i2cData.ReadDataLength > 0)
                    {
                        byte[] buffer = this.mDevice.ReadData(i2cData);

                        if (null != buffer)
                        {
                            MyDataReceived(this, new DataReceivedEventArgs(buffer));
                        }
                    }
                }
            }
        }

        public override void OpenWithPara(LinkData data)
        {
            mLinkData = data;
            this.Open();

            
        }

        /// <summary>
        /// Data that is not I2CData is dropped, and the adapter's bool result is not passed back.
        /// </summary>
        public override void Write(CommOp.Data.CommonData data)
        {
            if (data is CommOp.Data.I2CData)
            {
                CommOp.Data.I2CData i2cData = (CommOp.Data.I2CData)data;
                mDevice.Write(i2cData);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Only the given range goes to the adapter.
            mDevice.Write(buffer, offset, count);
        }

        public override bool IsConnected
        {
            get
            {
                return mDevice != null && mDevice.IsOpen;
            }
        }

        /// <summary>
        /// Worked out from the adapter on each read, whatever ChangeLinkStatus last reported.
        /// </summary>
        public override LinkStatus LinkStatus
        {
            get
            {
                return (mDevice != null && mDevice.IsOpen) ? LinkStatus.Connected : LinkStatus.Disconnected;
            }
        }
    }
}
