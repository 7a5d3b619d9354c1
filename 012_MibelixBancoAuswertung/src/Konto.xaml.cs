/*
 * Provides the account-selection page of the evaluation wizard, plus a converter that turns hex
 * colour text into a brush. FillKontoGrid loads the accounts that match the EinAus and Eingang
 * type flags and read rights, and shows each one in the grid as a checked clsKonto. SetKonten
 * restores earlier choices from Global.gAusw. Row clicks and the select-all box then flip the
 * isChecked flags. Plausi writes the checked accounts back into Global.gAusw, so FillKontoGrid
 * must have run before SetKonten and Plausi.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;

using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Auswertung
{
    /// <summary>
    /// Interaction logic for Konto.xaml
    /// </summary>

    public class CellColorConverter : System.Windows.Data.IValueConverter
    {
        // Objekt (string) umzuwandeln in eine Farbe
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo info)
        {
            // Reads the last six characters as hex pairs in the order blue, green, red, so
            // "0000FF" gives R=255, G=0, B=0, a red brush; any earlier characters are ignored.
            try
            {
                System.Windows.Media.Color temp = new System.Windows.Media.Color();
                string Sfarbe = value.ToString();
                int len = Sfarbe.Length;
                int iB;
                int iG;
                int iR;

                iR = int.Parse(Sfarbe.Substring(len - 2), System.Globalization.NumberStyles.HexNumber); ;
                iG = int.Parse(Sfarbe.Substring(len - 4, 2), System.Globalization.NumberStyles.HexNumber); ;
                iB = int.Parse(Sfarbe.Substring(len - 6, 2), System.Globalization.NumberStyles.HexNumber); ;

                temp = System.Windows.Media.Color.FromRgb((byte)iR, (byte)iG, (byte)iB);
                return new SolidColorBrush(temp);
            }
            catch
            {
                // A null value, text shorter than six characters or a non-hex pair all end here,
                // so the cell shows no colour instead of raising an exception.
                return new SolidColorBrush(Colors.Transparent);
            }
        }

        // umgekehrt: nicht unterstützt
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo info)
        {
            throw new NotSupportedException();
        }
    }
   
    public partial class Konto : MibelixWizardPage
    {
        public Konto()
        {
            InitializeComponent();
        }

        /*------------------------------------------*/

        public Grid GetGrid()
        {
            return this.grd;
        }

        /*------------------------------------------*/

        public override bool OnLoad()
        {
            return true;
        }

        /*------------------------------------------*/

        public override bool Plausi()
        {
            // Rebuilds the selection from scratch, so accounts unchecked since the last pass are
            // dropped.
            Global.gAusw.KontenClear();
            foreach (clsKonto konto in grdKonten.Items)
            {
                if (konto.isChecked == true) Global.gAusw.KontoSet(konto);
            }

            if (Global.gAusw.KontoCount == 0)
            {
                System.Windows.MessageBox.Show("Bitte wählen Sie ein Konto aus", Global.WizardTitle);
                return false;
            }
            
            // KontoID encodes the choice: the single account's ID, -1 for all grid accounts, or 0
            // for a partial set. The single-account test comes first, so in a one-row grid KontoID
            // holds that account's ID, not -1.
            if (Global.gAusw.KontoCount == 1)
            {
                Global.gAusw.KontoID = Global.gAusw.KontoGet(0).KontoID;
            }
            else if (Global.gAusw.KontoCount == grdKonten.Items.Count)
            {
                Global.gAusw.KontoID = -1; // alle Konten
            }
            else
            {
                Global.gAusw.KontoID = 0; // mehrere Konten
            }

            return true;
        }

        /*------------------------------------------*/

        public void FillKontoGrid()
        {
            // Both lists are emptied first so repeated calls do not duplicate rows; Anzeige fills
            // the combo box, and the loop below copies from it.
            grdKonten.Items.Clear();
            cboKonto.Items.Clear();
            int i = 0;

            Procs.mibelixKontoTyp iFilter = new Procs.mibelixKontoTyp();
            iFilter = Procs.mibelixKontoTyp.EinAus | Procs.mibelixKontoTyp.Eingang;

            Global.gKonten.Anzeige(cboKonto, false, iFilter, Option.MibelixOption.mibelixRights.Lesen);

            i = 0;

            for (; i < cboKonto.Items.Count; i++)
            {
                Procs.KontoDaten item = (Procs.KontoDaten)cboKonto.Items[i];

                clsKonto konto = new clsKonto
                {
                    isChecked = true,
                    Kontonummer = item.KontoNummer,
                    Kontoname = item.KontoName,
                    KontoID = item.KontoID,
										BankID = item.BankID,
										Waehrung = item.KontoWährung
                };

                // Accounts without a name show their number instead.
                if (konto.Kontoname == "") konto.Kontoname = konto.Kontonummer;
                grdKonten.Items.Add(konto);
            }
        }

        /*------------------------------------------*/

        public void SetKonten()
        {
            chkSelectAll.IsChecked = false;

            // A negative KontoID means all accounts were chosen. Otherwise a row is checked when
            // AuswKonto contains its ID as text, and every row is checked when AuswKonto is null.
            if (Global.gAusw.KontoID < 0)
            {
                chkSelectAll.IsChecked = true;
                chkSelectAll_Click(this, null);
            }
            else // wieder neu setzen
            {
                foreach (clsKonto konto in grdKonten.Items)
                {
									if (Global.gAusw.AuswKonto != null)
									{
										if (Global.gAusw.AuswKonto.Contains(konto.KontoID.ToString()))
											konto.isChecked = true;
										else
											konto.isChecked = false;
									}
									else
										konto.isChecked = true;
                }
            }
        }

        /*------------------------------------------*/

        private void chkSelectAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Copies the header box state onto every row. SetKonten and the mouse handler also
            // call this method, and it ignores the sender and arguments they pass.
            bool bStatu = (bool)chkSelectAll.IsChecked;

            foreach (clsKonto konto in grdKonten.Items)
            {
                konto.isChecked = bStatu;
            }
        }

        /*------------------------------------------*/

        private void grdKonten_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // check whether original source is cell, row or scrollbar
            System.Windows.DependencyObject dep = (DependencyObject)e.OriginalSource;
            // Walks up the visual tree to the nearest cell, row or scroll bar; dep stays null when
            // none encloses the click, as on a column header.
            while ((dep != null) && !(dep is DataGridCell) && !(dep is DataGridRow) && !(dep is ScrollBar))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            // Separate walk: src is non-null only when the click landed inside the select-all
            // check box.
            System.Windows.DependencyObject src = (DependencyObject)e.OriginalSource;
            while ((src != null) && (src != chkSelectAll))
            {
                src = VisualTreeHelper.GetParent(src);
            }

            // "dep" ist "null", wenn Klick in DataGrid, aber nicht auf Zelle, Zeile oder Scrollbar
            if ((dep == null) && (src != null))
            {
                // Header clicks reach this branch; only a click on the select-all check box makes
                // the rows follow the header state. Clicks on the scroll bar fall into neither branch.
                chkSelectAll_Click(sender, e);
            }

            // Toggeln sobald auf Cell/Row (nicht Header) geklickt wird
            if ((dep is DataGridCell) || (dep is DataGridRow))
            {
                // Toggles the item at SelectedIndex, taking the selection to be the clicked row.
                // Unchecking a row also clears the select-all box, while checking one leaves that
                // box unchanged.
                if (grdKonten.SelectedIndex > -1)
                {
                    clsKonto konto = (clsKonto)grdKonten.Items[grdKonten.SelectedIndex];

                    // clicked row
                    konto.isChecked = !konto.isChecked;

                    if (konto.isChecked == false)
                    {
                        chkSelectAll.IsChecked = false;
                    }
                }
            }
        }
    }
}
