using System;
using System.IO;
using Mibelix.Banco.Backup;
using Xunit;

namespace Mibelix.Backup.Tests
{
    /// <summary>
    /// What of the backup and restore jobs runs without WPF: the compression and the user
    /// register. Backup and Restore report to the wizard's progress page on every step, so they
    /// cannot run under Mono.
    /// </summary>
    public class BackupTests : IDisposable
    {
        private readonly string mDir = TestDaten.Ordner();

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void MissingUserRegister_IsCreatedFromTheTemplateInTheProgramFolder()
        {
            // Benutzer, Vorschau and the all-users backup open Userdat7.udb through OpenUserDB;
            // on a new installation it does not exist yet.
            Global.gsRootPath = TestDaten.Programm;
            Global.OpenUserDB(mDir + "Userdat7.udb");

            Assert.True(File.Exists(mDir + "Userdat7.udb"));
            Assert.Equal(0, TestDaten.Anzahl(Global.gUserDB, "SELECT count(*) FROM UserDaten"));
            Global.gUserDB.Close();
        }

        [Fact]
        public void DatabaseBackupZippedByZip3_IsRestoredByteIdenticalByUnzip()
        {
            // BackupSingleDB: copy of the user's database, Zip3 to "<copy>.zip"; the restore
            // preview (UnzipFile) extracts it with Unzip, RestoreSingleDB copies it back.
            string sDB = TestDaten.Datenbank(mDir, "HbDat001.alfdb7");
            string sSich = mDir + "BanCo_Backup_20240101_120000.ab7";
            File.Copy(sDB, sSich);

            Assert.True(Zippen.Zip3(sSich + ".zip", sSich));
            File.Delete(sSich);
            string sZiel = mDir + "neu" + Path.DirectorySeparatorChar;
            Assert.True(Zippen.Unzip(sSich + ".zip", sZiel));

            Assert.Equal(File.ReadAllBytes(sDB), File.ReadAllBytes(sZiel + Path.GetFileName(sSich)));
        }
    }
}
