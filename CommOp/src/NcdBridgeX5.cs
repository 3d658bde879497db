/*
 * Drives an I2C adapter over a serial port by wrapping each command in a frame of 0xAA, a length
 * byte, the payload and an 8-bit additive checksum. Write and ReadData build commands that start
 * with 0xBC, send them through WriteBytesAPI and parse the framed reply with ReadBytesApi, which
 * recomputes the checksum and returns null on any timeout, wrong start byte or mismatch.
 * ScanDevices reuses Write as a probe on each 7-bit address, and GetEE and IsI2CBridgeX use the
 * same framing for a 0xFE 0x35 query. Open(I2CLinkData) must run before any exchange, since every
 * send and read goes through the mCom port it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using CommOp.Communicate;
using CommOp.Data;

namespace CommOp
{
    class NcdBridgeX5: I2CAdapter
    {
        /// <summary>
        /// Created anew by each Open and null until then; all reads and writes go through it.
        /// </summary>
        public SerialPort mCom;
        public NcdBridgeX5() {
        }

        public override bool Open()
        {
            // Releases any port left open by an earlier Open before a new SerialPort replaces
            // mCom.
            Close();
            if (mLinkData.AdapterType != I2CLinkData.I2CAdapterType.NCD_BridgeX5) { }
            mCom = new SerialPort();
            mCom.PortName = mLinkData.ComPort;
            mCom.BaudRate = 115200;
            bool result = false;
            try {
                // A 100 ms timeout makes each ReadByte give up with -1 rather than block when the
                // adapter sends nothing.
                mCom.ReadTimeout = 100;
                mCom.Open();
                result = mCom.IsOpen;
            } catch {               
            }
            // Any exception while opening is swallowed, so a failure shows only as false.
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
            ArrayList found = new ArrayList();
            // Probes every 7-bit address from 0 to 127 with an empty write and keeps, in ascending
            // order, those whose reply starts with 0x55. Each probe also raises DataSent, and each
            // silent address raises a Send Data Failed error.
            for (byte address = 0; address < 128; address++) {
                I2CData probe = new I2CData();
                probe.Port = port;
                probe.Address = address;
                if (this.Write(probe)) {
                    found.Add(address);
                }
            }
            // The typeof(byte) conversion works because each address was added as a byte; an empty
            // bus gives an empty array.
            return (byte[]) found.ToArray(typeof (byte));
        }

        public override bool Open(I2CLinkData data)
        {
            // Stores the settings first, since Open() reads the COM port name from mLinkData.
            mLinkData = data;
            return this.Open();
        }

        public override byte[] ReadData(I2CData d)
        {
            byte[] buffer = new byte[5];
            byte address = d.Address;

            buffer[0] = 0xBC;
            // The port number is offset by 50, so port 0 gives 50.
            buffer[1] = (byte) (d.Port + 50);
            buffer[2] = 1;
            // The 7-bit address is shifted left with the read bit set: address 0x50 gives 0xA1.
            buffer[3] = (byte) (address*2 + 1);
            buffer[4] = d.ReadDataLength;

            this.WriteBytesAPI(buffer);
            buffer = this.ReadBytesApi();

            // This particular 4-byte reply (BC 5C A3 43) is treated as an error. It is reported,
            // and null is returned as for no reply, so no data is shown.
            if (buffer == null || this.IsInvalidData(buffer))
            {
                MessageArgs msg = new MessageArgs("Read Data Error");
                this.OnErrorMsg(this, msg);
                return null;
            }

            // The reply payload is returned as is; its length is not checked against
            // ReadDataLength.
            return buffer;
        }

        private bool IsInvalidData(byte[] data)
        {
            if(data.Length==4)
                if(data[0]==0xBC && data[1]==0x5c && data[2]==0xa3 && data[3]==0x43)
                {
                    return true;
                }
            return false;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override bool Write(I2CData i2cData)
        {
            bool blnSucess = false;
            byte[] payload = i2cData.GetBuffer();
            int length = 0;
            if (payload!=null)
                length = payload.Length;
            
            byte address = i2cData.Address;         

            // The command is header, port byte, count, address, payload and a trailing 0: payload
            // 01 02 gives BC, port+50, 03, addr*2, 01, 02, 00, seven bytes. With no payload the
            // count is 1 and the 0 sits at index 4.
            byte[] data = new byte[length+5];
            //The I2C comdline command header is 0xBC
            data[0] = 0xBC;
            //I2C comdline command: I2C Start command
            data[1] = (byte) (i2cData.Port + 50);
            //I2C comdline command: I2C Write command
            data[2] = (byte) (length + 1);
            //Slave Address
            data[3] = (byte) (address*2);
            
            //Payload Data
            data[4+length] = 0;

            for (int i = 0; i < length; i++)
            {
                data[4 + i] = payload[i];
            }
            this.WriteBytesAPI(data);
            DataSentEventArgs args = new DataSentEventArgs(i2cData.Content);
            this.OnDataSent(this, args);
            data = this.ReadBytesApi();

            // Only a reply whose first payload byte is 0x55 counts as success; no reply, a bad
            // checksum or any other byte fails.
            if (data != null)
                if (data[0] == 0x55)
                {
                    blnSucess = true;
                }

            if (!blnSucess)
            {
                MessageArgs msg = new MessageArgs("Send Data Failed");
                this.OnErrorMsg(this, msg);
            }
            return blnSucess;
        }

        public void WriteBytesAPI(params byte[] data)
        {
            // Nothing is sent while the port is closed, so callers then see a null reply.
            if (mCom.IsOpen)
            {
                ArrayList sendBuffer = new ArrayList();
                sendBuffer.Add((byte)0xAA);
                sendBuffer.Add((byte)data.Length);
                sendBuffer.AddRange(data);

                // The checksum is 0xAA plus the length plus every payload byte, mod 256: for FE 35
                // F6 it is 170+3+254+53+246 = 726, and 726 mod 256 = 0xD6, giving the frame AA 03
                // FE 35 F6 D6.
                int checkSum = 0;
                checkSum += 0xAA;
                checkSum += data.Length;
                for (int i = 0; i < data.Length; i++)
                {
                    checkSum += data[i];
                }
                checkSum = checkSum % 256;
                sendBuffer.Add((byte)checkSum);
                byte[] buffer = (byte[])sendBuffer.ToArray(typeof(byte));
                WriteBytes(buffer);
            }
        }


        public override bool IsOpen
        {
            get
            {
                return mCom.IsOpen;
            }
        }       

        //If read data timeout, return negative 1
        public int ReadByte()
        {
            // Catches any exception, not only timeouts, so every failure to read becomes -1, which
            // no data byte from 0 to 255 can equal.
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
                // Only TimeoutException is handled here; other exceptions pass to the catch in
                // ReadByte.
                data = (byte)mCom.ReadByte();
                result = true;
            }
            catch (TimeoutException) { };
            return result;
        }

        public byte[] ReadBytesApi()
        {
            byte[] data = null;         
                       
            int nTry = this.ReadByte();
                        
            //If read data timeout or value is not 0xAA, return null,
            if (nTry != 0xAA)
            {
                // Drops whatever is already buffered, so the next exchange starts on fresh input
                // rather than partway through a stale frame.
                mCom.ReadExisting();
                return data;
            }
            bool bReadSuccessful = true;

            //Read buffer length
            nTry = this.ReadByte();
            //If read data time out, return null,
            if (nTry == -1)
                bReadSuccessful = false;
            else
            {
                // The length byte sizes the payload; a length of 0 gives an empty array that still
                // has to pass the checksum.
                data = new byte[nTry];
                int cTry;

                for (int i = 0; i < nTry; i++)
                {
                    cTry = this.ReadByte();
                    
                    // Read Timeout, return null
                    if (cTry == -1)
                    {
                        bReadSuccessful = false;
                        break;
                    }
                    else
                    {
                        data[i] = (byte)cTry;
                    }
                }

                if (bReadSuccessful)
                {
                    cTry = this.ReadByte();
                    //If read data timeout, return null,
                    if (cTry == -1)
                    {
                        bReadSuccessful = false;
                    }
                    else
                    {
                        //Calculate the checksum
                        int checksum = 0xAA + nTry + this.GetCheckSum(data);
                        // Adding the already reduced sum from GetCheckSum and reducing again gives
                        // the same value as the single mod 256 in WriteBytesAPI.
                        checksum = checksum % 0x100;

                        //If read the wrong checksum, return null
                        if (cTry != checksum)
                            bReadSuccessful = false;
                    }
                }
            }
            if (bReadSuccessful)
                return data;

            // Any timeout or mismatch discards the bytes read so far.
            return null; 
        }

        private byte GetCheckSum(byte[] data)
        {
            int checksum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                checksum += data[i];
            }
            checksum %= 0x100;
            return (byte)checksum;
        }

        private void WriteBytes(byte[] data)
        {
            mCom.Write(data, 0, data.Length);
        }

        public bool IsI2CBridgeX()
        {
            bool result = false;
            try
            {
                // GetEE returns -1 when no reply arrives, so the data > 0 test rejects that before
                // bit 0x20 is checked; any exception also yields false.
                int data = this.GetEE(0xf6);
                if (data > 0 && (data & 0x20) > 0)
                {
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
            }
            return result;
        }

        public int GetEE(byte addr)
        {
            // Sends the three-byte query FE 35 addr in a frame and returns the first byte of the
            // reply payload, or -1 when ReadBytesApi gives null.
            this.WriteBytesAPI(new byte[] { 0xFE, 0x35, addr });
            byte[] data = this.ReadBytesApi();
            if (data != null)
            {
                return data[0];
            }
            return -1;
        }
    }
}
