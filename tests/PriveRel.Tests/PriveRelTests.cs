/*
 * Tests the payment matching of PriveRel: how compareItems and the matchClass helpers score a bank
 * transaction (umsaetze) against orders (bestellungen), how a CSV statement is read, how the PDF
 * booking list is built, how the settings windows open, how the finAPI import talks to local HTTP
 * servers, and how the plug-in is loaded through RenlaZo. The helpers auftrag, umsatz and abgleich
 * build orders, transactions and an ALFmain whose orders sit in the static
 * ALFmain.compare.bestellung, so each abgleich call replaces the orders of earlier tests. Settings
 * live in static fields reached by reflection. Several tests change them, the thread culture or
 * global configuration and set the old value back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using PriveRel;
using Xunit;

namespace PriveRel.Tests
{
    /// <summary>
    /// Matching, CSV import, PDF export and plug-in loading of the payment matching. The windows
    /// are built (not shown), so the tests need a display (xvfb-run); no SQL Server is used.
    /// </summary>
    [Collection("PriveRel")]
    public class PriveRelTests
    {
        /// <summary>
        /// Builds an order with empty text fields and amounts written with a dot; the customer
        /// number is K plus 7000 + k, so k = 2 gives K7002, and the open amount equals the full
        /// amount unless offen is given.
        /// </summary>
        private static bestellungen auftrag(int k, string nr, string name, string betrag, string offen = null)
        {
            return new bestellungen
            {
                kBestellung = k, BestellNr = nr, extBestellNr = "", cRechnungsNr = "", KundenNr = "K" + (7000 + k), EbayName = "",
                cVorname = "", cNachname = name, Firma = "", cMail = "", cBestellHinweisText = "", cExternalTransactionId = "",
                cVerwendungszweck = "", Betrag = betrag, Betragoffen = offen ?? betrag, dErstellt = new DateTime(2024, 1, 1), kFirma = "1"
            };
        }

        private static umsaetze umsatz(string vzweck, string name, string betrag)
        {
            // Parsing with the invariant culture reads 49.90 as 49.9 whatever the thread culture;
            // the sign picks the direction and the absolute value is stored, so -53.50 becomes
            // 53.5 outgoing, and 0 also counts as outgoing.
            double wert = double.Parse(betrag, System.Globalization.CultureInfo.InvariantCulture);
            return new umsaetze
            {
                Vzweck = vzweck, Name = name, Vorname = name, Nachname = "", Betrag = betrag, datum = "2024-01-10",
                BuchungsDatum = new DateTime(2024, 1, 10), negativ_PositivBetrag = Math.Abs(wert),
                UmsatzRichtung = wert > 0 ? umsaetze.Richtung.Eingang : umsaetze.Richtung.Ausgang
            };
        }

        /// <summary>
        /// The main window in worker mode, as runPluginWorker uses it, with the given orders.
        /// </summary>
        private static ALFmain abgleich(params bestellungen[] auftraege)
        {
            var main = new ALFmain("", "1", "1", "eazybusiness", "", true);
            // The list is static, so this replaces the orders of any earlier test; the array is
            // copied into a new list.
            ALFmain.compare.bestellung = new List<bestellungen>(auftraege);
            return main;
        }

        private static void setFeld(string name, object wert)
        {
            // Type.GetField(string) finds only public fields, so name must be a public static
            // field of settings.felder; otherwise GetField returns null and the SetValue call
            // throws.
            typeof(ALFmain).Assembly.GetType("PriveRel.settings.felder").GetField(name).SetValue(null, wert);
        }

        [Fact]
        public void CompareItems_OrderNumberAndAmount_AssignsThatOrderForBooking()
        {
            // Orders 2 and 3 share the amount 49.90; only the order number in the reference tells
            // them apart.
            ALFmain main = abgleich(auftrag(1, "AU-10001", "Meier", "12.00"), auftrag(2, "AU-10002", "Schulz", "49.90"), auftrag(3, "AU-10003", "Krause", "49.90"));
            umsaetze u = umsatz("Bestellung AU-10002 vielen Dank", "Erika Musterfrau", "49.90");

            int punkte = main.compareItems(u);

            // Exactly one position may be assigned, and the score that compareItems returns is
            // that position's MatchValue.
            buchungsDaten position = Assert.Single(u.positivBuchung, x => x.zugeordnet);
            Assert.Equal(2, position.bestellung.kBestellung);
            Assert.Equal("49.90", position.fWert);
            Assert.True(u.verbucheUmsatz);
            Assert.Equal(position.MatchValue, punkte);
            // Order 1 matches neither the amount nor the number in the text and does not appear
            // even as a candidate.
            Assert.DoesNotContain(u.positivBuchung, x => x.bestellung.kBestellung == 1);
        }

        [Fact]
        public void CompareItems_PartialPayment_IsBookedOnlyWithTheSetting()
        {
            ALFmain main = abgleich(auftrag(5, "AU-20005", "Schulz", "100.00"));
            // 40.00 paid against 100.00 open is a partial payment: the order is assigned either
            // way, but the transaction is booked only when teilZahlungen is on.
            umsaetze u = umsatz("Teilzahlung AU-20005", "Schulz", "40.00");
            setFeld("teilZahlungen", false);
            main.compareItems(u);
            Assert.Equal(5, Assert.Single(u.positivBuchung, x => x.zugeordnet).bestellung.kBestellung);
            Assert.False(u.verbucheUmsatz);

            setFeld("teilZahlungen", true);
            // Clearing the positions makes the second run start from none, so the assertion sees
            // only its result.
            u.positivBuchung = new List<buchungsDaten>();
            main.compareItems(u);
            // The setting goes back before the assertion, so a failing check cannot leave it on
            // for the other tests.
            setFeld("teilZahlungen", false);
            Assert.True(u.verbucheUmsatz);
        }

        [Fact]
        public void GetMatchTeilbetrag_FullPartialAndSkonto()
        {
            bestellungen b = auftrag(7, "AU-7", "X", "100.00", "100.00");
            b.BetragSkonto = 2.00;
            int gesamt = punkte.values.GesamtBetrag, teil = punkte.values.TeilBetrag;

            // A paid amount equal to the open amount gets the full GesamtBetrag points even with
            // no other hits (0).
            Assert.Equal(gesamt, matchClass.getMatchTeilbetrag("100.00", "100.00", b, gesamt, teil, 0, false).punkte);
            // a part of the open amount counts only beside other hits of the order
            Assert.Equal(teil, matchClass.getMatchTeilbetrag("40.00", "100.00", b, gesamt, teil, punkte.values.aehnlich, false).punkte);
            Assert.Equal(0, matchClass.getMatchTeilbetrag("40.00", "100.00", b, gesamt, teil, punkte.values.aehnlich - 1, false).punkte);
            // 140.00 exceeds the open 100.00 and scores 0 even beside 50 points of other hits.
            Assert.Equal(0, matchClass.getMatchTeilbetrag("140.00", "100.00", b, gesamt, teil, 50, false).punkte);
            // With the last argument true, 98.00 is taken as 100.00 minus the 2.00 discount: it
            // gets full points, and the computed discount of 2.00 is returned.
            betragMatching skonto = matchClass.getMatchTeilbetrag("98.00", "100.00", b, gesamt, teil, 0, false, true);
            Assert.Equal(gesamt, skonto.punkte);
            Assert.Equal("2.00", skonto.skonto.ausgerechnet);
            Assert.Null(matchClass.getMatchTeilbetrag("98.00", "100.00", b, gesamt, teil, 0, false).skonto);
        }

        [Fact]
        public void GetMatch_ExactContainsShortValuesAndOwnRules()
        {
            // The value occurs exactly as written, which gives the full 15 points.
            Assert.Equal(15, matchClass.getMatch("Re AU-10002 danke", "AU-10002", 15, 8, "BestellNr", 8, false));
            // written without the dash: found only after reducing to letters and digits
            Assert.Equal(8, matchClass.getMatch("Re AU10002 danke", "AU-10002", 15, 8, "BestellNr", 8, false));
            Assert.Equal(0, matchClass.getMatch("Re AU-10003 danke", "AU-10002", 15, 8, "BestellNr", 8, false));
            // Short values score nothing here although they occur in the text: 12 as a customer
            // number, and Li as a person name.
            Assert.Equal(0, matchClass.getMatch("Kunde 12 danke", "12", 15, 8, "KundenNummer", 2, false));
            Assert.Equal(0, matchClass.getMatchPerson("Zahlung von Li Wang", "Li", 10, 5, 3, false));
            // A name written in capitals still matches the value for the full 10 points.
            Assert.Equal(10, matchClass.getMatchPerson("Erika MUSTERFRAU", "Musterfrau", 10, 5, 2, false));

            var regeln = typeof(ALFmain).Assembly.GetType("PriveRel.settings.felder").GetField("eigenesRegEx");
            // One own rule for invoice numbers: the pattern turns RG Nr. with any spaces and an
            // optional dot into RE-, and a hit scores the rule's 12 points.
            regeln.SetValue(null, new List<settings.ownRegExClass> { new settings.ownRegExClass { art = "RechnungsNr", pattern = @"RG\s*Nr\.?\s*", replacewith = "RE-", punkte = 12 } });
            try
            {
                // RG Nr. 4711 becomes RE-4711 and matches for 12 instead of the usual 15.
                Assert.Equal(12, matchClass.getMatch("RG Nr. 4711", "RE-4711", 15, 8, "RechnungsNr", 7, false));
                // The rule applies only to its own art, so for BestellNr the same text scores 0.
                Assert.Equal(0, matchClass.getMatch("RG Nr. 4711", "RE-4711", 15, 8, "BestellNr", 7, false));
            }
            finally
            {
                regeln.SetValue(null, null);
            }
        }

        [Fact]
        public void CompareItems_PayPalTransactionId_PicksTheOrderWithThatId()
        {
            bestellungen gesucht = auftrag(9, "AU-9", "Schmidt", "25.00");
            // Both orders have the same name and amount; only order 9 carries the transaction ID
            // that appears in the reference text.
            gesucht.cExternalTransactionId = "8RT45512AB0098731";
            ALFmain main = abgleich(auftrag(8, "AU-8", "Schmidt", "25.00"), gesucht);
            umsaetze u = umsatz("PayPal Payment Completed 8RT45512AB0098731 schmidt@example.org", "PayPal Europe", "25.00");
            u.paypal = true;

            main.compareItems(u);

            Assert.Equal(9, Assert.Single(u.positivBuchung, x => x.zugeordnet).bestellung.kBestellung);
            Assert.Equal("8RT45512AB0098731", gesucht.PayPalTransactionId.TransactionID);
            // The ID cut short by its last character scores 0, so a partial ID is no hit.
            Assert.Equal(0, matchClass.getMatchPayPalTransactionID("Payment 8RT45512AB009873", gesucht.cExternalTransactionId, 30, 16, false).returnPunkte);
        }

        [Fact]
        public void CompareItems_ReturnDebitAboveOrderValue_SplitsWriteOffAndFee()
        {
            // An order of 50.00 with nothing open, hit by a return debit of 53.50.
            bestellungen b = auftrag(4, "AU-40004", "Weber", "50.00", "0.00");
            b.cVorname = "Hans";
            ALFmain main = abgleich(b);
            umsaetze u = umsatz("Ruecklastschrift AU-40004", "Hans Weber", "-53.50");

            main.compareItems(u);

            buchungsDaten position = Assert.Single(u.negativBuchung, x => x.zugeordnet);
            // The debit splits into the 50.00 order value written off and the remaining 3.50 fee,
            // which is 53.50 − 50.00.
            Assert.Equal("50.00", position.bankruecklastkosten.ausbuchung.fWert);
            Assert.Equal("3.50", position.bankruecklastkosten.fWert);
            Assert.Empty(u.positivBuchung);
            Assert.False(u.verbucheUmsatz);
        }

        [Fact]
        public void CsvImport_ReadsBankStatementIntoUmsaetze()
        {
            string datei = Path.GetTempFileName();
            // A statement in ISO-8859-1 with a title line and a blank line before the header, a
            // quoted reference that contains the separator, a German amount with a thousands dot,
            // and a closing sum line.
            File.WriteAllText(datei,
                "Kontoauszug;Girokonto\r\n\r\n" +
                "Buchungstag;Valuta;Auftraggeber/Empfänger;Verwendungszweck;IBAN;BIC;Betrag\r\n" +
                "02.01.2024;02.01.2024;Erika Musterfrau;\"Bestellung AU-10002; danke\";DE02120300000000202051;BYLADEM1001;1.049,90\r\n" +
                "03.01.2024;03.01.2024;Stadtwerke;Abschlag Januar;DE75512108001245126199;SOGEDEFFXXX;-80,00\r\n" +
                "Summe;;;;;;969,90\r\n", Encoding.GetEncoding(28591));
            try
            {
                List<umsaetze> liste = import.csvImport.readCSV(datei);

                // The title, header and sum lines yield no transactions, so two remain.
                Assert.Equal(2, liste.Count);
                Assert.Equal("Erika Musterfrau", liste[0].Name);
                Assert.Equal("Bestellung AU-10002; danke", liste[0].Vzweck);
                // 1.049,90 is stored with a dot decimal and no thousands separator.
                Assert.Equal("1049.90", liste[0].Betrag);
                Assert.Equal(new DateTime(2024, 1, 2), liste[0].BuchungsDatum);
                Assert.Equal("DE02120300000000202051", liste[0].KTONUMMER);
                Assert.Equal(umsaetze.Richtung.Eingang, liste[0].UmsatzRichtung);
                Assert.Equal("-80.00", liste[1].Betrag);
                Assert.Equal(80.0, liste[1].negativ_PositivBetrag);
                Assert.Equal(umsaetze.Richtung.Ausgang, liste[1].UmsatzRichtung);
                Assert.NotEqual(liste[0].identityDB, liste[1].identityDB);
                // lvIndex is the row's position in the list, 1 for the second row.
                Assert.Equal(1, liste[1].lvIndex);
            }
            finally
            {
                File.Delete(datei);
            }
        }

        [Fact]
        public void PdfExport_WritesTheRowsGiven()
        {
            var tabelle = new DataTable();
            foreach (string spalte in new[] { "nVerbucht", "nNichtverbuchen", "typeBuchung", "cSKRManuell", "cSKR", "cExportText", "rechnungsJahr" })
            {
                tabelle.Columns.Add(spalte);
            }
            var konten = new DataTable();
            konten.Columns.Add("nKontoIban");
            konten.Columns.Add("nKontoID");
            konten.Rows.Add("DE89370400440532013000", "1");
            var form = new exportForm(konten);
            // Two booked orders: the first is paid in full, the second pays 100.00 against a
            // document of 120.00, which leaves an open rest of -20.00.
            form.pdfRows = new List<pdfRow>
            {
                new pdfRow { kBestellung = 1, typeBuchung = 0, kUmsatz = "11", kundenNr = "K-20001", name = "Erika Musterfrau", belegNr = "RE-50001", belegDatum = "02.01.2024", belegValue = 49.90, value = 49.90, rechnungsJahr = "2024", SKR = "8400", row = tabelle.Rows.Add("1", null, "0", "8400", null, null, "2024") },
                new pdfRow { kBestellung = 2, typeBuchung = 0, kUmsatz = "12", kundenNr = "K-20002", name = "Max Mustermann", belegNr = "RE-50002", belegDatum = "03.01.2024", belegValue = 120.00, value = 100.00, rechnungsJahr = "2024", SKR = "8400", row = tabelle.Rows.Add("1", null, "0", "8400", null, null, "2024") }
            };
            // as getExportData fills them: one list row per booked amount, the pdfRow in its Tag
            var liste = (ComponentOwl.BetterListView.BetterListView)typeof(exportForm).GetField("betterListView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            foreach (pdfRow zeile in form.pdfRows)
            {
                liste.Items.Add(new ComponentOwl.BetterListView.BetterListViewItem(zeile.name) { Tag = zeile });
            }
            ((System.Windows.Forms.Label)typeof(exportForm).GetField("lbl_startsaldo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = "1000";

            // The page header carries the $###$ marker, and the footer carries the text Fuss,
            // which the check below looks for.
            byte[] pdf = form.GetPDF("<html><head></head><body>" + form.BodyContent() + "</body></html>", "<html><head></head><body>Seite $###$</body></html>", "<html><head></head><body>Fuss</body></html>");

            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            var reader = new iTextSharp.text.pdf.PdfReader(pdf);
            var seiten = new StringBuilder();
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                // The page content streams are read as Latin-1 bytes; text there sits in
                // parentheses as PDF string literals, so the expected values are written inside
                // parentheses.
                seiten.Append(Encoding.GetEncoding(28591).GetString(reader.GetPageContent(i)));
            }
            string text = seiten.ToString();
            // booking list: both orders, the open rest of the second, the totals; reconciliation sheet:
            // 149.90 in, check sum against the start balance 1000 and the end balance 0
            foreach (string wert in new[] { "(K-20001)", "(RE-50001)", "(Erika)", "(K-20002)", "(RE-50002)", "(Rest-OP)", "(-20.00)", "(149.90)", "(-1149.90)", "(Buchungsliste)", "(Abstimmungsbeleg)", "(Fuss)" })
            {
                // 149.90 is 49.90 + 100.00, and -1149.90 is the end balance 0 less the start
                // balance 1000 and the 149.90.
                Assert.Contains(wert, text);
            }
        }

        [Fact]
        public void Einstellungen_EindeutigAtItsMaximum_OpensInChangePunkte()
        {
            // plug-in values: each key exists and holds 0
            var sql = new RenlaZo.Tests.TdsServer { Antwort = q => q.Contains("count(") || q.Contains("cPluginValue from")
                ? Tuple.Create(new[] { "n" }, new List<string[]> { new[] { q.Contains("count(") ? "1" : "0" } }) : null };
            // The server answers queries containing count( with 1 and cPluginValue queries with 0,
            // and any other query with null; the plug-in runner is pointed at it with the tool
            // PRIVERELS.
            pluginInfo.PluginRunner.connectionString = sql.ConnectionString;
            pluginInfo.PluginRunner.tool = new pluginInfo.tools("PRIVERELS");
            int alt = punkte.values.eindeutig;
            try
            {
                using (var fenster = new einstellungen())
                {
                    var felder = (Dictionary<string, System.Windows.Forms.Control>)typeof(einstellungen).GetField("felder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fenster);
                    // The settings window is built only to read the Maximum of its Eindeutig
                    // field, and eindeutig is set to that limit.
                    punkte.values.eindeutig = (int)((System.Windows.Forms.NumericUpDown)felder["Eindeutig"]).Maximum;
                }
                using (var fenster = new punkte.changePunkte())
                {
                    // The load handler is called directly because the window is never shown; an
                    // exception inside it reaches the test wrapped in a TargetInvocationException
                    // and fails it.
                    typeof(punkte.changePunkte).GetMethod("changePunkte_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fenster, new object[] { null, EventArgs.Empty });
                }
            }
            finally
            {
                punkte.values.eindeutig = alt;
                pluginInfo.PluginRunner.tool = null;
                sql.Dispose();
            }
        }

        [Fact]
        public void CsvExport_AmountAsTheDatabaseHandsItOver_KeepsItsValue()
        {
            var alt = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var tabelle = new DataTable();
                tabelle.Columns.Add("buchungsBetrag", typeof(decimal));
                tabelle.Rows.Add(49.90m);
                var konten = new DataTable();
                konten.Columns.Add("nKontoIban");
                konten.Columns.Add("nKontoID");
                var form = new exportForm(konten);
                // The decimal 49.90m keeps its two places, so ToString under de-DE gives 49,90,
                // the text getBetrag receives; it must return that text unchanged.
                string betrag = (string)typeof(exportForm).GetMethod("getBetrag", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { tabelle.Rows[0]["buchungsBetrag"].ToString() });
                Assert.Equal("49,90", betrag);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = alt;
            }
        }

        [Fact]
        public void FinApi_NeverUpdatedAccountLoadsAndAnExpiredTokenIsRenewed()
        {
            // plug-in values: each key exists and holds "demo" (finAPI user, password, worker accounts)
            var sql = new RenlaZo.Tests.TdsServer { Antwort = q => q.Contains("count(") || q.Contains("cPluginValue from")
                ? Tuple.Create(new[] { "n" }, new List<string[]> { new[] { q.Contains("count(") ? "1" : "demo" } }) : null };
            pluginInfo.PluginRunner.connectionString = sql.ConnectionString;
            pluginInfo.PluginRunner.tool = new pluginInfo.tools("PRIVERELS");
            var daten = new IO.Swagger.StandIn.FinApiDaten();
            daten.Users.Add(new Dictionary<string, string> { { "username", "demo" }, { "password", "demo" } });
            daten.BankConnections.Add(new IO.Swagger.Model.BankConnection { Id = 1, Bank = new IO.Swagger.Model.Bank { Name = "Musterbank" }, UpdateStatus = IO.Swagger.Model.BankConnection.UpdateStatusEnum.READY, AccountIds = { 1 } });
            // an account finAPI has never fetched: no last update yet
            daten.Accounts.Add(new IO.Swagger.Model.Account { Id = 1, BankConnectionId = 1, AccountName = "Girokonto", Iban = "DE89370400440532013000",
                Interfaces = { new IO.Swagger.Model.AccountInterface { Interface = IO.Swagger.Model.AccountInterface.InterfaceEnum.XS2A } } });
            // Binding port 0 lets the system pick a free port, which is read and then released for
            // the server.
            var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Settings.Default is found by reflection, and the old finAPI base path is kept so it
            // can be restored in finally.
            var einstellung = (System.Configuration.ApplicationSettingsBase)typeof(ALFmain).Assembly.GetType("PriveRel.Properties.Settings").GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            object basis = einstellung["PriveRel_finAPI_BasePath"];
            using (var server = new IO.Swagger.StandIn.FinApiServer(port, daten) { TokenLifetime = 3 })
            {
                server.Start();
                einstellung["PriveRel_finAPI_BasePath"] = "http://127.0.0.1:" + port;
                try
                {
                    using (var abruf = new import.finAPIImport(true))
                    {
                        // InsertFinApiData is private and is called by reflection; it must handle
                        // the never-fetched account without failing.
                        typeof(import.finAPIImport).GetMethod("InsertFinApiData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(abruf, null);
                    }
                    // the never-fetched account was sent for an update
                    Assert.NotNull(daten.Accounts[0].LastSuccessfulUpdate);

                    using (var fenster = new import.finAPI.settingswindow())
                    {
                        // Waiting 3.5 seconds lets the token lifetime of 3 run out, so
                        // GetAllBankConnections must get a new token before it lists the one
                        // connection.
                        System.Threading.Thread.Sleep(3500);
                        Assert.Equal("Musterbank", Assert.Single(fenster.GetAllBankConnections().Connections).Bank.Name);
                    }
                }
                finally
                {
                    einstellung["PriveRel_finAPI_BasePath"] = basis;
                    pluginInfo.PluginRunner.tool = null;
                    sql.Dispose();
                }
            }
        }

        [Fact]
        public void FinApi_FailingTransactionRequestKeepsTheRestOfTheDay()
        {
            // the service lists three transactions for the day and answers the request for the second with an error
            var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var http = new System.Net.HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            // The server answers by the last URL segment: dailyBalances lists transactions 1, 2
            // and 3 for one day, any other segment returns that ID as JSON, and ID 2 gets status
            // 500.
            new System.Threading.Thread(() =>
            {
                while (true)
                {
                    System.Net.HttpListenerContext c;
                    // GetContext throws once the listener is closed in finally, which ends the
                    // thread.
                    try { c = http.GetContext(); } catch (Exception) { return; }
                    string id = c.Request.Url.Segments[c.Request.Url.Segments.Length - 1];
                    byte[] antwort = Encoding.UTF8.GetBytes(id == "dailyBalances" ? "{\"dailyBalances\":[{\"date\":\"2024-03-01\",\"transactions\":[1,2,3]}]}" : "{\"id\":" + id + "}");
                    c.Response.StatusCode = id == "2" ? 500 : 200;
                    c.Response.OutputStream.Write(antwort, 0, antwort.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            // The window is created without running its constructor, and its finalizer is
            // suppressed so that it never runs on the half-built object.
            var fenster = (import.finAPI.settingswindow)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(import.finAPI.settingswindow));
            GC.SuppressFinalize(fenster);
            // The token is given an expiry of DateTime.MaxValue, so it counts as valid for the
            // whole test.
            typeof(import.finAPI.settingswindow).GetField("_accessToken", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fenster, "token");
            typeof(import.finAPI.settingswindow).GetField("_accessTokenExpiry", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fenster, DateTime.MaxValue);
            string basis = IO.Swagger.Client.Configuration.Default.BasePath;
            // The client's default configuration is static, so the old base path is saved and then
            // restored.
            IO.Swagger.Client.Configuration.Default.BasePath = "http://127.0.0.1:" + port;
            try
            {
                // Transaction 2 fails with 500 and is left out, while 1 and 3 are still returned
                // in order.
                Assert.Equal(new long?[] { 1, 3 }, fenster.GetDailyBalances(new DateTime(2024, 3, 1), new List<long?> { 1 }).ConvertAll(t => t.Id));
            }
            finally
            {
                IO.Swagger.Client.Configuration.Default.BasePath = basis;
                http.Close();
            }
        }

        [Fact]
        public void PluginLoader_FindsPluginRunnerUnderTheNameItAsksFor()
        {
            string arbeitsordner = Path.Combine(Path.GetTempPath(), "priverel-" + Guid.NewGuid().ToString("N"));
            // A fresh working folder gets a plugins subfolder holding the assembly of PluginRunner
            // under the name PriveRel.dll.
            Directory.CreateDirectory(Path.Combine(arbeitsordner, "plugins"));
            File.Copy(typeof(pluginInfo.PluginRunner).Assembly.Location, Path.Combine(arbeitsordner, "plugins", "PriveRel.dll"));
            string alterOrdner = RenlaZo.Core.WorkingDir;
            try
            {
                RenlaZo.Core.WorkingDir = arbeitsordner;
                RenlaZo.db.globalConnString = "Data Source=127.0.0.1;Initial Catalog=eazybusiness";
                RenlaZo.db.database = "Mandant_1";
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\").SetValue("key4", RenlaZo.Core.StringVerschluesseln("LIZENZ-1", false));

                // Building ZAAbgleich loads the plug-in from the working folder set above.
                var abgleich = new RenlaZo.ZAAbgleich();

                Assert.True(abgleich.pluginLoaded);
                // The loaded object has the type pluginInfo.run, derived from PluginRunner; it
                // carries the ID PRIVERELS, has taken the static dbName from db.database, and
                // offers runPluginWorker with four strings.
                Type typ = abgleich.MIBELIXPlugin.GetType();
                Assert.Equal("pluginInfo.run", typ.FullName);
                Assert.Equal("pluginInfo.PluginRunner", typ.BaseType.FullName);
                Assert.Equal("PRIVERELS", typ.GetField("PluginID").GetValue(abgleich.MIBELIXPlugin));
                Assert.Equal("Mandant_1", typ.BaseType.GetField("dbName").GetValue(null));
                Assert.NotNull(typ.GetMethod("runPluginWorker", new[] { typeof(string), typeof(string), typeof(string), typeof(string) }));
            }
            finally
            {
                // the plug-in's static database helper would otherwise point the other tests at
                // the (absent) SQL Server
                pluginInfo.PluginRunner.tool = null;
                RenlaZo.Core.WorkingDir = alterOrdner;
            }
        }
    }
}
