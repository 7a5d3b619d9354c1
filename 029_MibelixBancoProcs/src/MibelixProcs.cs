using System;
using System.Globalization;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Procs
{
    /// <summary>
    /// Allgemeine Hilfsfunktionen für Beträge und Datumswerte.
    /// Beträge werden in der Datenbank deutsch ohne Tausenderpunkt gespeichert ("1234,50"),
    /// HBCI-Datumswerte als "yyyyMMdd", HBCI-Zeiten als "HHmmss".
    /// </summary>
    public static class MibelixProcs
    {
        private static readonly CultureInfo mDE = CultureInfo.GetCultureInfo("de-DE");
        private static readonly string[] mDatumsFormate =
            { "yyyyMMdd", "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "d.M.yy", "yyyy-MM-dd", "yyyy.MM.dd" };

        #region Beträge
        /// <summary>
        /// Wert eines deutsch formatierten Betrags ("-1.234,50" ergibt -1234.5), 0 bei leerem
        /// oder ungültigem Text.
        /// </summary>
        public static double BetragWert(string Betrag)
        {
            double d;
            if (string.IsNullOrWhiteSpace(Betrag)) return 0;
            if (double.TryParse(Betrag.Trim(), NumberStyles.Any, mDE, out d)) return d;
            return 0;
        }

        /// <summary>
        /// Betrag für die Datenbank: zwei Nachkommastellen, Komma, kein Tausenderpunkt.
        /// </summary>
        public static string Betrag2String(double Betrag)
        {
            return Math.Round(Betrag, 2).ToString("0.00", mDE);
        }

        /// <summary>
        /// Bringt einen eingegebenen Betrag in die Speicherform, z.B. "1.234,5" zu "1234,50".
        /// </summary>
        public static string FormatBetrag(string Betrag)
        {
            return Betrag2String(BetragWert(Betrag));
        }

        /// <summary>
        /// Betrag für die Anzeige mit Tausenderpunkten, z.B. "1.234,50".
        /// </summary>
        public static string FormatBetragOut(double Betrag)
        {
            return Math.Round(Betrag, 2).ToString("#,##0.00", mDE);
        }

        public static string FormatBetragOut(string Betrag)
        {
            return FormatBetragOut(BetragWert(Betrag));
        }
        #endregion

        #region Datum und Zeit
        public static string ConvDate2HBCI(DateTime Datum)
        {
            return Datum.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public static string ConvTime2HBCI(DateTime Zeit)
        {
            return Zeit.ToString("HHmmss", CultureInfo.InvariantCulture);
        }

        public static string TodayHbci()
        {
            return ConvDate2HBCI(DateTime.Today);
        }

        public static string NowHbci()
        {
            return ConvTime2HBCI(DateTime.Now);
        }

        /// <summary>
        /// Datumstext ("15.03.2024", "15.3.24", bereits "20240315", oder im Format der
        /// Ländereinstellung) zu "20240315"; "" wenn der Text kein Datum ist.
        /// </summary>
        public static string ConvDateString2HBCI(string Datum)
        {
            DateTime d;
            if (string.IsNullOrWhiteSpace(Datum)) return "";
            Datum = Datum.Trim();
            if (DateTime.TryParseExact(Datum, mDatumsFormate, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(Datum, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(Datum, mDE, DateTimeStyles.None, out d))
                return ConvDate2HBCI(d);
            return "";
        }

        /// <summary>
        /// "20240315" zu 15.03.2024; DateTime.MinValue wenn der Text kein HBCI-Datum ist.
        /// </summary>
        public static DateTime ConvHBCI2Date(string Datum)
        {
            DateTime d;
            if (Datum != null && DateTime.TryParseExact(Datum.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return DateTime.MinValue;
        }

        /// <summary>
        /// "20240315" zu "15.03.2024"; "" wenn der Text kein HBCI-Datum ist.
        /// </summary>
        public static string ConvHBCI2DateString(string Datum)
        {
            DateTime d = ConvHBCI2Date(Datum);
            return d == DateTime.MinValue ? "" : d.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "143005" (oder "1430") zu heute 14:30:05; DateTime.MinValue wenn ungültig.
        /// </summary>
        public static DateTime ConvHBCI2Time(string Zeit)
        {
            DateTime d;
            if (Zeit != null && DateTime.TryParseExact(Zeit.Trim(), new[] { "HHmmss", "HHmm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return DateTime.MinValue;
        }
        #endregion

        public static int CountChar(string Text, char Zeichen)
        {
            int n = 0;
            if (Text == null) return 0;
            foreach (char c in Text)
                if (c == Zeichen) n++;
            return n;
        }

        /// <summary>
        /// Berechnet SaldoVor/SaldoNach der Umsätze eines Kontos ab dem HBCI-Datum neu. Ausgangswert
        /// ist der SaldoNach des letzten früheren Umsatzes, ohne einen solchen der SaldoVor des
        /// ersten neu berechneten Umsatzes.
        /// </summary>
        public static void UmsBerechneSaldoAb(int KontoID, Connection db, string AbDatum)
        {
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze ORDER BY Buchungsdatum, ID", db);
            double dSaldo = 0;
            bool bStart = false;
            bool bFrueher = false;
            rs.MoveFirst();
            while (!rs.EOF)
            {
                if (rs.GetLong("KontoID") == KontoID)
                {
                    if (string.Compare(rs.GetValue("Buchungsdatum"), AbDatum, StringComparison.Ordinal) < 0)
                    {
                        dSaldo = BetragWert(rs.GetValue("SaldoNach"));
                        bFrueher = true;
                    }
                    else
                    {
                        if (!bStart && !bFrueher)
                            dSaldo = BetragWert(rs.GetValue("SaldoVor"));
                        bStart = true;
                        rs.SetValue("SaldoVor", Betrag2String(dSaldo));
                        dSaldo += BetragWert(rs.GetValue("Betrag"));
                        rs.SetValue("SaldoNach", Betrag2String(dSaldo));
                    }
                }
                rs.MoveNext();
            }
            if (bStart) rs.Update();
            rs.Close();
        }
    }
}
