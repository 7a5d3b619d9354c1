/*
 * Creates a new user with their own database file and settings file, as one page of a wizard. The
 * constructor pre-fills the new user ID and both paths from UserList. Plausi checks the entered
 * values in a fixed order and may delete an existing database file the user agrees to overwrite.
 * It then calls NeueDatenbank, which copies a template database, applies the password and
 * registers the user. The mDbCreated field carries the outcome of NeueDatenbank back to Plausi,
 * which returns it as the page's result.
 */
using System;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Interaktionslogik für UserDat.xaml
    /// </summary>
    public partial class UserDat : Mibelix.Banco.Wizard.MibelixWizardPage
    {
        /// <summary>
        /// ID for the new user, fixed when the page is constructed as one above UserList.MaxID (a
        /// MaxID of 3 gives 4).
        /// </summary>
        int mUserID = 0;
        /// <summary>
        /// Set to true only by NeueDatenbank, and only when both the password change and user
        /// registration succeed; Plausi returns this value.
        /// </summary>
        bool mDbCreated = false;
        const string DB_PWD = "DB_PASSWORD_PLACEHOLDER";

        public UserDat()
        {
            InitializeComponent();
            mUserID = UserList.MaxID + 1;
            txtDb.Text = UserList.NextDbName;
            txtOpt.Text = UserList.NextIniName;
        }

        public System.Windows.Controls.Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Each failed check shows a message, focuses the offending field and returns false so the
        /// wizard stays on this page; later checks run only if earlier ones passed.
        /// </summary>
        public override bool Plausi()
        {
            if (string.IsNullOrWhiteSpace(txtUser.Text))
            {
                System.Windows.MessageBox.Show("Bitte geben Sie einen Benutzernamen ein.", "Neuer Benutzer");
                txtUser.Focus();
                return false;
            }

            if (UserList.Exists(txtUser.Text))
            {
                System.Windows.MessageBox.Show("Ein Benutzer mit diesem Namen existiert bereits.", "Neuer Benutzer");
                txtUser.Focus();
                return false;
            }

            if (txtPwd.Password != txtPwd2.Password)
            {
                System.Windows.MessageBox.Show("Die eingegebenen Passwörter sind nicht identisch!", "Neuer Benutzer");
                txtPwd.Focus();
                return false;
            }
            // An empty password is allowed: answering Yes returns to the password field, while No
            // continues without a password.
            if(string.IsNullOrWhiteSpace(txtPwd.Password))
            {
                if (System.Windows.MessageBox.Show("ACHTUNG: Wenn Sie kein Passwort für Ihre Datenbank vergeben, dann kann diese Datenbank von jedem geöffnet werden, der Zugriff auf Ihren PC hat!\n"
                    + "Außerdem können Sie zu Ihrer eigenen Sicherheit in einer Datenbank ohne Passwort keine PIN oder TANs speichern.\n"
                    + "Möchten Sie jetzt ein Passwort vergeben?",
                                "Sicherheits-Warnung",
                                System.Windows.MessageBoxButton.YesNo,
                                System.Windows.MessageBoxImage.Exclamation)
                    == System.Windows.MessageBoxResult.Yes)
                {
                    txtPwd.Focus();
                    return false;
                }
            }

            // The name must end with ".alfdb7", so "HbDat001.alfdb7" passes and "HbDat001.db"
            // fails.
            if(string.IsNullOrWhiteSpace(txtDb.Text) || txtDb.Text.Length<6 || !txtDb.Text.EndsWith(".alfdb7"))
            {
                System.Windows.MessageBox.Show("Bitte wählen Sie einen gültigen Dateinamen - z.B. HbDat001.alfdb7", "Neuer Benutzer");
                txtDb.Focus();
                return false;
            }
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(txtDb.Text)))
            {
                System.Windows.MessageBox.Show("Das gewählte Verzeichnis für die Datenbank existiert nicht.", "Neuer Benutzer");
                txtDb.Focus();
                return false;
            }
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(txtOpt.Text)))
            {
                System.Windows.MessageBox.Show("Das gewählte Verzeichnis für die Einstellungen existiert nicht.", "Neuer Benutzer");
                txtOpt.Focus();
                return false;
            }
            // File.Copy in NeueDatenbank does not overwrite an existing target, so an accepted
            // overwrite deletes the old file here first.
            if (System.IO.File.Exists(txtDb.Text))
            {
                if (System.Windows.MessageBox.Show("Diese Datenbank existiert bereits. Möchten Sie diese überschreiben?",
                    "Neuer Benutzer", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
                    == System.Windows.MessageBoxResult.No)
                {
                    expPaths.IsExpanded = true;
                    txtDb.Focus();
                    return false;
                }
                System.IO.File.Delete(txtDb.Text);
            }
            // Reset before each attempt so a result from an earlier call cannot leak into this
            // one.
            mDbCreated = false;
            NeueDatenbank();
            return mDbCreated;
        }

        private void txtUserPwd_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// If the template is missing it shows an error and returns without copying, leaving
        /// mDbCreated false so Plausi fails.
        /// </summary>
        void NeueDatenbank()
        {
            // The setting is joined to the file name without a separator, so the template path
            // must already end with one.
            string SourceFileName = Option.MibelixOption.GetSetting(Option.MibelixOption.mibelixSettings.SQLTemplatePath) + "HbLeer.new";
            if (!System.IO.File.Exists(SourceFileName))
            {
                System.Windows.MessageBox.Show("Leere Datenbank-Datei existiert nicht. Bitte installieren Sie MIBELIX-BanCo neu.", "Neue Datenbank",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            System.IO.File.Copy(SourceFileName, txtDb.Text);
            // The user is registered with the new ID only if setting the password on the fresh
            // copy succeeds.
            if (Procs.ChangePassword(txtDb.Text, txtPwd.Password, chkPwdReset.IsChecked.Value, txtUser.Text))
            {
                mDbCreated = Procs.AddUser(mUserID, txtUser.Text.Trim(), txtDb.Text, txtOpt.Text);
            }
        }

        /// <summary>
        /// Opens a save dialog starting at the current database path; the text box changes only
        /// when the dialog is confirmed, and any exception is shown as a message.
        /// </summary>
        private void cmdDb_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog loBox = new Microsoft.Win32.SaveFileDialog();
                loBox.DefaultExt = ".alfdb7";
                loBox.Filter = "MIBELIX-BanCo 7 Datenbank (.alfdb7)|*.alfdb7;*.alfsql7|MIBELIX-BanCo 7 SQL-Konfigurations-Datei (.alfsql7)|*.alfsql7";
                loBox.InitialDirectory = System.IO.Path.GetDirectoryName(txtDb.Text);
                loBox.FileName = System.IO.Path.GetFileName(txtDb.Text);
                if (loBox.ShowDialog() == true)
                    txtDb.Text = loBox.FileName;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Login.NeuUser.Db_Click");
            }
        }

        /// <summary>
        /// Works like cmdDb_Click, but for the options file with the ".aop7" extension.
        /// </summary>
        private void cmdOpt_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog loBox = new Microsoft.Win32.SaveFileDialog();
                loBox.DefaultExt = ".aop7";
                loBox.Filter = "MIBELIX-BanCo 7 Optionendatei (.aop7)|*.aop7";
                loBox.InitialDirectory = System.IO.Path.GetDirectoryName(txtOpt.Text);
                loBox.FileName = System.IO.Path.GetFileName(txtOpt.Text);
                if (loBox.ShowDialog() == true)
                    txtOpt.Text = loBox.FileName;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Login.NeuUser.IniEdit_Click");
            }
        }

    }
}
