/*
 * Builds an empty database from HbLeer.sql in a fresh temp folder for each test and fills it with
 * accounts, bookings, split parts and categories through small SQL helpers. Each test sets the
 * shared Global evaluation parameters and checks the tables produced by Berechnung.DoAuswertung,
 * by Global.SaveAuswertung with FillParameters, and by StartAuswertung. Results are read from
 * Global.gAusw by row and column, with row 0 and column 0 holding headers: Value gives amounts and
 * Data gives texts. Amounts go into the database as text with a decimal comma, and dates as
 * yyyyMMdd. Two tests build an AuswDataTable by hand to check its summing steps on their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mibelix.Banco.Auswertung;
using Mibelix.Banco.Charts.Classes;
using Mibelix.Banco.Charts.Controls;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Xunit;

namespace Mibelix.Auswertung.Tests
{
    /// <summary>
    /// The evaluations on a test database, as the wizard and the start page run them: Berechnung
    /// fills Global.gAusw, Global stores and reloads the parameters, StartAuswertung renews the start
    /// evaluation. Global is shared by the process, so all tests are in this one class.
    /// </summary>
    public class AuswertungTests : IDisposable
    {
        private readonly string mDir;
        private readonly Connection mDb;

        public AuswertungTests()
        {
            mDir = Path.Combine(Path.GetTempPath(), "MibelixAuswTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mDir);
            // Settings go to an options file inside the temp folder, so no other options file is
            // read or written.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, Path.Combine(mDir, "BanCoUser001.aop7"));
            // Admin rights for every test; one test parses a longer string that also carries an
            // account right.
            MibelixOption.ParseRights("Mibelix-BanCo-Rights:99@Admin");
            string f = Path.Combine(mDir, "HbDat001.alfdb7");
            // An empty file becomes the database, and the schema script is then run on it.
            File.WriteAllBytes(f, new byte[0]);
            mDb = new Connection(f, "");
            mDb.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HbLeer.sql")));
            // Global is static, so every part the evaluation uses is replaced here for each test.
            Global.gDB = mDb;
            Global.gAusw = new AuswData();
            Global.gChart = new UCBanco7Chart();
            Global.gfrmAusw = new MibelixAuswertung();
            Global.gModus = Global.eModus.modNormal;
            // sCurUserPath is set to a log file; the start-evaluation test reads its log lines
            // from there.
            Global.sCurUserPath = Path.Combine(mDir, "BanCo.log");
        }

        public void Dispose()
        {
            mDb.Close();
            // Deletion errors are ignored, so a file still in use does not fail a test that
            // already passed.
            try { Directory.Delete(mDir, true); } catch { }
        }

        private void Konto(int id, string name, string saldo)
        {
            // Nr equals the id, the currency is EUR and the balance is text with a decimal comma,
            // for example 1000,00.
            mDb.Execute("INSERT INTO Konten (ID, Nr, Kontoname, Kontowährung, Saldo) VALUES (" + id + ", " + id + ", '" + name + "', 'EUR', '" + saldo + "')");
        }

        private void Umsatz(int konto, DateTime datum, string betrag, string saldoNach = "", int kategorie = 0, string name = "N")
        {
            // All three dates of the booking come from datum. BuchungsID is that date plus 01, so
            // Split can give its parts the same id. saldoNach is the closing balance after the
            // booking and stays empty where a test does not need it.
            string d = MibelixProcs.ConvDate2HBCI(datum);
            mDb.Execute("INSERT INTO Umsätze (KontoID, Betrag, Name, VWZ, BuchungsID, BuchungsDatum, AuswDatum, SaldoVor, SaldoNach, Kategorie, EditStatus) VALUES (" +
                konto + ", '" + betrag + "', '" + name + "', 'V', '" + d + "01', '" + d + "', '" + d + "', '', '" + saldoNach + "', " + kategorie + ", 0)");
        }

        /// <summary>
        /// Marks the booking of that day as split and adds its parts.
        /// </summary>
        private void Split(DateTime datum, int kategorie, string name, params string[] teile)
        {
            string d = MibelixProcs.ConvDate2HBCI(datum);
            // EditStatus 2 marks every booking of that day as split.
            mDb.Execute("UPDATE Umsätze SET EditStatus = 2 WHERE BuchungsDatum = '" + d + "'");
            // Each part is stored for account 1 under the same date-plus-01 BuchungsID that Umsatz
            // gave the booking.
            foreach (string betrag in teile)
                mDb.Execute("INSERT INTO UmsZusatz (KontoID, BuchungsID, Betrag, Name, Kategorie, BuchungsDatum, AuswDatum) VALUES (1, '" + d + "01', '" + betrag + "', '" + name + "', " + kategorie + ", '" + d + "', '" + d + "')");
        }

        private static void Zeitraum(Global.eVariante v, int darstellung, DateTime von, DateTime bis)
        {
            // Reloads the accounts into Global, then sets variant, column grouping and range. In
            // the tests below, darstellung 1 gives months, 3 quarters and 52 weeks.
            Global.FillKonten();
            Global.gAusw.Variante = v;
            Global.gAusw.Darstellung = darstellung;
            Global.gAusw.dVon = von;
            Global.gAusw.dBis = bis;
        }

        /// <summary>
        /// Turns each row into its RowKey followed by the first iSpalten cells, joined by |, with
        /// amounts as numbers and texts trimmed. For example, RowKey 0, the text Ausgaben ohne Kat.
        /// and -7 give 0|Ausgaben ohne Kat.|-7.
        /// </summary>
        private static List<string> Zeilen(AuswDataTable t, int iSpalten)
        {
            List<string> l = new List<string>();
            for (int r = 0; r < t.Count; r++)
            {
                string s = t.mRows[r].RowKey.ToString();
                for (int c = 0; c < iSpalten; c++)
                    s += "|" + (t.mRows[r].Data(c).isBetrag ? t.mRows[r].Data(c).Betrag.ToString() : t.mRows[r].Data(c).Data.Trim());
                l.Add(s);
            }
            return l;
        }

        [Fact]
        public void EinAusSumsIncomeAndExpensePerMonthWithoutTransfers()
        {
            Konto(1, "Giro", "1000,00");
            Umsatz(1, new DateTime(2024, 1, 5), "100,00");
            Umsatz(1, new DateTime(2024, 1, 20), "-30,50");
            Umsatz(1, new DateTime(2024, 2, 10), "-20,00");
            // Category -2 marks this booking as a transfer, so its -300 appears in neither row.
            Umsatz(1, new DateTime(2024, 2, 11), "-300,00", "", -2);
            Zeitraum(Global.eVariante.EinAus, 1, new DateTime(2024, 1, 1), new DateTime(2024, 3, 31));

            Assert.True(Berechnung.DoAuswertung());

            AuswData a = Global.gAusw;
            // Row 1 is income and row 2 expenses. Columns 1 to 3 are January to March, and column
            // 4 is their total; March has no booking and gives 0.
            Assert.Equal(new[] { 100.0, 0, 0, 100 }, new[] { a.Value(1, 1), a.Value(1, 2), a.Value(1, 3), a.Value(1, 4) });
            Assert.Equal(new[] { -30.5, -20, 0, -50.5 }, new[] { a.Value(2, 1), a.Value(2, 2), a.Value(2, 3), a.Value(2, 4) });
            Assert.Equal("Summe", a.Data(3, 0));
            // The sum row nets the two totals: 100 - 50.5 = 49.5.
            Assert.Equal(49.5, a.Value(3, 4));
        }

        [Fact]
        public void EinDetailsOfAMonthListOnlyThatMonthsBookings()
        {
            Konto(1, "Giro", "0,00");
            Umsatz(1, new DateTime(2024, 1, 5), "100,00");
            Umsatz(1, new DateTime(2024, 2, 5), "40,00");
            Zeitraum(Global.eVariante.Ein, 1, new DateTime(2024, 1, 1), new DateTime(2024, 2, 29));

            Assert.True(Berechnung.DoAuswertung());

            // January's cell keeps the SQL of its bookings; run again, it must find the 5 January
            // booking only, not the February one.
            Assert.Equal(1, new RecordSet(Global.gAusw.cData.mRows[1].Data(1).SQL, mDb).RecordCount);
        }

        [Fact]
        public void EinCountsABookingInTheMonthOfItsEvaluationDate()
        {
            Konto(1, "Giro", "0,00");
            Umsatz(1, new DateTime(2024, 1, 31), "100,00");
            // AuswDatum moves to 1 February, while the booking date stays 31 January.
            mDb.Execute("UPDATE Umsätze SET AuswDatum = '20240201'");
            Zeitraum(Global.eVariante.Ein, 1, new DateTime(2024, 1, 1), new DateTime(2024, 2, 29));

            Assert.True(Berechnung.DoAuswertung());

            // So the 100 counts in February, column 2, and January stays 0.
            Assert.Equal(new[] { 0.0, 100 }, new[] { Global.gAusw.Value(1, 1), Global.gAusw.Value(1, 2) });
        }

        [Fact]
        public void AccountWithoutTheSumRightIsLeftOutOfTheSums()
        {
            // This rights string, together with RightSetKontoId, gives account id 2 the right
            // that, as this test checks, keeps its 5000 out of the income sum.
            MibelixOption.ParseRights("Mibelix-BanCo-Rights:99@Admin\t37040044/4711/=1");
            MibelixOption.RightSetKontoId(2, "37040044", "4711", "");
            Konto(1, "Giro", "0,00");
            Konto(2, "Chef", "0,00");
            Umsatz(1, new DateTime(2024, 1, 5), "100,00");
            Umsatz(2, new DateTime(2024, 1, 6), "5000,00");
            Zeitraum(Global.eVariante.Ein, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));

            Assert.True(Berechnung.DoAuswertung());

            // Only Giro's 100 is left.
            Assert.Equal(100.0, Global.gAusw.Value(1, 1));
        }

        [Fact]
        public void KontostandCarriesTheBalanceThroughMonthsWithoutBookings()
        {
            Konto(1, "Giro", "1050,00");
            Konto(2, "Spar", "777,00");
            // Giro closes at 1100 after January and at 1050 after March.
            Umsatz(1, new DateTime(2024, 1, 10), "100,00", "1100,00");
            Umsatz(1, new DateTime(2024, 3, 10), "-50,00", "1050,00");
            // Spar has no booking in the range: its account balance in every month
            Umsatz(2, new DateTime(2023, 6, 1), "200,00", "700,00");
            Zeitraum(Global.eVariante.Kontostand, 1, new DateTime(2024, 1, 1), new DateTime(2024, 3, 31));

            Assert.True(Berechnung.DoAuswertung());

            AuswData a = Global.gAusw;
            Assert.Equal("Giro", a.Data(1, 0));
            // February has no booking, so January's 1100 carries over.
            Assert.Equal(new[] { 1100.0, 1100, 1050 }, new[] { a.Value(1, 1), a.Value(1, 2), a.Value(1, 3) });
            Assert.Equal(new[] { 777.0, 777, 777 }, new[] { a.Value(2, 1), a.Value(2, 2), a.Value(2, 3) });
            Assert.Equal("Summe", a.Data(4, 0));
            // March total: 1050 + 777 = 1827.
            Assert.Equal(1827.0, a.Value(4, 3));
            Assert.Equal("Durchschnitt", a.Data(0, 4));
            // Giro's average in column 4: (1100 + 1100 + 1050) / 3 = 1083.33 to two places.
            Assert.Equal(1083.33, a.Value(1, 4));
        }

        [Fact]
        public void KontostandStartsFromTheClosingBalanceOfTheBookingBefore()
        {
            Konto(1, "Giro", "1100,00");
            // booked in December, evaluated in January; without opening balances
            Umsatz(1, new DateTime(2023, 12, 30), "50,00", "1000,00");
            // The evaluation date moves into January, so the December booking's closing balance of
            // 1000 is January's value.
            mDb.Execute("UPDATE Umsätze SET AuswDatum = '20240102'");
            Umsatz(1, new DateTime(2024, 2, 10), "100,00", "1100,00");
            Zeitraum(Global.eVariante.Kontostand, 1, new DateTime(2024, 1, 1), new DateTime(2024, 2, 29));

            Assert.True(Berechnung.DoAuswertung());

            // February then shows 1100, after the +100.
            Assert.Equal(new[] { 1000.0, 1100 }, new[] { Global.gAusw.Value(1, 1), Global.gAusw.Value(1, 2) });
        }

        [Fact]
        public void KategorieVergleichSubtotalsEveryGroupFromItsFirstRow()
        {
            Konto(1, "Giro", "0,00");
            // Tanken (2) has Auto (1) as its parent.
            mDb.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Auto', 0, 0), (2, 'Tanken', 1, 0)");
            Umsatz(1, new DateTime(2024, 1, 5), "-7,00", "", 0);
            Umsatz(1, new DateTime(2024, 1, 6), "-100,00", "", 1);
            Umsatz(1, new DateTime(2024, 1, 7), "-50,00", "", 2);
            Zeitraum(Global.eVariante.KategorieVergleich, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.AuswahlIDs = new List<int> { 0, -1, 1, 2 };

            Assert.True(Berechnung.DoAuswertung());

            List<string> z = Zeilen(Global.gAusw.cData, 2);
            // Rows read as RowKey|name|January. RowKey -5 rows are the group totals, and -4 is the
            // expense total: -7 + -100 + -50 = -157.
            Assert.Equal("0|Ausgaben ohne Kat.|-7", z[1]);
            Assert.Equal("-5|Gesamt|-7", z[2]);
            Assert.Equal("-5|Gesamt Auto|-150", z[6]);
            Assert.Equal("-4|Ausgaben|-157", z[8]);
        }

        [Fact]
        public void KategorieVergleichCountsASplitBookingOnlyByItsParts()
        {
            Konto(1, "Giro", "0,00");
            mDb.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Auto', 0, 0)");
            Umsatz(1, new DateTime(2024, 1, 5), "-10,00", "", 1);
            Umsatz(1, new DateTime(2024, 1, 10), "-100,00", "", 1);
            // The -100 booking of 10 January becomes split, with one part of -100 in category 1.
            Split(new DateTime(2024, 1, 10), 1, "N", "-100,00");
            Zeitraum(Global.eVariante.KategorieVergleich, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.AuswahlIDs = new List<int> { 1 };

            Assert.True(Berechnung.DoAuswertung());

            // -10 + -100 = -110: the split booking is counted once, through its part, and not as
            // -200.
            Assert.Equal(-110.0, Global.gAusw.Value(1, 1));
        }

        [Fact]
        public void ShareOfTheParentIsZeroForACategoryWithoutBookings()
        {
            AuswDataTable t = new AuswDataTable();
            AuswDataRow r = new AuswDataRow();
            r.Add(new AuswDataCell(0, "Kategorie", 0, false, true));
            r.Add(new AuswDataCell(1, "Januar", 0, false, true));
            // A header row, then Auto with -100 and Haus with 0 in January.
            t.Add(r);
            foreach (string s in new[] { "Auto", "Haus" })
            {
                r = new AuswDataRow();
                r.Add(new AuswDataCell(0, s, 0, false, true));
                r.Add(new AuswDataCell(1, "", s == "Auto" ? -100 : 0, true, false));
                t.Add(r);
            }
            // the steps of the category comparison with main-category sums
            t.SummeHorizontal();
            // SummeHorizontal adds a total column 2. The empty row and vertical sum follow, and
            // BerechneProzentSatzParent writes each row's share into column 3.
            t.AddEmptyRow();
            t.SummeVertical(-1, true, 1, false, true, 0);
            t.BerechneProzentSatzParent();

            // Auto holds the only amount and gets 100; Haus, with nothing booked, gets 0.
            Assert.Equal(100.0, t.mRows[1].Data(3).Betrag);
            Assert.Equal(0.0, t.mRows[2].Data(3).Betrag);
        }

        [Fact]
        public void ShareOfTheParentIsMeasuredAgainstTheParentsTotal()
        {
            AuswDataTable t = new AuswDataTable();
            AuswDataRow r = new AuswDataRow();
            r.Add(new AuswDataCell(0, "Kategorie", 0, false, true));
            r.Add(new AuswDataCell(1, "Januar", 0, false, true));
            t.Add(r);
            // Auto (ID 1) with its subcategories Tanken (ID 2) and Parken (ID 3)
            foreach (int id in new[] { 1, 2, 3 })
            {
                r = new AuswDataRow();
                r.Add(new AuswDataCell(0, "Kat" + id, 0, false, true));
                r.Add(new AuswDataCell(1, "", id == 2 ? -50 : id == 3 ? -150 : 0, true, false));
                // RowData carries the id. ParentID and Outlinelevel make Tanken and Parken
                // children of Auto, which has 0 of its own.
                r.RowData = id;
                r.ParentID = id == 1 ? 0 : 1;
                r.Outlinelevel = id == 1 ? 0 : 1;
                t.Add(r);
            }
            t.SummeHorizontal();
            t.AddEmptyRow();
            t.SummeVertical(-1, true, 1, false, true, 0);
            // Zwischensumme puts the children's sum into Auto's row, -50 + -150 = -200 in total
            // column 2.
            t.Zwischensumme();
            t.BerechneProzentSatzParent();

            Assert.Equal(-200.0, t.mRows[1].Data(2).Betrag);
            // Each child's share of Auto's -200: 50 / 200 = 25 and 150 / 200 = 75.
            Assert.Equal(25.0, t.mRows[2].Data(3).Betrag);
            Assert.Equal(75.0, t.mRows[3].Data(3).Betrag);
        }

        [Fact]
        public void ExpensesAreDrawnOrangeAndIncomeGreen()
        {
            Konto(1, "Giro", "0,00");
            Umsatz(1, new DateTime(2024, 1, 5), "100,00");
            Umsatz(1, new DateTime(2024, 1, 20), "-30,50");
            Zeitraum(Global.eVariante.EinAus, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));

            Assert.True(Berechnung.DoAuswertung());

            Assert.Equal("Ausgaben", Global.gAusw.Data(2, 0).Trim());
            // Row 2 is expenses and must be drawn orange; row 1, income, green.
            Assert.Equal(System.Drawing.Color.FromArgb(248, 88, 6).ToArgb(), clsAuswColor.GetSeriaColor(2, 0));
            Assert.Equal(System.Drawing.Color.FromArgb(21, 211, 21).ToArgb(), clsAuswColor.GetSeriaColor(1, 0));
        }

        [Fact]
        public void KategorieUmsaetzeListsEachBookingWithItsNoteAndSumsTheCategory()
        {
            Konto(1, "Giro", "0,00");
            mDb.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (2, 'Tanken', 0, 0)");
            Umsatz(1, new DateTime(2024, 1, 10), "-50,00", "", 2, "Tankstelle");
            Umsatz(1, new DateTime(2024, 1, 20), "-30,00", "", 2, "Tankstelle");
            // Only the 20 January booking gets a note.
            mDb.Execute("UPDATE Umsätze SET Notiz = 'Urlaub' WHERE BuchungsDatum = '20240120'");
            Zeitraum(Global.eVariante.KategorieUmsätze, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.AuswahlIDs = new List<int> { 2 };
            // With Notizen true, the Notizen column is added, giving six columns after RowKey.
            Global.gAusw.Notizen = true;

            Assert.True(Berechnung.DoAuswertung());

            List<string> z = Zeilen(Global.gAusw.cData, 6);
            Assert.Equal("0|Kategorie|Buchung|Name|Verwendungszweck|Notizen|Betrag", z[0]);
            // The 20 January booking is in row 2, after the one from 10 January. The sum row -4
            // has 0 in its text columns and -50 + -30 = -80.
            Assert.Equal("2|Tanken|20.01.2024|Tankstelle|V|Urlaub|-30", z[2]);
            Assert.Equal("-4|Summe|0|0|0|0|-80", z[3]);
        }

        [Fact]
        public void KategorieUmsaetzeListsEverySplitPartOfTheCategory()
        {
            Konto(1, "Giro", "0,00");
            mDb.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Auto', 0, 0)");
            Umsatz(1, new DateTime(2024, 1, 10), "-100,00", "", 0);
            // The booking has no category of its own; its two parts of -60 and -40 are in category
            // 1.
            Split(new DateTime(2024, 1, 10), 1, "N", "-60,00", "-40,00");
            Zeitraum(Global.eVariante.KategorieUmsätze, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.AuswahlIDs = new List<int> { 1 };

            Assert.True(Berechnung.DoAuswertung());

            // The sum across the parts is -60 + -40 = -100.
            Assert.Equal("-4|Summe|0|0|0|-100", Zeilen(Global.gAusw.cData, 5)[4]);
        }

        [Fact]
        public void KategorieUmsaetzeListsTheSplitExpensesBesideTheBookings()
        {
            Konto(1, "Giro", "0,00");
            mDb.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Auto', 0, 0)");
            Umsatz(1, new DateTime(2024, 1, 5), "-10,00", "", 1);
            Umsatz(1, new DateTime(2024, 1, 10), "-100,00", "", 0);
            // One category 1 booking of -10 plus one split part of -60 from a booking without a
            // category.
            Split(new DateTime(2024, 1, 10), 1, "N", "-60,00");
            Zeitraum(Global.eVariante.KategorieUmsätze, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.AuswahlIDs = new List<int> { 1 };

            Assert.True(Berechnung.DoAuswertung());

            // -10 + -60 = -70; the uncategorised -100 booking itself adds nothing.
            Assert.Equal("-4|Summe|0|0|0|-70", Zeilen(Global.gAusw.cData, 5)[3]);
        }

        [Fact]
        public void EmpfaengerVergleichKeepsTheBookingsBesideASplitOne()
        {
            Konto(1, "Giro", "0,00");
            Umsatz(1, new DateTime(2024, 1, 5), "-100,00", "", 0, "Bäcker");
            Umsatz(1, new DateTime(2024, 1, 10), "-10,00", "", 0, "Bäcker");
            // Only the 5 January booking is split, into -60 and -40. The 10 January one stays
            // whole, so -100 + -10 = -110.
            Split(new DateTime(2024, 1, 5), 0, "Bäcker", "-60,00", "-40,00");
            Zeitraum(Global.eVariante.EmpfängerVergleich, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.AuswahlNamen = new List<string> { "Bäcker" };

            Assert.True(Berechnung.DoAuswertung());

            Assert.Equal(-110.0, Global.gAusw.Value(1, 1));
        }

        [Fact]
        public void WeeklyComparisonCountsTheShortFirstAndLastWeek()
        {
            Konto(1, "Giro", "0,00");
            Umsatz(1, new DateTime(2024, 2, 1), "-10,00", "", 0, "Bäcker");
            Umsatz(1, new DateTime(2024, 2, 13), "-20,00", "", 0, "Bäcker");
            // Thursday to the Tuesday two weeks on: 1.-4.2., 5.-11.2., 12.-13.2.
            Zeitraum(Global.eVariante.EmpfängerVergleich, 52, new DateTime(2024, 2, 1), new DateTime(2024, 2, 13));
            Global.gAusw.AuswahlNamen = new List<string> { "Bäcker" };

            Assert.True(Berechnung.DoAuswertung());

            // Column 3 is headed by calendar week 7, the week that holds 12 February.
            Assert.Equal("KW 7 - 24", Global.gAusw.Data(0, 3));
            // -10 in the short first week, nothing in the full middle week, -20 in the short last
            // week.
            Assert.Equal(new[] { -10.0, 0, -20 }, new[] { Global.gAusw.Value(1, 1), Global.gAusw.Value(1, 2), Global.gAusw.Value(1, 3) });
        }

        [Fact]
        public void EmpfaengerUmsaetzeShowsTheCategoryOfEachBooking()
        {
            Konto(1, "Giro", "0,00");
            mDb.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (9, 'Miete', 0, 0)");
            Umsatz(1, new DateTime(2024, 1, 3), "-700,00", "", 9, "Vermieter");
            Zeitraum(Global.eVariante.EmpfängerUmsätze, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.AuswahlNamen = new List<string> { "Vermieter" };

            Assert.True(Berechnung.DoAuswertung());

            // The row shows the category name Miete, found through the booking's Kategorie 9,
            // before date, name, purpose and amount.
            Assert.Equal("1|Miete|03.01.2024|Vermieter|V|-700", Zeilen(Global.gAusw.cData, 5)[1]);
        }

        [Fact]
        public void QuarterFromMidMonthCountsEachBookingInOneColumn()
        {
            Konto(1, "Giro", "0,00");
            Umsatz(1, new DateTime(2024, 5, 10), "100,00");
            // Quarter columns from 15 February to 31 August, with column 4 as the total.
            Zeitraum(Global.eVariante.EinAus, 3, new DateTime(2024, 2, 15), new DateTime(2024, 8, 31));

            Assert.True(Berechnung.DoAuswertung());

            // The 10 May booking counts in column 2 only, and once in the total.
            Assert.Equal(new[] { 0.0, 100, 0, 100 }, new[] { Global.gAusw.Value(1, 1), Global.gAusw.Value(1, 2), Global.gAusw.Value(1, 3), Global.gAusw.Value(1, 4) });
        }

        [Fact]
        public void NewEvaluationIsAddedBesideTheSavedOnes()
        {
            Konto(1, "Giro", "0,00");
            Umsatz(1, new DateTime(2024, 1, 5), "100,00");
            // Two saved rows exist already: a start evaluation of Typ 2, and a Typ 1 evaluation
            // with ID 2.
            mDb.Execute("INSERT INTO Daten (ID, Typ, Titel) VALUES (1, 2, 'Start Auswertung'), (2, 1, 'Alt')");
            Zeitraum(Global.eVariante.EinAus, 1, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Global.gAusw.Name = "Neu";
            Assert.True(Berechnung.DoAuswertung());

            // Saving adds a row with the next ID, 3, and Typ 1, and leaves both existing rows as
            // they were.
            Global.SaveAuswertung();

            RecordSet rs = new RecordSet("SELECT * FROM Daten WHERE Typ = 1 AND Titel = 'Neu' AND ID = 3", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal(2, new RecordSet("SELECT * FROM Daten WHERE Titel <> 'Neu'", mDb).RecordCount);
        }

        [Fact]
        public void SavedEvaluationLoadsItsParametersAndGivesTheSameTable()
        {
            Konto(1, "Giro", "0,00");
            Konto(2, "Kasse", "0,00");
            Konto(3, "Spar", "0,00");
            Umsatz(1, new DateTime(2024, 3, 2), "-40,00");
            Umsatz(2, new DateTime(2024, 4, 9), "-12,00");
            Umsatz(3, new DateTime(2024, 4, 20), "-99,00");
            Global.gKonten = new MibelixKonten();
            Global.gKonten.Fill(mDb);
            Global.gAusw.Variante = Global.eVariante.Aus;
            Global.gAusw.Name = "Ausgaben Giro und Kasse";
            // KontoID 0 together with KontoSet picks several accounts, Giro and Kasse, so Spar's
            // -99 stays out.
            Global.gAusw.KontoID = 0;
            Global.gAusw.KontoSet(new clsKonto { KontoID = 1, Kontoname = "Giro" });
            Global.gAusw.KontoSet(new clsKonto { KontoID = 2, Kontoname = "Kasse" });
            Global.gAusw.EinzelKto = true;
            Global.gAusw.Darstellung = 3;
            Global.gAusw.dVon = new DateTime(2024, 1, 1);
            Global.gAusw.dBis = new DateTime(2024, 6, 30);
            Global.gAusw.Bereich = "01.01.2024 - 30.06.2024";
            Global.gAusw.BisString = "1";
            Assert.True(Berechnung.DoAuswertung());
            // Every column of the table before saving, to compare with the run after reloading.
            List<string> vorher = Zeilen(Global.gAusw.cData, Global.gAusw.cData.Columns);

            Global.SaveAuswertung();
            RecordSet rs = new RecordSet("SELECT * FROM Daten", mDb);
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal(1, rs.GetLong("Typ"));
            // The test expects Kasse's booking date of 9 April here, although Spar has a later
            // booking on 20 April.
            Assert.Equal("20240409", rs.GetValue("Datum"));
            // A new AuswData, so every parameter checked below must come from the stored Daten
            // text.
            Global.gAusw = new AuswData();
            Global.FillParameters(rs.GetValue("Daten"));

            AuswData a = Global.gAusw;
            Assert.Equal("Ausgaben Giro und Kasse", a.Name);
            Assert.Equal(Global.eVariante.Aus, a.Variante);
            Assert.Equal(new[] { 1, 2 }, a.Konten.ConvertAll(k => k.KontoID));
            Assert.True(a.EinzelKto);
            Assert.Equal(new DateTime(2024, 6, 30), a.dBis);
            Assert.True(Berechnung.DoAuswertung());
            Assert.Equal(vorher, Zeilen(a.cData, a.cData.Columns));
            // -40 from Giro plus -12 from Kasse gives -52.
            Assert.Equal(-52.0, a.Value(4, 3));
        }

        private void StartDaten()
        {
            Konto(1, "Giro", "500,00");
            Konto(2, "Spar", "1000,00");
            DateTime m = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Giro gets a booking of 10 on the first day of each of the last 14 months, the
            // current month included, with closing balances from 500 back to 370; Spar gets none.
            for (int i = 0; i < 14; i++)
                Umsatz(1, m.AddMonths(-i), "10,00", (500 - 10 * i) + ",00");
        }

        [Fact]
        public void StartEvaluationIsSavedAndRenewedWithTheSameBalances()
        {
            StartDaten();
            Assert.True(StartAuswertung.ShowStartAuswertung(Global.gChart));
            List<string> erst = Zeilen(Global.gAusw.cData, 13);
            // Twelve month columns end with the current month at 500, going back 10 a month to
            // 390.
            Assert.Equal("0|Giro|390|400|410|420|430|440|450|460|470|480|490|500", erst[1]);

            // A new AuswData and a new chart, so the second call cannot reuse state from the first
            // and must renew the saved start evaluation.
            Global.gAusw = new AuswData();
            UCBanco7Chart chart = new UCBanco7Chart();
            Global.gChart = chart;
            Assert.True(StartAuswertung.ShowStartAuswertung(chart));

            Assert.Contains("RenewStartAuswertung End", File.ReadAllText(Global.sCurUserPath));
            Assert.Equal(erst, Zeilen(Global.gAusw.cData, 13));
            // the start page draws only the total
            DataItemBancoSeria s = Assert.Single(chart.Data.Serien);
            Assert.Equal("Summe", s.Text.Trim());
            // Point 11 is the current month: Giro's 500 plus Spar's 1000.
            Assert.Equal(1500.0, s.Points[11].YValues[0]);
            RecordSet rs = new RecordSet("SELECT * FROM Daten WHERE Typ = 2", mDb);
            // Renewing the start evaluation does not add a second Typ 2 row.
            Assert.Equal(1, rs.RecordCount);
        }

        [Fact]
        public void StartEvaluationIsCalculatedAgainWhenAnAccountWasAdded()
        {
            StartDaten();
            Assert.True(StartAuswertung.ShowStartAuswertung(Global.gChart));
            // An account added after the first run must make the next call calculate again.
            Konto(3, "Tagesgeld", "250,00");

            Global.gAusw = new AuswData();
            Assert.True(StartAuswertung.ShowStartAuswertung(Global.gChart));

            AuswData a = Global.gAusw;
            Assert.Equal("Tagesgeld", a.Data(3, 0));
            // The range starts 11 months before the current month, giving 12 month columns.
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-11), a.dVon);
            // The current month's total in column 12: 500 + 1000 + 250 = 1750.
            Assert.Equal(1750.0, a.Value(5, 12));
            RecordSet rs = new RecordSet("SELECT * FROM Daten WHERE Typ = 2", mDb);
            Assert.Equal(1, rs.RecordCount);
            // The stored parameters now name the new account.
            Assert.Contains("Tagesgeld", rs.GetValue("Daten"));
        }
    }
}
