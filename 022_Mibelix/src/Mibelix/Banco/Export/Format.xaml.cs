/*
 * Page for choosing the export format and the CSV separator. OnLoad shows CAMT only for Umsätze
 * and checks the button for Global.gFormat, or rbCSV when that button is hidden (ShowFormats) or
 * disabled (EnableFormats with gbBasis). rbFormat_Checked reacts to a format button being checked:
 * it shows or hides the Felder page and sets Global.gBancoPathFlag to that format's default-file
 * setting. Only on an actual format change does it update Global.gFormat and call SetExportPath.
 * Plausi stores the separator and the QIF choice.
 */
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Option;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Wahl des Formats und des CSV-Trennzeichens. Die Wahl setzt Global.gFormat und die Vorgabe
    /// der Datei; die Feldauswahl gibt es nur für CSV und Excel.
    /// </summary>
    public partial class Format : MibelixWizardPage
    {
        /// <summary>
        /// cboTrenn.SelectedIndex indexes this array and is stored as the setting, so the combo
        /// entries must follow this order: semicolon, comma, tab.
        /// </summary>
        private static readonly string[] Trennzeichen = { ";", ",", "\t" };

        public Format()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In der Basis-Version nur CSV und MT940.
        /// </summary>
        public void EnableFormats()
        {
            // Every button but CSV and MT940 stays enabled only outside the basis version.
            bool b = !Global.gbBasis;
            rbExcel.IsEnabled = b;
            rbQIF.IsEnabled = b;
            rbQIFMM.IsEnabled = b;
            rbQIFTT.IsEnabled = b;
            rbCAMT.IsEnabled = b;
            rbOFX.IsEnabled = b;
            rbDatev.IsEnabled = b;
        }

        /// <summary>
        /// Formate für Empfänger, Depot und Kategorien (außer CSV und Excel): Quicken für Empfänger
        /// und Kategorien.
        /// </summary>
        public void ShowFormats()
        {
            // QIF is visible only for Empfänger and Kategorien. Because OnLoad falls back to CSV
            // for a hidden button, a stored QIF format shows as CSV for other kinds.
            bool bQIF = Global.gExport == Global.eExport.Empfänger || Global.gExport == Global.eExport.Kategorien;
            rbQIF.Visibility = bQIF ? Visibility.Visible : Visibility.Collapsed;
        }

        public override bool OnLoad()
        {
            rbCAMT.Visibility = Global.gExport == Global.eExport.Umsätze ? Visibility.Visible : Visibility.Collapsed;
            RadioButton rb = Radio(Global.gFormat);
            // For example, a stored EXCEL format with gbBasis set finds rbExcel disabled and
            // checks rbCSV instead.
            if (rb.Visibility != Visibility.Visible || !rb.IsEnabled) rb = rbCSV;
            rb.IsChecked = true;
            // Exactly one of the two QIF buttons ends up checked, from the stored flag.
            rbQIFMM.IsChecked = Global.gbQIFMM;
            rbQIFTT.IsChecked = !Global.gbQIFMM;
            // sonst bleibt das gespeicherte Trennzeichen, das die Hauptmaske eingestellt hat
            int i = System.Array.IndexOf(Trennzeichen, Global.gTrennzeichen);
            // The separator of a loaded saved export is applied only if it is one of the three in
            // the array.
            if (Global.gbChangeGespExport && i >= 0) cboTrenn.SelectedIndex = i;
            return true;
        }

        public override bool Plausi()
        {
            // With no selection, index 0 is used, the semicolon.
            int i = cboTrenn.SelectedIndex < 0 ? 0 : cboTrenn.SelectedIndex;
            Global.gTrennzeichen = Trennzeichen[i];
            // The index is saved as text, e.g. "2" for tab, not the character itself.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.Tab_Export_Trennzeichen, i.ToString());
            Global.gbQIFMM = rbQIFMM.IsChecked == true;
            return true;
        }

        private RadioButton Radio(Global.eFormat f)
        {
            switch (f)
            {
                case Global.eFormat.EXCEL: return rbExcel;
                case Global.eFormat.QIF: return rbQIF;
                case Global.eFormat.MT940: return rbMT940;
                case Global.eFormat.CAMT: return rbCAMT;
                case Global.eFormat.OFX: return rbOFX;
                case Global.eFormat.DATEV: return rbDatev;
                // CSV and every value not listed here map to rbCSV.
                default: return rbCSV;
            }
        }

        /// <summary>
        /// Ein anderes Format bringt die Vorgabe-Datei seines Pfad-Schlüssels; dasselbe Format (auch das
        /// eines geladenen gespeicherten Exports) lässt die Datei.
        /// </summary>
        private void rbFormat_Checked(object sender, RoutedEventArgs e)
        {
            // The lines below use Global.gfrmExport, so nothing is done while it is null.
            if (Global.gfrmExport == null) return;
            Global.eFormat f = Global.eFormat.CSV;
            // The CSV default file key depends on the kind: Depot has its own, every other kind
            // shares the export key.
            MibelixOption.mibelixSettings flag = Global.gExport == Global.eExport.Depot ?
                MibelixOption.mibelixSettings.Tab_Depot_Datei : MibelixOption.mibelixSettings.Tab_Export_Datei;
            if (sender == rbExcel) { f = Global.eFormat.EXCEL; flag = MibelixOption.mibelixSettings.Tab_Excel_Datei; }
            else if (sender == rbQIF) { f = Global.eFormat.QIF; flag = MibelixOption.mibelixSettings.Tab_QIF_Datei; }
            else if (sender == rbMT940) { f = Global.eFormat.MT940; flag = MibelixOption.mibelixSettings.Tab_MT940_Datei; }
            else if (sender == rbCAMT) { f = Global.eFormat.CAMT; flag = MibelixOption.mibelixSettings.Tab_Export_CAMT_Datei; }
            else if (sender == rbOFX) { f = Global.eFormat.OFX; flag = MibelixOption.mibelixSettings.Tab_OFX_Datei; }
            else if (sender == rbDatev) { f = Global.eFormat.DATEV; flag = MibelixOption.mibelixSettings.Tab_DATEV_Datei; }

            // The field selection applies only to tabular output, so the Felder page is hidden for
            // the other formats.
            bool bTabelle = f == Global.eFormat.CSV || f == Global.eFormat.EXCEL;
            Global.gfrmExport.wiz.Visible("Felder", bTabelle ? Visibility.Visible : Visibility.Collapsed);
            // The path flag is set even when the format is unchanged.
            Global.gBancoPathFlag = flag;
            // Rechecking the same format, including that of a loaded saved export, leaves the file
            // path as it is.
            if (f == Global.gFormat) return;
            Global.gFormat = f;
            Global.gfrmExport.SetExportPath();
        }
    }
}
