/*
 * Reads JSON responses from the browser's current page into transactions, balance and account
 * number, converts dates between dd.MM.yyyy and yyyyMMdd, and asks a remote service which banks
 * are supported and whether a business transaction is available. Both JSON parsers read
 * _myBrowser.CurrentHtml, so they must run only after the browser has loaded the matching
 * response. Their errors are logged and swallowed, so results can be partial. IsGVAllowed checks a
 * cached file first and asks the service only when no such file exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using SimpleBrowser;
using System.Web;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;
using HtmlAgilityPack;



namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {
        /// <summary>
        /// Appends one Umsatz per entry of the "completed" array. An exception partway through is
        /// logged, and the entries already added stay in the list.
        /// </summary>
        private void ParseJsonVia()
        {
            //JSON lesen
            try
            {
                // The list is created only when missing, so repeated calls add to earlier results
                // rather than replacing them.
                if (this.Umsaetze == null)
                {
                    this.Umsaetze = new List<Umsatz>();
                }

                bool saldoParsed = false;
                var html = _myBrowser.CurrentHtml;
                Log.WriteLog("ParseUmsaetzeHtml", "------BeginUms------" + html + "------EndUms------");

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                dynamic dicts = serializer.DeserializeObject(html);

                var ums = dicts["completed"];
                foreach (var u in ums)
                {
                    // The balance is read inside the loop, so it is set only once and only if
                    // "completed" has at least one entry. With an empty array, _saldo keeps its
                    // old value.
                    if (saldoParsed == false)
                    {
                        var saldodicts = dicts["balance"];
                        this._saldo.Wert = this.FilteredAmount(saldodicts["amount"]);
                        saldoParsed = true;
                    }

                    var transaktiondicts = u;
                    var amount = transaktiondicts["amount"];
                    var feeData = transaktiondicts["feeDescription"];
                    var booking = transaktiondicts["booking"];

                    string vwz = "";

                    // Each feeDescription entry is appended after a space, so ["Fee","EUR"] gives
                    // " Fee EUR", with a leading space.
                    foreach (var dic in feeData)
                    {
                        vwz = vwz + " " + dic.ToString();
                    }

                    Umsatz um = new Umsatz
                    {
                        VWZ = vwz,
                        Betrag = this.FilteredAmount(amount),
                        Buchungsdatum = Date2HBCI(booking),
                        Wertstellungsdatum = Date2HBCI(booking),
                    };

                    this.Umsaetze.Add(um);
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("Fehler ParseUmsaetzeFromJson", "Message: " + ex.Message + "|" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Searches data.contracts for the first entry whose bsn, used as a regular expression,
        /// matches the stored account number with spaces removed. It then replaces AccountNr with
        /// that entry's vtn. If nothing matches, AccountNr is left unchanged.
        /// </summary>
        private void ParseJsonKto()
        {
            //JSON lesen
            try
            {
                var html = _myBrowser.CurrentHtml;
                Log.WriteLog("ParseUmsaetzeHtml", "------BeginUms------" + html + "------EndUms------");

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                dynamic dicts = serializer.DeserializeObject(html);

                var data = dicts["data"];
                var konten = data["contracts"];

                foreach (var d in konten)
                {
                    var conbsn = d["bsn"];
                    var konto = d["vtn"];

                    if (!string.IsNullOrEmpty(conbsn))
                    {
                        var pattern = (string)conbsn;
                        // IgnorePatternWhitespace makes unescaped whitespace in the bsn pattern
                        // insignificant.
                        Regex r = new Regex(pattern, RegexOptions.IgnorePatternWhitespace);
                        if (r.Match(this.Zugang.AccountNr.Replace(" ", "")).Success)
                        {
                            this.Zugang.AccountNr = konto;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Fehler ParseUmsaetzeFromJson", "Message: " + ex.Message + "|" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Beispiel: übergebenes Datum '02.01.2017' -> Rückgabe '20170102'
        /// </summary>
        /// <param name="sDate">Datum im Format '26.12.2015'</param>
        /// <returns></returns>
        public static string Date2HBCI(string sDate)
        {
            string res = sDate;
            // Positions are fixed: "02.01.2017" gives "2017" + "01" + "02" = "20170102". Input
            // shorter than 10 characters throws ArgumentOutOfRangeException.
            res = (sDate.Substring(6, 4)) + sDate.Substring(3, 2) + sDate.Substring(0, 2);
            return res;
        }

        /// <summary>
        /// Reverses Date2HBCI, so "20170102" becomes "02.01.2017". Null, empty or any length other
        /// than 8 returns an empty string.
        /// </summary>
        private string ConvertHbciFormatToDate(string dateHbciFormat)
        {
            string result = "";

            if (!string.IsNullOrEmpty(dateHbciFormat))
            {
                if (dateHbciFormat.Length == 8)
                {
                    string jahr = dateHbciFormat.Substring(0, 4);
                    string monat = dateHbciFormat.Substring(4, 2);
                    string tag = dateHbciFormat.Substring(6, 2);

                    result = tag + "." + monat + "." + jahr;
                }
            }

            return result;
        }

        public string GetExtendedLog()
        {
            var result = "";

            // Gives an empty string when there is no browser or when onlyBrowserAbruf is set.
            if (_myBrowser != null && onlyBrowserAbruf == false )
            {
                result = "------BeginUms------" + this._myBrowser.RenderHtmlLogFile("MIBELIX-BanCo Screenscraping Log HTML") + "------EndUms------";

            }

            return result;
        }

        public string GetSupportedKonten()
        {
            var result = "";

            try
            {
                var service = new de.syrinor.bancopicit.Service1();
                var supportedBanks = service.GetUnterstuetzteScrapingBanken();
                bool first = true;

                // Joins the entries with "|" and no leading separator, so A, B gives "A|B". On
                // failure, error 9010 is recorded and whatever was joined so far is returned.
                foreach (var sb in supportedBanks)
                {
                    if (first)
                    {
                        first = false;
                        result += sb;
                    }
                    else
                    {
                        result += "|" + sb;
                    }
                }
            }
            catch(Exception)
            {
                this.MyErrorClass.AddError("Es konnte keine Verbindung zum MIBELIX-BanCo Server hergestellt werden.",9010);
            }

            return result;
        }

        public bool IsGVAllowed( string blz, string gv, string param)
        {
            bool erlaubt = false;

            try
            {
                // The cache file name uses this.Zugang.BLZ, while the online lookup below uses the
                // blz argument.
                var fileName = System.IO.Path.Combine(_dataPath, gv + "_" + this.Zugang.BLZ + ".xml");

                //wenn es die Datei nicht im Cachefolder gibt, dann schaue ob es diese online gibt
                if (System.IO.File.Exists(fileName))
                {
                    var content = System.IO.File.ReadAllText(fileName);

                    // The mere presence of non-empty content counts as allowed. An existing but
                    // empty file means not allowed, and the service is then not asked.
                    if (!string.IsNullOrEmpty(content))
                    {
                        erlaubt = true;
                    }
                    else
                    {
                        erlaubt = false;
                    }
                }
                else
                {
                    var service = new de.syrinor.bancopicit.Service1();
                    // The bank type from GetBankType(blz) is sent as its string form.
                    var script = service.GetScrapingScriptAuftr(blz, gv, GetBankType(blz).ToString());

                    if (!string.IsNullOrEmpty(script))
                    {
                        //ALFMOD: [ScriptDescrypt]
                        script = Classes.Crypter.Decrypt(script, null);

                        // Allowed only if the script is still non-empty after decryption.
                        if (!string.IsNullOrEmpty(script))
                        {
                            erlaubt = true;
                        }
                    }
                }
            }
            catch
            {
            }
            // Any exception from file access, the service or decryption leaves the result false.
            return erlaubt;
        }
    }
}
