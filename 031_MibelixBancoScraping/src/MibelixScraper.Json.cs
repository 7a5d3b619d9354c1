/*
 * Reads the browser's current page as JSON, appends every entry under data.transactions to
 * Umsaetze and sets _saldo from the saldo of the first transaction group only. Data flows through
 * three nested loops: transaction groups, then the month groups inside each, then the entries
 * inside each month. Any exception is only logged, so entries added before the failure stay in the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using SimpleBrowser;

namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {
        private void ParseJson()
        {
            try
            {
                // Existing entries are kept, so repeated calls keep appending.
                if (Umsaetze == null)
                    Umsaetze = new List<Umsatz>();
                // This flag ensures that only the first group's saldo sets the balance.
                var saldoSet = false;
                var html = _myBrowser.CurrentHtml;
                Log.WriteLog("ParseUmsaetzeHtml", "------BeginUms------" + html + "------EndUms------");

                var serializer = new JavaScriptSerializer();
                dynamic ums = serializer.DeserializeObject(html);
                var data = ums["data"];
                var transactions = data["transactions"];
                foreach (var transaction in transactions)
                {
                    var year = transaction["year"];
                    var month = transaction["month"];
                    var finalSaldo = transaction["saldo"];
                    if (!saldoSet)
                    {
                        _saldo.Wert = FilteredAmount(finalSaldo);
                        saldoSet = true;
                    }
                    // The month value is enumerated, and each element supplies a fullname and its
                    // entries.
                    foreach(var ts in month)
                    {
                        var fullname = ts["fullname"];
                        var list = ts["entries"];
                        foreach (var entry in list)
                        {
                            var amount = entry["amount"];
                            var subject = entry["subject"];
                            var day = entry["day"];
                            // Pads single-digit days, e.g. 7 becomes "07"; a non-numeric day
                            // throws here and ends the whole parse.
                            if (Convert.ToInt16(day) < 10)
                            {
                                day = "0" + day;
                            }
                            // The date is the year, then GetMonth of the month name, then the
                            // padded day, and it is used for both the booking and value dates.
                            var buchungsdatum = year + GetMonth(fullname) + day;
                            var umsatz = new Umsatz()
                            {
                                Empf = subject,
                                Betrag = FilteredAmount(amount),
                                Buchungsdatum = buchungsdatum,
                                Wertstellungsdatum = buchungsdatum
                            };
                            Umsaetze.Add(umsatz);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Fehler ParseUmsaetzeFromJson", "Message: " + ex.Message + "|" + ex.StackTrace);
            }
        }
    }
}
