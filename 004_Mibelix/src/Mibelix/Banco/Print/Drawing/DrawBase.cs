using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Mibelix.Banco.Print.Objects;
using Mibelix.Banco.Print.Drawing;

namespace Mibelix.Banco.Print.Drawing
{
	using Mibelix.Banco.Print.Drawing.Primitives;

	/// <summary>
	/// Collects drawing objects for one page in drawObjects; nothing is painted here, each Draw
	/// method only appends one object in call order.
	/// </summary>
	public class DrawBase : IDrawBase
	{
        /// <summary>
        /// A4 sheet in tenths of a millimetre, 210 x 297 mm, matching the 0.1 mm scale used by
        /// MeasureText.
        /// </summary>
        const int A4_WIDTH = 2100;
        const int A4_HEIGHT = 2970;
        /// <summary>
        /// Printable area in tenths of a millimetre, 180 x 270 mm, inside the A4 sheet.
        /// </summary>
        protected const int PAGE_WIDTH = 1800;
        protected const int PAGE_HEIGHT = 2700;
        /// <summary>
        /// Static, so switching orientation affects every page and header at once, including ones
        /// already built that read PageWidth or PageHeight later.
        /// </summary>
        static bool m_Landscape;
        public static bool Landscape
        {
            get
            {
                return m_Landscape;
            }
            set
            {
                m_Landscape = value;
            }
        }

		/// <summary>
		/// <see cref="DrawBase">DrawBase</see> Constructor.
		/// </summary>
		public DrawBase() 
		{
            // Any failure to create the printer graphics leaves m_Graphics as it was;
            // MeasureString then falls back to screen graphics.
            try
            {
                if (Globals.WithoutPrinterMeasureGraphics)
                {
                    m_Graphics = null;
                }
                else
                {
                    // Measuring with the printer's graphics keeps text sizes consistent with the
                    // printed output. m_Graphics is static, so each new DrawBase replaces the
                    // shared instance.
                    m_Graphics = new System.Drawing.Printing.PrinterSettings().CreateMeasurementGraphics();
                }
            }
            catch (Exception)
            {
            }
		}

		public void Clear()
		{
			this.drawObjects.Clear();
		}

		/// <summary>
		/// Gets a value indicating the height of a printable page.
		/// </summary>
		public static int PageHeight
		{
            get 
            {
                // Landscape swaps the printable dimensions: height becomes 1800, width 2700.
                return Landscape ? PAGE_WIDTH : PAGE_HEIGHT;}
		}

		/// <summary>
		/// Gets a value indicating the width of a printable page.
		/// </summary>
		public static int PageWidth
		{
            get 
            {
                return Landscape ? PAGE_HEIGHT : PAGE_WIDTH;
            }
		}

        public virtual MibelixSize PageSize
        {
            get
            {
                // Full sheet size, swapped for landscape: 2970 x 2100.
                if (!Landscape) return new MibelixSize(A4_WIDTH, A4_HEIGHT);
                else return new MibelixSize(A4_HEIGHT, A4_WIDTH);
            }
        }

        /// <summary>
        /// Gets the size of the printable area within the page margins
        /// </summary>
        public virtual MibelixSize MarginBounds
        {
            get 
            {
                // Computed once per instance, so a later change of Landscape does not update an
                // existing object's MarginBounds.
                if(null == m_MarginBounds)
                {
                    m_MarginBounds = new MibelixSize( PageWidth, PageHeight );
                }
                return m_MarginBounds;
            }
        }

        /// <summary>
        /// Draw order is list order; later objects paint over earlier ones.
        /// </summary>
        internal List<IDrawing> drawObjects = new List<IDrawing>();
		
        /// <summary>
        /// Gets or sets the value for the page number
        /// </summary>
        public int PageNumber
        {
            get { return m_PageNumber; }
            set { m_PageNumber = value; }
        }
        int m_PageNumber;

        /// <summary>
        /// Second page number kept alongside PageNumber; only stored here.
        /// </summary>
        internal int PageNumber2
        {
            get { return m_PageNumber2; }
            set { m_PageNumber2 = value; }
        }
        int m_PageNumber2;


		/// <summary>
		/// Draws a line.
		/// </summary>
		/// <param name="pt1">begin of the line</param>
		/// <param name="pt2">end of the line</param>
		public void DrawLine(Point pt1, Point pt2) 
		{
            Line l = new Line(pt1, pt2);
			drawObjects.Add(l);
		}
		
		/// <summary>
		/// Draws a line using the specified color and thickness.
		/// </summary>
		/// <param name="pt1">begin of the line</param>
		/// <param name="pt2">end of the line</param>
		/// <param name="pen">objects including thickness of the line and color</param>
		public void DrawLine(Point pt1, Point pt2, Pen pen) 
		{
            Line l = new Line(pt1, pt2, pen);
			drawObjects.Add(l);
		}

		/// <summary>
		/// Draws a line.
		/// </summary>
		/// <param name="x1">x coordinate of the start point</param>
		/// <param name="y1">y coordinate of the start point</param>
		/// <param name="x2">x coordinate of the end point</param>
		/// <param name="y2">y coordinate of the end point</param>
		public void DrawLine(int x1, int y1, int x2, int y2)
		{
            Line l = new Line(x1, y1, x2, y2);
			drawObjects.Add(l);
		}

		/// <summary>
		/// Draws a line.
		/// </summary>
		/// <param name="x1">x coordinate of the start point</param>
		/// <param name="y1">y coordinate of the start point</param>
		/// <param name="x2">x coordinate of the end point</param>
		/// <param name="y2">y coordinate of the end point</param>
		/// <param name="pen">line color and thickness</param>
		public void DrawLine(int x1, int y1, int x2, int y2, Pen pen)
		{
            Line l = new Line(x1, y1, x2, y2, pen);
			drawObjects.Add(l);
		}

		/// <summary>
		/// Draws a line.
		/// </summary>
		/// <param name="x1">x coordinate of the start point</param>
		/// <param name="y1">y coordinate of the start point</param>
		/// <param name="x2">x coordinate of the end point</param>
		/// <param name="y2">y coordinate of the end point</param>
		/// <param name="Color">line color</param>
		/// <param name="width">thickness of the line</param>
		public void DrawLine(int x1, int y1, int x2, int y2, Color color, int width)
		{
            Line l = new Line(x1, y1, x2, y2, color, width);
			drawObjects.Add(l);
		}


		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		/// <param name="rect">objects that includes coordinates and dimension of the rectangle</param>
        public void DrawRectangle(System.Drawing.Rectangle rect)
		{
            Rectangle r = new Rectangle(rect);
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a rectangle with specified color and thickness.
		/// </summary>
		/// <param name="rect">objects that includes coordinates and dimension of the rectangle</param>
		/// <param name="borderColor">border (line) color</param>
		/// <param name="borderWidth">border (line) thickness</param>
        public void DrawRectangle(System.Drawing.Rectangle rect, Color borderColor, int borderWidth)
		{
            Rectangle r = new Rectangle(rect, new Pen(borderColor, borderWidth));
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		/// <param name="rect">objects that includes coordinates and dimension of the rectangle</param>
		/// <param name="pen">border (line) color and thickness</param>
        public void DrawRectangle(System.Drawing.Rectangle rect, Pen pen)
		{
            Rectangle r = new Rectangle(rect, pen);
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		/// <param name="location">coordinates of the numbers top left corner of the rectangle</param>
		/// <param name="size">objects containing information about the rectangle's width and height</param>
		public void DrawRectangle(Point location, Size size)
		{
            Rectangle r = new Rectangle(location, size);
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		/// <param name="location">coordinates of the numbers top left corner of the rectangle</param>
		/// <param name="size">objects containing information about the rectangle's width and height</param>
		/// <param name="pen">border color and thickness</param>
		public void DrawRectangle(Point location, Size size, Pen pen)
		{
            Rectangle r = new Rectangle(location, size, pen);
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		/// <param name="x">x coordinate of top left corner</param>
		/// <param name="y">y coordinate of top left corner</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		public void DrawRectangle(int x, int y, int width, int height)
		{
            Rectangle r = new Rectangle(x, y, width, height);
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		/// <param name="x">x coordinate of top left corner</param>
		/// <param name="y">y coordinate of top left corner</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		/// <param name="borderColor">border color</param>
		/// <param name="borderWidth">border width</param>
        public void DrawRectangle(int x, int y, int width, int height, Color borderColor, int borderWidth)
		{
            Rectangle r = new Rectangle(x, y, width, height, new Pen(borderColor, borderWidth));
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		/// <param name="x">x coordinate of top left corner</param>
		/// <param name="y">y coordinate of top left corner</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		/// <param name="borderColorR">border R color</param>
		/// <param name="borderColorG">border G color</param>
		/// <param name="borderColorB">border B color</param>
		/// <param name="borderWidth">border width</param>
        public void DrawRectangle(int x, int y, int width, int height, int borderColorR, int borderColorG, int borderColorB, int borderWidth)
		{
            Rectangle r = new Rectangle(x, y, width, height, new Pen(Color.FromArgb(borderColorR, borderColorG, borderColorB), borderWidth));
			drawObjects.Add(r);
		}

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="x">x coordinate of top left corner</param>
        /// <param name="y">y coordinate of top left corner</param>
        /// <param name="width">width of the rectangle</param>
        /// <param name="height">height of the rectangle</param>
        /// <param name="pen">border color and thickness</param>
        public void DrawRectangle(int x, int y, int width, int height, Pen pen)
		{
            Rectangle r = new Rectangle(x, y, width, height, pen);
			drawObjects.Add(r);
		}

		/// <summary>
		/// Draws a filled rectangle.
		/// </summary>
		/// <param name="rect">objects containing information about the coordinates of the rectangle's top left corner as well as about its width and height</param>
		/// <param name="Color">fill color</param>
        public void DrawFilledRectangle(System.Drawing.Rectangle rect, Color color)
		{
            FilledRectangle f = new FilledRectangle(rect, color);
			drawObjects.Add(f);
		}

		/// <summary>
		/// Draws a filled rectangle.
		/// </summary>
		/// <param name="rect">objects containing information about the coordinates of the rectangle's top left corner as well as about its width and height</param>
		/// <param name="pen">border color and thickness</param>
		/// <param name="Color">fill color</param>
        public void DrawFilledRectangle(System.Drawing.Rectangle rect, Pen pen, Color color)
		{
            FilledRectangle f = new FilledRectangle(rect, pen, color);
			drawObjects.Add(f);
		}

		/// <summary>
		/// Draws a filled rectangle.
		/// </summary>
		/// <param name="rect">objects containing information about the coordinates of the rectangle's top left corner as well as about its width and height</param>
		/// <param name="borderColor">border color</param>
		/// <param name="borderWidth">border width</param>
		/// <param name="fillColor">fill color</param>
        public void DrawFilledRectangle(System.Drawing.Rectangle rect, Color borderColor, int borderWidth, Color fillColor)
		{
            FilledRectangle f = new FilledRectangle(rect, new Pen(borderColor, borderWidth), fillColor);
			drawObjects.Add(f);
		}

		/// <summary>
		/// Draws a filled rectangle.
		/// </summary>
		/// <param name="x">x coordinate of the rectangle's top left corner</param>
		/// <param name="y">y coordinate of the rectangle's top left corner</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		/// <param name="pen">border color and width</param>
		/// <param name="fill">fill color</param>
        public void DrawFilledRectangle(int x, int y, int width, int height, Pen pen, Color fill)
		{
            FilledRectangle f = new FilledRectangle(x, y, width, height, pen, fill);
			drawObjects.Add(f);
		}

		/// <summary>
		/// Draws a filled rectangle.
		/// </summary>
		/// <param name="x">x coordinate of the rectangle's top left corner</param>
		/// <param name="y">y coordinate of the rectangle's top left corner</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		/// <param name="borderColorR">border R color</param>
		/// <param name="borderColorG">border G color</param>
		/// <param name="borderColorB">border B color</param>
		/// <param name="borderWidth">border width</param>
		/// <param name="fillColorR">fill R color</param>
		/// <param name="fillColorG">fill G color</param>
		/// <param name="fillColorB">fill B color</param>
        public void DrawFilledRectangle( int x, int y, int width, int height, int borderColorR, int borderColorG, int borderColorB, int borderWidth, int fillColorR, int fillColorG, int fillColorB)
		{
            FilledRectangle f = new FilledRectangle(x, y, width, height, new Pen(Color.FromArgb(borderColorR, borderColorG, borderColorB), borderWidth), Color.FromArgb(fillColorR, fillColorG, fillColorB));
			drawObjects.Add(f);
		}

		/// <summary>
		/// Draws a filled rectangle.
		/// </summary>
		/// <param name="x">x coordinate of the rectangle's top left corner</param>
		/// <param name="y">y coordinate of the rectangle's top left corner</param>
		/// <param name="width">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		/// <param name="borderColor">border color (vb OLE color)</param>
		/// <param name="borderWidth">border width</param>
		/// <param name="fillColor">fill color (vb OLE color)</param>
        public virtual void DrawFilledRectangle(int x, int y, int width, int height, int borderColor, int borderWidth, int fillColor)
		{
            FilledRectangle f = new FilledRectangle(x, y, width, height, new Pen(ColorTranslator.FromOle(borderColor), borderWidth), ColorTranslator.FromOle(fillColor));
			drawObjects.Add(f);
		}

		/// <summary>
		/// Draws text.
		/// </summary>
		/// <param name="x">x coordinate of the start point of the text</param>
		/// <param name="y">y coordinate of the start point of the text</param>
		/// <param name="text">text to be drawn</param>
		public void DrawText(int x, int y, string text)
		{
			DrawText(new Point(x,y),text);
		}

		/// <summary>
		/// Draws text.
		/// </summary>
		/// <param name="x">x coordinate of the start point of the text</param>
		/// <param name="y">y coordinate of the start point of the text</param>
		/// <param name="text">text to be drawn</param>
		/// <param name="brush">text brush (color)</param>
		public void DrawText(int x, int y, string text, eBrush brush)
		{
            Text t = new Text(new Point(x,y), text, Global.Brushes[brush]);
			drawObjects.Add(t);
		}

		/// <summary>
		/// Draws text.
		/// </summary>
		/// <param name="x">x coordinate of the start point of the text</param>
		/// <param name="y">y coordinate of the start point of the text</param>
		/// <param name="text">text to be drawn</param>
		/// <param name="fnt">font of the text</param>
		/// <param name="brush">text brush (color)</param>
		public void DrawText(int x, int y, string text, eFont fnt, eBrush brush)
		{
            Text t = new Text(new Point(x, y), text, Global.Fonts[fnt], Global.Brushes[brush]);
			drawObjects.Add(t);
		}

		/// <summary>
		/// Draws text.
		/// </summary>
		/// <param name="x">x coordinate of the start point of the text</param>
		/// <param name="y">y coordinate of the start point of the text</param>
		/// <param name="text">text to be drawn</param>
		/// <param name="fnt">font of the text</param>
		public void DrawText(int x, int y, string text, eFont fnt)
		{
            Text t = new Text(new Point(x, y), text, Global.Fonts[fnt]);
			drawObjects.Add(t);
		}

        /// <summary>
        /// Draws text.
        /// </summary>
        /// <param name="pt">Point which contains the x- and y-coordinate of the start point of the text</param>
        /// <param name="text">text to be drawn</param>
        public void DrawText(Point pt, string text)
		{
            Text t = new Text(pt, text);
			drawObjects.Add(t);
		}

		/// <summary>
		/// Draws text.
		/// </summary>
		/// <param name="x">x coordinate of the start point of the text</param>
		/// <param name="y">y coordinate of the start point of the text</param>
		/// <param name="width">width of the rectangle within </param>
		/// <param name="height"></param>
		/// <param name="text">text to be drawn</param>
		/// <param name="fnt">font of the text</param>
		/// <param name="brush">text brush (color)</param>
		/// <param name="align">horizontal (left, center, right) alignment</param>
		/// <param name="vertAlign">vertical (top, center, bottom) alignment</param>
		public void DrawTextRectangle(int x, int y, int width, int height, string text,eFont fnt, eBrush brush, eHorizontalAlignment align, eVerticalAlignment vertAlign)
		{
            DrawAlignedText(new System.Drawing.Rectangle(x, y, width, height), text, fnt, brush, align, vertAlign);
		}

		/// <summary>
		/// Writes aligned text to a designated rectangle area
		/// </summary>
		/// <param name="x">x start coordinate of the rectangle</param>
		/// <param name="y">y start coordinate of the rectangle</param>
		/// <param name="with">width of the rectangle</param>
		/// <param name="height">height of the rectangle</param>
		/// <param name="text">the text</param>
		public void DrawAlignedText(int x, int y, int width, int height, string text)
		{
			DrawAlignedText(x, y, width, height, text, eHorizontalAlignment.Left, eVerticalAlignment.Top);
		}

		/// <summary>
		/// Draws aligned text.
		/// </summary>
		/// <param name="x">x coordinate of the rectangle</param>
		/// <param name="y">y coordinate of the rectangle</param>
		/// <param name="text">text</param>
		/// <param name="align">alignment</param>
		public void DrawAlignedText(int x, int y, string text, eFont fnt, eHorizontalAlignment align)
		{
            AlignedText a = new AlignedText(new Point(x, y), text, Global.Fonts[fnt], align);
			drawObjects.Add(a);
		}

		/// <summary>
		/// Draws aligned text.
		/// </summary>
		/// <param name="x">x coordinate of rectangle</param>
		/// <param name="y">y coordinate of rectangle</param>
		/// <param name="width">width of rectangle</param>
		/// <param name="height">height of rectangle</param>
		/// <param name="text">text</param>
		/// <param name="align">alignment</param>
		/// <param name="vertAlign">vertical alignment</param>
		public void DrawAlignedText(int x, int y, int width, int height, string text, eHorizontalAlignment align, eVerticalAlignment vertAlign)
		{
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(x, y, width, height);
			DrawAlignedText(rect, text, Global.DefaultFont, Global.DefaultBrush, align, vertAlign);
		}

		/// <summary>
		/// Draws aligned text.
		/// </summary>
		/// <param name="rect">rectangle dimensions</param>
		/// <param name="text">the text</param>
		/// <param name="align">horizontal (left, center, right) alignment</param>
		/// <param name="vertAlign">vertical (top, center, bottom) alignment</param>
		internal void DrawAlignedText(System.Drawing.Rectangle rect, string text, eHorizontalAlignment align, eVerticalAlignment vertAlign)
		{
			DrawAlignedText(rect, text, Global.DefaultFont, Global.DefaultBrush, align, vertAlign);
		}

		/// <summary>
		/// Draws aligned text.
		/// </summary>
		/// <param name="rect">rectangle dimensions</param>
		/// <param name="text">the text</param>
		/// <param name="align">horizontal (left, center, right) alignment</param>
		/// <param name="vertAlign">vertical (top, center, bottom) alignment</param>
		/// <param name="fnt">font of the text</param>
		/// <param name="brush">text brush (color)</param>
		internal void DrawAlignedText(System.Drawing.Rectangle rect, string text, eFont fnt, eBrush brush, eHorizontalAlignment align, eVerticalAlignment vertAlign)
		{
            AlignedText a = new AlignedText(rect, text, Global.Fonts[fnt], Global.Brushes[brush], align, vertAlign);
			drawObjects.Add(a);
		}

		/// <summary>
		/// Draws aligned text.
		/// </summary>
		/// <param name="rect">rectangle dimensions</param>
		/// <param name="text">the text</param>
		/// <param name="fnt">font of the text</param>
		/// <param name="align">horizontal (left, center, right) alignment</param>
		/// <param name="vertAlign">vertical (top, center, bottom) alignment</param>
		internal void DrawAlignedText(System.Drawing.Rectangle rect, string text, eFont fnt, eHorizontalAlignment align, eVerticalAlignment vertAlign)
		{
            AlignedText a = new AlignedText(rect, text, Global.Fonts[fnt], Global.DefaultBrush, align, vertAlign);
			drawObjects.Add(a);
		}
		
		/// <summary>
		/// Draws aligned text
		/// </summary>
		/// <param name="rect">rectangle dimensions</param>
		/// <param name="text">the text</param>
		/// <param name="fnt">font of the text</param>
		/// <param name="brush">text brush (color)</param>
		/// <param name="align">horizontal (left, center, right) alignment</param>
		/// <param name="vertAlign">vertical (top, center, bottom) alignment</param>
		internal void DrawAlignedText(System.Drawing.Rectangle rect, string text, System.Drawing.Font fnt, SolidBrush brush, eHorizontalAlignment align, eVerticalAlignment vertAlign)
		{
            AlignedText a = new AlignedText(rect, text, fnt, brush, align, vertAlign);
			drawObjects.Add(a);
		}

		/// <summary>
		/// Draws aligned text
		/// </summary>
		/// <param name="rect">rectangle dimensions</param>
		/// <param name="text">the text</param>
		/// <param name="fnt">font of the text</param>
		/// <param name="brush">text brush (color)</param>
		/// <param name="align">horizontal (left, center, right) alignment</param>
		/// <param name="vertAlign">vertical (top, center, bottom) alignment</param>
		internal void DrawAlignedText(System.Drawing.Rectangle rect, string text, eFont fnt, SolidBrush brush, eHorizontalAlignment align, eVerticalAlignment vertAlign)
		{
            AlignedText a = new AlignedText(rect, text, Global.Fonts[fnt],brush, align, vertAlign);
			drawObjects.Add(a);
		}

		
		/// <summary>
		/// Draws demo text.
		/// </summary>
		public void DrawDemoText()
		{
            drawObjects.Add( new DemoText() );
		}


		/// <summary>
		/// Draws a point.
		/// </summary>
		/// <param name="pt">coordinates of the point</param>
        public void DrawPoint(Point pt)
		{
			DrawPoint(pt, Color.Black);
		}

		/// <summary>
		/// Draws a point.
		/// </summary>
		/// <param name="pt">coordinates of the point</param>
        public void DrawPoint(Point pt, Color color)
        {
            Dot d = new Dot(pt,color);
            drawObjects.Add(d);
        }

		/// <summary>
		/// Draws a point.
		/// </summary>
		/// <param name="x">x coordinate of the point</param>
		/// <param name="y">y coordinate of the point</param>
		public void DrawPoint(int x, int y)
		{
			DrawPoint(new Point(x,y));
		}

		/// <summary>
		/// Draws a point.
		/// </summary>
		/// <param name="x">x coordinate of the point</param>
		/// <param name="y">y coordinate of the point</param>
		public void DrawPoint(int x, int y, Color color)
		{
			DrawPoint(new Point(x,y), color);
		}

		/// <summary>
		/// Draws an image.
		/// </summary>
		/// <param name="pic">image as file or in memory</param>
        /// <param name="x">x coordinate of the image's top left corner</param>
        /// <param name="y">y coordinate of the image's top left corner</param>
		public virtual void DrawImage(Picture pic, int x, int y, int width, int height)
        {
            Image img;

            // Width and height of 0 both mean natural image size; if only one is 0 the explicit
            // sized overload is used.
            if (0 == width && 0 == height) img = new Image(pic.GetImage(),x,y);
            else img = new Image(pic.GetImage(),x,y, width, height);

            drawObjects.Add( img );
        }


        /// <summary>
        /// Draws an image.
        /// </summary>
        /// <param name="pic">the image</param>
        /// <param name="x">x coordinate of the image's top left corner</param>
        /// <param name="y">y coordinate of the image's top left corner</param>
        internal void DrawImage(System.Drawing.Image pic, int x, int y)
        {
            DrawImage(pic, x, y, 0, 0);
        }

		/// <summary>
		/// Draws an image.
		/// </summary>
		/// <param name="pic">the image</param>
		/// <param name="x">x coordinate of the image's top left corner</param>
		/// <param name="y">y coordinate of the image's top left corner</param>
        internal void DrawImage(System.Drawing.Image pic, int x, int y, int width, int height)
        {
            Image img;

            // Same rule as the Picture overload: both zero means natural size.
            if (0 == width && 0 == height) img = new Image(pic, x, y);
            else img = new Image(pic, x, y, width, height);

            drawObjects.Add(img);
        }

		/// <summary>
		/// returns the design object
		/// </summary>
		internal Mibelix.Banco.Print.Design.Design Design
		{
			get
			{
				// Creates a Designs instance on first access, but the value returned is always the
				// static Designs.DefaultDesign.
				if(design == null)
				{
					design = new Mibelix.Banco.Print.Design.Designs();
				}
                return Mibelix.Banco.Print.Design.Designs.DefaultDesign;
            }
		}

        /// <summary>
        /// 
        /// unit of text width and height in mm
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="fnt"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        internal static SizeF MeasureText(string txt, System.Drawing.Font fnt, int width)
        {
            // Millimetre unit with scale 0.1 gives results in tenths of a millimetre, the same
            // unit as PAGE_WIDTH and PAGE_HEIGHT. A 4 mm tall line measures as 40.
            return MeasureString(txt, fnt, width, GraphicsUnit.Millimeter, 0.1f);
        }

        /// <summary>
        /// 
        /// unit of text width and height as given by pageUnit and pageScale
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="fnt"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        internal static SizeF MeasureString(string txt, System.Drawing.Font fnt, int width, GraphicsUnit pageUnit, float pageScale)
        {
            var size = SizeF.Empty;
            try
            {
                // Fallback when printer graphics are off or failed: a graphics object for the
                // desktop window, so sizes follow screen metrics rather than the printer.
                if (m_Graphics == null)
                {
                    m_Graphics = Graphics.FromHwnd(IntPtr.Zero); 
                }

                // Measured in device pixels and converted to the requested unit and scale here,
                // as Mono's GDI+ ignores PageUnit and PageScale when measuring text.
                m_Graphics.PageUnit = GraphicsUnit.Pixel;
                m_Graphics.PageScale = 1f;
                float unitsPerPixel = (pageUnit == GraphicsUnit.Millimeter ? 25.4f : pageUnit == GraphicsUnit.Point ? 72f
                    : pageUnit == GraphicsUnit.Inch ? 1f : pageUnit == GraphicsUnit.Document ? 300f
                    : pageUnit == GraphicsUnit.Display ? 100f : m_Graphics.DpiY) / m_Graphics.DpiY / pageScale;

                // width is the layout width in the chosen units; text longer than that wraps, and
                // the returned height includes all wrapped lines.
                size = m_Graphics.MeasureString(
                    txt,
                    fnt,
                    (int)(width / unitsPerPixel));
                size = new SizeF(size.Width * unitsPerPixel, size.Height * unitsPerPixel);
            }
            catch (Exception ex)
            {
                // German message for the user: no printer installed, printer in standby, or a
                // faulty driver. The original message is appended.
                string s = "Bei der Druckaufbereitung trat ein Fehler auf. Bitte stellen Sie sicher, dass auf Ihrem System mindestens ein Drucker installiert ist und sich dieser nicht im Standbymodus befindet." + Environment.NewLine;
                s += "Auch kann ein fehlerhafter Druckertreiber ursächlich für dieses Problem sein." + Environment.NewLine + Environment.NewLine;
                s += ex.Message;

                // The new exception takes ex.InnerException, not ex itself, so the original
                // exception's stack trace is not kept; only its message survives in the text.
                Exception myException = new Exception(s, ex.InnerException);
                throw myException;
            }
            return size;
        }

        internal static int MeasureFontHeight(System.Drawing.Font font)
        {
            // Height of a single "I" with width 1000 (100 mm) so it never wraps; the result is one
            // line height in tenths of a millimetre, truncated to int.
            return (int)MeasureText("I", font, 1000).Height;
        }

        internal static int MeasureFontHeight(eFont font)
        {
            return (int)MeasureText("I", Global.Fonts[font], 1000).Height;
        }

		/// <summary>
		/// IDrawBase implementation
		/// </summary>
		public virtual int DrawHeader(int y, string ltext, string rtext, int headerStyle)
		{
			// Must be overridden by a subclass; calling it on DrawBase always throws.
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// IDrawBase implementation
		/// </summary>
		public virtual  int DrawText(int y, string text, int textStyle)
		{
			throw new Exception("The method or operation is not implemented.");
		}



        private Mibelix.Banco.Print.Design.Designs design;
        /// <summary>
        /// Shared by all instances and used by the static measuring methods; not thread safe, as
        /// PageUnit and PageScale are changed per call.
        /// </summary>
        private static Graphics m_Graphics;
        private MibelixSize m_MarginBounds = null;
    }
}
