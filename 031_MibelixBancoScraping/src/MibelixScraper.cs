/*
 * Collects account transactions (Umsaetze), a balance (_saldo) and invoice downloads from bank web
 * pages by replaying a configured list of form elements, each a Dictionary of string attributes
 * held in _formElements. DoAuszug drives a programmatic browser (_myBrowser) through that list in
 * one synchronous loop, dispatching on each element's "title" to CSV export, JSON or HTML parsing,
 * paging, or a per-invoice download sequence, and hands every other element to DoElement. The
 * Adac-suffixed methods instead run a modal form (mfrm) holding a WinForms WebBrowser (web), where
 * a timer calls pScrapeAdac once per tick for the step at index schritt until the last step closes
 * the form. Both paths share _isFailed, _reloadedFromCloud, Umsaetze and _saldo, report errors
 * through MyErrorClass, and finish by calling WorkIsDone and returning the negation of _isFailed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using SimpleBrowser;
using HtmlAgilityPack;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Scraping.Classes;
using System.Xml.Serialization;
using System.Linq;

namespace Mibelix.Banco.Scraping
{
    [ProgId("Mibelix.Banco.Scraping"), ComVisible(true),
    ClassInterface(ClassInterfaceType.None),
    ComSourceInterfaces(typeof(IScrapingHelperEvents)),
    Guid("FBBC94BD-A29F-4050-9CCD-40699B6FB883")]
    public partial class MibelixScraper  : IScrapingHelper
    {
        /// <summary>
        /// Modal browser form used by the Adac path; its DoScrape, DocumentComplete and Navigated
        /// events are wired to the handlers below while the dialog is open, and the field is set to
        /// null once the dialog closes.
        /// </summary>
        private frmBrowser mfrm;
        /// <summary>
        /// Embedded WinForms browser whose Document the Adac steps search by id and tag name and
        /// which the "a" step navigates.
        /// </summary>
        private WebBrowser web;

        private string OriginalAccountNr = "";

        /// <summary>
        /// Payment element nodes read by the doPayment branch; each node's attributes become one
        /// element dictionary. It must be set before such an element runs, since a foreach over
        /// null throws and the outer catch then fails the whole run.
        /// </summary>
        private XmlNodeList _payments;

        /// <summary>
        /// Error sink for both paths; DoAuszug gives it a back-reference to this scraper and starts
        /// its log, so it must be non-null before DoAuszug is called.
        /// </summary>
        public MibelixError MyErrorClass;


        private const string SCRAPING_EMPF = "EMPFAENGER";
        private const string SCRAPING_BUCHUNG = "BUCHUNG";
        private const string SCRAPING_WERTSTELLUNG = "WERTSTELLUNG";
        private const string SCRAPING_REASON = "REASON";
        private const string SCRAPING_CURRENCYFREMD = "CURRENCYFREMD";
        private const string SCRAPING_AMOUNTFREMD = "AMOUNTFREMD";
        private const string SCRAPING_CHANGERATE = "CHANGERATE";
        private const string SCRAPING_AMOUNT = "AMOUNT";
        private const string SCRAPING_CURRENCY = "CURRENCY";
        private const string SCRAPING_SALDO = "SALDO";


        /// <summary>
        /// Runs one non-interactive scrape: resets per-run state, loads the XML configuration
        /// unless a retry is in progress, opens _RootUrl in _myBrowser and then executes every
        /// entry of _formElements in order, with VonDatum and BisDatum as the date range.
        /// ordnerPfad becomes the browser's PdfPath, so downloaded files land there. Returns true
        /// when the loop finishes without an exception; any exception marks the run failed and
        /// toggles _reloadedFromCloud in the finally block.
        /// </summary>
        public bool DoAuszug(string ordnerPfad, string param)
        {
            // These flags live across calls, so they are cleared here; firstParsedHtml lets the
            // first doParseCsv element for one bank code use a different parser from the later
            // ones.
            IsErrorVerbindungZumServer = false;
            firstParsedHtml = false;
            // Declared outside the try so the catch block can report the index of the element that
            // threw.
            Int32 i = 0;

            try
            {
                // Balance defaults to today's date as eight digits, year first, with value "0,00"
                // until a parser finds a real one; foundSaldo tells later code whether that
                // happened.
                this._saldo = new Saldo();
                this._saldo.Datum = DateTime.Now.ToString("yyyyMMdd");
                this._saldo.Wert = "0,00";
                this.foundSaldo = false;

                this.Auszuege = null;

                this.MyErrorClass.scraping = this;
                // Skipped when a previous run failed: the finally block sets _reloadedFromCloud
                // after a first failure, so the retry keeps the configuration already loaded.
                if (!this._reloadedFromCloud)
                {
                    this.ParseXMLAuszug();
                }
                // If ParseXMLAuszug left _isFailed true, the block below is skipped, nothing is
                // browsed and the method returns false.
                this.MyErrorClass.StartLog();
                if (!this._isFailed)
                {
                    this._myBrowser.RetainLogs = true;
                    // A bank-code specific switch on the browser; the nested null check only
                    // guards this one assignment.
                    if (Zugang.BLZ == "62220000")
                    {
                        if (this._myBrowser != null){
                            _myBrowser.isSchwaebischHall = true;
                        }
                    }
                    // PdfPath and UserAgent are set before the first Navigate so the very first
                    // request already carries them.
                    this._myBrowser.PdfPath = ordnerPfad;
                    this._myBrowser.UserAgent = this._UserAgent;
                    this._myBrowser.Navigate(this._RootUrl);

                    // Progress is reported as j + 1 out of this count, so a list of 12 elements
                    // reports 1 through 12.
                    this._maxProgress = this._formElements.Count;

                    for (int j = 0; j < this._formElements.Count; j++)
                    {
                        i = j;

                        // Every entry is expected to be a Dictionary<string, string>; any other
                        // type makes the cast throw and fails the run.
                        Dictionary<string, string> hashtable = (Dictionary<string, string>)this._formElements[j];
                        this._found = false;

                        this.DoProgress(j + 1, "Element: "  + j);

                        Log.WriteLog("DoUmsaetze  Element: " + j.ToString());

                        // Elements without a "title" key are plain steps and go straight to
                        // DoElement in the final else.
                        if (hashtable.TryGetValue("title", out _valueCheck))
                        {
                            if(hashtable["title"] == "exportCsv")
                            {
                                Log.WriteLog("ExportCsv  Start");
                                // doCSV is raised only around this one DoElement call so that the
                                // response is captured as CSV, and it is lowered again before
                                // ParseCSV reads the result.
                                this._myBrowser.doCSV = true;
                                if (Zugang.BLZ == "30020900")
                                {
                                }

                                this.DoElement(hashtable, hashtable["elementType"], VonDatum, BisDatum, null);

                                this._myBrowser.doCSV = false;

                                this.ParseCSV();
                            }
                            else if (hashtable["title"] == "doParseUmsJson")
                            {
                                // The placeholder is replaced in the configuration dictionary
                                // itself, so later passes over this element see the already
                                // substituted href. With AccountNr "123",
                                // "/accounts/@accountnr@/tx" becomes "/accounts/123/tx".
                                hashtable["href"] = hashtable["href"].ToString().Replace("@accountnr@", Zugang.AccountNr);
                                Log.Write("DoParseUmsFromJson");
                                this.DoElement(hashtable, hashtable["elementType"], VonDatum, BisDatum, null);
                                this.ParseJson();
                                
                            }
                            else if (hashtable["title"] == "ParseJsonKto")
                            {
                                Log.Write("DoParseJsonKto");
                                this.DoElement(hashtable, hashtable["elementType"], VonDatum, BisDatum, null);
                                this.ParseJsonKto();
                            }
                            else if (hashtable["title"] == "doParseCsv")
                            {
                                // No request is made here: the page already loaded by earlier
                                // elements is parsed as HTML.
                                Log.Write("DoParseUmsFromHtml");
                                
                                // For this one bank code the first doParseCsv element uses
                                // ParseUmsaetzeFromHtml and every later one, such as those reached
                                // again by paging, uses ParseUmsaetzeFromHtml2.
                                if (Zugang.BLZ != "90002008")
                                {
                                    this.ParseUmsaetzeFromHtml();
                                }
                                else
                                {
                                    if (!firstParsedHtml)
                                    {
                                        firstParsedHtml = true;
                                        this.ParseUmsaetzeFromHtml();
                                    }
                                    else
                                    {
                                        this.ParseUmsaetzeFromHtml2();
                                    }
                                }
                            }
                            else if (hashtable["title"] == "doPageNav")
                            {
                                // The value -1 marks a counter as not yet set; the configured row
                                // count and start row are read only then, so later pages keep the
                                // running offset instead of resetting it.
                                if (this.anzahlRows == -1)
                                {
                                    this.anzahlRows = Convert.ToInt32(hashtable["vAnzahlRows"]);
                                }
                                if (this.startZeile == -1)
                                {
                                    this.startZeile = Convert.ToInt32(hashtable["vStartzeile"]);
                                }
                                // The "maxPages" value is a regular expression applied to the
                                // current HTML. For a match "pages = 7" the spaces are removed,
                                // giving "pages=7", and the text after the first "=" yields
                                // maxPage 7. Without a match or without "=" maxPage keeps its
                                // previous value; non-numeric text after "=" makes Convert.ToInt32
                                // throw and fails the run.
                                string maxPages = hashtable["maxPages"];
                                System.Text.RegularExpressions.Regex regexMaxPage = new System.Text.RegularExpressions.Regex(maxPages);
                                System.Text.RegularExpressions.Match matchMaxpage = regexMaxPage.Match(this._myBrowser.CurrentHtml);
                                string maxPageText = "";
                                if (matchMaxpage.Success)
                                {
                                    maxPageText = matchMaxpage.Value;
                                    if (maxPageText.Contains("="))
                                    {
                                        string s = maxPageText.Replace(" ", "");
                                        int idx = s.IndexOf("=");
                                        idx++;
                                        s = s.Substring(idx, s.Length - idx);
                                        this.maxPage = Convert.ToInt32(s);
                                    }
                                }
                                // Only pages while more pages remain; once startPage reaches
                                // maxPage the element does nothing and the loop moves on.
                                if (this.startPage < this.maxPage)
                                {
                                    bool loadNextPage = true;
                                    // With a start date, only transactions booked strictly after
                                    // it are kept; a single older or same-day entry sets startPage
                                    // past maxPage, which stops all further paging. Buchungsdatum
                                    // must be yyyyMMdd digits so the Int64 comparison orders by
                                    // date, and VonDatum is parsed with the current culture.
                                    if (!string.IsNullOrEmpty(VonDatum))
                                    {
                                        string vonDatumText;
                                        DateTime time;
                                        List<Umsatz> list = new List<Umsatz>();
                                        time = Convert.ToDateTime(VonDatum);
                                        vonDatumText = time.ToString("yyyyMMdd");

                                        foreach (Umsatz ums in Umsaetze)
                                        {
                                            if (Convert.ToInt64(ums.Buchungsdatum) > Convert.ToInt64(vonDatumText))
                                            {
                                                list.Add(ums);
                                            }
                                            else
                                            {
                                                this.startPage = this.maxPage + 1;
                                                loadNextPage = false;
                                            }
                                        }
                                        Umsaetze = list;
                                    }
                                    if (loadNextPage)
                                    {
                                        // Advances to the next page: with anzahlRows 25 and
                                        // startZeile 1, the form is submitted with i_nStartzeile
                                        // "26". If a named input or the form "frm" is not found,
                                        // the exception fails the run.
                                        this.startPage++;
                                        this.startZeile += this.anzahlRows;
                                        this._myBrowser.Find("input", FindBy.Name, "i_nStartzeile").Value = this.startZeile.ToString();
                                        this._myBrowser.Find("input", FindBy.Name, "i_nEnde").Value = "0";
                                        this._myBrowser.Find("form", FindBy.Name, "frm").SubmitForm(null);
                                        // The parsers wrap after the last rule set, so going
                                        // back from set 0 gives the last set.
                                        if (--this.counterParserElements < 0) this.counterParserElements = this._parserElements.Count - 1;
                                        // Together with the loop's j++ this continues at j - 2, so
                                        // the two elements before this one run again on the new
                                        // page; with doPageNav at index 6 the loop resumes at
                                        // index 4.
                                        j -= 3;
                                    }
                                }
                            }
                            else if (hashtable["title"] == "doPayment")
                            {
                                Log.WriteLog("Rechnungen");
                                // Each payment node's attributes are copied into a dictionary;
                                // "@and@" in href and postValues is turned back into "&". XML
                                // forbids duplicate attribute names on one element, so Add cannot
                                // meet a duplicate key.
                                List<object> listElements = new List<object>();
                                List<Rechnung> rechnungen = new List<Rechnung>();

                                foreach (XmlNode node1 in this._payments)
                                {
                                    Dictionary<string, string> hashtable2 = new Dictionary<string, string>();
                                    foreach (XmlAttribute attr in node1.Attributes)
                                    {
                                        if (attr != null)
                                        {
                                            string value = attr.Value;

                                            if (attr.Name == "href" || attr.Name == "postValues")
                                            {
                                                if (!string.IsNullOrEmpty(value))
                                                    value = value.Replace("@and@", "&");
                                            }
                                            hashtable2.Add(attr.Name, value);
                                        }
                                    }
                                    listElements.Add(hashtable2);
                                }

                                // Declared outside the loop, so an element without "findby" reuses
                                // the attribute name set by an earlier element.
                                string strFindBy = "";
                                for (int j2 = 0; j2 < listElements.Count; j2++)
                                {
                                    Dictionary<string, string> hashtable3 = (Dictionary<string, string>)listElements[j2];
                                    string strFind = "";
                                    if (hashtable3.ContainsKey("findby"))
                                    {
                                        strFindBy = hashtable3["findby"];
                                    }
                                    if (hashtable3.TryGetValue("value", out strFind))
                                    {
                                        // Only an element whose value is "foreach" starts the
                                        // per-invoice loop; GetElement returns the matching page
                                        // elements, and each match becomes one Rechnung.
                                        if (strFind == "foreach")
                                        {
                                            HtmlResult htmlRes = this.GetElement(hashtable3);
                                            if (htmlRes.TotalElementsFound > 0)
                                            {
                                                foreach(HtmlResult htmlResult in htmlRes)
                                                {
                                                    Rechnung rechn = new Rechnung();
                                                    rechn.FindBy = strFindBy;
                                                    // The attribute named by findby supplies the invoice
                                                    // date and is also used later to find the same
                                                    // element again by value.
                                                    rechn.datum = htmlResult.GetAttribute(strFindBy);

                                                    rechn.htmlResult = htmlResult;
                                                    rechn.Element = hashtable3;
                                                    rechn.StartUrl = this._myBrowser.Url.AbsoluteUri;

                                                    // Every element after the "foreach" element becomes
                                                    // a sub-step of each invoice, run once per invoice
                                                    // further below.
                                                    for (int j3 = j2+1; j3 < listElements.Count; j3++)
                                                    {
                                                        rechn.subelements.Add((Dictionary<string, string>)listElements[j3]);
                                                    }
                                                    // With a start date, an invoice is kept only if its
                                                    // date is after VonDatum moved back one month, so a
                                                    // start on the 15th keeps invoices after the 15th of
                                                    // the previous month. A date that fails to parse is
                                                    // swallowed and leaves Add as it was.
                                                    if (!string.IsNullOrEmpty(VonDatum))
                                                    {
                                                        try
                                                        {
                                                            DateTime von = Convert.ToDateTime(VonDatum);
                                                            DateTime dt = Convert.ToDateTime(rechn.datum);
                                                            von = von.AddMonths(-1);
                                                            if (dt > von)
                                                            {
                                                                rechn.Add = true;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    else
                                                    {
                                                        rechn.Add = true;
                                                    }
                                                    if (rechn.Add)
                                                    {
                                                        rechnungen.Add(rechn);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (listElements != null)
                                {
                                    listElements.Clear();
                                    listElements = null;
                                }
                                // The stored HtmlResult is replaced by a fresh lookup by value,
                                // because the page has been navigated since it was collected.
                                // DoElement is called with an extra true argument here, unlike the
                                // other calls.
                                foreach (Rechnung rec1 in rechnungen)
                                {
                                    rec1.htmlResult = this._myBrowser.Find(rec1.Element["elementType"], FindBy.Value, rec1.datum);
                                    this.DoElement(rec1.Element, rec1.Element["elementType"], "", "", rec1.htmlResult, true);
                                    string title = "";
                                    for (int j5 = 0; j5 < rec1.subelements.Count; j5++)
                                    {
                                        Dictionary<string, string> hashtable6 = (Dictionary<string, string>)rec1.subelements[j5];
                                        // A titled sub-step only does something when its title is
                                        // "exportCsv"; titled sub-steps with any other title are
                                        // passed over, and untitled ones go to DoElement.
                                        if (hashtable6.TryGetValue("title", out title))
                                        {
                                            if (title == "exportCsv")
                                            {
                                                this._myBrowser.doCSV = true;
                                                this.DoElement(hashtable6, hashtable6["elementType"], "", "", null);
                                                this.ParseCSV();
                                                this._myBrowser.doCSV = false;
                                            }                      
                                        }
                                        else
                                        {
                                            this.DoElement(hashtable6, hashtable6["elementType"], "", "", null);
                                        }
                                    }
                                    // Returns to the list page after each invoice so that the next
                                    // invoice's element can be found again.
                                    this._myBrowser.Navigate(rec1.StartUrl);
                                }
                                if (rechnungen != null)
                                {
                                    rechnungen.Clear();
                                    rechnungen = null;
                                }
                            }
                            else
                            {
                                this.DoElement(hashtable, hashtable["elementType"], VonDatum, BisDatum, null);
                            }
                        }
                        else
                        {
                            this.DoElement(hashtable, hashtable["elementType"], VonDatum, BisDatum, null);
                        }
                    }
                    // Reaching the end of the list counts as success even if something earlier had
                    // set the flag.
                    this._isFailed = false;
                }
            }
            catch (Exception exception)
            {
                // Logs the exception with error id 9002 and the index of the failing element, then
                // adds a 9010 entry that carries message when it is non-empty and a generic text
                // otherwise.
                int errorId = 9002;
                string message = "";
                this.MyErrorClass.AddError("DoUmsaetze() ErrorMessage: " + message + "|" + "Fehler DoUmsaetze: " + exception.Message + "|" + exception.StackTrace, errorId, i);

                if (!string.IsNullOrEmpty(message))
                {
                    this.MyErrorClass.AddError(message, 9010);
                }
                else
                {
                    this.MyErrorClass.AddError("Auftrag fehlerhaft", 9010);
                }
                this._isFailed = true;
                
            }
            finally
            {
                // On failure the retry flag toggles: the first failure sets _reloadedFromCloud so
                // the next call skips ParseXMLAuszug, a second consecutive failure clears it
                // again. A successful run leaves the flag unchanged.
                if (this._isFailed)
                {
                    if (!this._reloadedFromCloud)
                    {
                        this._reloadedFromCloud = true;
                    }
                    else
                    {
                        this._reloadedFromCloud = false;
                        this._isFailed = true;
                    }
                }
            }
            // Runs after the finally block on both the success and the failure path, before the
            // result is returned.
            this.WorkIsDone();
            if (_isFailed)
                return false;
            else
            return true;
        }

        /// <summary>
        /// Runs the interactive flow: wires the form and timer handlers, shows mfrm modally and
        /// unhooks the form handlers when it closes. _isFailed starts true, and in this code only
        /// ReadSaldoAdac sets it back to false, so the call returns true only when a balance value
        /// was read.
        /// </summary>
        public bool pDoUmsaetzeAdac()
        {

            try
            {
                this._isFailed = true;

                // startID is a prefix tried by the default step when an id is not found as
                // written; it starts empty for each run.
                this.startID = "";
                // Without an end date the range ends today, formatted dd.MM.yyyy.
                if (string.IsNullOrEmpty(this.BisDatum))
                {
                    this.BisDatum = DateTime.Now.ToString("dd.MM.yyyy");
                }
                Log.Write("DoUmsaetzeAdac: Von Datum   " + VonDatum);
                Log.Write("DoUmsaetzeAdac: Bis Datum   " + BisDatum);

                this.mfrm.DoScrape += pDoScrapeAdac;
                this.mfrm.DocumentComplete += pDocumentCompleteAdac;
                this.mfrm.Navigated += pNavigatedAdac;
                this.tmrAdac.Tick += TmrAdac_Tick;

                this._maxProgress = this._formElements.Count;

                // Blocks until the form closes, either from TmrAdac_Tick after the last step or by
                // the user; the timer and the form events run on this thread's message loop
                // meanwhile.
                mfrm.ShowDialog();   // modal

                Log.Write("  Browser Form closed");
                this.mfrm.DoScrape -= pDoScrapeAdac;
                this.mfrm.DocumentComplete -= pDocumentCompleteAdac;
                this.mfrm.Navigated -= pNavigatedAdac;
                this.mfrm = null;

            }
            catch (Exception ex)
            {
                int errorId = 9002;
                string message = "";
                
                this.MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, errorId, 0);

                if (!string.IsNullOrEmpty(message))
                {
                    this.MyErrorClass.AddError(message, 9010);
                }
                else
                {
                    this.MyErrorClass.AddError("Auftrag fehlerhaft", 9010);
                }
                this._isFailed = true;

            }
            finally
            {
                if (this._isFailed)
                {
                    if (!this._reloadedFromCloud)
                    {
                        this._reloadedFromCloud = true;
                    }
                    else
                    {
                        this._reloadedFromCloud = false;
                        this._isFailed = true;
                    }
                }
            }
            this.WorkIsDone();
            Log.Write("ADAC: WorkIsDone Failed = " + _isFailed.ToString());
            if (_isFailed)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Navigation handler: a URL containing "device-auth", in any letter case, marks the
        /// device-unlock dialog both through the ref parameter and through IsAdacTANDialog, which
        /// the "tan_adac" step reads.
        /// </summary>
        private void pNavigatedAdac(string url, ref bool IsTanDialog)
        {
            if (!IsTanDialog)
            {
                if (url.ToLower().Contains("device-auth"))
                {
                    Log.Write("NavigatedAdac: TanDialog start");
                    IsTanDialog = true;
                    IsAdacTANDialog = true;
                }
            }
        }
        /// <summary>
        /// Same detection on document completion; in addition, once the dialog is active, a URL
        /// containing "financialstatus" ends it through the ref parameter.
        /// </summary>
        private void pDocumentCompleteAdac(string url, ref bool IsTanDialog)
        {
            if (!IsTanDialog)
            {
                if (url.ToLower().Contains("device-auth"))
                {
                    Log.Write("DocumentCompletedAdac: TanDialog start");
                    IsTanDialog = true;
                    IsAdacTANDialog = true;
                }
            }
            if (IsTanDialog)
            {
                if (url.ToLower().Contains("financialstatus"))
                {
                    Log.Write("DocumentCompleted: TanDialog over");
                    IsTanDialog = false;
                }
            }


        }

        /// <summary>
        /// One timer step: the timer is stopped first so that a slow step cannot be re-entered by
        /// the next tick, the form is closed once schritt has passed the last element, the retry
        /// budget is lowered by one, and the timer is restarted unless the step asked to stop. With
        /// the 500 ms interval, a budget of 30 waits about 15 seconds plus step time.
        /// </summary>
        private void TmrAdac_Tick(object sender, EventArgs e)
        {
            try
            {
                if (tmrAdac == null)
                    return;
                tmrAdac.Stop();

                if (schritt >= _formElements.Count)
                {
                    Log.Write("finished - Close Browser");
                    this.mfrm.Close();
                    return;
                }
                
                if (timerRetry > 0)
                {
                    Log.Write("  Timer-Retry: " + timerRetry);
                    timerRetry--;
                }
                bool bstopTimer;
                pScrapeAdac (out bstopTimer);
                if (bstopTimer)
                {
                    Log.Write("  Stop Timer");
                }
                else
                {
                    tmrAdac.Start();
                }
            }
            catch (Exception ex)
            {
                // Any exception switches the scraper and the form to single-step mode and leaves
                // the timer stopped, so the user continues by hand.
                Log.Write("! Exception: " + ex.Message);
                SingleStepDebug = true;
                if (mfrm != null)
                {
                    mfrm.SingleStepDebug = true;
                }
                tmrAdac.Stop();
            }
        }
        /// <summary>
        /// Handler for the form's DoScrape event. In single-step mode "back" moves one step back,
        /// "last" repeats the current step and otherwise the index advances, after which the step
        /// runs once right away. Otherwise the timer is started with a fresh budget of 30 and a 500
        /// ms interval, but only if it is not already running, so repeated calls while it runs have
        /// no effect.
        /// </summary>
        private void pDoScrapeAdac(bool last = false, bool back = false)
        {
            if (SingleStepDebug)
            {
                if (back)
                {
                    schritt--;
                }
                else if (!last)
                {
                    schritt++;
                }
                bool bstopTimer;
                pScrapeAdac(out bstopTimer);
            }
            else
            {
                if (!tmrAdac.Enabled)
                {
                    timerRetry = 30;
                    tmrAdac.Interval = 500;
                    tmrAdac.Start();
                }
            }
        }

        /// <summary>
        /// Runs the element at index schritt. An early return leaves schritt unchanged, so the same
        /// step is retried. Reaching the end advances to the next step (in single-step mode the
        /// buttons do that) and resets the retry budget to 30.
        /// </summary>
        private void pScrapeAdac (out bool stopTimer)
        {
            string elementValue = "";
            string elementID = "";
            string elementName = "";
            string elementType = "";
            HtmlElement fe;
            stopTimer = false;

            Log.NewLine();
            Log.Separator();
            Log.Write("DoScrape " + schritt + " von " + this._formElements.Count + " Single = " + SingleStepDebug.ToString() );

            // Step labels are optional; a label is shown only when the list is long enough for the
            // current index.
            if (schritt < schrittListe.Count)
            {
                mfrm.Schritt = "Schritt " + schritt + " " + schrittListe[schritt];
                Log.Write("DoScrape: Schritt " + schritt + " " + schrittListe[schritt]);
            }
            // schritt must lie within _formElements; TmrAdac_Tick checks the upper bound before
            // calling, and the cast fails for non-dictionary entries.
            Dictionary<string, string> formsCollection = (Dictionary<string, string>)this._formElements[schritt];

            this._found = false;

            this.DoProgress(schritt + 1, "Element: "  + schritt);

            // Missing keys leave the variables null; a null type then falls through to the default
            // branch and is looked up as an element id.
            formsCollection.TryGetValue("id", out elementID);
            formsCollection.TryGetValue("name", out elementName);
            formsCollection.TryGetValue("type", out elementType);
            formsCollection.TryGetValue("value", out elementValue);



          
            switch (elementType)
            {
                case "a":
                    Log.Write("  Navigate to " + elementValue);
                    // Navigation is started but not awaited; the step counts as done at once, so a
                    // following step waits by retrying until its element appears.
                    web.Navigate(elementValue);

                    break;

                case "wait":
                    // A fresh step arrives here with a budget of 29 after the tick's decrement,
                    // which is cut to 3. The next ticks lower it to 2, 1 and 0 and return each
                    // time; at 0 the step completes, so it pauses for about three ticks.
                    if (timerRetry > 20)
                    {
                        timerRetry = 3;
                    }
                    if (timerRetry > 0)
                    {
                        return;
                    }
                    break;

                case "button":
                    // The step is retried on each tick until a button with the given text has been
                    // clicked.
                    if (!LoginAdac(elementValue))
                    {
                        return;
                    }
                    break;

                case "filter":

                    if (!ClearFilterAdac(elementValue))
                    {
                        return;
                    }
                    break;

                case "tan_adac":
                    Log.Write("  Check TAN Input Adac");
                    // The chart element marks the page after login; while it is missing the step
                    // returns without advancing. It has no give-up branch: after the budget
                    // reaches 0 it keeps retrying on every tick until the chart appears.
                    fe = web.Document.GetElementById("speedometerChart");
                    if (fe == null)
                    {
                        Log.Write(" TAN nötig? ");
                        Log.Write(web.DocumentText);
                        
                        // The message is shown only once: WaitForTAN blocks it on later ticks, and
                        // the budget of 50 gives the user a longer wait before the counter reaches
                        // 0.
                        if ((web.DocumentText.Contains("neues Gerät freischalten") || IsAdacTANDialog) && !WaitForTAN)
                        {
                            Log.Write("  Text gefunden / TAN Dialog - neues Gerät freischalten nötig");

                            MessageBox.Show("Sie müssen den Zugriff einmalig als neues Gerät freischalten." + System.Environment.NewLine + "Bitte folgen Sie den Instruktionen im angezeigten Fenster.", "ADAC");

                            timerRetry = 50;  // wait for user input
                            WaitForTAN = true;
                            return;
                        }
                        return;
                    }
                    else
                    {
                        Log.Write("  speedometer gefunden");
                        IsAdacTANDialog = false;
                        WaitForTAN = false;
                    }
                    break;
                default:

                    Log.Write("DoScrape: GetElementById: " + elementID);
                    // The id is tried as written first and then with startID in front, but the
                    // prefixed form only when startID is non-empty; the prefixed id is what gets
                    // logged afterwards.
                    fe = web.Document.GetElementById(elementID);
                    if (fe == null)
                    {
                        if (!string.IsNullOrEmpty(startID))
                        {
                            elementID = startID + elementID;
                            fe = web.Document.GetElementById(elementID);
                        }
                    }
                    if (fe == null)
                    {
                        // A missing element is waited for while the budget lasts; after that the
                        // user is told, the timer stops and single-step mode is switched on so the
                        // page can be inspected and stepped through by hand.
                        if (timerRetry > 0)
                        {
                            Log.Write("  Element " + elementID + " nicht gefunden - warten");
                            return;
                        }
                        else
                        {
                            Log.Write("  Element " + elementID + " nicht gefunden.");
                            MessageBox.Show("Auf der HTML-Seite wurde das Element " + elementID + " nicht gefunden.\nDas Browser-Fenster wird jetzt angezeigt, damit Sie dies prüfen können. Bitte schicken Sie ggf. dem Support davon einen Screenshot.");
                            stopTimer = true;
                            SingleStepDebug = true;
                            mfrm.SingleStepDebug = true;
                            return;
                        }
                    }
                    Log.Write("DoScrape: GetElementById: found " + elementID + " - Typ=" + elementType );

                    switch (elementType)
                    {
                        case "input":
                            switch (elementValue)
                            {
                                case "username":
                                    // retryUserName delays typing by that many extra visits, one
                                    // per tick; the value is typed through DoSendKeys into the
                                    // focused element rather than set as an attribute.
                                    if (retryUserName > 0)
                                    {
                                        Log.Write("wait für UserName : " + retryUserName);
                                        retryUserName--;
                                        return;
                                    }
                                    else
                                    {
                                        fe.Focus();
                                        fe.Focus();
                                        DoSendKeys(Zugang.Username);
                                    }
                                    break;

                                case "password":
                                    fe.Focus();
                                    DoSendKeys(Zugang.Password);
                                    break;

                                case "vonDatum":
                                    // The start date is written only when the field is enabled;
                                    // otherwise the step waits for the next tick.
                                    if (fe.Enabled)
                                    {
                                        fe.SetAttribute("value", VonDatum);
                                        Log.Write("VonDatum: " + VonDatum);
                                        Log.Write("Element: " + fe.OuterHtml);
                                    }
                                    else
                                    {
                                        Log.Write("not enabled - wait");
                                        return;
                                    }
                                    break;

                                case "bisDatum":
                                    fe.SetAttribute("value", BisDatum);
                                    Log.Write("BisDatum: " + BisDatum);
                                    Log.Write("Element: " + fe.OuterHtml);
                                    break;
                            }
                            break;

                        case "saldo":
                            // The balance is read only while budget remains; once it reaches 0 the
                            // step passes without reading, _isFailed then stays true and the run
                            // reports failure.
                            if (timerRetry > 0)
                            {
                                if (!ReadSaldoAdac(fe))
                                {
                                    Log.Write("  Element " + elementType + " nicht gefunden - warten Retry = " + timerRetry);
                                    return;
                                }
                            }
                            break;
                        case "umsätze":
                        
                            // When no transactions are found, the step is retried on the next
                            // tick until the retry budget is used up; then the run moves on.
                            if (!ParseUmsaetzeAdac(elementID) && timerRetry > 0)
                            {
                                Log.Write("  Element " + elementType + " nicht gefunden - warten Retry = " + timerRetry);
                                return;
                            }
                            break;
                        case "combobox":
                            Log.Write("Select combobox entry " + elementID);
                            SelectZeitraumCboAdac(fe);
                            break;
                    }
                    break;
            }

            // In single-step mode the buttons move the step.
            if (!SingleStepDebug) schritt++;
            // Every step that completes, whether advanced or not, starts the next one with a full
            // budget of 30.
            timerRetry = 30;
        }

        
        /// <summary>
        /// Clicks the first button whose visible text contains value, as a case-sensitive
        /// substring; returns false when no button matches so that the step is retried.
        /// </summary>
        private bool LoginAdac(string value)
        {
            HtmlElementCollection col = web.Document.GetElementsByTagName("button");

            Log.Write("  Login-Buttons : Count = " + col.Count);

            foreach (HtmlElement fe in col)
            {
                if (fe.InnerText.Contains(value))
                {
                    Log.Write("  Login-Button found: " + fe.OuterHtml);
                    fe.InvokeMember("click");
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same matching as LoginAdac: the first button whose text contains value is clicked and
        /// true is returned; false keeps the step waiting.
        /// </summary>
        private bool ClearFilterAdac(string value)
        {
            Log.Write("ClearFilterAdac");

            HtmlElementCollection col = web.Document.GetElementsByTagName("button");

            Log.Write("  Buttons : Count = " + col.Count);

            foreach (HtmlElement fe in col)
            {
                if (fe.InnerText.Contains(value))
                {
                    Log.Write("  Login-Button found: " + fe.OuterHtml);
                    fe.InvokeMember("click");
                    return true;
                }
            }
            return false;
        }

        private void FindAccountAdac(string name, string id, string value)
        {
            Log.Write("FindAccountAdac: " + name);
            
        }

        private void SelectZeitraumCboAdac(HtmlElement elCbo)
        {
        }

        /// <summary>
        /// Searches every descendant div of el for id speedometerHoleTextContainer. Within it, unit
        /// divs set the sign and value divs pass the sign plus their text to GetSaldoFromNode and
        /// clear _isFailed. The sign applies only to value divs that come after the "verbraucht"
        /// unit in document order: unit "verbraucht" then value "123,45" passes "-123,45". Returns
        /// true only when a unit label matched, so a value without a known label still leaves the
        /// step retrying.
        /// </summary>
        private bool ReadSaldoAdac(HtmlElement el)
        {
            Log.Write("ReadSaldo: " + el.OuterHtml);
            HtmlElementCollection col;
            col = el.GetElementsByTagName("div");

            Log.Write("ReadSaldo: Elemente gefunden: " + col.Count);
            if (col.Count == 0)
                return false;

            // toFind is used only for logging; the lookup compares the id against idToFind.
            string toFind = "speedometerHoleTextContainer";
            string idToFind = "speedometerHoleTextContainer";

            Log.Write("  toFind = " + toFind);
            foreach (HtmlElement fe in col)
            {
                string className = fe.GetAttribute("className");
                string id = fe.GetAttribute("id");

                Log.Write("  className = " + className);
                Log.Write("  id = " + id);
                bool found = false;

                if (id == idToFind)
                {
                    Log.Write("ReadSaldo: Element gefunden: " + fe.OuterHtml);
                    HtmlElementCollection subCol;
                    subCol = fe.GetElementsByTagName("div");
                    string vorzeichen = "";
                    foreach (HtmlElement saldoEl in subCol)
                    {
                        string classCheck = saldoEl.GetAttribute("className");
                        Log.Write("  saldoEl.className = " + classCheck);

                        if (classCheck.StartsWith("speedometerHoleTextContentUnit"))
                        {
                            Log.Write("ReadSaldo: ContentUnit InnerText: " + saldoEl.InnerText);
                            if (saldoEl.InnerText.Trim() == "verbraucht")
                            {
                                Log.Write("ReadSaldo: Vorzeichen = -");
                                vorzeichen = "-";
                                found = true;
                            }
                            else if (saldoEl.InnerText.ToLower() == "davon guthaben")
                            {
                                //Dispo gefunden - aber kein Saldo
                                Log.Write("ReadSaldo: Guthaben gefunden");
                                found = true;
                            }
                        }
                        else if (classCheck.StartsWith("speedometerHoleTextContentValue"))
                        {
                            Log.Write("ReadSaldo: InnerText: " + saldoEl.InnerText);
                            GetSaldoFromNode(vorzeichen + saldoEl.InnerText);
                            this._isFailed = false;
                            Log.Write("ReadSaldo: Saldo = " + _saldo.Wert);
                        }
                    }
                    if (found)
                    {
                        Log.Write("ReadSaldo: Saldo gefunden : " + _saldo.Wert);
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Expects kkb-transaction-list-accordion elements whose direct child with the given id
        /// holds one child per day; each day's first child needs at least two children, a date
        /// label and a list of transaction rows. Rows with an empty date or amount are dropped
        /// after amounts pass through FilteredAmount, and the rest are appended to Umsaetze, which
        /// is created if null. The return value counts collected rows before that filter, so rows
        /// that are all dropped still count as found.
        /// </summary>
        private bool ParseUmsaetzeAdac(string id)
        {
            bool found = false;
            List<Umsatz> umsaetze = new List<Umsatz>();
            Log.Write("\nParseUms: start");

            HtmlElementCollection colListAccordion = web.Document.GetElementsByTagName("kkb-transaction-list-accordion");
            Log.Write(" kkb-trans-list Count = " + colListAccordion.Count);

            foreach (HtmlElement listA in colListAccordion)
            {
                HtmlElement tLstGrp = null;
                foreach (HtmlElement child in listA.Children)
                {
                    if (child.GetAttribute("id") == id)
                    {
                        tLstGrp = child;
                        break;
                    }
                }
                if (tLstGrp != null)
                {
                    Log.Write("ParseUms: Anzahl Datums-Knoten: " + tLstGrp.Children.Count);

                    foreach (HtmlElement datRow in tLstGrp.Children)
                    {
                        Log.Write(System.Environment.NewLine + "DatRow:" + System.Environment.NewLine + datRow.OuterHtml + System.Environment.NewLine);

                        string umsClassName = datRow.GetAttribute("className");
                        Log.Write("  umsRow ClassName = " + umsClassName);

                        Log.Write("ParseUms: Anzahl Unter-Knoten unter Datum: " + datRow.Children.Count);

                        if (datRow.Children.Count > 0)
                        {
                            HtmlElement hDiv = datRow.Children[0];
                            if (hDiv.Children.Count > 1)
                            {
                                HtmlElement divDate = hDiv.Children[0];
                                Log.Write("Datum-Label: InnterText = " + divDate.InnerText);
                                string Datum = divDate.InnerText.Trim();
                                // Relative labels "heute" and "gestern" become today's and
                                // yesterday's dates through the MibelixProcs converters; the
                                // result must still pass the length check below.
                                if (Datum.ToLower() == "heute")
                                {
                                    Datum = MibelixProcs.ConvHBCI2DateString(MibelixProcs.TodayHbci());
                                    Log.Write("  Datum heute -> " + Datum);
                                }
                                else if (Datum.ToLower() == "gestern")
                                {
                                    Datum = MibelixProcs.ConvHBCI2DateString(MibelixProcs.ConvDate2HBCI(DateTime.Today.AddDays(-1)));
                                    Log.Write("  Datum gestern -> " + Datum);
                                }


                                // Only ten-character labels containing "20", such as dd.MM.yyyy
                                // dates, are accepted; any other day label is skipped along with
                                // its transactions.
                                if (Datum.Length == 10 && Datum.Contains("20"))
                                {
                                    HtmlElement transactionList = hDiv.Children[1];
                                    Log.Write("TransactionList: " + transactionList.TagName);
                                    Log.Write("  Transaction-Count für Datum " + Datum + ":" + transactionList.Children.Count);

                                    foreach (HtmlElement umsRow in transactionList.Children)
                                    {
                                        GetUmsRowAdac(umsRow, umsaetze, Datum);
                                    }
                                }
                                else
                                {
                                    Log.Write("  Datum " + Datum + " übersprungen");
                                }
                            }
                        }

                    }
                }
                else
                {
                    Log.Write(" Element mit ID = " + id + " nicht gefunden");
                }
            }

            Log.Write("ParseUms Count: " + umsaetze.Count);

            if (Umsaetze == null)
            {
                Umsaetze = new List<Umsatz>();
            }

            if (Umsaetze != null)
            {
                foreach (Umsatz ums in umsaetze)
                {
                    Log.Write("Ums: " + ums.Buchungsdatum + " " + ums.Betrag + " " + ums.VWZ);
                    if (!string.IsNullOrEmpty(ums.Betrag))
                    {
                        ums.Betrag = FilteredAmount(ums.Betrag);
                    }
                    if (!string.IsNullOrEmpty(ums.Buchungsdatum) && !string.IsNullOrEmpty(ums.Betrag))
                    {
                        Umsaetze.Add(ums);
                    }
                }
            }

            return (umsaetze.Count > 0) || found;

        }

        /// <summary>
        /// Builds one transaction from every descendant div of the row, matched by exact className,
        /// so a div carrying additional classes is not recognised. A label containing "vorgemerkt"
        /// discards the whole row, even if other parts were read already. The row is appended, with
        /// its booking date set from Datum through GetBuchung, only when a description, name or
        /// amount was found.
        /// </summary>
        private void GetUmsRowAdac(HtmlElement umsRow, List<Umsatz>umsaetze, string Datum)
        {
            bool vorhanden = false;

            Umsatz u = new Umsatz();

            HtmlElementCollection divs = umsRow.GetElementsByTagName("div");
            Log.Write("GetUmRowAdac: divs.Count = " + divs.Count);
            foreach (HtmlElement div in divs)
            {
                string className = div.GetAttribute("className");

                Log.Write("GetUmRowAdac: div className = " + className);

                if (className == "list-item__content__labels")
                {
                    // Label-Zeile
                    Log.Write("  Found Label " + className);
                    if (!string.IsNullOrEmpty(div.InnerText) && div.InnerText.ToLower().Contains("vorgemerkt"))
                    {
                        Log.Write("  Vorgemerkter Umsatz - überspringen: " + div.InnerText);
                        return;
                    }
                }
                else if (className == "list-item__content__details")
                {
                    // Verwendungszweck
                    Log.Write("  Found VWZ " + className);

                    if (div.Children.Count > 0)
                    {
                        HtmlElement description = div.Children[0];
                        Log.Write("  description = " + description.InnerText);
                        // Descriptions are appended rather than assigned, so several detail divs
                        // in one row are concatenated.
                        u.VWZ += description.InnerText;
                        Log.Write("  VWZ = " + u.VWZ);
                        vorhanden = true;
                    }
                }
                else if (className == "list-item__content__subtext")
                {
                    Log.Write("  Found Name " + className);

                    if (div.Children.Count > 0)
                    {
                        HtmlElement description = div.Children[0];
                        Log.Write("  description = " + description.InnerText);
                        u.Empf = description.InnerText;
                        Log.Write("  VWZ = " + u.VWZ);
                        vorhanden = true;
                    }
                }
                else if (className == "list-item__amount")
                {
                    // Wert und Waehrung
                    if (div.Children.Count > 0)
                    {
                        HtmlElement divBetrag = div.Children[0];
                        Log.Write("  divBetrag.InnerText = " + divBetrag.InnerText);
                        // Rows showing one of the two bonus-point texts checked here carry no
                        // money amount: the text goes into the purpose and Betrag is fixed at
                        // "0,00" instead of being parsed by GetAmount.
                        if (divBetrag.InnerText.Contains("Amazon Punkte"))
                        {
                            Log.Write("  Amazon-Punkte erkannt");
                            u.VWZ += " " + divBetrag.InnerText;
                            u.Betrag = "0,00";
                        }
                        else if(divBetrag.InnerText.ToLower().Contains("adac boni"))
                        {
                            Log.Write("  ADAC Boni erkannt");
                            u.VWZ += " " + divBetrag.InnerText;
                            u.Betrag = "0,00";
                        }
                        else
                        {
                            GetAmount(divBetrag.InnerText, ref u);
                        }
                        Log.Write("  Betrag = " + u.Betrag);
                        vorhanden = true;
                    }
                }
            }
            if (vorhanden)
            {
                Log.Write("  Found Ums - Add");
                GetBuchung(Datum, ref u);
                umsaetze.Add(u);
                u = null;
                u = new Umsatz();
                Log.Write(" ");
            }



        }

    }









}
