/*
 * Builds the payment options page. ShowOptions fills the optZah table with flag checkboxes, adding
 * the expert-only ones just in expert mode. It also loads two checkbox-and-text pairs that sit
 * outside the table. SaveOptions writes the table through optZah.Save, then stores those pairs
 * directly as two flags and two settings. The spZahlungErstellen panel is shown only in expert
 * mode, and setting Expert rebuilds the page from stored values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Interaction logic for Zahlung.xaml
    /// </summary>
    public partial class Zahlung : MibelixWizardPage
    {
        public Zahlung(bool Expert)
        {
            InitializeComponent();
            mExpert = Expert;
            ShowOptions();
        }

        private bool mExpert = false;

        /// <summary>
        /// The property can only be set. Assigning it rebuilds the list and reloads both pairs from
        /// the store, which replaces unsaved changes.
        /// </summary>
        public bool Expert
        {
            set
            {
                mExpert = value;
                ShowOptions();
            }
        }

        public Grid GetGrid()
        {
            return grd;
        }

        #region MibelixWizardPage Member

        public override bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Returns true without checking the two text fields, so any text is accepted for the two
        /// settings.
        /// </summary>
        public override bool Plausi()
        {
            return true;
        }

        #endregion

        #region Spezial

        public void SaveOptions()
        {
            optZah.Save();
            // These checkboxes are plain CheckBoxes, not OptionControls, so optZah.Save does not
            // reach them and they must be written here.
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgUmsZahlVWZHinzu, chkZahlVwz.IsChecked.Value);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgUmsZahlBetragAb, chkZahlBetrag.IsChecked.Value);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetUmsZahlVWZHinzu, txtZahlVwz.Text);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetUmsZahlBetragAb, txtZahlBetrag.Text);
        }

        private void ShowOptions()
        {
            optZah.Clear();
            optZah.AddHeader("Allgemeine Zahlungs-Optionen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgZahlUseDefaultKonto, "Bei neuem Einzelauftrag aktives Konto vorschlagen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgZahlNeuStop, "Neue Zahlung mit Status 'gesperrt' anlegen", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgZahlAutoEPay, "E.Pay: Beim Aufruf von 'Einzelaufträge' prüfen, ob Kontodaten in der Zwischenablage");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgZahlSkontoInVwz, "Bei Skonto-Abzug Hinweis in VWZ-Zeile einfügen (ab Profi-Version)", true);

            optZah.AddHeader("Anzeigen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgZahlShowCtrlWin, "Kontrollfenster zur Bestätigung von Zahlungen anzeigen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgZahlShowOfflineWin, "Bestätigungsfenster bei Offline-Zahlungen anzeigen", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgSammelWiederkFaellig, "Hinweis anzeigen, wenn wiederkehrende Zahlungen fällig sind", true);

            optZah.AddHeader("Empfänger / Vorlagen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgZahlAutoComplete, "Autovervollständigen bei Empfänger-Daten");

            // These values are reloaded on every rebuild, whatever the expert mode.
            chkZahlVwz.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgUmsZahlVWZHinzu);
            chkZahlBetrag.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgUmsZahlBetragAb);
            txtZahlVwz.Text = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetUmsZahlVWZHinzu);
            txtZahlBetrag.Text = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetUmsZahlBetragAb);

            // Collapsed rather than Hidden, so the panel takes no layout space outside expert
            // mode.
            if (mExpert)
                spZahlungErstellen.Visibility = System.Windows.Visibility.Visible;
            else
                spZahlungErstellen.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void AddOption(MibelixOption.mibelixFlags flag, string Text, bool OnlyExpert)
        {
            if (!OnlyExpert || mExpert)
            {
                OptionControl optCtrl = new OptionControl(flag, Text);
                optZah.Add(optCtrl);
            }
        }

        private void AddOption(MibelixOption.mibelixFlags flag, string Text)
        {
            AddOption(flag, Text, false);
        }
        #endregion

    }
}
