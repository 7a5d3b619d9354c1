/*
 * Holds the stored settings and state of one bank account as a mutable data object: account and
 * bank identifiers, balance figures, bit-coded flags, IBAN/BIC, address and API credentials. Every
 * property reads and writes its own private field directly, with no checks or conversion. Amounts,
 * limits and time stamps other than SaldoStand are kept as strings, so any parsing is up to the
 * callers. ToString gives the name to show, and two constructors create either an empty object or
 * one with number, name and ID.
 */
using System;

namespace Mibelix.Banco.Procs
{
    public class KontoDaten
    {
        #region Felder
        private string Nummer;
        private string Waehrung;
        private string BlzKonto;
        private string BlzBank;
        private string UKonto;
        private string BNam;
        private string Ben;
        private string KNam;
        private string Ums;
        /// <summary>
        /// The only date field is a DateTime, so until it is set it holds DateTime.MinValue rather
        /// than null, unlike the string fields next to it.
        /// </summary>
        private DateTime sldStand;
        private string sldAbruf;
        private string sld;
        private string sldZeit;
        private string Min;
        private string Max;
        private string Anlg;
        /// <summary>
        /// Flgs, BnkFlgs and KtoFlgs are bit sets whose meanings are listed on their properties;
        /// several bits can be set at the same time in one value.
        /// </summary>
        private int Flgs;
        private int BnkFlgs;
        private int KtoFlgs;
        private int bnkID;
        private int ktoID;
        private string KndID;
        private string Gvs;
        private string Inh;
        private bool nurErlGvs;
        private int hVers;
        private string sBpd;
        private string sIcon;
        /// <summary>
        /// While never assigned, ktoTyp and mVerification keep their enum's zero value.
        /// </summary>
        private mibelixKontoTyp ktoTyp;
        private string lmtArt;
        private string lmtBetrag;
        private string sMedien;
        private string sIban;
        private string sBic;
        private string sStrasse;
        private string sOrt;
        private string sEbicsOrders;
        /// <summary>
        /// Stored here but exposed as SecModus, so the field name and the property name differ.
        /// </summary>
        private HbSecModus mVerification;
        private string sApiPass;
        private string sApiKey;
        #endregion

        #region Eigenschaften
        /// <summary>
        /// KontoNummer
        /// </summary>
        public string KontoNummer
        {
            get { return this.Nummer; }
            set { this.Nummer = value; }
        }
        public string KontoWährung
        {
            get { return this.Waehrung; }
            set { this.Waehrung = value; }
        }
        public string BLZ_Konto
        {
            get { return this.BlzKonto; }
            set { this.BlzKonto = value; }
        }
        public string BLZ_Bank
        {
            get { return this.BlzBank; }
            set { this.BlzBank = value; }
        }
        public string UnterKonto
        {
            get { return this.UKonto; }
            set { this.UKonto = value; }
        }
        public string BankName
        {
            get { return this.BNam; }
            set { this.BNam = value; }
        }
        public string Benutzer
        {
            get { return this.Ben; }
            set { this.Ben = value; }
        }
        /// <summary>
        /// Kontobezeichung, z.b. girokonto
        /// </summary>
        public string KontoName
        {
            get { return this.KNam; }
            set { this.KNam = value; }
        }
        public string UmsStand
        {
            get { return this.Ums; }
            set { this.Ums = value; }
        }
        /// <summary>
        /// Datum der letzten saldenabfrage
        /// </summary>
        public DateTime SaldoStand
        {
            get { return this.sldStand; }
            set { this.sldStand = value; }
        }
        public string SaldoAbruf
        {
            get { return this.sldAbruf; }
            set { this.sldAbruf = value; }
        }
        public string Saldo
        {
            get { return this.sld; }
            set { this.sld = value; }
        }
        public string SaldoZeit
        {
            get { return this.sldZeit; }
            set { this.sldZeit = value; }
        }
        public string KontoMin
        {
            get { return this.Min; }
            set { this.Min = value; }
        }
        public string KontoMax
        {
            get { return this.Max; }
            set { this.Max = value; }
        }
        public string AnlageGrenze
        {
            get { return this.Anlg; }
            set { this.Anlg = value; }
        }

        /// <summary>
        /// 2^0 = Kontakteinträge vorhanden
        /// 2^8 = letzte Transaktion erfolgreich
        /// 2^9 = Zertifikate ungülitg
        /// </summary>
        public int Flags
        {
            // Test a bit with a mask, e.g. (Flags & (1 << 8)) != 0 for the last transaction; a
            // value of 768 = 512 + 256 has both bit 8 and bit 9 set.
            get { return this.Flgs; }
            set { this.Flgs = value; }
        }

        /// <summary>
        /// BankFlags
        /// 2^0 = Updateraum Differenzskript vorhanden
        /// 2^1 = Multithreading aktiviert
        /// </summary>
        public int BankFlags
        {
            // Example: BankFlags = 3 means bit 0 (2^0) and bit 1 (2^1) are both set.
            get { return this.BnkFlgs; }
            set { this.BnkFlgs = value; }
        }
        /// <summary>
        /// KontoFlags
        /// 2^0 = Eintrag geschlossen
        /// </summary>
        public int KontoFlags
        {
            // Bit 0 is the lowest bit, so an odd KontoFlags value marks the entry as closed, e.g.
            // 5 = 4 + 1.
            get { return this.KtoFlgs; }
            set { this.KtoFlgs = value; }
        }
        public int BankID
        {
            get { return this.bnkID; }
            set { this.bnkID = value; }
        }
        public int KontoID
        {
            get { return this.ktoID; }
            set { this.ktoID = value; }
        }
        public string KundenID
        {
            get { return this.KndID; }
            set { this.KndID = value; }
        }
        public string GVs
        {
            get { return this.Gvs; }
            set { this.Gvs = value; }
        }
        public string Inhaber
        {
            get { return this.Inh; }
            set { this.Inh = value; }
        }
        /// <summary>
        /// Steht bei True bei einem Comdirect-Konto, welches nicht zweisrittfähig ist.
        /// </summary>
        public bool NurErlaubteGVs
        {
            // Only the flag is stored; any limit on which business transactions are allowed is
            // applied elsewhere, not in this class.
            get { return this.nurErlGvs; }
            set { this.nurErlGvs = value; }
        }
        /// <summary>
        /// Aktuelle HBCIVersion in die benutzt wird.
        /// Variable existiert erst ab Version 0.33
        /// </summary>
        public int HBCIVersion
        {
            get { return this.hVers; }
            set { this.hVers = value; }
        }
        /// <summary>
        /// BPD zwischenspeichern, damit sie nicht jedesmal einzeln abgefragt werden müssen
        /// sollte das gesamte BPD sein.
        /// Variable existiert erst ab Version 0.33
        /// </summary>
        public string BPD
        {
            // The whole BPD text is kept as one string and replaced as a whole on each set.
            get { return this.sBpd; }
            set { this.sBpd = value; }
        }
        public string Icon
        {
            get { return this.sIcon; }
            set { this.sIcon = value; }
        }
        public mibelixKontoTyp KontoTyp
        {
            get { return this.ktoTyp; }
            set { this.ktoTyp = value; }
        }
        public string LimitArt
        {
            get { return this.lmtArt; }
            set { this.lmtArt = value; }
        }
        public string LimitBetrag
        {
            get { return this.lmtBetrag; }
            set { this.lmtBetrag = value; }
        }
        public string Medien
        {
            get { return this.sMedien; }
            set { this.sMedien = value; }
        }

        /// <summary>
        /// International Bank Account Number
        /// </summary>
        public string IBAN
        {
            get { return this.sIban; }
            set { this.sIban = value; }
        }
        public string BIC
        {
            get { return this.sBic; }
            set { this.sBic = value; }
        }
        public string Strasse
        {
            get { return this.sStrasse; }
            set { this.sStrasse = value; }
        }
        public string Ort
        {
            get { return this.sOrt; }
            set { this.sOrt = value; }
        }

        public string EbicsOrders
        {
            get { return this.sEbicsOrders; }
            set { this.sEbicsOrders = value; }
        }
        public HbSecModus SecModus
        {
            get { return this.mVerification; }
            set { this.mVerification = value; }
        }

        public string ApiPassword
        {
            // ApiPassword and ApiKey are held as plain strings like all the other fields, with no
            // extra handling.
            get => this.sApiPass;
            set => this.sApiPass = value;
        }
        public string ApiKey
        {
            get => this.sApiKey;
            set => this.sApiKey = value;
        }
        #endregion

        #region Methoden
        public override string ToString()
        {
            // IsNullOrEmpty makes an empty name fall back to the number, e.g. name "" and number
            // "1234" gives "1234"; if both are unset, null is returned.
            if (string.IsNullOrEmpty(this.KontoName)) return this.KontoNummer;
            else return KontoName;
        }

        /// <summary>
        /// Leaves every field at its default: strings null, ints 0, bool false, DateTime.MinValue,
        /// enums zero; callers fill the rest through the properties.
        /// </summary>
        public KontoDaten()
        {

        }
        /// <summary>
        /// Sets only number, name and ID through their setters; every other field keeps its
        /// default, as with the parameterless constructor.
        /// </summary>
        public KontoDaten(string kontoNummer, string kontoName, int kontoId)
        {
            this.KontoNummer = kontoNummer;
            this.KontoName = kontoName;
            this.KontoID = kontoId;
        }
        #endregion
    }
}
