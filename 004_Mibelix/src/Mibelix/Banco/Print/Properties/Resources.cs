/*
 * Loads embedded images on demand: every property opens its manifest resource stream by name and
 * wraps it in a new Icon or Bitmap, so each access makes a fresh object that the caller owns and
 * nothing is cached.
 */
using System.Drawing;
using System.IO;

namespace Mibelix.Banco.Print.Properties
{
    /// <summary>
    /// Images and the window icon of the preview and print dialog, embedded from
    /// Properties/Images (blank placeholders).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Read from the .ico resource itself, unlike the images, which all come from .png
        /// resources; the Icon likewise keeps its stream undisposed.
        /// </summary>
        internal static Icon MIBELIX_BANCO_7 { get { return new Icon(Stream("MIBELIX_BANCO_7.ico")); } }

        /// <summary>
        /// Each string must match an embedded file name without its extension; a name with no such
        /// resource fails only when the property is read.
        /// </summary>
        internal static Bitmap aktualisieren_refresh { get { return Image("aktualisieren_refresh"); } }
        internal static Bitmap banco_anfang { get { return Image("banco_anfang"); } }
        internal static Bitmap banco_auto_groesse { get { return Image("banco_auto_groesse"); } }
        internal static Bitmap banco_bmp { get { return Image("banco_bmp"); } }
        internal static Bitmap banco_cancel { get { return Image("banco_cancel"); } }
        internal static Bitmap banco_druck { get { return Image("banco_druck"); } }
        internal static Bitmap banco_eine_seite { get { return Image("banco_eine_seite"); } }
        internal static Bitmap banco_ende { get { return Image("banco_ende"); } }
        internal static Bitmap banco_gif { get { return Image("banco_gif"); } }
        internal static Bitmap banco_jpg { get { return Image("banco_jpg"); } }
        internal static Bitmap banco_left { get { return Image("banco_left"); } }
        internal static Bitmap banco_pdf { get { return Image("banco_pdf"); } }
        internal static Bitmap banco_pdf_sicher { get { return Image("banco_pdf_sicher"); } }
        internal static Bitmap banco_png { get { return Image("banco_png"); } }
        internal static Bitmap banco_right { get { return Image("banco_right"); } }
        internal static Bitmap banco_tiff { get { return Image("banco_tiff"); } }
        internal static Bitmap banco_zwei_seiten { get { return Image("banco_zwei_seiten"); } }
        internal static Bitmap banco_zwischenablage { get { return Image("banco_zwischenablage"); } }
        internal static Bitmap functions_down { get { return Image("functions_down"); } }
        internal static Bitmap functions_up { get { return Image("functions_up"); } }
        internal static Bitmap openoffice_existing { get { return Image("openoffice_existing"); } }
        internal static Bitmap openoffice_existing16 { get { return Image("openoffice_existing16"); } }
        internal static Bitmap openoffice_new { get { return Image("openoffice_new"); } }
        internal static Bitmap openoffice_new16 { get { return Image("openoffice_new16"); } }
        internal static Bitmap printer { get { return Image("printer"); } }
        internal static Bitmap printer_collate { get { return Image("printer_collate"); } }
        internal static Bitmap printer_not_collate { get { return Image("printer_not_collate"); } }
        internal static Bitmap skully { get { return Image("skully"); } }
        internal static Bitmap word_existing { get { return Image("word_existing"); } }
        internal static Bitmap word_existing16 { get { return Image("word_existing16"); } }
        internal static Bitmap word_new { get { return Image("word_new"); } }
        internal static Bitmap word_new16 { get { return Image("word_new16"); } }

        /// <summary>
        /// Adds .png to the name, so banco_pdf reads Images.banco_pdf.png. The stream is not
        /// disposed, since GDI+ needs a bitmap's source stream to stay open for the bitmap's whole
        /// lifetime.
        /// </summary>
        private static Bitmap Image(string name)
        {
            return new Bitmap(Stream(name + ".png"));
        }

        private static Stream Stream(string file)
        {
            // Manifest names are looked up as Images. plus the file name; the call returns null
            // when no resource of that name is embedded.
            return typeof(Resources).Assembly.GetManifestResourceStream("Images." + file);
        }
    }
}
