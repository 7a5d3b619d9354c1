// Stand-in for the credit-check gateway's SOAP service (urn:VOPservice, RPC/encoded) that the
// BoniGateway program calls through its VOPservice proxy. It answers on a loopback HTTP port and
// implements only the operations the program calls. Logins, their SCHUFA codes, projects and
// products come from a login table; hit lists and reports are made from each request, the reports
// as small PDFs. No real credit data is involved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BoniGatewayService
{
    public class GatewayService : IDisposable
    {
        private static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Enc = "http://schemas.xmlsoap.org/soap/encoding/";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        private static readonly XNamespace Xsd = "http://www.w3.org/2001/XMLSchema";
        private static readonly XNamespace Tns = "urn:VOPservice";

        private static readonly string[] Produkte = { "Vollauskunft", "Kompaktauskunft", "Kurzauskunft", "GWG-Auskunft" };

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string[]> logins = new Dictionary<string, string[]>();
        private int nextRequestId = 1000;

        /// <summary>
        /// loginTable: lines of "benutzer;passwort;firma;kennziffern;projekte;produkte" as in
        /// logins.txt; empty lines and lines starting with # are skipped.
        /// </summary>
        public GatewayService(int port, IEnumerable<string> loginTable)
        {
            foreach (var line in loginTable)
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                var cols = line.Split(';');
                Array.Resize(ref cols, 6);
                logins[cols[0]] = cols.Select(c => c ?? "").ToArray();
            }

            Url = "http://127.0.0.1:" + port + "/bonigateway.php";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public string Url { get; }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "BoniGatewayService" }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            XElement body;
            try
            {
                var call = XDocument.Load(ctx.Request.InputStream).Root.Element(Env + "Body").Elements().First();
                var p = call.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
                var result = Dispatch(call.Name.LocalName, p);
                body = new XElement(Tns + (call.Name.LocalName + "Response"), result);
                body = new XElement(Env + "Body", new XAttribute(Env + "encodingStyle", Enc.NamespaceName), body);
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                body = new XElement(Env + "Body", new XElement(Env + "Fault",
                    new XElement("faultcode", "SOAP-ENV:Server"), new XElement("faultstring", ex.Message)));
            }

            var doc = new XDocument(new XElement(Env + "Envelope",
                new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Env.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "SOAP-ENC", Enc.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "xsd", Xsd.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "tns", Tns.NamespaceName), body));
            var bytes = new UTF8Encoding(false).GetBytes(doc.Declaration + doc.ToString(SaveOptions.DisableFormatting));
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private XElement Dispatch(string op, Dictionary<string, string> p)
        {
            string Arg(string name) => p.TryGetValue(name, out var v) ? v : "";
            var login = logins.TryGetValue(Arg(p.ContainsKey("user") ? "user" : "benutzer"), out var row) &&
                        row[1] == Arg(p.ContainsKey("pass") ? "pass" : "password") ? row : null;
            const string loginFehler = "Benutzername oder Passwort falsch";

            switch (op)
            {
                case "getGatewayLogin":
                    return Struct("return", "loginArray", login == null ? F("Error", loginFehler) : F("firma", login[2]));

                case "getProductInformation":
                    return Liste("return", "product", Spalte(login, 5).Select(n => Struct("item", "product", F("name", n))));

                case "getProject":
                    // Only credit-check projects (kind "1") are kept in the table.
                    return Liste("return", "projectZeile", (Arg("arten") == "1" ? Spalte(login, 4) : new string[0])
                        .Select(s => s.Split('='))
                        .Select(z => Struct("item", "projectZeile", F("userprojectid", z[0]), F("bezeichnung", z[1]))));

                case "getSCHUFAKennziffern":
                    if (login == null)
                        return Liste("return", "kennziffer", new[] { Struct("item", "kennziffer", F("Error", loginFehler)) });
                    return Liste("return", "kennziffer", Spalte(login, 3).Select(s => s.Split('='))
                        .Select(k => Struct("item", "kennziffer", F("id", k[0]), F("kennziffer", k[1]), F("beschreibung", k[2]))));

                case "getSCHUFAB2BTrefferliste":
                    return Liste("return", "treffer", Trefferliste(login, Arg).ToList());

                case "getSCHUFAB2BVK":
                {
                    var fehler = login == null ? loginFehler
                        : !KennzifferErlaubt(login, Arg("kennziffer")) ? "Unbekannte Kennziffer " + Arg("kennziffer")
                        : Arg("unternehmenid").Length == 0 ? "Kein Unternehmen gewählt"
                        : !new[] { "X1", "X2", "X3", "X4" }.Contains(Arg("anfragegrund")) ? "Ungültiger Anfragegrund"
                        : null;
                    int.TryParse(Arg("producttype"), out var pt);
                    var produkt = pt >= 0 && pt < Produkte.Length ? Produkte[pt] : "Auskunft";
                    return Antwort(fehler, login, "SCHUFA " + produkt, "", Arg("name"), Arg("unternehmenid") + Arg("name"), null,
                        "Unternehmens-ID", Arg("unternehmenid"), "Firma", Arg("name"), "Strasse", Arg("strasse"),
                        "PLZ / Ort", Arg("plz") + " " + Arg("ort"), "Anfragegrund", Arg("anfragegrund"));
                }

                case "getSCHUFAB2C":
                case "getConsumerInfo":
                {
                    var person = new[] { "vname", "nname", "gebdatum", "strasse", "plz", "ort" };
                    var fehler = login == null ? loginFehler
                        : person.Any(n => Arg(n).Trim().Length == 0) ? "Angaben zur Person unvollständig"
                        : null;
                    var titel = op == "getConsumerInfo" ? "VELVENEX-ConsumerCheck" : "SCHUFA Bonitätsprüfung Privatperson";
                    return Antwort(fehler, login, titel, Arg("vname"), Arg("nname"),
                        Arg("vname") + Arg("nname") + Arg("gebdatum"), Arg("betrag"),
                        "Name", Arg("vname") + " " + Arg("nname"), "Geburtsdatum", Arg("gebdatum"),
                        "Strasse", Arg("strasse"), "PLZ / Ort", Arg("plz") + " " + Arg("ort"), "Warenkorb", Arg("betrag"));
                }

                case "getSCHUFAB2B":
                case "getSCHUFAB2BReselling":
                {
                    var fehler = login == null ? loginFehler
                        : Arg("Name").Trim().Length == 0 ? "Keine Firma angegeben"
                        : op == "getSCHUFAB2BReselling" && !Spalte(login, 4).Any(s => s.StartsWith("-1=")) ? "Kein Reselling-Projekt"
                        : null;
                    return Antwort(fehler, login, "SCHUFA Bonitätsprüfung Firma", Arg("vorname"), Arg("Name"),
                        Arg("Name") + Arg("plz"), Arg("betrag"),
                        "Firma", Arg("Name"), "Inhaber", (Arg("vorname") + " " + Arg("nachname")).Trim(),
                        "Strasse", Arg("strasse"), "PLZ / Ort", Arg("plz") + " " + Arg("ort"), "Warenkorb", Arg("betrag"));
                }

                default:
                    throw new InvalidOperationException("Operation " + op + " wird vom Stand-in nicht angeboten");
            }
        }

        /// <summary>
        /// Hits made from the searched name: the name itself at the given address and two related
        /// firms. Ids are derived from name and postcode, so a repeated search finds the same ids.
        /// </summary>
        private IEnumerable<XElement> Trefferliste(string[] login, Func<string, string> arg)
        {
            var fehler = login == null ? "Benutzername oder Passwort falsch"
                : !KennzifferErlaubt(login, arg("kennziffer")) ? "Unbekannte Kennziffer " + arg("kennziffer")
                : arg("Name").Trim().Length == 0 ? "Kein Suchbegriff"
                : null;
            if (fehler != null)
            {
                yield return Struct("item", "treffer", F("error", fehler));
                yield break;
            }

            var name = arg("Name").Trim();
            var hits = new[]
            {
                new[] { name, arg("strasse"), arg("plz"), arg("ort"), "aktiv", "100" },
                new[] { name + " Verwaltungs GmbH", arg("strasse"), arg("plz"), arg("ort"), "aktiv", "85" },
                new[] { name + " Holding AG", "", "", arg("ort"), "erloschen", "60" }
            };
            foreach (var h in hits)
                yield return Struct("item", "treffer", F("id", "U" + Hash(h[0] + h[2]).ToString("X8")),
                    F("name", h[0]), F("strasse", h[1]), F("plz", h[2]), F("ort", h[3]), F("status", h[4]),
                    F("trefferguete", h[5]));
        }

        /// <summary>
        /// A schufaArray: the error, or a new request id and the report as a Base64 PDF. The score
        /// (100-999) is derived from scoreKey; a basket above ten times the score is declined and
        /// named in filterText.
        /// </summary>
        private XElement Antwort(string fehler, string[] login, string titel, string vorname, string nachname,
            string scoreKey, string betrag, params string[] zeilen)
        {
            if (fehler != null)
                return Struct("return", "schufaArray", F("Error", fehler));

            var id = Interlocked.Increment(ref nextRequestId).ToString();
            var score = 100 + (int) (Hash(scoreKey) % 900);
            var limit = score * 10m;
            decimal.TryParse((betrag ?? "").Replace(',', '.'), System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out var summe);
            var abgelehnt = betrag != null && summe > limit;
            var lines = zeilen.ToList();
            lines.AddRange(new[] { "Score", score.ToString(), "Limit", limit + " EUR",
                "Ergebnis", betrag == null ? "-" : abgelehnt ? "negativ" : "positiv", "Anfrage-Nr.", id, "Anfragender", login[2] });
            return Struct("return", "schufaArray", F("nachbehandlungID", id), F("Vorname", vorname),
                F("Nachname", nachname),
                F("filterText", abgelehnt ? "Warenkorb " + betrag + " EUR über dem Limit von " + limit + " EUR" : ""),
                F("bPDF", Convert.ToBase64String(Report.Pdf(titel, lines))));
        }

        private static bool KennzifferErlaubt(string[] login, string id)
        {
            return Spalte(login, 3).Any(k => k.StartsWith(id + "=")) ||
                   id == "-1" && Spalte(login, 4).Any(s => s.StartsWith("-1="));
        }

        private static string[] Spalte(string[] login, int col)
        {
            return login == null ? new string[0] : login[col].Split(new[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static uint Hash(string s)
        {
            var h = 2166136261;
            foreach (var b in Encoding.UTF8.GetBytes(s.ToLowerInvariant()))
                h = (h ^ b) * 16777619;
            return h;
        }

        private static XElement F(string name, string value)
        {
            return new XElement(name, new XAttribute(Xsi + "type", "xsd:string"), value);
        }

        private static XElement Struct(string name, string type, params XElement[] fields)
        {
            return new XElement(name, new XAttribute(Xsi + "type", "tns:" + type), fields);
        }

        private static XElement Liste(string name, string type, IEnumerable<XElement> items)
        {
            var list = items.ToList();
            return new XElement(name, new XAttribute(Xsi + "type", "SOAP-ENC:Array"),
                new XAttribute(Enc + "arrayType", "tns:" + type + "[" + list.Count + "]"), list);
        }
    }
}
