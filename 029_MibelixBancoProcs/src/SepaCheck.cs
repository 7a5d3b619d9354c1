using System;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Sepa
{
    /// <summary>
    /// Prüfungen für IBAN (ISO 13616, Modulo 97), BIC (ISO 9362) und Gläubiger-ID sowie die
    /// Bildung deutscher IBANs aus Bankleitzahl und Kontonummer.
    /// </summary>
    public static class SepaCheck
    {
        // IBAN-Längen der Länder (SEPA und weitere); für andere Länder gilt nur die Prüfsumme.
        private const string IBAN_LAENGEN =
            "AD24 AE23 AL28 AT20 AZ28 BA20 BE16 BG22 BH22 BR29 CH21 CR22 CY28 CZ24 DE22 DK18 DO28 EE20 ES24 " +
            "FI18 FO18 FR27 GB22 GE22 GI23 GL18 GR27 GT28 HR21 HU28 IE22 IL23 IS26 IT27 JO30 KW30 KZ20 LB28 " +
            "LI21 LT20 LU20 LV21 MC27 MD24 ME22 MK19 MR27 MT31 MU30 NL18 NO15 PK24 PL28 PS29 PT25 QA29 RO24 " +
            "RS22 SA24 SE24 SI19 SK24 SM27 TN24 TR26 UA29 VA22 VG24 XK20";

        /// <summary>
        /// Text des letzten Fehlers einer Prüfung
        /// </summary>
        public static string ErrorText { get; private set; } = "";

        /// <summary>
        /// BLZ-Datenbank (Tabelle bleit7: BLZ, BIC, Bezeichnung, Ort), aus der zu einer deutschen
        /// Bankleitzahl die BIC gesucht wird. Ohne sie bleibt die BIC unverändert.
        /// </summary>
        public static Connection BLZDatenbank { get; set; }

        public static string GetErrorText()
        {
            return ErrorText;
        }

        public static bool IsNumeric(string Text)
        {
            return !string.IsNullOrEmpty(Text) && Text.All(char.IsDigit);
        }

        public static bool IsIBAN(string IBAN)
        {
            string iban = Normalize(IBAN);
            if (!Regex.IsMatch(iban, "^[A-Z]{2}[0-9]{2}[A-Z0-9]{11,30}$")) return false;
            int pos = IBAN_LAENGEN.IndexOf(iban.Substring(0, 2));
            if (pos >= 0 && iban.Length != int.Parse(IBAN_LAENGEN.Substring(pos + 2, 2))) return false;
            return Mod97(iban.Substring(4) + iban.Substring(0, 4)) == 1;
        }

        public static bool IsBIC(string BIC)
        {
            return BIC != null && Regex.IsMatch(BIC.Trim().ToUpper(), "^[A-Z]{6}[A-Z0-9]{2}([A-Z0-9]{3})?$");
        }

        /// <summary>
        /// Prüft die IBAN. Zu einer deutschen IBAN wird die BIC aus der BLZ-Datenbank in BIC
        /// geschrieben, sonst muss eine angegebene BIC gültig sein.
        /// </summary>
        public static bool CheckIBANBIC(string IBAN, ref string BIC)
        {
            ErrorText = "";
            string iban = Normalize(IBAN);
            if (!IsIBAN(iban))
            {
                ErrorText = "Die IBAN " + iban + " ist ungültig (Länge oder Prüfziffer falsch).";
                return false;
            }
            string bic = iban.StartsWith("DE") ? GetBIC(iban.Substring(4, 8)) : "";
            if (bic != "")
            {
                BIC = bic;
                return true;
            }
            BIC = (BIC ?? "").Trim().ToUpper();
            if (BIC != "" && !IsBIC(BIC))
            {
                ErrorText = "Die BIC " + BIC + " ist ungültig.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüft die BIC (Form, Land passend zur IBAN) und bringt sie in Großschrift ohne Leerzeichen.
        /// </summary>
        public static bool CheckBIC(ref string BIC, string IBAN)
        {
            ErrorText = "";
            BIC = (BIC ?? "").Trim().ToUpper();
            if (!IsBIC(BIC))
            {
                ErrorText = "Die BIC " + BIC + " ist ungültig.";
                return false;
            }
            string iban = Normalize(IBAN);
            if (IsIBAN(iban) && BIC.Substring(4, 2) != iban.Substring(0, 2))
            {
                ErrorText = "Das Land der BIC " + BIC + " passt nicht zur IBAN.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gläubiger-Identifikationsnummer, z.B. DE98ZZZ09999999999: Prüfziffern nach Modulo 97
        /// über die nationale Kennung und das Land, die Geschäftsbereichskennung zählt nicht.
        /// </summary>
        public static bool CheckGlaubigerID(string GlaeubigerID)
        {
            string gid = Normalize(GlaeubigerID);
            if (!Regex.IsMatch(gid, "^[A-Z]{2}[0-9]{2}[A-Z0-9]{3}[A-Z0-9]{1,28}$")) return false;
            if (gid.StartsWith("DE") && gid.Length != 18) return false;
            return Mod97(gid.Substring(7) + gid.Substring(0, 4)) == 1;
        }

        /// <summary>
        /// IBAN in Vierergruppen ("DE89 3704 0044 ..."), mit bOhneLeer ohne Leerzeichen.
        /// </summary>
        public static string FormatIBAN(string IBAN, bool bOhneLeer)
        {
            string iban = Normalize(IBAN);
            if (bOhneLeer) return iban;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < iban.Length; i += 4)
            {
                if (i > 0) sb.Append(' ');
                sb.Append(iban.Substring(i, Math.Min(4, iban.Length - i)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Bildet aus Bankleitzahl und Kontonummer die deutsche IBAN (und die BIC aus der
        /// BLZ-Datenbank). Liefert die IBAN, "" bei ungültigen Angaben.
        /// </summary>
        public static string GetIBANandBICFromKonto(string BLZ, string Konto, ref string IBAN, ref string BIC)
        {
            ErrorText = "";
            BLZ = (BLZ ?? "").Replace(" ", "").Trim();
            Konto = (Konto ?? "").Replace(" ", "").Trim();
            IBAN = "";
            BIC = "";
            if (BLZ.Length != 8 || !IsNumeric(BLZ) || Konto.Length > 10 || !IsNumeric(Konto))
            {
                ErrorText = "Bankleitzahl oder Kontonummer ist ungültig.";
                return "";
            }
            string bban = BLZ + Konto.PadLeft(10, '0');
            int pruef = 98 - Mod97(bban + "DE00");
            IBAN = "DE" + pruef.ToString("00") + bban;
            BIC = GetBIC(BLZ);
            return IBAN;
        }

        /// <summary>
        /// Wandelt Kontonummer und Bankleitzahl an Ort und Stelle in IBAN und BIC.
        /// </summary>
        public static bool GetIBANandBIC(ref string Konto, ref string BLZ)
        {
            string iban = "";
            string bic = "";
            if (GetIBANandBICFromKonto(BLZ, Konto, ref iban, ref bic) == "") return false;
            Konto = iban;
            if (bic != "") BLZ = bic;
            return true;
        }

        /// <summary>
        /// Kontonummer (10 Stellen) und Bankleitzahl aus einer deutschen IBAN.
        /// </summary>
        public static bool GetKontoNrFromIBAN(string IBAN, ref string Konto, ref string BLZ)
        {
            string iban = Normalize(IBAN);
            if (!iban.StartsWith("DE") || !IsIBAN(iban)) return false;
            BLZ = iban.Substring(4, 8);
            Konto = iban.Substring(12, 10);
            return true;
        }

        /// <summary>
        /// Frühestes Ausführungsdatum (HBCI) eines Auftrags: Lastschriften (HKD.., HKB..) einen
        /// Geschäftstag (Mo-Fr) nach heute, Überweisungen nicht vor heute. Als gesendet
        /// übernommene Aufträge behalten ihr Datum.
        /// </summary>
        public static string CheckVorlaufDatum(string Datum, string Kennung, string Sequenz, bool bAlsGesendet)
        {
            string sDatum = MibelixProcs.ConvDateString2HBCI(Datum);
            if (bAlsGesendet && sDatum != "") return sDatum;
            DateTime d = sDatum == "" ? DateTime.Today : MibelixProcs.ConvHBCI2Date(sDatum);
            DateTime min = DateTime.Today;
            if (Kennung != null && (Kennung.StartsWith("HKD") || Kennung.StartsWith("HKB")))
            {
                min = NaechsterGeschaeftstag(min.AddDays(1));
                d = NaechsterGeschaeftstag(d);
            }
            return MibelixProcs.ConvDate2HBCI(d < min ? min : d);
        }

        private static DateTime NaechsterGeschaeftstag(DateTime d)
        {
            while (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday) d = d.AddDays(1);
            return d;
        }

        private static string GetBIC(string BLZ)
        {
            try
            {
                if (BLZDatenbank == null || BLZDatenbank.consql == null) return "";
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT BIC FROM bleit7 WHERE BLZ = @blz", BLZDatenbank.consql))
                {
                    cmd.Parameters.AddWithValue("@blz", BLZ);
                    object o = cmd.ExecuteScalar();
                    return o == null ? "" : o.ToString().Trim();
                }
            }
            catch
            {
                return "";
            }
        }

        private static string Normalize(string Text)
        {
            return (Text ?? "").Replace(" ", "").Trim().ToUpper();
        }

        /// <summary>
        /// Rest modulo 97 nach ISO 7064, Buchstaben als Zahlen (A=10 ... Z=35).
        /// </summary>
        private static int Mod97(string Text)
        {
            int rest = 0;
            foreach (char c in Text)
                foreach (char z in char.IsLetter(c) ? (c - 'A' + 10).ToString() : c.ToString())
                    rest = (rest * 10 + (z - '0')) % 97;
            return rest;
        }
    }
}
