/*
 * Shows three folder settings (all-users settings, current-user settings and the statement PDF
 * folder), lets the user change them through folder dialogs, and saves them. ShowOptions moves
 * grdPfade into optPfade and fills the text boxes. The edit handlers update a box only when the
 * dialog returns a non-blank path that PathIsNotProgramFiles accepts. For the two settings folders
 * they also set a change flag and are refused in the USB version. SaveOptions moves the settings
 * folders only when a flag is set and always writes the PDF path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Interaktionslogik für Pfade.xaml
    /// </summary>
    public partial class Pfade : MibelixWizardPage
    {

        /// <summary>
        /// Set only by cmdAllEdit_Click and cmdUserEdit_Click and never reset here; either one
        /// makes SaveOptions call the move.
        /// </summary>
        bool mAllUserChanged = false;
        bool mCurUserChanged = false;

        public Pfade()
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

        public void SaveOptions()
        {
            // Both paths are passed even if only one changed, and the notice tells the user they
            // take effect only after a restart.
            if (mAllUserChanged || mCurUserChanged)
            {
                MibelixOption.SetSettingPathsWithMove(txtAllUser.Text, txtCurUser.Text);
                MessageBox.Show("Die geänderten Einstellungs-Pfade werden erst nach einem Neustart wirksam.", "Pfade", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // Unlike the settings folders, the PDF path is written on every save, whether or not
            // it was changed.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPdfPath, txtAuszug.Text);
        }

        private void ShowOptions()
        {
            optPfade.AddHeader("Pfad-Einstellungen");
            grd.Children.Remove((UIElement)grdPfade);
            optPfade.AddContainer(grdPfade);
            txtAllUser.Text = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser);
            txtCurUser.Text = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathAppData);
            txtAuszug.Text = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPdfPath);
        }

        private void cmdAllEdit_Click(object sender, RoutedEventArgs e)
        {

            // In the USB version the settings folder cannot be moved, so the folder dialog is not
            // opened at all.
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgUSBVersion))
            {
                MessageBox.Show("Bei der USB-Version kann der Einstellungs-Pfad nicht geändert werden. " +
                              "Die Einstellungen müssen immer auf dem USB-Stick liegen");
            }
            else
            {
                string path = MibelixOption.BrowseFolder("Bitte wählen Sie den gewünschten Pfad für die allgemeinen Einstellungen", txtAllUser.Text);
                // A blank result, such as from a cancelled dialog, and a path rejected by
                // PathIsNotProgramFiles both leave the box and the change flag untouched.
                if (string.IsNullOrWhiteSpace(path) == false)
                {
                    if (MibelixOption.PathIsNotProgramFiles(path))
                    {
                        txtAllUser.Text = path;
                        mAllUserChanged = true;
                    }
                }
            }
        }

        private void cmdAuszugEdit_Click(object sender, RoutedEventArgs e)
        {
            // Same checks as for the settings folders, but with no USB restriction and no change
            // flag, since this path is saved every time.
            string path = MibelixOption.BrowseFolder("Bitte wählen Sie den gewünschten Pfad für neue Kontoauszüge", txtAuszug.Text);
            if (string.IsNullOrWhiteSpace(path) == false)
            {
                if (MibelixOption.PathIsNotProgramFiles(path))
                {
                    txtAuszug.Text = path;
                }
            }
        }

        private void cmdAuszugOpen_Click(object sender, RoutedEventArgs e)
        {
            MibelixOption.OpenExplorer(txtAuszug.Text);
        }

        private void cmdUserEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgUSBVersion))
            {
                MessageBox.Show("Bei der USB-Version kann der Einstellungs-Pfad nicht geändert werden. " +
                               "Die Einstellungen müssen immer auf dem USB-Stick liegen");
            }
            else
            {
                string path = MibelixOption.BrowseFolder("Bitte wählen Sie den gewünschten Pfad für die Benutzer-Einstellungen", txtCurUser.Text);
                if (string.IsNullOrWhiteSpace(path) == false)
                {
                    if (MibelixOption.PathIsNotProgramFiles(path))
                    {
                        txtCurUser.Text = path;
                        mCurUserChanged = true;
                    }
                }
            }
        }

        private void cmdAllOpen_Click(object sender, RoutedEventArgs e)
        {
            MibelixOption.OpenExplorer(txtAllUser.Text);
        }

        private void cmdUserOpen_Click(object sender, RoutedEventArgs e)
        {
            MibelixOption.OpenExplorer(txtCurUser.Text);
        }

    }
}
