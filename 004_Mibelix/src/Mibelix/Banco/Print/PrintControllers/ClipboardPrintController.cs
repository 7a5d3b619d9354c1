using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Mibelix.Banco.Print.PrintControllers {
	internal class ClipboardPrintController : PrintController {
		// Hold the image buffer.
		private Bitmap _bmp;

		/// <summary>
		/// PaperSize is in hundredths of an inch, taken here as pixels: Letter gives an 850 x 1100
		/// bitmap.
		/// </summary>
		public override void OnStartPrint(PrintDocument document, PrintEventArgs e) {
			// Create an appropriately sized bitmap.
			_bmp = new Bitmap(document.DefaultPageSettings.PaperSize.Width,
							  document.DefaultPageSettings.PaperSize.Height);
		}

		public override void OnEndPage(PrintDocument document, PrintPageEventArgs e) {
			// Do nothing.
		}

		/// <summary>
		/// Every page draws onto the same bitmap, which is never cleared, so later pages paint over
		/// earlier ones.
		/// </summary>
		public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e) {
			// Get a graphics object from the bitmap.
			return Graphics.FromImage(_bmp);
		}

		public override void OnEndPrint(PrintDocument document, PrintEventArgs e) {
			// Place the image in the clipboard.
			Clipboard.SetDataObject(_bmp, true);
		}
		public override bool IsPreview {
			get {
				return false;
			}
		}
	}
}
