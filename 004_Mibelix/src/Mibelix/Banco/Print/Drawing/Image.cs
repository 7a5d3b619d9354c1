/*
 * Drawing primitive that places a bitmap on screen through GDI+ and into a PDF through iTextSharp.
 * Which constructor is used decides the mode: the point constructor leaves the rectangle empty,
 * and the image is drawn at its own size from that point. Otherwise the image is stretched into
 * the given rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Mibelix.Banco.Print.Drawing.Primitives
{
  internal class Image : Base, IDrawing
  {
    private System.Drawing.Image m_Image;
    private System.Drawing.Rectangle m_Rect;

    public Image(System.Drawing.Image img, int x, int y)
    {
      m_Image = img;
      Point1 = new Point(x, y);
    }
    public Image(System.Drawing.Image img, int x, int y, int width, int height)
    {
      m_Image = img;
      m_Rect = new System.Drawing.Rectangle (x, y, width, height);
    }
    public void Draw(Graphics g, DrawBase dbase)
    {
      if (m_Rect.IsEmpty)
        g.DrawImage(m_Image, Point1);
      else
        g.DrawImage(m_Image, m_Rect);
    }
    public void Draw(PdfContentByte cb, DrawBase dbase)
    {
      // The bitmap is re-encoded to bytes on every PDF draw so iTextSharp can build its own image
      // from it.
      byte[] bm = ImageToBytes (m_Image);
      iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(bm);

      PointF point;
      float y, x;
      if (m_Rect.IsEmpty)
      {
        point = TensMMToPdfPoints (Point1);    
        // Without DPI information, pixel dimensions are used directly as PDF points.
        y = m_Image.Height;
        x = m_Image.Width;
        if (image.DpiX > 0 && image.DpiY > 0)
        {
          x = PixelsToPoints (m_Image.Width, image.DpiX);
          y = PixelsToPoints (m_Image.Height, image.DpiY);
        }
        // iTextSharp positions an image by its lower-left corner, so the height is subtracted to
        // make the given point the top edge.
        image.SetAbsolutePosition(point.X, point.Y - y);
        image.ScaleAbsoluteHeight(y);
        image.ScaleAbsoluteWidth(x);
      }
      else
      {
        point = TensMMToPdfPoints (m_Rect.Location);
        y = TensMMToPdfPoints (m_Rect.Height);
        x = TensMMToPdfPoints (m_Rect.Width);
        image.SetAbsolutePosition(point.X, point.Y - y);
        image.ScaleAbsoluteHeight(y);
        image.ScaleAbsoluteWidth(x);
      }
      cb.AddImage(image);
    }

    private byte[] ImageToBytes (System.Drawing.Image img)
    {    
      System.Drawing.ImageConverter converter = new System.Drawing.ImageConverter();
      return  (byte[])converter.ConvertTo(img, typeof(byte[]));      
    }
  }
}
