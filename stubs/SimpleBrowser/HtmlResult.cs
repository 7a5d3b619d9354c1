// Stand-in (stubs/SimpleBrowser): the found elements of a page; reading and acting work on the first one,
// enumerating gives one result per element. Clicks follow links and submit forms like a browser without
// scripts: a link without a target or an element without an action throws, so callers can fall back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SimpleBrowser
{
    public class HtmlResult : IEnumerable<HtmlResult>
    {
        private readonly List<XElement> elements;
        private readonly Browser browser;

        internal HtmlResult(List<XElement> elements, Browser browser)
        {
            this.elements = elements;
            this.browser = browser;
        }

        public int TotalElementsFound { get { return elements.Count; } }
        public bool Exists { get { return elements.Count > 0; } }
        public XElement XElement { get { return elements.FirstOrDefault(); } }

        private XElement Current
        {
            get
            {
                if (elements.Count == 0)
                    throw new InvalidOperationException("Kein Element gefunden");
                return elements[0];
            }
        }

        public string GetAttribute(string name)
        {
            return Current.GetAttributeCI(name);
        }

        /// <summary>form fields: their value (select: the chosen option's); other elements: their text</summary>
        public string Value
        {
            get { return ValueOf(Current); }
            set
            {
                XElement e = Current;
                if (e.Name.LocalName == "textarea")
                {
                    e.Value = value ?? "";
                }
                else if (e.Name.LocalName == "select")
                {
                    var options = e.Descendants("option").ToList();
                    var option = options.FirstOrDefault(o => OptionValue(o) == value) ?? options.FirstOrDefault(o => Browser.Norm(o.Value) == Browser.Norm(value));
                    foreach (var o in options)
                        o.RemoveAttributeCI("selected");
                    if (option != null)
                        option.SetAttributeCI("selected", "selected");
                    else
                        e.SetAttributeCI("value", value);
                }
                else
                {
                    e.SetAttributeCI("value", value);
                }
            }
        }

        public bool Checked
        {
            get { return Current.GetAttributeCI("checked") != null; }
            set
            {
                XElement e = Current;
                if (value && (e.GetAttributeCI("type") ?? "").ToLowerInvariant() == "radio")
                {
                    string name = e.GetAttributeCI("name");
                    XElement scope = Form(e) ?? e.Document.Root;
                    foreach (var other in scope.Descendants("input").Where(o => o.GetAttributeCI("name") == name))
                        other.RemoveAttributeCI("checked");
                }
                if (value)
                    e.SetAttributeCI("checked", "checked");
                else
                    e.RemoveAttributeCI("checked");
            }
        }

        /// <summary>
        /// Returns true or the navigation's result as a bool here, where the SimpleBrowser
        /// library's Click returns a ClickResult value.
        /// </summary>
        public bool Click()
        {
            XElement e = Current;
            string name = e.Name.LocalName;
            string type = (e.GetAttributeCI("type") ?? (name == "button" ? "submit" : "text")).ToLowerInvariant();
            if (name == "a" || (name != "input" && name != "button" && e.Ancestors("a").Any()))
            {
                XElement link = name == "a" ? e : e.Ancestors("a").First();
                string href = (link.GetAttributeCI("href") ?? "").Trim();
                if (href.StartsWith("#"))
                    return true;
                if (href.Length == 0 || href.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException("Link ohne Ziel: " + link);
                return browser.Navigate(href);
            }
            if ((name == "input" || name == "button") && (type == "submit" || type == "image"))
                return Submit(e, null);
            if (name == "input" && (type == "radio" || type == "checkbox"))
            {
                Checked = type == "radio" || !Checked;
                return true;
            }
            throw new InvalidOperationException("Element ohne Aktion: " + name);
        }

        /// <summary>follows a link as POST with the given body; other elements are clicked</summary>
        public bool Click(string postData)
        {
            XElement e = Current;
            if (e.Name.LocalName != "a")
                return Click();
            return browser.Navigate(browser.Resolve(e.GetAttributeCI("href") ?? ""), postData, null);
        }

        /// <summary>
        /// Sends the form of the element. target: an address (http..., /...) to send the form to instead of
        /// its action, or a ready body ("a=1&amp;b=2") that is posted in place of the fields.
        /// </summary>
        public bool SubmitForm(string target = null)
        {
            // Returns a bool here, where SimpleBrowser returns a ClickResult. This stub also posts
            // a target that contains "=" but neither "://" nor a leading "/" as the request body
            // in place of the fields, while the library treats its argument only as the address to
            // send the form to.
            return Submit(null, target);
        }

        private bool Submit(XElement clicked, string target)
        {
            XElement form = Current.Name.LocalName == "form" ? Current : Form(Current);
            if (form == null)
                throw new InvalidOperationException("Kein Formular zum Element");
            bool isAddress = !string.IsNullOrEmpty(target) && (target.Contains("://") || target.StartsWith("/") || !target.Contains("="));
            Uri action = browser.Resolve(isAddress ? target : (form.GetAttributeCI("action") ?? ""));
            if (!string.IsNullOrEmpty(target) && !isAddress)
                return browser.Navigate(action, target, null);

            string body = string.Join("&", Fields(form, clicked).Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
            if ((form.GetAttributeCI("method") ?? "get").ToLowerInvariant() == "post")
                return browser.Navigate(action, body, null);
            var address = new UriBuilder(action) { Query = body };
            return browser.Request("GET", action.IsFile ? action : address.Uri, null, null);
        }

        private static IEnumerable<KeyValuePair<string, string>> Fields(XElement form, XElement clicked)
        {
            foreach (XElement e in form.Descendants())
            {
                string name = e.GetAttributeCI("name");
                if (string.IsNullOrEmpty(name) || e.GetAttributeCI("disabled") != null)
                    continue;
                string tag = e.Name.LocalName;
                string type = (e.GetAttributeCI("type") ?? (tag == "button" ? "submit" : "text")).ToLowerInvariant();
                if (tag == "input" || tag == "button")
                {
                    if (type == "submit" || type == "image" || type == "button" || type == "reset")
                    {
                        if (e == clicked)
                            yield return new KeyValuePair<string, string>(name, e.GetAttributeCI("value") ?? "");
                        continue;
                    }
                    if (type == "file" || (type == "radio" || type == "checkbox") && e.GetAttributeCI("checked") == null)
                        continue;
                    yield return new KeyValuePair<string, string>(name, e.GetAttributeCI("value") ?? (type == "checkbox" || type == "radio" ? "on" : ""));
                }
                else if (tag == "select" || tag == "textarea")
                {
                    yield return new KeyValuePair<string, string>(name, ValueOf(e));
                }
            }
        }

        private static XElement Form(XElement e)
        {
            return e.Ancestors("form").FirstOrDefault();
        }

        private static string OptionValue(XElement option)
        {
            return option.GetAttributeCI("value") ?? Browser.Norm(option.Value);
        }

        internal static string ValueOf(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "input":
                    return e.GetAttributeCI("value") ?? "";
                case "textarea":
                    return e.Value;
                case "select":
                    var options = e.Descendants("option").ToList();
                    var option = options.FirstOrDefault(o => o.GetAttributeCI("selected") != null);
                    if (option == null && e.GetAttributeCI("value") != null)
                        return e.GetAttributeCI("value");
                    option = option ?? options.FirstOrDefault();
                    return option == null ? "" : OptionValue(option);
                default:
                    return Browser.Norm(e.Value);
            }
        }

        public IEnumerator<HtmlResult> GetEnumerator()
        {
            return elements.Select(e => new HtmlResult(new List<XElement> { e }, browser)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>attribute access on the page's elements, names without regard to case</summary>
    public static class XmlExtensions
    {
        public static string GetAttribute(this XElement element, string name)
        {
            return element.GetAttributeCI(name);
        }

        public static string GetAttributeCI(this XElement element, string name, string defaultValue = null)
        {
            XAttribute attribute = Find(element, name);
            return attribute == null ? defaultValue : attribute.Value;
        }

        public static void SetAttributeCI(this XElement element, string name, string value)
        {
            XAttribute attribute = Find(element, name);
            if (attribute != null)
                attribute.Value = value ?? "";
            else
                element.SetAttributeValue(name.ToLowerInvariant(), value ?? "");
        }

        public static void RemoveAttributeCI(this XElement element, string name)
        {
            XAttribute attribute = Find(element, name);
            if (attribute != null)
                attribute.Remove();
        }

        private static XAttribute Find(XElement element, string name)
        {
            return element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
