/*
 * Turns the page HTML held by _myBrowser into Umsatz rows and a saldo, following the XML rules in
 * the set _parserElements[counterParserElements]. ParseUmsaetzeFromHtml selects one node list per
 * rule by XPath and lines the values up by position, so the first row-building rule decides how
 * many rows exist. ParseUmsaetzeFromHtml2 instead pads colspan cells in the txData table and then
 * reads its rows by column index attributes. Both methods append rows that have a booking date and
 * an amount left after FilteredAmount to Umsaetze, set foundSaldo once a balance is taken, and
 * advance counterParserElements so the next call uses the next rule set. GetAmount, GetBuchung and
 * GetWertstellung normalise signs and turn date text into the form returned by
 * MibelixProcs.ConvDateString2HBCI.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security;
using SimpleBrowser;
using System.Xml;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using System.Linq;
using System.Net;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Scraping
{
    public partial class MibelixScraper : IScrapingHelper
    {
        #region Methoden
        /// <summary>
        /// Reads the current HTML once and runs every rule of the active set over it. Node k of
        /// each rule writes into row k, so all rules must select their nodes in the same row order.
        /// An exception from any rule ends the loop and skips the copy into Umsaetze, so none of
        /// the rows gathered in that call are kept. The rule-set counter still advances afterwards.
        /// </summary>
        public void ParseUmsaetzeFromHtml()
        {
            //Werte werden aus Browser HTML Document geholt über XPathXml
            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            //--> Zu wissimistisch hier verlasse ich mich auf myBrowser
            var websiteAsString = _myBrowser.CurrentHtml;
            // All later XPath queries run on this parsed snapshot, so they see the page as it was
            // when this call started.
            htmlDoc.LoadHtml(websiteAsString);

            // Rows are built here by position and copied into Umsaetze only after the last rule.
            // collectionAlreadyAdded switches from "create a row per node" to "update the row at
            // the same position".
            List<Umsatz> myUmsatzListHelper = new List<Umsatz>();
            Umsatz ums = new Umsatz();
            bool collectionAlreadyAdded = false;
            HtmlNode rootNode = htmlDoc.DocumentNode;
            try
            {
                // Rule order matters: the first non-saldo rule that yields a non-null node list
                // creates the rows, and every later rule can only fill fields of rows that already
                // exist.
                foreach (XmlNode parseElement in _parserElements[counterParserElements])
                {
                    // In counter mode startIndex is the first value put into the XPath and
                    // nodeCounter is the step between tries. Both default to 1.
                    int startIndex = 1;
                    int nodeCounter = 1;
                    try
                    {
                        // A missing attribute makes Attributes["startindex"] null, so reading
                        // .Value throws. The empty catch then keeps the default. A non-numeric
                        // value also falls back, because Convert.ToInt32 throws. The nodecounter
                        // block below works the same way.
                        if (!string.IsNullOrEmpty(parseElement.Attributes["startindex"].Value))
                        {
                            startIndex = Convert.ToInt32(parseElement.Attributes["startindex"].Value);
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(parseElement.Attributes["nodecounter"].Value))
                        {
                            nodeCounter = Convert.ToInt32(parseElement.Attributes["nodecounter"].Value);
                        }
                    }
                    catch
                    {

                    }
                    HtmlNodeCollection xpathHtmlNodeCollection = null;
                    string xmlPathDynaReplaces = "";
                    // This read is not guarded. A rule without umsatzidentifier throws to the
                    // outer catch and ends the parse for this call.
                    string umsatzidentifier = parseElement.Attributes["umsatzidentifier"].Value;

                    // Every rule needs an xpath attribute, because this read is not guarded
                    // either. When the path contains the text counter, the *counter* placeholder
                    // is replaced by an index that grows by nodeCounter on each query, and the
                    // hits are gathered.
                    if (parseElement.Attributes["xpath"].Value.Contains("counter"))
                    {
                        xmlPathDynaReplaces = parseElement.Attributes["xpath"].Value;
                        // Example: with an xpath of //tr[*counter*]/td[2], startindex 2 and
                        // nodecounter 2, the first query uses 2 and the loop goes on with 4, 6, 8.
                        // startIndex always holds the next index to try.
                        xmlPathDynaReplaces = xmlPathDynaReplaces.Replace("*counter*", startIndex.ToString());
                        startIndex += nodeCounter;
                        // The first query's result becomes the collection that later hits are
                        // appended to. If it is null, the while loop never runs and this rule
                        // yields nothing.
                        HtmlNodeCollection hltmNode = htmlDoc.DocumentNode.SelectNodes(xmlPathDynaReplaces);
                        xpathHtmlNodeCollection = hltmNode;
                        // StillCounting allows one miss per rule. The first null result is retried
                        // with the following index, and any later null ends the loop. Example:
                        // with step 2, hits at 2 and 4, a miss at 6 and a hit at 8 carry on, but
                        // the next miss ends the loop.
                        bool StillCounting = true;
                        while (hltmNode != null)
                        {
                            xmlPathDynaReplaces = parseElement.Attributes["xpath"].Value;
                            xmlPathDynaReplaces = xmlPathDynaReplaces.Replace("*counter*", startIndex.ToString());
                            hltmNode = htmlDoc.DocumentNode.SelectNodes(xmlPathDynaReplaces);
                            startIndex += nodeCounter;
                            // The retry only happens while StillCounting is true. After the single
                            // allowed gap is used, a null here leaves hltmNode null and the while
                            // condition stops.
                            if (hltmNode == null)
                            {
                                if (StillCounting)
                                {
                                    StillCounting = false;
                                    xmlPathDynaReplaces = parseElement.Attributes["xpath"].Value;
                                    xmlPathDynaReplaces = xmlPathDynaReplaces.Replace("*counter*", startIndex.ToString());
                                    hltmNode = htmlDoc.DocumentNode.SelectNodes(xmlPathDynaReplaces);
                                    startIndex += nodeCounter;
                                }
                            }
                            // Hits are appended in index order, and each query's nodes are kept in
                            // document order, so the collection runs first by counter value.
                            if (hltmNode != null)
                            {
                                foreach (var item in hltmNode)
                                {
                                    xpathHtmlNodeCollection.Add(item);
                                }
                            }

                        }


                    }
                    else
                    {

                        try
                        {
                            // This builds //elementType[@class='class']. A class value of xpath
                            // means the xpath attribute is used as written, though elementType
                            // must still exist for this line to run. A missing class attribute
                            // throws here, and the catch builds a headers-based path instead.
                            xmlPathDynaReplaces = "//" + parseElement.Attributes["elementType"].Value + "[@class='" + parseElement.Attributes["class"].Value + "']";
                            if (parseElement.Attributes["class"].Value == "xpath")
                            {
                                xmlPathDynaReplaces = parseElement.Attributes["xpath"].Value;
                            }

                        }
                        catch
                        {
                            // If elementType is missing, this line throws as well. The exception
                            // leaves the catch and goes to the outer handler, which ends the whole
                            // parse.
                            xmlPathDynaReplaces = "//" + parseElement.Attributes["elementType"].Value + "[@headers='" + parseElement.Attributes["headers"].Value + "']";

                        }
                        // A null result counts as no match. It skips all node handling for this
                        // rule below, and collectionAlreadyAdded stays as it was.
                        xpathHtmlNodeCollection = rootNode.SelectNodes(xmlPathDynaReplaces);

                        #region *1L Assign info into class Umsatz.*
                        // Amount rules get two extra steps. If nothing matches, the searchby value
                        // is tried in place of the class value. If the count differs from the rows
                        // built so far, the nodes matched by the class and by searchby are merged
                        // in document order.
                        if (umsatzidentifier == SCRAPING_AMOUNT)
                        {
                            if (xpathHtmlNodeCollection == null)
                            {
                                string searchby = "";
                                try
                                {
                                    // searchby is optional. Without it the value is empty and
                                    // neither the fallback query nor the merge runs.
                                    searchby = parseElement.Attributes["searchby"].Value;
                                }
                                catch
                                {
                                    searchby = "";
                                }
                                if (!string.IsNullOrEmpty(searchby))
                                {
                                    try
                                    {
                                        // The fallback puts searchby where the class value was. A
                                        // class of xpath still forces the xpath attribute, so in
                                        // that case the fallback runs the same query again.
                                        xmlPathDynaReplaces = "//" + parseElement.Attributes["elementType"].Value + "[@class='" + searchby + "']";
                                        if (parseElement.Attributes["class"].Value == "xpath")
                                        {
                                            xmlPathDynaReplaces = parseElement.Attributes["xpath"].Value;
                                        }

                                    }
                                    catch
                                    {
                                        xmlPathDynaReplaces = "//" + parseElement.Attributes["elementType"].Value + "[@headers='" + searchby + "']";

                                    }
                                    xpathHtmlNodeCollection = rootNode.SelectNodes(xmlPathDynaReplaces);
                                }
                            }
                            // If the collection is still null at this point, the merge is skipped
                            // and the rule yields no nodes.
                            if (xpathHtmlNodeCollection != null && xpathHtmlNodeCollection.Count != myUmsatzListHelper.Count)
                            {
                                string searchby = "";
                                try
                                {
                                    searchby = parseElement.Attributes["searchby"].Value;
                                }
                                catch
                                {
                                    searchby = "";
                                }
                                if (!string.IsNullOrEmpty(searchby))
                                {
                                    try
                                    {
                                        xmlPathDynaReplaces = "//" + parseElement.Attributes["elementType"].Value + "[@class='" + searchby + "']";
                                        if (parseElement.Attributes["class"].Value == "xpath")
                                        {
                                            xmlPathDynaReplaces = parseElement.Attributes["xpath"].Value;
                                        }

                                    }
                                    catch
                                    {
                                        xmlPathDynaReplaces = "//" + parseElement.Attributes["elementType"].Value + "[@headers='" + searchby + "']";

                                    }
                                    // Example: an earlier rule built 5 rows, the amount class
                                    // matches 3 cells and the searchby class matches the other 2.
                                    // The counts differ (3 against 5), so both sets are merged
                                    // into one list of 5, in document order.
                                    HtmlNodeCollection xpathHtmlNodeCollectionHelper = rootNode.SelectNodes(xmlPathDynaReplaces);
                                    if (xpathHtmlNodeCollectionHelper != null)
                                    {
                                        // Both sets are copied into a plain list and then cleared,
                                        // so the sorted order can be written back into the primary
                                        // collection object that the rest of the method uses.
                                        List<HtmlNode> myNodeCollection = new List<HtmlNode>();
                                        if (xpathHtmlNodeCollection != null)
                                        {
                                            foreach (var item in xpathHtmlNodeCollectionHelper)
                                            {
                                                xpathHtmlNodeCollection.Add(item);
                                            }
                                            foreach (var item in xpathHtmlNodeCollection)
                                            {
                                                myNodeCollection.Add(item);
                                            }
                                            xpathHtmlNodeCollectionHelper.Clear();
                                            xpathHtmlNodeCollection.Clear();
                                        }
                                        // HtmlNode.Line is the source line where a node starts in
                                        // the loaded HTML. OrderBy is stable, so if the whole
                                        // table sits on one line, the order stays as primary nodes
                                        // first, then searchby nodes.
                                        myNodeCollection = myNodeCollection.OrderBy(sNode => sNode.Line).ToList();
                                        foreach (var item in myNodeCollection)
                                        {
                                            xpathHtmlNodeCollection.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    // From here on the rule's nodes are consumed. For a null collection the rule
                    // changes no rows and leaves collectionAlreadyAdded unchanged.
                    if (xpathHtmlNodeCollection != null)
                    {
                        // The pattern matches a comma followed by two digits, the decimal part of
                        // an amount written like 1.234,56. It is used only to pick balance nodes.
                        Regex regExGetMoneyPattern = new Regex(@",[0-9]{2}");
                        // The saldo rule cuts its nodes down before the loop. Only what remains
                        // reaches GetSaldo, and only the first remaining node while foundSaldo is
                        // false.
                        if (umsatzidentifier == SCRAPING_SALDO)
                        {
                            // The count is read once, because the removals below shrink the
                            // collection while the loops still need the starting size.
                            int LenghtMy = xpathHtmlNodeCollection.Count;

                            try
                            {
                                if (!string.IsNullOrEmpty(Zugang.BLZ))
                                {
                                    // For Zugang.BLZ 12030000, every node whose text has the
                                    // comma-and-two-digits pattern is kept and all others are
                                    // removed. The loop runs backwards, so RemoveAt never shifts
                                    // an index that has not been visited yet.
                                    if (Zugang.BLZ == "12030000")
                                    {
                                        for (int i = LenghtMy - 1; i >= 0; i--)
                                        {
                                            if (regExGetMoneyPattern.Match(xpathHtmlNodeCollection[i].InnerText).Success)
                                            {
                                            }
                                            else
                                            {
                                                xpathHtmlNodeCollection.RemoveAt(i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For any other BLZ, the first Count-1 nodes are removed
                                        // and only the last one stays. Example: with 3 nodes,
                                        // RemoveAt(0) runs twice and the third node is left.
                                        for (int i = 0; i < LenghtMy - 1; i++)
                                        {
                                            xpathHtmlNodeCollection.RemoveAt(0);
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty BLZ follows the same rule: only the last node is
                                    // kept. If anything here throws, the empty catch leaves the
                                    // collection as far as it was trimmed and parsing goes on.
                                    for (int i = 0; i < LenghtMy - 1; i++)
                                    {
                                        xpathHtmlNodeCollection.RemoveAt(0);
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        // xpathListIter is the row position of the current node. It only advances
                        // for non-saldo rules.
                        var xpathListIter = 0;
                        foreach (var htmlNodeElement in xpathHtmlNodeCollection)
                        {
                            // The cleanup removes literal &nbsp; text and CRLF pairs. Trim only
                            // strips newline and tab characters at the ends, so leading or
                            // trailing spaces stay.
                            string nodeInnerText = htmlNodeElement.InnerText;
                            if (!string.IsNullOrEmpty(nodeInnerText))
                            {
                                // Removing "amp;" turns a leftover "&amp;" into "&". Any other
                                // text containing "amp;" loses it too.
                                nodeInnerText = nodeInnerText.Replace("&nbsp;", "");
                                nodeInnerText = nodeInnerText.Replace("amp;", "");
                                nodeInnerText = nodeInnerText.Replace("\r\n", "");
                                nodeInnerText = nodeInnerText.Trim(new char[] { '\n', '\t' });

                            }
                            // The first row-building rule creates one Umsatz per node. Later rules
                            // reuse the row at the same position and break once they have more
                            // nodes than there are rows. Example: with 4 rows and 6 nodes, nodes 5
                            // and 6 are ignored. With fewer nodes than rows, the rows left over
                            // keep this field empty.
                            if (!collectionAlreadyAdded)
                            {
                                ums = new Umsatz();
                            }
                            else
                            {
                                if (xpathListIter == myUmsatzListHelper.Count)
                                {
                                    break;
                                }
                                //allow temporary object assignment to enum forEach popping value by object from HTML DOC document node
                                ums = myUmsatzListHelper[xpathListIter];
                            }

                            #region *2L Assign info into class Umsatz.*

                            // Each identifier writes one field. The FREMD and CHANGERATE cases
                            // write nothing, but their nodes still count as rows and still move
                            // xpathListIter. If such a rule comes first, it creates empty rows for
                            // later rules to fill.
                            switch (umsatzidentifier)
                            {
                                case SCRAPING_EMPF:
                                {
                                    // HtmlDecode turns entities such as &amp; into characters.
                                    // After that, every newline and tab inside the name is
                                    // removed, not only those at the ends.
                                    nodeInnerText = WebUtility.HtmlDecode(nodeInnerText);
                                    nodeInnerText = nodeInnerText.Replace("\n", "");
                                    nodeInnerText = nodeInnerText.Replace("\t", "");
                                    ums.Empf = nodeInnerText;
                                    break;
                                }
                                case SCRAPING_AMOUNT:
                                {
                                    // GetAmount writes only when the row's amount is still empty.
                                    // It moves any sign to the front, and FilteredAmount tidies
                                    // the value further when the rows are copied out.
                                    GetAmount(nodeInnerText, ref ums);
                                    break;
                                }
                                case SCRAPING_AMOUNTFREMD:
                                {
                                    break;
                                }
                                case SCRAPING_BUCHUNG:
                                {
                                    GetBuchung(nodeInnerText, ref ums);
                                    break;
                                }
                                case SCRAPING_WERTSTELLUNG:
                                {
                                    GetWertstellung(nodeInnerText, ref ums);
                                    break;
                                }
                                //trim Aktion eingebaut für SCRAPING_REASON \n \t
                                case SCRAPING_REASON:
                                {
                                    // The purpose text is decoded and trimmed, and the label
                                    // Details anzeigen is removed wherever it appears.
                                    if (!string.IsNullOrEmpty(nodeInnerText))
                                    {
                                        nodeInnerText = WebUtility.HtmlDecode(nodeInnerText);
                                        nodeInnerText = nodeInnerText.Trim();
                                        nodeInnerText = nodeInnerText.Replace("Details anzeigen", "");
                                    }
                                    // For Zugang.BLZ 90002000, runs of ten spaces are removed. A
                                    // run of 15 spaces loses the first ten and keeps five.
                                    if (Zugang.BLZ == "90002000")
                                    {
                                        nodeInnerText = nodeInnerText.Replace("          ", "");
                                    }
                                    nodeInnerText = nodeInnerText.Replace("\n", "");
                                    nodeInnerText = nodeInnerText.Replace("\t", "");
                                    ums.VWZ = nodeInnerText;
                                    break;
                                }
                                case SCRAPING_CURRENCY:
                                {
                                    nodeInnerText = WebUtility.HtmlDecode(nodeInnerText);
                                    // The currency text is stored decoded but not trimmed beyond
                                    // the shared cleanup above.
                                    ums.Waehrung = nodeInnerText;
                                    break;
                                }
                                case SCRAPING_CURRENCYFREMD:
                                {
                                    break;
                                }
                                case SCRAPING_CHANGERATE:
                                {
                                    break;
                                }
                                case SCRAPING_SALDO:
                                {
                                    // foundSaldo is a field that this method sets but never
                                    // resets. After one call has taken a balance, later calls skip
                                    // the saldo rule entirely.
                                    if (!foundSaldo)
                                    {
                                        GetSaldo(parseElement, nodeInnerText, xmlPathDynaReplaces, rootNode);
                                        foundSaldo = true;
                                    }
                                    break;
                                }
                            }
                            // The saldo rule never touches rows. It does not move xpathListIter
                            // and does not set collectionAlreadyAdded, so a saldo rule placed
                            // first does not fix the row count.
                            if (umsatzidentifier != SCRAPING_SALDO)
                            {
                                if (!collectionAlreadyAdded)
                                {
                                    myUmsatzListHelper.Add(ums);
                                }
                                else
                                {
                                    //(Object oldValue) => reverenced to temp value from foreach pop --> " ums" <--
                                    //overwrite existing object in UmsatzHelper List with other assigned value. on the run
                                    myUmsatzListHelper[xpathListIter] = ums;
                                }
                                xpathListIter++;
                            }
                            #endregion

                        }
                        // The flag is set after any non-saldo rule with a non-null collection,
                        // even an empty one. From then on no rule can add rows.
                        if (umsatzidentifier != SCRAPING_SALDO)
                        {
                            collectionAlreadyAdded = true;
                        }

                    }
                }
                // Umsaetze is created on first use and then only appended to, so rows from
                // successive calls and rule sets build up in one list.
                if (Umsaetze == null)
                {
                    Umsaetze = new List<Umsatz>();
                }
                if (Umsaetze != null)
                {
                    // Each row is kept only if it has a booking date and an amount that is still
                    // non-empty after FilteredAmount. Example: an amount text of EUR filters down
                    // to an empty string, so that row is dropped.
                    foreach (var umsatz in myUmsatzListHelper)
                    {
                        if (!string.IsNullOrEmpty(umsatz.Betrag))
                        {
                            umsatz.Betrag = FilteredAmount(umsatz.Betrag);
                        }
                        if (!string.IsNullOrEmpty(umsatz.Buchungsdatum) && !string.IsNullOrEmpty(umsatz.Betrag))
                        {
                            this.Umsaetze.Add(umsatz);
                        }
                    }
                }
                // The logged count is the total in Umsaetze, including rows added by earlier
                // calls.
                Log.Write("ParseUmsaetzeFromHtml Umsatz Count: " + this.Umsaetze.Count);
            }
            catch (Exception ex)
            {
                // On failure, the message, the stack trace and the whole page HTML are logged, the
                // HTML between BeginUms and EndUms markers. Rows from this call are not added.
                Log.WriteLog("Fehler ParseUmsaetzeFromHtml", "Message: " + ex.Message + "|" + ex.StackTrace);
                Log.WriteLog("ParseUmsaetzeFromHtml", "------BeginUms------" + _myBrowser.CurrentHtml + "------EndUms------");
            }
            // Successive calls cycle through the rule sets. With three sets the counter goes 0, 1,
            // 2, 0. If the list is empty, the failed call leaves it at 0.
            counterParserElements++;
            if (counterParserElements > _parserElements.Count - 1)
            {
                counterParserElements = 0;
            }
        }
        /// <summary>
        /// A table-based variant. It logs the page, pads colspan cells in the txData table, and
        /// then handles each rule either as a saldo XPath rule or as a column-index rule over the
        /// table rows. Unlike ParseUmsaetzeFromHtml, it copies rows into Umsaetze after each rule,
        /// so each table rule adds its rows on its own and a later failure does not undo them.
        /// </summary>
        public void ParseUmsaetzeFromHtml2()
        {
            //Werte werden aus Browser HTML Document geholt über XPathXml
            var htmlDoc = new HtmlAgilityPack.HtmlDocument();
            //--> Zu wissimistisch hier verlasse ich mich auf myBrowser
            var websiteAsString = _myBrowser.CurrentHtml;
            // The full page HTML is written to the log on every call, before any parsing.
            Log.WriteLog("ParseUmsaetzeHtml", websiteAsString);
            htmlDoc.LoadHtml(websiteAsString);
            List<Umsatz> myUmsatzListHelper = new List<Umsatz>();
            Umsatz ums = new Umsatz();
            bool collectionAlreadyAdded = false;
            HtmlNode rootNode = htmlDoc.DocumentNode;

            int addedNodes = 0;
            // The //tr step also matches rows of tables nested inside txData. A null result, when
            // the table is missing, skips the padding.
            HtmlNodeCollection hc = rootNode.SelectNodes("//table[@id='txData']//tr");

            //Attention! Issue using HtmlAgility package ParentNode.InsertAfter with TD without closing tag.
            try
            {

                if (hc != null)
                {
                    // Padding changes the parsed document itself, so the row lists read later by
                    // the table rules see one cell for each spanned column.
                    for (int i = 0; i < hc.Count; i++)
                    {
                        HtmlNode tr = hc[i];

                        // tr.ChildNodes changes as cells are inserted, so this loop also visits
                        // the new empty cells. They carry no colspan and are passed over. Text
                        // nodes between cells fail the td name test.
                        for (int tdi = 0; tdi < tr.ChildNodes.Count; tdi++)
                        {
                            HtmlNode item = tr.ChildNodes[tdi];

                            if (item.Name == "td")
                            {
                                if (item.Attributes != null)
                                {
                                    // A colspan of n adds n-1 empty cells after the cell and
                                    // removes the attribute, so indexBetrag and the other indexes
                                    // count columns as they appear on screen. Example: colspan 3
                                    // adds two cells. colspan 1 adds none and leaves the attribute
                                    // in place.
                                    string spanattr = item.GetAttributeValue("colspan", "");
                                    if (!string.IsNullOrEmpty(spanattr))
                                    {
                                        // A non-numeric colspan makes Convert.ToInt32 throw. The
                                        // catch below then ends padding for all remaining rows,
                                        // which stay as they are.
                                        int c = Convert.ToInt32(spanattr);
                                        c = c - 1;
                                        for (int cc = 0; cc < c; cc++)
                                        {
                                            HtmlNode emptyNode = HtmlNode.CreateNode("<td></td>");
                                            // Each time, the cell is found again from the root by
                                            // its XPath and the empty cell is inserted right after
                                            // it. Inserting after a cell does not change its own
                                            // position among the td siblings, so the same XPath
                                            // still finds it.
                                            rootNode.SelectSingleNode(item.XPath).ParentNode.InsertAfter(emptyNode, rootNode.SelectSingleNode(item.XPath));

                                            rootNode.SelectSingleNode(item.XPath).Attributes.Remove("colspan");
                                            addedNodes = addedNodes + 1;
                                        }


                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any error while padding only writes a blank console line. Parsing then continues
                // on the document as far as it was padded.
                Console.WriteLine("");
            }
            try
            {
                // Each item of the rule set is cast to XmlNode wherever it is used. Attributes are
                // read as in ParseUmsaetzeFromHtml, with the same defaults when they are missing
                // or not numeric.
                foreach (var parseElement in _parserElements[counterParserElements])
                {
                    int startIndex = 1;
                    int nodeCounter = 1;
                    try
                    {
                        // Here startindex is the first index in the table row list that gets read.
                        // The default is 1.
                        if (!string.IsNullOrEmpty(((XmlNode)parseElement).Attributes["startindex"].Value))
                        {
                            startIndex = Convert.ToInt32(((XmlNode)parseElement).Attributes["startindex"].Value);
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(((XmlNode)parseElement).Attributes["nodecounter"].Value))
                        {
                            nodeCounter = Convert.ToInt32(((XmlNode)parseElement).Attributes["nodecounter"].Value);
                        }
                    }
                    catch
                    {

                    }

                    string umsatzidentifier = ((XmlNode)parseElement).Attributes["umsatzidentifier"].Value;
                    Regex regExGetMoneyPattern = new Regex(@",[0-9]{2}");

                    // The saldo path is built like the non-counter path in ParseUmsaetzeFromHtml:
                    // class, or the xpath attribute when class is xpath, or headers when class is
                    // missing. There is no counter mode and no BLZ-based trimming of nodes here.
                    if (umsatzidentifier == SCRAPING_SALDO)
                    {
                        string xmlPathDynaReplaces = "";
                        try
                        {
                            xmlPathDynaReplaces = "//" + ((XmlNode)parseElement).Attributes["elementType"].Value + "[@class='" + ((XmlNode)parseElement).Attributes["class"].Value + "']";
                            if (((XmlNode)parseElement).Attributes["class"].Value == "xpath")
                            {
                                xmlPathDynaReplaces = ((XmlNode)parseElement).Attributes["xpath"].Value;
                            }
                        }
                        catch
                        {
                            xmlPathDynaReplaces = "//" + ((XmlNode)parseElement).Attributes["elementType"].Value + "[@headers='" + ((XmlNode)parseElement).Attributes["headers"].Value + "']";
                        }

                        // Only the first node reaches the balance while foundSaldo is false. Any
                        // later nodes are cleaned and then pass through the switch without effect.
                        HtmlNodeCollection xpathHtmlNodeCollection = rootNode.SelectNodes(xmlPathDynaReplaces);
                        if (xpathHtmlNodeCollection != null)
                        {
                            foreach (var htmlNodeElement in xpathHtmlNodeCollection)
                            {
                                string nodeInnerText = htmlNodeElement.InnerText;
                                if (!string.IsNullOrEmpty(nodeInnerText))
                                {
                                    nodeInnerText = nodeInnerText.Replace("&nbsp;", "");
                                    nodeInnerText = nodeInnerText.Replace("amp;", "");
                                    nodeInnerText = nodeInnerText.Replace("\r\n", "");
                                    nodeInnerText = nodeInnerText.Trim(new char[] { '\n', '\t' });

                                }
                                switch (umsatzidentifier)
                                {
                                    case SCRAPING_SALDO:
                                        {
                                            if (!foundSaldo)
                                            {
                                                if (_saldo == null)
                                                {
                                                    _saldo = new Saldo();
                                                }
                                                // Currency markers, all spaces, newlines, question
                                                // marks and a literal </form> are removed, leaving
                                                // the number, a sign or an S marker.
                                                nodeInnerText = nodeInnerText.Replace("\r\n", "");
                                                nodeInnerText = nodeInnerText.Replace("€", "");
                                                nodeInnerText = nodeInnerText.Replace("EUR", "");
                                                nodeInnerText = nodeInnerText.Replace(" ", "");
                                                nodeInnerText = nodeInnerText.Replace("\n", "");
                                                nodeInnerText = nodeInnerText.Replace("?", "");
                                                nodeInnerText = nodeInnerText.Replace("</form>", "");
                                                nodeInnerText = nodeInnerText.Replace("  ", "");

                                                // The balance date is the current time converted by
                                                // ConvDate2HBCI. It is not taken from the page.
                                                _saldo.Datum = MibelixProcs.ConvDate2HBCI(DateTime.Now);
                                                if (!string.IsNullOrEmpty(nodeInnerText))
                                                {
                                                    // A minus anywhere is moved to the front. Example:
                                                    // 1.234,56- becomes -1.234,56. A plus sign is simply
                                                    // dropped.
                                                    if (nodeInnerText.Contains("-"))
                                                    {
                                                        var tempNodetext = "-" + nodeInnerText.Replace("-", "");
                                                        nodeInnerText = tempNodetext;
                                                    }
                                                    if (nodeInnerText.Contains("+"))
                                                    {
                                                        var tempNodetext = nodeInnerText.Replace("+", "");
                                                        nodeInnerText = tempNodetext;
                                                    }
                                                    // A trailing "S" marks a debit and becomes a leading
                                                    // minus. Only an uppercase "S" counts, so a
                                                    // lowercase "s" in a label leaves the sign.
                                                    if (nodeInnerText.Contains("S"))
                                                    {
                                                        var tempNodetext = "-" + nodeInnerText.Replace("S", "");
                                                        nodeInnerText = tempNodetext;
                                                    }
                                                    _saldo.Wert = nodeInnerText;
                                                }
                                                else
                                                {
                                                    // A node with no text left gives a balance of 0,00
                                                    // rather than no balance.
                                                    _saldo.Wert = "0,00";
                                                }

                                                if (!string.IsNullOrEmpty(_saldo.Wert))
                                                {
                                                    // Trace: 1.234,56 S becomes 1.234,56S once spaces
                                                    // are gone, then -1.234,56 after the S step.
                                                    // FilteredAmount then removes the dot and returns
                                                    // -1234,56.
                                                    _saldo.Wert = FilteredAmount(_saldo.Wert);
                                                    _saldo.Wert = Regex.Replace(_saldo.Wert, " ", "");
                                                    _saldo.Wert = Regex.Replace(_saldo.Wert, "\t", "");
                                                    _saldo.Wert = _saldo.Wert.Replace("\n", "");
                                                    Log.Write("ParseSaldo");
                                                    Log.WriteValue(_saldo.Wert);
                                                }
                                                foundSaldo = true;
                                            }
                                            break;
                                        }
                                }
                            }
                        }
                    }
                    else
                    {
                        //from umsatz table
                        List<List<String>> sss = rootNode.SelectSingleNode("//table[@id='txData']").Descendants("tr")
                          .Skip(1)
                          .Where(tr => tr.Elements("td").Count() > 1)
                          .Select(tr => tr.Elements("td").Select(td => td.InnerText.Trim()).ToList()).ToList();

                        // The row lists come from direct td children of each tr under txData. The
                        // first tr is skipped and rows with fewer than two cells are dropped. A
                        // missing table throws to the outer catch. The five index attributes are
                        // required and zero-based, counted after colspan padding. A missing or
                        // non-numeric index throws and ends the parse.
                        int indexBetrag = Convert.ToInt32(((XmlNode)parseElement).Attributes["indexBetrag"].Value);
                        int indexBuchung = Convert.ToInt32(((XmlNode)parseElement).Attributes["indexBuchung"].Value);
                        int indexName = Convert.ToInt32(((XmlNode)parseElement).Attributes["indexName"].Value);
                        int indexVWZ = Convert.ToInt32(((XmlNode)parseElement).Attributes["indexVWZ"].Value);
                        int indexWertstellung = Convert.ToInt32(((XmlNode)parseElement).Attributes["indexWertstellung"].Value);
                        string indexEndValue = "";
                        bool indexEndValueExist = false;

                        // endvalue is optional. When it is set, a row whose last cell contains
                        // that text is treated as a continuation of the row before it.
                        try
                        {
                            if (!string.IsNullOrEmpty(((XmlNode)parseElement).Attributes["endvalue"].Value))
                            {
                                indexEndValue = ((XmlNode)parseElement).Attributes["endvalue"].Value.ToString();
                                indexEndValueExist = true;
                            }
                        }
                        catch
                        {

                        }

                        // collectionAlreadyAddedBool is true right after a transaction has been
                        // added, so the next row starts a new Umsatz. While it is false, following
                        // rows keep filling the same ums2.
                        bool collectionAlreadyAddedBool = false;
                        Umsatz ums2 = new Umsatz();
                        for (int i = 0; i < sss.Count; i++)
                        {

                            var child = sss[i];
                            if (collectionAlreadyAddedBool)
                            {
                                ums2 = new Umsatz();
                            }
                            // Rows before startIndex are not read but still go through the add
                            // check below. With the default of 1, the first row after the skipped
                            // header is not read.
                            if (i >= startIndex)
                            {
                                for (int ccnt = 0; ccnt < child.Count; ccnt++)
                                {
                                    // itemAssigned lets one cell fill at most one field. Fields
                                    // are tried in the order value date, booking date, name,
                                    // purpose, amount, and each only while still empty, so within
                                    // a multi-row transaction the first value found wins. Example:
                                    // if indexBuchung and indexWertstellung are both 0, cell 0
                                    // fills only the value date, and the booking date is copied
                                    // from it when the row is added.
                                    bool itemAssigned = false;
                                    string innerText = child[ccnt];
                                    // Decoding comes first, so an encoded &amp;nbsp; becomes
                                    // &nbsp; and is then removed by the next line.
                                    innerText = WebUtility.HtmlDecode(innerText);
                                    if (!string.IsNullOrEmpty(innerText))
                                    {
                                        innerText = innerText.Replace("&nbsp;", "");
                                        innerText = innerText.Replace("amp;", "");
                                        innerText = innerText.Replace("\r\n", "");
                                        innerText = innerText.Trim(new char[] { '\n', '\t' });
                                    }
                                    if (String.IsNullOrEmpty(ums2.Wertstellungsdatum) && !itemAssigned)
                                    {
                                        if (ccnt == indexWertstellung)
                                        {
                                            var tempInner = innerText;
                                            tempInner = tempInner.Replace(" ", "");
                                            bool corruptedString = false;
                                            // The dot in the pattern matches any character, so two
                                            // digits, any separator, two digits, any separator and
                                            // four digits all match. The two-digit-year form is
                                            // tried only if this fails. The first match is taken
                                            // from the text with spaces removed.
                                            Regex rrr = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{4}", RegexOptions.IgnoreCase);
                                            if (rrr.Match(tempInner).Success)
                                            {
                                                try
                                                {
                                                    tempInner = rrr.Match(tempInner).Value;
                                                    tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                                                    corruptedString = false;
                                                }
                                                catch
                                                {
                                                    corruptedString = true;
                                                }
                                            }
                                            else
                                            {
                                                Regex rrr2 = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{2}", RegexOptions.IgnoreCase);
                                                if (rrr2.Match(tempInner).Success)
                                                {
                                                    try
                                                    {
                                                        tempInner = rrr2.Match(tempInner).Value;
                                                        tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                                                        corruptedString = false;

                                                    }
                                                    catch
                                                    {
                                                        corruptedString = true;
                                                    }
                                                }
                                            }
                                            // If conversion throws, the value date stays empty so
                                            // a later row can supply it. If neither pattern
                                            // matched, the flag is still false and the cell text
                                            // without spaces is stored as it is.
                                            if (!corruptedString)
                                            {
                                                ums2.Wertstellungsdatum = tempInner;
                                                itemAssigned = true;
                                            }
                                        }
                                    }
                                    if (String.IsNullOrEmpty(ums2.Buchungsdatum) && !itemAssigned)
                                    {
                                        if (ccnt == indexBuchung)
                                        {
                                            var tempInner = innerText;
                                            tempInner = tempInner.Replace(" ", "");
                                            Regex rrr = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{4}", RegexOptions.IgnoreCase);
                                            bool corruptedString = false;
                                            if (rrr.Match(tempInner).Success)
                                            {
                                                try
                                                {
                                                    tempInner = rrr.Match(tempInner).Value;
                                                    tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                                                    corruptedString = false;

                                                }
                                                catch
                                                {
                                                    corruptedString = true;
                                                }
                                            }
                                            else
                                            {
                                                // The booking date is parsed like the value date,
                                                // except that here the try also covers building the
                                                // two-digit pattern. A failed conversion leaves the
                                                // field empty.
                                                try
                                                {
                                                    Regex rrr2 = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{2}", RegexOptions.IgnoreCase);
                                                    if (rrr2.Match(tempInner).Success)
                                                    {
                                                        tempInner = rrr2.Match(tempInner).Value;
                                                        tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                                                        corruptedString = false;
                                                    }
                                                }
                                                catch
                                                {
                                                    corruptedString = true;
                                                }
                                            }
                                            if (!corruptedString)
                                            {
                                                ums2.Buchungsdatum = tempInner;
                                                itemAssigned = true;
                                            }
                                        }
                                    }
                                    if (String.IsNullOrEmpty(ums2.Empf) && !itemAssigned)
                                    {
                                        if (ccnt == indexName)
                                        {

                                            // The name is decoded once more and loses every
                                            // newline and tab inside it.
                                            innerText = WebUtility.HtmlDecode(innerText);
                                            innerText = innerText.Replace("\n", "");
                                            innerText = innerText.Replace("\t", "");

                                            ums2.Empf = innerText;
                                            itemAssigned = true;
                                        }
                                    }
                                    if (String.IsNullOrEmpty(ums2.VWZ) && !itemAssigned)
                                    {
                                        if (ccnt == indexVWZ)
                                        {
                                            // For the purpose text, the label Details anzeigen is
                                            // removed and so are all newlines and tabs.
                                            if (!string.IsNullOrEmpty(innerText))
                                            {
                                                innerText = WebUtility.HtmlDecode(innerText);
                                                innerText.Replace(" ", "");
                                                innerText = innerText.Replace("Details anzeigen", "");
                                            }
                                            innerText = innerText.Replace("\n", "");
                                            innerText = innerText.Replace("\t", "");
                                            ums2.VWZ = innerText;
                                            itemAssigned = true;
                                        }
                                    }
                                    if (String.IsNullOrEmpty(ums2.Betrag) && !itemAssigned)
                                    {
                                        if (ccnt == indexBetrag)
                                        {
                                            if (String.IsNullOrEmpty(ums2.Betrag))
                                            {
                                                // The S test ignores case, but only an uppercase S
                                                // is removed. Trace: 12,50 S becomes -12,50 with a
                                                // trailing space, keeps its single leading minus
                                                // through the next step, and ends as -12,50 once
                                                // spaces are removed. A lowercase s stays until
                                                // FilteredAmount strips all non-numeric characters.
                                                if (innerText.ToUpper().Contains("S"))
                                                {
                                                    var tempInner = "-" + innerText.Replace("S", "");
                                                    innerText = tempInner;

                                                }
                                                // A minus anywhere is moved to the front, so 12,50-
                                                // becomes -12,50. This step also removes a second
                                                // minus added by the S step.
                                                if (innerText.Contains("-"))
                                                {
                                                    var tempInner = "-" + innerText.Replace("-", "");
                                                    innerText = tempInner;
                                                }
                                                if (innerText.Contains("+"))
                                                {
                                                    var tempInner = innerText.Replace("+", "");
                                                    innerText = tempInner;

                                                }

                                                if (!string.IsNullOrEmpty(innerText))
                                                {
                                                    innerText = innerText.Replace(" ", "");
                                                    innerText = innerText.Replace("EUR", "");
                                                }
                                                innerText = innerText.Replace("\n", "");
                                                innerText = innerText.Replace("\t", "");
                                                ums2.Betrag = innerText;
                                                itemAssigned = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // With endvalue set, the row after this one decides whether the
                            // transaction is complete. On the last row there is none, so the
                            // transaction is added if it is complete.
                            if (indexEndValueExist)
                            {
                                var main = sss[i];
                                if (!(i + 1 < sss.Count))
                                {
                                    // A transaction is complete when it has an amount and at least
                                    // one date. A missing date is copied from the other one. An
                                    // incomplete one is not added, and the flag keeps its old
                                    // value: if that is true, the next row starts a fresh Umsatz
                                    // and this one is lost; if it is false, the next row keeps
                                    // filling it.
                                    if (!string.IsNullOrEmpty(ums2.Betrag) && (!string.IsNullOrEmpty(ums2.Buchungsdatum) || !string.IsNullOrEmpty(ums2.Wertstellungsdatum)))
                                    {
                                        if (string.IsNullOrEmpty(ums2.Wertstellungsdatum) && !string.IsNullOrEmpty(ums2.Buchungsdatum))
                                        {
                                            ums2.Wertstellungsdatum = ums2.Buchungsdatum;
                                        }
                                        if (string.IsNullOrEmpty(ums2.Buchungsdatum) && !string.IsNullOrEmpty(ums2.Wertstellungsdatum))
                                        {
                                            ums2.Buchungsdatum = ums2.Wertstellungsdatum;
                                        }
                                        myUmsatzListHelper.Add(ums2);
                                        collectionAlreadyAddedBool = true;
                                    }
                                }
                                else
                                {

                                    var next = sss[i + 1];

                                    // Every row in the list has at least two cells, so the last
                                    // cell always exists. If it contains the end value, the next
                                    // row is read into this same transaction and nothing is added
                                    // yet.
                                    if (next[next.Count - 1].Contains(indexEndValue))
                                    {
                                        collectionAlreadyAddedBool = false;
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(ums2.Betrag) && (!string.IsNullOrEmpty(ums2.Buchungsdatum) || !string.IsNullOrEmpty(ums2.Wertstellungsdatum)))
                                        {
                                            if (string.IsNullOrEmpty(ums2.Wertstellungsdatum) && !string.IsNullOrEmpty(ums2.Buchungsdatum))
                                            {
                                                ums2.Wertstellungsdatum = ums2.Buchungsdatum;
                                            }
                                            if (string.IsNullOrEmpty(ums2.Buchungsdatum) && !string.IsNullOrEmpty(ums2.Wertstellungsdatum))
                                            {
                                                ums2.Buchungsdatum = ums2.Wertstellungsdatum;
                                            }
                                            myUmsatzListHelper.Add(ums2);
                                            collectionAlreadyAddedBool = true;
                                        }


                                    }
                                }
                            }
                            else
                            {
                                // Without endvalue, each complete row is its own transaction. The
                                // next row then starts a fresh Umsatz because the flag turns true.
                                if (!string.IsNullOrEmpty(ums2.Betrag) && (!string.IsNullOrEmpty(ums2.Buchungsdatum) || !string.IsNullOrEmpty(ums2.Wertstellungsdatum)))
                                {
                                    if (string.IsNullOrEmpty(ums2.Wertstellungsdatum) && !string.IsNullOrEmpty(ums2.Buchungsdatum))
                                    {
                                        ums2.Wertstellungsdatum = ums2.Buchungsdatum;
                                    }
                                    if (string.IsNullOrEmpty(ums2.Buchungsdatum) && !string.IsNullOrEmpty(ums2.Wertstellungsdatum))
                                    {
                                        ums2.Buchungsdatum = ums2.Wertstellungsdatum;
                                    }
                                    myUmsatzListHelper.Add(ums2);
                                    collectionAlreadyAddedBool = true;
                                }
                            }
                        }
                    }

                    // This runs once per rule inside the rule loop, over the rows that rule added
                    // to the helper list, which is then cleared. The same filter applies:
                    // FilteredAmount on the amount, and booking date plus amount are required.
                    if (Umsaetze == null)
                    {
                        Umsaetze = new List<Umsatz>();
                    }
                    if (Umsaetze != null)
                    {
                        foreach (var umsatz in myUmsatzListHelper)
                        {
                            if (!string.IsNullOrEmpty(umsatz.Betrag))
                            {
                                umsatz.Betrag = FilteredAmount(umsatz.Betrag);
                            }
                            if (!string.IsNullOrEmpty(umsatz.Buchungsdatum) && !string.IsNullOrEmpty(umsatz.Betrag))
                            {
                                this.Umsaetze.Add(umsatz);
                            }
                        }
                        // The helper list is emptied after each rule, so a later rule cannot add
                        // the same rows to Umsaetze again.
                        myUmsatzListHelper.Clear();
                    }
                }
                // The logged count is the running total in Umsaetze.
                Log.Write("ParseUmsaetzeFromHtml Umsatz Count: " + this.Umsaetze.Count);
            }
            catch (Exception ex)
            {
                // This logs the message, the stack trace and the raw page. Rules already handled
                // before the failure keep the rows they added.
                Log.WriteLog("Fehler ParseUmsaetzeFromHtml", "Message: " + ex.Message + "|" + ex.StackTrace);
                Log.WriteLog("ParseUmsaetzeFromHtml", _myBrowser.CurrentHtml);
            }
            // As in ParseUmsaetzeFromHtml, after the last rule set the next call starts again at set 0.
            counterParserElements++;
            if (counterParserElements > _parserElements.Count - 1)
            {
                counterParserElements = 0;
            }
        }
        /// <summary>
        /// Writes ums.Betrag only while it is empty, so it never overwrites an amount. Trace:
        /// 1.234,56 S becomes -1.234,56 with a trailing space, a minus anywhere is moved to the
        /// front, plus signs are dropped, and spaces, EUR and the euro sign are removed, leaving
        /// -1.234,56.
        /// </summary>
        private bool GetAmount(string nodeInnerText, ref Umsatz ums)
        {
            if (String.IsNullOrEmpty(ums.Betrag))
            {
                // The S test ignores case, but only an uppercase S is removed, so a lowercase s
                // stays in the text until FilteredAmount strips it.
                if (nodeInnerText.ToUpper().Contains("S"))
                {
                    var tempInner = "-" + nodeInnerText.Replace("S", "");
                    nodeInnerText = tempInner;

                }
                if (nodeInnerText.Contains("-"))
                {
                    var tempInner = "-" + nodeInnerText.Replace("-", "");
                    nodeInnerText = tempInner;
                }
                if (nodeInnerText.Contains("+"))
                {
                    var tempInner = nodeInnerText.Replace("+", "");
                    nodeInnerText = tempInner;

                }

                // EUR and the euro sign are removed only from non-empty text. Newlines and tabs
                // are removed in every case.
                if (!string.IsNullOrEmpty(nodeInnerText))
                {
                    nodeInnerText = nodeInnerText.Replace(" ", "");
                    nodeInnerText = nodeInnerText.Replace("EUR", "");
                    nodeInnerText = nodeInnerText.Replace("€", "");
                }
                nodeInnerText = nodeInnerText.Replace("\n", "");
                nodeInnerText = nodeInnerText.Replace("\t", "");
                ums.Betrag = nodeInnerText;
            }
            return true;
        }
        /// <summary>
        /// Always overwrites ums.Buchungsdatum. A date with a four-digit year is tried first, then
        /// one with a two-digit year. If neither pattern matches, the text without spaces is stored
        /// unchanged.
        /// </summary>
        private bool GetBuchung(string nodeInnerText, ref Umsatz ums)
        {
            string tempInner = nodeInnerText;
            tempInner = tempInner.Replace(" ", "");
            // The dot in the pattern matches any character, so other separators between the digit
            // groups also match.
            Regex rrr = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{4}", RegexOptions.IgnoreCase);
            if (rrr.Match(tempInner).Success)
            {
                try
                {
                    tempInner = rrr.Match(tempInner).Value;
                    tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                }
                catch
                {

                    // If conversion fails, the error is recorded and tempInner still holds the
                    // matched text, which is then stored unconverted.
                    MyErrorClass.AddError("BuchungConvertToDateTime1 Value: " + tempInner, 9010);
                }
            }
            else
            {

                // Here the try also covers building the two-digit pattern, so an error there is
                // recorded the same way.
                try
                {
                    Regex rrr2 = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{2}", RegexOptions.IgnoreCase);
                    if (rrr2.Match(tempInner).Success)
                    {
                        tempInner = rrr2.Match(tempInner).Value;
                        tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                    }
                }
                catch
                {
                    MyErrorClass.AddError("BuchungConvertToDateTime2 Value: " + tempInner, 9010);
                }

            }
            ums.Buchungsdatum = tempInner;
            return true;
        }
        /// <summary>
        /// Keeps only the numeric part of an amount in comma-decimal form. Dots are removed as
        /// thousands separators, so 1.234,56 becomes 1234,56 and 12.50 becomes 1250. A null
        /// argument would throw at Contains, and callers check for null or empty first.
        /// </summary>
        public string FilteredAmount(string amount)
        {
            string extractPattern = @"([\d.,]+)";
            // With a minus present, the pattern needs the minus directly before the digits.
            // Callers move the minus to the front before calling, so -1.234,56 EUR gives -1234,56.
            if (amount.Contains("-"))
            {
                extractPattern = @"[-]([\d.,]+)";
            }
            amount = amount.Replace(".", "");
            amount = amount.Replace(" ", "");
            // After this step only digits, dots, commas and minus signs remain, so currency text
            // and letters are gone before matching.
            amount = Regex.Replace(amount, "[^0-9.,-]", "");
            Regex rx1 = new Regex(extractPattern, RegexOptions.ExplicitCapture);
            Match vr = rx1.Match(amount);
            // Value is the whole first match, including the leading minus. ExplicitCapture only
            // stops the unnamed group from capturing and does not change Value.
            if (vr.Success)
            {
                return vr.Value;
            }
            else
            {
                // When nothing matches, the stripped text is returned as it is. For text with no
                // digits that is an empty string, and callers then drop the row.
                return amount;
            }
        }
        private bool GetAmount(XmlNode node, string nodeInnerText, ref Umsatz ums)
        {
            return true;
        }
        /// <summary>
        /// Always overwrites ums.Wertstellungsdatum, with the same two-step date parsing as
        /// GetBuchung. Here the try covers only the conversion in both branches.
        /// </summary>
        private bool GetWertstellung(string nodeInnerText, ref Umsatz ums)
        {
            string tempInner = nodeInnerText;
            tempInner = tempInner.Replace(" ", "");
            Regex rrr = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{4}", RegexOptions.IgnoreCase);
            if (rrr.Match(tempInner).Success)
            {
                try
                {
                    tempInner = rrr.Match(tempInner).Value;
                    tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                }
                catch
                {

                    MyErrorClass.AddError("WertstellungConvertToDateTime1 Value: " + tempInner, 9010);
                }
            }
            else
            {
                // A two-digit year is tried only if the four-digit form found no match. If it
                // matches but conversion fails, the error is recorded and the matched text is
                // kept.
                Regex rrr2 = new Regex(@"[0-9]{2}.[0-9]{2}.[0-9]{2}", RegexOptions.IgnoreCase);
                if (rrr2.Match(tempInner).Success)
                {
                    try
                    {
                        tempInner = rrr2.Match(tempInner).Value;
                        tempInner = MibelixProcs.ConvDateString2HBCI(tempInner);
                    }
                    catch
                    {
                        MyErrorClass.AddError("WertstellungConvertToDateTime2 Value: " + tempInner, 9010);
                    }
                }

            }
            // If neither pattern matched, the text without spaces is stored as it is.
            ums.Wertstellungsdatum = tempInner;
            return true;
        }
        #endregion
    }
}
