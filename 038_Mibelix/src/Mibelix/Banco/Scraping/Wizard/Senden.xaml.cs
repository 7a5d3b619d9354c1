/*
 * Plausi sends the data gathered on earlier pages: the bank code from Zugangsdaten and the control
 * text from Anmelden. OnLoad only announces where it goes.
 */
using System;
using System.Windows;
using Mibelix.Banco.Scraping.Classes;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Scraping.Wizard
{
    /// <summary>
    /// Senden.xaml: sends the control file, encrypted as the scraping component reads it, to the script
    /// service under the bank code.
    /// </summary>
    public partial class Senden : MibelixWizardPage
    {
        public Senden()
        {
            InitializeComponent();
        }

        public override bool OnLoad()
        {
            txtInfo.Text = "Die Steuerdatei wird für die Bankleitzahl " + Zugangsdaten.m_blz + " an den MIBELIX-BanCo Server gesendet.";
            return true;
        }

        public override bool Plausi()
        {
            try
            {
                // The text is encrypted with Crypter before the call. The server's reply is shown
                // in txtInfo.
                string ret = MainWindow.m_server.UpdateScrapingScript(Zugangsdaten.m_blz, Crypter.Encrypt(Anmelden.m_xmlContent, null));
                txtInfo.Text = "Steuerdatei gesendet: " + ret;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Die Steuerdatei konnte nicht gesendet werden:" + Environment.NewLine + ex.Message, "Steuerdatei senden");
                return false;
            }
        }
    }
}
