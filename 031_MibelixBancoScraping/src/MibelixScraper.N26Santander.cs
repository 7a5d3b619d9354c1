using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;
using SimpleBrowser;

namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : Mibelix.Banco.Scraping.IScrapingHelper
    {
        #region Adac

        private bool NavigateToUmsAdac(string typ, string id)
        {
            HtmlElementCollection col = web.Document.GetElementsByTagName(typ);
            Log.Write("NavigateToUms: typ.Count = " + col.Count);

            if (col.Count > 0)
            {
                foreach (HtmlElement link in col)
                {
                    if (link.GetAttribute("vb-id") == id)
                    {
                        Log.Write("NavigateToUms: link.OuterHtml = " + link.OuterHtml);
                        Log.Write("NavigateToUms: link.Children = " + link.Children.Count);

                        if (link.Children.Count > 0)
                        {
                            HtmlElement child = link.Children[0];
                            Log.Write("NavigateToUms: child.OuterHtml = " + child.OuterHtml);
                            Log.Write("NavigateToUms: child.Tag = " + child.TagName);
                            Log.Write("NavigateToUms: child.title = " + child.GetAttribute("title"));

                            if (child.TagName.ToLower() == "a" && child.GetAttribute("title") == "Umsätze")
                            {
                                Log.Write("Click on a Umsätze");
                                child.InvokeMember("click");
                                return true;
                            }
                        }
                    }
                }
            }

            Log.Write("NavigateToUms: Link not found");
            return false;
        }

        private void DoLogoutAdac(HtmlElement elHeader)
        {
            foreach (HtmlElement panel in elHeader.Children)
            {
                if (panel.TagName == "vb-header-panel")
                {
                    Log.Write("  DoLogout: header panel gefunden");
                    if (panel.Children.Count > 0 && panel.Children[0].GetAttribute("className") == "page-content header-top")
                    {
                        Log.Write("  DoLogout: header Top gefunden");
                        HtmlElement headerTop = panel.Children[0];
                        foreach (HtmlElement headerPart in headerTop.Children)
                        {
                            if (headerPart.GetAttribute("className") == "header-right")
                            {
                                foreach (HtmlElement rightPart in headerPart.Children)
                                {
                                    if (rightPart.GetAttribute("className") == "header-buttons")
                                    {
                                        Log.Write("  DoLogout: headerButtons gefunden - Children = " + rightPart.Children.Count);
                                        if (rightPart.Children.Count > 0 && rightPart.Children[0].GetAttribute("className") == "btn btn-default")
                                        {
                                            Log.Write("  DoLogout: btn-defaut gefunden - click");
                                            HtmlElement btn = rightPart.Children[0];
                                            btn.InvokeMember("click");
                                            return;
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    break;
                }
            }

            Log.Write("DoLogout: Button nicht gefunden.InnerHtml:");
            Log.Write(elHeader.InnerHtml);
        }

        #endregion

        private void pDoScrapeN26(bool last = false, bool back = false)
        {
            string element_id = "";
            string element_name = "";
            string element_type = "";
            string element_value = "";
            string element_class = "";
            string element_date = "";

            Log.Write("DoScrape " + schritt + " von " + _formElements.Count + " Single = " + SingleStepDebug);

            // Called again after every finished page load. Once all steps are used up, the next
            // call closes the form, which ends the ShowDialog in pDoUmsaetzeN26.
            if (schritt >=  _formElements.Count)
            {
                Log.Write("Logout abgeschlossen. Close Form.");
                mfrm.Close();
                return;
            }

            // Steps back by one so that the step already started is run again.
            if (last==true && schritt>0)
                schritt--;

            while (schritt < _formElements.Count)
            {
                // The counter moves forward before the step runs, so a step that returns to wait
                // for a page load is not repeated on the next call.
                int akt = schritt;
                schritt++;
                
                if (akt < schrittListe.Count)
                {
                    mfrm.Schritt = "Schritt " + akt + " " + schrittListe[akt];
                    Log.Write("DoScrape: Schritt " + akt + " " + schrittListe[akt]);
                }

                Dictionary<string, string> element = (Dictionary<string, string>)_formElements[akt];
                _found = false;
                DoProgress(akt + 1, "Element: " + akt);
                element.TryGetValue("id", out element_id);
                element.TryGetValue("name", out element_name);
                element.TryGetValue("type", out element_type);
                element.TryGetValue("value", out element_value);
                element.TryGetValue("class", out element_class);
                element.TryGetValue("date", out element_date);

                // Returns after the click. The next page load triggers DoScrape again and carries
                // on with the following step.
                if (element_name == "login")
                {
                    if (!alreadyLoggedIn)
                    {
                        FindLoginN26(element_class, element_id);
                    }
                    return;
                }
                else if (element_type == "waitForLogin")
                {
                    // Hands over to the TAN dialog. Scraping carries on only after
                    // pDocumentCompleteN26 clears the TAN flag.
                    mfrm.StartTANInput();
                    return;
                }
                else if (element_type == "saldo")
                {
                    // aktuelles Saldo
                    ReadSaldoN26(element_id);
                }
                else if (element_type == "umsaetze")
                {
                    // umsaetze
                    ParseUmsaetzeN26(element_class, element_name, element_date);
                    Log.Write("Umsätze abgeschlossen.\n");
                }
                else if (element_type == "logout")
                {
                    Log.Write("Logout startet.");
                    // The logout steps run as a plain navigation. The loop goes on, and the form
                    // closes on a later call once schritt reaches the end.
                    web.Navigate(element_value);
                }
                else
                {
                    string origType = element_type;

                    Log.Write("DoScrape: GetElementById: " + element_id);
                    HtmlElement el = web.Document.GetElementById(element_id);
                    // Tries again with the startID prefix. If "email" still cannot be found, the
                    // login is taken to have already happened, and the run jumps to step 4.
                    if (el == null)
                    {
                        element_id = startID + element_id;
                        el = web.Document.GetElementById(element_id);
                        if (element_id == "email" && el == null)
                        {
                            alreadyLoggedIn = true;
                            // Relies on the step list order: the login steps must lie below index
                            // 4.
                            schritt = 4;
                        }
                    }
                    else
                    {
                        Log.Write("DoScrape: GetElementById: found " + element_id + " - Typ=" + element_type);

                        switch (element_type)
                        {
                            case "input":
                                switch (element_value)
                                {
                                    case "username":
                                        el.SetAttribute("value", Zugang.Username);
                                        // Filling in the username means a login form is present,
                                        // so this undoes an earlier already-logged-in guess.
                                        alreadyLoggedIn = false;
                                        break;
                                    case "password":
                                        el.SetAttribute("value", Zugang.Password);
                                        break;
                                    case "vonDatum":
                                        el.SetAttribute("value", VonDatum);
                                        break;
                                    case "bisDatum":
                                        el.SetAttribute("value", BisDatum);
                                        break;
                                }
                                break;
                            case "button":
                                el.InvokeMember("click");
                                // A click loads a new page, so the loop stops and waits for the
                                // next DocumentComplete.
                                return;
                            case "radio":
                                el.SetAttribute("checked", "checked");
                                break;
                        }
                    }
                    if (CancelTanDialog == true)
                    {
                        return;
                    }
                    // In single-step mode only one step runs per call.
                    if (SingleStepDebug)
                        return;
                }                
            }
        }

        private void FindLoginN26(string classToFind, string searchTagName_colLogin)
        {
            Log.Write("FindLoginN26: start");

            bool gefunden = false;
            HtmlElementCollection col = web.Document.GetElementsByTagName(searchTagName_colLogin);
            // The null check only logs. A null collection would throw on Count just below.
            if (col == null)
            {
                Log.Write("Fehler: col ist NULL. Gesucht wurde mit TagName: " + searchTagName_colLogin + "\r\n");
            }
            Log.Write("FindLoginN26: button-Elemente: " + col.Count);
            foreach (HtmlElement item in col)
            {
                // Matches on the exact visible text, so any change in the wording or whitespace of
                // the button label makes this fail.
                if (item.InnerText == classToFind)
                {
                    item.InvokeMember("click");
                    gefunden = true;
                    break;
                }
            }
            if (!gefunden)
            {
                Log.Write("Fehler FindLoginN26: Keinen Login-Button gefunden. Gesucht wurde mit: " + classToFind + "\r\n");
            }
        }

        /// <summary>
        /// Aktuelles Saldo von der Webseite auslesen
        /// </summary>
        private void ReadSaldoN26(string searchId_colReadSaldo)
        {
            Log.Write("ReadSaldoN26: start");
            
            HtmlElementCollection col = web.Document.GetElementsByTagName(searchId_colReadSaldo);
            if (col == null)
            {
                Log.Write("Fehler: col ist NULL. Gesucht wurde mit TagName: " + searchId_colReadSaldo + "\r\n");
            }

            Log.Write("ReadSaldoN26: div-Elemente: " + col.Count);
            foreach (HtmlElement item in col)
            {
                // Takes the first element whose markup has a non-breaking space followed by the
                // euro sign as the balance. Later matches are ignored.
                if (item.OuterHtml.Contains("&nbsp;€"))
                {
                    Log.Write("ReadSaldoN26: Kontrolle vom InnerText: " + item.InnerText);
                    GetSaldoFromNode(item.InnerText);
                    Log.Write("ReadSaldoN26: Saldo = " + _saldo.Wert);
                    break;
                }
            }
        }

        /// <summary>
        /// Funktion zum finden des Rechts-Pfeils um mehr Umsätze nachladen zu lassen
        /// </summary>
        private bool FindPfeilN26(string tagNameToFind, string searchInnerText)
        {
            Log.Write("FindPfeilN26: start");

            bool gefunden = false;
            HtmlElementCollection col = web.Document.GetElementsByTagName(tagNameToFind);
            if (col == null)
            {
                Log.Write("Fehler: col ist NULL. Gesucht wurde mit TagName: " + tagNameToFind + "\r\n");
            }

            Log.Write("FindPfeilN26: button-Elemente: " + col.Count);

            foreach (HtmlElement item in col)
            {
                if (item.InnerText == searchInnerText)
                {
                    item.InvokeMember("click");
                    gefunden = true;
                    break;
                }
            }
            if (!gefunden)
            {
                Log.Write("Fehler FindPfeilN26: Keinen Pfeil-Button gefunden. Gesucht wurde mit: " + searchInnerText + "\r\n");
                return false;
            }

            return true;
        }

        private string UmsatzHelper(string dateDay, string month, int datumTempCounter)
        {
            // Reads the year stored at datumTagMonatTemp's partner index. A non-numeric year text
            // makes Convert throw here.
            int _temp = Convert.ToInt32(datumJahrTemp[datumTempCounter]);

            // Strips only trailing non-digits, e.g. "14." becomes "14". A single-digit day is
            // padded to two digits, so "5." in March 2019 gives "20190305".
            dateDay = Regex.Replace(dateDay, "[^0-9]+$", "").PadLeft(2, '0');

            // A year later than the current one is replaced by the current year, so no booking
            // date lies in a future year.
            if (_temp <= DateTime.Now.Year)
            {
                string dateResult = _temp + month + dateDay;
                Log.Write("Datum_Tag: " + dateDay + " Datums_Monat: " + month + " Datums_Jahr: " 
                    + _temp + " Endgültiges_Datum: " + dateResult);
                return dateResult;
            }
            else
            {
                string dateResult = DateTime.Now.Year.ToString() + month + dateDay;
                Log.Write("Im \"else\" drin: Datum_Tag: " + dateDay + " Datums_Monat: " + month + " Datums_Jahr: " 
                    + _temp + " Endgültiges_Datum: " + dateResult);
                return dateResult;
            }
        }

        /// <summary>
        /// Umsätze von der Webseite auslesen + speichern in der umsaetze-Liste.
        /// </summary>
        private void ParseUmsaetzeN26(string searchId_Main, string searchId_Umsaetze, string searchId_Datum)
        {
            Log.Write("ParseUmsaetzeN26: start\r\n");

            Umsatz ums = new Umsatz();
            string[] dateSplit = null;

            HtmlElement col_Main = web.Document.GetElementById(searchId_Main);
            if (col_Main == null)
            {
                // The null check only logs. A missing main element still throws on the next line,
                // and the host method's catch turns that into a failed run.
                Log.Write("Fehler: HtmlElement col_Main: isNULL. Search_Id: " + searchId_Main + "\r\nweb.Url: " + web.Url +
                    "\r\nweb.DocTitle: " + web.DocumentTitle + "\r\nweb.DocType: " + web.DocumentType);
            }

            // This and the next lookup search only inside the main element, so date and amount
            // elements elsewhere on the page are ignored.
            HtmlElementCollection col_Umsaetze = col_Main.GetElementsByTagName(searchId_Umsaetze);
            if (col_Umsaetze == null)
            {
                Log.Write("Fehler: HtmlElement col_Umsaetze: isNULL. Search_Id: " + searchId_Umsaetze);
            }

            HtmlElementCollection col_Datum = col_Main.GetElementsByTagName(searchId_Datum);
            if (col_Datum == null)
            {
                Log.Write("Fehler: HtmlElement col_Datum: isNULL. Search_Id: " + searchId_Datum);
            }

            try
            {
                foreach (HtmlElement item in col_Datum)
                {
                    // Splitting the outer HTML on '"' puts the first attribute value at index 1.
                    // If the element has no quoted attribute, the index throws, and the catch
                    // below stops the date loop for every remaining element.
                    string[] temp = item.OuterHtml.Split('\"');
                    // Abschneiden des Datum-Jahres - Anfang: "2019" - erhalte nur "2019"
                    temp[1] = temp[1].Substring(0, 4);
                    // datumJahrTemp: als Helper zum richtigen Aufbau des Datums
                    datumJahrTemp.Add(temp[1]);
                    // datumTagMonatTemp: als Helper zum richtigen Aufbau des Datums
                    datumTagMonatTemp.Add(item.InnerHtml);
                }
            }
            catch (Exception ex)
            {
                Log.Write("Fehler in dateYear_Temp: " + ex);
            }

            foreach (HtmlElement item in col_Umsaetze)
            {
                string amt = item.InnerText;
                // Search for the last reached character
                int IndexOfLast_t = 1 + amt.LastIndexOf("t");
                int IndexOfLast_n = 1 + amt.LastIndexOf("n");
                try
                {
                    if (IndexOfLast_t > IndexOfLast_n)
                    {
                        // remove the characters before
                        amt = amt.Remove(0, IndexOfLast_t + 1);

                        amt = "-" + amt;
                        // Logs the code of the first character. If the amount text is empty this
                        // throws, and the catch below logs it.
                        Log.Write("1. Zeichen: " + Convert.ToInt32(amt[0]));
                    }
                    else
                    {
                        // remove the letters before
                        amt = amt.Remove(0, IndexOfLast_n);

                        Log.Write("1. Zeichen: " + Convert.ToInt32(amt[0]));
                    }
                }
                catch (Exception ex)
                {
                    Log.Write("Fehler bei amt: \"" + ex + "\"");
                }

                Log.Write("Amount: \"" + amt + "\"");

                GetAmount(amt, ref ums);

                // Fehler-Abfrage beim Buggy-Dev-Code
                // Without any date entry the row gets no booking date and would be dropped below
                // anyway. Extra rows keep the last date; both indexes stay on the same entry.
                if (datumTagMonatTemp.Count == 0)
                {
                    continue;
                }
                if (counter + 1 > datumTagMonatTemp.Count)
                {
                    counter -= 1;
                    dateCounter -= 1;
                }

                // Datum-Management; um "Januar" oä + "vor x Tagen" bzw. "heute" in ein vernünftiges Format zu konvertieren
                if (datumTagMonatTemp[counter].Contains("Januar"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "01", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("Februar"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "02", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("März") || datumTagMonatTemp[counter].Contains("Maerz"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "03", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("April"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "04", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("Mai"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "05", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("Juni"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "06", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("Juli"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "07", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("August"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "08", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("September"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "09", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("Oktober"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "10", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("November"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "11", dateCounter);
                }
                else if (datumTagMonatTemp[counter].Contains("Dezember"))
                {
                    datumTagMonatTemp[counter] = UmsatzHelper(datumTagMonatTemp[counter], "12", dateCounter);
                }
                else
                {
                    // An unrecognised entry is left as it is and still becomes the booking date
                    // below.
                    Log.Write("Fehler datumTagMonatTemp[counter] enthält keinen Monat?" +
                        "\r\nInhalt von datumTagMonatTemp[counter]: " + datumTagMonatTemp[counter] +
                        "\r\nInhalt von date/item.InnerText:" + item.InnerText);
                }

                bool valid = true;

                if (valid)
                {
                    ums.Buchungsdatum = datumTagMonatTemp[counter];
                    Log.Write("ums.Buchungsdatum: " + datumTagMonatTemp[counter]);
                }
                counter++;

                string vwz = item.InnerHtml;
                dateSplit = vwz.Split('>');

                // Enfernung der letzten 3 Zeichen
                dateSplit[6] = dateSplit[6].Remove(dateSplit[6].Length - 3);
                ums.Empf = dateSplit[6];
                Log.Write("ums.Empf: " + dateSplit[6]);

                // Adds the transaction to the running umsaetze list, which is not cleared here.
                // The loop below therefore also handles rows collected by earlier calls again.
                umsaetze.Add(ums);
                ums = null;
                ums = new Umsatz();
                dateCounter++;
            }

            Log.Write("ParseUms Count: " + umsaetze.Count);

            if (Umsaetze == null)
            {
                Umsaetze = new List<Umsatz>();
            }

            if (Umsaetze != null)
            {
                // Only entries that have both a booking date and a filtered amount are passed on
                // to the host list. Entries with an empty amount are not filtered and are dropped.
                foreach (var item in umsaetze)
                {
                    Log.Write("Ums: " + item.Buchungsdatum + " " + item.Betrag + " " + item.Empf);
                    if (!string.IsNullOrEmpty(item.Betrag))
                    {
                        item.Betrag = FilteredAmount(item.Betrag);
                        Log.Write("umsatz.Betrag: \"" + item.Betrag + "\"");
                    }
                    if (!String.IsNullOrEmpty(item.Buchungsdatum) && !String.IsNullOrEmpty(item.Betrag)) 
                        Umsaetze.Add(item);
                }  
            }
        }

        #region Browser

        public bool pDoUmsaetzeN26()
        {
            // Main-Bereich der Browser Logik
            try
            {
                startID = "";

                // Handlers are attached only for the lifetime of the modal dialog and removed
                // afterwards. mfrm is set to null, so a new form must be supplied before the next
                // run.
                mfrm.DoScrape += new frmBrowser.DoScrapeDelegate(pDoScrapeN26);
                mfrm.DocumentComplete += new frmBrowser.DocumentCompleteDelegate(pDocumentCompleteN26);

                ShowBrowser = false;
                SingleStepDebug = false;
                mfrm.SingleStepDebug = false;

                _maxProgress = _formElements.Count;
                mfrm.ShowDialog();
                mfrm.DoScrape -= new frmBrowser.DoScrapeDelegate(this.pDoScrapeN26);
                mfrm.DocumentComplete -= new frmBrowser.DocumentCompleteDelegate(this.pDocumentCompleteN26);
                mfrm = null;

                // Reached after any normal close of the dialog. Steps that did not find their
                // elements still count as success.
                _isFailed = false;
            }
            catch (Exception ex)
            {
                int number = 9002;
                string addInfos = "";

                MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, number, 0);
                if (!string.IsNullOrEmpty(addInfos))
                {
                    MyErrorClass.AddError(addInfos, 9010);
                }
                else
                {
                    MyErrorClass.AddError("Auftrag fehlerhaft", 9010);
                }

                _isFailed = true; // Eine Exception wurde aufgeworfen. _isFailed ohne Rückfrage auf True setzen.
            }
            finally
            {
                // A first failure sets _reloadedFromCloud so the caller can retry once. A second
                // failure resets it, and the failure is still reported.
                if (_isFailed == true)
                {
                    if (!_reloadedFromCloud)
                    {
                        // Beim ersten fehler wird versucht aus der Cloud zu laden. 
                        // Daher _reloadedFromCloud auf true
                        _reloadedFromCloud = true;
                    }
                    else
                    {
                        // beim zweiten Fehler wird gar nichts mehr gemacht. 
                        _reloadedFromCloud = false;
                        _isFailed = true;
                    }
                }
            }

            WorkIsDone();

            if (_isFailed)
                return false;
            else
                return true;
        }

        private void pDocumentCompleteN26(string url, ref bool IsTanDialog)
        {
            if (IsTanDialog == true)
            {
                if (url.ToLower().Contains("transactions"))
                {
                    Log.Write("DocumentCompleted: TanDialog over");
                    // The TAN step counts as done only once a URL containing "transactions" has
                    // loaded.
                    IsTanDialog = false;
                }
            }
        }

        #endregion

        #region Santander Privatkunden

        public bool pDoUmsaetzeSantander()
        {
            // Main-Bereich der Browser Logik
            try
            {
                // Starts out as failed. Only ReadSaldoSantander clears it, so a run without a
                // balance read is reported as failed.
                _isFailed = true;
                startID = "";

                if (string.IsNullOrEmpty(BisDatum))
                {
                    // An empty end date falls back to today in the format the date fields expect,
                    // e.g. "14.03.2019".
                    BisDatum = DateTime.Now.ToString("dd.MM.yyyy");
                }

                Log.Write("DoUmsaetzeSantander: Von Datum   " + VonDatum);
                Log.Write("DoUmsaetzeSantander: Bis Datum   " + BisDatum);
                mfrm.DoScrape += new frmBrowser.DoScrapeDelegate(pDoScrapeSantander);
                mfrm.DocumentComplete += new frmBrowser.DocumentCompleteDelegate(pDocumentCompleteSantander);
                tmrSantander.Tick -= TmrSantander_Tick;
                tmrSantander.Tick += TmrSantander_Tick;

                _maxProgress = _formElements.Count;
                mfrm.ShowDialog();
                Log.Write("  Browser Form closed");
                mfrm.DoScrape -= new frmBrowser.DoScrapeDelegate(this.pDoScrapeSantander);
                mfrm.DocumentComplete -= new frmBrowser.DocumentCompleteDelegate(this.pDocumentCompleteSantander);
                mfrm = null;
            }
            catch (Exception ex) 
            {
                int number = 9002;
                string addInfos = "";

                MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, number, 0);
                if (!string.IsNullOrEmpty(addInfos))
                {
                    MyErrorClass.AddError(addInfos, 9010);
                }
                else
                {
                    MyErrorClass.AddError("Auftrag fehlerhaft", 9010);
                }

                _isFailed = true; // Eine Exception wurde aufgeworfen. _isFailed ohne Rückfrage auf True setzen.

            }
            finally
            {
                if (_isFailed == true)
                {
                    if (!_reloadedFromCloud)
                    {
                        // Beim ersten fehler wird versucht aus der Cloud zu laden. 
                        // Daher _reloadedFromCloud auf true
                        _reloadedFromCloud = true;
                    }
                    else
                    {
                        // beim zweiten Fehler wird gar nichts mehr gemacht. 
                        _reloadedFromCloud = false;
                        _isFailed = true;
                    }
                }
            }

            WorkIsDone();

            if (_isFailed)
                return false;
            else
                return true;
        }

        private void pDocumentCompleteSantander(string url, ref bool IsTanDialog)
        {
            if (IsTanDialog == true)
            {
                if (url.ToLower().Contains("financialstatus"))
                {
                    Log.Write("DocumentCompleted: TanDialog over");
                  IsTanDialog = false;
                }
            }
        }

        private void TmrSantander_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped while a step runs and restarted only afterwards, so ticks
                // never overlap, even when a step shows a MessageBox.
                tmrSantander.Stop();

                if (schritt >= _formElements.Count)
                {
                    Log.Write("finished - Close Browser");
                    mfrm.Close();
                    return;
                }

                // The retry budget goes down by one each tick, 500 ms apart. A budget of 30 gives
                // a step about 15 seconds before it gives up.
                if (timerRetry > 0)
                {
                    Log.Write("  Timer-Retry: " + timerRetry);
                    timerRetry--;
                }

                pScrapeSantander(out bool stopTimer);

                if (stopTimer)
                {
                    Log.Write("  Stop Timer");
                }
                else
                {
                    // next timer
                    tmrSantander.Start();
                }
            }
            catch(Exception ex)
            {
                // Any exception switches to manual single-step mode with the timer stopped, so the
                // user can carry on by hand.
                SingleStepDebug = true;
                mfrm.SingleStepDebug = true;
                tmrSantander.Stop();
            }
        }

        private void pDoScrapeSantander(bool last = false, bool back=false)
        {
            if (SingleStepDebug)
            {

                if (back)
                {
                    // Stepping back only changes the step shown. The step runs again on the next
                    // forward call with last set.
                    if (schritt > 0)
                        schritt--;
                    mfrm.Schritt = "Schritt " + schritt + " " + schrittListe[schritt];
                }
                else
                {
                    if (!last)
                        schritt++;
                    int akt = schritt;
                    pScrapeSantander(out bool stopTimer);
                    // In single-step mode only the buttons move the step.
                    schritt = akt;
                }
            }
            else
            {
                // Starting the timer only when it is off keeps repeated DoScrape calls from
                // resetting the retry budget of a step that is running.
                if (!tmrSantander.Enabled)
                {
                    timerRetry = 30;
                    tmrSantander.Interval = 500;
                    tmrSantander.Start();
                }
            }
        }

        private void pScrapeSantander(out bool stopTimer)
        {
            string element_id = "";
            string element_name = "";
            string element_type = "";
            string element_value = "";
            stopTimer = false;

            Log.NewLine();
            Log.Separator();
            Log.Write("DoScrape " + schritt + " von " + _formElements.Count + " Single = " + SingleStepDebug);

            int akt = schritt;

            if (akt < schrittListe.Count)
            {
                mfrm.Schritt = "Schritt " + akt + " " + schrittListe[akt];
                Log.Write("DoScrape: Schritt " + akt + " " + schrittListe[akt]);
            }

            Dictionary<string, string> element = (Dictionary<string, string>)_formElements[akt];
            _found = false;
            DoProgress(akt + 1, "Element: " + akt);
            element.TryGetValue("id", out element_id);
            element.TryGetValue("name", out element_name);
            element.TryGetValue("type", out element_type);
            element.TryGetValue("value", out element_value);

            Log.Write("   Type = " + element_type);

            switch (element_type)
            {
                case "wait":
                    {
                        // A fresh budget of 30 is cut down to 3, so a wait step lasts about 1.5
                        // seconds before the run moves on.
                        if (timerRetry > 20)
                            timerRetry = 3;

                        if (timerRetry > 0)
                            return;
                        else
                        {
                            schritt++;
                            timerRetry = 30;
                            return;
                        }
                    }
                case "vb-link-button":
                    {
                        if (NavigateToUmsSantander(element_type, element_id))
                        {
                            schritt++;
                            timerRetry = 30;
                        }
                        return;
                    }
                case "saldo":
                    {
                        // The balance is optional. Once the retries run out, the step is skipped
                        // instead of stopping the run.
                        if (timerRetry <= 0)
                        {
                            schritt++;
                            timerRetry = 30;
                            return;
                        }

                        if (!ReadSaldoSantander(element_id))
                        {
                            Log.Write("  Element " + element_type + " nicht gefunden - warten");
                            return;
                        }
                        schritt++;
                        timerRetry = 30;
                        return;
                    }
                case "tan_sca_santander":
                    {
                        // es gibt 2 Seiten für den TAN-Dialog
                        //   Check, ob die zweite Seite geladen wurde, dann TAN-Dialog starten

                        Log.Write("  Check TAN Input Santander");
                        // Only the second TAN page starts the dialog. If it is missing, the step
                        // is skipped and the run goes on.
                        if (web.Url.ToString().Contains("tan-input-santander"))
                        {
                            Log.Write("  Start TAN Input Santander");
                            mfrm.StartTANInput();
                            return;
                        }
                        Log.Write("  no TAN Input Santander");
                        schritt++;
                        timerRetry = 30;
                        return;
                    }
                case "umsätze":
                    {
                        // Returns without moving on until at least one transaction has been read.
                        // Once the retries run out, an empty list lets the run move on.
                        if (!ParseUmsaetzeSantander() && timerRetry > 0)
                        {
                            Log.Write("  Element " + element_type + " nicht gefunden - warten");
                            return;
                        }
                        schritt++;
                        timerRetry = 30;
                        return;
                    }
                case "submit": // Santander 2020
                    {
                        if (!LoginSantander(element_type))
                        {
                            return;
                        }
                        schritt++;
                        timerRetry = 30;
                        return;
                    }
                default:
                    {
                        Log.Write("DoScrape: GetElementById: " + element_id);
                        HtmlElement el = web.Document.GetElementById(element_id);
                        // The prefixed id is tried only when startID is set. Both run methods
                        // clear it at the start.
                        if (el == null && !string.IsNullOrEmpty(startID))
                        {
                            element_id = startID + element_id;
                            el = web.Document.GetElementById(element_id);
                        }

                        if (el == null)
                        {
                            if (timerRetry > 0)
                            {
                                Log.Write("  Element " + element_id + " nicht gefunden - warten");
                                return;
                            }
                            Log.Write("  Element " + element_id + " nicht gefunden.");
                            // Once the retries are used up, the run stops and switches to
                            // single-step mode so the user can look at the page.
                            MessageBox.Show("Auf der HTML-Seite wurde das Element " + element_id + " nicht gefunden.\n" +
                                "Das Browser-Fenster wird jetzt angezeigt, damit Sie dies prüfen können. Bitte schicken Sie ggf. dem Support davon einen Screenshot.");

                            stopTimer = true;
                            SingleStepDebug = true;
                            mfrm.SingleStepDebug = true;
                            return;
                        }
                        else
                        {
                            Log.Write("DoScrape: GetElementById: found " + element_id + " - Typ=" + element_type);

                            switch (element_type)
                            {
                                case "input":
                                    switch (element_value)
                                    {
                                        case "username":
                                            {
                                                el.Focus();
                                                // The second Focus call is deliberate. SendKeys
                                                // types into whatever has focus, so the field must
                                                // really hold it before the keys go out.
                                                el.Focus();
                                                DoSendKeys(Zugang.Username);
                                                break;
                                            }
                                        case "password":
                                            {
                                                el.Focus();
                                                DoSendKeys(Zugang.Password);
                                                break;
                                            }
                                        case "vonDatum":
                                            {
                                                // The start date field is filled in only once it is
                                                // enabled. A return here repeats the step on the
                                                // next tick without moving on.
                                                if (el.Enabled)
                                                {
                                                    el.SetAttribute("value", VonDatum);
                                                    Log.Write("VonDatum: " + VonDatum);
                                                    Log.Write("Element: " + el.OuterHtml);
                                                }
                                                else
                                                {
                                                    Log.Write("not enabled - wait");
                                                    return;
                                                }
                                                break;
                                            }
                                        case "bisDatum":
                                            {
                                                el.SetAttribute("value", BisDatum);
                                                Log.Write("BisDatum: " + BisDatum);
                                                Log.Write("Element: " + el.OuterHtml);
                                                break;
                                            }
                                    }
                                    break;
                                case "button":
                                    Log.Write("Button " + element_id + " click");
                                    el.InvokeMember("click");
                                    break;
                                case "logout":
                                    DoLogoutSantander(el);
                                    break;
                                case "combobox":
                                    Log.Write("Select combobox entry " + element_id);
                                    SelectZeitraumCboSantander(el);
                                    break;
                            }
                        }
                        break;
                    }
            }
            // Only default-case steps reach this point. They move on even when the action inside
            // did nothing, for example an unknown value.
            schritt++;
            timerRetry = 30;
        }

        private bool LoginSantander(string type)
        {
            HtmlElementCollection col = web.Document.GetElementsByTagName("button");
            Log.Write("  Login-Buttons : Count = " + col.Count);


            foreach (HtmlElement item in col)
            {
                if (item.GetAttribute("type")==type)
                {
                    Log.Write("  Login-Button found: " + item.OuterHtml);
                    item.InvokeMember("click");
                    return true;
                }
            }
            return false;
        }

        private void FindAccountSantander(string name, string id, string value)
        {
           Log.Write("FindAccountSantander: " + name);
        }

        private void SelectZeitraumCboSantander(HtmlElement elCbo)
        {
        }

        private bool ReadSaldoSantander(string id)
        {
            Log.Write("ReadSaldo: start. Suche " + id);
            HtmlElementCollection col = web.Document.GetElementsByTagName(id);
            Log.Write("ReadSaldo: " + id + " Elemente gefunden: " + col.Count);

            // No matching tag means the page has not loaded yet, so the caller waits. Matching
            // tags that are not amount labels still return true.
            if (col.Count==0) return false;

            foreach (HtmlElement item in col)
            {
                Log.Write("  TagName = " + item.TagName);
                if (item.TagName== "vb-amountlabel")
                {
                    Log.Write("ReadSaldo: Element gefunden: " + item.OuterHtml);
                    Log.Write("ReadSaldo: InnerText: " + item.InnerText);
                    GetSaldoFromNode(item.InnerText);
                    _isFailed = false;
                    Log.Write("ReadSaldo: Saldo = " + _saldo.Wert);
                    break;
                }
            }
            return true;
        }

        private bool ParseUmsaetzeSantander()
        {
            List<Umsatz> ums = new List<Umsatz>();

            Log.Write("\nParseUms: start");
            HtmlElementCollection col = web.Document.GetElementsByTagName("div");
            Log.Write("  Div-Count : " + col.Count);

            foreach (HtmlElement item in col)
            {
                if (item.GetAttribute("className").StartsWith("transaction-list-items"))
                {
                    Log.Write("  transaction-list found: " + item.InnerHtml);

                    Log.Write("  Anzahl Umsatz-Zeilen (umsRow Children) : " + item.Children.Count);

                    foreach (HtmlElement row in item.Children)
                    {
                        string cls = row.GetAttribute("className");
                        Log.Write("  umsRow ClassName = " + cls);

                        // Pending rows are skipped because they show up again as booked rows.
                        if (cls.EndsWith("pending"))
                        {
                            // skip pending transations - these are doubled
                            Log.Write("  pending ums - skip: " + Environment.NewLine + row.InnerHtml);
                        }
                        else
                        {
                            GetUmsRowSantander(row, ums);
                        }
                    }
                    // Only the first transaction list on the page is read.
                    break;
                }
            }

            Log.Write("ParseUms Count: " + ums.Count);

            if (Umsaetze == null)
            {
                Umsaetze = new List<Umsatz>();
            }

            if (Umsaetze != null)
            {
                foreach (var item in ums)
                {
                    Log.Write("Ums: " + item.Buchungsdatum + " " + item.Betrag + " " + item.VWZ);
                    if (!string.IsNullOrEmpty(item.Betrag))
                    {
                        item.Betrag = FilteredAmount(item.Betrag);
                    }
                    if (!String.IsNullOrEmpty(item.Buchungsdatum) && !String.IsNullOrEmpty(item.Betrag))
                        Umsaetze.Add(item);
                }
            }

            // Reports whether any rows were read at all, even ones later dropped because they lack
            // a date or an amount.
            return ums.Count > 0;
        }


        #endregion
    }
}
