/*
 * Wizard page where the user chooses an existing database file and a settings file, and the choice
 * is checked when the page is validated. Init must run first so the page holds its Wizard; the
 * backup overload also prefills the database path, and OnLoad then locks that field. Plausi
 * delegates to CheckDb. If the file exists and has users, the wizard switches to the old-data tabs
 * with a UserData built from both fields. If it has no users, Procs decides through its password
 * check and user creation. SQLite files are queried through Procs, and other formats through a
 * Connection/RecordSet query of the Benutzer table.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using Mibelix.Banco.Wizard;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Interaktionslogik für Pfade.xaml
    /// </summary>
    public partial class Pfade : MibelixWizardPage
    {
        /// <summary>
        /// Plain setup: backup mode is off, so OnLoad leaves database selection enabled.
        /// </summary>
        public void Init(Wizard wiz)
        {
            Wiz = wiz;
            mBackupMode = false;
        }

        /// <summary>
        /// Backup setup: the database path comes from DbFile and the title asks only for the
        /// settings file, because OnLoad will disable the database field and its button.
        /// </summary>
        public void Init(Wizard wiz, bool BackupMode, string DbFile)
        {
            Wiz = wiz;
            mBackupMode = BackupMode;
            txtDb.Text = DbFile;
            lblTitel.Content = "Bitte wählen Sie ggf. noch die Einstellungs-Datei und klicken Sie dann 'Weiter'";
        }
        
        /// <summary>
        /// Set only by the Init overloads and read in OnLoad.
        /// </summary>
        private bool mBackupMode = false;

        public Pfade()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return this.grd;
        }

        public override bool OnLoad()
        {
            int d = UserList.MaxID + 1;
            // Each OnLoad assigns the proposed settings file name for the next user, replacing any
            // text already in the field.
            this.txtIni.Text = UserList.NextIniName;

            if (mBackupMode)
            {
                txtDb.IsEnabled = false;
                cmdDb.IsEnabled = false;
            }

            return true;
        }

        public override bool Plausi()
        {
            return CheckDb();
        }

        private Wizard mWiz;
        public Wizard Wiz
        {
            get { return mWiz; }
            set { mWiz = value; }
        }

        private void cmdDb_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                dlg.DefaultExt = ".alfdb7"; // Required file extension 
                dlg.Filter = "MIBELIX-BanCo 7 Datenbank (.alfdb7)|*.alfdb7;*.alfsql7|MIBELIX-BanCo 7 SQL-Konfigurations-Datei (.alfsql7)|*.alfsql7|Ältere MIBELIX-BanCo Datenbank (.dat)|*.dat";
                string pfad = "";
                // GetDirectoryName throws on malformed paths; the empty catch keeps pfad empty so
                // the fallback below takes over.
                try { pfad = System.IO.Path.GetDirectoryName(txtDb.Text); }
                catch { }
                // When the field yields no directory, for example because it is empty, the dialog
                // opens in the configured database directory.
                if (string.IsNullOrWhiteSpace(pfad)) pfad = MibelixOption.GetSetting(MibelixOption.mibelixSettings.IO_DbPath);
                dlg.InitialDirectory = pfad;

                bool? result = dlg.ShowDialog();

                // Process open file dialog box results 
                if (result == true)
                {
                    string fileName = dlg.FileName;
                    txtDb.Text = fileName;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported in a message box captioned with the handler name and are
                // not rethrown.
                MessageBox.Show(ex.Message, "DbEdit_Click");
            }
        }

        private void cmdIni_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                dlg.DefaultExt = ".aop7"; // Required file extension 
                dlg.Filter = "MIBELIX-BanCo 7 Optionendatei (.aop7)|*.aop7|Ältere MIBELIX-BanCo Optionendatei (.aop)|*.aop";
                string pfad = "";
                try { pfad = System.IO.Path.GetDirectoryName(txtIni.Text); }
                catch { }
                // The settings dialog also falls back to the database directory setting.
                if (string.IsNullOrWhiteSpace(pfad)) pfad = MibelixOption.GetSetting(MibelixOption.mibelixSettings.IO_DbPath);
                dlg.InitialDirectory = pfad;

                bool? result = dlg.ShowDialog();

                // Process open file dialog box results 
                if (result == true)
                {
                    string fileName = dlg.FileName;
                    txtIni.Text = fileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "IniEdit_Click");
            }
        }

        /// <summary>
        /// There are three outcomes. An existing file with users opens the old-data tabs and
        /// returns true. An existing file without users returns whatever CheckPwdAndAddUser
        /// returns. A missing file shows a message and returns false. Only the database path is
        /// tested for existence.
        /// </summary>
        private bool CheckDb()
        {
            UserData user = new UserData();
            user.DbPath = txtDb.Text;
            user.IniFile = txtIni.Text;
            if (File.Exists(txtDb.Text))
            {
                if (HasUsers(user))
                {
                    Wiz.ShowTabsAlteDaten2(user);
                    return true;
                }
                else
                {
                    // The user is passed by ref, so Procs may change it before the result is
                    // returned.
                    return Procs.CheckPwdAndAddUser(ref user);
                    
                }
            }
            else
            {
                MessageBox.Show("Bitte wählen Sie eine vorhandene MIBELIX-BanCo Datenbank aus.");
                return false;
            }
        }

        /// <summary>
        /// Only SQLite databases can report users here. For other formats, the ADO check only
        /// decides whether the conversion warning appears, and the result is always false, so
        /// CheckDb goes on to CheckPwdAndAddUser.
        /// </summary>
        private bool HasUsers(UserData usr)
        {
            if (Procs.IsSqliteDB(usr.DbPath))
            {
                return Procs.SQLHasUser(usr);
            }
            else
            {
                if (ADOHasUser(usr))
                {
                    MessageBox.Show("Diese Datenbank hat Benutzer mit eingeschränkten Rechten. Die Datenbank ist aber in einem älteren Format und muss zuerst als Administrator geöffnet und konvertiert werden.");
                }
                return false;
            }
        }
        /// <summary>
        /// Opens the database with Connection.DBPasswort and returns true if the Benutzer table has
        /// at least one row. Any error is shown and treated as having no users.
        /// </summary>
        private bool ADOHasUser(UserData usr)
        {
            try
            {
                Connection db = new Connection(usr.DbPath, Connection.DBPasswort, false);
                RecordSet rs = new RecordSet("SELECT * FROM Benutzer", db);
                bool res = false;
                if (rs.RecordCount > 0) res = true;
                rs.Close();
                db.Close();
                return res;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ADOHasUser");
                return false;
            }
        }
        /// <summary>
        /// On success, the caller receives the connection through db and a recordset positioned on
        /// its first row, and must close both. On error, it shows the message and returns null.
        /// </summary>
        private RecordSet ADOGetBenutzerRS(string DbPath, ref Connection db)
        {
            try
            {
                db = new Connection(DbPath, Connection.DBPasswort, false);
                RecordSet rs = new RecordSet("SELECT * FROM Benutzer", db);
                rs.MoveFirst();
                return rs;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ADOGetBenutzerRS");
                return null;
            }
        }
    }
}
