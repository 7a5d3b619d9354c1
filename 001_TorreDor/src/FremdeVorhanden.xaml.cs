/*
 * Window shown when only third-party consent exists; it offers a mail link and a start button that
 * works only after a confirmation checkbox is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace TorreDor
{
    /// <summary>
    /// Interaction logic for FremdeVorhanden.xaml
    /// </summary>
    public partial class FremdeVorhanden : Window
    {
        public FremdeVorhanden()
        {
            InitializeComponent();
        }

        private void lnkMail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Handled as in the third-party window; only Win32Exception is caught.
                Process.Start("mailto: support@helpdesk.example");
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show("Das E-Mail-Programm konnte nicht geöffnet werden: " + ex.Message, "Fernwartung");
            }
        }


        private void cmdStart_Click(object sender, RoutedEventArgs e)
        {
            // The window closes after the launch attempt whatever its outcome, since
            // StartFernwartung reports failures itself.
            if (this.chkDaten.IsChecked.Value == true)
            {
                Global.StartFernwartung();
                this.Close();
            }
            else
                MessageBox.Show("Bitte bestätigen Sie, dass die Datenschutzvereinbarung der MIBELIX AG bereits vorliegt.", "Fernwartung");

        }
    }
}
