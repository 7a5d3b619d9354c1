using System.Windows;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Auswahl der Konten: für den Depot-Export die Depots, sonst die Konten mit Umsätzen.
    /// </summary>
    public partial class Konto : MibelixWizardPage
    {
        public Konto()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Füllt die Liste; gewählt sind die Konten aus Global.gKontoIDs, ist keins davon dabei, alle.
        /// </summary>
        public void FillKontoGrid()
        {
            mibelixKontoTyp filter = Global.gExport == Global.eExport.Depot ?
                mibelixKontoTyp.mibelixKontoDepot | mibelixKontoTyp.mibelixKontoDepotOffline : mibelixKontoTyp.Umsätze;
            lstKonten.Items.Clear();
            foreach (KontoDaten k in Global.gKonten.Items)
                if ((k.KontoTyp & filter) != 0) lstKonten.Items.Add(k);
            foreach (KontoDaten k in lstKonten.Items)
                if (Global.gKontoIDs.Contains(k.KontoID)) lstKonten.SelectedItems.Add(k);
            if (lstKonten.SelectedItems.Count == 0) lstKonten.SelectAll();
        }

        /// <summary>
        /// Zeigt die Auswahl aus Global (auch die eines geladenen gespeicherten Exports).
        /// </summary>
        public override bool OnLoad()
        {
            FillKontoGrid();
            return true;
        }

        public override bool Plausi()
        {
            if (lstKonten.SelectedItems.Count < 1)
            {
                MessageBox.Show("Bitte wählen Sie mindestens ein Konto aus.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            Global.gKontoIDs.Clear();
            foreach (KontoDaten k in lstKonten.Items)
                if (lstKonten.SelectedItems.Contains(k)) Global.gKontoIDs.Add(k.KontoID);
            return true;
        }

        private void btnAlle_Click(object sender, RoutedEventArgs e)
        {
            lstKonten.SelectAll();
        }

        private void btnKeine_Click(object sender, RoutedEventArgs e)
        {
            lstKonten.UnselectAll();
        }
    }
}
