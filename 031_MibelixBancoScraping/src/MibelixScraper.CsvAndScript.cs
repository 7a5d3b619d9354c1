/*
 * Turns a bank export page into transaction records and manages the per-bank XML step scripts that
 * drive scraping. ParseCSV writes the browser's current text to a temporary CSV file, reshaping it
 * for a few bank codes, passes it to MibelixImport and appends the converted rows to Umsaetze.
 * ParseXmlFile and ParseXMLAuszug load a script cached under _dataPath, or download and decrypt
 * one through Service1. LoadXml then checks the server for a newer script and a minimum DLL
 * version, and fills _formElements, schrittListe, _parserElements and _payments. Errors collect in
 * MyErrorClass, which GetLog drains, masks and returns; the remaining methods are thin service
 * wrappers and lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.Windows;
using Mibelix.Banco.Import;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Scraping.Classes;
using Mibelix.Banco.Scraping.de.alfag.bancopicit;
using SimpleBrowser;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {
        /// <summary>
        /// Bank family that GetBankType derives from a bank code; ParseXMLAuszug sends its name,
        /// such as Sparkasse, as text with the script request.
        /// </summary>
        public enum Banktype
        {
            Sparkasse,
            Volksbank,
            PSD,
            Default
        }

        /// <summary>
        /// Delegate shapes for progress (percentage plus text) and completion, both kept out of the
        /// COM type library.
        /// </summary>
        [ComVisible(false)]
        public delegate void ProgressDel(int percent, string text);

        [ComVisible(false)]
        public delegate void WorkIsDoneDel();

        #region Members

        #region Private Members

        /// <summary>
        /// Converts the browser's current text into Umsatz entries appended to Umsaetze, going
        /// through a temporary CSV file that MibelixImport parses. Expects Zugang, _myBrowser,
        /// _dataPath and OriginalAccountNr to be set. Every exception is caught and logged, the
        /// temp file is removed and nothing is rethrown, so a caller sees a failure only in the log
        /// and in a possibly partly filled Umsaetze.
        /// </summary>
        public void ParseCSV()
        {
            // Declared outside the try so the catch block can still log its ResultString when a
            // failure happens after construction.
            MibelixImport mibelixImport = null;
            try
            {

              
                // The page text is the downloaded export itself; it is stored in CSVUmsaetze
                // before any reshaping.
                CSVUmsaetze = _myBrowser.CurrentHtml;

                // The temp file is written as ISO-8859-1 unless the bank code is exactly 70022200,
                // which gets UTF-8; every WriteAllText below uses this choice.
                var encoding = Encoding.GetEncoding("ISO-8859-1");

                if (Zugang.BLZ == "70022200")
                {
                    encoding = Encoding.UTF8;
                }




                // The file name is made only once and reused on later calls while csvFile stays
                // set; a new GUID under _dataPath keeps it apart from other files there.
                if (string.IsNullOrEmpty(csvFile))
                {
                    csvFile = Path.Combine(_dataPath, System.Guid.NewGuid().ToString() + ".csv");
                    Log.WriteLog("Pfad CSV-Datei: " + csvFile);
                }

                List<MibelixUmsatz> mibelixImportUmsaetze;

                // Bank codes starting with 90001 get a fixed semicolon header in place of the
                // export's first line: everything before the first CRLF is dropped and the rest,
                // starting with that CRLF, follows the header. Text without any CRLF is written
                // unchanged and gets no header.
                if (Zugang.BLZ.StartsWith("90001"))
                {
                    string sUms = "";
                    string head = @"Kontonummer;Buchungsdatum;Wertstellung;Verwendungszweck;Fremdwaehrung;Kurs;Betrag";

                    sUms = head + Environment.NewLine;

                    var idx = _myBrowser.CurrentHtml.IndexOf("\r\n", 0);
                    if (!(idx == -1))
                    {
                        sUms += _myBrowser.CurrentHtml.Substring(idx, _myBrowser.CurrentHtml.Length - idx);
                    }
                    else
                    {
                        sUms = _myBrowser.CurrentHtml;
                    }

                    File.WriteAllText(csvFile, sUms, encoding);
                    Log.WriteLog("WrittenCSV-File", "------BeginUms------" + sUms + "------EndUms------");
                }
                else if (Zugang.BLZ == "90002001")
                {
                    // For 90002001 every line is rebuilt into quoted comma columns under a comma
                    // header, moving any text found beside the booking date in the fifth column
                    // into the fourth.
                    string sUms = "";
                    string head = "Wertstellungsdatum,Buchungstext,Betrag,Verwendungszweck,Buchungsdatum,";

                    // Turning CRLF into LF first lets one split handle both line endings; a
                    // trailing newline yields one extra empty item.
                    var resultString = _myBrowser.CurrentHtml.Replace("\r\n", "\n");
                    List<string> resultCsvList = resultString.Split('\n').ToList();
                    Log.WriteLog("resultCsvListCount: " + resultCsvList.Count.ToString());

                    sUms = head + Environment.NewLine;
                    foreach (var item in resultCsvList)
                    {
                        // A line that splits into fewer than five columns, such as an empty one,
                        // throws on asLine[4] and is skipped by the empty catch.
                        try
                        {
                            string myLine = item;
                            Regex DateRegx = new Regex(@"Buchungsdatum [0-9]{2}/[0-9]{2}/[0-9]{4}");
                            string matchValue = "";

                            List<string> asLine = Lines(myLine);

                            // Removes every quote-comma pair left in the fifth column, such as the
                            // one that closes the line.
                            asLine[4] = asLine[4].Replace("\",", "");

                            Match matchDate = DateRegx.Match(asLine[4]);

                            if (matchDate.Success)
                            {
                                matchValue = matchDate.Value;
                            }

                            // When the fifth column is exactly a space plus the matched date
                            // label, nothing moves; otherwise its leftover text (all of it when no
                            // date matched) is appended to the fourth column after a space.
                            // Example: a fifth column of Ref 7 Buchungsdatum NN/NN/NNNN adds "Ref
                            // 7 " to the fourth and leaves the date label for the next step.
                            if (asLine[4] == " " + matchValue)
                            { }
                            else
                            {
                                asLine[3] = asLine[3] + " " + (matchDate.Success ? asLine[4].Replace(matchValue, "") : asLine[4]);
                            }



                            // Strips the label so the fifth column holds only the date; with no
                            // match it ends up empty.
                            matchValue = matchValue.Replace("Buchungsdatum ", "");

                            asLine[4] = matchValue;

                            string sNewLine = "";
                            // Each column loses all double quotes and is wrapped in new quotes
                            // followed by a comma, so every rebuilt line ends in a comma, as the
                            // header does.
                            foreach (string sColumn in asLine)
                            {
                                sNewLine = sNewLine + @"""" + sColumn.Replace("\"", "") + @""",";
                            }

                            sUms = sUms + sNewLine + Environment.NewLine;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    File.WriteAllText(csvFile, sUms, encoding);
                    Log.WriteLog("WrittenCSV-File Amex", "------BeginUms------" + sUms + "------EndUms------");
                }
                else if (Zugang.BLZ == "30020900")
                {
                    // For 30020900 the export is kept as it is beneath a semicolon header whose
                    // last column is EIGENEIBAN.
                    string sUms = "";
                    string head = @"Buchungsdatum;Verwendungszweck;Betrag;;;EIGENEIBAN";

                    sUms = head + Environment.NewLine;
                    sUms += _myBrowser.CurrentHtml;
                    File.WriteAllText(csvFile, sUms, encoding);

                }
                else
                {
                    // Exports of all other bank codes are written unchanged.
                    File.WriteAllText(csvFile, _myBrowser.CurrentHtml, encoding);


                    if (File.Exists(csvFile))
                    {
                        System.IO.FileInfo fi = new FileInfo(csvFile);
                        if (fi != null)
                        {
                            Log.WriteLog("CSV-File Length = " + fi.Length.ToString());
                        }

                    }
                }
                if (File.Exists(csvFile))
                {
                    System.IO.FileInfo fi = new FileInfo(csvFile);
                    if (fi != null)
                    {
                        Log.WriteLog("CSV-File Length = " + fi.Length.ToString());
                    }
                }

                // Only the first three characters of the account number reach the log.
                if (OriginalAccountNr.Length > 3)
                    Log.WriteLog("Import with Account Nr " + OriginalAccountNr.Substring(0, 3) + "...");
                else
                    Log.WriteLog("Import with Account Nr Len < 4");
                // MibelixImport receives the file path, so the file must already be written at
                // this point.
                mibelixImport = new MibelixImport(csvFile, OriginalAccountNr);
                // ResultString is logged right after construction and again after
                // GetScreenscrapingUms, so the log shows it before and after parsing.
                if (!string.IsNullOrEmpty(mibelixImport.Protokoll))
                {
                    Log.WriteLog("MibelixImport Protokoll", "------------\n" + mibelixImport.Protokoll + "\n------------");
                }
                else
                {
                    Log.WriteLog("MibelixImport", "Protokoll leer");
                }

                if (!string.IsNullOrEmpty(mibelixImport.ResultString))
                {
                    Log.WriteLog("MibelixImport ResultStringAfterInit", "------BeginUms------" + mibelixImport.ResultString + "------EndUms------");
                }
                else
                {
                    Log.WriteLog("MibelixImport", "ResultStringAfterInitNullorEmpty");
                }

                // A null result is tolerated below and leaves Umsaetze untouched.
                mibelixImportUmsaetze = mibelixImport.GetScreenscrapingUms();
                Log.WriteLog("MibelixImport", "GetScreenscrapingUms");
                if (mibelixImportUmsaetze != null)
                {
                    Log.WriteLog("mibelixImportUmsaetze Count = " + mibelixImportUmsaetze.Count.ToString());
                }



                if (!string.IsNullOrEmpty(mibelixImport.ResultString))
                {
                    Log.WriteLog("MibelixImport ResultString", "------BeginUms------" + mibelixImport.ResultString + "------EndUms------");
                }
                




                // Umsaetze is created on first use and not cleared here, so rows from repeated
                // calls accumulate.
                if (Umsaetze == null)
                {
                    Umsaetze = new List<Umsatz>();
                }

                if (mibelixImportUmsaetze != null)
                {
                    Log.WriteLog("MibelixImport - LoadMibelixImportUmsaetze");
                    foreach (var mibelixImportUmsatz in mibelixImportUmsaetze)
                    {
                        var umsatz = new Umsatz();
                        // The first recipient entry becomes Empf, falling back to Buchungstext
                        // when that entry is null or empty; likewise only the first purpose entry
                        // is kept in VWZ.
                        if (string.IsNullOrEmpty(mibelixImportUmsatz.Empf.GetFirst()))
                        {
                            umsatz.Empf = mibelixImportUmsatz.Buchungstext;
                        }
                        else
                        {
                            umsatz.Empf = mibelixImportUmsatz.Empf.GetFirst();
                        }

                        umsatz.Buchungsdatum = mibelixImportUmsatz.Buchungsdatum;
                        umsatz.Wertstellungsdatum = mibelixImportUmsatz.Wertstellungsdatum;
                        umsatz.VWZ = mibelixImportUmsatz.VWZ.GetFirst();
                        umsatz.Waehrung = mibelixImportUmsatz.Betrag.Waehrung;
                        umsatz.Betrag = mibelixImportUmsatz.Betrag.Betrag;

                        if (Zugang.BLZ == "90002001")
                        {
                            double dAmount = Convert.ToDouble(umsatz.Betrag);
                            if (dAmount < 0)
                            {
                                umsatz.Betrag = umsatz.Betrag.Replace("-", "");
                                umsatz.Betrag = umsatz.Betrag.Replace(" ", "");
                                umsatz.Betrag = FilteredAmount(umsatz.Betrag);
                            }
                            else
                            {
                                umsatz.Betrag = "-" + umsatz.Betrag;
                                umsatz.Betrag = FilteredAmount(umsatz.Betrag);
                            }
                        }

                        Umsaetze.Add(umsatz);
                    }

                    Log.WriteLog("MibelixImport - LoadMibelixImportUmsaetze Completed");
                }

                // The intermediate list is emptied once its rows have been copied.
                if (mibelixImportUmsaetze != null)
                {
                    mibelixImportUmsaetze.Clear();
                }

                // The temp CSV is deleted after the import; the catch block deletes it as well.
                if (File.Exists(csvFile))
                {
                    File.Delete(csvFile);
                }

                Log.WriteLog("ParseCSVEnd");

                // Returns the browser to the page before the download; this is skipped whenever
                // anything above throws.
                _myBrowser.NavigateBack();

                Log.WriteLog("ParseCSV Success");
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(csvFile))
                {
                    if (File.Exists(csvFile))
                    {
                        File.Delete(csvFile);
                    }
                }

                if (mibelixImport != null)
                {
                    if (!string.IsNullOrEmpty(mibelixImport.ResultString))
                    {
                        Log.WriteLog("MibelixImport CatchResultString", "------BeginUms------" + mibelixImport.ResultString + "------EndUms------");
                    }
                }

                Log.WriteLog("ParseCSV Error", ex.ToString());
                Log.WriteLog("ParseCSV Exception", ex.StackTrace);

                // On failure the entire raw page is logged between markers for diagnosis.
                Log.WriteLog("CurrentHTML", "------BeginUms------" + _myBrowser.CurrentHtml + "------EndUms------");
            }
        }

        /// <summary>
        /// Splits only on the two-character sequence comma-quote, so commas inside values survive;
        /// the first item keeps its leading quote and the others keep their trailing one. Example:
        /// "a","b","c" gives "a", b" and c".
        /// </summary>
        public List<string> Lines(string source)
        {
            return System.Linq.Enumerable.ToList(
              source.Split(new[] { ",\"" }, StringSplitOptions.None)
            );
        }

        /// <summary>
        /// Returns the accumulated log once. It holds the MyErrorClass text, followed by
        /// GetExtendedLog when the run failed or ExtendedLog is set (an empty string if that call
        /// throws). MyErrorClass is cleared and _LogFile reset afterwards, so a second call returns
        /// only what was recorded since.
        /// </summary>
        public string GetLog()
        {
            var ret = "";

            if (_isFailed)
            {
                try
                {
                    this._LogFile = GetExtendedLog();
                }
                catch
                {
                    this._LogFile = "";
                }
                this._LogFile = MyErrorClass.GetLog() + Environment.NewLine + this._LogFile;
            }
            else
            {
                //Extended Log (Für Laboransätze)
                if (this.ExtendedLog)
                {
                    try
                    {
                        this._LogFile = GetExtendedLog();
                    }
                    catch
                    {
                        this._LogFile = "";
                    }
                    this._LogFile = MyErrorClass.GetLog() + Environment.NewLine + this._LogFile;
                }
                else
                {
                    this._LogFile = MyErrorClass.GetLog();
                }
            }

            MyErrorClass.Clear();


            //Sicherheit 
            if (!string.IsNullOrEmpty(this.Zugang.Password))
            {
                // Every occurrence of the password is replaced by as many asterisks as it has
                // characters, e.g. a six-character password becomes six asterisks; an empty
                // password skips masking.
                var sndMask = "";
                for (int i = 0; i < this.Zugang.Password.Length; i++)
	            {
		            sndMask = sndMask + "*";
	            }
                
                this._LogFile = this._LogFile.Replace(this.Zugang.Password, sndMask);
            }

            ret = this._LogFile;
            this._LogFile = "";
            return ret;
        }

        /// <summary>
        /// Loads the step script for Zugang.BLZ. A cached _dataPath/&lt;BLZ&gt;.xml is loaded from
        /// disk, which also runs LoadXml's server update check; without a cached file the script is
        /// downloaded with the volume checksum, decrypted, cached and loaded. Errors are recorded
        /// in MyErrorClass as 9003 rather than thrown, except failures during the catch block's
        /// second download.
        /// </summary>
        public void ParseXmlFile()
        {
            bool retry = false;
            try
            {


                _XmlPath = Path.Combine(_dataPath, Zugang.BLZ + ".xml");
                if (!string.IsNullOrEmpty(_XmlPath))
                {

                    {
                        if (File.Exists(_XmlPath))
                        {
                            this.LoadXml(_XmlPath, true, "");
                        }
                        else
                        {
                            Service1 ws = new Service1();
                            var xmlString = ws.GetScrapingScript2(Zugang.BLZ, GetCheckSum());
                            if (!string.IsNullOrEmpty(xmlString))
                            {
                                xmlString = Crypter.Decrypt(xmlString, null);
                                System.IO.File.WriteAllText(_XmlPath, xmlString);
                                this.LoadXml(xmlString, false, "");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The server-connection message is kept when LoadXml has set the connection-error
                // flag. Any other failure, such as an unreadable cached file, gets the exception
                // text and one fresh download; if that returns text, it is cached and loaded and
                // no error is recorded.
                var ErrorString = "Es konnte keine Verbindung zum Server für die Updateprüfung der Steuerdatei hergestellt werden.";
                if (IsErrorVerbindungZumServer)
                {
                }
                else
                {
                    ErrorString = "Fehler beim Lesen der Steuerdatei." + Environment.NewLine + ex.ToString();

                    //Falls Datei defekt ist, einmalig neu laden
                    if (!retry)
                    {
                        retry = true;
                        Service1 ws = new Service1();
                        var xmlString = ws.GetScrapingScript2(Zugang.BLZ, GetCheckSum());
                        if (!string.IsNullOrEmpty(xmlString))
                        {
                            Log.WriteLog("LoadXML: New XML loaded");
                            xmlString = Crypter.Decrypt(xmlString, null);
                            System.IO.File.WriteAllText(_XmlPath, xmlString);
                            this.LoadXml(xmlString, false, "");
                            return;
                        }
                    }
                }
                MyErrorClass.AddError("Fehler ParseXmlFile: " + ErrorString, 9003);
            }
        }

        /// <summary>
        /// Returns, through WMI, the volume serial number of the drive holding _dataPath; it is
        /// sent along with script requests. A root such as C:\ is cut to C and queried as device
        /// C:. Any failure is logged and yields an empty string.
        /// </summary>
        private string GetCheckSum()
        {
            try
            {
                string drive = Path.GetPathRoot(_dataPath);
                Log.WriteLog("GetCheckSum:  drive=" + drive);
                if (drive.EndsWith(@":\"))
                    drive = drive.Substring(0, 1);

                ManagementObject disk =
                    new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @":""");
                disk.Get();

                string volumeSerial = disk["VolumeSerialNumber"].ToString();

                Log.WriteLog("GetCheckSum:  serial=" + volumeSerial);

                return volumeSerial;
            }
            catch (Exception e)
            {
                Log.Write("------Error bei GetCheckSum: -----");
                Log.Write(e.ToString());
                Log.Write("----------------------------------");
                return "";
            }
        }

        public void ParseXMLAuszug()
        {
            try
            {
                _XmlPath = Path.Combine(_dataPath, "HKEKA_" + Zugang.BLZ + ".xml");
                if (!string.IsNullOrEmpty(_XmlPath))
                {

                    {
                        if (File.Exists(_XmlPath))
                        {
                            this.LoadXml(_XmlPath, true, "HKEKA");
                        }
                        else
                        {
                            Service1 ws = new Service1();
                            var xmlString = ws.GetScrapingScriptAuftr(Zugang.BLZ, "HKEKA", GetBankType(Zugang.BLZ).ToString());
                            if (!string.IsNullOrEmpty(xmlString))
                            {
                                xmlString = Crypter.Decrypt(xmlString, null);
                                System.IO.File.WriteAllText(_XmlPath, xmlString);
                                this.LoadXml(xmlString, false, "HKEKA");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var ErrorString = "Es konnte keine Verbindung zum Server für die Updateprüfung der Steuerdatei hergestellt werden.";
                if (IsErrorVerbindungZumServer)
                {
                }
                else
                {
                    ErrorString = "Fehler beim Lesen der Steuerdatei." + Environment.NewLine + ex.ToString();
                  
                }
                MyErrorClass.AddError("Fehler ParseXmlFile: " + ErrorString, 9003);
            }
        }

        private void LoadXml(string xmlString, bool isPath, string auftr)
        {
            Log.WriteLog("LoadXML : " + xmlString);
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the script are not fetched.
            xmlDoc.XmlResolver = null;

            if (isPath)
            {
                xmlDoc.Load(xmlString);
            }
            else
            {
                xmlDoc.LoadXml(xmlString);
            }


            XmlNodeList htmlnodes = xmlDoc.SelectNodes("htmlnodes");
            XmlNodeList Nodeslist = htmlnodes[0].ChildNodes;

            var root = xmlDoc.SelectSingleNode("htmlnodes");

            _RootUrl = root.Attributes["url"].Value;

            // Scripts write & as @and@; it is restored here and in href and postValues values
            // below.
            _RootUrl = _RootUrl.Replace("@and@", "&");
            if (!string.IsNullOrEmpty(auftr))
            {
                _RootUrl = _RootUrl.Replace("@blz@", Zugang.BLZ);
            }

            try
            {
                // useragent is optional; when it is missing, _UserAgent keeps its previous value.
                _UserAgent = root.Attributes["useragent"].Value;
            }
            catch (Exception)
            {

            }


            // A missing or non-numeric version, or one outside the Int16 range, counts as 0, so
            // any positive server version triggers a download.
            int xmlVersion = 0;
            try
            {
                xmlVersion = Convert.ToInt16(root.Attributes["version"].Value);
            }
            catch
            {
            }

            Log.WriteLog("LoadXML: XML-Version = " + xmlVersion.ToString());

            //Falls Datei auf Festplatte: Updatecheck

            try
            {
                // Only plain step scripts are compared with the server; job scripts such as HKEKA
                // load as they are.
                if (string.IsNullOrEmpty(auftr))
                {


                    Service1 ws = new Service1();
                    Log.WriteLog("LoadXML:  GetScriptVersion");
                    var givenVersion = ws.GetScriptVersion2(Zugang.BLZ, GetCheckSum());

                    var scriptStatus = ws.GetScriptInfo(Zugang.BLZ);

                    Log.WriteLog("LoadXML:  ScriptStatus=" + scriptStatus);

                    var minimumDLLVersion = ws.GetMinDLLVersion(Zugang.BLZ);

                    Log.WriteLog("LoadXML: VersionServer = " + givenVersion.ToString());
                    Log.WriteLog("LoadXML: minDLLVersion = " + minimumDLLVersion.ToString());

                    //Eigene Dll-Version prüfen

                    Assembly assembly = Assembly.GetExecutingAssembly();
                    // The DLL's file version is flattened for comparison: dots are removed and the
                    // last character is dropped, so w.x.y.z becomes wxyz and then wxy, compared as
                    // an integer with the server minimum.
                    FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                    var currentVersion = fileVersionInfo.FileVersion;
                    currentVersion = currentVersion.Replace(".", "");
                    currentVersion = currentVersion.Substring(0, currentVersion.Length - 1);

                    if (!string.IsNullOrEmpty(scriptStatus))
                    {
                        scriptStatus = Crypter.Decrypt(scriptStatus, null);
                    }

                    Log.WriteLog("LoadXML: ScriptStatus  = " + scriptStatus);

                    // A lower local version fetches, decrypts and caches the server script, then
                    // reloads from that text and returns. The rest of this call is skipped, and
                    // the reload repeats these checks.
                    if (xmlVersion < givenVersion)
                    {
                        Log.WriteValue("LoadXML: Version < Server");

                        xmlString = ws.GetScrapingScript2(Zugang.BLZ, GetCheckSum());
                        if (!string.IsNullOrEmpty(xmlString))
                        {
                            Log.WriteLog("LoadXML: New XML loaded");
                            xmlString = Crypter.Decrypt(xmlString, null);

                            System.IO.File.WriteAllText(_XmlPath, xmlString);
                            this.LoadXml(xmlString, false, auftr);
                            return;
                        }
                    }

                    // Unless the decrypted status is exactly _STATUS_OK_, a DLL below the server
                    // minimum marks the run as failed, records the status text as error 9500 and
                    // returns before any steps load.
                    if (scriptStatus != "_STATUS_OK_")
                    {
                        if (Convert.ToInt32(currentVersion) < minimumDLLVersion)
                        {
                            _isFailed = true;
                            MyErrorClass.AddError(scriptStatus, 9500);
                            return;
                        }
                    }
                }
                else
                {
                    //HKEKA holen -> keine auto updates
                }
            }
            catch (System.Exception ex)
            {
                // Any service error, including one from the reload above, sets the
                // connection-error flag that ParseXmlFile reads. It is logged and shown in a
                // message box, and loading then continues with the local script.
                IsErrorVerbindungZumServer = true;
                Log.WriteLog("Error", "Verbindungsfehler zum MIBELIX-Server: " + ex);
                System.Windows.Forms.MessageBox.Show(
                    "Verbindungsfehler zum MIBELIX-Server:" + Environment.NewLine + ex.Message,
                    "Fehler beim Screenscraping"
                    );
            }



            //Lade Aktionen zu HTML seiten

            if (_formElements != null)
            {
                // _formElements is rebuilt on each load, while schrittListe and _parserElements
                // are only appended to here.
                _formElements.Clear();
            }

            // Each child of htmlnodes becomes one step: its raw XML is added to schrittListe and
            // its attributes, as a dictionary, to _formElements, in document order.
            foreach (XmlNode seite in Nodeslist)
            {
                Dictionary<string, string> element = new Dictionary<string, string>();
                schrittListe.Add(seite.OuterXml);

                // parserelements and payment nodes get a synthetic title (doParseCsv or
                // doPayment), and their children go to _parserElements or replace _payments. Such
                // a node must not also carry a title attribute, since Dictionary.Add throws on the
                // duplicate key.
                if (seite.Name == "parserelements")
                {
                    XmlNodeList parserNodes = seite.ChildNodes;
                    _parserElements.Add(parserNodes);
                    element.Add("title", "doParseCsv");
                }
                if (seite.Name == "payment")
                {
                    //Special Payment Element()
                    XmlNodeList paymentNodes = seite.ChildNodes;
                    _payments = paymentNodes;
                    element.Add("title", "doPayment");
                }

                foreach (XmlAttribute attribute in seite.Attributes)
                {
                    if (attribute != null)
                    {
                        var value = attribute.Value;
                        // Only href and postValues are unescaped: @and@ becomes & and @hh@ becomes
                        // a double quote.
                        if (attribute.Name == "href" || attribute.Name == "postValues")
                        {
                            if (!string.IsNullOrEmpty(value))
                            {
                                value = value.Replace("@and@", "&");
                                value = value.Replace("@hh@", "\"");
                            }
                        }
                        element.Add(attribute.Name, value);
                    }
                }


                _formElements.Add(element);
            }
        }
        /// <summary>
        /// Classifies a bank code by its fourth character: 5 gives Sparkasse, 6 or 9 Volksbank, and
        /// anything else Default. A code whose fourth character is 2 and whose seventh and eighth
        /// characters form 70 to 90 counts as a direct bank and stays Default. Example: 12350000
        /// gives Sparkasse, 12320080 gives Default. Needs at least eight characters, otherwise
        /// Substring throws.
        /// </summary>
        public static Banktype GetBankType(string blz)
        {
            Banktype ret = Banktype.Default;
            bool isDirektbank = false;

            //Private Direktbanken
            if (blz.Substring(3, 1) == "2" && (Convert.ToInt32(blz.Substring(6, 2)) >= 70 && Convert.ToInt32(blz.Substring(6, 2)) <= 90))
            { isDirektbank = true; }

            if (!isDirektbank)
            {
                switch (blz.Substring(3, 1))
                {
                    #region case
                    case "1":
                    case "2":
                    case "3":
                        break;
                    case "4":
                        break;
                    //Sparkasse Kreissparkasse Landesbank
                    case "5":
                        ret = Banktype.Sparkasse;
                        break;
                    //Volksbanken (einzelne)
                    case "6":
                        ret = Banktype.Volksbank;
                        break;
                    case "9":
                        ret = Banktype.Volksbank;
                        break;
                    case "7":
                        break;
                    case "8":
                        //Einzelne Banken
                        break;

                        #endregion
                }
            }
            return ret;

        }

        /// <summary>
        /// Downloads the script for a bank code without the volume checksum and returns it
        /// decrypted; an empty reply or any exception yields an empty string.
        /// </summary>
        public string GetSteuerdateiFromBlz(string blz)
        {
            string value = "";
            try
            {
                Service1 ws = new Service1();

                string xmlString = ws.GetScrapingScript(blz);
                if (!string.IsNullOrEmpty(xmlString))
                {
                    xmlString = Crypter.Decrypt(xmlString, null);
                    value = xmlString;
                }
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Returns the decrypted status text for a bank code, the value LoadXml compares with
        /// _STATUS_OK_; any failure gives an empty string.
        /// </summary>
        public string GetScriptStatus(string blz)
        {
            string value = "";
            try
            {
                Service1 ws = new Service1();

                string xmlString = ws.GetScriptInfo(blz);
                if (!string.IsNullOrEmpty(xmlString))
                {
                    xmlString = Crypter.Decrypt(xmlString, null);
                    value = xmlString;
                }
                
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Sends a script text for a bank code to the service as given and returns the reply; any
        /// exception gives an empty string.
        /// </summary>
        public string UpdateSteuerdatei(string blz, string value)
        {
            string ret = "";
            try
            {
                Service1 ws = new Service1();

                ret = ws.UpdateScrapingScript(blz, value);

            }
            catch
            {
            }

            return ret;
        }
    

        /// <summary>
        /// Sends a status message for a bank code through UpdateScriptInfo, returning the reply, or
        /// an empty string on any exception.
        /// </summary>
        public string UpdateScriptNachricht(string blz, string value)
        {
            string ret = "";
            try
            {


                Service1 ws = new Service1();
                ret = ws.UpdateScriptInfo(blz, value);

            }
            catch
            {
            }

            return ret;
        }
     

        /// <summary>
        /// Maps a German month name to its two-digit number, e.g. März to 03. Matching is exact and
        /// case-sensitive; any other input, including null, returns an empty string.
        /// </summary>
        public static string GetMonth(string month)
        {
            string ret = "";
            switch (month)
            {
                case "Januar":
                    ret = "01";
                    break;

                case "Februar":
                    ret = "02";
                    break;

                case "März":
                    ret = "03";
                    break;

                case "April":
                    ret = "04";
                    break;

                case "Mai":
                    ret = "05";
                    break;

                case "Juni":
                    ret = "06";
                    break;

                case "Juli":
                    ret = "07";
                    break;

                case "August":
                    ret = "08";
                    break;

                case "September":
                    ret = "09";
                    break;

                case "Oktober":
                    ret = "10";
                    break;

                case "November":
                    ret = "11";
                    break;

                case "Dezember":
                    ret = "12";
                    break;

            }

            return ret;
        }
        #endregion


        #endregion
    }
}
