using System;
using System.Collections.Generic;
using CommOp.Communicate;
using CommOp.Data;
using FTDI;

namespace CommOp
{
    /// <summary>
    /// I2C adapter on an FTDI FT232H, driven through FTDI's LibMPSSE-I2C library; the channel is
    /// chosen by its USB location id. It serves both I2C layers: the I2CAdapter members for
    /// CommOp.Communicate.I2CLayer, and Open(location), ScanDevices, ReadI2cData and the byte
    /// writes for CommOp.I2CLayer.
    /// </summary>
    class FT232HI2C : I2CAdapter
    {
        private const uint ClockRate = 100000;
        private const uint TransferOptions = LibMpsseI2C.I2C_TRANSFER_OPTIONS_START_BIT | LibMpsseI2C.I2C_TRANSFER_OPTIONS_STOP_BIT;
        private IntPtr mHandle = IntPtr.Zero;

        public bool Open(uint location)
        {
            Close();
            uint count;
            if (LibMpsseI2C.I2C_GetNumChannels(out count) != LibMpsseI2C.FT_OK)
                return false;
            for (uint i = 0; i < count; i++)
            {
                FT_DEVICE_LIST_INFO_NODE info;
                if (LibMpsseI2C.I2C_GetChannelInfo(i, out info) == LibMpsseI2C.FT_OK && info.LocId == location)
                {
                    IntPtr handle;
                    if (LibMpsseI2C.I2C_OpenChannel(i, out handle) == LibMpsseI2C.FT_OK)
                        mHandle = handle;
                    break;
                }
            }
            return IsOpen;
        }

        public override bool Open(I2CLinkData data)
        {
            mLinkData = data;
            return Open(data.Location);
        }

        public override bool Open()
        {
            return mLinkData != null && Open(mLinkData.Location);
        }

        public override bool Init()
        {
            ChannelConfig config = new ChannelConfig { ClockRate = ClockRate, LatencyTimer = 1 };
            return LibMpsseI2C.I2C_InitChannel(mHandle, ref config) == LibMpsseI2C.FT_OK;
        }

        public override void Close()
        {
            if (IsOpen)
            {
                LibMpsseI2C.I2C_CloseChannel(mHandle);
                mHandle = IntPtr.Zero;
            }
        }

        public override bool IsOpen
        {
            get { return mHandle != IntPtr.Zero; }
        }

        public byte[] ScanDevices()
        {
            return ScanDevices(0);
        }

        /// <summary>
        /// The FT232H has one bus, so port is not used. An address is listed when it acknowledges
        /// an empty write; misses raise no error.
        /// </summary>
        public override byte[] ScanDevices(byte port)
        {
            List<byte> found = new List<byte>();
            uint done;
            for (byte address = 0; address < 128 && IsOpen; address++)
            {
                if (LibMpsseI2C.I2C_DeviceWrite(mHandle, address, 0, new byte[0], out done, TransferOptions) == LibMpsseI2C.FT_OK)
                    found.Add(address);
            }
            return found.ToArray();
        }

        public override byte[] ReadData(I2CData data)
        {
            return ReadI2cData(data.Address, data.ReadDataLength);
        }

        public override byte[] ReadI2cData(byte address, byte readCount)
        {
            byte[] buffer = new byte[readCount];
            uint done;
            if (IsOpen && LibMpsseI2C.I2C_DeviceRead(mHandle, address, readCount, buffer, out done, TransferOptions) == LibMpsseI2C.FT_OK && done == readCount)
                return buffer;
            OnErrorMsg(this, new MessageArgs("Read Data Error"));
            return null;
        }

        public override bool Write(I2CData data)
        {
            return Write(data.Address, data.GetBuffer() ?? new byte[0]);
        }

        /// <summary>
        /// For CommOp.I2CLayer, whose data carries no address: the first byte is the 7-bit
        /// address, the rest is written to it.
        /// </summary>
        public override void Write(byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0)
                return;
            byte[] bytes = new byte[buffer.Length - 1];
            Array.Copy(buffer, 1, bytes, 0, bytes.Length);
            Write(buffer[0], bytes);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] bytes = new byte[count];
            Array.Copy(buffer, offset, bytes, 0, count);
            Write(bytes);
        }

        private bool Write(byte address, byte[] bytes)
        {
            uint done;
            bool success = IsOpen && LibMpsseI2C.I2C_DeviceWrite(mHandle, address, (uint)bytes.Length, bytes, out done, TransferOptions) == LibMpsseI2C.FT_OK
                && done == bytes.Length;
            if (success)
                OnDataSent(this, new DataSentEventArgs(bytes));
            else
                OnErrorMsg(this, new MessageArgs("Send Data Failed"));
            return success;
        }
    }
}
