/*
 * Carries bytes over UDP. Open binds a client to the inbound port on every local address and
 * starts a receive chain. Its callback raises each non-empty datagram, tagged with its sender,
 * through MyDataReceived and then queues the next receive. Write sends to the configured address
 * and outbound port, either whole or one byte at a time. OpenWithPara installs the link settings
 * before opening; a plain Open uses the defaults from the constructor.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO.Ports;
using System.Threading;
using CommOp.Data;

namespace CommOp
{
	/// <summary>
	/// Summary description for CommLayerUDP.
	/// </summary>
	internal class CommLayer_UDP: CommLayerBase
	{
		private UdpClient mUdpClient;
		private UdpData mUdpData;

		public CommLayer_UDP()
		{
			// Gives Open and Write settings to read until OpenWithPara replaces them.
			mUdpData= new UdpData();
		}

        /// <summary>
        /// 2009.03.03.
        /// </summary>
        public override void Open()
		{
			IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, mUdpData.InPort);
			mUdpClient = new UdpClient(localEndPoint);	
			// Sets the IP don't-fragment flag on outgoing datagrams.
			mUdpClient.DontFragment = true;
			ChangeLinkStatus(LinkStatus.Connected);
			this.mUdpClient.BeginReceive(new AsyncCallback(ReceiveCallback), mUdpClient);
		}

        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="ar"></param>
        private void ReceiveCallback(IAsyncResult ar)
		{
			try
			{
				// Only a starting value; EndReceive overwrites it with the sender's address and
				// port.
				IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, mUdpData.InPort);
				byte[] dataReceived = mUdpClient.EndReceive(ar, ref remoteEndPoint);
				if(dataReceived.Length > 0)
				{				
					DataReceivedEventArgs eArgs = new DataReceivedEventArgs(dataReceived);						
					// Gives the handler the sender in address:port form, alongside the bytes.
					eArgs.DataSourceDescription = string.Format("{0}:{1}", remoteEndPoint.Address.ToString(), remoteEndPoint.Port);
					MyDataReceived(this , eArgs);
					
				}
                // Queues the next receive. Only Close, which disposes the client, ends the chain.
                mUdpClient.BeginReceive(new AsyncCallback(ReceiveCallback), mUdpClient);
			}
			catch(Exception)
			{
				// A reset from an earlier send, or a handler's error, goes on receiving.
				try { mUdpClient.BeginReceive(new AsyncCallback(ReceiveCallback), mUdpClient); }
				catch (ObjectDisposedException) { }
			}
		}

        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="data"></param>
        public override void OpenWithPara(LinkData data)
		{
			mLinkData	= data;
			mUdpData	= (UdpData) mLinkData;
			Open();
		}

        /// <summary>
        /// 2009.03.03.
        /// </summary>
        public override void Close()
		{
			try
			{
				mUdpClient.Close();
			}
			catch{}
			ChangeLinkStatus(LinkStatus.Disconnected);
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public override void Write(byte[] buffer, int offset,int count)
		{
			byte [] data	= new byte[count];
			Array.Copy(buffer, offset, data, 0, count);
      if(this.HasPacingBetweenBytes)
      {
        byte[] singleByte = new byte[1];
        for(int i=0;i<count;i++)
        {
          singleByte[0] = data[i];
          // Each byte goes out as its own one-byte datagram. A count of 3 sends three datagrams,
          // with a pause after each one, the last included.
          mUdpClient.Send(singleByte,1, mUdpData.Ip, mUdpData.OutPort);
          System.Threading.Thread.Sleep(PacingBetweenBytes);
        }
      }
      else
			  mUdpClient.Send(data,count, mUdpData.Ip, mUdpData.OutPort);
			// Counts the bytes requested, whichever way they were sent.
			mDataSentInfo.AddData(count);
		}
		
	}
}
