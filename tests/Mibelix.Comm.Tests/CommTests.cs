/*
 * Exercises MibelixComm against a local message server. The constructor points the process-wide
 * options at a new temporary folder, starts the server in its server subfolder and writes the
 * server's Url into BanCoZedi.ini under [Comm] IP. xUnit creates the class anew for each test, so
 * every test gets its own folder and server. Dispose stops the server before deleting the folder.
 * The exchange tests build a MibelixComm with Comm(), set Modus, call Send and then read Result.
 * The abCrypt tests rely on the key that abCrypt keeps between calls.
 */
using System;
using System.IO;
using System.Linq;
using Mibelix.Banco.Comm;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Xunit;

namespace Mibelix.Comm.Tests
{
    /// <summary>
    /// MibelixComm against the loopback stand-in of the message server, which BanCoZedi.ini [Comm] IP
    /// names, as TorreDor (consent) and the payment form (PicIt) call it; the licence file and abCrypt
    /// through MibelixConvert7. Settings are shared by the process, so all tests are in this class.
    /// </summary>
    public class CommTests : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "CommTest" + Guid.NewGuid().ToString("N")) + "/";
        private readonly MessageServer.MessageServer mServer;

        public CommTests()
        {
            Directory.CreateDirectory(mDir);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, mDir + "BanCoUser.aop7");
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser, mDir);
            // alfopLizenzPath is mDir, which is where the licence test writes and deletes
            // BanCo7.dat.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.alfopLizenzPath, mDir);
            mServer = new MessageServer.MessageServer(mDir + "server");
            clsINIFile.WriteIniValue(mDir + "BanCoZedi.ini", "Comm", "IP", mServer.Url);
        }

        public void Dispose()
        {
            // The server is disposed before the folder is deleted, because it stores its data in
            // the server subfolder.
            mServer.Dispose();
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Fills in the customer data for every exchange. The support test finds BLZ, KundenNr and
        /// EMail again as lines of the stored request.
        /// </summary>
        private static MibelixComm Comm()
        {
            MibelixComm comm = new MibelixComm();
            comm.User.BLZ = "12030000";
            comm.User.KundenNr = "4711";
            comm.User.EMail = "kunde@mail.example";
            return comm;
        }

        [Fact]
        public void Consent_AskedGrantedAskedAgain_IsGranted_AndRevokedAgain()
        {
            MibelixComm comm = Comm();
            // Once DsgStatus is set, Send takes the consent action as its argument. The server
            // keeps the consent state between the calls of this test, so the order Status, Grant,
            // Status, Revoke, Status matters.
            comm.Modus = mibelixCommModus.DsgStatus;
            comm.Send(mibelixCommDSG.Status);
            Assert.Equal(mibelixCommResult.Success, comm.Result);
            Assert.False(comm.DSG.Eigene);

            comm.Send(mibelixCommDSG.Grant);
            Assert.Equal(mibelixCommResult.Success, comm.Result);

            comm.Send(mibelixCommDSG.Status);
            Assert.Equal(mibelixCommResult.Success, comm.Result);
            Assert.True(comm.DSG.Eigene);
            // A granted consent carries today's date as yyyyMMdd; only the customer's own consent
            // is granted, so Auftrag stays false.
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), comm.DSG.EigeneDatum);
            Assert.False(comm.DSG.Auftrag);

            comm.Send(mibelixCommDSG.Revoke);
            comm.Send(mibelixCommDSG.Status);
            Assert.Equal(mibelixCommResult.Success, comm.Result);
            Assert.False(comm.DSG.Eigene);
            Assert.Equal("", comm.DSG.EigeneDatum);
        }

        [Fact]
        public void PicIt_CodeGivesTheStoredPayment_UnknownCodeIsAnError_CancelSendsNothing()
        {
            // One tab-separated record: code, account, bank code, amount, name and two purpose
            // lines. The plus sign in the name and the colon in the last field are expected to
            // come back unchanged, so only tabs may split the record.
            File.WriteAllText(mDir + "server/PicIt.txt", "A1B2\tDE02120300000000202051\tBYLADEM1001\t12,50\tMüller + Söhne\tRechnung 4711\tKunde 08:15\n");
            MibelixComm comm = Comm();
            comm.Modus = mibelixCommModus.PicItRead;

            // The replacement frmPicIt returns NextCode as the user's entry; null makes it report
            // a cancel.
            frmPicIt.NextCode = "A1B2";
            comm.Send();
            Assert.Equal(mibelixCommResult.OK, comm.Result);
            Assert.Equal("DE02120300000000202051", comm.PicIt.Konto);
            Assert.Equal("BYLADEM1001", comm.PicIt.BLZ);
            Assert.Equal("12,50", comm.PicIt.Betrag);
            Assert.Equal("Müller + Söhne", comm.PicIt.Name);
            // VWZ holds four entries, and the two purpose lines not given come back as empty
            // strings.
            Assert.Equal(new[] { "Rechnung 4711", "Kunde 08:15", "", "" }, comm.PicIt.VWZ);

            frmPicIt.NextCode = "ZZZZ";
            comm.Send();
            Assert.Equal(mibelixCommResult.Error, comm.Result);
            // An unknown code sets Result to Error and the shared Error fields to a critical code
            // with this text.
            Assert.Equal(mibelixCommFehler.acerrCritical, Error.Code);
            Assert.Equal("PicIt-Code nicht gefunden", Error.Text);

            frmPicIt.NextCode = null;
            comm.Send();
            // A cancel leaves Result at Undefined rather than Error.
            Assert.Equal(mibelixCommResult.Undefined, comm.Result);
        }

        [Fact]
        public void SupportRequest_ArrivesWithItsAttachment()
        {
            MibelixComm comm = Comm();
            comm.Modus = mibelixCommModus.Support;
            comm.SupportData.Text = "Abruf bricht ab";
            comm.SupportData.DateiName = "log.txt";
            comm.SupportData.Inhalt = "Zeile 1\nFehler: 42 @3@";
            comm.Send();

            Assert.Equal(mibelixCommResult.Success, comm.Result);
            // The first request is stored as Support/1.txt. Its first five lines are BLZ,
            // KundenNr, two empty lines and EMail, and index 7 holds the request text.
            string[] anfrage = File.ReadAllLines(mDir + "server/Support/1.txt");
            Assert.Equal(new[] { "12030000", "4711", "", "", "kunde@mail.example" }, anfrage.Take(5));
            Assert.Equal("Abruf bricht ab", anfrage[7]);
            // The attachment is stored as 1_log.txt, request number plus file name, with the
            // newline and @ signs unchanged.
            Assert.Equal("Zeile 1\nFehler: 42 @3@", File.ReadAllText(mDir + "server/Support/1_log.txt"));
        }

        [Fact]
        public void DateRequest_ShowsTheServerDate()
        {
            MibelixComm comm = Comm();
            comm.Modus = mibelixCommModus.GetDate;
            comm.Send();

            Assert.Equal(mibelixCommResult.Success, comm.Result);
            // ConnWin.LastText holds the lines the window showed, and the server's answer there
            // must include today's date as yyyyMMdd.
            Assert.Contains("Datum: ALFMSG:2:AIDAT:" + DateTime.Today.ToString("yyyyMMdd"), ConnWin.LastText);
        }

        [Fact]
        public void LicenceFile_AnyContent_LeavesTheUserDataEmpty()
        {
            // a file laid out as the licence text is read (fields separated by \0)
            File.WriteAllText(mDir + "BanCo7.dat", string.Join("\0", Enumerable.Range(0, 41).Select(i => "Feld" + i)));
            // A 41-field file separated by \0 leaves KundenNr, EMail, BLZ and SperrInfo null.
            // Without the file, SperrInfo carries the not-found message instead.
            MibelixComm comm = new MibelixComm();
            Assert.Null(comm.User.KundenNr);
            Assert.Null(comm.User.EMail);
            Assert.Null(comm.User.BLZ);
            Assert.Null(comm.User.SperrInfo);

            File.Delete(mDir + "BanCo7.dat");
            Assert.Equal("Lizenz-Datei nicht gefunden!", new MibelixComm().User.SperrInfo);
        }

        [Fact]
        public void AbCrypt_DecryptsWhatItEncrypted_WithTheKeySetFromThePasswordField()
        {
            string plain = "DE02 1203 0000 0000 2020 51 / Müller";
            string crypted = abCrypt.Crypt(plain);
            Assert.NotEqual(plain, crypted);
            Assert.Equal(plain, abCrypt.DeCrypt(crypted));

            // 011/013: the password field holds the key text (standard key), the password in every third character
            string pwd = "geheim".PadRight(17);
            // Builds a 51-character key text. Positions divisible by 3 take the password padded to
            // 17 characters, so i = 3 gives pwd[0] and i = 51 gives pwd[16]. The others take 'a' +
            // i % 26, so i = 1 gives 'b'.
            string keyText = string.Concat(Enumerable.Range(1, 51).Select(i => i % 3 == 0 ? pwd[i / 3 - 1] : (char)('a' + i % 26)));
            string field = abCrypt.Crypt(keyText, true);
            Assert.False(abCrypt.CheckPwdAndSetKey(abCrypt.DeCrypt(field, true), "falsch"));
            // Only the right password passes. Its check also sets the key that the following Crypt
            // call uses.
            Assert.True(abCrypt.CheckPwdAndSetKey(abCrypt.DeCrypt(field, true), "geheim"));
            string data = abCrypt.Crypt("4711");

            // A different key text makes data unreadable. Extracting keyText again restores the
            // key the password check had set.
            abCrypt.ExtractAndSetKey("ein anderer Schlüssel");
            Assert.NotEqual("4711", abCrypt.DeCrypt(data));
            abCrypt.ExtractAndSetKey(keyText);
            Assert.Equal("4711", abCrypt.DeCrypt(data));
            // With true the standard key is used, so the result differs from data encrypted with
            // the extracted key.
            Assert.NotEqual(data, abCrypt.Crypt("4711", true));

            Assert.Equal("ABC", abCrypt.HexToString("414243"));
        }

        [Fact]
        public void SaveSaldoAndAuftragStatus_WriteIntoTheDatabase_UnknownRowIsFalse()
        {
            string db = mDir + "HbLeer.alfdb7";
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HbLeer.new"), db);
            Connection conn = new Connection(db, Connection.DBPasswort);
            conn.Execute("INSERT INTO Konten (ID, Kontonummer) VALUES (3, '4711')");
            conn.Execute("INSERT INTO Aufträge (ID, KontoID, Status) VALUES (8, 3, 0)");
            conn.Close();

            // Both writers return true for an existing row and false for a missing ID, as with
            // account 4 here. The values are stored as the given text, so Status reads back as 2.
            Assert.True(abCrypt.SaveSaldo(3, db, "1234,56", "20240131"));
            Assert.True(abCrypt.SetAuftragStatus(8, db, 2, "Konto gesperrt"));
            Assert.False(abCrypt.SaveSaldo(4, db, "1,00", "20240131"));

            conn = new Connection(db, Connection.DBPasswort);
            RecordSet rs = new RecordSet("SELECT Saldo, SaldoDatum FROM Konten WHERE ID = 3", conn);
            Assert.Equal("1234,56", rs.GetValue("Saldo"));
            Assert.Equal("20240131", rs.GetValue("SaldoDatum"));
            rs = new RecordSet("SELECT Status, Memo FROM Aufträge WHERE ID = 8", conn);
            Assert.Equal("2", rs.GetValue("Status"));
            Assert.Equal("Konto gesperrt", rs.GetValue("Memo"));
            conn.Close();
        }
    }
}
