/*
 * The first wizard page picks what is exported. Each export radio button funnels into SetExport.
 * SetExport writes the export kind, the data kind and the path setting into Global. It then has
 * the main form (Global.gfrmExport) recompute the path, file name and pages. EnableExports
 * switches off the non-basic choices, and SelectExport checks the button that matches a loaded
 * saved export. Both must run after InitializeComponent, because they touch the radio buttons.
 */
using System.Windows;
using Mibelix.Banco.Option;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Erste Seite: was exportiert wird. Jede Wahl setzt Global.gExport, gDaten und den Pfad-Schlüssel
    /// und lässt die Hauptmaske Datei und Seiten anpassen.
    /// </summary>
    public partial class Start : MibelixWizardPage
    {
        public Start()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In der Basis-Version gibt es nur Umsätze, Empfänger, Kategorien und gespeicherte Exporte.
        /// </summary>
        public void EnableExports()
        {
            // Only Depot, TAN list, ADO, Access and Auto depend on the basic flag. Umsätze,
            // Empfänger, Kategorien and Gespeichert stay enabled in every case.
            bool b = !Global.gbBasis;
            rbDepot.IsEnabled = b;
            rbTAN.IsEnabled = b;
            rbADO.IsEnabled = b;
            rbAccess.IsEnabled = b;
            rbAuto.IsEnabled = b;
        }

        /// <summary>
        /// Wählt die Art eines geladenen gespeicherten Exports; die Seiten zeigen dann dessen Werte.
        /// </summary>
        public void SelectExport(Global.eExport e)
        {
            // Checking a button raises its Checked handler, so the matching SetExport runs as a
            // side effect. Umsätze, Gespeichert and Auto all fall to the default and select rbUms.
            // A saved export of kind Auto therefore opens as a transaction export.
            switch (e)
            {
                case Global.eExport.Empfänger: rbEmpf.IsChecked = true; break;
                case Global.eExport.Depot: rbDepot.IsChecked = true; break;
                case Global.eExport.Kategorien: rbKat.IsChecked = true; break;
                case Global.eExport.TANListe: rbTAN.IsChecked = true; break;
                case Global.eExport.ADO: rbADO.IsChecked = true; break;
                case Global.eExport.Access: rbAccess.IsChecked = true; break;
                default: rbUms.IsChecked = true; break;
            }
        }

        /// <summary>
        /// Beim Ändern eines gespeicherten Exports bleiben dessen Format und Datei.
        /// </summary>
        private void SetExport(Global.eExport e, Global.eDaten d, MibelixOption.mibelixSettings flag)
        {
            Global.gExport = e;
            Global.gDaten = d;
            // Without the main form only gExport and gDaten change. Format, path flag and file
            // name are left alone, so handlers that fire during InitializeComponent do nothing
            // else.
            if (Global.gfrmExport == null) return;
            string sDatei = Global.gDateiname;
            // A fresh choice always starts from CSV. While a saved export is being changed, its
            // stored format survives the switch.
            if (!Global.gbChangeGespExport) Global.gFormat = Global.eFormat.CSV;
            // The flag is set before SetExportPath is called, so the path is computed for the new
            // export kind.
            Global.gBancoPathFlag = flag;
            Global.gfrmExport.SetExportPath();
            if (e == Global.eExport.TANListe)
            {
                Global.gFilter = "Textdateien (*.txt)|*.txt|" + "Alle Dateien (*.*)|*.*";
                Global.gDefaultExtension = ".txt";
                Global.gDateiname = Global.gsPathImEx + "TANListe.txt";
            }
            if (Global.gbChangeGespExport) Global.gDateiname = sDatei;
            // The chosen name is copied into the main form's dialog field. The file picker then
            // opens on the same file the export will write.
            Global.gfrmExport.d.Filename = Global.gDateiname;
            Global.gfrmExport.SetExport();
        }

        private void rbUms_Checked(object sender, RoutedEventArgs e)
        {
            SetExport(Global.eExport.Umsätze, Global.eDaten.dUMS, MibelixOption.mibelixSettings.Tab_Export_Datei);
        }

        private void rbEmpf_Checked(object sender, RoutedEventArgs e)
        {
            SetExport(Global.eExport.Empfänger, Global.eDaten.dEMP, MibelixOption.mibelixSettings.Tab_Export_Datei);
        }

        private void rbDepot_Checked(object sender, RoutedEventArgs e)
        {
            SetExport(Global.eExport.Depot, Global.eDaten.dDEP, MibelixOption.mibelixSettings.Tab_Depot_Datei);
        }

        private void rbKat_Checked(object sender, RoutedEventArgs e)
        {
            SetExport(Global.eExport.Kategorien, Global.eDaten.dKAT, MibelixOption.mibelixSettings.Tab_Export_Datei);
        }

        private void rbTAN_Checked(object sender, RoutedEventArgs e)
        {
            SetExport(Global.eExport.TANListe, Global.eDaten.dTAN, MibelixOption.mibelixSettings.mibelixSetExPathTAN);
        }

        private void rbADO_Checked(object sender, RoutedEventArgs e)
        {
            SetExport(Global.eExport.ADO, Global.eDaten.dUMS, MibelixOption.mibelixSettings.Tab_ADB_Datei);
        }

        private void rbAccess_Checked(object sender, RoutedEventArgs e)
        {
            SetExport(Global.eExport.Access, Global.eDaten.dUMS, MibelixOption.mibelixSettings.Tab_ADOX_Datei);
        }

        private void rbGesp_Checked(object sender, RoutedEventArgs e)
        {
            // Here SetExport is bypassed on purpose. Data kind, format, path flag and file name
            // keep their previous values, and only the main form is told to switch pages.
            Global.gExport = Global.eExport.Gespeichert;
            if (Global.gfrmExport != null) Global.gfrmExport.SetExport();
        }

        private void rbAuto_Checked(object sender, RoutedEventArgs e)
        {
            Global.gExport = Global.eExport.Auto;
            if (Global.gfrmExport != null) Global.gfrmExport.SetExport();
        }
    }
}
