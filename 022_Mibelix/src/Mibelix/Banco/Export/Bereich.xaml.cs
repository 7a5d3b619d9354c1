/*
 * Wizard page for the date range of exported transactions: all, a from-to period, or the last N
 * days. OnLoad copies the current range from Global into the controls. Plausi checks only the
 * selected mode and writes everything back to Global before the wizard moves on.
 */
using System;
using System.Windows;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Zeitraum der Umsätze: alle, von-bis oder die letzten Tage (für gespeicherte Exporte, die
    /// später wieder laufen).
    /// </summary>
    public partial class Bereich : MibelixWizardPage
    {
        public Bereich()
        {
            InitializeComponent();
        }

        public override bool OnLoad()
        {
            rbAlle.IsChecked = Global.gBereich == Global.eBereich.Alle;
            rbZeitraum.IsChecked = Global.gBereich == Global.eBereich.Zeitraum;
            rbTage.IsChecked = Global.gBereich == Global.eBereich.Tage;
            dpVon.SelectedDate = Global.gVon;
            dpBis.SelectedDate = Global.gBis;
            txtTage.Text = Global.gTage.ToString();
            return true;
        }

        public override bool Plausi()
        {
            int iTage = 0;
            // The period mode is blocked by a missing date or by a from-date later than the
            // to-date.
            if (rbZeitraum.IsChecked == true && (dpVon.SelectedDate == null || dpBis.SelectedDate == null || dpVon.SelectedDate > dpBis.SelectedDate))
            {
                MessageBox.Show("Bitte geben Sie einen gültigen Zeitraum an.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // iTage stays 0 unless the days mode is selected, so text in the days box cannot block
            // the other modes.
            if (rbTage.IsChecked == true && (!int.TryParse(txtTage.Text, out iTage) || iTage < 1))
            {
                MessageBox.Show("Bitte geben Sie die Anzahl der Tage an.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            if (rbZeitraum.IsChecked == true) Global.gBereich = Global.eBereich.Zeitraum;
            else if (rbTage.IsChecked == true) Global.gBereich = Global.eBereich.Tage;
            else Global.gBereich = Global.eBereich.Alle;
            // Dates and day count are stored even when their mode is not selected, so they are
            // shown again next time. gTage keeps its old value while iTage is 0.
            if (dpVon.SelectedDate != null) Global.gVon = dpVon.SelectedDate.Value;
            if (dpBis.SelectedDate != null) Global.gBis = dpBis.SelectedDate.Value;
            if (iTage > 0) Global.gTage = iTage;
            return true;
        }
    }
}
