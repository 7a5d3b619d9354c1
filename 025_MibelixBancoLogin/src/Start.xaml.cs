/*
 * First wizard page: its three radio options choose the wizard path, namely demo data, a new first
 * user, or relocated or older data, and each Checked handler asks the Wizard to show the matching
 * tabs. The page always passes loading and validation, and Init must supply the Wizard before the
 * options can take effect.
 */
using System.Windows;
using System.Windows.Controls;

using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Interaktionslogik für Start.xaml
    /// </summary>
    public partial class Start : MibelixWizardPage
    {
        public Start()
        {
            InitializeComponent();
        }

        public void Init(Wizard wiz)
        {
            Wiz = wiz;
        }

        public Grid GetGrid()
        {
            return this.grd;
        }

        public override bool Plausi()
        {
            return true;
        }
        public override bool OnLoad()
        {
            return true;
        }

        private Wizard mWiz;
        public Wizard Wiz
        {
            get { return mWiz; }
            set { mWiz = value; }
        }

        /// <summary>
        /// The null check skips the call if Checked fires before Init has assigned Wiz.
        /// </summary>
        private void optDemo_Checked(object sender, RoutedEventArgs e)
        {
            if (Wiz != null) Wiz.ShowTabsDemoDaten();
        }

        private void optNeu_Checked(object sender, RoutedEventArgs e)
        {
            if (Wiz != null) Wiz.ShowTabsFirstUser();
        }

        private void optAlteDaten_Checked(object sender, RoutedEventArgs e)
        {
            if (Wiz != null) Wiz.ShowTabsFirstUmzugOderAlt();
        }
    }
}
