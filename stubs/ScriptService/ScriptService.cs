// Stand-in (stubs/): the scraping-script service "Service1" whose proxies 031_MibelixBancoScraping (and the
// teach-in wizard 038) call. A small SOAP 1.1 server on HttpListener for runs and tests on this machine
// (127.0.0.1). It serves the scripts, versions, status texts and minimum DLL versions it stores, one file
// each in its data folder: <BLZ>.xml (script as uploaded, i.e. encrypted by the wizard), <BLZ>.version,
// <BLZ>.info, <BLZ>.mindll, and <GV>_<BLZ>.xml for order scripts such as HKEKA.
// Start: mono ScriptService.exe [port, default 8097] [data folder].
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ScriptService
{
    public class ScriptServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private readonly HttpListener listener = new HttpListener();

        public string DataPath { get; }
        public string Url { get; }

        /// <summary>starts the service on 127.0.0.1; port 0 takes a free port</summary>
        public ScriptServer(string dataPath, int port = 0)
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
            Url = "http://127.0.0.1:" + port + "/Service1.asmx";
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>stores the script of a bank code as it is sent (encrypted) with its version</summary>
        public void Store(string blz, string script, int version)
        {
            File.WriteAllText(FileOf(blz, "xml"), script);
            File.WriteAllText(FileOf(blz, "version"), version.ToString());
        }

        /// <summary>stores an order script (e.g. gv HKEKA) of a bank code</summary>
        public void Store(string blz, string gv, string script)
        {
            File.WriteAllText(FileOf(gv + "_" + blz, "xml"), script);
        }

        private string FileOf(string name, string kind)
        {
            return Path.Combine(DataPath, name + "." + kind);
        }

        private string Read(string name, string kind)
        {
            return File.Exists(FileOf(name, kind)) ? File.ReadAllText(FileOf(name, kind)) : "";
        }

        private int Number(string name, string kind)
        {
            int value;
            return int.TryParse(Read(name, kind), out value) ? value : 0;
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
            string blz = (string)call.Element(Ns + "blz") ?? "";
            if (blz.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || blz.Contains(".."))
                throw new ArgumentException("Ungültige BLZ: " + blz);
            switch (operation)
            {
                case "GetScrapingScript":
                case "GetScrapingScript2":
                    return Result(operation, Read(blz, "xml"));
                case "GetScriptVersion2":
                    return Result(operation, Number(blz, "version").ToString());
                case "GetScriptInfo":
                    return Result(operation, Read(blz, "info"));
                case "GetMinDLLVersion":
                    return Result(operation, Number(blz, "mindll").ToString());
                case "GetScrapingScriptAuftr":
                    string gv = (string)call.Element(Ns + "gv") ?? "";
                    if (gv.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || gv.Contains(".."))
                        throw new ArgumentException("Ungültiger Geschäftsvorfall: " + gv);
                    return Result(operation, Read(gv + "_" + blz, "xml"));
                case "UpdateScrapingScript":
                    // a script sent by the wizard keeps the version stored so far
                    File.WriteAllText(FileOf(blz, "xml"), (string)call.Element(Ns + "value") ?? "");
                    return Result(operation, "OK");
                case "UpdateScriptInfo":
                    File.WriteAllText(FileOf(blz, "info"), (string)call.Element(Ns + "value") ?? "");
                    return Result(operation, "OK");
                case "GetUnterstuetzteScrapingBanken":
                    var banks = Directory.GetFiles(DataPath, "*.xml").Select(Path.GetFileNameWithoutExtension).Where(n => !n.Contains("_")).OrderBy(n => n);
                    return new XElement(Ns + (operation + "Response"), new XElement(Ns + (operation + "Result"), banks.Select(b => new XElement(Ns + "string", b))));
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
            int port = args.Length > 0 ? int.Parse(args[0]) : 8097;
            string dataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "ScriptService");
            var service = new ScriptServer(dataPath, port);
            Console.WriteLine("Service1-Stand-in: " + service.Url + " Daten: " + service.DataPath);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
