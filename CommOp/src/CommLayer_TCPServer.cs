using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Threading;
using System.IO;
using CommOp.Data;

namespace CommOp 
{
	/// <summary>
	/// Summary description for CommLayer_TCPServer.
	/// </summary>
	internal class CommLayer_TCPServer: CommLayerBase
	{

		private Socket                        mMainSocket;
		public  AsyncCallback                 mWorkerCallBack ;
		/// <summary>
		/// Synchronized because the accept and receive callbacks run on pool threads while Write
		/// runs on the caller's thread. Client n is kept at index n - 1.
		/// </summary>
		private ArrayList mWorkerSocketList = ArrayList.Synchronized(new ArrayList());
		/// <summary>
		/// Client numbers start at 1 and increase until Close, which empties the list and starts
		/// them again from 1. Slots are nulled, never removed.
		/// </summary>
		private int mClientCount = 0;
		private int mPort;

		public CommLayer_TCPServer()
		{}

        /// <summary>
        /// 2009.03.03. 
        /// </summary>
		public override void Open()
		{
			if(mMainSocket!=null)
			{
				// Reopening first closes the listener and every client socket.
				Close();
			}

			try
			{
				if (Connect())
				{					
					ChangeLinkStatus( LinkStatus.Listening);
				}

			}
			catch(SocketException se)
			{
				MessageBox.Show(se.Message);
			}
		}


        /// <summary>
        /// 2009.03.03. Open with the specified link parameters
        /// </summary>
        /// <param name="data"></param>
        public override void OpenWithPara(LinkData data)
		{
			mLinkData=data;
			TcpServerData tData=(TcpServerData)mLinkData;
			mPort	=tData.Port;
			Open();
		}


        /// <summary>
        /// 2009.03.03. Return true if connection is connected. Otherwise, false
        /// </summary>
        public override bool IsConnected
		{
			get
			{
				return (this.LinkStatus == LinkStatus.Connected);
			}
		}


        /// <summary>
        /// 2009.03.03. Try connecting to the target
        /// </summary>
        /// <returns>successful if true, else false</returns>
        private bool Connect()
		{
			bool rt = false;
			try
			{
				mMainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				// Listens on all IPv4 interfaces. Bind throws SocketException if the port is
				// already in use, and that error is shown below.
				IPEndPoint ipLocal = new IPEndPoint (IPAddress.Any, mPort);
				mMainSocket.Bind( ipLocal );
				//Start listening to the port
				mMainSocket.Listen(4);
				// Only one accept is ever pending.
				mMainSocket.BeginAccept(new AsyncCallback (OnClientConnect), null);
				rt = true;
				ChangeLinkStatus(LinkStatus.Listening);
			}
			catch(SocketException se)
			{
				MessageBox.Show(se.Message );
				rt = false;
			}
			return rt;
		}


        /// <summary>
        /// 2009.03.03. Called when device successfull establish connection
        /// </summary>
        /// <param name="asyn"></param>
        public void OnClientConnect(IAsyncResult asyn)
		{
			try
			{
				// Get the socket for server to Client communication
				 Socket workerSocket = mMainSocket.EndAccept (asyn);
				// Closing the listener after the first accept allows one client at a time. Connect
				// creates a new listener after that client disconnects; closed before the receive
				// starts, so that a client leaving at once cannot have that listener closed here.
				mMainSocket.Close();
				// Now increment the client count
				Interlocked.Increment(ref mClientCount);				
				// Add the workerSocket reference to our ArrayList
				mWorkerSocketList.Add(workerSocket);
				// Let the worker Socket do the further processing for the 
				// just connected client
				WaitForData(workerSocket, mClientCount);

				ChangeLinkStatus(LinkStatus.Connected);
			}
			catch(ObjectDisposedException ode)
			{
				Debugger.Log(0,"1","\n OnClientConnection: Socket has been closed\n" + ode.Message);    
			}
			catch(SocketException se)
			{
				MessageBox.Show(se.Message );
			}
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="soc"></param>
        /// <param name="clientNumber"></param>
        public void WaitForData(System.Net.Sockets.Socket soc, int clientNumber)
		{
			try
			{
				if  (mWorkerCallBack   == null) 
				{
                    mWorkerCallBack = new AsyncCallback(OnDataReceived);
				}
				// Each receive gets its own packet with a 1024-byte buffer, so the callback knows
				// which socket and client number produced the data.
				SocketPacket packet = new SocketPacket (soc, clientNumber);

				soc.BeginReceive (packet.dataBuffer, 0,
					packet.dataBuffer.Length,
					SocketFlags.None, 
					mWorkerCallBack ,
					packet);
			}
			catch(SocketException se)
			{
				MessageBox.Show(se.Message );
			}
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="asyn"></param>
        public void OnDataReceived(IAsyncResult asyn)
		{
			SocketPacket packet = (SocketPacket)asyn.AsyncState ;

			try
			{
				int received  = packet.m_currentSocket.EndReceive (asyn);

				if(received>0)
				{

					mData						= new byte[received];
					Array.Copy(packet.dataBuffer, mData, received);
					MyDataReceived(this, new DataReceivedEventArgs(mData));
					WaitForData(packet.m_currentSocket,packet.m_clientNumber);
				}
				else
				{
					// Zero bytes means the client closed the connection. It is mapped to
					// connection reset so both cases share the branch below.
					throw(new SocketException((int)SocketError.ConnectionReset));
				}
			}
			catch(ObjectDisposedException ode)
			{
				System.Diagnostics.Debugger.Log(0,"1","\nOnDataReceived: Socket has been closed\n" + ode.Message);
			}
			catch(SocketException se)
			{
				if(se.ErrorCode == (int)SocketError.ConnectionReset) 
				{
					string msg = "Client " + packet.m_clientNumber + " Disconnected" + "\n";
					// Client n sits at index n - 1 because each accept appends in order; for
					// example, client 3 is at index 2. The slot is nulled rather than removed so
					// later indexes stay valid.
					packet.m_currentSocket.Close();
					mWorkerSocketList[packet.m_clientNumber - 1] = null;

					// Starts listening again so a new client can connect.
					Connect();
				}
				else
				{
					MessageBox.Show(se.Message );
				}
			}
		}

        /// <summary>
        /// 2009.03.03.
        /// </summary>
        private void CloseSockets()
		{
			if (mMainSocket != null) 
			{
				mMainSocket.Close ();
			}
			Socket workerSocket = null;
			for (int i = 0; i < mWorkerSocketList.Count; i++) 
			{
				workerSocket	= (Socket) mWorkerSocketList[i];
				if (workerSocket != null) 
				{
					workerSocket.Close ();
				}
			}
			mWorkerSocketList.Clear();
			mClientCount = 0;
			ChangeLinkStatus(LinkStatus.Disconnected);
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        public override void Close()
		{
			CloseSockets();
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public override void Write(byte[] buffer, int offset,int count)
		{
            try
            {
                byte[] data = new byte[count];
                // Copies the slice so that offset is honoured by Socket.Send, which takes a whole
                // array.
                Array.Copy(buffer, offset, data, 0, count);

                Socket workerSocket = null;
                // Sends to every connected client in turn. With pacing, the second client starts
                // only after the first has received every byte.
                for (int i = 0; i < mWorkerSocketList.Count; i++)
                {
                    workerSocket = (Socket)mWorkerSocketList[i];
                    if (workerSocket != null)
                    {
                        if (workerSocket.Connected)
                        {
                            if (this.HasPacingBetweenBytes)
                            {
                                byte[] singleByte = new byte[1];
                                for (int j = 0; j < count; j++)
                                {
                                    singleByte[0] = data[j];
                                    workerSocket.Send(singleByte);
                                    global::System.Threading.Thread.Sleep(PacingBetweenBytes);
                                }
                            }
                            else
                            {
                                workerSocket.Send(data);                                
                            }
                        }
                    }
                }
            }
            catch (SocketException se)
            {
                MessageBox.Show(se.Message);
            }

			// Counted once per call, however many clients were sent to, and also after a send
			// error has been shown.
			mDataSentInfo.AddData(count);
		
		
		}

        /// <summary>
        /// State of one pending receive on a client socket.
        /// </summary>
        public class SocketPacket
        {
            public Socket m_currentSocket;
            public int m_clientNumber;
            /// <summary>
            /// The largest chunk a single receive callback can deliver.
            /// </summary>
            public byte[] dataBuffer = new byte[1024];

            public SocketPacket(Socket socket, int clientNumber)
            {
                m_currentSocket = socket;
                m_clientNumber = clientNumber;
            }
        }
	}
}
