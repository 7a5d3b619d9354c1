// Stand-in (stubs/): the customised headless browser "SimpleBrowser" that 031_MibelixBancoScraping drives.
// Not the original: only the members 031 calls, written from its callers. Pages come over HttpClient
// (cookies kept, redirects followed) or from local files; HtmlAgilityPack parses them into an XElement tree,
// on which elements are found, filled, clicked and their forms submitted. With doCSV an answer is kept as
// text (the CSV export becomes CurrentHtml); a PDF answer is saved into the folder set as PdfPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using HtmlAgilityPack;

namespace SimpleBrowser
{
    public enum FindBy { Id, Name, Class, ClassName, Text, InnerText, Title, Value, PartialClass, PartialId, PartialName, PartialText, PartialValue }

    public enum ElementType { Button, RadioButton, TextField }

    public enum LogMessageType { User, Error }

    public class Browser
    {
        private class Page
        {
            public Uri Url;
            public string Html;
            public XDocument Document;
        }

        private readonly HttpClient client;
        private readonly Stack<Page> history = new Stack<Page>();
        private readonly List<KeyValuePair<LogMessageType, string>> logs = new List<KeyValuePair<LogMessageType, string>>();
        private Page current;
        private string pdfFolder;
        private string pdfFile;

        public Browser()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), UseCookies = true, AllowAutoRedirect = true });
        }

        public string UserAgent { get; set; }
        public bool RetainLogs { get; set; }
        /// <summary>answers are CSV downloads: kept as text (ISO-8859-1 unless the server names a charset)</summary>
        public bool doCSV { get; set; }
        /// <summary>switch of the original for one bank's pages; kept, it changes nothing here</summary>
        public bool isSchwaebischHall { get; set; }
        public Uri Url { get { return current == null ? null : current.Url; } }
        public string CurrentHtml { get { return current == null ? "" : current.Html; } }
        /// <summary>set: folder for PDF downloads; get: the last PDF saved there (the folder before any)</summary>
        public string PdfPath
        {
            get { return pdfFile ?? pdfFolder; }
            set { pdfFolder = value; pdfFile = null; }
        }
        public string PdfFileName { get; private set; }

        public bool Navigate(string url)
        {
            return Request("GET", Resolve(url), null, null);
        }

        public bool Navigate(Uri url, string postData, string contentType)
        {
            return Request("POST", url, postData ?? "", contentType);
        }

        public bool NavigateBack()
        {
            if (history.Count == 0)
                return false;
            current = history.Pop();
            return true;
        }

        public bool ContainsText(string text)
        {
            string page = current != null && current.Document != null ? current.Document.Root.Value : CurrentHtml;
            return Norm(page).Contains(Norm(text));
        }

        public HtmlResult Find(string id)
        {
            return Result(Elements().Where(e => e.GetAttributeCI("id") == id));
        }

        public HtmlResult Find(string tagName, FindBy findBy, string value)
        {
            return Result(Elements(tagName).Where(e => Matches(e, findBy, value)));
        }

        public HtmlResult Find(ElementType type, FindBy findBy, string value)
        {
            return Result(Elements().Where(e => IsOfType(e, type) && Matches(e, findBy, value)));
        }

        public HtmlResult FindAll(string tagName)
        {
            return Result(Elements(tagName));
        }

        public void Log(string message, LogMessageType type = LogMessageType.User)
        {
            logs.Add(new KeyValuePair<LogMessageType, string>(type, message));
        }

        /// <summary>the kept log entries (requests, pages, messages) as one HTML page</summary>
        public string RenderHtmlLogFile(string title)
        {
            // This stub writes each entry as a plain preformatted block, with its type as the
            // class. The library renders its log page from a formatted template.
            var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title></head><body><h1>" + WebUtility.HtmlEncode(title) + "</h1>");
            foreach (var entry in logs)
                sb.Append("<div class=\"" + entry.Key + "\"><pre>" + WebUtility.HtmlEncode(entry.Value) + "</pre></div>");
            return sb.Append("</body></html>").ToString();
        }

        internal Uri Resolve(string url)
        {
            if (File.Exists(url))
                return new Uri(Path.GetFullPath(url));
            if (current != null && !Regex.IsMatch(url, "^[a-zA-Z][a-zA-Z0-9+.-]*:"))
                return new Uri(current.Url, url);
            return new Uri(url);
        }

        internal bool Request(string method, Uri url, string body, string contentType)
        {
            if (!RetainLogs)
                logs.Clear();
            // form data unescaped, so the host can mask a password in it
            Log(method + " " + url + (string.IsNullOrEmpty(body) ? "" : Environment.NewLine + Uri.UnescapeDataString(body)));
            byte[] data;
            string type;
            string charset = null;
            string fileName = Path.GetFileName(url.LocalPath);
            Uri final = url;
            bool ok = true;
            if (url.IsFile)
            {
                data = File.ReadAllBytes(url.LocalPath);
                string ext = Path.GetExtension(url.LocalPath).ToLowerInvariant();
                type = ext == ".pdf" ? "application/pdf" : ext == ".csv" ? "text/csv" : "text/html";
            }
            else
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (!string.IsNullOrEmpty(UserAgent))
                    request.Headers.TryAddWithoutValidation("User-Agent", UserAgent);
                if (current != null && !current.Url.IsFile)
                    request.Headers.Referrer = current.Url;
                if (body != null)
                {
                    request.Content = new ByteArrayContent(Encoding.UTF8.GetBytes(body));
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", string.IsNullOrEmpty(contentType) ? "application/x-www-form-urlencoded" : contentType);
                }
                using (var response = client.SendAsync(request).GetAwaiter().GetResult())
                {
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    var ct = response.Content.Headers.ContentType;
                    type = ct == null ? "" : ct.MediaType ?? "";
                    charset = ct == null ? null : ct.CharSet;
                    final = response.RequestMessage.RequestUri;
                    var disposition = response.Content.Headers.ContentDisposition;
                    if (disposition != null && !string.IsNullOrEmpty(disposition.FileName))
                        fileName = disposition.FileName.Trim('"');
                    ok = response.IsSuccessStatusCode;
                    if (!ok)
                        Log((int)response.StatusCode + " " + response.ReasonPhrase + ": " + final, LogMessageType.Error);
                }
            }

            if (type.Contains("pdf"))
            {
                // a download: saved, the page stays
                string folder = string.IsNullOrEmpty(pdfFolder) ? Path.GetTempPath() : pdfFolder;
                Directory.CreateDirectory(folder);
                pdfFile = Path.Combine(folder, string.IsNullOrEmpty(fileName) ? Guid.NewGuid() + ".pdf" : fileName);
                File.WriteAllBytes(pdfFile, data);
                PdfFileName = Path.GetFileName(pdfFile);
                Log("PDF gespeichert: " + pdfFile);
                return ok;
            }

            Encoding encoding = !string.IsNullOrEmpty(charset) ? Encoding.GetEncoding(charset.Trim('"'))
                : doCSV ? Encoding.GetEncoding("ISO-8859-1") : Encoding.UTF8;
            string text = encoding.GetString(data);
            Log(text);
            if (current != null)
                history.Push(current);
            current = new Page { Url = final, Html = text, Document = doCSV ? null : Parse(text) };
            return ok;
        }

        private IEnumerable<XElement> Elements(string tagName = null)
        {
            if (current == null || current.Document == null)
                return Enumerable.Empty<XElement>();
            var all = current.Document.Root.DescendantsAndSelf();
            return string.IsNullOrEmpty(tagName) ? all : all.Where(e => e.Name.LocalName == tagName.ToLowerInvariant());
        }

        private HtmlResult Result(IEnumerable<XElement> elements)
        {
            return new HtmlResult(elements.ToList(), this);
        }

        private static bool IsOfType(XElement e, ElementType type)
        {
            string name = e.Name.LocalName;
            string inputType = (e.GetAttributeCI("type") ?? "text").ToLowerInvariant();
            switch (type)
            {
                case ElementType.Button:
                    return name == "button" || name == "input" && (inputType == "submit" || inputType == "button" || inputType == "image" || inputType == "reset");
                case ElementType.RadioButton:
                    return name == "input" && inputType == "radio";
                default:
                    return name == "textarea" || name == "input" && (inputType == "text" || inputType == "password" || inputType == "email" || inputType == "tel" || inputType == "number" || inputType == "search");
            }
        }

        private static bool Matches(XElement e, FindBy findBy, string value)
        {
            value = value ?? "";
            switch (findBy)
            {
                case FindBy.Id: return e.GetAttributeCI("id") == value;
                case FindBy.Name: return e.GetAttributeCI("name") == value;
                case FindBy.Class:
                case FindBy.ClassName:
                    var classes = (e.GetAttributeCI("class") ?? "").Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    var wanted = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    return wanted.Length > 0 && wanted.All(classes.Contains);
                case FindBy.Text:
                case FindBy.InnerText: return Norm(e.Value) == Norm(value);
                case FindBy.Title: return e.GetAttributeCI("title") == value;
                case FindBy.Value: return Norm(HtmlResult.ValueOf(e)) == Norm(value);
                case FindBy.PartialClass: return (e.GetAttributeCI("class") ?? "").Contains(value);
                case FindBy.PartialId: return (e.GetAttributeCI("id") ?? "").Contains(value);
                case FindBy.PartialName: return (e.GetAttributeCI("name") ?? "").Contains(value);
                case FindBy.PartialText: return Norm(e.Value).Contains(Norm(value));
                default: return HtmlResult.ValueOf(e).Contains(value);
            }
        }

        internal static string Norm(string text)
        {
            return Regex.Replace(text ?? "", @"\s+", " ").Trim();
        }

        private static XDocument Parse(string html)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);
            var root = new XElement("html");
            HtmlNode top = doc.DocumentNode.Element("html");
            if (top != null)
                Copy(top, root);
            else
                AddChildren(doc.DocumentNode, root);
            return new XDocument(root);
        }

        private static void Copy(HtmlNode node, XElement element)
        {
            foreach (var attribute in node.Attributes)
            {
                try
                {
                    if (element.Attribute(attribute.Name) == null)
                        element.Add(new XAttribute(attribute.Name, HtmlEntity.DeEntitize(attribute.Value ?? "")));
                }
                catch (XmlException)
                {
                    // a name XML cannot hold, e.g. "(click)": not needed for finding or forms
                }
            }
            AddChildren(node, element);
        }

        private static void AddChildren(HtmlNode node, XElement element)
        {
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Text)
                {
                    element.Add(new XText(HtmlEntity.DeEntitize(((HtmlTextNode)child).Text)));
                }
                else if (child.NodeType == HtmlNodeType.Element)
                {
                    XElement sub;
                    try
                    {
                        sub = new XElement(child.Name.ToLowerInvariant());
                    }
                    catch (XmlException)
                    {
                        AddChildren(child, element);
                        continue;
                    }
                    Copy(child, sub);
                    element.Add(sub);
                }
            }
        }
    }
}
