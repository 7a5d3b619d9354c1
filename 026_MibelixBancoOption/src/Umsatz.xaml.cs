/*
 * Builds the transaction options page. ShowOptions fills the optUms table with flag checkboxes,
 * adding some only in expert mode. It then moves the row-count selector and two expanders from grd
 * into the table and loads their values from a setting and the ini file. SaveOptions writes
 * everything back: the flag checkboxes through optUms.Save, the display and print column
 * checkboxes as ini keys, and the row count as a setting. Setting Expert rebuilds the whole list
 * from stored values, so edits not yet saved are replaced.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Interaction logic for Umsatz.xaml
    /// </summary>
    public partial class Umsatz : MibelixWizardPage
    {
        public Umsatz(bool Expert)
        {
            InitializeComponent();
            mExpert = Expert;
            ShowOptions();
        }

        private bool mExpert = false;

        public Grid GetGrid()
        {
            return grd;
        }

        #region MibelixWizardPage Member

        public override bool OnLoad()
        {
            return true;
        }

        public override bool Plausi()
        {
            return true;
        }

        #endregion

        #region Spezial
        public bool Expert
        {
            set
            {
                mExpert = value;
                ShowOptions();
            }
        }

        public void SaveOptions()
        {
            optUms.Save();
            SaveAnzSpalte(chkAnzBuch, 2);
            SaveAnzSpalte(chkAnzWert, 3);
            SaveAnzSpalte(chkAnzKate, 4);
            SaveAnzSpalte(chkAnzName, 5);
            SaveAnzSpalte(chkAnzVerw, 6);
            SaveAnzSpalte(chkAnzNoti, 7);
            SaveAnzSpalte(chkAnzBetr, 8);
            SaveAnzSpalte(chkAnzSald, 9);
            SaveDruckSpalte(chkDruBuch, 2);
            SaveDruckSpalte(chkDruWert, 3);
            SaveDruckSpalte(chkDruKate, 4);
            SaveDruckSpalte(chkDruName, 5);
            SaveDruckSpalte(chkDruVerw, 6);
            SaveDruckSpalte(chkDruNoti, 7);
            SaveDruckSpalte(chkDruBetr, 8);
            SaveDruckSpalte(chkDruSald, 9);

            // The combo index is stored with a gap at 1: index 0 saves 0, and any index n above 0
            // saves n+1. For example, index 1 saves 2 and index 4 saves 5. ShowOptions reverses
            // this by subtracting 1.
            int i = cboZeilen.SelectedIndex;
            if (i>0) i++;
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetUmsZeilen, i.ToString());
        }

        private void ShowOptions()
        {            
            // Clearing first also detaches spZeilen and both expanders left over from a previous
            // build, so they can be re-added below.
            optUms.Clear();
            optUms.AddHeader("Umsatz-Abruf");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsNeuShow, "Zeige Fenster 'Neue Umsätze' nach Abruf");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgSaldoCheck, "Automatische Korrekturbuchung, wenn Online-Buchung fehlt", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsReadManual, "Neue Umsätze müssen manuell als gelesen bestätigt werden", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsCheckLas, "Unbekannte Lastschriften automatisch farblich markieren", true);

            optUms.AddHeader("Umsatz-Anzeige");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsMehrzeilig, "Mehrzeilige Anzeige als Standard beim Öffnen der Umsätze", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsShowMT942, "Ungebuchte Umsätze anzeigen (ab Profi-Version)", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsVwzJoin, "Zwei Verwendungszweck-Zeilen in einer Tabellenzeile anzeigen", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsShowOffen, "Umsatzvorschau direkt bei den Umsätzen anzeigen", true,
                MibelixOption.mibelixFunctions.mibelixFunUmsVorschau);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsPayPalShowAll, "PayPal-Umsätze ausführlich anzeigen", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUmsRegelAssAuto, "Regel-Assistent automatisch anzeigen, wenn Kategorie zugewiesen wurde");

            // The removal is needed on the first build because an element can have only one
            // parent; on later rebuilds grd no longer holds it and nothing is removed.
            grd.Children.Remove(spZeilen);
            optUms.AddContainer(spZeilen);
            // A missing or non-numeric setting makes int.Parse throw; the exception is swallowed
            // and the default 3 stays. Values below 0 or above 5 also fall back to 3, which
            // selects index 2. A stored 1 selects index 0, the same as 0.
            int izeilen = 3;
            try
            {
                izeilen = int.Parse(MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetUmsZeilen));
            }
            catch
            { }
            if (izeilen<0)
                izeilen = 3;
            if (izeilen > 5)
                izeilen = 3;
            if (izeilen==0)
                cboZeilen.SelectedIndex = 0;
            else
                cboZeilen.SelectedIndex = izeilen-1;

            grd.Children.Remove(expAnzeige);
            optUms.AddContainer(expAnzeige,-2);
            AnzSpalte(chkAnzBuch, 2);
            AnzSpalte(chkAnzWert, 3);
            AnzSpalte(chkAnzKate, 4);
            AnzSpalte(chkAnzName, 5);
            AnzSpalte(chkAnzVerw, 6);
            AnzSpalte(chkAnzNoti, 7);
            AnzSpalte(chkAnzBetr, 8);
            AnzSpalte(chkAnzSald, 9);

            grd.Children.Remove(expDruck);
            optUms.AddContainer(expDruck,-2);
            DruckSpalte(chkDruBuch, 2);
            DruckSpalte(chkDruWert, 3);
            DruckSpalte(chkDruKate, 4);
            DruckSpalte(chkDruName, 5);
            DruckSpalte(chkDruVerw, 6);
            DruckSpalte(chkDruNoti, 7);
            DruckSpalte(chkDruBetr, 8);
            DruckSpalte(chkDruSald, 9);
        }

        /// <summary>
        /// Options marked OnlyExpert are created only when mExpert is set; all others always
        /// appear.
        /// </summary>
        private void AddOption(MibelixOption.mibelixFlags flag, string Text, bool OnlyExpert)
        {
            if (!OnlyExpert || mExpert)
            {
                OptionControl optCtrl = new OptionControl(flag, Text);
                optUms.Add(optCtrl);
            }
        }

        private void AddOption(MibelixOption.mibelixFlags flag, string Text)
        {
            AddOption(flag, Text, false);
        }

        private void AddOption(MibelixOption.mibelixFlags flag, string Text, bool OnlyExpert, 
            MibelixOption.mibelixFunctions func)
        {
            if (!OnlyExpert || mExpert)
            {
                OptionControl optCtrl;
                if (MibelixOption.IsAllowed(func,false))
                {
                    optCtrl = new OptionControl(flag, Text);
                    optUms.Add(optCtrl);
                }
                else
                {
                    optCtrl = new OptionControl(flag, Text);
                    optUms.Add(optCtrl);
                }
            }
        }

        /// <summary>
        /// Column numbers 2 to 9 become the keys Spalte2 to Spalte9 in the Umsaetze section. A
        /// blank value leaves columns 3 and 7 (chkAnzWert, chkAnzNoti) unchecked and checks the
        /// rest. Otherwise only "0" unchecks, and any other text checks.
        /// </summary>
        private void AnzSpalte(CheckBox chk, int Spalte)
        {
            string set = MibelixOption.ReadIni("Umsaetze", "Spalte" + Spalte.ToString(), false);
            if (string.IsNullOrWhiteSpace(set))
                if ((chk == chkAnzWert) || (chk == chkAnzNoti))
                    set = "0";
            if (set == "0")
                chk.IsChecked = false;
            else
                chk.IsChecked = true;
        }

        /// <summary>
        /// Uses the same rule as AnzSpalte but with DruckSpalte keys, so print columns are stored
        /// independently of display columns. A blank value unchecks chkDruWert and chkDruNoti.
        /// </summary>
        private void DruckSpalte(CheckBox chk, int Spalte)
        {
            string set = MibelixOption.ReadIni("Umsaetze", "DruckSpalte" + Spalte.ToString(), false);
            if (string.IsNullOrWhiteSpace(set))
                if ((chk == chkDruWert) || (chk == chkDruNoti))
                    set = "0";
            if (set == "0")
                chk.IsChecked = false;
            else
                chk.IsChecked = true;
        }

        /// <summary>
        /// Writes "1" for checked and "0" otherwise, which AnzSpalte reads back as checked and
        /// unchecked.
        /// </summary>
        private void SaveAnzSpalte(CheckBox chk, int Spalte)
        {
            string value = "0";
            if (chk.IsChecked.Value)
                value = "1";
            MibelixOption.WriteIni("Umsaetze", "Spalte" + Spalte.ToString(), value, false);
        }

        private void SaveDruckSpalte(CheckBox chk, int Spalte)
        {
            string value = "0";
            if (chk.IsChecked.Value)
                value = "1";
            MibelixOption.WriteIni("Umsaetze", "DruckSpalte" + Spalte.ToString(), value, false);
        }
        #endregion
    }
}
