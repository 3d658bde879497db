/*
 * Concrete link settings, with one LinkData subclass for each LinkType value. Each constructor
 * sets the display LinkName, Type reports the kind, and GetStatusString summarises the endpoint
 * settings. Every GetCommentString returns Comments unchanged. All are Serializable so they can be
 * saved with the other settings.
 */
using System;
using System.IO.Ports;

namespace CommOp.Data
{
    public enum LinkType { TcpClient, TcpServer, Udp, I2C, Com, Console }

    [Serializable]
    public class TcpClientData : LinkData
    {
        public string Ip = "127.0.0.1";
        public int Port = 13000;

        public TcpClientData() { LinkName = "TCP Client"; }
        public override LinkType Type { get { return LinkType.TcpClient; } }
        public override string GetCommentString() { return Comments; }
        public override string GetStatusString() { return string.Format("{0}:{1}", Ip, Port); }
    }

    [Serializable]
    public class TcpServerData : LinkData
    {
        public int Port = 13000;

        public TcpServerData() { LinkName = "TCP Server"; }
        public override LinkType Type { get { return LinkType.TcpServer; } }
        public override string GetCommentString() { return Comments; }
        public override string GetStatusString() { return string.Format("Port {0}", Port); }
    }

    [Serializable]
    public class UdpData : LinkData
    {
        public string Ip = "127.0.0.1";
        public int InPort = 13001;
        public int OutPort = 13002;

        public UdpData() { LinkName = "UDP"; }
        public override LinkType Type { get { return LinkType.Udp; } }
        public override string GetCommentString() { return Comments; }
        public override string GetStatusString() { return string.Format("In {0}, out {1}:{2}", InPort, Ip, OutPort); }
    }

    [Serializable]
    public class I2CLinkData : LinkData
    {
        public enum I2CAdapterType { FTDI_232H, NCD_BridgeX5, Robot_Electronics }

        public I2CAdapterType AdapterType = I2CAdapterType.FTDI_232H;
        /// <summary>
        /// The FTDI device's location id.
        /// </summary>
        public uint Location;
        public string ComPort = "COM1";
        public bool USB_I2C = true;

        public I2CLinkData() { LinkName = "I2C"; }
        public override LinkType Type { get { return LinkType.I2C; } }
        public override string GetCommentString() { return Comments; }
        public override string GetStatusString()
        {
            // Only the FTDI adapter is described by Location; the other two adapter types show
            // ComPort instead, as in "NCD_BridgeX5, COM1".
            return AdapterType == I2CAdapterType.FTDI_232H
                ? string.Format("{0}, location {1}", AdapterType, Location)
                : string.Format("{0}, {1}", AdapterType, ComPort);
        }
    }

    /// <summary>
    /// A serial port link.
    /// </summary>
    [Serializable]
    public class ComLinkData : LinkData
    {
        public string PortName = "COM1";
        public int BaudRate = 9600;
        public Parity Parity = Parity.None;
        public int DataBits = 8;
        public StopBits StopBits = StopBits.One;
        public Handshake Handshake = Handshake.None;

        public ComLinkData() { LinkName = "COM"; }
        public override LinkType Type { get { return LinkType.Com; } }
        public override string GetCommentString() { return Comments; }
        public override string GetStatusString()
        {
            // With the defaults this gives "COM1, 9600, None, 8, One, None", the enum values
            // appearing by name.
            return string.Format("{0}, {1}, {2}, {3}, {4}, {5}", PortName, BaudRate, Parity, DataBits, StopBits, Handshake);
        }
    }

    [Serializable]
    public class ConsoleLinkData : LinkData
    {
        public ConsoleLinkData() { LinkName = "Console"; }
        public override LinkType Type { get { return LinkType.Console; } }
        public override string GetCommentString() { return Comments; }
        /// <summary>
        /// A console link has no endpoint settings, so its status is empty.
        /// </summary>
        public override string GetStatusString() { return ""; }
    }
}
