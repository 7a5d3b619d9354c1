using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace Mibelix.Banco.Db
{
    /// <summary>
    /// Verschlüsselung der Textspalten einer Datenbank auf dem SQL-Server. Modus 0 verwendet den
    /// Schlüssel der Datenbank (SetKey), Modus 1 den Standardschlüssel. Gleicher Text ergibt mit
    /// gleichem Schlüssel gleichen Geheimtext, damit Update die Originalwerte findet.
    /// </summary>
    public static class MibelixCrypt
    {
        /// <summary>
        /// Versionsnummer in Optionen.Flags einer verschlüsselten SQL-Server-Datenbank
        /// </summary>
        public const int SQL_SERVER_VERSION = 1;
        /// <summary>
        /// Inhalt von Optionen.Einstellung (mit Standardschlüssel verschlüsselt), wenn die Daten
        /// nicht verschlüsselt sind
        /// </summary>
        public const string SQL_UNCRYPT = "SQL_UNCRYPT";
        /// <summary>
        /// verschlüsselte Spalten
        /// </summary>
        public static string[] sCrypt = { "Name", "Kontonummer", "Kontoname", "Bankleitzahl", "IBAN", "BIC", "Betrag",
            "Saldo", "SaldoVor", "SaldoNach", "VWZ", "Vwz", "Notiz", "Memo", "MandatsRef", "Rechte" };

        private const string STANDARD_KEY = "MibelixBanCo7";
        private const char TRENNER = '\u0001';
        private static string mKey = STANDARD_KEY;

        public static void SetStandardKey()
        {
            mKey = STANDARD_KEY;
        }

        public static void SetKey(string sKey)
        {
            mKey = string.IsNullOrEmpty(sKey) ? STANDARD_KEY : sKey;
        }

        public static string GetUniqueKey()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static string CombinePwdAndKey(string sPwd, string sKey)
        {
            return sPwd + TRENNER + sKey;
        }

        /// <summary>
        /// Schlüssel aus einem mit CombinePwdAndKey gebildeten, im Modus 1 verschlüsselten Wert;
        /// ein Wert ohne Schlüsselteil wird unverändert geliefert.
        /// </summary>
        public static string ExtractKey(string sValue)
        {
            string s = Decrypt(sValue, 1);
            int pos = s.IndexOf(TRENNER);
            return pos < 0 ? sValue : s.Substring(pos + 1);
        }

        public static void ExtractAndSetKey(string sValue)
        {
            SetKey(ExtractKey(sValue));
        }

        public static string Crypt(string sText, int iModus)
        {
            if (string.IsNullOrEmpty(sText)) return sText;
            using (ICryptoTransform ct = CreateAes(iModus).CreateEncryptor())
            {
                byte[] b = Encoding.UTF8.GetBytes(sText);
                return Convert.ToBase64String(ct.TransformFinalBlock(b, 0, b.Length));
            }
        }

        /// <summary>
        /// Ein Text, der nicht verschlüsselt ist, wird unverändert geliefert.
        /// </summary>
        public static string Decrypt(string sText, int iModus)
        {
            if (string.IsNullOrEmpty(sText)) return sText;
            try
            {
                using (ICryptoTransform ct = CreateAes(iModus).CreateDecryptor())
                {
                    byte[] b = Convert.FromBase64String(sText);
                    return Encoding.UTF8.GetString(ct.TransformFinalBlock(b, 0, b.Length));
                }
            }
            catch
            {
                return sText;
            }
        }

        /// <summary>
        /// Verschlüsselt neue und geänderte Zeilen vor dem Update, geänderte auch mit ihren
        /// Originalwerten.
        /// </summary>
        public static DataTable CryptDataTable(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Added)
                    ChangeRow(row, true);
                else if (row.RowState == DataRowState.Modified)
                {
                    object[] neu = row.ItemArray;
                    row.RejectChanges();
                    ChangeRow(row, true);
                    row.AcceptChanges();
                    row.ItemArray = neu;
                    ChangeRow(row, true);
                }
            }
            return dt;
        }

        /// <summary>
        /// Verschlüsselt die Originalwerte gelöschter Zeilen, damit Update sie findet.
        /// </summary>
        public static DataTable CryptDataTableDelete(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState != DataRowState.Deleted) continue;
                row.RejectChanges();
                ChangeRow(row, true);
                row.AcceptChanges();
                row.Delete();
            }
            return dt;
        }

        /// <summary>
        /// Entschlüsselt alle Zeilen und übernimmt sie als unverändert.
        /// </summary>
        public static DataTable DecryptDataTable(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
                if (row.RowState != DataRowState.Deleted) ChangeRow(row, false);
            dt.AcceptChanges();
            return dt;
        }

        private static void ChangeRow(DataRow row, bool bCrypt)
        {
            foreach (string col in sCrypt)
            {
                if (!row.Table.Columns.Contains(col) || row.Table.Columns[col].DataType != typeof(string) || row.IsNull(col)) continue;
                row[col] = bCrypt ? Crypt((string)row[col], 0) : Decrypt((string)row[col], 0);
            }
        }

        private static Aes CreateAes(int iModus)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(iModus == 1 ? STANDARD_KEY : mKey));
                aes.Key = h;
                byte[] iv = new byte[16];
                Array.Copy(h, 16, iv, 0, 16);
                aes.IV = iv;
            }
            return aes;
        }
    }
}
