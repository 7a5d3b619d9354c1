/*
 * Drives the import wizard through its pages the way a user would, then checks the written tables
 * with RecordSet queries. The constructor gives each test German culture and a new temp folder.
 * That folder holds its option file, a copy of Import.xml and an empty database built from
 * HbLeer.sql with one bank and two accounts, and Dispose closes the database before removing it.
 * Static hooks stand between the tests and the dialogs: MessageBox records texts in Shown and
 * answers with Antwort, and OpenFileDialog.NextFile gives the path a file dialog returns. Weiter
 * presses Next and asserts the page reached by its type name, so a wrong branch fails at the step
 * where it happens.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Mibelix.Banco.Db;
using Mibelix.Banco.Import;
using Mibelix.Banco.Option;
using Mibelix.Banco.Parser;
using Xunit;
using MessageBox = System.Windows.MessageBox;

namespace Mibelix.Import.Tests
{
    /// <summary>
    /// The import wizard as the program runs it: 034 creates MibelixImport with the database and an
    /// option, the user fills the pages and presses Weiter; 031 creates it with a CSV file and reads
    /// GetScreenscrapingUms. The wizard keeps its state in static fields and the settings component is
    /// shared by the process, so all tests run in this one class, each with its own database,
    /// option file and data folder (holding the shipped Import.xml).
    /// </summary>
    public class ImportTests : IDisposable
    {
        private readonly string mDir;
        private readonly Connection mDb;

        public ImportTests()
        {
            // The program runs with German settings: dates such as "20.05.2030" are read that way.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // A GUID keeps each test's folder apart from the others.
            mDir = Path.Combine(Path.GetTempPath(), "MibelixImportTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mDir);
            // The option file, data folder and app data all point into this folder, so saved
            // profiles and remembered options do not leak into the next test.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, Path.Combine(mDir, "BanCoUser.aop7"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import.xml"), Path.Combine(mDir, "Import.xml"));
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.PathData, mDir);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.PathAppData, mDir);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.KontoID, "0");
            MibelixOption.ParseRights("Mibelix-BanCo-Rights:99@Admin");
            // Shown is static and is emptied per test; OK is the answer every message box gets.
            MessageBox.Shown.Clear();
            MessageBox.Antwort = System.Windows.MessageBoxResult.OK;

            string db = Path.Combine(mDir, "HbDat001.alfdb7");
            File.WriteAllBytes(db, new byte[0]);
            mDb = new Connection(db, "");
            mDb.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HbLeer.sql")));
            mDb.Execute("INSERT INTO BankDaten (ID, BankName, Bankleitzahl) VALUES (1, 'Testbank', '37040044')");
            // Account ID 1 is listed first and ID 2 second, so combo index 1 selects account ID 2.
            mDb.Execute("INSERT INTO Konten (ID, Nr, BankID, Kontotyp, Kontonummer, Kontoname, BLZ_Konto, IBAN, BIC, Kontowährung) VALUES " +
                "(1, 1, 1, 1, '532013000', 'Giro', '37040044', 'DE89370400440532013000', 'COBADEFFXXX', 'EUR'), " +
                "(2, 2, 1, 2, '532013001', 'Haushalt', '37040044', 'DE62370400440532013001', 'COBADEFFXXX', 'EUR')");
        }

        public void Dispose()
        {
            // The database is closed before deletion so its file is not held; delete errors are
            // swallowed so cleanup cannot fail a test.
            mDb.Close();
            try { Directory.Delete(mDir, true); } catch { }
        }

        private string Datei(string sName, params string[] zeilen)
        {
            string f = Path.Combine(mDir, sName);
            // Lines are joined with CRLF and end with one, written with Encoding.Default rather
            // than UTF-8, so umlauts are stored in the system code page.
            File.WriteAllText(f, string.Join("\r\n", zeilen) + "\r\n", Encoding.Default);
            return f;
        }

        /// <summary>
        /// Weiter, as the user presses it; the next page must be sSeite. Message boxes of the
        /// WinForms libraries beneath (the parser asks for a locked licence) are closed as they come.
        /// </summary>
        private static void Weiter(MibelixImport imp, string sSeite)
        {
            // A WinForms timer ticks every 100 ms on this thread, but only while a message loop
            // runs, such as that of a modal box opened during WeiterClick; each tick closes every
            // open form.
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    // OpenForms is copied with ToList first because closing a form removes it from
                    // the collection being walked.
                    foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                        f.Close();
                };
                t.Start();
                imp.wiz.WeiterClick();
            }
            // The page is checked after the timer is disposed, by the class name of the page, such
            // as "Vorschau".
            Assert.Equal(sSeite, imp.wiz.GetPage().GetType().Name);
        }

        /// <summary>
        /// Start (transactions), Format (CSV or the format given), Konto with the second account,
        /// Datei with the file.
        /// </summary>
        private MibelixImport Umsatzdatei(string sDatei, Func<MibelixImport, System.Windows.Controls.RadioButton> format = null)
        {
            // format picks a radio button on the page reached after Start, and null keeps the
            // preselected one. The helper stops on Datei with the file name typed but Next not
            // pressed, so callers choose the further steps.
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbUms.PerformClick();
            Weiter(imp, "Format");
            if (format != null) format(imp).PerformClick();
            Weiter(imp, "Konto");
            // Index 1 is the second account, ID 2.
            imp.k.cboKonto.SelectedIndex = 1;
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = sDatei;
            return imp;
        }

        /// <summary>
        /// Start (payments), Format CSV, Konto, Datei with the file, Vorschau.
        /// </summary>
        private MibelixImport Zahlungsdatei(string sDatei)
        {
            // No account is chosen, so the preselected one is used; the batch test expects account
            // ID 1.
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbZahlungen.PerformClick();
            Weiter(imp, "Format");
            Weiter(imp, "Konto");
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = sDatei;
            Weiter(imp, "Vorschau");
            return imp;
        }

        private string Lastschriftdatei()
        {
            // The file has no order type column; the direct debit test still expects the option
            // page to preselect direct debit.
            return Datei("last.csv", "Name;IBAN;BIC;Betrag;Verwendungszweck;Fällig;Mandatsreferenz;Mandatsdatum;Sequenz",
                "Zeta GmbH;DE89370400440532013000;COBADEFFXXX;100,00;Beitrag;20.05.2030;M-1;10.01.2023;RCUR");
        }

        private static void Uebernehmen(MibelixImport imp)
        {
            // Needs the wizard on Datei; options are set on the Option page before the final Next
            // onto Info.
            Weiter(imp, "Vorschau");
            Weiter(imp, "Option");
            Weiter(imp, "Info");
        }

        [Fact]
        public void CsvTransactionsWithKnownHeadersGoToTheChosenAccountOnce()
        {
            // These headers are known, so Datei leads straight to Vorschau; amounts use a
            // thousands dot and a decimal comma.
            string csv = Datei("giro.csv",
                "Buchungstag;Valuta;Auftraggeber/Empfänger;Verwendungszweck;Betrag (€);Saldo",
                "02.05.2024;02.05.2024;Stadtwerke;Abschlag Mai;-80,00;1.920,00",
                "06.05.2024;06.05.2024;Arbeitgeber;Gehalt;2.000,00;3.920,00");
            MibelixImport imp = Umsatzdatei(csv);
            Weiter(imp, "Vorschau");
            Assert.Equal(2, imp.v.grdVorschau.Items.Count);
            Weiter(imp, "Option");
            // The opening balance comes from the first balance less its amount.
            Assert.Equal("2.000,00", imp.o.txtSaldo.Text);
            Weiter(imp, "Info");
            Assert.Equal(1, imp.Result);

            // "Neuer Import" with the same file again: the bookings are not doubled.
            Weiter(imp, "Start");
            // The account combo is not touched here, and the table holding two rows, not four,
            // afterwards shows that the repeat was recognised.
            imp.s.rbUms.PerformClick();
            Weiter(imp, "Format");
            Weiter(imp, "Konto");
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = csv;
            Uebernehmen(imp);

            // Stored amounts drop the thousands dot ("2.000,00" becomes "2000,00"); Name may join
            // several lines by tab, so only the first is compared.
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze ORDER BY BuchungsDatum", mDb);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal(2, rs.GetLong("KontoID"));
            Assert.Equal("-80,00", rs.GetValue("Betrag"));
            Assert.Equal("2000,00", rs.GetValue("SaldoVor"));
            Assert.Equal("Stadtwerke", rs.GetValue("Name").Split('\t')[0]);
            Assert.Equal("Abschlag Mai", rs.GetValue("VWZ"));
            rs.MoveNext();
            Assert.Equal("20240506", rs.GetValue("BuchungsDatum"));
            Assert.Equal("3920,00", rs.GetValue("SaldoNach"));
            rs.Close();
        }

        [Fact]
        public void CsvDemAmountsAreConvertedAtTheFixedEuroRate()
        {
            // -1955,83 DEM divided by the fixed rate of 1,95583 DEM per euro gives -1000,00 EUR,
            // checked to two decimal places.
            Uebernehmen(Umsatzdatei(Datei("dem.csv", "Buchungstag;Auftraggeber/Empfänger;Verwendungszweck;Betrag;Währung",
                "02.05.2001;Stadtwerke;Abschlag;-1955,83;DEM")));

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal(-1000.0, Mibelix.Banco.Procs.MibelixProcs.BetragWert(rs.GetValue("Betrag")), 2);
            rs.Close();
        }

        private static void Zuordnen(Felder fe, string sBanCo, string sDatei)
        {
            // Selects the program field by name in grdBanCo and the file column in grdIn, then
            // presses assign; First throws if either name is missing, failing the test at that
            // spot.
            fe.grdBanCo.SelectedItem = fe.grdBanCo.Items.Cast<Felder.clsGridRowItem>().First(r => r.NameBanCo == sBanCo);
            fe.grdIn.SelectedItem = fe.grdIn.Items.Cast<Felder.clsGridRowItem>().First(r => r.NameIn == sDatei);
            fe.btnZuord.PerformClick();
        }

        [Fact]
        public void UnknownCsvColumnsAreMappedByHandSavedAsProfileAndReused()
        {
            string[] kopf = { "Datum der Buchung;Gegenseite;Info;Wert in Euro;Vermerk" };
            // One data row, with an empty last column.
            MibelixImport imp = Umsatzdatei(Datei("a.csv", kopf.Concat(new[] { "02.05.2024;Stadtwerke;Abschlag;-80,00;" }).ToArray()));
            // None of these headers is known, so Datei leads to Felder for mapping by hand.
            Weiter(imp, "Felder");
            Zuordnen(imp.fe, "Buchungsdatum", "Datum der Buchung");
            Zuordnen(imp.fe, "Name 1", "Gegenseite");
            Zuordnen(imp.fe, "Verwendungszweck", "Info");
            Zuordnen(imp.fe, "Betrag", "Wert in Euro");
            // Five pairs, which the saved profile has to reproduce later.
            Zuordnen(imp.fe, "Notizen", "Vermerk");
            Weiter(imp, "Vorschau");
            Weiter(imp, "Option");
            // The profile is stored under this name when the import runs.
            imp.o.chkProfil.IsChecked = true;
            imp.o.txtProfil.Text = "Haushaltskonto";
            Weiter(imp, "Info");
            imp.Close();

            // The next file of that bank: the saved profile does the mapping.
            imp = Umsatzdatei(Datei("b.csv", kopf.Concat(new[] { "04.05.2024;Bäckerei;Brot;-3,20;", "05.05.2024;Arbeitgeber;Lohn;1.000,00;Mai" }).ToArray()));
            // Felder comes up again for the same header, and the profile is chosen and loaded by
            // hand.
            Weiter(imp, "Felder");
            // The list holds "keine" first, then the saved profile.
            Assert.Equal(new[] { "keine", "Haushaltskonto" }, imp.fe.cboProfil.Items.Cast<System.Windows.Controls.ComboBoxItem>().Select(c => (string)c.Content));
            imp.fe.cboProfil.SelectedIndex = 1;
            imp.fe.btnLoad.PerformClick();
            // All five mappings come back from the profile.
            Assert.Equal(5, imp.fe.grdZuord.Items.Count);
            Uebernehmen(imp);
            imp.Close();

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze ORDER BY BuchungsDatum", mDb);
            // One row from the first file plus two from the second, all on account 2.
            Assert.Equal(3, rs.RecordCount);
            foreach (string sName in new[] { "Stadtwerke", "Bäckerei", "Arbeitgeber" })
            {
                Assert.Equal(sName, rs.GetValue("Name").Split('\t')[0]);
                Assert.Equal(2, rs.GetLong("KontoID"));
                rs.MoveNext();
            }
            rs.Close();
            // The second file's income row: 1.000,00 is stored as 1000,00, and the Vermerk column
            // lands in Notiz.
            rs = new RecordSet("SELECT * FROM Umsätze WHERE BuchungsDatum = '20240505'", mDb);
            Assert.Equal("1000,00", rs.GetValue("Betrag"));
            Assert.Equal("Lohn", rs.GetValue("VWZ"));
            Assert.Equal("Mai", rs.GetValue("Notiz"));
            rs.Close();
        }

        [Fact]
        public void PayeeCsvWritesEachPayeeOnceWithTemplateAndLeavesUntickedRowsOut()
        {
            // A payee export of the program; Alpha comes twice, Zeta is unticked in the preview.
            string csv = Datei("empf.csv",
                "Name 1;Name 2;IBAN/Kontonummer;BIC/Bankleitzahl;Institut;Betrag;Verwendungszweck;Mandatsreferenz;Ausstellungsdatum;Sequenz",
                "Zeta GmbH;;DE89370400440532013000;COBADEFFXXX;Commerzbank;;;;;",
                "Alpha Verein;Kasse;DE02120300000000202051;BYLADEM1001;DKB;12,00;Beitrag;M-17;15.01.2024;wiederkehrend",
                "Alpha Verein;Kasse;DE02120300000000202051;BYLADEM1001;DKB;12,00;Beitrag;M-17;15.01.2024;wiederkehrend");
            // Payee mode skips the Konto page: Format leads straight to Datei.
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbEmpf.PerformClick();
            Weiter(imp, "Format");
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = csv;
            Weiter(imp, "Vorschau");
            // All three file rows appear, the duplicate included; Klick(0) unticks the first row.
            Assert.Equal(3, imp.v.grdVorschau.Items.Count);
            imp.v.grdVorschau.Klick(0);
            Weiter(imp, "Info");

            // The unticked row is left out and the duplicate merges, leaving one payee; its amount
            // and purpose give one payment template linked by EmpfID.
            Assert.Equal("Es wurden 1 Empfänger und 1 Zahlungsvorlagen übernommen.", imp.i.lblInfoTop.Text);
            RecordSet rs = new RecordSet("SELECT * FROM Empfänger", mDb);
            Assert.Equal(1, rs.RecordCount);
            // Name 1 and Name 2 are joined by a tab.
            Assert.Equal("Alpha Verein\tKasse", rs.GetValue("Name"));
            Assert.Equal("DE02120300000000202051", rs.GetValue("Kontonummer"));
            Assert.Equal("BYLADEM1001", rs.GetValue("Bankleitzahl"));
            // Reference, issue date as yyyyMMdd and sequence joined by tabs, with "wiederkehrend"
            // turned into RCUR.
            Assert.Equal("M-17\t20240115\tRCUR", rs.GetValue("MandatsRef"));
            Assert.Equal((int)MibelixEmpfRecord.MibelixEmpfTyp.Inländer, rs.GetLong("Typ"));
            int id = rs.GetLong("ID");
            rs = new RecordSet("SELECT * FROM Zahlungen", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal(id, rs.GetLong("EmpfID"));
            Assert.Equal("12,00", rs.GetValue("Betrag"));
            Assert.Equal("Beitrag", rs.GetValue("VWZ"));
            rs.Close();
        }

        [Fact]
        public void PayeeCsvWithoutBicKeepsTheIban()
        {
            // The BIC column exists but is empty for the only row.
            string csv = Datei("empf2.csv", "Name 1;IBAN/Kontonummer;BIC/Bankleitzahl", "Alpha Verein;DE02120300000000202051;");
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbEmpf.PerformClick();
            Weiter(imp, "Format");
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = csv;
            Weiter(imp, "Vorschau");
            Weiter(imp, "Info");

            RecordSet rs = new RecordSet("SELECT * FROM Empfänger", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("DE02120300000000202051", rs.GetValue("Kontonummer"));
            rs.Close();
        }

        [Fact]
        public void CategoryCsvOfTheProgramsExportKeepsIncomeAndPaths()
        {
            // "Nein" becomes Einnahmen 0 and "Ja" -1; "Auto:Tanken" is a path, so Tanken is made a
            // child of Auto, and Auto is not created twice: three rows.
            string csv = Datei("kat.csv", "Einnahmen;Kategorie", "Nein;Auto", "Nein;Auto:Tanken", "Ja;Gehalt");
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbKat.PerformClick();
            Weiter(imp, "Format");
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = csv;
            Weiter(imp, "Vorschau");
            Weiter(imp, "Info");

            Assert.Equal("Es wurden 3 Kategorien/Unterkategorien übernommen.", imp.i.lblInfoTop.Text);
            RecordSet rs = new RecordSet("SELECT * FROM Kategorien ORDER BY ID", mDb);
            Assert.Equal(3, rs.RecordCount);
            Assert.Equal("Auto", rs.GetValue("Kategorie"));
            Assert.Equal(0, rs.GetLong("Einnahmen"));
            int auto = rs.GetLong("ID");
            rs.MoveNext();
            Assert.Equal("Tanken", rs.GetValue("Kategorie"));
            Assert.Equal(auto, rs.GetLong("Parent"));
            rs.MoveNext();
            Assert.Equal("Gehalt", rs.GetValue("Kategorie"));
            Assert.Equal(-1, rs.GetLong("Einnahmen"));
            rs.Close();
        }

        // Imports a QIF category list with the given lines, walking the wizard to its last page.
        private MibelixImport QifKategorien(params string[] zeilen)
        {
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbKat.PerformClick();
            Weiter(imp, "Format");
            // QIF is picked on the Format page before going on.
            imp.f.rbQIF.PerformClick();
            Weiter(imp, "Datei");
            // The lines are written through Datei, so each ends with CRLF.
            imp.d.txtDatei.Text = Datei("kat.qif", zeilen);
            Weiter(imp, "Vorschau");
            Weiter(imp, "Info");
            return imp;
        }

        [Fact]
        public void QifCategoryListKeepsItsLastCategory()
        {
            MibelixImport imp = QifKategorien("!Type:Cat", "NAuto", "E", "^", "NGehalt", "I", "^");

            Assert.Equal("Es wurden 2 Kategorien/Unterkategorien übernommen.", imp.i.lblInfoTop.Text);
        }

        [Fact]
        public void QifCategoryListWithAnEmptyLineKeepsAllCategories()
        {
            // An empty line inside the first record must not end the list or drop either record.
            MibelixImport imp = QifKategorien("!Type:Cat", "NAuto", "E", "", "^", "NGehalt", "I", "^");

            Assert.Equal("Es wurden 2 Kategorien/Unterkategorien übernommen.", imp.i.lblInfoTop.Text);
        }

        [Fact]
        public void PaymentCsvBecomesOneBatchListedInOrders()
        {
            // Two transfers, 100,00 + 25,50 = 125,50 in all.
            string csv = Datei("zahl.csv",
                "Name;IBAN;BIC;Betrag;Verwendungszweck;Fällig",
                "Zeta GmbH;DE89370400440532013000;COBADEFFXXX;100,00;Rechnung 1;20.05.2030",
                "Alpha Verein;DE02120300000000202051;BYLADEM1001;25,50;Rechnung 2;20.05.2030");
            MibelixImport imp = Zahlungsdatei(csv);
            // Preview rows keep the order of the file.
            Assert.Equal(new[] { "Zeta GmbH", "Alpha Verein" }, imp.v.grdVorschau.Items.Cast<clsVorschau>().Select(r => r.Spalte1));
            Weiter(imp, "Option");
            imp.o.rbGut.PerformClick();
            imp.o.rbSammel.PerformClick();
            imp.o.txtSammelName.Text = "Rechnungen Mai";
            // Ticked, the batch also gets one row in Aufträge, checked below.
            imp.o.chkAuftrag.IsChecked = true;
            Weiter(imp, "Info");

            Assert.Equal(1, imp.Result);
            RecordSet rs = new RecordSet("SELECT * FROM Sammelaufträge", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("Rechnungen Mai", rs.GetValue("Name"));
            // The batch stores the sum 125,50 and the count 2 on account 1, the preselected
            // account.
            Assert.Equal("125,50", rs.GetValue("Betrag"));
            Assert.Equal(2, rs.GetLong("Anzahl"));
            Assert.Equal(1, rs.GetLong("KontoID"));
            string kennung = rs.GetValue("Kennung");
            int sammel = rs.GetLong("ID");
            rs = new RecordSet("SELECT * FROM SammelEinzel ORDER BY ID", mDb);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal(sammel, rs.GetLong("SammelID"));
            Assert.Equal("DE89370400440532013000", rs.GetValue("Konto_Empf"));
            Assert.Equal("100,00", rs.GetValue("Betrag"));
            rs = new RecordSet("SELECT * FROM Aufträge", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal(sammel, rs.GetLong("SammelID"));
            // The order row points to the batch by SammelID and shares its Kennung.
            Assert.Equal(kennung, rs.GetValue("Kennung"));
            // Zeit is HHmmss, and Datum is today as yyyyMMdd.
            Assert.Matches("^[0-2][0-9][0-5][0-9][0-5][0-9]$", rs.GetValue("Zeit"));
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), rs.GetValue("Datum"));
            rs.Close();
        }

        [Fact]
        public void CsvDirectDebitsWithoutTypeGetTheBasicOrderCode()
        {
            MibelixImport imp = Zahlungsdatei(Lastschriftdatei());
            Weiter(imp, "Option");
            // Direct debit is preselected even without a type column.
            Assert.True(imp.o.rbLas.IsChecked);
            imp.o.rbSammel.PerformClick();
            imp.o.txtSammelName.Text = "Beiträge";
            Weiter(imp, "Info");

            RecordSet rs = new RecordSet("SELECT * FROM Sammelaufträge", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("HKDME", rs.GetValue("Kennung"));
            rs.Close();
        }

        [Fact]
        public void CsvDirectDebitBatchWithFileDateKeepsTheDateOfTheFile()
        {
            MibelixImport imp = Zahlungsdatei(Lastschriftdatei());
            Weiter(imp, "Option");
            imp.o.rbSammel.PerformClick();
            imp.o.txtSammelName.Text = "Beiträge";
            // A date is picked, but rbFile then takes the due date from the file, which the batch
            // is expected to keep.
            imp.o.dtAm.SelectedDate = new DateTime(2030, 6, 3);
            imp.o.rbFile.PerformClick();
            Weiter(imp, "Info");

            RecordSet rs = new RecordSet("SELECT * FROM Sammelaufträge", mDb);
            Assert.Equal("20300520", rs.GetValue("AusfDatum"));
            rs.Close();
        }

        [Fact]
        public void QifTransactionsGetTheirCategoriesCreated()
        {
            // QIF dates are day first, the second with an apostrophe and a two-digit year; amounts
            // use a decimal point, and "L" gives the category with ":" between parent and child.
            Uebernehmen(Umsatzdatei(Datei("a.qif", "!Type:Bank",
                "D05/03/2024", "T-45.10", "PTankstelle", "MTanken", "LAuto:Tanken", "^",
                "D06/03'24", "T1000.00", "PArbeitgeber", "LGehalt", "^"), imp => imp.f.rbQIF));

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze ORDER BY BuchungsDatum", mDb);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal("20240305", rs.GetValue("BuchungsDatum"));
            // -45.10 is stored with a decimal comma as -45,10.
            Assert.Equal("-45,10", rs.GetValue("Betrag"));
            Assert.Equal(2, rs.GetLong("KontoID"));
            int tanken = rs.GetLong("Kategorie");
            rs.MoveNext();
            Assert.Equal("20240306", rs.GetValue("BuchungsDatum"));
            Assert.Equal("1000,00", rs.GetValue("Betrag"));
            int gehalt = rs.GetLong("Kategorie");
            // Tanken has to exist under a parent created from "Auto".
            rs = new RecordSet("SELECT * FROM Kategorien WHERE ID = " + tanken, mDb);
            Assert.Equal("Tanken", rs.GetValue("Kategorie"));
            Assert.NotEqual(0, rs.GetLong("Parent"));
            rs = new RecordSet("SELECT * FROM Kategorien WHERE ID = " + gehalt, mDb);
            Assert.Equal("Gehalt", rs.GetValue("Kategorie"));
            // Gehalt, the category of the positive amount, is created as income (-1).
            Assert.Equal(-1, rs.GetLong("Einnahmen"));
            rs.Close();
        }

        [Fact]
        public void QifSplitRowsDoNotShiftWhichUntickedBookingIsLeftOut()
        {
            // The first booking has two split lines, each an "S" category with a "$" amount:
            // -30.00 + -20.00 = -50.00.
            MibelixImport imp = Umsatzdatei(Datei("split.qif", "!Type:Bank",
                "D05/03/2024", "T-50.00", "PSupermarkt", "SLebensmittel", "$-30.00", "SHaushalt", "$-20.00", "^",
                "D06/03/2024", "T-3.20", "PBäckerei", "^",
                "D07/03/2024", "T-5.00", "PKiosk", "^"), i => i.f.rbQIF);
            Weiter(imp, "Vorschau");
            // The two split rows follow their booking, so the bakery is grid row 3.
            Assert.Equal(5, imp.v.grdVorschau.Items.Count);
            // Rows 0 to 4 are supermarket, its two splits, bakery and kiosk; Klick(3) unticks the
            // bakery, so two bookings are stored.
            imp.v.grdVorschau.Klick(3);
            Weiter(imp, "Option");
            Weiter(imp, "Info");

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze ORDER BY BuchungsDatum", mDb);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal("Supermarkt", rs.GetValue("Name").Split('\t')[0]);
            rs.MoveNext();
            Assert.Equal("Kiosk", rs.GetValue("Name").Split('\t')[0]);
            rs.Close();
        }

        [Fact]
        public void QifAmountWithABlankBeforeItIsKept()
        {
            // The amount line has a blank between "T" and the sign.
            Uebernehmen(Umsatzdatei(Datei("blank.qif", "!Type:Bank", "D05/03/2024", "T -45.10", "PTankstelle", "^"), imp => imp.f.rbQIF));

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("-45,10", rs.GetValue("Betrag"));
            rs.Close();
        }

        [Fact]
        public void OfxTransactionsKeepTheirAmounts()
        {
            // The OFX is SGML-style with unclosed leaf tags; DTPOSTED keeps its first eight digits
            // as booking date, NAME goes to Name and MEMO to VWZ.
            Uebernehmen(Umsatzdatei(Datei("a.ofx", "<OFX>", "<BANKTRANLIST>",
                "\t<STMTTRN>", "\t<TRNTYPE>DEBIT", "\t<DTPOSTED>20240510120000", "\t<TRNAMT>-19.99", "\t<NAME>Versandhaus", "\t<MEMO>Bestellung 4711", "\t</STMTTRN>",
                "</BANKTRANLIST>", "</OFX>"), imp => imp.f.rbOFX));

            RecordSet rs = new RecordSet("SELECT * FROM Umsätze", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal("20240510", rs.GetValue("BuchungsDatum"));
            Assert.Equal(-19.99, Mibelix.Banco.Procs.MibelixProcs.BetragWert(rs.GetValue("Betrag")));
            Assert.Equal("Versandhaus", rs.GetValue("Name").Split('\t')[0]);
            Assert.Equal("Bestellung 4711", rs.GetValue("VWZ"));
            rs.Close();
        }

        [Fact]
        public void Mt940WithAutomaticAccountIsWrittenWithoutOptionsPage()
        {
            // The stored account number gets a leading zero to match the ":25:" field (bank code,
            // slash, account number), which the automatic choice is expected to match to account
            // 1.
            mDb.Execute("UPDATE Konten SET Kontonummer = '0532013000' WHERE ID = 1");
            // Opening balance C 1000,00, a debit (D) of 12,50 and a credit (C) of 1500,00 give
            // 1000,00 - 12,50 + 1500,00 = 2487,50, the ":62F:" closing balance.
            string sta = Datei("a.sta", ":20:STARTUMS", ":25:37040044/0532013000", ":28C:00012/001", ":60F:C240314EUR1000,00",
                ":61:2403150315D12,50NDDTRG-4711//8123", ":86:105?00SEPA-BASISLASTSCHRIFT?20SVWZ+Strom Januar?32Stadtwerke",
                ":61:2403150315C1500,00NTRFNONREF", ":86:166?00GUTSCHRIFT?20Gehalt?32Firma Beispiel GmbH",
                ":62F:C240315EUR2487,50", "-");
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbUms.PerformClick();
            Weiter(imp, "Format");
            imp.f.rbMT940.PerformClick();
            Weiter(imp, "Konto");
            imp.k.rbAutoKonto.PerformClick();
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = sta;
            Weiter(imp, "Vorschau");
            // With the automatic account, Vorschau leads straight to Info without an Option page.
            Weiter(imp, "Info");

            Assert.Equal("Es wurden 2 Umsatzzeilen für 1 Konto übernommen.", imp.i.lblInfoTop.Text);
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = 1 ORDER BY Betrag", mDb);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal("-12,50", rs.GetValue("Betrag"));
            rs.Close();
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void LockedTransactionFileIsReportedAndNotRead(int iFormat)
        {
            // The index picks QIF, MT940, CAMT or OFX in that order; CSV is not in the list.
            Func<MibelixImport, System.Windows.Controls.RadioButton>[] formate = { i => i.f.rbQIF, i => i.f.rbMT940, i => i.f.rbCAMT, i => i.f.rbOFX };
            // The content does not matter, because the file cannot be opened.
            string f = Datei("gesperrt.dat", "x");
            MibelixImport imp = Umsatzdatei(f, formate[iFormat]);
            // FileShare.None keeps the file locked while Next is pressed; the wizard is expected
            // to stay on Datei and report the lock.
            using (new FileStream(f, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Weiter(imp, "Datei");

            Assert.Contains("Import: Konnte die Importdatei nicht öffnen. Bitte überprüfen Sie, ob die Datei bereits geöffnet ist", MessageBox.Shown);
        }

        [Fact]
        public void SepaXmlDirectDebitsBecomeSingleOrdersWithMandate()
        {
            // Builds a SEPA direct debit file with two entries, 49,90 and 10,00, through
            // MibelixSepa, then imports it.
            MibelixSepa sepa = new MibelixSepa();
            sepa.eGutLast = MibelixSepa.mibelixGutLastKennung.mibelixParserLastschrift;
            foreach (string s in new[] { "49,90", "10,00" })
            {
                MibelixAuftrag a = new MibelixAuftrag();
                // Konto.Nummer is the IBAN of account 1, and the orders are expected on account ID
                // 1.
                a.Konto.Nummer = "DE89370400440532013000";
                a.Konto.BLZ = "COBADEFFXXX";
                a.GegenKonto.Nummer = "DE02120300000000202051";
                a.GegenKonto.BLZ = "BYLADEM1001";
                a.AuftragGeber = "Verein";
                a.Empfaenger = "Erika Mustermann";
                a.Verwendungszweck = "Beitrag";
                a.Betrag.Betrag = s;
                // ISO dates in the XML; the import stores them as yyyyMMdd.
                a.AusfDatum = "2030-03-20";
                a.Mandatsref = "M-0815";
                a.DtOfSgntr = "2023-01-10";
                a.GläubigerID = "DE98ZZZ09999999999";
                a.SequenceTyp = MibelixAuftrag.Sequence_Recuring;
                sepa.Add(a);
            }
            string xml = Path.Combine(mDir, "lastschrift.xml");
            File.WriteAllText(xml, sepa.GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_0));

            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbZahlungen.PerformClick();
            Weiter(imp, "Format");
            imp.f.rbXML.PerformClick();
            Weiter(imp, "Konto");
            imp.k.rbKonto.PerformClick();
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = xml;
            Weiter(imp, "Vorschau");
            Assert.Equal(new[] { "Lastschrift", "Lastschrift" }, imp.v.grdVorschau.Items.Cast<clsVorschau>().Select(r => r.Spalte1));
            Weiter(imp, "Option");
            // rbEinzel writes one order per entry, without a batch.
            imp.o.rbEinzel.PerformClick();
            Weiter(imp, "Info");

            Assert.Equal(1, imp.Result);
            RecordSet rs = new RecordSet("SELECT * FROM Aufträge ORDER BY ID", mDb);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal(1, rs.GetLong("KontoID"));
            // Single direct debits get Kennung HKDSE, one row per entry, in file order.
            Assert.Equal("HKDSE", rs.GetValue("Kennung"));
            Assert.Equal("49,90", rs.GetValue("Betrag"));
            Assert.Equal("DE02120300000000202051", rs.GetValue("EmpfKonto"));
            Assert.Equal("DE98ZZZ09999999999", rs.GetValue("GläubigerID"));
            // Reference, signature date and sequence RCUR, joined by tabs.
            Assert.Equal("M-0815\t20230110\tRCUR", rs.GetValue("Mandatsref"));
            Assert.Equal("20300320", rs.GetValue("AusfDatum"));
            rs.Close();

            // The options of a successful import are the defaults of the next one.
            imp.Close();
            Assert.True(new MibelixImport(mDb, "").o.rbEinzel.IsChecked);
        }

        [Fact]
        public void MandateCsvUpdatesTheStoredPayeeOfThatIban()
        {
            // A stored payee with the IBAN of the first file row and an empty mandate.
            mDb.Execute("INSERT INTO Empfänger (ID, Name, Kontonummer, Bankleitzahl, MandatsRef) VALUES (3, 'Erika Mustermann', 'DE02120300000000202051', 'BYLADEM1001', '')");
            string csv = Datei("mandat.csv", "Name;IBAN;BIC;Mandatsreferenz;Mandatsdatum;Sequenz",
                "Erika Mustermann;DE02120300000000202051;BYLADEM1001;M-0815;10.01.2023;erstmalig",
                "Unbekannt;DE89370400440532013000;COBADEFFXXX;M-9;10.01.2023;RCUR");
            MibelixImport imp = new MibelixImport(mDb, "");
            imp.s.rbMandat.PerformClick();
            Weiter(imp, "Format");
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = csv;
            Weiter(imp, "Vorschau");
            Weiter(imp, "Info");

            // Only the first row matches a stored payee; the second IBAN has none, no payee is
            // created, and the count is 1.
            Assert.Equal("Es wurden 1 Mandaten übernommen.", imp.i.lblInfoTop.Text);
            RecordSet rs = new RecordSet("SELECT * FROM Empfänger", mDb);
            Assert.Equal(1, rs.RecordCount);
            // "erstmalig" becomes FRST.
            Assert.Equal("M-0815\t20230110\tFRST", rs.GetValue("MandatsRef"));
            rs.Close();
        }

        [Fact]
        public void TanModeWritesTheChosenListToTheBank()
        {
            // 034 with "tan:<bankid>": no wizard, the file dialog and the confirmation only.
            Microsoft.Win32.OpenFileDialog.NextFile = Datei("tan.txt", "1 123456   2 234567", "3 34567");
            // "tan:1" targets BankDaten ID 1.
            MibelixImport imp = new MibelixImport(mDb, "tan:1");
            Microsoft.Win32.OpenFileDialog.NextFile = null;

            Assert.Equal(1, imp.Result);
            Assert.True(imp.IsClosed);
            // The five-digit entry is reported as faulty.
            Assert.Contains(MessageBox.Shown, m => m.Contains("eine fehlerhafte TAN gefunden"));
            RecordSet rs = new RecordSet("SELECT * FROM BankDaten WHERE ID = 1", mDb);
            // Each entry is a three-digit number, colon, the TAN and char(0), the same layout as
            // the seeded Tan column of the export tests.
            Assert.Equal("001:123456\0" + "002:234567\0" + "003:34567\0", rs.GetValue("Tan"));
            rs.Close();
        }

        [Fact]
        public void TanListYearInTheHeaderIsNotCountedAsTan()
        {
            // The header holds a four-digit number that must not count as a TAN, leaving two
            // pairs.
            Microsoft.Win32.OpenFileDialog.NextFile = Datei("tan2.txt", "TAN-Liste 2024", "1 123456   2 234567");
            new MibelixImport(mDb, "tan:1");
            Microsoft.Win32.OpenFileDialog.NextFile = null;

            Assert.Contains(MessageBox.Shown, m => m.Contains("Es wurden 2 gültige TANs gefunden."));
        }

        [Fact]
        public void OposModeStartsAtFormatAndWritesOpenItemsOfTheAccount()
        {
            // The second amount carries a trailing minus.
            string csv = Datei("opos.csv", "Name;Belegnummer;Betrag;Fällig;Verwendungszweck",
                "Kunde A;RE-1;119,00;31.05.2024;Rechnung RE-1", "Kunde B;GS-2;50,00-;15.06.2024;Gutschrift GS-2");
            MibelixImport imp = new MibelixImport(mDb, "opos");
            // The opos mode opens on Format, with Back disabled.
            Assert.Equal("Format", imp.wiz.GetPage().GetType().Name);
            Assert.False(imp.wiz.btnBack.IsEnabled);
            Weiter(imp, "Konto");
            imp.k.cboKonto.SelectedIndex = 1;
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = csv;
            Weiter(imp, "Vorschau");
            // The last Next closes the wizard, so it is pressed directly: Weiter would then check
            // a page that is gone.
            imp.wiz.WeiterClick();

            Assert.True(imp.IsClosed);
            Assert.Equal(1, imp.Result);
            RecordSet rs = new RecordSet("SELECT * FROM Bestand ORDER BY ID", mDb);
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal(2, rs.GetLong("KontoID"));
            // The types differ by row: 32 for the first item, 40 for the one with the trailing
            // minus.
            Assert.Equal(32, rs.GetLong("Typ"));
            Assert.Equal("Kunde A", rs.GetValue("Name"));
            Assert.Equal("20240531", rs.GetValue("AusfDatum"));
            // VWZ is compared without trailing char(0).
            Assert.Equal("Rechnung RE-1", rs.GetValue("VWZ").TrimEnd('\0'));
            rs.MoveNext();
            Assert.Equal(40, rs.GetLong("Typ"));
            rs.Close();
        }

        [Fact]
        public void MultipayModeSkipsOptionsAndWritesRecurringPaymentsWithPayees()
        {
            string csv = Datei("mp.csv", "Name;IBAN;BIC;Betrag;Verwendungszweck;Erstmals;Letztmals;Fällig",
                "Zeta GmbH;DE89370400440532013000;COBADEFFXXX;100,00;Miete;01.06.2024;01.12.2024;01.07.2024",
                "Alpha Verein;DE02120300000000202051;BYLADEM1001;12,00;Beitrag;01.06.2024;;");
            // A stored payee with ID 7 matching the first row's name, IBAN and BIC.
            mDb.Execute("INSERT INTO Empfänger (ID, Name, Kontonummer, Bankleitzahl) VALUES (7, 'Zeta GmbH', 'DE89370400440532013000', 'COBADEFFXXX')");
            MibelixImport imp = new MibelixImport(mDb, "multipay");
            // The multipay mode opens on Format and goes straight on to Datei, skipping Konto.
            Assert.Equal("Format", imp.wiz.GetPage().GetType().Name);
            Weiter(imp, "Datei");
            imp.d.txtDatei.Text = csv;
            Weiter(imp, "Vorschau");
            // The last Next closes the wizard without an Option page.
            imp.wiz.WeiterClick();

            Assert.True(imp.IsClosed);
            RecordSet rs = new RecordSet("SELECT * FROM Zahlungen ORDER BY ID", mDb);
            Assert.Equal(2, rs.RecordCount);
            // The first row reuses payee 7; its first, last and next dates come from Erstmals,
            // Letztmals and Fällig as yyyyMMdd.
            Assert.Equal(7, rs.GetLong("EmpfID"));
            Assert.Equal("20240601", rs.GetValue("Erstmals"));
            Assert.Equal("20241201", rs.GetValue("Letztmals"));
            Assert.Equal("20240701", rs.GetValue("NextTermin"));
            rs.MoveNext();
            int neu = rs.GetLong("EmpfID");
            // With Letztmals and Fällig empty, Letztmals is set to today.
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), rs.GetValue("Letztmals"));
            rs = new RecordSet("SELECT * FROM Empfänger WHERE ID = " + neu, mDb);
            Assert.Equal("DE02120300000000202051", rs.GetValue("Kontonummer"));
            // A new payee is created for the second row, with an empty mandate of three
            // tab-separated parts.
            Assert.Equal("\t\t", rs.GetValue("MandatsRef"));
            rs.Close();
        }

        [Fact]
        public void ScreenscrapingParsesCsvOfTheAccountWithoutDatabase()
        {
            // 031: the scraper hands over the CSV of the bank page and the account it scraped.
            string csv = Datei("ssc.csv",
                "Kartennummer;Buchungstag;Wertstellung;Empfänger;Verwendungszweck;Betrag (€)",
                "xxxx1234;03.05.2024;03.05.2024;Tankstelle;Tanken;-45,10",
                "xxxx9999;04.05.2024;04.05.2024;Fremde Karte;nicht meins;-1,00",
                "xxxx1234;05.05.2024;06.05.2024;Arbeitgeber;Gehalt Mai;2.500,00");

            // This constructor takes the CSV path and the scraped account instead of a database.
            MibelixImport imp = new MibelixImport(csv, "DE12500105170001234");

            var ums = imp.GetScreenscrapingUms();
            // The row with card number xxxx9999 is left out; both rows ending in 1234, the last
            // four digits of the account passed in, are kept, and the skip is logged with "Will
            // not Import".
            Assert.Equal(2, ums.Count);
            Assert.Equal("20240503", ums[0].Buchungsdatum);
            Assert.Equal("-45,10", ums[0].Betrag.Betrag);
            Assert.Equal("Tankstelle", ums[0].Empf.GetFirst());
            Assert.Equal("Gehalt Mai", ums[1].VWZ.GetFirst());
            // Wertstellung goes to Wertstellungsdatum, a day after the booking date here; 2.500,00
            // is stored as 2500,00.
            Assert.Equal("20240506", ums[1].Wertstellungsdatum);
            Assert.Equal("2500,00", ums[1].Betrag.Betrag);
            Assert.Contains("Will not Import", imp.Protokoll);
        }
    }
}
