/*
 * Accepts one SMTP connection on a loopback port the OS picks and answers each command with a
 * fixed success reply. It collects the lines between DATA and the lone "." line, and Mail
 * completes with that text when the client sends QUIT or closes.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenlaZo.Tests
{
    /// <summary>SMTP listener on loopback that takes one mail and keeps its raw text.</summary>
    public class SmtpListener : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly Task<string> Mail;

        public SmtpListener()
        {
            listener.Start();
            // Accepting starts at once on the thread pool, after the listener was started, so Port
            // is usable when the constructor returns.
            Mail = Task.Run(() => empfangen());
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        private string empfangen()
        {
            using (TcpClient c = listener.AcceptTcpClient())
            {
                var r = new StreamReader(c.GetStream(), Encoding.ASCII);
                var w = new StreamWriter(c.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                var mail = new StringBuilder();
                w.WriteLine("220 localhost SMTP");
                string zeile;
                while ((zeile = r.ReadLine()) != null)
                {
                    string befehl = zeile.ToUpperInvariant();
                    // The multi-line EHLO reply offers AUTH PLAIN and LOGIN.
                    if (befehl.StartsWith("EHLO")) w.WriteLine("250-localhost\r\n250 AUTH PLAIN LOGIN");
                    else if (befehl == "AUTH LOGIN") { w.WriteLine("334 VXNlcm5hbWU6"); r.ReadLine(); w.WriteLine("334 UGFzc3dvcmQ6"); r.ReadLine(); w.WriteLine("235 ok"); }
                    else if (befehl.StartsWith("AUTH")) w.WriteLine("235 ok");
                    else if (befehl == "DATA")
                    {
                        w.WriteLine("354 weiter");
                        while ((zeile = r.ReadLine()) != ".") mail.Append(zeile).Append("\r\n");
                        w.WriteLine("250 angenommen");
                    }
                    else if (befehl == "QUIT") { w.WriteLine("221 tschüss"); break; }
                    else w.WriteLine("250 ok");
                }
                return mail.ToString();
            }
        }

        public void Dispose()
        {
            // Stopping while no client has connected makes AcceptTcpClient throw, which faults
            // Mail.
            listener.Stop();
        }
    }
}
