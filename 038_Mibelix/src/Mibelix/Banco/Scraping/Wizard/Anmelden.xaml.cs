/*
 * Lets the user click elements on a bank's web page inside an embedded WinForms WebBrowser and
 * exports each clicked element's attributes, text and XPath as XML. OnLoad navigates to
 * Zugangsdaten.m_url and keeps Forward disabled until MyBrowser_DocumentCompleted has hooked mouse
 * events on the page, and also on a frame named frame_txn if one exists. Hovering over an element
 * attaches a click handler to it. A click highlights the element with a background colour,
 * reparses the page HTML with HtmlAgilityPack, finds the highlighted node and appends a dictionary
 * describing it to myelements. Plausi serialises that list with CreateXmlString into the static
 * m_xmlContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Xml;
using Mibelix.Banco.Scraping.Wizard;
using Mibelix.Banco.Wizard;
using HtmlAgilityPack;

namespace Mibelix.Banco.Scraping.Wizard
{
    /// <summary>
    /// Anmelden.xaml 
    /// </summary>
    public partial class Anmelden : MibelixWizardPage
    {
        System.Windows.Forms.WebBrowser myBrowser;
        HtmlAgilityPack.HtmlDocument _htmlDoc;
        /// <summary>
        /// Document that GetXPath reparses; it is set to the top-level page on each load, then
        /// replaced by the frame_txn frame's document when that frame exists.
        /// </summary>
        System.Windows.Forms.HtmlDocument htmlDocument2;
        private int seitenZahl = 0;
        /// <summary>
        /// Set by the first click while the pointer is over an element and cleared on MouseLeave,
        /// so a click is recorded once even when several Click handlers are attached to the same
        /// element.
        /// </summary>
        private bool trefferHtmlElement = false;
        /// <summary>
        /// Holds one Dictionary&lt;string, string&gt; per recorded click, in click order;
        /// CreateXmlString casts every entry to that type.
        /// </summary>
        List<object> myelements = new List<object>();
        /// <summary>
        /// Original inline style of each highlighted element, saved by GetXPath and restored and
        /// removed by Document_MouseLeave.
        /// </summary>
        IDictionary<HtmlElement, string> elementStyles = new Dictionary<HtmlElement, string>();
        /// <summary>
        /// Makes the TAB warning in MyBrowser_DocumentCompleted appear only on the first completed
        /// page load.
        /// </summary>
        private bool firstStart = true;

        public Anmelden()
        {
            InitializeComponent();
        }
        public System.Windows.Controls.Grid GetGrid()
        {
            return grd;
        }

        public string URL { get; set; }
        /// <summary>
        /// Filled by Plausi with the XML from CreateXmlString; it is static, so it can be read
        /// without a reference to this page.
        /// </summary>
        public static string m_xmlContent { get; set; }

        public override bool OnLoad()
        {

            try
            {
                myBrowser = wfhSample.Child as System.Windows.Forms.WebBrowser;
                myBrowser.ScriptErrorsSuppressed = true;
                URL = Zugangsdaten.m_url;
                // With the UserAgent option the request carries an extra User-Agent header;
                // otherwise the browser's default is sent.
                if (Zugangsdaten.UserAgent) 
                    myBrowser.Navigate(URL, null, null, "User-Agent: Mozilla / 5.0(Windows; U; Windows NT 6.1; en - US) AppleWebKit / 534.10(KHTML, like Gecko) Chrome / 8.0.552.224 Safari / 534.10");
                else
                    myBrowser.Navigate(URL);
                // Navigate returns before the page has loaded, so these handlers are attached in
                // time for its DocumentCompleted.
                myBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(MyBrowser_DocumentCompleted);
                myBrowser.PreviewKeyDown += new PreviewKeyDownEventHandler(MyBrowser_PreviewKeyDown);
                // Forward stays off until a page has finished loading; MyBrowser_DocumentCompleted
                // turns it back on, even when it fails.
                Global.m_mainWindow.wiz.EnableButton((int)MibelixWizard.Buttons.Forward, false);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("OnLoad" + ex.Message + " " + ex.StackTrace);
            }
            // Returns true even when an exception was shown, so the page is always treated as
            // loaded.
            return true;
        }
        private void TimerTest_Tick(object sender, EventArgs e)
        {
            Console.WriteLine(myBrowser.DocumentText);
        }

        private void MyBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Tab)
            {
                System.Windows.Forms.MessageBox.Show("Bitte wechseln Sie zwischen den Elementen nicht mit der TAB-Taste. Klicken Sie immer mit der Maus das gewünschte Element an.");
            }
        }

        /// <summary>
        /// Returns true when there are no policy errors. Any error other than a chain error gives
        /// false. With chain errors, the chain is rebuilt under stricter rules for each status that
        /// is not RevocationStatusUnknown.
        /// </summary>
        public bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            bool v_isValid = true;
            if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
            {
                // Masks out the chain-error bit; e.g. RemoteCertificateNameMismatch |
                // RemoteCertificateChainErrors leaves the name-mismatch bit set, so the result is
                // false.
                if ((sslPolicyErrors & ~System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) != 0)
                    v_isValid = false;
                // For each such status, the chain is rebuilt with online revocation checking over
                // the entire chain and a one-minute download timeout, and one failed build makes
                // the result false. A chain whose only statuses are RevocationStatusUnknown is
                // accepted.
                for (int i = 0; i < chain.ChainStatus.Length; i++)
                {
                    if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                    {
                        chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                        chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                        chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                        bool chainIsValid = chain.Build((X509Certificate2)certificate);
                        if (!chainIsValid)
                        {
                            v_isValid = false;
                        }
                    }
                }
            }
            return v_isValid;
        }
     
        private void MyBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                if (myBrowser.Document != null)
                {
                    _htmlDoc = new HtmlAgilityPack.HtmlDocument();
                    _htmlDoc.LoadHtml(myBrowser.DocumentText);
                    htmlDocument2 = myBrowser.Document;
                    seitenZahl++;
                    // Handlers are attached on every completed load because each navigation
                    // produces a new Document object.
                    myBrowser.Document.MouseOver += new HtmlElementEventHandler(Document_MouseOver);
                    myBrowser.Document.MouseLeave += new HtmlElementEventHandler(Document_MouseLeave);
                    // Any exception while inspecting frames is swallowed, so the top-level
                    // handlers stay in place and Forward still gets enabled.
                    try
                    {
                        if (myBrowser.Document.Window.Frames != null)
                        {
                            // Only a frame named exactly frame_txn with a loaded document gets the
                            // handlers and becomes the document that GetXPath searches.
                            for (int i = 0; i < myBrowser.Document.Window.Frames.Count; i++)
                            {
                                HtmlWindow currWindow = myBrowser.Document.Window.Frames[i];
                                if (currWindow != null)
                                    if (currWindow.Document != null)
                                        if (!String.IsNullOrEmpty(currWindow.Name))
                                            if (currWindow.Name == "frame_txn")
                                            {
                                                currWindow.Document.MouseOver += new HtmlElementEventHandler(Document_MouseOver);
                                                currWindow.Document.MouseLeave += new HtmlElementEventHandler(Document_MouseLeave);
                                                htmlDocument2 = currWindow.Document;
                                            }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    if (firstStart)
                    {
                        firstStart = false;
                        System.Windows.Forms.MessageBox.Show("Bitte wechseln Sie zwischen den Elementen nicht mit der TAB-Taste. Klicken Sie immer mit der Maus das gewünschte Element an.");
                    }
                    // Forward is enabled after every completed load, and also in the catch below,
                    // so a scripting error never leaves the wizard stuck.
                    Global.m_mainWindow.wiz.EnableButton((int)MibelixWizard.Buttons.Forward, true);
                }


            }
            catch (Exception ex)
            {
                Global.m_mainWindow.wiz.EnableButton((int)MibelixWizard.Buttons.Forward, true);
            }
        }


        private void Document_MouseLeave(object sender, HtmlElementEventArgs e)
        {
            // FromElement is the element the pointer left. Only an element highlighted by GetXPath
            // has an entry; its saved style is put back and the entry removed, so the element can
            // be highlighted again later.
            HtmlElement el = e.FromElement;
            if (elementStyles.ContainsKey(el))
            {
                string val = elementStyles[el];
                elementStyles.Remove(el);
                el.Style = val;
            }
            // Clearing the flag lets the next click after leaving an element be recorded.
            trefferHtmlElement = false;
        }

        private void Document_MouseOver(object sender, HtmlElementEventArgs e)
        {
            HtmlElement el = e.ToElement;

            // Each mouse-over adds another handler to the element's Click event, and each handler
            // captures el. The trefferHtmlElement check lets only the first handler that runs per
            // hover call GetXPath.
            el.Click += new HtmlElementEventHandler((a, f) =>
            {
                if (!trefferHtmlElement)
                {
                    if (!trefferHtmlElement)
                    {
                        trefferHtmlElement = true;
                        // DIV elements are skipped, so clicks on container blocks record nothing,
                        // although they still set the flag.
                        if (el.TagName != "DIV")
                        {
                            GetXPath(el);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Writes an indented document whose root htmlnodes carries url and useragent, with one
        /// element child per dictionary whose keys become attribute names; e.g. {name=user,
        /// elementType=input} gives an element with name="user" and elementType="input". An empty
        /// list yields just the root with its two attributes.
        /// </summary>
        private string CreateXmlString(List<object> allElements)
        {
            string xmlDoku = "";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            settings.IndentChars = "    ";
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter();
            XmlWriter writer = XmlWriter.Create(sb, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("htmlnodes");
            writer.WriteAttributeString("url", URL);
            // The useragent attribute is written for every export, whether or not OnLoad sent a
            // custom header.
            writer.WriteAttributeString("useragent", "Mozilla/5.0 (Windows; U; Windows NT 6.1; en-US) AppleWebKit/534.10 (KHTML, like Gecko) Chrome/8.0.552.224 Safari/534.10");
            foreach (Dictionary<string, string> dictNew in allElements)
            {
                writer.WriteStartElement("element");
                foreach (string key in dictNew.Keys)
                {
                    // Keys starting with xml, such as xmlns, are left out because names with that
                    // prefix are reserved in XML.
                    if (key.StartsWith("xml")) continue;
                    writer.WriteAttributeString(key, dictNew[key]);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes the writer into sb, so sb is read only after it.
            writer.Close();
            xmlDoku = sb.ToString();
            return xmlDoku;
        }
        /// <summary>
        /// Records a clicked element by marking it with an inline background colour and reparsing
        /// the HTML of htmlDocument2 with HtmlAgilityPack. It then searches that copy for the
        /// marked node, which gives an XPath that a WinForms HtmlElement does not expose.
        /// </summary>
        private void GetXPath(HtmlElement el)
        {
            string oldStyle = el.Style;
            // The original style is saved before the change so Document_MouseLeave can restore it.
            elementStyles.Add(el, oldStyle);
            el.Style = oldStyle + "; background-color: #ffc;";
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            HtmlAgilityPack.HtmlNode docNode;
            // If reading or parsing the HTML fails, doc stays empty and the searches below find
            // nothing.
            try
            {
                string s = el.OuterHtml;
                // Body.Parent is the html element, so its OuterHtml is the live DOM including the
                // new style, unlike DocumentText, which holds the source as loaded.
                string sgesamt = htmlDocument2.Body.Parent.OuterHtml;
                string sold = myBrowser.DocumentText;
                string snew = sgesamt.Replace(s, el.OuterHtml);
                doc.LoadHtml(snew);
            }
            catch (Exception ex)
            {                     
            }
            docNode = doc.DocumentNode;
            try
            {
                // The style is searched in two spellings because the browser may serialise it in
                // upper case with the hex value or in lower case with rgb(), and XPath contains()
                // is case-sensitive; #ffc and rgb(255, 255, 204) are the same colour.
                HtmlNode mynode = docNode.SelectSingleNode("//*[contains(@style,'BACKGROUND-COLOR: #ffc')]");
                if (mynode != null)
                {
                    Dictionary<string, string> myDict = new Dictionary<string, string>();
                    // Attributes go in first, excluding style; for a duplicate name the first
                    // value is kept. If an attribute is named innertext, elementType, xpath or,
                    // for a select, innerhtml, a later Add throws and the catch below only logs
                    // it, so nothing is recorded.
                    foreach (HtmlAttribute atr in mynode.Attributes)
                    {
                        if (!myDict.ContainsKey(atr.Name))
                            if (atr.Name != "style")
                                myDict.Add(atr.Name, atr.Value);
                    }
                    // For a select, the inner HTML is kept so its option list is exported.
                    if (mynode.Name.ToLower().Contains("select"))
                    {
                        myDict.Add("innerhtml", mynode.InnerHtml);
                    }
                    myDict.Add("innertext", mynode.InnerText);
                    myDict.Add("elementType", mynode.Name);
                    myDict.Add("xpath", mynode.XPath);
                    myelements.Add(myDict);
                }
                else
                {

                    mynode = docNode.SelectSingleNode("//*[contains(@style,'background-color: rgb(255, 255, 204)')]");
                    if (mynode != null)
                    {
                        if (mynode.Attributes != null)
                        {
                            string clazz = mynode.GetAttributeValue("class", "");
                            if (!String.IsNullOrEmpty(clazz))
                            {

                                // A marked element with select in its class is replaced by a
                                // nearby real select element. From the marked node, each step
                                // checks its next sibling, previous sibling and parent, in that
                                // order, then moves up to the parent, until a match is found or
                                // the root is passed. When several match in one step, the parent
                                // wins because it is checked last. E.g. a marked span followed by
                                // a select sibling resolves in the first step; if nothing matches,
                                // mynode remains the marked element.
                                if (clazz.ToLower().Contains("select"))
                                {
                                    bool selectFound = false;
                                    HtmlNode currNode = mynode;
                                    while (!selectFound && currNode != null)
                                    {
                                        if (currNode.NextSibling != null)
                                        {
                                            if (currNode.NextSibling.Name == "select")
                                            {
                                                selectFound = true;
                                                mynode = currNode.NextSibling;
                                            }
                                        }
                                        if (currNode.PreviousSibling != null)
                                        {
                                            if (currNode.PreviousSibling.Name == "select")
                                            {
                                                selectFound = true;
                                                mynode = currNode.PreviousSibling;
                                            }
                                        }
                                        if (currNode.ParentNode != null)
                                        {
                                            if (currNode.ParentNode.Name == "select")
                                            {
                                                selectFound = true;
                                                mynode = currNode.ParentNode;
                                            }
                                        }

                                        if (!selectFound)
                                        {
                                            currNode = currNode.ParentNode;
                                        }
                                    }
                                }
                            }
                        }
                        // A marked span or b directly inside an a is replaced by the link, so the
                        // link itself is recorded.
                        if (mynode.Name == "span")
                        {
                            if (mynode.ParentNode != null)
                            {
                                if (mynode.ParentNode.Name == "a")
                                {
                                    mynode = mynode.ParentNode;
                                }
                            }
                        }
                        if (mynode.Name == "b")
                        {
                            if (mynode.ParentNode != null)
                            {
                                if (mynode.ParentNode.Name == "a")
                                {
                                    mynode = mynode.ParentNode;
                                }
                            }
                        }

                        // Same record layout as in the upper-case branch above.
                        Dictionary<string, string> myDict = new Dictionary<string, string>();
                        foreach (HtmlAttribute atr in mynode.Attributes)
                        {
                            if (!myDict.ContainsKey(atr.Name))
                                if (atr.Name != "style")
                                    myDict.Add(atr.Name, atr.Value);
                        }
                        if (mynode.Name.ToLower().Contains("select"))
                        {
                            myDict.Add("innerhtml", mynode.InnerHtml);
                        }
                        myDict.Add("innertext", mynode.InnerText);
                        myDict.Add("elementType", mynode.Name);
                        myDict.Add("xpath", mynode.XPath);
                        myelements.Add(myDict);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console; myelements stays unchanged and the
                // highlight stays until MouseLeave.
                Console.WriteLine(ex.Message);
            }
        }
            
        /// <summary>
        /// Always succeeds and rebuilds the XML from every recorded element, so calling it again
        /// after more clicks includes those clicks as well.
        /// </summary>
        public override bool Plausi()
        {
            m_xmlContent = CreateXmlString(myelements);
            return true;
        }
    }
}
