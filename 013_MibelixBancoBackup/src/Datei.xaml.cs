/*
 * Lets the user pick a backup target or choose a backup to restore, depending on the mode in
 * Global.gModus and on whether Global.gDB is a SQL Server database. OnLoad builds the layout
 * through SetFilename or SetFilename_SQLServer. In the restore modes, setting the text box fires
 * txtDatei_TextChanged, which lists candidate backups in grdSich from the file system or from the
 * server. When the user moves on, Plausi checks the input, writes the choice into Global
 * (gDateiname, option flags, backup kind) and asks the main form for a preview. The browse button
 * opens a folder, open or save dialog that fits the active mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Procs;
using System.IO;
using System.Reflection;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;


namespace Mibelix.Banco.Backup
{
    public partial class Datei : MibelixWizardPage
    {
        private Boolean mbSQLServer = false;



        public Datei()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Chooses the layout by database type: only a SQL Server database gets the server layout,
        /// and no open database or any other type gets the file layout. It returns true in every
        /// case, so loading never holds the wizard on this page.
        /// </summary>
        public override Boolean OnLoad()
        {

            if (Global.gDB != null)
            {
                if (Global.gDB.DBType == eDBType.SQLSERVER)
                    SetFilename_SQLServer();
                else
                    SetFilename();
            }
            else
            {
                SetFilename();
            }
            return true;
        }


        /// <summary>
        /// Returning false keeps the wizard on this page. With SQL Server, a single-user backup and
        /// a plain Mod_Restore are checked only by Plausi_SQLServer. Every other case takes the
        /// file-based path below, and that includes Mod_Restore_Start on SQL Server.
        /// </summary>
        public override Boolean Plausi()
        {
            if (Global.gDB != null)
            {
                if (Global.gDB.DBType == eDBType.SQLSERVER)
                {
                    if ((Global.gModus == Global.eModus.Mod_Backup && Global.gSaveAllData == false) || Global.gModus == Global.eModus.Mod_Restore)
                        return Plausi_SQLServer();
                }
            }



            // An empty backup list fails here with no message box; the hint that nothing was found
            // is put into txtInfo by txtDatei_TextChanged.
            if ((Global.gModus == Global.eModus.Mod_Restore) && (grdSich.Items.Count == 0))
                return false;
            else
            {
                if (Global.gModus == Global.eModus.Mod_Restore || Global.gModus == Global.eModus.Mod_Restore_Start)
                {
                    if (grdSich.SelectedItem == null)
                    {
                        MessageBox.Show("Bitte wählen Sie einen Datensicherung aus.", "Daten wiederherstellen");
                        return false;
                    }
                    // Sets the all-data and all-users flags from the chosen file name and stores
                    // its full path in gDateiname, so both are set before the preview is built.
                    GetBackupType();
                }
                else if (txtDatei.Text.Trim() == "")
                {
                    MessageBox.Show("Bitte geben Sie einen Dateiname ein.", "Dateiname eingeben");
                    return false;
                }

                // Only a backup without gSaveAllUsers, and manual mode, ask before an existing
                // file is overwritten. The restore modes only read files, so they skip this check.
                if ((Global.gModus == Global.eModus.Mod_Backup && Global.gSaveAllUsers == false) || Global.gModus == Global.eModus.Mod_Manuell)
                {
                    if (FileExists() == false) return false;
                }
                else if (Global.gModus == Global.eModus.Mod_Umzug_Restore)
                {
                    // A move restore needs an existing archive. CheckUserDB then asks whether the
                    // users already set up on this machine are kept.
                    if (File.Exists(txtDatei.Text) == false)
                    {
                        MessageBox.Show("Die Sicherungsdatei existiert nicht", "Daten wiederherstellen");
                        return false;
                    }
                    CheckUserDB();
                }


                // Both check box states are also stored through MibelixOption.SetFlag, and
                // SetFilename reads these same flags back with GetFlag to preselect the boxes.
                Global.gOption1 = (Boolean)chk1.IsChecked;
                Global.gOption2 = (Boolean)chk2.IsChecked;
                MibelixOption.SetFlag(MibelixOption.mibelixFlags.MIBELIX_ZIP_BACKUP, Global.gOption1);
                MibelixOption.SetFlag(MibelixOption.mibelixFlags.MIBELIX_BACKUP_REMOVE_OLD, Global.gOption2);

                // For a restore, the preview result decides whether the wizard may go on. For the
                // other modes, the target name is stored first and the preview result is ignored,
                // so the page passes.
                if (Global.gModus == Global.eModus.Mod_Restore || Global.gModus == Global.eModus.Mod_Restore_Start)
                {
                    return Global.gfrmBackup.v.ShowPreview();
                }
                else
                {
                    Global.gDateiname = txtDatei.Text;
                    Global.gfrmBackup.v.ShowPreview();
                }

                return true;
            }

        }

        /// <summary>
        /// Builds the server backup name from the fixed prefix shown in lblSQLServer plus the typed
        /// suffix. Example: for user name 'A B.' the name is MSSQLSERVER_MAN_BACKUP_PREFIX + 'A_B_'
        /// + the timestamp text.
        /// </summary>
        private Boolean Plausi_SQLServer()
        {
            string sName = (lblSQLServer.Content != null ? lblSQLServer.Content.ToString() : "") + this.txtDatei.Text.Trim();

            if (Global.gModus == Global.eModus.Mod_Backup)
            {
                // The checks run in this order: empty name, name already used on the server, the
                // reserved auto-backup prefix (compared without regard to case), then characters
                // that Global.IsNameOK rejects. The first failure shows its message and returns
                // false.
                if (sName == "")
                {
                    MessageBox.Show("Bitte geben Sie einen Namen für die Sicherung ein.", "Dateiname eingeben");
                    return false;
                }

                if (clsSQLServer.BackupAlreadyExists(sName) == true)
                {
                    MessageBox.Show("Es besteht bereits eine Sicherung mit diesem Namen. Bitte wählen Sie einen anderen Namen.", "Dateiname eingeben");
                    return false;
                }

                if (sName.ToLower().StartsWith(Global.MSSQLSERVER_AUTO_BACKUP_PREFIX.ToLower()))
                {
                    MessageBox.Show("Der Name der Sicherung beginnt mit dem geschützen Prefix des Autobackups BANCO_BACKUP_AUTO_. Bitte wählen Sie einen anderen Namen.", "Dateiname eingeben");
                    return false;
                }

                if (Global.IsNameOK(sName) == false)
                {
                    MessageBox.Show("Der Name der Sicherung enthält ungültige Zeichen. Bitte wählen Sie einen anderen Namen.\r\n" + sName, "Dateiname eingeben");
                    return false;
                }



                // Unlike the file modes, gDateiname holds a server backup name here and not a
                // path. The preview result is not checked.
                Global.gDateiname = sName;
                Global.gfrmBackup.v.ShowPreview();


            }
            else if (Global.gModus == Global.eModus.Mod_Restore)
            {
                // An empty list fails without a message. Otherwise the selected row's File, the
                // name without its folder, becomes gDateiname.
                if (grdSich.Items.Count == 0)
                    return false;
                if (grdSich.SelectedIndex < 0)
                {
                    MessageBox.Show("Bitte wählen Sie einen Datensicherung aus.", "Daten wiederherstellen");
                    return false;
                }
                else
                {
                    AutoRestore auto = (AutoRestore)grdSich.SelectedItem;
                    Global.gDateiname = auto.File;
                }
            }

            return true;
        }


        #region "Private Procs"

        /// <summary>
        /// Sets up the page for file-based backups in each mode: the label text, the suggested path
        /// in txtDatei, what the two check boxes mean and whether they are shown, and which panels
        /// are visible.
        /// </summary>
        private void SetFilename()
        {
            // SetFilename_SQLServer moves the text box to the right and hides the browse button.
            // These two lines bring back the file layout, which also matters when that method
            // hands over to this one.
            txtDatei.Margin = new Thickness(0, -25, 121, 0);
            btnFind.Visibility = Visibility.Visible;

            switch (Global.gModus)
            {
                case Global.eModus.Mod_Backup:
                    // An all-data backup goes to a directory, so the text box gets the backup
                    // folder and the check boxes switch to including backups and archives.
                    if (Global.gSaveAllData)
                    {
                        lbl.Content = "Bitte wählen Sie das Verzeichnis, in das die Datensicherung erfolgt";
                        txtDatei.Text = Global.gsBackupPfad;
                        chk1.Content = "Datensicherungen mitsichern";
                        chk2.Content = "Archivdateien mitsichern";
                    }
                    else
                    {
                        lbl.Content = "Bitte wählen Sie den Namen der neuen Datei, in die die Datensicherung erfolgt";
                        // A single backup suggests a new .ab7 file named from today's date and the
                        // current time. The extension and filter set here are read later by the
                        // save dialog in btnFind_Click.
                        txtDatei.Text = Global.gsBackupPfad + "BanCo_Backup_" + MibelixProcs.TodayHbci() + "_" + MibelixProcs.NowHbci() + ".ab7";
                        Global.gDefaultExtension = ".ab7";
                        Global.gFilter = "BanCo Sicherungen (*.ab7)|*.ab7|Alle Dateien (*.*)|*.*";
                        chk1.Content = "Backup komprimieren";
                        chk2.Content = "unkomprimiertes Backup entfernen";
                        chk1.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.MIBELIX_ZIP_BACKUP);
                        chk2.IsChecked = MibelixOption.GetFlag(MibelixOption.mibelixFlags.MIBELIX_BACKUP_REMOVE_OLD);
                    }

                    spGrid.Visibility = Visibility.Collapsed;
                    break;

                // Manual mode suggests the same timestamped name and turns both options on.
                // Global.GetPassword must run first, because the info panel shows only when
                // gPassword is still empty afterwards.
                case Global.eModus.Mod_Manuell:
                    spGrid.Visibility = Visibility.Collapsed;
                    txtDatei.Text = Global.gsBackupPfad + "BanCo_Backup_" + MibelixProcs.TodayHbci() + "_" + MibelixProcs.NowHbci() + ".ab7";
                    chk1.IsChecked = true;
                    chk2.IsChecked = true;
                    Global.GetPassword();
                    spInfo.Visibility = Global.gPassword == "" ? Visibility.Visible : Visibility.Collapsed;
                    break;

                // Both restore modes point the text box at the backup folder. Changing the text
                // fires txtDatei_TextChanged, which fills the backup list.
                case Global.eModus.Mod_Restore:
                    this.spInfo.Visibility = Visibility.Collapsed;
                    this.chk1.Visibility = Visibility.Collapsed;
                    this.chk2.Visibility = Visibility.Collapsed;
                    lbl.Content = "Bitte wählen Sie das Verzeichnis, in dem die Sicherungen liegen";
                    txtDatei.Text = Global.gsBackupPfad;
                    break;

                case Global.eModus.Mod_Restore_Start:
                    this.spInfo.Visibility = Visibility.Collapsed;
                    this.chk1.Visibility = Visibility.Collapsed;
                    this.chk2.Visibility = Visibility.Collapsed;
                    lbl.Content = "Bitte wählen Sie das Verzeichnis, in dem die Sicherungen liegen";
                    txtDatei.Text = Global.gsBackupPfad;
                    break;

                // A move backup targets a folder and fills the info panel with the hint to save
                // straight to a USB stick. The check boxes are Hidden rather than Collapsed, so
                // they still take up space.
                case Global.eModus.Mod_Umzug_Backup:
                    lbl.Content = "Bitte wählen Sie das Verzeichnis, in das die Datensicherung erfolgt";
                    txtDatei.Text = Global.gsBackupPfad;
                    txtInfo1.Text = "Empfehlung";
                    txtInfo2.Text = "Sehr viel leichter ist der Rechnerumzug, wenn die Daten z. B. direkt " +
                                   "auf einen USB-Stick gesichert werden.Dieser kann dann direkt am neuen Rechner " +
                                   "eingesteckt werden. Sie sparen sich damit das Umkopieren der Sicherungsdatei von Hand.";
                    chk1.Visibility = Visibility.Hidden;
                    chk2.Visibility = Visibility.Hidden;
                    spGrid.Visibility = Visibility.Collapsed;
                    break;

                // A move restore suggests the fixed archive name BanCoUmzug.zip in the backup
                // folder. For this mode btnFind_Click opens a file open dialog.
                case Global.eModus.Mod_Umzug_Restore:
                    lbl.Content = "Bitte wählen Sie die Sicherungsdatei";
                    txtDatei.Text = Global.gsBackupPfad + "BanCoUmzug.zip";
                    spInfo.Visibility = Visibility.Collapsed;
                    chk1.Visibility = Visibility.Collapsed;
                    chk2.Visibility = Visibility.Collapsed;
                    spGrid.Visibility = Visibility.Collapsed;
                    break;

            }

        }

        /// <summary>
        /// Server version of SetFilename. The all-data backup and both move modes use the file
        /// layout instead.
        /// </summary>
        private void SetFilename_SQLServer()
        {
            switch (Global.gModus)
            {
                case Global.eModus.Mod_Backup:
                    if (Global.gSaveAllData)
                    {
                        SetFilename();
                    }
                    else
                    {
                        // A single-user server backup is named rather than browsed: lblSQLServer
                        // holds a fixed prefix, the text box holds only the timestamp suffix, and
                        // Plausi_SQLServer joins the two.
                        lbl.Content = "Bitte geben Sie den Namen an, unter welchem die Datensicherung auf dem SQL-Server abgelegt " +
                                      "\nwerden soll. ";
                        lbl.Content += "Die Datensicherungen finden Sie im 'Server Manager > Verwaltung > Sicherung'" +
                                      "\nbzw. 'Server Management Studio > Serverobjekte > Sicherungsmedien'";
                        // For all users a literal placeholder prefix is shown. Otherwise the user
                        // name has spaces turned into underscores and dots removed, so 'A B.'
                        // gives the prefix plus 'A_B_'.
                        if (Global.gSaveAllUsers)
                            lblSQLServer.Content = "BANCO_BACKUP_MANUELL_Benutzername_";
                        else
                            lblSQLServer.Content = Global.MSSQLSERVER_MAN_BACKUP_PREFIX + Global.gUserName.Replace(" ", "_").Replace(".", "") + "_";

                        txtDatei.Text = MibelixProcs.TodayHbci() + "_" + MibelixProcs.NowHbci();
                        // The left margin of 275 leaves room in front of the text box for the
                        // prefix label.
                        txtDatei.Margin = new Thickness(275, -25, 121, 0);
                        chk1.Visibility = Visibility.Collapsed;
                        chk2.Visibility = Visibility.Collapsed;
                        btnFind.Visibility = Visibility.Collapsed;
                    }

                    spInfo.Visibility = Visibility.Collapsed;
                    spGrid.Visibility = Visibility.Collapsed;
                    break;

                case Global.eModus.Mod_Manuell:
                    spGrid.Visibility = Visibility.Collapsed;
                    txtDatei.Text = Global.gsBackupPfad + "BanCo_Backup_" + MibelixProcs.TodayHbci() + "_" + MibelixProcs.NowHbci() + ".ab7";
                    chk1.IsChecked = true;
                    chk2.IsChecked = true;
                    Global.GetPassword();
                    spInfo.Visibility = Global.gPassword == "" ? Visibility.Visible : Visibility.Collapsed;
                    break;

                // The page's database becomes Global.gDBSQLServer before GetBackupPath is called.
                // The server's backup path is only displayed, in a disabled box, and setting it
                // starts the server listing through txtDatei_TextChanged.
                case Global.eModus.Mod_Restore:
                    Global.gDBSQLServer = Global.gDB;
                    String sPath = clsSQLServer.GetBackupPath();
                    txtDatei.Text = sPath;
                    this.spInfo.Visibility = Visibility.Collapsed;
                    this.chk1.Visibility = Visibility.Collapsed;
                    this.chk2.Visibility = Visibility.Collapsed;
                    this.btnFind.Visibility = Visibility.Collapsed;
                    lbl.Content = "";
                    this.txtDatei.IsEnabled = false;
                    this.txtDatei.Margin = new Thickness(0, -25, 5, 0);
                    break;

                // This keeps the folder layout of the file version. On SQL Server, however,
                // txtDatei_TextChanged still lists backups from the server.
                case Global.eModus.Mod_Restore_Start:
                    this.spInfo.Visibility = Visibility.Collapsed;
                    this.chk1.Visibility = Visibility.Collapsed;
                    this.chk2.Visibility = Visibility.Collapsed;
                    lbl.Content = "Bitte wählen Sie das Verzeichnis, in dem die Sicherungen liegen";
                    txtDatei.Text = Global.gsBackupPfad;
                    break;

                case Global.eModus.Mod_Umzug_Backup:
                    SetFilename();
                    break;

                case Global.eModus.Mod_Umzug_Restore:
                    SetFilename();
                    break;
            }
        }



        /// <summary>
        /// Returns true when the target file does not exist or the user answers Yes. No and Cancel
        /// both return false, which keeps Plausi from passing.
        /// </summary>
        private bool FileExists()
        {
            if (File.Exists(txtDatei.Text))
            {
                if (MessageBox.Show("Die Datei " + txtDatei.Text + " existiert bereits!" + System.Environment.NewLine +
                    "Soll Sie überschrieben werden?", "Export", MessageBoxButton.YesNoCancel) != MessageBoxResult.Yes)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Picks the dialog by mode. A folder browser is used for an all-data backup, both restore
        /// modes and the move backup. A file open dialog is used for the move restore, and a save
        /// dialog for everything else.
        /// </summary>
        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            if (((Global.gModus == Global.eModus.Mod_Backup && Global.gSaveAllData == true) ||
                 (Global.gModus == Global.eModus.Mod_Restore || Global.gModus == Global.eModus.Mod_Restore_Start)) ||
                  Global.gModus == Global.eModus.Mod_Umzug_Backup)
                ChooseDirectory();
            else
            {
                if (Global.gModus == Global.eModus.Mod_Umzug_Restore)
                {
                    OpenDialog();
                }
                else
                {
                    // The dialog's own overwrite prompt stays off because FileExists asks during
                    // Plausi.
                    Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                    dlg.DefaultExt = Global.gDefaultExtension;
                    dlg.Filter = Global.gFilter;
                    dlg.OverwritePrompt = false; // overwrite confirmation is handled elsewhere
                    if (txtDatei.Text != "")
                    {
                        // The root of the current text decides where the dialog starts. For
                        // 'D:\Backup\x.ab7' the root 'D:\' is trimmed to 'D:'. If that drive is
                        // missing, the dialog starts in the app data folder with a date-based
                        // name.
                        string sDrive = Directory.GetDirectoryRoot(txtDatei.Text).Trim('\\');
                        if (Directory.Exists(sDrive)==false)
                        {
                            dlg.InitialDirectory = Global.gsPathAppData;
                            dlg.FileName = "\\BanCo_Backup_" + MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()) + ".ab7";
                        }
                        else
                        {
                            dlg.InitialDirectory = Path.GetDirectoryName(txtDatei.Text);
                            dlg.FileName = Path.GetFileName(txtDatei.Text);
                        }
                    }
                    else
                    {
                        // With an empty text box, the dialog starts in the backup folder with its
                        // trailing backslash removed.
                        dlg.InitialDirectory = Global.gsBackupPfad.TrimEnd('\\');
                        dlg.FileName = "\\BanCo_Backup_" + MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()) + ".ab7"; 
                    }

        
                    // Show save file dialog box  

                    Boolean? bRes = true;  
                    // If opening the dialog throws, one more dialog is tried with only the backup
                    // folder as its start. If that also fails, a message is shown and the result
                    // counts as cancelled.
                    try
                    {
                        bRes = dlg.ShowDialog();
                    }
                    catch
                    {
                        dlg = new Microsoft.Win32.SaveFileDialog();
                        dlg.DefaultExt = Global.gDefaultExtension;
                        dlg.Filter = Global.gFilter;
                        dlg.OverwritePrompt = false; // overwrite confirmation is handled elsewhere
                        dlg.InitialDirectory = Global.gsBackupPfad.TrimEnd('\\');
                        try
                        {
                            bRes = dlg.ShowDialog();
                        }
                        catch
                        {
                            MessageBox.Show("Konnte Datei bzw. Pfad nicht finden", "Datei suchen");
                            bRes = false;
                        }
                    }

                    // Process save file dialog box results  
                    if (bRes == true)
                    {
                        // Only a dialog result of true gets here; cancelling leaves the text box
                        // as it was.
                        txtDatei.Text = dlg.FileName;
                    }
                }
            }
        }


        /// <summary>
        /// File open version of the save branch in btnFind_Click. It uses the same choice of start
        /// folder and the same single retry after an exception, and here it selects the move
        /// archive.
        /// </summary>
        private void OpenDialog()
        {

            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.DefaultExt = Global.gDefaultExtension;
            dlg.Filter = Global.gFilter;
            if (txtDatei.Text != "")
            {
                string sDrive = Directory.GetDirectoryRoot(txtDatei.Text).Trim('\\');
                if (Directory.Exists(sDrive) == false)
                {
                    dlg.InitialDirectory =Global.gsPathAppData;
                    dlg.FileName = "\\BanCo_Backup_" + MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()) + ".ab7";
                }
                else
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(txtDatei.Text);
                    dlg.FileName = Path.GetFileName(txtDatei.Text);
                }
            }
            else
            {
                dlg.InitialDirectory = Global.gsBackupPfad.TrimEnd('\\');
                dlg.FileName = "\\BanCo_Backup_" + MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()) + ".ab7";
            }

            // Show open file dialog box
            Boolean? bRes = true;
            try
            {
                bRes = dlg.ShowDialog();
            }
            catch
            {
                dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = Global.gDefaultExtension;
                dlg.Filter = Global.gFilter;
                dlg.InitialDirectory = Global.gsBackupPfad.TrimEnd('\\');
                try
                {
                    bRes = dlg.ShowDialog();
                }
                catch
                {
                    MessageBox.Show("Konnte Datei bzw. Pfad nicht finden", "Datei suchen");
                    bRes = false;
                }
            }

            // Process open file dialog box results
            if (bRes == true)
            {
                txtDatei.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Starts the folder browser at the current text's folder, or at the backup folder when the
        /// text is empty or its drive is missing. If the chosen start path is empty, it falls back
        /// to the drive itself.
        /// </summary>
        private void ChooseDirectory()
        {
            var folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            if (txtDatei.Text != "")
            {
                string sDrive = Directory.GetDirectoryRoot(txtDatei.Text).Trim('\\');
                if (Directory.Exists(sDrive) == false)
                    folderBrowserDialog1.SelectedPath = Global.gsBackupPfad;
                else
                    folderBrowserDialog1.SelectedPath = Path.GetDirectoryName(txtDatei.Text);

                if (folderBrowserDialog1.SelectedPath == "")
                    folderBrowserDialog1.SelectedPath =  sDrive;                
            }
            else
                folderBrowserDialog1.SelectedPath = Global.gsBackupPfad;

            System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // The trailing backslash marks the text as a directory. LeseAutoRestoreDateien
                // then keeps it whole, so 'D:\Backup' becomes 'D:\Backup\' instead of being cut
                // back to 'D:\'.
                txtDatei.Text = folderBrowserDialog1.SelectedPath + "\\";
            }
        }

        #endregion

        /// <summary>
        /// Only the restore modes react, and only to non-blank text. Each change, down to every
        /// keystroke, rebuilds grdSich from the server or the file system and updates the hint in
        /// txtInfo.
        /// </summary>
        private void txtDatei_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((Global.gModus == Global.eModus.Mod_Restore || Global.gModus == Global.eModus.Mod_Restore_Start) && txtDatei.Text.Trim() != "")
            {
                if (Global.gDB != null)
                {
                    if (Global.gDB.DBType == eDBType.SQLSERVER)
                        LeseSQLDateien();
                    else
                        LeseAutoRestoreDateien();
                }
                else
                    LeseAutoRestoreDateien();

                if (grdSich.Items.Count > 0)
                    txtInfo.Text = "Es wurde folgende Datensicherungen gefunden. Bitte wählen Sie die gewünschten Sicherung aus und klicken Sie auf 'Weiter'.";
                else
                    txtInfo.Text = "In den gewählten Verzeichnis konnte keine Datensicherungen gefunden werden.";
            }


        }

        /// <summary>
        /// Works out the backup kind from parts of the selected file name, checked in order and
        /// case-sensitively. .ab7, the archive extensions, .alfdb7 and .dat mean a single database.
        /// BanCoUmzug.zip and BanCoSicherung.zip mean all data and all users. A name that matches
        /// none of these leaves both flags as they were. Example: 'BanCoUmzug.zip' sets both flags
        /// to true, and gDateiname becomes Path + '\' + File.
        /// </summary>
        private void GetBackupType()
        {
            AutoRestore auto = (AutoRestore)grdSich.SelectedItem;

            if (auto != null)
            {
                if (auto.File.IndexOf(".ab7") > -1 || auto.File.IndexOf(BanCoKonstanten.ARCHIV_BACKUP_EXTENSION) > -1
                                                   || auto.File.IndexOf(BanCoKonstanten.ARCHIV_EXTENSION) > -1)
                {
                    Global.gSaveAllData = false;
                    Global.gSaveAllUsers = false;
                }
                else if (auto.File.IndexOf(".alfdb7") > -1)
                {
                    Global.gSaveAllData = false;
                    Global.gSaveAllUsers = false;
                }
                else if (auto.File.IndexOf(".dat") > -1)
                {
                    Global.gSaveAllData = false;
                    Global.gSaveAllUsers = false;
                }
                else if (auto.File.IndexOf("BanCoUmzug.zip") > -1)
                {
                    Global.gSaveAllData = true;
                    Global.gSaveAllUsers = true;
                }
                else if (auto.File.IndexOf("BanCoSicherung.zip") > -1)
                {
                    Global.gSaveAllData = true;
                    Global.gSaveAllUsers = true;
                }
                Global.gDateiname = auto.Path + "\\" + auto.File;
            }
        }


        /// <summary>
        /// Lists candidate backups from the folder in txtDatei and from the database's own folder.
        /// A file that matches several patterns is added once for each match.
        /// </summary>
        private void LeseAutoRestoreDateien()
        {
   
            // Any exception ends the listing without a message and keeps the rows added so far.
            try
            {


                // Text ending in a backslash is taken as the folder itself; otherwise its
                // directory part is used. Either way Global.gsBackupPfad is overwritten, and the
                // dialogs later start from that value.
                if (txtDatei.Text[txtDatei.Text.Length - 1] == '\\')
                    Global.gsBackupPfad = txtDatei.Text; 
                else
                    Global.gsBackupPfad = Path.GetDirectoryName(txtDatei.Text);

                grdSich.Items.Clear();
                // Lists files that start with the database name without its extension. If gDBName
                // is empty, the pattern becomes '*.*' and the whole folder is listed.
                string sFile = Path.GetFileNameWithoutExtension(Global.gDBName);

                AddFiles(Global.gsBackupPfad, sFile + "*.*", "Datenbank");
                if (Global.gDBName != "")
                {
                    // Beside the database file, its .old and .rep copies and any names containing
                    // '..ab7' are added.
                    AddFiles(Path.GetDirectoryName(Global.gDBName), Path.GetFileName(Global.gDBName) + ".old", "Datenbank");
                    AddFiles(Path.GetDirectoryName(Global.gDBName), Path.GetFileName(Global.gDBName) + ".rep", "Datenbank");
                    AddFiles(Path.GetDirectoryName(Global.gDBName), "*..ab7*", "Datenbank");
                }
                AddFiles(Global.gsBackupPfad, "*..ab7*", "Datenbank");


                AddFiles(Global.gsBackupPfad, "BanCo_Backup_*.*", "Datenbank");
                // Move and complete archives are offered, and the first row is preselected, only
                // when Global.gRestoreOne is false.
                if (Global.gRestoreOne == false)
                {
                    AddFiles(Global.gsBackupPfad, "BanCoUmzug.zip", "Umzug");
                    AddFiles(Global.gsBackupPfad, "BanCoSicherung.zip", "Komplett");


                    if (grdSich.Items.Count > 0) grdSich.SelectedIndex = 0;
                }


                // PerformSort is not public on DataGrid, so it is reached through reflection and
                // applied twice to the grid's second column.
                MethodInfo method = typeof(DataGrid).GetMethod("PerformSort", BindingFlags.Instance | BindingFlags.NonPublic);
                method.Invoke(this.grdSich, new DataGridColumn[] { this.grdSich.Columns[1] });
                method.Invoke(this.grdSich, new DataGridColumn[] { this.grdSich.Columns[1] });
            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills grdSich from the server with manual, automatic and decrypt-prefixed backups, in
        /// that order; the last two are both labelled 'Auto Sicherung'. Path holds the full backup
        /// entry, and the date is read from the name by Global.GetDateTimeFromName rather than from
        /// a file timestamp.
        /// </summary>
        private void LeseSQLDateien()
        {
            try
            {
                grdSich.Items.Clear();

                
                // Falls back to the page's database when no server connection has been set, as
                // SetFilename_SQLServer does for Mod_Restore.
                if (Global.gDBSQLServer == null)
                {
                    Global.gDBSQLServer = Global.gDB;
                }



                string sPath = clsSQLServer.GetBackupPath();
                sPath = sPath.Substring(0, sPath.Length - 1);



                List<string> ArrayList = clsSQLServer.GetSQLServerBackups(Global.MSSQLSERVER_MAN_BACKUP_PREFIX);
                mbSQLServer = true;
                
                mbSQLServer = false ;
                foreach (string s in ArrayList)
                {
                    AutoRestore row = new AutoRestore();
                    row.File = Path.GetFileName(s);
                    row.FileDateTime = Global.GetDateTimeFromName(s);
                    row.Path = s;
                    row.Art = "Man. Sicherung";
                    grdSich.Items.Add(row);
                }


                ArrayList = clsSQLServer.GetSQLServerBackups(Global.MSSQLSERVER_AUTO_BACKUP_PREFIX);
                foreach (string s in ArrayList)
                {
                    AutoRestore row = new AutoRestore();
                    row.File = Path.GetFileName(s);
                    row.FileDateTime = Global.GetDateTimeFromName(s);
                    row.Path = s;
                    row.Art = "Auto Sicherung";
                    grdSich.Items.Add(row);
                }


                ArrayList = clsSQLServer.GetSQLServerBackups(Global.MSSQLSERVER_DECRYPT_BACKUP_PREFIX);
                foreach (string s in ArrayList)
                {
                    AutoRestore row = new AutoRestore();
                    row.File = Path.GetFileName(s);
                    row.FileDateTime = Global.GetDateTimeFromName(s);
                    row.Path = s;
                    row.Art = "Auto Sicherung";
                    grdSich.Items.Add(row);
                }
            }
            catch
            {
            }
            // The server connection is closed after the listing, whether or not the listing threw.
            Global.gDBSQLServer.Close();
        }



        /// <summary>
        /// Adds one row for each file that matches the pattern, dated by its last write time. Path
        /// keeps the folder rather than the full file path, so GetBackupType rebuilds it as Path +
        /// '\' + File. A missing folder or a bad pattern adds nothing.
        /// </summary>
        private void AddFiles(string sPath, string sPattern, string sArt="Datenbank")
        {
            try
            {
                string[] files = Directory.GetFiles(sPath, sPattern);
                foreach (string s in files)
                {
                    AutoRestore row = new AutoRestore();
                    row.File = Path.GetFileName(s);
                    row.FileDateTime = File.GetLastWriteTime(s);
                    row.Path = sPath;
                    row.Art = sArt;
                    grdSich.Items.Add(row);
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Before a move restore, opens Userdat7.udb in the app data folder. If it already holds
        /// users, it asks whether to keep them: Yes sets gbNeueUserDatDB to false and No sets it to
        /// true; with no users the flag is left alone. It then records the current app data, common
        /// data and database folders as restore targets, the database folder with a trailing
        /// backslash.
        /// </summary>
        private void CheckUserDB()
        {
            try
            {
                Global.OpenUserDB(Global.gsPathAppData + "Userdat7.udb");
                if (Global.gUserDB != null)
                {


                    RecordSet rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", Global.gUserDB);
                    if (rs.RecordCount > 0)
                    {
                        if (MessageBox.Show("Sie haben Benutzer in MIBELIX-BanCo bereits angelegt. Möchten Sie diese Benutzer behalten?", "Sicherung wiederherstellen", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Global.gbNeueUserDatDB = false;
                        }
                        else
                            Global.gbNeueUserDatDB = true;
                    }

                    rs.Close();
                    Global.gUserDB.Close();

                    Global.gsPathAppData_Restore = Global.gsPathAppData;
                    Global.gsPathCommonData_Restore = Global.gsPathCommonData;
                    Global.gsPathDB_Restore = Path.GetDirectoryName(Global.gDBName) + "\\";

                }

            }
            catch
            {
                Global.gUserDB.Close();
            }
        }

    }
}
