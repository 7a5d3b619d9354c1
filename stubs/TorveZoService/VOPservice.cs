// Stand-in for the TorveZo SOAP service (VOPservice, rpc/encoded, urn:VOPservice) that RenlaZo's
// proxy calls. A small loopback server: it keeps the cases it receives (dunning service,
// collection, payment reminder, print service), the changes and documents sent for them and the
// blacklist, and answers the sync of a case from what it holds. Only the operations RenlaZo calls.
//   mono TorveZoService.exe [http://localhost:8047/VOPservice/]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace TorveZoService
{
    /// <summary>A case as the service keeps it; art 0 Mahnservice, 1 Inkasso, 2 Zahlungserinnerung, 3 Druckservice.</summary>
    public class Fall
    {
        public string user, kRechnung, art, auftrag;
        public decimal gesamt, offen;
        public DateTime letzteAenderung = DateTime.Now;
        public List<string> aenderungen = new List<string>();
        public List<string> dokumente = new List<string>();
    }

    public class VOPservice
    {
        public readonly List<Fall> Faelle = new List<Fall>();
        public readonly HashSet<string> Blacklist = new HashSet<string>();
        private readonly HttpListener listener = new HttpListener();

        public VOPservice(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            var service = new VOPservice(args.Length > 0 ? args[0] : "http://localhost:8047/VOPservice/");
            service.Start();
            Console.WriteLine("VOPservice läuft, bis der Prozess beendet wird");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        beantworten(listener.GetContext());
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        public Fall Fall(string user, string kRechnung)
        {
            lock (Faelle)
            {
                return Faelle.FirstOrDefault(f => f.user == user && f.kRechnung == kRechnung);
            }
        }

        private void beantworten(HttpListenerContext ctx)
        {
            var doc = new XmlDocument();
            doc.Load(ctx.Request.InputStream);
            XmlElement aufruf = doc.DocumentElement.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")
                .Cast<XmlElement>().First().ChildNodes.OfType<XmlElement>().First();
            var p = aufruf.ChildNodes.OfType<XmlElement>().ToDictionary(e => e.LocalName, e => e.InnerText);
            string typ;
            Dictionary<string, string> felder;
            int code = 200;
            lock (Faelle)
            {
                felder = ausfuehren(aufruf.LocalName, p, out typ);
            }
            string body;
            if (felder == null)
            {
                code = 500;
                body = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unbekannte Methode " + aufruf.LocalName + "</faultstring></soap:Fault>";
            }
            else
            {
                body = "<tns:" + aufruf.LocalName + "Response><return xsi:type=\"tns:" + typ + "\">"
                    + string.Concat(felder.Select(f => "<" + f.Key + " xsi:type=\"xsd:" + (f.Value == "true" || f.Value == "false" ? "boolean" : "string") + "\">" + SecurityElement.Escape(f.Value) + "</" + f.Key + ">"))
                    + "</return></tns:" + aufruf.LocalName + "Response>";
            }
            byte[] antwort = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\""
                + " xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:tns=\"urn:VOPservice\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\""
                + " xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">"
                + body + "</soap:Body></soap:Envelope>");
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = antwort.Length;
            ctx.Response.OutputStream.Write(antwort, 0, antwort.Length);
            ctx.Response.Close();
        }

        private Dictionary<string, string> ausfuehren(string methode, Dictionary<string, string> p, out string typ)
        {
            switch (methode)
            {
                case "handshake":
                    typ = "handshakearray";
                    return new Dictionary<string, string> { { "status", "OK" } };
                case "NewMahnung":
                    typ = "auftragArray";
                    return neuerFall(p, "0");
                case "NewInkasso":
                    typ = "auftragArray";
                    return neuerFall(p, "1");
                case "newZahlungserinnerung":
                    typ = "auftragArray";
                    return neuerFall(p, "2");
                case "newDruckservice":
                    typ = "auftragArray";
                    return neuerFall(p, "3");
                case "addNewChange":
                    typ = "newChangeArray";
                    return aenderung(p);
                case "newZEDoc":
                    typ = "zEDocArray";
                    return dokument(p);
                case "newAllDoc":
                    typ = "allDocArray";
                    return dokument(p);
                case "setBlackList":
                    typ = "BlacklistEntry";
                    if (p["delete"] == "true") Blacklist.Remove(p["kRechnung"]); else Blacklist.Add(p["kRechnung"]);
                    return new Dictionary<string, string> { { "setBlacklist", "true" } };
                case "SynchRechnung":
                    typ = "ResponseRechnung";
                    return synch(p);
            }
            typ = null;
            return null;
        }

        /// <summary>
        /// The order is the case's CSV (one row per record, column 1 its kind, 27 its amount);
        /// checksum must be its row count. A case already held for the invoice is a Duplicate.
        /// </summary>
        private Dictionary<string, string> neuerFall(Dictionary<string, string> p, string art)
        {
            string csv = Encoding.UTF8.GetString(Convert.FromBase64String(p["auftrag"]));
            string[] zeilen = csv.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (zeilen.Length == 0 || zeilen.Length.ToString() != p["checksum"])
            {
                return auftragAntwort("Error", "Prüfsumme stimmt nicht mit dem Auftrag überein");
            }
            if (Fall(p["user"], p["kRechnung"]) != null)
            {
                return auftragAntwort("Duplicate", "Auftrag liegt bereits vor");
            }
            var fall = new Fall { user = p["user"], kRechnung = p["kRechnung"], art = art, auftrag = csv };
            foreach (string[] spalten in zeilen.Select(z => z.Split(';')).Where(s => s.Length > 27))
            {
                string satz = spalten[1];
                decimal betrag = zahl(spalten[27]);
                if (satz == "Rechnung" || satz.Contains("kosten") || satz.Contains("forderung"))
                {
                    fall.gesamt += betrag;
                }
                if (satz != "Auftrag" && satz != "Zusatztext")
                {
                    fall.offen += betrag;
                }
            }
            Faelle.Add(fall);
            return auftragAntwort("ValidOrder", "");
        }

        private static Dictionary<string, string> auftragAntwort(string status, string meldung)
        {
            return new Dictionary<string, string> { { "status", status }, { "statusmsg", meldung }, { "ErrorMsg", meldung } };
        }

        /// <summary>Payments and credits (INSERT, UPDATE, DELETE of an amount) change what is open.</summary>
        private Dictionary<string, string> aenderung(Dictionary<string, string> p)
        {
            Fall fall = Faelle.FirstOrDefault(f => f.user == p["user"] && f.kRechnung == p["kRechnung"]);
            if (fall == null)
            {
                return new Dictionary<string, string> { { "status", "UnknownOrder" } };
            }
            fall.aenderungen.Add(p["art"] + " " + p["cmd"] + " " + p["Betrag"]);
            if (p["Betrag"].Length > 0)
            {
                decimal betrag = zahl(p["Betrag"]);
                fall.offen += p["cmd"] == "DELETE" ? -betrag : p["cmd"] == "INSERT" ? betrag : 0;
            }
            fall.letzteAenderung = DateTime.Now;
            return new Dictionary<string, string> { { "status", "ValidEntry" } };
        }

        private Dictionary<string, string> dokument(Dictionary<string, string> p)
        {
            Fall fall = Faelle.FirstOrDefault(f => f.user == p["user"] && f.kRechnung == p["kRechnung"]);
            if (fall == null)
            {
                return new Dictionary<string, string> { { "status", "UnknownOrder" } };
            }
            fall.dokumente.Add(p["art"] + " " + p["cRechnungsNr"]);
            return new Dictionary<string, string> { { "status", "OK" } };
        }

        /// <summary>State of the case as a syncData document in Base64; statements it has none.</summary>
        private Dictionary<string, string> synch(Dictionary<string, string> p)
        {
            Fall fall = Faelle.FirstOrDefault(f => f.user == p["user"] && f.kRechnung == p["kRechnung"]);
            if (fall == null)
            {
                return new Dictionary<string, string> { { "Error", "error" }, { "ErrorMsg", "Vorgang unbekannt" }, { "synch", "" } };
            }
            string g = fall.gesamt.ToString("0.00", CultureInfo.InvariantCulture);
            string o = fall.offen.ToString("0.00", CultureInfo.InvariantCulture);
            string xml = "<syncData><count>0</count><getStatus><art>" + (fall.art == "1" ? "1" : "0") + "</art><gsgenerell>" + g
                + "</gsgenerell><gsoffen>" + o + "</gsoffen><status>1</status><titel>0</titel><tzv>0</tzv><hash>" + fall.kRechnung
                + "</hash><erledigt>" + (fall.offen <= 0 ? "1" : "0") + "</erledigt><lastLea>" + fall.letzteAenderung.ToString("yyyyMMdd")
                + "</lastLea><adresse>0</adresse></getStatus></syncData>";
            return new Dictionary<string, string> { { "Error", "success" }, { "ErrorMsg", "" }, { "synch", Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)) } };
        }

        /// <summary>Amounts come in the client's culture, "119,50" or "119.50".</summary>
        private static decimal zahl(string text)
        {
            decimal d;
            decimal.TryParse(text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out d);
            return d;
        }
    }
}
