/*
 * Two WPF login dialogs work from a shared user list. UserChange fills a combo box from UserList,
 * shows the password box only when Procs reports a password for the selected user's database, and
 * then logs that user in or deletes them, depending on the DeleteUser flag set before the window
 * is shown. DbNotFound handles a user whose database file is missing or defective. It lets the
 * user pick a new file, storing its relative path in the user record through Procs.FindUser, or
 * delete the user. Both windows report back through public properties that the caller reads after
 * the window closes: a null User means Cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Microsoft.Win32;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.Login
{
    public partial class UserChange : Window
    {
        /// <summary>
        /// Backing field for User; it stays null until Login or Delete assigns the combo selection,
        /// and Cancel sets it back to null.
        /// </summary>
        private UserData user;

        public bool DeleteUser; //=> true, wenn Benutzer gelöschtr werden soll
        /// <summary>
        /// Reset to false on every ShowUsers call.
        /// </summary>
        public bool ShowNewUser;

        //================================================================================
        public UserChange(bool fromDemo)//Constructor
        {
            // Must run before ShowUsers, because ShowUsers reads and sets cboUser, which exists
            // only after the XAML is loaded.
            InitializeComponent();

            ShowUsers(fromDemo);

            // Runs before CommRegDaten is read, so whatever this call does to the registration
            // state is in effect when the header text is taken.
            Procs.CommRegState();
            lblHeader.Content = Procs.CommRegDaten;

        } //Constructor

        //================================================================================
        public UserData User
        {
            get { return user; }
            set { user = value; }
        }

        //================================================================================
        private void ShowUsers(bool fromDemo)
        {
            try
            {
                ShowNewUser = false;
                UserData aktUser = null;

                // The change list is refilled on every call so that the non-demo branch binds
                // current data.
                UserList.FillWechselList();
                // Clearing the source first makes the combo drop the previous binding before a new
                // list is assigned.
                cboUser.ItemsSource = null;
                
                if (fromDemo)
                    cboUser.ItemsSource = UserList.Items;
                else
                    cboUser.ItemsSource = UserList.WechselList;

                // If several users are flagged Aktiv, the loop keeps the last one found; if none
                // is, the first entry is selected instead.
                foreach (UserData u in this.cboUser.ItemsSource)
                {
                    if (u.Aktiv)
                    {
                        aktUser = u;
                    }
                }
                // Changing the selection here raises cboUser_SelectionChanged, which lays out the
                // password and hint controls for the chosen user.
                if (aktUser != null)
                    this.cboUser.SelectedItem = aktUser;
                else
                this.cboUser.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "MibelixLogin.ShowUser");
            }

        } //ShowUsers

        //================================================================================
        private void cboUser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The password box is emptied after every selection change so that a password typed
            // for one user is never checked against another.
            ShowSelectedUser();
            txtPwd.Password = "";
        } //Benutzer geändert

        //================================================================================
        private void cmdOk_Click(object sender, RoutedEventArgs e)
        {
            // DeleteUser turns the same OK button into a delete action; the caller sets it before
            // the window is shown.
            if (DeleteUser)
            {
                Delete(); // Ausgewählten Usar löschen
            }
            else
            {
                Login();
            }
        } //Ok: Benutzer login

        //================================================================================
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            // A null User tells the caller the dialog was cancelled.
            User = null;
            this.Close();
        } // Login abbrechen

        //================================================================================
        private void PasswordExists(UserData usr, bool ADO)
        {
            // The answer depends only on usr's database, and it is also stored in usr.HasPassword
            // for later use.
            bool PwdExist = Procs.PasswordExists(usr);

            if (PwdExist)
            {
                lblPwd.Visibility = System.Windows.Visibility.Visible;
                txtPwd.Visibility = System.Windows.Visibility.Visible;
                txtPwd.IsEnabled = true;
                usr.HasPassword = true;
            }
            else
            {
                // Hiding txtPwd matters: Login and Delete ask for a password only when txtPwd is
                // Visible.
                lblPwd.Visibility = System.Windows.Visibility.Hidden;
                txtPwd.Visibility = System.Windows.Visibility.Hidden;
                usr.HasPassword = false;
            }
        } // PassordExists

        //================================================================================
        private bool OpenDB(Connection db, string path, string pwd1, string pwd2)
        {
            // Result is never changed, so the unencrypted case reaches the final return with
            // false, and only dbOpenEncrypted yields true.
            bool Result = false;
            if (db != null) db.Close();
            // The new connection goes only into the local parameter, because db is passed by
            // value.
            db = new Connection(path, pwd1);
            switch (db.State())
            {
                case DbState.dbClosed:
                    return false;
                case DbState.dbOpenEncrypted:
                    return true;
                case DbState.dbOpenUnencrypted:
                    break;
                default: return false;
            }

                return Result;
            
        } // OpenDB

        //================================================================================
        private void  ShowSelectedUser()
        {
            UserData usr = (UserData)this.cboUser.SelectedItem;
            // SelectedItem is null while the ItemsSource is being reset, so this call returns
            // early then.
            if (usr == null) return; //**************************************************************

            // A missing file disables OK and shows the path in lblHinweis instead of asking for a
            // password.
            if (File.Exists(usr.DbPath))
            {
                this.cmdOk.IsEnabled = true;
                this.lblHinweis.Visibility = System.Windows.Visibility.Hidden;
                // Both branches call PasswordExists; the flag passed differs between SQLite and
                // other database files.
                if (Procs.IsSqliteDB(usr.DbPath))
                {
                    PasswordExists(usr, false);
                }
                else
                {
                    PasswordExists(usr, true);
                }

                // lblUser is shown only for users flagged Eingeschr.
                if (usr.Eingeschr)
                    lblUser.Visibility = System.Windows.Visibility.Visible;
                else
                    lblUser.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.cmdOk.IsEnabled = false;
                lblPwd.Visibility = System.Windows.Visibility.Hidden;
                txtPwd.Visibility = System.Windows.Visibility.Hidden;
                lblHinweis.Visibility = System.Windows.Visibility.Visible;
                lblHinweis.Text = "Datenbank nicht gefunden:\n" + usr.DbPath;
                lblUser.Visibility = System.Windows.Visibility.Hidden;
            }

        } // ShowSelectedUser

        //================================================================================
        private void  Login()
        {
            // Bei Bedarf Meldung "Passwort erforderlich" oder "bitte Formular PW korrekt eintragen"
            UserData usr = (UserData)this.cboUser.SelectedItem;
            // The password is checked only when ShowSelectedUser made the box visible, that is,
            // when the database has a password.
            if (txtPwd.Visibility == System.Windows.Visibility.Visible)
            {
                if (txtPwd.Password.Length == 0)
                {
                    MessageBox.Show("Bitte geben Sie das Passwort ein", "Passwort");
                    return;
                }
                else
                {
                    // CheckPassword receives usr by reference, but User below is read again from
                    // the combo selection, not from usr.
                    if (!Procs.CheckPassword(ref usr, txtPwd.Password))
                    {
                        MessageBox.Show("Das eingegebene Passwort ist falsch", "Passwort");
                        return;
                    }
                }
            }

            //*********************************************************************************
            // Wenn Benutzer noch nicht aktiv gesetzt ist, setzen
            User = (UserData)this.cboUser.SelectedItem;
            // Only a user who is not yet active is passed to SetAktiv, so logging in again as the
            // current user changes nothing in the list.
            if (!User.Aktiv) UserList.SetAktiv(User);

            // Closing with User set is the success signal to the caller.
            this.Close();

        } // Login

        //================================================================================
        private void Delete()
        {
            UserData usr = (UserData)cboUser.SelectedItem;
            // The active user is refused before any password check, and the window stays open.
            if (usr.Aktiv)
            {
                MessageBox.Show("Der aktuelle Benutzer kann hier nicht gelöscht werden.\n" +
                    "Um diesen zu löschen beenden Sie MIBELIX-BanCo und starten Sie es neu. Wählen Sie dann im Anmelde-Fenster ...");
            }
            else
            {
                // The same password rules as in Login apply, so a protected user can be deleted
                // only with the correct password.
                if (txtPwd.Visibility == System.Windows.Visibility.Visible)
                {
                    if (txtPwd.Password.Length == 0)
                    {
                        MessageBox.Show("Bitte geben Sie das Passwort ein", "Passwort");
                        return;
                    }
                    else
                    {
                        if (!Procs.CheckPassword(ref usr, txtPwd.Password))
                        {
                            MessageBox.Show("Das eingegebene Passwort ist falsch", "Passwort");
                            return;
                        }
                    }
                }

                // User is assigned before the Yes/No question, so it still holds the selection if
                // the answer is No and the window stays open.
                User = (UserData)cboUser.SelectedItem;

                if (MessageBox.Show("Möchten Sie den Benutzer " + usr.UserName + " wirklich löschen?", 
                    "Benutzer löschen", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {

                    // The list entry is removed before asking about the database file, so
                    // answering No to the second question still deletes the user.
                    UserList.Delete(User.UserID);

                    // Deleting the database file is offered only for users not flagged Eingeschr.
                    if (!User.Eingeschr)
                    {
                        if (MessageBox.Show("Möchten Sie auch die zugehörige Datenbank\n"
                            + User.DbPath + "\nmit allen Daten (Konten, Umsätze) dieses Benutzers löschen?", "Benutzer löschen", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            File.Delete(User.DbPath);
                        }
                    }

                    // The window closes only after a Yes to the first question.
                    this.Close();
                }
            }

        } // Delete

    } //Class UserChange

}

namespace Mibelix.Banco.Login
{
    public partial class DbNotFound : Window
    {
        /// <summary>
        /// user must be set by the caller before the window loads, because Window_Loaded reads
        /// UserName and DbPath from it.
        /// </summary>
        private UserData user;
        /// <summary>
        /// Set only by cmdDelete_Click.
        /// </summary>
        private bool deleted;
        /// <summary>
        /// True only after a new database file has been chosen and accepted; it stays false after
        /// Cancel or Delete.
        /// </summary>
        private bool result;
        /// <summary>
        /// Chooses between the "defective" and "not found" wording of the title text.
        /// </summary>
        private bool mbDbDefekt = false;

        //================================================================================
        public DbNotFound(bool DbDefekt)
        {
            InitializeComponent();
            mbDbDefekt = DbDefekt;

        } // Constructor

        //================================================================================
        public UserData User
        {
            get { return user; }
            set { user = value; }
        }

        //================================================================================
        public bool Deleted
        {
            get { return deleted; }
            set { deleted = value; }
        }

        //================================================================================
        public bool Result
        {
            get { return result; }
            set { result = value; }
        }

        //================================================================================
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            User = null;
            this.Close();
        } // cmdCancel

        //================================================================================
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both messages name the user and the full database path and differ only in the reason
            // given.
            if (mbDbDefekt)
            {
                this.tbTitel.Text = "Für den Benutzer \"" + User.UserName + "\" ist die Datenbank\n\n"
                + User.DbPath + "\n\ndefekt oder ungültig. Bitte wählen Sie, was Sie tun möchten:";
            }
            else
            {
                this.tbTitel.Text = "Für den Benutzer \"" + User.UserName + "\" wurde die Datenbank\n\n"
                    + User.DbPath + "\n\nnicht gefunden. Bitte wählen Sie, was Sie tun möchten:";
            }

        } // Window_Loaded

        //================================================================================
        private void cmdEdit_Click(object sender, RoutedEventArgs e) //Datei wählen
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();

                // The first filter entry accepts both .alfdb7 and .alfsql7 files; the others show
                // SQL configuration files, older .dat databases, or all files.
                fd.DefaultExt = ".alfdb7";
                fd.Filter = "MIBELIX-BanCo 7 Datenbank (.alfdb7)|*.alfdb7;*.alfsql7|MIBELIX-BanCo 7 SQL-Konfigurations-Datei (.alfsql7)|*.alfsql7" +
                            "|Ältere MIBELIX-BanCo Datenbank (.dat)|*.dat|Alle Dateien (*.*)|*.*";

                // The dialog starts in the folder of the old path only if that folder still
                // exists; otherwise the dialog chooses its own start folder.
                if (Directory.Exists(Path.GetDirectoryName(User.DbPath)))
                    fd.InitialDirectory = Path.GetDirectoryName(User.DbPath);

                fd.Title = "Datenbank wählen";

                if (fd.ShowDialog() == true)
                {
                    // A temporary UserData with only DbPath set is enough for the password checks
                    // on the chosen file.
                    UserData usr = new UserData();
                    usr.DbPath = fd.FileName;

                    if (Procs.PasswordExists(usr))
                    {
                        string s = "";
                        // GetAndCheckPwd gets the password for the chosen file and checks it; on
                        // failure the method returns, and the window stays open with User
                        // unchanged.
                        if (!Procs.GetAndCheckPwd(ref usr, ref s))
                        {
                            MessageBox.Show("Das eingegebene Passwort ist falsch.");
                            return;
                        }
                    }

                    string sx = fd.FileName;

                    // The new path is written to User before SaveUser, because SaveUser checks and
                    // stores User.DbPath.
                    User.DbPath = sx;
                    // Result is set to true before SaveUser runs and does not depend on its return
                    // value.
                    this.Result = true;
                    SaveUser();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DbEdit_Click");
            }

        } // cmdEdit_Click

        //================================================================================
        private void cmdDelete_Click(object sender, RoutedEventArgs e) // Benutzer löschen
        {
            if (MessageBox.Show("Möchten Sie diesen Benutzer wirklich löschen?", "Benutzer löschen", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                // Only the list entry is removed here; the database file is not touched.
                UserList.Delete(User.UserID);
                this.Deleted = true;
                this.Result = false;
                this.Close();
            }

        } // cmdDelete_Click

        //================================================================================
        private bool SaveUser()
        {
            try
            {
                // Stops before any database work if the chosen file has been removed in the
                // meantime.
                if (!File.Exists(User.DbPath))
                {
                    MessageBox.Show("Datenbank-Datei existiert nicht");
                    return false;
                }

                string userfile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.UserDatPath) + "UserDat7.udb";
                Connection cnUser = null;
                // FindUser opens the user database through cnUser, passed by reference, so the
                // connection can be closed below after the record is written.
                RecordSet rsr = Procs.FindUser(ref cnUser, User.UserID);
                string PathBanCo = MibelixOption.GetSetting(MibelixOption.mibelixSettings.DbPath);
                // If no record is found for UserID, nothing is written, yet the method still
                // returns true.
                if (rsr != null)
                {

                    // The path is stored relative to the DbPath setting, not as the absolute path
                    // from the file dialog.
                    rsr.SetValue("Pfad", MibelixOption.GetRelativePath(User.DbPath, PathBanCo));
                    rsr.Update();
                    rsr.Close();

                    cnUser.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "DbNotFound.SaveUser");
                return false;
            }
        }

    } //Class DbNotFound
}
