// Example: calls the scraping COM class of 031 (ProgId Mibelix.Banco.Scraping) as the main program does: it
// sets the paths and the Zugang, calls DoUmsaetze and reads GetUmsatz and Saldo. The control script of the
// bank code comes from the script service stand-in (stubs/ScriptService), the pages from the bank website
// stand-in (stubs/BankWebsite); both run on 127.0.0.1 with free ports, the setting of the service address
// points at the first.
using System;
using System.IO;
using BankWebsite;
using Mibelix.Banco.Scraping;
using Mibelix.Banco.Scraping.Classes;
using Mibelix.Banco.Scraping.Properties;
using ScriptService;

namespace ScrapingExample
{
    class Program
    {
        const string Blz = "99900000";

        static int Main(string[] args)
        {
            string work = Path.Combine(Path.GetTempPath(), "ScrapingExample");
            if (Directory.Exists(work))
                Directory.Delete(work, true);
            string daten = Path.Combine(work, "Daten");
            Directory.CreateDirectory(daten);

            using (var bank = new BankSite("kunde", "geheim"))
            using (var service = new ScriptServer(Path.Combine(work, "Service")))
            {
                bank.Saldo = 1234.56m;
                bank.Add("28.02.2024", "-80,00", "Stadtwerke", "Abschlag Februar");
                bank.Add("05.03.2024", "2.500,00", "Firma Muster GmbH", "Gehalt März");
                bank.Add("12.03.2024", "-12,50", "Bäckerei Korn", "Kartenzahlung");

                // the control script as the teach-in wizard sends it: encrypted
                string script = "<htmlnodes url=\"" + bank.Url + "\" version=\"1\">"
                    + "<element elementType=\"input\" name=\"username\" type=\"text\" />"
                    + "<element elementType=\"input\" name=\"password\" type=\"password\" />"
                    + "<element elementType=\"input\" name=\"anmelden\" type=\"submit\" />"
                    + "<element elementType=\"input\" name=\"von\" title=\"vonDatum\" />"
                    + "<element elementType=\"input\" name=\"bis\" title=\"bisDatum\" />"
                    + "<element elementType=\"input\" name=\"anzeigen\" type=\"submit\" />"
                    + "<parserelements>"
                    + "<parserelement umsatzidentifier=\"BUCHUNG\" elementType=\"td\" class=\"buchung\" xpath=\"\" />"
                    + "<parserelement umsatzidentifier=\"EMPFAENGER\" elementType=\"td\" class=\"empf\" xpath=\"\" />"
                    + "<parserelement umsatzidentifier=\"REASON\" elementType=\"td\" class=\"vwz\" xpath=\"\" />"
                    + "<parserelement umsatzidentifier=\"AMOUNT\" elementType=\"td\" class=\"betrag\" xpath=\"\" />"
                    + "<parserelement umsatzidentifier=\"SALDO\" elementType=\"span\" class=\"saldo\" xpath=\"\" />"
                    + "</parserelements></htmlnodes>";
                service.Store(Blz, Crypter.Encrypt(script, null), 1);
                Settings.Default["Mibelix_Banco_Scraping_de_alfag_bancopicit_Service1"] = service.Url;

                var scraper = new MibelixScraper();
                scraper.SetPaths(work, daten);
                scraper.Zugang.BLZ = Blz;
                scraper.Zugang.Username = "kunde";
                scraper.Zugang.Password = "geheim";
                scraper.Zugang.AccountNr = "1234567890";

                bool ok = scraper.DoUmsaetze("20240301", "20240331");
                Console.WriteLine("DoUmsaetze: " + ok + (ok ? "" : " - " + scraper.Error.Code + " " + scraper.Error.Message));
                for (int i = 0; i < scraper.GetUmsatzCount(); i++)
                {
                    Umsatz u = scraper.GetUmsatz(i);
                    Console.WriteLine(u.Buchungsdatum + "  " + u.Betrag.PadLeft(10) + "  " + u.Empf + " / " + u.VWZ);
                }
                Console.WriteLine("Saldo: " + scraper.Saldo.Wert + " am " + scraper.Saldo.Datum);
                return ok && scraper.GetUmsatzCount() > 0 ? 0 : 1;
            }
        }
    }
}
