/*
 * Counts, per year and month since a start date, the log entries with action Inkasso and text
 * 'Inkasso beauftragt', and sums the linked order values. The graph form is limited to the current
 * client; the list form is not.
 */
using System;
using System.Data;
using System.Web;

namespace RenlaZo
{
    public class statistik
    {
        readonly db dbconn = new db();
        /// <summary>
        /// Each of the twelve passes runs the query and appends only its first row, which is the
        /// earliest month because of ORDER BY. An empty result makes Rows[0] throw.
        /// </summary>
        public DataTable getStatistikGraph(int type, DateTime fromvalue, bool jahr = false)
        {
            var result = new DataTable();
            for (var i = 1; i <= 12; i++)
            {
                var sql = "use eazybusiness;  SELECT        TOP (100) COUNT(dbo.belmefenLOG.laufnr) AS Expr1, SUM(dbo.belmefenAuftrag.fwert) AS Expr2, YEAR(dbo.belmefenLOG.dErstellt) AS YEAR, MONTH(dbo.belmefenLOG.dErstellt) ";
                sql += " AS MONTH ";
                sql += "  FROM            dbo.belmefenLOG LEFT OUTER JOIN ";
                sql += "        " + userClass.mandDB + ".dbo.tBestellung ON dbo.belmefenLOG.kRechnung = " + userClass.mandDB + ".dbo.tBestellung.tRechnung_kRechnung LEFT OUTER JOIN ";
                // Log and order rows are both limited to the current client. LEFT joins keep log
                // entries that have no order, and SUM skips their NULL values.
                sql += "         dbo.belmefenAuftrag ON dbo.tBestellung.tRechnung_kRechnung = dbo.belmefenAuftrag.kRechnung and dbo.belmefenAuftrag.kMandant = " + userClass.mandID + " ";
                sql += " WHERE      dbo.belmefenLOG.kMandant = " + userClass.mandID.ToString() + " and (dbo.belmefenLOG.kRechnung > 0) AND (dbo.belmefenLOG.cAction = 'Inkasso') AND (dbo.belmefenLOG.cData = 'Inkasso beauftragt') AND  ";
                // The date is written as dd.MM.yyyy and read back with style 104, which expects
                // exactly that day.month.year form, so the server's language setting does not
                // alter it.
                sql += "                       (dbo.belmefenLOG.dErstellt >= CONVERT(datetime, '" + fromvalue.ToString("dd.MM.yyyy") + "', 104)) ";
                sql += " GROUP BY YEAR(dbo.belmefenLOG.dErstellt), MONTH(dbo.belmefenLOG.dErstellt) ";
                sql += " ORDER BY year, month ";
                var dttbl = dbconn.getSQLResults(sql, false);
                // The schema is copied from the first result so that ImportRow has matching
                // columns.
                if (result.Columns.Count == 0) result = dttbl.Clone();
                result.ImportRow(dttbl.Rows[0]);
            }

            return result;
        }

        public DataTable getStatistikListe(int type, DateTime fromvalue)
        {

            // Runs in the client database and filters neither log nor orders by client. TOP (100)
            // caps the number of month groups.
            var sql = "use " + userClass.mandDB + ";  SELECT        TOP (100) COUNT(dbo.belmefenLOG.laufnr) AS Expr1, SUM(dbo.belmefenAuftrag.fwert) AS Expr2, YEAR(dbo.belmefenLOG.dErstellt) AS YEAR, MONTH(dbo.belmefenLOG.dErstellt) ";
            sql += " AS MONTH ";
            sql += "  FROM            dbo.belmefenLOG LEFT OUTER JOIN ";
            sql += "        dbo.tBestellung ON dbo.belmefenLOG.kRechnung = dbo.tBestellung.tRechnung_kRechnung LEFT OUTER JOIN ";
            sql += "         dbo.belmefenAuftrag ON dbo.tBestellung.tRechnung_kRechnung = dbo.belmefenAuftrag.kRechnung ";
            sql += " WHERE        (dbo.belmefenLOG.kRechnung > 0) AND (dbo.belmefenLOG.cAction = 'Inkasso') AND (dbo.belmefenLOG.cData = 'Inkasso beauftragt') AND  ";
            sql += "                       (dbo.belmefenLOG.dErstellt >= CONVERT(datetime, '" + fromvalue.ToString("dd.MM.yyyy") + "', 104)) ";
            sql += " GROUP BY YEAR(dbo.belmefenLOG.dErstellt), MONTH(dbo.belmefenLOG.dErstellt) ";
            sql += " ORDER BY year, month ";
            var dttbl = dbconn.getSQLResults(sql, false);
            return dttbl;


        }


    }


    /// <summary>
    /// error and StatusText start filled, so a new result is never null in either field.
    /// </summary>
    public class syncErgebnis
    {
        public errorClass error = new errorClass();
        public string StatusText = "";
    }




}
