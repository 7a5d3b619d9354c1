/*
 * Central print-job contract. Content is built through NewPage, CreateTable and NewBlock, and the
 * results are reached through Pages, LastPage and the default header and footer. doBlindOutput
 * produces output of an eBlindOutput kind from XML data and XML styles. The remaining properties
 * are job-wide options: orientation, font size, demo mode, cover page, tree view and refresh
 * dialog display, footer image placement, PDF encryption, and the design, settings and email file
 * or directory names.
 */
namespace Mibelix.Banco.Print
{
    using Mibelix.Banco.Print.Drawing;
    using Mibelix.Banco.Print.Objects;
    using System;

    public interface IPrintDirector
    {
        /// <summary>
        /// Both XML arguments are passed as strings, and type picks one of the eBlindOutput kinds.
        /// </summary>
        void doBlindOutput(eBlindOutput type, string xmlData, string xmlStyles);
        Mibelix.Banco.Print.Drawing.Table CreateTable(int ttype);
        Mibelix.Banco.Print.Drawing.DrawPage NewPage();

        /// <summary>
        /// A block gets both a name and an id here; IBlock exposes Id only as read-only.
        /// </summary>
        Block NewBlock(string name, string id);


        Mibelix.Banco.Print.Drawing.DrawPage LastPage { get; }
        DrawPageCollection Pages { get; }

        Mibelix.Banco.Print.Drawing.Header DefaultHeader { get; }
        Mibelix.Banco.Print.Drawing.Footer DefaultFooter { get; }

        string DesignFilename { get; set; }

        bool LargeFonts { get; set; }
        bool WithoutPrinterMeasureGraphics { get; set; }
        bool Landscape { get; set; }
        bool IsDemo { get; set; }
        bool FooterImageOnlyOnFirstPage { get; set; }


        /// <summary>
        /// Dateiname des Email Verzeichnis.
        /// </summary>
        string EmailDirectory { get; set; }

        bool ShowRefreshInfoDlg { get; set; }
        bool ShowTreeview { get; set; }

        bool HasCoverPage { get; set; }

        String DocumentName { get; set; }

        /// <summary>
        /// Dateiname fuer die Settings-XML Datei.
        /// </summary>
        string SettingsFilename { get; set; }

        /// <summary>
        /// Selects whether PDF output is written without encryption.
        /// </summary>
        bool IsPdfWithoutEncryption { get; set; }
    }
}
