/*
 * Automates online-banking pages in a Windows Forms web browser by stepping through a configured
 * list of form steps: it fills inputs, clicks, navigates, and on a balance step reads the balance
 * and the transaction table into Umsaetze. The two step loops, pDoScrapePostbank and pDoScrapeDkb,
 * share state with the rest of the partial class: the step counter schritt, _formElements,
 * schrittListe, SingleStepDebug, CancelTanDialog and startID. A loop returns right after any step
 * that loads a new page, and the next call resumes at the following step. pDoUmsaetzeDKB
 * subscribes pDoScrapeDkb and pDocumentCompleteDkb to the form's events, shows the form modally
 * and reports success through _isFailed, which ReadSaldoDkb clears once it finds a balance.
 * TANAuswahlDKB works separately through the SimpleBrowser instance _myBrowser; it recognises TAN
 * pages by their text and caps repeats with TanDialogCount.
 */
using System;
using System.Collections.Generic;

using HtmlAgilityPack;
using Mibelix;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using SimpleBrowser;
using System.Windows.Threading;

namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {
        /// <summary>
        /// Runs the configured steps from the shared counter schritt onward. Each step is a
        /// dictionary with the keys id, name, type and value. With last set, the counter first
        /// moves back one, so the step run most recently runs again: schritt 5 becomes 4, and step
        /// 4 repeats.
        /// </summary>
        private void pDoScrapePostbank(Boolean last = false, Boolean back = false)
        {
            var value = "";
            var id = "";
            var name = "";
            var nodeTyp = "";
            
            Log.Write("DoScrape " + schritt + " von " + _formElements.Count + " Single = " + SingleStepDebug.ToString());

            if (last)
            {
                // The guard keeps the counter at zero or above, so repeating at the very start
                // simply reruns step 0.
                if (schritt > 0) schritt--;
            }

            while (schritt < _formElements.Count)
            {
                // The counter advances before the step runs. Any return inside the step therefore
                // leaves schritt pointing at the next step, which the following call starts from.
                int akt = schritt;
                schritt++;

                // schrittListe may be shorter than _formElements. This guard keeps the label
                // lookup in range, and such steps just run without a label.
                if (akt < schrittListe.Count)
                {
                    mfrm.Schritt = "Schritt " + akt + " " +  schrittListe[akt];
                    Log.Write( "DoScrape: Schritt " + akt + " " + schrittListe[akt]);
                }
                // Every entry of _formElements must be a Dictionary<string, string>; any other
                // type throws InvalidCastException here.
                var dict = ((Dictionary<string, string>)_formElements[akt]);
                _found = false;
                // Progress is reported one-based, so step 0 shows as 1 out of the _maxProgress
                // total.
                DoProgress(akt + 1, "Element: " + akt);

                // TryGetValue overwrites each variable and sets it to null when the key is
                // missing. A step without a type therefore takes the default branch, and a null
                // value matches none of the input cases.
                dict.TryGetValue("id", out id);
                dict.TryGetValue("name", out name);
                dict.TryGetValue("type", out nodeTyp);
                dict.TryGetValue("value", out value);

                // A value of "login" is tried before the type switch. If a button was clicked, the
                // method waits for the new page. Otherwise the same step continues into the type
                // switch below.
                if (value == "login")
                {
                    if (FindAndClickLoginButton())
                    {
                        return;
                    }
                    else
                    {
                        Log.Write("FindAndClick: false");
                    }
                }
                // The step type picks the action. "a" navigates to the URL in value and returns.
                // "saldo" reads the balance and the transactions. "tan_sca" hands control to the
                // form's TAN input and returns. "select_account" chooses the account row in the
                // table named by name. Any other type addresses a single element by id.
                switch (nodeTyp)
                {
                    case "a":
                        Log.Write("  Navigate to " + value);
                        web.Navigate(value);
                        return;
                    case "saldo":
                        ReadSaldoPostbank();
                        ParseUmsaetzePostbank();
                        break;
                    case "tan_sca":
                        Log.Write("  Start TAN Input");
                        mfrm.StartTANInput();
                        return;
                    case "select_account":
                        SelectKontoPostbank(name);
                        break;
                    default:
                        Log.Write("DoScrape: GetElementById: " + id);

                        // Looks up the id as configured first; if that fails, it retries with
                        // startID in front. The id keeps the prefix, so the message below shows
                        // the name that was tried last.
                        var el = web.Document.GetElementById(id);
                        if (el == null)
                        {
                            id = startID + id;
                            el = web.Document.GetElementById(id);
                        }

                        if (el == null)
                        {
                            // A missing element does not abort the run. The loop switches to
                            // single-step mode, returns at the end of this iteration and leaves
                            // the browser open for a manual check.
                            MessageBox.Show("Auf der HTML-Seite wurde das Element " + id + " nicht gefunden.\nDas Browser-Fenster wird jetzt angezeigt, damit Sie dies prüfen können. Bitte schicken Sie ggf. dem Support davon einen Screenshot.");
                            SingleStepDebug = true;
                            mfrm.SingleStepDebug = true;
                        }
                        else
                        {
                            Log.Write("DoScrape: GetElementById: found " + id + " - Typ=" + nodeTyp);
                            switch (nodeTyp)
                            {
                                case "input":
                                    // The value names which stored datum goes into the field: the
                                    // user name, the password or one of the two date bounds. Any
                                    // other value leaves the field unchanged.
                                    switch (value)
                                    {
                                        case "username":
                                            el.SetAttribute("value", Zugang.Username);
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
                                    // A click may load a new page, so the method returns and the
                                    // next step runs on the next call.
                                    el.InvokeMember("click");
                                    return;

                                case "radio":
                                    el.SetAttribute("checked", "checked");
                                    break;
                            }
                        }
                        break;
                }
                // These flags are checked after every step that does not return. CancelTanDialog
                // is set by TANAuswahlDKB after too many TAN pages; SingleStepDebug makes each
                // call run exactly one step.
                if (CancelTanDialog)
                    return;

                if (SingleStepDebug)
                    return;
            }
        }
        /// <summary>
        /// Scans every div whose class attribute equals "clearfix module accountBalance" exactly,
        /// so a different class order or an extra class does not match. Each span inside it with
        /// class exactly "floatRight" and text without "Saldo vom" is passed to GetSaldoFromNode in
        /// document order.
        /// </summary>
        private void ReadSaldoPostbank()
        {
            Log.Write("ReadSaldo: start");
            var divs = web.Document.GetElementsByTagName("div");
            Log.Write("ReadSaldo: div-Elemente: " + divs.Count);
            foreach (HtmlElement el in divs)
            {
                if (el.GetAttribute("className") == "clearfix module accountBalance")
                {
                    Log.Write("ReadSaldo: Element gefunden: " + el.OuterHtml);

                    var spans = el.GetElementsByTagName("span");
                    foreach (HtmlElement el2 in spans)
                    {
                        Log.Write("ReadSaldo: InnerText: " + el2.InnerText);

                        var cl = el2.GetAttribute("className");
                        if (!el2.InnerText.Contains("Saldo vom") && cl == "floatRight")
                        {
                            Log.Write("ReadSaldo: Saldo-Element found");
                            GetSaldoFromNode(el2.InnerText);
                        }
                    }
                    Log.Write("ReadSaldo: Saldo = " + _saldo.Wert);
                }
            }
        }
        /// <summary>
        /// Finds the transaction table in three steps: first the element with id umsatzTabelle,
        /// then the first table whose class contains creditcardtransactionsTable, and finally the
        /// page's only table if exactly one exists. Each row of the table's first tbody becomes one
        /// Umsatz. Rows without a booking date or an amount are dropped, and the rest are appended
        /// to Umsaetze.
        /// </summary>
        private void ParseUmsaetzePostbank()
        {
            var umsList = new List<Umsatz>();
            var umsatz = new Umsatz();
            Log.Write("\nParseUms: start");

            var tab = web.Document.GetElementById("umsatzTabelle");

            if (tab == null)
            {
                Log.Write("ParseUms: FindByTag");
                var tables = web.Document.GetElementsByTagName("table");
                Log.Write("ParseUms: tables.count = " + tables.Count);
                foreach (HtmlElement table in tables)
                {
                    // GetAttribute returns an empty string for a missing attribute, so Contains
                    // can run on tables without a class.
                    var cls = table.GetAttribute("className");
                    var id = table.GetAttribute("id");
                    Log.Write("class/id: " + cls + " / " + id);
                    if (cls.Contains("creditcardtransactionsTable"))
                    {
                        tab = table;
                        break;
                    }
                }
                if (tab == null)
                {
                    // The single-table fallback applies only when the page has exactly one table.
                    // With none or several unmatched tables, nothing is parsed and Umsaetze is
                    // left as it was.
                    if (tables.Count == 1)
                    {
                        Log.Write("ParsUms: use single table");
                        tab = tables[0];
                    }
                }
            }

            if (tab != null)
            {
                Log.Write("ParseUms: umsatzTabelle gefunden");
                // Only the first tbody is read. GetElementsByTagName collects descendants, so rows
                // of tables nested inside it are included too.
                var body = tab.GetElementsByTagName("tbody");

                if (body != null && body.Count > 0)
                {
                    Log.Write("ParseUms: body gefunden");
                    var rows = body[0].GetElementsByTagName("tr");
                    Log.Write("ParseUms: Rows = " + rows.Count);

                    foreach (HtmlElement row in rows)
                    {
                        var cols = row.GetElementsByTagName("td");
                        Log.Write("ParseUms: Cols = " + cols.Count);
                        foreach (HtmlElement col2 in cols)
                        {
                            var cls = col2.GetAttribute("className");
                            var header = col2.GetAttribute("headers");
                            Log.Write("ParseUms: class = " + cls);
                            Log.Write("ParseUms: header= " + header);
                            Log.Write("ParseUms: InnerText = " + col2.InnerText);

                            // A date cell is recognised by its class or its headers attribute and
                            // can supply two dates. A leading span yields the value date through
                            // GetWertstellung, and the cell's whole text yields the booking date.
                            if (cls.Contains("transactionDate") || header.Contains("disposalDate"))
                            {
                                Log.Write("ParseUms: Buchung Children Count = " + col2.Children.Count);
                                if (col2.Children.Count > 0)
                                {
                                    var el2 = col2.Children[0];
                                    Log.Write("ParseUms: Buchung Children " + el2.TagName);
                                    if (el2.TagName.ToLower() == "span")
                                    {
                                        Log.Write("ParseUms: Wertstell Inner = " + el2.InnerText);
                                        GetWertstellung(el2.InnerText, ref umsatz);
                                    }
                                }

                                // Texts of ten characters or fewer, such as a lone date, skip this
                                // block, so Buchungsdatum is not set from this cell.
                                string buch = col2.InnerText.Trim();
                                if (buch.Length > 10)
                                {
                                    Log.Write("ParseUms: Buchung from " + buch);
                                    var pos = buch.LastIndexOf('.');
                                    Log.Write("ParseUms: Buchung i = " + pos + " von " + buch.Length);
                                    // Cuts from five characters before the last dot through the
                                    // end. Example: "01.01.2024 02.01.2024" has length 21 and its
                                    // last dot at 16, so Substring(11, 10) gives "02.01.2024".
                                    // Requiring pos > 6 and at least one character after the dot
                                    // keeps both indices in range.
                                    if (pos > 6 && pos < buch.Length - 1)
                                    {
                                        buch = buch.Substring(pos - 5, buch.Length - pos + 5);
                                        Log.Write("ParseUms: GetBuchung from " + buch);
                                        GetBuchung(buch, ref umsatz);
                                    }
                                }

                            }
                            else if (cls.Contains("transactionText"))
                            {
                                // The else-if order matters: a cell that counts as a date cell is
                                // never read as text, amount or currency.
                                umsatz.VWZ = col2.InnerText;
                            }
                            else if (header.Contains("amount"))
                            {
                                GetAmount(col2.InnerText, ref umsatz);
                            }
                            else if (header.Contains("currency"))
                            {
                                umsatz.Waehrung = col2.InnerText;
                            }
                        }
                        // Each row adds its Umsatz even when no cell matched, for example a row
                        // without td cells. A fresh instance then starts the next row, so list
                        // entries never share one object. Empty entries are dropped by the filter
                        // below.
                        umsList.Add(umsatz);
                        umsatz = null;
                        umsatz = new Umsatz();
                    }
                }
                Log.Write("ParseUms Count: " + umsList.Count);

                if (this.Umsaetze == null) { this.Umsaetze = new List<Umsatz>(); }

                if (this.Umsaetze != null)
                {
                    foreach (var ums in umsList)
                    {
                        Log.Write("Ums: " + ums.Buchungsdatum + " " + ums.Betrag + " " + ums.VWZ);
                        // The amount is normalised by FilteredAmount before the emptiness test.
                        // Kept entries are appended without clearing Umsaetze, so parsing the same
                        // page twice adds its rows twice.
                        if (!string.IsNullOrEmpty(ums.Betrag)) { ums.Betrag = FilteredAmount(ums.Betrag); }

                        if (!string.IsNullOrEmpty(ums.Buchungsdatum) && !string.IsNullOrEmpty(ums.Betrag))
                        {
                            this.Umsaetze.Add(ums);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clicks the first button element that passes the class test and returns true, so the
        /// caller waits for the next page. If the page has no button elements, it returns false and
        /// the caller goes on with the same step.
        /// </summary>
        private bool FindAndClickLoginButton()
        {
            var btns = web.Document.GetElementsByTagName("button");
            Log.Write("FindLoginButton: Elemente: " + btns.Count);
            foreach (HtmlElement el in btns)
            {
                if (el.GetAttribute("className").Contains(""))
                {
                    Log.Write("Element gefunden: " + el.InnerHtml);
                    el.InvokeMember("click");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Among all tables, exactly one must carry the given name. With zero or several matches
        /// nothing happens and no message appears. The matching table's direct tbody children and
        /// their tr rows are searched.
        /// </summary>
        private void SelectKontoPostbank( string name)
        {
            var tables = web.Document.GetElementsByTagName("table");
            Log.Write("Table-Elemente: " + tables.Count);
            var selects = tables.GetElementsByName(name);
            Log.Write("select-Elemente mit Name = "+ name + " : " + selects.Count);
            if (selects.Count == 1 )
            {
                Log.Write("Ein select - Element gefunden");
                foreach(HtmlElement el2 in selects[0].Children)
                {
                    if (el2.TagName.ToLower() == "tbody")
                    {
                        Log.Write("tbody gefunden");
                        foreach(HtmlElement el3 in el2.Children)
                        {
                            if (el3.TagName.ToLower() == "tr")
                            {
                                Log.Write("tr gefunden");
                                if (el3.Children.Count > 0)
                                {
                                    var el4 = el3.Children[0];

                                    // The row's inner HTML is compared after all spaces are
                                    // removed. Zugang.AccountNr is used as stored, so it must be
                                    // stored without spaces to match a number that the page shows
                                    // grouped. The first cell of the first matching row is
                                    // clicked.
                                    var cell = el3.InnerHtml;
                                    Log.Write("td : " + cell);
                                    cell = cell.Replace(" ", "");
                                    if (cell.Contains(Zugang.AccountNr))
                                    {
                                        Log.Write("Account gefunden: " + Zugang.AccountNr);
                                        el4.InvokeMember("click");
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached only when exactly one table matched but no row held the account number.
                // Single-step mode then stops the step loop after this step.
                MessageBox.Show("Konto " + Zugang.AccountNr + " in der Kontenauswahl nicht gefunden.\nBitte prüfen Sie die in MIBELIX-BanCo hinterlegte Kontonummer.", "Screenscraping");
                mfrm.SingleStepDebug = true;
                SingleStepDebug = true;
            }
        }

        /// <summary>
        /// Runs one scrape modally and returns true only if _isFailed was cleared during the run;
        /// in this file only ReadSaldoDkb clears it after finding a balance. startID is reset so a
        /// prefix from an earlier run is not reused. After the dialog closes, both handlers are
        /// removed and mfrm is set to null, so a new form must be assigned before the next call.
        /// </summary>
        public bool pDoUmsaetzeDKB()
        {
            try
            {
                _isFailed = true;
                this.startID = "";

                mfrm.DoScrape += pDoScrapeDkb;
                mfrm.DocumentComplete += pDocumentCompleteDkb;

                _maxProgress = _formElements.Count;

                // ShowDialog blocks until the form closes. All scraping happens inside it, through
                // the DoScrape and DocumentComplete events subscribed above.
                mfrm.ShowDialog();

                mfrm.DoScrape -= pDoScrapeDkb;
                mfrm.DocumentComplete -= pDocumentCompleteDkb;
                mfrm = null;
            }
            catch (Exception ex)
            {
                // An exception is recorded under error code 9002 with message and stack trace,
                // followed by a 9010 entry. The run counts as failed.
                int cID = 9002;
                string err = "";
                MyErrorClass.AddError("DoUmsaetze Error: " + ex.Message + "|" + ex.StackTrace, cID, 0);
                if (!string.IsNullOrEmpty(err)) { MyErrorClass.AddError(err, 9010); } else { MyErrorClass.AddError("Auftrag fehlerhaft", 9010); }
                _isFailed = true;
            }
            finally
            {
                // On failure, _reloadedFromCloud toggles: the first failure sets it, the next one
                // clears it again. _isFailed stays true either way, so the result is false.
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
            // WorkIsDone runs after both success and failure, before the result is returned.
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
        /// While the caller's TAN flag is set, loading a URL that contains "financialstatus" (in
        /// any case) clears the flag through the ref parameter, which marks the TAN step as
        /// finished. Other URLs and calls with the flag already cleared change nothing.
        /// </summary>
        private void pDocumentCompleteDkb(String url, ref Boolean IsTanDialog)
        {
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
        /// Uses the same step scheme as pDoScrapePostbank but with different type names. "span"
        /// reads the balance and transactions, "tan_sca_dkb" starts TAN input and "select" chooses
        /// an account in a dropdown. There is no special handling for a "login" value. Each step is
        /// logged with separators.
        /// </summary>
        private void pDoScrapeDkb(Boolean last = false, Boolean back = false)
        {
            var value = "";
            var id = "";
            var name = "";
            var nodeTyp = "";

            if (last)
            {
                if (schritt > 0) schritt--;
            }
           
            while (schritt < _formElements.Count)
            {
                Log.NewLine();
                Log.Separator();
                Log.Write("DoScrape " + schritt + " von " + _formElements.Count + " Single = " + SingleStepDebug.ToString());
                int akt = schritt;
                schritt++;
                if (akt < schrittListe.Count) {
                    mfrm.Schritt = "Schritt " + akt + " " + schrittListe[akt];
                    Log.Write("DoScrape: Schritt " + akt + " " + schrittListe[akt]);
                }
                var dict = ((Dictionary<string, string>)_formElements[akt]);
                _found = false;
                DoProgress(akt + 1, "Element: " + akt);

                dict.TryGetValue("id", out id);
                dict.TryGetValue("name", out name);
                dict.TryGetValue("type", out nodeTyp);
                dict.TryGetValue("value", out value);

                switch (nodeTyp)
                {
                    case "a":
                        Log.Write("  Navigate to " + value);
                        web.Navigate(value);
                        return;
                    // The balance is read before the transactions. Only ReadSaldoDkb decides
                    // whether pDoUmsaetzeDKB reports success.
                    case "span":
                        ReadSaldoDkb();
                        ParseUmsaetzeDkb();
                        break;
                    case "tan_sca_dkb":
                        Log.Write("  Start TAN Input DKB");
                        mfrm.StartTANInput();
                        return;
                    case "select":
                        // FindAccountDkb may set startID. Later default steps use it when their
                        // configured id is not found as it stands.
                        FindAccountDkb(name, id, value);
                        break;
                    default:
                        Log.Write("DoScrape: GetElementById: " + id);

                        var el = web.Document.GetElementById(id);
                        // The prefix retry runs only when startID is non-empty. Before
                        // FindAccountDkb has set a prefix, a missing id goes straight to the
                        // message below.
                        if (el == null && !string.IsNullOrEmpty(startID) )

                        {
                            id = startID + id;
                            el = web.Document.GetElementById(id);
                        }

                        if (el == null)
                        {
                            MessageBox.Show("Auf der HTML-Seite wurde das Element " + id + " nicht gefunden.\nDas Browser-Fenster wird jetzt angezeigt, damit Sie dies prüfen können. Bitte schicken Sie ggf. dem Support davon einen Screenshot.");
                            SingleStepDebug = true;
                            mfrm.SingleStepDebug = true;
                        }
                        else
                        {
                            Log.Write("DoScrape: GetElementById: found " + id + " - Typ=" + nodeTyp);
                            switch (nodeTyp)
                            {
                                case "input":
                                    switch (value)
                                    {
                                        case "username":
                                            el.SetAttribute("value", Zugang.Username);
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
                                    return;

                                case "radio":
                                    el.SetAttribute("checked", "checked");
                                    break;
                            }
                        }
                        break;
                }
                if (CancelTanDialog)
                    return;

                if (SingleStepDebug)
                    return;
            }

        }

        /// <summary>
        /// Requires exactly one select element with the given name. With zero or several matches it
        /// returns silently, without a message.
        /// </summary>
        private void FindAccountDkb(string name, string id, string value)
        {
            Log.Write("FindAccountDkb: " + name);

            var tables = web.Document.GetElementsByTagName("select");
            Log.Write("select-Elemente: " + tables.Count);
            var selects = tables.GetElementsByName(name);
            Log.Write("select-Elemente mit Name = " + name + " : " + selects.Count);

            if (selects.Count == 1)
            {
                Log.Write("Ein select - Element gefunden");
                // Derives the prefix that the page puts in front of configured ids. Example:
                // select Id "abc_konto" with id "konto" gives ind 4 and startID "abc_". An exact
                // match (ind 0) or no match (ind -1) leaves startID as it was.
                var ind = selects[0].Id.IndexOf(id);
                if (ind > 0)
                {
                    startID = selects[0].Id.Substring(0, ind);
                    Log.Write("StartID = " + startID);
                }

                var acc = Zugang.AccountNr;
                if (!string.IsNullOrEmpty(Zugang.AccountNr))
                {
                    // A 16-character account number is masked like the dropdown text. Characters 4
                    // to 11 become eight asterisks, so "1234567890123456" turns into
                    // "1234********3456". Numbers of other lengths are searched as stored.
                    if (Zugang.AccountNr.Length == 16)
                    {
                        string star = "********";
                        acc = acc.Remove(4, 8);
                        acc = acc.Insert(4, star);
                    }
                }

                Log.Write(" to find = " + acc);
                Log.Write("select: innerHtml =  " + selects[0].InnerHtml);

                var dropdownItems = selects[0].Children;
                Boolean found = false;
                Log.Write("Dropdown Elemente : Items.Count = " + dropdownItems.Count);
                if (dropdownItems.Count > 0)
                {
                    Log.Write("  droptownItems[0].TagName = " + dropdownItems[0].TagName);
                    // Only the first child decides the layout. If it is an optgroup, the options
                    // of each group are searched in order until one matches; otherwise the direct
                    // children are searched.
                    if (dropdownItems[0].TagName.ToLower() == "optgroup")
                    {
                        Log.Write("optgroup gefunden - Children verwenden");
                        foreach(HtmlElement itm in dropdownItems)
                        {
                            if ( FindAccountInChildren(itm.Children, acc))
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        found = FindAccountInChildren(dropdownItems, acc); 
                    }
                }
                Log.Write(" Account Found = " + found.ToString());
                // An empty dropdown or a number not found both lead here. The message shows the
                // masked form that was searched, and single-step mode stops the loop.
                if (!found)
                {
                    MessageBox.Show("Konto " + acc + " in der Kontenauswahl nicht gefunden.\nBitte prüfen Sie die in MIBELIX-BanCo hinterlegte Kontonummer.", "DKB Screenscraping");
                    mfrm.SingleStepDebug = true;
                    SingleStepDebug = true;
                }
            }
        }

        /// <summary>
        /// Marks the first item whose visible text contains accToFind as selected and returns true.
        /// An empty collection or no match returns false. Because this is a substring test, a
        /// shorter search string can match a longer number that contains it.
        /// </summary>
        private bool FindAccountInChildren(HtmlElementCollection dropdownItems, string accToFind)
        {
            Log.Write("FindAcctInChildren: Children.Count=" + dropdownItems.Count);
            foreach (HtmlElement el in dropdownItems)
            {
                var txt = el.InnerText;
                Log.Write(" Dropdown InnerHtml = " + el.InnerHtml);
                Log.Write(" Dropdown InnerText = " + txt);
                if (txt.Contains(accToFind))
                {
                    Log.Write(" found = " + el.InnerHtml);
                    el.SetAttribute("selected", "selected");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Works like ReadSaldoPostbank but also clears _isFailed for every matching span. A run
        /// that finds transactions but no balance span therefore still counts as failed.
        /// </summary>
        private void ReadSaldoDkb()
        {
            Log.Write("ReadSaldo: start");
            var divs = web.Document.GetElementsByTagName("div");
            Log.Write("ReadSaldo: div-Elemente: " + divs.Count);
            foreach (HtmlElement el in divs)
            {
                if (el.GetAttribute("className") == "clearfix module accountBalance")
                {
                    Log.Write("ReadSaldo: Element gefunden: " + el.OuterHtml);

                    var spans = el.GetElementsByTagName("span");
                    foreach(HtmlElement el2 in spans)
                    {
                        Log.Write("ReadSaldo: InnerText: " + el2.InnerText);

                        var cl = el2.GetAttribute("className");
                        if (!el2.InnerText.Contains("Saldo vom") && cl == "floatRight")
                        {
                            Log.Write("ReadSaldo: Saldo-Element found");
                            GetSaldoFromNode(el2.InnerText);
                            _isFailed = false;
                        }
                    }
                    Log.Write("ReadSaldo: Saldo = " + _saldo.Wert);
                }
            }
        }

        /// <summary>
        /// Einlesen der Transaktionen
        /// </summary>
        private void ParseUmsaetzeDkb()
        {
            // Uses the same table lookup, cell classification and row filtering as
            // ParseUmsaetzePostbank. The only difference is the amount cell, which is cut at its
            // first line break.
            var umsList = new List<Umsatz>();
            var umsatz = new Umsatz();
            Log.Write("\nParseUms: start");

            var tab = web.Document.GetElementById("umsatzTabelle");
            
            if( tab == null)
            {
                Log.Write("ParseUms: FindByTag");
                var tables = web.Document.GetElementsByTagName("table");
                Log.Write("ParseUms: tables.count = " + tables.Count);
                foreach(HtmlElement table in tables)
                {
                    var cls = table.GetAttribute("className");
                    var id = table.GetAttribute("id");
                    Log.Write("class/id: " + cls + " / " + id );
                    if(cls.Contains("creditcardtransactionsTable"))
                    {
                        tab = table;
                        break;
                    }
                }
                if ( tab == null)
                {
                    if( tables.Count == 1)
                    {
                        Log.Write("ParsUms: use single table");
                        tab = tables[0];
                    }
                }
            }

            if ( tab != null)
            {
                Log.Write("ParseUms: umsatzTabelle gefunden");
                var body = tab.GetElementsByTagName("tbody");


                if ( body != null && body.Count > 0)
                {
                    Log.Write("ParseUms: body gefunden");
                    var rows = body[0].GetElementsByTagName("tr");
                    Log.Write("ParseUms: Rows = " + rows.Count);

                    foreach (HtmlElement row in rows)
                    {
                        var cols = row.GetElementsByTagName("td");
                        Log.Write("ParseUms: Cols = " + cols.Count);
                        foreach (HtmlElement col2 in cols)
                        {
                            var cls = col2.GetAttribute("className");
                            var header = col2.GetAttribute("headers");
                            Log.Write("ParseUms: class = " + cls);
                            Log.Write("ParseUms: header= " + header);
                            Log.Write("ParseUms: InnerText = " + col2.InnerText );

                            if (cls.Contains("transactionDate") || header.Contains("disposalDate"))
                            {
                                Log.Write("ParseUms: Buchung Children Count = " + col2.Children.Count);
                                if( col2.Children.Count > 0)
                                {
                                    var el2 = col2.Children[0];
                                    Log.Write("ParseUms: Buchung Children " + el2.TagName);
                                    if ( el2.TagName.ToLower() == "span")
                                    {
                                        Log.Write("ParseUms: Wertstell Inner = " + el2.InnerText);
                                        GetWertstellung(el2.InnerText, ref umsatz);
                                    }
                                }

                                // The booking date is taken from the five characters before the
                                // last dot through the end of the text. "01.01.2024 02.01.2024"
                                // becomes "02.01.2024"; texts of ten characters or fewer are
                                // skipped.
                                string buch = col2.InnerText.Trim();
                                if( buch.Length > 10)
                                {
                                    Log.Write("ParseUms: Buchung from " + buch );
                                    var pos = buch.LastIndexOf('.');
                                    Log.Write("ParseUms: Buchung i = " + pos + " von " + buch.Length);
                                    if ( pos > 6 && pos < buch.Length - 1)
                                    {
                                        buch = buch.Substring(pos - 5, buch.Length - pos + 5);
                                        Log.Write("ParseUms: GetBuchung from " + buch);
                                        GetBuchung(buch, ref umsatz);
                                    }
                                }

                            }
                            else if (cls.Contains("transactionText"))
                            {
                                umsatz.VWZ = col2.InnerText;
                            }
                            else if (header.Contains("amount"))
                            {
                                Log.Write("Amount: InnerHtml: " + col2.InnerHtml);
                                string buf = col2.InnerText;
                                // Only the first line of the amount cell is kept, so text below
                                // the amount does not reach GetAmount. Example: "-12,50\nEUR"
                                // becomes "-12,50".
                                if ( buf.Contains("\n"))
                                {
                                    Log.Write("Amount: Contains /n : " + buf.IndexOf('\n'));
                                    buf = buf.Substring(0, buf.IndexOf('\n'));                                   
                                }  
                                GetAmount(buf, ref umsatz);
                            }
                            else if (header.Contains("currency"))
                            {
                                umsatz.Waehrung = col2.InnerText;
                            }
                        }
                        umsList.Add(umsatz);
                        umsatz = null;
                        umsatz = new Umsatz();
                    }
                }
                Log.Write("ParseUms Count: " + umsList.Count);

                if (this.Umsaetze == null) { this.Umsaetze = new List<Umsatz>(); }

                if (this.Umsaetze != null)
                {
                    foreach (var ums in umsList)
                    {
                        Log.Write("Ums: " + ums.Buchungsdatum + " " + ums.Betrag + " " + ums.VWZ);
                        if (!string.IsNullOrEmpty(ums.Betrag)) { ums.Betrag = FilteredAmount(ums.Betrag); }

                        if (!string.IsNullOrEmpty(ums.Buchungsdatum) && !string.IsNullOrEmpty(ums.Betrag))
                        {
                            this.Umsaetze.Add(ums);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles TAN pages in _myBrowser and recognises three page kinds by their visible text.
        /// TanDialogCount counts handled pages across calls. The confirmation page is served only
        /// while the count is 0; the device and TAN pages while it is at most 2. Example:
        /// confirmation makes the count 1, device choice 2, TAN entry 3, and a further TAN page
        /// then sets CancelTanDialog, which stops the step loops.
        /// </summary>
        private void TANAuswahlDKB()
        {
            // The flag stays set until a TAN has been entered and the next button found, so every
            // other path leaves the dialog marked as active.
            IsDkbTanDialog = true;
            Log.Write("TANAuswahlDKB: Start " + TanDialogCount);
            if (_myBrowser.ContainsText("Anmeldung bestätigen") || _myBrowser.ContainsText("Bestätigen Sie Ihre Anmeldung im Banking zusätzlich mit einer"))
            {
                if (TanDialogCount > 0)
                {
                    Log.Write("TANAuswahlDKB: CancelTanDialog");
                    CancelTanDialog = true;
                }
                else
                {
                    TanDialogCount++;
                    Log.Write("TANAuswahlDKB: Find Button");
                    // A button named "next" is clicked only if it exists. The count was already
                    // increased, so a repeated confirmation page cancels the TAN dialog.
                    HtmlResult btn = _myBrowser.Find(ElementType.Button, FindBy.Name, "next");
                    Log.Write("TANAuswahlDKB: Find Button Exists = " + btn.Exists.ToString());
                    if (btn.Exists)
                    {
                        Log.Write("TANAuswahlDKB: Button Click");
                        btn.Click();
                    }
                }
            }
            else if (_myBrowser.ContainsText("TAN2go Endgerät auswählen"))
            {
                if (TanDialogCount > 2)
                {
                    Log.Write("TANAuswahlDKB: CancelTanDialog");
                    CancelTanDialog = true;
                }
                else
                {
                    TanDialogCount++;
                    Log.Write("TANAuswahlDKB: Find RadioButtons");
                    // Both lists are refilled on every device page, so choices from an earlier
                    // visit are not reused.
                    listResults.Clear();
                    listLabels.Clear();
                    HtmlResult r = _myBrowser.Find(ElementType.RadioButton, FindBy.Class, "radio");
                    Log.Write("TANAuswahlDKB: Find RadioButtons Exists = " + r.Exists.ToString());
                    r.Click();
                    r.Checked = true;
                    
                    // Each radio's id leads to an element named "<id>-label". Only radios with
                    // such a label are kept, added at the same index to listResults and
                    // listLabels. A radio whose id cannot be read is logged and skipped.
                    foreach (HtmlResult res in r)
                    {
                        try
                        {
                            var id = res.GetAttribute("id");
                            Log.Write("TANAuswahlDKB: Item ID = " + id);
                            HtmlResult otp = _myBrowser.Find(id + "-label");
                            if (otp.Exists)
                            {
                                listResults.Add(res);
                                listLabels.Add(otp.Value);
                            }
                        }
                        catch (Exception)
                        {
                            Log.Write("TANAuswahlDKB: No ID");
                        }
                    }
                    
                    // At most three devices are offered, taken in page order. Further radios are
                    // kept in listResults but never shown.
                    if (listResults.Count > 0)
                    {
                        frmTANAuswahl f = new frmTANAuswahl();
                        f.AddRadio(0, listLabels[0]);
                        if (listResults.Count > 1) f.AddRadio(1, listLabels[1]);
                        if (listResults.Count > 2) f.AddRadio(2, listLabels[2]);
                        Log.Write("TANAuswahlDKB: ShowDialog TANAuswahl");
                        f.ShowDialog();
                        if (f.Result)
                        {
                            // SelectedIndex is read as one-based: 1 picks listResults[0]. Values
                            // outside 1 to Count, or a cancelled dialog, leave the page unchanged,
                            // with no device clicked.
                            if (f.SelectedIndex > 0 && f.SelectedIndex <= listResults.Count)
                            {
                                HtmlResult aut = listResults[f.SelectedIndex - 1];
                                aut.Checked = true;
                                aut.Click();
                                Log.Write("TANAuswahlDKB: Find Button");
                                HtmlResult btn = _myBrowser.Find(ElementType.Button, FindBy.Name, "next");
                                Log.Write("TANAuswahlDKB: Find Button Exists = " + btn.Exists.ToString());
                                if (btn.Exists)
                                {
                                    Log.Write("TANAuswahlDKB: Button Click");
                                    btn.Click();
                                }
                            }
                        }
                    }
                }
            }
            else if ( _myBrowser.ContainsText("Abfrage TAN"))
            {
                // The TAN page has the same limit as the device page. Both increase the same
                // counter, so together they allow three pages at most.
                if (TanDialogCount > 2)
                {
                    Log.Write("TANAuswahlDKB: CancelTanDialog");
                    CancelTanDialog = true;
                }
                else
                {
                    TanDialogCount++;
                    Log.Write("TANAuswahlDKB: Abfrage TAN");
                    HtmlResult input = _myBrowser.Find(ElementType.TextField, FindBy.Name, "tan");
                    Log.Write("TANAuswahlDKB: Find TextField Exists = " + input.Exists.ToString());
                    if ( input.Exists)
                    {
                        frmTAN f = new frmTAN();
                        Log.Write("TANAuswahlDKB: ShowDialog TAN");
                        f.ShowDialog();
                        Log.Write("TANAuswahlDKB: frmTAN.Result = " + f.Result().ToString());
                        if ( f.Result())
                        {
                            // Only TANs longer than four characters are entered. A shorter one
                            // shows a message and leaves the page as it is, although the count has
                            // already risen.
                            if ( f.TAN().Length > 4)
                            {
                                Log.Write("TANAuswahlDKB: Insert TAN");
                                input.Value = f.TAN();
                                HtmlResult btn = _myBrowser.Find(ElementType.Button, FindBy.Name, "next");
                                Log.Write("TANAuswahlDKB: Find Button Exists = " + btn.Exists.ToString());
                                if (btn.Exists)
                                {
                                    // The dialog flag is cleared just before the final click, so
                                    // the step loop treats TAN handling as done once the TAN is
                                    // submitted.
                                    IsDkbTanDialog = false;
                                    Log.Write("TANAuswahlDKB: Button Click");
                                    btn.Click();
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Bitte geben Sie eine gültige TAN ein.");
                            }
                        }
                    }
                }
            }
        }
    }
}
