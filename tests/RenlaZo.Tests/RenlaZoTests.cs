/*
 * Runs the RenlaZo classes for uploading, syncing, statistics, mail, configuration and the worker
 * window against in-process loopback servers. One is a TDS server whose replies each test picks by
 * matching substrings of the SQL text. Another is a service started once on a free port, and the
 * mail test adds an SMTP listener. Both servers are static and shared. The constructor resets the
 * static culture, connection string, default reply function and user data before each test, and
 * parallel runs are disabled because that state is global. Tests check return values, the cases
 * the service stored and the statements the TDS server recorded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenlaZo.Tests
{
    /// <summary>
    /// The jobs of RenlaZo against the TorveZo stand-in, a loopback SQL Server (TdsServer) that
    /// answers the queries of one invoice (4711, Erika Muster, 119 EUR, 50 EUR paid) and an SMTP
    /// listener. Values as a German ERP delivers them, so the tests run in de-DE.
    /// </summary>
    public class RenlaZoTests
    {
        /// <summary>
        /// Shared by every test and never cleared, so Batches holds the statements of every test
        /// run so far. Checks with DoesNotContain therefore use invoice keys no other test sends,
        /// such as 4713, 4714 and 4715.
        /// </summary>
        private static readonly TdsServer sql = new TdsServer();
        private static readonly TorveZoService.VOPservice service;
        private const string Login = "100:200";

        /// <summary>
        /// Binds port 0 so the OS picks a free port, then releases it. Core.ServiceUrl and the
        /// service constructed next then use the same address, and the service is only built after
        /// the URL is set.
        /// </summary>
        static RenlaZoTests()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Core.ServiceUrl = "http://localhost:" + ((IPEndPoint)l.LocalEndpoint).Port + "/VOPservice/";
            l.Stop();
            service = new TorveZoService.VOPservice(Core.ServiceUrl);
            service.Start();
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so this resets the static state a previous
        /// test may have changed: culture, connection string, reply function, and client, user and
        /// login data. userClass.clearLevel and userClass.demoLogin are not reset here.
        /// </summary>
        public RenlaZoTests()
        {
            // Sets German culture on the current thread and as the default for new threads, so
            // values such as "69,00" and "02.03.2024" in the replies are parsed under de-DE.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            DatabaseAccess.globalConnString = sql.ConnectionString;
            sql.Antwort = antwort;
            userClass.mandID = 1;
            userClass.mandDB = "Mandant_1";
            userClass.kFirma = "1";
            userClass.userID = "5";
            // Login data for company "1", the key userClass.kFirma points at. Its user is the same
            // Login under which the tests add cases to the service.
            userClass.belmefenLoginData = new Dictionary<string, belmefenLoginClass> { { "1", new belmefenLoginClass { kFirma = "1", user = Login, authCode = Core.GetMD5Hash("code") } } };
            userClass.JTLUserRechte = new JtlRechte();
        }

        /// <summary>
        /// One row of the 31-column order query. Index 1 holds the kind, 2 the document number, 3
        /// the date, 27 the amount, 28 the detail key and 29 the second number (payment id or
        /// credit note number). The other columns carry fixed debtor data of invoice 4711.
        /// </summary>
        private static string[] Zeile(string art, string nr, string datum, string betrag, string kDetail = "0", string nr2 = "0")
        {
            return new[] { "1", art, nr, datum, "14", "0", "N", "K-100", "", "Frau", "", "Erika", "Muster", "Hauptstr. 1", "12345", "Berlin", "DE",
                "030 1", "", "erika@example.org", "", "", "", "0", "", "N", "4711", betrag, kDetail, nr2, "" };
        }

        // a new detail row of the 31-column change query of one invoice
        private static string[] Neu(string datum, string kRechnung, string betrag, string kDetail, string art, string rechnungsNr, string gutschriftNr = "0")
        {
            // Every column not set below stays "0". Index 0 holds the change kind, 25 the invoice
            // key, 26 the amount, 27 the detail key, 28 the detail kind, 29 the invoice number and
            // 30 the credit note number.
            string[] z = Enumerable.Repeat("0", 31).ToArray();
            z[0] = "INSERT"; z[1] = "1"; z[2] = datum; z[25] = kRechnung; z[26] = betrag; z[27] = kDetail; z[28] = art; z[29] = rechnungsNr; z[30] = gutschriftNr;
            return z;
        }

        // The server thread adds batches while a test reads them, so tests read a copy.
        private static string[] Gesendet()
        {
            // Locks the same list that sitzung locks when it appends, so ToArray never runs during
            // an Add.
            lock (sql.Batches) return sql.Batches.ToArray();
        }

        /// <summary>
        /// Pairs column names with rows in the shape TdsServer.Antwort returns. Each row must have
        /// as many values as there are columns, because the server writes them without checking.
        /// </summary>
        private static Tuple<string[], List<string[]>> tabelle(string[] spalten, params string[][] zeilen)
        {
            return Tuple.Create(spalten, zeilen.ToList());
        }

        /// <summary>
        /// Default reply function, matched by substrings of the SQL text in the order below. Its
        /// parameter named sql hides the static TdsServer field inside this method. Anything
        /// unmatched returns null, which the server acknowledges as one changed row. Tests that
        /// override Antwort mostly fall back to this method.
        /// </summary>
        private static Tuple<string[], List<string[]>> antwort(string sql)
        {
            // The count query and the admin query both get a single "1".
            if (sql.Contains("count(kMandant)") || sql.Contains("nIsAdmin"))
            {
                return tabelle(new[] { "n" }, new[] { "1" });
            }
            if (sql.Contains("'Auftrag', dbo.tbestellung.cBestellNr"))
            {
                // Only column 27 gets a real name, Betrag; the others are named c0 to c30.
                var spalten = Enumerable.Range(0, 31).Select(i => i == 27 ? "Betrag" : "c" + i).ToArray();
                // The rows are order 119, invoice 119, payment -50 with detail key 77 and id Z-77,
                // and dunning costs 5. From them the dunning test expects 119 + 5 = 124 in total
                // and 124 - 50 = 74 open.
                return tabelle(spalten, Zeile("Auftrag", "AU-1", "01.03.2024", "119"), Zeile("Rechnung", "RE-4711", "02.03.2024", "119"),
                    Zeile("Zahlung", "RE-4711", "10.03.2024", "-50", "77", "Z-77"), Zeile("Mahnkosten", "RE-4711", "20.03.2024", "5"));
            }
            if (sql.Contains("select 'R','_'"))
            {
                // Its parts R, _, 4711, _ and Muster GmbH, joined, give the file name
                // R_4711_Muster GmbH.pdf that the mail test writes.
                return tabelle(new[] { "a", "b", "c", "d", "e" }, new[] { "R", "_", "4711", "_", "Muster GmbH" });
            }
            if (sql.Contains("rechnungsadresse.kKunde as kRechnungsAdresse"))
            {
                // Address and bank data of the invoice. fRestWert is the open 69,00 (119 - 50) in
                // German format, and tfirma_cStrasse is the company street the mail test looks for
                // in the HTML.
                return tabelle(new[] { "tfirma_cName", "cAnrede", "cRechnungsNr", "cVorname", "cName", "cStrasse", "cPLZ", "fRestWert", "cMail", "dErstellt",
                    "cKundenNr", "cOrt", "cIBAN", "cBIC", "cBank", "tfirma_cStrasse", "tfirma_cPLZ", "tfirma_cOrt" },
                    new[] { "Muster GmbH", "Frau", "RE-4711", "Erika", "Muster", "Hauptstr. 1", "12345", "69,00", "erika@example.org", "02.03.2024",
                        "K-100", "Berlin", "DE02120300000000202051", "BYLADEM1001", "Testbank", "Am Markt 2", "10115", "Berlin" });
            }
            return null;
        }

        [Fact]
        public void OrderXmlCarriesDebtorInvoicePaymentAndCosts()
        {
            var xml = new XmlDocument();
            // The input values come in de-DE form, but the XML is expected in invariant formats:
            // 02.03.2024 as 2024-03-02 00:00:00, 119 as 119.0000 and the payment as -50.0000.
            xml.LoadXml(new upload().createBELMEFENOrderXML(new lvItemData { kRechnung = "4711", zahlartName = "Rechnung" }, orderType.Inkasso));
            // Returns null for a missing node, so a wrong path fails as an unequal value rather
            // than as a NullReferenceException.
            Func<string, string> wert = pfad => xml.SelectSingleNode(pfad)?.InnerText;

            Assert.Equal("Inkasso", wert("/belmefenAuftrag/orderType"));
            Assert.Equal("4711", wert("/belmefenAuftrag/internalId"));
            Assert.Equal("AU-1", wert("/belmefenAuftrag/ordernumber"));
            Assert.Equal("RE-4711", wert("/belmefenAuftrag/invoicenumber"));
            Assert.Equal("2024-03-02 00:00:00", wert("/belmefenAuftrag/invoicedate"));
            Assert.Equal("119.0000", wert("/belmefenAuftrag/ordervalue"));
            Assert.Equal("Muster", wert("/belmefenAuftrag/debtorInformation/debtor/lastname"));
            Assert.Equal("12345", wert("/belmefenAuftrag/debtorInformation/debtor/zipcode"));
            Assert.Equal("-50.0000", wert("/belmefenAuftrag/paymentInformation/payment/value"));
            Assert.Equal("Z-77", wert("/belmefenAuftrag/paymentInformation/payment/id"));
            Assert.Equal("Mahnkosten", wert("/belmefenAuftrag/additionalCosts/additionalCost/type"));
        }

        [Fact]
        public void OrderXmlCarriesEveryCorrection()
        {
            // Replaces only the order query, with two Korrektur rows carrying the credit note
            // numbers GU-1 and GU-2 at index 29. Every other query still goes to antwort.
            sql.Antwort = q => q.Contains("'Auftrag', dbo.tbestellung.cBestellNr")
                ? tabelle(Enumerable.Range(0, 31).Select(i => i == 27 ? "Betrag" : "c" + i).ToArray(), Zeile("Auftrag", "AU-1", "01.03.2024", "119"), Zeile("Rechnung", "RE-4711", "02.03.2024", "119"),
                    Zeile("Korrektur", "RE-4711", "05.03.2024", "-10", "0", "GU-1"), Zeile("Korrektur", "RE-4711", "06.03.2024", "-20", "0", "GU-2"))
                : antwort(q);
            var xml = new XmlDocument();
            xml.LoadXml(new upload().createBELMEFENOrderXML(new lvItemData { kRechnung = "4711", zahlartName = "Rechnung" }, orderType.Inkasso));

            // Both numbers must appear, in row order.
            Assert.Equal(new[] { "GU-1", "GU-2" }, xml.SelectNodes("/belmefenAuftrag/correction/number").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void StatistikGraphReturnsTheMonthlyFigures()
        {
            // The monthly query returns one row for March 2024 with the figures 3 and 357.
            sql.Antwort = q => q.Contains("'Inkasso beauftragt'") ? tabelle(new[] { "Expr1", "Expr2", "YEAR", "MONTH" }, new[] { "3", "357", "2024", "3" }) : antwort(q);

            DataTable t = new statistik().getStatistikGraph(0, new DateTime(2024, 1, 15));

            Assert.Equal(new[] { "Expr1", "Expr2", "YEAR", "MONTH" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("357", t.Rows[0]["Expr2"].ToString());
        }

        [Fact]
        public void WorkWithoutReachableDatabaseIsReportedAsFailed()
        {
            // Loopback port 1 with Connect Timeout=2 makes every open fail within about two
            // seconds. Pooling=false keeps any earlier connection out of play.
            DatabaseAccess.globalConnString = "Data Source=127.0.0.1,1;User ID=sa;Password=x;Initial Catalog=eazybusiness;Connect Timeout=2;Pooling=false";
            try
            {
                Assert.True(new db().insertCommandListTransaction(new List<System.Data.SqlClient.SqlCommand> { new System.Data.SqlClient.SqlCommand("use eazybusiness; update dbo.belmefenWorker set running = 0") }));
                Assert.False(new db().Zahlungbuchen(4711, 50, "Zahlung", null, null, 1, "Rechnung", DateTime.Today, "", 4711));
            }
            finally
            {
                // Restored in finally, so later tests reach the TDS server even if an assertion
                // fails.
                DatabaseAccess.globalConnString = sql.ConnectionString;
            }
        }

        [Fact]
        public void DunningCaseIsUploadedAndItsStatusSynced()
        {
            var up = new upload();
            // Places the dunning case for invoice 4711 with the service; its amount of 119 comes
            // from the invoice row of antwort.
            auftragError auftrag = up.maAuftrag("4711", true);

            Assert.False(auftrag.isError, auftrag.errMsg);
            Assert.Equal(119m, auftrag.betrag);
            // The case as the service stored it under Login, checked against the totals derived
            // from the order rows.
            TorveZoService.Fall fall = service.Fall(Login, "4711");
            Assert.Equal("0", fall.art);
            Assert.Equal(124m, fall.gesamt);
            Assert.Equal(74m, fall.offen);
            Assert.False(up.maAuftrag("4711", true).isError); // Duplicate counts as placed

            // Syncs the same invoice back, which must write its status to belmefenStatus.
            syncVorgang vorgang = new sync().doSynchRechnung(new syncVorgang { kRechnung = "4711", kFirma = "1", kMandant = "1" });
            Assert.False(vorgang.ergebnis.error.isError, vorgang.ergebnis.error.errMsg);
            Assert.Equal("Mahnung in weiterer Bearbeitung", vorgang.ergebnis.StatusText);
            Assert.Contains(Gesendet(), b => b.Contains("UPDATE [dbo].[belmefenStatus]"));
            // Not reset by the constructor, so clearLevel stays 1 for tests that run later.
            userClass.clearLevel = 1;
            new sync().BereinigeErledigte();
            new sync().getSyncList();
            Assert.DoesNotContain(Gesendet(), b => b.Contains("vopstatus")); // status table named as in FROM/JOIN
        }

        [Fact]
        public void CleanUpClosesThePaidCasesOfTheUsersClient()
        {
            // the only paid case in status 39 belongs to client 2
            userClass.mandID = 2;
            userClass.clearLevel = 1;
            // Replies only to a query that asks for status 39 and filters on client 2. The
            // expected update of 4720 therefore shows that the selection used userClass.mandID;
            // any other query falls back to antwort.
            sql.Antwort = q => q.Contains("nBELMEFENStatus = 39") && q.Contains("[eazybusiness].dbo.belmefenAuftrag.kMandant = 2")
                ? tabelle(new[] { "k", "s", "b", "f" }, new[] { "4720", "0", "39", "1" }) : antwort(q);

            new sync().BereinigeErledigte();

            // The update carries the old status 39 and client 2 from the returned row.
            Assert.Contains(Gesendet(), b => b.Contains("oldnBELMEFENStatus = 39 where kRechnung = 4720 and kMandant =2"));
        }

        [Fact]
        public void WorkerHandsTheUsersRightsToThePaymentPlugin()
        {
            // Copies this test assembly, which holds pluginInfo.run, into Core.WorkingDir/plugins
            // under the file name PriveRel.dll.
            Directory.CreateDirectory(Core.WorkingDir + "/plugins");
            File.Copy(typeof(pluginInfo.run).Assembly.Location, Core.WorkingDir + "/plugins/PriveRel.dll", true);
            // Writes the license value, encrypted, as key4 under the current user's TorveZo key,
            // replacing any value already there.
            Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\").SetValue("key4", Core.StringVerschluesseln("LIZENZ-1", false));
            DatabaseAccess.server = new System.Data.SqlClient.SqlConnectionStringBuilder(sql.ConnectionString).DataSource;
            // Checked top to bottom, so the tMandant query wins over later matches; it answers
            // Mandant_1 when it asks for cDB and 1 otherwise. nIsAdmin gets 0 here instead of the
            // default 1, and the kRecht query returns the single right 331.
            sql.Antwort = q => q.Contains("from tMandant") ? tabelle(new[] { "c" }, new[] { q.Contains("cDB") ? "Mandant_1" : "1" })
                : q.Contains("cPasswort,iSalt") ? tabelle(new[] { "k", "p", "s" }, new[] { "5", Core.GetSHA1Hash("SJTLpw"), "s" })
                : q.Contains("dbo.vopfirma") ? tabelle(new[] { "a", "b", "c", "d", "e" }, new[] { "1", "100", "200", "code", "Muster" })
                : q.Contains("nIsAdmin") ? tabelle(new[] { "n" }, new[] { "0" })
                : q.Contains("kRecht in") ? tabelle(new[] { "k", "a", "b" }, new[] { "331", "1", "5" }) // Zahlungsmodul only
                : q.Contains("COL_LENGTH") || q.Contains("belmefenPlugins") ? tabelle(new[] { "n" }, new[] { "0" }) // the plug-in then stops at its Skonto rules
                : antwort(q);
            // The window is constructed but never shown; ausfuehren runs its work directly.
            var fenster = new TorveZoWorker.mainWindow(new worker { mandName = "M", mandDB = "Mandant_1", userName = "u", pwd = "pw" });

            // ausfuehren is private, so it is found by reflection. An exception inside it reaches
            // the test wrapped in a TargetInvocationException.
            typeof(TorveZoWorker.mainWindow).GetMethod("ausfuehren", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(fenster, new object[] { new TorveZoWorker.workerStatus(), new TorveZoWorker.workerLog() });

            // With only right 331 granted, rechtUmsatzMatching is set and rechtUmsatzAbruf is not.
            Assert.False(pluginInfo.PluginRunner.rechtUmsatzAbruf);
            Assert.True(pluginInfo.PluginRunner.rechtUmsatzMatching);
        }

        [Fact]
        public void SyncOfUnknownCaseReportsTheServiceError()
        {
            // The service holds no case 999, so the sync must report the service's error text.
            syncVorgang vorgang = new sync().doSynchRechnung(new syncVorgang { kRechnung = "999", kFirma = "1", kMandant = "1" });
            Assert.True(vorgang.ergebnis.error.isError);
            Assert.Equal("Fehler bei der Synchronisierung Vorgang unbekannt", vorgang.ergebnis.error.errMsg);
        }

        [Fact]
        public void PaymentOfInvoiceNumberWithApostropheIsStoredAsWellFormedStatement()
        {
            // The service reads Faelle on its own thread, so additions take its lock.
            lock (service.Faelle) service.Faelle.Add(new TorveZoService.Fall { user = Login, kRechnung = "4712" });
            // A payment row whose invoice number contains an apostrophe.
            string[] zahlung = Neu("10.03.2024", "4712", "0", "0", "Zahlung", "RE-O'Neil");
            // Across these tests, the four-column change query returns 1 only in the position the
            // test exercises: first for the invoice, second for payments, third for credit notes.
            sql.Antwort = q => q.Contains("END AS Zahlung") ? tabelle(new[] { "a", "b", "c", "d" }, new[] { "0", "1", "0", "0" })
                : q.Contains("'Zahlung', dbo.trechnung.cRechnungsNr") ? tabelle(Enumerable.Range(0, 31).Select(i => "c" + i).ToArray(), zahlung)
                : antwort(q);

            // If 'RE-O'Neil' is copied in unescaped, that literal has three quotes and the
            // statement's total is odd. Doubled to 'RE-O''Neil' it has four, so an even count
            // means every literal is closed.
            new sync().getSyncStatus(new syncVorgang { kRechnung = "4712", kFirma = "1", kMandant = "1" });

            // an unclosed quote makes the statement a syntax error on SQL Server
            Assert.Contains(Gesendet(), b => b.Contains("INSERT INTO dbo.belmefenAuftragDetail") && b.Contains("4712") && b.Count(c => c == '\'') % 2 == 0);
        }

        [Fact]
        public void RejectedInvoiceChangeKeepsTheStoredAmountForTheNextSync()
        {
            // the service holds no case 4713, so it rejects the changed invoice amount
            sql.Antwort = q => q.Contains("END AS Rechnung") ? tabelle(new[] { "a", "b", "c", "d" }, new[] { "1", "0", "0", "0" })
                : q.Contains("dbo.tkunde.cKundenNr,dbo.vBestellungEckDaten.fWert") ? tabelle(Enumerable.Range(0, 12).Select(i => "c" + i).ToArray(), Enumerable.Repeat("1", 12).ToArray())
                : antwort(q);

            // The invoice change flag is set and every field of the 12-column invoice query is 1.
            // The stored amount of 4713 must stay as it was.
            new sync().getSyncStatus(new syncVorgang { kRechnung = "4713", kFirma = "1", kMandant = "1" });

            Assert.DoesNotContain(Gesendet(), b => b.Contains("set fwert =") && b.Contains("4713"));
        }

        [Fact]
        public void CreditNotesOfWhichOneFailedAreNotMarkedAsTransmitted()
        {
            // Case 4714 is added so the service holds it. Each credit note has the amount -10 and
            // detail key 91 or 92.
            lock (service.Faelle) service.Faelle.Add(new TorveZoService.Fall { user = Login, kRechnung = "4714" });
            Func<string, string[]> gutschrift = k => Neu("05.03.2024", "4714", "-10", k, "Korrektur", "RE-4714", "GU-" + k);
            // storing the first credit note fails, the second goes through
            sql.Antwort = q => q.Contains("END AS Gutschrift") ? tabelle(new[] { "a", "b", "c", "d" }, new[] { "0", "0", "1", "0" })
                : q.Contains("'Korrektur', dbo.trechnung.cRechnungsNr") ? tabelle(Enumerable.Range(0, 31).Select(i => "c" + i).ToArray(), gutschrift("91"), gutschrift("92"))
                : q.Contains("INSERT INTO dbo.belmefenAuftragDetail") && q.Contains(" 91 ,") ? throw new IOException("Verbindung getrennt")
                : antwort(q);

            // For detail 91 the exception thrown inside Antwort ends the server session after the
            // batch was recorded, so the client sees a dropped connection. Detail 92 goes through
            // on a new connection, since pooling is off.
            new sync().getSyncStatus(new syncVorgang { kRechnung = "4714", kFirma = "1", kMandant = "1" });

            Assert.Contains(Gesendet(), b => b.Contains("INSERT INTO dbo.belmefenAuftragDetail") && b.Contains(" 92 ,"));
            // Because one credit note failed, fGutschrift of 4714 must not be updated.
            Assert.DoesNotContain(Gesendet(), b => b.Contains("set fGutschrift") && b.Contains("4714"));
        }

        [Fact]
        public void PaymentsOfWhichOneFailedAreNotMarkedAsTransmitted()
        {
            lock (service.Faelle) service.Faelle.Add(new TorveZoService.Fall { user = Login, kRechnung = "4715" });
            Func<string, string[]> zahlung = k => Neu("10.03.2024", "4715", "-50", k, "Zahlung", "RE-4715");
            // the database drops the connection for the first payment, the second goes through
            var weg = new TcpListener(IPAddress.Loopback, 0);
            weg.Start();
            // Accepts exactly one connection. It first points the connection string back at the
            // TDS server, then closes the accepted client and stops, so the open after the dropped
            // one reaches the TDS server.
            weg.BeginAcceptTcpClient(r => { DatabaseAccess.globalConnString = sql.ConnectionString; weg.EndAcceptTcpClient(r).Close(); weg.Stop(); }, null);
            string getrennt = "Data Source=127.0.0.1," + ((IPEndPoint)weg.LocalEndpoint).Port + ";User ID=sa;Password=x;Connect Timeout=2;Pooling=false";
            sql.Antwort = q =>
            {
                // Queries other than the payment query get the payment change flag or go to
                // antwort.
                if (!q.Contains("'Zahlung', dbo.trechnung.cRechnungsNr")) return q.Contains("END AS Zahlung") ? tabelle(new[] { "a", "b", "c", "d" }, new[] { "0", "1", "0", "0" }) : antwort(q);
                // Switched just before the two payments are returned, so the next connection
                // opened goes to the listener that drops it.
                DatabaseAccess.globalConnString = getrennt;
                return tabelle(Enumerable.Range(0, 31).Select(i => "c" + i).ToArray(), zahlung("81"), zahlung("82"));
            };

            new sync().getSyncStatus(new syncVorgang { kRechnung = "4715", kFirma = "1", kMandant = "1" });

            Assert.Contains(Gesendet(), b => b.Contains("INSERT INTO dbo.belmefenAuftragDetail") && b.Contains(" 82 ,"));
            // The match is literal, double space included.
            Assert.DoesNotContain(Gesendet(), b => b.Contains("set  fZahlung") && b.Contains("4715"));
        }

        [Fact]
        public void DemoSyncListCarriesTheDebtorsName()
        {
            // the server answers with the columns the query selects
            sql.Antwort = q => q.Contains("nBELMEFENStatus = 55") ? tabelle(q.Substring(0, q.IndexOf(" FROM")).Split(','), q.Substring(0, q.IndexOf(" FROM")).Split(',')
                .Select(s => s.EndsWith(".cName") ? "Muster" : s.EndsWith(".cVorname") ? "Erika" : "1").ToArray()) : antwort(q);
            // The reply splits the select list before " FROM" at commas into column names. It
            // gives "Muster" to a column ending in .cName, a first-name value to .cVorname and "1"
            // to all others, so "SELECT a.k, b.cName FROM ..." yields the row 1, Muster. demoLogin
            // is static and is reset in finally.
            userClass.demoLogin = true;
            try
            {
                Assert.Equal("Muster", new sync().getSyncList()[0].cName);
            }
            finally
            {
                userClass.demoLogin = false;
            }
        }

        [Fact]
        public void StatementFromSyncXmlBecomesInsertCommands()
        {
            // A statement with one position: numbers written with a dot although the thread
            // culture is de-DE, dDatum as yyyyMMdd, and a base64 blob of 20 bytes.
            string xml = "<syncData><count>1</count><rechnung><kLaufnr>31</kLaufnr><nRechja>2024</nRechja><nRechnr>12</nRechnr><dDatum>20240405</dDatum>"
                + "<fUSt>1.90</fUSt><fSumme>11.90</fSumme><fZEGL>0</fZEGL><fZEVOP>0</fZEVOP><fVorschuss>0</fVorschuss><fValue>11.90</fValue><fAusgezahlt>0</fAusgezahlt>"
                + "<blob>" + Convert.ToBase64String(new byte[20]) + "</blob><rechpos><nZNR>1</nZNR><nArtzeile>2</nArtzeile><fMingeb>0</fMingeb><fMaxgeb>0</fMaxgeb>"
                + "<cGebtext>Gebühr</cGebtext><fGebuehr>10.00</fGebuehr><fGebuehr1>0</fGebuehr1></rechpos></rechnung></syncData>";
            var daten = (syncData)new System.Xml.Serialization.XmlSerializer(typeof(syncData)).Deserialize(new StringReader(xml));

            // dDatum 20240405 must become 5 April 2024, the dotted 11.90 must come out as 11.90
            // under de-DE, and the 20-byte blob must arrive whole in the document command.
            var cmds = new sync().insertRechnung(daten.rechnung[0], new syncVorgang { kRechnung = "4711", kFirma = "1", kMandant = "1" });

            Assert.Equal(5, cmds.Count); // statement, two deletes, document, one position
            Assert.Equal(new DateTime(2024, 4, 5), cmds[0].Parameters["@dErstellt"].Value);
            Assert.Equal(11.90m, cmds[0].Parameters["@fSumme"].Value);
            Assert.Equal(20, ((byte[])cmds[3].Parameters["@bDocument"].Value).Length);
            Assert.Equal(10.00m, cmds[4].Parameters["@fGebuehr"].Value);
        }

        [Fact]
        public void StatementWithUnreadablePositionGivesNoCommands()
        {
            // Same statement as above, but nZNR is x, which cannot be read as a number.
            string xml = "<syncData><count>1</count><rechnung><kLaufnr>32</kLaufnr><nRechja>2024</nRechja><nRechnr>13</nRechnr><dDatum>20240405</dDatum>"
                + "<fUSt>0</fUSt><fSumme>0</fSumme><fZEGL>0</fZEGL><fZEVOP>0</fZEVOP><fVorschuss>0</fVorschuss><fValue>0</fValue><fAusgezahlt>0</fAusgezahlt>"
                + "<blob>" + Convert.ToBase64String(new byte[20]) + "</blob><rechpos><nZNR>x</nZNR><nArtzeile>2</nArtzeile><fMingeb>0</fMingeb><fMaxgeb>0</fMaxgeb>"
                + "<cGebtext>Gebühr</cGebtext><fGebuehr>10.00</fGebuehr><fGebuehr1>0</fGebuehr1></rechpos></rechnung></syncData>";
            var daten = (syncData)new System.Xml.Serialization.XmlSerializer(typeof(syncData)).Deserialize(new StringReader(xml));

            // the caller counts an empty list as a data error and commits nothing
            Assert.Empty(new sync().insertRechnung(daten.rechnung[0], new syncVorgang { kRechnung = "4711", kFirma = "1", kMandant = "1" }));
        }

        [Fact]
        public void ReminderMailGoesToSmtpWithInvoicePdf()
        {
            // The PDF holds a header, 6000 filler bytes and the end marker.
            string pdf = Path.Combine(Configuration.GetDocumentExportPath(), "R_4711_Muster GmbH.pdf");
            File.WriteAllBytes(pdf, Encoding.ASCII.GetBytes("%PDF-1.4\n" + new string('x', 6000) + "\n%%EOF"));
            // The listener is stopped when the block ends.
            using (var smtp = new SmtpListener())
            {
                // Mail settings for company 1, pointing at the listener. The placeholders are
                // filled from the address reply in antwort.
                userClass.belmefenEmailData = new Dictionary<string, belmefenEmailclass> { { "1", new belmefenEmailclass {
                    cServer = "127.0.0.1", cPort = smtp.Port.ToString(), cUser = "mahnung", cPasswort = "geheim", cAbsender = "mahnung@muster.example",
                    cSubject = "Zahlungserinnerung $RechnungsNr$", cText = "$Anrede$, offen $Betragoffen$", cHTML = "<p>$Anrede$, offen $Betragoffen$, $FirmaStrasse$</p>" } } };
                var auftrag = new auftragUploadData { sqlRS = new DataTable() };

                auftragError e = new upload().ZahlungsErrinerungEmailVersand("4711", 0, true, auftrag, false, "");

                Assert.False(e.isError, e.errMsg);
                // Mail completes when the client sends QUIT or closes the connection; the wait is
                // at most ten seconds.
                Assert.True(smtp.Mail.Wait(10000));
                string mail = smtp.Mail.Result;
                Assert.Contains("erika@example.org", mail);
                Assert.Contains("R_4711_Muster GmbH.pdf", mail);
                // MIME wraps base64 across lines, so the CRLFs are removed before comparing the
                // first 40 characters.
                Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(pdf)).Substring(0, 40), mail.Replace("\r\n", ""));
                // The HTML part is quoted-printable, so the euro sign after 69,00 appears as its
                // UTF-8 bytes =E2=82=AC. The greeting joins Sehr geehrte, the salutation Frau and
                // the surname.
                Assert.Contains("<p>Sehr geehrte Frau Muster, offen 69,00 =E2=82=AC, Am Markt 2</p>", mail);
                File.Delete(pdf);
            }
        }

        [Fact]
        public void StoredValuesRoundTripEncrypted()
        {
            byte[] daten = Core.StringVerschluesseln("geheim äöü", false);
            Assert.False(Encoding.UTF8.GetString(daten).Contains("geheim"));
            Assert.Equal("geheim äöü", Core.StringEntschluesseln(daten, false));
            // XOR with 0xFF flips all eight bits of the middle byte, which must make decryption
            // throw.
            daten[daten.Length / 2] ^= 0xFF;
            Assert.ThrowsAny<Exception>(() => Core.StringEntschluesseln(daten, false));
            // A registry value that does not exist yields an empty string.
            Assert.Equal("", Core.getStaticRegKey("gibtEsNicht"));
        }

        [Fact]
        public void CoreLoadsOnlyWithReachableDatabase()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\");
            // Snapshot of the current values of the TorveZo key, put back in finally.
            var alt = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
            try
            {
                string port = sql.ConnectionString.Split(',', ';')[1];
                Assert.True(new db().writeconfig("sa", "x", "127.0.0.1," + port, "eazybusiness", "false"));
                // Only the tVersion query gets a reply; every other query returns null instead of
                // the default replies.
                Func<string, Tuple<string[], List<string[]>>> version = q => q.Contains("tVersion") ? tabelle(new[] { "cVersion" }, new[] { "1.5.48.0" }) : null;
                sql.Antwort = version;
                Assert.True(new Core().loadCore(true));
                Assert.True(Core.neueJTLWawi);
                Assert.True(Core.WawiVersionIsGreater("1.4.20.0"));
                Assert.False(Core.WawiVersionIsGreater("1.6.0.0"));

                // A closed port, and then an empty user name, must each make loadCore fail.
                new db().writeconfig("sa", "x", "127.0.0.1,1", "eazybusiness", "false");
                Assert.False(new Core().loadCore(true));
                new db().writeconfig("", "x", "127.0.0.1," + port, "eazybusiness", "false");
                Assert.False(new Core().loadCore(true));
            }
            finally
            {
                // Removes all current values and writes the snapshot back as binary values. The
                // version statics are cleared so later tests do not see this version.
                foreach (string n in key.GetValueNames()) key.DeleteValue(n);
                foreach (var v in alt) key.SetValue(v.Key, v.Value, RegistryValueKind.Binary);
                DatabaseAccess.globalConnString = sql.ConnectionString;
                Core.WawiVersion = "";
                Core.neueJTLWawi = false;
            }
        }
    }
}
