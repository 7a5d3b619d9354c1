using System;
using System.Collections.Generic;

namespace PriveRel
{
    /// <summary>
    /// One bank transaction as loaded from belmefenZAUmsatz or an import. Amounts are kept as
    /// strings with '.' and two decimals (Betrag), positions to book per direction in
    /// positivBuchung (incoming) and negativBuchung (outgoing).
    /// </summary>
    public class umsaetze
    {
        public enum Richtung
        {
            Eingang,
            Ausgang
        }

        public enum art
        {
            bank,
            belmefen
        }

        public string kUmsatz = "0";
        public string identity;
        public string identityDB;
        public string identityDate;
        public string nType;
        public string KTONUMMER;
        public string BLZ;
        public string kontoName;
        public string datum;
        public DateTime BuchungsDatum;
        public string Vorname;
        public string Nachname;
        public string Name;
        public string Vzweck;
        public string Betrag;
        public string Betrag_unparsed;
        public double double_betrag;
        public double negativ_PositivBetrag;
        public int lvIndex;
        public art umsatzArt = art.bank;
        public Richtung UmsatzRichtung = Richtung.Eingang;
        public bool paypal;
        public bool BELMEFENZahlung;
        public string BELMEFENSteuerDateiSVZW;
        public bool verbucheUmsatz;
        public bool verbucht;
        public bool nichtVerbuchen;
        public bool blackListEntry;
        public blacklist blacklist;
        public highestMatch highestMatch = new highestMatch();
        public highestMatch highestMatchBackup = new highestMatch();
        public List<highestMatch> morematches = new List<highestMatch>();
        public List<buchungsDaten> positivBuchung = new List<buchungsDaten>();
        public List<buchungsDaten> negativBuchung = new List<buchungsDaten>();
        public IO.Swagger.Model.Transaction finAPITransAction;
    }

    /// <summary>
    /// Best scoring order of a transaction: matchtype holds its points.
    /// </summary>
    public class highestMatch
    {
        public int kBestellung;
        public int matchtype;
        public bool zugeOrdnet;
        public bool manuell;
    }
}
