using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Mibelix.Banco.Print.Forms;
using Mibelix.Banco.Print.PrintControllers;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Output of a PrintDirector's document for the add-ins: preview window, default printer or
    /// PDF file. Printer and PDF go through the preview form's page printing without showing it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Printer : IPrint
    {
        public void ShowPreview(PrintDirector printDirector)
        {
            using (frmPrintPreview frm = new frmPrintPreview(printDirector))
            {
                frm.ShowDialog();
            }
        }

        public void PrintWithoutPreview(PrintDirector printDirector)
        {
            Output(printDirector, ePrintDestination.Printer, null, new StandardPrintController());
        }

        /// <summary>
        /// The PDF is encrypted, without a password to open it, unless the director's
        /// IsPdfWithoutEncryption is set.
        /// </summary>
        public void SaveAsPdf(PrintDirector printDirector, string filename)
        {
            Output(printDirector, ePrintDestination.PDF, filename,
                new PdfPrintController(null, printDirector.IsPdfWithoutEncryption, printDirector.Landscape));
        }

        private static void Output(PrintDirector printDirector, ePrintDestination destination, string filename, PrintController controller)
        {
            using (frmPrintPreview frm = new frmPrintPreview(printDirector))
            {
                printDirector.CreatePages();
                PrintDocumentEx doc = frm.PrintDocument;
                doc.PrinterSettings.PrintTo = destination;
                doc.PrinterSettings.PrintFile = filename;
                doc.PrinterSettings.PageRange.Clear();
                doc.PrinterSettings.PageRange.Add(1, printDirector.Pages.Count);
                doc.DocumentName = printDirector.DocumentName;
                doc.PrintController = controller;
                doc.Print();
            }
        }
    }
}
