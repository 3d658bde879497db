// Stand-in for FTDI's LibMPSSE-I2C driver library (libMPSSE), through which FT232HI2C drives an
// FT232H as an I2C master. It keeps the library's calls and status codes but runs in-process: one
// channel (location id LocationId) on an emulated I2C bus. Devices sit at configurable 7-bit
// addresses (Bus.SetDevices), each a 256-byte register memory; a write of [reg, d1, d2...] sets
// the pointer to reg and stores d1... from there; a read returns bytes from the pointer; an
// address with no device does not acknowledge (FT_DEVICE_NOT_FOUND).
using System;
using System.Collections.Generic;

namespace FTDI
{
    public struct FT_DEVICE_LIST_INFO_NODE
    {
        public uint Flags;
        public uint Type;
        public uint ID;
        public uint LocId;
        public string SerialNumber;
        public string Description;
        public IntPtr ftHandle;
    }

    public struct ChannelConfig
    {
        public uint ClockRate;
        public byte LatencyTimer;
        public uint Options;
    }

    public class I2CBus
    {
        private readonly Dictionary<byte, byte[]> mMemory = new Dictionary<byte, byte[]>();
        private readonly Dictionary<byte, byte> mPointer = new Dictionary<byte, byte>();

        public I2CBus(params byte[] addresses)
        {
            SetDevices(addresses);
        }

        public void SetDevices(params byte[] addresses)
        {
            lock (this)
            {
                mMemory.Clear();
                mPointer.Clear();
                foreach (byte a in addresses)
                {
                    mMemory[a] = new byte[256];
                    mPointer[a] = 0;
                }
            }
        }

        public bool Write(uint address, byte[] data, uint count)
        {
            lock (this)
            {
                byte a = (byte)address;
                if (address > 127 || !mMemory.ContainsKey(a))
                    return false;
                if (count > 0)
                    mPointer[a] = data[0];
                for (int i = 1; i < count; i++)
                    mMemory[a][mPointer[a]++] = data[i];
                return true;
            }
        }

        public bool Read(uint address, byte[] buffer, uint count)
        {
            lock (this)
            {
                byte a = (byte)address;
                if (address > 127 || !mMemory.ContainsKey(a))
                    return false;
                for (int i = 0; i < count; i++)
                    buffer[i] = mMemory[a][mPointer[a]++];
                return true;
            }
        }
    }

    public static class LibMpsseI2C
    {
        public const uint FT_OK = 0;
        public const uint FT_INVALID_HANDLE = 1;
        public const uint FT_DEVICE_NOT_FOUND = 2;
        public const uint FT_DEVICE_NOT_OPENED = 3;
        public const uint FT_INVALID_PARAMETER = 6;
        public const uint I2C_TRANSFER_OPTIONS_START_BIT = 0x01;
        public const uint I2C_TRANSFER_OPTIONS_STOP_BIT = 0x02;

        public static uint LocationId = 0;
        public static readonly I2CBus Bus = new I2CBus(0x20, 0x50);

        private static readonly IntPtr Handle = new IntPtr(1);
        private static bool mOpen;
        private static bool mInit;

        public static uint I2C_GetNumChannels(out uint numChannels)
        {
            // This stub always reports one channel, unlike libMPSSE, which counts the MPSSE
            // channels that are actually connected.
            numChannels = 1;
            return FT_OK;
        }

        public static uint I2C_GetChannelInfo(uint index, out FT_DEVICE_LIST_INFO_NODE info)
        {
            // The type, serial number and description are fixed in this stub, unlike libMPSSE,
            // which reports them from the connected device.
            info = new FT_DEVICE_LIST_INFO_NODE { Type = 8, LocId = LocationId, SerialNumber = "FT232H01", Description = "Single RS232-HS", ftHandle = mOpen ? Handle : IntPtr.Zero };
            return index == 0 ? FT_OK : FT_INVALID_PARAMETER;
        }

        public static uint I2C_OpenChannel(uint index, out IntPtr handle)
        {
            handle = IntPtr.Zero;
            if (index != 0)
                return FT_INVALID_PARAMETER;
            if (mOpen)
                return FT_DEVICE_NOT_OPENED;
            mOpen = true;
            mInit = false;
            handle = Handle;
            return FT_OK;
        }

        public static uint I2C_InitChannel(IntPtr handle, ref ChannelConfig config)
        {
            if (!Valid(handle))
                return FT_INVALID_HANDLE;
            mInit = config.ClockRate > 0;
            return mInit ? FT_OK : FT_INVALID_PARAMETER;
        }

        public static uint I2C_CloseChannel(IntPtr handle)
        {
            if (!Valid(handle))
                return FT_INVALID_HANDLE;
            mOpen = false;
            return FT_OK;
        }

        /// <summary>
        /// This stub ignores the options argument, whereas libMPSSE uses it to decide which start
        /// and stop conditions go on the bus.
        /// </summary>
        public static uint I2C_DeviceRead(IntPtr handle, uint deviceAddress, uint sizeToTransfer, byte[] buffer, out uint sizeTransfered, uint options)
        {
            sizeTransfered = 0;
            if (!Valid(handle) || !mInit)
                return FT_INVALID_HANDLE;
            if (!Bus.Read(deviceAddress, buffer, sizeToTransfer))
                return FT_DEVICE_NOT_FOUND;
            sizeTransfered = sizeToTransfer;
            return FT_OK;
        }

        /// <summary>
        /// The options argument is ignored here too, so no start or stop bit changes the emulated
        /// transfer.
        /// </summary>
        public static uint I2C_DeviceWrite(IntPtr handle, uint deviceAddress, uint sizeToTransfer, byte[] buffer, out uint sizeTransfered, uint options)
        {
            sizeTransfered = 0;
            if (!Valid(handle) || !mInit)
                return FT_INVALID_HANDLE;
            if (!Bus.Write(deviceAddress, buffer, sizeToTransfer))
                return FT_DEVICE_NOT_FOUND;
            sizeTransfered = sizeToTransfer;
            return FT_OK;
        }

        private static bool Valid(IntPtr handle)
        {
            return mOpen && handle == Handle;
        }
    }
}
