/*
 * Collects the bank code, the login page address and the user-agent choice into static properties
 * that later pages read, for example Senden reads m_blz.
 */
using System.Windows;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Scraping.Wizard
{
    /// <summary>
    /// Zugangsdaten.xaml: bank code and address of the bank's login page, which the next page opens.
    /// </summary>
    public partial class Zugangsdaten : MibelixWizardPage
    {
        /// <summary>
        /// Static, so the values outlive this page instance and are shared with the other wizard
        /// pages.
        /// </summary>
        public static string m_blz { get; set; }
        public static string m_url { get; set; }
        public static bool UserAgent { get; set; }

        public Zugangsdaten()
        {
            InitializeComponent();
        }

        public override bool OnLoad()
        {
            txtBLZ.Text = m_blz ?? "";
            txtURL.Text = m_url ?? "";
            chkUserAgent.IsChecked = UserAgent;
            return true;
        }

        public override bool Plausi()
        {
            // Only the trimmed length is checked, so any 8 characters pass. For example, "1234
            // 5678" trims to 9 characters and is rejected.
            if (txtBLZ.Text.Trim().Length != 8 || string.IsNullOrEmpty(txtURL.Text.Trim()))
            {
                MessageBox.Show("Bitte geben Sie die Bankleitzahl (8 Stellen) und die Adresse der Anmeldeseite ein.", "Steuerdatei anlernen");
                return false;
            }
            // The values are stored only after the check passes, so a rejected entry leaves the
            // earlier ones in place.
            m_blz = txtBLZ.Text.Trim();
            m_url = txtURL.Text.Trim();
            UserAgent = chkUserAgent.IsChecked == true;
            return true;
        }
    }
}
