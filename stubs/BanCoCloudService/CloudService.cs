// Stand-in (stubs/): the cloud service "BanCoCloudSoap" that 003_BanCoPicITApp's proxy BanCoCloud calls.
// A small SOAP 1.1 server on HttpListener for runs and tests on this machine (127.0.0.1). It answers the
// operations the proxy calls: RegisterToCloud registers a cloud ID (one folder under the data folder),
// CheckEmail tells whether an ID is registered, SendExport stores the export bytes as sent (encrypted)
// in <data folder>/<ID>/<konto>. Start: mono BanCoCloudService.exe [port, default 8095] [data folder].
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BanCoCloudService
{
    public class CloudService : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://www.service-host.example/webservices/";
        private readonly HttpListener listener = new HttpListener();

        public string DataPath { get; }
        public string Url { get; }

        /// <summary>starts the service on 127.0.0.1; port 0 takes a free port</summary>
        public CloudService(string dataPath, int port = 0)
        {
            DataPath = dataPath;
            Directory.CreateDirectory(DataPath);
            if (port == 0)
            {
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            Url = "http://127.0.0.1:" + port + "/BanCoCloud.asmx";
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public string ExportPath(string cloudId, string konto)
        {
            return Path.Combine(DataPath, cloudId, konto);
        }

        private bool Registered(string cloudId)
        {
            return !string.IsNullOrEmpty(cloudId) && Directory.Exists(Path.Combine(DataPath, cloudId));
        }

        private void Run()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // listener closed
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            XElement answer;
            try
            {
                XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                answer = Answer(call);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                answer = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", answer));
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private XElement Answer(XElement call)
        {
            string operation = call.Name.LocalName;
            Func<string, string> arg = name => (string)call.Element(Ns + name);
            switch (operation)
            {
                case "CheckEmail":
                    return Result(operation, Registered(arg("email")) ? "true" : "false");
                case "RegisterToCloud":
                    string cloudId = arg("eMail");
                    if (string.IsNullOrEmpty(cloudId))
                        throw new ArgumentException("Keine Cloud-ID angegeben");
                    Directory.CreateDirectory(Path.Combine(DataPath, cloudId));
                    return Result(operation, cloudId);
                case "SendExport":
                    // the client names its folder on the server: C:\BanCo-Cloud\<ID>\ ; its last part is the ID
                    string id = (arg("eMail") ?? "").Split('\\', '/').LastOrDefault(part => part.Length > 0);
                    if (!Registered(id))
                        throw new InvalidOperationException("Cloud-ID nicht registriert: " + id);
                    File.WriteAllBytes(ExportPath(id, arg("konto")), Convert.FromBase64String(arg("exportVal") ?? ""));
                    return new XElement(Ns + "SendExportResponse");
                default:
                    throw new NotSupportedException("Unbekannte Operation: " + operation);
            }
        }

        private static XElement Result(string operation, string value)
        {
            return new XElement(Ns + (operation + "Response"), new XElement(Ns + (operation + "Result"), value));
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8095;
            string dataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "BanCo-Cloud");
            var service = new CloudService(dataPath, port);
            Console.WriteLine("BanCoCloud-Stand-in: " + service.Url + " Daten: " + service.DataPath);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
