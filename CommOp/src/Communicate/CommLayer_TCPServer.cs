using System;
using System.IO;
using System.Net;
using System.Net.Sockets; 

using System.Threading;


using System.Windows.Forms;
using System.Collections;


using CommOp;
using CommOp.Data;

namespace CommOp.Communicate 
{
	/// <summary>
	///  CommLayer_TCPServer, a class to tackle 
	///  data communication on server TCP/IP sockets.
	///  It is a derived class from TCPLayer class.
	/// </summary>

	internal class CommLayer_TCPServer : TCPLayer
	{
		public AsyncCallback mWorkerCallBack;
		public AsyncCallback mWorkerCallBackOOB;
		private Socket mMainSocket;
		/// <summary>
		/// Synchronized because the accept callback adds sockets while Write and Close may read the
		/// list from another thread.
		/// </summary>
		ArrayList mWorkerSocketList = ArrayList.Synchronized( new ArrayList() );
		private int mClientCount = 0;

		private int mPort = 0;

		public CommLayer_TCPServer()
		{
		}

		public class SocketPacket
		{
			public System.Net.Sockets.Socket m_currentSocket;
			public int m_clientNumber = 0;
			/// <summary>
			/// One receive delivers at most 1024 bytes; larger sends arrive as several events.
			/// </summary>
			public byte [] dataBuffer = new byte[1024];

			public SocketPacket( Socket socket, int clientNumber )
			{
				m_currentSocket = socket;
				m_clientNumber = clientNumber;
			}
		}


		/// <summary>
		/// Set up a server socket as such:
		/// 1. create main socket, Socket(type Stream, protocol TCP).
		/// 2. bind socket to a local end point, MainSocket.Bind(new IPEndPoint(IPAddress.Any, portNo)).
		/// 3. wait for connection on socket MainSocket.Listen(maximum pending queue = 4).
		/// </summary>
		private bool Connect()
		{
			bool success = false;

			try
			{
				mMainSocket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
				// Create the end point for the server
				IPEndPoint ipEnd = new IPEndPoint(IPAddress.Any, mPort);
				// Bind to that end point
				mMainSocket.Bind( ipEnd );
			
				//Wait for client connections
				mMainSocket.Listen(4);

				mMainSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
			
				success = true;
				ChangeLinkStatus( LinkStatus.Listening );
			}
			catch(SocketException se)
			{
				MessageBox.Show( se.Message );
				success = false;
			}

			return success;
		}


		public override bool IsConnected
		{
			get
			{
				return (LinkStatus == LinkStatus.Connected);
			}
		}


		public void OnClientConnect(IAsyncResult asyn)
		{ 
			try
			{
				// If the listener was closed while this accept was pending, EndAccept throws
				// ObjectDisposedException, which is logged below.
				System.Net.Sockets.Socket workerSocket = mMainSocket.EndAccept(asyn);
				// Since only one client is accepted at any one time, waiting for incoming
				// connections is not needed. Closed before the receives start, so that a client
				// leaving at once cannot have a new listener made first and closed here.
				mMainSocket.Close();
				// The counter is never reset, so client numbers keep rising across reconnects.
				Interlocked.Increment(ref mClientCount);

				mWorkerSocketList.Add(workerSocket);


				// Normal and out-of-band receives are posted on the same socket, each with its own
				// SocketPacket, so their buffers never overlap.
				WaitForData( workerSocket, mClientCount );
				WaitForDataOOB( workerSocket, mClientCount );

				ChangeLinkStatus( LinkStatus.Connected );

			}
			catch (ObjectDisposedException objDisp)
			{
				System.Diagnostics.Debugger.Log(0, "1", "\n OnClientConnection: Socket has been closed\n" + objDisp.Message);
			}
			catch(SocketException se)
			{
				MessageBox.Show( se.Message );
			}
		}
		

		public void WaitForData(System.Net.Sockets.Socket soc, int clientNumber)
		{
			try
			{
				// The delegate is built once and reused for every posted receive.
				if  ( mWorkerCallBack == null ) 
				{
					mWorkerCallBack = new AsyncCallback(OnDataReceived);
				}

				SocketPacket packet = new SocketPacket (soc, clientNumber);
				soc.BeginReceive (packet.dataBuffer, 0, packet.dataBuffer.Length,
					SocketFlags.None, mWorkerCallBack, packet);
			}
			catch(SocketException se)
			{
				MessageBox.Show(se.Message );
			}
		}


		public void OnDataReceived(IAsyncResult asyn)
		{
			SocketPacket packet = (SocketPacket)asyn.AsyncState ;

			try
			{
				int received  = packet.m_currentSocket.EndReceive (asyn);
				if (received > 0)
				{
					// Both receive handlers replace mData, so it holds whichever read finished
					// last.
					this.mData = new byte[received];
					System.Array.Copy( packet.dataBuffer, mData, received );

					// Raise the data received event
					MyDataReceived(this, new DataReceivedEventArgs(mData));
			
					//Wait for more data from client
					WaitForData(packet.m_currentSocket, packet.m_clientNumber);
				}
				else
				{
					// If no bytes are received, the client has disconnected.
					throw new SocketException( (int)SocketError.ConnectionReset );
				}
			}
			catch (ObjectDisposedException objDisp)
			{
				System.Diagnostics.Debugger.Log(0, "1", "\nOnDataReceived: Socket has been closed\n" + objDisp.Message);
			}
			catch(SocketException se)
			{
				if ( se.ErrorCode == (int)SocketError.ConnectionReset )
				{
					string msg = "Client " + packet.m_clientNumber + " Disconnected" + "\n"; 

					// CloseSockets reports Disconnected before Connect reports Listening again.
					CloseSockets();
					
					// program will need to keep listening to connections.
					Connect();
				}
				else
				{
					MessageBox.Show(se.Message );
				}
			}
		}


		public void WaitForDataOOB(Socket soc, int clientNumber)
		{
			try
			{
				if  ( mWorkerCallBackOOB == null ) 
				{
					mWorkerCallBackOOB = new AsyncCallback(OnDataReceivedOOB );
				}

				SocketPacket packet = new SocketPacket (soc, clientNumber);
				soc.BeginReceive (packet.dataBuffer, 0, packet.dataBuffer.Length,
					SocketFlags.OutOfBand, mWorkerCallBackOOB, packet);
			}
			catch (ObjectDisposedException)
			{
				// The client left and the socket was closed: there is nothing to wait for.
			}
			catch(SocketException se)
			{
				MessageBox.Show(se.Message );
			}
		}


		public void OnDataReceivedOOB( IAsyncResult asyn )
		{
			SocketPacket packet = (SocketPacket)asyn.AsyncState ;

			try
			{
				int received = packet.m_currentSocket.EndReceive (asyn);
				if (received > 0)
				{
					this.mData = new byte[received];
					System.Array.Copy( packet.dataBuffer, mData, received );

					DataReceivedEventArgs eventArg = new DataReceivedEventArgs(mData);
					eventArg.DataSourceDescription = "Out Of Band";

					MyDataReceived(this, eventArg);
			
					//Wait for more data from client
					WaitForDataOOB(packet.m_currentSocket, packet.m_clientNumber);
				}
				else
				{
					// If no bytes are received, the client has disconnected
					throw new SocketException( (int)SocketError.ConnectionReset );
				}
			}
			catch (ObjectDisposedException objDisp)
			{
				System.Diagnostics.Debugger.Log(0, "1", "\nOnDataReceived: Socket has been closed\n" + objDisp.Message);
			}
			catch(SocketException se)
			{
				// Only the normal-data handler closes and relistens on disconnect; this one stays
				// quiet, so Connect runs once per disconnect.
				if ( se.ErrorCode == (int)SocketError.ConnectionReset )
				{
				}
				else if ( se.ErrorCode == (int)SocketError.InvalidArgument )
				{
					// The receive also ends, with no urgent byte, when normal data is waiting.
					WaitForDataOOB(packet.m_currentSocket, packet.m_clientNumber);
				}
				else
				{
					MessageBox.Show( se.Message );
				}
			}
		}
		
		
		#region ICommLayer Members

		public override void Open()
		{
			// Any existing sockets are closed first so the port can be bound again.
			if ( mMainSocket != null )
			{
				Close();
			}


			try
			{
				if ( Connect() )
				{
					ChangeLinkStatus( LinkStatus.Listening );
				}
			}
			catch(System.Net.Sockets.SocketException e)
			{
				System.Windows.Forms.MessageBox.Show( e.Message );
			}

		}



		public override void OpenWithPara(LinkData data)
		{
			// need to parse data to get the link information
			mLinkData = data;

			// The cast throws InvalidCastException unless data is a TcpServerData.
			TcpServerData tcpServerData = (TcpServerData) mLinkData;

			mPort = tcpServerData.Port;

			Open();
		}


		void CloseSockets()
		{
			if ( mMainSocket != null )
			{
				mMainSocket.Close();
			}

			Socket socket = null;
			for (int n = 0; n < mWorkerSocketList.Count; n++)
			{
				socket = (Socket) mWorkerSocketList[n];

				if ( socket != null)
				{
					socket.Close();
				}
			}

			mWorkerSocketList.Clear();

			ChangeLinkStatus( LinkStatus.Disconnected );
		}


		public override void Close()
		{
			CloseSockets();

		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			try
			{
				byte[] dataToSend = new byte[count];
				Array.Copy(buffer, offset, dataToSend, 0, count);

				Socket socket = null;
				for (int n = 0; n < mWorkerSocketList.Count; n++)
				{
					socket = (Socket) mWorkerSocketList[n];

					if ( socket != null)
					{
						if (IsConnected)
						{
							// Pacing sends one byte per call and sleeps after each, the last
							// included; 10 bytes at a pacing of 5 blocks the caller about 50 ms.
							if (this.HasPacingBetweenBytes)
							{ 
								byte[] dataByte = new byte[1];
							
								for (int j = 0; j < count; j++)
								{
									dataByte[0] = dataToSend[j];
									socket.Send( dataByte );
									System.Threading.Thread.Sleep(PacingBetweenBytes);
							
								}

							}
							else
							{
								socket.Send( dataToSend );
							
							}

						}
						
						
					}
				}
			}
			catch(SocketException se)
			{
				System.Windows.Forms.MessageBox.Show( se.Message );
			}


			// The requested count is recorded whether or not any client received it.
			mDataSentInfo.AddData( count );
		}

		public override void WriteOOBData( byte data )
		{
			byte [] dataToSend = new byte[1];
			dataToSend[0] = data;


			try
			{
				Socket socket = null;
				for (int n = 0; n < mWorkerSocketList.Count; n++)
				{
					socket = (Socket) mWorkerSocketList[n];

					if ( socket != null)
					{
						if (IsConnected)
						{
							// Sent as a single urgent byte, which the client's out-of-band receive
							// picks up.
							socket.Send( dataToSend, SocketFlags.OutOfBand);
						}
					}
				}
			}
			catch(SocketException se)
			{
				System.Windows.Forms.MessageBox.Show( se.Message );
			}

			mDataSentInfo.AddData(1 );
		}

		#endregion
	}

}
