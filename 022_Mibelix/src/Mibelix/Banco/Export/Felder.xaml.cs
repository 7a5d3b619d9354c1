/*
 * Lets the user choose which fields a CSV or Excel export writes and in what order, using two list
 * boxes: lstFelder holds the unchosen fields in index order and lstAuswahl the chosen ones in
 * output order. Each item carries its field index in Tag. FillFelder takes the selection from
 * Global.gFelder while a saved export is being changed, and otherwise from the ini. OnLoad
 * rebuilds only when the export kind changed or a saved export is being edited, so manual moves
 * survive paging back and forth. Plausi writes the chosen order to Global.gFelder and the ini.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Option;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Auswahl und Reihenfolge der exportierten Felder (CSV und Excel). Die Wahl je Exportart
    /// steht im Abschnitt EXP_SECTION_FELD als Liste der Feldnummern.
    /// </summary>
    public partial class Felder : MibelixWizardPage
    {
        /// <summary>
        /// Export kind the lists were last filled for. It starts at -1 so that, unless
        /// Global.gExport has that value, the first OnLoad fills the lists.
        /// </summary>
        private Global.eExport mExport = (Global.eExport)(-1);

        public Felder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Füllt beide Listen für die aktuelle Exportart: gewählt sind die gespeicherten Felder (beim
        /// Ändern eines gespeicherten Exports dessen Felder), ohne Angabe alle.
        /// </summary>
        public void FillFelder()
        {
            mExport = Global.gExport;
            string[] namen = Export.Felder(Global.gExport);
            List<int> wahl = Global.gFelder;
            if (!Global.gbChangeGespExport)
            {
                wahl = new List<int>();
                // The ini value is a comma-separated list of field numbers. Entries that fail to
                // parse, fall outside the name array or repeat are dropped; e.g. "2,x,0,2,9" with
                // five names gives [2, 0].
                foreach (string s in MibelixOption.ReadIni(Constants.EXP_SECTION_FELD, Export.FelderSchluessel(Global.gExport), false).Split(','))
                {
                    int i;
                    if (int.TryParse(s, out i) && i >= 0 && i < namen.Length && !wahl.Contains(i)) wahl.Add(i);
                }
            }
            // An empty selection (nothing stored, nothing valid, or a saved export with no fields)
            // means all fields in natural order.
            if (wahl.Count == 0) wahl = Enumerable.Range(0, namen.Length).ToList();
            lstFelder.Items.Clear();
            lstAuswahl.Items.Clear();
            // Chosen fields keep the order of wahl. The bound check matters for Global.gFelder
            // from a saved export, which is not filtered above.
            foreach (int i in wahl.Where(i => i < namen.Length)) lstAuswahl.Items.Add(Item(namen, i));
            for (int i = 0; i < namen.Length; i++)
                if (!wahl.Contains(i)) lstFelder.Items.Add(Item(namen, i));
        }

        public override bool OnLoad()
        {
            if (mExport != Global.gExport || Global.gbChangeGespExport) FillFelder();
            return true;
        }

        public override bool Plausi()
        {
            if (lstAuswahl.Items.Count < 1)
            {
                MessageBox.Show("Bitte wählen Sie mindestens ein Feld aus.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            // Tag holds the field index set by Item, so the list order becomes the export column
            // order, e.g. [3, 0, 5].
            Global.gFelder = lstAuswahl.Items.Cast<ListBoxItem>().Select(x => (int)x.Tag).ToList();
            MibelixOption.WriteIni(Constants.EXP_SECTION_FELD, Export.FelderSchluessel(Global.gExport), string.Join(",", Global.gFelder), false);
            return true;
        }

        private static ListBoxItem Item(string[] namen, int i)
        {
            return new ListBoxItem { Content = namen[i], Tag = i };
        }

        /// <summary>
        /// The moved item is appended at the end of the target list and selected there.
        /// </summary>
        private static void Verschiebe(ListBox von, ListBox nach)
        {
            ListBoxItem x = von.SelectedItem as ListBoxItem;
            if (x == null) return;
            von.Items.Remove(x);
            nach.Items.Add(x);
            nach.SelectedItem = x;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            Verschiebe(lstFelder, lstAuswahl);
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            Verschiebe(lstAuswahl, lstFelder);
        }

        private void Rueck(int d)
        {
            int i = lstAuswahl.SelectedIndex;
            // Nothing happens with no selection or when the move would pass either end, e.g. i = 0
            // with d = -1.
            if (i < 0 || i + d < 0 || i + d >= lstAuswahl.Items.Count) return;
            object x = lstAuswahl.Items[i];
            lstAuswahl.Items.RemoveAt(i);
            lstAuswahl.Items.Insert(i + d, x);
            lstAuswahl.SelectedIndex = i + d;
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            Rueck(-1);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            Rueck(1);
        }
    }
}
