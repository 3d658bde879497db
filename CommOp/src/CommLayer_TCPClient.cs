using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.IO;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using CommOp.Data;

namespace CommOp
{
	/// <summary>
	/// Summary description for CommLayer_TCPClient.
	/// </summary>
	internal class CommLayer_TCPClient : CommLayerBase
	{		 
		/// <summary>
		/// Selects the stream used by Write and WaitForData. While it is set, the plain polling
		/// loop in ReadDataThread stays idle.
		/// </summary>
		public bool TLSMode = false;		
		private static Hashtable certificateErrors = new Hashtable ();
		public AsyncCallback mCallBack;
		public Socket mClientSocket;
		public string Host;
		public int Port;
		public string TLSTargetHost;
		
		SslStream mSSLStream;
		public NetworkStream Stream;
		Thread ReadingThread=null;
		bool mClosed=false;


        
        /// <summary>
        /// 2009.03.03. Constructor
        /// </summary>
		public CommLayer_TCPClient()
		{
			// Defaults used by Open until OpenWithPara replaces them.
			Host = "127.0.0.1";
			Port = 13000;
		}

        /// <summary>
        /// 2009.03.03. Write data to the link
        /// </summary>
        /// <param name="buffer">buffer to be written</param>
        /// <param name="offset">the offset of data moved in the buffer</param>
        /// <param name="count">number of bytes written</param>
        public override void Write(byte[] buffer, int offset, int count)
		{
		    System.IO.Stream stream;
		    if (TLSMode)
		    {
		        stream = mSSLStream;
		    }
		    else
		    {
		        // A new NetworkStream is built on every plain write. It does not own the socket,
		        // so leaving it undisposed leaves the socket open.
		        stream = new NetworkStream(mClientSocket);
		    }

            // With pacing, each byte is written, followed by a sleep and then a flush. At 20 ms
            // pacing, a 10-byte write blocks the caller for about 200 ms.
            if(this.HasPacingBetweenBytes)
            {
                for (int i = 0; i < count; i++)
                {
                    stream.Write(buffer, offset + i, 1);
                    global::System.Threading.Thread.Sleep(PacingBetweenBytes);
                    stream.Flush();
                }
            }
            else
            {
                stream.Write(buffer, offset, count);
                stream.Flush();
            }

            stream.Flush();

			// Counts the requested bytes. An exception thrown by the stream skips this count.
			mDataSentInfo.AddData(count);
        }


        /// <summary>
        /// 2009.03.03. connect to the target if not connect already
        /// </summary>
        public override void Open()
		{
			// Connect only starts the connection. The outcome arrives later in OnConnected, so the
			// returned flag does not reflect it.
			Connect(Host, Port);
		}


        /// <summary>
        /// 2009.03.03. open the connect with the specified parameters
        /// </summary>
        /// <param name="data">Link parameters</param>
        public override void OpenWithPara(LinkData data)
		{
			mLinkData=data;
			TcpClientData tData = (TcpClientData)mLinkData;
			this.Host = tData.Ip;
			this.Port = tData.Port;
			// Parses Host and Port before connecting. A malformed address throws FormatException
			// here, and an out-of-range port throws ArgumentOutOfRangeException.
			new IPEndPoint(IPAddress.Parse(Host), Port);		
			Open();
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        public override void Close()
		{
			// Set first so both loops in ReadDataThread see it and exit.
			mClosed=true;
			if(ReadingThread!=null)
			{
				if(ReadingThread.IsAlive)
				{
					// Gives the reading thread up to one second to finish on its own, then aborts
					// it.
					ReadingThread.Join(1000);
					ReadingThread.Abort( );
					ReadingThread=null;
				}
			}
			if (this.mClientSocket!=null)
				this.mClientSocket.Close();
			ChangeLinkStatus(LinkStatus.Disconnected);
			mClientSocket=null;	
		}


        /// <summary>
        /// 2009.03.03. return if the connection is connected.
        /// </summary>
        public override bool IsConnected
		{
			get
			{
				bool rt=false;
				if(mClientSocket!=null)
					rt=mClientSocket.Connected;
				return rt;
			}
		}


        /// <summary>
        /// 2009.03.03. Callback for the connection to a server.
        /// </summary>
        /// <param name="asyn"></param>
        public void OnConnected(IAsyncResult asyn)
		{
			try
			{
				// Connected is read before EndConnect. A failed connect makes EndConnect throw, so
				// ChangeLinkStatus here runs only after it returns.
				LinkStatus status	=  mClientSocket.Connected?LinkStatus.Connected:  LinkStatus.Disconnected;
				mClientSocket.EndConnect(asyn);
					
				ChangeLinkStatus( status);

				if (this.mClientSocket.Connected)
				{
					// false means closing this stream leaves the socket open. Non-TLS WaitForData
					// reads from this stream.
					Stream=new NetworkStream(mClientSocket,false);
					ReadingThread	= new Thread(new ThreadStart(ReadDataThread));
					ReadingThread.Start();
				}
			}
			catch (Exception)
			{
				// The connect failed, e.g. no server is running.
				ChangeLinkStatus(LinkStatus.Disconnected);
			}
		}


        /// <summary>
        /// 2009.03.03. Data available through TCP Client will be copied to the buffer and forwared through a local event.
        /// </summary>
		private void ReadDataThread()
		{
			// The outer loop keeps the thread alive while TLS mode is on, checking once a second.
			// The inner loop does the plain reads.
			while(!mClosed)
			{
				/* TLS Mode will use the above callback */ 
				while (!TLSMode && !mClosed)
				{
					try
					{
						// The Poll timeout is in microseconds: 1000 * 50 is 50,000 µs, or 50 ms,
						// so mClosed is rechecked at least that often. SwitchToTLS sets TLSMode
						// under the same lock, so a poll that began before it does not read the
						// handshake.
						if (mClientSocket.Poll(1000 * 50, SelectMode.SelectRead))
						lock (this)
						if (!TLSMode)
						{
							byte[] buffer = new byte[1024];
							int	  recCount= mClientSocket.Receive(buffer);

							if (recCount > 0)
							{
								// Copies only the received bytes, so handlers get an array of the
								// exact length.
								mData = new byte[recCount];
								Array.Copy(buffer, mData, recCount);
								MyDataReceived(this, new DataReceivedEventArgs(mData));
							}
							else
							{
								// The peer closed the link.
								mClosed = true;
							}
						}
						
					}
					catch
					{
						// Any receive error ends both loops, after which the socket is closed and
						// Disconnected is reported.
						mClosed=true;
					}
				}//done with the the inner loop

				Thread.Sleep(1000);
			}

			this.mClientSocket.Close();
			ChangeLinkStatus( LinkStatus.Disconnected);
		}


        /// <summary>
        /// 2009.03.03. Connect to the server
        /// </summary>
        /// <param name="Ip"></param>
        /// <param name="Port"></param>
        /// <returns></returns>
        private bool Connect(string Ip, int Port)
		{
			bool rt = false;

			try
			{
				// IPv4 only. Ip must be a literal address, because IPAddress.Parse throws
				// FormatException, not SocketException, for a host name.
				mClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				IPAddress ipAddress = System.Net.IPAddress.Parse(Ip);
				int iPortNo = Port;				
				var ipEndPoint = new System.Net.IPEndPoint(ipAddress, iPortNo);

                ChangeLinkStatus(LinkStatus.Connecting);	
                mClientSocket.BeginConnect(ipEndPoint, new AsyncCallback(OnConnected), mClientSocket);
			}
			catch(SocketException SocketEpt)
			{
				// Only errors raised while starting the connect reach this catch. Errors from the
				// connect attempt itself surface in OnConnected.
				string Msg = "\nConnection failed. Please make sure the server is running.\n" + SocketEpt.Message;
				MessageBox.Show(Msg);
				rt = false;
			}

			return rt;
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        public void WaitForData()
		{
			try
			{
				if  (mCallBack == null) 
				{
					mCallBack = new AsyncCallback (OnDataReceived);
				}
				// Each read gets its own 1024-byte buffer, passed as the async state, so the
				// callback copies from the buffer of that read.
				byte[] tempBuffer = new byte[1024];
				
                if (TLSMode)
                {
                    mSSLStream.BeginRead(tempBuffer, 0, tempBuffer.Length, mCallBack, tempBuffer);
                }
                else
                {
                    Stream.BeginRead(tempBuffer, 0, tempBuffer.Length, mCallBack, tempBuffer);
                }
			}
			catch(SocketException se)
			{
				MessageBox.Show(se.Message );
			}
		}


        /// <summary>
        /// 2009.03.03. Called in asynchronous mode when data is available through TCP Client
        /// </summary>
        /// <param name="asyn"></param>
        public void OnDataReceived(IAsyncResult asyn)
		{
            try
            {
                if (TLSMode)
                {
                    byte[] buffer = (byte[]) asyn.AsyncState;
                    int  recCount = mSSLStream.EndRead(asyn);
                    if (recCount > 0)
                    {
                        mData = new byte[recCount];
                        Array.Copy(buffer, mData, recCount);
                        MyDataReceived(this, new DataReceivedEventArgs(mData));
                        // Each successful read queues the next one, so only one read is
                        // outstanding at a time.
                        WaitForData();
                    }
                    else
                    {
                        // The peer closed the link: the reading thread ends, closes the socket
                        // and reports Disconnected.
                        mClosed = true;
                    }
                }
                else
                {
                    byte[] buffer = (byte[])asyn.AsyncState;
                    int recCount = Stream.EndRead(asyn);
                    if (recCount > 0)
                    {
                        mData = new byte[recCount];
                        Array.Copy(buffer, mData, recCount);
                        MyDataReceived(this, new DataReceivedEventArgs(mData));
                        WaitForData();
                    }
                    else
                    {
                        mClientSocket.Close();
                        // A zero-byte read means the peer closed the connection. It is raised as
                        // connection reset (10054) so it takes the SocketException path below.
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // Reached when the socket or stream is closed while a read is pending.
                ChangeLinkStatus(LinkStatus.Disconnected);
            }
            catch (SocketException se)
            {
                MessageBox.Show(se.Message);
                ChangeLinkStatus(LinkStatus.Disconnected);
            }
            catch (Exception)
            {
                ChangeLinkStatus(LinkStatus.Disconnected);
            }
		}


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="targetHost"></param>
        public void SwitchToTLS(string targetHost)
        {
            TLSTargetHost = targetHost;
            // Set before the handshake so the plain polling loop stops reading the socket while
            // AuthenticateAsClient uses it.
            lock (this)
                TLSMode = true;
            var networkStream = new NetworkStream(mClientSocket);
            // true keeps the inner NetworkStream open when the SslStream is disposed.
            mSSLStream = new SslStream(networkStream, true,
                new RemoteCertificateValidationCallback(ValidateServerCertificate), null);
            try
            {
                // Blocks until the handshake completes. On failure TLSMode is reset, so plain
                // reads and writes resume.
                mSSLStream.AuthenticateAsClient(targetHost);

                TLSMode = true;
                this.WaitForData();
            }
            catch (AuthenticationException e)
            {
                Console.WriteLine("Exception: {0}", e.Message);
                if (e.InnerException != null)
                {
                    Console.WriteLine("Inner exception: {0}", e.InnerException.Message);
                }
                Console.WriteLine("Authentication failed - closing the connection.");
                TLSMode = false;
                
            }
            catch (Exception e)
            {
                TLSMode = false;
                OnMessageOutput(this, new MessageArgs("TLS switch failed: " + e.Message));
            }
        }


        /// <summary>
        /// 2009.03.03.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, 
            X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Only a certificate with no policy errors is accepted. Any error, including a name
            // mismatch with targetHost, makes AuthenticateAsClient throw AuthenticationException.
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            Console.WriteLine("Certificate error: {0}", sslPolicyErrors);

            // Do not allow this client to communicate with unauthenticated servers. 
            return false;
        }

	}
}
