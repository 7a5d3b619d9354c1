/*
 * Declares a PdfPCell subtype whose constructor takes optional side flags, a background colour
 * string and a font size.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Windows.Forms;

namespace PriveRel
{
    public class BorderedCell : PdfPCell
    {
        public BorderedCell(bool top = false, bool right = false, bool bottom = false, bool left = false, string bgColor = null, int fontSize = 12)
        {
        }
    }
}
