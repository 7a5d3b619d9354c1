// Stand-in (stubs/): the vendor message server that 016's MibelixComm talks to through 032's MibelixSocket.
// HTTPS on 127.0.0.1 with its own self-signed certificate (loopback.pfx, for this stand-in only; the client
// accepts it because BanCoZedi.ini [Comm] IP marks a test server). Each POST carries one request in Base64,
// the reply goes back in Base64. Requests "ALFMSG:2:<Kennung>:<Felder>:MSGEND" are answered from the state
// kept in the data folder:
//   AKDAT  -> AIDAT with the server's date and time
//   AKPIC  -> AIPIC Konto:BLZ:Betrag:Name:VWZ1..VWZ4 of the payment stored under the code in PicIt.txt
//             (one payment a line, tab-separated: Code, Konto, BLZ, Betrag, Name, up to 4 VWZ lines)
//   AKSPT  -> stores the support request in Support/<Nr>.txt and its attachment beside it, AIRMG <Nr>
//   AKDSG  -> data-protection consent per customer (KundenNr, else e-mail) in DSG.txt: status AIDSG
//             Eigene:Datum:Version:Auftrag:Datum:Version, grant/revoke of the own consent AIRMG 0.
//             The consent for third-party accounts (Auftrag) is set only by editing DSG.txt.
//   else / unknown code or customer -> AIERR <Nr>:<Text>
// Start: mono MessageServer.exe [port, default 8096; 0 = free] [data folder, default /tmp/BanCo-Messages]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace MessageServer
{
    public class MessageServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly X509Certificate2 certificate;
        private readonly object sync = new object();

        public string DataPath { get; }
        public int Port { get; }
        public string Url { get { return "https://127.0.0.1:" + Port + "/"; } }

        /// <summary>starts the server on 127.0.0.1; port 0 takes a free port</summary>
        public MessageServer(string dataPath, int port = 0)
        {
            DataPath = dataPath;
            Directory.CreateDirectory(DataPath);
            using (Stream s = typeof(MessageServer).Assembly.GetManifestResourceStream("loopback.pfx"))
            using (var m = new MemoryStream())
            {
                s.CopyTo(m);
                certificate = new X509Certificate2(m.ToArray(), "");
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Run) { IsBackground = true }.Start();
        }

        private void Run()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // listener stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(client));
            }
        }

        private void Handle(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var ssl = new SslStream(client.GetStream(), false);
                    ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                    string[] header = ReadHeader(ssl).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    int length = 0;
                    foreach (string line in header)
                    {
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(line.Substring(15).Trim());
                        if (line.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase))
                            Write(ssl, "HTTP/1.1 100 Continue\r\n\r\n");
                    }
                    byte[] body = new byte[length];
                    for (int n = 0; n < length;)
                    {
                        int r = ssl.Read(body, n, length - n);
                        if (r == 0) return;
                        n += r;
                    }
                    string request = Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.ASCII.GetString(body)));
                    string answer;
                    lock (sync) answer = Answer(request);
                    string reply = Convert.ToBase64String(Encoding.UTF8.GetBytes(answer));
                    Write(ssl, "HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + reply.Length
                               + "\r\nConnection: close\r\n\r\n" + reply);
                    ssl.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine("MessageServer: " + e.Message);
                }
            }
        }

        private static string ReadHeader(Stream s)
        {
            var sb = new StringBuilder();
            while (!sb.ToString().EndsWith("\r\n\r\n"))
            {
                int b = s.ReadByte();
                if (b < 0) break;
                sb.Append((char)b);
            }
            return sb.ToString();
        }

        private static void Write(Stream s, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            s.Write(b, 0, b.Length);
            s.Flush();
        }

        #region Requests

        private string Answer(string request)
        {
            List<string> f = Fields(request);
            if (f.Count < 4 || f[0] != "ALFMSG" || f[f.Count - 1] != "MSGEND")
                return Error(2, "Nachricht nicht lesbar");
            List<string> d = f.GetRange(3, f.Count - 4);
            switch (f[2])
            {
                case "AKDAT":
                    return Message("AIDAT", DateTime.Now.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmmss"));
                case "AKPIC":
                    return PicIt(d);
                case "AKSPT":
                    return Support(d);
                case "AKDSG":
                    return Dsg(d);
            }
            return Error(2, "Unbekannte Anfrage " + f[2]);
        }

        private string PicIt(List<string> d)
        {
            string file = Path.Combine(DataPath, "PicIt.txt");
            if (d.Count > 0 && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length >= 5 && p[0].Trim() == d[0].Trim())
                        return Message("AIPIC", p.Skip(1).Concat(Enumerable.Repeat("", 4)).Take(8).ToArray());
                }
            }
            return Error(5, "PicIt-Code nicht gefunden");
        }

        /// <summary>BLZ, KundenNr, Vorname, Nachname, EMail, Datum, Zeit, Text, DateiName, Inhalt</summary>
        private string Support(List<string> d)
        {
            if (d.Count < 10) return Error(2, "Support-Anfrage unvollständig");
            string dir = Path.Combine(DataPath, "Support");
            Directory.CreateDirectory(dir);
            int nr = Directory.GetFiles(dir, "*.txt").Length + 1;
            File.WriteAllLines(Path.Combine(dir, nr + ".txt"), d.Take(9));
            if (d[8] != "")
                File.WriteAllText(Path.Combine(dir, nr + "_" + Path.GetFileName(d[8])), d[9]);
            return Message("AIRMG", nr.ToString(), "Support-Anfrage gespeichert");
        }

        /// <summary>BLZ, KundenNr, Vorname, Nachname, EMail, Modus (0 Status, 1 Zustimmung, 2 Widerruf), Version</summary>
        private string Dsg(List<string> d)
        {
            if (d.Count < 7) return Error(2, "DSG-Anfrage unvollständig");
            string kunde = d[1].Trim() != "" ? d[1].Trim() : d[4].Trim().ToLowerInvariant();
            if (kunde == "") return Error(5, "Kunde nicht gefunden");

            string file = Path.Combine(DataPath, "DSG.txt");
            var dsg = new Dictionary<string, string[]>();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length == 7) dsg[p[0]] = p.Skip(1).ToArray();
                }
            }
            string[] z;
            if (!dsg.TryGetValue(kunde, out z)) z = new[] { "0", "", "", "0", "", "" };
            switch (d[5])
            {
                case "0":
                    return Message("AIDSG", z);
                case "1":
                    z[0] = "1"; z[1] = DateTime.Now.ToString("yyyyMMdd"); z[2] = d[6];
                    break;
                case "2":
                    z[0] = "0"; z[1] = ""; z[2] = "";
                    break;
                default:
                    return Error(2, "Unbekannter DSG-Vorgang " + d[5]);
            }
            dsg[kunde] = z;
            File.WriteAllLines(file, dsg.Select(e => e.Key + "\t" + string.Join("\t", e.Value)));
            return Message("AIRMG", "0", d[5] == "1" ? "Zustimmung gespeichert" : "Widerruf gespeichert");
        }

        /// <summary>
        /// Splits a request at ':'; "@n@" takes the next n characters as they are (attachment).
        /// </summary>
        private static List<string> Fields(string request)
        {
            var f = new List<string>();
            var sb = new StringBuilder();
            for (int i = 0; i < request.Length; i++)
            {
                char c = request[i];
                int end = c == '@' && sb.Length == 0 ? request.IndexOf('@', i + 1) : -1;
                int len;
                if (end > i && int.TryParse(request.Substring(i + 1, end - i - 1), out len) && end + 1 + len <= request.Length)
                {
                    sb.Append(request, end + 1, len);
                    i = end + len;
                }
                else if (c == ':')
                {
                    f.Add(sb.ToString());
                    sb.Length = 0;
                }
                else
                    sb.Append(c);
            }
            f.Add(sb.ToString());
            return f;
        }

        private static string Message(string kennung, params string[] values)
        {
            // Reply values escape the separators with '?', as the client's segment parser expects.
            var v = values.Select(s => string.Concat(s.Select(c => "?+:'@".IndexOf(c) >= 0 ? "?" + c : c.ToString())));
            return "ALFMSG:2:" + kennung + ":" + string.Join(":", v) + ":MSGEND";
        }

        private static string Error(int nr, string text)
        {
            return Message("AIERR", nr.ToString(), text);
        }

        #endregion

        public void Dispose()
        {
            listener.Stop();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8096;
            string dataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "BanCo-Messages");
            var server = new MessageServer(dataPath, port);
            Console.WriteLine("Nachrichten-Server (Stand-in): " + server.Url + " Daten: " + server.DataPath);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
