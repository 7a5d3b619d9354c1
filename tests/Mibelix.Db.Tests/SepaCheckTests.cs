/*
 * Tests the SepaCheck validators and converters for IBAN, BIC, creditor ID and execution date.
 * SepaCheck keeps static state: GetErrorText reports the last failed check, and BLZDatenbank, when
 * set, supplies BICs by bank code. For that reason the one test that sets BLZDatenbank resets it
 * to null in finally.
 */
using System;
using System.IO;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Sepa;
using Xunit;

namespace Mibelix.Db.Tests
{
    public class SepaCheckTests
    {
        [Fact]
        public void IBAN_PruefzifferUndLaenge()
        {
            Assert.True(SepaCheck.IsIBAN("DE89370400440532013000"));
            // Lowercase letters and spaces are accepted. Changing the check digits to 88, or
            // dropping one digit, makes the German IBAN fail, as does a bare account number.
            Assert.True(SepaCheck.IsIBAN("de89 3704 0044 0532 0130 00"));
            Assert.True(SepaCheck.IsIBAN("GB82WEST12345698765432"));
            Assert.False(SepaCheck.IsIBAN("DE88370400440532013000"));
            Assert.False(SepaCheck.IsIBAN("DE8937040044053201300"));
            Assert.False(SepaCheck.IsIBAN("0532013000"));
            string bic = "";
            // A failed CheckIBANBIC leaves a message for GetErrorText.
            Assert.False(SepaCheck.CheckIBANBIC("DE88370400440532013000", ref bic));
            Assert.NotEqual("", SepaCheck.GetErrorText());
            Assert.Equal("DE89 3704 0044 0532 0130 00", SepaCheck.FormatIBAN("DE89370400440532013000", false));
        }

        [Fact]
        public void IBAN_AusKontoUndZurueck()
        {
            string iban = "", bic = "";
            // The account number is left-padded to ten digits, so 532013000 comes back as
            // 0532013000. A seven-digit BLZ yields an empty IBAN, and the test expects the GB IBAN
            // not to split into account and BLZ.
            Assert.Equal("DE89370400440532013000", SepaCheck.GetIBANandBICFromKonto("37040044", "532013000", ref iban, ref bic));
            Assert.Equal("DE89370400440532013000", iban);
            string konto = "", blz = "";
            Assert.True(SepaCheck.GetKontoNrFromIBAN(iban, ref konto, ref blz));
            Assert.Equal("0532013000", konto);
            Assert.Equal("37040044", blz);
            Assert.Equal("", SepaCheck.GetIBANandBICFromKonto("3704004", "532013000", ref iban, ref bic));
            Assert.False(SepaCheck.GetKontoNrFromIBAN("GB82WEST12345698765432", ref konto, ref blz));
        }

        [Fact]
        public void BIC_FormUndLand()
        {
            // The test expects 8 or 11 characters to pass and 10 to fail; a digit zero in place of
            // the letter O also fails.
            Assert.True(SepaCheck.IsBIC("COBADEFFXXX"));
            Assert.True(SepaCheck.IsBIC("COBADEFF"));
            Assert.False(SepaCheck.IsBIC("COBADEFFXX"));
            Assert.False(SepaCheck.IsBIC("C0BADEFF"));
            string bic = " cobadeff ";
            // CheckBIC trims and uppercases the BIC through the ref, and the test expects it to
            // reject the BIC against an IBAN of another country.
            Assert.True(SepaCheck.CheckBIC(ref bic, "DE89370400440532013000"));
            Assert.Equal("COBADEFF", bic);
            Assert.False(SepaCheck.CheckBIC(ref bic, "GB82WEST12345698765432"));
            bic = "XYZ";
            Assert.False(SepaCheck.CheckIBANBIC("GB82WEST12345698765432", ref bic));
        }

        [Fact]
        public void BIC_AusDerBLZDatenbank()
        {
            Connection blz = TestDb.Neu("blz.sql");
            blz.Execute("INSERT INTO bleit7 (BLZ, BIC, Bezeichnung, Ort) VALUES ('37040044', 'COBADEFFXXX', 'Commerzbank', 'Köln')");
            // BLZDatenbank is static, so it is cleared in finally to keep other tests from
            // reaching this table.
            SepaCheck.BLZDatenbank = blz;
            try
            {
                string bic = "";
                // With the table set, an empty BIC is filled from BLZ 37040044 inside the IBAN,
                // and GetIBANandBIC replaces account and BLZ in place with IBAN and BIC.
                Assert.True(SepaCheck.CheckIBANBIC("DE89370400440532013000", ref bic));
                Assert.Equal("COBADEFFXXX", bic);
                string konto = "532013000", bank = "37040044";
                Assert.True(SepaCheck.GetIBANandBIC(ref konto, ref bank));
                Assert.Equal("DE89370400440532013000", konto);
                Assert.Equal("COBADEFFXXX", bank);
            }
            finally
            {
                SepaCheck.BLZDatenbank = null;
                blz.Close();
            }
        }

        [Fact]
        public void GlaeubigerID_Pruefziffer()
        {
            // The check digits decide the result, not the letters after them (ZZZ and ABC both
            // pass); one digit too few, or an empty string, fails.
            Assert.True(SepaCheck.CheckGlaubigerID("DE98ZZZ09999999999"));
            Assert.True(SepaCheck.CheckGlaubigerID("DE98ABC09999999999"));
            Assert.False(SepaCheck.CheckGlaubigerID("DE97ZZZ09999999999"));
            Assert.False(SepaCheck.CheckGlaubigerID("DE98ZZZ0999999999"));
            Assert.False(SepaCheck.CheckGlaubigerID(""));
        }

        [Fact]
        public void Vorlaufdatum_LastschriftUndUeberweisung()
        {
            string gestern = MibelixProcs.ConvDate2HBCI(DateTime.Today.AddDays(-1));
            // A past date for HKCCS is moved to today, while HKDSE with FRST and true keeps
            // yesterday. RCUR from today, given as yyyy.MM.dd, moves to a later weekday.
            Assert.Equal(MibelixProcs.TodayHbci(), SepaCheck.CheckVorlaufDatum(gestern, "HKCCS", "", false));
            Assert.Equal(gestern, SepaCheck.CheckVorlaufDatum(gestern, "HKDSE", "FRST", true));
            DateTime d = MibelixProcs.ConvHBCI2Date(SepaCheck.CheckVorlaufDatum(DateTime.Today.ToString("yyyy.MM.dd"), "HKDSE", "RCUR", false));
            Assert.True(d > DateTime.Today);
            Assert.NotEqual(DayOfWeek.Saturday, d.DayOfWeek);
            Assert.NotEqual(DayOfWeek.Sunday, d.DayOfWeek);
        }
    }
}
