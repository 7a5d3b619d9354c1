/*
 * Tests the account and category lists built from a fresh database. Rows are inserted with SQL,
 * loaded through MibelixKonten and MibelixKategorien, and then checked for filtering, ordering,
 * type mapping, and lookups by ID and by colon path.
 */
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using Xunit;

namespace Mibelix.Db.Tests
{
    public class KontenTests
    {
        [Fact]
        public void Fill_LiestKontenMitBank()
        {
            Connection c = TestDb.Neu();
            c.Execute("INSERT INTO BankDaten (ID, BankName, Bankleitzahl, Sicherheitsmodus) VALUES (3, 'Testbank', '37040044', 30)");
            // Account 9 has Nr -1, and the test expects it to be left out; Kasse (Nr 1) comes
            // before Giro (Nr 2) in Items.
            c.Execute("INSERT INTO Konten (ID, Nr, BankID, Kontotyp, Kontonummer, Kontoname, IBAN, Saldo, SaldoDatum) VALUES " +
                "(7, 2, 3, 1, '532013000', 'Giro', 'DE89370400440532013000', '100,00', '20240305'), " +
                "(8, 1, 0, 2, '', 'Kasse', '', '5,00', ''), (9, -1, 0, 1, '', 'gelöscht', '', '', '')");
            MibelixKonten k = new MibelixKonten();
            k.Fill(c);
            Assert.Equal(2, k.Items.Count);
            Assert.Equal("Kasse", k.Items[0].KontoName);
            // Giro is joined with bank 3: Sicherheitsmodus 30 comes back as HbSecModus.EBICS, the
            // BLZ comes from BankDaten, and SaldoDatum 20240305 becomes 5 March 2024.
            KontoDaten giro = k.ItemById(7);
            Assert.Equal(mibelixKontoTyp.mibelixKontoNormal, giro.KontoTyp);
            Assert.Equal(HbSecModus.EBICS, giro.SecModus);
            Assert.Equal("37040044", giro.BLZ_Bank);
            Assert.Equal("DE89370400440532013000", giro.IBAN);
            Assert.Equal(new System.DateTime(2024, 3, 5), giro.SaldoStand);
            Assert.Null(k.ItemById(9));
            // The nurOffline list holds only account 8, the one with BankID 0 and Kontotyp 2.
            MibelixKonten off = new MibelixKonten(c, mibelixKontoTyp.nurOffline);
            Assert.Single(off.Items);
            Assert.Equal(8, off.Items[0].KontoID);
            c.Close();
        }

        [Fact]
        public void Kategorien_BaumUndPfad()
        {
            Connection c = TestDb.Neu();
            c.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Auto', 0, 0), (2, 'Tanken', 1, 0), (3, 'Gehalt', 0, -1)");
            MibelixKategorien kats = new MibelixKategorien(c, true);
            // Items holds only the two top-level categories, while ItemById still finds the child
            // Tanken; Einnahmen -1 reads as true.
            Assert.Equal(2, kats.Items.Count);
            Assert.Equal("Auto", kats.Items[0].Name);
            Assert.Equal(1, kats.ItemById(2).ParentID);
            Assert.True(kats.ItemById(3).Einnahme);
            Assert.Equal("Tanken", kats.NameByID(2));
            Assert.Equal("", kats.NameByID(99));

            RecordSet rs = new RecordSet("SELECT * FROM Kategorien", c);
            // GetKatID resolves a colon path: Auto:Tanken gives 2. A missing leaf gives 0 unless
            // the last argument is true, in which case it is created as ID 4 under Auto, and a
            // freshly loaded list sees it.
            Assert.Equal(2, kats.GetKatID("Auto:Tanken", false, rs, c, true));
            Assert.Equal(0, kats.GetKatID("Auto:Versicherung", false, rs, c, false));
            int neu = kats.GetKatID("Auto:Versicherung", false, rs, c, true);
            Assert.Equal(4, neu);
            Assert.Equal(1, new MibelixKategorien(c).ItemById(neu).ParentID);
            c.Close();
        }
    }
}
