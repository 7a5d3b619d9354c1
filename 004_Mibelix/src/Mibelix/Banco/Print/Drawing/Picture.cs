/*
 * Holds one image with a caption text and an on/off flag, and supplies the sizing and drawing
 * helpers the print layout uses. Load reads a file fully into memory and keeps its name, which
 * AddText later uses to look up the "imagetext" style for that file. PrintWidth and PrintHeight
 * convert the pixel size into print units, and CalculateZoomFactor compares them with a box to
 * pick a shrink factor. AddText paints onto the held image itself, so an image must be set or
 * loaded before it is called.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Mibelix.Banco.Print.Design;

namespace Mibelix.Banco.Print.Drawing
{
    #region Interface

    /// <summary>
    /// Interface für Image (COM)
    /// </summary>
    [ComVisible(true), Guid("28A0115E-9DB0-45dd-8E5F-85A2BC78E9A4")]
    public interface IPicture
    {
        /// <summary>
        /// Text-Info
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// BIld-Info
        /// </summary>
        System.Drawing.Image Image { get; set; }

        /// <summary>
        /// Bild aktiv; Enabled switches the picture on or off without removing it.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Bild öffnen
        /// </summary>
        /// <param name="fileName">Dateiname</param>
        void Load(string fileName);

        /// <summary>
        /// Text in Bild auf Mittelpunkt schreiben
        /// </summary>
        /// <param name="text">Text</param>
        void AddText(string text);
    }

    #endregion

    #region Class

    /// <summary>
    /// Klasse zur Behandlung von Bildern
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Picture : IPicture
    {
        #region Index

        private string m_Text;
        private string m_FileName;
        private System.Drawing.Image m_Image;
        /// <summary>
        /// Pictures start enabled; Pictures.CountEnabled and ImageObject.EnabledPictures skip only
        /// the ones set to false.
        /// </summary>
        private bool m_Enabled = true;

        #endregion

        #region Constructors

        public Picture()
        {
        }

        /// <summary>
        /// Stores the image and text as given; the file name stays null, so a later AddText looks
        /// up its style with a null file name.
        /// </summary>
        public Picture(System.Drawing.Image img, string text)
        {
            this.Image = img;
            this.Text = text;
        }

        #endregion

        #region Properties

        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                m_Text = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
            }
        }

        #endregion

        /// <summary>
        /// Bild laden
        /// </summary>
        /// <param name="filename">Dateiname</param>
        public void Load(string filename)
        {
            // Kept for AddText, which passes the file name part to the style lookup.
            m_FileName = filename;

            // The whole file is copied into a byte array and the stream closed before the Bitmap
            // is built from a MemoryStream, so the bitmap does not keep the file open.
            using (FileStream fs = File.OpenRead(filename))
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                fs.Close();

                m_Image = new Bitmap(new MemoryStream(bytes));
            }
        }

        internal System.Drawing.Image GetImage()
        {
            return m_Image;
        }

        /// <summary>
        /// Bildbreit ermitteln (Ausdruck/Druckvorschau)
        /// </summary>
        internal int PrintWidth
        {
            get
            {
                // Pixels times 100 times 2.52, divided by the resolution; e.g. 300 px at 96 dpi
                // gives 75600 / 96 = 787.5, truncated to 787.
                return (int)((((double)m_Image.Width * 100) * 2.52) / m_Image.VerticalResolution);
            }
        }

        /// <summary>
        /// Bildhöhe ermitteln (Ausdruck/Druckvorschau)
        /// </summary>
        internal int PrintHeight
        {
            get
            {
                // Same formula for the height: 200 px at 96 dpi gives 50400 / 96 = 525.
                return (int)((((double)m_Image.Height * 100) * 2.52) / m_Image.HorizontalResolution);
            }
        }

        /// <summary>
        /// Zoomfaktor ermitteln (Ausdruck/Druckvorschau)
        /// </summary>
        /// <param name="maxWidth">maximale Breite</param>
        /// <param name="maxHeight">maximale Höhe</param>
        /// <returns>Zoomfaktor</returns>
        internal double CalculateZoomFactor(int maxWidth, int maxHeight)
        {
            // Returns the larger ratio of print size to limit, so dividing both sides by it fits
            // the box; e.g. 1000 x 500 in an 800 x 800 box gives max(1.25, 0.625) = 1.25. An image
            // that already fits, including exact equality, keeps factor 1 and is never enlarged.
            if (this.PrintHeight > maxHeight || this.PrintWidth > maxWidth)
            {
                double w = (double)this.PrintWidth / maxWidth;
                double h = (double)this.PrintHeight / maxHeight;

                return Math.Max(w, h);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Text in Bild auf Mittelpunkt schreiben
        /// </summary>
        /// <param name="text">Text</param>
        public void AddText(string text)
        {
            // Werte ermitteln
            Design.Style style = Design.Designs.DefaultDesign.GetStyle("imagetext", Path.GetFileName(m_FileName));
            Design.Font eFont = style.GetFont();
            Position ePos = style.GetPosition();

            // The design font's Style selects a prepared System.Drawing.Font from Global.Fonts.
            System.Drawing.Font font = Global.Fonts[eFont.Style];

            Graphics g = Graphics.FromImage(m_Image);
            SizeF size = g.MeasureString(text, font);

            // Subtracts half the measured text size so the text is centred on the style position;
            // e.g. X = 200 and a text width of 80 give x = 160.
            int x = (int)(ePos.X - (size.Width / 2));
            int y = (int)(ePos.Y - (size.Height / 2));

            // Draws onto m_Image itself, so the text becomes part of the stored image and repeated
            // calls stack up on it.
            g.DrawString(text, font, new SolidBrush(eFont.Color), x, y);
        }
    }

    #endregion
}
