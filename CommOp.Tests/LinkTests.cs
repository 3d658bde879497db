/*
 * Drives each communication layer against a real peer: TCP client and server layers on loopback
 * ports, TLS upgrades against a local listener, UDP pairs, and serial and I2C layers against a
 * Python device stub on a pseudo terminal. Probe subscribes to a layer's status, data and message
 * events, and tests wait on what it records through WaitFor, which polls instead of sleeping a
 * fixed time. Ports come from FreePort, and tests close their layers in finally blocks so that a
 * failed assertion leaves nothing open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommOp.Data;
using Xunit;

namespace CommOp.Tests
{
    public class LinkTests
    {
        /// <summary>
        /// Records what a layer raises, as MainForm subscribes to it.
        /// </summary>
        class Probe
        {
            /// <summary>
            /// Filled from the layer's threads; each add, and each search in WaitData, locks the
            /// Probe.
            /// </summary>
            public readonly List<LinkStatus> Statuses = new List<LinkStatus>();
            public readonly List<DataReceivedEventArgs> Received = new List<DataReceivedEventArgs>();
            public readonly List<string> Messages = new List<string>();

            public Probe(CommLayerBase layer)
            {
                layer.LinkStatusChanged += (s, e) => { lock (this) Statuses.Add(e.Status); };
                layer.DataReceived += (s, e) => { lock (this) Received.Add(e); };
                layer.Message += (s, e) => { lock (this) Messages.Add(e.Message); };
            }

            /// <summary>
            /// Polls until some received event matches and returns the first match; on timeout the
            /// failure lists every chunk in hex with its source.
            /// </summary>
            public DataReceivedEventArgs WaitData(Func<DataReceivedEventArgs, bool> match)
            {
                DataReceivedEventArgs found = null;
                Assert.True(WaitFor(() => { lock (this) return (found = Received.FirstOrDefault(match)) != null; }),
                    "received: " + string.Join(", ", Received.Select(e => CommonData.GetViewString(e.Data, emViewFormat.Hex) + " " + e.DataSourceDescription)));
                return found;
            }
        }

        /// <summary>
        /// Checks the condition every 10 ms and returns false once more than ms milliseconds have
        /// passed, leaving the assertion to the caller; a condition that is already true returns at
        /// once.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > ms)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick an unused port; the listener is stopped so the test can
            // bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static CommonData Text(string text)
        {
            return new CommonData { Content = CommonData.GetBytesFromTextString(text, "\r") };
        }

        static string AsText(DataReceivedEventArgs e)
        {
            return CommonData.GetViewString(e.Data, emViewFormat.Text);
        }

        /// <summary>
        /// Starts stubs/serial_device.py in a mode; returns the process and the pty path.
        /// </summary>
        internal static Process StartDevice(string mode, out string path)
        {
            // Fails with a pointer to the README when the preload library is not set.
            Assert.True((Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("libptyioctl"),
                "serial tests need LD_PRELOAD=stubs/libptyioctl.so (see README)");
            // Walks up from the test output folder until it reaches one that holds
            // stubs/serial_device.py.
            string dir = Path.GetDirectoryName(typeof(LinkTests).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs", "serial_device.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            ProcessStartInfo info = new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "serial_device.py") + " " + mode)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            Process process = Process.Start(info);
            // The stub's first output line is the pty path the layer opens.
            path = process.StandardOutput.ReadLine();
            return process;
        }

        [Fact]
        public void TcpClientAndServerExchangeDataAndOutOfBand()
        {
            int port = FreePort();
            var server = new CommOp.Communicate.CommLayer_TCPServer();
            var client = new CommOp.Communicate.CommLayer_TCPClient();
            Probe serverProbe = new Probe(server), clientProbe = new Probe(client);
            server.OpenWithPara(new TcpServerData { Port = port });
            // The server reports Listening as soon as it opens, before any client arrives.
            Assert.Equal(LinkStatus.Listening, server.LinkStatus);
            client.OpenWithPara(new TcpClientData { Ip = "127.0.0.1", Port = port });
            try
            {
                Assert.True(WaitFor(() => client.IsConnected && server.IsConnected));
                // The client reports Connecting first and ends on Connected.
                Assert.Equal(LinkStatus.Connecting, clientProbe.Statuses[0]);
                Assert.Equal(LinkStatus.Connected, clientProbe.Statuses.Last());

                client.Write(Text("ping"));
                serverProbe.WaitData(e => AsText(e) == "ping");
                server.Write(Text("pong"));
                clientProbe.WaitData(e => AsText(e) == "pong");
                // Mono polls a socket for readable data only, so the urgent byte is taken when
                // normal data follows it.
                client.WriteOOBData(0x21);
                client.Write(Text("after"));
                Assert.Equal(new byte[] { 0x21 }, serverProbe.WaitData(e => e.DataSourceDescription == "Out Of Band").Data);
                // The out-of-band receives woken by normal data must not end the link.
                server.Write(Text("more"));
                clientProbe.WaitData(e => AsText(e) == "more");
                client.Write(Text("again"));
                serverProbe.WaitData(e => AsText(e) == "again");
                Assert.True(client.IsConnected && server.IsConnected);

                // When the client leaves, the server reports Disconnected and goes back to
                // Listening rather than closing.
                client.Close();
                Assert.True(WaitFor(() => server.LinkStatus == LinkStatus.Listening));
                Assert.Contains(LinkStatus.Disconnected, serverProbe.Statuses);
            }
            finally
            {
                client.Close();
                server.Close();
            }
        }

        [Fact]
        public void TcpServerOutlivesClientsThatLeaveAndServesTheNext()
        {
            int port = FreePort();
            var server = new CommOp.Communicate.CommLayer_TCPServer();
            Probe probe = new Probe(server);
            // Set by the test and cleared by the handler, so that the test knows when the handler
            // has run.
            TcpClient first = null;
            // The first client leaves while the server still reports it connected.
            server.LinkStatusChanged += (s, e) =>
            {
                // Runs when the server reports a client connected: closing the client here, and
                // waiting up to 2 s for Listening, makes the client leave during the Connected
                // handling.
                if (e.Status == LinkStatus.Connected && first != null)
                {
                    first.Close();
                    WaitFor(() => server.LinkStatus == LinkStatus.Listening, 2000);
                    first = null;
                }
            };
            server.OpenWithPara(new TcpServerData { Port = port });
            try
            {
                first = new TcpClient();
                first.Connect("127.0.0.1", port);
                // Waits for the handler to finish, then gives the server time to settle before
                // checking that it still listens.
                Assert.True(WaitFor(() => first == null));
                Thread.Sleep(100);
                Assert.Equal(LinkStatus.Listening, server.LinkStatus);
                using (TcpClient peer = new TcpClient("127.0.0.1", port))
                {
                    // A second client shows the server serves again: it sends "C1", reads the
                    // 4-byte "back" and leaves.
                    peer.GetStream().Write(new byte[] { 0x43, 0x31 }, 0, 2);
                    probe.WaitData(e => AsText(e) == "C1");
                    server.Write(Text("back"));
                    peer.GetStream().Read(new byte[4], 0, 4);
                }
                Assert.True(WaitFor(() => server.LinkStatus == LinkStatus.Listening));
                // The out-of-band receive that a leaving client wakes is posted again on the socket
                // that the disconnect has just closed; on a worker thread a throw ends the program.
                Socket closed = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                closed.Close();
                // The test passes only if this returns without throwing.
                server.WaitForDataOOB(closed, 1);
            }
            finally
            {
                server.Close();
            }
        }

        /// <summary>
        /// Four runs: a trusted or an untrusted certificate, each against the receiving client
        /// layer and the polling one.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(true, true)]
        [InlineData(false, true)]
        public void TcpClientSwitchesToTlsOrFallsBackToPlainWhenCertificateFails(bool trusted, bool pollingLayer)
        {
            // Self-signed for CN=localhost (openssl, 100 years): validation fails unless it is trusted.
            X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(
                "MIIJSQIBAzCCCQ8GCSqGSIb3DQEHAaCCCQAEggj8MIII+DCCA68GCSqGSIb3DQEHBqCCA6AwggOcAgEAMIIDlQYJKoZIhvcNAQcB" +
                "MBwGCiqGSIb3DQEMAQMwDgQIQe7A489yxHACAggAgIIDaDYVhJO77yDLSBqfJF0r7N+RGlmbkWdekqO+gK621T2sGAebcsIseejI" +
                "KmmQekbT5GBhY4QJZ6/SZKaRme+TJ0fnUZ3XB8QJMoo54YYDj6kYdCFce8U+phXaSVmT4Yi/tbiI8/cIR9Ub8HGvKbz83LSiqIe2" +
                "Xcopy0pPQ17BmvQ1LeWczerkDjtYELOGX6EZP7ZDO6CxU/yt9i9NCKkaiiYqjhwwH/zGzbxHB3kxN/6gd7IfwZd3MXofmsRibxik" +
                "HF16K8By82l3MIqDUlmUp9quWey+FUGhxqm5numj3QC+ixxXh23qe36edpiTWHH1mhaFGJODpEWdSsuYS3288KIDWHiTLlQaC8TC" +
                "R+bJF85psAFtoaLH9bZvfnlV87aJrUVdWgtN7kJLC/BB5zy13LEUL0o7CuPfbBgqfwhVtiflAhol5RL+iOHt4HIAWlP0rF1OsXgh" +
                "QhSdZJpbC/IiTacZdxC6EuRhmwU1/bAulDFYL8VBieauPRa0iJRjsUQBRsMHwWE/rcvsDb+aZmshDmn6EQVQdW4JGQziC64RvI/D" +
                "qK4E1N6rHnTm0W38e6tEZGGWKwbppc3OKx2Utmqd3dba3VHThw2aM7kUPR4Apn0dsRWvgF24DqRJyZoq5rracVrrAbkLwcSmG6h8" +
                "+k9OE6HyqHn9U9GIQF8cHpJk3YJf97zaphs+QDLAw0Ex4/82LW+ZjxeCy/uG9COlZH+2QHWk8py+V2FnwReEH0i+sjbasS7n+NLM" +
                "kmbJA3QPFaTTCHgoWAt3hfsBepYVLyWubxR0z5wi2IQK7COPOTA4CLFovYMOws5m7Pmh9Q6P135sETOPyNwBXptDCaAbiitDEped" +
                "Yo+MWA9WpQxw+ZtzJMbp3Ppv+Av78EJ+kN7DPem47WbS3rtxhnpg6+emgtWhFwScno4TSRt3CnJ5ZMljEw86LSLlIhiRdfQSYDKs" +
                "HgF+55yc14ClI0tz/hjA0uvxifizOc0OHRx9xsF57DjqJv+oRjjnRCiiZGJqp8Vy9zTS5J33kUgCPfIE7CKx2pF/st1tVroXUI/W" +
                "xjQ9pbKA7OAmjIiLXV+VLPwmWqUzGG+T2sf1VFRqAJ2oUaVcgu1h/rCx65O86Zi8+WPFlcP0J+Yp8eCFnwKDtb4Sl7st98gEpvac" +
                "0f6LNxvUMIIFQQYJKoZIhvcNAQcBoIIFMgSCBS4wggUqMIIFJgYLKoZIhvcNAQwKAQKgggTuMIIE6jAcBgoqhkiG9w0BDAEDMA4E" +
                "CPygAW+kdGNEAgIIAASCBMhbjAP5UlJOGdW8Ph20lwLmrPKKw8CDHjnBUxESixPwT4VVN0Q4+Stay1mTUY5xVSDhMQoWNvy0sxMk" +
                "bOKtGLui64MDPLllZleRHdaq6kur3qzvfgyiZ6+/IaKE9e8jntvTirovkf9K+RZ4CHuiZL4zOgHlvOd+23gqFsfxAyFJWDZcSJBr" +
                "3cEMLl9akRPBP+RDSRcSz4WWH3mgSRb/eGX/AneWxWuVIzRkcNfjp4/OJB19+UKmUKZIwWGoJR9CDF2uckM4fkGsZqwG/YjFfzV1" +
                "vn2xGUdXMWPVq3dOyTwce+4Fa9kd+Tsu12qi6mUh4oPveH1fP2DhczYZnd6+E6GhDjltM7hhtewy3Z3mHX8HZsRUMuibtBq+8Yks" +
                "LmrkBVKFMoZd1j/NKQh6JJAdgwQNFMGFWhZP05bHOMu/zGtv9yvmKpYuuuJsbtDd7VpJbV3MIH7hmwd+1BY3aDLhXeE4wo7abmGk" +
                "kGW915t/rxk2sKJ+nx2cAqXpQ17MOA7eRTEMiO4FvvyIkba8/wazJTxql6oxBe1pzFPsoA2NtGWI8lwSWdprR2/r+vnwQ4kJ1YnH" +
                "RHPp0MHxxvPyRVVmedPCo4e1r7rI/ZWU0xHgVWAFS1ui5Xjh/P8VtJY4Ey8da8HJwrhTpsvIpe53y2utJopqRUPusKMe0qOCjtTi" +
                "NlR/M80YSq1yZoVZG2Fn4WCK7UyXKesmdasCxG9UkX9f5kHYXzX7C5nbI7ksOkfUt2gUD/eTk1lyp4dWh6Bf6E+Al5RnZPS9qoKQ" +
                "WhbzoW0Zup8OH0wRIaFvSS6HlRAaPWiWtfZTVGjnvMrKku4RX7heJ0Q/QSghsvFwmZYFOnQGsYRaOVZ/EPbdFd9c7phBH3SIErQz" +
                "58uYHoXhR0N4+WCq92UGV8Mx84F7ngG3LY8fl2s+mEQ5jodxyHRT9s8XMy9YDc6isWeFPL6W//aALyenHUEZn8dvewXhu6RHM7SD" +
                "inQ59fObj4MOapSgP2vXc1QC635MHxrA1HJj6CoJ3gXK+L9BfUSe62KA0+ftPrMf6wQAfDMbkh2XykgVcz7xLi+xYKG75EMtHB6p" +
                "rRHFyJuqqOXFPuLymrewAmDjuYrzDUTLMdf4Jh2KSg796w5FLicgbxevP/61+KBfnd/Z0Ond2Dkaz+JvVZcNAZT++2Hx8Cudorqh" +
                "PHjg5Cxbf82aQfJEIzaSgn55laU0x/IEQVLmAoPMX4wLrGOTU9AVuoKteq4X6EAXgoeUutnxhdqWyTvoldp+8gcPLAstsViRJfKU" +
                "Cj51UUF3eq1z4NFqjrdbwwFxuMS6lHsxpAkD8fZ5s1j/xIZBV2sm6lGDPaJmtt2ssT26w8/DSPjsCYrcTFXmegjfMFqYvs5bqXN8" +
                "1VjjvxNCvAuZQr2hT6/YLihIWONRTCu4XpvSGQ6bngKr5pEbZ4THDbLCQai+9rZCqm/ccKTguyagZGwGBBpt3sW5qK4RvH6ICFi/" +
                "AOoamWiQ9evyg7ER5Av+3j+hEmNEEWk4Rp5zHHDBNF+vCRVMAUYK2kUFKR0FmwgDY6BGjnKV00gqQ9Px3d5pcOl+SBZI6ezFOq2j" +
                "Hfm1/92mzjyPGX5JIdaM039wmm+VVmkROy8Y2RUAku8rJoowjASiVDUxJTAjBgkqhkiG9w0BCRUxFgQUhrwSiG9fXiskPu3os1cs" +
                "xl/9SeYwMTAhMAkGBSsOAwIaBQAEFD5d/04I/p78lAzKk/RArXV3Du7kBAgWxL27Od2TUwICCAA="), "");
            // Mono's TLS takes the user's trusted roots from its new-format store.
            Mono.Security.X509.X509Store root = Mono.Security.X509.X509StoreManager.NewCurrentUser.TrustedRoot;
            // When the run is trusted, the certificate is imported as a root into that store;
            // finally removes it again.
            Mono.Security.X509.X509Certificate authority = new Mono.Security.X509.X509Certificate(certificate.RawData);
            if (trusted)
                root.Import(authority);
            // Port 0 gives a free port; the client reads it from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The server goes on in TLS when the handshake passes, else on the plain stream.
            TaskCompletionSource<string> got = new TaskCompletionSource<string>();
            Task.Run(() =>
            {
                // The true argument leaves the TCP stream open after the SslStream is disposed, so
                // the plain stream stays usable after a failed handshake.
                using (TcpClient peer = listener.AcceptTcpClient())
                using (SslStream ssl = new SslStream(peer.GetStream(), true))
                {
                    Stream stream = ssl;
                    // A client that refuses the certificate sends nothing more of the handshake.
                    peer.ReceiveTimeout = trusted ? 0 : 1000;
                    // A failed handshake sends the server on over the plain stream.
                    try { ssl.AuthenticateAsServer(certificate); } catch (Exception) { stream = peer.GetStream(); }
                    // No timeout for the data exchange that follows.
                    peer.ReceiveTimeout = 0;
                    // Sends "one" first, then reads the client's reply, at most 64 bytes, and
                    // hands it to the test.
                    stream.Write(new byte[] { 0x6F, 0x6E, 0x65 }, 0, 3);
                    byte[] buffer = new byte[64];
                    got.SetResult(CommonData.GetViewString(buffer.Take(stream.Read(buffer, 0, 64)).ToArray(), emViewFormat.Text));
                    // The TLS server leaves first; the plain one waits for the client to leave.
                    if (!trusted)
                        stream.Read(buffer, 0, 64);
                }
            });
            // The program's layer, or the other copy, whose reading thread polls the socket.
            var receiving = new CommOp.Communicate.CommLayer_TCPClient();
            var polling = new CommOp.CommLayer_TCPClient();
            // Open, write and the probe work through CommLayerBase; only SwitchToTLS and TLSMode
            // need the concrete type.
            CommLayerBase client = pollingLayer ? (CommLayerBase)polling : receiving;
            Probe probe = new Probe(client);
            client.OpenWithPara(new TcpClientData { Ip = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port });
            try
            {
                Assert.True(WaitFor(() => client.IsConnected));
                // The switch runs on its own thread, joined with a 10 s limit, so a hung handshake
                // fails the test instead of blocking it.
                Thread tls = new Thread(() => { if (pollingLayer) polling.SwitchToTLS("localhost"); else receiving.SwitchToTLS("localhost"); });
                tls.Start();
                Assert.True(tls.Join(10000), "TLS handshake hung");
                // TLS is on only when the certificate was trusted; otherwise the layer stays in
                // plain mode on the same link.
                Assert.Equal(trusted, pollingLayer ? polling.TLSMode : receiving.TLSMode);
                // Matched on the end of a chunk, so the check holds whatever arrives before "one"
                // in it.
                probe.WaitData(e => AsText(e).EndsWith("one"));
                client.Write(Text("two"));
                Assert.True(got.Task.Wait(5000));
                Assert.Equal("two", got.Task.Result);
                // The trusted server disposes its connection after reading, and the client must
                // notice.
                if (trusted)
                    Assert.True(WaitFor(() => !client.IsConnected), "the server left, the link stays");
            }
            finally
            {
                client.Close();
                listener.Stop();
                root.Remove(authority);
            }
        }

        [Fact]
        public void PollingTcpClientReportsAFailedConnectAndItsServerServesAfterAReopen()
        {
            int port = FreePort();
            var client = new CommOp.CommLayer_TCPClient();
            Probe clientProbe = new Probe(client);
            client.OpenWithPara(new TcpClientData { Ip = "127.0.0.1", Port = port });
            // Nothing listens on the port yet, so the connect fails with exactly Connecting then
            // Disconnected.
            Assert.True(WaitFor(() => clientProbe.Statuses.Count == 2));
            Assert.Equal(new[] { LinkStatus.Connecting, LinkStatus.Disconnected }, clientProbe.Statuses.ToArray());

            var server = new CommOp.CommLayer_TCPServer();
            server.OpenWithPara(new TcpServerData { Port = port });
            try
            {
                // Two rounds: a client connects and leaves, and each time the server must go back
                // to Listening.
                for (int i = 0; i < 2; i++)
                {
                    // A reopen numbers its clients from 1 again.
                    if (i == 1)
                        server.Open();
                    client = new CommOp.CommLayer_TCPClient();
                    client.OpenWithPara(new TcpClientData { Ip = "127.0.0.1", Port = port });
                    Assert.True(WaitFor(() => server.IsConnected));
                    client.Close();
                    Assert.True(WaitFor(() => server.LinkStatus == LinkStatus.Listening));
                }
                // A switch to TLS that fails for another reason than the certificate says so.
                server.Close();
                // A raw listener on the same port plays a server that takes what the client sends
                // and then hangs up without answering.
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                client = new CommOp.CommLayer_TCPClient();
                clientProbe = new Probe(client);
                client.OpenWithPara(new TcpClientData { Ip = "127.0.0.1", Port = port });
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    Assert.True(WaitFor(() => client.IsConnected));
                    // Reads the client's first bytes and closes, so the handshake fails on a
                    // closed link rather than on the certificate.
                    Task.Run(() => { peer.GetStream().Read(new byte[64], 0, 64); peer.Close(); });
                    client.SwitchToTLS("localhost");
                }
                listener.Stop();
                Assert.False(client.TLSMode);
                // The layer reports the failure in a message and stays out of TLS mode.
                Assert.Contains(clientProbe.Messages, m => m.StartsWith("TLS switch failed"));
                client.Close();
                server.Open();
                // A server that leaves ends the client's link.
                client = new CommOp.CommLayer_TCPClient();
                client.OpenWithPara(new TcpClientData { Ip = "127.0.0.1", Port = port });
                Assert.True(WaitFor(() => server.IsConnected));
                // Closing the server must end the client's connection.
                server.Close();
                Assert.True(WaitFor(() => !client.IsConnected));
            }
            finally
            {
                server.Close();
                client.Close();
            }
        }

        [Fact]
        public void UdpLayersExchangeDataAndNameTheSender()
        {
            // Each side receives on its InPort and sends to the other side's InPort.
            int portA = FreePort(), portB = FreePort();
            var a = new CommLayer_UDP();
            var b = new CommLayer_UDP();
            Probe probeB = new Probe(b);
            bool thrown = false;
            // This handler throws on the first data only; the probe subscribed earlier, so it
            // still records that data.
            b.DataReceived += (s, e) => { if (!thrown) { thrown = true; throw new InvalidOperationException(); } };
            a.OpenWithPara(new UdpData { Ip = "127.0.0.1", InPort = portA, OutPort = portB });
            b.OpenWithPara(new UdpData { Ip = "127.0.0.1", InPort = portB, OutPort = portA });
            try
            {
                Assert.True(a.IsConnected);
                // A handler's error does not end receiving.
                a.Write(Text("first"));
                probeB.WaitData(e => AsText(e) == "first");
                a.Write(Text("hello"));
                DataReceivedEventArgs got = probeB.WaitData(e => AsText(e) == "hello");
                // The sender is named as address:port, and the port is a's InPort, the port a
                // sends from.
                Assert.Equal("127.0.0.1:" + portA, got.DataSourceDescription);
            }
            finally
            {
                a.Close();
                b.Close();
            }
        }

        [Fact]
        public void SerialLayerTalksToPeerAndSetsLines()
        {
            string path;
            // In echo mode the stub returns what it gets.
            using (Process device = StartDevice("echo", out path))
            {
                var com = new CommLayer_COM();
                Probe probe = new Probe(com);
                try
                {
                    com.OpenWithPara(new ComLinkData { PortName = path, BaudRate = 115200 });
                    Assert.True(com.IsConnected, string.Join("; ", probe.Messages));
                    com.Write(Text("hello"));
                    // The chunks are joined because the echo may arrive over several reads.
                    Assert.True(WaitFor(() => { lock (probe) return string.Concat(probe.Received.Select(AsText)) == "hello"; }));

                    // A ComStatus item sets the RTS, DTR and break lines instead of sending bytes,
                    // and the second item clears break again; no message and an unchanged status
                    // show that the line changes went through.
                    com.Write(new CommonData { Format = emViewFormat.ComStatus, RTSEnable = CheckState.Checked, DTREnable = CheckState.Unchecked, BreakStatus = CheckState.Checked });
                    com.Write(new CommonData { Format = emViewFormat.ComStatus, BreakStatus = CheckState.Unchecked });
                    Assert.Empty(probe.Messages);
                    Assert.Equal(LinkStatus.Connected, com.LinkStatus);
                }
                finally
                {
                    com.Close();
                    device.Kill();
                }
            }
        }

        /// <summary>
        /// FTDI runs without a stub process; the other two adapters talk to the stub in the given
        /// mode.
        /// </summary>
        [Theory]
        [InlineData(I2CLinkData.I2CAdapterType.FTDI_232H, null)]
        [InlineData(I2CLinkData.I2CAdapterType.NCD_BridgeX5, "ncd")]
        [InlineData(I2CLinkData.I2CAdapterType.Robot_Electronics, "robot")]
        public void I2CLayerScansWritesAndReadsThroughEachAdapter(I2CLinkData.I2CAdapterType type, string mode)
        {
            string path = null;
            Process device = mode == null ? null : StartDevice(mode, out path);
            var i2c = new CommOp.Communicate.I2CLayer();
            Probe probe = new Probe(i2c);
            try
            {
                i2c.OpenWithPara(new I2CLinkData { AdapterType = type, ComPort = path });
                Assert.True(i2c.IsConnected);
                // A scan from address 0 finds devices at 0x20 and 0x50; the Robot adapter's scan
                // returns null.
                byte[] found = i2c.ScanDevices(0);
                if (type == I2CLinkData.I2CAdapterType.Robot_Electronics)
                    Assert.Null(found);
                else
                    Assert.Equal(new byte[] { 0x20, 0x50 }, found);

                // Writes register 0x10 followed by the data 1, 2, 3 to device 0x50.
                i2c.Write(new I2CData { Address = 0x50, Content = new byte[] { 0x10, 1, 2, 3 } });
                I2CData read = new I2CData { Address = 0x50, Content = new byte[] { 0x10 }, IsRead = true, ReadDataLength = 3 };
                // The read item first sets register 0x10; ReadData then takes 3 bytes and raises a
                // single DataReceived with them.
                i2c.Write(read);
                i2c.ReadData(read);
                Assert.Equal(new byte[] { 1, 2, 3 }, probe.Received.Single().Data);
                if (type == I2CLinkData.I2CAdapterType.FTDI_232H)
                {
                    // A byte write sends only its range: address 0x50, register 0x20, data 9.
                    i2c.Write(new byte[] { 0xEE, 0x50, 0x20, 9, 0xEE }, 1, 3);
                    i2c.Write(new I2CData { Address = 0x50, Content = new byte[] { 0x20 } });
                    i2c.ReadData(new I2CData { Address = 0x50, IsRead = true, ReadDataLength = 1 });
                    Assert.Equal(new byte[] { 9 }, probe.Received.Last().Data);
                    // Drops this extra read so the later Assert.Single counts only the first read.
                    probe.Received.RemoveAt(1);
                }

                probe.Messages.Clear();
                // No device answers at 0x33, so the write reports "Send Data Failed".
                i2c.Write(new I2CData { Address = 0x33, Content = new byte[] { 0, 1 } });
                Assert.Equal(new[] { "Send Data Failed" }, probe.Messages);
                // A failed read reports its error and shows no data.
                probe.Messages.Clear();
                i2c.ReadData(new I2CData { Address = 0x33, IsRead = true, ReadDataLength = 2 });
                Assert.Equal(new[] { "Read Data Error" }, probe.Messages);
                Assert.Single(probe.Received);
                if (type == I2CLinkData.I2CAdapterType.Robot_Electronics)
                {
                    // An adapter that does not answer fails the write as a NACK does.
                    Process.Start("kill", "-STOP " + device.Id).WaitForExit();
                    probe.Messages.Clear();
                    i2c.Write(new I2CData { Address = 0x50, Content = new byte[] { 0x10, 1 } });
                    Assert.Equal(new[] { "Send Data Failed" }, probe.Messages);
                    Process.Start("kill", "-CONT " + device.Id).WaitForExit();
                }
                // Opening again closes the adapter that is open first.
                CommOp.Communicate.I2CAdapter first = i2c.Device;
                // Opening with the same settings must close the previous adapter object and leave
                // the layer connected.
                i2c.OpenWithPara(new I2CLinkData { AdapterType = type, ComPort = path });
                Assert.False(first.IsOpen);
                Assert.True(i2c.IsConnected);
            }
            finally
            {
                i2c.Close();
                // Only the stub-backed runs started a process.
                if (device != null)
                {
                    device.Kill();
                    device.Dispose();
                }
            }
        }

        [Fact]
        public void FT232HLayerWritesItsRangeAndReportsOnceAfterAReopen()
        {
            // The other I2C layer class, from the CommOp namespace.
            var i2c = new CommOp.I2CLayer();
            Probe probe = new Probe(i2c);
            try
            {
                // Default link data; Open without parameters then reopens the layer after Close.
                i2c.OpenWithPara(new I2CLinkData());
                i2c.Close();
                i2c.Open();
                // The first byte of the range is the address: 0x50, register 0x30, data 7.
                i2c.Write(new byte[] { 0xEE, 0x50, 0x30, 7, 0xEE }, 1, 3);
                // Two bytes, address 0x50 and register 0x30, set the register that the read below
                // starts from.
                i2c.Write(new byte[] { 0x50, 0x30 }, 0, 2);
                i2c.ReadData(new I2CData { Address = 0x50, IsRead = true, ReadDataLength = 1 });
                // Single: after the reopen, one read raises DataReceived exactly once.
                Assert.Equal(new byte[] { 7 }, probe.Received.Single().Data);
                i2c.Write(new byte[] { 0x33, 0, 1 }, 0, 3);
                // Exactly one failure message for the write to the absent device 0x33.
                Assert.Equal(new[] { "Send Data Failed" }, probe.Messages);
            }
            finally
            {
                i2c.Close();
            }
        }

        [Fact]
        public void I2CLayerRefusesUnknownAdapter()
        {
            var i2c = new CommOp.Communicate.I2CLayer();
            // An enum value with no adapter behind it makes OpenWithPara throw
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => i2c.OpenWithPara(new I2CLinkData { AdapterType = (I2CLinkData.I2CAdapterType)9 }));
        }
    }
}
