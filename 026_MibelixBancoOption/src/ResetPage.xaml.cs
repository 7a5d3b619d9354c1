/*
 * Wizard page whose only action resets the current user's settings: after a Yes answer,
 * cmdReset_Click deletes the INI file named by the mibelixSetIniDatei setting. There is no
 * SaveOptions; the deletion happens at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Interaktionslogik für Reset.xaml
    /// </summary>
    public partial class Reset : MibelixWizardPage
    {
        public Reset()
        {
            InitializeComponent();
            ShowOptions();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            return true;
        }

        public override bool Plausi()
        {
            return true;
        }

        public void OnWizardBackClick()
        {
        }

        public void OnWizardForwardClick()
        {
        }

        private void cmdReset_Click(object sender, RoutedEventArgs e)
        {
            // No is the default button, so confirming with Enter does not delete anything.
            if (MessageBox.Show("Möchten Sie wirklich alle Einstellungen des aktuellen Benutzers zurücksetzen?", "Zurücksetzen", MessageBoxButton.YesNo,
               MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                try
                {
                    // A failed delete is reported, but execution continues, so the success message
                    // below appears in that case too.
                    System.IO.File.Delete(MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                MessageBox.Show("Die Einstellungen wurden zurückgesetzt. Sie müssen MIBELIX-BanCo neu starten, damit alle Änderungen wirksam werden.");

            }
        }

        private void ShowOptions()
        {
            optReset.AddHeader("Einstellungen zurücksetzen");
        }
    }
}
