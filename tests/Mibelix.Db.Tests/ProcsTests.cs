/*
 * Tests the static helpers in MibelixProcs: German amount strings, HBCI date and time strings, and
 * character counts. It also tests UmsBerechneSaldoAb, which rewrites the running balances of one
 * account in a fresh database.
 */
using System;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using Xunit;

namespace Mibelix.Db.Tests
{
    public class ProcsTests
    {
        [Fact]
        public void Betraege_InBeideRichtungen()
        {
            // Amounts use dots for thousands and a comma for decimals; input is trimmed, and text
            // or null parses to 0.
            Assert.Equal(-1234.56, MibelixProcs.BetragWert("-1.234,56"));
            Assert.Equal(12.5, MibelixProcs.BetragWert(" 12,5 "));
            Assert.Equal(0, MibelixProcs.BetragWert("abc"));
            Assert.Equal(0, MibelixProcs.BetragWert(null));
            // Betrag2String writes two decimals and no thousands separator, while FormatBetragOut
            // adds the dots and rounds, so 1234567.891 gives 1.234.567,89.
            Assert.Equal("-1234,56", MibelixProcs.Betrag2String(-1234.56));
            Assert.Equal("0,10", MibelixProcs.Betrag2String(0.1));
            Assert.Equal("1234,50", MibelixProcs.FormatBetrag("1.234,5"));
            Assert.Equal("1.234.567,89", MibelixProcs.FormatBetragOut(1234567.891));
            Assert.Equal("-1.234,50", MibelixProcs.FormatBetragOut("-1234,5"));
        }

        [Fact]
        public void Datum_InBeideRichtungen()
        {
            DateTime d = new DateTime(2024, 3, 5, 14, 30, 5);
            // HBCI dates are yyyyMMdd and times HHmmss: 5 March 2024 at 14:30:05 gives 20240305
            // and 143005.
            Assert.Equal("20240305", MibelixProcs.ConvDate2HBCI(d));
            Assert.Equal("143005", MibelixProcs.ConvTime2HBCI(d));
            Assert.Equal(d.Date, MibelixProcs.ConvHBCI2Date("20240305"));
            Assert.Equal("05.03.2024", MibelixProcs.ConvHBCI2DateString("20240305"));
            Assert.Equal(new TimeSpan(14, 30, 5), MibelixProcs.ConvHBCI2Time("143005").TimeOfDay);
            // ConvDateString2HBCI accepts dd.MM.yyyy, d.M.yy and strings already in HBCI form.
            Assert.Equal("20240305", MibelixProcs.ConvDateString2HBCI("05.03.2024"));
            Assert.Equal("20240305", MibelixProcs.ConvDateString2HBCI("5.3.24"));
            Assert.Equal("20240305", MibelixProcs.ConvDateString2HBCI("20240305"));
            Assert.Equal(MibelixProcs.ConvDate2HBCI(DateTime.Today), MibelixProcs.TodayHbci());
        }

        [Fact]
        public void Datum_UngueltigeWerte()
        {
            // Invalid input gives DateTime.MinValue for dates and an empty string for strings: a
            // 7-digit value, null, month 13, plain text or an empty string.
            Assert.Equal(DateTime.MinValue, MibelixProcs.ConvHBCI2Date("2024031"));
            Assert.Equal(DateTime.MinValue, MibelixProcs.ConvHBCI2Date(null));
            Assert.Equal("", MibelixProcs.ConvHBCI2DateString("20241332"));
            Assert.Equal("", MibelixProcs.ConvDateString2HBCI("kein Datum"));
            Assert.Equal("", MibelixProcs.ConvDateString2HBCI(""));
        }

        [Fact]
        public void CountChar_ZaehltZeichen()
        {
            Assert.Equal(2, MibelixProcs.CountChar("a\tb\tc", '\t'));
            Assert.Equal(0, MibelixProcs.CountChar(null, '\t'));
        }

        [Fact]
        public void UmsBerechneSaldoAb_RechnetAbDemDatumNeu()
        {
            Connection c = TestDb.Neu();
            c.Execute("INSERT INTO Umsätze (ID, KontoID, Buchungsdatum, Betrag, SaldoVor, SaldoNach) VALUES " +
                "(1, 1, '20240101', '10,00', '90,00', '100,00'), (2, 1, '20240105', '-30,00', '0,00', '0,00'), " +
                "(3, 1, '20240110', '5,50', '0,00', '0,00'), (4, 2, '20240105', '1,00', '7,00', '8,00')");
            // Recalculation for account 1 starts at 20240105 from the 100,00 left by booking 1.
            // Booking 2 gives 100,00 - 30,00 = 70,00 and booking 3 gives 70,00 + 5,50 = 75,50,
            // while booking 4 of account 2 keeps 8,00.
            MibelixProcs.UmsBerechneSaldoAb(1, c, "20240105");
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze ORDER BY ID", c);
            Assert.Equal("100,00", rs.GetValue("SaldoNach"));
            rs.MoveNext();
            Assert.Equal("100,00", rs.GetValue("SaldoVor"));
            Assert.Equal("70,00", rs.GetValue("SaldoNach"));
            rs.MoveNext();
            Assert.Equal("70,00", rs.GetValue("SaldoVor"));
            Assert.Equal("75,50", rs.GetValue("SaldoNach"));
            rs.MoveNext();
            Assert.Equal("8,00", rs.GetValue("SaldoNach"));
            c.Close();
        }
    }
}
