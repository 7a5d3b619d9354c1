using System;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Text;
using Mibelix.Banco.Db;

namespace MibelixConvert7
{
    /// <summary>
    /// Verschlüsselungs-Komponente (früher COM), die abCrypt und LicFile aufrufen. Das Verfahren
    /// der Original-Komponente liegt nicht vor: verschlüsselt wird mit AES (CBC, zufälliger IV vor
    /// den Daten, als Hex-Text), so dass nur Daten lesbar sind, die dieses Programm selbst
    /// geschrieben hat. Lizenz-Dateien werden nie angenommen.
    /// </summary>
    public class MibelixConvert
    {
        private const int CONV_CRYPT = 36274;
        private const int CONV_DECRYPT = 94172;
        private const int CONV_SETKEY = 718293;
        private const int CONV_HEX = 17;
        private const int CONV_LICFILE = 612746;

        private const string STD_KEY = "MibelixConvert7-Standard";

        // Schlüssel für die Daten, gesetzt mit CONV_SETKEY; bis dahin gilt der Standard-Schlüssel
        private string mKey = STD_KEY;

        /// <summary>
        /// Führt die Umwandlung aus, die Selector wählt: Text verschlüsseln, entschlüsseln (mit
        /// dem Standard-Schlüssel bei StdKey, sonst dem gesetzten), als Schlüssel setzen, von Hex
        /// in Text wandeln, oder die Lizenz-Datei Text lesen. Die Lizenz-Datei ergibt immer "",
        /// ebenso ein unbekannter Selector.
        /// </summary>
        public string ConvertEbics(int Selector, ref string Text, bool StdKey)
        {
            switch (Selector)
            {
                case CONV_CRYPT:
                    return Crypt(Text, StdKey ? STD_KEY : mKey);
                case CONV_DECRYPT:
                    return DeCrypt(Text, StdKey ? STD_KEY : mKey);
                case CONV_SETKEY:
                    mKey = Text ?? "";
                    return "";
                case CONV_HEX:
                    byte[] b = FromHex(Text);
                    return b == null ? "" : Encoding.UTF8.GetString(b);
                case CONV_LICFILE:
                    // keine Lizenz: die Lizenzprüfung bleibt in Kraft
                    return "";
            }
            return "";
        }

        /// <summary>
        /// Speichert Saldo und Saldo-Datum des Kontos in der Datenbank DbPath.
        /// </summary>
        public bool SaveSaldo(int KontoID, ref string DbPath, ref string Saldo, ref string SaldoDatum)
        {
            return Update(DbPath, "UPDATE Konten SET Saldo = @a, SaldoDatum = @b WHERE ID = @id", Saldo, SaldoDatum, KontoID);
        }

        /// <summary>
        /// Setzt Status und Fehlertext (im Memo) des Auftrags in der Datenbank DbPath.
        /// </summary>
        public bool SetAuftragStatus(int ID, ref string DbPath, int Status, ref string ErrText)
        {
            return Update(DbPath, "UPDATE Aufträge SET Status = @a, Memo = @b WHERE ID = @id", Status, ErrText, ID);
        }

        private static bool Update(string DbPath, string SQL, object a, object b, int ID)
        {
            Connection conn = null;
            try
            {
                conn = new Connection(DbPath, Connection.DBPasswort);
                using (SQLiteCommand cmd = conn.consql.CreateCommand())
                {
                    cmd.CommandText = SQL;
                    cmd.Parameters.AddWithValue("@a", a);
                    cmd.Parameters.AddWithValue("@b", b);
                    cmd.Parameters.AddWithValue("@id", ID);
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (conn != null) conn.Close();
            }
        }

        #region AES

        private static byte[] Schluessel(string key)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
        }

        private static string Crypt(string Text, string key)
        {
            if (string.IsNullOrEmpty(Text)) return "";
            using (Aes aes = Aes.Create())
            {
                aes.Key = Schluessel(key);
                aes.GenerateIV();
                byte[] daten = Encoding.UTF8.GetBytes(Text);
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    byte[] c = enc.TransformFinalBlock(daten, 0, daten.Length);
                    byte[] res = new byte[aes.IV.Length + c.Length];
                    aes.IV.CopyTo(res, 0);
                    c.CopyTo(res, aes.IV.Length);
                    return BitConverter.ToString(res).Replace("-", "");
                }
            }
        }

        /// <summary>
        /// Text, der nicht mit diesem Schlüssel verschlüsselt wurde, kommt unverändert zurück.
        /// </summary>
        private static string DeCrypt(string Text, string key)
        {
            if (string.IsNullOrEmpty(Text)) return "";
            byte[] b = FromHex(Text);
            if (b == null || b.Length < 32 || b.Length % 16 != 0) return Text;
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Schluessel(key);
                    byte[] iv = new byte[16];
                    Array.Copy(b, iv, 16);
                    aes.IV = iv;
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                        return Encoding.UTF8.GetString(dec.TransformFinalBlock(b, 16, b.Length - 16));
                }
            }
            catch (CryptographicException)
            {
                return Text;
            }
        }

        private static byte[] FromHex(string hex)
        {
            if (hex == null || hex.Length % 2 != 0) return null;
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++)
            {
                if (!byte.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out b[i])) return null;
            }
            return b;
        }

        #endregion
    }
}
