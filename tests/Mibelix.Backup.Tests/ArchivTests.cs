/*
 * Tests for the archive job. The constructor builds a fresh database with two accounts and booking
 * rows on known dates in three tables, fills the account list and sets the globals that the wizard
 * pages would set. Each test then changes the cutoff, backup, removal and password globals and
 * calls Archiv.NewArchive or Archiv.AddToArchive. Afterwards it opens the archive file and the
 * user's database to count rows per account and read the archive's description and options. All
 * state passes through static Global fields, so every test relies on the constructor resetting
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mibelix.Banco.Archiv;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Xunit;

namespace Mibelix.Backup.Tests
{
    /// <summary>
    /// The archive job as the wizard's pages prepare it: the window opens the user's database and
    /// reads its accounts, Datei names the archive, Datum sets the cutoff and the options,
    /// Passwort the password, Vorschau picks the accounts with data before the cutoff.
    /// </summary>
    public class ArchivTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder; the database, the archive and any backup copy
        /// are all created inside it, and Dispose deletes it.
        /// </summary>
        private readonly string mDir = TestDaten.Ordner();

        /// <summary>
        /// xUnit creates a new instance for every test, so this runs before each one and resets the
        /// shared Global fields that an earlier test changed.
        /// </summary>
        public ArchivTests()
        {
            Global.gDBName = TestDaten.Datenbank(mDir, "HbDat001.alfdb7");
            Global.gDB = new Connection(Global.gDBName, "");
            TestDaten.Konto(Global.gDB, 1, 7, "1234567");
            TestDaten.Konto(Global.gDB, 2, 7, "7654321");
            // Account 1 gets rows in 2022, 2023 and 2024 and account 2 one row in 2022. A cutoff
            // of 2024-01-01 therefore splits account 1 into two rows before it and one after it.
            foreach (string sTab in new[] { "Umsätze", "UmsZusatz", "OffeneUmsätze" })
            {
                TestDaten.Buchung(Global.gDB, sTab, 1, "20220315");
                TestDaten.Buchung(Global.gDB, sTab, 1, "20230110");
                TestDaten.Buchung(Global.gDB, sTab, 1, "20240501");
                TestDaten.Buchung(Global.gDB, sTab, 2, "20220401");
            }
            // Filled only after the accounts exist, so the list holds both accounts.
            Global.gKonten = new MibelixKonten();
            Global.gKonten.Fill(Global.gDB);
            Global.gsRootPath = TestDaten.Programm;
            Global.gDateiname = mDir + "HbDat001_Archiv.aba7";
            // Only account 1 is chosen, so account 2's 2022 row must never reach the archive, even
            // though it lies before every cutoff used here.
            Global.gKontoIDs = new List<int> { 1 };
            Global.gUsePassword = 2;
            Global.gPassword = "";
        }

        public void Dispose()
        {
            // Closed first so the database file is released before its folder is deleted.
            Global.gDB.Close();
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// The table name and account id are spliced into the SQL text; callers pass only fixed
        /// table names and integer ids.
        /// </summary>
        private static int Anzahl(Connection db, string sTabelle, int iKonto)
        {
            return TestDaten.Anzahl(db, "SELECT count(*) FROM " + sTabelle + " WHERE KontoID = " + iKonto);
        }

        /// <summary>
        /// Returns the Daten column of every Typ 99 row in ID order. These are the archive's
        /// description lines, so each run contributes its lines in the order they were written.
        /// </summary>
        private static List<string> Beschreibung(Connection db)
        {
            List<string> l = new List<string>();
            RecordSet rs = new RecordSet("SELECT * FROM Daten WHERE Typ = 99 ORDER BY ID", db);
            rs.MoveFirst();
            while (!rs.EOF)
            {
                l.Add(rs.GetValue("Daten"));
                rs.MoveNext();
            }
            return l;
        }

        [Fact]
        public void NewArchive_MovesTheChosenAccountsRowsBeforeTheCutoff()
        {
            // With this cutoff, account 1's 20220315 and 20230110 rows move to the archive and its
            // 20240501 row stays. Removal and a backup copy are both switched on.
            Global.gDatumBis = new DateTime(2024, 1, 1);
            Global.gSichern = true;
            Global.gEntfern = true;
            Global.gUsePassword = 3;
            Global.gPassword = "geheim";

            Assert.True(Archiv.NewArchive());

            Connection arc = new Connection(Global.gDateiname, "");
            foreach (string sTab in new[] { "Umsätze", "UmsZusatz", "OffeneUmsätze" })
            {
                // Per table: two rows of account 1 in the archive and none of account 2. One row
                // of each account is left in the database.
                Assert.Equal(2, Anzahl(arc, sTab, 1));
                Assert.Equal(0, Anzahl(arc, sTab, 2));
                Assert.Equal(1, Anzahl(Global.gDB, sTab, 1));
                Assert.Equal(1, Anzahl(Global.gDB, sTab, 2));
            }
            // Only the chosen account's master data is copied into the archive.
            Assert.Equal(1, TestDaten.Anzahl(arc, "SELECT count(*) FROM Konten"));
            Assert.Equal(1, TestDaten.Anzahl(arc, "SELECT count(*) FROM BankDaten"));
            // The first line carries today's date and the cutoff; the second names the account and
            // the number of rows archived, two here.
            Assert.Equal(new[] { "Archivierung vom " + DateTime.Now.ToString("dd.MM.yyyy") + ": Daten vor dem 01.01.2024",
                                 "Konto 1234567 (Giro 1234567): 2 Umsätze" }, Beschreibung(arc));
            RecordSet rs = new RecordSet("SELECT * FROM Optionen", arc);
            // The password from Global.gPassword is stored in the archive's options.
            Assert.Equal("geheim", rs.GetValue("Passwort"));
            arc.Close();

            // the database as it was before: all rows of account 1
            Connection sich = new Connection(Global.gDBName + BanCoKonstanten.ARCHIV_BACKUP_EXTENSION, "");
            // The backup copy was taken before removal, so it still holds all three rows.
            Assert.Equal(3, Anzahl(sich, "Umsätze", 1));
            sich.Close();
        }

        [Fact]
        public void AddToArchive_AddsTheLaterRowsOnce_AndKeepsThePassword()
        {
            // First run: cutoff 2023-01-01 archives only the 20220315 row. Removal is off, so the
            // database keeps all three rows.
            Global.gDatumBis = new DateTime(2023, 1, 1);
            Global.gSichern = false;
            Global.gEntfern = false;
            Assert.True(Archiv.NewArchive());

            Global.gDatumBis = new DateTime(2024, 1, 1);
            Global.gUsePassword = 3;
            Global.gPassword = "neu";
            // Second run with cutoff 2024-01-01 adds to the existing archive, now also covering
            // the 20230110 row.
            Assert.True(Archiv.AddToArchive());

            Connection arc = new Connection(Global.gDateiname, "");
            // Two rows, not three, so the 2022 row already archived in the first run is not copied
            // again.
            Assert.Equal(2, Anzahl(arc, "Umsätze", 1));
            Assert.Equal(3, Anzahl(Global.gDB, "Umsätze", 1));
            // Each run appends its own pair of lines; the second run reports two rows, which are
            // all of account 1's rows before its cutoff.
            Assert.Equal(new[] { "Archivierung vom " + DateTime.Now.ToString("dd.MM.yyyy") + ": Daten vor dem 01.01.2023",
                                 "Konto 1234567 (Giro 1234567): 1 Umsätze",
                                 "Archivierung vom " + DateTime.Now.ToString("dd.MM.yyyy") + ": Daten vor dem 01.01.2024",
                                 "Konto 1234567 (Giro 1234567): 2 Umsätze" }, Beschreibung(arc));
            RecordSet rs = new RecordSet("SELECT * FROM Optionen", arc);
            // The password column keeps the value written when the archive was created; the new
            // password set before the second run is not applied.
            Assert.Equal("", rs.GetValue("Passwort"));
            arc.Close();
        }

        [Fact]
        public void ArchiveInAMissingFolder_FailsAndLeavesTheDatabase()
        {
            Global.gDatumBis = new DateTime(2024, 1, 1);
            Global.gSichern = false;
            Global.gEntfern = true;
            // The folder named in the path does not exist, so the archive file cannot be created.
            Global.gDateiname = mDir + "fehlt" + Path.DirectorySeparatorChar + "Archiv.aba7";

            Assert.False(Archiv.NewArchive());
            // Although removal was requested, all three rows remain in the database after the
            // failure.
            Assert.Equal(3, Anzahl(Global.gDB, "Umsätze", 1));
        }
    }
}
