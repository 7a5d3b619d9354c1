/*
 * Renders each page into one shared bitmap, saves it after the page as a numbered image beside the
 * configured print file and records the path. OnStartPrint must run first to create the bitmap and
 * capture the PrintDocumentEx read later, and the last page ends on the clipboard.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace Mibelix.Banco.Print.PrintControllers
{
    class ImagePrintController : PrintController
    {
        int _pageNumber = 1;

        PrintDocumentEx _doc;
        Bitmap _bmp;

        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            this._doc = document as PrintDocumentEx;

            // Landscape swaps width and height so the bitmap matches the rotated page.
            if (document.DefaultPageSettings.Landscape == false)
            {
                this._bmp = new Bitmap(document.DefaultPageSettings.PaperSize.Width, document.DefaultPageSettings.PaperSize.Height);
            }
            else
            {
                this._bmp = new Bitmap(document.DefaultPageSettings.PaperSize.Height, document.DefaultPageSettings.PaperSize.Width);
            }
        }

        public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
        {
            FileInfo fiPrintFile = new FileInfo(_doc.PrinterSettings.PrintFile);

            // For print file "out.png" and page 2 this gives "out_Seite_2.png".
            String newFile = String.Format("{0}_Seite_{1}{2}", GetFilenameWithoutExt(fiPrintFile.Name), this._pageNumber, fiPrintFile.Extension);
            newFile = Path.Combine(fiPrintFile.DirectoryName, newFile);
            this._bmp.Save(newFile, _doc.PrinterSettings.Imageformat);
            this._doc.PrinterSettings.PrintFiles.Add(newFile);

            this._pageNumber++;
        }

        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            Graphics g = Graphics.FromImage(this._bmp);
            // The bitmap is reused for every page, so clearing hides the previous page.
            g.Clear(Color.White);
            return g;
        }

        public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
        {
            // Only the bitmap holding the last page reaches the clipboard.
            System.Windows.Forms.Clipboard.SetDataObject(this._bmp, true);
        }

        public override bool IsPreview
        {
            get
            {
                return false;
            }
        }

        private static string GetFilenameWithoutExt(string file)
        {
            int pos = file.LastIndexOf('.');
            // A name like ".cfg" whose only dot comes first is kept whole.
            if (pos > 0) return file.Substring(0, pos);
            else return file;
        }
    }
}
