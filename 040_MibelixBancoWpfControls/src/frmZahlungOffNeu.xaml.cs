/*
 * Confirmation window for an offline payment. ShowForm fills read-only labels from the given
 * KontoDaten and MibelixZahlform, choosing the heading by payment type. Result turns true only
 * through the OK button, which also records whether the recipient should be saved. The expander
 * for saving the recipient opens and closes a popup holding the options control.
 */
#pragma warning disable 1591

namespace Mibelix.Banco.WpfControls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  using Mibelix.Banco.Sepa;
  using Mibelix.Banco.Procs;

  /// <summary>
  /// Interaction logic for frmZahlungOffNeu.xaml
  /// </summary>
  public partial class frmZahlungOffNeu : Window {
    #region -> Variablen

    Boolean mbResult = false;
    KontoDaten mKonto;
    MibelixZahlform mZahlForm;
    bool mbSaveThisEmpf;
    #endregion

    #region -> Konstruktor

    public frmZahlungOffNeu() {
      this.InitializeComponent();
      // ShowForm runs only if zahlForm is already set, since it reads zahlForm.Typ.
      if (zahlForm != null) {
        this.ShowForm();
      }
    }

    public frmZahlungOffNeu(KontoDaten konto, MibelixZahlform zahl) {
      this.Konto = konto;
      this.zahlForm = zahl;
      // Konto and zahlForm are set first, and ShowForm comes after InitializeComponent because it
      // writes into the controls the markup creates.
      this.InitializeComponent();
      this.ShowForm();
    }

    #endregion

    #region -> Property
    public KontoDaten Konto { get => mKonto; set => mKonto = value; }
    public MibelixZahlform zahlForm { get => mZahlForm; set => mZahlForm = value; }

    public Boolean Result {
      get {
        return mbResult;
      }
    }

    public Boolean SaveThisEmpf { get => mbSaveThisEmpf; set => mbSaveThisEmpf = value; }
    #endregion

    #region -> Events

    private void cmdOk_Click(object sender, RoutedEventArgs e) {
      // Closing the window any other way leaves Result false.
      mbResult = true;
      // The recipient options are read and saved only while the expander is visible; for transfers
      // ShowForm collapses it, so SaveThisEmpf becomes false.
      if (expEmpfSave.Visibility == Visibility.Visible) {
        this.SaveThisEmpf = this.empfOptions.SaveThisEmpf;
        this.empfOptions.SaveOptions();
      }
      else {
        this.SaveThisEmpf = false;
      }
      this.Close();
    }
    #endregion

    #region -> Methoden

    private void ShowForm() {
      switch (zahlForm.Typ) {
        case MibelixZahlform.MibelixZahlTyp.Gut:
          lblAuftrag.Content = "Diese Einzahlung wird den Umsätzen hinzugefügt";
          break;
        case MibelixZahlform.MibelixZahlTyp.Last:
          lblAuftrag.Content = "Diese Auszahlung wird den Umsätzen hinzugefügt";
          break;
        case MibelixZahlform.MibelixZahlTyp.Umb:
          lblAuftrag.Content = "Diese Umbuchung wird den Umsätzen hinzugefügt";
          // Transfers between own accounts have no external recipient to save, and the name label
          // refers to the account instead.
          expEmpfSave.Visibility = Visibility.Collapsed;
          lblName.Content = "Konto-Name:";
          break;
      }

      if (Konto != null) {
        lblKontoName.Content = Konto.KontoName;
      }

      // AusfDatum is converted to display text by ConvHBCI2DateString before being shown.
      lblDatum.Content = MibelixProcs.ConvHBCI2DateString(zahlForm.AusfDatum);
      lblBetrag.Content = zahlForm.Betrag;
      lblBic.Content = zahlForm.EmpfBLZ;
      lblEmpfName.Content = zahlForm.EmpfName;
      lblIban.Content = SepaCheck.FormatIBAN(zahlForm.EmpfKontoNr, false);
      lblVwz.Text = zahlForm.Vwz;
    }
    #endregion

    private void expEmpfSave_Expanded(object sender, RoutedEventArgs e) {
      popOpt.IsOpen = true;
    }

    private void expEmpfSave_Collapsed(object sender, RoutedEventArgs e) {
      popOpt.IsOpen = false;
    }

    private void empfOptions_PopupClose() {
      popOpt.IsOpen = false;
      // Collapsing the expander also raises expEmpfSave_Collapsed, which closes the popup a second
      // time without further effect.
      expEmpfSave.IsExpanded = false;
    }
  }
}

#pragma warning restore 1591
