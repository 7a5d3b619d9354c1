/*
 * First page of a wizard that is not in first-user mode, offering a new user, existing data, or a
 * restore from backup. Each option handler changes the wizard's following pages at once, and
 * Plausi runs the restore dialog when the backup option is chosen. Init sets Wiz before it checks
 * optNeu, because that raises optNeu_Checked, which calls the wizard without a null check and adds
 * the user data page.
 */
using System.Windows;
using System.Windows.Controls;
using MibelixWiz = Mibelix.Banco.Wizard;
using Mibelix.Banco.Backup;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Interaction logic for NeuUser.xaml
    /// </summary>
    public partial class NeuUser : MibelixWiz.MibelixWizardPage
    {
        Wizard mWiz;

        public NeuUser()
        {
            InitializeComponent();
        }

        public void Init(Wizard wiz)
        {
            Wiz = wiz;
            optNeu.IsChecked = true;
        }
        #region MibelixWizardPage
        public System.Windows.Controls.Grid GetGrid()
        {
            return grd;
        }


        public override bool OnLoad()
        {
            return true;
        }

        public override bool Plausi()
        {
            // Same flow as the restore option on DatenAlt. Result 1 shows the paths page for the
            // restored file, result 2 drops the pages after this one, and any other result keeps
            // the user here.
            if (optBak.IsChecked.Value)
            {
                string DbFile = UserList.NextDbName;
                UserList.DbFileBackup = DbFile;
                MibelixBackup win = new MibelixBackup("restore_start", DbFile);
                win.ShowDialog();
                int Result = win.Result;
                win.Close();
                if (Result == 1)
                {
                    Wiz.ShowTabsBackupDb( UserList.DbFileBackup );
                    return true;
                }
                else
                    if (Result == 2)
                    {
                        Wiz.RemoveAllAfterCurrent();
                        return true;
                    }
                    else
                        return false;
            }
            // The new-user and existing-data options need no check.
            return true;
        }
        #endregion

        public Wizard Wiz
        {
            get { return mWiz; }
            set { mWiz = value; }
        }

        private void optAlt_Checked(object sender, RoutedEventArgs e)
        {
            Wiz.ShowTabsAlteDaten();
        }

        private void optNeu_Checked(object sender, RoutedEventArgs e)
        {
            Wiz.ShowTabsNeuUser();
        }

        private void optBak_Checked(object sender, RoutedEventArgs e)
        {
            // Shows the paths page for the next database name before any restore has run; Plausi
            // later sets it up again with UserList.DbFileBackup.
            Wiz.ShowTabsBackupDb(UserList.NextDbName);
        }
    }
}
