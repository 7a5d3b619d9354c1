/*
 * Drives the scraper as a host would. The constructor creates a work folder with a Daten subfolder
 * and starts a local script server and a bank website that accepts one login. It also redirects
 * both web service URL settings to the script server and seeds the bank with a balance and three
 * bookings. Each test then either stores an encrypted control script on the service under the bank
 * code and calls DoUmsaetze, or writes a script and an HTML page to disk and calls DoTestUmsaetze.
 * Results come back through GetUmsatzCount, GetUmsatz, Saldo and Error, and Dispose stops both
 * servers before deleting the folder.
 */
using System;
using System.IO;
using BankWebsite;
using Mibelix.Banco.Scraping;
using Mibelix.Banco.Scraping.Classes;
using Mibelix.Banco.Scraping.Properties;
using ScriptService;
using Xunit;

namespace Mibelix.Scraping.Tests
{
    /// <summary>
    /// MibelixScraper as the host calls it, against the script service and bank website stand-ins on 127.0.0.1.
    /// </summary>
    public class ScraperTests : IDisposable
    {
        /// <summary>
        /// The bank code under which scripts are stored on the service and cached in Daten, either
        /// as Blz.xml or with an order-kind prefix.
        /// </summary>
        private const string Blz = "99900000";
        private readonly string work = Path.Combine(Path.GetTempPath(), "ScrapingTests", Guid.NewGuid().ToString("N"));
        private readonly string daten;
        /// <summary>
        /// The bank site accepts only these credentials, so a scraper built with another password
        /// fails at login.
        /// </summary>
        private readonly BankSite bank = new BankSite("kunde", "geheim");
        private readonly ScriptServer service;

        public ScraperTests()
        {
            daten = Path.Combine(work, "Daten");
            Directory.CreateDirectory(daten);
            service = new ScriptServer(Path.Combine(work, "Service"));
            // Both service URL entries in the shared Settings.Default are overwritten, so the
            // scraper asks the local server whichever entry it uses.
            Settings.Default["Mibelix_Banco_Scraping_de_alfag_bancopicit_Service1"] = service.Url;
            Settings.Default["Mibelix_Banco_Scraping_de_syrinor_bancopicit_Service1"] = service.Url;
            bank.Saldo = -1234.56m;
            // The first booking lies before the queried month, so DoUmsaetze returns two of the
            // three bookings.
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

        private static string Parser(string betragClass = "betrag")
        {
            // Each rule maps one booking field to a td or span class on the page. The class of the
            // amount column is a parameter, so a script can point at a column the page lacks.
            return "<parserelements>"
                + "<parserelement umsatzidentifier=\"BUCHUNG\" elementType=\"td\" class=\"buchung\" xpath=\"\" />"
                + "<parserelement umsatzidentifier=\"EMPFAENGER\" elementType=\"td\" class=\"empf\" xpath=\"\" />"
                + "<parserelement umsatzidentifier=\"REASON\" elementType=\"td\" class=\"vwz\" xpath=\"\" />"
                + "<parserelement umsatzidentifier=\"AMOUNT\" elementType=\"td\" class=\"" + betragClass + "\" xpath=\"\" />"
                + "<parserelement umsatzidentifier=\"SALDO\" elementType=\"span\" class=\"saldo\" xpath=\"\" />"
                + "</parserelements>";
        }

        /// <summary>control script: log in, choose the date range, read the table</summary>
        private string Script(int version, string betragClass = "betrag")
        {
            // The version attribute ends up in the cached file and is what the update test checks.
            // The elements cover the login fields, the two date fields and the show button, in
            // that order, followed by the parser rules.
            return "<htmlnodes url=\"" + bank.Url + "\" version=\"" + version + "\">"
                + "<element elementType=\"input\" name=\"username\" type=\"text\" />"
                + "<element elementType=\"input\" name=\"password\" type=\"password\" />"
                + "<element elementType=\"input\" name=\"anmelden\" type=\"submit\" />"
                + "<element elementType=\"input\" name=\"von\" title=\"vonDatum\" />"
                + "<element elementType=\"input\" name=\"bis\" title=\"bisDatum\" />"
                + "<element elementType=\"input\" name=\"anzeigen\" type=\"submit\" />"
                + Parser(betragClass) + "</htmlnodes>";
        }

        /// <summary>stored test script with the given elements, and the local page; gives the page's path</summary>
        private string Testseite(string elemente, string html)
        {
            // Written unencrypted straight into Daten as Blz.xml, with a loopback URL;
            // DoTestUmsaetze applies it to the local page instead of the bank site.
            File.WriteAllText(Path.Combine(daten, Blz + ".xml"), "<htmlnodes url=\"http://127.0.0.1/\" version=\"1\">" + elemente + "</htmlnodes>");
            string seite = Path.Combine(work, "konto.html");
            File.WriteAllText(seite, html);
            return seite;
        }

        private MibelixScraper Scraper(string password = "geheim")
        {
            var scraper = new MibelixScraper();
            // SetPaths sets the work folder and the Daten folder where scripts are cached.
            scraper.SetPaths(work, daten);
            scraper.Zugang.BLZ = Blz;
            scraper.Zugang.Username = "kunde";
            scraper.Zugang.Password = password;
            scraper.Zugang.AccountNr = "1234567890";
            return scraper;
        }

        [Fact]
        public void DoUmsaetze_LiestUmsaetzeImZeitraumUndSaldoMitDerSteuerdateiDesDienstes()
        {
            service.Store(Blz, Crypter.Encrypt(Script(1), null), 1);
            var scraper = Scraper();

            // The range is one month, given in yyyyMMdd.
            Assert.True(scraper.DoUmsaetze("20240301", "20240331"));

            // Results come newest first, so index 0 is the last booking. Dates come back as
            // yyyyMMdd and amounts lose the thousands separator (2.500,00 becomes 2500,00). The
            // balance is written with a comma and no grouping.
            Assert.Equal(2, scraper.GetUmsatzCount());
            Umsatz u = scraper.GetUmsatz(0);
            Assert.Equal("20240312", u.Buchungsdatum);
            Assert.Equal("-12,50", u.Betrag);
            Assert.Equal("Bäckerei Korn", u.Empf);
            Assert.Equal("Kartenzahlung", u.VWZ);
            Assert.Equal("2500,00", scraper.GetUmsatz(1).Betrag);
            Assert.Equal("-1234,56", scraper.Saldo.Wert);
            // the downloaded script is kept decrypted for the next run
            Assert.Contains("<htmlnodes", File.ReadAllText(Path.Combine(daten, Blz + ".xml")));
        }

        [Fact]
        public void DoUmsaetze_FalschesPasswort_MeldetFehler()
        {
            service.Store(Blz, Crypter.Encrypt(Script(1), null), 1);
            var scraper = Scraper("falsch");

            Assert.False(scraper.DoUmsaetze("20240301", "20240331"));

            // No bookings remain, and the error code is the same one a failing script step gives
            // in the local test.
            Assert.Equal(0, scraper.GetUmsatzCount());
            Assert.Equal("9010", scraper.Error.Code);
        }

        [Fact]
        public void DoUmsaetze_NeuereSteuerdateiDesDienstesErsetztDieGespeicherte()
        {
            // stored script version 1 reads the amounts from a column the page does not have
            File.WriteAllText(Path.Combine(daten, Blz + ".xml"), Script(1, "alt"));
            // The service holds version 2 with the right amount class. After the run the cached
            // file carries version 2, so the newer script was used and stored.
            service.Store(Blz, Crypter.Encrypt(Script(2), null), 2);
            var scraper = Scraper();

            Assert.True(scraper.DoUmsaetze("20240301", "20240331"));

            Assert.Equal(2, scraper.GetUmsatzCount());
            Assert.Contains("version=\"2\"", File.ReadAllText(Path.Combine(daten, Blz + ".xml")));
        }

        [Fact]
        public void DoTestUmsaetze_LiestUmsaetzeUndSaldoDerLokalenSeite()
        {
            string seite = Testseite(Parser(), "<html><body><div>Saldo: <span class=\"saldo\">5.000,00 S</span></div><table>"
                + "<tr><td class=\"buchung\">01.04.2024</td><td class=\"empf\">Vermieter</td><td class=\"vwz\">Miete April</td><td class=\"betrag\">-750,00 EUR</td></tr>"
                + "</table></body></html>");
            var scraper = Scraper();

            Assert.True(scraper.DoTestUmsaetze(seite));

            Assert.Equal(1, scraper.GetUmsatzCount());
            Assert.Equal("20240401", scraper.GetUmsatz(0).Buchungsdatum);
            // The EUR suffix of the cell is dropped from the amount.
            Assert.Equal("-750,00", scraper.GetUmsatz(0).Betrag);
            Assert.Equal("Miete April", scraper.GetUmsatz(0).VWZ);
            // "S" marks a debit balance
            Assert.Equal("-5000,00", scraper.Saldo.Wert);

            // A missing page file gives false and a different code from a failed step.
            Assert.False(scraper.DoTestUmsaetze(Path.Combine(work, "fehlt.html")));
            Assert.Equal("9000", scraper.Error.Code);
        }

        [Fact]
        public void DoTestUmsaetze_SaldoMitKleinemSImText_BleibtPositiv()
        {
            string seite = Testseite(Parser(), "<html><body><span class=\"saldo\">Kontostand: 5.000,00 EUR</span><table>"
                + "<tr><td class=\"buchung\">01.04.2024</td><td class=\"betrag\">-750,00</td></tr></table></body></html>");
            var scraper = Scraper();

            Assert.True(scraper.DoTestUmsaetze(seite));

            // The lowercase s in the label text does not mark a debit, so the balance stays
            // positive; the label itself is stripped from the value.
            Assert.Equal("5000,00", scraper.Saldo.Wert);
        }

        [Fact]
        public void DoTestUmsaetze_SchrittSchlaegtFehl_MeldetFehler()
        {
            // der Schritt klickt eine Schaltfläche, die es auf der lokalen Seite nicht gibt
            string seite = Testseite("<element elementType=\"input\" name=\"anzeigen\" type=\"submit\" />" + Parser(),
                "<html><body><table></table></body></html>");
            var scraper = Scraper();

            // The missing button makes the step fail, so the run returns false instead of reading
            // the empty table.
            Assert.False(scraper.DoTestUmsaetze(seite));
            Assert.Equal("9010", scraper.Error.Code);
        }

        [Fact]
        public void DoTestUmsaetze_BetragsregelOhneTrefferAufDerSeite_BehaeltDieUebrigenUmsaetze()
        {
            // getrennte Regeln für Soll- und Haben-Beträge; im Zeitraum gibt es nur Lastschriften
            string seite = Testseite("<parserelements>"
                + "<parserelement umsatzidentifier=\"BUCHUNG\" elementType=\"td\" class=\"buchung\" xpath=\"\" />"
                + "<parserelement umsatzidentifier=\"AMOUNT\" elementType=\"td\" class=\"soll\" xpath=\"\" />"
                + "<parserelement umsatzidentifier=\"AMOUNT\" elementType=\"td\" class=\"haben\" xpath=\"\" />"
                + "</parserelements>",
                "<html><body><table>"
                + "<tr><td class=\"buchung\">01.04.2024</td><td class=\"soll\">-750,00</td></tr>"
                + "<tr><td class=\"buchung\">02.04.2024</td><td class=\"soll\">-12,50</td></tr>"
                + "</table></body></html>");
            var scraper = Scraper();

            // The haben rule matches nothing on the page. The run still succeeds, and the bookings
            // found through the soll rule are kept with their amounts.
            Assert.True(scraper.DoTestUmsaetze(seite));

            Assert.Equal(2, scraper.GetUmsatzCount());
            Assert.Equal("-12,50", scraper.GetUmsatz(1).Betrag);
        }

        [Fact]
        public void DoTestUmsaetze_WertFuerEinFeldOhneValueAttribut_WirdGesetzt()
        {
            string seite = Testseite("<element elementType=\"input\" name=\"kontonr\" valuetoset=\"value\" valueset=\"1234567890\" />" + Parser(),
                "<html><body><form><input name=\"kontonr\" /></form><table>"
                + "<tr><td class=\"buchung\">01.04.2024</td><td class=\"empf\">Vermieter</td><td class=\"vwz\">Miete April</td><td class=\"betrag\">-750,00</td></tr>"
                + "</table></body></html>");
            var scraper = Scraper();

            // The input has no value attribute; valuetoset and valueset fill it, and the run goes
            // on to read the one booking.
            Assert.True(scraper.DoTestUmsaetze(seite));

            Assert.Equal(1, scraper.GetUmsatzCount());
        }

        [Fact]
        public void GetLog_MaskiertDasPasswort()
        {
            service.Store(Blz, Crypter.Encrypt(Script(1), null), 1);
            var scraper = Scraper();
            // ExtendedLog makes the run write a detailed log. In it the password field must appear
            // masked, and the password itself must not appear anywhere.
            scraper.ExtendedLog = true;
            Assert.True(scraper.DoUmsaetze("20240301", "20240331"));

            string log = scraper.GetLog();

            Assert.Contains("password=******", log);
            Assert.DoesNotContain("geheim", log);
        }

        [Fact]
        public void GetSupportedKontenUndIsGVAllowed_FragenDenDienst()
        {
            service.Store(Blz, Crypter.Encrypt(Script(1), null), 1);
            service.Store("99900001", Crypter.Encrypt(Script(1), null), 1);
            // This overload stores a script for one order kind of a bank code. IsGVAllowed is true
            // for that kind and false for a kind that has no script.
            service.Store(Blz, "HKEKA", Crypter.Encrypt(Script(1), null));
            var scraper = Scraper();

            // Supported bank codes come back joined by the character |.
            Assert.Equal(Blz + "|99900001", scraper.GetSupportedKonten());
            Assert.True(scraper.IsGVAllowed(Blz, "HKEKA", ""));
            Assert.False(scraper.IsGVAllowed(Blz, "HKAOM", ""));
            // an empty cached script forbids the order without asking the service
            File.WriteAllText(Path.Combine(daten, "HKEKA_" + Blz + ".xml"), "");
            Assert.False(scraper.IsGVAllowed(Blz, "HKEKA", ""));
        }
    }
}
