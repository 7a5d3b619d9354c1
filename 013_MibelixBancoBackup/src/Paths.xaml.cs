/*
 * Wizard page where the user checks and picks three target folders for a restore: shared data,
 * current-user data and the database folder. OnLoad fills the text boxes from the current global
 * paths, each browse button goes through ChoseDirectory to replace one box, and Plausi creates any
 * missing folder and then copies the three values into the global _Restore fields.
 */
using System;
using System.IO;
using System.Windows;
using Mibelix.Banco.Wizard;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// Interaction logic for Paths.xaml
    /// </summary>
    public partial class Paths : MibelixWizardPage
    {

        public Paths()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            txtAllUsers.Text = Global.gsPathCommonData;
            txtCurUser.Text = Global.gsPathAppData;
            // The database box gets the folder of the current database file with a trailing
            // backslash, so C:\Data\bank.db gives C:\Data\. With no database name it falls back to
            // the app-data path.
            if (Global.gDBName != "") txtDB.Text = Path.GetDirectoryName(Global.gDBName) + "\\";
            else txtDB.Text = Global.gsPathAppData;

            return true;

        }

        public override bool Plausi()
        {
            try
            {
                // Folders are created before any global is set. If a creation throws, none of the
                // three restore paths change and the page reports failure with the exception
                // message.
                if (!Directory.Exists(txtAllUsers.Text)) Directory.CreateDirectory(txtAllUsers.Text);
                if (!Directory.Exists(txtCurUser.Text)) Directory.CreateDirectory(txtCurUser.Text);
                if (!Directory.Exists(txtDB.Text)) Directory.CreateDirectory(txtDB.Text);
                Global.gsPathAppData_Restore = txtCurUser.Text;
                Global.gsPathCommonData_Restore = txtAllUsers.Text;
                Global.gsPathDB_Restore = txtDB.Text;
                return true;
            }
            catch (Exception ue)
            {
                System.Windows.MessageBox.Show(ue.Message, "Pfade prüfen");
                return false;
            }

        }

        /// <summary>
        /// Opens a folder browser for the box chosen by ind: 1 is shared data, 2 is the current
        /// user, 3 is the database, and anything else is the shared-data box. The dialog starts at
        /// the directory part of the box text, so C:\A\B\ starts at C:\A\B but C:\A\B without a
        /// trailing backslash starts at C:\A. An empty box starts at the backup path. Only OK
        /// writes back, and always with a trailing backslash.
        /// </summary>
        private void ChoseDirectory(int ind)
        {
            System.Windows.Forms.FolderBrowserDialog fld = new FolderBrowserDialog();
            string sDefaultPath = "";
            switch (ind)
            {
                case 1:
                    sDefaultPath = txtAllUsers.Text;
                    break;
                case 2:
                    sDefaultPath = txtCurUser.Text;
                    break;
                case 3:
                    sDefaultPath = txtDB.Text;
                    break;
                default:
                    sDefaultPath = txtAllUsers.Text;
                    break;
            }
            if (sDefaultPath != "") fld.SelectedPath = Path.GetDirectoryName(sDefaultPath);
            else fld.SelectedPath = Global.gsBackupPfad;
            DialogResult hr = fld.ShowDialog();

            if (hr == System.Windows.Forms.DialogResult.OK)
            {
                switch (ind)
                {
                    case 1:
                        txtAllUsers.Text = fld.SelectedPath + "\\";
                        break;
                    case 2:
                        txtCurUser.Text = fld.SelectedPath + "\\";
                        break;
                    case 3:
                        txtDB.Text = fld.SelectedPath + "\\";
                        break;
                    default:
                        txtAllUsers.Text = fld.SelectedPath + "\\";
                        break;
                }
            }

        }

        private void btnAllUsers_Click(object sender, RoutedEventArgs e)
        {
            ChoseDirectory(1);
        }

        private void btnCurUser_Click(object sender, RoutedEventArgs e)
        {
            ChoseDirectory(2);
        }

        private void btnDB_Click(object sender, RoutedEventArgs e)
        {
            ChoseDirectory(3);
        }
    }
}
