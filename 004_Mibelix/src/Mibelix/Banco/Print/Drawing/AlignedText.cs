/*
 * Draws a text string, with placeholders replaced through Base.ReplacePlaceholders, either onto a
 * GDI+ Graphics or into a PDF content stream through an iTextSharp ColumnText. A width of zero
 * makes the position an anchor: centred text is centred on it and right-aligned text ends at it. A
 * non-zero width and height make a box, and the text is aligned and clipped inside it. Both Draw
 * methods overwrite _Text on every call, and the GDI+ one also overwrites _calcPoint, so nothing
 * carries over between calls.
 */
using System.Drawing;
using System.Drawing.Imaging;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Font = System.Drawing.Font;
using Rectangle = System.Drawing.Rectangle;

namespace Mibelix.Banco.Print.Drawing
{
    /// <summary>
    /// Ausgerichteter Text, extended von Text
    /// </summary>
    internal class AlignedText : Text
    {
        /// <summary>
        /// Zero means there is no box and Point1 is an anchor for the alignment; the PDF path
        /// converts these sizes with TensMMToPdfPoints, while the GDI+ path uses them as they are.
        /// </summary>
        int m_Width;
        int m_Height;
        eHorizontalAlignment m_HorizontalAlignment = eHorizontalAlignment.Left;
        eVerticalAlignment m_VerticalAlignment = eVerticalAlignment.Top;

        PointF _calcPoint;
        string _Text;

        /// <summary>
        /// Leaves width and height at zero, so the text is aligned around the point instead of
        /// inside a box.
        /// </summary>
        internal AlignedText(Point pt, string text, Font fnt, eHorizontalAlignment align)
        : base(pt, text, fnt)
        {
            this.HorizontalAlignment = align;
        }

        internal AlignedText(Rectangle rect, string text, eHorizontalAlignment align, eVerticalAlignment vertAlign)
            : this(rect, text, Global.DefaultFont, Global.DefaultBrush, align, vertAlign)
        { }

        internal AlignedText(Rectangle rect, string text, Font fnt, eHorizontalAlignment align, eVerticalAlignment vertAlign)
            : this(rect, text, fnt, Global.DefaultBrush, align, vertAlign)
        { }

        /// <summary>
        /// The rectangle's top-left corner becomes Point1 in the base class, and its size becomes
        /// the box for alignment and clipping.
        /// </summary>
        internal AlignedText(Rectangle rect, string text, Font fnt, SolidBrush brush, eHorizontalAlignment align, eVerticalAlignment vertAlign)
            : base(new Point(rect.X, rect.Y), text, fnt, brush)
        {
            this.m_HorizontalAlignment = align;
            this.m_VerticalAlignment = vertAlign;
            this.m_Width = rect.Width;
            this.m_Height = rect.Height;
        }

        /// <summary>
        /// Die horizontale Ausrichtung
        /// </summary>
        public eHorizontalAlignment HorizontalAlignment
        {
            get { return this.m_HorizontalAlignment; }
            set { this.m_HorizontalAlignment = value; }
        }

        /// <summary>
        /// Die vertikale Ausrichtung
        /// </summary>
        public eVerticalAlignment VerticalAlignment
        {
            get { return this.m_VerticalAlignment; }
            set { this.m_VerticalAlignment = value; }
        }

        /// <summary>
        /// Die vorgegebene Breite
        /// </summary>
        public int Width
        {
            get { return this.m_Width; }
            set { this.m_Width = value; }
        }

        /// <summary>
        /// Die vorgegebene Höhe
        /// </summary>
        public int Height
        {
            get { return this.m_Height; }
            set { this.m_Height = value; }
        }

        /// <summary>
        /// Text zeichnen
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(System.Drawing.Graphics g, DrawBase dbase)
        {
            // Starts again from Point1 on every call, so the offsets below do not pile up when the
            // same object is drawn more than once.
            this._calcPoint = this.Point1;

            // zu druckender Text
            this._Text = Base.ReplacePlaceholders(this.Content, dbase);

            // Einmal mit der gegebenen Schrift ausmessen
            SizeF size = g.MeasureString(this._Text, this.Font, this.m_Width);

            // Point ausrichten
            switch (this.m_HorizontalAlignment)
            {
                // With no width, the text is centred on the point: a measured width of 80 moves X
                // left by 40. With a width of 200, X moves right by (200 - 80) / 2 = 60.
                case eHorizontalAlignment.Center:
                    if (this.m_Width == 0)
                        this._calcPoint.X -= size.Width / 2;
                    else
                        this._calcPoint.X += (this.m_Width - size.Width) / 2;
                    break;
                // Only the anchor case moves the point; with a box, the Far alignment set before
                // DrawString pushes the text to the box's right edge.
                case eHorizontalAlignment.Right:
                    if (this.m_Width == 0)
                        this._calcPoint.X -= size.Width;
                    break;
            }

            switch (this.m_VerticalAlignment)
            {
                case eVerticalAlignment.Center:
                    // m_Height / 2 is integer division before the cast, so a height of 25 and a
                    // text height of 10 give 12 - 5 = 7.
                    if (this.m_Height > 0 && this.m_Height > size.Height)
                        this._calcPoint.Y += ((float)(this.m_Height / 2) - size.Height / 2);
                    break;
                case eVerticalAlignment.Bottom:
                    // When the text is taller than the box, this offset is negative and the text
                    // starts above the box's top edge.
                    if (this.m_Height > 0)
                        this._calcPoint.Y += this.m_Height - size.Height;
                    break;
            }

            // Without a box, the layout rectangle is exactly the measured size, so trimming and
            // LineLimit work against that size.
            if (this.m_Width == 0)
            {
                StringFormat fmt = new StringFormat(StringFormat.GenericDefault);
                fmt.Trimming = StringTrimming.EllipsisCharacter;
                fmt.FormatFlags = StringFormatFlags.LineLimit;
                if (this.m_HorizontalAlignment == eHorizontalAlignment.Right)
                    fmt.Alignment = StringAlignment.Far;
                g.DrawString(this._Text, this.Font, this.Brush, new RectangleF(this._calcPoint.X, this._calcPoint.Y, size.Width, size.Height), fmt);
            }
            else
            {
                StringFormat fmt = new StringFormat(StringFormat.GenericDefault);
                fmt.Trimming = StringTrimming.EllipsisCharacter;
                fmt.FormatFlags = StringFormatFlags.LineLimit;
                if (this.m_HorizontalAlignment == eHorizontalAlignment.Right)
                    fmt.Alignment = StringAlignment.Far;
                // With a box, the text is laid out in the full m_Width by m_Height rectangle;
                // LineLimit drops lines that do not fit completely, and trimming ends a cut line
                // with an ellipsis.
                g.DrawString(this._Text, this.Font, this.Brush, new RectangleF(this._calcPoint.X, this._calcPoint.Y, this.m_Width, this.m_Height), fmt);

            }

        }

        /// <summary>
        /// Builds an Arial font at the same size with the same bold, italic and underline bits,
        /// then writes the text through a ColumnText whose column depends on whether a width is
        /// set.
        /// </summary>
        public override void Draw(PdfContentByte cb, DrawBase dbase)
        {
            // zu druckender Text
			this._Text = Base.ReplacePlaceholders(this.Content, dbase);

			// Schriftart
			int fntStyle = 0;
			if (this.Font.Bold)
				fntStyle = fntStyle | iTextSharp.text.Font.BOLD;
			if (this.Font.Italic)
				fntStyle = fntStyle | iTextSharp.text.Font.ITALIC;
			if (this.Font.Underline)
				fntStyle = fntStyle | iTextSharp.text.Font.UNDERLINE;

			iTextSharp.text.Font fnt = iTextSharp.text.FontFactory.GetFont("Arial", this.Font.Size, fntStyle);

			// Any brush that is not a SolidBrush leaves the iTextSharp font at its default colour.
			System.Drawing.SolidBrush brush = this.Brush as SolidBrush;
			if (brush != null)
				fnt.Color = new iTextSharp.text.BaseColor(brush.Color.R, brush.Color.G, brush.Color.B);

			// Start-Point
			PointF pdfpt = this.TensMMToPdfPoints(this.Point1);

			// Position im Raum
			if (this.m_Width == 0)
			{
				// Chunk
				Chunk chunk = new Chunk(this._Text, fnt);

				// Breite aus Höhe ermitteln
				float height = this.m_Height != 0 ? this.TensMMToPdfPoints(this.m_Height) : this.TensMMToPdfPoints(DrawBase.MeasureFontHeight(this.Font));

				// ColumnText verwenden
				ColumnText col = new ColumnText(cb);

				// Chunk unterstreichen
				if (this.Font.Underline)
					chunk.SetUnderline(0.2F, -2F);

				// As in the GDI+ path, an anchor point is shifted left by half or all of the text
				// width, measured in points from the chunk.
				switch (this.m_HorizontalAlignment)
				{
					case eHorizontalAlignment.Center:
						pdfpt.X -= (chunk.GetWidthPoint() / 2);
						break;
					case eHorizontalAlignment.Right:
						pdfpt.X -= chunk.GetWidthPoint();
						break;
				}

				// Series hinzufügen
				col.SetLeading(fnt.Size + 1, 0);
				col.AddText(chunk);

				// PDF y coordinates grow upward, so the column runs from height below the point to
				// 2 points above it, and from the shifted X to the page's right edge.
				col.SetSimpleColumn(pdfpt.X, pdfpt.Y - height, cb.PdfDocument.PageSize.Width, pdfpt.Y + 2);
				col.Go();
			}
			else
			{
				// Breite aus Höhe ermitteln
				float height = this.TensMMToPdfPoints(this.m_Height);
				// In the box case, ColumnText does the horizontal alignment through an Element
				// alignment value, so the start point is not moved.
				float width = this.TensMMToPdfPoints(this.m_Width);

				// ColumnText verwenden
				ColumnText col = new ColumnText(cb);

				// Chunk
				Chunk chunk = new Chunk(this._Text, fnt);

				// Series hinzufügen
				col.SetLeading(fnt.Size + 1, 0);
				col.AddText(chunk);

				// This overload also passes fnt.Size as the leading, so that value replaces the
				// fnt.Size + 1 set above.
				if (m_HorizontalAlignment == eHorizontalAlignment.Right)
					col.SetSimpleColumn(pdfpt.X, pdfpt.Y - height, pdfpt.X + width, pdfpt.Y, fnt.Size, Element.ALIGN_RIGHT);
				else if (m_HorizontalAlignment == eHorizontalAlignment.Center)
					col.SetSimpleColumn(pdfpt.X, pdfpt.Y - height, pdfpt.X + width, pdfpt.Y, fnt.Size, Element.ALIGN_CENTER);
				else
					col.SetSimpleColumn(pdfpt.X, pdfpt.Y - height, pdfpt.X + width, pdfpt.Y, fnt.Size, Element.ALIGN_LEFT);

				// Text that does not fit into the column rectangle is not written.
				col.Go();
			}
        }
    }
}
