using System;
using System.Data.SQLite;
using System.IO;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;

namespace Mibelix.Client.Tests
{
    /// <summary>
    /// Eigene Ordner für Einstellungen und Benutzerverzeichnis mit dem Benutzer "Anna" (UserID 1,
    /// ohne Passwort, angemeldet ohne Fenster, mit denselben Einstellungen) mit einer Datenbank
    /// aus der Vorlage HbLeer.new:
    /// Bank 1 EBICS, Bank 2 PIN/TAN, Bank 3 PayPal; Konto 1 (Giro, Bank 1), 2 (Tagesgeld, Bank 2),
    /// 3 (PayPal, Bank 3), 4 (ohne Bank).
    /// </summary>
    class TestDaten : IDisposable
    {
        public readonly string Ordner = Path.Combine(Path.GetTempPath(), "mibelix_client_" + Guid.NewGuid().ToString("N")) + "/";
        public readonly string Db;

        public TestDaten()
        {
            Directory.CreateDirectory(Ordner);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, Ordner + "BanCoUser.aop7");
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser, Ordner);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAppData, Ordner);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgLoginAuto, true);
            // Die Vorgabe setzt einen Backslash an den Programmordner, den GDI+ unter Mono nicht liest.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.Layout_Background, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Hintergrund.png"));
            File.Copy(Vorlage("UserDat7.new"), Ordner + "UserDat7.udb");
            Db = Ordner + "HbDat001.alfdb7";
            File.Copy(Vorlage("HbLeer.new"), Db);
            Connection c = new Connection(Db, "");
            c.Execute("INSERT INTO BankDaten (ID, BankName, Bankleitzahl, Sicherheitsmodus) VALUES " +
                "(1, 'EBICS-Bank', '37040044', 30), (2, 'PIN-Bank', '10020030', 2), (3, 'PayPal', '', 40)");
            c.Execute("INSERT INTO Konten (ID, Nr, BankID, Kontotyp, Kontonummer, Unterkonto, Kontoname, Saldo, Medien) VALUES " +
                "(1, 1, 1, 1, '532013000', '', 'Giro', '1234567,89', ''), (2, 2, 2, 1, '4711', '', 'Tagesgeld', '50,00', ''), " +
                "(3, 3, 3, 64, 'anna@example.org', 'apipass', 'PayPal', '-10,50', 'apikey'), (4, 4, 0, 1, '815', '', 'Ohne Bank', '1,00', '')");
            c.Close();
            c = new Connection(Ordner + "UserDat7.udb", "");
            SQLiteCommand cmd = new SQLiteCommand("INSERT INTO UserDaten (UserID, Name, Pfad, INIDatei, Aktiv, Benutzertyp) VALUES (1, 'Anna', @Pfad, @Ini, 1, 0)", c.consql);
            cmd.Parameters.AddWithValue("@Pfad", Db);
            cmd.Parameters.AddWithValue("@Ini", Ordner + "BanCoUser.aop7");
            cmd.ExecuteNonQuery();
            c.Close();
        }

        private static string Vorlage(string sName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sName);
        }

        /// <summary>
        /// Alle Konten als "ID:Saldo", zum Vergleich vorher/nachher.
        /// </summary>
        public string Konten()
        {
            Connection c = new Connection(Db, "");
            RecordSet rs = new RecordSet("SELECT * FROM Konten ORDER BY ID", c);
            string s = "";
            while (!rs.EOF)
            {
                s += rs.GetValue("ID") + ":" + rs.GetValue("Saldo") + ";";
                rs.MoveNext();
            }
            c.Close();
            return s;
        }

        public void Dispose()
        {
            // Die Optionen-Datei des Benutzers gilt nach der Anmeldung für den ganzen Prozess.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, "");
            try { Directory.Delete(Ordner, true); } catch { }
        }
    }
}
