namespace Mibelix.Banco.WpfControls {
  using Mibelix.Banco.Wizard;

  /// <summary>
  /// Seite "Empfänger" von frmEmpfEdit: Name, Bankverbindung, Notiz und Skonto des Empfängers.
  /// frmEmpfEdit füllt und liest die Felder selbst.
  /// </summary>
  public partial class Empf : MibelixWizardPage {

    public Empf() {
      InitializeComponent();
    }
  }
}
