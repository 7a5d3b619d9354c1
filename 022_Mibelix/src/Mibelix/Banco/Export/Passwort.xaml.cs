/*
 * The page shows Global.gsPasswort in both password boxes when it loads. On leaving, it writes the
 * first box back only when both entries are the same.
 */
using System.Windows;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Passwort der Access-Datei (Global.gsPasswort).
    /// </summary>
    public partial class Passwort : MibelixWizardPage
    {
        public Passwort()
        {
            InitializeComponent();
        }

        public override bool OnLoad()
        {
            pwd1.Password = Global.gsPasswort;
            pwd2.Password = Global.gsPasswort;
            return true;
        }

        public override bool Plausi()
        {
            // A mismatch keeps the wizard on this page, and Global.gsPasswort stays as it was.
            if (pwd1.Password != pwd2.Password)
            {
                MessageBox.Show("Die beiden Passwörter stimmen nicht überein.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            Global.gsPasswort = pwd1.Password;
            return true;
        }
    }
}
