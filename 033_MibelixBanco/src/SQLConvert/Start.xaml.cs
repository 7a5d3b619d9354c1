/*
 * The first wizard page has no checks, since Plausi and OnLoad always return true, and only offers
 * two links. One opens the SQL Server guide PDF from the configured documentation folder with the
 * system's default program; the other opens a web page for requesting an offer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Db;
using System.Diagnostics;

namespace Mibelix.Banco.SQLConvert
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
        public Grid GetGrid()
        {
            return grd;
        }
        public override bool Plausi()
        {
            return true;
        }
        public override bool OnLoad()
        {
            return true;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // A backslash is inserted between the documentation folder setting and the file name.
            string sPdf = Mibelix.Banco.Option.MibelixOption.GetSetting(Option.MibelixOption.mibelixSettings.sPathBancoDocumentation) + "\\Anleitung BanCo auf SQL-Server.pdf";
            Process.Start(sPdf);
        }

        private void Hyperlink_RequestNavigate_2(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/angebot-fuer-entschluesselung-sql-datenbank-anfordern.html");
        }
    }
}
