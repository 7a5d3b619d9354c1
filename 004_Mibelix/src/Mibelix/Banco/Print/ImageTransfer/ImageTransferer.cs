using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Mibelix.Banco.Print.ImageTransfer
{
    /// <summary>
    /// Stand-in for the transfer of page images into Microsoft Word or OpenOffice Writer: the
    /// word processors' automation is outside code that is not on this machine, so this reports
    /// that no word processor is there and transfers nothing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ImageTransferer : IImageTransferer
    {
        public enum eTextverarbeitung
        {
            MicrosoftWord, OpenOfficeWriter
        }

        private eTextverarbeitung m_Textverarbeitung;

        public ImageTransferer(eTextverarbeitung textverarbeitung)
        {
            m_Textverarbeitung = textverarbeitung;
        }

        public eTextverarbeitung Textverarbeitung
        {
            get { return m_Textverarbeitung; }
            set { m_Textverarbeitung = value; }
        }

        public bool IsWord
        {
            set { m_Textverarbeitung = value ? eTextverarbeitung.MicrosoftWord : eTextverarbeitung.OpenOfficeWriter; }
        }

        public bool showInAvailableDocument(int pageCount)
        {
            return ReportMissing();
        }

        public bool showInNewDocument(int pageCount)
        {
            return ReportMissing();
        }

        public bool isHit(int pageNumber)
        {
            return false;
        }

        public void doTransferImage(string filename)
        {
        }

        private bool ReportMissing()
        {
            string name = m_Textverarbeitung == eTextverarbeitung.MicrosoftWord ? "Microsoft Word" : "OpenOffice Writer";
            MessageBox.Show(name + " ist auf diesem System nicht verfügbar.", Global.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
    }
}
