/*
 * Adds a user to an existing database as one page of a wizard. OnLoad lists the database's users
 * from User.DbPath, so User must be set first. Plausi has two paths: the admin option runs a
 * password check that also adds the user, and the other option checks the chosen limited user's
 * password and then registers that user as read-only.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Interaktionslogik für Users.xaml
    /// </summary>
    public partial class Users : Mibelix.Banco.Wizard.MibelixWizardPage
    {
        UserData mUser;
        public UserData User
        {
            get { return mUser; }
            set { mUser = value; }
        }

        public Users()
        {
            InitializeComponent();
            // The prompt text depends on whether adding limited users is permitted.
            if (Option.MibelixOption.IsAllowed(Option.MibelixOption.mibelixFunctions.flnAddUserLimited, false))
                lblUser.Content = "Bitte wählen Sie:";
            else
                lblUser.Content = "Um Benutzer mit eingeschränkten Rechten zu verwenden benötigen Sie die Business-Version!";
        }

        public System.Windows.Controls.Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            Procs.FillBenutzer(User.DbPath, cboUser.Items);
            if (cboUser.Items.Count > 0)
                cboUser.SelectedIndex = 0;
            return true;
        }

        public override bool Plausi()
        {
            if (optAdmin.IsChecked.Value)
            {
                UserData loUser;
                loUser = User;
                if (Procs.CheckPwdAndAddUser(ref loUser))
                {
                    return true;
                }
            }
            else
            {
                // The user name is stored before the password check, so it stays changed even when
                // the check fails.
                User.UserName = cboUser.Text;
                if(Procs.CheckBenutzerPwd(User, txtUserPwd.Password))
                {
                    // The entry gets the next free ID and the read-only flag, while sharing the
                    // database and settings files of User.
                    Procs.AddUser(UserList.MaxID + 1, cboUser.Text, User.DbPath, User.IniFile, true); // UserID, UserName, DbPath, IniFile, ReadOnly
                    return true;
                }
                MessageBox.Show("Das Passwort für diesen Benutzer mit eingeschränkten Rechten ist falsch!");
            }
            return false;
        }

        private void optUser_Checked(object sender, RoutedEventArgs e)
        {
            spUser.IsEnabled = true;
        }

        private void optAdmin_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Guarded because spUser may not exist yet if this event fires while the page is
                // still being built.
                if (spUser != null)
                    spUser.IsEnabled = false;
            }
            catch (Exception) { }
        }
    }
}
