/*
 * Wizard page whose hooks are all empty: OnLoad and Plausi return true so the wizard can always
 * proceed, the click and save handlers do nothing, and GetGrid hands out the grid named grd from
 * the markup.
 */
#pragma warning disable 1591

namespace Mibelix.Banco.WpfControls {
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Threading;
  using System.Xml.Serialization;


  using Mibelix.Banco.Wizard;
  using Mibelix.Banco.Procs;
  using Mibelix.Banco.Sepa;

  public partial class Mandat : MibelixWizardPage {

    public Mandat() {
      InitializeComponent();
      ShowMandat();
    }

    public Grid GetGrid() {
      return this.grd;
    }

    public override bool OnLoad() {
      return true;
    }

    public override bool Plausi() {
      return true;
    }

    public void OnWizardBackClick() {
    }

    public void OnWizardForwardClick() {
    }

    public void SaveOptions() {
    }

    private void ShowMandat() {
    }
  }
}

#pragma warning restore 1591
