/*
 * Window shown when consent for own accounts already exists; one button launches remote support
 * and the other sends a revocation, and each closes the window only on success.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorreDor
{
    /// <summary>
    /// Interaction logic for EigeneVorhanden.xaml
    /// </summary>
    public partial class EigeneVorhanden : Window
    {
        public EigeneVorhanden()
        {
            InitializeComponent();
        }

        private void cmdStart_Click(object sender, RoutedEventArgs e)
        {
            if (Global.StartFernwartung())
            {
                this.Close();
            }
        }

        /// <summary>
        /// Revocation needs the checkbox cleared, the reverse of the grant windows, where it must
        /// be set.
        /// </summary>
        private void cmdWiderrufen_Click(object sender, RoutedEventArgs e)
        {
            // Zustimmung zurückziehen
            if (chkDaten.IsChecked.Value)
            {
                MessageBox.Show("Bitte entfernen Sie den Haken und klicken Sie dann auf 'Widerrufen'");
                return;
            }
            if (Global.SendCommDSGWiderruf())
            {
                this.Close();
            }
        }
    }
}
