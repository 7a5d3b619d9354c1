/*
 * Draws a rectangle outline either through GDI+ directly, or into a PDF after converting position,
 * size and pen width from tenths of a millimetre to points.
 */
using System.Drawing;
using iTextSharp.text.pdf;

namespace Mibelix.Banco.Print.Drawing.Primitives
{
  /// <summary>
  /// Rectangle outline from Point1 with Size, drawn with Pen (black, 1 unit wide by default).
  /// Kept apart from System.Drawing.Rectangle in its own namespace.
  /// </summary>
  internal class Rectangle : Base, IDrawing
  {
    private Size m_Size;
    private Pen m_Pen;

    internal Rectangle(System.Drawing.Rectangle rect) : this(rect.Location, rect.Size) { }

    internal Rectangle(System.Drawing.Rectangle rect, Pen pen) : this(rect.Location, rect.Size, pen) { }

    internal Rectangle(int x, int y, int width, int height) : this(new Point(x, y), new Size(width, height)) { }

    internal Rectangle(int x, int y, int width, int height, Pen pen) : this(new Point(x, y), new Size(width, height), pen) { }

    internal Rectangle(Point location, Size size) : this(location, size, new Pen(Color.Black)) { }

    internal Rectangle(Point location, Size size, Pen pen)
    {
      Point1 = location;
      m_Size = size;
      m_Pen = pen;
    }

    internal Size Size
    {
      get { return m_Size; }
      set { m_Size = value; }
    }

    internal Pen Pen
    {
      get { return m_Pen; }
      set { m_Pen = value; }
    }

    public virtual void Draw(Graphics g, DrawBase dbase)
    {
      g.DrawRectangle(m_Pen, new System.Drawing.Rectangle(Point1, m_Size));
    }

    public virtual void Draw(PdfContentByte cb, DrawBase dbase)
    {
      // PDF rectangles start at their lower left corner because y runs upwards, so the bottom edge
      // Point1.Y + Height is converted. For example, Point1 (0,0), height 100, no section offset
      // and page height 842 give x = 150·72/254 ≈ 42.5 and y = 842 − 235·72/254 ≈ 775.4.
      PointF pt = TensMMToPdfPoint(new PointF(Point1.X, Point1.Y + m_Size.Height));
      cb.SetLineWidth(TensMMToPdfPoints(m_Pen.Width));
      cb.SetRgbColorStroke(m_Pen.Color.R, m_Pen.Color.G, m_Pen.Color.B);
      // Width and height are only scaled, not offset, because they are lengths.
      cb.Rectangle(pt.X, pt.Y, TensMMToPdfPoints(m_Size.Width), TensMMToPdfPoints(m_Size.Height));
      cb.Stroke();
    }
  }
}
