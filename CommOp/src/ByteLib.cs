using System;

namespace CommOp
{
    public static class ByteLib
    {
        /// <summary>
        /// In the order of the checksum list in the options.
        /// </summary>
        public enum emCheckSumMethod { Sum, FFMinusSum, HundredMinusSum, Fletcher, Xor, Crc16Standard, Crc16CCITT, FFOr }

        /// <summary>
        /// One byte for the byte-wide methods; two, high byte first, for Fletcher and the CRCs.
        /// </summary>
        public static byte[] CheckSum(byte[] data, emCheckSumMethod method)
        {
            int sum = 0;
            foreach (byte b in data)
                sum += b;
            switch (method)
            {
                case emCheckSumMethod.Sum:
                    return new byte[] { (byte)sum };
                case emCheckSumMethod.FFMinusSum:
                    return new byte[] { (byte)(0xFF - sum) };
                case emCheckSumMethod.HundredMinusSum:
                    return new byte[] { (byte)(0x100 - sum) };
                case emCheckSumMethod.Fletcher:
                    int sum1 = 0, sum2 = 0;
                    foreach (byte b in data)
                    {
                        sum1 = (sum1 + b) % 255;
                        sum2 = (sum2 + sum1) % 255;
                    }
                    return new byte[] { (byte)sum2, (byte)sum1 };
                case emCheckSumMethod.Xor:
                    byte x = 0;
                    foreach (byte b in data)
                        x ^= b;
                    return new byte[] { x };
                case emCheckSumMethod.Crc16Standard:
                    return ToBytes(Crc16Standard(data));
                case emCheckSumMethod.Crc16CCITT:
                    return ToBytes(Crc16CCITT(data));
                default:
                    byte o = 0xFF;
                    foreach (byte b in data)
                        o |= b;
                    return new byte[] { o };
            }
        }

        /// <summary>
        /// The NCD API checksum pair: A is the byte sum, B the sum of the running A values.
        /// </summary>
        public static byte[] CheckSum_A_B(byte[] data)
        {
            int a = 0, b = 0;
            foreach (byte d in data)
            {
                a = (a + d) & 0xFF;
                b = (b + a) & 0xFF;
            }
            return new byte[] { (byte)a, (byte)b };
        }

        private static byte[] ToBytes(ushort value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// CRC-16 with polynomial 0x8005, reflected, initial value 0.
        /// </summary>
        private static ushort Crc16Standard(byte[] data)
        {
            ushort crc = 0;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// CRC-16 with polynomial 0x1021, initial value 0xFFFF.
        /// </summary>
        private static ushort Crc16CCITT(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
