/*
 * Preview page with no logic of its own: OnLoad and Plausi always return true, so it never blocks
 * the wizard, and GetGrid hands out its layout grid grd.
 */
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Chipcard
{
    /// <summary>
    /// Interaktionslogik für Vorschau.xaml
    /// </summary>
    public partial class Vorschau : MibelixWizardPage
    {
        public Vorschau()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool Plausi()
        {
            return (true);
        }

        public override bool OnLoad()
        {
            return(true);
        }
    }
}
