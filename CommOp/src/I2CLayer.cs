/*
 * Adapts an FT232HI2C device to the CommLayerBase link. Open takes the location from mLinkData,
 * which must be an I2CLinkData, and opens and initialises the device. It reports Connected or
 * Fail, and on success routes the device's send and error events to the base handlers. Close
 * undoes this. Reads are pulled on demand through ReadData, and each returned buffer is passed up
 * as a data-received event.
 */
using CommOp.Data;

using System.Threading;

namespace CommOp
{
    class I2CLayer : CommLayerBase
    {
        public FT232HI2C Device
        {
            get => mDevice;
            set => mDevice = value;
        }

        FT232HI2C mDevice = new FT232HI2C();
        bool mClosed = true;
        Thread mReadThread = null;

        public I2CLayer()
        {
        }

        public I2CLayer(LinkData linkData) : base()
        {
            mLinkData = linkData;
        }

        public override void Close()
        {
            mClosed = true;
            // Close waits up to one second for the thread to end, aborts it if it is still alive,
            // and then drops the reference.
            if (mReadThread != null)
            {
                mReadThread.Join(1000);
                if (mReadThread.IsAlive)
                {
                    mReadThread.Abort();
                }

                mReadThread = null;
            }
            
            if (mDevice.IsOpen)
            {
                mDevice.Close();
            }
            // Open attaches them again.
            mDevice.DataSent -= new DataSentEventHandler(this.OnDataSent);
            mDevice.OnError -= new MessageHandler(this.OnMessageOutput);

        }

        public byte[] ScanDevices()
        {
            return mDevice.ScanDevices();
        }
        
        public override void Open()
        {
            // This cast throws InvalidCastException if the link data is not I2CLinkData.
            I2CLinkData i2cData = (I2CLinkData)mLinkData;
            mDevice.Open(i2cData.Location);
            this.ChangeLinkStatus(mDevice.IsOpen ? LinkStatus.Connected : LinkStatus.Fail);
            if (mDevice.IsOpen)
            {
                mClosed = false;
                // Handlers are attached only after a successful open and Init.
                mDevice.Init();

                 mDevice.DataSent += new DataSentEventHandler(this.OnDataSent);
                 mDevice.OnError += new MessageHandler(this.OnMessageOutput);
            }
        }

        public override void ReadData(CommonData data)
        {
		  if(data is I2CData) 
		   {
		   	     
            I2CData i2cData = (I2CData)data;
            // Only read requests with a positive length reach the device. Other data, and any null
            // result, raise no event.
            if (i2cData.IsRead && i2cData.ReadDataLength > 0)
            {
                byte[] buffer = mDevice.ReadI2cData(i2cData.Address, i2cData.ReadDataLength);
                if (buffer != null)
                {
                    MyDataReceived(this, new DataReceivedEventArgs(buffer));
                }
            }
          
		   }
		
        }

        public override void OpenWithPara(LinkData data)
        {
            mLinkData = data;
            Open();
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
            mDevice.Write(buffer, offset, count);
        }

        public override bool IsConnected => mDevice.IsOpen;

        public override LinkStatus LinkStatus => mDevice.IsOpen ? LinkStatus.Connected : LinkStatus.Fail;
    }
}
