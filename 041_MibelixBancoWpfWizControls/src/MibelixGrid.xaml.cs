/*
 * Shows a RecordSet in a DataGrid whose columns, widths, order, alignment and sort are read from
 * an XML layout file and written back to it, selected by a table key. Fill stores the key and
 * record set, builds the columns through LoadColumns and SetLookAndFeel until one load succeeds,
 * binds the record set's DataTable view and reapplies the remembered sort column. Sorting,
 * resizing and clicks update shared fields (msColSort, mbColSortAsc, mRow, mID), and clicks raise
 * GridClicked or GridDblClicked with the row index and the first field's value. When the grid
 * unloads, Save copies the current column widths and display indices into the matching Table
 * element and rewrites the file. MibelixSpalte holds one column's settings from a Spalte element.
 */
using Mibelix.Banco.Db;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using System.Linq;
using Mibelix.Banco.Option;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Globalization;

namespace Mibelix.Banco.WpfWizControls
{

    /// <summary>
    /// Settings for one column, read from a Spalte element. Align 0, 1 and 2 give left, right and
    /// centered cells; any other value keeps the default cell style.
    /// </summary>
    public class MibelixSpalte
    {
        private string sName;
        public string Name {
            get => sName;
            set => sName = value;
        }

        private string sBinding;
        public string Binding {
            get => sBinding;
            set => sBinding = value;
        }

        private int iIndex;
        public int Index {
            get => iIndex;
            set => iIndex = value;
        }

        private double dWidth;
        public double Width {
            get => dWidth;
            set => dWidth = value;
        }

        private int iAlign;
        public int Align {
            get => iAlign;
            set => iAlign = value;
        }

        private bool bVisible;
        public bool isVisible {
            get => bVisible;
            set => bVisible = value;
        }

        private bool bDate;
        public bool isDate {
            get => bDate;
            set => bDate = value;
        }

        private bool bBetrag;
        public bool isBetrag {
            get => bBetrag;
            set => bBetrag = value;
        }
    }

    public partial class MibelixGrid : UserControl
    {

        /// <summary>
        /// Row is the grid's SelectedIndex and ID is the text of the first field of the selected
        /// row, both set by IsRow.
        /// </summary>
        public delegate void GridClickEventHandler(int Row, string ID);
        public event GridClickEventHandler GridClicked;

        public delegate void GridDoubleClickEventHandler(int Row, string ID);
        public event GridDoubleClickEventHandler GridDblClicked;

        /// <summary>
        /// Parsed layout file. It stays null when the file is missing or cannot be read, and in
        /// that case Save writes nothing.
        /// </summary>
        private XDocument mxDoc;
        /// <summary>
        /// Built by SetLookAndFeel and sorted by Index. Save and GetIndexWidth match its entries to
        /// grid columns by header name.
        /// </summary>
        private List<MibelixSpalte> ilSpalte;
        private RecordSet mRS;
        /// <summary>
        /// The grid column whose header equals the stored Sort value; Fill reapplies its sort after
        /// every fill.
        /// </summary>
        private DataGridColumn mCol;
        private DataTable mTable;

        private string mConfigFile = "";
        private string mKey = "";
        private bool mbExtendLastCol = true;
        private string msColSort = "";
        private bool mbColSortAsc = true;
        /// <summary>
        /// Set only after SetLookAndFeel finishes without error, so later Fill calls keep the
        /// columns and the user's changes instead of rebuilding them from the file.
        /// </summary>
        private bool mbLookAndFeelSet = false;
        /// <summary>
        /// Set by a grid size change and cleared at the next left button up, which releases the
        /// MinWidth values pinned during the resize.
        /// </summary>
        private bool bResized = false;
        private int mRow = 0;
        private string mID = "";

        private static string SORT_ASC = "Ascending";
        private static string SORT_DSC = "Descending";

        public MibelixGrid()
        {
            // The handler is removed and then added again on Loaded, so a grid that is loaded
            // again after Unloaded is subscribed exactly once.
            this.Dispatcher.UnhandledException += OnDispatcherUnhandledException;
            this.Loaded += (s, e) =>
            {
                this.Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
                this.Dispatcher.UnhandledException += OnDispatcherUnhandledException;
            };
            this.Unloaded += (s, e) => this.Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
            InitializeComponent();
            Init();
        }

        void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string message = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();
            MessageBox.Show(message, "MibelixGrid", MessageBoxButton.OK, MessageBoxImage.Error);
            // Marking the exception handled stops the dispatcher from passing it on; the error is
            // only shown.
            e.Handled = true;
        }

        #region Properties

        /// <summary>
        /// Modus is a dependency property, so it can be set or bound in XAML; its change callback
        /// does nothing.
        /// </summary>
        public static readonly DependencyProperty ModusProperty =
            DependencyProperty.Register("Modus",
            typeof(eModus), typeof(MibelixGrid),
            new PropertyMetadata(default(eModus), OnModusChangedEvent));

        public eModus Modus {
            get {
                return (eModus)GetValue(ModusProperty);
            }
            set {
                SetValue(ModusProperty, value);
            }
        }

        public enum eModus
        {
            Umsatz = 1,
            Export = 2,
            Auswertung = 3,
            Empfänger = 4,
        }

        private static void OnModusChangedEvent(object obj, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Initialization
        private void Init()
        {
            aGrid.RowHeight = 21;
        }

        public void Fill(string sKey, RecordSet rs)
        {
            try
            {
                mRS = new RecordSet();
                mRS = rs;

                mKey = sKey;
                // Columns are read from the file until one load succeeds. If no Table has this key
                // or SetLookAndFeel throws, the flag stays false and the next Fill tries again.
                if (!mbLookAndFeelSet)
                    LoadColumns();

                aGrid.ItemsSource = null;
                mTable = new DataTable();
                mTable = mRS.DataSource();
                aGrid.ItemsSource = mTable.DefaultView;

                // The direction comes from the file or from the last header click recorded in
                // aGrid_Sorting.
                if (mCol != null)
                {
                    aGrid.Items.SortDescriptions.Clear();
                    var sd = new System.ComponentModel.SortDescription(mCol.SortMemberPath,
                         mbColSortAsc ? ListSortDirection.Ascending : ListSortDirection.Descending);
                    aGrid.Items.SortDescriptions.Add(sd);
                }

                aGrid.Items.Refresh();
            }
            catch (Exception ex)
            {
                // On failure the error is shown and the grid keeps whatever source and columns it
                // had reached.
                MessageBox.Show("Ein fehler ist aufgetreten" + Environment.NewLine + ex.Message, "MibelixGrid:Fill");
            }
        }

        /// <summary>
        /// Updates only the Table whose Key equals mKey, but rewrites the whole document, other
        /// tables included. If no Table matches, the file is left unchanged.
        /// </summary>
        public void Save()
        {
            if (mxDoc == null)
                return;

            // Matches grid columns to MibelixSpalte entries by header text, so two columns with
            // the same name both update the first entry.
            foreach (DataGridTextColumn col in aGrid.Columns)
            {
                foreach (MibelixSpalte spalte in ilSpalte)
                {
                    if (spalte.Name == col.Header.ToString())
                    {
                        spalte.Width = col.Width.DisplayValue;
                        spalte.Index = col.DisplayIndex;
                        break;
                    }
                }
            }

            foreach (XElement el in mxDoc.Root.Elements())
            {
                if (el.Name.LocalName == "Table")
                {
                    var xKey = el.Element("Key");
                    if (xKey.Value == this.mKey)
                    {
                        SaveConfig(el);
                        System.IO.StreamWriter writefile =
                        new System.IO.StreamWriter(mConfigFile, false, Encoding.UTF8);
                        // The file is overwritten rather than appended to, with each tag on its
                        // own line.
                        writefile.Write(RemoveWhitespace(mxDoc.ToString()));
                        writefile.Close();
                        break;
                    }
                }
            }
        }
        #endregion


        #region LookAndFeel
        private void LoadColumns()
        {

            try
            {
                // The path is built by plain concatenation, so the appdir setting must end with a
                // path separator.
                mConfigFile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.appdir) + "MibelixGrid.grd";
                if (File.Exists(mConfigFile))
                {
                    using (StreamReader sr = new StreamReader(mConfigFile, Encoding.UTF8))
                    {
                        // The parsed document is kept in mxDoc so Save can later write into the
                        // same tree.
                        this.mxDoc = XDocument.Parse(sr.ReadToEnd());

                        foreach (XElement el in mxDoc.Root.Elements())
                        {
                            if (el.Name.LocalName == "Table")
                            {
                                var xKey = el.Element("Key");
                                // Only the first Table whose Key matches is applied.
                                if (xKey.Value == this.mKey)
                                {
                                    SetLookAndFeel(el);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ein fehler ist aufgetreten" + Environment.NewLine + ex.Message, "MibelixGrid:LoadColumns");
            }
        }

        private void SetLookAndFeel(XElement xE)
        {

            try
            {
                // Existing columns are removed so that the file alone defines the set of columns.
                aGrid.Columns.Clear();

                ilSpalte = new List<MibelixSpalte>();
                MibelixSpalte aSpalte = new MibelixSpalte();

                // Descendants walks the whole subtree. The Name, Width and other children of each
                // Spalte are visited as well but fall to default, and ExtendLastCol, Sort and
                // SortDirection match at any depth.
                foreach (XElement el in xE.Descendants())
                {

                    switch (el.Name.LocalName)
                    {
                        case "ExtendLastCol":
                            this.mbExtendLastCol = el.Value.ToUpper() == "TRUE" ? true : false;
                            break;
                        case "Sort":
                            this.msColSort = el.Value;
                            break;
                        case "SortDirection":
                            // Only the exact text "Ascending" counts as ascending; any other
                            // value, an empty one included, means descending.
                            this.mbColSortAsc = el.Value == SORT_ASC ? true : false;
                            break;

                        case "Spalte":
                            aSpalte = new MibelixSpalte();
                            aSpalte.Name = GetInnerText(el, "Name");
                            aSpalte.Binding = GetInnerText(el, "Binding");
                            aSpalte.Index = GetInnerTextAsInt(el, "Index");
                            double dW;
                            // Width is parsed with the invariant culture, so "120.5" reads as
                            // 120.5 on any locale, which matches how SaveConfig writes doubles
                            // through SetValue. A missing or unparsable width gives 0.
                            aSpalte.Width = double.TryParse(GetInnerText(el, "Width"), NumberStyles.Float, CultureInfo.InvariantCulture, out dW) ? dW : 0;
                            aSpalte.isVisible = GetInnerTextAsBool(el, "Visible");
                            aSpalte.Align = GetInnerTextAsInt(el, "Align");
                            aSpalte.isDate = GetInnerTextAsBool(el, "Date");
                            aSpalte.isBetrag = GetInnerTextAsBool(el, "Betrag");
                            ilSpalte.Add(aSpalte);

                            break;
                        default:
                            break;
                    }
                }

                Style styRight = new Style();
                styRight.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));

                Style styLeft = new Style();
                styLeft.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Left));

                Style styCenter = new Style();
                styCenter.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));

                // Columns are added in Index order, and OrderBy is stable, so equal indices keep
                // their order in the file.
                ilSpalte = ilSpalte.OrderBy(si => si.Index).ToList();
                for (int i = 0; i < ilSpalte.Count(); i++)
                {
                    var dCol = new DataGridTextColumn();
                    aSpalte = ilSpalte[i];
                    dCol.Header = aSpalte.Name;
                    if (mbExtendLastCol && i == ilSpalte.Count() - 1)
                    {
                        dCol.Width = new DataGridLength(aSpalte.Width, DataGridLengthUnitType.Pixel);
                    }
                    else
                    {
                        dCol.Width = new DataGridLength(aSpalte.Width, DataGridLengthUnitType.Pixel);
                    }
                    // MinWidth equal to the stored width keeps a column from shrinking below it
                    // until a left button up after a resize lowers MinWidth to 1.
                    dCol.MinWidth = aSpalte.Width;
                    dCol.DisplayIndex = aSpalte.Index;
                    // The binding path is the Binding text, which must name a column of the
                    // DataTable view for the cells to show values.
                    dCol.Binding = new Binding(aSpalte.Binding);
                    switch (aSpalte.Align)
                    {
                        case 0:
                            dCol.CellStyle = styLeft;
                            break;
                        case 1:
                            dCol.CellStyle = styRight;
                            break;
                        case 2:
                            dCol.CellStyle = styCenter;
                            break;
                    }

                    this.aGrid.Columns.Add(dCol);

                    // If several headers equal the Sort value, the last of them becomes mCol.
                    if (dCol.Header.ToString() == msColSort)
                        this.mCol = dCol;
                }

                mbLookAndFeelSet = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ein fehler ist aufgetreten" + Environment.NewLine + ex.Message, "MibelixGrid:SetLookAndFeel");
            }
        }

        /// <summary>
        /// Rewrites Sort, SortDirection and each Spalte's Width and Index in place; other elements
        /// stay as they were read.
        /// </summary>
        private void SaveConfig(XElement xTable)
        {
            int iIndex = 0;
            double dWidth = 0;

            foreach (XElement el in xTable.Elements())
            {
                switch (el.Name.LocalName)
                {
                    case "Sort":
                        el.SetValue(this.msColSort);
                        break;
                    case "SortDirection":
                        el.SetValue(this.mbColSortAsc ? SORT_ASC : SORT_DSC);
                        break;
                    case "Spalte":

                        // iIndex and dWidth carry over from one Spalte to the next. Name must come
                        // before Width and Index inside a Spalte, and a name with no matching
                        // column keeps the previous values, or 0 for the first.
                        foreach (XElement xName in el.Elements())
                        {
                            if (xName.Name.LocalName == "Name")
                            {
                                GetIndexWidth(xName.Value, ref iIndex, ref dWidth);
                            }
                            if (xName.Name.LocalName == "Width")
                                xName.SetValue(dWidth);
                            if (xName.Name.LocalName == "Index")
                                xName.SetValue(iIndex);
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the width and display index of the grid column whose header equals LocalName. The
        /// refs are left untouched when no column or MibelixSpalte has that name.
        /// </summary>
        private void GetIndexWidth(string LocalName, ref int iIndex, ref double dWidth)
        {
            foreach (DataGridTextColumn col in aGrid.Columns)
            {
                if (col.Header.ToString() == LocalName)
                {
                    foreach (MibelixSpalte spalte in ilSpalte)
                    {
                        if (spalte.Name == LocalName)
                        {
                            dWidth = col.Width.DisplayValue;
                            iIndex = col.DisplayIndex;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of the first descendant with that tag at any depth, or "" when there
        /// is none.
        /// </summary>
        private string GetInnerText(XElement element, string sTag)
        {
            string sRes = "";
            foreach (XElement el in element.Descendants())
            {
                if (el.Name.LocalName == sTag)
                {
                    sRes = el.Value;
                    return sRes;
                }
            }

            return sRes;
        }

        /// <summary>
        /// Parsed as a short, so "40000", "abc" or a missing tag all give 0.
        /// </summary>
        private int GetInnerTextAsInt(XElement element, string sTag)
        {
            string sValue = "";
            foreach (XElement el in element.Descendants())
            {
                if (el.Name.LocalName == sTag)
                {
                    sValue = el.Value;
                    break;
                }
            }
            short iValue = 0;
            if (short.TryParse(sValue, out iValue))
                return iValue;
            else
                return 0;
        }

        /// <summary>
        /// A missing or empty tag counts as true; otherwise only "true" in any letter case is true.
        /// For example "False" and "yes" both give false.
        /// </summary>
        private bool GetInnerTextAsBool(XElement element, string sTag)
        {
            string sValue = "";
            foreach (XElement el in element.Descendants())
            {
                if (el.Name.LocalName == sTag)
                {
                    sValue = el.Value.ToUpper();
                    break;
                }
            }

            return (sValue == "TRUE" || sValue == "") ? true : false;
        }

        private string RemoveWhitespace(string xml)
        {
            // Whitespace between tags collapses to a single newline, e.g. ">\n    <" becomes ">" +
            // NewLine + "<". Whitespace inside element text is kept.
            var regex = new Regex(@">\s*<");
            xml = regex.Replace(xml, ">" + Environment.NewLine + "<"); //new line is just for formatting
            return xml.Trim();
        }

        #endregion

        #region Events
        /// <summary>
        /// Stores the clicked header and the column's SortDirection as it stands when the event
        /// fires; a column with no direction yet is stored as ascending.
        /// </summary>
        private void aGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            msColSort = e.Column.Header.ToString();
            if (e.Column.SortDirection.HasValue)
                mbColSortAsc = e.Column.SortDirection.Value == System.ComponentModel.ListSortDirection.Ascending;
            else
                mbColSortAsc = true;
            // Leaving Handled false lets the DataGrid carry out its own sort.
            e.Handled = false;
        }

        private void aGrid_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            bResized = true;
            // Each column is cast to DataGridTextColumn, here and in Save and GetIndexWidth, so
            // the grid may hold only text columns.
            foreach (DataGridTextColumn col in aGrid.Columns)
            {
                // MinWidth is pinned to each column's current width so a resize of the grid does
                // not shrink the columns.
                col.MinWidth = col.Width.DisplayValue;
            }

            e.Handled = false;
        }

        private void aGrid_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (bResized)
            {
                foreach (DataGridTextColumn col in aGrid.Columns)
                {
                    col.MinWidth = 1;
                }
                bResized = false;
            }

            // The resize release above runs on every left button up, even when the click was not
            // on a row.
            if (!IsRow(sender, e))
                return;

            var d = GridClicked;
            if (d != null)
            {
                d(this.mRow, this.mID);
            }
        }

        private void aGrid_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            if (!IsRow(sender, e))
                return;

            var d = GridDblClicked;
            if (d != null)
                d(this.mRow, this.mID);
        }

        private bool IsRow(object sender, MouseButtonEventArgs e)
        {
            // Clicks on headers or on empty space have no row container, so no event is raised for
            // them.
            var row_clicked = ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) as DataGridRow;
            if (row_clicked == null)
                return false;

            // The ID is read from the first selected cell rather than from the clicked row, so it
            // assumes the click has already selected that row; mRow is the selected row's index.
            DataRowView drv = (DataRowView)aGrid.SelectedCells[0].Item;
            this.mID = drv.Row.ItemArray[0].ToString();
            this.mRow = aGrid.SelectedIndex;

            return true;
        }


        private void aGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading the grid saves the layout, so column changes are kept without any call
            // from outside.
            Save();
        }

        private void aGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Die angeklickte Zeile im Grid selektieren
            var row_clicked = ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) as DataGridRow;
            if (row_clicked == null)
                return;

            // Selecting the row under the mouse means later code reading SelectedItem sees the
            // right-clicked row.
            aGrid.SelectedItem = row_clicked.Item;
        }
        #endregion

        private void imgOption_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
