using System.Drawing;
using iTextSharp.text.pdf;

namespace Mibelix.Banco.Print.Drawing.Primitives
{
    /// <summary>
    /// Obdélník vyplněný barvou
    /// </summary>
    internal class FilledRectangle : Rectangle
    {


        /// <summary>
        /// Barva výplně obdélníka
        /// </summary>
        private Color m_ColorFill = Color.White;
        /// <summary>
        /// Barva výplně obdélníka
        /// </summary>
        public Color ColorFill
        {
            get { return m_ColorFill; }
            set { m_ColorFill = value; }
        }

        /// <summary>
        /// Vytvoří vyplněný obdélník
        /// </summary>
        /// <param name="fill">Barva výplně</param>
        internal FilledRectangle(System.Drawing.Rectangle rect, Color fill) :
            this(rect.Location, rect.Size, fill)
        { }

        /// <summary>
        /// Vytvoří vyplněný obdélník
        /// </summary>
        /// <param name="fill">Barva výplně</param>
        internal FilledRectangle(int x, int y, int width, int height, Color fill) :
            this(new Point(x, y), new Size(width, height), fill)
        { }

        /// <summary>
        /// Vytvoří vyplněný obdélník
        /// </summary>
        /// <param name="fill">Barva výplně</param>
        internal FilledRectangle(int x, int y, int width, int height, Pen pen, Color fill) :
            this(new Point(x, y), new Size(width, height), pen, fill)
        { }

        /// <summary>
        /// Vytvoří vyplněný obdélník
        /// </summary>
        /// <param name="location">Souřadnice</param>
        /// <param name="paramSize">Velikost obdélníku</param> 
        /// <param name="fill">Barva výplně</param>
        internal FilledRectangle(Point location, Size paramSize, Color fill) : 
            this(location, paramSize, new Pen(Color.Black), fill)
        { }

        /// <summary>
        /// Vytvoří vyplněný obdélník
        /// </summary>
        /// <param name="fill">Barva výplně</param>
        /// <param name="pen">Čára použitá k vykreslení obdélníka (barva, tloušťka)</param> 
        internal FilledRectangle(System.Drawing.Rectangle rect, Pen pen, Color fill) :
            this(rect.Location, rect.Size, pen, fill)
        { }

        /// <summary>
        /// Vytvoří vyplněný obdélník
        /// </summary>
        /// <param name="location">Souřadnice</param>
        /// <param name="paramSize">Velikost obdélníku</param>
        /// <param name="fill">Barva výplně</param>
        /// <param name="pen">Čára použitá k vykreslení obdélníka (barva, tloušťka)</param> 
        internal FilledRectangle(Point location, Size paramSize, Pen pen, Color fill) :
            base(location, paramSize, pen)
        {
            ColorFill = fill;
        }

        /// <summary>
        /// Vykreslí obdélník a okraj
        /// </summary>
        /// <param name="g">Objekt na kterém kreslíme</param>
        public override void Draw(Graphics g, DrawBase dbase)
        {
            System.Drawing.Rectangle recttemp = new System.Drawing.Rectangle(Point1, Size);

            // The fill is painted before the outline so the border drawn by the base class stays
            // visible on top.
            g.FillRectangle(new SolidBrush(m_ColorFill), recttemp); //vyplňujem obdeľnik
            

            base.Draw(g, dbase); //vykreslím okraj obdélníka
        }

        /// <summary>
        /// Vykreslí obdélník a okraj
        /// </summary>
        /// <param name="cb">Objekt na kterém kreslíme</param>
        public override void Draw(PdfContentByte cb, DrawBase dbase)
        {
            // PDF space has its origin at the bottom left, so the corner passed is the lower one,
            // Y plus the height, converted from tenths of a millimetre to points.
            PointF positionpdf = TensMMToPdfPoint(new PointF(Point1.X, Point1.Y + Size.Height));

            float sizewidth = TensMMToPdfPoints(Size.Width);
            float sizeheight= TensMMToPdfPoints(Size.Height);

            cb.Rectangle(positionpdf.X, positionpdf.Y, sizewidth, sizeheight);
            // Color components are bytes 0 to 255, which this overload takes as is.
            cb.SetRgbColorFill(m_ColorFill.R, m_ColorFill.G, m_ColorFill.B);
            cb.Fill();
            // Resetting the fill keeps this colour from leaking into later drawing on the same
            // content byte.
            cb.ResetRgbColorFill();

           // This stroke has no open path because Fill consumed the rectangle; the real border is
           // the second rectangle below.
           cb.SetRgbColorStroke(Pen.Color.R, Pen.Color.G, Pen.Color.B);
           cb.Stroke();

            // The pen width is in tenths of a millimetre, like the geometry, so it is converted
            // the same way.
            cb.SetLineWidth(TensMMToPdfPoints(Pen.Width));
            cb.Rectangle(positionpdf.X, positionpdf.Y, sizewidth, sizeheight);

            cb.Stroke();          

        }
    }
}
