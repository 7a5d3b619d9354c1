/*
 * Renders a print job off-screen: OnStartPrint makes one bitmap for the whole job, every page is
 * drawn into it through OnStartPage, and OnEndPage exports the selected pages as PNG files one at
 * a time.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using Mibelix.Banco.Print.ImageTransfer;

namespace Mibelix.Banco.Print.PrintControllers
{
    /// <summary>
    /// Draws each page into a bitmap and hands the pages the transferer asks for (isHit) to it as
    /// image files.
    /// </summary>
    internal class WordProcessingPrintController : PrintController
    {
        private readonly ImageTransferer _transferer;
        private Bitmap _bmp;
        private int _pageNumber;

        internal WordProcessingPrintController(ImageTransferer transferer)
        {
            _transferer = transferer;
        }

        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            // Page numbers count from 1 over every page of the job, whether exported or not.
            _pageNumber = 1;
            PaperSize paper = document.DefaultPageSettings.PaperSize;
            // Landscape swaps the paper's sides so the bitmap is wider than tall.
            _bmp = document.DefaultPageSettings.Landscape ? new Bitmap(paper.Height, paper.Width) : new Bitmap(paper.Width, paper.Height);
        }

        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            return Graphics.FromImage(_bmp);
        }

        public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
        {
            if (_transferer.isHit(_pageNumber))
            {
                // The file lives only for the transferer call and is deleted right after it
                // returns.
                string file = Path.Combine(Path.GetTempPath(), "MibelixSeite" + _pageNumber + ".png");
                _bmp.Save(file, ImageFormat.Png);
                _transferer.doTransferImage(file);
                File.Delete(file);
            }
            _pageNumber++;
        }

        public override bool IsPreview
        {
            get { return false; }
        }
    }
}
