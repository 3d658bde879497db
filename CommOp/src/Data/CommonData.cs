using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CommOp.Data
{
    public enum emViewFormat { Text, Hex, Dec, File, ComStatus, WaitPeriod, WaitTime }

    [Serializable]
    public class WaitInfo
    {
        public DateTime WaitToTime = DateTime.Now;
        public int WaitPeriodInMilliSeconds = 1000;
    }

    /// <summary>
    /// Bytes to send or that were received, with the format they are shown and edited in.
    /// </summary>
    [Serializable]
    public class CommonData : BaseData
    {
        /// <summary>
        /// Text keeps every byte value 0..255 as one character.
        /// </summary>
        private static readonly Encoding TextEncoding = Encoding.GetEncoding(28591);

        public string Name = "";
        public emViewFormat Format = emViewFormat.Text;
        public byte[] Content = new byte[0];
        public string Filename = "";
        public CheckState RTSEnable = CheckState.Indeterminate;
        public CheckState DTREnable = CheckState.Indeterminate;
        public CheckState BreakStatus = CheckState.Indeterminate;
        public WaitInfo WaitInfo = new WaitInfo();

        public override BaseData Copy()
        {
            CommonData data = (CommonData)MemberwiseClone();
            data.Content = Content == null ? null : (byte[])Content.Clone();
            data.WaitInfo = new WaitInfo { WaitToTime = WaitInfo.WaitToTime, WaitPeriodInMilliSeconds = WaitInfo.WaitPeriodInMilliSeconds };
            return data;
        }

        public override string[] GetItemStrings()
        {
            return new string[] { Name, Format.ToString(), GetViewString(), Comments };
        }

        public string GetViewString()
        {
            switch (Format)
            {
                case emViewFormat.File:
                    return Filename;
                case emViewFormat.ComStatus:
                    return string.Format("RTS: {0}, DTR: {1}, Break: {2}", RTSEnable, DTREnable, BreakStatus);
                case emViewFormat.WaitPeriod:
                    return string.Format("Wait {0} ms", WaitInfo.WaitPeriodInMilliSeconds);
                case emViewFormat.WaitTime:
                    return string.Format("Wait until {0:HH:mm:ss}", WaitInfo.WaitToTime);
                default:
                    return GetViewString(Content, Format);
            }
        }

        public string GetHexString()
        {
            return GetViewString(Content, emViewFormat.Hex);
        }

        /// <summary>
        /// The bytes to send: a File item's file content, otherwise Content.
        /// </summary>
        public byte[] GetBytes()
        {
            if (Format == emViewFormat.File)
                return File.ReadAllBytes(Filename);
            return Content ?? new byte[0];
        }

        public static string GetViewString(byte[] data, emViewFormat format)
        {
            if (data == null)
                return "";
            switch (format)
            {
                case emViewFormat.Hex:
                    return string.Join(" ", Array.ConvertAll(data, b => b.ToString("X2")));
                case emViewFormat.Dec:
                    return string.Join(" ", Array.ConvertAll(data, b => b.ToString()));
                default:
                    return TextEncoding.GetString(data);
            }
        }

        public static byte[] GetBytes(string text, emViewFormat format, string crString)
        {
            switch (format)
            {
                case emViewFormat.Text:
                    return GetBytesFromTextString(text, crString);
                case emViewFormat.Hex:
                    return GetBytesFromHexString(text);
                case emViewFormat.Dec:
                    return GetBytesFromDecString(text);
                default:
                    return new byte[0];
            }
        }

        /// <summary>
        /// Every line end of the text ("\r\n", "\r" or "\n") is sent as crString.
        /// </summary>
        public static byte[] GetBytesFromTextString(string text, string crString)
        {
            string normal = text.Replace("\r\n", "\r").Replace("\n", "\r").Replace("\r", crString);
            return TextEncoding.GetBytes(normal);
        }

        public static byte[] GetBytesFromHexString(string text)
        {
            return ParseTokens(text, NumberStyles.HexNumber);
        }

        public static byte[] GetBytesFromDecString(string text)
        {
            return ParseTokens(text, NumberStyles.None);
        }

        /// <summary>
        /// Throws a FormatException or OverflowException on a token that is no byte.
        /// </summary>
        private static byte[] ParseTokens(string text, NumberStyles style)
        {
            List<byte> bytes = new List<byte>();
            foreach (string token in text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                bytes.Add(byte.Parse(token, style, CultureInfo.InvariantCulture));
            return bytes.ToArray();
        }
    }

    /// <summary>
    /// An I2C transfer: Content is written to Address on Port; ReadDataLength bytes are read when
    /// IsRead.
    /// </summary>
    [Serializable]
    public class I2CData : CommonData
    {
        public byte Port;
        public byte Address;
        public byte ReadDataLength;
        public bool IsRead;

        public I2CData()
        {
            Format = emViewFormat.Hex;
        }

        /// <summary>
        /// The bytes to write, or null when there are none.
        /// </summary>
        public byte[] GetBuffer()
        {
            return (Content == null || Content.Length == 0) ? null : Content;
        }
    }

    /// <summary>
    /// A chunk of received data: named by the time it came, commented with where it came from.
    /// </summary>
    [Serializable]
    public class ReceivedData : CommonData
    {
        public ReceivedData()
        {
            Format = emViewFormat.Hex;
        }

        public ReceivedData(byte[] data, string dataSource) : this()
        {
            Content = data;
            Comments = dataSource ?? "";
            Name = DateTime.Now.ToString("HH:mm:ss.fff");
        }

        public static string[] GetHeaderStrings()
        {
            return new string[] { "Time", "Type", "Content", "Source" };
        }
    }
}
