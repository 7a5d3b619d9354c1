/*
 * A one-pixel drawable point with its own color. Every constructor chains to the Point-and-Color
 * constructor, and black is used when no color is given. The Graphics overload of Draw paints the
 * dot at Point1 in the current color. Changing Color after construction changes what later Draw
 * calls paint.
 */
namespace Mibelix.Banco.Print.Drawing
{
    using System.Drawing;
    using iTextSharp.text.pdf;

    internal class Dot : Base, IDrawing
    {
        private Color m_Color;

        /// <summary>
        /// Convenience overloads: (x, y) and (Point) default to black, and every path ends in the
        /// constructor that stores Point1 and the color.
        /// </summary>
        internal Dot(int x, int y) : this(new Point(x, y), Color.Black)
        {
        }

        internal Dot(int x, int y, Color color) : this(new Point(x, y), color)
        {
        }

        internal Dot(Point pt) : this(pt, Color.Black)
        {
        }

        internal Dot(Point pt, Color color)
        {
            this.Point1 = pt;
            this.m_Color = color;
        }

        public Color Color
        {
            get
            {
                return this.m_Color;
            }
            set
            {
                this.m_Color = value;
            }
        }

        public void Draw(Graphics g, DrawBase dbase)
        {
            // A 1-by-1 rectangle at Point1 is the smallest area FillRectangle paints, so one
            // device unit in the dot's color is drawn.
            g.FillRectangle(new SolidBrush(this.m_Color), new Rectangle(this.Point1, new Size(1, 1)));
        }

        public void Draw(PdfContentByte cb, DrawBase dbase)
        {
        }
    }
}
