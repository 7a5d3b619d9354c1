/*
 * Lets the user pick one of eight evaluation variants by radio button and stores the choice in the
 * shared wizard state. Every Checked handler calls SetVariante, which writes the variant to
 * Global.gAusw and refreshes the main form. SelectVariante drives the same path from code, and
 * Plausi later uses the stored variant to decide whether single transactions are shown.
 */
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Auswertung
{
  /// <summary>
  /// Interaction logic for Variante.xaml
  /// </summary>
  public partial class Variante : MibelixWizardPage
  {
    public Variante()
    {
      InitializeComponent();
    }

    /*------------------------------------------*/

    public System.Windows.Controls.Grid GetGrid()
    {
      return grd;
    }

    /*------------------------------------------*/

    /* *********************************
     * die OnLoad, Validate etc. Funktionen sind nur aufgerufen worden, wenn das
     * Wizard-Formular (abgeleitet von Page) im Tabitem gehostet wird.
     * *********************************/

    public override bool OnLoad()
    {
      return true;
    }

    /*------------------------------------------*/

    public override bool Plausi()
    {
      // The two Umsätze variants turn the transaction display on and the six others turn it off;
      // any other value leaves AnzeigeUms as it was. Plausi never returns false, so the page can
      // always be left.
      switch (Global.gAusw.Variante)
      {
        case Global.eVariante.EinAus:
        case Global.eVariante.Kontostand:
        case Global.eVariante.KategorieVergleich:
        case Global.eVariante.EmpfängerVergleich:
        case Global.eVariante.Ein:
        case Global.eVariante.Aus:
          Global.gAusw.AnzeigeUms = false;
          break;

        case Global.eVariante.KategorieUmsätze:
        case Global.eVariante.EmpfängerUmsätze:
          Global.gAusw.AnzeigeUms = true;
          break;
      }
      return true;
    }


    private void rbEin_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.Ein);
    }

    private void rbAus_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.Aus);
    }

    private void rbEinAus_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.EinAus);
    }

    private void rbKto_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.Kontostand);
    }

    private void rbKat_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.KategorieVergleich);
    }

    private void rbKatBuch_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.KategorieUmsätze);
    }

    private void rbEmpf_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.EmpfängerVergleich);
    }

    private void rbEmpfBuch_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      SetVariante(Global.eVariante.EmpfängerUmsätze);
    }

    /*------------------------------------------*/

    public void SetVariante(Global.eVariante eV)
    {
      // Each step has its own null check, so the call does nothing harmful while the shared state
      // or the main form is absent.
      if (Global.gAusw != null) Global.gAusw.Variante = eV;
      
			if (Global.gfrmAusw != null)
			{
				Global.gfrmAusw.SetAuswertung();
				// The no-balance option is offered only for the EinAus variant; Hidden keeps its
				// layout space, so the options panel does not shift.
				Global.gfrmAusw.vo.chkNoSaldo.Visibility = (eV == Global.eVariante.EinAus) ?
					System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
			}
    }

    /*------------------------------------------*/

    public void SelectVariante(Global.eVariante eV)
    {
      switch (eV)
      {
        case Global.eVariante.Aus:
          rbAus.IsChecked = true;
          break;

        case Global.eVariante.Ein:
          rbEin.IsChecked = true;
          break;

        case Global.eVariante.EinAus:
          rbEinAus.IsChecked = true;
          break;

        case Global.eVariante.Kontostand:
          rbKto.IsChecked = true;
          break;

        case Global.eVariante.KategorieVergleich:
          rbKat.IsChecked = true;
          break;

        case Global.eVariante.KategorieUmsätze:
          rbKatBuch.IsChecked = true;
          break;

        case Global.eVariante.EmpfängerVergleich:
          rbEmpf.IsChecked = true;
          break;

        case Global.eVariante.EmpfängerUmsätze:
          rbEmpfBuch.IsChecked = true;
          break;
      }

      // Setting IsChecked raises Checked only when the button was not already checked, so this
      // explicit call makes sure the variant is stored and the form refreshed either way. When the
      // event does fire, SetVariante runs twice with the same value.
      SetVariante(eV);
    }
  }
}
