/*
 * Builds the selection page of an evaluation wizard from Global.gAusw.Variante: either a flat
 * checkable list of Empfänger records or a category tree, with an optional Kostenstellen combo.
 * Plausi turns the checked entries into three parallel lists in Global.gAusw (AuswahlIDs,
 * AuswahlNamen, OutlineLevel) plus the chosen cost center, and SetAuswahl/SetEmpfAuswahl put a
 * stored selection back into the tree. FillKostenstelle has to run before FillGrid, because
 * FillGrid shows the combo only when it has items. FillGrid has to run before the selection is
 * restored or read. The file also has two DataGrid multi-value converters that style result cells
 * from Global.gAusw.cData, and a small interval/index holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Mibelix.Banco.Auswertung;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Auswertung {
  public partial class Auswahl : MibelixWizardPage {
    /// <summary>
    /// Bulk check handlers and chkClick clear this around their own changes and set it back
    /// afterwards; while it is false, chkClick returns at once.
    /// </summary>
    private bool bDoClick = true;
    /// <summary>
    /// ItemsSource of the Kostenstellen combo; when the table has rows, its first entry is "alle"
    /// with ID 0.
    /// </summary>
    public List<clsKostenstellen> cKStellen;
    /// <summary>
    /// Category set loaded by FillGridKat; GetOutlineLevel and the ancestor walk in
    /// GetCheckedRecursive look up parents in it, so FillGridKat must have run before them.
    /// </summary>
    private Procs.MibelixKategorien mKat;
    private int mLevel = 2;
    /// <summary>
    /// Shared cursor for the parent walk: CheckParentWithID and CheckParentWithIDRecursive move it
    /// up the parent chain until it reaches 0.
    /// </summary>
    private int mParentID = 0;

    public Auswahl() {
        InitializeComponent();
    }

    public Grid GetGrid() {
        return this.grd;
    }

    public override bool OnLoad() {
      // Only the label changes with the variant; category variants also restore the sum checkbox
      // from HauptKatSumme, and the page always reports success.
      switch( Global.gAusw.Variante) {
        case Global.eVariante.EmpfängerVergleich:
        case Global.eVariante.EmpfängerUmsätze:
        case Global.eVariante.EmpfängerKategorie:
          this.lblAuswahl.Text = "Bitte wählen Sie alle gewünschten Empfänger / Zahlungspflichtiger. Es werden nur Empfänger / Zahlungspflichtiger aus der gespeicherten Empfängerliste für die Auswertung berücksichtigt.";
          break;
        case Global.eVariante.KategorieVergleich:
        case Global.eVariante.KategorieUmsätze:
        case Global.eVariante.KategorieEmpfänger:
          this.lblAuswahl.Text = "Bitte wählen Sie alle Kategorien, die Sie betrachten möchten.";
          this.chkSumme.IsChecked = Global.gAusw.HauptKatSumme;
          break;
      }
      return true;
    }

    /// <summary>
    /// The three lists are replaced on each call, so a repeated Plausi starts empty; index i of
    /// each list describes the same entry.
    /// </summary>
    public override bool Plausi() {
      bool bRes = false;
      Global.gAusw.AuswahlIDs = new List<int>();
      Global.gAusw.AuswahlNamen = new List<string>();
      Global.gAusw.OutlineLevel = new List<int>();
      // Nothing checked gives the message and a false result, but the cost center below is still
      // stored.
      if( !GetAuswahl() ) {
        MessageBox.Show( "Bitte wählen Sie zumindest einen Eintrag aus!", "Auswertung" );
      }
      else
        bRes = true;
      // The combo grid is visible only when FillGrid found Kostenstellen items; otherwise the cost
      // center is stored as 0.
      if( grdKStelle.Visibility == Visibility.Visible ) {
        clsKostenstellen cK = (clsKostenstellen)this.cboKostenstellen.SelectedItem;
        Global.gAusw.Kostenstelle = cK.ID;
      }
      else {
        Global.gAusw.Kostenstelle = 0;
      }
      return bRes;
    }

    /// <summary>
    /// Recipient variants read only the top-level items and keep their names with level 0; category
    /// variants walk the whole tree and store empty names. Any other variant yields false.
    /// </summary>
    private bool GetAuswahl() {
      clsCheckView cKat;
      switch( Global.gAusw.Variante ) {
        case Global.eVariante.EmpfängerVergleich:
        case Global.eVariante.EmpfängerUmsätze:
        case Global.eVariante.EmpfängerKategorie:
          foreach( clsCheckView cKatOb in this.tvKat.Items ) {
            cKat = cKatOb;
            if( cKat.isChecked ) {
              Global.gAusw.AuswahlNamen.Add(cKat.Name);
              Global.gAusw.AuswahlIDs.Add(cKat.dKat.ID);
              Global.gAusw.OutlineLevel.Add(0);
            }
          }
          return (Global.gAusw.AuswahlNamen.Count > 0);
        case Global.eVariante.KategorieVergleich:
        case Global.eVariante.KategorieUmsätze:
        case Global.eVariante.KategorieEmpfänger:
          foreach( clsCheckView cKatOb in this.tvKat.Items ) {
            cKat = cKatOb;
            GetCheckedRecursive( cKat );
          }
          return (Global.gAusw.AuswahlIDs.Count > 0);
      }
      return false;
    }

    /// <summary>
    /// Adds checked categories in pre-order, with the parent before its children. For
    /// KategorieVergleich each checked category's missing ancestors come first, so a checked B
    /// under A adds A with an empty name and level 0, then B with level 2.
    /// </summary>
    private void GetCheckedRecursive( clsCheckView cKat ) {
      try {
        // The IndexOf test keeps an ID that was already added, for example as an ancestor, from
        // being added twice.
        if( cKat.isChecked && Global.gAusw.AuswahlIDs.IndexOf(cKat.dKat.ID) < 0 ) {
          if( Global.gAusw.Variante == Global.eVariante.KategorieVergleich ) {
            int ID = 0;
            // The pseudo entries with IDs 0 and -1 have no parent and skip the lookup.
            if( cKat.dKat.ID > 0 )
              ID = mKat.ItemById(cKat.dKat.ID).ParentID;
            while( ID > 0 ) {
              if( Global.gAusw.AuswahlIDs.IndexOf(ID) < 0 ) {
                Global.gAusw.AuswahlNamen.Add("");
                Global.gAusw.AuswahlIDs.Add(ID);
                // The ancestor's OutlineLevel is computed from the category itself, so every added
                // ID gets a matching OutlineLevel entry.
                Global.gAusw.OutlineLevel.Add(GetOutlineLevel(mKat.ItemById(ID)));
              }
              ID = mKat.ItemById(ID).ParentID;
            }
          }
          Global.gAusw.AuswahlNamen.Add("");
          Global.gAusw.AuswahlIDs.Add( cKat.dKat.ID );
          Global.gAusw.OutlineLevel.Add(cKat.OutlineLevel);
        }
        // Children are visited whether or not this node is checked, so a checked descendant of an
        // unchecked node still counts.
        foreach( clsCheckView cKatU in cKat.Children ) {
          GetCheckedRecursive( cKatU );
        }
      }
      catch( Exception ) {
        // If the ancestor lookup throws, the category itself is still recorded with its own level.
        Global.gAusw.AuswahlNamen.Add("");
        Global.gAusw.AuswahlIDs.Add(cKat.dKat.ID);
        Global.gAusw.OutlineLevel.Add(cKat.OutlineLevel);
      }
    }

    private void AddParentKat() {
      if( Global.gAusw.AuswahlIDs.Count < 1) return;
      mKat = new Procs.MibelixKategorien( Global.gDB, true);
      int ID = 0;
      Procs.MibelixKategorien kat = new Procs.MibelixKategorien( Global.gDB );
      foreach( int i in Global.gAusw.AuswahlIDs) {
        ID = kat.ItemById(i).ParentID;
        while( ID > 0 ) {
          Global.gAusw.AuswahlNamen.Add("");
          Global.gAusw.AuswahlIDs.Add( ID );
          Global.gAusw.OutlineLevel.Add(1);
          ID = kat.ItemById(ID).ParentID;
        }
      }
    }

    /// <summary>
    /// Rebuilds the tree for the current variant and switches the controls that only make sense for
    /// categories.
    /// </summary>
    public void FillGrid() {
      this.tvKat.Items.Clear();
      switch( Global.gAusw.Variante ) {
        case Global.eVariante.EmpfängerVergleich:
        case Global.eVariante.EmpfängerUmsätze:
        case Global.eVariante.EmpfängerKategorie:
          FillGridEmpf();
          this.btnAusgaben.Visibility = Visibility.Hidden;
          this.btnEinnahmen.Visibility = Visibility.Hidden;
          this.grdKStelle.Visibility = Visibility.Collapsed;
          this.tvKat.Margin = new Thickness( 60.0, 55.0, 10.0, 94.0 );
          this.chkUnterkat.Visibility = Visibility.Hidden;
          this.chkUnterkat.Visibility = Visibility.Hidden;
          break;
        case Global.eVariante.KategorieVergleich:
        case Global.eVariante.KategorieUmsätze:
        case Global.eVariante.KategorieEmpfänger:
          FillGridKat();
          this.btnAusgaben.Visibility = Visibility.Visible;
          this.btnEinnahmen.Visibility = Visibility.Visible;
          // The combo count comes from FillKostenstelle; when the combo row shows, the tree's top
          // margin grows from 55 to 86 to make room for it.
          if( this.cboKostenstellen.Items.Count > 0 ) {
            this.grdKStelle.Visibility = Visibility.Visible;
            this.tvKat.Margin = new Thickness( 60.0, 86.0, 10.0, 94.0 );
          }
          else {
            this.grdKStelle.Visibility = Visibility.Collapsed;
            this.tvKat.Margin = new Thickness( 60.0, 55.0, 10.0, 94.0 );
          }
          this.chkUnterkat.Visibility = Visibility.Visible;
          // The main-category sum option applies only to KategorieVergleich.
          this.chkSumme.Visibility = (Global.gAusw.Variante == Global.eVariante.KategorieVergleich ? Visibility.Visible : Visibility.Hidden);
          break;
      }
    }

    /// <summary>
    /// Lists each recipient name once. Names are normalized by turning tabs into spaces and
    /// trimming, so "Foo\tBar " and "Foo Bar" collapse to the first one read, which keeps its ID.
    /// </summary>
    public void FillGridEmpf() {
      clsCheckView cKV;
      Db.RecordSet rs = new Db.RecordSet( "Select * from Empfänger order by Name", Global.gDB );
      rs.MoveFirst();
      string strF = "";
      bool bFound = false;
      while( !rs.EOF ) {
        cKV = new clsCheckView();
        strF = rs.GetValue("Name");
        strF = strF.Replace("\t", " ").Trim();
        // Linear search over the items already added, so the duplicate check grows with the number
        // of recipients.
        foreach( clsCheckView cKVS in this.tvKat.Items) {
          if( cKVS.Name == strF ) {
            bFound = true;
            break;
          }
        }
        if( !bFound ) {
          Procs.KategorieDaten kat = new Procs.KategorieDaten();
          kat.Name = strF;
          kat.ID = rs.GetLong("ID");
          cKV.dKat = kat;
          cKV.Empfaenger = true;
          cKV.isChecked = false;
          tvKat.Items.Add( cKV );
        }
        bFound = false;
        rs.MoveNext();
      }
      // The view is re-sorted by the normalized Name after loading.
      this.tvKat.Items.SortDescriptions.Clear();
      this.tvKat.Items.SortDescriptions.Add( new SortDescription( "Name", ListSortDirection.Ascending ) );
    }

    /// <summary>
    /// Two pseudo categories come first: ID 0 for income without a category and ID -1 for expenses
    /// without one. Then each top-level category of mKat becomes a root node with its subtree.
    /// </summary>
    public void FillGridKat() {
      mKat = new Procs.MibelixKategorien( Global.gDB, true );
      clsCheckView cKV = new clsCheckView();
      Procs.KategorieDaten kat = new Procs.KategorieDaten();
      kat.Name = "Einnahmen ohne Kat";
      kat.Einnahme = true;
      cKV.OutlineLevel = 0;
      kat.ID = 0;
      cKV.isChecked = false;
      cKV.dKat = kat;
      this.tvKat.Items.Add( cKV );
      cKV = new clsCheckView();
      kat = new Procs.KategorieDaten();
      kat.Name = "Ausgaben ohne Kat";
      kat.Einnahme = false;
      cKV.OutlineLevel = 0;
      kat.ID = -1;
      cKV.isChecked = false;
      cKV.dKat = kat;
      this.tvKat.Items.Add( cKV );
      foreach( Procs.KategorieDaten cKat in mKat.Items ) {
        mLevel = 2;
        mParentID = 0;
        cKV = new clsCheckView();
        AddItemToListViewRecursive( cKV, cKat );
        // Roots get outline level 0; their descendants get levels from GetOutlineLevel.
        cKV.OutlineLevel = 0;
        this.tvKat.Items.Add( cKV );
      }
    }

    /// <summary>
    /// Loads the cost centers into the combo, shows them by Name, uses ID as the value, and selects
    /// the first entry.
    /// </summary>
    public void FillKostenstelle() {
      this.cKStellen = new List<clsKostenstellen>();
      this.cKStellen.Clear();
      this.cboKostenstellen.Items.Clear();
      Db.RecordSet rs = new Db.RecordSet( "Select * from Kostenstellen", Global.gDB );
      rs.MoveFirst();
      // "alle" is added only when the table has rows, so an empty table leaves the combo empty and
      // FillGrid hides it.
      if( !rs.EOF ) {
        clsKostenstellen cKosten = new clsKostenstellen();
        cKosten.Name = "alle";
        cKosten.ID = 0;
        cKStellen.Add(cKosten);
      }
      while( !rs.EOF ) {
        clsKostenstellen cKosten = new clsKostenstellen();
        cKosten.Name = rs.GetValue("Name");
        cKosten.ID = rs.GetLong( "ID" );
        cKosten.Parent = rs.GetLong("Parent");
        cKosten.Flags = rs.GetLong("Flags");
        cKosten.Einnahme = rs.GetBool("Einnahmen");
        cKStellen.Add(cKosten);
        rs.MoveNext();
      }
      this.cboKostenstellen.ItemsSource = cKStellen;
      this.cboKostenstellen.DisplayMemberPath = "Name";
      this.cboKostenstellen.SelectedValuePath = "ID";
      if( cKStellen.Count > 0 )
        this.cboKostenstellen.SelectedIndex = 0;
    }

    /// <summary>
    /// Restores recipient checks by matching names against AuswahlNamen, for top-level items only.
    /// </summary>
    public void SetEmpfAuswahl() {
      foreach( clsCheckView cKat in tvKat.Items ) {
        if( Global.gAusw.AuswahlNamen.IndexOf( cKat.Name ) > -1)
          cKat.isChecked = true;
      }
    }

    /// <summary>
    /// Each stored ID checks every tree node with that ID. Ancestors that Plausi added for
    /// KategorieVergleich come back checked as well.
    /// </summary>
    public void SetAuswahl() {
      foreach( int i in Global.gAusw.AuswahlIDs ) {
        SelectKategorieWithID( i );
      }
      int iL = 0;
      // If no entry matches the stored Kostenstelle, the combo keeps its current selection.
      foreach( clsKostenstellen cK in this.cboKostenstellen.Items ) {
        if( cK.ID == Global.gAusw.Kostenstelle ) {
          this.cboKostenstellen.SelectedIndex = iL;
          break;
        }
        iL++;
      }
    }

    private void SelectKategorieWithID( int ID ) {
      foreach( clsCheckView cKat in tvKat.Items ) {
        CheckItemWithIDRecursive( cKat, ID, true );
      }
    }

    /// <summary>
    /// Walks the whole subtree without stopping at the first match, so every node with that ID is
    /// set.
    /// </summary>
    private void CheckItemWithIDRecursive( clsCheckView c, int ID, bool bEin ) {
      if( c.dKat.ID == ID )
        c.isChecked = bEin;
      foreach( clsCheckView cU in c.Children ) {
        CheckItemWithIDRecursive( cU, ID, bEin );
      }
    }

    /// <summary>
    /// Fills an existing root node and hangs its children below it; the caller sets the root's
    /// outline level afterwards.
    /// </summary>
    private void AddItemToListViewRecursive( clsCheckView cKV, Procs.KategorieDaten kat ) {
      cKV.isChecked = false;
      cKV.dKat = kat;
      mParentID = kat.ID;
      foreach( Procs.KategorieDaten cKat in kat.Childs) {
        AddChildToListViewRecursive( cKV, cKat );
      }
    }

    /// <summary>
    /// Builds each child's subtree first and attaches the child afterwards; its level comes from
    /// walking its parents in mKat.
    /// </summary>
    private void AddChildToListViewRecursive( clsCheckView cKV, Procs.KategorieDaten kat ) {
      clsCheckView cKVN = new clsCheckView();
      cKVN.isChecked = false;
      cKVN.dKat = kat;
      cKVN.OutlineLevel = GetOutlineLevel( kat );
      foreach( Procs.KategorieDaten cKat in kat.Childs ) {
        AddChildToListViewRecursive(cKVN, cKat);
      }
      cKV.Children.Add( cKVN );
    }

    /// <summary>
    /// Counts ancestors, but skips the value 1: a root gives 0, one parent gives 2, and two parents
    /// give 3. For example, C under B under A: C's parent B gives 2, B's parent A gives 3, and A
    /// has no parent, so the result is 3.
    /// </summary>
    private int GetOutlineLevel( Procs.KategorieDaten kat ) {
      int iOut = 0;
      while( kat.ParentID > 0) {
        if( iOut < 1)
          iOut = 2;
        else
          iOut++;
        kat = mKat.ItemById( kat.ParentID );
      }
      return iOut;
    }

    /// <summary>
    /// Checks every node in the tree while chkClick is suppressed.
    /// </summary>
    private void btnCheck_Click(object sender, RoutedEventArgs e) {
      bDoClick = false;
      foreach( clsCheckView c in tvKat.Items )
        CheckItemsRecursive( c, true );
      bDoClick = true;
    }

    private void btnUncheck_Click(object sender, RoutedEventArgs e) {
      bDoClick = false;
      foreach( clsCheckView c in tvKat.Items ) {
        CheckItemsRecursive( c, false );
      }
      bDoClick = true;
    }

    /// <summary>
    /// Each root's Einnahme flag decides whether its whole subtree is checked, so expense roots are
    /// unchecked; btnAusgaben does the reverse.
    /// </summary>
    private void btnEinnahmen_Click(object sender, RoutedEventArgs e) {
      bDoClick = false;
      foreach( clsCheckView c in tvKat.Items ) {
        CheckItemsRecursive( c, c.Einnahme );
      }
      bDoClick = true;
    }

    private void btnAusgaben_Click(object sender, RoutedEventArgs e) {
      bDoClick = false;
      foreach( clsCheckView c in tvKat.Items ) {
        CheckItemsRecursive( c, !c.Einnahme );
      }
      bDoClick = true;
    }

    /// <summary>
    /// Sets the state on the node and on all of its descendants.
    /// </summary>
    private void CheckItemsRecursive( clsCheckView c, bool bEin ) {
      c.isChecked = bEin;
      foreach( clsCheckView cU in c.Children ) {
        CheckItemsRecursive( cU, bEin );
      }
    }

    /// <summary>
    /// Pushes the clicked node's state down to all descendants, then sets every ancestor to the
    /// same state. Checking a child therefore checks its parents, and unchecking it unchecks them.
    /// </summary>
    public void chkClick( clsCheckView cKat ) {
      if( !bDoClick )
        return;
      foreach( clsCheckView cU in cKat.Children) {
        CheckItemsRecursive( cU, cKat.isChecked );
      }
      bDoClick = false;
      // Roots and the pseudo categories have no parent above 0, so no ancestor walk runs for them.
      if( cKat.dKat.ParentID > 0 )
        CheckParentWithID( cKat.dKat.ParentID, cKat.isChecked );
      bDoClick = true;
    }

    /// <summary>
    /// Repeats full scans until the cursor reaches 0. For C under B under A, the first scan finds B
    /// inside root A and moves the cursor to A; the next scan matches root A and moves it to 0.
    /// Only nodes with children are compared, since only they can be parents.
    /// </summary>
    private void CheckParentWithID( int ParentID, bool bCheck ) {
      mParentID = ParentID;
      while( mParentID > 0 ) {
        foreach( clsCheckView c in tvKat.Items ) {
          if( c.Children.Count > 0) {
            if( c.dKat.ID == mParentID ) {
              c.isChecked = bCheck;
              mParentID = c.dKat.ParentID;
              break;
            }
            else
              CheckParentWithIDRecursive( c, c.dKat.ID, bCheck );
          }
        }
      }
    }

    /// <summary>
    /// Compares children against the shared mParentID rather than its ParentID argument, and
    /// advances that field on a match.
    /// </summary>
    private void CheckParentWithIDRecursive(clsCheckView cStart, int ParentID, bool bCheck) {
      bDoClick = false;
      foreach( clsCheckView cU in cStart.Children ) {
        if( cU.Children.Count > 0) {
          if( cU.dKat.ID == mParentID ) {
            cU.isChecked = bCheck;
            mParentID = cU.dKat.ParentID;
            break;
          }
          else
            CheckParentWithIDRecursive( cU, cU.dKat.ID, bCheck );
        }
      }
    }

    /// <summary>
    /// Stores the checkbox state directly in the evaluation settings.
    /// </summary>
    private void chkSumme_Click(object sender, RoutedEventArgs e) {
      Global.gAusw.HauptKatSumme = (bool)this.chkSumme.IsChecked;
    }

  }

  #region [ValueToBrushMultiConverter]
  /// <summary>
  /// Gives cells whose data is marked IsFixed the result grid's alternating row background. Grid
  /// row r reads mRows[r + 1], and the column is taken by DisplayIndex, so reordered columns read
  /// by their current position.
  /// </summary>
  public class ValueToBrushMultiConverter: IMultiValueConverter  {
    public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {
      DataGridCell cell = (DataGridCell)values[0];
      DataGridRow row = (DataGridRow)values[1];
      int ID = row.GetIndex() + 1;
      AuswDataCell c = Global.gAusw.cData.mRows[ID].Data(cell.Column.DisplayIndex);
      if( c != null ) {
        if( c.IsFixed )
          return Global.gfrmAusw.vo.grdAusw.AlternatingRowBackground;
      }
      // UnsetValue lets the binding fall back to its fallback or default value.
      return System.Windows.DependencyProperty.UnsetValue;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture ) {
      throw new NotSupportedException();
    }
  }
  #endregion

  #region [AlignmentConverter]
  /// <summary>
  /// Aligns amount cells right and all other cells left, looking up the cell data the same way as
  /// ValueToBrushMultiConverter.
  /// </summary>
  public class AlignmentConverter: IMultiValueConverter {
    public object Convert( object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {
      DataGridCell cell = (DataGridCell)values[0];
      DataGridRow row = (DataGridRow)values[1];
      int ID = row.GetIndex() + 1;
      AuswDataCell c = Global.gAusw.cData.mRows[ID].Data(cell.Column.DisplayIndex);
      if( c != null ) {
        return c.isBetrag ? HorizontalAlignment.Right : HorizontalAlignment.Left;
      }
      return System.Windows.DependencyProperty.UnsetValue;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture ) {
      throw new NotSupportedException();
    }
  }
  #endregion

  /// <summary>
  /// Plain holder that pairs an interval text with an index.
  /// </summary>
  public class clsChartIntervals {
    private string mInterval;
    private int mIndex;
    public string Interval {
      get { return mInterval; }
      set { mInterval = value; }
    }
    public int Index {
      get { return mIndex; }
      set { mIndex = value; }
    }
  }
}
