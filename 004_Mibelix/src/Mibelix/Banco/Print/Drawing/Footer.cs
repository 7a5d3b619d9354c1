using System.Runtime.InteropServices;
using Mibelix.Banco.Print.Design;
using System.Drawing;
using DD = System.Drawing;

namespace Mibelix.Banco.Print.Drawing
{
    // class Footer declaration
    // ************************
    [ClassInterface(ClassInterfaceType.None)]
    public class Footer : Header, IFooter
    {
        internal Footer footOtherPages;
        internal Footer footCoverPage;
        #region IFooter Member

        //----------------------------------------------------
        public void DrawFooter(ref string[] text, Picture pic)
        {
            myText = text;
            myPic = pic;

            // Each call replaces both companion footers with new instances, so whatever was drawn
            // into them before is dropped.
            footOtherPages = new Footer();
            footCoverPage = new Footer();
            Style style = this.Design.GetStyle("foot1");
            Design.Font font1 = style.GetFont(1);
            Design.Font font2 = style.GetFont(2);

            int picWidth = 0;
            int picBottom = 0;

            // Pick out the printstyle definitions we need.
            int lineHeight = MeasureFontHeight(font1.Style);
            Line line = style.GetLine(1);

            // Draw the footer rule.
            DrawLine(0, 0, this.MarginBounds.Width, 0, new Pen(line.Color, line.Height));
            footOtherPages.DrawLine(0, 0, this.MarginBounds.Width, 0, new Pen(line.Color, line.Height));

            // The first line starts half a line height below the rule plus the rule's thickness;
            // with lineHeight 20 and a rule of 2 that is 10 + 2 = 12.
            int lineCount = (int)(lineHeight * 0.5) + line.Height;
            // Calculate the picture indent
            if (pic != null)
            {
                Image banco = pic.GetImage();
                // A factor other than 1 divides the printed size, so a 218 by 280 picture with
                // factor 2 is drawn at 109 by 140.
                double zoomFactor = pic.CalculateZoomFactor(109, 140);
                if (zoomFactor != 1)
                {
                    int zoomWidth = (int)(pic.PrintWidth / zoomFactor);
                    int zoomHeight = (int)(pic.PrintHeight / zoomFactor);
                    DrawImage(banco, 0, lineCount, zoomWidth, zoomHeight);
                    picWidth = zoomWidth;
                    picBottom = lineCount + zoomHeight;
                }
                else
                {
                    DrawImage(banco, 0, lineCount);
                    picWidth = pic.PrintWidth;
                    picBottom = lineCount + pic.PrintHeight;
                }
                // Adds a 40-unit gap so the left column starts clear of the picture; without a
                // picture the indent stays 0.
                picWidth += 40;
            }

            // Draw the footer
            DrawText(picWidth, lineCount, text[0], font1.Style);
            footOtherPages.DrawText(0, lineCount, text[0], font1.Style);
            lineCount += lineHeight;
            DrawText(picWidth, lineCount, text[1], font1.Style);
            footOtherPages.DrawText(0, lineCount, text[1], font1.Style);
            lineCount += lineHeight;
            DrawText(picWidth, lineCount, text[2], font1.Style);
            footOtherPages.DrawText(0, lineCount, text[2], font1.Style);
            lineCount += lineHeight;
            DrawText(picWidth, lineCount, text[3], font1.Style);
            footOtherPages.DrawText(0, lineCount, text[3], font1.Style);
            // This is the top of the fourth line, not its bottom; the 1.5-line allowance added
            // later covers the line itself.
            int textBottom = lineCount;

            // The right column restarts at the same top as the left, and picWidth is reused as the
            // right edge that right alignment anchors to.
            lineCount = (int)(lineHeight * 0.5) + line.Height;
            picWidth = this.MarginBounds.Width;
            DrawAlignedText(picWidth, lineCount, text[4], font1.Style, eHorizontalAlignment.Right);
            footOtherPages.DrawAlignedText(picWidth, lineCount, text[4], font1.Style, eHorizontalAlignment.Right);
            lineCount += lineHeight;
            DrawAlignedText(picWidth, lineCount, text[5], font1.Style, eHorizontalAlignment.Right);
            footOtherPages.DrawAlignedText(picWidth, lineCount, text[5], font1.Style, eHorizontalAlignment.Right);
            if (text.Length > 6)
            {
                lineCount += lineHeight;
                // The seventh entry alone uses font 2; the others use font 1.
                DrawAlignedText(picWidth, lineCount, text[6], font2.Style, eHorizontalAlignment.Right);
                footOtherPages.DrawAlignedText(picWidth, lineCount, text[6], font2.Style, eHorizontalAlignment.Right);
            }
            if (text.Length > 7)
            {
                lineCount += lineHeight;
                DrawAlignedText(picWidth, lineCount, text[7], font1.Style, eHorizontalAlignment.Right);
                footOtherPages.DrawAlignedText(picWidth, lineCount, text[7], font1.Style, eHorizontalAlignment.Right);
            }
            // Height is taken from the lowest line of either column plus 1.5 lines, on the page
            // with the logo not less than the logo's bottom; with eight entries, lineHeight 20 and
            // rule 2 it is 72 + 30 = 102.
            lineCount = System.Math.Max(lineCount, textBottom);
            lineCount += (int)(lineHeight * 1.5);
            footOtherPages.Height = lineCount;
            // picBottom is still 0 when no picture was given, so the text height decides.
            this.Height = System.Math.Max(lineCount, picBottom);
            footCoverPage.Height = 0;
        }

        /// <summary>
        /// Forwards unchanged to the base height.
        /// </summary>
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        /// <summary>
        /// These overrides pass every argument straight to the base implementation.
        /// </summary>
        public override void DrawFilledRectangle(int x, int y, int width, int height, int borderColor, int borderWidth, int fillColor)
        {
            base.DrawFilledRectangle(x, y, width, height, borderColor, borderWidth, fillColor);
        }
        public override void DrawLine(int x1, int y1, int x2, int y2, int color, int width)
        {
            base.DrawLine(x1, y1, x2, y2, color, width);
        }
        public override void DrawImage(Picture pic, int x, int y, int width, int height)
        {
            base.DrawImage(pic, x, y, width, height);
        }
        #endregion
    }
}
