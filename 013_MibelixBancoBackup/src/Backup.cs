/*
 * Backs up banking databases in three ways: one database file is copied and optionally zipped, or
 * for SQL Server saved with BACKUP DATABASE; every database listed in the user table of
 * Userdat7.udb is copied next to the chosen target; or a folder tree per user is built, then
 * zipped and removed. All routines take their inputs from Global, such as the target in
 * gDateiname, the mode and the option flags. They report through WriteProgress, which shares the
 * static counters mAKt and mGanz for the progress bar and the StreamWriter sw for the info log.
 * The outer catch blocks of the public methods report the error and still return true.
 */
#region Using Directives

using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Reflection;


using Microsoft.Win32;

using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

#endregion

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// All state is held in static fields and stays from one run to the next unless reset. Each
    /// routine that advances the progress bar sets mAKt and mGanz itself first.
    /// </summary>
    public static class Backup
    {
        #region Members

        /// <summary>
        /// Current progress step. WriteProgress uses it and then increments it on each call with
        /// bPrg true. BackupAllUsers also adds skipped steps to it directly.
        /// </summary>
        static int mAKt = 0;
        /// <summary>
        /// Total number of progress steps that mAKt is divided by; mAKt 3 of mGanz 12 gives 25
        /// percent.
        /// </summary>
        static int mGanz = 0;
        /// <summary>
        /// Running count of copied files. The copy helpers add to it and return it, so callers set
        /// it to 0 before each call whose count they report.
        /// </summary>
        static int mAnz = 0;
        /// <summary>
        /// Info log writer, opened only by BackupAllUsers for Sich_Info.txt inside the backup
        /// folder. While it is null, WriteProgress and the error handlers skip logging.
        /// </summary>
        static StreamWriter sw;
        #endregion

        #region Methods

        /// <summary>
        /// Backs up the database in Global.gDBName to Global.gDateiname. The SQL Server route is
        /// taken only in plain backup mode without gSaveAllData. Otherwise the file is copied with
        /// overwrite and, when gOption1 is set, zipped.
        /// </summary>
        public static bool BackupSingleDB()
        {
            // Set by Zip3. A true result counts as success and allows the uncompressed copy to be
            // deleted; false reports Global.gsInfo instead.
            bool bError = false;
            // The result of BackupSQLServer is returned directly, so this is the only path on
            // which the method can return false.
            if (Global.gDB.DBType == eDBType.SQLSERVER && Global.gModus == Global.eModus.Mod_Backup && !Global.gSaveAllData)
                return BackupSQLServer(Global.gDBName, Global.gDateiname);
            else
            {
                try
                {
                    WriteProgress("Datenbank wird kopiert", false);
                    WriteProgress("Kopieren " + Global.gDBName, false);
                    WriteProgress("nach " + Global.gDateiname, false);
                    // The connection is closed before File.Copy, so this program no longer holds
                    // the database file open while it is copied.
                    if ( Global.gDB != null)
                    {
                        Global.gDB.Close();
                    }
                    // Sicherungsdatei kopieren
                    File.Copy(Global.gDBName, Global.gDateiname, true);

                    // Zippen wenn gewünscht
                    if (Global.gOption1)
                    {
                        WriteProgress("Datenbank wird komprimiert", false);

                        // A zip exception is only reported. bError stays false, so the
                        // uncompressed copy is kept and gsInfo is written as well.
                        try
                        {
                            bError = Zippen.Zip3(Global.gDateiname + ".zip", Global.gDateiname);
                        }
                        catch (Exception ex)
                        {
                            WriteProgress("Ein Fehler ist aufgetreten" + Environment.NewLine + ex.Message, false);
                        }
                        if (bError)
                        {
                            // The uncompressed copy is deleted only after Zip3 returned true and
                            // gOption2 is set.
                            if (Global.gOption2)
                            {
                                WriteProgress("Unkomprimiertes Backup entfernen", false);
                                File.Delete(Global.gDateiname);
                            }
                        }
                        else
                            WriteProgress(Global.gsInfo, false);
                    }

                    WriteProgress("Fertig", false);
                    // The backup date and file name are stored only after the copy and compression
                    // steps. A copy that throws leaves the earlier values in place.
                    MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetSicherungsDatum, MibelixProcs.TodayHbci());
                    MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetLastBackupDB, Global.gDateiname);
                    MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetLastBackupDB);
                    // Ergebnis anzeigen
                    Global.gResult = 1;
                }
                catch (Exception ex)
                {
                    // Failures while closing, copying or deleting land here. gResult stays
                    // unchanged and true is still returned.
                    WriteProgress(ex.InnerException + Environment.NewLine + ex.Message, false);
                }
                return true;
            }
        }


        /// <summary>
        /// Backs up the database reached through sDBName into a dump device named sDBSichern. The
        /// order of steps is: connection check, backup folder lookup, device creation, then the
        /// BACKUP statement built by clsSQLServer. It returns false only when other connections are
        /// open or no command could be built.
        /// </summary>
        public static bool BackupSQLServer(string sDBName, string sDBSichern)
        {
            try
            {
                Global.gDBSQLServer = new Connection();
                // Opens the connection with an empty password. It is stored in Global.gDBSQLServer
                // and closed on every exit path below.
                Global.gDBSQLServer = new Connection(sDBName,"");
                // The wait cursor is reset to null on each exit path, including the early returns
                // and the catch block.
                Mouse.OverrideCursor = Cursors.Wait;
                // In automatic and decrypt modes the step messages are suppressed. The same
                // condition guards each step message below.
                if (Global.gModus != Global.eModus.Mod_Backup_Auto && !(Global.gModus == Global.eModus.Mod_Backup_Decrypt))
                    WriteProgress("Prüfe offene Verbindungen zu Datenbank", false);
                // No backup is made while other connections to the database exist; the user sees a
                // message box and the method returns false.
                if (clsSQLServer.CheckOpenConnections())
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show("Die Datensicherung kann nicht durgeführt werden, da andere offene Verbindungen zu der Datenbank bestehen.\nBitte schließen Sie alle MIBELIX-BanCo Instanzen und versuchen Sie die Datensicherung erneut.","BackupSQLServer");
                    Global.gDBSQLServer.Close();
                    return false;
                }
                else
                {
                    if (Global.gModus != Global.eModus.Mod_Backup_Auto && !(Global.gModus == Global.eModus.Mod_Backup_Decrypt))
                        WriteProgress("Ermitteln SQL-Server Datensicherungs-Verzeichnis", false);
                }
                string sBackupPath = clsSQLServer.GetBackupPath();
                if (Global.gModus != Global.eModus.Mod_Backup_Auto && !(Global.gModus == Global.eModus.Mod_Backup_Decrypt))
                    WriteProgress("Device erstellen", false);
                // sp_addumpdevice registers a disk backup device. Its logical name is sDBSichern,
                // and its file is the server backup folder plus that name plus .bak. Single quotes
                // are doubled so a name such as Konto's stays inside the SQL string literal as
                // Konto''s.
                string s = "EXEC sp_addumpdevice 'disk', '" + sDBSichern.Replace("'", "''") + "', '" + (sBackupPath + sDBSichern).Replace("'", "''") + ".bak'";
                Global.gDBSQLServer.Execute(s);
                if (Global.gModus != Global.eModus.Mod_Backup_Auto && !(Global.gModus == Global.eModus.Mod_Backup_Decrypt))
                    WriteProgress("BACKUP Befehl ermitteln", false);
                // The BACKUP DATABASE text is built from the server-side name of the open database
                // and the device name. An empty string means it could not be built.
                s = clsSQLServer.GetBackupCommand(Global.gDBSQLServer.SQLDBName(), sDBSichern);
                // Only automatic mode hides the command text; in decrypt mode it is still shown.
                if (Global.gModus != Global.eModus.Mod_Backup_Auto)
                    WriteProgress(s, false);
                if (s == "")
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show("Konnte 'BACKUP DATABASE' Befehl nicht erstellen.", "SQLServer Datenbank sichern");
                    Global.gDBSQLServer.Close();
                    return false;
                }
                if (Global.gModus != Global.eModus.Mod_Backup_Auto && !(Global.gModus == Global.eModus.Mod_Backup_Decrypt))
                    WriteProgress("Datenbank sichern", false);
                Global.gDBSQLServer.Execute(s);
                if (Global.gModus != Global.eModus.Mod_Backup_Auto && !(Global.gModus == Global.eModus.Mod_Backup_Decrypt))
                    WriteProgress("Datenbank sichern erfolgreich", false);
                Global.gDBSQLServer.Close();
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                // Interactive modes report the error through the progress output, while automatic
                // and decrypt modes show a message box. Either way the method returns true.
                Global.gDBSQLServer.Close();
                Mouse.OverrideCursor = null;
                if (Global.gModus != Global.eModus.Mod_Backup_Auto && !(Global.gModus == Global.eModus.Mod_Backup_Decrypt))
                {
                    WriteProgress("Ein Fehler ist aufgetreten", false);
                    WriteProgress(ex.InnerException + Environment.NewLine + ex.Message, false);
                }
                else
                {
                    MessageBox.Show("Ein Fehler ist aufgetreten:\n" + ex.InnerException + Environment.NewLine + ex.Message, "SQLServer Datenbank sichern");
                }
            }
            return true;
        }

        /// <summary>
        /// Copies every database listed in the UserDaten table of the application's Userdat7.udb
        /// next to gDateiname, one file per user. Each name is the chosen file name, an underscore,
        /// the user name without spaces and the chosen extension. For C:\Sich\banco.ab7 and user
        /// 'Team A' this gives C:\Sich\banco_TeamA.ab7. An error for one user is logged and the
        /// loop goes on.
        /// </summary>
        public static bool BackupAllDBs()
        {
            try
            {
                bool bError = false;

                // If gUserDB stays null, no database is copied, but the backup date and gResult
                // are still set below.
                Global.OpenUserDB(Global.gsPathAppData + "Userdat7.udb");
                if ( Global.gUserDB != null)
                {
                    string sMyDB = "";
                    string sMyDBName = "";
                    string sMyDir = Path.GetDirectoryName(Global.gDateiname) + "\\";
                    string sSaveName = sMyDir + Path.GetFileNameWithoutExtension(Global.gDateiname) + "_";
                    string sExtDBSave = Path.GetExtension(Global.gDateiname);
                    string sMyDBSaveName = "";
                    Global.gProgress = new MibelixProgress("Datensicherung", "Fortschritt");
                    Global.gProgress.MinWidth = Global.gfrmBackup.Width - 200;
                    Global.gProgress.Show();
                    RecordSet myRecord = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", Global.gUserDB);
                    myRecord.MoveFirst();
                    // There is one progress step per user, because only the 'Benutzer' line with
                    // bPrg true advances the bar. With 4 users it shows 25, 50, 75 and 100
                    // percent; users whose file is missing do not advance it.
                    mAKt = 1;
                    mGanz = myRecord.RecordCount;

                    while (!myRecord.EOF)
                    {
                        sMyDB = myRecord.GetValue("Pfad");
                        sMyDBName = myRecord.GetValue("Name");
                        if (File.Exists(sMyDB))
                        {
                            try
                            {
                                sMyDBSaveName = sSaveName + sMyDBName.Replace(" ", "") + sExtDBSave;

                                WriteProgress("Benutzer: " + sMyDBName, true);
                                WriteProgress("Datenbank wird kopiert", false, false);
                                WriteProgress("Kopieren " + sMyDB, false, false);
                                WriteProgress("nach " + sMyDBSaveName, false, false);
                                // Overwrite is false, so an existing target of the same name
                                // throws and the inner catch reports that user as failed.
                                File.Copy(sMyDB, sMyDBSaveName, false);
                                // Wenn es sich um eine SQLServer Datenbank handelt die Datensicherung mittels BACKUP DATABASE vornehmen
                                if (sMyDB.IndexOf(".alfsql7") > 0)
                                {
                                    sMyDBName = sMyDBName.Replace(" ", "_");
                                    sMyDBName = sMyDBName.Replace(".", "");
                                    BackupSQLServer(sMyDB, Global.MSSQLSERVER_MAN_BACKUP_PREFIX + sMyDBName.Replace(" ", "_").Replace(".", "") + "_" + MibelixProcs.TodayHbci() + "_" + MibelixProcs.NowHbci());
                                }
                                else
                                {
                                    // Zippen wenn gewünscht
                                    if (Global.gOption1)
                                    {
                                        WriteProgress("Datenbank wird komprimiert", false, false);
                                        // versuche zu packen.
                                        try
                                        {
                                            bError = Zippen.AddFileToZip(sMyDBSaveName + ".zip", sMyDBSaveName);
                                            if (!bError)
                                            {
                                                WriteProgress("Datenbank wird komprimiert 2", false, false);
                                                bError = Zippen.Zip2(sMyDBSaveName + ".zip", sMyDBSaveName);
                                            }
                                        }
                                        catch
                                        {
                                            // scheitert, mit der Zip Methode zuende
                                            bError = Zippen.Zip2(sMyDBSaveName + ".zip", sMyDBSaveName);
                                        }
                                        // wenn Zippen erfolgreich dann falls gewünscht, nicht komprimierte Sicherung löschen
                                        if (bError)
                                        {
                                            if (Global.gOption2)
                                            {
                                                WriteProgress("Unkomprimiertes Backup entfernen", false, false);
                                                File.Delete(sMyDBSaveName);
                                            }
                                        }
                                        else
                                            WriteProgress(Global.gsInfo, false);
                                    }
                                }
                                // A blank line separates the users in the progress output.
                                WriteProgress("", false);
                            }
                            catch (Exception ex)
                            {
                                WriteProgress("Ein Fehler ist aufgetreten" + Environment.NewLine + ex.Message, false);
                                WriteProgress("", false);
                            }
                        }
                        else
                        {
                            WriteProgress("Benutzer: " + sMyDBName, false);
                            WriteProgress("Konnte Datenbankdatei '" + sMyDB + "' nicht finden", false);
                            WriteProgress("", false);
                        }
                        myRecord.MoveNext();
                    }
                    Global.gUserDB.Close();
                }
                WriteProgress("Fertig", false);
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetSicherungsDatum, MibelixProcs.TodayHbci());
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetLastBackupDB, Global.gDateiname);
                // Ergebnis anzeigen
                Global.gResult = 1;
            }
            catch (Exception ex)
            {
                // This catches failures outside the per-user try, such as reading the user table;
                // gResult is not set then.
                WriteProgress(ex.InnerException + Environment.NewLine + ex.Message, true);
            }
            // The progress window is closed on both the normal and the error path before true is
            // returned.
            if (Global.gProgress != null)
                Global.gProgress.Close();
            Global.gProgress = null;
            return true;
        }

        /// <summary>
        /// Builds a folder with everything needed to restore or move this installation's users. It
        /// zips the folder to BanCoSicherung.zip, or BanCoUmzug.zip in move mode, and deletes the
        /// folder if zipping succeeded. Inside are Allgemein for common data, Aktuell for the
        /// current Windows user's data with a new user table, and one folder per user with Option,
        /// Auszug, DB, DatenSich and Archiv.
        /// </summary>
        public static bool BackupAllUsers()
        {
            string sMyBDB = "";
            string sBackupDir = "";
            try
            {
                string sDir;
                string sTo;
                string sVonDir;
                int iFiles = 0;
                // Folder and zip names are appended directly to the full path of gDateiname. For
                // D:\Sich\ the folder is D:\Sich\BanCoSicherung\; without the trailing separator
                // the name is glued onto the last path segment.
                string sSicherung = Path.GetFullPath(Global.gDateiname);
                if (Global.gModus == Global.eModus.Mod_Umzug_Backup)
                {
                    sBackupDir = sSicherung + "BanCoUmzug\\";
                    sMyBDB = sSicherung + "BanCoUmzug.zip";
                }
                else
                {
                    sBackupDir = sSicherung + "BanCoSicherung\\";
                    sMyBDB = sSicherung + "BanCoSicherung.zip";
                }
                // wenn CheckBackupPath false, konnte der Sicherungsdatenordner nicht erstellt werden
                if (!CheckBackupPath(ref sBackupDir))
                    return false;

                mAKt = 1;
                // The bar counts 2 general steps plus 10 per user, each a WriteProgress with bPrg
                // true. When only the current user is saved (gSaveAllData without gSaveAllUsers)
                // that gives 12; with 3 users in the grid it gives 32.
                mGanz = 12;

                Global.gProgress = new MibelixProgress("Datensicherung", "Fortschritt");
                Global.gProgress.MinWidth = Global.gfrmBackup.Width - 200;

                Global.gProgress.Show();
                // Progres ermitteln
                if (!Global.gSaveAllUsers && Global.gSaveAllData) mGanz = 12;// Restore- Umzugdaten
                else mGanz = Global.gfrmBackup.b.grdBenutzer.Items.Count * 10 + 2;

                // Opening sw turns on logging in WriteProgress; each later message goes to both
                // the form and this file until sw is closed.
                sw = new StreamWriter(sBackupDir + "Sich_Info.txt");
                sw.WriteLine("Verzeichnis: " + sBackupDir);
                sw.WriteLine("Sicherung Stand: " + string.Format("{0:dd.MM.yyyy hh:mm:ss}", DateTime.Now));
                WriteProgress("Allgemeine Einstellungen", true);
                CopyDirectoryFiles(Global.gsPathCommonData, sBackupDir + "Allgemein\\");

                // Benutzerzuordnung der Programminstanz kopieren
                WriteProgress("Einstellungen des aktuellen Windows Benutzers", true);
                CopyDirectoryFiles(Global.gsPathAppData, sBackupDir + "Aktuell\\");
                // The copied Userdat7.udb is replaced by the template UserDat7.new and opened as
                // gUserDB. The users inserted below therefore go into this template copy, not into
                // the live table.
                File.Delete(sBackupDir + "Aktuell\\Userdat7.udb");
                File.Copy(Global.gsRootPath + "UserDat7.new", sBackupDir + "Aktuell\\Userdat7.udb");
                Global.OpenUserDB(sBackupDir + "Aktuell\\Userdat7.udb");

                // Each grid item is one user. When only the current user is wanted, the empty
                // branch skips all other users.
                foreach (clsBenutzer b in Global.gfrmBackup.b.grdBenutzer.Items)
                {
                    if (!Global.gSaveAllUsers && Global.gSaveAllData && b.ID != Global.gUserID)
                    {   // restore umzug daten 
                    }
                    else
                    {
                        // Benutzerzuordnung in UserDB für den Export eintragen
                        InsertUserToUserDB(sBackupDir, b);
                        // Name der INI-Datei setzen
                        MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetINIFileName, b.INIFile);

                        // Ten progress steps per user follow: this header, the option file, two
                        // statement copies, the database statement scan or its message, the
                        // database copy or its warning, three backup copies (or mAKt += 3) and the
                        // archive copy (or mAKt++).
                        WriteProgress(Environment.NewLine + "Daten des Benutzers '" + b.Benutzer + "'", true);

                        // Benutzerverzeichnis erstellen
                        sDir = sBackupDir + b.Benutzer.Replace(" ", "~") + "\\";
                        // Spaces in the user name become '~' in the folder name, so 'Team A' is
                        // stored under Team~A.
                        Directory.CreateDirectory(sDir);

                        // inidatei kopieren.
                        sTo = sDir + "Option\\";
                        if (!Directory.Exists(sTo)) Directory.CreateDirectory(sTo);

                        // This copy does not overwrite. An existing file throws, and the outer
                        // catch then ends the whole backup.
                        File.Copy(b.INIFile, sTo + Path.GetFileName(b.INIFile));
                        WriteProgress(" - Die Optionendatei", true);

                        // Kontoauszüge kopieren
                        sVonDir = MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetAuszugsOrdner);
                        sTo = sDir + "Auszug\\";
                        if (!Directory.Exists(sTo)) Directory.CreateDirectory(sTo);
                        // mAnz is reset before each CopyDirectoryFiles call, so the returned count
                        // covers only that pattern.
                        mAnz = 0;
                        iFiles = CopyDirectoryFiles(sVonDir, sTo, "*.sta");
                        WriteProgress(" - " + iFiles.ToString() + " Kontoauszüge in MT940 Format", true);

                        mAnz = 0;
                        iFiles = CopyDirectoryFiles(sVonDir, sTo, "*.pdf");
                        WriteProgress(" - " + iFiles.ToString() + " Kontoauszüge in PDF Format", true);

                        // Only .alfdb7 databases are opened to look up the statement folders
                        // recorded in them. gDB is replaced for this and closed afterwards.
                        if (Path.GetExtension(b.Path) == ".alfdb7")
                        {
                            // Die Ordner aus Auszüge nur ermitteln
                            if ( Global.gDB != null) Global.gDB.Close();
                            Global.gDB = new Connection(b.Path, Connection.DBPasswort);
                            // Statements from folders other than the configured statement folder
                            // are added here, since that folder was already copied above.
                            iFiles = CopyAuszugFromDB(sVonDir, sTo);
                            Global.gDB.Close();
                            WriteProgress(" - " + iFiles.ToString() + " weiterer Kontoauszüge in MT940 Format", true);
                        }
                        else
                            WriteProgress("Datenbank nicht in MIBELIX-BanCo 7 Format", true);

                        // Datenbank kopieren 
                        sTo = sDir + "DB\\";
                        if (!Directory.Exists(sTo)) Directory.CreateDirectory(sTo);

                        if (File.Exists(b.Path))
                        {
                            File.Copy(b.Path, sTo + Path.GetFileName(b.Path));
                            WriteProgress(" - Die Datenbank: " + sTo + Path.GetFileName(b.Path), true);
                        }
                        else
                        {
                            WriteProgress(" - ACHTUNG: Die Datenbank " + b.Path + " kann nicht gefunden werden!", true);
                        }

                        if (Global.gOption1)
                        {
                            // ASBakDatei
                            string sASBakFile = "*" + Path.GetFileName(b.Path) + ".bk*";
                            sVonDir = MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetAutoSichOrdner);
                            sTo = sDir + "DatenSich\\";
                            mAnz = 0;
                            iFiles = CopyDirectoryFiles(sVonDir, sTo, sASBakFile);
                            WriteProgress(" - " + iFiles.ToString() + " automatische Datensicherung(en)", true);

                            // ManuelleSichDatei   
                            string sLastBackup = MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetLastBackupDB);
                            // With no manual backup recorded, sVonDir is empty. CopyDirectoryFiles
                            // then copies nothing, because the directory check fails.
                            sVonDir = string.IsNullOrEmpty(sLastBackup) ? "" : Path.GetDirectoryName(sLastBackup);
                            sTo = sDir + "DatenSich\\";
                            mAnz = 0;
                            iFiles = CopyDirectoryFiles(sVonDir, sTo, "*.ab7");
                            WriteProgress(" - " + iFiles.ToString() + " manuelle Datensicherung(en)", true);

                            // Auch die komprimierten mitnehmen
                            sTo = sDir + "DatenSich\\";
                            mAnz = 0;
                            iFiles = CopyDirectoryFiles(sVonDir, sTo, "**.ab7.zip");
                            WriteProgress(" - " + iFiles.ToString() + " komprimierte manuelle Datensicherung(en)", true);
                        }
                        else
                            mAKt += 3;
                        if (Global.gOption2)
                        {
                            // Die Archive
                            sVonDir = MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetArchivOrdner);
                            sTo = sDir + "Archiv\\";
                            mAnz = 0;
                            iFiles = CopyDirectoryFiles(sVonDir, sTo, "*.aba");
                            WriteProgress(" - " + iFiles.ToString() + " Archiv(e)", true);
                        }
                        else
                            mAKt++;
                        // The backup date is written once per user, after that user's INI file
                        // name was set.
                        MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetSicherungsDatum, MibelixProcs.TodayHbci());
                    }
                }
                try
                {
                    // The user table is closed before zipping; a failure here is only logged.
                    if (Global.gUserDB != null) Global.gUserDB.Close();
                    Global.gUserDB = null;
                    sw.WriteLine("UserDB Closed");
                }
                catch
                {
                    sw.WriteLine("Fehler beim Close UserDB");
                }

                // bStream is false, so this line goes to the form but not to the log.
                WriteProgress(Environment.NewLine + "Datensicherung wird komprimiert.", false,false);
                Global.gProgress.Close();
                Global.gProgress = null;
                try
                {
                    // sw is closed and cleared before zipping, so Sich_Info.txt is complete and
                    // released when its folder is packed and deleted. Later WriteProgress calls
                    // reach only the form.
                    sw.Close();
                    sw = null;
                }
                catch { }
                // Erstelltes Backupverzeichnis Zippen und löschen
                try
                {
                    // The folder is deleted only when Zip returns true; otherwise it stays on
                    // disk.
                    if (Zippen.Zip(sMyBDB, sBackupDir, true))
                    {
                        Directory.Delete(sBackupDir, true);
                    }
                    WriteProgress(Environment.NewLine + "Datensicherung komprimiert.", false,false);
                }
                catch (Exception e)
                {
                    // A zip exception returns false; gResult stays unset and the folder is kept.
                    MessageBox.Show("Ein Fehler ist aufgetreten (Zippen):" + Environment.NewLine + e.Message, MethodBase.GetCurrentMethod().Name);
                    return false;
                }
                // The full path of gDateiname, not the zip path, is stored as the automatic backup
                // path.
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetAutoSichPfad, sSicherung);
                Global.gResult = 1;
            }
            catch (Exception ex)
            {
                // While the log is open, the error goes only to Sich_Info.txt; otherwise a message
                // box shows it.
                if (sw != null)
                {
                    sw.WriteLine("Ein Fehler ist aufgetreten:" + Environment.NewLine + ex.Message);
                    sw.Close();
                }
                else
                    MessageBox.Show("Ein Fehler ist aufgetreten:" + Environment.NewLine + ex.Message, MethodBase.GetCurrentMethod().Name);
                if (Global.gProgress != null)
                {
                    Global.gProgress.Close();
                    Global.gProgress = null;
                }
                if ( Global.gUserDB != null) Global.gUserDB.Close();
            }
            return true;
        }

        /// <summary>
        /// Connects through sDBName and deletes the SQL Server backups for gDateiname beyond a
        /// configured count N. The entries at index N-1 and later in the list from
        /// GetSQLServerBackups are deleted; for N = 5, indexes 4 onward go. A missing, non-numeric
        /// or zero setting falls back to keeping 9.
        /// </summary>
        public static bool DeleteOldSQLServerAutoBackups(string sDBName)
        {
            try
            {
                Global.gDBSQLServer = new Connection();
                Global.gDBSQLServer = new Connection(sDBName,"");
                Mouse.OverrideCursor = Cursors.Wait;
                List<string> l = clsSQLServer.GetSQLServerBackups(Global.gDateiname);
                string sAnz = MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetAutoSichAnzahl);
                int iAnz = 9;
                try
                {
                    // Convert.ToInt16 throws for non-numeric text or values out of Int16 range,
                    // which falls back to 9. A null string converts to 0, which gives -1 and then
                    // 9 below.
                    iAnz = Convert.ToInt16(sAnz) - 1;
                }catch{iAnz = 9;}
                
                if (iAnz < 0)
                    iAnz = 9;
                if (l.Count > iAnz)
                {
                    for (int i = iAnz; i < l.Count; i++)
                    {
                        clsSQLServer.DeleteSQLServerBackup(l[i]);
                    }
                }
                Global.gDBSQLServer.Close();
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Global.gDBSQLServer.Close();
                Mouse.OverrideCursor = null;
                // As in BackupSQLServer, but here only automatic mode gets a message box; decrypt
                // mode writes to the progress output.
                if (Global.gModus != Global.eModus.Mod_Backup_Auto)
                {
                    WriteProgress("Ein Fehler ist aufgetreten", false);
                    WriteProgress(ex.Message, false);
                }
                else
                {
                    MessageBox.Show("Ein Fehler ist aufgetreten:\n" + ex.Message, "SQLServer Datenbank sichern");
                }
            }
            return true;
        }

        /// <summary>
        /// Makes sure the backup folder exists before anything is copied into it. A new path is
        /// simply created. For an existing one the user chooses: Yes deletes and recreates it, No
        /// switches to a new folder with a time stamp, and Cancel returns false. sBackupDir is
        /// passed by ref because the No choice changes the path the caller goes on using.
        /// </summary>
        private static bool CheckBackupPath(ref string sBackupDir)
        {
            try
            {
                if (!Directory.Exists(sBackupDir))
                    Directory.CreateDirectory(sBackupDir);
                else
                {
                    MessageBoxResult b = MessageBox.Show("Der Sicherungs-Pfad " + sBackupDir + " existiert bereits!" + Environment.NewLine + " Soll dieses Verzeichnis bereinigt werden?", "Daten sichern", MessageBoxButton.YesNoCancel);
                    if( b == MessageBoxResult.Yes)
                    { 
                        Directory.Delete(sBackupDir, true);
                        Directory.CreateDirectory(sBackupDir);
                    }
                    else if (b == MessageBoxResult.No)
                    {
                        // Drops the trailing backslash and appends yyyyMMdd_hhmmss, so
                        // ...\BanCoSicherung\ becomes ...\BanCoSicherung<stamp>\ beside the
                        // existing folder.
                        sBackupDir = sBackupDir.Substring(0, sBackupDir.Length - 1);
                        sBackupDir = sBackupDir + string.Format("{0:yyyyMMdd_hhmmss}", DateTime.Now) + "\\";
                        Directory.CreateDirectory(sBackupDir);
                    }
                    else
                        return false;
                }
            }
            catch (Exception e)
            {
                WriteProgress("CheckBackupPath: Ein Fehler ist aufgetreten:" + Environment.NewLine + e.Message, false);
                MessageBox.Show("Ein Fehler ist aufgetreten" + Environment.NewLine + e.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Recursively copies the files matching sPatten from sFrom into the same relative layout
        /// under sTo and returns the shared mAnz counter. Copies do not overwrite, so an existing
        /// target file throws to the caller. A missing source returns 0 and leaves mAnz unchanged.
        /// </summary>
        private static int CopyDirectoryFiles(string sFrom, string sTo,string sPatten = "*.*")
        {
            if (!Directory.Exists(sFrom)) return 0;
            if (!Directory.Exists(sTo)) Directory.CreateDirectory(sTo);

            string sMy = "";
            foreach (string sFile in Directory.GetFiles(sFrom,sPatten))
            {
                sMy = "\\"+Path.GetFileName(sFile);
                File.Copy(sFrom + sMy, sTo + sMy);
                WriteProgress(" - " + sFrom + sMy, false);
                mAnz++;
            }
            foreach (string sDir in Directory.GetDirectories(sFrom))
            {
                sMy = sTo + Path.GetFileName(sDir) + "\\";
                // Subfolders whose path contains BanCoSicherung or BanCoUmzug (the first 14 and 10
                // characters of these literals) are skipped. A backup folder placed inside a
                // source folder is therefore not copied into itself.
                if (sDir.IndexOf("BanCoSicherung\\".Substring(0, 14)) < 0 && sDir.IndexOf("BanCoUmzug\\".Substring(0, 10)) < 0) 
                    CopyDirectoryFiles(sDir, sMy, sPatten);
            }
            // Nested calls add to the same mAnz, so the outermost call returns the files of all
            // levels plus whatever mAnz held on entry.
            return mAnz;
        }

        /// <summary>
        /// Collects every nested subdirectory of sFrom through GetSubDirs into a list local to this
        /// method.
        /// </summary>
        private static void GetAllDirs(string sFrom)
        {
            List<string> lSub = new List<string>();
            GetSubDirs(sFrom, ref lSub);
        }

        /// <summary>
        /// Works depth-first: each subdirectory is added before its own subdirectories, so parents
        /// always come before their children in lDirs.
        /// </summary>
        private static void GetSubDirs(string sFrom, ref List<string> lDirs)
        {

            foreach (string sDir in Directory.GetDirectories(sFrom))
            {
                lDirs.Add(sDir);
                GetSubDirs(sDir, ref lDirs);
            }

        }

        /// <summary>
        /// Copies the matching files from each directory in lDirs flat into sTo, so the folder
        /// structure is lost. Two files of the same name in different directories make File.Copy
        /// throw on the second. sFrom is only checked for existence; its own files are copied only
        /// if it is listed in lDirs.
        /// </summary>
        private static int CopyDirectoryFilesFromDir(string sFrom, string sTo, List<string> lDirs, string sPatten = "*.*")
        {
            if (!Directory.Exists(sFrom)) return 0;
            if (!Directory.Exists(sTo)) Directory.CreateDirectory(sTo);

            string sMy = "";
            foreach (string sDir in lDirs)
            {
                // Copy files 
                foreach (string sFile in Directory.GetFiles(sDir, sPatten))
                {
                    sMy = sDir + "\\" + Path.GetFileName(sFile);
                    File.Copy(sMy, sTo + Path.GetFileName(sFile));
                    WriteProgress(" - " + sMy, false);
                    mAnz++;
                }
            }
            return mAnz;
        }

        /// <summary>
        /// Adds one row to the UserDaten table of gUserDB, which BackupAllUsers has pointed at the
        /// template copy in Aktuell. The row keeps the user's original database and INI paths.
        /// Failures only go to the log, and the backup continues without the row.
        /// </summary>
        private static void InsertUserToUserDB(string sBackupDir, clsBenutzer cls)
        {
            try
            {
                if (Global.gUserDB != null)
                {
                    RecordSet myRecord = new RecordSet("Select * from Userdaten", Global.gUserDB);
                    myRecord.AddNew();
                    myRecord.SetLong("UserID", cls.ID);
                    myRecord.SetValue("Name", cls.Benutzer);
                    myRecord.SetValue("Pfad", cls.Path);
                    myRecord.SetValue("INIDatei", cls.INIFile);
                    myRecord.Update();
                }
            }
            catch (Exception e)
            {
                if( sw != null) sw.WriteLine("InsertUserToUserDB: " + e.Message);
            }
        }

        /// <summary>
        /// Copies statements kept outside the configured folder: for each Auszug value in gDB it
        /// takes the directory and copies its .sta and .pdf files into sTo. A directory equal to
        /// sPath (trailing slashes ignored) or to the previous record's directory is skipped. Any
        /// error returns 0.
        /// </summary>
        private static int CopyAuszugFromDB(string sPath, string sTo)
        {
            try
            {
                int iHelp = 0;
                string s = "";
                string s1 = "";

                RecordSet myRecord = new RecordSet("select Auszug from Auszüge order by Auszug", Global.gDB);
                mAnz = 0;
                // The loop runs RecordCount times and advances with MoveNext after each row.
                for (int i = 0; i < myRecord.RecordCount; i++)
                {
                    string sAuszug = myRecord.GetValue("Auszug");
                    // An empty Auszug gives an empty directory, which CopyDirectoryFiles rejects,
                    // so that row adds 0.
                    s = string.IsNullOrEmpty(sAuszug) ? "" : Path.GetDirectoryName(sAuszug);
                    if (s != sPath.TrimEnd('\\', '/') && s != s1)
                    {
                        // mAnz is zeroed before each call because CopyDirectoryFiles returns the
                        // running counter; iHelp sums the two pattern counts.
                        mAnz = 0;
                        iHelp += CopyDirectoryFiles(s, sTo, "*.sta");
                        mAnz = 0;
                        iHelp += CopyDirectoryFiles(s, sTo, "*.pdf");
                        s1 = s;
                    }
                    myRecord.MoveNext();
                }
                return iHelp;
            }
            catch (Exception e)
            {
                if (sw != null) sw.WriteLine("CopyAuszugFromDB: " + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Sends one message to the log (when bStream is true and sw is open) and to the backup
        /// form. With bPrg it also advances the bar one step. All exceptions are swallowed, so
        /// reporting can never abort a backup.
        /// </summary>
        private static void WriteProgress(string stext, bool bPrg, bool bStream = true)
        {
            try
            {
                if (bStream && sw != null) sw.WriteLine(stext);
                Global.gfrmBackup.f.ShowProgress(stext);
                // Post-increment: the percentage uses the current mAKt, which then moves on; mAKt
                // 3 of mGanz 12 gives 300 / 12 = 25. Integer division truncates, and mGanz 0
                // throws, which the empty catch absorbs.
                if (bPrg && Global.gProgress != null) Global.SetProgress((mAKt++ * 100) / mGanz, "Fortschritt: ");
            }
            catch
            { }
        }

        #endregion
    }
}
