/*
 * Sends PrintDocument output into a PDF file instead of a printer. OnStartPrint creates the
 * document (A4 rotated when landscape) and binds a writer to the PrintFile of a PrintDocumentEx.
 * It encrypts unless told not to, opens the document and hands the writer's direct content to the
 * printer settings so drawing goes straight into the PDF. Each OnStartPage begins a new PDF page
 * and returns a throwaway 1x1 bitmap Graphics, and OnEndPrint closes the document.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;

namespace Mibelix.Banco.Print.PrintControllers
{
	/// <summary>
	/// Summary description for PdfPrintController.
	/// </summary>
	class PdfPrintController: PrintController
	{
    private iTextSharp.text.Document pdfDocument;
    private PdfWriter pdfWriter;
    private string Password;
    private bool _isPdfWithoutEncryption = false;
    private bool _isLandscape = false;

    public PdfPrintController()
    {
    }

    public PdfPrintController(string password, bool isPdfWithoutEncryption, bool isLandscape)
    {
      Password = password;
      _isPdfWithoutEncryption = isPdfWithoutEncryption;
      _isLandscape = isLandscape;
    }

    public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
    {
      PrintDocumentEx doc = document as PrintDocumentEx;
      // Open the document to print to.

      pdfDocument = new iTextSharp.text.Document();

      if (this._isLandscape)
      {
        pdfDocument.SetPageSize(iTextSharp.text.PageSize.A4.Rotate());
      }


      pdfDocument.AddCreationDate();
      if (doc != null)
        pdfWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(pdfDocument, new FileStream(doc.PrinterSettings.PrintFile, FileMode.Create));

      // Encryption is skipped only when no password is given and the no-encryption flag is set; a
      // null password with the flag off still encrypts.
      if (Password == null && _isPdfWithoutEncryption)
      {
        // no encryption
      }
      else
      {
        pdfWriter.SetEncryption(true, Password, null, 3900);
      }

      // Opening comes after SetEncryption because iTextSharp needs encryption set before the
      // document is opened.
      pdfDocument.Open();

      if (doc != null)
        doc.PrinterSettings.PdfContentByte = pdfWriter.DirectContent;

      // Registers the system fonts folder, so fonts named later, such as Arial, resolve through
      // FontFactory.
      string fontpath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
      FontFactory.RegisterDirectory(fontpath);
    }

    public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
    {
    }

    public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
    {
      pdfDocument.NewPage();
      return Graphics.FromImage(new Bitmap(1, 1));
    }

    public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
    {
      pdfDocument.Close();
    }

    public override bool IsPreview
    {
      get
      {
        return false;
      }
    }
  }
}
