/*
 * Collects one line of text, either shown or masked, and keeps it as Result only when OK is
 * clicked. Closing the window any other way leaves Result as the empty string it starts with.
 */
using System;
using System.Windows;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Eingabe-Fenster; Result ist die Eingabe nach OK, sonst "".
    /// </summary>
    public partial class InputBox : Window
    {
        private string mResult = "";

        public InputBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Verdeckte Eingabe (Passwort).
        /// </summary>
        public bool Password
        {
            set
            {
                txtEingabe.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                pwdEingabe.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string Result
        {
            get { return mResult; }
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting Password switches which box is visible, and OK reads whichever one is
            // visible, so set Password before showing the window to get the masked box.
            mResult = pwdEingabe.Visibility == Visibility.Visible ? pwdEingabe.Password : txtEingabe.Text;
            Close();
        }
    }
}
