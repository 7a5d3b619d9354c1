/*
 * Restores banking data from a backup in one of two ways: putting back a single database, or
 * copying a whole multi-user backup tree into the live folders. For a single database, the backup
 * file named in Global.gDateiname is copied over the active database file, with an optional .bak
 * copy made first. A SQL Server database instead gets a server-side RESTORE DATABASE. The
 * all-users restore first reads the user list from the backup's user database into listBen. It
 * then copies the general and current-user settings, then each user's option, DB, statement,
 * archive and backup folders, rewriting that user's row in the live user database, and finally
 * deletes the backup folder. Progress text goes through WriteProgress to the backup form and,
 * while the static writer sw is open, to restore_info.txt, with mAKt and mGanz driving the
 * progress bar.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;
using System.IO;

namespace Mibelix.Banco.Backup
{
    public static class Restore
    {
        /// <summary>
        /// Next progress step number; WriteProgress uses it as the numerator and then
        /// post-increments it on every call made with bPrg true.
        /// </summary>
        private static int mAKt = 0;
        /// <summary>
        /// Total number of counted progress steps, used as the divisor in WriteProgress;
        /// RestoreAllUsers sets it before the first counted step.
        /// </summary>
        private static int mGanz = 0;
        /// <summary>
        /// Users read from the backup's user database by GetAllUsers, in UserId order;
        /// RestoreAllUsers walks this list.
        /// </summary>
        public static List<clsBenutzer> listBen = new List<clsBenutzer>();
        /// <summary>
        /// Log writer for restore_info.txt; only RestoreAllUsers opens it, and while it is null,
        /// WriteProgress and the helpers write no log lines.
        /// </summary>
        private static StreamWriter sw;
        /// <summary>
        /// Wiederherstellung der Datenbank
        /// </summary>
        /// <returns></returns>
        public static bool RestoreSingleDB()
        {
            if (Global.gDB != null)
            {
                // SQL Server databases are not files that can be copied, so the whole restore is
                // handed to the RESTORE DATABASE path.
                if (Global.gDB.DBType == Mibelix.Banco.Db.eDBType.SQLSERVER) return RestoreSingleSQLServer();
            }
            try
            {
                //Homebanking schließen für Sicherung
                if (!Global.CloseHomebanking()) return false;
                // Clearing sw means this restore writes no log file; progress text goes only to
                // the backup form.
                sw = null;
                // With gOption1 the current database is first kept beside itself, overwriting an
                // older copy, e.g. C:\Data\banco.db becomes C:\Data\banco.db.bak, so the state
                // before the restore can be recovered.
                if (Global.gOption1)
                { WriteProgress("Sicherungskopie " + System.IO.Path.GetFileName(Global.gDBName) + ".bak' erstellen", false); System.IO.File.Copy(Global.gDBName, Global.gDBName + ".bak", true); }
                WriteProgress("Sicherungskopie " + Global.gDateiname + " wiederherstellen", false); //Die aktiven Homebanking-Dateien durch die SIchrungs-Dateien ersetzen
                // For SQLite the backup file simply overwrites the active database file under its
                // existing name.
                if (Global.gbIsSQLite) System.IO.File.Copy(Global.gDateiname, Global.gDBName, true);
                else
                {
                    WriteProgress("Sicherungskopie ADO " + Global.gDBName, false);
                    // Otherwise the backup is written to a file with the same folder and base name
                    // but a .dat extension, e.g. C:\Data\banco.mdb gives C:\Data\banco.dat;
                    // gDBName and the backup form are then switched to that file so later code
                    // uses it.
                    string nName = Path.GetDirectoryName(Global.gDBName) + "\\" + Path.GetFileNameWithoutExtension(Global.gDBName) + ".dat";
                    WriteProgress("Datenbankname " + nName, false);
                    System.IO.File.Copy(Global.gDateiname, nName, true);
                    Global.gDBName = nName;
                    Global.gfrmBackup.ChangePath(nName);
                }

                WriteProgress("Die Daten wurden erfolgreich wiederhergestellt.", false);
                WriteProgress("Fertig", false);
                // gResult 1 marks a successful single-database restore; the SQL Server path sets
                // the same value.
                Global.gResult = 1;
                // The stored database path setting is set to gDateiname, the file the data was
                // restored from.
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.kMibelixDBPath, Global.gDateiname);
                return true;
            }
            catch (Exception e)
            {
                // Any failure while closing or copying is reported only as message text; a .bak
                // copy made before the failure stays in place.
                WriteProgress(e.Message, false);
                return false;
            }
        }


        /// <summary>
        /// Wiederherstellung des SQL-Servers
        /// </summary>
        public static bool RestoreSingleSQLServer()
        {
            try
            {
                //Homebanking schließen für Sicherung
                if (!Global.CloseHomebanking()) return false;
                Global.gDBSQLServer = new Mibelix.Banco.Db.Connection();
                // The connection is stored globally because clsSQLServer.CheckOpenConnections
                // reads Global.gDBSQLServer.
                Global.gDBSQLServer = new Mibelix.Banco.Db.Connection(Global.gDBName, "");

                // The wait cursor is reset on every exit below: the refusal branch, success, and
                // the catch.
                Mouse.OverrideCursor = Cursors.Wait;

                // Progress messages are suppressed in automatic backup mode and in decrypt-restore
                // mode; the same test guards each step below.
                if (Global.gModus != Global.eModus.Mod_Backup_Auto && Global.gModus != Global.eModus.Mod_Restore_Decrypt) WriteProgress("Prüfe offene Verbindungen zu Datenbank", false);


                // RESTORE ... WITH REPLACE needs the database to itself, so the restore is refused
                // while other processes are connected.
                if (clsSQLServer.CheckOpenConnections())
                {
                    Mouse.OverrideCursor = null;
                    Global.gDBSQLServer.Close();
                    MessageBox.Show("Die Datenwiederherstellung kann nicht durgeführt werden, da anderer offene Verbindungen zu der Datenbank bestehen.\nBitte Schließen Sie alle MIBELIX-BanCo Instanten und versuchen Sie die Datenwiederherstellung erneut.", "Daten wiederherstellen");
                    return false;
                }

                // The source is written as a bracketed backup device name with any ] doubled, e.g.
                // Sich]1 becomes [Sich]]1]; WITH REPLACE overwrites the existing database of that
                // name.
                string sCommand = "RESTORE DATABASE [" + Global.gDBSQLServer.SQLDBName() + "] FROM [" + (Global.gDateiname ?? "").Replace("]", "]]") + "] WITH REPLACE";

                if (Global.gModus != Global.eModus.Mod_Backup_Auto && Global.gModus != Global.eModus.Mod_Restore_Decrypt) WriteProgress("Datenbank wechseln", false);
                // The connection must leave the target database before it can be restored, so it
                // moves to tempdb for the RESTORE.
                Global.gDBSQLServer.ChangeDatabase("tempdb");

                if (Global.gModus != Global.eModus.Mod_Backup_Auto && Global.gModus != Global.eModus.Mod_Restore_Decrypt) WriteProgress("Datensicherung " + Global.gDateiname + " wiederherstellen", false);
                Global.gDBSQLServer.Execute(sCommand);

                if (Global.gModus != Global.eModus.Mod_Backup_Auto && Global.gModus != Global.eModus.Mod_Restore_Decrypt) WriteProgress("Zu MIBELIX-BanCo Datenbank zurückwechseln", false);
                // After the restore the connection returns to the restored database, and is then
                // closed.
                Global.gDBSQLServer.ChangeDatabase(Global.gDBSQLServer.SQLDBName());

                if (Global.gModus != Global.eModus.Mod_Backup_Auto && Global.gModus != Global.eModus.Mod_Restore_Decrypt) WriteProgress("Wiederherstellung erfolgreich", false);

                Mouse.OverrideCursor = null;
                Global.gDBSQLServer.Close();
                Global.gResult = 1;

                return true;
            }
            catch (Exception e)
            {
                Mouse.OverrideCursor = null;
                Global.gDBSQLServer.Close();
                WriteProgress(e.Message, false);
                return false;
            }
        }

        /// <summary>
        /// Wiederherstellung aller Benutzerdaten
        /// </summary>
        /// <returns></returns>
        public static bool RestoreAllUsers()
        {
            // nStep holds the last stage reached; on failure it is written to the log and shown
            // together with the exception message.
            string nStep = "Start";
            try
            {
                string sDir = "";
                int cUser = 0;

                // GetAllUsers reads the backup copy of Aktuell\Userdat7.udb and must run before
                // that file can be deleted below; if it fails, it shows its own message and
                // listBen keeps its earlier or partly filled content.
                GetAllUsers();

                nStep = "Got Users";
                //Wenn der Benutzer ein anderes Datenverzeichnis definiert hat
                if (Global.gsPathAppData_Restore == "") Global.gsPathAppData_Restore = Global.gsPathAppData;
                if (Global.gsPathCommonData_Restore == "") Global.gsPathCommonData_Restore = Global.gsPathCommonData;
                if (Global.gsPathDB_Restore == "" && Global.gDBName != "") Global.gsPathDB_Restore = Path.GetDirectoryName(Global.gDBName) + "\\";

                // The log is created inside the common data folder. If that folder does not exist,
                // the exception is thrown before sw is set, so the catch checks sw for null.
                sw = null;
                // Paths are joined without a separator, so gsPathCommonData_Restore must end with
                // a backslash.
                sw = new StreamWriter(Global.gsPathCommonData_Restore + "restore_info.txt");
                nStep = "Restore Info: " + Global.gsPathCommonData_Restore + "restore_info.txt";

                Global.gProgress = new Mibelix.Banco.Option.MibelixProgress("Datenwiederherstellung", "Fortschritt");
                Global.gProgress.MinWidth = Global.gfrmBackup.Width - 200;
                Global.gProgress.Show();

                // Counted steps are the two general steps plus two per user (user header and
                // database line). With 3 users mGanz is 8: the first call shows 1*100/8 = 12 and
                // the eighth shows 8*100/8 = 100.
                mAKt = 1;
                if (!Global.gSaveAllUsers && Global.gSaveAllData) mGanz = 4;
                else mGanz = (listBen.Count * 2)+2; //2 Stellen pro User + 2 Zeilen für PCInst-Dateien
                
                WriteProgress("Allgemeine Einstellungen wiederherstellen", true);
                // The backup tree holds Allgemein\ for common files, Aktuell\ for the current
                // Windows user, and one folder per user; gsBackupPfad must end with a backslash.
                sw.WriteLine("CopyDirectoryFiles: " + Global.gsBackupPfad + @"Allgemein\ to " + Global.gsPathCommonData_Restore);
                CopyDirectoryFiles(Global.gsBackupPfad + @"Allgemein\", Global.gsPathCommonData_Restore);
                WriteProgress("Einstellungen des aktuellen Windows Benutzers wiederherstellen", true);
                //Altdaten-Userdaten löschen
                if (Global.gbNeueUserDatDB) { sw.WriteLine("Delete File: " + Global.gsBackupPfad + @"Aktuell\Userdat7.udb"); System.IO.File.Delete(Global.gsBackupPfad + @"Aktuell\Userdat7.udb"); }
                sw.WriteLine("CopyDirectoryFiles: " + Global.gsBackupPfad + @"Aktuell\ to " + Global.gsPathAppData_Restore);
                CopyDirectoryFiles(Global.gsBackupPfad + @"Aktuell\", Global.gsPathAppData_Restore);


                foreach (clsBenutzer ben in listBen)
                {
                    WriteProgress("Daten der Benutzer " + ben.Benutzer + " werden wiederhergestellt.", true);
                    // A user's folder name has spaces replaced by ~, e.g. the user Kasse 1 is read
                    // from Kasse~1\.
                    sDir = Global.gsBackupPfad + ben.Benutzer.Replace(" ", "~") + @"\";
                    //Wenn der Benutzer ein anderes INI-Verzeichnis definiert hat
                    sw.WriteLine("CopyDirectoryFiles (Optionendatei): " + sDir + @"Option\ to " + Global.gsPathCommonData_Restore);
                    CopyDirectoryFiles(sDir + @"Option\", Global.gsPathCommonData_Restore);
                    
                    //Neue Pfad in AbleitendeDSTR, nicht bei der gleichen Umgebung machen.
                    if (Global.gsPathCommonData_Restore != Global.gsPathCommonData) MibelixOption.WriteIni("Paths", "AllUser", Global.gsPathCommonData_Restore, true);
                    if (Global.gsPathAppData_Restore != Global.gsPathAppData) MibelixOption.WriteIni("Paths", "CurUser", Global.gsPathAppData_Restore, false);

                    MibelixOption.SetSetting(MibelixOption.mibelixSettings.kMibelixDBOptPath, Global.gsPathCommonData_Restore);
                    MibelixOption.SetSetting(MibelixOption.mibelixSettings.kMibelixDBPath, Global.gsPathCommonData_Restore);


                    //Wenn der Benutzer ein anderes Datenbankverzeichnis definiert hat
                    WriteProgress(" - Die Datenbank nach " + Global.gsPathDB_Restore + " wiederherstellen", true);
                    // If no database folder is known yet, the folder of this user's stored Pfad is
                    // used if it exists, otherwise the common data folder; because the value is
                    // then no longer empty, every later user reuses it.
                    if (Global.gsPathDB_Restore == "")
                    {
                        if (Directory.Exists(Path.GetDirectoryName(ben.Path))) Global.gsPathDB_Restore = Path.GetDirectoryName(ben.Path) + "\\"; else Global.gsPathDB_Restore = Global.gsPathCommonData_Restore;
                    }

                    sw.WriteLine("CopyDirectoryFiles (DB) " + sDir + @"DB\ to " + Global.gsPathDB_Restore);
                    CopyDirectoryFiles(sDir + @"DB\", Global.gsPathDB_Restore);
                    // This runs after the DB files are copied, so the user's row in the live user
                    // database points at the restored files.
                    UpdateUserDB(ben);

                    if (Directory.Exists(sDir + @"Auszug\"))
                    {
                        // Statements go to the configured statement folder if that folder exists,
                        // otherwise to the common data folder.
                        string p = MibelixOption.GetSetting(MibelixOption.mibelixSettings.kMibelixDBAuszuege);
                        if (p != "") { if (!System.IO.Directory.Exists(p)) p = Global.gsPathCommonData_Restore; }
                        else p = Global.gsPathCommonData_Restore;
                        sw.WriteLine("CopyDirectoryFiles (Auszüge): " + sDir + @"Auszug\ to " + p);
                        CopyDirectoryFiles(sDir + @"Auszug\", p);
                    }
                    else sw.WriteLine("Auszugsverzechnis existiert nicht: " + sDir + @"Auszug\");
                    if (Directory.Exists(sDir + @"Archiv\"))
                    {
                        sw.WriteLine("CopyDirectoryFiles (Archiv): " + sDir + @"Archiv\ to " + Global.gsPathCommonData_Restore);
                        CopyDirectoryFiles(sDir + @"Archiv\", Global.gsPathCommonData_Restore);
                    }
                    else sw.WriteLine("Archivverzechnis existiert nicht: " + sDir + @"Archiv\");
                    if (Directory.Exists(sDir + @"DatenSich\"))
                    {
                        sw.WriteLine("CopyDirectoryFiles (Datensicherungen): " + sDir + @"DatenSich\ to " + Global.gsPathCommonData_Restore);
                        CopyDirectoryFiles(sDir + @"DatenSich\", Global.gsPathCommonData_Restore);
                    }
                    else sw.WriteLine("Datensicherungenverzechnis existiert nicht: " + sDir + @"DatenSich\");
                    // Counts users whose loop finished; any exception inside the loop ends the
                    // whole restore in the catch below.
                    cUser++;
                }
                sw.WriteLine("Delete Verzeichnis: " + Global.gsBackupPfad);
                // The extracted backup folder is deleted recursively only after every copy has
                // succeeded; after an earlier failure it is left in place.
                System.IO.Directory.Delete(Global.gsBackupPfad, true);

                Global.gProgress.Close();
                Global.gProgress = null;
                if (cUser > 0) MessageBox.Show("Die Daten für " + cUser.ToString() + " Benutzer wurden erfolgreich wiederhergestellt", "Daten wiederherstellen");
                else if (cUser != listBen.Count()) MessageBox.Show("Es konnt nur die Daten für " + cUser.ToString() + " Benutzer erfolgreich wiederhergestellt werden", "Daten wiederherstellen");
                else MessageBox.Show("Die Benutzerdaten konnten nicht wiederhergestellt werden", "Daten wiederherstellen");
                // gResult 2 marks a completed all-users restore.
                Global.gResult = 2;
                sw.Close();
                return true;
            }
            catch (Exception e)
            {
                if (sw != null) sw.WriteLine(nStep);
                if (sw != null) sw.WriteLine(e.Message);
                if (Global.gProgress != null) Global.gProgress.Close();
                Global.gProgress = null;
                // WriteProgress also writes this text to the log, so it must come before sw is
                // closed; bPrg false keeps it from advancing the progress bar.
                WriteProgress(nStep + System.Environment.NewLine + e.Message, false);
                if (sw != null) sw.Close();
                return false;
            }
        }
        /// <summary>
        /// Alle Dateien aus einem Verzeichnis kopieren
        /// </summary>
        /// <param name="sFrom"></param>
        /// <param name="sTo"></param>
        /// <param name="sPatten"></param>
        /// <returns></returns>
        private static int CopyDirectoryFiles(string sFrom, string sTo, string sPatten = "*.*")
        {
            // Copies only the top-level files of sFrom that match the pattern, overwriting files
            // in sTo, and returns their count. Both paths must end with a backslash because file
            // names are appended directly. The target folder is created even when the source is
            // missing, in which case 0 is returned.
            try
            {
                int rc = 0;
                if (!System.IO.Directory.Exists(sTo)) System.IO.Directory.CreateDirectory(sTo);
                if (!System.IO.Directory.Exists(sFrom)) return 0;
                string sFile = "";
                foreach (string sName in Directory.GetFiles(sFrom, sPatten))
                {
                    sFile = System.IO.Path.GetFileName(sName);
                    System.IO.File.Copy(sFrom + sFile, sTo + sFile, true);
                    WriteProgress(" - " + sName + " wiederhergestellt", false);
                    rc++;
                }
                // Logs the last copied file name, which is empty when nothing was copied.
                if (sw != null) sw.WriteLine("Last file: " + sFile);
                return rc;
            }
            catch (Exception e)
            {
                if (sw != null) sw.WriteLine("Catch: " + e.Message);
                // The error is logged and rethrown so that RestoreAllUsers aborts.
                throw;
            }
        }

        /// <summary>
        /// Aus der Userdat.db alle Benutzer holen.
        /// </summary>
        private static void GetAllUsers()
        {
            // Global.OpenUserDB sets Global.gUserDB. If that stays null, listBen is left
            // unchanged. Errors are shown in a message box with the last step and swallowed, so
            // the caller carries on.
            string nStep = "Start";
            try
            {
                Global.OpenUserDB(Global.gsBackupPfad + @"Aktuell\Userdat7.udb");
                nStep = "User DB open";
                if (Global.gUserDB != null)
                {
                    nStep = "User DB != null";
                    RecordSet rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", Global.gUserDB);
                    nStep = "RS";
                    rs.MoveFirst();
                    // Every successful read replaces the list, so users from an earlier run are
                    // not carried over.
                    listBen = new List<clsBenutzer>();
                    nStep = "New List";
                    listBen.Clear();
                    nStep = "New List Clear";
                    while (!rs.EOF)
                    {
                        nStep = "Add User";
                        clsBenutzer be = new clsBenutzer();
                        be.ID = rs.GetLong("UserID");
                        be.Benutzer = rs.GetValue("Name");
                        be.Path = rs.GetValue("Pfad");
                        be.INIFile = rs.GetValue("INIDatei");
                        listBen.Add(be);
                        rs.MoveNext();
                        nStep = "Added User: " + be.Benutzer;
                    }
                    nStep = "Added all Users";
                    rs.Close();
                    nStep = "RS closed";
                    Global.gUserDB.Close();
                    // gUserDB is cleared so the next OpenUserDB, in UpdateUserDB, opens the live
                    // user database.
                    Global.gUserDB = null;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(nStep + System.Environment.NewLine + e.Message, "GetAllUsers");
            }
        }

        /// <summary>
        /// Pfade in von der Restore Userdat7.udb in der aktuellen Userdat7.udb ändern
        /// </summary>
        /// <param name="b">Wiederhergestellter Benutzer</param>
        private static void UpdateUserDB(clsBenutzer b)
        {
            if (sw != null) sw.WriteLine("UpdateUserDB: " + Global.gsPathAppData_Restore + "Userdat7.udb");
            // This opens the user database in the restored AppData folder, the copy placed there
            // from Aktuell\.
            Global.OpenUserDB(Global.gsPathAppData_Restore + "Userdat7.udb");
            // The lookup name turns ~ back into spaces and doubles quotes so that it fits the SQL
            // literal.
            string uname = b.Benutzer.Replace("~", " ");
            if (Global.gUserDB != null)
            {
                if (sw != null) sw.WriteLine("UpdateUserDB: Not null");
                RecordSet rs = new RecordSet("SELECT * FROM UserDaten where Name = '" + uname.Replace("'", "''") + "' ORDER BY UserId", Global.gUserDB);
                rs.MoveFirst();
                if (!rs.EOF)
                {
                    if (sw != null) sw.WriteLine("UpdateUserDB: Update UserDaten");
                    // Keeps the stored file name but moves it to the restore folder: Pfad
                    // C:\Alt\kasse.db with gsPathDB_Restore D:\Neu\ gives GetDirectoryName
                    // "D:\Neu" and then D:\Neu\kasse.db.
                    rs.SetValue("Pfad", Path.GetDirectoryName(Global.gsPathDB_Restore) + "\\" + Path.GetFileName(b.Path));
                    rs.SetValue("INIDatei", Path.GetDirectoryName(Global.gsPathCommonData_Restore) + "\\" + Path.GetFileName(b.INIFile));
                }
                else
                {
                    if (sw != null) sw.WriteLine("UpdateUserDB: Add UserDaten");
                    rs.AddNew();
                    // A user missing from the live database gets the next free ID, the current
                    // maximum UserID plus 1.
                    rs.SetLong("UserID", GetMax("UserID", "UserDaten", true));
                    rs.SetValue("Name", b.Benutzer);
                    rs.SetValue("Pfad", Path.GetDirectoryName(Global.gsPathDB_Restore) + "\\" + Path.GetFileName(b.Path));
                    rs.SetValue("INIDatei", Path.GetDirectoryName(Global.gsPathCommonData_Restore) + "\\" + Path.GetFileName(b.INIFile));
                }
                if (sw != null) sw.WriteLine("UpdateUserDB: DBPath = " + Path.GetDirectoryName(Global.gsPathDB_Restore) + "\\" + Path.GetFileName(b.Path));
                rs.Update();
                rs.Close();
                Global.gUserDB.Close();
            }
        }

        /// <summary>
        /// Fortschritt anzeigen
        /// </summary>
        /// <param name="stext">Info-Text</param>
        /// <param name="bPrg">Prüfen, ob Progress existiert</param>
        /// <param name="bStream">auch als Stream zurückgeben</param>
        private static void WriteProgress(string stext, bool bPrg, bool bStream = true)
        {
            if (bStream && sw != null) sw.WriteLine(stext);
            Global.gfrmBackup.f.ShowProgress(stext);
            // The percentage is computed with integer division before mAKt increments, e.g. mAKt 3
            // and mGanz 8 give 300/8 = 37.
            if (bPrg && Global.gProgress != null) Global.SetProgress((mAKt++ * 100) / mGanz , "Fortschritt: ");
        }

        /// <summary>
        /// Reads the largest sKey in sTabelle of the open user database; with bPlus it returns the
        /// next value, e.g. a maximum of 7 gives 8.
        /// </summary>
        private static int GetMax(string sKey, string sTabelle, bool bPlus)
        {
            RecordSet rs = new RecordSet();
            int nID = rs.GetMax(sKey, sTabelle, Global.gUserDB);
            if (bPlus) nID++;
            return nID;
        }
    }
}
