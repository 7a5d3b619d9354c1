/*
 * Draws one text with the Base page placeholder replaced, either through GDI+ in one call or into
 * a PDF line by line with iTextSharp. The PDF path rebuilds the font as Arial with the size and
 * the bold, italic and underline flags of the GDI+ font, and takes its colour from a solid brush.
 */
using System.Drawing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Font = System.Drawing.Font;

namespace Mibelix.Banco.Print.Drawing
{
  /// <summary>
  /// Text drawn from its top left corner (Point1), in the default font and brush unless given.
  /// </summary>
  internal class Text : Base, IDrawing
  {
    private string m_Content;
    private Font m_Font = Global.DefaultFont;
    private Brush m_Brush = Global.DefaultBrush;

    internal Text(Point pt, string text)
    {
      Point1 = pt;
      m_Content = text;
    }

    internal Text(Point pt, string text, Brush brush) : this(pt, text)
    {
      m_Brush = brush;
    }

    internal Text(Point pt, string text, Font fnt) : this(pt, text)
    {
      m_Font = fnt;
    }

    internal Text(Point pt, string text, Font fnt, Brush brush) : this(pt, text)
    {
      m_Font = fnt;
      m_Brush = brush;
    }

    internal string Content
    {
      get { return m_Content; }
      set { m_Content = value; }
    }

    internal Font Font
    {
      get { return m_Font; }
      set { m_Font = value; }
    }

    internal Brush Brush
    {
      get { return m_Brush; }
      set { m_Brush = value; }
    }

    public virtual void Draw(Graphics g, DrawBase dbase)
    {
      g.DrawString(ReplacePlaceholders(m_Content, dbase), m_Font, m_Brush, Point1);
    }

    /// <summary>
    /// Each line is set with its baseline one font size below the top of the line.
    /// </summary>
    public virtual void Draw(PdfContentByte cb, DrawBase dbase)
    {
      string text = ReplacePlaceholders(m_Content, dbase);
      if (string.IsNullOrEmpty(text))
        return;
      int style = 0;
      if (m_Font.Bold) style |= iTextSharp.text.Font.BOLD;
      if (m_Font.Italic) style |= iTextSharp.text.Font.ITALIC;
      if (m_Font.Underline) style |= iTextSharp.text.Font.UNDERLINE;
      // The family of m_Font is not used; its Size is passed on as the point size.
      iTextSharp.text.Font fnt = FontFactory.GetFont("Arial", m_Font.Size, style);
      SolidBrush brush = m_Brush as SolidBrush;
      // Brushes other than SolidBrush leave the iTextSharp default colour.
      if (brush != null)
        fnt.Color = new BaseColor(brush.Color.R, brush.Color.G, brush.Color.B);

      PointF pt = TensMMToPdfPoints(Point1);
      // Carriage returns are dropped, so CRLF and LF texts split the same way. At 10 pt, the first
      // baseline lies 10 pt below Point1 and the next one 10 + 2 + 10 = 22 pt below it.
      foreach (string line in text.Replace("\r", "").Split('\n'))
      {
        pt.Y -= fnt.Size;
        ColumnText.ShowTextAligned(cb, Element.ALIGN_LEFT, new Phrase(line, fnt), pt.X, pt.Y, 0);
        pt.Y -= fnt.Size * 0.2f;
      }
    }
  }
}
