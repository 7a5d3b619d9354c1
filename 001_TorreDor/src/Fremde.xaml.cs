/*
 * Window for the third-party accounts case. Its links open the agreement document and a mail
 * client, and each reports a failed launch in a message box. The start button launches remote
 * support only after the user confirms that the agreement is present.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace TorreDor
{
    /// <summary>
    /// Interaction logic for Fremde.xaml
    /// </summary>
    public partial class Fremde : Window
    {
        public Fremde()
        {
            InitializeComponent();
        }


        private void lnkVereinbarung_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passing the document path makes the system open it with its associated
                // application; only Win32Exception is caught here.
                Process.Start(Global.Pdf);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show("Die Vereinbarung konnte nicht geöffnet werden: " + ex.Message, "Fernwartung");
            }
        }

        private void lnkMail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("mailto: support@helpdesk.example");
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show("Das E-Mail-Programm konnte nicht geöffnet werden: " + ex.Message, "Fernwartung");
            }
        }


        private void cmdStart_Click(object sender, RoutedEventArgs e)
        {
            // StartFernwartung shows its own failure messages, and this window closes whether or
            // not the launch succeeded.
            if (this.chkLiegtVor.IsChecked.Value == true)
            {
                Global.StartFernwartung();
                Close();
            }
            else
                MessageBox.Show("Bitte bestätigen Sie, dass die Vereinbarung der MIBELIX AG vorliegt. Nur dann ist eine Fernwartung möglich.", "Fernwartung");

        }

    }
}
