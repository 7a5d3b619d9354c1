/*
 * Runs one configured scraping step against the SimpleBrowser page held in _myBrowser. DoElement
 * takes a dictionary of string settings for one page element and first resolves the target, either
 * through GetElement or from a result passed in. The special "searchForAccountUrl" and "pdfauszug"
 * steps are handled first and return early. Otherwise it branches on the element type to fill
 * inputs with credentials or dates, click, submit forms, pick select options, follow anchors or
 * download statement files. GetElement tries name, id, inner text, value, title, href, index and
 * class in that order, and it fills the shared `results` list that the pdfauszug step later reads,
 * so it must run before that step.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Diagnostics;
using SimpleBrowser;
using System.Net;
using System.Xml.XPath;


namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {
        /// <summary>
        /// Executes one step. elementType picks the switch branch below, while
        /// element["elementType"] is the tag name that GetElement searches for. vonDatum is only
        /// read by the "foreach" select loop, and BisDatum fills a "bisDatum" input. When setResult
        /// is true, htmlResult is used as the target and GetElement is not called, so `results`
        /// keeps whatever an earlier call left in it.
        /// </summary>
        private void DoElement(Dictionary<string, String> element, string elementType, string vonDatum, string BisDatum, HtmlResult htmlResult,bool setResult = false)
        {
            // The indexer throws KeyNotFoundException when the dictionary has no "elementType"
            // key, so every step definition must carry one.
            Log.WriteLog("DoElement  Element: " + element["elementType"]);
            _myBrowser.Log("DoElement: " + element["elementType"], LogMessageType.User);

            HtmlResult currentElement = null;

            // GetElement clears and may refill the shared `results` list, and the pdfauszug
            // section below reads that list.
            if (!setResult)
            {
                currentElement = GetElement(element);
            }
            else
            {
                currentElement = htmlResult;
            }

            // Holds the text cut out of the raw HTML by the searchstring section. It stays empty
            // when the string is not found, so a "valueset" of "searchstring" then writes an empty
            // attribute value.
            string selected = "";

            #region SearchForAccountUrl

            try
            {
                // Only the presence of the "searchForAccountUrl" key matters; its value is
                // ignored. Every key read below must exist. A missing one throws inside this try,
                // the catch logs it, and the step ends without doing anything else.
                if (element.TryGetValue("searchForAccountUrl", out _valueCheck))
                {

                    // The counter starts at startIndexValue and goes up by one for each container
                    // checked before the one that holds the account number. For example, with a
                    // start of 0 and the account in the third container, index ends at 2.
                    int index = Convert.ToInt32(element["startIndexValue"]);

                    string parentElementValue = element["searchEl"];
                    string parentElementValueToSearch = element["searchElValue"];
                    string searchAttribute = element["searchAttribute"];
                    string searchAttributeValue = element["searchAttributeValue"];
                    string fixedHrefUrl = element["fixedHrefUrl"];
                    string href = element["href"];
                    // Any searchAttribute value not listed falls through to default, so the search
                    // keeps FindBy.ClassName.
                    FindBy find = FindBy.ClassName;
                    switch (searchAttribute)
                    {
                        case "class":
                            find = FindBy.ClassName;
                            break;
                        case "id":
                            find = FindBy.Id;
                            break;
                        case "value":
                            find = FindBy.Value;
                            break;
                        case "text":
                            find = FindBy.Text;
                            break;
                        case "name":
                            find = FindBy.Name;
                            break;
                        case "title":
                            find = FindBy.Title;
                            break;
                        case "partialclass":
                            find = FindBy.PartialClass;
                            break;
                        case "partialid":
                            find = FindBy.PartialId;
                            break;
                        case "partialvalue":
                            find = FindBy.PartialValue;
                            break;
                        case "partialtext":
                            find = FindBy.PartialText;
                            break;
                        case "partialname":
                            find = FindBy.PartialName;
                            break;
                        default:
                            break;
                    }

                    // Finds the candidate containers: elements with the tag given by searchEl
                    // whose chosen attribute matches searchAttributeValue.
                    HtmlResult parent = _myBrowser.Find( parentElementValue, find, searchAttributeValue);

                    HtmlResult elementsFound = null;

                    // Collects every element of the configured tag on the page. These are the
                    // clickable targets, matched below by whether their markup sits inside the
                    // container that holds the account.
                    if (!string.IsNullOrEmpty(element["elementType"]))
                    {
                        elementsFound = _myBrowser.FindAll(element["elementType"]);
                    }

                    if (parent.TotalElementsFound > 0)
                    {
                        foreach (var found in parent)
                        {
                            // The container markup is uppercased and has its spaces removed before
                            // the test. The account number is only uppercased, so an account
                            // number that contains spaces will not match.
                            string html = found.XElement.ToString();
                            html = html.Replace(" ", "");
                            html = html.ToUpper();

                            if (html.Contains(this.Zugang.AccountNr.ToUpper()))
                            {

                                // The click happens only when fixedHrefUrl is the string "false".
                                // For "true" the matching loop still runs, but only to advance the
                                // counter used further down.
                                if (fixedHrefUrl == "false")
                                {
                                    string htmlAcc = found.XElement.ToString();
                                    htmlAcc = htmlAcc.ToUpper();
                                    htmlAcc = htmlAcc.Replace(" ", "");

                                    // Picks the first element of the target tag whose normalized
                                    // markup is a substring of the container's normalized markup,
                                    // which means it is nested inside that container. Only that
                                    // element is clicked.
                                    if (elementsFound.TotalElementsFound > 0)
                                    {
                                        foreach (var item in elementsFound)
                                        {
                                            string itemToFind = item.XElement.ToString().ToUpper().Replace(" ", "");
                                            if (htmlAcc.Contains(itemToFind))
                                            {
                                                item.Click();
                                                break;

                                            }
                                        }
                                    }
                                }

                                // Stops at the first container that holds the account number, so
                                // the counter is not advanced past it.
                                break;
                            }
                            else
                            {
                                index++;
                            }
                        }
                    }

                    // In fixed-url mode, "@counter@" in the href template is replaced by the
                    // counter. For example, "acc@counter@" with index 2 becomes "acc2". The
                    // resolved url is written back into element["href"], so later reads of that
                    // key see the substituted form.
                    if (fixedHrefUrl == "true")
                    {
                        href = element["href"];
                        href = href.Replace("@counter@", index.ToString());
                        element["href"] = href;
                        _myBrowser.Navigate(href);
                    }
                    // Returns whether or not an account was found, so the rest of DoElement never
                    // runs for a searchForAccountUrl step.
                    return;
                }
            }
            catch(Exception generalEx)
            {
                Log.WriteLog("searchForAccountUrl Failed", generalEx.ToString());
                return;
            }


            #endregion
            #region SpecifyKontoAuszug

            //Select all pdfs and get url

            if (element.TryGetValue("title", out _valueCheck))
            {
                // Reads the shared `results` list. GetElement fills it only when title is
                // "pdfauszug" and the account number was found by one of its fallback scans. An
                // empty list means no navigation and no statements.
                if (_valueCheck == "pdfauszug")
                {
                    // The host is read and every link is built before the first navigation,
                    // because navigating replaces the current page.
                    string host = _myBrowser.Url.Host;
                    List<string> asAuszuege = new List<string>();


                    foreach (var item in results)
                    {

                        asAuszuege.Add("https://" + host + item.GetAttribute("href"));
                    }

                    //get Pdf for each selected pdf

                    foreach (string item in asAuszuege)
                    {

                        string Url = item;
                        // After each navigation, _myBrowser's PdfPath and PdfFileName describe the
                        // document just loaded, so they are read before the next url is visited.
                        _myBrowser.Navigate(Url);
                        // Auszuege is created on first use and then only appended to, so
                        // statements from several steps build up in the same list.
                        if (Auszuege == null)
                        {
                            Auszuege = new List<Auszug>();
                        }
                        Auszug auszug = new Auszug();
                        // Number and year start as empty strings and stay empty unless the
                        // file-name split below succeeds.
                        auszug.AuszugsPfad = _myBrowser.PdfPath;
                        auszug.Param = "";
                        auszug.AuszugsNummer = "";
                        auszug.AuszugsJahr = "";
                        string splitValue = "";

                        //try split pdf file name to get Auszugs NumberYear

                        if (element.TryGetValue("splitchar", out splitValue))
                        {
                            string AuszugYearIndex = "0";
                            string AuszugNrIndex = "0";

                            // The "splitIndexAuszJahr" value lands in the variable used for
                            // AuszugsJahr, and "splitIndexAuszNummer" lands in the one used for
                            // AuszugsNummer. A missing key sets the variable to null, and
                            // Convert.ToInt32(null) gives 0.
                            element.TryGetValue("splitIndexAuszJahr", out AuszugNrIndex);
                            element.TryGetValue("splitIndexAuszNummer", out AuszugYearIndex);


                            string PdfName = _myBrowser.PdfFileName;
                            // For example, the file name "A_7_3.PDF" split on '_', with a year
                            // index of 1 and a number index of 2, gives AuszugsJahr "7" and
                            // AuszugsNummer "3.PDF", which becomes "3".
                            string[] parseNumbers = PdfName.Split(Convert.ToChar(splitValue));
                            if (parseNumbers != null)
                            {
                                if (parseNumbers.Length > 0)
                                {
                                    // A non-numeric or out-of-range index is swallowed here.
                                    // Fields assigned before the failure keep their values, so the
                                    // year can be set while the number stays empty.
                                    try
                                    {
                                        auszug.AuszugsJahr = parseNumbers[Convert.ToInt32(AuszugNrIndex)];
                                        auszug.AuszugsNummer = parseNumbers[Convert.ToInt32(AuszugYearIndex)];
                                        // The ".PDF" removal is case-sensitive, so a lowercase
                                        // ".pdf" suffix stays on the number.
                                        auszug.AuszugsNummer = auszug.AuszugsNummer.Replace(".PDF", "");
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }

                        // One Auszug is added per link, even when the split fails and number and
                        // year are empty.
                        Auszuege.Add(auszug);
                    }

                    return;

                }
            }

            #endregion

            #region valueToset

            // Text is extracted only when "searchstringbis" is also present. The result starts at
            // the first occurrence of searchstring and runs up to, but not including, the next
            // double quote, or the next single quote when searchstringbis is "hochkomma". For
            // example, the HTML `v="tok=ab12"` with searchstring "tok=" gives "tok=ab12".
            var searchstring = "";
            //get the searchstring in html
            if (element.TryGetValue("searchstring", out _valueCheck))
            {
                searchstring = _valueCheck;
                //so we can specify the end of the string
                if (element.TryGetValue("searchstringbis", out _valueCheck))
                {
                    var pos = _myBrowser.CurrentHtml.IndexOf(searchstring);

                    var untilChar = '"';
                    if (_valueCheck == "hochkomma")
                    {
                        untilChar = '\'';
                    }

                    if (pos != -1)
                    {

                        var posStringEnd = _myBrowser.CurrentHtml.IndexOf(untilChar, pos);
                        // The length is the closing-quote position minus the start, so the match
                        // includes searchstring itself. A closing quote must follow the match in
                        // the HTML.
                        var substring = _myBrowser.CurrentHtml.Substring(pos, posStringEnd - (pos));

                        selected = substring;
                    }

                }
            }

            // "valuetoset" names the attribute to write and "valueset" supplies its value, with
            // the word "searchstring" standing for the extracted text. If "valueset" is missing,
            // TryGetValue yields null, and XElement.SetAttributeValue with null removes the
            // attribute.
            if (element.TryGetValue("valuetoset", out _valueCheck))
            {
                string valueToSet = "";
                if (element.TryGetValue("valueset", out valueToSet))
                {
                    if (valueToSet == "searchstring")
                    {
                        valueToSet = selected;
                    }
                }

               // This assumes currentElement was resolved. A missing attribute is added to the
               // element.
               currentElement.XElement.SetAttributeValue(_valueCheck, valueToSet);
            }

            #endregion

            #region elementswitch

            // The switch uses the elementType parameter, not element["elementType"], so the branch
            // and the searched tag can differ.
            var x = elementType;
            switch (x)
            {
                #region input
                // Within an input step the blocks run in this fixed order: readonly removal,
                // "value", "title", "type", then "checkedSubmit". A later block overwrites the
                // value set by an earlier one; for example, type "text" replaces any "value" with
                // the username.
                case "input":

                    //prepare value for substition if depent on other parameters (like fixed date run)
                    string substitudeValue = "";
                    if (currentElement != null)
                    {
                        if (currentElement.TotalElementsFound > 0)
                        {

                            // The attribute name is compared case-insensitively, and "readonly" is
                            // removed so the value assignments below take effect on the element.
                            var ro = currentElement.XElement.Attributes().Any(a => string.Equals(a.Name.LocalName, "readonly", StringComparison.OrdinalIgnoreCase));
                            if (ro)
                            {
                                currentElement.XElement.RemoveAttributeCI("readonly");

                            }
                        }
                    }

                    // The value "accountNr" is a placeholder for Zugang.AccountNr. Any other value
                    // is written literally, except for radio inputs, whose state is set by the
                    // type switch instead.
                    if (element.TryGetValue("value", out _valueCheck))
                    {
                        //setvalue
                        if (_valueCheck == "accountNr")
                        {
                            currentElement.Value = Zugang.AccountNr;
                        }
                        else
                        {
                            if (element.TryGetValue("type", out _valueCheck))
                            {
                                if (_valueCheck == "radio")
                                {

                                }
                                else
                                {
                                    currentElement.Value = element["value"];
                                }
                            }
                            else
                            {

                                // Without a "type" key the value is assigned only when something
                                // was found. With a "type" key it is assigned without that check.
                                if (currentElement.TotalElementsFound > 0)
                                {
                                    currentElement.Value = element["value"];
                                }

                            }
                        }
                    }

                    if (element.TryGetValue("title", out _valueCheck))
                    {
                        //setvalue
                        if (_valueCheck == "vonDatum")
                        {
                            currentElement.Value = VonDatum;
                        }
                        if (_valueCheck == "bisDatum")
                        {
                            currentElement.Value = BisDatum;
                        }

                        string fixedRange = "";
                        // "fixedRangeDate" is a number of months back from today. For example, "3"
                        // gives today's date minus three months, formatted as dd.MM.yyyy unless
                        // "dateFormat" is given, using the class's culture. It runs after the
                        // vonDatum and bisDatum assignments, so it overrides them. A negative
                        // number moves the date forward.
                        if (element.TryGetValue("fixedRangeDate", out fixedRange))
                        {
                            string dateFormat = "dd.MM.yyyy";
                            string customDateFormat;
                            if (element.TryGetValue("dateFormat", out customDateFormat))
                            {
                                dateFormat = customDateFormat;
                            }

                            DateTime dt = DateTime.Now;

                            int monthsChange = Convert.ToInt32(fixedRange);
                            DateTime newDate = dt.Date.AddMonths(-monthsChange);
                            string newDateString = newDate.ToString(dateFormat, culture);

                            currentElement.Value = newDateString;

                        }
                    }

                    // The type decides which Zugang credential is substituted. Both "text" and
                    // "email" get the username, and both "branch" and "answer" get Branch.
                    if (element.TryGetValue("type", out _valueCheck))
                    {
                        switch (element["type"])
                        {
                            case "text":
                            case "email":
                                substitudeValue = this.Zugang.Username;
                                currentElement.Value = substitudeValue;
                                Log.WriteLog("Username als Value gesetzt für " + element["type"]);
                                break;
                            case "branch":
                                substitudeValue = this.Zugang.Branch;
                                currentElement.Value = substitudeValue;
                                Log.WriteLog("Branch als Value gesetzt für " + element["type"]);
                                break;
                            case "password":
                                substitudeValue = this.Zugang.Password;
                                currentElement.Value = substitudeValue;
                                Log.WriteLog("Password als Value gesetzt für " + element["type"]);
                                break;
                            case "passwordsubmit":
                                // The password is copied and then cleared on Zugang before the
                                // form is submitted, so any later step that reads Zugang.Password
                                // gets an empty string.
                                substitudeValue = this.Zugang.Password;
                                Zugang.Password = "";
                                currentElement.Value = substitudeValue;
                                currentElement.SubmitForm();
                                break;
                            case "answer":
                                substitudeValue = this.Zugang.Branch;
                                currentElement.Value = substitudeValue;
                                break;
                            //Submits a form on click
                            case "submit":

                                {
                                    // With "postValues" the enclosing form is submitted with that
                                    // string; without it the element is clicked.
                                    if (element.ContainsKey("postValues"))
                                    {
                                        currentElement.SubmitForm(element["postValues"]);
                                    }
                                    else
                                    {
                                        currentElement.Click();
                                    }

                                }
                                break;
                            //Submits a form on click and on value which is set in Elementvalue
                            case "submitValue":

                                // Submits the form with whatever value the earlier blocks left in
                                // the field.
                                currentElement.SubmitForm();

                                break;
                            case "radio":
                                currentElement.Checked = true;

                                break;
                            default:
                                break;

                        }

                    }
                    // "checkedSubmit" submits after all the handling above. Unless the type is
                    // "radio", that literal text was first written into the field by the "value"
                    // block.
                    if (element.TryGetValue("value", out _valueCheck))
                    {

                        if (element["value"] == "checkedSubmit")
                        {
                            currentElement.SubmitForm();
                        }
                    }

                    break;

                    #endregion

                #region button

                // A button of type "submit" with a "loginPostUrl" submits its form to that url. In
                // every other case, including when there is no type, the button is clicked.
                case "button":
                    #region IFType
                    if (element.TryGetValue("type", out _valueCheck))
                    {
                        Log.WriteLog("Button: ElementType = " + element["type"]);
                        if (element["type"] == "submit")
                        {

                            if (element.TryGetValue("loginPostUrl", out _valueCheck))
                            {

                                currentElement.SubmitForm(element["loginPostUrl"]);
                            }
                            else
                            {
                                currentElement.Click();
                            }
                            break;
                        }
                        else
                        {
                            currentElement.Click();
                            break;
                        }

                    }
                    else
                    {
                        currentElement.Click();
                        break;
                    }
                #endregion


                #endregion
                #region select
                // There are two modes. With a "value" key, options of this select are chosen or
                // iterated. Without one, the option that contains the account number is selected.
                case "select":

                    #region IfValue
                    string s = "";
                    Log.Write("case select");
                    if (element.TryGetValue("value", out s))
                    {
                        Log.Write("TryGetValue 'value' = " + s);

                        try
                        {
                            // Options are collected from the whole page and kept only when their
                            // direct parent is a select whose id equals the current element's id.
                            // Options inside an optgroup have a different parent and are skipped.
                            HtmlResult selectBrowser = _myBrowser.FindAll("option");

                            List<HtmlResult> selectElements = new List<HtmlResult>();
                            foreach (var item in selectBrowser)
                            {

                                if (item.XElement.Parent.Name == "select")
                                {

                                    if (item.XElement.Parent.GetAttribute("id") == currentElement.GetAttribute("id"))
                                    {
                                        // "foreach" keeps every option of the select. Any other
                                        // value keeps only options whose value attribute equals it
                                        // exactly. The collected list is only used by the foreach
                                        // loop.
                                        if (element["value"] != "foreach")
                                        {
                                            if (item.GetAttribute("value") == element["value"])
                                            {
                                                selectElements.Add(item);
                                            }
                                        }
                                        if (element["value"] == "foreach")
                                        {
                                            selectElements.Add(item);
                                        }
                                    }
                                }
                            }

                            // Type "submit" writes the literal value, or the account number for
                            // "accountNr", into the select and submits. A failure here is only
                            // logged, and the checks below still run.
                            if (element.TryGetValue("type", out _valueCheck))
                            {
                                if (element["type"] == "submit")
                                {
                                    Log.WriteLog("Select SearchedByNameAndValue");
                                    if (currentElement.TotalElementsFound > 0)
                                    {
                                        Log.WriteLog("Select SearchedByNameAndValue Found");
                                    }
                                    try
                                    {
                                        currentElement.Value = element["value"];
                                        if (element["value"] == "accountNr")
                                        {
                                            currentElement.Value = Zugang.AccountNr;
                                        }
                                        currentElement.SubmitForm();
                                    }
                                    catch (Exception eX)
                                    {
                                        Log.WriteLog("Select FailedFixValue", eX.ToString());
                                    }

                                }
                            }

                            // The foreach loop submits the form once per collected option and
                            // parses transactions after each page loads.
                            bool searchEnded = false;
                            //run values till checked by date
                            if (element["value"] == "foreach")
                            {
                                foreach (var item in selectElements)
                                {
                                    if (!searchEnded)
                                    {
                                        // The select is looked up again for each option because
                                        // every submit loads a new page, which leaves the previous
                                        // result pointing at the old document.
                                        currentElement = GetElement(element);
                                        Log.WriteLog("Foreach Select GetAttribute");
                                        string itemValue = item.XElement.GetAttributeCI("value", "");
                                        // With a vonDatum, only options whose value parses to a
                                        // date later than vonDatum are submitted; without one,
                                        // every option is submitted. Both sides use
                                        // Convert.ToDateTime with the current culture, and an
                                        // unparsable vonDatum throws to the outer catch.
                                        if (!string.IsNullOrEmpty(vonDatum))
                                        {
                                            DateTime vDate = Convert.ToDateTime(vonDatum);
                                            DateTime eDate = DateTime.Now;
                                            try
                                            {
                                                eDate = Convert.ToDateTime(itemValue);
                                            }
                                            catch (Exception generalEx)
                                            {
                                                // An option value that is not a date is logged and
                                                // recorded as error 9010. eDate keeps DateTime.Now,
                                                // so the option is still submitted whenever vonDatum
                                                // lies in the past.
                                                Log.WriteLog("Foreach Select VonDatum Value", itemValue);
                                                MyErrorClass.AddError("Select Failed VonDatum", 9010);
                                            }

                                            bool searchEnd = false;

                                            if (!searchEnd)
                                            {

                                                if (eDate > vDate)
                                                {
                                                    currentElement.Value = itemValue;
                                                    Log.WriteLog("Foreach Select SetValue: " + itemValue);
                                                    currentElement.SubmitForm();
                                                    Log.WriteLog("Foreach Select Submitted");
                                                    // ParseUmsaetzeFromHtml runs after each submit, so
                                                    // transactions from every selected period page are
                                                    // read before the next option is tried.
                                                    ParseUmsaetzeFromHtml();
                                                    Log.WriteLog("Foreach Select ParsedUmsaetze");
                                                }
                                            }

                                        }
                                        else
                                        {
                                            currentElement.Value = itemValue;
                                            Log.WriteLog("Foreach Select SetValue: " + itemValue);
                                            currentElement.SubmitForm();
                                            Log.WriteLog("Foreach Select Submitted");

                                            ParseUmsaetzeFromHtml();
                                            Log.WriteLog("Foreach Select ParsedUmsaetze");
                                        }
                                    }
                                }

                            }

                            // The value "postValues" submits the form with the string stored under
                            // the "postValues" key.
                            if (element["value"] == "postValues")
                            {
                                currentElement.SubmitForm(element["postValues"]);
                            }
                        }
                        catch (Exception selectGeneral)
                        {

                            // Any exception in this select mode is recorded as two errors with
                            // code 9010 and is otherwise swallowed, so the step ends quietly.
                            MyErrorClass.AddError("Select Failed", 9010);
                            MyErrorClass.AddError("Exception: " + selectGeneral.ToString(), 9010);

                        }
                    }
                    else
                    {

                        //fix to select account, wich is shorten in UI (DKB), for now DKB search only
                        if (!string.IsNullOrEmpty(Zugang.AccountNr))
                        {
                            // A 16-character account number, combined with Zugang.BLZ equal to the
                            // compared code, has its characters 4 to 11 replaced by eight
                            // asterisks. For example, "1234567890123456" becomes
                            // "1234********3456". The change is stored in Zugang.AccountNr, so
                            // later steps see the masked form.
                            if (Zugang.AccountNr.Length == 16 && Zugang.BLZ == "12030000")
                            {
                                string replacer = "********";
                                Zugang.AccountNr = Zugang.AccountNr.Remove(4, 8);
                                Zugang.AccountNr = Zugang.AccountNr.Insert(4, replacer);
                                Zugang.AccountNr = Zugang.AccountNr;

                            }

                        }

                        HtmlResult selectBrowser = _myBrowser.FindAll("option");

                        bool accFound = false;

                        Log.Write("Select: FindAll'option' Count = " + selectBrowser.Count().ToString());
                        // Only the first option whose text contains the account number is used.
                        foreach (var item in selectBrowser)
                        {

                            if (!accFound)
                            {
                                if (item != null)
                                {
                                    if (!string.IsNullOrEmpty(item.Value))
                                    {
                                        Log.Write("Select: Option.Value = " + item.Value);
                                        if (item.Value.Contains(Zugang.AccountNr))
                                        {
                                            accFound = true;
                                            // Zugang.AccountNr is replaced by the matched option's
                                            // value attribute, so later steps use that value. When
                                            // no option matches, it keeps its earlier, possibly
                                            // masked, form.
                                            Zugang.AccountNr = item.GetAttribute("value");
                                            item.XElement.SetAttributeCI("selected", "true");

                                        }
                                    }
                                }

                            }
                        }

                        // The select's value is set to the option value found above. When nothing
                        // was found, it gets the unchanged account number.
                        if (currentElement.TotalElementsFound>0)
                        {
                            currentElement.Value = Zugang.AccountNr;
                        }

                    }

                    #endregion
                    break;
                #endregion

                #region a
                // An anchor step runs its blocks in order: the pdf download, the "searchby" match,
                // then the "value"-based action. Only a non-submit "searchby" match and the click
                // fallback's "hrefcontains" branch return early.
                case "a":

                    #region pdfauszuge
                    if (element.TryGetValue("pdfAuszug", out _valueCheck))
                    {
                        #region byhrefcontains

                        // Picks the first anchor whose href contains the configured text, ignoring
                        // case, and whose visible text contains "Kontoauszug". The page is
                        // navigated to that url, and the same url is also downloaded through
                        // DownloadFile.
                        if (element.TryGetValue("hrefcontains", out _valueCheck))
                        {
                            //check for all anchors
                            Log.WriteLog("anchor byhrefcontains");
                            HtmlResult hr = _myBrowser.FindAll("a");
                            HtmlResult currentSearchEl = null;
                            bool mywayklar = false;
                            foreach (var item in hr)
                            {
                                if (!mywayklar)
                                {
                                    if (item != null)
                                    {
                                        try
                                        {
                                            XAttribute hkXml = item.XElement.Attribute("href");
                                            // An anchor without an href throws here; the catch
                                            // skips it without logging, because no match has been
                                            // found yet.
                                            if (hkXml.Value.ToLower().Contains(_valueCheck.ToLower()) && item.Value.Contains("Kontoauszug"))
                                            {
                                                Log.WriteLog("anchor byhrefcontains found");
                                                mywayklar = true;
                                                currentSearchEl = item;

                                                string url = currentSearchEl.GetAttribute("href");
                                                string txt = currentSearchEl.Value;
                                                txt = System.Net.WebUtility.HtmlDecode(txt);
                                                if (!url.StartsWith("http"))
                                                {
                                                    url = "https://" + _myBrowser.Url.Host + url;

                                                }

                                                _myBrowser.Navigate(url);
                                                DownloadFile(url, "", "");
                                            }
                                        }
                                        catch (Exception anchorEx)
                                        {
                                            // Errors are logged only after a match was found,
                                            // which covers navigation and download failures.
                                            if (mywayklar)
                                            {
                                                Log.WriteLog("anchor pdfAuszug download failed", anchorEx.ToString());
                                            }


                                        }
                                    }
                                }
                            }


                        }

                        #endregion

                    }
                    #endregion

                    #region searchby
                    if (element.TryGetValue("searchby", out _valueCheck))
                    {

                        // The value of "searchby" names an anchor attribute. The element must also
                        // hold a key with that same name, whose value lists '|'-separated terms
                        // that must all occur in the attribute. For example, "searchby" set to
                        // "href" with "href" set to "konto|detail" matches only anchors whose href
                        // contains both terms.
                        string searchBy = element["searchby"];

                        HtmlResult hr = _myBrowser.FindAll("a");

                        foreach (var item in hr)
                        {
                            if (item.TotalElementsFound > 0)
                            {
                                string byAttribute = item.GetAttribute(searchBy);
                                if (!string.IsNullOrEmpty(byAttribute))
                                {
                                    string searchFor = element[searchBy];
                                    if (!string.IsNullOrEmpty(searchFor))
                                    {
                                        string[] searchFors = searchFor.Split('|');
                                        int searchForFound = 0;
                                        for (int i = 0; i < searchFors.Length; i++)
                                        {
                                            if (byAttribute.Contains(searchFors[i]))
                                            {
                                                searchForFound++;
                                            }
                                        }
                                        // The test requires every term to be present; a single
                                        // missing term rejects the anchor.
                                        if (searchForFound == searchFors.Length)
                                        {
                                            if (element.TryGetValue("type", out _valueCheck))
                                            {
                                                if (_valueCheck == "submit")
                                                {
                                                    // For type "submit" the match becomes the current
                                                    // element and the loop keeps going, so the last
                                                    // matching anchor wins and is handled by the value
                                                    // block below.
                                                    currentElement = item;
                                                }
                                                else
                                                {
                                                    // For any other type, or no type, the first matching
                                                    // anchor is clicked and the step ends.
                                                    item.Click();
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                item.Click();
                                                return;
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                    #endregion

                    string setValue = "";
                    // A missing "value" key sets setValue to null, which leads to the
                    // click-with-fallback branch further down.
                    element.TryGetValue("value", out setValue);
                    if (!string.IsNullOrEmpty(setValue))
                    {
                        if (setValue == "doPost")
                        {
                            if (currentElement.TotalElementsFound > 0)
                            {
                                // "doPost" clicks with the string stored under the "class" key as
                                // the argument.
                                currentElement.Click(element["class"]);
                            }

                        }
                        else if (setValue == "postValues")
                        {
                            if (currentElement.TotalElementsFound > 0)
                            {
                                currentElement.SubmitForm(element["postValues"]);
                            }

                        }
                        else
                        {
                            // With no special value, type "submit" submits the anchor's form with
                            // element["postValues"], so that key must exist. Any other type, or no
                            // type, clicks the anchor. Every action is skipped when the element
                            // was not found.
                            if (element.TryGetValue("type", out setValue))
                            {
                                if (setValue == "submit")
                                {
                                    if (currentElement.TotalElementsFound > 0)
                                    {
                                        currentElement.SubmitForm(element["postValues"]);
                                    }
                                }
                                else
                                {
                                    if (currentElement.TotalElementsFound > 0)
                                    {
                                        currentElement.Click();
                                    }

                                }
                            }
                            else
                            {
                                if (currentElement.TotalElementsFound > 0)
                                {
                                    currentElement.Click();
                                }
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // With no value, the anchor is clicked. Any failure falls back to
                            // navigating by href and then to searching anchors by "hrefcontains".
                            currentElement.Click();
                        }
                        catch
                        {
                            #region Exception

                            if (element.TryGetValue("href", out _valueCheck))
                            {
                                try
                                {
                                    string url = element["href"];
                                    if (!string.IsNullOrEmpty(url))
                                    {
                                        // An href that does not contain the current host is made
                                        // absolute. The scheme is https when _RootUrl contains
                                        // "https" and http otherwise, followed by the current
                                        // host.
                                        if (!url.Contains(_myBrowser.Url.Host))
                                        {
                                            string httpvalue = "http://";
                                            if (_RootUrl.Contains("https"))
                                            {
                                                httpvalue = "https://";
                                            }
                                            url = httpvalue + _myBrowser.Url.Host + url;
                                        }
                                    }



                                    // With fixedHrefUrl "true", the raw href is used unchanged,
                                    // replacing the absolute form built above.
                                    if (element.TryGetValue("fixedHrefUrl", out _valueCheck))
                                    {
                                        if (_valueCheck == "true")
                                        {
                                            url = element["href"];
                                        }

                                    }

                                    // Type "submit" navigates with the post body and content type,
                                    // both empty when their keys are missing. Any other type value
                                    // causes no navigation at all. A missing "type" key performs a
                                    // plain navigation.
                                    if (element.TryGetValue("type", out _valueCheck))
                                    {
                                        if (_valueCheck == "submit")
                                        {
                                            string postValue = "";
                                            string contentType = "";
                                            if (element.TryGetValue("postValues", out _valueCheck))
                                            {
                                                postValue = element["postValues"];
                                            }
                                            if (element.TryGetValue("contenttype", out _valueCheck))
                                            {
                                                contentType = element["contenttype"];
                                            }

                                            _myBrowser.Navigate(new Uri(url), postValue, contentType);

                                        }
                                    }
                                    else
                                    {
                                        _myBrowser.Navigate(url);
                                    }
                                }
                                catch
                                {
                                    // If navigation fails, the text of every anchor on the page is
                                    // written to debug output, and processing continues with the
                                    // hrefcontains check.
                                    HtmlResult hr = _myBrowser.FindAll("a");
                                    foreach (var item in hr)
                                    {
                                        System.Diagnostics.Debug.WriteLine(item.Value);
                                    }

                                }

                            }
                            #endregion Exception

                            #region byhrefcontains

                            // This can run after the href navigation above, in which case it
                            // searches the newly loaded page. It uses the first anchor whose href
                            // contains the text, ignoring case.
                            if (element.TryGetValue("hrefcontains", out _valueCheck))
                            {
                                //check for all anchors
                                Log.WriteLog("anchor byhrefcontains");
                                HtmlResult hr = _myBrowser.FindAll("a");
                                HtmlResult currentSearchEl = null;
                                bool mywayklar = false;
                                foreach (var item in hr)
                                {
                                    if (!mywayklar)
                                    {
                                        if (item != null)
                                        {
                                            try
                                            {
                                                XAttribute hkXml = item.XElement.Attribute("href");
                                                if (hkXml.Value.ToLower().Contains(_valueCheck.ToLower()))
                                                {
                                                    Log.WriteLog("anchor byhrefcontains found");
                                                    mywayklar = true;
                                                    currentSearchEl = item;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                if (currentSearchEl != null)
                                {
                                    if (currentSearchEl.TotalElementsFound > 0)
                                    {
                                        XAttribute hkXml = currentSearchEl.XElement.Attribute("href");
                                        if (hkXml != null)
                                        {
                                            if (!string.IsNullOrEmpty(hkXml.Value))
                                            {
                                                // An absolute http or https href is navigated to
                                                // directly. A relative, empty or missing href is
                                                // followed by clicking the anchor instead.
                                                if (hkXml.Value.StartsWith("http"))
                                                {
                                                    _myBrowser.Navigate(hkXml.Value);
                                                }
                                                else
                                                {
                                                    currentSearchEl.Click();
                                                }
                                            }
                                            else
                                            {
                                                currentSearchEl.Click();
                                            }
                                        }
                                        else
                                        {
                                            currentSearchEl.Click();
                                        }

                                    }
                                }

                                // Returns whether or not a matching anchor was found.
                                return;


                            }

                            #endregion

                        }

                    }

                    break;
                #endregion

                #region radio
                case "radio":
                    string bo = "";
                    element.TryGetValue("value", out bo);
                    // The radio is always checked. For any value other than "checked", that value
                    // is also written into the element.
                    if (bo == "checked")
                    {
                        currentElement.Checked = true;
                    }
                    else
                    {
                        currentElement.Checked = true;
                        currentElement.Value = element["value"];
                    }

                    break;
                #endregion

                #region form
                case "form":
                    if (element.TryGetValue("posturl", out _valueCheck))
                    {
                        // "@and@" in the post url is replaced by '&' before submitting. For
                        // example, "a=1@and@b=2" becomes "a=1&b=2".
                        currentElement.SubmitForm(element["posturl"].Replace("@and@", "&"));
                    }
                    else
                    {

                        currentElement.SubmitForm();
                    }
                    break;
                #endregion
                // A "var" step performs no page action here.
                case "var":

                    //just set in vbs to use in loops
                    break;

                default:
                    break;

            }
            #endregion
        }

        /// <summary>
        /// Downloads the url with a separate WebClient request that does not go through _myBrowser.
        /// The file is saved into a fixed folder under a new GUID name with a .pdf extension.
        /// Setting Proxy to null makes the request bypass any proxy. Exceptions propagate to the
        /// caller, where the anchor pdf branch logs them.
        /// </summary>
        private void DownloadFile(string urlPreise, string bankID, string bankname)
        {
            using (WebClient wClient = new WebClient())
            {
                string filename = "D:\\Auszuege\\" + Guid.NewGuid().ToString() + ".pdf";
                wClient.Proxy = null;
                wClient.DownloadFile(new Uri(urlPreise), filename);

                wClient.Dispose();
            }
        }


        /// <summary>
        /// Resolves the element described by the dictionary by trying name, then id, then inner
        /// text, with account-number fallback scans for each. Next it tries value, title, href
        /// (which navigates rather than finds), index and class. It returns the first non-empty
        /// result, and it may return null or a result with zero matches, which callers check in
        /// several places.
        /// </summary>
        private HtmlResult GetElement(Dictionary<string, string> element)
        {
            HtmlResult result = null;

            // `results` is shared with DoElement and is cleared on every call, so it only ever
            // reflects the latest lookup.
            results.Clear();
            string htmlElement = element["elementType"];
            string name = "";
            string id = "";
            string value = "";
            string innertext = "";
            string href = "";
            string title = "";
            string index = "";
            string sclass = "";

            // Missing keys leave these variables null, which the IsNullOrEmpty checks below treat
            // as absent.
            element.TryGetValue("name", out name);
            element.TryGetValue("id", out id);
            element.TryGetValue("value", out value);
            element.TryGetValue("innertext", out innertext);
            element.TryGetValue("href", out href);
            element.TryGetValue("title", out title);
            element.TryGetValue("index", out index);
            element.TryGetValue("class", out sclass);
            // The value "accountNr" turns the inner-text search into a search for
            // Zugang.AccountNr.
            if (value == "accountNr")
            {
                innertext = this.Zugang.AccountNr;
            }
            if (!string.IsNullOrEmpty(name))
            {
                result = _myBrowser.Find(htmlElement, FindBy.Name, name);
                // When more than one element has the name, the 0-based "index" picks one; without
                // an "index" key the whole set is returned. For example, three inputs named alike
                // with index "1" give the second one. An index past the end falls through, and the
                // whole set is returned below.
                if (result.TotalElementsFound > 1)
                {
                    string indAsString = "0";
                    //get by index
                    if (element.TryGetValue("index", out indAsString))
                    {
                        indAsString = element["index"];
                    }
                    else
                    {
                        return result;
                    }
                    int ind = Convert.ToInt16(indAsString);
                    int counter = 0;
                    foreach (var item in result)
                    {

                        if (counter == ind)
                        {
                            return item;
                        }
                        counter++;
                    }
                }
                if (result.TotalElementsFound > 0)
                {
                    return result;
                }
                else if (result.TotalElementsFound == 0)
                {
                    // When nothing has that name, an account-number lookup scans every element of
                    // the tag for a name attribute containing the account number, ignoring case
                    // and spaces. For a "pdfauszug" title every match is collected into `results`;
                    // otherwise the first match is returned.
                    if (value == "accountNr")
                    {
                        HtmlResult hr = _myBrowser.FindAll(htmlElement);
                        foreach (var item in hr)
                        {
                            string give = item.GetAttribute("name");
                            if (!string.IsNullOrEmpty(give))
                            {
                                give = give.Replace(" ", "");
                                give = give.ToLower();
                                string accToFind = Zugang.AccountNr.ToLower().Replace(" ", "");
                                if (give.Contains(accToFind))
                                {
                                    Log.WriteLog("anchor byID accountNr (foundByAll)");
                                    if (title == "pdfauszug")
                                    {
                                        results.Add(item);

                                    }
                                    else
                                    {
                                        return item;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(id))
            {
                // The id search works like the name search but has no index selection, and its
                // account-number scan returns only the first match and never collects into
                // `results`.
                result = _myBrowser.Find(htmlElement, FindBy.Id, id);
                if (result.TotalElementsFound > 0)
                {
                    return result;
                }
                else if (result.TotalElementsFound == 0)
                {
                    if (value == "accountNr")
                    {
                        HtmlResult hr = _myBrowser.FindAll(htmlElement);
                        foreach (var item in hr)
                        {
                            string give = item.GetAttribute("id");
                            if (!string.IsNullOrEmpty(give))
                            {
                                give = give.Replace(" ", "");
                                give = give.ToLower();
                                string accToFind = Zugang.AccountNr.ToLower().Replace(" ", "");
                                if (give.Contains(accToFind))
                                {
                                    Log.WriteLog("anchor byID accountNr (foundByAll)");
                                    return item;
                                }
                            }

                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(innertext))
            {

                // The element's text is matched against innertext, or against the account number
                // when value is "accountNr".
                result = _myBrowser.Find(htmlElement, FindBy.Text, innertext);
                if (result.TotalElementsFound > 0)
                {
                    return result;
                }
                if (value == "accountNr")
                {
                    result = _myBrowser.Find(htmlElement, FindBy.Text, Zugang.AccountNr);
                    // Among several text matches, the first whose text starts with the account
                    // number is returned. If none does, the lookup falls through to the later
                    // checks.
                    if (result.TotalElementsFound > 1)
                    {
                        foreach (var item in result)
                        {
                            if (item.Value.StartsWith(Zugang.AccountNr))
                            {
                                Log.WriteLog("FoundAccount - Region Anchor");
                                return item;
                            }
                        }
                    }
                    else if (result.TotalElementsFound == 1)
                    {
                        Log.WriteLog("anchor byText accountNr Found (1)");

                        return result;
                    }
                    else if (result.TotalElementsFound == 0)
                    {
                        // With no text match, every element of the tag whose text contains the
                        // account number (ignoring case and spaces) is collected for "pdfauszug";
                        // otherwise the first such element is returned.
                        Log.WriteLog("anchor byText accountNr notfound try all");
                        HtmlResult hr = _myBrowser.FindAll(htmlElement);
                        foreach (var item in hr)
                        {
                            string give = item.Value;
                            if (!string.IsNullOrEmpty(give))
                            {
                                give = give.Replace(" ", "");
                                give = give.ToLower();
                                string accToFind = Zugang.AccountNr.ToLower().Replace(" ", "");
                                if (give.Contains(accToFind))
                                {
                                    Log.WriteLog("anchor byText accountNr (foundByAll)");

                                    if (title == "pdfauszug")
                                    {
                                        results.Add(item);

                                    }
                                    else
                                    {
                                        return item;
                                    }
                                }
                            }

                        }
                    }



                }
            }
            //multiple wont work
            if (results.Count > 0)
            {
                // When matches were collected, only the first is returned here. The pdfauszug step
                // in DoElement reads the whole `results` list itself.
                return results[0];
            }
            else
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The value and title searches run only when nothing was collected, and each
                    // returns as soon as it finds at least one element.
                    result = _myBrowser.Find(htmlElement, FindBy.Value, value);
                    if (result.TotalElementsFound > 0)
                    {
                        return result;
                    }
                }
                if (!string.IsNullOrEmpty(title))
                {
                    result = _myBrowser.Find(htmlElement, FindBy.Title, title);
                    if (result.TotalElementsFound > 0)
                    {
                        return result;
                    }
                }

                if (!string.IsNullOrEmpty(href))
                {

                    try
                    {
                        // An href does not select an element; it navigates the browser. A relative
                        // href gets a scheme chosen from _RootUrl plus the current host.
                        // Navigation errors are swallowed, and `result` keeps whatever an earlier
                        // search left.
                        if (!href.Contains(_myBrowser.Url.Host))
                        {
                            string httpvalue = "http://";
                            if (_RootUrl.Contains("https"))
                            {
                                httpvalue = "https://";
                            }
                            href = httpvalue + _myBrowser.Url.Host + href;
                        }
                        _myBrowser.Navigate(href);
                    }
                    catch
                    {


                    }

                }

                // The index lookup runs only when no earlier Find ran, meaning none of name, id,
                // inner text, value or title was usable. For example, a step with only "index" set
                // to "2" returns the third element of the tag.
                if (result == null)
                {

                    Console.WriteLine("Null");

                    if (!string.IsNullOrEmpty(index))
                    {
                        HtmlResult hr = _myBrowser.FindAll(htmlElement);
                        if (hr.TotalElementsFound > 0)
                        {
                            //get by index
                            int ind = Convert.ToInt16(index);
                            int counter = 0;
                            foreach (var item in hr)
                            {

                                if (counter == ind)
                                {
                                    return item;
                                }
                                counter++;
                            }

                        }
                    }
                }
                // The class name is the last selector tried.
                if (!string.IsNullOrEmpty(sclass))
                {
                    result = _myBrowser.Find(htmlElement, FindBy.ClassName, sclass);
                    if (result.TotalElementsFound > 0)
                    {
                        return result;
                    }
                }
                // Returns an empty result from the last search that ran, or null when no search
                // ran.
                return result;

            }

        }
    }
}
