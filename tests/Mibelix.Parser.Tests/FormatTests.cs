/*
 * Tests the file format readers and writers with German culture set: MT940 and MT942 text,
 * camt.052 and camt.053 XML, SEPA credit transfers and direct debits written by MibelixSepa and
 * parsed back, and DTAZV records. The MT940 constant is also the sample statement that
 * DatabaseTests imports. The SEPA tests build orders through the Auftrag helper and direct debits
 * through Lastschriften, generate XML for a chosen annex version and read it back with the
 * MibelixSepa string constructor. Several tests check a round trip instead of a fixed text, so
 * writer and reader must stay in step.
 */
using System;
using System.Globalization;
using System.Threading;
using Mibelix.Banco.Parser;
using Xunit;

namespace Mibelix.Parser.Tests
{
    /// <summary>
    /// Bankdateien, wie der Import sie liest und die Zahlungsformulare sie schreiben. Die Beträge
    /// sind deutsch formatiert, wie auf den Rechnern der Anwender.
    /// </summary>
    public class FormatTests
    {
        /// <summary>
        /// One statement: number 12 page 1, opening balance credit 1000,00 on 20240314, a direct
        /// debit of 12,50 with SEPA fields and a credit of 1500,00, closing balance credit 2487,50
        /// = 1000,00 - 12,50 + 1500,00. In :86: the ?00 subfield is the booking text, ?10 the
        /// primanota, ?20 to ?29 the purpose lines with EREF+, MREF+, CRED+ and SVWZ+ prefixes, ?30
        /// BIC, ?31 IBAN and ?32 the name.
        /// </summary>
        public const string MT940 =
            ":20:STARTUMS\r\n" +
            ":25:37040044/0532013000\r\n" +
            ":28C:00012/001\r\n" +
            ":60F:C240314EUR1000,00\r\n" +
            ":61:2403150315D12,50NDDTRG-4711//8123\r\n" +
            ":86:105?00SEPA-BASISLASTSCHRIFT?109310?20EREF+RG-4711?21MREF+M-0815\r\n" +
            "?22CRED+DE98ZZZ09999999999?23SVWZ+Strom Januar?30COBADEFFXXX\r\n" +
            "?31DE89370400440532013000?32Stadtwerke Musterstadt\r\n" +
            ":61:2403150315C1500,00NTRFNONREF\r\n" +
            ":86:166?00GUTSCHRIFT?20Gehalt M{rz?32Firma Beispiel GmbH\r\n" +
            ":62F:C240315EUR2487,50\r\n" +
            "-\r\n";

        public FormatTests()
        {
            // Amounts parsed from the files are compared as strings with a decimal comma.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        [Fact]
        public void Mt940ParsesBookingsAndSplitsSepaFieldsFromPurpose()
        {
            MibelixMT940 mt940 = new MibelixMT940(MT940);

            Assert.Equal(2, mt940.Count);
            MibelixUmsatz u = mt940.GetUmsatz(0);
            // The D in the :61: line makes the amount negative, so 12,50 is read as -12,50.
            Assert.Equal("-12,50", u.Betrag.Betrag);
            Assert.Equal("20240315", u.Buchungsdatum);
            Assert.Equal("1000,00", u.SaldoVor.Betrag);
            Assert.Equal("37040044", u.Konto.BLZ);
            // The statement number 12 is taken from :28C:00012/001.
            Assert.Equal(12, u.Statement);
            Assert.Equal("RG-4711", u.Ref);
            // In the :61: line the customer reference stands before the double slash and the bank
            // reference after it: RG-4711 and 8123.
            Assert.Equal("8123", u.BankRef);
            Assert.Equal("105", u.GVCode);
            // The EREF+, MREF+ and CRED+ lines move into their own fields, and only the SVWZ+ text
            // stays in the purpose.
            Assert.Equal("Strom Januar", u.VWZ.GetAll("|"));
            Assert.Equal("RG-4711", u.EndToEndID);
            Assert.Equal("M-0815", u.MandatsRef);
            Assert.Equal("DE98ZZZ09999999999", u.GlaubigerID);
            Assert.Equal("Stadtwerke Musterstadt", u.Empf.GetFirst());
            Assert.Equal("DE89370400440532013000", u.GegenKonto.Nummer);

            u = mt940.GetUmsatz(1);
            Assert.Equal("1500,00", u.Betrag.Betrag);
            // The test expects the { in "M{rz" to be read as ä.
            Assert.Equal("Gehalt März", u.PurposeText.GetFirst());
            Assert.Equal("2487,50", u.SaldoSchluss.Betrag);
        }

        [Fact]
        public void Mt940AndMt942BookingWithoutPurposeStaysSeparate()
        {
            // The first :61: has no :86: line; it must stay a booking of its own and not take the
            // purpose of the next one.
            MibelixMT940 mt940 = new MibelixMT940(
                ":20:STARTUMS\r\n:25:37040044/0532013000\r\n:28C:00012/001\r\n:60F:C240314EUR1000,00\r\n" +
                ":61:2403150315D12,50NDDTNONREF\r\n" +
                ":61:2403150315C1500,00NTRFNONREF\r\n:86:166?00GUTSCHRIFT?20Gehalt\r\n" +
                ":62F:C240315EUR2487,50\r\n-\r\n");

            Assert.Equal(2, mt940.Count);
            Assert.Equal("-12,50", mt940.GetUmsatz(0).Betrag.Betrag);
            Assert.Equal("1500,00", mt940.GetUmsatz(1).Betrag.Betrag);
            Assert.Equal("Gehalt", mt940.GetUmsatz(1).PurposeText.GetFirst());

            // In MT942 the :34F: floor limit, :13D: timestamp and :90D:/:90C: totals surround the
            // bookings; the same two-bookings case is checked here.
            Mt942Parser mt942 = new Mt942Parser(
                ":20:INTRADAY\r\n:25:37040044/0532013000EUR\r\n:28C:1/1\r\n:34F:EURD0,\r\n:13D:2403151200+0100\r\n" +
                ":61:2403150315D49,90NDDTNONREF\r\n" +
                ":61:2403150315D10,00NDDTNONREF\r\n:86:105?20EREF+LS-77?21SVWZ+Beitrag\r\n" +
                ":90D:2EUR59,90\r\n:90C:0EUR0,00\r\n-\r\n");
            Assert.Equal(2, mt942.Count);
            // MT942 bookings keep the amount unsigned, with the sign in Betrag.Kennung, so the
            // debit reads 49,90 and not -49,90.
            Assert.Equal("49,90", mt942.GetTransaction(0).Betrag.Betrag);
            Assert.Equal("10,00", mt942.GetTransaction(1).Betrag.Betrag);
        }

        [Fact]
        public void Mt942ParsesTheIntradayBooking()
        {
            Mt942Parser mt942 = new Mt942Parser(
                ":20:INTRADAY\r\n:25:37040044/0532013000EUR\r\n:28C:1/1\r\n:34F:EURD0,\r\n:13D:2403151200+0100\r\n" +
                ":61:2403150315D49,90NDDTNONREF\r\n:86:105?20EREF+LS-77?21SVWZ+Beitrag M{rz?32Verein e.V.\r\n" +
                ":90D:1EUR49,90\r\n:90C:0EUR0,00\r\n-\r\n");

            Assert.Equal(1, mt942.Count);
            MibelixUmsatz u = mt942.GetTransaction(0);
            Assert.Equal("D", u.Betrag.Kennung);
            Assert.Equal("49,90", u.Betrag.Betrag);
            Assert.Equal("20240315", u.Buchungsdatum);
            // The currency of the account comes from the suffix EUR on the :25: line.
            Assert.Equal("EUR", u.Konto.Waehrung);
            Assert.Equal("LS-77", u.EndToEndID);
            Assert.Equal("Beitrag März", u.VWZ.GetFirst());
            Assert.Equal("Verein e.V.", u.Empf.GetFirst());
        }

        [Fact]
        public void Mt942FreeTextEndsAtTheEndMarker()
        {
            // Two messages back to back, each with a free-text :86: (code 999); the "-" line ends
            // the text, so the second message's :25: line is read as its account and not appended
            // to the first purpose.
            string s = ":20:A\r\n:25:37040044/0532013000\r\n:28C:1/1\r\n:61:2403150315D49,90NDDTNONREF\r\n:86:999Beitrag Maerz\r\n-\r\n" +
                ":20:B\r\n:25:37040044/0532013001\r\n:28C:2/1\r\n:61:2403150315D10,00NDDTNONREF\r\n:86:999Miete\r\n-\r\n";

            Mt942Parser mt942 = new Mt942Parser(s);
            Assert.Equal("Beitrag Maerz", mt942.GetTransaction(0).PurposeText.GetAll("|"));
            Assert.Equal("0532013001", mt942.GetTransaction(1).Konto.Nummer);
            // MibelixMT940 has to split the same input the same way.
            Assert.Equal("0532013001", new MibelixMT940(s).GetUmsatz(1).Konto.Nummer);
        }

        [Fact]
        public void Mt940AndMt942GiveEveryBookingTheStatementNumber()
        {
            Assert.Equal(12, new MibelixMT940(MT940).GetUmsatz(1).Statement);
            // :28C:7/2 gives statement 7 page 2, which must reach every booking of the message,
            // also the second one.
            Mt942Parser mt942 = new Mt942Parser(":20:A\r\n:25:37040044/0532013000\r\n:28C:7/2\r\n" +
                ":61:2403150315D49,90NDDTNONREF\r\n:61:2403150315D10,00NDDTNONREF\r\n-\r\n");
            Assert.Equal(7, mt942.GetTransaction(1).Statement);
            Assert.Equal(2, mt942.GetTransaction(1).Seite);
        }

        [Fact]
        public void Mt940WithAMalformedBookingGivesNoBookings()
        {
            // Truncating the second :61: line to its date makes the whole statement yield no
            // bookings, not the first booking alone.
            Assert.Equal(0, new MibelixMT940(MT940.Replace(":61:2403150315C1500,00NTRFNONREF", ":61:2403")).Count);
        }

        [Fact]
        public void Camt053ParsesEntriesWithReferencesAndParties()
        {
            // Amounts use a dot and dates ISO form; the reader turns them into "-12,50" and
            // "20240315". The PRCD balance becomes the opening balance and LglSeqNb the statement
            // number; the proprietary code NDDT+105+9310 carries the business transaction code.
            string camt = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<Document xmlns=\"urn:iso:std:iso:20022:tech:xsd:camt.053.001.02\"><BkToCstmrStmt>" +
                "<GrpHdr><MsgId>M1</MsgId></GrpHdr><Stmt><Id>S1</Id><LglSeqNb>12</LglSeqNb>" +
                "<Acct><Id><IBAN>DE02120300000000202051</IBAN></Id><Ccy>EUR</Ccy></Acct>" +
                "<Bal><Tp><CdOrPrtry><Cd>PRCD</Cd></CdOrPrtry></Tp><Amt Ccy=\"EUR\">1000.00</Amt>" +
                "<CdtDbtInd>CRDT</CdtDbtInd><Dt><Dt>2024-03-14</Dt></Dt></Bal>" +
                "<Ntry><Amt Ccy=\"EUR\">12.50</Amt><CdtDbtInd>DBIT</CdtDbtInd><Sts>BOOK</Sts>" +
                "<BookgDt><Dt>2024-03-15</Dt></BookgDt><ValDt><Dt>2024-03-16</Dt></ValDt><NtryDtls><TxDtls>" +
                "<Refs><EndToEndId>RG-4711</EndToEndId><MndtId>M-0815</MndtId></Refs>" +
                "<AmtDtls><TxAmt><Amt Ccy=\"EUR\">12.50</Amt></TxAmt></AmtDtls>" +
                "<BkTxCd><Prtry><Cd>NDDT+105+9310</Cd><Issr>ZKA</Issr></Prtry></BkTxCd>" +
                "<RltdPties><Dbtr><Nm>Max Mustermann</Nm></Dbtr><Cdtr><Nm>Stadtwerke Musterstadt</Nm></Cdtr>" +
                "<CdtrAcct><Id><IBAN>DE89370400440532013000</IBAN></Id></CdtrAcct></RltdPties>" +
                "<RmtInf><Ustrd>Strom Januar</Ustrd></RmtInf></TxDtls></NtryDtls></Ntry>" +
                "<Ntry><Amt Ccy=\"EUR\">1500.00</Amt><CdtDbtInd>CRDT</CdtDbtInd><Sts>BOOK</Sts>" +
                "<BookgDt><Dt>2024-03-15</Dt></BookgDt><ValDt><Dt>2024-03-15</Dt></ValDt><NtryDtls><TxDtls>" +
                "<AmtDtls><TxAmt><Amt Ccy=\"EUR\">1500.00</Amt></TxAmt></AmtDtls>" +
                "<RltdPties><Dbtr><Nm>Firma Beispiel GmbH</Nm></Dbtr>" +
                "<DbtrAcct><Id><IBAN>DE75512108001245126199</IBAN></Id></DbtrAcct></RltdPties>" +
                "<RmtInf><Ustrd>EREF:LOHN-03 SVWZ:Gehalt Maerz</Ustrd></RmtInf></TxDtls></NtryDtls></Ntry>" +
                "</Stmt></BkToCstmrStmt></Document>";

            MibelixCAMT parser = new MibelixCAMT(camt);

            Assert.Equal(2, parser.Count);
            MibelixUmsatz u = parser.Umsatz(0);
            Assert.Equal("-12,50", u.Betrag.Betrag);
            Assert.Equal("20240315", u.Buchungsdatum);
            Assert.Equal("20240316", u.Wertstellungsdatum);
            Assert.Equal("1000,00", u.SaldoVor.Betrag);
            Assert.Equal("12", u.StatementNumber);
            Assert.Equal("DE02120300000000202051", u.Konto.IBAN);
            Assert.Equal("Strom Januar", u.VWZAsString);
            Assert.Equal("RG-4711", u.EndToEndID);
            Assert.Equal("M-0815", u.MandatsRef);
            Assert.Equal("105", u.GVCode);
            // Bei einer Belastung ist der Zahlungsempfänger die Gegenseite.
            Assert.Equal("Stadtwerke Musterstadt", u.NameAsString);
            Assert.Equal("DE89370400440532013000", u.Gegenkonto_IBAN);

            u = parser.Umsatz(1);
            Assert.Equal("1500,00", u.Betrag.Betrag);
            Assert.Equal("Firma Beispiel GmbH", u.Empf.GetFirst());
            Assert.Equal("DE75512108001245126199", u.GegenKonto.IBAN);
            // The second entry has no Refs block, so EREF: and SVWZ: are split out of the
            // unstructured purpose line: LOHN-03 and "Gehalt Maerz".
            Assert.Equal("Gehalt Maerz", u.VWZ.GetAll("|"));
            Assert.Equal("LOHN-03", u.EndToEndID);
        }

        [Fact]
        public void Camt053WithIndicatorBeforeAmountParsesOnEveryCall()
        {
            // Reihenfolge von camt.053.001.04: Amt und CdtDbtInd der Transaktion vor AmtDtls
            string camt = "<Document xmlns=\"urn:iso:std:iso:20022:tech:xsd:camt.053.001.04\"><BkToCstmrStmt><Stmt>" +
                "<Acct><Id><IBAN>DE02120300000000202051</IBAN></Id></Acct>" +
                "<Ntry><Amt Ccy=\"EUR\">12.50</Amt><CdtDbtInd>DBIT</CdtDbtInd>" +
                "<BookgDt><Dt>2024-03-15</Dt></BookgDt><ValDt><Dt>2024-03-15</Dt></ValDt><NtryDtls><TxDtls>" +
                "<Refs><EndToEndId>RG-4711</EndToEndId></Refs><Amt Ccy=\"EUR\">12.50</Amt><CdtDbtInd>DBIT</CdtDbtInd>" +
                "<AmtDtls><TxAmt><Amt Ccy=\"EUR\">12.50</Amt></TxAmt></AmtDtls>" +
                "<BkTxCd><Domn><Cd>PMNT</Cd><Fmly><Cd>IDDT</Cd><SubFmlyCd>ESDD</SubFmlyCd></Fmly></Domn>" +
                "<Prtry><Cd>NDDT+105+9310</Cd><Issr>DK</Issr></Prtry></BkTxCd>" +
                "<RltdPties><Cdtr><Nm>Stadtwerke Musterstadt</Nm></Cdtr></RltdPties>" +
                "<RmtInf><Ustrd>Strom Januar</Ustrd></RmtInf></TxDtls></NtryDtls></Ntry>" +
                "</Stmt></BkToCstmrStmt></Document>";

            // Parsing the same text twice into one parser appends the entries, so the count is 2
            // and both entries must be read the same way.
            MibelixCAMT parser = new MibelixCAMT();
            Assert.True(parser.doParseCAMT(camt));
            Assert.True(parser.doParseCAMT(camt));

            Assert.Equal(2, parser.Count);
            foreach (MibelixUmsatz u in parser.Umsaetze)
            {
                Assert.Equal("-12,50", u.Betrag.Betrag);
                // The proprietary code NDDT+105+9310 splits into booking key NDDT, code 105 and
                // primanota 9310.
                Assert.Equal("NDDT", u.Buchungskey);
                Assert.Equal("105", u.GVCode);
                Assert.Equal("9310", u.Primanota);
                Assert.Equal("Stadtwerke Musterstadt", u.NameAsString);
            }
        }

        [Fact]
        public void Camt052ReportKeepsEveryRemittanceLine()
        {
            // A camt.052 report has one entry with two Ustrd lines and no AmtDtls block.
            string camt = "<Document xmlns=\"urn:iso:std:iso:20022:tech:xsd:camt.052.001.02\"><BkToCstmrAcctRpt><Rpt>" +
                "<Acct><Id><IBAN>DE02120300000000202051</IBAN></Id></Acct>" +
                "<Ntry><Amt Ccy=\"EUR\">49.90</Amt><CdtDbtInd>DBIT</CdtDbtInd><BookgDt><Dt>2024-03-15</Dt></BookgDt>" +
                "<NtryDtls><TxDtls><Refs><EndToEndId>LS-77</EndToEndId><MndtId>V-12</MndtId></Refs>" +
                "<RltdPties><Cdtr><Nm>Verein e.V.</Nm></Cdtr></RltdPties>" +
                "<RmtInf><Ustrd>Beitrag Maerz</Ustrd><Ustrd>Mitglied 42</Ustrd></RmtInf></TxDtls></NtryDtls></Ntry>" +
                "</Rpt></BkToCstmrAcctRpt></Document>";

            // The IBAN passed to the constructor limits parsing to reports of that account.
            MibelixCAMT parser = new MibelixCAMT(camt, "DE02120300000000202051");

            Assert.Equal(1, parser.GetUmsatzCount());
            MibelixUmsatz u = parser.Umsatz(0);
            Assert.Equal("-49,90", u.Betrag.Betrag);
            Assert.Equal("20240315", u.Buchungsdatum);
            // VWZAsString joins the remittance lines with a tab.
            Assert.Equal("Beitrag Maerz\tMitglied 42", u.VWZAsString);
            Assert.Equal("LS-77", u.EndToEndID);
            Assert.Equal("V-12", u.MandatsRef);
            Assert.Equal("Verein e.V.", u.NameAsString);
            // Ein Bericht eines anderen Kontos wird übergangen.
            Assert.Equal(0, new MibelixCAMT(camt, "DE89370400440532013000").Count);
        }

        [Fact]
        public void SepaCreditTransferWrittenByMibelixSepaParsesBack()
        {
            MibelixSepa sepa = new MibelixSepa();
            sepa.Add(Auftrag("125,50", "Stadtwerke Musterstadt"));
            // The second name contains umlauts and an ampersand to check escaping and
            // transliteration.
            sepa.Add(Auftrag("74,50", "Müller & Söhne"));

            string xml = sepa.GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_0);
            Assert.StartsWith("<?xml", xml);
            // The control sum is the total of the orders: 125,50 + 74,50 = 200.00, written with a
            // dot.
            Assert.Contains("<CtrlSum>200.00</CtrlSum>", xml);
            // The ampersand must be escaped in the XML.
            Assert.Contains("<Nm>Müller &amp; Söhne</Nm>", xml);

            MibelixSepa back = new MibelixSepa(xml);
            Assert.Equal(MibelixSepa.mibelixGutLastKennung.mibelixParserGutschrift, back.eGutLast);
            Assert.Equal(2, back.Count);
            MibelixAuftrag a = back.Auftrag(0);
            Assert.Equal("125,50", a.Betrag.Betrag);
            Assert.Equal("20240315", a.AusfDatum);
            // Auftrag sets Konto.Nummer and BLZ to an IBAN and a BIC; they are read back as
            // Konto.IBAN and Konto.BIC.
            Assert.Equal("Max Müller", a.getAuftragGeber(0));
            Assert.Equal("DE02120300000000202051", a.Konto.IBAN);
            Assert.Equal("BYLADEM1001", a.Konto.BIC);
            Assert.Equal("Stadtwerke Musterstadt", a.getEmpfaenger(0));
            Assert.Equal("DE89370400440532013000", a.GegenKonto.IBAN);
            Assert.Equal("COBADEFFXXX", a.GegenKonto.BIC);
            // The two assignments of Verwendungszweck in Auftrag are read back as one line joined
            // by a space.
            Assert.Equal("Rechnung 4711 Kunde 08/15", a.getVerwendungszweck(0));
            Assert.Equal("74,50", back.Auftrag(1).Betrag.Betrag);
            // Datum und Auftraggeber stehen einmal im Zahlungsblock und gelten für jeden Auftrag darin.
            Assert.Equal("20240315", back.Auftrag(1).AusfDatum);
            Assert.Equal("Max Müller", back.Auftrag(1).getAuftragGeber(0));

            // Vor Version 2.7 der Anlage 3 kennt SEPA keine Umlaute und kein &.
            xml = sepa.GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_2_6);
            Assert.Contains("<Nm>Max Mueller</Nm>", xml);
            // Umlauts become two letters and the ampersand a space, so "Müller & Söhne" becomes
            // "Mueller", three spaces, "Soehne".
            Assert.Contains("<Nm>Mueller   Soehne</Nm>", xml);

            xml = sepa.GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_2_4);
            // Annex 3.2.4 writes the older pain.001.002.02 namespace with a pain.001.001.02 root
            // inside Document, and the reader must still find both orders.
            Assert.Contains("<Document xmlns=\"urn:swift:xsd:$pain.001.002.02\"", xml);
            Assert.EndsWith("</CdtTrfTxInf></PmtInf></pain.001.001.02></Document>", xml);
            Assert.Equal(2, new MibelixSepa(xml).Count);
        }

        [Fact]
        public void SepaDirectDebitWithMandateParsesBack()
        {
            MibelixSepa sepa = new MibelixSepa();
            sepa.eGutLast = MibelixSepa.mibelixGutLastKennung.mibelixParserLastschrift;
            MibelixAuftrag a = Auftrag("49,90", "Erika Mustermann");
            // The date is given with dashes here; it is read back as 20240320.
            a.AusfDatum = "2024-03-20";
            a.Mandatsref = "M-0815";
            a.DtOfSgntr = "2023-01-10";
            a.GläubigerID = "DE98ZZZ09999999999";
            a.SequenceTyp = MibelixAuftrag.Sequence_Recuring;
            sepa.Add(a);
            MibelixAuftrag b = Auftrag("12,00", "Hans Meier");
            b.AusfDatum = a.AusfDatum;
            b.Mandatsref = "M-0816";
            b.DtOfSgntr = a.DtOfSgntr;
            b.GläubigerID = a.GläubigerID;
            b.SequenceTyp = a.SequenceTyp;
            sepa.Add(b);

            // Older annex versions are only checked to parse back with both orders.
            foreach (MibelixSepa.mibelixXMLVersion v in new[] { MibelixSepa.mibelixXMLVersion.anlage_3_2_3, MibelixSepa.mibelixXMLVersion.anlage_3_2_4 })
                Assert.Equal(2, new MibelixSepa(sepa.GenerateXML(MibelixSepa.mibelixXMLFormat.standard, v)).Count);
            string xml = sepa.GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_0);
            // PmtMtd DD marks the XML as direct debits, which the reader turns back into the
            // direct debit flag.
            Assert.Contains("<PmtMtd>DD</PmtMtd>", xml);

            MibelixSepa back = new MibelixSepa(xml);
            Assert.Equal(MibelixSepa.mibelixGutLastKennung.mibelixParserLastschrift, back.eGutLast);
            Assert.Equal(2, back.Count);
            Assert.Equal("20240320", back.Auftrag(1).AusfDatum);
            Assert.Equal("Max Müller", back.Auftrag(1).getAuftragGeber(0));
            MibelixAuftrag r = back.Auftrag(0);
            Assert.Equal("49,90", r.Betrag.Betrag);
            Assert.Equal("20240320", r.AusfDatum);
            Assert.Equal("M-0815", r.Mandatsref);
            Assert.Equal("20230110", r.DtOfSgntr);
            Assert.Equal("DE98ZZZ09999999999", r.GläubigerID);
            // Sequence_Recuring is written and read back as RCUR, and the order type comes back as
            // CORE.
            Assert.Equal("RCUR", r.SequenceTyp);
            Assert.Equal("CORE", r.AuftragTyp);
            Assert.Equal("Erika Mustermann", r.getEmpfaenger(0));
            Assert.Equal("DE89370400440532013000", r.GegenKonto.IBAN);
        }

        [Fact]
        public void SepaCreditTransferGivesEveryOrderTheMessageAndBlockId()
        {
            MibelixSepa sepa = new MibelixSepa();
            sepa.Add(Auftrag("125,50", "Stadtwerke Musterstadt"));
            sepa.Add(Auftrag("74,50", "Hans Meier"));

            MibelixSepa back = new MibelixSepa(sepa.GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_0));
            // Each order read back carries the message id, which the writer starts with MSGID, and
            // the payment block id, shared by both orders here.
            Assert.StartsWith("MSGID", back.Auftrag(0).MsgId);
            Assert.Equal(back.Auftrag(0).MsgId, back.Auftrag(1).MsgId);
            Assert.Equal(back.Auftrag(0).PmtInfId, back.Auftrag(1).PmtInfId);
        }

        [Fact]
        public void SepaDirectDebitGivesEveryOrderTheMessageAndBlockId()
        {
            MibelixSepa back = new MibelixSepa(Lastschriften().GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_0));

            Assert.Equal(2, back.Count);
            Assert.StartsWith("MSGID", back.Auftrag(1).PmtInfId);
            // For these direct debits the block id read back equals the message id.
            Assert.Equal(back.Auftrag(1).PmtInfId, back.Auftrag(1).MsgId);
        }

        [Fact]
        public void SepaDirectDebitWritesCollectionDateStoredWithoutDashesAsIsoDate()
        {
            string xml = Lastschriften().GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_0);

            // The collection date is stored as 20240315 and must be written in ISO form
            // 2024-03-15.
            Assert.Contains("<ReqdColltnDt>2024-03-15</ReqdColltnDt>", xml);
        }

        [Fact]
        public void SepaDirectDebit331WritesCreditorIdOnceInPaymentBlock()
        {
            string xml = Lastschriften().GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_1);

            // In annex 3.3.1 the creditor id is written once in the payment block, and the reader
            // must still give it to each order.
            Assert.Contains("<CdtrSchmeId>", xml);
            Assert.Equal("DE98ZZZ09999999999", new MibelixSepa(xml).Auftrag(1).GläubigerID);
        }

        [Fact]
        public void SepaDirectDebitWithAmendedAccountKeepsDebtorName()
        {
            // Marks the mandate as amended and inserts amendment details with an original debtor
            // account, which must not replace the debtor name.
            string xml = Lastschriften().GenerateXML(MibelixSepa.mibelixXMLFormat.standard, MibelixSepa.mibelixXMLVersion.anlage_3_3_0)
                .Replace("<AmdmntInd>false</AmdmntInd>", "<AmdmntInd>true</AmdmntInd><AmdmntInfDtls><OrgnlDbtrAcct><Id><Othr><Id>SMNDA</Id></Othr></Id></OrgnlDbtrAcct></AmdmntInfDtls>");

            Assert.Equal("Erika Mustermann", new MibelixSepa(xml).Auftrag(0).getEmpfaenger(0));
        }

        /// <summary>
        /// Zwei Lastschriften mit dem Datum ohne Bindestriche, wie der Parser es speichert.
        /// </summary>
        private static MibelixSepa Lastschriften()
        {
            // Both orders share the same mandate, signing date and creditor id and differ only in
            // the amount.
            MibelixSepa sepa = new MibelixSepa();
            sepa.eGutLast = MibelixSepa.mibelixGutLastKennung.mibelixParserLastschrift;
            foreach (string sBetrag in new[] { "49,90", "12,00" })
            {
                MibelixAuftrag a = Auftrag(sBetrag, "Erika Mustermann");
                a.Mandatsref = "M-0815";
                a.DtOfSgntr = "2023-01-10";
                a.GläubigerID = "DE98ZZZ09999999999";
                a.SequenceTyp = MibelixAuftrag.Sequence_Recuring;
                sepa.Add(a);
            }
            return sepa;
        }

        private static MibelixAuftrag Auftrag(string sBetrag, string sEmpf)
        {
            // Fills every field the SEPA writer needs; AusfDatum is given without dashes as the
            // parser stores it.
            MibelixAuftrag a = new MibelixAuftrag();
            a.Konto.Nummer = "DE02120300000000202051";
            a.Konto.BLZ = "BYLADEM1001";
            a.GegenKonto.Nummer = "DE89370400440532013000";
            a.GegenKonto.BLZ = "COBADEFFXXX";
            a.AuftragGeber = "Max Müller";
            a.Empfaenger = sEmpf;
            a.Verwendungszweck = "Rechnung 4711";
            a.Verwendungszweck = "Kunde 08/15";
            a.Betrag.Betrag = sBetrag;
            a.AusfDatum = "20240315";
            return a;
        }

        [Fact]
        public void DtazvOrderIsWrittenInDtaCodeAndReadBack()
        {
            MibelixDTAZVDaten d = new MibelixDTAZVDaten();
            d.Betrag.Betrag = "1234,56";
            d.Betrag.Waehrung = "USD";
            d.Konto.BLZ = "37040044";
            d.Konto.Nummer = "532013000";
            d.Konto.Waehrung = "EUR";
            d.GegenKonto.IBAN = "GB29NWBK60161331926819";
            d.GegenKonto.BIC = "NWBKGB2L";
            d.Auftraggeber.Name = "Max Müller";
            d.Auftraggeber.Strasse = "Hauptstr. 1";
            d.Auftraggeber.Ort = "Köln";
            d.Empfaenger.Name = "John Smith Ltd";
            d.Empfaenger.Strasse = "";
            d.Empfaenger.Ort = "London";
            d.Empfaenger.Land = "GB";
            d.GegenBank.Name = "";
            d.GegenBank.Strasse = "";
            d.GegenBank.Ort = "";
            d.GegenBank.Land = "";
            d.VWZ.Add("Invoice 2024-17");
            d.Entgelt = "00";
            d.Zahlungsart = "00";
            d.ZahlungsartCls.Weisungsschluessel1 = "00";
            d.ZahlungsartCls.Weisungsschluessel2 = "00";
            d.ZahlungsartCls.Weisungsschluessel3 = "00";
            d.ZahlungsartCls.Weisungsschluessel4 = "00";
            d.ZahlungsartCls.Zusatz = "";
            d.AusfDatum = new DateTime(2024, 3, 15);

            // A complete file is a Q record of 256 characters, one T record of 768 and a Z record
            // of 256.
            string s = new MibelixDTAZV(d).DTAZV;
            Assert.Equal(256 + 768 + 256, s.Length);
            // Names are upper-cased and written in the DTA character set; the test expects Ü as ]
            // and Ö as \.
            Assert.Contains("MAX M]LLER", s);
            Assert.Contains("K\\LN", s);

            MibelixDTAZVDaten r = new MibelixDTAZV(s, false).Data;
            Assert.Equal("1234,56", r.Betrag.Betrag);
            Assert.Equal("USD", r.Betrag.Waehrung);
            Assert.Equal("37040044", r.Konto.BLZ);
            // The account number 532013000 comes back padded to ten digits.
            Assert.Equal("0532013000", r.Konto.Nummer);
            Assert.Equal("GB29NWBK60161331926819", r.GegenKonto.IBAN.Trim());
            Assert.Equal("NWBKGB2L", r.GegenKonto.BIC.Trim());
            Assert.Equal("MAX MÜLLER", r.Auftraggeber.Name);
            Assert.Equal("KÖLN", r.Auftraggeber.Ort);
            Assert.Equal("JOHN SMITH LTD", r.Empfaenger.Name);
            // An empty street is read back as null, not as an empty string.
            Assert.Null(r.Empfaenger.Strasse);
            Assert.Equal("GB", r.Empfaenger.Land);
            Assert.Equal("INVOICE 2024-17", r.VWZ.GetFirst().Trim());
            Assert.Equal(new DateTime(2024, 3, 15), r.AusfDatum);
        }

        [Fact]
        public void DtazvCutOffFileGivesTheDataReadSoFar()
        {
            // A Q record of exactly 256 characters: 5 + 8 bank code + 10 account + 140 name + 6 +
            // 2 + 6 date + 79 padding.
            string q = "0256Q" + "37040044" + "0532013000" + "MAX MUELLER".PadRight(140) + "240314" + "00" + "240315" + "".PadRight(79);

            // The T record is cut after 13 characters, so only the Q record's bank code, name and
            // date are returned.
            MibelixDTAZVDaten r = new MibelixDTAZV(q + "0768T00000000", false).Data;
            Assert.Equal("37040044", r.Konto.BLZ);
            Assert.Equal("MAX MUELLER", r.Auftraggeber.Name);
            Assert.Equal(new DateTime(2024, 3, 15), r.AusfDatum);

            // Cut inside the Q record, the bank code stays blank although its eight characters are
            // present in the first 100.
            r = new MibelixDTAZV(q.Substring(0, 100), false).Data;
            Assert.Equal("", r.Konto.BLZ.Trim());
        }
    }
}
