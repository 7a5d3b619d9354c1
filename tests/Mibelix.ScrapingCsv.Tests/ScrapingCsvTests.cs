using System;
using System.IO;
using BankWebsite;
using Mibelix.Banco.Option;
using Mibelix.Banco.Scraping;
using Mibelix.Banco.Scraping.Classes;
using Mibelix.Banco.Scraping.Properties;
using ScriptService;
using Xunit;

namespace Mibelix.ScrapingCsv.Tests
{
    /// <summary>
    /// MibelixScraper with a control script whose step "exportCsv" downloads the CSV export of the bank
    /// website stand-in; ParseCSV hands the file to 024's MibelixImport, as the program does.
    /// </summary>
    public class ScrapingCsvTests : IDisposable
    {
        private const string Blz = "99900000";
        private readonly string work = Path.Combine(Path.GetTempPath(), "ScrapingCsvTests", Guid.NewGuid().ToString("N"));
        private readonly string daten;
        private readonly BankSite bank = new BankSite("kunde", "geheim");
        private readonly ScriptServer service;

        public ScrapingCsvTests()
        {
            daten = Path.Combine(work, "Daten");
            Directory.CreateDirectory(daten);
            // the program's data folder holds Import.xml, the column names of the CSV import
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import.xml"), Path.Combine(daten, "Import.xml"));
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, Path.Combine(work, "BanCoUser.aop7"));
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.PathData, daten);
            service = new ScriptServer(Path.Combine(work, "Service"));
            Settings.Default["Mibelix_Banco_Scraping_de_alfag_bancopicit_Service1"] = service.Url;
            Settings.Default["Mibelix_Banco_Scraping_de_syrinor_bancopicit_Service1"] = service.Url;
            bank.Add("28.02.2024", "-80,00", "Stadtwerke", "Abschlag Februar");
            bank.Add("05.03.2024", "2.500,00", "Firma Muster GmbH", "Gehalt März");
            bank.Add("12.03.2024", "-12,50", "Bäckerei Korn", "Kartenzahlung");
        }

        public void Dispose()
        {
            bank.Dispose();
            service.Dispose();
            Directory.Delete(work, true);
        }

        [Fact]
        public void DoUmsaetze_CsvExportImportiertDieUmsaetzeUeberDenImport()
        {
            // log in, choose the date range, download the CSV export
            string script = "<htmlnodes url=\"" + bank.Url + "\" version=\"1\">"
                + "<element elementType=\"input\" name=\"username\" type=\"text\" />"
                + "<element elementType=\"input\" name=\"password\" type=\"password\" />"
                + "<element elementType=\"input\" name=\"anmelden\" type=\"submit\" />"
                + "<element elementType=\"input\" name=\"von\" title=\"vonDatum\" />"
                + "<element elementType=\"input\" name=\"bis\" title=\"bisDatum\" />"
                + "<element elementType=\"input\" name=\"anzeigen\" type=\"submit\" />"
                + "<element elementType=\"a\" innertext=\"CSV-Export\" title=\"exportCsv\" />"
                + "</htmlnodes>";
            service.Store(Blz, Crypter.Encrypt(script, null), 1);
            var scraper = new MibelixScraper();
            scraper.SetPaths(work, daten);
            scraper.Zugang.BLZ = Blz;
            scraper.Zugang.Username = "kunde";
            scraper.Zugang.Password = "geheim";
            scraper.Zugang.AccountNr = "1234567890";

            Assert.True(scraper.DoUmsaetze("20240301", "20240331"));

            // 024 reads the file (ISO-8859-1) in the system code page, under Mono UTF-8: the columns
            // with umlauts (Empfänger, Währung) are not matched there and so not checked here
            Assert.Equal(2, scraper.GetUmsatzCount());
            var u = scraper.GetUmsatz(0);
            Assert.Equal("20240312", u.Buchungsdatum);
            Assert.Equal("20240312", u.Wertstellungsdatum);
            Assert.Equal("-12,50", u.Betrag);
            Assert.Equal("Kartenzahlung", u.VWZ);
            Assert.Equal("2500,00", scraper.GetUmsatz(1).Betrag);
            // the downloaded CSV is removed once it is imported
            Assert.Empty(Directory.GetFiles(daten, "*.csv"));
        }

        [Fact]
        public void DoUmsaetze_AmexZeileOhneBuchungsdatumBleibtErhalten()
        {
            // BLZ 90002001: the fifth field holds "Buchungsdatum dd/mm/yyyy", on the second line it is empty
            File.WriteAllText(Path.Combine(work, "amex.csv"), "\"05/03/2024\",\"Ref 1\",\"12,50\",\"Korn\",\"Buchungsdatum 06/03/2024\"\r\n"
                + "\"07/03/2024\",\"Ref 2\",\"80,00\",\"Stadtwerke\",\"\"\r\n");
            File.WriteAllText(Path.Combine(work, "konto.html"), "<html><body><a href=\"amex.csv\">CSV-Export</a></body></html>");
            service.Store("90002001", Crypter.Encrypt("<htmlnodes url=\"" + Path.Combine(work, "konto.html") + "\" version=\"1\">"
                + "<element elementType=\"a\" innertext=\"CSV-Export\" title=\"exportCsv\" /></htmlnodes>", null), 1);
            var scraper = new MibelixScraper();
            scraper.SetPaths(work, daten);
            scraper.Zugang.BLZ = "90002001";
            scraper.Zugang.AccountNr = "1234567890";

            Assert.True(scraper.DoUmsaetze("20240301", "20240331"));

            Assert.Equal(2, scraper.GetUmsatzCount());
            Assert.Equal("-80,00", scraper.GetUmsatz(1).Betrag);
        }
    }
}
