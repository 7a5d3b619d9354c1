using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.tool.xml;

namespace PriveRel
{
    /// <summary>
    /// Collects the elements of the header or footer HTML of the PDF export.
    /// </summary>
    public class HtmlElementHandler : IElementHandler
    {
        private readonly List<IElement> elements = new List<IElement>();

        public void Add(IElement element)
        {
            elements.Add(element);
        }

        public List<IElement> GetElements()
        {
            return elements;
        }
    }

    /// <summary>
    /// Writes the header elements into the top margin and the footer elements into the bottom
    /// margin of every page.
    /// </summary>
    public class HeaderFooter : PdfPageEventHelper
    {
        private readonly List<IElement> header;
        private readonly List<IElement> footer;

        public HeaderFooter(List<IElement> header, List<IElement> footer)
        {
            this.header = header;
            this.footer = footer;
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            write(writer, header, document.Top + 5, document.PageSize.Height - 5, document);
            write(writer, footer, 10, document.Bottom - 5, document);
        }

        private static void write(PdfWriter writer, List<IElement> elements, float unten, float oben, Document document)
        {
            var column = new ColumnText(writer.DirectContent);
            column.SetSimpleColumn(document.Left, unten, document.Right, oben);
            foreach (IElement element in elements)
            {
                column.AddElement(element);
            }
            column.Go();
        }
    }
}
