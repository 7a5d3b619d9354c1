/*
 * Each test builds a program folder with a version ini and an empty program file under PathRoot,
 * and registers users with Procs.AddUser. It then reads the report text and file path from a new
 * clsCheck. The constructor changes the process-wide PathRoot setting, and Dispose resets it
 * before the folders are removed. The report is checked for lines about users, databases, logs and
 * option files, and for what it says when files or folders are missing.
 */
using System;
using System.IO;
using Mibelix.Banco.Login;
using Mibelix.Banco.Option;
using Mibelix.Banco.Support;
using Xunit;

namespace Mibelix.Login.Tests
{
    /// <summary>
    /// Support-Protokoll (clsCheck) über Ordner, die der Test anlegt: Programm-Ordner mit
    /// Daten\BanCoAll.ini, Benutzerverzeichnis mit zwei Benutzern, Protokolle im Benutzer-Ordner.
    /// </summary>
    public class ReportTests : IDisposable
    {
        private readonly TestDaten mT = new TestDaten();
        private readonly string mProgramm;

        public ReportTests()
        {
            mProgramm = mT.Ordner + "programm/";
            Directory.CreateDirectory(mProgramm + "Daten");
            // The version written here is what the report shows as "; MIBELIX-BanCo 7.3.1".
            File.WriteAllText(mProgramm + "Daten/BanCoAll.ini", "[Update]\r\nVersion=7.3.1\r\n");
            // The file is empty; it only has to exist for the report to name it.
            File.WriteAllText(mProgramm + "MIBELIXBanCo7.exe", "");
            // Das Benutzerverzeichnis entsteht aus der Vorlage im Ausgabeordner.
            UserList.Fill();
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.PathRoot, mProgramm);
        }

        public void Dispose()
        {
            // Resetting PathRoot keeps later tests in the process from reading a folder that is
            // about to be deleted.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.PathRoot, "");
            mT.Dispose();
        }

        [Fact]
        public void Report_ListsUsersDatabasesAndLogs_AndNamesWhatItCouldNotRead()
        {
            string db = mT.Datenbank("HbDat001.alfdb7");
            Assert.True(Procs.AddUser(1, "Anna", db, mT.Daten + "BanCoUser001.aop7"));
            // Kasse's database Weg.alfdb7 and option file BanCoUser002.aop7 are never created, so
            // the report names both as missing.
            Assert.True(Procs.AddUser(2, "Kasse", mT.Daten + "Weg.alfdb7", mT.Daten + "BanCoUser002.aop7", true));
            File.WriteAllText(mT.Benutzer + "BanCo.log", "Programmstart 12:00");
            // Only user 1's option file exists, and its StartSeite line is copied into the report.
            File.WriteAllText(mT.Daten + "BanCoUser001.aop7", "[Optionen]\r\nStartSeite=3\r\n");

            clsCheck check = new clsCheck(true);
            string s = check.CheckText;

            Assert.StartsWith(mT.Benutzer, check.CheckFile);
            Assert.EndsWith("MibelixCheck.txt", check.CheckFile);
            Assert.Contains("; MIBELIX-BanCo 7.3.1", s);
            Assert.Contains("MIBELIXBanCo7.exe", s);
            Assert.Contains("Benutzer: Anna ( 1 )", s);
            Assert.Contains("Benutzer: Kasse ( 2 )  eingeschränkt", s);
            Assert.Matches(@"Weg\.alfdb7 +Datenbank existiert nicht", s);
            Assert.Contains("Programmstart 12:00", s);
            Assert.Contains("StartSeite=3", s);
            Assert.Contains("Remind.dat nicht gefunden", s);
            Assert.Contains("BanCoUser002.aop7 nicht gefunden", s);
        }

        [Fact]
        public void Report_SqlServerUserWithSqlLogin_IsNotCalledIntegratedSecurity()
        {
            // The .alfsql7 file describes a server connection, and IntegratedSecurity 0 makes the
            // report name SQL-Server authentication under the database name.
            string sql = mT.Daten + "Firma.alfsql7";
            File.WriteAllText(sql, "<DbServerProperties><Server><clsMibelixSQLDbConnection Info=\"SQL\">"
                + "<Server>srv01,1433</Server><Database>BanCo</Database><IntegratedSecurity>0</IntegratedSecurity>"
                + "</clsMibelixSQLDbConnection></Server></DbServerProperties>");
            Assert.True(Procs.AddUser(1, "Anna", sql, mT.Daten + "BanCoUser001.aop7"));

            string s = new clsCheck(true).CheckText;

            Assert.Contains("   - Datenbank: BanCo" + Environment.NewLine + "   - SQL-Server Authentifizierung", s);
        }

        [Fact]
        public void Report_WithoutUserFolder_IsPartialAndNamesTheMissingFolder()
        {
            // The old value is saved and restored in finally. Without that, a failing assertion
            // would leave XDG_DATA_HOME pointing into the deleted test folder.
            string xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", mT.Ordner + "local");
            try
            {
                // With the user folder gone, the report is partial, names the missing path, omits
                // the version line, and is written under the local folder instead.
                Directory.Delete(mT.Benutzer, true);

                clsCheck check = new clsCheck(true);

                Assert.StartsWith("Partial Check:", check.CheckText);
                Assert.Contains("Pfad nicht gefunden: " + mT.Benutzer, check.CheckText);
                Assert.StartsWith(mT.Ordner + "local", check.CheckFile);
                Assert.DoesNotContain("; MIBELIX-BanCo 7.3.1", check.CheckText);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", xdg);
            }
        }
    }
}
