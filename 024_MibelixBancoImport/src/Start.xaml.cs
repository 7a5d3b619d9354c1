/*
 * First wizard page, where the user picks what to import. Each import-type radio button stores its
 * choice in Global.gImport and, once Global.gfrmImport exists, calls its SetImport so the rest of
 * the wizard can adapt to the new type. Each info image opens a message box describing the sources
 * and file formats for one type. The page keeps no state of its own, and OnLoad and Plausi accept
 * unconditionally.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Import
{
    /// <summary>
    /// Interaction logic for Start.xaml
    /// </summary>
    public partial class Start : MibelixWizardPage
    {
        public Start()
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
        /// Nothing to prepare; the type is already held in Global.gImport by whichever radio
        /// handler last fired.
        /// </summary>
        public override bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Never blocks moving on from this page.
        /// </summary>
        public override bool Plausi()
        {
            return true;
        }

        /// <summary>
        /// Each type handler writes Global.gImport before calling SetImport, so SetImport sees the
        /// new type.
        /// </summary>
        private void rbUms_Checked(object sender, RoutedEventArgs e)
        {
            Global.gImport = Global.eImport.Umsätze;
            // The null check lets the handler run before the import window is assigned; in that
            // case only Global.gImport changes.
            if (Global.gfrmImport != null)
                Global.gfrmImport.SetImport();
        }

        private void rbEmpf_Checked(object sender, RoutedEventArgs e)
        {
            Global.gImport = Global.eImport.Empfänger;
            if (Global.gfrmImport != null)
                Global.gfrmImport.SetImport();
        }

        private void rbMandat_Checked(object sender, RoutedEventArgs e)
        {
            Global.gImport = Global.eImport.Mandat;
            if (Global.gfrmImport != null)
                Global.gfrmImport.SetImport();
        }

        /// <summary>
        /// Zahlung is the type for which Format shows DTAZV and XML and shows wizard page 5 for
        /// CSV.
        /// </summary>
        private void rbZahlungen_Checked(object sender, RoutedEventArgs e)
        {
            Global.gImport = Global.eImport.Zahlung;
            if (Global.gfrmImport != null)
                Global.gfrmImport.SetImport();
        }

        /// <summary>
        /// For Kategorien, Format offers QIF and CSV, matching the formats named in imgKat's text.
        /// </summary>
        private void rbKat_Checked(object sender, RoutedEventArgs e)
        {
            Global.gImport = Global.eImport.Kategorien;
            if (Global.gfrmImport != null)
                Global.gfrmImport.SetImport();
        }

        /// <summary>
        /// With OPOS, Format leaves CSV as the only file format.
        /// </summary>
        private void rbOPOS_Checked(object sender, RoutedEventArgs e)
        {
            Global.gImport = Global.eImport.OPOS;
            if (Global.gfrmImport != null)
                Global.gfrmImport.SetImport();
        }

        /// <summary>
        /// Info images react on MouseUp and only show a text; they do not change the selected
        /// import type.
        /// </summary>
        private void imgUms_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Umsätze sind importierbar aus einem MIBELIX-BanCo Umsatz-Export, aus einer anderen Homebankingsoftware oder aus einer Tabellenkalkulation (Microsoft Excel, Open Office, wenn das korrekte Format vorliegt)." + Environment.NewLine + Environment.NewLine +
                            "Angeboten werden die Formate: *.csv (getrennt mit Semikolon, Komma oder Tabulator), *.qif (Quicken), *.sta (SWIFT MT940) oder *.xml.", "Umsätze importieren", MessageBoxButton.OK);
        }

        private void imgEmpf_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Empfänger/Zahlungspflichtige sind importierbar aus einem MIBELIX-BanCo Empfänger-Export, aus einer anderen Homebankingsoftware oder aus einer Tabellenkalkulation (Microsoft Excel, Open Office, wenn das korrekte Format vorliegt)." + Environment.NewLine + Environment.NewLine +
                            "Angeboten wird das Format *.csv (getrennt mit Semikolon, Komma oder Tabulator). ", "Empfänger/Zahlungspflichtige importieren", MessageBoxButton.OK);
        }

        private void imgMandat_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The text warns that matching mandate references to existing recipients needs the
            // recipient name exactly as stored.
            MessageBox.Show("Über „Mandatsreferenz vorhandener Empfänger“ importieren Sie Mandatsreferenzen in bereits in MIBELIX-BanCo bestehende Empfängerdaten. " +
                "Die Zuordnung kann nur dann korrekt erfolgen, wenn in der Importdatei der Empfängername wie in MIBELIX-BanCo angegeben ist."
                + Environment.NewLine + Environment.NewLine +
                "Angeboten wird das Format *.csv (getrennt mit Semikolon, Komma oder Tabulator). ", "Mandatsreferenzen importieren", MessageBoxButton.OK);
        }

        private void imgZahl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Über „Zahlungen“ importieren Sie Zahlungsdaten aus Buchhaltungsprogrammen oder aus einer  Tabellenkalkulation (Microsoft Excel, Open Office, wenn das korrekte Format vorliegt)." + Environment.NewLine + Environment.NewLine +
                            "Angeboten werden die Formate *.xml und *.csv (getrennt mit Semikolon, Komma oder Tabulator).", "Zahlungen importieren", MessageBoxButton.OK);
        }

        private void imgKat_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Umsatz-Kategorien importieren Sie aus einem MIBELIX-BanCo Kategorie-Export für den Austausch von einem MIBELIX-BanCo Benutzer zu einem anderen, aus einer anderen Homebankingsoftware oder aus einer Tabellenkalkulation (Microsoft Excel, Open Office, wenn das korrekte Format vorliegt)." + Environment.NewLine + Environment.NewLine +
                            "Angeboten werden die Formate *.qif und *.csv (getrennt mit Semikolon, Komma oder Tabulator).", "Umsatz-Kategorien importieren", MessageBoxButton.OK);
        }

        private void imgOPOS_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The text ties this import to the Business version, but nothing on this page checks
            // which version is running.
            MessageBox.Show("Über „Offene Posten“ importieren Sie in der Business-Version „Geplante Zahlungen“ aus Buchhaltungsprogrammen oder aus einer  Tabellenkalkulation (Microsoft Excel, Open Office, wenn das korrekte Format vorliegt)." + Environment.NewLine + Environment.NewLine +
                            "Angeboten wird das Format *.csv (getrennt mit Semikolon, Komma oder Tabulator). ", "Offene Posten importieren", MessageBoxButton.OK);
        }
    }
}
