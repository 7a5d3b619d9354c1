/*
 * Wizard page that offers a choice between using existing data, a move, or a restore from backup.
 * Its option handlers ask the wizard to change the pages that follow, and Plausi decides whether
 * the current choice can be accepted, running the backup dialog when one is needed. Init must pass
 * the wizard, or the handlers change nothing.
 */
using System.Windows;
using System.Windows.Controls;
using MibelixWiz = Mibelix.Banco.Backup;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Interaction logic for DatenAlt.xaml
    /// </summary>
    public partial class DatenAlt : Mibelix.Banco.Wizard.MibelixWizardPage
    {

        Wizard mWiz;

        public DatenAlt()
        {
            InitializeComponent();
        }

        public void Init(Wizard wiz)
        {
            Wiz = wiz;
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
            // Existing data needs no further check; optAlt_Checked has already set up the
            // following pages.
            if (optAlt.IsChecked.Value)
            {
                return true;
            }

            if (optUmz.IsChecked.Value)
            {
                // Accepts only when the move dialog ends with result 1 or 2; any other result
                // keeps the user on this page.
                MibelixWiz.MibelixBackup win = new MibelixWiz.MibelixBackup("umzug_restore");

                win.ShowDialog();

                int Result = win.Result;
                win.Close();

                // a move restores all users, which the backup reports as 2
                if (Result == 1 || Result == 2)
                {
                    return true;
                }
            }
            else
            {
                // The restore writes to the file name meant for the next user. Result 1 opens the
                // paths page for that file, result 2 drops the pages after this one, and any other
                // result is refused.
                string DbFile = UserList.NextDbName;
                UserList.DbFileBackup = DbFile;
                MibelixWiz.MibelixBackup win = new MibelixWiz.MibelixBackup("restore_start", DbFile);
                win.ShowDialog();
                int Result = win.Result;
                win.Close();
                if (Result == 1)
                {
                    Wiz.ShowTabsBackupDb( UserList.DbFileBackup );
                    return true;
                }
                if (Result == 2)
                {
                    Wiz.RemoveAllAfterCurrent();
                    return true;
                }
            }
            return false;
        }
        #endregion

        public Wizard Wiz
        {
            get { return mWiz; }
            set { mWiz = value; }
        }

        private void optAlt_Checked(object sender, RoutedEventArgs e)
        {
            // The null check covers an option changing before Init has set the wizard.
            if (Wiz != null) Wiz.ShowTabsFirstAlteDaten();
        }

        private void optUmz_Checked(object sender, RoutedEventArgs e)
        {
            if (Wiz != null) Wiz.ShowTabsFirstUmzug();
        }
    }
}
