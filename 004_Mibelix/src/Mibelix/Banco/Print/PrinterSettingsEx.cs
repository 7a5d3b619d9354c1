/*
 * Extends the standard printer settings with the state of one print job: where it goes, which
 * pages to print, the output file and the files produced, an image format, and the PDF content
 * stream used for PDF output. The class only stores these values; other code fills them in and
 * reads them.
 */
using Mibelix.Banco.Print.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections;
using System.Windows.Forms;

namespace Mibelix.Banco.Print
{
    internal class PrinterSettingsEx : PrinterSettings
	{
        private ePrintDestination m_PrintTo;
		private string m_SomePages;
        private string m_PrintFile;
		private int m_Pagenumber;
		/// <summary>
		/// Stays null until a caller sets an image format.
		/// </summary>
		private ImageFormat m_ImageFormat = null;

        /// <summary>
        /// Both objects exist from construction, so the getters return null only after a setter has
        /// assigned null.
        /// </summary>
        private PageRange m_PageRange = new PageRange();
        private ArrayList m_PrintFiles = new ArrayList();

        /// <summary>
        /// The PdfContentByte property reads and writes this same field, so both ways of access
        /// always hold the same stream.
        /// </summary>
        internal iTextSharp.text.pdf.PdfContentByte m_PdfContentByte = null;

        public ePrintDestination PrintTo
		{
			get { return this.m_PrintTo; }
			set { this.m_PrintTo = value; }
		}

        internal PageRange PageRange
        {
            get { return this.m_PageRange; }
            set { this.m_PageRange = value; }
        }

		public string SomePages
		{
			get { return this.m_SomePages; }
			set { this.m_SomePages = value; }
		}

        public string PrintFile
		{
			get {return this.m_PrintFile;}
			set {this.m_PrintFile = value;}
		}
		
		public int Pagenumber 
		{
			get {return this.m_Pagenumber;}
			set {this.m_Pagenumber = value;}
		}

        public ArrayList PrintFiles
        {
            get { return this.m_PrintFiles; }
            set { this.m_PrintFiles = value; }
        }

        internal iTextSharp.text.pdf.PdfContentByte PdfContentByte
        {
            get { return this.m_PdfContentByte; }
            set { this.m_PdfContentByte = value; }
        }

        internal ImageFormat Imageformat
        {
            get { return this.m_ImageFormat; }
            set { this.m_ImageFormat = value; }
        }
    }
}
