/*
 * Builds a page header as queued draw objects. DrawHeader writes three text rows on the left and,
 * on the right, either three right-aligned rows or a picture scaled into place at the top right.
 * It then draws a rule under the block and stores the total height in Height. The other members
 * pass OLE colour and Picture overloads on to DrawBase.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Mibelix.Banco.Print.Objects;
using Mibelix.Banco.Print.Drawing;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Print.Drawing
{
    [ClassInterface(ClassInterfaceType.None)]
	public class Header : DrawBase, IHeader
	{
        private int m_Height;

        public virtual int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        internal Header headCoverPage;
        public string[] myText;
        public Picture myPic;

        /// <summary>
        /// text must hold at least three entries, or six when pic is null, since text[3] to text[5]
        /// are read only then. Each row steps down by the measured height of "I" in font1; with a
        /// step of 40, the rows sit at 0, 40 and 80, and the rule at 80 + 60 = 140.
        /// </summary>
        public void DrawHeader(ref string[] text, Picture pic)
		{
			myText = text;
			myPic = pic;

            headCoverPage = new Header();

            Mibelix.Banco.Print.Design.Style headerText = this.Design.GetStyle("head1");
            Mibelix.Banco.Print.Design.Font font1 = headerText.GetFont(1);
            Mibelix.Banco.Print.Design.Font font2 = headerText.GetFont(2);
            int y = 0;

            int height = MeasureFontHeight(font1.Style);

            DrawText(0, y, text[0], font1.Style);
            if (pic == null)
            {
                DrawAlignedText(MarginBounds.Width, y, text[3], font2.Style, eHorizontalAlignment.Right);
            }
            y += height;

            DrawText(0, y, text[1], font1.Style);
            if (pic == null)
            {
                DrawAlignedText(MarginBounds.Width, y, text[4], font2.Style, eHorizontalAlignment.Right);
            }
            y += height;

            DrawText(0, y, text[2], font1.Style);
            if (pic == null)
            {
                DrawAlignedText(MarginBounds.Width, y, text[5], font2.Style, eHorizontalAlignment.Right);
            }
            y += (int)(height * 1.5);

            if (pic != null)
            {
                System.Drawing.Image img = pic.GetImage();
                // Any ratio other than 1 divides both print dimensions by it, so a ratio of 2
                // turns 1400x300 into 700x150. The right edge stays on MarginBounds.Width, at y 0.
                double zoomRatio = pic.CalculateZoomFactor(700, 150);
                if (zoomRatio != 1)
                {
                    int newWidth = (int)(pic.PrintWidth / zoomRatio);
                    int newHeight = (int)(pic.PrintHeight / zoomRatio);
                    DrawImage(img, MarginBounds.Width - newWidth, 0, newWidth, newHeight);
                }
                else
                {
                    DrawImage(img, MarginBounds.Width - pic.PrintWidth, 0);
                }
            }

            Mibelix.Banco.Print.Design.Line headerLine = headerText.GetLine(1);
            DrawLine(0,
                y,
                MarginBounds.Width,
                y,
                new Pen(headerLine.Color, headerLine.Height));

            // 50 units are added below the rule, so a step of 40 gives 190.
            Height = y + 50;
            headCoverPage.Height = 0;
		}

		public override void DrawFilledRectangle(int x, int y, int width, int height, int borderColor, int borderWidth, int fillColor)
		{
			base.DrawFilledRectangle(x, y, width, height, borderColor, borderWidth, fillColor);
		}

		/// <summary>
		/// color is an OLE colour integer, converted with ColorTranslator.FromOle before the line
		/// is queued.
		/// </summary>
		public virtual void DrawLine(int x1, int y1, int x2, int y2, int color, int width)
		{
			base.DrawLine(x1, y1, x2, y2, ColorTranslator.FromOle(color), width);
		}
		
		public override void DrawImage(Picture pic, int x, int y, int width, int height)
		{
			base.DrawImage(pic, x, y, width, height);
		}
	}
}
