/*
 * Drives a serial I2C adapter with bare command bytes, with no framing or checksum. Open picks the
 * baud rate from the link settings. Write sends a 0x53 command for one byte or a 0x55 register
 * command for more, then reads a one-byte status. ReadData sends a 0x54 request and then collects
 * exactly the requested number of raw bytes. ReadByte turns any read failure into -1, and
 * ReadBytes returns null as soon as one byte times out; ScanDevices is not supported and returns
 * null.
 */
using System;
using CommOp.Communicate;
using System.IO.Ports;
using CommOp.Data;

namespace CommOp
{
    class RobotElectronicsI2C : I2CAdapter
    {
        /// <summary>
        /// Null until Open passes the adapter-type check; IsOpen tests for that null.
        /// </summary>
        public SerialPort mCom;
        public RobotElectronicsI2C()
        {
        }

        #region I2CAdapter implement

        public override bool Open()
        {
            Close();
            // Returns false for settings of another adapter type after closing any earlier port
            // but before creating a new one, so mCom still holds the old closed port.
            if (mLinkData.AdapterType != I2CLinkData.I2CAdapterType.Robot_Electronics) return false;
            mCom = new SerialPort();
            mCom.PortName = mLinkData.ComPort;
            // USB_I2C settings run at 19200 baud, all others at 9600.
            if (mLinkData.USB_I2C)
            {
                mCom.BaudRate = 19200;
            }
            else
            {
                mCom.BaudRate = 9600;
            }
            bool result = false;
            try {
                // A 100 ms read timeout turns a silent adapter into -1 from ReadByte.
                mCom.ReadTimeout = 100;
                mCom.Open();
                result = mCom.IsOpen;
            } catch {               
            }
            return result;
        }

        public override void Close()
        {
            if (mCom != null)
                if (mCom.IsOpen)
                    mCom.Close();
        }

        public override byte[] ScanDevices(byte port)
        {
            // not support
            return null;
        }

        public override bool Open(I2CLinkData data)
        {
            // Stored before Open(), which checks its adapter type and port name.
            mLinkData = data;
            return this.Open();
        }

        public override byte[] ReadData(I2CData d)
        {
            byte[] buf = new byte[3];

            buf[0] = 0x54;
            // The address is shifted left with the read bit set, so 0x50 gives 0xA1.
            buf[1] = (byte)(d.Address * 2 + 1);
            buf[2] = d.ReadDataLength;
            WriteBytes(buf);
            // The reply is raw, with no header or checksum, so exactly ReadDataLength bytes are
            // read; a length of 0 returns an empty array and raises no error.
            buf = ReadBytes(d.ReadDataLength);

            if (buf == null)
            {
                MessageArgs msg = new MessageArgs("Read Data Error");
                this.OnErrorMsg(this, msg);
            }
            return buf;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override bool Write(I2CData i2cData)
        {
            bool blnSucess = false;
            byte[] data = i2cData.GetBuffer();
           
            // GetBuffer gives null for empty content, so no zero-length array gets past here.
            if (data == null)
            {
                MessageArgs msg = new MessageArgs("Do NOT support send zero length data!");
                this.OnErrorMsg(this, msg);
                return blnSucess;
            }

            // A single byte goes as 53, address*2, byte, so address 0x50 and byte 0x12 give 53 A0
            // 12.
            if (data.Length == 1)
            {
                byte[] buffer = new byte[3];
                buffer[0] = 0x53;
                buffer[1] = (byte)(i2cData.Address * 2);
                buffer[2] = data[0];
                WriteBytes(buffer);

                DataSentEventArgs args = new DataSentEventArgs(i2cData.Content);
                this.OnDataSent(this, args);
                // A reply of 0 is a NACK; -1, a read timeout, fails the same way.
                int result = ReadByte();
                if (result <= 0)
                {
                    blnSucess = false;
                }
                else
                {
                    blnSucess = true;
                }
            }
            else
            {               
                // Three header bytes plus the register plus the remaining bytes: data 10 AA BB for
                // address 0x50 gives 55 A0 10 02 AA BB, six bytes.
                byte[] buffer = new byte[data.Length + 3];
                buffer[0] = 0x55;
                buffer[1] = (byte)(i2cData.Address * 2);
                buffer[2] = data[0];//register address
                buffer[3] = (byte)(data.Length - 1);//data length

                for (int i = 0; i < data.Length - 1; i++)
                {
                    buffer[4 + i] = data[i + 1];
                }
                WriteBytes(buffer);
                DataSentEventArgs args = new DataSentEventArgs(i2cData.Content);
                this.OnDataSent(this, args);

                // Uses the same status test as the single-byte path, so only a nonzero reply
                // counts as success.
                int result = ReadByte();
                if (result <= 0)
                {
                    blnSucess = false;
                }
                else
                {
                    blnSucess = true;
                }
            }

            if (!blnSucess)
            {
                MessageArgs msg = new MessageArgs("Send Data Failed");
                this.OnErrorMsg(this, msg);
            }
            return blnSucess;

        }

        #endregion

        public override bool IsOpen
        {
            get
            {
                return mCom != null && mCom.IsOpen;
            }
        }       

        //If read data timeout, return negative 1
        public int ReadByte()
        {
            // Every exception becomes -1, which no byte value can equal.
            int result = -1;            
            try
            {
                byte data = 0;
                if (this._ReadByte(out data))
                {
                    result = data;
                }
            }
            catch
            {
            }
            return result;
        }
        
        internal bool _ReadByte(out byte data)
        {
            bool result = false;
            data = 0;
            try
            {
                // Only a timeout is caught here; other exceptions reach the catch in ReadByte.
                data = (byte)mCom.ReadByte();
                result = true;
            }
            catch (TimeoutException) { };
            return result;
        }

        public byte[] ReadBytes(byte length)
        {
            bool bReadSuccessful = true;
            byte[] result = new byte[length];                     
                       
            // Stops at the first timeout and drops the bytes already read.
            for (int i = 0; i < length; i++)
            {
                int nTry = this.ReadByte();
                    
                // Read Timeout, return null
                if (nTry == -1)
                {
                    bReadSuccessful = false;
                    break;
                }
                else
                {
                    result[i] = (byte)nTry;
                }
            }
            
            if (bReadSuccessful)
                return result;

            return null; 
        }

        private void WriteBytes(byte[] data)
        {
            mCom.Write(data, 0, data.Length);
        }
    }
}
