/*
 * Plain data holders for one invoice sync run, with counters for its results, plus two helpers
 * that turn a float or a date string into SQL-ready text.
 */
using System;


namespace RenlaZo
{
    public class syncVorgang
    {
        public string cName;
        public string cVorname;
        public string kRechnung { set; get; }
        public string kMandant { set; get; }
        public string kFirma { set; get; }
        public string cKundenNr { set; get; }
        public string cRechnungsNr { set; get; }
        public string user { set; get; }
        public string authCode { set; get; }
        /// <summary>
        /// Created with each instance, so ergebnis is never null on a new object.
        /// </summary>
        public syncErgebnis ergebnis = new syncErgebnis();
        public int erledigtVorSync = 0; 
        public string nSperre;
        public rechnungSync rechnung;
        public syncDataGetStatus syncData;

        public string belmefenStatusBefore;
    }
    public class rechnungSync
    {
        public int counter = 0;
        public int inserted = 0;
        public int dataError = 0;
    }
    class Conversion
    {
        public static string getStringFromFloat(float input)
        {
            // Four decimal places, with any comma turned into a dot so comma-decimal cultures give
            // the same text, e.g. 1.5f -> "1.5000".
            return input.ToString("0.0000").Replace(",", ".");
        }
        public static string dateTimeMysql(string input)
        {
            // Parses with the current culture and writes a 24-hour year-month-day form; text that
            // does not parse throws FormatException.
            return DateTime.Parse(input).ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
