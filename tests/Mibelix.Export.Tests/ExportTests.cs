/*
 * Drives the static Export engine the way the wizard pages call it. Each test opens the sample
 * database through TestDb.Neu, sets only the Global fields it varies, calls DoExport or
 * DoGespExport, and reads the written file back. gsInfo is passed as the assertion message, so a
 * failed export shows its reason. The shared Collection name keeps all three classes from running
 * in parallel, since they all write the static Global.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mibelix.Banco.Db;
using Mibelix.Banco.Export;
using Mibelix.Banco.Option;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Utility;
using Xunit;

namespace Mibelix.Banco.Export.Tests
{
    /// <summary>
    /// Die Export-Engine von 022 (statische Klasse Export mit dem Zustand in Global), so wie die
    /// Seiten des Assistenten sie aufrufen. Global ist statisch: die Tests laufen nacheinander.
    /// </summary>
    [Collection("Global")]
    public class UmsatzExportTests
    {
        [Fact]
        public void Csv_GewaehlteFelderUndTrennzeichen()
        {
            Connection c = TestDb.Neu();
            // The order in gFelder fixes the column order; the header row uses the field names,
            // and the category column holds the full path, for example Auto:Tanken.
            Global.gFelder = new List<int> { Constants.EX_UM_BDT, Constants.EX_UM_BET, Constants.EX_UM_NA1, Constants.EX_UM_KNA, Constants.EX_UM_ASB };
            Global.gTrennzeichen = "\t";

            // The expected message counts the bookings written, here 2.
            Assert.True(Export.DoExport(), Global.gsInfo);
            Assert.Equal("Es wurden 2 Umsätze exportiert.", Global.gsInfo);
            Assert.Equal(new[] {
                "Buchungsdatum\tBetrag\tName 1\tKategorie-Name\tAnzahl Splittbuchungen",
                "12.03.2024\t-45,10\tTankstelle Nord\tAuto:Tanken\t2",
                "28.03.2024\t2500,00\tArbeitgeber AG\tGehalt\t0" }, TestDb.Zeilen(Global.gDateiname));
            c.Close();
        }

        [Fact]
        public void Csv_HochkommaUndTrennzeichenImWert()
        {
            Connection c = TestDb.Neu();
            Global.gFelder = new List<int> { Constants.EX_UM_VWZ, Constants.EX_UM_BTX };
            Global.gbUeberschrift = false;
            c.Execute("UPDATE Umsätze SET Buchungstext = 'Karte; \"PIN\"' WHERE ID = 1");

            Assert.True(Export.DoExport(), Global.gsInfo);
            // Without quoting, the semicolon inside the value is replaced by a space, so it cannot
            // split the field, and the quotes stay as they are.
            Assert.Equal("Tanken 12.03. Karte 1;Karte  \"PIN\"", TestDb.Zeilen(Global.gDateiname)[0]);

            Global.gbHochkomma = true;
            Assert.True(Export.DoExport(), Global.gsInfo);
            // With gbHochkomma every field is quoted and inner quotes are doubled, so the
            // semicolon can stay.
            Assert.Equal("\"Tanken 12.03. Karte 1\";\"Karte; \"\"PIN\"\"\"", TestDb.Zeilen(Global.gDateiname)[0]);
            c.Close();
        }

        [Fact]
        public void Bereich_EinzelneUmsaetzeUndZeitraum()
        {
            Connection c = TestDb.Neu();
            Global.gFelder = new List<int> { Constants.EX_UM_BID };
            Global.gbUeberschrift = false;

            // Aufruf mit BuchungsID und Konto (Hauptmaske: gbUms), die Kontenauswahl gilt dann nicht
            Global.gbUms = true;
            Global.gUmsID = "B2";
            Global.gKontoID = 7;
            Global.gKontoIDs = new List<int> { 8 };
            // Only booking B2 is written, even though gKontoIDs names account 8.
            Assert.True(Export.DoExport(), Global.gsInfo);
            Assert.Equal(new[] { "B2" }, TestDb.Zeilen(Global.gDateiname));

            Global.gbUms = false;
            Global.gKontoIDs = new List<int> { 7, 8 };
            Global.gBereich = Global.eBereich.Zeitraum;
            Global.gVon = new DateTime(2024, 3, 1);
            Global.gBis = new DateTime(2024, 3, 12);
            // Zeitraum includes both ends: B1, booked on 12.03., lies in 1.3. to 12.3., and
            // bookings of both accounts come out together as B1, B4.
            Assert.True(Export.DoExport(), Global.gsInfo);
            Assert.Equal(new[] { "B1", "B4" }, TestDb.Zeilen(Global.gDateiname));
            c.Close();
        }

        [Fact]
        public void MT940_LiestParserZurueck()
        {
            Connection c = TestDb.Neu();
            Global.gFormat = Global.eFormat.MT940;
            Global.gKontoIDs = new List<int> { 7, 8 };
            Global.gDateiname = TestDb.Datei(".sta");
            // The old content must not survive; the test later expects the file to start with
            // :20:Giro.
            File.WriteAllText(Global.gDateiname, "alter Inhalt\r\n");

            Assert.True(Export.DoExport(), Global.gsInfo);
            // 027's writer ends lines with Environment.NewLine (CRLF on Windows, LF under Mono);
            // its parser reads CRLF.
            string sMT940 = File.ReadAllText(Global.gDateiname).Replace("\r\n", "\n").Replace("\n", "\r\n");
            // Turning every CRLF into LF first, and then every LF into CRLF, gives CRLF endings
            // without doubling any, whichever ending the writer used.
            MibelixMT940 mt = new MibelixMT940(sMT940);
            // Three bookings over both accounts; each amount is parsed back with BetragWert and
            // compared to two decimals.
            Assert.Equal(3, mt.Count);
            Assert.Equal("20240312", mt.Umsaetze[0].Buchungsdatum);
            Assert.Equal(-45.10, Mibelix.Banco.Procs.MibelixProcs.BetragWert(mt.Umsaetze[0].Betrag.Betrag), 2);
            Assert.Equal("20240328", mt.Umsaetze[1].Buchungsdatum);
            Assert.Equal(100.0, Mibelix.Banco.Procs.MibelixProcs.BetragWert(mt.Umsaetze[2].Betrag.Betrag), 2);
            Assert.StartsWith(":20:Giro", sMT940);
            c.Close();
        }

        [Fact]
        public void CAMT_MehrereKontenInEigenenDateien()
        {
            Connection c = TestDb.Neu();
            Global.gFormat = Global.eFormat.CAMT;
            Global.gKontoIDs = new List<int> { 7, 8 };
            string sDatei = TestDb.Datei(".xml");
            Global.gDateiname = sDatei;

            Assert.True(Export.DoExport(), Global.gsInfo);
            // With several accounts, each account gets its own file, named after the chosen file
            // plus an underscore and the account number; the chosen file itself is not left
            // behind.
            string sBasis = Path.Combine(Path.GetDirectoryName(sDatei), Path.GetFileNameWithoutExtension(sDatei));
            MibelixCAMT giro = new MibelixCAMT();
            Assert.True(giro.doParseCAMTFromFile(sBasis + "_532013000.xml"));
            Assert.Equal(2, giro.Count);
            MibelixCAMT spar = new MibelixCAMT();
            Assert.True(spar.doParseCAMTFromFile(sBasis + "_1234567.xml"));
            Assert.Equal(1, spar.Count);
            Assert.False(File.Exists(sDatei));
            c.Close();
        }

        [Fact]
        public void QIF_OFX_DATEV_Umsaetze()
        {
            Connection c = TestDb.Neu();
            Global.gFormat = Global.eFormat.QIF;
            // gbQIFMM writes dates month first, so 12 March 2024 becomes D03/12/2024; QIF booking
            // amounts use a decimal point.
            Global.gbQIFMM = true;
            Assert.True(Export.DoExport(), Global.gsInfo);
            string[] qif = TestDb.Zeilen(Global.gDateiname);
            Assert.Equal(new[] { "!Account", "NGiro", "TBank", "^", "!Type:Bank", "D03/12/2024", "T-45.10", "PTankstelle Nord GmbH",
                "MTanken 12.03. Karte 1", "LAuto:Tanken", "^" }, qif.Take(11).ToArray());

            Global.gFormat = Global.eFormat.OFX;
            Assert.True(Export.DoExport(), Global.gsInfo);
            string ofx = File.ReadAllText(Global.gDateiname);
            Assert.Contains("<BANKID>37040044<ACCTID>532013000", ofx);
            Assert.Contains("<TRNTYPE>DEBIT<DTPOSTED>20240312<TRNAMT>-45.10<FITID>B1", ofx);
            // OFX packs tags without line breaks inside a record; the ledger balance 3454.90 is
            // dated 20240328, and the file ends with CRLF.
            Assert.Contains("<LEDGERBAL><BALAMT>3454.90<DTASOF>20240328</LEDGERBAL>", ofx);
            Assert.EndsWith("</BANKMSGSRSV1>\r\n</OFX>\r\n", ofx);

            Global.gFormat = Global.eFormat.DATEV;
            Assert.True(Export.DoExport(), Global.gsInfo);
            string[] datev = TestDb.Zeilen(Global.gDateiname);
            Assert.Equal(3, datev.Length);
            // DATEV gives a header plus one line per booking. The amount has no sign, with H for
            // the debit -45,10 and S for the credit 2500,00, and 1203 carries the booking date
            // 12.03.
            Assert.Equal("\"45,10\";\"H\";\"EUR\";\"532013000\";\"2\";\"1203\";\"B1\";\"Tankstelle Nord GmbH\"", datev[1]);
            Assert.StartsWith("\"2500,00\";\"S\"", datev[2]);
            c.Close();
        }
    }

    [Collection("Global")]
    public class WeitereExportTests
    {
        [Fact]
        public void QIF_Empfaenger()
        {
            Connection c = TestDb.Neu();
            Global.gExport = Global.eExport.Empfänger;
            Global.gFormat = Global.eFormat.QIF;

            Assert.True(Export.DoExport(), Global.gsInfo);
            // Recipients are written as a memorized list; unlike the booking export, the amount
            // keeps its comma.
            Assert.Equal(new[] { "!Type:Memorized", "KP", "T12,50", "PMüller Hans", "MMiete", "AHauptstr. 1", "A12345 Berlin", "^" },
                TestDb.Zeilen(Global.gDateiname));
            c.Close();
        }

        [Fact]
        public void Csv_EmpfaengerMandatUndKategorien()
        {
            Connection c = TestDb.Neu();
            Global.gExport = Global.eExport.Empfänger;
            Global.gFelder = new List<int> { Constants.EX_EM_NA1, Constants.EX_EM_NA2, Constants.EX_EM_MRF, Constants.EX_EM_DOS, Constants.EX_EM_SEQ };
            // gbConvertUmlaute turns Müller into Mueller; index 1 skips the header row.
            Global.gbConvertUmlaute = true;
            Assert.True(Export.DoExport(), Global.gsInfo);
            Assert.Equal("Mueller;Hans;M-1;01.01.2024;RCUR", TestDb.Zeilen(Global.gDateiname)[1]);

            Global.gExport = Global.eExport.Kategorien;
            Global.gFelder = new List<int>();
            // An empty gFelder still gives the category columns: Einnahmen as Ja or Nein, then the
            // full category path.
            Assert.True(Export.DoExport(), Global.gsInfo);
            Assert.Equal(new[] { "Einnahmen;Kategorie", "Nein;Auto", "Nein;Auto:Tanken", "Ja;Gehalt" }, TestDb.Zeilen(Global.gDateiname));
            c.Close();
        }

        [Fact]
        public void TANListe_JeBank()
        {
            Connection c = TestDb.Neu();
            Global.gExport = Global.eExport.TANListe;
            Assert.True(Export.DoExport(), Global.gsInfo);
            // Each bank gets one bracketed section, followed by its numbered TANs.
            Assert.Equal(new[] { "[Testbank]", "001 123456", "002 234567" }, TestDb.Zeilen(Global.gDateiname));
            c.Close();
        }

        [Fact]
        public void ADB_KontoAlsDatenbank()
        {
            Connection c = TestDb.Neu();
            string sAlt = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PROGPATH);
            try
            {
                // PROGPATH is a process-wide option, so it is pointed at the test output folder
                // only for this export and restored in finally.
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.PROGPATH, AppDomain.CurrentDomain.BaseDirectory);
                Global.gExport = Global.eExport.ADO;
                Global.gKonten = null;
                Global.gDateiname = TestDb.Datei(".adb");
                Assert.True(Export.DoExport(), Global.gsInfo);
            }
            finally
            {
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.PROGPATH, sAlt);
            }
            // The test expects the ADB file to hold only account 7 with its bank 3, its bookings
            // B1 to B3, two UmsZusatz rows and all three categories.
            Connection adb = new Connection(Global.gDateiname, "");
            Assert.Equal(new[] { "7" }, Werte(adb, "SELECT ID FROM Konten"));
            Assert.Equal(new[] { "3" }, Werte(adb, "SELECT ID FROM BankDaten"));
            Assert.Equal(new[] { "B1", "B2", "B3" }, Werte(adb, "SELECT BuchungsID FROM Umsätze ORDER BY ID"));
            Assert.Equal(2, Werte(adb, "SELECT ID FROM UmsZusatz").Length);
            Assert.Equal(3, Werte(adb, "SELECT ID FROM Kategorien").Length);
            adb.Close();
            c.Close();
        }

        private static string[] Werte(Connection db, string sql)
        {
            List<string> l = new List<string>();
            RecordSet rs = new RecordSet(sql, db);
            // Collects column 0 of every row as text, in query order, then closes the record set.
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext()) l.Add(rs.GetField(0));
            rs.Close();
            return l.ToArray();
        }
    }

    [Collection("Global")]
    public class GespeicherteExportTests
    {
        [Fact]
        public void GespeicherterExport_ErgibtDieselbeDatei()
        {
            Connection c = TestDb.Neu();
            Global.gFelder = new List<int> { Constants.EX_UM_BID, Constants.EX_UM_BET, Constants.EX_UM_VW2 };
            Global.gTrennzeichen = "\t";
            Global.gbHochkomma = true;
            Global.gKontoIDs = new List<int> { 7, 8 };
            Global.gBereich = Global.eBereich.Zeitraum;
            Global.gVon = new DateTime(2024, 3, 10);
            Global.gBis = new DateTime(2024, 3, 31);
            // gDateiname is not set here; the path left by TestDb.Neu is kept, so the replayed
            // export writes to the same file.
            string sDatei = Global.gDateiname;
            Assert.True(Export.DoExport(), Global.gsInfo);
            string sErst = File.ReadAllText(sDatei);
            // SaveExport stores the current Global settings under a name and returns the ID used
            // to replay them.
            int id = Export.SaveExport("Monatsexport");

            // The first file is deleted and every setting used above is changed, so equal output
            // shows that DoGespExport(id) restored all of them from the saved record.
            File.Delete(sDatei);
            Global.gFelder = new List<int>();
            Global.gTrennzeichen = ";";
            Global.gbHochkomma = false;
            Global.gKontoIDs = new List<int>();
            Global.gBereich = Global.eBereich.Alle;
            Global.gFormat = Global.eFormat.QIF;
            Global.gExport = Global.eExport.Kategorien;
            Global.gDateiname = "";
            Global.gGespID = 0;

            Assert.True(Export.DoGespExport(id), Global.gsInfo);
            Assert.Equal(sErst, File.ReadAllText(sDatei));
            Assert.Equal("Monatsexport", Export.GetExporte().Single().Name);
            c.Close();
        }

        /// <summary>
        /// Die Hauptmaske sucht den automatischen Export mit Typ dEX oder dPH, den Sofort-Export mit
        /// dAE oder dPH (alfexport.xaml.cs); SetAutoExport muss die Sätze so kennzeichnen.
        /// </summary>
        [Fact]
        public void AutoExport_TypenWieDieHauptmaskeSieSucht()
        {
            Connection c = TestDb.Neu();
            int a = Export.SaveExport("A");
            // gGespID is reset so that B is saved as a second export instead of replacing A;
            // GetExporte later counts two.
            Global.gGespID = 0;
            int b = Export.SaveExport("B");

            // With the same export for both modes, each search finds only a.
            Export.SetAutoExport(a, a);
            Assert.Equal(new[] { a }, Suche(MibelixDaten.eTyp.dEX));
            Assert.Equal(new[] { a }, Suche(MibelixDaten.eTyp.dAE));

            // With different IDs each mode finds its own export, and GetExporte reports the modes
            // Automatisch and Sofort.
            Export.SetAutoExport(a, b);
            Assert.Equal(new[] { a }, Suche(MibelixDaten.eTyp.dEX));
            Assert.Equal(new[] { b }, Suche(MibelixDaten.eTyp.dAE));
            Assert.Equal(new[] { "Automatisch", "Sofort" }, Export.GetExporte().Select(x => x.Modus).ToArray());

            // Zero for both removes the automatic marks but keeps both saved exports.
            Export.SetAutoExport(0, 0);
            Assert.Empty(Suche(MibelixDaten.eTyp.dEX));
            Assert.Equal(2, Export.GetExporte().Count);
            c.Close();
        }

        private static int[] Suche(MibelixDaten.eTyp typ)
        {
            List<int> l = new List<int>();
            // Reads through Global.gDB, the connection the engine writes to; rows of type dPH
            // match either search, so one export can serve both modes.
            RecordSet rs = new RecordSet("Select * from Daten where Typ = " + ((int)typ).ToString() + " or Typ = " + ((int)MibelixDaten.eTyp.dPH).ToString(), Global.gDB);
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext()) l.Add(rs.GetLong("ID"));
            rs.Close();
            return l.ToArray();
        }
    }
}
