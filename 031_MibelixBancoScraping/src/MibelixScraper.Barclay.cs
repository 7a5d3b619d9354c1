/*
 * Scrapes bank transactions and a balance through a browser form. pDoUmsaetzeBrowser resets state,
 * converts the date range, loads the step list and creates the form, then hands off to a per-bank
 * routine chosen by bank code. That routine wires handlers onto the form and blocks in ShowDialog
 * while a timer runs one step of _formElements per tick, indexed by schritt. A step that is not
 * ready returns early and is retried, with timerRetry counting down. A completed step advances
 * schritt and resets timerRetry. Results collect in the shared Umsaetze and _saldo fields, and
 * _isFailed reports the outcome.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;

namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {

        /// <summary>
        /// Builds one transaction from a row by scanning its span elements in document order. A
        /// span whose ng-class is exactly 'description' (quotes included) supplies the purpose
        /// text. A minus-mark span whose ng-if mentions debit flags the row. The binding span
        /// supplies the amount through GetAmount. A matching date div then goes to GetBuchung. The
        /// row is added to umsaetze only when a purpose or an amount span was seen.
        /// </summary>
        private void GetUmsRowSantander(HtmlElement umsRow, List<Umsatz> umsaetze)
        {
            bool found = false;
            // The debit flag must be set before the amount span is reached, because the sign is
            // applied when the amount is read; a minus marker that comes after the amount in the
            // row does not negate it.
            bool isDebit = false;

            Umsatz ret = new Umsatz();
            HtmlElementCollection links = umsRow.GetElementsByTagName("span");
            foreach (HtmlElement link in links)
            {
                if (link.GetAttribute("ng-class") == "'description'")
                {
                    Log.Write("  description = " + link.InnerText);
                    ret.VWZ = link.InnerText;
                    Log.Write("  VWZ = " + ret.VWZ);
                    found = true;
                }
                else if (link.GetAttribute("className") == "description mark minus ng-scope")
                {
                    // entweder debit oder credit
                    string amountret = link.GetAttribute("ng-if").ToLower();
                    // The ng-if text is lowercased first, so "Debit" and "debit" both mark the row
                    // as a debit.
                    if (amountret.Contains("debit"))
                    {
                        Log.Write("  debit");
                        isDebit = true;
                    }
                }
                else if (link.GetAttribute("className") == "description ng-binding")
                {
                    Log.Write("  amount = " + link.InnerText);
                    GetAmount(link.InnerText, ref ret);
                    // The sign is only prefixed to a non-empty amount, so an amount GetAmount
                    // could not read stays empty instead of becoming "-". For example, "12,50" on
                    // a debit row becomes "-12,50".
                    if (!string.IsNullOrEmpty(ret.Betrag))
                    {
                        if (isDebit)
                        {
                            Log.Write("  debit");
                            ret.Betrag = "-" + ret.Betrag;
                        }
                    }
                    Log.Write("  Betrag = " + ret.Betrag);
                    found = true;
                }
            }
            // Datum
            HtmlElementCollection divs = umsRow.GetElementsByTagName("div");
            // Every div with the date class is passed to GetBuchung with the same ret object, so
            // each match is applied in document order.
            foreach (HtmlElement div in divs)
            {
                if (div.GetAttribute("className") == "small-text ng-binding ng-scope")
                {
                    Log.Write("  Datum found: " + div.InnerHtml);
                    Log.Write("  Datum found: " + div.InnerText);
                    GetBuchung(div.InnerText, ref ret);
                }
            } 

            // A row that yields only a date, with neither purpose nor amount, is not added.
            if (found == true)
            {
                Log.Write("  Found Ums - Add");
                umsaetze.Add(ret);
                ret = null;
                ret = new Umsatz();
                Log.Write(" ");
            }

        }

        /// <summary>
        /// Searches all elements of tag typ for one whose vb-id equals id and whose first child is
        /// an anchor titled exactly "Umsätze". It clicks that anchor and returns true. A false
        /// result means the link is not on the page yet, so the caller can wait and retry.
        /// </summary>
        private bool NavigateToUmsSantander(string typ, string id)
        {

            HtmlElementCollection links = web.Document.GetElementsByTagName(typ);
            Log.Write("NavigateToUms: typ.Count = " + links.Count);

            if (links.Count > 0)
            {

                foreach (HtmlElement link in links)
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

                            if (child.TagName.ToLower() == "a" && 
                                  child.GetAttribute("title") == "Umsätze")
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

        /// <summary>
        /// Follows a fixed path from elHeader: vb-header-panel child, its first child with class
        /// "page-content header-top", then "header-right", then "header-buttons", then that
        /// element's first child with class "btn btn-default", which it clicks. Each level stops at
        /// the first element that matches by name (the breaks), so a mismatch further down ends the
        /// search instead of trying siblings. On failure the header HTML is logged for diagnosis.
        /// </summary>
        private void DoLogoutSantander(HtmlElement elHeader)
        {
            foreach (HtmlElement child in elHeader.Children)
            {
                if (child.TagName == "vb-header-panel")
                {
                    Log.Write("  DoLogout: header panel gefunden");
                    if (child.Children.Count > 0 && child.Children[0].GetAttribute("className") == "page-content header-top")
                    {
                        Log.Write("  DoLogout: header Top gefunden");
                        HtmlElement headerTop = child.Children[0];

                        foreach (HtmlElement e in headerTop.Children)
                        {
                            if (e.GetAttribute("className") == "header-right")
                            {
                                foreach (HtmlElement e2 in e.Children)
                                {
                                    if (e2.GetAttribute("className") == "header-buttons")
                                    {
                                        Log.Write("  DoLogout: headerButtons gefunden - Children = " + e2.Children.Count);
                                        if (e2.Children.Count > 0 && e2.Children[0].GetAttribute("className") == "btn btn-default")
                                        {
                                            Log.Write("  DoLogout: btn-defaut gefunden - click");
                                            HtmlElement e3 = e2.Children[0];
                                            e3.InvokeMember("click");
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


        /// <summary>
        /// Starten des Auslesevorgangs für die HBCI-Bank im Browser
        /// </summary>
        /// <param name="vonDatum">Beginn Zeitraum für den Umsatzabruf</param>
        /// <param name="bisDatum">Ende Zeitraum für den Umsatzabruf</param>
        /// <returns>über Event werden die Umsätze zurückgegeben</returns>
        public bool pDoUmsaetzeBrowser(string vonDatum, string bisDatum)
        {
            Log.Write("DoUmsatze with Browser");
            // Each run starts with the connection error flag cleared.
            this.IsErrorVerbindungZumServer = false;    // reset Fehlerflag Verbindung
            firstParsedHtml = false;
            // The option flag can only switch the browser on; a true value already set by the
            // caller is kept.
            if (this.ShowBrowser == false)
            {
                this.ShowBrowser = Mibelix.Banco.Option.MibelixOption.GetFlag(Mibelix.Banco.Option.MibelixOption.mibelixFlags.DebugBrowserShow);
            }
            Log.Write("DoUmsaetzeBrowser: ShowBrowser = " + ShowBrowser);


            if (this.SingleStepDebug == false)
            {
                this.SingleStepDebug = Mibelix.Banco.Option.MibelixOption.GetFlag(Mibelix.Banco.Option.MibelixOption.mibelixFlags.DebugBrowserSingleStep);
            }
            Log.Write("DoUmsaetzeBrowser: SingleStep = " + SingleStepDebug);
            // Single-step mode needs a visible browser, because the user drives each step through
            // the form.
            if (this.SingleStepDebug == true) ShowBrowser = true;

            try{
                // A conversion that throws is swallowed by the empty catch, and the field keeps
                // whatever value it held before.
                this.VonDatum = this.ConvertHbciFormatToDate(vonDatum);
                this.BisDatum = this.ConvertHbciFormatToDate(bisDatum);
                // When only a start date is given, the end date defaults to today in dd.MM.yyyy
                // form.
                if (string.IsNullOrEmpty(bisDatum) == true && string.IsNullOrEmpty(vonDatum) == false)
	            {
                    this.BisDatum = DateTime.Now.ToString("dd.MM.yyyy");
	            }
            }
            catch{}

            Log.Write("Von Datum   " + VonDatum);
            Log.Write("Bis Datum   " + BisDatum);

            try
            {
                // The balance starts at "0,00" dated today in yyyyMMdd form, so a run that never
                // reads a balance still reports a value.
                this._saldo = new Saldo();
                _saldo.Datum = DateTime.Now.ToString("yyyyMMdd");
                _saldo.Wert = "0,00";
                this.foundSaldo = false;

                this.startID = "";
                this.schritt = 0;
                this.IsDkbTanDialog = false;
                this.OriginalAccountNr = Zugang.AccountNr;

                // Only the first three characters are logged and the rest are masked with Length-4
                // x's. A 10-character number therefore logs 3 characters and 6 x's. The guard
                // keeps Length-4 from going negative; a 4-character number gets no x's.
                if (OriginalAccountNr.Length > 3)
                    Log.WriteLog("OriginalAccountNr = " +
                        this.OriginalAccountNr.Substring(0, 3) + new string('x', this.OriginalAccountNr.Length - 4));
                else
                    Log.WriteLog("OriginalAccountNr Len < 4");

                // Umsaetze is cleared here and created on first use by the transaction parser.
                this.Umsaetze = null;
                MyErrorClass.scraping = this;

                // ParseXmlFile is skipped when _reloadedFromCloud is set.
                if (this._reloadedFromCloud == false)
                {
                    this.ParseXmlFile();
                }
                MyErrorClass.StartLog();

                if (this._isFailed == false)
                {
                    // For these bank codes the browser window is shown regardless of the option
                    // flags.
                    if (this.Zugang.BLZ == "20130600" || this.Zugang.BLZ == "50033300" || 
                        this.Zugang.BLZ == "90001002" || this.Zugang.BLZ == "90001003")
                    { 
                        ShowBrowser = true; 
                    }

                    // The form and its browser must exist before dispatch, because every per-bank
                    // routine attaches handlers to mfrm and reads pages through web.
                    mfrm = new frmBrowser(_RootUrl, ShowBrowser, SingleStepDebug, ExtendedLog);
                    web = mfrm.Browser;

                    // A matching bank code returns that routine's result directly, and the routine
                    // has already called WorkIsDone itself. A code that matches none of these
                    // falls through to the finally block and WorkIsDone below.
                    if (this.Zugang.BLZ == "12030000")
                    {
                        return this.pDoUmsaetzeDKB();
                    }
                    if (this.Zugang.BLZ == "20130600")
                    {
                        return this.pDoUmsaetzeBarclay();
                    }
                    if (this.Zugang.BLZ == "10011001")
                    {
                        return this.pDoUmsaetzeN26();
                    }
                    if (this.Zugang.BLZ == "50033300")
                    {
                        return this.pDoUmsaetzeSantander();
                    }

                    if (this.Zugang.BLZ == "90001001" || this.Zugang.BLZ == "90001002" || this.Zugang.BLZ == "90001003")
                    {
                        return this.pDoUmsaetzeAdac();
                    }
                }

            }
            catch (Exception ex)
            {
                int ErrNr = 9002;
                string ErrMsg = "";
                // ErrMsg is always empty here, so the generic "Auftrag fehlerhaft" entry is the
                // one added.
                MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, ErrNr, 0);
                if (string.IsNullOrEmpty(ErrMsg) == false)
                {
                    MyErrorClass.AddError(ErrMsg, 9010);
                }
                else
                {
                    MyErrorClass.AddError("Auftrag fehlerhaft", 9010);
                }
                _isFailed = true;
            }
            finally
            {
                // On failure this toggles _reloadedFromCloud: the first failure sets it, and a
                // failure while it is set clears it; _isFailed stays true either way. This finally
                // also runs when a per-bank routine returns out of the try, after that routine has
                // applied the same toggle in its own finally.
                if (_isFailed == true)
                {
                    if (_reloadedFromCloud == false)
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

            // Reached only when no per-bank routine returned above.
            WorkIsDone();
            if (this._isFailed == true)
            {
                return false;
            }
            else{
                return true;
            }
        }

        private void DoSendKeys(string keys)
        {
            // SendKeys treats + ^ % ~ ( ) { } [ ] as special characters, so each one is wrapped in
            // braces to be typed literally. For example, "a+b(1)" becomes "a{+}b{(}1{)}".
            string keys2 = Regex.Replace(keys, @"[+^%~(){}\[\]]", "{$0}");
            // When Caps Lock is on, a {CAPSLOCK} keystroke is sent first to toggle it, so typed
            // letters keep their case, and SendWait blocks until the keys are processed. Caps Lock
            // is not switched back on afterwards.
            if (Control.IsKeyLocked(Keys.CapsLock))
            {
                SendKeys.SendWait("{CAPSLOCK}" + keys2);
            }
            else
            {
                SendKeys.Send(keys2);
            } 
        }


        private void GetSaldoFromNode(string nodeInnerText)
        {
            // "\r\n" is removed before a lone "\n" is. Spaces are removed before the labels, so
            // "Aktueller Saldo" has already collapsed to "AktuellerSaldo" when it is matched.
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

            // The balance date is always today, converted by ConvDate2HBCI.
            _saldo.Datum = Mibelix.Banco.Procs.MibelixProcs.ConvDate2HBCI(DateTime.Now);
            if (!string.IsNullOrEmpty(nodeInnerText))
            {
                // A minus anywhere in the text is moved to the front. For example, "1.234,56-"
                // becomes "-1.234,56".
                if (nodeInnerText.Contains("-"))
                {
                    string sWert = "-" + nodeInnerText.Replace("-", "");
                    nodeInnerText = sWert; ;
                }
                // A plus sign is dropped, so "+50,00" becomes "50,00".
                if (nodeInnerText.Contains("+"))
                {
                    string sWert = nodeInnerText.Replace("+", "");
                    nodeInnerText = sWert;
                }
                // An S marker means debit. For example, "1.234,56S" becomes "-1.234,56". Only an
                // uppercase S counts, so a lowercase s in a label leaves the sign.
                if (nodeInnerText.Contains("S"))
                {
                    string sWert = "-" + nodeInnerText.Replace("S", "");
                    nodeInnerText = sWert;
                }

                _saldo.Wert = nodeInnerText;
            }
            else
            {
                // Empty text after stripping gives a zero balance.
                _saldo.Wert = "0,00";
            }

            if (!string.IsNullOrEmpty(_saldo.Wert))
            {
                // FilteredAmount runs first, then any remaining spaces, tabs and newlines are
                // removed.
                _saldo.Wert = this.FilteredAmount(_saldo.Wert);
                _saldo.Wert = Regex.Replace(_saldo.Wert, " ", "");
                _saldo.Wert = Regex.Replace(_saldo.Wert, "\t", "");
                _saldo.Wert = _saldo.Wert.Replace("\n", "");
            }

        }

 
        /// <summary>
        /// Starten des Auslesevorgangs für die Barclaycard im Browser 
        /// </summary>
        /// <returns>über Event werden die Umsätze zurückgegeben</returns>
        public bool pDoUmsaetzeBarclay()
        {
            try
            {
                // The run counts as failed until the balance reader clears _isFailed, so a form
                // closed before the balance step reports failure.
                this._isFailed = true;
                this.startID = "";

                // The end date falls back to today if the caller left it empty.
                if (string.IsNullOrEmpty(BisDatum))
                {
                    BisDatum = DateTime.Now.ToString("dd.MM.yyyy");
                }

                Log.Write("DoUmsaetzeBarclay: Von Datum   " + VonDatum);
                Log.Write("DoUmsaetzeBarclay: Bis Datum   " + BisDatum);

                // The handlers must be attached before ShowDialog, which blocks until the tick
                // handler closes the form after the last step.
                this.mfrm.DoScrape += new frmBrowser.DoScrapeDelegate(this.pDoScrapeBarclay);
                this.mfrm.DocumentComplete += new frmBrowser.DocumentCompleteDelegate(this.pDocumentCompleteBarclay);
                this.tmrBarclay.Tick += new EventHandler(this.TmrBarclay_Tick);

                // Progress is measured in steps, one per form element.
                this._maxProgress = _formElements.Count;
                mfrm.ShowDialog();
                Log.Write("  Browser Form closed");
                // New delegate instances remove the handlers attached above, because delegates
                // compare equal when their target and method match.
                this.mfrm.DoScrape -= new frmBrowser.DoScrapeDelegate(this.pDoScrapeBarclay);
                this.mfrm.DocumentComplete -= new frmBrowser.DocumentCompleteDelegate(this.pDocumentCompleteBarclay);
                mfrm = null;
                
            }
            catch (Exception ex)
            {
                int ErrNr = 9002;
                string ErrMsg = "";
                MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, ErrNr, 0);
                if (string.IsNullOrEmpty(ErrMsg) == false)
                {
                    MyErrorClass.AddError(ErrMsg, 9010);
                }
                else
                {
                    MyErrorClass.AddError("Auftrag fehlerhaft", 9010);
                }
                _isFailed = true;
            }
            finally
            {
                if (_isFailed == true)
                {
                    if (_reloadedFromCloud == false)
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

            WorkIsDone();
            if (this._isFailed == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// While the TAN dialog flag is set, a page load whose URL contains "financialstatus" (in
        /// any case) ends it. The flag is passed by ref so the form sees the change.
        /// </summary>
        private void pDocumentCompleteBarclay(string url, ref bool IsTanDialog)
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
        /// <summary>
        /// Runs one step per tick. The timer is stopped while the step works, so a slow step cannot
        /// be re-entered, and it is restarted afterwards unless the step asked to stop.
        /// </summary>
        void TmrBarclay_Tick(object sender, EventArgs e)
        {
            try
            {
                if (tmrBarclay == null) return;

                tmrBarclay.Stop();

                // Once schritt is past the last element, closing the form ends the ShowDialog call
                // in the routine that opened it.
                if (schritt >= _formElements.Count)
                {
                    Log.Write("finished - Close Browser");
                    mfrm.Close();
                    return;
                }

                // timerRetry counts down once per tick until it reaches 0. With the 500 ms
                // interval, the 30 retries a step starts with give it about 15 seconds before
                // waiting steps give up.
                if (timerRetry > 0)
                {
                    Log.Write("  Timer-Retry: " + timerRetry);
                    this.timerRetry--;
                }
                bool stop;

                pScrapeBarclay(out stop);

                if (stop == true)
                {
                    Log.Write("  Stop Timer");
                }
                else
                {
                    tmrBarclay.Start();
                }
            }
            catch (Exception)
            {
                // Any exception in a step switches to single-step mode and stops the timer,
                // leaving the browser to the user.
                this.SingleStepDebug = true;
                if (mfrm != null) mfrm.SingleStepDebug = true ;
                tmrBarclay.Stop();
                return;
            }
        }

        /// <summary>
        /// Handles the form's DoScrape event. In single-step mode, back moves one step back, last
        /// keeps the current step and anything else moves forward; the chosen step then runs once
        /// immediately. The step runner does not advance in that mode, so the index is moved here.
        /// Otherwise the timer is started, if it is not already running, with 30 retries at 500 ms.
        /// </summary>
        private void pDoScrapeBarclay(bool last = false, bool back = false)
        {
            if (SingleStepDebug == true)
            {
                if (back == true)
                {
                    schritt--;
                }
                else
                {
                    if (last == false)
                    {
                        schritt++;
                    }
                }

                bool stop;
                pScrapeBarclay(out stop);
            }
            else
            {
                if (tmrBarclay.Enabled == false)
                {
                    timerRetry = 30;
                    tmrBarclay.Interval = 500;
                    tmrBarclay.Start();
                }
            }
            return;
        }

        private void pScrapeBarclay(out bool stopTimer)
        {
            string type = "";
            string value = "";
            string id = "";
            string name = "";
            stopTimer = false;

            Log.NewLine();
            Log.Separator();
            Log.Write("DoScrape " + schritt + " von " + _formElements.Count + " Single = " + SingleStepDebug );
            int AktCount = schritt;
            // The step label is shown only when schrittListe has an entry for this index.
            if (schritt < this.schrittListe.Count)
            {
                mfrm.Schritt = "Schritt " + AktCount + " " + schrittListe[AktCount];
                Log.Write("DoScrape: Schritt " + AktCount + " " + schrittListe[AktCount]);
            }

            Dictionary<string, string> formElement2;
            formElement2 = (Dictionary<string, string>)this._formElements[AktCount];

            _found = false;
            DoProgress(AktCount + 1, "Element: " + AktCount);

            // Missing keys leave these values null; a null type matches no case and is handled by
            // the default branch.
            formElement2.TryGetValue("id", out id);
            formElement2.TryGetValue("name", out name);
            formElement2.TryGetValue("type", out type);
            formElement2.TryGetValue("value", out value);

            switch (type)
            {
                // A wait step pauses for a few ticks. Trace: on the first tick timerRetry goes
                // 30→29 in the tick handler, is over 20 and is set to 3, and the step returns. The
                // next ticks take it 3→2, 2→1 and 1→0, so the step completes on the fourth tick,
                // about two seconds in.
                case ("wait"):
                    if (timerRetry > 20)
                    {
                        timerRetry = 3;
                    }
                    if (timerRetry > 0)
                    {
                        return;
                    }
                    break;
                // This step has no retry limit: while the link is missing it returns early on
                // every tick, even after timerRetry reaches 0.
                case ("vb-link-button"):
                    if (this.NavigateToUmsBarclay(type, id) == false)
                    {
                        return; // ruig warten Seite im Aufbau
                    }
                    break;
                // Once retries run out the step completes without a balance, leaving _saldo at
                // "0,00" and _isFailed true.
                case ("saldo"):
                    if (timerRetry == 0)
                    {
                        break;
                    }
                    if (this.ReadSaldoBarclay(id) == false)
                    {
                        Log.Write("  Element " + type + " nicht gefunden - warten Retry = " + timerRetry);
                        return; // ruig warten Seite im Aufbau
                    }
                    break;
                // If the current URL contains "tan" (case-sensitive), the form's TAN input is
                // started and the step returns without completing, so the next tick checks the URL
                // again.
                case ("tan_sca_barclay"):
                    Log.Write("  Check TAN Input Barclay");
                    if (web.Url.ToString().Contains("tan"))
                    {
                        Log.Write("  Start TAN Input Barclay");
                        mfrm.StartTANInput();
                        return;
                    }
                    else
                    {
                        Log.Write("  no TAN Input Barclay");
                    }
                    break;
                // A false result from the parser means nothing was appended to Umsaetze, so
                // retrying this step adds no duplicate rows. The retries have no limit.
                case ("umsätze"):
                    if (this.ParseUmsaetzeBarclay() == false)
                    {
                        Log.Write("  Element " + type + " nicht gefunden - warten Retry = " + timerRetry);
                        return; // ruig warten Seite im Aufbau
                    }

                    break;
                default:
                    {
                        // The id is looked up first as given and then with startID prefixed, and
                        // the prefixed id is the one used afterwards.
                        Log.Write("DoScrape: GetElementById: " + id);
                        var elements = web.Document.GetElementById(id);
                        if (elements == null && (!string.IsNullOrEmpty(startID)))
                        {
                            id = startID + id;
                            elements = web.Document.GetElementById(id);
                        }
                        // While retries remain the step waits. At 0 it shows a message, stops the
                        // timer and switches to single-step mode so the user can inspect the page.
                        if (elements == null)
                        {
                            if (timerRetry > 0)
                            {
                                Log.Write("  Element " + id + " nicht gefunden - warten");
                                return;
                            }

                            Log.Write("  Element " + id + " nicht gefunden.");
                            System.Windows.Forms.MessageBox.Show("Auf der HTML-Seite wurde das Element " + id + " nicht gefunden.\nDas Browser-Fenster wird jetzt angezeigt, damit Sie dies prüfen können. Bitte schicken Sie ggf. dem Support davon einen Screenshot.");
                            stopTimer = true;
                            SingleStepDebug = true;
                            mfrm.SingleStepDebug = true;
                            return;
                        }

                        Log.Write("DoScrape: GetElementById: found " + id + " - Typ=" + type);
                        switch (type)
                        {
                            case ("input"):
                                switch (value)
                                {
                                    // Credentials are typed as keystrokes, which go to the focused
                                    // element, so focus must be set first.
                                    case ("username"):
                                        elements.Focus();
                                        DoSendKeys(this.Zugang.Username);
                                        break;
                                    case ("password"):
                                        elements.Focus();
                                        DoSendKeys(this.Zugang.Password);
                                        break;
                                    case ("vonDatum"):
                                        // The start date is written only once the field is
                                        // enabled. Until then the step returns early on every
                                        // tick, with no retry limit.
                                        if (elements.Enabled == false)
                                        {
                                            Log.Write("not enabled - wait");
                                            return;
                                        }
                                        // Date fields are filled by setting the value attribute
                                        // directly rather than by typing.
                                        elements.SetAttribute("value", this.VonDatum);
                                        Log.Write("VonDatum: " + VonDatum);
                                        Log.Write("Element: " + elements.OuterHtml);
                                        break;
                                    case ("bisDatum"):
                                        elements.SetAttribute("value", this.BisDatum);
                                        Log.Write("BisDatum: " + BisDatum);
                                        Log.Write("Element: " + elements.OuterHtml);
                                        break;
                                }
                                break;
                            case ("button"):
                                Log.Write("Button " + id + " click");
                                elements.InvokeMember("click");
                                break;
                            case ("logout"):
                                // For a logout step the element found by id is the header
                                // container that DoLogoutBarclay walks.
                                this.DoLogoutBarclay(elements);
                                break;
                            case ("combobox"):
                                Log.Write("Select combobox entry " + id);
                                this.SelectZeitraumCboBarclay(elements);
                                break;
                        }

                    }
                    break;
            }
            // This is reached only when a step completes. Outside single-step mode it moves on, and
            // the next step gets a full set of retries.
            if (SingleStepDebug == false) schritt = schritt + 1;
            // Every completed step leaves the next one a full set of retries.
            timerRetry = 30;


        }

        private void SelectZeitraumCboBarclay(HtmlElement elCbo)
        {
        }

        private void FindAccountBarclay(string name, string id, string value)
        {
            Log.Write("FindAccountBarclay: " + name);
        }

        /// <summary>
        /// Looks up elements whose tag name equals id and returns false only when there are none,
        /// so the caller retries. The first vb-amountlabel among them is parsed into _saldo and
        /// clears _isFailed. If elements exist but none is a vb-amountlabel, it returns true with
        /// the balance and _isFailed unchanged.
        /// </summary>
        private bool ReadSaldoBarclay(string id)
        {
            Log.Write("ReadSaldo: start. Suche " + id);
            HtmlElementCollection nodes = web.Document.GetElementsByTagName(id);
            Log.Write("ReadSaldo: " + id + " Elemente gefunden: " + nodes.Count);
            if (nodes.Count == 0)
            {
                return false;
            }

            foreach (HtmlElement node in nodes)
            {
                Log.Write("  TagName = " + node.TagName);

                if (node.TagName == "vb-amountlabel")
                {
                    {
                        Log.Write("ReadSaldo: Element gefunden: " + node.OuterHtml);
                        Log.Write("ReadSaldo: InnerText: " + node.InnerText);
                        this.GetSaldoFromNode(node.InnerText);
                        this._isFailed = false;
                        Log.Write("ReadSaldo: Saldo = " + this._saldo.Wert);
                        break;
                    }
                }
            }
            return true;
            }

        /// <summary>
        /// Reads rows from the first div whose class starts with "transaction-list-items" and
        /// appends the usable ones to Umsaetze. It returns false only when no row was parsed and
        /// none was pending, which includes the case where the list is not rendered yet.
        /// </summary>
        private bool ParseUmsaetzeBarclay()
        {
            bool pending = false;
            List<Umsatz> umsaetze = new List<Umsatz>();

            Log.Write("\nParseUms: start");

            HtmlElementCollection divs = web.Document.GetElementsByTagName("div");
            Log.Write("  Div-Count : " + divs.Count);
            foreach (HtmlElement div in divs)
            {
                if (div.GetAttribute("className").StartsWith("transaction-list-items"))
                {
                    Log.Write("  transaction-list found: " + div.InnerHtml);

                    Log.Write("  Anzahl Umsatz-Zeilen (umsRow Children) : " + div.Children.Count);
                    // The "no transactions" text is checked only once retries have fallen below
                    // 20, at least ten ticks after the step began. A single row with that text
                    // then completes the step with nothing added.
                    if (timerRetry < 20 && div.Children.Count == 1)
                    {
                        HtmlElement umsRow = div.Children[0];
                        Log.Write("   prüfen, ob keine Transaktionen: " + umsRow.InnerText);
                        if (umsRow.InnerText.Contains("Keine Transaktionen gefunden"))
                        {
                            Log.Write("   keine Transaktionen - Umsätze lesen beenden");
                            return true;

                        }
                    }

                    foreach (HtmlElement umsRow in div.Children)
                    {
                        string clsName = umsRow.GetAttribute("className");

                        Log.Write("  umsRow ClassName = " + clsName);

                        // Pending rows are not added, but they still count as progress so the step
                        // can complete.
                        if (clsName.EndsWith("pending"))
                        {
                            Log.Write("  pending ums - skip: " + Environment.NewLine + umsRow.InnerHtml);
                            pending = true;
                        }
                        else
                        {
                            this.GetUmsRowBarclay(umsRow, umsaetze);
                        }
                    }
                    // Only the first matching list is read.
                    break;
                }
            } // foreach DIV

            Log.Write("ParseUms Count: " + umsaetze.Count);
            if (this.Umsaetze == null)
            {
                this.Umsaetze = new List<Umsatz>();
            }
            if (this.Umsaetze != null)
            {
                foreach (Umsatz pUms in umsaetze)
                {
                    Log.Write("Ums: " + pUms.Buchungsdatum + " / " + pUms.Betrag + " / " + pUms.VWZ);
                    if (!string.IsNullOrEmpty(pUms.Betrag))
                    {
                        pUms.Betrag = this.FilteredAmount(pUms.Betrag);
                    };
                    // Rows lacking a date or an amount are dropped. They still count toward the
                    // return value, so the step completes even if every row is dropped.
                    if (string.IsNullOrEmpty(pUms.Buchungsdatum))
                    {
                        Log.Write("  Umsatz nicht übernehmen, da Buchungsdatum leer");
                    }
                    else if (string.IsNullOrEmpty(pUms.Betrag))
                    {
                        Log.Write("  Umsatz nicht übernehmen, da Betrag leer");
                    }
                    else
                    {
                        this.Umsaetze.Add(pUms);
                    }
                }
            }
            return (umsaetze.Count > 0 || pending); 
        }

        /// <summary>
        /// Works like the row reader above, but the description span is matched when ng-class
        /// contains "'description". Two date div classes are accepted, and each match is passed to
        /// GetBuchung in document order.
        /// </summary>
        private void GetUmsRowBarclay(HtmlElement umsRow, List<Umsatz> umsaetze)
        {
            bool found = false;
            bool isDebit = false;

            Umsatz ret = new Umsatz();
            Log.Write("GetUmsRowBarclay: start");
            
            HtmlElementCollection links = umsRow.GetElementsByTagName("span");
            foreach (HtmlElement link in links)
            {
                if (link.GetAttribute("ng-class").Contains("'description"))
                {
                    Log.Write("  description = " + link.InnerText);
                    ret.VWZ = link.InnerText;
                    Log.Write("  VWZ = " + ret.VWZ);
                    found = true;
                }
                else if (link.GetAttribute("className") == "description mark minus ng-scope")
                {
                    // entweder debit oder credit
                    string amountret = link.GetAttribute("ng-if").ToLower();
                    if (amountret.Contains("debit"))
                    {
                        Log.Write("  debit");
                        isDebit = true;
                    }
                }
                else if (link.GetAttribute("className") == "description ng-binding")
                {
                    Log.Write("  amount = " + link.InnerText);
                    GetAmount(link.InnerText, ref ret);
                    if (!string.IsNullOrEmpty(ret.Betrag))
                    {
                        if (isDebit)
                        {
                            Log.Write("  debit");
                            ret.Betrag = "-" + ret.Betrag;
                        }
                    }
                    Log.Write("  Betrag = " + ret.Betrag);
                    found = true;
                }
            }
            // Datum
            HtmlElementCollection divs = umsRow.GetElementsByTagName("div");
            foreach (HtmlElement div in divs)
            {
                if (div.GetAttribute("className") == "small-text informal-text-font ng-binding ng-scope")
                {
                    Log.Write("  Datum found: " + div.InnerHtml);
                    Log.Write("  Datum found: " + div.InnerText);
                    GetBuchung(div.InnerText, ref ret);
                }
                else if (div.GetAttribute("className") == "small-text ng-binding ng-scope")
                {
                    Log.Write("  Datum found: " + div.InnerHtml);
                    Log.Write("  Datum found: " + div.InnerText);
                    GetBuchung(div.InnerText, ref ret);
                }
            } 
            
            if (found == true)
            {
                Log.Write("  Found Ums - Add");
                umsaetze.Add(ret);
                ret = null;
                ret = new Umsatz();
                Log.Write(" ");
            }
        }

        /// <summary>
        /// Same search as the other navigation method, except the anchor title only has to start
        /// with "Ums", so "Umsätze" and any other title starting with those letters match.
        /// </summary>
        private bool NavigateToUmsBarclay(string typ, string id)
        {

            HtmlElementCollection links = web.Document.GetElementsByTagName(typ);
            Log.Write("NavigateToUms: typ.Count = " + links.Count);

            if (links.Count > 0)
            {

                foreach (HtmlElement link in links)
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

                            if (child.TagName.ToLower() == "a" && 
                                  child.GetAttribute("title").StartsWith("Ums"))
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

        /// <summary>
        /// Walks the same fixed header path as the other logout method and clicks the first "btn
        /// btn-default" button found under "header-buttons". If the path does not match, it logs
        /// the header HTML.
        /// </summary>
        private void DoLogoutBarclay(HtmlElement elHeader)
        {
            foreach (HtmlElement child in elHeader.Children)
            {
                if (child.TagName == "vb-header-panel")
                {
                    Log.Write("  DoLogout: header panel gefunden");
                    if (child.Children.Count > 0 && child.Children[0].GetAttribute("className") == "page-content header-top")
                    {
                        Log.Write("  DoLogout: header Top gefunden");
                        HtmlElement headerTop = child.Children[0];

                        foreach (HtmlElement e in headerTop.Children)
                        {
                            if (e.GetAttribute("className") == "header-right")
                            {
                                foreach (HtmlElement e2 in e.Children)
                                {
                                    if (e2.GetAttribute("className") == "header-buttons")
                                    {
                                        Log.Write("  DoLogout: headerButtons gefunden - Children = " + e2.Children.Count);
                                        if (e2.Children.Count > 0 && e2.Children[0].GetAttribute("className") == "btn btn-default")
                                        {
                                            Log.Write("  DoLogout: btn-defaut gefunden - click");
                                            HtmlElement e3 = e2.Children[0];
                                            e3.InvokeMember("click");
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

        /// <summary>
        /// Starten des Auslesevorgangs für die Onlinebank im Browser
        /// </summary>
        /// <param name="vonDatum">Beginn Zeitraum für den Umsatzabruf</param>
        /// <param name="bisDatum">Ende Zeitraum für den Umsatzabruf</param>
        /// <returns>über Event werden die Umsätze zurückgegeben</returns>
        public bool pDoUmsaetzePostbank(string vonDatum, string bisDatum)
        {
            // Uses mfrm and _formElements as they already are, so both must be set before this is
            // called.
            Log.Write("DoUmsatzePostbank with Browser");
            try
            {
                try
                {
                    this.mfrm.DoScrape += new frmBrowser.DoScrapeDelegate(this.pDoScrapePostbank);
                    this.mfrm.DocumentComplete += new frmBrowser.DocumentCompleteDelegate(this.pDocumentCompletePostbank);
                    this._maxProgress = _formElements.Count;
                    // loginProcess lets the document-complete handler skip steps once the
                    // dashboard page loads.
                    loginProcess = true;
                    mfrm.ShowDialog();
                    this.mfrm.DoScrape -= new frmBrowser.DoScrapeDelegate(this.pDoScrapePostbank);
                    this.mfrm.DocumentComplete += new frmBrowser.DocumentCompleteDelegate(this.pDocumentCompletePostbank);
                    mfrm = null;
                    // A run counts as successful once the form has closed without an exception.
                    this._isFailed = false;
                }

                catch (Exception ex)
                {
                    int ErrNr = 9002;
                    string ErrMsg = "";
                    MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, ErrNr, 0);

                    if (string.IsNullOrEmpty(ErrMsg) == false)
                    {
                        MyErrorClass.AddError(ErrMsg, 9010);
                    }
                    else
                    {
                        MyErrorClass.AddError("Auftrag fehlerhaft", 9010);
                    }
                    _isFailed = true;
                }

            }
            finally
            {
                if (_isFailed == true)
                {
                    if (_reloadedFromCloud == false)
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

            WorkIsDone();
            if (this._isFailed == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// During login, a page load whose URL contains "dashboard" advances schritt past the
        /// following steps until one of type "select_account" is found. schritt is then left one
        /// before that step, so the next advance lands on it. Example: schritt 2, step 3 is a login
        /// step and step 4 is select_account, so step 3 is logged as skipped and schritt ends at 3.
        /// Without a select_account step, schritt ends at schrittListe.Count. Login mode ends
        /// either way.
        /// </summary>
        private void pDocumentCompletePostbank(string url, ref bool IsTanDialog)
        {
            if (loginProcess == true)
            {
                if (url.Contains("dashboard"))
                {
                    do
                    {
                        schritt = schritt + 1;
                        if (schritt < schrittListe.Count)
                        {
                            string type;

                            var formElement2 = (Dictionary<string, string>)this._formElements[schritt];
                            formElement2.TryGetValue("type", out type);
                            if (type == "select_account")
                            {
                                schritt = schritt - 1;
                                break;
                            }
                            mfrm.Schritt = "Skip Schritt " + schritt + " " + schrittListe[schritt];
                            Log.Write("Skip Schritt " + schritt + " " + schrittListe[schritt]);
                        }
                    } while (schritt < schrittListe.Count);
                    loginProcess = false;
                }
            }
        }
    }
}
