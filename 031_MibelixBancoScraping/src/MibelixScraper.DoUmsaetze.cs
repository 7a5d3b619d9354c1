/*
 * Drives one configured scraping run for a bank account and turns a configured page value into the
 * account balance. DoUmsaetze, or DoTestUmsaetze with a local HTML file, first resets the balance
 * and failure state. Unless a failed earlier run left them loaded, it reads the step list from the
 * XML configuration into _formElements. It then opens the start page and hands over to
 * pDoUmsaetze, which runs the step dictionaries in order. Titled steps go through pDoElementTitle
 * for CSV export, JSON or HTML parsing, TAN handling, paging and the doPayment downloads, and the
 * rest go straight to DoElement. All steps share the browser, the date range, the Umsaetze list
 * and the failure flag held in fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Media;
using System.Management;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Threading;
using System.Text.RegularExpressions;
using CysaVik;
using Mibelix;
using Mibelix.Banco.Procs;
using HtmlAgilityPack;
using SimpleBrowser;
using Mibelix.Banco.Scraping.Classes;

namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {
        /// <summary>
        /// Fills _saldo from one XML config node and returns true in every case. nodeInnerText is
        /// the caller's raw text. The node's stuffType attribute can replace it, either by a
        /// difference of two XPath values ("calcSal") or by a counted search ("findSaldo"). Any
        /// missing attribute throws inside the first try and is swallowed, so the caller's text is
        /// then used unchanged.
        /// </summary>
        private bool GetSaldo(XmlNode node, string nodeInnerText,string xPath,HtmlNode documentNode)
        {
            bool doCalcSaldo = false;
            string firstXpath = "";
            string secondXpath = "";

            try
            {
                // For "calcSal" only the two XPaths are stored here; the subtraction runs after
                // this block so a failing lookup cannot stop the later cleanup.
                if (node.Attributes["stuffType"].Value == "calcSal")
                {
                    firstXpath = node.Attributes["firstXpath"].Value;
                    secondXpath = node.Attributes["secondXpath"].Value;
                    doCalcSaldo = true;
                }

                if (node.Attributes["stuffType"].Value == "findSaldo")
                {
                    string findText = node.Attributes["findText"].Value;
                    int atIndex = Convert.ToInt32(node.Attributes["atIndex"].Value);
                    // The xPath parameter is overwritten by the node's own xpathtosearch, so the
                    // caller's value plays no part in this case.
                    xPath = node.Attributes["xpathtosearch"].Value;
                    HtmlNodeCollection elemAllNodes = documentNode.SelectNodes(xPath);
                    if (elemAllNodes != null)
                    {
                        // counter counts the nodes containing findText seen so far. The node read
                        // when it reaches atIndex is the one after that match. Example: nodes
                        // "Saldo" and "1.234,56 EUR", findText "Saldo", atIndex 1. The first node
                        // raises counter to 1, so the second node's text is taken. With atIndex 0
                        // the very first node is taken whatever it contains.
                        int counter = 0;

                        foreach (HtmlNode elemX in elemAllNodes)
                        {
                            // Decoding entities first lets findText match text such as "&euro;" in
                            // its displayed form.
                            string innerText = WebUtility.HtmlDecode(elemX.InnerText);

                            if (counter == atIndex)
                            {
                                nodeInnerText = innerText;

                                break;
                            }
                            else
                            {
                                if (innerText.Contains(findText))
                                    counter++;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            if (doCalcSaldo)
            {
                try
                {
                    // A node the XPath does not find counts as 0. Example: first "1.500,00",
                    // second "200,00" gives 1300.
                    double fgValue = 0.0;
                    double first = 0.0;
                    double second = 0.0;
                    HtmlNode firstNode = documentNode.SelectSingleNode(firstXpath);
                    HtmlNode secondNode = documentNode.SelectSingleNode(secondXpath);
                    

                    if (firstNode != null)
                    {
                        // FilteredAmount strips the text before it is parsed with the de-DE
                        // culture, so "1.500,00" reads as 1500.
                        first = Convert.ToDouble(FilteredAmount(firstNode.InnerText), culture);
                    }
                    if (secondNode != null)
                    {
                        second = Convert.ToDouble(FilteredAmount(secondNode.InnerText), culture);
                    }
                    
                    fgValue = first - second;
                    // ToString takes no culture argument here, so the text follows the thread's
                    // current culture rather than the culture field.
                    nodeInnerText = fgValue.ToString();
                }
                catch
                {

                }
            }


            // _saldo is created only when missing. The run methods create a fresh one at start, so
            // repeated calls in one run overwrite the same object.
            if (_saldo == null)
                _saldo = new Saldo();

            // Strips line breaks, currency marks, spaces and known label text so only the number
            // and its sign marks remain, e.g. "Aktueller Saldo\r\n 1.234,56 EUR" becomes
            // "1.234,56".
            nodeInnerText = nodeInnerText.Replace("\r\n", "");
            nodeInnerText = nodeInnerText.Replace("€", "");
            nodeInnerText = nodeInnerText.Replace("EUR", "");
            nodeInnerText = nodeInnerText.Replace(" ", "");
            nodeInnerText = nodeInnerText.Replace("\n", "");
            nodeInnerText = nodeInnerText.Replace("?", "");
            nodeInnerText = nodeInnerText.Replace("</form>", "");
            nodeInnerText = nodeInnerText.Replace("  ", "");
            nodeInnerText = nodeInnerText.Replace("AktuellerSaldo", "");
            nodeInnerText = nodeInnerText.Replace("KontodetailsAktuellerKontostand", "");
            _saldo.Datum = MibelixProcs.ConvDate2HBCI(DateTime.Now);

            if (!string.IsNullOrEmpty(nodeInnerText))
            {
                // Moves a minus sign from any position to the front, so "123,45-" becomes
                // "-123,45".
                if (nodeInnerText.Contains("-"))
                {
                    nodeInnerText = "-" + nodeInnerText.Replace("-", "");
                }

                if (nodeInnerText.Contains("+"))
                {
                    nodeInnerText = nodeInnerText.Replace("+", "");
                }

                // A trailing "S" marks a debit, giving "123,45S" -> "-123,45". Only an uppercase
                // S counts, so a lowercase s in a label such as "Kontostand" leaves the sign. An
                // amount that already carried "-" gets "--", which FilteredAmount below reduces
                // to one minus.
                if (nodeInnerText.Contains("S"))
                {
                    nodeInnerText = "-" + nodeInnerText.Replace("S", "");
                }

                _saldo.Wert = nodeInnerText;
            }
            else
            {
                // Nothing left after cleanup is stored as zero in the German format, matching the
                // reset value set by the run methods.
                _saldo.Wert = "0,00";
            }

            if (!string.IsNullOrEmpty(_saldo.Wert))
            {
                // A final pass through FilteredAmount plus whitespace removal covers values that
                // came from the "-" and "S" rewrites above.
                _saldo.Wert = FilteredAmount(_saldo.Wert);
                _saldo.Wert = Regex.Replace(_saldo.Wert, " ", "");
                _saldo.Wert = Regex.Replace(_saldo.Wert, "\t", "");
                _saldo.Wert = _saldo.Wert.Replace("\n", "");
            }


            return true;
        }


        /// <summary>
        /// Fixed dispatch IDs keep the events at the same COM DispId for late-bound callers.
        /// </summary>
        [DispId(1610743808)]
        public event ProgressDel Progress;
        [DispId(1610743809)]
        public event WorkIsDoneDel WorkIsDone;


        /// <summary>
        /// Pfad zum Programm  
        /// </summary>
        private string _programPath { get; set; }
        /// <summary>
        /// Pfad zu den Daten
        /// </summary>
        private string _dataPath { get; set; }
        /// <summary>
        /// Pfad zur Raw-HTML Outputdatei
        /// </summary>
        private string _XmlPath { get; set; }

        /// <summary>
        /// DateiName für CSV
        /// </summary>
        public string csvFile { get; set; }
        /// <summary>
        /// Unterkonto , wenn ein Girokonto plus einem anderen Konto abgefragt wird
        /// </summary>
        public string SubAccountNr { get; set; }
        /// <summary>
        /// Umsätze im CSV Format
        /// </summary>
        public string CSVUmsaetze { get; set; }
        /// <summary>
        /// Basisurl
        /// </summary>
        public string _RootUrl { get; set; }
        /// <summary>
        /// Log datei
        /// </summary>
        public string _LogFile { get; set; }
        /// <summary>
        /// Ausführliches Logging
        /// </summary>
        public bool ExtendedLog { get; set; }
        /// <summary>
        /// Jeden Ausführungsschritt loggen
        /// </summary>
        public bool doLog { get; set; }
        /// <summary>
        /// UserAgent
        /// </summary>
        private string _UserAgent { get; set; }
        /// <summary>
        /// Set after a run fails, so the next run skips ParseXmlFile and reuses the step lists
        /// already loaded. A second failure clears it again, so the run after that reloads the
        /// configuration.
        /// </summary>
        private bool _reloadedFromCloud { get; set; }
        /// <summary>
        /// Ist beim letzten Versuch die fehlgeschlagen?
        /// </summary>
        private bool _isFailed { get; set; }

        /// <summary>
        /// Null until a parser step fills it. Each run resets it to null before starting.
        /// </summary>
        public List<Umsatz> Umsaetze { get; set; }
        public List<Auszug> Auszuege { get; set; }

        public MibelixScrapingZugang Zugang
        {
            get
            {
                return _zugang;
            }
            set
            {
                _zugang = value;
            }
        }
        /// <summary>
        /// Each read copies the latest code and message from MyErrorClass into _errors, so the
        /// returned object reflects the error state at read time.
        /// </summary>
        public Error Error
        {
            get
            {
                _errors.Code = MyErrorClass.GetLastErrorCode();
                _errors.Message = MyErrorClass.GetLastError();
                return _errors;
            }
            set { _errors = value; }
        }
        public Saldo Saldo
        {
            get
            {
                return _saldo;
            }
            set { _saldo = value; }
        }

        private System.Windows.Forms.Timer tmrAdac = new System.Windows.Forms.Timer();
        private Boolean IsAdacTANDialog = false;
        private Boolean WaitForTAN = false;
        private Boolean alreadyLoggedIn = false;
        private List<string> datumJahrTemp = new List<string>();
        private List<string> datumTagMonatTemp = new List<string>();
        private List<Umsatz> umsaetze = new List<Umsatz>();
        private int dateCounter = 0;
        private int counter = 0;

        private System.Windows.Forms.Timer tmrSantander = new System.Windows.Forms.Timer();
        private List<string> schrittListe = new List<string>();
        public bool SingleStepDebug = false;
        public bool ShowBrowser = false;
        private int schritt = 0;
        private int timerRetry = 0;

        private System.Windows.Forms.Timer tmrBarclay = new System.Windows.Forms.Timer();
        private int retryUserName = 6;
        private bool loginProcess = false;
        private string startID = "";
        private bool IsDkbTanDialog = false;
        private bool CancelTanDialog = false;
        private int TanDialogCount = 0;
        /// <summary>
        /// The fields below hold per-run parser state shared between pDoUmsaetze, pDoElementTitle
        /// and the parser methods.
        /// </summary>
        private List<HtmlResult> listResults = new List<HtmlResult>();
        private List<string> listLabels = new List<string>();
        private string VonDatum = "";
        private string BisDatum = "";        
        private string _valueCheck="";
        private string _textProgress = "";
        private bool _foundLoginSubmit=false;
        private bool _found=false;

        private bool foundSaldo = false;
        private bool firstParsedHtml = false;
        /// <summary>
        /// Each entry is a Dictionary&lt;string, string&gt; of one step's attributes. pDoUmsaetze
        /// casts every entry to that type, so any other type makes it throw.
        /// </summary>
        private List<object> _formElements = new List<object>();
        private List<HtmlResult> results = new List<HtmlResult>();
        private List<XmlNodeList> _parserElements = new List<XmlNodeList>();
        private List<HtmlNode> htmlNodesToParse = new List<HtmlNode>();
        private int _percentProgress = 1;
        private int _maxProgress = 0;
        /// <summary>
        /// Page counters for doPageNav. Paging continues only while startPage is below the maxPage
        /// read from the current HTML.
        /// </summary>
        private int startPage = 1;
        private int maxPage = 0;
        /// <summary>
        /// Index of the parser rule set in _parserElements. doPageNav steps it back by one,
        /// wrapping to the end, before re-running the parse steps.
        /// </summary>
        private int counterParserElements = 0;
        
        /// <summary>
        /// -1 marks "not yet read". doPageNav then takes the first row and the rows per page from
        /// the step's vStartzeile and vAnzahlRows attributes, once only.
        /// </summary>
        private int startZeile = -1;
        private int anzahlRows = -1;

        private Browser _myBrowser = null;
        private MibelixScrapingZugang _zugang = new MibelixScrapingZugang();
        private Saldo _saldo = new Saldo();
        private Error _errors = new Error();
        private HtmlResult htmlElements = null;

        private Boolean onlyBrowserAbruf = true;
        /// <summary>
        /// German culture, so amounts such as "1.234,56" parse with comma decimals.
        /// </summary>
        private CultureInfo culture = new CultureInfo("de-DE");
        private bool IsErrorVerbindungZumServer = false;

        #region Constructor
        public MibelixScraper(string url)
        {
            _myBrowser = new Browser();
            _RootUrl = url;
        }
        /// <summary>
        /// Besides creating the browser and error collector, this sets TLS 1.2 through
        /// ServicePointManager, which applies to the whole process. Any failure here is swallowed.
        /// </summary>
        public MibelixScraper()
        {
            try
            {
                _myBrowser = new Browser();
                MyErrorClass = new MibelixError();
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                culture = CultureInfo.GetCultureInfo("de-DE");
            }
            catch
            {

            }
        }
        #endregion
        #region Public Functions
        #region progress
        /// <summary>
        /// Integer percentage of steps done. For example, point 3 with _maxProgress 12 gives 25.
        /// The run methods set _maxProgress to the step count before pDoUmsaetze calls this, and
        /// any exception, including division by zero, is logged as error 9001 instead of thrown.
        /// </summary>
        private void DoProgress(int point, string text)
        {
            try
            {
                _percentProgress = point * 100 / _maxProgress;
                _textProgress = text;
                if (Progress != null) Progress(_percentProgress, text);
            }
            catch (Exception ex)
            {
                MyErrorClass.AddError("Interner Fehler: " + ex.Message + "|" + ex.StackTrace, 9001);
            }
        }
        #endregion
        public void SetPaths(string programmPath, string dataPath)
        {
            try
            {
                _programPath = programmPath;
                _dataPath = dataPath;
            }
            catch (Exception ex)
            {
                MyErrorClass.AddError("Interner Fehler SetPaths: " + ex.Message + "|" + ex.StackTrace, 9001);
            }
        }
        /// <summary>
        /// Returns null when the list is null or empty. Otherwise the index goes straight to the
        /// list.
        /// </summary>
        public Umsatz GetUmsatz(int index)
        {
            if (Umsaetze != null)
            {
                if (Umsaetze.Count > 0)
                {
                    return Umsaetze[index];
                }
                else
                    return null;
            }
            else
                return null;
        }
        public Auszug GetAuszug(int index)
        {
            if (Auszuege != null)
            {
                if (Auszuege.Count > 0)
                {
                    return Auszuege[index];
                }
                else
                    return null;
            }
            else
                return null;
        }
        public int GetUmsatzCount()
        {
            if (Umsaetze != null)
            {
                return Umsaetze.Count;
            }
            else
                return 0;
        }
        public int GetAuszugsCount()
        {
            if (Auszuege != null)
            {
                return Auszuege.Count;
            }
            else
                return 0;
        }
        /// <summary>
        /// Die Funktion führt die gelesenen Aktionen in der Xml-Datei aus und startet die
        /// PArserAktionen zum Erstellen einer CSV-Datei.
        /// 
        /// Die Datei kann man sich mit DKB_PostBank.XsltSpy.exe anschauen
        /// 
        /// Zu beachten ist, das für jedes Form-Tag ein CompleteUrl-Tag folgt
        /// Somit kann die Url nachgestellt werden wie beim Browser,
        /// und es können Formvariablen und Werte ermittelt werden.
        /// </summary>
        /// 
        public Boolean DoTestUmsaetze(string testDatei)
        {
            // Resets the per-run flags so an earlier run's HTML-parse state and connection error
            // do not carry over.
            IsErrorVerbindungZumServer = false;
            firstParsedHtml = false;
            try
            {
                _saldo = new Saldo();
                _saldo.Datum = DateTime.Now.ToString("yyyyMMdd");
                _saldo.Wert = "0,00";
                foundSaldo = false;

                // Logs the first three characters followed by one "x" per remaining character less
                // one, e.g. 3 characters and 6 x for a 10-character number.
                OriginalAccountNr = Zugang.AccountNr;
                if (OriginalAccountNr.Length > 4)
                    Log.WriteLog("OriginalAccountNr = " + OriginalAccountNr.Substring(0, 3) + new String('x', OriginalAccountNr.Length-4));
                else
                    Log.WriteLog("OriginalAccountNr Len < 4");
                Umsaetze = null;
                // each run starts unfailed; a failed step sets it in pDoUmsaetze
                _isFailed = false;
                MyErrorClass.scraping = this;
                if (!_reloadedFromCloud)
                {
                    ParseXmlFile();
                }
                MyErrorClass.StartLog();

                if (!_isFailed)
                {
                    // Browser settings are applied only after the configuration loaded without
                    // failure.
                    _myBrowser.RetainLogs = true;
                    if (Zugang.BLZ == "62220000")
                    {
                        if (_myBrowser != null)
                        {
                            _myBrowser.isSchwaebischHall = true;
                        }
                    }

                    _myBrowser.UserAgent = _UserAgent;
                    
                    // The test file is checked only after the XML has been parsed. A missing file
                    // returns false without raising WorkIsDone and without setting _isFailed.
                    if (!File.Exists(testDatei))
                    {
                        MyErrorClass.AddError("Test-Datei existiert nicht", 9000);
                        return false;
                    }
                    _myBrowser.Navigate(testDatei);

                    // Progress is measured against the number of configured steps.
                    _maxProgress = _formElements.Count;
                    pDoUmsaetze();
                }
            }
            catch (Exception ex)
            {
                int ErrorCode = 99999;
                string ErrorMessage = "";

                MyErrorClass.AddError("DoTestUmsaetze() ErrorMessage: " + ex.Message + "|" + ex.StackTrace, ErrorCode, 0);
                _isFailed = true;
            }
            finally
            {
                // Failure only toggles _reloadedFromCloud. After a first failure it becomes true
                // and the next run skips ParseXmlFile. After a second failure it is reset, so the
                // following run reloads. _isFailed stays true in both branches.
                if (_isFailed)
                {
                    if (!_reloadedFromCloud)
                    {
                        _reloadedFromCloud = true;
                    }
                    else
                    {
                        _reloadedFromCloud = false;
                        _isFailed = true;
                    }
                }
            }

            // WorkIsDone fires on success and on failure. It does not fire for the missing test
            // file, which returned earlier.
            if (WorkIsDone != null)
                WorkIsDone();
            if (_isFailed)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Die Funktion führt die gelesenen Aktionen in der Xml-Datei aus und startet die
        /// PArserAktionen zum Erstellen einer CSV-Datei.
        /// 
        /// Die Datei kann man sich mit DKB_PostBank.XsltSpy.exe anschauen
        /// 
        /// Zu beachten ist, das für jedes Form-Tag ein CompleteUrl-Tag folgt
        /// Somit kann die Url nachgestellt werden wie beim Browser,
        /// und es können Formvariablen und Werte ermittelt werden.
        /// </summary>
        /// 
        public Boolean DoUmsaetze(string vonDatum, string bisDatum)
        {
            #region new BrowserFunction
            // These bank codes take the separate browser path, which handles its own dates, saldo
            // and WorkIsDone. None of the state reset below happens for them.
            if (Zugang.BLZ == "10011001" || Zugang.BLZ == "12030000" || Zugang.BLZ == "20130600" || Zugang.BLZ == "90001001" || Zugang.BLZ == "90001002" || Zugang.BLZ == "90001003")
            {
                return pDoUmsaetzeBrowser(vonDatum, bisDatum);
            }
            else
            {
                #region MibelixScrapingClass

                onlyBrowserAbruf = false;
                IsErrorVerbindungZumServer = false;
                firstParsedHtml = false;

                try
                {
                    // Converts the HBCI-format dates into the forms used by the steps. An empty
                    // end date with a start date means today in "dd.MM.yyyy". Conversion errors
                    // are swallowed, leaving the fields as they were.
                    VonDatum = ConvertHbciFormatToDate(vonDatum);
                    BisDatum = ConvertHbciFormatToDate(bisDatum);
                    if (string.IsNullOrEmpty(bisDatum) && !string.IsNullOrEmpty(vonDatum))
                    {
                        BisDatum = DateTime.Now.ToString("dd.MM.yyyy");
                    }
                }
                catch
                {
                }

                try
                {
                    // Resets the balance to zero for today, so a run that finds no saldo still
                    // reports "0,00".
                    _saldo = new Saldo();
                    _saldo.Datum = DateTime.Now.ToString("yyyyMMdd");
                    _saldo.Wert = "0,00";
                    foundSaldo = false;

                    OriginalAccountNr = Zugang.AccountNr;
                    if (OriginalAccountNr.Length > 3)
                        Log.WriteLog("OriginalAccountNr = " + OriginalAccountNr.Substring(0, 3) + new String('x', OriginalAccountNr.Length - 4));
                    else
                        Log.WriteLog("OriginalAccountNr Len < 4");
                    Umsaetze = null;
                    // each run starts unfailed; a failed step sets it in pDoUmsaetze
                    _isFailed = false;

                    MyErrorClass.scraping = this;
                    if (!_reloadedFromCloud)
                    {
                        // Loads _formElements and the parser lists from the XML config. A load
                        // that fails sets _isFailed, and the block below is then skipped.
                        ParseXmlFile();
                    }
                    MyErrorClass.StartLog();

                    if (!_isFailed)
                    {
                        _myBrowser.RetainLogs = true;
                        if (Zugang.BLZ == "62220000")
                        {
                            if (_myBrowser != null)
                            {
                                _myBrowser.isSchwaebischHall = true;
                            }
                        }

                        _myBrowser.UserAgent = _UserAgent;
                        _myBrowser.Navigate(_RootUrl);

                        _maxProgress = _formElements.Count;
                        pDoUmsaetze();
                    }
                }
                catch (Exception ex)
                {
                    int ErrorCode = 9002;
                    string ErrorMessage = "";

                    MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, ErrorCode, 0);
                    _myBrowser.Log("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, LogMessageType.Error);

                    // ErrorMessage is always empty here, so the generic "Auftrag fehlerhaft" entry
                    // is the one added.
                    if (!String.IsNullOrEmpty(ErrorMessage))
                    {
                        MyErrorClass.AddError(ErrorMessage, 9010);
                    }
                    else
                        MyErrorClass.AddError("Auftrag fehlerhaft", 9010);

                    _isFailed = true;
                }
                finally
                {
                    // Same retry toggle as in DoTestUmsaetze: one failure keeps the loaded config
                    // for the next call, and a second forces a reload.
                    if (_isFailed)
                    {
                        if (!_reloadedFromCloud)
                        {
                            _reloadedFromCloud = true;
                        }
                        else
                        {
                            _reloadedFromCloud = false;
                            _isFailed = true;
                        }
                    }
                }

                if (WorkIsDone != null)
                    WorkIsDone();

                if (_isFailed)
                {
                    return false;
                }
                else
                {
                    return true;
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// Runs every configured step in order. anzahl records the step index for the error entry
        /// if a step throws. Any exception stops the loop and marks the run failed.
        /// </summary>
        private void pDoUmsaetze()
        {
            int i;

            int anzahl = 0;

            try
            {
                for (i = 0; i < _formElements.Count; i++)
                {
                    anzahl = i;

                    Dictionary<string, string> element = (Dictionary<string, string>)_formElements[i];

                    _found = false;
                    DoProgress(i + 1, "Element: " + i);
                    Log.WriteLog("DoUmsaetze  Element: " + i.ToString());

                    // A step with a title attribute goes to pDoElementTitle, which receives i by
                    // ref so doPageNav can move the loop back. Steps without a title go straight
                    // to DoElement with the current date range.
                    if (element.TryGetValue("title", out _valueCheck))
                    {
                        pDoElementTitle(element,ref i);
                    }
                    else
                    {
                        DoElement(element, element["elementType"], VonDatum, BisDatum, null, false);
                    }
                    
                    // While the TAN dialog flag is set, the same step is repeated on the next pass
                    // instead of advancing.
                    if (IsDkbTanDialog)
                        i--;
                    // A cancelled TAN dialog ends the run without marking it failed here.
                    if (CancelTanDialog)
                    {
                        break;
                    }
                }
            }

            catch (Exception ex)
            {
                int ErrorCode = 9002;
                string ErrorMessage = "";

                MyErrorClass.AddError("pDoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, ErrorCode, anzahl);
                _myBrowser.Log("pDoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, LogMessageType.Error);

                if (!String.IsNullOrEmpty(ErrorMessage))
                {
                    MyErrorClass.AddError(ErrorMessage, 9010);
                }
                else
                    MyErrorClass.AddError("Auftrag fehlerhaft", 9010);

                _isFailed = true;
            }
        }
        /// <summary>
        /// Dispatches a titled step by its title. Every branch except doParseCsv, tan_sca_dkb and
        /// doPageNav first executes the step through DoElement and then runs the matching parser on
        /// the resulting page or data. Unknown titles are executed as plain steps.
        /// </summary>
        private void pDoElementTitle(Dictionary<string, string> element, ref int i)
        {
            Log.WriteLog("pDoElementTitle: " + element["title"]);
            _myBrowser.Log("pDoElementTitle: " + element["title"], LogMessageType.Error);

            if (element["title"] == "exportCsv")
            {
                #region ExportCsv
                Log.WriteLog("ExportCsv  Start");

                // For this bank code the step runs without CSV capture. doCSV is reset right
                // after, so only this one step's download is captured for ParseCSV.
                if (Zugang.BLZ == "70022200")
                {
                    _myBrowser.doCSV = false;
                }
                else
                {
                    _myBrowser.doCSV = true;
                }

                DoElement(element, element["elementType"], VonDatum, BisDatum, null, false);
                _myBrowser.doCSV = false;

                ParseCSV();
                #endregion

            }
            else if (element["title"] == "doParseUmsJson")
            {
                #region DoParseUmsFromJson
                // The placeholder is replaced in the shared step dictionary itself, so later
                // passes over the same _formElements no longer see "@accountnr@".
                element["href"] = element["href"].ToString().Replace("@accountnr@", Zugang.AccountNr);

                Log.Write("DoParseUmsFromJson");
                DoElement(element, element["elementType"], VonDatum, BisDatum, null, false);
                ParseJson();
                #endregion
            }
            else if (element["title"] == "doParseUmsJsonVia")
            {
                #region DoParseUmsFromJson
                Log.Write("DoParseUmsFromJson");
                DoElement(element, element["elementType"], VonDatum, BisDatum, null, false);
                ParseJsonVia();
                #endregion
            }

            else if (element["title"] == "ParseJsonKto")
            {
                #region DoParseJsonKto
                Log.Write("DoParseJsonKto");
                DoElement(element, element["elementType"], VonDatum, BisDatum, null, false);
                ParseJsonKto();
                #endregion
            }
            else if (element["title"] == "doParseCsv")
            {
                #region DoParseUmsFromHtml
                Log.Write("DoParseUmsFromHtml");
                // Only for bank code 90002008 does the parser switch. The first doParseCsv step of
                // a run uses ParseUmsaetzeFromHtml, and every later one uses
                // ParseUmsaetzeFromHtml2. firstParsedHtml is reset at the start of each run.
                if (Zugang.BLZ != "90002008")
                {
                    ParseUmsaetzeFromHtml();
                }
                else
                {
                    if (!firstParsedHtml)
                    {
                        firstParsedHtml = true;
                        ParseUmsaetzeFromHtml();
                    }
                    else
                    {
                        ParseUmsaetzeFromHtml2();
                    }
                }

                #endregion
            }
            else if (element["title"] == "tan_sca_dkb")
            {
                #region TAN DKB
                Log.Write("TAN-Abfrage für DKB");
                TANAuswahlDKB();
                #endregion
            }
            else if (element["title"] == "doPageNav")
            {
                if (anzahlRows == -1)
                {
                    anzahlRows = Convert.ToInt32(element["vAnzahlRows"]);
                }

                if (startZeile == -1)
                {
                    startZeile = Convert.ToInt32(element["vStartzeile"]);
                }

                // maxPages is a regex run on the current HTML. The digits after "=" become
                // maxPage. Example: a match "pages = 5" becomes "pages=5", the index after "=" is
                // 6, and the substring "5" gives maxPage 5. A match without "=" leaves maxPage
                // unchanged.
                string pattern = element["maxPages"];
                Regex tmpRgx = new Regex(pattern);
                Match tmpMatch = tmpRgx.Match(_myBrowser.CurrentHtml);
               
                if (tmpMatch.Success)
                {
                    string tmp1 = tmpMatch.Value;

                    if (tmp1.Contains("="))
                    {
                        string tmp2 = tmp1.Replace(" ", "");
                        int index = tmp2.IndexOf("=");
                        index++;
                        tmp2 = tmp2.Substring(index, tmp2.Length-index);

                        maxPage = Convert.ToInt32(tmp2);
                    }
                }

                if (startPage < maxPage)
                {
                    bool doChangePage = true;

                    // With a start date, only transactions booked after it are kept. Buchungsdatum
                    // is compared as a yyyyMMdd number, e.g. VonDatum "01.03.2020" becomes
                    // 20200301, and 20200215 is dropped. Umsaetze is enumerated, so a parse step
                    // must have filled it earlier in the run.
                    if (!string.IsNullOrEmpty(VonDatum))
                    {
                        string lastDatum = Convert.ToDateTime(VonDatum).ToString("yyyyMMdd");
                        List<Umsatz> tempUms = new List<Umsatz>();
                        foreach(Umsatz u in Umsaetze)
                        {

                            if (Convert.ToInt64(u.Buchungsdatum) > Convert.ToInt64(lastDatum))
                            {
                                tempUms.Add(u);
                            }
                            else
                            {
                                // An older booking means later pages hold only older entries, so
                                // paging stops by pushing startPage past maxPage.
                                startPage = maxPage+1;
                                doChangePage = false;
                            }
                        }

                        Umsaetze = tempUms;
                    }

                    if (doChangePage)
                    {

                        startPage++;

                        // Advances the first row by one page, e.g. start row 1 with 20 rows per
                        // page becomes 21, and submits it through the page's paging form.
                        startZeile += anzahlRows;

                        _myBrowser.Find("input", FindBy.Id, "i_nStartzeile").Value = startZeile.ToString();
                        _myBrowser.Find("input", FindBy.Id, "i_nEnde").Value = "0";
                        _myBrowser.Find("form", FindBy.Id, "frm").SubmitForm();

                        // The parsers wrap after the last rule set, so going back from set 0
                        // gives the last set.
                        if (--counterParserElements < 0) counterParserElements = _parserElements.Count - 1;

                        // Together with the loop's i++, this resumes two steps before doPageNav.
                        // Example: doPageNav at step 7 continues at step 5, so steps 5 and 6 run
                        // again on the new page before paging is checked again.
                        i = i - 3;
                    }
                }
            }
            else if (element["title"] == "doPayment")
            {
                Log.WriteLog("Rechnungen");

                List<object> subElements = new List<object>();
                List<Rechnung> rechnungen = new List<Rechnung>();

                #region Collect element descriptions
                // Turns each _payments node into an attribute dictionary. "@and@" in href and
                // postValues is turned back into "&". Attribute names are unique per XML element,
                // so Add cannot hit a duplicate key.
                foreach (XmlNode node in _payments)
                {
                    Dictionary<string, string> htmlData = new Dictionary<string, string>();

                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        if (attr != null)
                        {
                            string  tmp1 = attr.Value;

                            if (attr.Name == "href" || attr.Name == "postValues")
                            {
                                if (!string.IsNullOrEmpty(tmp1))
                                {
                                    tmp1 = tmp1.Replace("@and@", "&");
                                }
                            }

                            htmlData.Add(attr.Name, tmp1);
                        }
                    }

                    subElements.Add(htmlData);
                }
                #endregion

                #region !!! Select Element to select value !!!
                string findBy = "";

                for (int j = 0; j < subElements.Count; j++)
                {
                    Dictionary<string, string> subElement = (Dictionary<string, string>)subElements[j];

                    string value = "";
                    // findBy keeps the value from the most recent sub-step that has a findby
                    // attribute, so a "foreach" step without one uses the previous step's.
                    if (subElement.TryGetValue("findby", out findBy))
                    {
                        findBy = subElement["findby"];
                    }

                    if (subElement.TryGetValue("value", out value))
                    {
                        // A "foreach" sub-step marks the list of entries. For each found element,
                        // a Rechnung records its date attribute, its start URL and every sub-step
                        // after this one to run for it.
                        if (value == "foreach")
                        {
                            HtmlResult elements = GetElement(subElement);

                            if (elements.TotalElementsFound > 0)
                            {
                                foreach (HtmlResult r in elements)
                                {
                                    Rechnung tempRechnung = new Rechnung();
                                    tempRechnung.FindBy = findBy;
                                    tempRechnung.datum = r.GetAttribute(findBy);
                                    tempRechnung.htmlResult = r;
                                    tempRechnung.Element = subElement;
                                    tempRechnung.StartUrl = _myBrowser.Url.AbsoluteUri;
                                    for (int k = j + 1; k < subElements.Count; k++)
                                    {
                                        tempRechnung.subelements.Add((Dictionary<string, string>)subElements[k]);
                                    }

                                    if (!string.IsNullOrEmpty(VonDatum))
                                    {
                                        try
                                        {
                                            // The window opens one month before VonDatum, e.g.
                                            // 15.03.2020 admits dates after 15.02.2020. A date
                                            // that fails to parse leaves Add false, so that entry
                                            // is skipped.
                                            DateTime start = Convert.ToDateTime(VonDatum);
                                            DateTime end = Convert.ToDateTime(tempRechnung.datum);

                                            start = start.AddMonths(-1);

                                            if (end > start)
                                            {
                                                tempRechnung.Add = true;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    else
                                        tempRechnung.Add = true;

                                    if (tempRechnung.Add)
                                    {
                                        rechnungen.Add(tempRechnung);
                                    }
                                }
                            }
                        }
                    }

                }

                if (subElements != null)
                {
                    subElements.Clear();
                    subElements = null;
                }
                #endregion

                // For each selected entry, the element is looked up again by its date text on the
                // current page, clicked, and its follow-up sub-steps are run. Then the browser
                // returns to the list page so the next lookup finds its element.
                foreach (Rechnung r in rechnungen)
                {
                    r.htmlResult = _myBrowser.Find(r.Element["elementType"], FindBy.InnerText, r.datum);
                    DoElement(r.Element, r.Element["elementType"], "", "", r.htmlResult, true);
                    string title = "";


                    for (int i2 = 0; i2 < r.subelements.Count; i2++)
                    {
                        Dictionary<string, string> subElement = (Dictionary<string, string>)r.subelements[i2];

                        if (subElement.TryGetValue("title", out title))
                        {
                            if (title == "exportCsv")
                            {
                                // CSV capture is on only around this download, then the file is
                                // parsed and capture is turned off.
                                _myBrowser.doCSV = true;
                                DoElement(subElement, subElement["elementType"], "", "", null, false);
                                ParseCSV();
                                _myBrowser.doCSV = false;
                            }
                        }
                        else
                        {
                            DoElement(subElement, subElement["elementType"], "", "", null, false);
                        }
                    }

                    _myBrowser.Navigate(r.StartUrl);
                }

                if (rechnungen != null)
                {
                    rechnungen.Clear();
                    rechnungen = null;
                }
            }
            else
            {
                DoElement(element, element["elementType"], VonDatum, BisDatum, null, false);
            }
        }

        #endregion

    }
}
