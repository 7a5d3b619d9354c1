using System.Drawing;

namespace Mibelix.Banco.Print.Drawing
{
  /// <summary>
  /// Base of the drawing primitives. Page coordinates are tenths of a millimetre from the top left
  /// of the printable area; for PDF they are moved by the page margins and the section offset
  /// (TransformX/Y, set by DrawPage for header, body and footer) and turned into PDF points,
  /// whose y axis runs upwards from the bottom of the sheet.
  /// </summary>
  internal abstract class Base
  {
    /// <summary>
    /// Margins of the printable area on the A4 sheet, as in the preview.
    /// </summary>
    private const int MARGIN_LEFT = 150;
    private const int MARGIN_TOP = 135;

    private static float m_PdfPageHeight = 842f;

    internal static float TransformX;
    internal static float TransformY;

    private Point m_Point1;

    internal Point Point1
    {
      get { return m_Point1; }
      set { m_Point1 = value; }
    }

    internal static void setToPdfPortrait()
    {
      m_PdfPageHeight = iTextSharp.text.PageSize.A4.Height;
    }

    internal static void setToPdfLandscape()
    {
      m_PdfPageHeight = iTextSharp.text.PageSize.A4.Width;
    }

    /// <summary>
    /// Length in tenths of a millimetre to PDF points (1/72 inch).
    /// </summary>
    protected float TensMMToPdfPoints(float value)
    {
      return value * 72f / 254f;
    }

    protected PointF TensMMToPdfPoints(Point pt)
    {
      return TensMMToPdfPoint(new PointF(pt.X, pt.Y));
    }

    protected PointF TensMMToPdfPoint(PointF pt)
    {
      return new PointF(TensMMToPdfPoints(pt.X + TransformX + MARGIN_LEFT),
        m_PdfPageHeight - TensMMToPdfPoints(pt.Y + TransformY + MARGIN_TOP));
    }

    protected float PixelsToPoints(int pixels, int dpi)
    {
      return pixels * 72f / dpi;
    }

    /// <summary>
    /// Header and footer are shared by all pages, so "[Seite]" in their texts is replaced when a
    /// page is drawn, by that page's number in the document.
    /// </summary>
    internal static string ReplacePlaceholders(string text, DrawBase dbase)
    {
      if (text == null || dbase == null)
        return text;
      return text.Replace("[Seite]", dbase.PageNumber2.ToString());
    }
  }
}
