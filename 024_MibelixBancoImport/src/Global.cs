/*
 * Shared state and helpers for a file import wizard: header alias lists read from Import.xml, a
 * struct of column positions, a struct of import options, and enums for what is imported and from
 * which format. The helpers pick a line's field delimiter, clean amounts into comma-decimal
 * strings, turn dates into yyyyMMdd strings, resolve category IDs through the database and sync
 * option flags with the wizard form. All state is static, so order matters: gsPathFixData before
 * LoadHeadersFromConfig, which precedes IsKatEinnahme; FindDelimeter before FieldCount; gDB,
 * grsKat and gKatParser before GetKatID; gfrmImport before either look-and-feel method.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mibelix.Banco.Db;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Option;
using Mibelix.Banco.Wizard;
using System.Xml.Linq;
using Mibelix.Banco.WpfControls;
using System.Windows;

namespace Mibelix.Banco.Import
{
    public static class Global
    {

        public static string gName = "Import - Assistent";

        public static string UMS_SPLIT_START = "Splittbuchungen: Anfang";
        public static string UMS_SPLIT_END = "Splittbuchungen: Ende";
        public static string UMS_SPLIT = "Splittbuchungen:";

        /// <summary>
        /// Set by FieldCount to the number of delimiter characters in a line, not the number of
        /// fields: "a;b;c" gives 2, and delimiters inside quoted values are counted too.
        /// </summary>
        public static int gAnzahlCSVFields = 0;
        /// <summary>
        /// The parsed Import.xml that ReadNodeInnerText queries; it stays null, and every lookup
        /// throws, until LoadHeadersFromConfig has run.
        /// </summary>
        public static 	System.Xml.Linq.XDocument xmlImport = null;

        public static List<MibelixUmsatz> gUms = null;
        public static List<MibelixAuftrag> [] gAuftraege = null; 
        public static MibelixDTAZVDaten gDTAZVData = null;
        public static List<Empfaenger> gEmpf = null;
        public static List<Mandat> gMandat = null;
        public static List<OPOS> gOPOS = null;
        public static List<MibelixKategorieDaten> gKategorie = null;
        public static	Mibelix.Banco.Procs.MibelixKategorien gKat = null;
        public static MibelixKategorie gKatParser = null;
        public static clsGlaeubigerID gGlaeubigerID = null;

        //CVS Spaltenzuordnung
        public static string [] sKtoNr = null;
        /// <summary>
        /// Each alias array holds the upper-cased alternatives from one '|'-separated Import.xml
        /// element, so "Betrag|Umsatz" becomes { "BETRAG", "UMSATZ" }; a missing element still
        /// yields a one-entry array rather than null.
        /// </summary>
        public static string [] sIBAN  = null;
        public static string [] sBLZ   = null;
        public static string [] sBIC   = null;
        public static string [] sBuchDat = null;
        public static string [] sWertDat = null;

        public static string [] sBetrag = null;
        public static string [] sBetrag_Typ = null;
        public static string [] sSoll = null;
        public static string [] sHaben = null;
        public static string [] sSoll_Haben = null;
        public static string [] sWaeh = null;

        public static string [] sSaldoVor = null;
        public static string [] sSaldoNach = null;

        public static string [] sName1 = null;
        public static string [] sName2 = null;
        public static string [] sVWZ = null;
        public static string [] sBuchText = null;
        public static string [] sKategorie = null;
        public static string [] sUnterKategorie = null;
        public static string [] sKategorieName = null;
        public static string [] sBankName = null;
        public static string [] sBankOrt = null;
        public static string [] sStrasse = null;
        public static string [] sOrt = null;
        public static string [] sTelefon = null;

        public static string [] sEinnahmen = null;

        public static string [] sFaellig = null;
        public static string [] sDatum = null;
        public static string [] sLfdNr = null;
        public static string [] sErstmal = null;
        public static string [] sLetztmal = null;
        public static string [] sTurnus = null;

        public static string [] sTextSchl = null;
        public static string [] sGruppe = null;
        public static string [] sNotiz= null;

        public static string [] sMandat = null;
        public static string [] sSequenz = null;
        public static string[] sDateOfSig = null;
        public static string[] sGID = null;
        public static string[] sTyp = null;

        public static string[] sSplitName = null;
        public static string[] sSplitVWZ = null;
        public static string[] sSplitKat = null;
        public static string[] sSplitUnterKat = null;
        public static string[] sSplitBetrag = null;
        public static string[] sBelegNr = null;
        public static string[] sSSCKonto = null;

        public static string[] sKatEinnahmen = null;

        /// <summary>
        /// Option set for one import run; because it is a struct, gOptions.Clear() resets the
        /// static field in place, while clearing a copy held in a local variable leaves gOptions
        /// unchanged.
        /// </summary>
        public struct ShowImportOptions
        {
            public bool Saldo;
            public bool Profil;
            public bool Summe;
            public bool GutLast;
            public bool Sammel;
            public bool AlsGesendet;
            public int Typ;
            public bool ShowDate;
            public bool ZuAuftraege;
            public bool XMLPassThrough;
            public string KennLas;
            public bool Sofort;
            public bool MultiPay;
            public bool CheckEmpf;
            public System.DateTime Date;
            public string SammelName;
            public bool XMLDelete;
            public bool XMLCopy;

            /// <summary>
            /// Defaults are not all false: Sofort and MultiPay start true, Date takes the current
            /// time, and KennLas and SammelName become empty strings rather than null.
            /// </summary>
            public void Clear()
            {
                Saldo= false;
                Profil = false;
                Summe = false;
                GutLast = false;
                Sammel = false;
                AlsGesendet = false;
                Typ = 0;
                ShowDate = false;
                ZuAuftraege = false;
                XMLPassThrough = false;
                KennLas = "";
                Sofort = true;
                MultiPay = true;
                Date = System.DateTime.Now;
                SammelName = "";
                XMLDelete = false;
                XMLCopy = false;
            }
        }

        /// <summary>
        /// Column positions of a CSV row, one per recognised field, where -1 means the column is
        /// not present. The default value has every index at 0, which is a valid first column, and
        /// VWZIndex null, so Clear must run before the struct is used for mapping.
        /// </summary>
        public struct csvFields
        {
            public int Konto;
            public int BLZ;
            public int BuchDat; 
            public int WertDat;

            public int Betrag; 
            public int Haben;
            public int Soll;
            public int Soll_Haben;
            public int Betrag_Typ;
            public int Waehrung;

            public int SaldoNach;
            public int SaldoVor;

            public int Name1; 
            public int Name2;
            public int VWZ; 
            /// <summary>
            /// Up to 14 further column positions, allocated by Clear with every slot set to -1.
            /// </summary>
            public int[] VWZIndex;
            public int BuchText;

            public int Kat;
            public int UnterKat;
            public int KatName;

            public int BankName;
            public int BankOrt;
            public int Strasse;
            public int Ort;
            public int Telefon;

            public int Einnahmen;

            public int Erstmal;
            public int Letztmal;
            public int Turnus;
            public int Faellig;

            public int TextSchl;
            public int Gruppe;
            public int LfdNr;
            public int Datum;

            public int Mandatsref;
            public int DtOfSgntr;
            public int IBAN;
            public int BIC;
            public int Sequenz;
            public int GID;
            public int Typ;
            public int Notiz;

            public int split_name;
            public int split_vwz;
            public int split_Kat;
            public int split_UnterKat;
            public int split_Betrag;
            public int beleg_nr;
            public int SSCKonto;

            public void Clear()
            {
                Konto = BLZ = BuchDat = WertDat = Betrag = Haben = Soll = Soll_Haben = Betrag_Typ = Waehrung = Kat = UnterKat = KatName = -1;
                SaldoNach = SaldoVor = Name1 = Name2 = VWZ = BuchText = Telefon = BankName = BankOrt = Strasse = Ort = -1;
                TextSchl = Gruppe = LfdNr = Datum = Mandatsref = DtOfSgntr = IBAN = BIC = Sequenz = GID = Typ = Notiz = Einnahmen = Turnus = Letztmal = Erstmal = Faellig = -1;
                split_name = split_vwz = split_Kat = split_UnterKat = split_Betrag = beleg_nr = SSCKonto = -1;
                // A new array is allocated on each Clear, so a copy of the struct taken earlier
                // keeps the old array and its values.
                VWZIndex = new int[14];
                for (int i = 0; i < 14; i++) VWZIndex[i] = -1;
            }
        }

        /// <summary>
        /// Holds all zeros and a null VWZIndex until gCSVFields.Clear() is called on the field
        /// itself.
        /// </summary>
        public static csvFields gCSVFields;

        public static ShowImportOptions gOptions;

        /// <summary>
        /// Members start at 1, so gDaten, left unassigned, holds 0, which matches no member.
        /// </summary>
        public enum eDaten 
        {
            dUMS = 1,
            dEMP = 2,
            dSAM = 3,
            dKTO = 4,
            dAUS = 5,
            dKAT = 6,
            dUEB = 7,
            dTAN = 8,
            dWKZ = 9,
            dZSS = 10,
            dXML = 11,
            dDTI = 12,
            dMAN = 13,
            dAPP = 14,
            dOPS = 15,
        };

        /// <summary>
        /// Also starts at 1; an unassigned gFormat is 0 and matches none of these.
        /// </summary>
        public enum eFormat 
        { 
            CSV = 1,
            DTAUS = 2,
            QIF = 3,
            MT940 = 4,
            OFX = 5,
            DATEV = 6,
            XML = 7,
            CAMT = 8,
            DTAZV = 9
        };

        /// <summary>
        /// Starts at 0, so gImport's initial Umsätze is also the default value. Starmoney is a
        /// second name for the same value 0, so the two compare equal and cannot both appear as
        /// case labels in one switch.
        /// </summary>
        public enum eImport
        { 
            Umsätze = 0,
            Empfänger = 1,
            Mandat = 2,
            Zahlung = 3,
            Kategorien = 4,
            OPOS = 5,
            Screenscraping = 6,
            TAN = 7,
            // Name, unter dem der CSV-Import die Umsätze prüft
            Starmoney = Umsätze
        };

        public static eImport gImport = eImport.Umsätze;
        public static eDaten gDaten;
        public static eFormat gFormat;
        public static string gsInfo = "";

        public static MibelixImport gfrmImport = null;
		public static Mibelix.Banco.Db.Connection gDB = null;
		public static Mibelix.Banco.Db.RecordSet grsKat = null;
		public static Mibelix.Banco.Procs.MibelixKonten gKonten = null;

        public static MibelixOption.mibelixSettings gBancoPathFlag;
        public static MibelixOption.mibelixSettings gBancoPathFlag_old;

        /// <summary>
        /// Current progress window; NewProgress replaces it, and CloseProgress closes it and sets
        /// it back to null.
        /// </summary>
        public static MibelixProgress prg = null;

        public static DateTime gVon;
        public static DateTime gBis;
        /// <summary>
        /// Last delimiter chosen by FindDelimeter; it starts out null and FieldCount compares only
        /// its first character, so FindDelimeter must run first.
        /// </summary>
        public static string gTrennzeichen;
        public static int gResult = 0;
        public static string gsResult = "";
        public static string gsLog = "";
        public static bool gbVerbose = false;
        public static bool gbOK = false;
        public static bool gbMultiPay = false;
        public static bool gbQIFFormat = false;
        public static bool gbOPOS = false;
        public static bool gbOptionRemoved = false;
        public static bool gbHasQIFKat = false;
        public static bool gbAutoKonto = false;
        public static bool gbCancel = false;

        public static int  gKontoID = 0;
        public static string gBankID = "";
        public static string[] gsKontoID;

        public static string gsPathFixData;
        public static string gsPathAppData;
        public static string gSelBackCol;
        public static string gsPathRoot;
        public static string gsPathImEx;
        public static string gDateiname;
        public static string gBaseDateiname;
        public static string gDefaultExtension;
        public static string gFilter;
        public static string gVerlauf1;
        public static string gVerlauf2;
        public static bool gbConvertUmlaute = false;
        public static bool gbUTF8 = false;
        public static string gsSSCKonto = "";

        /// <summary>
        /// gbCancel is copied from Canceled right after construction and before Show, so it holds
        /// the starting state and does not follow later changes of prg.Canceled.
        /// </summary>
        public static void NewProgress(string sTitel, string sText, bool bCancel)
        {
            prg = new MibelixProgress(sTitel, sText, bCancel);
            prg.MinWidth = 400;
            gbCancel = prg.Canceled;
            prg.Show();
        }

        public static void CloseProgress()
        {
            // The null check makes a second call, or a call without a prior NewProgress, do
            // nothing.
            if(prg == null)
                return;

            prg.Close();
            prg = null;
        }

        /// <summary>
        /// Reads the whole of Import.xml from gsPathFixData, parses it into xmlImport, then fills
        /// the alias arrays from one named element each. A missing file or malformed XML raises an
        /// exception out of this method; whenever it returns, the result is true. Values are
        /// upper-cased here, so any header compared against these arrays must be upper-cased too.
        /// </summary>
        public static bool LoadHeadersFromConfig()
        {
            StreamReader sr = new StreamReader(gsPathFixData + "\\Import.xml", Encoding.Default);
            string sFile = sr.ReadToEnd();
            xmlImport = System.Xml.Linq.XDocument.Parse(sFile);

            sBLZ = ReadNodeInnerText("BLZ").ToUpper().Split(new char[] { '|' });
            sKtoNr = ReadNodeInnerText("KtoNr").ToUpper().Split(new char[] { '|' });
            sBIC = ReadNodeInnerText("BIC").ToUpper().Split(new char[] { '|' });
            sIBAN = ReadNodeInnerText("IBAN").ToUpper().Split(new char[] { '|' });
            sBuchDat = ReadNodeInnerText("BuchDat").ToUpper().Split(new char[] { '|' });
            sWertDat = ReadNodeInnerText("WertDat").ToUpper().Split(new char[] { '|' });
      
            sBetrag = ReadNodeInnerText("Betrag").ToUpper().Split(new char[] { '|' });
            sBetrag_Typ = ReadNodeInnerText("Betrag_Typ").ToUpper().Split(new char[] { '|' });
            sSoll = ReadNodeInnerText("Soll").ToUpper().Split(new char[] { '|' });
            sHaben = ReadNodeInnerText("Haben").ToUpper().Split(new char[] { '|' });
            sSoll_Haben = ReadNodeInnerText("Soll_Haben").ToUpper().Split(new char[] { '|' });
            sWaeh = ReadNodeInnerText("Waeh").ToUpper().Split(new char[] { '|' });
   
            sSaldoVor = ReadNodeInnerText("SaldoVor").ToUpper().Split(new char[] { '|' });
            sSaldoNach = ReadNodeInnerText("SaldoNach").ToUpper().Split(new char[] { '|' });
         
            sName1 = ReadNodeInnerText("Name1").ToUpper().Split(new char[] { '|' });
            sName2 = ReadNodeInnerText("Name2").ToUpper().Split(new char[] { '|' });
            sVWZ = ReadNodeInnerText("VWZ").ToUpper().Split(new char[] { '|' });
            sBuchText = ReadNodeInnerText("BuchText").ToUpper().Split(new char[] { '|' });
            sKategorie = ReadNodeInnerText("Kategorie").ToUpper().Split(new char[] { '|' });     
            sUnterKategorie = ReadNodeInnerText("UnterKategorie").ToUpper().Split(new char[] { '|' });
            sKategorieName = ReadNodeInnerText("KategorieName").ToUpper().Split(new char[] { '|' });
            sBankName = ReadNodeInnerText("BankName").ToUpper().Split(new char[] { '|' });
            sBankOrt = ReadNodeInnerText("BankOrt").ToUpper().Split(new char[] { '|' });
            sStrasse = ReadNodeInnerText("Strasse").ToUpper().Split(new char[] { '|' });
            sOrt = ReadNodeInnerText("Ort").ToUpper().Split(new char[] { '|' });
            sTelefon = ReadNodeInnerText("Telefon").ToUpper().Split(new char[] { '|' });
         
            sEinnahmen = ReadNodeInnerText("Einnahmen").ToUpper().Split(new char[] { '|' });   
          
            sFaellig = ReadNodeInnerText("Faellig").ToUpper().Split(new char[] { '|' });
            sDatum = ReadNodeInnerText("Datum").ToUpper().Split(new char[] { '|' });
            sLfdNr = ReadNodeInnerText("LfdNr").ToUpper().Split(new char[] { '|' });
            sErstmal = ReadNodeInnerText("Erstmal").ToUpper().Split(new char[] { '|' });
            sLetztmal = ReadNodeInnerText("Letztmal").ToUpper().Split(new char[] { '|' });
            sTurnus = ReadNodeInnerText("Turnus").ToUpper().Split(new char[] { '|' });
          
            sTextSchl = ReadNodeInnerText("TextSchl").ToUpper().Split(new char[] { '|' });
            sGruppe = ReadNodeInnerText("Gruppe").ToUpper().Split(new char[] { '|' });
            sNotiz = ReadNodeInnerText("Notiz").ToUpper().Split(new char[] { '|' });
            
            sMandat = ReadNodeInnerText("Mandat").ToUpper().Split(new char[] { '|' });
            sSequenz = ReadNodeInnerText("Sequenz").ToUpper().Split(new char[] { '|' });
            sDateOfSig = ReadNodeInnerText("DateOfSig").ToUpper().Split(new char[] { '|' });
            sGID  = ReadNodeInnerText("GID").ToUpper().Split(new char[] { '|' });

            sTyp = ReadNodeInnerText("Typ").ToUpper().Split(new char[] { '|' });

            sSplitName = ReadNodeInnerText("SplittName").ToUpper().Split(new char[] { '|' });
            sSplitVWZ = ReadNodeInnerText("SplittVWZ").ToUpper().Split(new char[] { '|' });
            sSplitKat = ReadNodeInnerText("SplittKat").ToUpper().Split(new char[] { '|' });
            sSplitUnterKat = ReadNodeInnerText("SplittUnterKat").ToUpper().Split(new char[] { '|' });
            sSplitBetrag = ReadNodeInnerText("SplitBetrag").ToUpper().Split(new char[] { '|' });

            sKatEinnahmen = ReadNodeInnerText("Kat_Einnahmen").ToUpper().Split(new char[] { '|' });

            sBelegNr = ReadNodeInnerText("BelegNr").ToUpper().Split(new char[] { '|' });
            sSSCKonto = ReadNodeInnerText("SSCKonto").ToUpper().Split(new char[] { '|' });

            return true;
        }

        /// <summary>
        /// Matches on local name only, so namespaces are ignored, and searches the whole tree; the
        /// first match in document order wins. Value joins the text of that element and all its
        /// descendants, and no match returns an empty string.
        /// </summary>
        public static string ReadNodeInnerText(string sNode)
        {
            IEnumerable<XElement> element = from p in xmlImport.Descendants()
                                            where p.Name.LocalName == sNode
                                            select p;

            if (element.Count() == 0) return "";
            return element.ElementAt(0).Value;
        }

        /// <summary>
        /// The result is also stored in gTrennzeichen. A line starting with a quote takes the
        /// character right after the first field's closing quote, so "\"Konto\";\"BLZ\"" gives ";".
        /// Otherwise tab, ';', ',' and '§' are counted and the most frequent wins; each later
        /// candidate must strictly exceed the best so far, so ties go to the earlier one in that
        /// order, and "a;b,c;d" gives ";" (two against one). An empty line, a line with none of
        /// these, or a quote that is never closed yields a blank.
        /// </summary>
        public static string FindDelimeter(string sLine)
        {
            gTrennzeichen = " ";
            int i = 0;

            if (sLine.Length < 1) return gTrennzeichen;
            if (sLine.Substring(0, 1) == "\"")
            {
                i = sLine.IndexOf("\"", 1);
                if (i > 0)
                    gTrennzeichen = sLine.Substring(i+1, 1);
            }
            else
            {
                int k = 0;
                k = CountChars(sLine, '\t');
                if (k > 0)
                    gTrennzeichen = "\t";
                i = CountChars(sLine, ';');
                if (i > k)
                {
                    gTrennzeichen = ";";
                    k = i;
                }
                i = CountChars(sLine, ',');
                if (i > k)
                {
                    gTrennzeichen = ",";
                    k = i;
                }
                i = CountChars(sLine, '§');
                if (i > k)
                {
                    gTrennzeichen = "§";
                    k = i;
                }
            }
            return gTrennzeichen;
        }

        private static int CountChars(string sLine, char sChar)
        {
            int i = 0;
            int Count = 0;
            char[] sArray = sLine.ToCharArray();

            for (i = 0; i < sArray.Length; i++)
            {
                if (sArray[i] == sChar) Count++;
            }
            return Count;
        }

        /// <summary>
        /// Only whole numbers within Int32 range count, parsed by the current culture's integer
        /// rules: "20240131" passes, "12,50" and "3000000000" do not, and a leading sign or
        /// surrounding white space is accepted.
        /// </summary>
        public static Boolean isNumeric(String s)
        {
            // Die leere Zeichenfolge ist nicht Numerisch
            if(s == null)
                return false;

            if (s.Length == 0) return false;

            // Variablen deklarieren
            Int32 i = 0;

            return Int32.TryParse(s, out i);
        }

        /// <summary>
        /// gTrennzeichen starts out null and only its first character is compared, so FindDelimeter
        /// must have run before this.
        /// </summary>
        public static void FieldCount(string s)
        {
            gAnzahlCSVFields = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == gTrennzeichen[0]) gAnzahlCSVFields++;
            }
        }    

        /// <summary>
        /// Without a comma, dots are read as decimal points and turned into commas before
        /// BetragWert parses the text, so "12.50" is handed on as "12,50". With a comma, a '-' or
        /// 'S' anywhere marks the amount negative: both are stripped, the value is parsed and then
        /// negated, so "12,50S" yields the negative of 12,50. An empty string yields the formatted
        /// zero from Betrag2String.
        /// </summary>
        public static string ConvQIFBetragToHBCI(string sBetrag)
        {
            if (sBetrag != "")
            {
                if (sBetrag.IndexOf(",") < 0)
                {
                    sBetrag = sBetrag.Replace(".", ",");
                    double d = Mibelix.Banco.Procs.MibelixProcs.BetragWert(sBetrag);
                    return Mibelix.Banco.Procs.MibelixProcs.Betrag2String(d);
                }
                else
                {
                    bool bMinus = (sBetrag.IndexOf("-") > -1 || sBetrag.IndexOf("S") > -1);

                    sBetrag = sBetrag.Replace("-", "").Replace("S", "");
                    double d = Mibelix.Banco.Procs.MibelixProcs.BetragWert(sBetrag);
                    if (bMinus) d = -d;
                    return Mibelix.Banco.Procs.MibelixProcs.Betrag2String(d);
                }

            }
            return Mibelix.Banco.Procs.MibelixProcs.Betrag2String(0);
        }

        /// <summary>
        /// Keeps only digits, ',', '-', '.' and upper-case 'S', dropping everything else, so "EUR
        /// -1.234,56" becomes "-1.234,56" and "Soll 12,00" becomes "S12,00".
        /// </summary>
        public static string BetragBereinigen(string sBetrag)
        {
            char[] sArray = sBetrag.ToCharArray();
            string sResult = "";

            foreach (char ch in sArray)
            {
                switch (ch)
                {
                    case ',':
                    case '-':
                    case '.':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'S': sResult += ch; break;
                }
            }
            return sResult;
        }

        /// <summary>
        /// Returns an empty string when BetragWert gives zero for the input, and also when any step
        /// throws. For inputs longer than seven characters that hold both '.' and ',', the earlier
        /// of the two is taken as a thousands separator and removed: "1,234.56" becomes "1234.56"
        /// and "1.234,56" becomes "1234,56". A separator at position 0 is not considered for this.
        /// </summary>
        public static string ConvQIFBetrag2HBCI(string sQIF)
        {
            try
            {
                string sBetrag;

                sBetrag = sQIF;
                int p = 0;
                int k = 0;
                int b = 0;

                if (Mibelix.Banco.Procs.MibelixProcs.BetragWert(sQIF) == 0) return "";
                if(sQIF.Length > 7)
                {
                    p = sQIF.IndexOf(".");
                    k = sQIF.IndexOf(",");

                    if (k > 0 && k < p)
                    {
                        sBetrag = sQIF.Replace(",", "");
                    }
                    else if (p > 0 && k > 0 && p < k)
                    {
                        sBetrag = sQIF.Replace(".", "");
                    }                    
                }
                // After this the single remaining separator is turned back into a comma. Any text
                // after a blank behind the separator is cut off, so "12.50 EUR" gives "12,50". Without a separator
                // ",00" is appended, so "12" gives "12,00".
                sBetrag = sBetrag.Replace(",", ".");
                p = sBetrag.IndexOf(".");
                if (p > 0)
                {
                    b = sBetrag.IndexOf(" ", p);
                    if (b < 0)
                        sBetrag = sBetrag.Substring(0, p) + "," + sBetrag.Substring(p + 1);
                    else
                        sBetrag = sBetrag.Substring(0, p) + "," + sBetrag.Substring(p + 1, b-p-1);
                }
                else sBetrag += ",00";

                return sBetrag;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Only shape and century are checked: eight characters, an Int32 value and a "19" or "20"
        /// start, so "20240131" passes, "31012024" fails, and "20241399" also passes.
        /// </summary>
        public static bool CheckBuchungsdatum(string sBuch)
        {
            if (sBuch.Length != 8) return false;
            if (!isNumeric(sBuch)) return false;
            if (sBuch.StartsWith("19") || sBuch.StartsWith("20")) return true;
            return false;
        }

        /// <summary>
        /// When the helper's result contains neither '.' nor '-', it is returned as converted.
        /// Otherwise the original input, not the helper's result, is parsed with the current
        /// culture and written as yyyyMMdd; if that parse fails, the original input comes back
        /// unchanged, so a failed conversion returns text that may still contain separators.
        /// </summary>
        public static string ConvertDate2HBCI(string sDate)
        {
            string sResult = Mibelix.Banco.Procs.MibelixProcs.ConvDateString2HBCI(sDate);

            if(sResult.IndexOf(".") < 0 && sResult.IndexOf('-') < 0)
                return sResult;

            DateTime dt;
            System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.DateTimeStyles styles = System.Globalization.DateTimeStyles.None;
            if (DateTime.TryParse(sDate, cultureInfo, styles, out dt))
            {
                return dt.ToString("yyyyMMdd");
            }
            else return sDate;
        }

        /// <summary>
        /// A "'" after the first character sends the input to GetQIFDate; otherwise the parts are
        /// split on '.' if present, else on '/'. With gbQIFFormat set the first part is the day and
        /// the second the month, else the reverse: "3.1.24" gives "20240103" with the flag and
        /// "20240301" without. Two-digit years 81 to 99 become 1981 to 1999, and 0 to 80 become
        /// 2000 to 2080; a four-digit year is kept. Any exception, such as input with too few
        /// parts, yields an empty string.
        /// </summary>
        public static string ConvQIFDate2HBCI(string sQIF)
        {
            try
            {
                string sFormat = "";
                string[] Fields;
                string sResult = sQIF;

                int p = sQIF.IndexOf("'");
                if (p > 0)
                {
                    return GetQIFDate(sQIF);
                }
                p = sQIF.IndexOf(".");
                if (p < 0)
                {
                    p = sQIF.IndexOf("/");
                    sFormat = "/";
                }
                else
                {
                    sFormat = ".";
                }

                Fields = sQIF.Split(sFormat[0]);
                if (gbQIFFormat)
                {
                    Fields[0] = Fields[0].PadLeft(2, '0');
                    Fields[1] = Fields[1].PadLeft(2, '0');
                    sResult = Fields[1] + Fields[0];
                }
                else
                {
                    Fields[0] = Fields[0].PadLeft(2, '0');
                    Fields[1] = Fields[1].PadLeft(2, '0');
                    sResult = Fields[0] + Fields[1];
                }
                int i = Convert.ToInt16(Fields[2]);
                if (i < 100)
                {
                    if (i > 80)
                        i += 1900;
                    else
                        i += 2000;
                }
                sResult = i.ToString() + sResult;


                return sResult;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Reads dates of the form month/day'year, or day/month'year when gbQIFFormat is set, with
        /// '/' or else '.' between the first two parts and "'" before the year; "12/31'99" without
        /// the flag gives "19991231". Two-digit years above 70 map to 19xx and the rest to 20xx,
        /// while other lengths are used as written. Exceptions are not caught here, but when this
        /// is called from ConvQIFDate2HBCI, that method's catch turns them into an empty string.
        /// </summary>
        public static string GetQIFDate(string sQIF)
        {
            string sTag = "";
            string sMonat = "";
            string sJahr = "";
            int p = 0;
            int i = 0;

            string sResult = sQIF;
            
            p = sResult.IndexOf('/');
            if (p < 0) 
                p = sResult.IndexOf('.');

            if (gbQIFFormat)
            {
                sTag = sResult.Substring(0, p).PadLeft(2, '0');
                i = sResult.IndexOf("'");
                sMonat = sResult.Substring(p+1,i-p-1).PadLeft(2, '0');
            }
            else
            {
                sMonat = sResult.Substring(0, p).PadLeft(2, '0');
                i = sResult.IndexOf("'");
                sTag = sResult.Substring(p + 1, i - p - 1).PadLeft(2, '0');
            }
            sJahr = sResult.Substring(i+1);
            if (sJahr.Length == 2)
            {
                if (Convert.ToInt16(sJahr) > 70)
                    sJahr = "19" + sJahr;
                else
                    sJahr = "20" + sJahr;
            }
            return sJahr + sMonat + sTag;
        }

        /// <summary>
        /// Returns the value RecordSet.GetMax reports for sKey in sTabelle, plus one when bPlus is
        /// set, so 41 becomes 42; a new RecordSet on gDB is used for each call.
        /// </summary>
        public static int GetMax(string sKey, string sTabelle, bool bPlus)
        {
            RecordSet rs = new RecordSet();
            int id = rs.GetMax(sKey, sTabelle, gDB);
            if (bPlus) id++;
            return id;
        }

        /// <summary>
        /// A category given as a number that fits Int16 is returned as the ID without a lookup;
        /// larger numbers such as "40000" pass isNumeric but fail Int16 parsing and go to the text
        /// lookup. The amount picks the parser's flag: a positive BetragWert gives true, while zero
        /// or a negative value gives false. The shared grsKat recordset is passed along with gDB.
        /// </summary>
        public static int GetKatID(string sKat, string sBetrag, bool bSave = true)
        {
            bool bPlus;

            if (isNumeric(sKat))
            {
                Int16 iKat = 0;
                if (Int16.TryParse(sKat, out iKat))
                    return iKat;

            }

            if (Mibelix.Banco.Procs.MibelixProcs.BetragWert(sBetrag) > 0)
                bPlus = true;
            else
                bPlus = false;

            return gKatParser.GetKatID(sKat, bPlus, grsKat, gDB, bSave);
        }

        /// <summary>
        /// Match against the configured income values, which LoadHeadersFromConfig upper-cases, so
        /// the value is compared upper-cased as well. sKatEinnahmen must be loaded first, or the
        /// loop throws on null.
        /// </summary>
        public static bool IsKatEinnahme(string s)
        {
            foreach(string s1 in sKatEinnahmen)
            {
                if (s.ToUpper() == s1) return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the other overload, the caller passes the income flag directly, numeric text is
        /// converted with Convert.ToInt16, and each call opens its own recordset over the
        /// Kategorien table instead of using grsKat.
        /// </summary>
        public static int GetKatID(string sKat, bool bEin, bool bSave = true)
        {

            if (isNumeric(sKat))
                return Convert.ToInt16(sKat);

            RecordSet rs = new RecordSet("Select * from Kategorien", gDB);
            return gKatParser.GetKatID(sKat, bEin, rs, gDB, bSave);
        }

        #region Look&Feel Optionen 

        /// <summary>
        /// Saves the wizard's current choices into MibelixOption flags and the copy-path setting,
        /// the reverse of SetLookAndFeel. Of each radio pair only rbGut and rbSammel are stored,
        /// with the other button implied by false. IsChecked is a nullable bool, so each checkbox
        /// read here must hold true or false when this runs.
        /// </summary>
        public static void GetLookAndFeel()
        {
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportKeepXML, gfrmImport.d.chkXMLDelete.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportSammelToOne, gfrmImport.d.chkImportSammelToOne.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportXMLDurch, gfrmImport.d.chkXMLDurch.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportXMLCopy, gfrmImport.d.chkXMLCopy.IsChecked.Value);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.Import_XMLCopyPath, gfrmImport.d.txtCopy.Text);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportOptionGutLas, gfrmImport.o.rbGut.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportOptionSammel, gfrmImport.o.rbSammel.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportOptionSofort, gfrmImport.o.chkZahlSend.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportOptionMultiPay, gfrmImport.o.chkMultiPay.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportOptionCheckEMPF, gfrmImport.o.chkCheckEmpf.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportOptionProfil, gfrmImport.o.chkProfil.IsChecked.Value);
        }

        /// <summary>
        /// For each radio pair, the stored flag checks one button: true checks rbGut or rbSammel,
        /// and false checks rbLas or rbEinzel, while the other button is not set here. DoClicks is
        /// called only after the stored values are in place.
        /// </summary>
        public static void SetLookAndFeel()
        {
            gfrmImport.d.chkXMLDelete.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportKeepXML);
            gfrmImport.d.chkImportSammelToOne.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportSammelToOne);
            gfrmImport.d.chkXMLDurch.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportXMLDurch);
            gfrmImport.d.chkXMLCopy.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportXMLCopy); ;
            gfrmImport.d.txtCopy.Text = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Import_XMLCopyPath);
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportOptionGutLas))
                gfrmImport.o.rbGut.IsChecked = true;
            else
                gfrmImport.o.rbLas.IsChecked = true;

            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportOptionSammel))
                gfrmImport.o.rbSammel.IsChecked = true;
            else
                gfrmImport.o.rbEinzel.IsChecked = true;

            gfrmImport.o.chkZahlSend.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportOptionSofort);
            gfrmImport.o.chkMultiPay.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportOptionMultiPay);
            gfrmImport.o.chkCheckEmpf.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportOptionCheckEMPF);
            gfrmImport.o.chkProfil.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportOptionProfil);

            gfrmImport.o.DoClicks();
        }
        #endregion
    }

    /// <summary>
    /// Plain holder for one imported Mandat record with every property kept as text, including
    /// DtOfSgntr; it matches the Mandatsref, DtOfSgntr, IBAN, BIC and Sequenz column positions in
    /// csvFields.
    /// </summary>
    public class Mandat
    {
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string Mandatsref { get; set; }
        public string DtOfSgntr { get; set; }
        public string Sequenz { get; set; }



    }
}
