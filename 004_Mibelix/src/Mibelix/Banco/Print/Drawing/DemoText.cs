/*
 * Draws a diagonal, semi-transparent "Demoversion" watermark onto either a GDI+ Graphics page or a
 * PDF content stream. The color starts as a fixed translucent light gray. It is replaced by the
 * default design's "demotext" style color when that style is not empty, and any exception from the
 * lookup leaves the gray in place. Both Draw overloads share the text and color but use their own
 * rotation and placement.
 */
using System;

using iTextSharp.text;
using iTextSharp.text.pdf;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace Mibelix.Banco.Print.Drawing
{
  class DemoText: Base, IDrawing
  {
    private const string TEXT = "Demoversion";
    const int A4_WIDTH = 2100;
    const int A4_HEIGHT = 2970;
    const int PAGE_WIDTH = 1800;
    const int PAGE_HEIGHT = 2700;
    const int COLOR_RED = 204;
    const int COLOR_GREEN = 204;
    const int COLOR_BLUE = 204;
    const int COLOR_ALPHA = 120;

    const float PDF_COLOR_ALPHA = 0.5f;
    const int ANGLE = 50;
    const int PDF_ANGLE = 310;

    private System.Drawing.Color xmlColor;

    public DemoText()
    {
      xmlColor = System.Drawing.Color.FromArgb(COLOR_ALPHA, COLOR_RED, COLOR_GREEN, COLOR_BLUE);

      try
      {
        Design.Style style = Design.Designs.DefaultDesign.GetStyle("demotext");
        if (!style.IsEmpty) {
          xmlColor = style.Textcolor;
        }
      }
      catch (System.Exception)
      { }
    }

    public virtual void Draw(System.Drawing.Graphics g, DrawBase dbase)
    {
      System.Drawing.Font font = new System.Drawing.Font("Arial", 115.0f, System.Drawing.FontStyle.Bold);
      System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(xmlColor);

      // Rotates about the page center (1800/2, 2700/2 = 900, 1350), and the text is offset by half
      // its measured size so it is centered there; the rotation and translation are then undone in
      // reverse order so g is left as it was.
      g.TranslateTransform(PAGE_WIDTH/2, PAGE_HEIGHT/2);
      g.RotateTransform(ANGLE);
      SizeF size = g.MeasureString(TEXT, font);
      g.DrawString(TEXT, font, brush, -size.Width/2, -size.Height/2);
      g.RotateTransform(-ANGLE);
      g.TranslateTransform(-PAGE_WIDTH/2, -PAGE_HEIGHT/2);
    }


    public virtual void Draw(iTextSharp.text.pdf.PdfContentByte cb, DrawBase dbase)
    {
      int style = 0;
      style |= iTextSharp.text.Font.BOLD;

      iTextSharp.text.Font font = FontFactory.GetFont("Arial", 115.0f, style);
      // Only RGB is copied here; transparency comes from the 0.5 fill opacity in the graphics
      // state, not from the color's alpha.
      font.Color = new iTextSharp.text.BaseColor(xmlColor.R, xmlColor.G, xmlColor.B);
      PdfGState gs, gs1 = new PdfGState();
      gs1.FillOpacity = PDF_COLOR_ALPHA;
      gs = gs1;
      cb.SetGState(gs);

      ColumnText.ShowTextAligned(cb, Element.ALIGN_LEFT, new Phrase(TEXT, font), TensMMToPdfPoints(1.5f*100), TensMMToPdfPoints(23*100), PDF_ANGLE);
    }
  }
}
