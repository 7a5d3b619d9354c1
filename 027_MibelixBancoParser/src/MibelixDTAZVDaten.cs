/*
 * Converts in both directions between DTAZV foreign-payment text and a MibelixDTAZVDaten object.
 * Reading moves one cursor, mPos, through the text: a 256-character Q header, one or more
 * 768-character T records and a 256-character Z trailer. Each record is cut into fields by a
 * record class whose indices come from DTAZVConstants, and DTAZV2Data then copies those fields
 * onto the data object. Writing goes the other way: Data2DTAZV recodes, uppercases and cuts the
 * object's text and builds one Q, one T and one Z record. Both directions write an empty
 * 35-character address slot as X.
 */
using System;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Parser;

namespace Mibelix.Banco.Parser
{
    public class MibelixDTAZVDaten
    {
        public MibelixSaldo Betrag { get; set; }
        public MibelixKonto Konto { get; set; }
        public MibelixKonto GegenKonto { get; set; }
        public MibelixAnschrift Auftraggeber { get; set; }
        public MibelixHbciText VWZ { get; set; }
        public MibelixAnschrift Empfaenger { get; set; }
        public MibelixAnschrift GegenBank { get; set; }
        public string Zahlungsart { get; set; }
        public MibelixZahlungsart ZahlungsartCls { get; set; }
        public string Entgelt { get; set; }
        public string DTAZVString { get; set; }
        public DateTime AusfDatum { get; set; }

        /// <summary>
        /// Creates every nested object so that sub-fields can be set and read without null checks.
        /// The strings Zahlungsart, Entgelt and DTAZVString stay null, and Data2DTAZV calls string
        /// methods on Zahlungsart and Entgelt, so these must be set before serialising.
        /// </summary>
        public MibelixDTAZVDaten()
            : base()
        {
            this.Betrag = new MibelixSaldo();
            this.Konto = new MibelixKonto();
            this.GegenKonto = new MibelixKonto();
            this.Auftraggeber = new MibelixAnschrift();
            this.VWZ = new MibelixHbciText();
            this.Empfaenger = new MibelixAnschrift();
            this.GegenBank = new MibelixAnschrift();
            this.ZahlungsartCls = new MibelixZahlungsart();
        }
    }
    /// <summary>
    /// Zero-based indices into the field arrays of the Q, T and Z record classes, in the order the
    /// fields appear in each record. The Q indices 0–11 match the 12-slot array of
    /// MibelixDTAZVQRecord.
    /// </summary>
    public class DTAZVConstants
    {
        static public int DTAZV_Q_1 = 0;
        static public int DTAZV_Q_2 = 1;
        static public int DTAZV_Q_3 = 2; // Bankleitzahl
        static public int DTAZV_Q_4 = 3; // Konto
        static public int DTAZV_Q_5 = 4; // Auftraggeber
        static public int DTAZV_Q_6 = 5;
        static public int DTAZV_Q_7 = 6; // Kennzeichen
        static public int DTAZV_Q_8 = 7; // Datum
        static public int DTAZV_Q_9 = 8; // Original-Währung
        static public int DTAZV_Q_10 = 9; // Austauschweg
        static public int DTAZV_Q_11 = 10; // Clearing-Referenz
        static public int DTAZV_Q_12 = 11; // reserviert

        static public int DTAZV_T_1 = 0;
        static public int DTAZV_T_2 = 1;
        static public int DTAZV_T_3 = 2; // Bankleitzahl
        static public int DTAZV_T_4a = 3; // Währung
        static public int DTAZV_T_4b = 4; // Konto
        static public int DTAZV_T_5 = 5; // Datum geplante Ausführung
        static public int DTAZV_T_6 = 6; // Referenz der Folge-DTAZV
        static public int DTAZV_T_7a = 7; // interne Kontonummer
        static public int DTAZV_T_7b = 8; // interne Kontonummer
        static public int DTAZV_T_8 = 9; // BIC
        static public int DTAZV_T_9a = 10; // Land
        static public int DTAZV_T_9b = 11; // Name der ausl. Bank
        static public int DTAZV_T_10a = 12; // Land
        static public int DTAZV_T_10b = 13; // Empfänger
        static public int DTAZV_T_11 = 14; // Ordervermerk
        static public int DTAZV_T_12 = 15; // IBAN
        static public int DTAZV_T_13 = 16; // Währung
        static public int DTAZV_T_14a = 17; // Wert in ganzen Euro
        static public int DTAZV_T_14b = 18; // Cent
        static public int DTAZV_T_15 = 19; // VWZ
        static public int DTAZV_T_16 = 20; // Weisungsschlüssel 1
        static public int DTAZV_T_17 = 21; // Weisungsschlüssel 2
        static public int DTAZV_T_18 = 22; // Weisungsschlüssel 3
        static public int DTAZV_T_19 = 23; // Weisungsschlüssel 4
        static public int DTAZV_T_20 = 24; // Zusatz
        static public int DTAZV_T_21 = 25; // Entgeltrechnung
        static public int DTAZV_T_22 = 26; // Kennzeichnung
        static public int DTAZV_T_23 = 27; // reserviert
        static public int DTAZV_T_24 = 28; // IPI
        static public int DTAZV_T_25 = 29; // SEPA-Flag
        static public int DTAZV_T_26 = 30; // reserviert
        static public int DTAZV_T_27 = 31; // Folgesätze

        static public int DTAZV_Z_1 = 0;
        static public int DTAZV_Z_2 = 1;
        static public int DTAZV_Z_3 = 2; // Gesamtbetrag
        static public int DTAZV_Z_4 = 3; // Anzahl
        static public int DTAZV_Z_5 = 4; // reserviert
    }
    /// <summary>
    /// Each constructor does all of its work at once. Data and DTAZV only return what the
    /// constructor produced.
    /// </summary>
    public class MibelixDTAZV
    {
        private MibelixDTAZVQRecord Q;
        private DtazvTRecord T;
        private DtazvZRecord Z;
        private MibelixDTAZVDaten zvData;

        /// <summary>
        /// Shared read cursor. Parse resets it to 0, and GetLenArt and GetSubstring advance it, so
        /// records must be read strictly in file order.
        /// </summary>
        private int mPos = 0; // aktuelle Position im Datensatz
        private long dtazvLength = 0; // Länge des Datensatzes
        /// <summary>
        /// Set by DTAZVBetrag while the T record is built and read when the Z record is built.
        /// Because of this, the T text must be built before the Z text.
        /// </summary>
        private string mGesBetrag = "";
        private string mDTAZV = "";
        /// <summary>
        /// Controls only the message boxes in Parse. The error box in Data2DTAZV is shown whatever
        /// this holds.
        /// </summary>
        private bool mVerbose = true;

        /// <summary>
        /// zvData is the caller's object, not a copy. Data2DTAZV trims, uppercases, cuts and
        /// recodes its fields in place.
        /// </summary>
        public MibelixDTAZV(MibelixDTAZVDaten zv)
        {
            this.zvData = zv;
            Data2DTAZV();
        }

        /// <summary>
        /// The raw text is not stored here, so DTAZV and Data.DTAZVString both return an empty
        /// string.
        /// </summary>
        public MibelixDTAZV(string sDTAZV)
        {
            Parse(sDTAZV);
            DTAZV2Data();
        }

        /// <summary>
        /// The raw text is stored before parsing so that DTAZV2Data copies it into DTAZVString.
        /// </summary>
        public MibelixDTAZV(string sDTAZV, bool bVerbose)
        {
            mVerbose = bVerbose;
            mDTAZV = sDTAZV;
            Parse(sDTAZV);
            DTAZV2Data();
        }

        public MibelixDTAZVDaten Data
        {
            get { return zvData; }
        }

        public string DTAZV
        {
            get { return mDTAZV; }
        }

        /// <summary>
        /// The constructors ignore the result. DTAZV2Data runs on whatever records exist
        /// afterwards, which are empty ones where parsing stopped early.
        /// </summary>
        private bool Parse(string sDTAZV)
        {
            string strLen = "";
            string strArt = "";
            string strField;
            long lStrLen;


            lStrLen = sDTAZV.Length;
            mPos = 0;
            try
            {
                dtazvLength = lStrLen; // erst mal die gesamte Länge des Records

                GetLenArt(sDTAZV, ref strLen, ref strArt);
                // The first five characters must be the length prefix and the type letter. Parsing
                // stops with empty records only when the type is not Q and the length is not 0256.
                if (strArt[0] != Convert.ToChar("Q") && !strLen.Equals("0256"))
                {
                    if (mVerbose)
                        System.Windows.Forms.MessageBox.Show(null, "Diese Datei hat kein DTAZV Format und kann nicht geparst werden", "DTAZV Datei parsen", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    Q = new MibelixDTAZVQRecord();
                    T = new DtazvTRecord();
                    Z = new DtazvZRecord();
                    return false;
                }
                else
                {
                    // The 5 characters already consumed are put back in front, so the Q record
                    // receives all 256 characters (5 + 251). This matches the offsets in
                    // MibelixDTAZVQRecord.Parse, whose last field ends at 188 + 68.
                    Q = new MibelixDTAZVQRecord(strLen + strArt + GetSubstring(sDTAZV, 251));

                    // erst mal auf Position des T stellen
                    GetLenArt(sDTAZV, ref strLen, ref strArt);
                    if (strArt[0] != Convert.ToChar("T"))
                    {
                        if (mVerbose)
                            System.Windows.Forms.MessageBox.Show(null, "Diese Datei hat kein DTAZV Format und kann nicht geparst werden", "DTAZV Datei parsen", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        T = new DtazvTRecord();
                        Z = new DtazvZRecord();
                        return false;
                    }
                    // Each T record replaces the previous one, so when a file has several T
                    // records, only the last one reaches DTAZV2Data.
                    while (strArt[0] == Convert.ToChar("T"))
                    {
                        // 5 + 763 = 768, the same length that Data2DTAZV writes for a T record.
                        strField = strLen + strArt + GetSubstring(sDTAZV, 763);
                        T = new DtazvTRecord(strField);
                        // If the text ends right after a T record, Substring throws here and the
                        // catch takes over.
                        GetLenArt(sDTAZV, ref strLen, ref strArt);
                    }
                    if (strArt[0] != Convert.ToChar("Z") && !strLen.Equals("0256"))
                    {
                        if (mVerbose)
                            System.Windows.Forms.MessageBox.Show(null, "Diese Datei hat kein DTAZV Format und kann nicht geparst werden", "DTAZV Datei parsen", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        Z = new DtazvZRecord();
                        return false;
                    }
                    // The Z record is 5 + 251 = 256 characters. It is kept but never read by
                    // DTAZV2Data.
                    Z = new DtazvZRecord(strLen + strArt + GetSubstring(sDTAZV, 251));

                }
            }
            catch
            {
                // A short or cut-off input throws from Substring and ends here; records not yet
                // read are created empty so that DTAZV2Data still has objects to read from.
                zvData = new MibelixDTAZVDaten();
                if (Q == null) Q = new MibelixDTAZVQRecord();
                if (T == null) T = new DtazvTRecord();
                if (Z == null) Z = new DtazvZRecord();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes len characters at the cursor and moves the cursor on. If fewer than len characters
        /// remain, Substring throws ArgumentOutOfRangeException, which the catch in Parse handles.
        /// </summary>
        private string GetSubstring(string sDTA, int len)
        {
            string sRet = sDTA.Substring(mPos, len);
            mPos += len;
            return sRet;
        }

        /// <summary>
        /// Reads the 4-character length prefix and the 1-character type letter at the cursor,
        /// moving it 5 characters on. Callers compare art[0] with the expected record letter.
        /// </summary>
        private void GetLenArt(string sDTA, ref string len, ref string art)
        {
            len = sDTA.Substring(mPos, 4);
            mPos += 4;
            art = sDTA.Substring(mPos, 1);
            mPos += 1;
        }

        /// <summary>
        /// Builds a new MibelixDTAZVDaten from the Q and T records, replacing any object the catch
        /// in Parse created.
        /// </summary>
        private void DTAZV2Data()
        {
            string strYear;
            zvData = new MibelixDTAZVDaten();

            zvData.Konto.BLZ = Q.Get(DTAZVConstants.DTAZV_Q_3);
            zvData.Konto.Nummer = Q.Get(DTAZVConstants.DTAZV_Q_4);
            zvData.Auftraggeber.Name = Q.Get(DTAZVConstants.DTAZV_Q_5).Substring(0, 35).Trim();
            if (Q.Get(DTAZVConstants.DTAZV_Q_5).Substring(35, 35).Trim() != "X")
                zvData.Auftraggeber.Name += Q.Get(DTAZVConstants.DTAZV_Q_5).Substring(35, 35).Trim();
            if (Q.Get(DTAZVConstants.DTAZV_Q_5).Substring(70, 35).Trim() != "X")
                zvData.Auftraggeber.Strasse = Q.Get(DTAZVConstants.DTAZV_Q_5).Substring(70, 35).Trim();
            if (Q.Get(DTAZVConstants.DTAZV_Q_5).Substring(105, 35).Trim() != "X")
                zvData.Auftraggeber.Ort = Q.Get(DTAZVConstants.DTAZV_Q_5).Substring(105, 35).Trim();
            // The six-character yyMMdd value is rearranged into dd.MM.20yy before conversion, so a
            // two-digit year always becomes 20yy.
            strYear = Q.Get(DTAZVConstants.DTAZV_Q_8).Substring(4, 2) + "." + Q.Get(DTAZVConstants.DTAZV_Q_8).Substring(2, 2) + ".20" + Q.Get(DTAZVConstants.DTAZV_Q_8).Substring(0, 2);
            // The empty record made for input that could not be parsed has no date and keeps
            // the default.
            if (Q.Get(DTAZVConstants.DTAZV_Q_8).Trim() != "")
                zvData.AusfDatum = Convert.ToDateTime(strYear);

            zvData.Konto.Waehrung = T.Get(DTAZVConstants.DTAZV_T_4a);
            // Only the first 35-character slot of the bank block becomes the bank name. The second
            // slot is not read, and slots 3 and 4 give street and city.
            zvData.GegenBank.Name = T.Get(DTAZVConstants.DTAZV_T_9b).Substring(0, 35).Trim();
            zvData.GegenBank.Name = (zvData.GegenBank.Name == null) ? "" : zvData.GegenBank.Name;
            if (T.Get(DTAZVConstants.DTAZV_T_9b).Substring(70, 35).Trim() != "X")
                zvData.GegenBank.Strasse = T.Get(DTAZVConstants.DTAZV_T_9b).Substring(70, 35).Trim();
            if (T.Get(DTAZVConstants.DTAZV_T_9b).Substring(105, 35).Trim() != "X")
                zvData.GegenBank.Ort = T.Get(DTAZVConstants.DTAZV_T_9b).Substring(105, 35).Trim();
            zvData.GegenBank.Land = T.Get(DTAZVConstants.DTAZV_T_9a).Trim();
            // Slashes are removed because Data2DTAZV writes the IBAN with a leading slash.
            zvData.GegenKonto.BIC = T.Get(DTAZVConstants.DTAZV_T_8).Replace("/", "");
            zvData.GegenKonto.IBAN = T.Get(DTAZVConstants.DTAZV_T_12).Replace("/", "");
            zvData.Empfaenger.Name = T.Get(DTAZVConstants.DTAZV_T_10b).Substring(0, 35).Trim();
            if (T.Get(DTAZVConstants.DTAZV_T_10b).Substring(35, 35).Trim() != "X")
                zvData.Empfaenger.Name += T.Get(DTAZVConstants.DTAZV_T_10b).Substring(35, 35).Trim();
            if (T.Get(DTAZVConstants.DTAZV_T_10b).Substring(70, 35).Trim() != "X")
                zvData.Empfaenger.Strasse = T.Get(DTAZVConstants.DTAZV_T_10b).Substring(70, 35).Trim();
            if (T.Get(DTAZVConstants.DTAZV_T_10b).Substring(105, 35).Trim() != "X")
                zvData.Empfaenger.Ort = T.Get(DTAZVConstants.DTAZV_T_10b).Substring(105, 35).Trim();
            zvData.Empfaenger.Land = T.Get(DTAZVConstants.DTAZV_T_10a).Trim();
            zvData.ZahlungsartCls.Ordervermerk = T.Get(DTAZVConstants.DTAZV_T_11);
            zvData.ZahlungsartCls.Weisungsschluessel1 = T.Get(DTAZVConstants.DTAZV_T_16);
            zvData.ZahlungsartCls.Weisungsschluessel2 = T.Get(DTAZVConstants.DTAZV_T_17);
            zvData.ZahlungsartCls.Weisungsschluessel3 = T.Get(DTAZVConstants.DTAZV_T_18);
            zvData.ZahlungsartCls.Weisungsschluessel4 = T.Get(DTAZVConstants.DTAZV_T_19);
            zvData.ZahlungsartCls.Zusatz = T.Get(DTAZVConstants.DTAZV_T_20);
            zvData.ZahlungsartCls.Kennzeichnung = T.Get(DTAZVConstants.DTAZV_T_22);
            // Zahlungsart and ZahlungsartCls.Kennzeichnung are both read from the same field,
            // DTAZV_T_22.
            zvData.Zahlungsart = T.Get(DTAZVConstants.DTAZV_T_22);
            zvData.Betrag.Waehrung = T.Get(DTAZVConstants.DTAZV_T_13);
            // Leading zeros are trimmed from the whole part and trailing zeros from the cent part.
            // For example, 0012 and 500 give 12,5, while all-zero parts give only the comma.
            zvData.Betrag.Betrag = T.Get(DTAZVConstants.DTAZV_T_14a).TrimStart(Convert.ToChar("0")) + ","
                                        + T.Get(DTAZVConstants.DTAZV_T_14b).TrimEnd(Convert.ToChar("0"));
            zvData.VWZ.Add(T.Get(DTAZVConstants.DTAZV_T_15), 35);
            zvData.Entgelt = T.Get(DTAZVConstants.DTAZV_T_21);
            // This is empty unless the verbose constructor stored the raw text.
            zvData.DTAZVString = mDTAZV;

        }

        /// <summary>
        /// Builds Q (256) + T (768) + Z (256) = 1280 characters, but only when every value fits its
        /// width: PadLeft and PadRight only pad and never cut, so a longer value shifts every later
        /// field. On any exception, DTAZV becomes empty and false is returned.
        /// </summary>
        private bool Data2DTAZV()
        {
            string sQ = "";
            string sT = "";
            string sZ = "";
            string m35name1;
            string m35name2;
            try
            {
                // A number longer than 10 characters loses its first three characters, so a
                // 13-character number keeps its last 10.
                if (zvData.Konto.Nummer.Length > 10)
                    zvData.Konto.Nummer = zvData.Konto.Nummer.Substring(3);
                // Recoding runs before the uppercasing and cutting below, so the 35- and
                // 70-character limits apply to the recoded text.
                CheckText();
                // The Q record is 5 + 8 + 10 + 4×35 + 6 + 2 + 6 + 1 + 2 + 8 + 68 = 256 characters,
                // the same offsets MibelixDTAZVQRecord.Parse cuts at.
                sQ = "0256Q"; // fester Kopf
                // Bankleitzahl
                sQ += zvData.Konto.BLZ.PadLeft(8, '0');
                // Kontonummer
                sQ += zvData.Konto.Nummer.PadLeft(10, '0');
                // Auftraggeber
                m35name1 = "";
                m35name2 = "";
                zvData.Auftraggeber.Name = zvData.Auftraggeber.Name.Replace("\t", "").Trim().ToUpper();
                if (zvData.Auftraggeber.Name.Length > 70)
                    zvData.Auftraggeber.Name = zvData.Auftraggeber.Name.Substring(0, 70);
                if (zvData.Auftraggeber.Name.Length > 35)
                {
                    m35name1 = zvData.Auftraggeber.Name.Substring(0, 35);
                    m35name2 = zvData.Auftraggeber.Name.Substring(35);
                }
                else
                {
                    m35name1 = zvData.Auftraggeber.Name;
                    m35name2 = "X";
                }
                sQ += m35name1.PadRight(35, ' ');
                sQ += m35name2.PadRight(35, ' ');
                // Strasse Auftraggeber
                zvData.Auftraggeber.Strasse = zvData.Auftraggeber.Strasse.Trim().ToUpper();
                if (zvData.Auftraggeber.Strasse.Length > 35)
                    zvData.Auftraggeber.Strasse = zvData.Auftraggeber.Strasse.Substring(0, 35);
                // An empty street is written as X, which DTAZV2Data reads back as no street. The
                // city below follows the same rule.
                if (zvData.Auftraggeber.Strasse.Length < 1)
                    m35name1 = "X";
                else
                    m35name1 = zvData.Auftraggeber.Strasse;
                sQ += m35name1.PadRight(35, ' ');
                // Ort Auftraggeber
                zvData.Auftraggeber.Ort = zvData.Auftraggeber.Ort.Trim().ToUpper();
                if (zvData.Auftraggeber.Ort.Length > 35)
                    zvData.Auftraggeber.Ort = zvData.Auftraggeber.Ort.Substring(0, 35);
                if (zvData.Auftraggeber.Ort.Length < 1)
                    m35name1 = "X";
                else
                    m35name1 = zvData.Auftraggeber.Ort;
                sQ += m35name1.PadRight(35, ' ');
                // Datum der Erstellung
                sQ += ConvDate2AZV(DateTime.Now);
                sQ += "01";
                // Vorgesehenes Ausführungsdatum
                sQ += ConvDate2AZV(zvData.AusfDatum);
                // Originalwährung
                sQ += "N";
                // Austauschweg
                sQ += "00";
                // Clearing-Referenz
                sQ += "00000000";
                // reserviert
                sQ += "".PadRight(68, ' ');

                // The T record reaches 768 characters only when each value fits its width. It is
                // made of 53 header characters, 154 for the bank block, 3 + 140 for the recipient,
                // 70 for the order note, 35 for the IBAN, 3 for the currency, 17 for the amount,
                // 140 for the purpose text and 70 for keys and reserved fields.
                sT = "0768T"; // fester Textkopf
                // Bankleitzahl
                sT += zvData.Konto.BLZ.PadLeft(8, '0');
                // Währung
                sT += zvData.Konto.Waehrung.PadRight(3, ' ');
                // Kontonummer
                sT += zvData.Konto.Nummer.PadLeft(10, '0');
                // Fälligkeitsdatum
                sT += ConvDate2AZV(zvData.AusfDatum);
                // Folgereferenz
                sT += "00000000";
                // interne Kontonummer
                sT += "   ";
                // interne Kontonummer
                sT += "0000000000";
                // BIC
                if (zvData.GegenKonto.BIC != "")
                {
                    // With a BIC, the bank is identified by the BIC alone, and country, name and
                    // address are left as 3 + 4×35 spaces. Both branches write 11 + 143 = 154
                    // characters.
                    sT += zvData.GegenKonto.BIC.PadRight(11, ' ');
                    sT += "".PadRight(3, ' ');
                    sT += "".PadRight(35, ' ');
                    sT += "".PadRight(35, ' ');
                    sT += "".PadRight(35, ' ');
                    sT += "".PadRight(35, ' ');
                }
                else
                {
                    // Without a BIC, the 11 BIC positions become spaces and the bank's country,
                    // name, street and city fill the same 143 characters, using the same X rule
                    // for empty slots.
                    sT += zvData.GegenKonto.BIC.PadRight(11, ' ');
                    // Land
                    sT += zvData.GegenBank.Land.PadRight(3, ' ');
                    // Name der Bank 
                    zvData.GegenBank.Name = zvData.GegenBank.Name.Replace("\t", "").Trim().ToUpper();
                    if (zvData.GegenBank.Name.Length > 70)
                        zvData.GegenBank.Name = zvData.GegenBank.Name.Substring(0, 70);
                    if (zvData.GegenBank.Name.Length > 35)
                    {
                        m35name1 = zvData.GegenBank.Name.Substring(0, 35);
                        m35name2 = zvData.GegenBank.Name.Substring(35);
                    }
                    else
                    {
                        m35name1 = zvData.GegenBank.Name;
                        m35name2 = "X";
                    }
                    sT += m35name1.PadRight(35, ' ');
                    sT += m35name2.PadRight(35, ' ');
                    // Stedt / Provinz 
                    zvData.GegenBank.Strasse = zvData.GegenBank.Strasse.Trim().ToUpper();
                    if (zvData.GegenBank.Strasse.Length > 35)
                        zvData.GegenBank.Strasse = zvData.GegenBank.Strasse.Substring(0, 35);
                    if (zvData.GegenBank.Strasse.Length < 1)
                        m35name1 = "X";
                    else
                        m35name1 = zvData.GegenBank.Strasse;
                    sT += m35name1.PadRight(35, ' ');
                    // Ort 
                    zvData.GegenBank.Ort = zvData.GegenBank.Ort.Trim().ToUpper();
                    if (zvData.GegenBank.Ort.Length > 35)
                        zvData.GegenBank.Ort = zvData.GegenBank.Ort.Substring(0, 35);
                    if (zvData.GegenBank.Ort.Length < 1)
                        m35name1 = "X";
                    else
                        m35name1 = zvData.GegenBank.Ort;
                    sT += m35name1.PadRight(35, ' ');
                }
                // Land
                sT += zvData.Empfaenger.Land.PadRight(3, ' ');
                // Empfänger
                zvData.Empfaenger.Name = zvData.Empfaenger.Name.Replace("\t", "").Trim().ToUpper();
                // Same cutting and 35 + 35 split as for the Auftraggeber name.
                if (zvData.Empfaenger.Name.Length > 70)
                    zvData.Empfaenger.Name = zvData.Empfaenger.Name.Substring(0, 70);
                if (zvData.Empfaenger.Name.Length > 35)
                {
                    m35name1 = zvData.Empfaenger.Name.Substring(0, 35);
                    m35name2 = zvData.Empfaenger.Name.Substring(35);
                }
                else
                {
                    m35name1 = zvData.Empfaenger.Name;
                    m35name2 = "X";
                }
                sT += m35name1.PadRight(35, ' ');
                sT += m35name2.PadRight(35, ' ');
                // Strasse EMpfaenger
                zvData.Empfaenger.Strasse = zvData.Empfaenger.Strasse.Trim().ToUpper();
                if (zvData.Empfaenger.Strasse.Length > 35)
                    zvData.Empfaenger.Strasse = zvData.Empfaenger.Strasse.Substring(0, 35);
                if (zvData.Empfaenger.Strasse.Length < 1)
                    m35name1 = "X";
                else
                    m35name1 = zvData.Empfaenger.Strasse;
                sT += m35name1.PadRight(35, ' ');
                // Ort 
                zvData.Empfaenger.Ort = zvData.Empfaenger.Ort.Trim().ToUpper();
                if (zvData.Empfaenger.Ort.Length > 35)
                    zvData.Empfaenger.Ort = zvData.Empfaenger.Ort.Substring(0, 35);
                if (zvData.Empfaenger.Ort.Length < 1)
                    m35name1 = "X";
                else
                    m35name1 = zvData.Empfaenger.Ort;
                sT += m35name1.PadRight(35, ' ');
                // Both branches write 70 characters. An Ordervermerk longer than 70 characters
                // would make the record longer.
                switch (zvData.ZahlungsartCls.Kennzeichnung)
                {
                    // bei Neuen-Scheck-Auftrag Ordervermerk
                    case "20":
                    case "21":
                    case "22":
                    case "23":
                    case "30":
                    case "31":
                    case "32":
                    case "33":
                        sT += zvData.ZahlungsartCls.Ordervermerk.PadRight(70, ' ');
                        break;
                    default:
                        sT += "".PadRight(35, ' ');
                        sT += "".PadRight(35, ' ');
                        break;
                }
                // Empfängerkonto
                sT += ("/" + zvData.GegenKonto.IBAN).PadRight(35, ' ');
                // Währung
                sT += zvData.Betrag.Waehrung.PadRight(3, ' ');
                // Beträge
                sT += DTAZVBetrag();
                // VWZ
                sT += zvData.VWZ.AsString.Replace('\t', ' ').Trim().PadRight(140, ' ');
                // Weisungsschlüssel 1
                sT += zvData.ZahlungsartCls.Weisungsschluessel1.PadRight(2, '0');
                // Weisungsschlüssel 2
                sT += zvData.ZahlungsartCls.Weisungsschluessel2.PadRight(2, '0');
                // Weisungsschlüssel 3
                sT += zvData.ZahlungsartCls.Weisungsschluessel3.PadRight(2, '0');
                // Weisungsschlüssel 4
                sT += zvData.ZahlungsartCls.Weisungsschluessel4.PadRight(2, '0');
                // Zusatz
                sT += zvData.ZahlungsartCls.Zusatz.PadRight(25, ' ');
                // Entgeltverrechnung
                sT += zvData.Entgelt.PadLeft(2, '0');
                // Zahlungsartkennung
                sT += zvData.Zahlungsart.PadRight(2, ' ');
                sT += "".PadRight(27, ' ');
                // IPI
                sT += "".PadRight(35, ' ');
                // These fill DTAZV_T_25 to T_27: the SEPA flag 0, 51 reserved spaces, and a
                // continuation-record count of 00.
                sT += "0";
                sT += "".PadRight(51, ' ');
                sT += "00";

                // The Z record is 5 + 15 + 15 + 221 = 256 characters. The total is mGesBetrag,
                // which holds only the whole-currency part. The count is fixed at 1 because
                // exactly one T record is written.
                sZ = "0256Z";
                sZ += mGesBetrag.PadLeft(15, '0');
                sZ += "1".PadLeft(15, '0');
                sZ += "".PadRight(221, ' ');

                mDTAZV = sQ + sT + sZ;
            }
            catch (Exception ex)
            {
                mDTAZV = "";
                System.Windows.Forms.MessageBox.Show("Ein Fehler ist aufgetreten.\r\n" + ex.Message, "Generiere DTAZV");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes the name, street and city of Auftraggeber, Empfaenger and GegenBank, and the
        /// purpose text, through clsGlobal.GetDTAZVCoding. GegenKonto, Ordervermerk and Zusatz are
        /// not recoded.
        /// </summary>
        private void CheckText()
        {
            zvData.Auftraggeber.Name = clsGlobal.GetDTAZVCoding(zvData.Auftraggeber.Name);
            zvData.Auftraggeber.Ort = clsGlobal.GetDTAZVCoding(zvData.Auftraggeber.Ort);
            zvData.Auftraggeber.Strasse = clsGlobal.GetDTAZVCoding(zvData.Auftraggeber.Strasse);

            zvData.Empfaenger.Name = clsGlobal.GetDTAZVCoding(zvData.Empfaenger.Name);
            zvData.Empfaenger.Ort = clsGlobal.GetDTAZVCoding(zvData.Empfaenger.Ort);
            zvData.Empfaenger.Strasse = clsGlobal.GetDTAZVCoding(zvData.Empfaenger.Strasse);

            zvData.GegenBank.Name = clsGlobal.GetDTAZVCoding(zvData.GegenBank.Name);
            zvData.GegenBank.Ort = clsGlobal.GetDTAZVCoding(zvData.GegenBank.Ort);
            zvData.GegenBank.Strasse = clsGlobal.GetDTAZVCoding(zvData.GegenBank.Strasse);

            // The purpose lines are joined with GetAll using the NUL character, recoded in one
            // call and wrapped in a new MibelixHbciText.
            zvData.VWZ = new MibelixHbciText(
                            clsGlobal.GetDTAZVCoding(
                                zvData.VWZ.GetAll(Convert.ToChar(0))
                            )
                           );
        }

        /// <summary>
        /// Six digits with the two-digit year first, the order that DTAZV2Data expects when it
        /// reads DTAZV_Q_8.
        /// </summary>
        private string ConvDate2AZV(DateTime d)
        {
            return string.Format("{0:yyMMdd}", d);
        }

        /// <summary>
        /// Splits the amount at the first comma, or else at the first period, into a whole part
        /// padded left with zeros to 14 and a fraction padded right with zeros to 3. For example,
        /// 12,5 gives 00000000000012 and 500, and 12 gives 00000000000012 and 000. A fraction
        /// longer than 3 characters is kept whole.
        /// </summary>
        private string DTAZVBetrag()
        {
            string strH1 = "";
            string strH2 = "";
            int idx = 0;
            try
            {
                idx = zvData.Betrag.Betrag.IndexOf(',');
                if (idx < 0)
                {
                    strH1 = zvData.Betrag.Betrag.PadLeft(14, '0');
                    strH2 = "000";
                    idx = zvData.Betrag.Betrag.IndexOf('.');
                    if (idx < 0)
                    {
                        strH1 = zvData.Betrag.Betrag.PadLeft(14, '0');
                        strH2 = "000";
                    }
                    else
                    {
                        strH1 = zvData.Betrag.Betrag.Substring(0, idx).PadLeft(14, '0');
                        strH2 = zvData.Betrag.Betrag.Substring(idx + 1).PadRight(3, '0');
                    }
                }
                else
                {
                    strH1 = zvData.Betrag.Betrag.Substring(0, idx).PadLeft(14, '0');
                    strH2 = zvData.Betrag.Betrag.Substring(idx + 1).PadRight(3, '0');
                }
                // für den Z-Record
                mGesBetrag = strH1;

                return strH1 + strH2;
            }
            catch
            {
                // Rethrows unchanged, so the failure reaches the catch in Data2DTAZV.
                throw;
            }
        }


    }
}
