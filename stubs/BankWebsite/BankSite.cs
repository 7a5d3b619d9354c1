// Stand-in (stubs/): a bank's online-banking website, the pages 031_MibelixBancoScraping's control scripts
// drive, for runs and tests on this machine (127.0.0.1). It serves a login form, after login (session cookie)
// the account page with the balance and the bookings it holds in the date range asked for, and their CSV
// export (";"-separated, ISO-8859-1). Start: mono BankWebsite.exe [port, default 8098] [user] [password].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace BankWebsite
{
    public class BankSite : IDisposable
    {
        public class Buchung
        {
            public DateTime Datum;
            public string Empf;
            public string VWZ;
            public decimal Betrag;
        }

        private static readonly CultureInfo De = CultureInfo.GetCultureInfo("de-DE");
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> sessions = new HashSet<string>();
        private readonly string user;
        private readonly string password;

        public List<Buchung> Buchungen { get; } = new List<Buchung>();
        public decimal Saldo { get; set; }
        public string Url { get; }

        /// <summary>starts the site on 127.0.0.1; port 0 takes a free port</summary>
        public BankSite(string user, string password, int port = 0)
        {
            this.user = user;
            this.password = password;
            if (port == 0)
            {
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Add(string datum, string betrag, string empf, string vwz)
        {
            lock (Buchungen)
                Buchungen.Add(new Buchung { Datum = DateTime.Parse(datum, De), Betrag = decimal.Parse(betrag, De), Empf = empf, VWZ = vwz });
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
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Send(context, 500, "text/plain", Encoding.UTF8, e.Message);
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            Cookie cookie = request.Cookies["session"];
            bool loggedIn = cookie != null && sessions.Contains(cookie.Value);
            switch (request.Url.AbsolutePath)
            {
                case "/login":
                    var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
                    if (request.HttpMethod == "POST" && form["username"] == user && form["password"] == password)
                    {
                        string id = Guid.NewGuid().ToString("N");
                        sessions.Add(id);
                        context.Response.Headers.Add("Set-Cookie", "session=" + id + "; path=/");
                        Redirect(context, "/konto");
                    }
                    else
                        Send(context, 200, "text/html", Encoding.UTF8, LoginPage("Anmeldung fehlgeschlagen"));
                    break;
                case "/konto":
                    if (!loggedIn)
                        Redirect(context, "/");
                    else
                        Send(context, 200, "text/html", Encoding.UTF8, AccountPage(request));
                    break;
                case "/export.csv":
                    if (!loggedIn)
                        Redirect(context, "/");
                    else
                    {
                        var csv = new StringBuilder("Buchungstag;Valuta;Auftraggeber/Empfänger;Verwendungszweck;Betrag;Währung\r\n");
                        foreach (var b in Selected(request))
                            csv.Append(b.Datum.ToString("dd.MM.yyyy") + ";" + b.Datum.ToString("dd.MM.yyyy") + ";" + b.Empf + ";" + b.VWZ + ";" + b.Betrag.ToString("N2", De) + ";EUR\r\n");
                        context.Response.Headers.Add("Content-Disposition", "attachment; filename=umsaetze.csv");
                        Send(context, 200, "text/csv", Encoding.GetEncoding("ISO-8859-1"), csv.ToString());
                    }
                    break;
                default:
                    Send(context, 200, "text/html", Encoding.UTF8, LoginPage(""));
                    break;
            }
        }

        /// <summary>bookings in the range of the query's von/bis (dd.MM.yyyy), newest first</summary>
        private IEnumerable<Buchung> Selected(HttpListenerRequest request)
        {
            DateTime von, bis;
            bool hasVon = DateTime.TryParseExact(request.QueryString["von"] ?? "", "dd.MM.yyyy", De, DateTimeStyles.None, out von);
            bool hasBis = DateTime.TryParseExact(request.QueryString["bis"] ?? "", "dd.MM.yyyy", De, DateTimeStyles.None, out bis);
            lock (Buchungen)
                return Buchungen.Where(b => (!hasVon || b.Datum >= von) && (!hasBis || b.Datum <= bis)).OrderByDescending(b => b.Datum).ToList();
        }

        private static string LoginPage(string message)
        {
            return "<html><head><title>Online-Banking</title></head><body><h1>Online-Banking</h1><p class=\"fehler\">" + message + "</p>"
                + "<form name=\"login\" action=\"/login\" method=\"post\">"
                + "<input type=\"text\" name=\"username\" /><input type=\"password\" name=\"password\" />"
                + "<input type=\"submit\" name=\"anmelden\" value=\"Anmelden\" /></form></body></html>";
        }

        private string AccountPage(HttpListenerRequest request)
        {
            string von = HttpUtility.HtmlEncode(request.QueryString["von"] ?? "");
            string bis = HttpUtility.HtmlEncode(request.QueryString["bis"] ?? "");
            var page = new StringBuilder("<html><head><title>Umsätze</title></head><body><h1>Girokonto</h1>"
                + "<div>Aktueller Saldo: <span class=\"saldo\">" + Saldo.ToString("N2", De) + " EUR</span></div>"
                + "<form name=\"frm\" action=\"/konto\" method=\"get\">"
                + "<input type=\"text\" name=\"von\" value=\"" + von + "\" /><input type=\"text\" name=\"bis\" value=\"" + bis + "\" />"
                + "<input type=\"submit\" name=\"anzeigen\" value=\"Anzeigen\" /></form>"
                + "<a href=\"/export.csv?von=" + HttpUtility.UrlEncode(von) + "&amp;bis=" + HttpUtility.UrlEncode(bis) + "\">CSV-Export</a>"
                + "<table id=\"umsaetze\"><tr><th>Buchungstag</th><th>Empfänger</th><th>Verwendungszweck</th><th>Betrag</th></tr>");
            foreach (var b in Selected(request))
                page.Append("<tr><td class=\"buchung\">" + b.Datum.ToString("dd.MM.yyyy") + "</td><td class=\"empf\">" + HttpUtility.HtmlEncode(b.Empf)
                    + "</td><td class=\"vwz\">" + HttpUtility.HtmlEncode(b.VWZ) + "</td><td class=\"betrag\">" + b.Betrag.ToString("N2", De) + " EUR</td></tr>");
            return page.Append("</table></body></html>").ToString();
        }

        private static void Redirect(HttpListenerContext context, string location)
        {
            context.Response.StatusCode = 302;
            context.Response.RedirectLocation = location;
            context.Response.Close();
        }

        private static void Send(HttpListenerContext context, int status, string type, Encoding encoding, string text)
        {
            byte[] body = encoding.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = type + "; charset=" + encoding.WebName;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8098;
            var site = new BankSite(args.Length > 1 ? args[1] : "kunde", args.Length > 2 ? args[2] : "geheim", port);
            Console.WriteLine("Bank-Website-Stand-in: " + site.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
