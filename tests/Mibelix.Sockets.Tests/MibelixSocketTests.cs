/*
 * Checks MibelixSocket against a real TCP server on the loopback address, run on a worker task
 * with a TcpListener. The first test sends hex text and expects the echoed, reversed bytes to be
 * reported back as hex. The second expects the disconnect event when the server drops the link.
 * The socket's events are awaited through ManualResetEventSlim signals with five-second limits.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Mibelix.Banco.Sockets;
using Xunit;

namespace Mibelix.Sockets.Tests
{
    public class MibelixSocketTests
    {
        [Fact]
        public void SendsAndReceivesOverLoopbackTcp()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint once
            // the listener has started.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // the server answers each request with its bytes reversed
            Task server = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[16];
                    // One Read is enough because the client sends three bytes, so n is 3 and only
                    // those bytes are reversed and echoed.
                    int n = stream.Read(buffer, 0, buffer.Length);
                    System.Array.Reverse(buffer, 0, n);
                    stream.Write(buffer, 0, n);
                    // Holds the connection open for half a second after the reply, before the
                    // using block closes it.
                    Thread.Sleep(500);
                }
            });

            var socket = new MibelixSocket { URL = "127.0.0.1", Port = port, UseSSL = false };
            var connected = new ManualResetEventSlim();
            var received = new ManualResetEventSlim();
            string hex = null, sent = null;
            socket.OnConnect += () => connected.Set();
            socket.OnSent += (data, length) => sent = data;
            socket.OnReceive += (data, length) => { hex = data; received.Set(); };

            socket.Connect();
            Assert.True(connected.Wait(5000));
            Assert.True(socket.Connected());
            // The test expects Send to take hex: 414243 goes out as the bytes A, B, C, which
            // OnSent reports as ABC, and the echo CBA comes back as 434241.
            socket.Send("414243");
            Assert.True(received.Wait(5000));
            Assert.Equal("ABC", sent);
            // Upper-casing lets the reported hex be in either case.
            Assert.Equal("434241", hex.ToUpperInvariant());
            socket.Disconnect();
            server.Wait(5000);
            listener.Stop();
        }

        [Fact]
        public void ServerClosingTheConnection_FiresDisconnect()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // the server closes the connection at once
            Task server = Task.Run(() => listener.AcceptTcpClient().Close());

            var socket = new MibelixSocket { URL = "127.0.0.1", Port = port, UseSSL = false };
            var disconnected = new ManualResetEventSlim();
            socket.OnDisconnect += () => disconnected.Set();

            socket.Connect();
            // The server closing its end must alone make the socket fire OnDisconnect and report
            // itself as not connected.
            Assert.True(disconnected.Wait(5000));
            Assert.False(socket.Connected());
            server.Wait(5000);
            listener.Stop();
        }
    }
}
