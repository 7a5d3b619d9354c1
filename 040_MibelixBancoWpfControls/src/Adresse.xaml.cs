namespace Mibelix.Banco.WpfControls {
  using Mibelix.Banco.Wizard;

  /// <summary>
  /// Seite "Adresse" von frmEmpfEdit: Straße, Ort und Telefon des Empfängers.
  /// frmEmpfEdit füllt und liest die Felder selbst.
  /// </summary>
  public partial class Adresse : MibelixWizardPage {

    public Adresse() {
      InitializeComponent();
    }
  }
}
