/*
 * Tests the import, rule, category and export code against a fresh database file per test. The
 * constructor builds that database from the HbLeer.sql schema script, adds two accounts and points
 * the option file into the same temporary directory, and Dispose closes the connection and removes
 * the directory. Several tests parse the shared FormatTests.MT940 sample, hand its bookings to
 * MibelixWriteToDB.WriteToDatabase for account 1, and read the tables back through RecordSet.
 * Calls that can show dialogs run inside Meldungen, which closes open forms from a timer and
 * returns their titles so a test can count them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Procs;
using Xunit;

namespace Mibelix.Parser.Tests
{
    /// <summary>
    /// Geparste Umsätze in einer Benutzerdatenbank aus dem Schema, mit eigener Optionen-Datei.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// Unique temporary directory of this test instance; it holds the option file, the database
        /// file and any export file, and Dispose deletes it as a whole.
        /// </summary>
        private readonly string mDir;
        /// <summary>
        /// Open connection to the test database; every test reads and writes through it, and
        /// Dispose closes it.
        /// </summary>
        private readonly Connection mDB;

        /// <summary>
        /// xUnit creates a new instance for each test, so each test starts from an empty schema
        /// with only the two accounts inserted here.
        /// </summary>
        public DatabaseTests()
        {
            // Amounts are stored and compared as German strings such as "-12,50", so the thread
            // culture must use the comma as decimal separator before any parsing or formatting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            mDir = Path.Combine(Path.GetTempPath(), "MibelixParserTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mDir);
            // Points the option file into the temporary directory so flags set by a test, such as
            // the one in the balance check test, never touch the settings of the running user.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, Path.Combine(mDir, "BanCoUser001.aop7"));
            string sDatei = Path.Combine(mDir, "HbDat001.alfdb7");
            // An empty file is written first so the Connection opens an existing file, which the
            // schema script then fills.
            File.WriteAllBytes(sDatei, new byte[0]);
            mDB = new Connection(sDatei, "");
            // HbLeer.sql is read from the test output directory, so it must be copied there with
            // the build.
            mDB.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HbLeer.sql")));
            // Account 1 is the import account in every test; account 2 shares its bank code and
            // serves as the target of the transfer rules, whose KatID column holds 2.
            mDB.Execute("INSERT INTO Konten (ID, Nr, BankID, Kontonummer, BLZ_Konto) VALUES (1, 1, 1, '0532013000', '37040044'), (2, 2, 1, '1234567', '37040044')");
        }

        public void Dispose()
        {
            // The connection is closed first so the database file is no longer held open when the
            // directory is deleted; a failed delete is ignored so cleanup never fails the test.
            mDB.Close();
            try { Directory.Delete(mDir, true); } catch { }
        }

        [Fact]
        public void WriteToDatabaseStoresBookingsAppliesRuleAndKeepsUserEdits()
        {
            mDB.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (5, 'Energie', 0, 0)");
            // Rule 1 applies to every account (KontoID 0) and matches a purpose line ending in
            // STROM, so the debit with purpose "Strom Januar" is expected to get category 5.
            mDB.Execute("INSERT INTO Regeln (ID, Nr, Stand, KontoID, KatID, Typ, Regel, Daten) VALUES (1, 1, 0, 0, 5, 0, 'V=*STROM', '')");
            // Derselbe Umsatz war schon importiert und vom Anwender bearbeitet.
            mDB.Execute("INSERT INTO Umsätze (KontoID, Betrag, BuchungsID, BuchungsDatum, Kategorie, Notiz) VALUES (1, '1500,00', '202403150001', '20240315', 9, 'geprüft')");
            List<MibelixUmsatz> ums = new MibelixMT940(FormatTests.MT940).Umsaetze;

            bool bOk = false;
            // The progress callback is ignored; the returned message titles are kept to count the
            // dialogs raised during the write.
            List<string> meldungen = Meldungen(() => bOk = MibelixWriteToDB.WriteToDatabase(1, ums, mDB, (s, p, t) => { }));

            Assert.True(bOk);
            // Die Lastschrift-Markierung ist lizenzpflichtig; ohne Lizenz meldet die Prüfung das.
            Assert.Single(meldungen);
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 1 ORDER BY BuchungsID", mDB);
            // Only two rows exist although the statement has two bookings and one was already
            // stored, so the credit of 1500,00 dated 20240315 is matched to the stored row instead
            // of being inserted again.
            Assert.Equal(2, rs.RecordCount);
            rs.MoveFirst();
            // BuchungsIDs are the booking date followed by a four-digit sequence: the debit gets
            // 202403150000 and the already stored credit keeps 202403150001.
            Assert.Equal("202403150000", rs.GetValue("BuchungsID"));
            Assert.Equal("-12,50", rs.GetValue("Betrag"));
            Assert.Equal("Strom Januar", rs.GetValue("VWZ"));
            Assert.Equal("Stadtwerke Musterstadt", rs.GetValue("Name"));
            Assert.Equal("RG-4711", rs.GetValue("EndToEndId"));
            Assert.Equal("M-0815", rs.GetValue("MandatsRef"));
            // Balance after the debit is the opening balance 1000,00 minus 12,50 = 987,50; the
            // credit then gives 987,50 + 1500,00 = 2487,50, which is written into the stored row
            // as well.
            Assert.Equal("987,50", rs.GetValue("SaldoNach"));
            Assert.Equal(5, rs.GetLong("Kategorie"));
            // The Regeln column records which rule set which category, here rule 1 with category
            // 5.
            Assert.Equal("Reg:1Kat:5+", rs.GetValue("Regeln"));
            rs.MoveNext();
            Assert.Equal("202403150001", rs.GetValue("BuchungsID"));
            // Category 9 and the note on the stored row survive the import, so a re-import only
            // updates values such as the balance and leaves user edits alone.
            Assert.Equal(9, rs.GetLong("Kategorie"));
            Assert.Equal("geprüft", rs.GetValue("Notiz"));
            Assert.Equal("2487,50", rs.GetValue("SaldoNach"));
            rs = new RecordSet("SELECT * FROM Konten WHERE ID = 1", mDB);
            // Importing also stamps the account with today's date in the format of
            // MibelixProcs.TodayHbci.
            Assert.Equal(MibelixProcs.TodayHbci(), rs.GetValue("UmsStand"));
        }

        [Fact]
        public void WriteToDatabaseTakesCategoryOnlyFromMatchingOpenItemOrHolding()
        {
            // Two open items on account 1: only the one with the amount -12,50 matches a booking
            // in the statement.
            mDB.Execute("INSERT INTO OffeneUmsätze (ID, KontoID, Typ, Betrag, Kategorie) VALUES (1, 1, 1, '-12,50', 7), (2, 1, 1, '-99,00', 8)");
            // Bestand eines anderen Gegenkontos
            mDB.Execute("INSERT INTO Bestand (ID, KontoID, Typ, Status, Betrag, EmpfKonto, EmpfBLZ, Kategorie) VALUES (1, 1, 0, 0, '1500,00', '9999999999', '10000000', 6)");
            List<MibelixUmsatz> ums = new MibelixMT940(FormatTests.MT940).Umsaetze;

            bool bOk = false;
            // Dialog titles are ignored here; Meldungen is used only to close whatever the write
            // shows.
            Meldungen(() => bOk = MibelixWriteToDB.WriteToDatabase(1, ums, mDB, (s, p, t) => { }));

            Assert.True(bOk);
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 1 ORDER BY BuchungsID", mDB);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal("-12,50", rs.GetValue("Betrag"));
            // The debit takes category 7 from the open item of the same amount.
            Assert.Equal(7, rs.GetLong("Kategorie"));
            rs.MoveNext();
            Assert.Equal("1500,00", rs.GetValue("Betrag"));
            // The holding has the same amount 1500,00 but a different counter account, so the
            // credit gets no category and stays at 0.
            Assert.Equal(0, rs.GetLong("Kategorie"));
            rs = new RecordSet("SELECT * FROM OffeneUmsätze", mDB);
            // The matched open item is removed and the unmatched one with -99,00 remains.
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("-99,00", rs.GetValue("Betrag"));
        }

        [Fact]
        public void WriteToDatabaseReportsAFailedWrite()
        {
            // A trigger that aborts every insert into Umsätze makes the write fail inside the
            // database, which WriteToDatabase must report by returning false.
            mDB.Execute("CREATE TRIGGER Voll BEFORE INSERT ON Umsätze BEGIN SELECT RAISE(ABORT, 'Datenträger voll'); END");
            List<MibelixUmsatz> ums = new MibelixMT940(FormatTests.MT940).Umsaetze;

            bool bOk = true;
            Meldungen(() => bOk = MibelixWriteToDB.WriteToDatabase(1, ums, mDB, (s, p, t) => { }));

            Assert.False(bOk);
        }

        [Fact]
        public void BalanceCheckBooksCorrectionBetweenStoredAndNewBookings()
        {
            // Sets the GimmeMyDamnMoney flag in the test's own option file; with it set, the test
            // expects a correction booking between the stored and the new bookings.
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.GimmeMyDamnMoney, true);
            // Der gespeicherte Stand endet bei 900,00, der neue Auszug beginnt bei 1000,00.
            mDB.Execute("INSERT INTO Umsätze (ID, KontoID, Betrag, BuchungsID, BuchungsDatum, SaldoVor, SaldoNach) VALUES (1, 1, '-50,00', '202403140000', '20240314', '950,00', '900,00')");
            List<MibelixUmsatz> ums = new MibelixMT940(FormatTests.MT940).Umsaetze;

            Meldungen(() => MibelixWriteToDB.WriteToDatabase(1, ums, mDB, (s, p, t) => { }));

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 1 ORDER BY BuchungsID", mDB);
            // Four rows: the stored booking, one correction and the two new bookings. The
            // correction is 1000,00 - 900,00 = 100,00 and gets the next ID after the stored
            // booking, 202403140001, so it sorts second.
            Assert.Equal(4, rs.RecordCount);
            rs.MoveNext();
            Assert.Equal("202403140001", rs.GetValue("BuchungsID"));
            Assert.Equal("100,00", rs.GetValue("Betrag"));
        }

        [Fact]
        public void CamtExportWritesCreditorIdWithoutCreditorName()
        {
            // The first row has an empty name but a creditor ID; the second has a name and no
            // creditor ID.
            mDB.Execute("INSERT INTO Umsätze (KontoID, KontoNummer, Betrag, Währung, Name, VWZ, BuchungsID, BuchungsDatum, " +
                "WertstellungsDatum, AuszugNummer, GläubigerID) VALUES " +
                "(1, 'DE89370400440532013000', '-12,50', 'EUR', '', 'Strom Januar', '202403150000', '20240315', '20240315', 12, 'DE98ZZZ09999999999'), " +
                "(1, 'DE75512108001245126199', '1500,00', 'EUR', 'Firma Beispiel GmbH', 'Gehalt', '202403150001', '20240315', '20240315', 12, '')");
            string sDatei = Path.Combine(mDir, "export.xml");
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 1 ORDER BY BuchungsID", mDB);

            int n = 0;
            // No dialog is expected during this export, and the return value is the number of
            // exported bookings.
            Assert.Empty(Meldungen(() => n = new MibelixCAMT().Export(sDatei, rs, "", "", true, mDB)));

            Assert.Equal(2, n);
            MibelixCAMT camt = new MibelixCAMT();
            // The exported file is parsed back with the same class to check that the creditor ID
            // survived without a creditor name.
            Assert.True(camt.doParseCAMTFromFile(sDatei));
            Assert.Equal(2, camt.Count);
            Assert.Equal("DE98ZZZ09999999999", camt.Umsatz(0).GlaubigerID);
            Assert.Equal("1500,00", camt.Umsatz(1).Betrag.Betrag);
        }

        [Fact]
        public void RulesMoveFirstPurposeLineToEmptyNameAndBookTransferOnTargetAccount()
        {
            // Rule 1 (type 2, all accounts, 'E=*') moves the first purpose line into an empty
            // name; rule 2 (type 1, account 1, 'V=*SPAREN') books the counter booking on account
            // 2, the account id being held in KatID.
            mDB.Execute("INSERT INTO Regeln (ID, Nr, Stand, KontoID, KatID, Typ, Regel, Daten) VALUES " +
                "(1, 1, 0, 0, 0, 2, 'E=*', ''), (2, 2, 0, 1, 2, 1, 'V=*SPAREN', '')");
            // A booking already stored on account 2 for the same day, so the counter booking has
            // to take the next sequence number.
            mDB.Execute("INSERT INTO Umsätze (KontoID, Betrag, BuchungsID, BuchungsDatum) VALUES (2, '3,00', '202403150000', '20240315')");
            MibelixUmsatz ums = new MibelixUmsatz();
            ums.Betrag.Betrag = "-100,00";
            ums.Buchungsdatum = "20240315";
            ums.VWZ.Add("Max Mustermann");
            ums.VWZ.Add("SPAREN MAERZ");

            MibelixRegeln regeln = new MibelixRegeln(new RecordSet("SELECT * FROM Regeln ORDER BY Nr", mDB));
            // Rules run in Nr order, so the first purpose line has already moved to the name
            // before rule 2 matches the remaining "SPAREN MAERZ" line.
            Assert.True(regeln.SetRegeln(1, ums, mDB));

            Assert.Equal("Max Mustermann", ums.Empf.GetFirst());
            Assert.Equal("SPAREN MAERZ|", ums.VWZ.GetAll("|"));
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 2 ORDER BY BuchungsID", mDB);
            Assert.Equal(2, rs.RecordCount);
            rs.MoveLast();
            // The counter booking has the sign inverted (-100,00 becomes 100,00) and follows the
            // existing 202403150000.
            Assert.Equal("202403150001", rs.GetValue("BuchungsID"));
            Assert.Equal("100,00", rs.GetValue("Betrag"));
            // ConversionId links the imported booking to the ID of the counter booking it created.
            Assert.Equal(rs.GetLong("ID"), ums.ConversionId);

            // Beim nächsten Import ist die Gegenbuchung schon da.
            ums.ConversionId = 0;
            // With ConversionId reset, running the rules again must find the existing counter
            // booking on account 2 instead of adding a third row.
            regeln.SetRegeln(1, ums, mDB);
            Assert.Equal(2, new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 2", mDB).RecordCount);
        }

        [Fact]
        public void TransferRuleBooksCounterBookingOnTargetAccountWithoutBookingThatDay()
        {
            mDB.Execute("INSERT INTO Regeln (ID, Nr, Stand, KontoID, KatID, Typ, Regel, Daten) VALUES (1, 1, 0, 1, 2, 1, 'V=*SPAREN', '')");
            MibelixUmsatz ums = new MibelixUmsatz();
            ums.Betrag.Betrag = "-100,00";
            ums.Buchungsdatum = "20240315";
            ums.VWZ.Add("SPAREN MAERZ");

            Assert.True(new MibelixRegeln(new RecordSet("SELECT * FROM Regeln", mDB)).SetRegeln(1, ums, mDB));

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 2", mDB);
            Assert.Equal(1, rs.RecordCount);
            // Even with no booking on account 2 that day, the counter booking is expected to get
            // the sequence 0001.
            Assert.Equal("202403150001", rs.GetValue("BuchungsID"));
            Assert.Equal("100,00", rs.GetValue("Betrag"));
        }

        [Fact]
        public void CategoryImportAddsMissingLevelsAndCountsOnlyNewOnes()
        {
            mDB.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Haushalt', 0, 0)");
            MibelixKategorie k = new MibelixKategorie();
            // "Haushalt:Strom" is a path: Haushalt already exists with ID 1, so only Strom is
            // added below it, and the plain "Haushalt" entry adds nothing.
            k.Add(new MibelixKategorieDaten { Name = "Haushalt:Strom", Einnahme = false });
            k.Add(new MibelixKategorieDaten { Name = "Haushalt", Einnahme = false });
            k.Add(new MibelixKategorieDaten { Name = "Gehalt", Einnahme = true });

            // WriteToDB returns the number of new categories, here Strom and Gehalt.
            Assert.Equal(2, k.WriteToDB(mDB, (s, p, t) => { }));

            RecordSet rs = new RecordSet("SELECT * FROM Kategorien", mDB);
            Assert.True(rs.Find("Kategorie", "Strom"));
            Assert.Equal(1, rs.GetLong("Parent"));
            Assert.True(rs.Find("Kategorie", "Gehalt"));
            // An income category is stored with Einnahmen -1, the same value that the schema's
            // Einnahmen column holds for true.
            Assert.Equal(-1, rs.GetLong("Einnahmen"));
            Assert.Equal(3, rs.RecordCount);
        }

        [Fact]
        public void CategoryLookupTakesQuotedPathEndingInQuote()
        {
            RecordSet rs = new RecordSet("SELECT * FROM Kategorien", mDB);

            // The name is wrapped in quotes including a closing quote; the test expects ID 1 and
            // exactly one row afterwards.
            Assert.Equal(1, new MibelixKategorie().GetKatID("\"Auto\"", false, rs, mDB, true));
            Assert.Equal(1, new RecordSet("SELECT * FROM Kategorien", mDB).RecordCount);
        }

        [Fact]
        public void StoredBookingsExportAsMt940AndCamtAndReadBack()
        {
            mDB.Execute("INSERT INTO BankDaten (ID, BankName, Bankleitzahl) VALUES (1, 'Testbank', '37040044')");
            mDB.Execute("UPDATE Konten SET IBAN = 'DE89370400440532013000', BIC = 'COBADEFFXXX', Kontowährung = 'EUR' WHERE ID = 1");
            mDB.Execute("INSERT INTO Umsätze (KontoID, KontoNummer, BLZ_Konto, Betrag, Währung, Name, VWZ, BuchungsID, " +
                "BuchungsDatum, WertstellungsDatum, Buchungstext, SaldoVor, SaldoNach, Primanota, AuszugNummer, SeitenNummer, " +
                "Referenz, BuchungsSchlüssel, EndToEndId, MandatsRef, GläubigerID, gvCode) VALUES " +
                "(1, 'DE02120300000000202051', 'BYLADEM1001', '-12,50', 'EUR', 'Stadtwerke Musterstadt', 'Strom Januar', " +
                "'202403150000', '20240315', '20240315', 'SEPA-BASISLASTSCHRIFT', '1000,00', '987,50', '9310', 12, 1, 'RG-4711', " +
                "'DDT', 'RG-4711', 'M-0815', 'DE98ZZZ09999999999', '105'), " +
                "(1, 'DE75512108001245126199', 'BYLADEM1001', '1500,00', 'EUR', 'Firma Beispiel GmbH', 'Gehalt März', " +
                "'202403150001', '20240315', '20240315', 'GUTSCHRIFT', '987,50', '2487,50', '', 12, 1, '', 'TRF', '', '', '', '166')");
            string sDatei = Path.Combine(mDir, "export.sta");

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 1 ORDER BY BuchungsDatum, BuchungsID", mDB);
            // The MT940 export walks the recordset and returns the count of written bookings.
            Assert.Equal(2, new MibelixMT940().ExportMT940(sDatei, rs, "0532013000", "37040044", true, "Girokonto"));
            // Zeilenenden wie unter Windows, wo die Datei mit CR LF geschrieben wird
            MibelixMT940 mt940 = new MibelixMT940(File.ReadAllText(sDatei).Replace("\r\n", "\n").Replace("\n", "\r\n"));
            Assert.Equal(2, mt940.Count);
            MibelixUmsatz u = mt940.GetUmsatz(0);
            Assert.Equal("-12,50", u.Betrag.Betrag);
            // The opening balance of the first booking comes from its stored SaldoVor, 1000,00.
            Assert.Equal("1000,00", u.SaldoVor.Betrag);
            Assert.Equal("Strom Januar", u.VWZ.GetAll("|"));
            Assert.Equal("RG-4711", u.EndToEndID);
            Assert.Equal("M-0815", u.MandatsRef);
            Assert.Equal("DE98ZZZ09999999999", u.GlaubigerID);
            Assert.Equal("Stadtwerke Musterstadt", u.Empf.GetFirst());
            Assert.Equal("DE02120300000000202051", u.GegenKonto.Nummer);
            u = mt940.GetUmsatz(1);
            Assert.Equal("1500,00", u.Betrag.Betrag);
            Assert.Equal("Gehalt März", u.VWZ.GetAll("|"));
            Assert.Equal("2487,50", u.SaldoSchluss.Betrag);

            // Rewinds the recordset so the CAMT export, which writes over the same file, starts
            // again from the first row.
            rs.MoveFirst();
            Assert.Equal(2, new MibelixCAMT().Export(sDatei, rs, "", "", true, mDB));
            MibelixCAMT camt = new MibelixCAMT();
            Assert.True(camt.doParseCAMTFromFile(sDatei));
            Assert.Equal(2, camt.Count);
            u = camt.Umsatz(0);
            Assert.Equal("-12,50", u.Betrag.Betrag);
            Assert.Equal("20240315", u.Buchungsdatum);
            Assert.Equal("1000,00", u.SaldoVor.Betrag);
            Assert.Equal("DE89370400440532013000", u.Konto.IBAN);
            Assert.Equal("105", u.GVCode);
            Assert.Equal("Strom Januar", u.VWZ.GetAll("|"));
            Assert.Equal("RG-4711", u.EndToEndID);
            Assert.Equal("M-0815", u.MandatsRef);
            Assert.Equal("DE98ZZZ09999999999", u.GlaubigerID);
            Assert.Equal("Stadtwerke Musterstadt", u.Empf.GetFirst());
            u = camt.Umsatz(1);
            Assert.Equal("1500,00", u.Betrag.Betrag);
            Assert.Equal("Firma Beispiel GmbH", u.Empf.GetFirst());
            Assert.Equal("DE75512108001245126199", u.Gegenkonto_IBAN);
            Assert.Equal("Gehalt März", u.VWZ.GetAll("|"));
        }

        /// <summary>
        /// Führt die Aktion aus und schließt dabei jede Meldung, die die Bibliothek zeigt; gibt
        /// deren Titel zurück.
        /// </summary>
        private static List<string> Meldungen(Action aktion)
        {
            // Titles are collected in the order the timer finds the forms.
            List<string> titel = new List<string>();
            // A Windows Forms timer raises Tick only while a message loop runs on this thread,
            // such as inside a modal dialog, so it reaches forms shown while the action is
            // blocked; using stops and disposes it afterwards.
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    // The open forms are copied to a list first because closing a form changes
                    // Application.OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        titel.Add(f.Text);
                        f.Close();
                    }
                };
                t.Start();
                // Runs on the calling thread, so the action itself drives any message loop that
                // lets the timer fire.
                aktion();
            }
            return titel;
        }
    }
}
