/*
 * Lets the user pick the file format for an import and keeps the shared state in Global in step
 * with that choice. ShowFormats shows or hides the format radio buttons for the import type in
 * Global.gImport and then checks CSV. Each format's Checked handler writes Global.gFormat and
 * copies the matching path setting from mibelixSettings into Global.gBancoPathFlag, mostly also
 * into gBancoPathFlag_old. Most handlers then go through SetCommonOptions, which has
 * Global.gfrmImport refresh its import path and call d.SetInput and k.CheckOption.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Import
{
    /// <summary>
    /// Interaction logic for Format.xaml
    /// </summary>
    public partial class Format : MibelixWizardPage
    {
        public Format()
        {
            InitializeComponent();
        }

        /// <summary>
        /// GetGrid - Call from Parent
        /// </summary>
        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Runs when the page loads. It copies the current QIF date radio choice into
        /// Global.gbQIFFormat, so the global matches the UI even if neither QIF date handler has
        /// fired. It then takes DTAZV out of the layout.
        /// </summary>
        public override bool OnLoad()
        {
            //Default für QIF Datumsformat setzen
            Global.gbQIFFormat = (bool)rbQIFTT.IsChecked;

            // DTAZV starts disabled and out of the layout; afterwards only ShowFormats changes its
            // Visibility.
            rbDTAZV.IsEnabled = false;
            rbDTAZV.Visibility = Visibility.Collapsed;
            return true;
        }

        /// <summary>
        /// Accepts the page unconditionally, so any format choice lets the wizard move on.
        /// </summary>
        public override bool Plausi()
        {
            return true;
        }

        /// <summary>
        /// Empty hooks: the page does no work when the wizard moves back or forward.
        /// </summary>
        public void OnWizardBackClick()
        {
        }

        public void OnWizardForwardClick()
        {
        }

        /// <summary>
        /// Adapts the visible formats to the import type from the start page. Every branch checks
        /// CSV so that a format hidden for the new type cannot stay selected. WPF raises Checked
        /// only on a change, so when CSV was already checked, rbCSV_Checked is called directly.
        /// </summary>
        public void ShowFormats()
        {
            // Read before the switch, because setting IsChecked to true below raises Checked only
            // if CSV was not already checked.
            bool csvWasChecked = rbCSV.IsChecked == true;
            //Dateiformat anpassen
            switch (Global.gImport)
            {
                // The Umsätze, Zahlung and OPOS branches use Collapsed, which removes buttons from
                // the layout so the remaining ones move up. The Empfänger, Kategorien and Mandat
                // branches use Hidden, which keeps the space of the unused buttons.
                case Global.eImport.Umsätze:
                    rbQIF.Visibility = Visibility.Visible;
                    grdQIFDatum.Visibility = Visibility.Visible;
                    rbMT940.Visibility = Visibility.Visible;
                    rbOFX.Visibility = Visibility.Visible;
                    rbDTAUS.Visibility = Visibility.Collapsed;
                    rbDTAZV.Visibility = Visibility.Collapsed;
                    rbXML.Visibility = Visibility.Collapsed;
                    // Umsätze is the only import type that offers MT940, OFX and CAMT.
                    rbCAMT.Visibility = Visibility.Visible;
                    rbCSV.IsChecked = true;
                    break;
                case Global.eImport.Empfänger:
                    rbQIF.Visibility = Visibility.Hidden;
                    grdQIFDatum.Visibility = Visibility.Hidden;
                    rbMT940.Visibility = Visibility.Hidden;
                    rbOFX.Visibility = Visibility.Hidden;
                    rbDTAUS.Visibility = Visibility.Hidden;
                    rbDTAZV.Visibility = Visibility.Hidden;
                    rbXML.Visibility = Visibility.Hidden;
                    rbCAMT.Visibility = Visibility.Hidden;
                    rbCSV.IsChecked = true;
                    break;
                // Kategorien offers QIF, together with its date grid, and CSV.
                case Global.eImport.Kategorien:
                    rbQIF.Visibility = Visibility.Visible;
                    grdQIFDatum.Visibility = Visibility.Visible;
                    rbMT940.Visibility = Visibility.Hidden;
                    rbOFX.Visibility = Visibility.Hidden;
                    rbDTAUS.Visibility = Visibility.Hidden;
                    rbDTAZV.Visibility = Visibility.Hidden;
                    rbXML.Visibility = Visibility.Hidden;
                    rbCAMT.Visibility = Visibility.Hidden;
                    rbCSV.IsChecked = true;
                    break;
                case Global.eImport.Mandat:
                    rbQIF.Visibility = Visibility.Hidden;
                    grdQIFDatum.Visibility = Visibility.Hidden;
                    rbMT940.Visibility = Visibility.Hidden;
                    rbOFX.Visibility = Visibility.Hidden;
                    rbDTAUS.Visibility = Visibility.Hidden;
                    rbDTAZV.Visibility = Visibility.Hidden;
                    rbXML.Visibility = Visibility.Hidden;
                    rbCAMT.Visibility = Visibility.Hidden;
                    rbCSV.IsChecked = true;
                    break;
                // Zahlung offers CSV, DTAZV and XML, while DTAUS stays collapsed.
                case Global.eImport.Zahlung:
                    rbQIF.Visibility = Visibility.Collapsed;
                    grdQIFDatum.Visibility = Visibility.Collapsed;
                    rbMT940.Visibility = Visibility.Collapsed;
                    rbOFX.Visibility = Visibility.Collapsed;
                    rbDTAUS.Visibility = Visibility.Collapsed;
                    rbDTAZV.Visibility = Visibility.Visible;
                    rbXML.Visibility = Visibility.Visible;
                    rbCAMT.Visibility = Visibility.Collapsed;
                    rbCSV.IsChecked = true;
                    break;
                // OPOS leaves CSV as the only format.
                case Global.eImport.OPOS:
                    //Dateiformat anpassen
                    rbQIF.Visibility = Visibility.Collapsed;
                    grdQIFDatum.Visibility = Visibility.Collapsed;
                    rbMT940.Visibility = Visibility.Collapsed;
                    rbOFX.Visibility = Visibility.Collapsed;
                    rbDTAUS.Visibility = Visibility.Collapsed;
                    rbDTAZV.Visibility = Visibility.Collapsed;
                    rbXML.Visibility = Visibility.Collapsed;
                    rbCAMT.Visibility = Visibility.Collapsed;
                    rbCSV.IsChecked = true;
                    break;
            }
            // If gImport matches no case, no visibility changes. The CSV handler still reruns when
            // CSV is checked, refreshing the state for the current type.
            if (csvWasChecked && rbCSV.IsChecked == true)
                rbCSV_Checked(rbCSV, new RoutedEventArgs());
        }

        /// <summary>
        /// Selects CSV. Any exception inside is swallowed, so an error never leaves the handler,
        /// and the steps after a failing call are skipped.
        /// </summary>
        private void rbCSV_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns early while the import window is not yet assigned, so a Checked event
                // raised before then changes no global.
                if (Global.gfrmImport == null)
                    return;
                Global.gFormat = Global.eFormat.CSV;
                // flag setzen
                Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportCSVPath;
                Global.gBancoPathFlag_old = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportPath_old;
                // Wizard page index 5 is shown for CSV only when importing Zahlung; DTAZV
                // collapses that page and XML shows it.
                if (Global.gImport == Global.eImport.Zahlung)
                    Global.gfrmImport.wiz.Visible(5, Visibility.Visible);
                grdQIFDatum.IsEnabled = false;
                // Choosing CSV always clears the XML checkbox on d.
                Global.gfrmImport.d.chkXMLDurch.IsChecked = false;

                SetCommonOptions();
            }
            catch { }
            return;
        }

        private void rbMT940_Checked(object sender, RoutedEventArgs e)
        {
            Global.gFormat = Global.eFormat.MT940;
            // flag setzen
            Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportMT940Path;
            Global.gBancoPathFlag_old = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportMT940Path_old;
            grdQIFDatum.IsEnabled = false;

            SetCommonOptions();
        }

        private void rbQIF_Checked(object sender, RoutedEventArgs e)
        {
            Global.gFormat = Global.eFormat.QIF;
            // flag setzen
            Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportQIFPath;
            Global.gBancoPathFlag_old = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportQIFPath_old;
            // QIF is the only handler that enables the date-format grid.
            grdQIFDatum.IsEnabled = true;

            SetCommonOptions();
        }

        private void rbOFX_Checked(object sender, RoutedEventArgs e)
        {
            // Only for Umsätze does OFX set the path flag, refresh the import path and disable the
            // date grid. d.SetInput and k.CheckOption run for any import type and are called
            // outside any try.
            Global.gFormat = Global.eFormat.OFX;
            if (Global.gImport == Global.eImport.Umsätze)
            {
                // flag setzen
                Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportOFXPath;
                Global.gfrmImport.SetImportPath();
                grdQIFDatum.IsEnabled = false;
            }
            Global.gfrmImport.d.SetInput();
            Global.gfrmImport.k.CheckOption();
        }

        /// <summary>
        /// gbQIFFormat is false for the MM choice and true for the TT choice; OnLoad seeds it from
        /// rbQIFTT.
        /// </summary>
        private void rbQIFMM_Checked(object sender, RoutedEventArgs e)
        {
            Global.gbQIFFormat = false;
        }

        private void rbQIFTT_Checked(object sender, RoutedEventArgs e)
        {
            Global.gbQIFFormat = true;
        }

        private void rbCAMT_Checked(object sender, RoutedEventArgs e)
        {
            Global.gFormat = Global.eFormat.CAMT;
            // flag setzen
            Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportCAMTPath;
            Global.gBancoPathFlag_old = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportCAMTPath_old;
            grdQIFDatum.IsEnabled = false;

            SetCommonOptions();
        }

        private void rbDTAUS_Checked(object sender, RoutedEventArgs e)
        {
            Global.gFormat = Global.eFormat.DTAUS;
            // flag setzen
            Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportDTAUSPath;
            grdQIFDatum.IsEnabled = false;

            SetCommonOptions();
        }

        private void rbDTAZV_Checked(object sender, RoutedEventArgs e)
        {
            Global.gFormat = Global.eFormat.DTAZV;
            // flag setzen
            Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportDTAZVPath;
            // Collapses wizard page 5, which CSV (for Zahlung) and XML make visible.
            Global.gfrmImport.wiz.Visible(5, Visibility.Collapsed);
            grdQIFDatum.IsEnabled = false;

            SetCommonOptions();
        }

        private void rbXML_Checked(object sender, RoutedEventArgs e)
        {
            Global.gFormat = Global.eFormat.XML;
            // flag setzen
            Global.gBancoPathFlag = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportXMLPath;
            Global.gBancoPathFlag_old = Mibelix.Banco.Option.MibelixOption.mibelixSettings.ImportCAMTPath_old;
            Global.gfrmImport.wiz.Visible(5, Visibility.Visible);
            grdQIFDatum.IsEnabled = false;

            SetCommonOptions();
        }

        /// <summary>
        /// Shared tail of most format handlers. It refreshes the import path first, then calls
        /// d.SetInput and k.CheckOption, so both read the Global.gFormat and path flag the caller
        /// has just set. An exception in any call is swallowed, and the calls after it are skipped.
        /// </summary>
        private void SetCommonOptions()
        {
            try
            {
                Global.gfrmImport.SetImportPath();
                Global.gfrmImport.d.SetInput();
                Global.gfrmImport.k.CheckOption();
            }
            catch { }
            return;
        }
    }
}
