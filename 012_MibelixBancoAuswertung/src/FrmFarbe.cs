/*
 * Shows a grid in which each qualifying row of Global.gAusw gets a color that the user can change
 * and then save to the Farben table. The constructor fills the grid through FillGrid, which calls
 * MibelixOption.Farben.LeseFarben first and then creates one FarbeRow for each row that passes the
 * filter. Clicking a cell in the third display column opens a color picker and marks the dialog
 * dirty. OK writes every grid row back, matched by its ID, and Cancel offers to save first when
 * changes are pending.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Mibelix.Banco.Auswertung
{
    /// <summary>
    /// Row model for the color grid. Only Farbe raises PropertyChanged, so replacing the brush
    /// repaints its cell, while the other properties are set once before the row is added.
    /// </summary>
    public class FarbeRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private string _Bezeichnung;
        public string Bezeichnung
        {
            get
            {
                return _Bezeichnung;
            }
            set
            {
                _Bezeichnung = value;
            }
        }

        /// <summary>
        /// The default brush is fully transparent white (alpha 0) until FillGrid assigns the series
        /// color.
        /// </summary>
        private SolidColorBrush _isColor = new SolidColorBrush(Color.FromArgb((byte)0, (byte)255, (byte)255, (byte)255));
        public SolidColorBrush Farbe
        {
            get
            {
                return _isColor;
            }

            set
            {
                _isColor = value;
                OnChanged("Farbe");
            }
        }

        private string _Ändern;
        public string Ändern
        {
            get
            {
                return _Ändern;
            }
            set
            {
                _Ändern = value;
            }
        }

        private int _ID;
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

    }

    public partial class Farbe : Window
    {
        public Farbe()
        {
            InitializeComponent();
            FillGrid();
        }
        /// <summary>
        /// Stores the passed evaluation in the shared Global.gAusw and sets its NurSumme flag
        /// before FillGrid, which reads both; the parameterless constructor instead relies on
        /// Global.gAusw already being set.
        /// </summary>
        public Farbe(AuswData ausw, bool bNurSumme)
        {
            InitializeComponent();
            Global.gAusw = ausw;
            Global.gAusw.NurSumme = bNurSumme;
            FillGrid();
        }
        private List<FarbeRow> _Rows;
        public List<FarbeRow> Rows
        {
            get
            {
                return _Rows;
            }
            set
            {
                _Rows = value;
            }
        }

        /// <summary>
        /// mDirty becomes true only after a color is picked, and it drives the save prompt in
        /// btnCancel_Click; mTyp holds the type value written into every saved record.
        /// </summary>
        private bool mDirty = false;
        private int mTyp = 0;
        private void FillGrid()
        {
            int i = 0;
            int lKey = 0;
            var lName = "";
            int j = 0;

            Mibelix.Banco.Option.MibelixOption.Farben.LeseFarben(Global.gDB);

            // Row index 0 of cData is skipped; scanning starts at 1.
            i = 1;
            while (i < Global.gAusw.cData.Count)
            {
                lKey = Global.gAusw.cData.mRows[i].RowKey;
                lName = Global.gAusw.cData.mRows[i].Data(0).Data;
                // Because && binds tighter than ||, a non-empty row passes in three cases:
                // NurSumme is off and the key is at least 0 or the variant is Kontostand or
                // Standard; NurSumme is on and the key is ROWKEY_SUMME; or the key is
                // ROWKEY_SALDO, which passes in both modes. For example, with NurSumme on, a row
                // with key 5 is left out.
                if (lKey != Global.ROWKEY_EMPTY && (!Global.gAusw.NurSumme && (lKey > -1 || Global.gAusw.Variante == Global.eVariante.Kontostand || Global.gAusw.Variante == Global.eVariante.Standard) || Global.gAusw.NurSumme && lKey == Global.ROWKEY_SUMME || lKey == Global.ROWKEY_SALDO))
                {
                    var newRow = new FarbeRow();
                    newRow.Bezeichnung = lName;
                    newRow.Farbe = clsAuswColor.GetSeriaColorAsBrush(i, Global.gAusw.cData.mRows[i].RowData);
                    newRow.Ändern = "ändern";
                    // mID is read right after the color lookup for this row, and it later serves
                    // as the Ref key when saving.
                    newRow.ID = clsAuswColor.mID;
                    grdFarbe.Items.Add(newRow);
                    j += 1;
                }

                i += 1;
            }

            // Copied once after the loop from clsAuswColor.mTyp.
            mTyp = clsAuswColor.mTyp;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (mDirty)
            {
                // Answering Yes runs the OK handler, which saves and closes; answering No discards
                // the changed colors.
                if (MessageBox.Show( "Ihre Änderungen gehen verloren. Möchten Sie die Farbe-Zuordnungen zunächst speichern?", "Farbe zuordnen", MessageBoxButton.YesNo)  == MessageBoxResult.Yes)
                {
                    btnOK_Click(sender, e);
                }
            }

            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mibelix.Banco.Db.RecordSet rsnr = new Mibelix.Banco.Db.RecordSet();
                Mibelix.Banco.Db.RecordSet rs = new Mibelix.Banco.Db.RecordSet();
                System.Drawing.Color lColor;
                int lId;
                rs = new Mibelix.Banco.Db.RecordSet("SELECT * FROM Farben", Global.gDB);
                // New record IDs start one above the current maximum ID in Farben and increase for
                // each grid row that has no existing record.
                lId = rsnr.GetMax("ID", "Farben", Global.gDB) + 1;
                foreach (FarbeRow Z in grdFarbe.Items)
                {
                    // Each grid row is matched to a record whose Ref equals its ID; if none is
                    // found, a new record is added with the next free ID.
                    rs.Find("Ref", Z.ID.ToString());
                    if (rs.EOF)
                    {
                        rs.AddNew();
                        rs.SetLong("ID", lId++);
                        rs.SetLong("Ref", Z.ID);
                    }

                    rs.SetLong("Typ", mTyp);
                    // Alpha is dropped because the three-argument FromArgb makes the color opaque,
                    // so red (255,0,0) is stored as ToArgb -65536 (0xFFFF0000).
                    lColor = System.Drawing.Color.FromArgb(Z.Farbe.Color.R, Z.Farbe.Color.G, Z.Farbe.Color.B);
                    rs.SetLong("Farbe", lColor.ToArgb());
                    rs.SetValue("Name", Z.Bezeichnung);
                }

                rs.Update();
            }
            catch (System.Exception ex)
            {
                // The error message is shown, and the dialog still closes below with DialogResult
                // true.
                MessageBox.Show(ex.Message, "Farbe zuordnen");
            }

            this.DialogResult = new bool?(true);
            this.Close();
        }

        private void grdFarbe_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            {
                // Walks up from the clicked element until a cell or a column header is found;
                // clicks on a header or outside any cell end the handler.
                DependencyObject dep = (DependencyObject)e.OriginalSource;

                // iteratively traverse the visual tree
                while ((dep != null) && (!(dep is DataGridCell)) && (!(dep is System.Windows.Controls.Primitives.DataGridColumnHeader)))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }

                if (dep == null)
                    return;
                if (dep is DataGridCell)
                {
                    var myDataGrid = (DataGridCell)dep;

                    // navigate further up the tree
                    while ((dep != null) && (!(dep is DataGridRow)))
                    {
                        dep = VisualTreeHelper.GetParent(dep);
                    }

                    if (dep == null)
                        return;
                    if (dep is DataGridRow)
                    {
                        var dataGridRow = (DataGridRow)dep;
                        var dataGrid = ItemsControl.ItemsControlFromItemContainer(dataGridRow) as DataGrid;
                        // rowIndex comes from the row container, so it matches the position in
                        // grdFarbe.Items used below.
                        int rowIndex = dataGrid.ItemContainerGenerator.IndexFromContainer(dataGridRow);
                        int colIndex = myDataGrid.Column.DisplayIndex;
                        var frb = new System.Windows.Forms.ColorDialog();
                        // DisplayIndex is the on-screen column position, so the picker opens for
                        // whichever column is shown third.
                        if (colIndex == 2)
                        {
                            var A = (FarbeRow)grdFarbe.Items[rowIndex];
                            // The picker starts at the row's current color, including its alpha.
                            frb.Color = System.Drawing.Color.FromArgb(A.Farbe.Color.A, A.Farbe.Color.R, A.Farbe.Color.G, A.Farbe.Color.B);
                            if (frb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                Color color = Color.FromArgb(frb.Color.A, frb.Color.R, frb.Color.G, frb.Color.B);
                                // Assigning a new brush raises PropertyChanged for Farbe, so the
                                // grid shows the new color; mDirty then triggers the save prompt
                                // on cancel.
                                A.Farbe = new SolidColorBrush(color);
                                mDirty = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
