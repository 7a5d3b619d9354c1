/*
 * Window for granting consent for the user's own accounts. The constructor prefills the e-mail
 * from shared state and, for non-customers only, shows the extra controls and makes the window
 * taller. The send button needs the checkbox and, while the e-mail box is visible, a roughly
 * plausible address before it hands the grant request to the shared state. The start button needs
 * only the checkbox and closes the window once remote support has launched.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorreDor
{
    /// <summary>
    /// Interaction logic for Eigene.xaml
    /// </summary>
    public partial class Eigene : Window
    {
        public Eigene()
        {
            InitializeComponent();

            txtMail.Text = Global.Mail;

            if (Global.IsKunde)
            {
                // The two heights differ by 80 units, the room taken by the non-customer controls
                // shown in the other branch.
                this.Height = 320;
                tbKeinKunde.Visibility = Visibility.Collapsed;
                spKeinKunde.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.Height = 400;
                tbKeinKunde.Visibility = Visibility.Visible;
                spKeinKunde.Visibility = Visibility.Visible;
            }

        }

        private void cmdSend_Click(object sender, RoutedEventArgs e)
        {
            if (!chkDaten.IsChecked.Value)
            { 
                MessageBox.Show("Bitte bestätigen Sie, dass Sie einverstanden sind, indem Sie den Haken setzen.", "Einverständnis");
                return;
            }
            // The address is checked only while the box is visible.
            if (txtMail.Visibility == Visibility.Visible)
            {
                if (!MailIsValid(txtMail.Text))
                {
                    MessageBox.Show("Bitte geben Sie eine gültige E-Mail-Adresse ein.", "E-Mail-Adresse");
                    return;
                }
            }

            // Server aufrufen, und Zustimmung über MIBELIX.BanCo.Comm DLL übertragen

            Global.SendCommDSG(txtMail.Text);
        }

        private void cmdStart_Click(object sender, RoutedEventArgs e)
        {
            if (!chkDaten.IsChecked.Value)
            { 
                MessageBox.Show("Bitte bestätigen Sie, dass Sie einverstanden sind, indem Sie den Haken setzen.\nDanach bitte auf 'Senden' klicken, um Ihre Zustimmung zu übermitteln.", "Einverständnis");
                return;
            }
            // On a failed launch the window stays open so the user can try again.
            if (Global.StartFernwartung())
            {
                this.Close();
            }

        }

        private bool MailIsValid(string mail)
        {
            // Prüfen
            if (mail.Length < 7)
                return false;
            if (mail.IndexOf('@') < 1)
                return false;

            return true;
        }

    }
}
