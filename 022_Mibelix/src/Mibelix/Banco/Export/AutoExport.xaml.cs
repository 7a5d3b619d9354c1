/*
 * Wizard page that shows and stores the automatic Access backup settings and picks which saved
 * export runs automatically and which runs immediately. OnLoad fills the check boxes, the backup
 * path and both combo boxes from the options and the saved exports. The save button writes the
 * options back, passes the two chosen IDs to Export.SetAutoExport and refills the grid of
 * Global.gfrmExport.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using Mibelix.Banco.Option;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Konfiguration: automatische Access-Sicherung und welcher gespeicherte Export automatisch
    /// bzw. als Sofort-Export läuft.
    /// </summary>
    public partial class AutoExport : MibelixWizardPage
    {
        /// <summary>
        /// Placeholder at the top of both combo boxes; its ID 0 is what the save button passes on
        /// when no export is chosen.
        /// </summary>
        private static readonly GespeicherterExport Keiner = new GespeicherterExport { ID = 0, Name = "(keiner)" };

        public AutoExport()
        {
            InitializeComponent();
        }

        public void SetOptions()
        {
            chkAutoADO.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgExAutoADO);
            chkPrgEnd.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgExAutoPrgEnd);
            txtADODatei.Text = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetExADOAutoPath);

            List<GespeicherterExport> l = Export.GetExporte();
            // Both combo boxes share this one list, so the single inserted placeholder shows in
            // both.
            l.Insert(0, Keiner);
            cboAuto.ItemsSource = l;
            cboSofort.ItemsSource = l;
            // A record of the combined auto-and-immediate type counts for both boxes. With several
            // matches the first in title order wins, and with none the placeholder is selected.
            cboAuto.SelectedItem = l.FirstOrDefault(x => x.Typ == Constants.DAT_TYP_EXP_AUTO || x.Typ == Constants.DAT_TYP_EXP_AUTO_SOFORT) ?? Keiner;
            cboSofort.SelectedItem = l.FirstOrDefault(x => x.Typ == Constants.DAT_TYP_EXP_SOFORT || x.Typ == Constants.DAT_TYP_EXP_AUTO_SOFORT) ?? Keiner;
        }

        public override bool OnLoad()
        {
            SetOptions();
            return true;
        }

        private void btnSpeichern_Click(object sender, RoutedEventArgs e)
        {
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgExAutoADO, chkAutoADO.IsChecked == true);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgExAutoPrgEnd, chkPrgEnd.IsChecked == true);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetExADOAutoPath, txtADODatei.Text.Trim());
            GespeicherterExport a = cboAuto.SelectedItem as GespeicherterExport;
            GespeicherterExport s = cboSofort.SelectedItem as GespeicherterExport;
            // A null selection is treated like the placeholder and sends ID 0.
            Export.SetAutoExport(a == null ? 0 : a.ID, s == null ? 0 : s.ID);
            Global.gfrmExport.g.FillGrid();
            MessageBox.Show("Die Einstellungen wurden gespeichert.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void btnADODatei_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "ADO-Datenbank (*.mdb)|*.mdb";
            dlg.DefaultExt = ".mdb";
            dlg.FileName = txtADODatei.Text;
            // The text box only changes when the dialog is confirmed; on cancel the typed path
            // stays.
            if (dlg.ShowDialog() == true) txtADODatei.Text = dlg.FileName;
        }
    }
}
