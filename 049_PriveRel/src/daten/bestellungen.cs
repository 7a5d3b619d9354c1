using System;
using System.Collections.Generic;

namespace PriveRel
{
    /// <summary>
    /// One open or recent order of the ERP (fillViewJTL). Betrag and Betragoffen are strings with
    /// '.' and two decimals.
    /// </summary>
    public class bestellungen
    {
        public int kBestellung;
        public string kRechnung;
        public string kKunde;
        public string kFirma;
        public int kZahlungsart;
        public string cNameZahlart;
        public string BestellNr;
        public string extBestellNr;
        public string cRechnungsNr;
        public string KundenNr;
        public string nDebitorenNr;
        public string EbayName;
        public string Firma;
        public string cVorname;
        public string cNachname;
        public string cMail;
        public string nPlatform;
        public string cVerwendungszweck;
        public string cBestellHinweisText;
        public string cExternalTransactionId;
        public string Betrag;
        public string Betragoffen;
        public double BetragSkonto;
        public DateTime SkontoDate;
        public double fGutschrift;
        public string versandKosten;
        public string belmefen;
        public string belmefenBeleg_RechJahr;
        public string belmefenBeleg_RechNr;
        public int countBeleg;
        public DateTime dErstellt;
        public int lvIndex;
        public List<artikel> einzelArtikel = new List<artikel>();
        public PayPalTransActionId PayPalTransactionId;
        public string ebayArtNr;
    }

    /// <summary>
    /// One order line (or dunning fee) of an order; cBetrag is the line total.
    /// </summary>
    public class artikel
    {
        public string cName;
        public string cBetrag;
        public string nAnzahl;
    }

    /// <summary>
    /// The orders the transactions are scored against. bestellungBack is kept beside the list.
    /// </summary>
    public class comparer
    {
        public List<bestellungen> bestellung;
        public List<bestellungen> bestellungBack;
    }
}
