/*
 * Runs a TCP client link. Open or OpenWithPara takes the host and port, and a background thread
 * keeps trying to connect until it succeeds. Once connected, the thread makes the network stream
 * and posts two asynchronous receives, one for normal data and one for out-of-band data. Each
 * receive callback copies what it got, raises MyDataReceived and posts its own next receive. Write
 * sends through the TLS stream or the plain stream. SwitchToTLS layers an SslStream over
 * HandOverStream, which first feeds the handshake the bytes of the plain receive that was pending
 * and then reads the socket's stream.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.IO;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using CommOp.Data;
using System.Windows.Forms;

namespace CommOp.Communicate
{
	/// <summary>
	/// This class is for creating client.
	/// </summary>
	/// <remarks>None.</remarks>
	internal class CommLayer_TCPClient : TCPLayer
	{
		// TCP connection callback.
		public AsyncCallback mCallBack;
		/// <summary>
		/// Created once by WaitForDataOOB and reused for every out-of-band receive, as mCallBack is
		/// for normal reads in WaitForData.
		/// </summary>
		public AsyncCallback mCallBackOOB;

		/// <summary>
		/// These are the defaults Open uses when OpenWithPara has not run; OpenWithPara overwrites
		/// both from the link data.
		/// </summary>
		public CommLayer_TCPClient()
		{
			Host = "127.0.0.1";
			Port = 13000;
		}

		/// <summary>
		/// Connect makes it anew and Close sets it to null. Write, the receives and SwitchToTLS use
		/// it without a null check.
		/// </summary>
		public Socket mClientSocket;
		/// <summary>
		/// Sends the byte as TCP urgent data straight on the socket, past the SslStream even when
		/// TLSMode is set. The peer sees it through its own out-of-band receive.
		/// </summary>
		public override void WriteOOBData(byte data)
		{
			mClientSocket.Send(new [] { data }, SocketFlags.OutOfBand);
		}

		/// <summary>
		/// Picks the SSL stream when TLSMode is on, else the plain stream. With pacing, each byte
		/// is written, then the thread sleeps, then flushes, so count 4 blocks the caller for about
		/// four times PacingBetweenBytes. In both cases the sent counter grows by count after the
		/// writes return.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			Stream sendStream;
			if (TLSMode)
			{
				sendStream = mSSLStream;
			}
			else
			{
				sendStream = mNetworkStream;
			}

			if (HasPacingBetweenBytes)
			{
				for (int i = 0; i < count; i++)
				{
					sendStream.Write(buffer, offset + i, 1);
					System.Threading.Thread.Sleep(PacingBetweenBytes);
					sendStream.Flush();
				}
			}
			else
			{
				sendStream.Write(buffer, offset, count);
				sendStream.Flush();
			}
			
			sendStream.Flush();
			mDataSentInfo.AddData(count);
		}

		public string Host;
		public int Port;

		public override void OpenWithPara(LinkData data)
		{
			mLinkData = data;
			// The cast throws InvalidCastException for any other LinkData type. Ip must be a
			// numeric address, because it goes through IPAddress.Parse and not a name lookup; a
			// bad value throws FormatException on the next line, before Open.
			TcpClientData tcpData = (TcpClientData)mLinkData;
			Host = tcpData.Ip;
			Port					= tcpData.Port;
			IPEndPoint remoteHost	= new IPEndPoint(IPAddress.Parse(Host), Port);
			Open();
		}

		public override void Open()
		{
			Connect(Host, Port);
		}

		/// <summary>
		/// Only builds the socket, marks the link Connecting and starts ConnectThread. The connect
		/// itself happens on that thread, so this returns before the link is up. A SocketException
		/// from making the socket is shown in a message box.
		/// </summary>
		private bool Connect(string Ip, int Port)
		{
			bool ret		= false;
			try
			{
				mClientSocket	= new Socket(AddressFamily.InterNetwork,SocketType.Stream, ProtocolType.Tcp);

				IPAddress ipAddress	= IPAddress.Parse(Ip);
				int iPortNo			= Port;
				//Server is listening on port 
				IPEndPoint ipEnd	= new IPEndPoint(ipAddress,iPortNo);
				
				//Connect to the remote host
				ChangeLinkStatus(LinkStatus.Connecting);
				
				mConnectThread			= new System.Threading.Thread(new System.Threading.ThreadStart(ConnectThread));
				mConnectThread.Start();
			}
			catch(SocketException se)
			{
				string message = "\nConnection failed. Please make sure the server is running.\n" + se.Message;
				MessageBox.Show(message);
				ret				= false;
			}
			return ret;
		}

		/// <summary>
		/// Set by Connect. Close waits up to one second for it and then aborts it.
		/// </summary>
		System.Threading.Thread mConnectThread = null;

		/// <summary>
		/// Catches and drops every failure and tries again with no pause, so it leaves the loop
		/// only once Socket.Connect succeeds, or when Close aborts the thread.
		/// </summary>
		private void ConnectThread()
		{
			while (true)
			{
				try
				{
					IPAddress ipAddress		= IPAddress.Parse(Host);
					int iPortNo				= Port;
					//Server is listening on port 
					IPEndPoint ipEnd		= new IPEndPoint(ipAddress, iPortNo);

					//Connect to the remote host
					mClientSocket.Connect(ipEnd);

					if (mClientSocket.Connected)
					{
						LinkStatus status	= mClientSocket.Connected ? LinkStatus.Connected : LinkStatus.Disconnected;
						// Made while the socket reads as connected: a NetworkStream cannot be made
						// once a failed receive has cleared Socket.Connected.
						mNetworkStream		= new NetworkStream(mClientSocket);
						ChangeLinkStatus(status);

						if (mClientSocket.Connected)
						{
							// Each receive is posted once here. From then on its callback reposts
							// it, so one normal read and one out-of-band read stay pending.
							WaitForData();
							WaitForDataOOB();
						}
						break;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The callback function for connected
		/// </summary>
		public void OnConnected(IAsyncResult asyn)
		{
			try
			{
				// The status is read before EndConnect. If EndConnect throws, the catch drops the
				// error and no status change is made.
				LinkStatus status	= mClientSocket.Connected ? LinkStatus.Connected : LinkStatus.Disconnected;
				mClientSocket.EndConnect(asyn);
				ChangeLinkStatus(status);

				if (mClientSocket.Connected)
				{
					WaitForData();
					WaitForDataOOB();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Order: first stop the connect thread so it stops using the socket. Then close the
		/// socket, which ends the pending receives; their callbacks handle the
		/// ObjectDisposedException. Then report Disconnected and drop the socket.
		/// </summary>
		public override void Close()
		{
			if (mConnectThread != null)
			{
				if (mConnectThread.IsAlive)
				{
					mConnectThread.Join(1000);
					mConnectThread.Abort();
					mConnectThread		= null;
				}
			}
			if (mClientSocket != null)
			{
				mClientSocket.Close();
			}
			ChangeLinkStatus(LinkStatus.Disconnected);
			mClientSocket			= null;
		}

		public override bool IsConnected
		{
			get
			{
				bool ret			= false;
				if (mClientSocket != null)
				{
					// Socket.Connected turns false after any failed receive, which an out-of-band
					// receive with no urgent data is, so the reported status is used.
					ret				= LinkStatus == LinkStatus.Connected;
				}
				return ret;
			}
		}

		/// <summary>
		/// Posts one 1024-byte read with a new buffer as the async state, so the callback can get
		/// the buffer back from the IAsyncResult. In TLS mode the read goes through the SslStream,
		/// else straight to the socket. Only SocketException is caught here; an
		/// ObjectDisposedException from a closed socket reaches the caller.
		/// </summary>
		public void WaitForData()
		{
			try
			{
				if (mCallBack == null) 
				{
					mCallBack = new AsyncCallback (OnDataReceived);
				}
				byte[] buffer				= new byte[1024];
				if (TLSMode)
				{
					mSSLStream.BeginRead(buffer, 0, buffer.Length, mCallBack, buffer);
				}
				else
				{
					mClientSocket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, mCallBack, buffer);
				}
			}
			catch (SocketException se)
			{
				MessageBox.Show (se.Message );
			}

		}

		/// <summary>
		/// Basically the receive callback function.
		/// </summary>
		public void OnDataReceived(IAsyncResult asyn)
		{
			try
			{
				byte[] buffer;
				int count;
				// There are three cases: TLS is up and authenticated, so decrypted bytes are read;
				// TLS has been switched on but the handshake has not finished; or the link is
				// plain.
				if (TLSMode && mSSLStream.IsAuthenticated)
				{
					buffer				= (byte[])asyn.AsyncState;
					count				= mSSLStream.EndRead(asyn);
					if (count > 0)
					{
						// The event gets a new array of exactly count bytes, so 5 bytes received
						// into the 1024-byte buffer give a 5-byte payload. The next read is posted
						// only after the handlers return.
						mData			= new byte[count];
						Array.Copy(buffer, mData, count);
						MyDataReceived	(this , new DataReceivedEventArgs (mData)); 
						WaitForData();
					}
					else
					{
						// The server closed the link; closing the socket also ends the out-of-band
						// receive, which would otherwise be woken again and again.
						mClientSocket.Close();
						ChangeLinkStatus(LinkStatus.Disconnected);
					}
				}
				else if (TLSMode)
				{
					// The plain receive that was pending when the switch began holds the server's
					// first handshake bytes: the handshake reads them through mHandOver.
					mHandOver.HandOver(asyn);
				}
				else
				{
					buffer				= (byte[])asyn.AsyncState;
					count				= mClientSocket.EndReceive(asyn);
					if (count > 0)
					{
						mData			= new byte[count ];
						Array.Copy(buffer, mData, count );
						// Raise data receive event.
						MyDataReceived	(this , new DataReceivedEventArgs (mData)); 
						WaitForData();
					}
					else
					{
						// Zero bytes means the server closed the link. The thrown SocketException
						// goes to the handler below, which shows it and reports Disconnected.
						mClientSocket.Close();
						throw new SocketException((int)SocketError.ConnectionReset);
					}
				}
			}
			catch(ObjectDisposedException )
			{
				ChangeLinkStatus(LinkStatus.Disconnected);
			}
			catch (SocketException se)
			{
				MessageBox.Show (se.Message );
				ChangeLinkStatus(LinkStatus.Disconnected);
			}
			catch
			{
				ChangeLinkStatus(LinkStatus.Disconnected);
			}
		}

		/// <summary>
		/// Posts on the socket in both modes, since urgent bytes never pass through the SslStream.
		/// A failure to post is dropped, and no out-of-band receive is pending after it.
		/// </summary>
		public void WaitForDataOOB()
		{
			try
			{
				if (mCallBackOOB == null) 
				{
					mCallBackOOB = new AsyncCallback(OnDataReceivedOOB);
				}
				byte[] buffer				= new byte[1024];
				mClientSocket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.OutOfBand, mCallBackOOB, buffer);
			}
			catch (SocketException )
			{
			}
			catch (ObjectDisposedException )
			{
				// The server left and the socket was closed.
			}

		}

		public void OnDataReceivedOOB(IAsyncResult asyn)
		{
			try
			{
				byte[] buffer				= (byte[])asyn.AsyncState;
				int count					= mClientSocket.EndReceive(asyn);
				if (count > 0)
				{
					mData					= new byte[count ];
					Array.Copy(buffer, mData, count );
					DataReceivedEventArgs dataArg = new DataReceivedEventArgs(mData);
					// This description lets handlers tell urgent bytes from normal data, which
					// arrive through the same event.
					dataArg.DataSourceDescription = "Out Of Band";
					MyDataReceived(this, dataArg); 
					WaitForDataOOB();
				}
				else
				{
					// The ConnectionReset error thrown here is not InvalidArgument, so the handler
					// below posts no new out-of-band receive.
					mClientSocket.Close();
					throw new SocketException((int)SocketError.ConnectionReset);
				}
			}
			catch(ObjectDisposedException )
			{
			}
			catch (SocketException se)
			{
				// 10022: the receive also ends, with no urgent byte, when normal data is waiting.
				if (se.ErrorCode == (int)SocketError.InvalidArgument)
				{
					WaitForDataOOB();
				}
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Switch to TLS mode
		/// </summary>
		public void SwitchToTLS(string targetHost)
		{
			TLSTargetHost	= targetHost;
			// The handover stream must exist before TLSMode is set, because from then on
			// OnDataReceived passes the pending plain receive to it instead of ending it.
			mHandOver		= new HandOverStream(mClientSocket, mNetworkStream);
			// Passing true for leaveInnerStreamOpen means disposing the SslStream leaves the
			// socket's stream open.
			mSSLStream		= new SslStream(mHandOver, true, new RemoteCertificateValidationCallback(
				CommLayer_TCPClient.ValidateServerCertificate), null);
			TLSMode			= true;
			try
			{
				// Blocks this thread until the handshake ends; its first Read waits for the
				// handover. On success the first read through the SslStream is posted. On any
				// failure, TLSMode goes back to false and a plain read is posted instead.
				mSSLStream.AuthenticateAsClient(targetHost);
				TLSMode		= true;
				WaitForData();
			}
			catch (AuthenticationException e)
			{
				Console.WriteLine("Exception: {0}", e.Message);
				if (e.InnerException != null)
				{
					Console.WriteLine("Inner exception: {0}", e.InnerException.Message);
				}
				Console.WriteLine("Authentication failed - closing the connection.");
				TLSMode		= false;
				WaitForData();
			}
			catch (Exception)
			{
				TLSMode		= false;
				WaitForData();
			}
		}

		/// <summary>
		/// Accepts only when the policy check reports no error. Any other SslPolicyErrors value
		/// makes AuthenticateAsClient throw AuthenticationException, which SwitchToTLS catches.
		/// </summary>
		public static bool ValidateServerCertificate(
			object sender,
			X509Certificate certificate,
			X509Chain chain,
			SslPolicyErrors sslPolicyErrors)
		{
			if (sslPolicyErrors == SslPolicyErrors.None)
				return true;

			Console.WriteLine("Certificate error: {0}", sslPolicyErrors);

			// Do not allow this client to communicate with unauthenticated servers.
			return false;
		}

		private static Hashtable certificateErrors = new Hashtable();

		/// <summary>
		/// Write, WaitForData and OnDataReceived read this to choose the stream. It is set at the
		/// start of SwitchToTLS, before the handshake ends.
		/// </summary>
		public bool TLSMode = false;
		private System.Net.Security.SslStream mSSLStream;
		private NetworkStream mNetworkStream;
		private HandOverStream mHandOver;
		public string TLSTargetHost;

		/// <summary>
		/// The stream under the SslStream: first the bytes of the plain receive that was pending
		/// when the switch began, then the socket's stream.
		/// </summary>
		class HandOverStream : Stream
		{
			private readonly Socket mSocket;
			private readonly NetworkStream mInner;
			/// <summary>
			/// Starts unset, so the handshake's first Read blocks until OnDataReceived hands over
			/// the pending receive.
			/// </summary>
			private readonly System.Threading.ManualResetEvent mHandedOver = new System.Threading.ManualResetEvent(false);
			private IAsyncResult mPending;
			/// <summary>
			/// Holds the bytes of that receive, which are served first; mOffset counts how many
			/// have been served.
			/// </summary>
			private byte[] mFirst = new byte[0];
			private int mOffset;

			public HandOverStream(Socket socket, NetworkStream inner)
			{
				mSocket		= socket;
				mInner		= inner;
			}

			public void HandOver(IAsyncResult pending)
			{
				mPending	= pending;
				mHandedOver.Set();
			}

			/// <summary>
			/// After the handover, ends the pending receive once and trims its buffer to the count
			/// received. Those bytes are served over as many reads as needed: 300 bytes with reads
			/// of 200 return 200, then 100. Only after that do reads go to the network stream.
			/// </summary>
			public override int Read(byte[] buffer, int offset, int count)
			{
				mHandedOver.WaitOne();
				if (mPending != null)
				{
					// Errors of the receive end the handshake.
					byte[] received	= (byte[])mPending.AsyncState;
					Array.Resize(ref received, mSocket.EndReceive(mPending));
					mFirst		= received;
					mPending	= null;
				}
				if (mOffset < mFirst.Length)
				{
					int n		= Math.Min(count, mFirst.Length - mOffset);
					Array.Copy(mFirst, mOffset, buffer, offset, n);
					mOffset		+= n;
					return n;
				}
				return mInner.Read(buffer, offset, count);
			}

			/// <summary>
			/// Writes skip the handover and go straight to the socket's stream.
			/// </summary>
			public override void Write(byte[] buffer, int offset, int count) { mInner.Write(buffer, offset, count); }
			public override void Flush() { mInner.Flush(); }
			public override bool CanRead { get { return true; } }
			public override bool CanWrite { get { return true; } }
			public override bool CanSeek { get { return false; } }
			public override long Length { get { throw new NotSupportedException(); } }
			public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
			public override void SetLength(long value) { throw new NotSupportedException(); }
		}
	}
}
