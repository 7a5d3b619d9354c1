/*
 * Lists the saved exports from Export.GetExporte and lets the user run one with Weiter (Plausi),
 * load one for editing, or delete one. Editing sets Global.gbChangeGespExport, which the Felder,
 * Format and ExportName pages read so they keep the loaded values, and then jumps to wizard page
 * 1. After a deletion the grid and the options on gfrmExport.a are refreshed.
 */
using System.Windows;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Die gespeicherten Exporte: ausführen (Weiter), ändern oder löschen.
    /// </summary>
    public partial class GespExport : MibelixWizardPage
    {
        public GespExport()
        {
            InitializeComponent();
        }

        public void FillGrid()
        {
            lvExporte.ItemsSource = Export.GetExporte();
        }

        /// <summary>
        /// Führt den gespeicherten Export aus; Meldungen nur mit gbVerbose.
        /// </summary>
        public bool DoExport(int ID)
        {
            // gsInfo is shown with an error icon when the export failed, and only if gbVerbose is
            // set and gsInfo is not empty.
            bool bOK = Export.DoGespExport(ID);
            if (Global.gbVerbose && Global.gsInfo != "")
                MessageBox.Show(Global.gsInfo, Global.gName, MessageBoxButton.OK, bOK ? MessageBoxImage.Information : MessageBoxImage.Error);
            // Reset to 0 whether or not the export succeeded.
            Global.gGespID = 0;
            return bOK;
        }

        public override bool OnLoad()
        {
            FillGrid();
            return true;
        }

        public override bool Plausi()
        {
            GespeicherterExport g = lvExporte.SelectedItem as GespeicherterExport;
            if (g == null)
            {
                MessageBox.Show("Bitte wählen Sie einen gespeicherten Export aus.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // A failed export returns false, just as the missing selection does.
            return DoExport(g.ID);
        }

        /// <summary>
        /// Lädt den Export in die Seiten seiner Art; "Neuer Export" auf der letzten Seite speichert ihn
        /// unter seiner ID.
        /// </summary>
        private void btnAendern_Click(object sender, RoutedEventArgs e)
        {
            GespeicherterExport g = lvExporte.SelectedItem as GespeicherterExport;
            // Without a selection, or when loading fails, nothing changes.
            if (g == null || !Export.LoadExport(g.ID)) return;
            Global.gbChangeGespExport = true;
            // The selection page is set to Global.gExport before page 1 is shown.
            Global.gfrmExport.s.SelectExport(Global.gExport);
            Global.gfrmExport.wiz.ShowPage(1);
        }

        private void btnLoeschen_Click(object sender, RoutedEventArgs e)
        {
            GespeicherterExport g = lvExporte.SelectedItem as GespeicherterExport;
            if (g == null) return;
            // Anything but Yes cancels the deletion.
            if (MessageBox.Show("Möchten Sie den Export '" + g.Name + "' wirklich löschen?", Global.gName, MessageBoxButton.YesNo) != MessageBoxResult.Yes) return;
            Export.DeleteExport(g.ID);
            FillGrid();
            Global.gfrmExport.a.SetOptions();
        }
    }
}
