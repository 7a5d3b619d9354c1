using System;
using System.IO;
using Mibelix.Banco.Db;

namespace Mibelix.Db.Tests
{
    /// <summary>
    /// Legt eine leere Datei an und baut darin das Schema aus dem Skript auf.
    /// </summary>
    static class TestDb
    {
        public static string Datei(string sEndung = ".alfdb7")
        {
            string f = Path.Combine(Path.GetTempPath(), "mibelix_" + Guid.NewGuid().ToString("N") + sEndung);
            File.WriteAllBytes(f, new byte[0]);
            return f;
        }

        public static Connection Neu(string sSkript = "HbLeer.sql")
        {
            Connection c = new Connection(Datei(), "");
            c.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sSkript)));
            return c;
        }
    }
}
