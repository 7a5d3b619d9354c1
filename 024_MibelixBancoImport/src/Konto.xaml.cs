using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Import
{
    /// <summary>
    /// Interaction logic for Konto.xaml
    /// </summary>
    public partial class Konto : MibelixWizardPage
    {
        public Konto()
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
        /// For payments no choice is preset here; CheckOption sets the radio buttons once the file
        /// format is known.
        /// </summary>
        public override bool OnLoad()
        {
            // Als Vorgabe setzen wir "Vorhandenens Konto", außer bei Zahlungen
            // Hier setzen wir im Format "Auto"
            if (Global.gImport != Global.eImport.Zahlung)
                rbKonto.IsChecked = true;

            return true;
        }

        public override bool Plausi()
        {
            // Stores the manual/automatic choice for the import run; GetKontoID reads the radio
            // button directly instead.
            Global.gbAutoKonto = (bool)rbAutoKonto.IsChecked;
            return true;
        }

        /// <summary>
        /// Fills the account list and preselects the current account (Global.gKontoID), falling
        /// back to the first entry.
        /// </summary>
        public void FillKontoGrid()
        {
            // Only these four account types are listed, and only accounts with write rights.
            // Accounts outside this list can never be chosen or matched automatically.
            Procs.mibelixKontoTyp Kontenarten = (Procs.mibelixKontoTyp)0;
            // Die aktuelle Programmversion kann nur Konten anzeigen, die auch im Programm geöffnet wurden. Bausparverträge werden daher auch nicht angezeigt.
            Kontenarten = Procs.mibelixKontoTyp.alfkontoTyp_Girokonto | Procs.mibelixKontoTyp.alfkontoTyp_Sparbuch | Procs.mibelixKontoTyp.alfkontoTyp_Kreditkarte | Procs.mibelixKontoTyp.alfkontoTyp_Kreditkonto;

            //Kontenauswahl im Combobox vorbereiten. Wenn es welche gibt
            Global.gKonten.Anzeige(cboKonto, false, Kontenarten, Mibelix.Banco.Option.MibelixOption.mibelixRights.Write);
            // With no accounts the combobox stays without a selection, and manual mode in
            // GetKontoID then returns 0.
            if (cboKonto.Items.Count > 0)
            {
                // Es gibt Konten, also die Aktuelle Markierung anzeigen, oder Default-Konten
                if (Global.gKontoID != 0)
                {
                    Procs.KontoDaten kd = (Procs.KontoDaten) cboKonto.Items[0];
                    for (int i = 0; i < cboKonto.Items.Count; i++)
                    {
                        kd = (Procs.KontoDaten) cboKonto.Items[i];
                        if (kd.KontoID == Global.gKontoID)
                        {
                            cboKonto.SelectedItem = cboKonto.Items[i];
                            return;
                        }
                    }
                }
                // Keine gültige Vorbelgung des Konto-Umsatzes
                cboKonto.SelectedIndex = 0;
            }
            return;
        }

        /// <summary>
        /// Runs after every format change. Only payments in DTAUS or XML and transactions in MT940
        /// offer automatic account detection; every other combination is forced to the manual
        /// choice.
        /// </summary>
        public void CheckOption()
        {
            //Konto prüfen, wenn Dateiformat verändert wird
            if (Global.gImport == Global.eImport.Zahlung && (Global.gFormat == Global.eFormat.DTAUS || Global.gFormat == Global.eFormat.XML))
            {
                // Konto muss automatisch bestimmt werden.
                rbKonto.Visibility = Visibility.Visible;
                rbAutoKonto.Visibility = Visibility.Visible;
                cboKonto.Margin = new Thickness(76, 60, 30, 0);
                if (Global.gFormat == Global.eFormat.XML)
                    rbAutoKonto.Content = "Konto automatisch aus XML-Datei erkennen (nur Business-Version)";
                else
                    rbAutoKonto.Content = "Konto automatisch aus DTA-Datei erkennen (nur Business-Version)";
            }
            else if (Global.gImport == Global.eImport.Umsätze && Global.gFormat == Global.eFormat.MT940)
            {
                // Konto muss automatisch bestimmt werden.
                rbKonto.Visibility = Visibility.Visible;
                rbAutoKonto.Visibility = Visibility.Visible;
                cboKonto.Margin = new Thickness(76, 60, 30, 0);
                rbAutoKonto.Content = "Konto automatisch aus MT940-Datei erkennen (nur Business-Version)";
            }
            else
            {
                // Konto muss nicht automatisch bestimmt werden, also das Konto aus der manuell gesetzten Konto-Auswahl schon im Konto-Tab bestimmen.
                rbAutoKonto.Visibility = Visibility.Hidden;
                rbKonto.Visibility = Visibility.Hidden;
                cboKonto.Margin = new Thickness(60, 60, 30, 0);
                // Checking rbKonto keeps a hidden automatic option from staying selected, so
                // GetKontoID takes the combobox branch.
                rbKonto.IsChecked = true;
            }
        }

        /// <summary>
        /// Returns the target account ID, or 0 when nothing matches or nothing is selected. In
        /// automatic mode sBIC and sIBAN may also carry a bank code and an account number.
        /// </summary>
        public int GetKontoID(string sBIC, string sIBAN)
        {
            //die Kontoid suchen
            if (((bool)rbAutoKonto.IsChecked))
            {
                int i;
                Procs.KontoDaten kd = null;
                for (i = 0; i < cboKonto.Items.Count; i++)
                {
                    kd = (Procs.KontoDaten)cboKonto.Items[i];
                    // A value longer than 12 characters is compared as an IBAN. Both branches
                    // return on an IBAN match alone, so the BIC never decides. Shorter values are
                    // a bank code and account number; 11 or 12 characters lose their last two,
                    // e.g. "123456789012" becomes "1234567890". After that the value is 10 or
                    // fewer characters, so the later loop passes leave it unchanged.
                    if (sIBAN.Length > 12)
                    {
                        //Konto mit IBAN?
                        if (kd.BIC == sBIC && kd.IBAN == sIBAN)
                            return kd.KontoID;
                        else if (kd.IBAN == sIBAN)
                            return kd.KontoID;
                    }
                    else
                    {
                        //Konto ohne IBAN?
                        //Sonderfall 930 wird der Blz 8 Stellig.
                        //letzte zwei Zeichen im Konto-Import weg
                        if (sIBAN.Length > 10)
                            sIBAN = sIBAN.Substring(0, sIBAN.Length - 2);
                        // In this branch sBIC is compared against the bank code field, not a BIC.
                        if (kd.BLZ_Konto == sBIC && kd.KontoNummer == sIBAN)
                            return kd.KontoID;
                    }
                }
            }
            else
            {
                //Konto aus Konten-Combobox
                if (this.cboKonto.SelectedIndex < 0)
                    return 0;
                //versuchen, das ausgewählte Konto zu bermen.
                Procs.KontoDaten kd = (Procs.KontoDaten)this.cboKonto.SelectedItem;
                return kd.KontoID;
            }
            return 0;
        }

        private void cboKonto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Shows the selected account's currency on the import window.
            Procs.KontoDaten kd = (Procs.KontoDaten)this.cboKonto.SelectedItem;
            // Import-Window
            Global.gfrmImport.o.lblWaeh.Content = kd.KontoWährung;
        }
    }
}
