using System;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using JTLwawiExtern;
using Microsoft.Win32;

namespace RenlaZo
{
    /// <summary>
    /// Start of the add-on: reads the database settings, the version of the Wawi and its export
    /// DLL, and keeps what every part reads from it. Values it keeps in the registry
    /// (Software\TorveZo) are stored encrypted through StringVerschluesseln.
    /// </summary>
    public class Core
    {
        public static bool neueJTLWawi;
        public static bool debug;
        public static bool RMA_ENABLED;
        public static bool errorExternDLL = true;
        public static bool rgSpeichern = true;
        public static string worker_running_on = "";
        public static string WawiVersion = "";
        public static string WawiDir = @"C:\Program Files (x86)\JTL-Software";
        public static string WorkingDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>Address of the TorveZo service; TORVEZO_SERVICE_URL points it elsewhere.</summary>
        public static string ServiceUrl = Environment.GetEnvironmentVariable("TORVEZO_SERVICE_URL") ?? "http://localhost:8047/VOPservice/";
        /// <summary>Marks payments booked from TorveZo realisations, which the sync does not send back.</summary>
        public static string RealsierungBELMEFENHinweisText = "TorveZo Realisierung";
        public static externDLL externDLL = new externDLL();

        private static bool? _dllChecked;

        public worker workerInfo = new worker();
        public db dbconn = new db();

        /// <summary>
        /// False when the connection settings are missing or the SQL Server cannot be reached.
        /// </summary>
        public bool loadCore(bool worker)
        {
            if (!dbconn.init())
            {
                return false;
            }
            try
            {
                using (var cnn = new SqlConnection(dbconn.stringbuilder()))
                {
                    cnn.Open();
                    WawiVersion = Convert.ToString(new SqlCommand("use eazybusiness; select top 1 cVersion from dbo.tVersion", cnn).ExecuteScalar());
                }
            }
            catch (Exception)
            {
                return false;
            }
            Version v;
            neueJTLWawi = Version.TryParse(WawiVersion, out v) && v.Major >= 1;
            errorExternDLL = !dllChecked();
            if (!errorExternDLL)
            {
                externDLL.JTLWAWI_EXTERN = new CJTLwawiExtern();
                externDLL.JTL_AUSGABE = true;
            }
            return true;
        }

        /// <summary>
        /// True when JTLwawiExtern.dll lies in the Wawi folder and loads; it is tried once, in an
        /// AppDomain of its own, so a broken file cannot take the program down.
        /// </summary>
        public static bool dllChecked()
        {
            if (_dllChecked == null)
            {
                string path = Path.Combine(WawiDir, "JTLwawiExtern.dll");
                _dllChecked = false;
                if (File.Exists(path))
                {
                    AppDomain domain = AppDomain.CreateDomain("externDLL");
                    try
                    {
                        var proxy = (externDLL.ProxyDomain)domain.CreateInstanceAndUnwrap(typeof(externDLL.ProxyDomain).Assembly.FullName, typeof(externDLL.ProxyDomain).FullName);
                        proxy.GetAssembly(path);
                        _dllChecked = true;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        AppDomain.Unload(domain);
                    }
                }
            }
            return _dllChecked.Value;
        }

        /// <summary>True when the Wawi version is above the given one, e.g. "1.4.20.0".</summary>
        public static bool WawiVersionIsGreater(string version)
        {
            Version wawi, vergleich;
            return Version.TryParse(WawiVersion, out wawi) && Version.TryParse(version, out vergleich) && wawi > vergleich;
        }

        /// <summary>"" when the value is missing or cannot be read.</summary>
        public static string getStaticRegKey(string name)
        {
            try
            {
                return StringEntschluesseln((byte[])Registry.CurrentUser.OpenSubKey(@"Software\TorveZo\").GetValue(name), false);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static void setStaticRegKey(string value, string name)
        {
            Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\").SetValue(name, StringVerschluesseln(value, false), RegistryValueKind.Binary);
        }

        /// <summary>
        /// Encrypts with the data protection of the system, bound to the user, or to the machine
        /// when maschinenweit is set.
        /// </summary>
        public static byte[] StringVerschluesseln(string text, bool maschinenweit)
        {
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text ?? ""), null, maschinenweit ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
        }

        /// <summary>Throws when the data is missing or was not written by StringVerschluesseln.</summary>
        public static string StringEntschluesseln(byte[] daten, bool maschinenweit)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(daten, null, maschinenweit ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Decrypts a Base64 text encrypted with TripleDES (ECB) under the MD5 of the key;
        /// "" when it cannot be decrypted.
        /// </summary>
        public static string DecryptMessage(string text, string key)
        {
            try
            {
                using (var md5 = MD5.Create())
                using (var des = TripleDES.Create())
                {
                    des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
                    des.Mode = CipherMode.ECB;
                    des.Padding = PaddingMode.PKCS7;
                    byte[] daten = Convert.FromBase64String(text);
                    return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(daten, 0, daten.Length));
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string GetMD5Hash(string text)
        {
            using (var md5 = MD5.Create())
            {
                return hex(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")));
            }
        }

        public static string GetSHA1Hash(string text)
        {
            using (var sha1 = SHA1.Create())
            {
                return hex(sha1.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")));
            }
        }

        public static string StringBase64Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        private static string hex(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
        }
    }

    public static class Configuration
    {
        /// <summary>Folder the invoice PDFs are exported to, %AppData%\TorveZo\pdf; created when missing.</summary>
        public static string GetDocumentExportPath()
        {
            return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveZo", "pdf")).FullName;
        }
    }
}
