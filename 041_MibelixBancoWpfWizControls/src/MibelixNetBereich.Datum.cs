using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mibelix.Banco.WpfWizControls
{
    /// <summary>
    /// Date part of the range control: turns a range name such as "letzte 12 Monate" or a text
    /// "dd.MM.yyyy - dd.MM.yyyy" into its first and last day. Holds no WPF type.
    /// </summary>
    public partial class MibelixNetBereich
    {
        public delegate void ButtonClickEventHandler(string Key, int ID, string Reserve);

        /// <summary>
        /// Normal shows the dates of the range beside the button, Kompakt only the button.
        /// </summary>
        public enum eModus { Normal = 0, Kompakt = 1 }

        /// <summary>
        /// The named ranges in the order of their stored index (see the evaluation's
        /// GetBereichFromIndex): 0 = aktuelles Kalenderjahr ... 11 = alle.
        /// </summary>
        public static readonly string[] Bereiche = {
            "aktuelles Kalenderjahr", "letztes Kalenderjahr", "aktueller Monat", "letzter Monat",
            "letzte 30 Tage", "aktuelles Quartal", "letztes Quartal", "letzte 3 Monate",
            "letzte 6 Monate", "letzte 9 Monate", "letzte 12 Monate", "alle" };

        private string mBereich = Bereiche[0];
        private bool mCurrentMonth = false;
        private DateTime mVon;
        private DateTime mBis;

        public DateTime DatumVonAsDate
        {
            get { return mVon; }
        }

        public DateTime DatumBisAsDate
        {
            get { return mBis; }
        }

        /// <summary>
        /// Sets the range and its dates. Current periods end today; with bAktMonat the "letzte n
        /// Monate" end today, otherwise they are the n full months before the current one. "alle"
        /// has no first day (DateTime.MinValue). An unknown name gives the current calendar year.
        /// </summary>
        public void GetBereich(string sBereich, bool bAktMonat)
        {
            DateTime heute = DateTime.Today;
            DateTime monat = new DateTime(heute.Year, heute.Month, 1);
            DateTime quartal = new DateTime(heute.Year, (heute.Month - 1) / 3 * 3 + 1, 1);
            DateTime dVon, dBis;

            mCurrentMonth = bAktMonat;
            mBereich = sBereich;
            switch (sBereich)
            {
                case "letztes Kalenderjahr":
                    dVon = new DateTime(heute.Year - 1, 1, 1);
                    dBis = new DateTime(heute.Year - 1, 12, 31);
                    break;
                case "aktueller Monat":
                    dVon = monat;
                    dBis = heute;
                    break;
                case "letzter Monat":
                    dVon = monat.AddMonths(-1);
                    dBis = monat.AddDays(-1);
                    break;
                case "letzte 30 Tage":
                    dVon = heute.AddDays(-30);
                    dBis = heute;
                    break;
                case "aktuelles Quartal":
                    dVon = quartal;
                    dBis = heute;
                    break;
                case "letztes Quartal":
                    dVon = quartal.AddMonths(-3);
                    dBis = quartal.AddDays(-1);
                    break;
                case "letzte 3 Monate":
                case "letzte 6 Monate":
                case "letzte 9 Monate":
                case "letzte 12 Monate":
                    int n = Convert.ToInt32(sBereich.Split(' ')[1]);
                    if (bAktMonat)
                    {
                        dVon = monat.AddMonths(-(n - 1));
                        dBis = heute;
                    }
                    else
                    {
                        dVon = monat.AddMonths(-n);
                        dBis = monat.AddDays(-1);
                    }
                    break;
                case "alle":
                    dVon = DateTime.MinValue;
                    dBis = heute;
                    break;
                default:
                    // frei gewählter Zeitraum "dd.MM.yyyy - dd.MM.yyyy" (AddBereich)
                    string[] s = sBereich.Split(new string[] { " - " }, StringSplitOptions.None);
                    if (s.Length == 2
                        && DateTime.TryParseExact(s[0].Trim(), "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dVon)
                        && DateTime.TryParseExact(s[1].Trim(), "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dBis))
                        break;
                    mBereich = Bereiche[0];
                    dVon = new DateTime(heute.Year, 1, 1);
                    dBis = heute;
                    break;
            }
            mVon = dVon;
            mBis = dBis;
        }

        /// <summary>
        /// Text of a range between two days, as GetBereich reads it back.
        /// </summary>
        private static string BereichText(DateTime dVon, DateTime dBis)
        {
            return dVon.ToString("dd.MM.yyyy") + " - " + dBis.ToString("dd.MM.yyyy");
        }
    }
}
