/*
 * Expands @…@ placeholders in a text with values from today's local date. Get computes the month,
 * year, next month, quarter and half-year once, then applies a fixed chain of replacements,
 * stopping early once no '@' is left. Offsets of one to twelve months ahead are handled in a loop
 * that rolls the year over past December. Any exception returns the input unchanged.
 */
using System;
using System.Globalization;

namespace Mibelix.Banco.Parser
{
    public static class AutoText
    {
        //@DATUMLAN@                Datum lang
        //@DATUMK@                  Datum kurz
        //@J@                       Jahr 2stellig
        //@JJ@                      Jahr 4stellig
        //@MONATLA@                 Monat lang
        //@M@                       Monat
        //@M/J@                     Monat/Jahr  2stellig
        //@M+1@                     Monat+1
        //@MONAT+1@                 Monat+1 lang
        //@M+1/JJ@                  Monat+1 2stellig
        //@MONAT+1/JJJJ@            Monat+1 4stellig
        //@MONAT+1 JJJJ@            Monat+1 4stellig mit Leerzeichen statt Schraegstrich
        //@M+2@ bis @M+12@           Monat+2...+12
        //@MONAT+2@ bis @MONAT+12@   Monat+2...+12 lang
        //@M+2/JJ@ bis               Monat+2...+12 2stellig
        //@MONAT+2/JJJJ@ bis         Monat+2...+12 4stellig
        //@Q@                        Quartal
        //@H@                        Halbjahr
        public static string Get(string sIn)
        {
            string ret = sIn;

            try
            {
                int i;
                int mm = DateTime.Today.Month;
                int jj = DateTime.Today.Year;
                string sJJ = jj.ToString();
                // Next month and its year: December rolls to January of the following year, and
                // sJJ then holds that year.
                int m1 = mm + 1;
                int j1 = jj;
                if (m1 > 12)
                {
                    m1 = 1;
                    j1 = j1 + 1;
                    sJJ = j1.ToString();
                }
                // Integer division: May gives (5+2)/3 = 2, June gives (6+5)/6 = 1, July gives 12/6
                // = 2.
                int quart = (mm + 2) / 3;
                int halb = (mm + 5) / 6;
                string stra = mm.ToString().PadLeft(2,'0');

                ret = ret.Replace("@DATUMLAN@", DateTime.Today.ToLongDateString());
                // Once no '@' remains, the rest of the replacements are skipped.
                if ( ret.IndexOf('@') < 0) return ret;
                ret = ret.Replace("@DATUMK@", DateTime.Today.ToShortDateString());
                if (ret.IndexOf('@') < 0) return ret;
                ret = ret.Replace("@JJ@", jj.ToString());
                if (ret.IndexOf('@') < 0) return ret;
                // Drops the first two digits of the four-digit year, so year 2025 yields 25.
                ret = ret.Replace("@J@", jj.ToString().Substring(2));
                if (ret.IndexOf('@') < 0) return ret;
                // Month names always come from the German culture, whatever the current culture;
                // the index is the month minus one.
                ret = ret.Replace("@MONATLA@", new CultureInfo("de-DE").DateTimeFormat.MonthNames[mm - 1]);
                if (ret.IndexOf('@') < 0) return ret;
                ret = ret.Replace("@M@", stra);
                if (ret.IndexOf('@') < 0) return ret;
                ret = ret.Replace("@M/J@", stra + "/" + jj.ToString().Substring(2,2));
                if (ret.IndexOf('@') < 0) return ret;
                i = 1;
                do
                {
                    // The target month is m1 - 1 + i. Past 12, m1 is reset so that the month
                    // becomes 1 and the year advances. For mm = 11: i = 1 gives 12; i = 2 gives
                    // 13, so m1 = 0 and the month is 1 of the next year; i = 3 then gives 2.
                    if (m1 - 1 + i > 12)
                    {
                        m1 = -i+2;
                        j1 = j1 + 1;
                        sJJ = j1.ToString();
                    }
                    ret = ret.Replace("@M+" + i.ToString() + "@", (m1 - 1 + i).ToString().PadLeft(2, '0'));
                    if (ret.IndexOf('@') < 0) return ret;
                    // Index m1 - 2 + i is the target month minus one, so it stays within the
                    // twelve month names.
                    ret = ret.Replace("@MONAT+" + i.ToString() + "@", new CultureInfo("de-DE").DateTimeFormat.MonthNames[m1 - 2 + i]);
                    if (ret.IndexOf('@') < 0) return ret;
                    // The two-digit form uses j1 and the four-digit forms use sJJ; both change
                    // together at each rollover.
                    ret = ret.Replace("@M+" + i.ToString() + "/JJ@", (m1-1+i).ToString().PadLeft(2,'0') + "/" + j1.ToString().Substring(2,2));
                    if (ret.IndexOf('@') < 0) return ret;
                    ret = ret.Replace("@MONAT+" + i.ToString() + "/JJJJ@", new CultureInfo("de-DE").DateTimeFormat.MonthNames[m1 - 2 + i] + "/" + sJJ);
                    if (ret.IndexOf('@') < 0) return ret;
                    ret = ret.Replace("@MONAT+" + i.ToString() + " JJJJ@", new CultureInfo("de-DE").DateTimeFormat.MonthNames[m1 - 2 + i] + " " + sJJ);
                    if (ret.IndexOf('@') < 0) return ret;
                    i++;
                } while (i<13);
                ret = ret.Replace("@Q@", quart.ToString());
                ret = ret.Replace("@H@", halb.ToString());
            }
            catch
            {
                // A null input, for example, throws at the first Replace and comes back as null.
                return sIn;
            }
            return ret;
        }
    }
}
