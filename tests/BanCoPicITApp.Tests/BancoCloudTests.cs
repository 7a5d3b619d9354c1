/*
 * Checks the BancoCloud client against a CloudService that runs in a fresh temporary folder for
 * each test. The constructor points the application setting for the cloud address at that service,
 * and Dispose stops it and deletes the folder. The tests that use the service first get a new
 * cloud id through Register. They then send a CSV export, either from a file or as a string, and
 * read back the bytes the service stored under that id and account number. Decryption reads the
 * static CryptHelper.passWd, so each test sets it right before every decryption instead of relying
 * on an earlier value.
 */
using System;
using System.IO;
using System.Text;
using BanCoCloudService;
using BanCoPicITApp;
using BanCoPicITApp.Model.Protobuf;
using BanCoPicITApp.Properties;
using Mibelix.Banco.Cloud;
using Xunit;

namespace BanCoPicITApp.Tests
{
    public class BancoCloudTests : IDisposable
    {
        /// <summary>
        /// Sample export with a header and one booking. The word Miete in it is what the stored
        /// upload must not show as plain bytes.
        /// </summary>
        private const string Csv = "Datum;Betrag;Verwendungszweck\r\n01.03.2024;-12,50;Miete März\r\n";
        /// <summary>
        /// A unique folder per test instance, so repeated runs never share exports; Dispose deletes
        /// it with everything in it.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "BanCoCloudTests-" + Guid.NewGuid().ToString("N"));
        private readonly CloudService service;

        public BancoCloudTests()
        {
            service = new CloudService(Path.Combine(work, "Cloud"));
            // The client reads its cloud address from this setting, so it must be set before any
            // BancoCloud is created in a test.
            Settings.Default["BanCoPicITApp_MibelixCloud_BanCoCloud"] = service.Url;
        }

        public void Dispose()
        {
            service.Dispose();
            Directory.Delete(work, true);
        }

        /// <summary>
        /// Gets an id the way a first program start does, with SetFirstStart and then GetCloudID;
        /// the tests expect the service to know this id afterwards.
        /// </summary>
        private static string Register()
        {
            var cloud = new BancoCloud();
            cloud.SetFirstStart();
            return cloud.GetCloudID();
        }

        [Fact]
        public void FirstStart_RegistersId_CheckFindsOnlyRegisteredIds()
        {
            string id = Register();

            // An issued id must be exactly eight capital letters, so NICHTDA, with seven, cannot
            // be one of them.
            Assert.Matches("^[A-Z]{8}$", id);
            Assert.True(new BancoCloud(id).CheckCloudID());
            var unknown = new BancoCloud("NICHTDA");
            Assert.False(unknown.CheckCloudID());
            Assert.False(unknown.SendExport(work, "1234567890"));
        }

        [Fact]
        public void SendExport_CsvFileArrivesEncrypted_DecryptsOnlyWithSamePassword()
        {
            string id = Register();
            var cloud = new BancoCloud(id, "Geheim#1");
            string exportPath = Path.Combine(work, "Export");
            Directory.CreateDirectory(exportPath);
            // the file the code reads: <rootPathExport>\<konto>.csv
            File.WriteAllText(exportPath + "\\" + "1234567890.csv", Csv, Encoding.Default);

            // Reads <exportPath>\1234567890.csv and uploads it encrypted under the password given
            // to the constructor.
            Assert.True(cloud.SendExport(exportPath, "1234567890"));

            // ExportPath tells where the service stored the upload for this id and account.
            byte[] stored = File.ReadAllBytes(service.ExportPath(id, "1234567890"));
            // Decoded with the default code page, the stored bytes must not contain the booking
            // text.
            Assert.DoesNotContain("Miete", Encoding.Default.GetString(stored));
            // DeserializeCrypt is checked with the static password, so it is set to the upload
            // password first.
            CryptHelper.passWd = "Geheim#1";
            Assert.Equal(Csv, PicITEncryption.DeserializeCrypt(stored).picITData);
            CryptHelper.passWd = "Falsch";
            string decrypted = null;
            // With a wrong password, decryption may throw or give other text. Either way the test
            // passes: an exception leaves decrypted null, which also differs from Csv.
            try
            {
                decrypted = PicITEncryption.DeserializeCrypt(stored).picITData;
            }
            catch (Exception)
            {
            }
            Assert.NotEqual(Csv, decrypted);
        }

        [Fact]
        public void SendExport_CsvString_ArrivesWithTextAndBytes_FailureIsLogged()
        {
            string id = Register();
            var cloud = new BancoCloud();
            // Id, password and log path can also be given after construction through these
            // setters.
            cloud.SetCloudID(id);
            cloud.SetExportPasswort("Geheim#1");
            string log = Path.Combine(work, "cloud.log");
            cloud.SetProtokollPath(log);

            // With the third argument true, the first argument is used as the CSV text itself, as
            // this test uses it, rather than as a folder.
            Assert.True(cloud.SendExport(Csv, "1234567890", true));

            CryptHelper.passWd = "Geheim#1";
            PicITEncryption export = PicITEncryption.DeserializeCrypt(File.ReadAllBytes(service.ExportPath(id, "1234567890")));
            Assert.Equal(Csv, export.picITData);
            // myByteArray carries the same text as bytes in the default code page.
            Assert.Equal(Encoding.Default.GetBytes(Csv), export.myByteArray);
            Assert.Contains("Sende Export an Cloud_OK", File.ReadAllText(log));

            // Once the service is stopped, the same send must return false and append an error
            // line to the same log.
            service.Dispose();
            Assert.False(cloud.SendExport(Csv, "1234567890", true));
            Assert.Contains("Fehler SendExport", File.ReadAllText(log));
        }

        [Fact]
        public void CloudIdGivenToConstructor_IsReturnedByGetCloudID()
        {
            string id = Register();

            Assert.Equal(id, new BancoCloud(id).GetCloudID());
            Assert.Equal(id, new BancoCloud(id, "Geheim#1").GetCloudID());
        }

        [Fact]
        public void Aes256_EncryptsUnderTheGivenPassword()
        {
            // passWd is set to a wrong value first, which shows that Aes256Encrypt uses its own
            // password argument and not the static one.
            CryptHelper.passWd = "Falsch";
            byte[] encrypted = CryptHelper.Aes256Encrypt(Csv, "Geheim#1");

            // Aes256Decrypt takes the password from passWd. Aes256DecryptAsString uses its
            // argument and works even while passWd is wrong.
            CryptHelper.passWd = "Geheim#1";
            Assert.Equal(Csv, Encoding.UTF8.GetString(CryptHelper.Aes256Decrypt(encrypted)));
            CryptHelper.passWd = "Falsch";
            Assert.Equal(Csv, CryptHelper.Aes256DecryptAsString(encrypted, "Geheim#1"));
        }
    }
}
