/*
 * Reads accounts through clsKonten from the test database and checks which IDs each filter returns
 * and the fields that are filled in. The constructor's two flags and the two ways to connect (the
 * Connection object or its consql) both choose what is read.
 */
using System.Linq;
using Mibelix.Banco.Db;
using Mibelix.Banco.NetClient;
using Mibelix.Banco.Procs;
using Xunit;

namespace Mibelix.Client.Tests
{
    public class KontenTests
    {
        /// <summary>
        /// Ohne Filter: PayPal-Konten und Konten der EBICS-Banken; nur EBICS: auch PayPal nur mit
        /// EBICS-Bank; alle Konten: jedes Konto mit Bank. Konten ohne Bank nie.
        /// </summary>
        [Fact]
        public void LeseKonten_PayPalAndEbicsBanks()
        {
            using (TestDaten t = new TestDaten())
            {
                Connection c = new Connection(t.Db, "");
                clsKonten konten = new clsKonten(c);
                // Account 2 is left out of the default list. Account 3 is the PayPal account.
                Assert.Equal(new[] { 1, 3 }, konten.Select(k => k.KontoID));
                KontoDaten giro = konten.ItemById(1);
                Assert.Equal(1, giro.BankID);
                // The balance is returned as text with a comma decimal separator.
                Assert.Equal("1234567,89", giro.Saldo);
                KontoDaten paypal = konten.ItemById(3);
                Assert.Equal(mibelixKontoTyp.mibelixKontoPayPal, paypal.KontoTyp);
                Assert.Equal("apipass", paypal.ApiPassword);
                Assert.Equal("apikey", paypal.ApiKey);

                // With (true, false) only account 1 remains. With (true, true) account 2 is
                // included too.
                Assert.Equal(new[] { 1 }, new clsKonten(c, true, false).Select(k => k.KontoID));
                Assert.Equal(new[] { 1, 2, 3 }, new clsKonten(c, true, true).Select(k => k.KontoID));
                // Reading through consql with both flags false gives the same list as the default
                // constructor.
                Assert.Equal(new[] { 1, 3 }, new clsKonten(c.consql, false, false).Select(k => k.KontoID));
                c.Close();
            }
        }

        /// <summary>
        /// SaldoDatum steht als yyyyMMdd in der Datenbank; beide Lesewege setzen daraus SaldoStand.
        /// </summary>
        [Fact]
        public void LeseKonten_SaldoStandFromSaldoDatum()
        {
            using (TestDaten t = new TestDaten())
            {
                Connection c = new Connection(t.Db, "");
                // SaldoDatum is stored as yyyyMMdd text, so '20240315' must be read back as 15
                // March 2024.
                c.Execute("UPDATE Konten SET SaldoDatum = '20240315' WHERE ID = 1");
                Assert.Equal(new System.DateTime(2024, 3, 15), new clsKonten(c).ItemById(1).SaldoStand);
                Assert.Equal(new System.DateTime(2024, 3, 15), new clsKonten(c.consql, false, false).ItemById(1).SaldoStand);
                c.Close();
            }
        }
    }
}
