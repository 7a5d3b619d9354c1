/*
 * Exercises the Mibelix WPF controls against three sources of input: the clipboard, a PDF written
 * with iTextSharp, and an empty database built for each test. The e-payment tests put invoice text
 * on the clipboard, or into a PDF that the next open-file dialog returns, and then check the
 * fields MibelixEPay fills. They share the Rechnung lines and the AssertRechnung checks. The
 * creditor-ID, SEPA sequence and Entry tests insert rows with SQL into a database from NeueDb,
 * read them through the control classes and close the connection at the end.
 */
using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using Mibelix.Banco.WpfControls;
using Xunit;

namespace Mibelix.WpfControls.Tests
{
    public class WpfControlsTests
    {
        /// <summary>
        /// Gives each test its own database: a zero-byte file under a fresh name in the temp
        /// folder, filled with the tables of the HbLeer.sql script next to the test assembly, so
        /// rows inserted by one test never reach another.
        /// </summary>
        static Connection NeueDb()
        {
            string f = Path.Combine(Path.GetTempPath(), "mibelix_" + Guid.NewGuid().ToString("N") + ".alfdb7");
            File.WriteAllBytes(f, new byte[0]);
            Connection c = new Connection(f, "");
            c.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HbLeer.sql")));
            return c;
        }

        /// <summary>
        /// One invoice used by both the clipboard test and the PDF test, so both routes must yield
        /// the same fields; its two amounts, 100,00 and 119,00, let AssertRechnung check which one
        /// is preselected.
        /// </summary>
        static readonly string[] Rechnung = {
            "Bürobedarf Müller GmbH",
            "Rechnung",
            "Kundennummer: 10815",
            "Rechnungsnummer: RE-2024-117",
            "Summe: 100,00 EUR",
            "Gesamtbetrag: 119,00 EUR",
            "Zahlungsempfänger: Bürobedarf Müller GmbH",
            "IBAN: DE89 3704 0044 0532 0130 00",
            "BIC: COBADEFFXXX" };

        /// <summary>
        /// Expects name, IBAN and BIC without their labels, and as payment reference the customer
        /// number and invoice number lines joined by CRLF with their labels kept, while the amount
        /// lines stay out of the reference.
        /// </summary>
        static void AssertRechnung(MibelixEPay epay)
        {
            Assert.Equal("Bürobedarf Müller GmbH", epay.cboEmpf.Text);
            Assert.Equal("DE89 3704 0044 0532 0130 00", epay.cboIBAN.Text);
            Assert.Equal("COBADEFFXXX", epay.cboBIC.Text);
            // the largest amount is offered first
            Assert.Equal("119,00", epay.cboBetrag.Text);
            Assert.Contains("100,00", epay.cboBetrag.Items);
            Assert.Equal("Kundennummer: 10815\r\nRechnungsnummer: RE-2024-117", epay.txtVWZ.Text);
        }

        [Fact]
        public void EPay_ZwischenablageLiefertZahlungsdaten()
        {
            // The lines are joined by CRLF, as a copied text would be; ScanAutoEPay returns true
            // once it has found payment data.
            System.Windows.Clipboard.SetText(string.Join("\r\n", Rechnung));
            MibelixEPay epay = new MibelixEPay();
            Assert.True(epay.ScanAutoEPay());
            AssertRechnung(epay);
        }

        [Fact]
        public void EPay_PdfRechnungUeberPdfExtractor()
        {
            string pdf = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            using (FileStream stream = new FileStream(pdf, FileMode.Create))
            {
                Document doc = new Document();
                PdfWriter.GetInstance(doc, stream);
                doc.Open();
                foreach (string zeile in Rechnung)
                    doc.Add(new Paragraph(zeile));
                doc.Close();
            }
            // Emptying the clipboard makes sure the fields can come only from the PDF and not from
            // text an earlier test left there.
            System.Windows.Clipboard.SetText("");
            // The path is handed to the next file dialog, so clicking btnPdfReplace reads this PDF
            // without user input.
            Microsoft.Win32.OpenFileDialog.NextFile = pdf;
            MibelixEPay epay = new MibelixEPay();
            epay.btnPdfReplace.PerformClick();
            AssertRechnung(epay);
            File.Delete(pdf);
        }

        /// <summary>
        /// A copied eBay page glues label and value ("Betrag12,50"); the second pass separates them
        /// and writes the text back to the clipboard.
        /// </summary>
        [Fact]
        public void EPay_EBayTextWirdGetrennt()
        {
            System.Windows.Clipboard.SetText("EmpfängerMax Mustermann\r\nBetrag12.50 EUR\r\nIBANDE89370400440532013000\r\n");
            MibelixEPay epay = new MibelixEPay();
            Assert.True(epay.ScanAutoEPay());
            Assert.Equal("Max Mustermann", epay.cboEmpf.Text);
            // The dot in 12.50 comes back as a comma, 12,50, the same form as the Rechnung
            // amounts.
            Assert.Equal("12,50", epay.cboBetrag.Text);
            Assert.Equal("DE89370400440532013000", epay.cboIBAN.Text);
            // Afterwards the clipboard holds the separated text, with a space between label and
            // value.
            Assert.StartsWith("Empfänger Max", System.Windows.Clipboard.GetText());
        }

        [Fact]
        public void EPay_OhneIbanKeinTreffer()
        {
            System.Windows.Clipboard.SetText("Gesamtbetrag: 119,00 EUR\r\nBitte überweisen Sie bis zum 30.4.\r\n");
            Assert.False(new MibelixEPay().ScanAutoEPay());
        }

        [Fact]
        public void GlaeubigerID_LaedtIDsUndWaehltDieDesKontos()
        {
            Connection c = NeueDb();
            // Typ 14 holds all creditor IDs in one row: each entry ends with a tab, its fields are
            // split by ~ into ID, name and accounts, and the accounts are split by a colon, here 3
            // and 7 for the first ID and 12 for the second.
            c.Execute("INSERT INTO Daten (ID, Typ, Daten) VALUES (5, 14, 'DE98ZZZ09999999999~Verein~3:7\tDE02ZZZ01234567890~Firma~12\t')");
            clsGlaeubigerID gids = new clsGlaeubigerID();
            gids.Load(c);
            Assert.Equal(2, gids.Count);
            // Item counts from zero, so index 1 is the second entry.
            Assert.Equal("Firma", gids.Item(1).Name);
            Assert.Equal("DE02ZZZ01234567890", gids.GetIDByKonto(12));
            Assert.Equal("DE98ZZZ09999999999", gids.GetIDByKonto(7));
            // an account no entry lists gets the first ID; 1 is no token of "12"
            Assert.Equal("DE98ZZZ09999999999", gids.GetIDByKonto(1));
            c.Close();
        }

        /// <summary>
        /// An ID stored without accounts (only ID and name) does not hide the ID of the account.
        /// </summary>
        [Fact]
        public void GlaeubigerID_IDOhneKontenVerdecktNichtDieDesKontos()
        {
            Connection c = NeueDb();
            c.Execute("INSERT INTO Daten (ID, Typ, Daten) VALUES (5, 14, 'DE98ZZZ09999999999~Verein\tDE02ZZZ01234567890~Firma~12\t')");
            clsGlaeubigerID gids = new clsGlaeubigerID();
            gids.Load(c);
            Assert.Equal("DE02ZZZ01234567890", gids.GetIDByKonto(12));
            // No entry lists account 7 here, so it falls back to the first ID, which has no
            // accounts.
            Assert.Equal("DE98ZZZ09999999999", gids.GetIDByKonto(7));
            c.Close();
        }

        /// <summary>
        /// Without the licensed multi-creditor function one bare ID is stored and read back.
        /// </summary>
        [Fact]
        public void GlaeubigerID_EinzelneIDWirdGespeichert()
        {
            Connection c = NeueDb();
            // Adding one ID with account 7 stores only the bare ID, without name or accounts, as
            // the row check below shows; account 3 still gets it as the only ID.
            new clsGlaeubigerID().Add("DE98ZZZ09999999999", 7, c);
            clsGlaeubigerID gids = new clsGlaeubigerID();
            gids.Load(c);
            Assert.Equal(1, gids.Count);
            Assert.Equal("DE98ZZZ09999999999", gids.GetIDByKonto(3));
            RecordSet rs = new RecordSet("SELECT * FROM Daten WHERE Typ = 14", c);
            Assert.Equal("DE98ZZZ09999999999", rs.GetValue("Daten"));
            c.Close();
        }

        [Fact]
        public void SepaSequenz_CodesUndEinmalig()
        {
            MibelixSepaSequenz seq = new MibelixSepaSequenz();
            Assert.Equal("FRST", seq.Sequenz);
            seq.Sequenz = "RCUR";
            Assert.Equal("Wiederkehrend", seq.Text);
            Assert.Equal("RCUR", seq.Sequenz);
            seq.Sequenz = "FNAL";
            Assert.Equal("FNAL", seq.Sequenz);
            // unknown codes, lower case and null mean a one-off debit
            seq.Sequenz = "frst";
            Assert.Equal("OOFF", seq.Sequenz);
            seq.Sequenz = null;
            Assert.Equal("Einmalig", seq.Text);
        }

        [Fact]
        public void Entry_KategorieZeigtArtUndOberkategorie()
        {
            Connection c = NeueDb();
            // Einnahmen -1 marks an income category and 0 an expense category; Gehalt has Arbeit
            // (ID 1) as its parent.
            c.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Arbeit', 0, -1), (2, 'Gehalt', 1, -1), (3, 'Miete', 0, 0)");
            MibelixKategorien kats = new MibelixKategorien(c);
            RecordSet rs = new RecordSet("SELECT * FROM Kategorien WHERE ID > 1 ORDER BY ID", c);
            // The Entry reads the record rs stands on: SubText names the kind taken from
            // Einnahmen, and MoreText gives the parent category.
            Entry gehalt = new Entry(eAutoCompleteModus.Kat, rs, kats);
            Assert.Equal("Gehalt", gehalt.MainText);
            Assert.Equal("Einnahme", gehalt.SubText);
            Assert.Equal("Arbeit", gehalt.MoreText);
            Assert.Equal(2, gehalt.KatId);
            rs.MoveNext();
            Assert.Equal("Ausgabe", new Entry(eAutoCompleteModus.Kat, rs, kats).SubText);
            c.Close();
        }

        [Fact]
        public void Entry_EmpfaengerMitGespeicherterZahlung()
        {
            Connection c = NeueDb();
            c.Execute("INSERT INTO Empfänger (ID, Name, Kontonummer, Bankleitzahl, MandatsRef, Skonto) VALUES (4, 'Stadtwerke', 'DE89370400440532013000', 'COBADEFFXXX', 'M-1', '2')");
            c.Execute("INSERT INTO Zahlungen (ID, EmpfID, Typ, Betrag, VWZ, Kategorie, TextSchl, EndToEndId, Notiz) VALUES (9, 4, 0, '45,00', 'Abschlag', 3, 'NONE', 'E2E-9', 'monatlich')");
            RecordSet rsEmpf = new RecordSet("SELECT * FROM Empfänger", c);
            RecordSet rsZahl = new RecordSet("SELECT * FROM Zahlungen WHERE EmpfID = 4", c);
            // In name mode the Entry joins the recipient and its stored payment: ID comes from the
            // recipient and ZahlId from the payment, SubText from the Kontonummer column, MoreText
            // joins amount and reference with a space, Ref is the EndToEndId and KatId is the
            // payment's Kategorie.
            Entry e = new Entry(eAutoCompleteModus.Name, rsEmpf, rsZahl);
            Assert.Equal(4, e.ID);
            Assert.Equal(9, e.ZahlId);
            Assert.Equal("Stadtwerke", e.MainText);
            Assert.Equal("DE89370400440532013000", e.SubText);
            Assert.Equal("45,00 Abschlag", e.MoreText);
            Assert.Equal("E2E-9", e.Ref);
            Assert.Equal(3, e.KatId);
            c.Close();
        }
    }
}
