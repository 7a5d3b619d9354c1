using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// Gemeinsame Hilfen der Parser: XML-Elemente, Zeichensätze (SEPA, DTA/DTAZV), Beträge und
    /// Datumswerte im HBCI-Format ("yyyyMMdd").
    /// </summary>
    public static class clsGlobal
    {
        /// <summary>
        /// Trennzeichen der Zeilen eines MibelixHbciText in einem String (wie GetAll()).
        /// </summary>
        public const char cTrenn = '\0';

        /// <summary>
        /// Trennzeichen mehrzeiliger Texte in der Datenbank (Name, VWZ, SEPA).
        /// </summary>
        public const char DB_SPLIT = '\t';

        // DIN 66003 (DTA-Code): [ \ ] { | } ~ stehen für Ä Ö Ü ä ö ü ß
        const string DIN66003 = "[\\]{|}~";
        const string UMLAUTE = "ÄÖÜäöüß";

        // SEPA: lateinischer Zeichensatz der EPC; ab DFÜ-Abkommen Anlage 3 Version 2.7 zusätzlich
        // Umlaute, ß und & * $ %
        const string SEPA_ZEICHEN = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789/-?:().,'+ ";
        const string SEPA_ZEICHEN_DK = "ÄÖÜäöüß&*$%";

        // DTA/DTAZV: Großbuchstaben, Ziffern, Leerzeichen, . , & - / + * $ % und Ä Ö Ü ß im DTA-Code
        const string DTA_ZEICHEN = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789 .,&-/+*$%";

        #region XML
        /// <summary>
        /// Baut verschachtelte Elemente: das letzte Argument ist der Inhalt, die übrigen sind die
        /// Elementnamen von außen nach innen. ("Tp", "Cd", "PRCD") ergibt &lt;Tp&gt;&lt;Cd&gt;PRCD&lt;/Cd&gt;&lt;/Tp&gt;.
        /// </summary>
        public static XElement CreateElement(XNamespace xNS, params string[] args)
        {
            XElement xE = new XElement(xNS + args[args.Length - 2], args[args.Length - 1]);
            for (int i = args.Length - 3; i >= 0; i--)
                xE = new XElement(xNS + args[i], xE);
            return xE;
        }

        /// <summary>
        /// Inhalt des ersten Elements, das dem Pfad der Elementnamen folgt (jede Stufe unterhalb
        /// der vorigen, ohne Namensraum); "" wenn es keins gibt.
        /// </summary>
        public static string GetInnerText(XElement xE, params string[] path)
        {
            XElement xFound = FindPath(xE, path, 0).FirstOrDefault();
            return xFound == null ? "" : xFound.Value;
        }

        /// <summary>
        /// Wie GetInnerText, aber alle gefundenen Elemente, als Zeilen mit cTrenn verbunden.
        /// </summary>
        public static string GetInnerVWZ(XElement xE, params string[] path)
        {
            return string.Join(cTrenn.ToString(), FindPath(xE, path, 0).Select(x => x.Value).ToArray());
        }

        private static IEnumerable<XElement> FindPath(XElement xE, string[] path, int i)
        {
            foreach (XElement x in xE.Descendants().Where(d => d.Name.LocalName == path[i]))
            {
                if (i == path.Length - 1)
                    yield return x;
                else
                    foreach (XElement y in FindPath(x, path, i + 1))
                        yield return y;
            }
        }

        /// <summary>
        /// Entfernt die Einrückung zwischen den Elementen.
        /// </summary>
        public static string RemoveWhitespace(string sXML)
        {
            return Regex.Replace(sXML, @">\s+<", "><");
        }
        #endregion

        #region Zeichensätze
        /// <summary>
        /// Text im SEPA-Zeichensatz: mit bUmlaute bleiben Umlaute, ß und &amp; * $ % erhalten,
        /// sonst werden Umlaute umschrieben (ä zu ae); andere Zeichen werden Leerzeichen.
        /// </summary>
        public static string GetSEPACoding(string sText, bool bUmlaute)
        {
            if (sText == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (char c in sText)
            {
                if (SEPA_ZEICHEN.IndexOf(c) > -1 || (bUmlaute && SEPA_ZEICHEN_DK.IndexOf(c) > -1))
                    sb.Append(c);
                else if (UMLAUTE.IndexOf(c) > -1)
                    sb.Append(new[] { "AE", "OE", "UE", "ae", "oe", "ue", "ss" }[UMLAUTE.IndexOf(c)]);
                else
                    sb.Append(' ');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Text im DTAZV-Zeichensatz: Großbuchstaben, Umlaute und ß im DTA-Code, andere Zeichen
        /// werden Leerzeichen; Zeilentrenner (cTrenn, Tab) bleiben.
        /// </summary>
        public static string GetDTAZVCoding(string sText)
        {
            if (sText == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (char c in sText.ToUpper())
            {
                if (c == cTrenn || c == DB_SPLIT || DTA_ZEICHEN.IndexOf(c) > -1)
                    sb.Append(c);
                else if (UMLAUTE.IndexOf(c) > -1)
                    sb.Append(DIN66003[UMLAUTE.IndexOf(c)]);
                else
                    sb.Append(' ');
            }
            return sb.ToString();
        }

        /// <summary>
        /// DTA-Code zurück in Umlaute: [ \ ] ~ zu Ä Ö Ü ß.
        /// </summary>
        public static string decodeDTACode(string sText)
        {
            return sText.Replace('[', 'Ä').Replace('\\', 'Ö').Replace(']', 'Ü').Replace('~', 'ß');
        }

        /// <summary>
        /// Umlaute im DIN-66003-Code eines MT940-Textes: [ \ ] { | } ~ zu Ä Ö Ü ä ö ü ß.
        /// </summary>
        public static string decodeChars(string sText)
        {
            for (int i = 0; i < DIN66003.Length; i++)
                sText = sText.Replace(DIN66003[i], UMLAUTE[i]);
            return sText;
        }
        #endregion

        #region Texte und Zahlen
        public static bool isNumeric(string s)
        {
            return !string.IsNullOrEmpty(s) && s.All(c => c >= '0' && c <= '9');
        }

        public static bool isAlpha(string s)
        {
            return !string.IsNullOrEmpty(s) && s.All(char.IsLetter);
        }

        /// <summary>
        /// Betrag ohne Vorzeichen für MT940 ("-12,50" zu "12,50").
        /// </summary>
        public static string MTBetrag(string sBetrag)
        {
            if (sBetrag.Length < 1) return "";
            else if (sBetrag.Substring(0, 1) == "-") return sBetrag.Substring(1);
            else return sBetrag;
        }

        /// <summary>
        /// Betrag mit iNachkomma Stellen und Dezimalkomma, ohne Tausenderpunkt ("1234,5" zu
        /// "1234,50").
        /// </summary>
        public static string FormatOut(string sBetrag, int iNachkomma)
        {
            double d;
            double.TryParse(sBetrag, NumberStyles.Any, CultureInfo.CurrentCulture, out d);
            return Math.Round(d, iNachkomma).ToString("F" + iNachkomma.ToString(), CultureInfo.GetCultureInfo("de-DE"));
        }

        /// <summary>
        /// Zeilen des VWZ (Tab-getrennt) in MT940-Zeilen zu höchstens 27 Zeichen, Tab-getrennt.
        /// </summary>
        public static string RewriteVWZ(string sVWZ)
        {
            List<string> lines = new List<string>();
            foreach (string s in sVWZ.Split(DB_SPLIT, cTrenn))
                for (int i = 0; i < s.Length; i += 27)
                    if (s.Substring(i, Math.Min(27, s.Length - i)).Trim() != "")
                        lines.Add(s.Substring(i, Math.Min(27, s.Length - i)));
            return string.Join(DB_SPLIT.ToString(), lines.ToArray());
        }
        #endregion

        #region Datum
        /// <summary>
        /// Datum im Format sFormat (Y, M, D) zu "yyyyMMdd"; zweistellige Jahre liegen im
        /// 21. Jahrhundert, ohne Jahr gilt sJahr. ("0102", "MMDD", "2024") ergibt "20240102".
        /// </summary>
        public static string Date2HBCI(string sDatum, string sFormat, string sJahr)
        {
            string y = "", m = "", d = "";
            for (int i = 0; i < sFormat.Length && i < sDatum.Length; i++)
            {
                if (sFormat[i] == 'Y') y += sDatum[i];
                else if (sFormat[i] == 'M') m += sDatum[i];
                else if (sFormat[i] == 'D') d += sDatum[i];
            }
            if (y.Length == 0) y = sJahr;
            else if (y.Length == 2) y = "20" + y;
            return y + m + d;
        }

        /// <summary>
        /// "20240315" zu "15.03.2024".
        /// </summary>
        public static string HBCI2Date(string sDatum)
        {
            return MibelixProcs.ConvHBCI2DateString(sDatum);
        }

        /// <summary>
        /// Datum (HBCI oder Datumstext) im Format sFormat, z.B. "YYYY-MM-DD"; ein unlesbares
        /// Datum bleibt, wie es ist.
        /// </summary>
        public static string FormatDateOut(string sDatum, string sFormat)
        {
            DateTime d = MibelixProcs.ConvHBCI2Date(MibelixProcs.ConvDateString2HBCI(sDatum));
            if (d == DateTime.MinValue) return sDatum;
            return sFormat.Replace("YYYY", d.ToString("yyyy")).Replace("MM", d.ToString("MM")).Replace("DD", d.ToString("dd"));
        }

        public static string GetSEPADate(DateTime d)
        {
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static string GetSEPATime(DateTime d)
        {
            return d.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }
        #endregion

        /// <summary>
        /// Verschiebt die SEPA-Kennungen (EREF, MREF, CRED, SVWZ, ...) des Verwendungszwecks in
        /// ihre Felder, wie beim MT942.
        /// </summary>
        public static void CheckSEPAVWZ(MibelixUmsatz ums)
        {
            Mt942Parser.CheckSEPAVWZ(ums);
        }
    }
}
