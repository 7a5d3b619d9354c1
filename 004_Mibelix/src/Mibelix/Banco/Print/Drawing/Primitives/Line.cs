/*
 * Draws one straight line either through GDI+, in the Graphics' own units, or into a PDF, where
 * both end points and the pen width are converted from tenths of a millimetre by the Base
 * transforms.
 */
using System.Drawing;
using iTextSharp.text.pdf;

namespace Mibelix.Banco.Print.Drawing.Primitives
{
  /// <summary>
  /// Line from Point1 to Point2, drawn with Pen (black, 1 unit wide by default).
  /// </summary>
  internal class Line : Base, IDrawing
  {
    private Point m_Point2;
    private Pen m_Pen;

    internal Line(Point pt1, Point pt2) : this(pt1, pt2, new Pen(Color.Black)) { }

    internal Line(int x1, int y1, int x2, int y2) : this(new Point(x1, y1), new Point(x2, y2)) { }

    internal Line(int x1, int y1, int x2, int y2, Pen pen) : this(new Point(x1, y1), new Point(x2, y2), pen) { }

    internal Line(int x1, int y1, int x2, int y2, Color color, int width) : this(new Point(x1, y1), new Point(x2, y2), new Pen(color, width)) { }

    internal Line(Point pt1, Point pt2, Pen pen)
    {
      Point1 = pt1;
      m_Point2 = pt2;
      m_Pen = pen;
    }

    public void Draw(Graphics g, DrawBase dbase)
    {
      g.DrawLine(m_Pen, Point1, m_Point2);
    }

    public void Draw(PdfContentByte cb, DrawBase dbase)
    {
      PointF p1 = TensMMToPdfPoints(Point1);
      PointF p2 = TensMMToPdfPoints(m_Point2);
      // The pen width counts as tenths of a millimetre, so width 1 becomes 72/254 ≈ 0.28 pt; the
      // pen's alpha is not passed on.
      cb.SetLineWidth(TensMMToPdfPoints(m_Pen.Width));
      cb.SetRgbColorStroke(m_Pen.Color.R, m_Pen.Color.G, m_Pen.Color.B);
      cb.MoveTo(p1.X, p1.Y);
      cb.LineTo(p2.X, p2.Y);
      cb.Stroke();
    }
  }
}
