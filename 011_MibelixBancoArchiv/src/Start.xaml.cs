/*
 * Start page of a wizard where the user picks one of three archive modes with radio buttons. Each
 * click stores its mode in the shared Global.gModus and then calls SetArchive on the shared
 * Global.gfrm form.
 */
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Db;
using Microsoft.Win32;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Procs;
using System.Windows.Threading;

namespace Mibelix.Banco.Archiv
{
    /// <summary>
    /// Interaktionslogik für Start.xaml
    /// </summary>
    public partial class Start : MibelixWizardPage
    {
        public Start() {
            InitializeComponent();
        }

        /// <summary>
        /// Gives callers outside the page access to the layout grid grd.
        /// </summary>
        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Always returns true, so Plausi checks nothing on this page.
        /// </summary>
        public override bool Plausi() {

            return true;
        }

        public override bool OnLoad() {

            return true;
        }

        private void rbNewArchive_Click(object sender, RoutedEventArgs e) {

            Global.gModus = Global.eModus.Mod_NewArchive;

            Global.gfrm.SetArchive();
        }

        private void rbOldArchive_Click(object sender, RoutedEventArgs e) {

            Global.gModus = Global.eModus.Mod_OldArchive;

            Global.gfrm.SetArchive();
        }

        /// <summary>
        /// Unlike the other two handlers, this one is public.
        /// </summary>
        public void rbLoadArchive_Click(object sender, RoutedEventArgs e) {

            Global.gModus = Global.eModus.Mod_LoadArchive;

            Global.gfrm.SetArchive();
        }
    }
}
