/*
 * Tests for the backup and restore jobs. Each sets up files, registry-like settings and static
 * Global fields the way the wizard pages would, then calls Backup or Restore directly. Outcomes
 * are checked through the files written, the entries of the resulting zip and the rows of the user
 * register. The constructor points the settings at a per-test ini file and creates the backup
 * window object. The all-users tests fill that object's user grid, because the all-users jobs take
 * their list of users from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Mibelix.Banco.Backup;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Xunit;
using Sicherung = Mibelix.Banco.Backup.Backup;

namespace Mibelix.Backup.Tests
{
    /// <summary>
    /// The backup and restore jobs as the progress page (Fortschritt.OnLoad) runs them, with the
    /// wizard window replaced (Windows.cs): the pages before it set the globals.
    /// </summary>
    public class BackupTests : IDisposable
    {
        /// <summary>
        /// Per-test folder that holds every file created here; Dispose deletes it recursively.
        /// </summary>
        private readonly string mDir = TestDaten.Ordner();

        public BackupTests()
        {
            // Settings are read from and written to this ini file, so each test starts with its
            // own empty settings.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, mDir + "BanCoUser.aop7");
            // The all-users tests add their users to this object's grid (b.grdBenutzer), so it
            // must exist before them.
            Global.gfrmBackup = new MibelixBackup();
            Global.gsRootPath = TestDaten.Programm;
            Global.gModus = Global.eModus.Mod_Backup;
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void MissingUserRegister_IsCreatedFromTheTemplateInTheProgramFolder()
        {
            // Benutzer, Vorschau and the all-users backup open Userdat7.udb through OpenUserDB;
            // on a new installation it does not exist yet.
            Global.OpenUserDB(mDir + "Userdat7.udb");

            // The register did not exist, so its presence shows OpenUserDB created it; it has no
            // rows yet.
            Assert.True(File.Exists(mDir + "Userdat7.udb"));
            Assert.Equal(0, TestDaten.Anzahl(Global.gUserDB, "SELECT count(*) FROM UserDaten"));
            Global.gUserDB.Close();
        }

        [Fact]
        public void UsersDatabase_BackedUpAsZip_IsRestoredByteIdenticalIntoAnotherFolder()
        {
            string sDB = TestDaten.Datenbank(mDir, "HbDat001.alfdb7");
            Global.gDBName = sDB;
            Global.gDB = new Connection(sDB, "");
            TestDaten.Konto(Global.gDB, 1, 7, "1234567");
            // The uncompressed backup gets this name; with compression on, the zip is written as
            // this name plus ".zip".
            Global.gDateiname = mDir + "BanCo_Backup_20240101_120000.ab7";
            Global.gOption1 = true;   // komprimieren
            Global.gOption2 = true;   // unkomprimierte Sicherung entfernen

            // gResult 1 marks success. The uncompressed file is gone because gOption2 removes it.
            // The setting records the name without ".zip".
            Assert.True(Sicherung.BackupSingleDB());
            Assert.Equal(1, Global.gResult);
            Assert.False(File.Exists(Global.gDateiname));
            Assert.Equal(Global.gDateiname, MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetLastBackupDB));

            // restore (Mod_Restore_Start of the login: database of another folder): the preview
            // unzips the chosen file beside itself (Vorschau.UnzipFile), the progress page copies it
            string sZiel = mDir + "neu" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(sZiel);
            // The restore works with no database open, so gDB is cleared. The target database is a
            // fresh file in another folder.
            Global.gModus = Global.eModus.Mod_Restore_Start;
            Global.gDB = null;
            Global.gbIsSQLite = true;
            Global.gDBName = TestDaten.Datenbank(sZiel, "HbDat002.alfdb7");
            Global.gOption1 = true;   // die vorhandene Datenbank als .bak behalten
            // Unzipping into mDir recreates the backup file under Global.gDateiname, which
            // RestoreSingleDB then reads.
            Assert.True(Zippen.Unzip(Global.gDateiname + ".zip", mDir));

            Assert.True(Restore.RestoreSingleDB());
            // The target now holds exactly the bytes of the backed-up database.
            Assert.Equal(File.ReadAllBytes(sDB), File.ReadAllBytes(sZiel + "HbDat002.alfdb7"));
            // With gOption1 set, the previous target is kept as .bak; it is expected to equal the
            // empty template HbLeer.new in the program folder.
            Assert.Equal(File.ReadAllBytes(TestDaten.Programm + "HbLeer.new"), File.ReadAllBytes(sZiel + "HbDat002.alfdb7.bak"));
        }

        [Fact]
        public void AllUsersBackup_ZipHoldsSettingsRegisterAndEachUsersFiles()
        {
            string sAllg = mDir + "Allgemein" + Path.DirectorySeparatorChar;
            string sAkt = mDir + "Aktuell" + Path.DirectorySeparatorChar;
            string sAusz = mDir + "Auszug" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(sAllg + "Daten");
            Directory.CreateDirectory(sAkt);
            Directory.CreateDirectory(sAusz);
            // Files in the common data folder, including a subfolder, and in the application data
            // folder. The zip must carry these along with the user's own files.
            File.WriteAllText(sAllg + "Daten" + Path.DirectorySeparatorChar + "BanCoAll.ini", "[Programm]\r\n");
            File.WriteAllText(sAkt + "paths.ini", "[Paths]\r\n");
            File.WriteAllText(sAusz + "1234567_1.sta", ":20:1\r\n");
            string sIni = sAllg + "BanCoUser001.aop7";
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, sIni);
            // The statements folder is stored without a trailing separator.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetAuszugsOrdner, sAusz.TrimEnd(Path.DirectorySeparatorChar));
            string sDB = TestDaten.Datenbank(sAllg, "HbDat001.alfdb7");
            // The one user in the grid; the space in the name appears as "~" in the zip folder
            // name.
            Global.gfrmBackup.b.grdBenutzer.Items.Add(new clsBenutzer { ID = 1, Benutzer = "Anna Berg", Path = sDB, INIFile = sIni });
            Global.gsPathCommonData = sAllg;
            Global.gsPathAppData = sAkt;
            // Both "all" switches are on and both options off: no manual backups are included, and
            // there is no option to remove the uncompressed copy.
            Global.gSaveAllUsers = true;
            Global.gSaveAllData = true;
            Global.gOption1 = false;
            Global.gOption2 = false;
            Global.gDateiname = mDir + "Sich" + Path.DirectorySeparatorChar;

            Assert.True(Sicherung.BackupAllUsers());
            Assert.Equal(1, Global.gResult);

            // The staging folder BanCoSicherung is gone after zipping; only the zip is left.
            Assert.False(Directory.Exists(Global.gDateiname + "BanCoSicherung"));
            List<string> lNamen = new List<string>();
            using (ZipFile zip = new ZipFile(Global.gDateiname + "BanCoSicherung.zip"))
                foreach (ZipEntry e in zip)
                    if (e.IsFile) lNamen.Add(e.Name);
            // Sorted ordinally so the check ignores the order entries were written in.
            lNamen.Sort(StringComparer.Ordinal);
            // Shows the layout. Aktuell and Allgemein mirror the application and common data
            // folders, and the register Userdat7.udb written by the backup is included. Each user
            // gets Auszug, DB and Option folders. Sich_Info.txt sits at the root.
            Assert.Equal(new[] { "Aktuell/Userdat7.udb", "Aktuell/paths.ini",
                                 "Allgemein/BanCoUser001.aop7", "Allgemein/Daten/BanCoAll.ini", "Allgemein/HbDat001.alfdb7",
                                 "Anna~Berg/Auszug/1234567_1.sta", "Anna~Berg/DB/HbDat001.alfdb7", "Anna~Berg/Option/BanCoUser001.aop7",
                                 "Sich_Info.txt" }, lNamen);

            // the register in the backup lists the user for the restore (Restore.GetAllUsers)
            Zippen.Unzip(Global.gDateiname + "BanCoSicherung.zip", mDir + "aus");
            // The register in the zip lists the user under the grid's name and database path.
            Connection udb = new Connection(mDir + "aus" + Path.DirectorySeparatorChar + "Aktuell" + Path.DirectorySeparatorChar + "Userdat7.udb", "");
            RecordSet rs = new RecordSet("SELECT * FROM UserDaten", udb);
            Assert.Equal("Anna Berg", rs.GetValue("Name"));
            Assert.Equal(sDB, rs.GetValue("Pfad"));
            udb.Close();
        }

        [Fact]
        public void AllUsersBackup_TakesTheStatementFoldersOfTheDatabaseAndTheManualBackups()
        {
            string sAllg = mDir + "Allgemein" + Path.DirectorySeparatorChar;
            string sAkt = mDir + "Aktuell" + Path.DirectorySeparatorChar;
            string sAusz = mDir + "Auszug" + Path.DirectorySeparatorChar;
            string sZweit = mDir + "Zweit" + Path.DirectorySeparatorChar;
            string sManuell = mDir + "Manuell" + Path.DirectorySeparatorChar;
            foreach (string s in new[] { sAllg, sAkt, sAusz, sZweit, sManuell })
                Directory.CreateDirectory(s);
            File.WriteAllText(sAusz + "1234567_1.sta", ":20:1\r\n");
            File.WriteAllText(sZweit + "7654321_1.sta", ":20:2\r\n");
            File.WriteAllText(sZweit + "7654321_1.pdf", "%PDF");
            // A manual database backup. Its path is stored as the last backup below, which is how
            // the job finds it.
            File.WriteAllText(sManuell + "BanCo_Backup_20240101_120000.ab7", "db");
            string sIni = sAllg + "BanCoUser001.aop7";
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, sIni);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetAuszugsOrdner, sAusz.TrimEnd(Path.DirectorySeparatorChar));
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.AOSetLastBackupDB, sManuell + "BanCo_Backup_20240101_120000.ab7");
            string sDB = TestDaten.Datenbank(sAllg, "HbDat001.alfdb7");
            // statements of the user's accounts: one in the statements folder, one in another
            Connection db = new Connection(sDB, "");
            // Two statements in different folders are listed in the user's database; both should
            // land in the user's single Auszug folder in the zip.
            db.Execute("INSERT INTO Auszüge (KontoID, Auszug) VALUES (1, '" + sAusz + "1234567_1.sta'), (2, '" + sZweit + "7654321_1.sta')");
            db.Close();
            Global.gfrmBackup.b.grdBenutzer.Items.Add(new clsBenutzer { ID = 1, Benutzer = "Anna Berg", Path = sDB, INIFile = sIni });
            Global.gsPathCommonData = sAllg;
            Global.gsPathAppData = sAkt;
            Global.gSaveAllUsers = true;
            Global.gSaveAllData = true;
            // Switches on including the manual backups, which appear under DatenSich.
            Global.gOption1 = true;   // Datensicherungen mitsichern
            Global.gOption2 = false;
            Global.gDateiname = mDir + "Sich" + Path.DirectorySeparatorChar;

            Assert.True(Sicherung.BackupAllUsers());

            List<string> lNamen = new List<string>();
            using (ZipFile zip = new ZipFile(Global.gDateiname + "BanCoSicherung.zip"))
                foreach (ZipEntry e in zip)
                    if (e.IsFile && e.Name.StartsWith("Anna~Berg/")) lNamen.Add(e.Name);
            lNamen.Sort(StringComparer.Ordinal);
            // The .pdf beside the listed statement in the second folder is taken too, although
            // only the .sta is listed in the database.
            Assert.Equal(new[] { "Anna~Berg/Auszug/1234567_1.sta", "Anna~Berg/Auszug/7654321_1.pdf", "Anna~Berg/Auszug/7654321_1.sta",
                                 "Anna~Berg/DB/HbDat001.alfdb7", "Anna~Berg/DatenSich/BanCo_Backup_20240101_120000.ab7",
                                 "Anna~Berg/Option/BanCoUser001.aop7" }, lNamen);
        }

        [Fact]
        public void AllUsersRestore_PutsTheDatabaseBackIntoTheUsersFolderAndRegistersIt()
        {
            string sAllg = mDir + "Allgemein" + Path.DirectorySeparatorChar;
            string sAkt = mDir + "Aktuell" + Path.DirectorySeparatorChar;
            string sDaten = mDir + "Daten" + Path.DirectorySeparatorChar;
            foreach (string s in new[] { sAllg, sAkt, sDaten })
                Directory.CreateDirectory(s);
            string sIni = sAllg + "BanCoUser001.aop7";
            File.WriteAllText(sIni, "[Optionen]\r\n");
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, sIni);
            string sDB = TestDaten.Datenbank(sDaten, "HbDat001.alfdb7");
            Connection db = new Connection(sDB, "");
            TestDaten.Konto(db, 1, 7, "1234567");
            db.Close();
            Global.gfrmBackup.b.grdBenutzer.Items.Add(new clsBenutzer { ID = 1, Benutzer = "Anna Berg", Path = sDB, INIFile = sIni });
            Global.gsPathCommonData = sAllg;
            Global.gsPathAppData = sAkt;
            Global.gSaveAllUsers = true;
            Global.gSaveAllData = true;
            Global.gOption1 = false;
            Global.gOption2 = false;
            Global.gDateiname = mDir + "Sich" + Path.DirectorySeparatorChar;
            // A backup made with the same setup as the previous test. Its database bytes are kept
            // for comparison, and then the database is deleted so the restore must recreate it.
            Assert.True(Sicherung.BackupAllUsers());
            byte[] bDB = File.ReadAllBytes(sDB);
            File.Delete(sDB);

            // restore on the same PC (Vorschau unzips the backup into the backup folder); no
            // database folder chosen and no database open: the user's own folder is taken
            Global.gModus = Global.eModus.Mod_Restore;
            // The backup is unpacked into this folder, the place where the restore looks for it.
            Global.gsBackupPfad = mDir + "aus" + Path.DirectorySeparatorChar;
            Assert.True(Zippen.Unzip(Global.gDateiname + "BanCoSicherung.zip", Global.gsBackupPfad));
            // With no restore folders and no database name given, RestoreAllUsers must fall back
            // to the user's own folder recorded in the backup.
            Global.gsPathAppData_Restore = "";
            Global.gsPathCommonData_Restore = "";
            Global.gsPathDB_Restore = "";
            Global.gDBName = "";

            Assert.True(Restore.RestoreAllUsers());
            // gResult 2 is what this restore reports on success, unlike the 1 from the backups.
            Assert.Equal(2, Global.gResult);
            Assert.Equal(bDB, File.ReadAllBytes(sDB));
            Connection udb = new Connection(sAkt + "Userdat7.udb", "");
            RecordSet rs = new RecordSet("SELECT * FROM UserDaten", udb);
            Assert.Equal("Anna Berg", rs.GetValue("Name"));
            // The stored path may use backslashes, so it is converted to the platform separator
            // before comparing with sDB.
            Assert.Equal(sDB, rs.GetValue("Pfad").Replace('\\', Path.DirectorySeparatorChar));
            udb.Close();
        }
    }
}
