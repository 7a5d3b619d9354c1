/*
 * Wizard page that reads the stored protocol setting, checks the PC/SC or CT-API radio button to
 * match, and lists the entries of Global.gReaders with a matching info text. OnLoad rebuilds this
 * view each time, and Plausi uses the same reader count to decide whether the page is accepted.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Chipcard
{
    public partial class Protokoll : MibelixWizardPage
    {
        public Protokoll()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Rebuilds the reader view on every load and never refuses the load.
        /// </summary>
        public override bool OnLoad()
        {
            ShowAvailableReaders();
            return true;
        }

        /// <summary>
        /// Accepts the page only when Global.gReaders holds at least one entry, the case in which
        /// ShowAvailableReaders keeps the protocol controls visible.
        /// </summary>
        public override bool Plausi()
        {
            if (Global.gReaders.Count() > 0)
            return true;
            return false;
        }

        public void ShowAvailableReaders()
        {
            // Only the value mapping to ctapi checks CT-API; any other number, even one with no
            // enum member, checks PC/SC.
            // The card-reader setup stores usePCSC for all users; before any setup it is empty.
            int iProt;
            // An empty or non-numeric value makes TryParse fail and leave iProt at 0, so the cast
            // yields the enum's zero value.
            Int32.TryParse(Option.MibelixOption.ReadIni("CT-StandardReader", "usePCSC", true), out iProt);
            Global.gProtokoll = (Global.eProtokoll)iProt;

            if (Global.gProtokoll == Global.eProtokoll.ctapi)
                rbCTAPI.IsChecked = true;
            else
                rbPCSC.IsChecked = true;

            // Clearing first keeps a repeated OnLoad from adding the readers twice.
            lstReaders.Items.Clear();
            MibelixPcsc.GetReaders();
            string infoString = "";
            string protoString = "Bitte wählen Sie, ob die Kommunikation zum Chipkartenleser \r\nüber das PC/SC- oder CT-API-Protokoll stattfinden soll.";

            if (Global.gReaders.Count() < 1)
            {
                infoString = "Es konnte kein Chipkartenleser gefunden werden.\n\nBitte installieren Sie ggf. die Chipkartenleser-Software erneut";
                rbPCSC.Visibility = Visibility.Hidden;
                rbCTAPI.Visibility = Visibility.Hidden;
                lstReaders.Visibility = Visibility.Hidden;
                lblProtokoll.Visibility = Visibility.Hidden;
                lblInfo.Content = infoString;
            }
            else
            {
                // One reader gets the singular text; two or more get the plural text asking for a
                // choice.
                if (Global.gReaders.Count() < 2)
                {
                    infoString = "Das folgende Kartenlesergerät wurde auf dem Rechner gefunden.\n\n";
                }
                else
                {
                    infoString = "Folgende Kartenlesergeräte wurde auf dem Rechner gefunden.\r\nBitte wählen Sie eine Kartenleser aus.\n\n";
                }

                // Shown again because an earlier run with no readers may have hidden them.
                rbPCSC.Visibility = Visibility.Visible;
                rbCTAPI.Visibility = Visibility.Visible;
                lstReaders.Visibility = Visibility.Visible;
                lblProtokoll.Visibility = Visibility.Visible;

                lblInfo.Content = infoString;
                lblProtokoll.Content = protoString;
                foreach (string reader in Global.gReaders)
                {
                    lstReaders.Items.Add(reader);
                }
                // Preselects the first reader, so a selection exists even when only one is listed.
                lstReaders.SelectedIndex = 0;
            }
        }
    }
}
