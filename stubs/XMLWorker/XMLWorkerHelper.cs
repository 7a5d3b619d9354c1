// Stand-in for the XMLWorker add-on of iText (iTextSharp.tool.xml, outside code that belongs to
// the AGPL line, not to the LGPL port used here): the two ParseXHtml calls of PriveRel (049),
// done with the LGPL port's own HTML parser (HtmlWorker). The rules of <style> blocks are
// taken as far as that parser knows them: the declarations of each ".class" selector become the
// style of the elements of that class (of all their classes).
namespace iTextSharp.tool.xml
{
    using System.IO;
    using System.Text.RegularExpressions;
    using iTextSharp.text;
    using iTextSharp.text.html.simpleparser;
    using iTextSharp.text.pdf;

    /// <summary>
    /// Receives the elements parsed from a piece of HTML.
    /// </summary>
    public interface IElementHandler
    {
        void Add(IElement element);
    }

    public class XMLWorkerHelper
    {
        private static readonly XMLWorkerHelper Instance = new XMLWorkerHelper();

        public static XMLWorkerHelper GetInstance()
        {
            return Instance;
        }

        public void ParseXHtml(IElementHandler handler, TextReader reader)
        {
            foreach (IElement element in Parse(reader))
            {
                handler.Add(element);
            }
        }

        public void ParseXHtml(PdfWriter writer, Document document, TextReader reader)
        {
            foreach (IElement element in Parse(reader))
            {
                document.Add(element);
            }
        }

        private static System.Collections.Generic.List<IElement> Parse(TextReader reader)
        {
            string html = reader.ReadToEnd();
            // CSS of each class, handed to the parser as the style attribute of its elements
            var css = new System.Collections.Generic.Dictionary<string, string>();
            foreach (Match block in Regex.Matches(html, @"<style[^>]*>(.*?)</style>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                foreach (Match rule in Regex.Matches(block.Groups[1].Value, @"\.([\w-]+)[^{]*\{([^}]*)\}"))
                {
                    css.TryGetValue(rule.Groups[1].Value, out string bisher);
                    css[rule.Groups[1].Value] = bisher + rule.Groups[2].Value.Replace("!important", "").Trim().TrimEnd(';') + ";";
                }
            }
            html = Regex.Replace(html, @"<style[^>]*>.*?</style>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            var styles = new StyleSheet();
            foreach (Match attribute in Regex.Matches(html, @"class=['""]([^'""]+)['""]"))
            {
                string style = "";
                foreach (string name in attribute.Groups[1].Value.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    style += css.TryGetValue(name, out string regeln) ? regeln : "";
                }
                styles.LoadStyle(attribute.Groups[1].Value, "style", style);
            }
            return HtmlWorker.ParseToList(new StringReader(html), styles);
        }
    }
}
