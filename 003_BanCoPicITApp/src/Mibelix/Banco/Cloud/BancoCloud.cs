/*
 * Wraps the SOAP client in server to give this program a cloud ID and to upload encrypted exports.
 * The ID is either supplied or made by FirstStart, and the service's CheckEmail answer is kept in
 * _registered; both SendExport overloads return false without calling the service unless it was
 * true. An upload puts the text in a PicITEncryption, sets the static CryptHelper.passWd, encrypts
 * via SerializeCrypt and sends it.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Mibelix.Banco.Cloud.MibelixCloud;
using BanCoPicITApp;
using BanCoPicITApp.Model.Protobuf;
using System.IO;

namespace Mibelix.Banco.Cloud
{
    public class BancoCloud
    {
        private BanCoCloud server;
        /// <summary>
        /// Set only from CheckEmail; stays false if that call failed or never ran.
        /// </summary>
        private bool _registered = false;
        private logWriter logging;
        private string _cloudPassword = "";
        private string _cloudID = "";
        /// <summary>
        /// True once an ID was assigned and checked without exception; GetCloudID uses it to choose
        /// between the ID and an error text.
        /// </summary>
        private bool success = false;
        private Exception exception = null;
        /// <summary>
        /// Does not query the service, so _registered stays false until SetCloudID or SetFirstStart
        /// runs.
        /// </summary>
        public BancoCloud()
        {
            server = new BanCoCloud();
        }

        public void SetFirstStart()
        {
            FirstStart();
        }

        public void SetCloudID(string id)
        {
            _cloudID = id;
            // No try here, so a failing service call reaches the caller and success keeps its
            // previous value.
            _registered = server.CheckEmail(_cloudID);
            success = true;
        }

        public void SetProtokollPath(string fileName)
        {
            logging = new logWriter(fileName);
        }

        public BancoCloud(string cloudId)
        {
            // Any failure is swallowed: success and _registered then stay false and GetCloudID
            // returns the generic error text.
            try
            {
                server = new BanCoCloud();
                _cloudID = cloudId;
                _registered = server.CheckEmail(_cloudID);
                success = true;
            }
            catch (Exception e)
            {}
        }

        public BancoCloud(string cloudId, string password)
        {
            try
            {
                server = new BanCoCloud();
                _cloudID = cloudId;
                _cloudPassword = password;
                _registered = server.CheckEmail(_cloudID);
                success = true;
            }
            catch (Exception e)
            { }
        }

        private bool FirstStart()
        {
            try
            {
                // Passing false keeps the ID upper case: eight letters from A to Z.
                _cloudID = RandomString(8, false);
                RegisterToCloud(_cloudID);
                _registered = server.CheckEmail(_cloudID);
                success = true;
            }
            catch (Exception e)
            {
                exception = e;
                success = false;
            }
            
            return success;
        }

        public string GetCloudID()
        {
            if (success)
            {
                return _cloudID;
            }
            else
            {
                // Only FirstStart stores an exception, so failures in the constructors end in the
                // last branch.
                if (exception != null)
                {
                    return exception.StackTrace + Environment.NewLine + exception.Message;
                }
                else
                {
                    return "Fehler";
                }
            }
            
        }

        public void SetExportPasswort(string passwort)
        {
            _cloudPassword = passwort;
        }

        public bool CheckCloudID()
        {
            return server.CheckEmail(_cloudID);
        }

        public string RegisterToCloud(string eMail)
        {
            return server.RegisterToCloud(eMail);
        }

        /// <summary>
        /// Needs SetProtokollPath to have run, as every step, including the catch block, writes to
        /// logging. Returns false when not registered or when anything in the try throws.
        /// </summary>
        public bool SendExport(string content,string konto, bool fromExport)
        {
            if (_registered)
            {
                try
                {
                    // Built from the cloud ID, e.g. ID ABCDEFGH gives a path ending in \ABCDEFGH\;
                    // it is passed as the service's second argument.
                    string rootPathServer = "C:\\BanCo-Cloud\\" + _cloudID + "\\";

                    logging.writeLog("rootPathServer: " + rootPathServer);
                    logging.writeLog("Übergabe konto zu id");
                    string id = konto;
                    logging.writeLog("Übergabe konto zu id_Ok");
                    logging.writeLog("Übergebe Passwort an CryptHelper");
                    // Must precede SerializeCrypt, which encrypts with this static password; being
                    // static, it is shared by all instances and holds whichever was set last.
                    CryptHelper.passWd = _cloudPassword;
                    logging.writeLog("Übergebe Passwort an CryptHelper_OK");
                    logging.writeLog("Erstelle Instanz PicITEncryption");
                    PicITEncryption encrypter = new PicITEncryption();
                    logging.writeLog("Erstelle Instanz PicITEncryption_OK");
                    logging.writeLog("Übergebe Inhalt an Encrypter");
                    byte[] toenc = new byte[content.Length];
                    // The content is sent twice: as the string in picITData and as
                    // default-encoding bytes in myByteArray.
                    toenc = StringToByteArray(content);
                    encrypter.picITData = content;
                    // These fields go out empty; the konto value travels separately as the
                    // service's third argument.
                    encrypter.Konto = "";
                    encrypter.Blz = "";
                    encrypter.Betrag = "";
                    encrypter.Verw1 = "";
                    encrypter.Verw2 = "";
                    encrypter.Verw3 = "";
                    encrypter.Verw4 = "";
                    encrypter.strArray = null;
                    encrypter.myByteArray = toenc;
                    logging.writeLog("Übergebe Inhalt an Encrypter_OK");
                    logging.writeLog("Serialize Crypt Data");
                    byte[] export = encrypter.SerializeCrypt();
                    logging.writeLog("Serialize Crypt Data_OK");
                    logging.writeLog("Data Length: " + export.Length.ToString() ?? "0");
                    logging.writeLog("Sende Export an Cloud");
                    server.SendExport(export, rootPathServer, id);
                    logging.writeLog("Sende Export an Cloud_OK");
                }
                catch (Exception e)
                {
                    logging.writeLog("Fehler SendExport");
                    logging.doLogError(e);
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
            
        }

        public byte[] StringToByteArray(string sIn)
        {
            // Encoding.Default depends on platform and system settings (the ANSI code page on .NET
            // Framework), so non-ASCII text can give different bytes on different machines.
            Encoding encoding = Encoding.Default;
            byte[] arrByteArray = encoding.GetBytes(sIn);
            return arrByteArray;
        }

        /// <summary>
        /// Reads the export from a file and has no exception handling, so file or service errors
        /// reach the caller; returns true once the upload call returns.
        /// </summary>
        public bool SendExport(string rootPathExport, string konto)
        {
            if (_registered)
            {
                string rootPathServer = "C:\\BanCo-Cloud\\" + _cloudID + "\\";
                string rootPathLocal = rootPathExport + "\\";
                // E.g. rootPathExport D:\exp and konto 123 open D:\exp\123.csv.
                StreamReader exportReader = new StreamReader(rootPathLocal + konto + ".csv", Encoding.Default);
                string exportText = exportReader.ReadToEnd();
                exportReader.Close();
                string id = konto;
                CryptHelper.passWd = _cloudPassword;
                PicITEncryption encrypter = new PicITEncryption();
                encrypter.picITData = exportText;
                encrypter.Konto = "";
                encrypter.Blz = "";
                encrypter.Betrag = "";
                encrypter.Verw1 = "";
                encrypter.Verw2 = "";
                encrypter.Verw3 = "";
                encrypter.Verw4 = "";
                encrypter.strArray = null;
                
                byte[] export = encrypter.SerializeCrypt();
                server.SendExport(export, rootPathServer, id);
                return true;
            }
            else
            {
                return false;
            }

        }

        public void GetExport()
        {
        }

        /// <summary>
        /// Each character reads four random bytes as an unsigned integer and maps it modulo 26 onto
        /// A to Z; e.g. 30 gives 30 % 26 = 4, and 65 + 4 = 69 is E.
        /// </summary>
        private string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            char ch;
            using (var random = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < size; i++)
                {
                    random.GetBytes(buffer);
                    ch = Convert.ToChar(65 + (int)(BitConverter.ToUInt32(buffer, 0) % 26));
                    builder.Append(ch);
                }
            }
            if (lowerCase)
                return builder.ToString().ToLower();
            return builder.ToString();
        }

    }

}
