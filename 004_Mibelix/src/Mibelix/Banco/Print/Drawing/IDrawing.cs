/*
 * Lets one drawable render either to a GDI+ Graphics or to an iTextSharp PDF content stream.
 */
namespace Mibelix.Banco.Print.Drawing
{
    using System.Drawing;
    using iTextSharp.text.pdf;

    internal interface IDrawing
    {
        void Draw(Graphics g, DrawBase dbase);
        void Draw(PdfContentByte cb, DrawBase dbase);
    }
}
