/*
 * Each instance creates a unique temporary folder with three subfolders and points the
 * MibelixOption path and ini settings at them. Tests then copy the database template into the data
 * folder or run SQL against a database. All paths end in "/" so names can be appended directly.
 */
using System;
using System.IO;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;

namespace Mibelix.Login.Tests
{
    /// <summary>
    /// Eigene Ordner für Einstellungen, Benutzerverzeichnis und Datenbanken; die Vorlagen
    /// HbLeer.new und UserDat7.new liegen im Programmordner (Ausgabeordner der Tests).
    /// </summary>
    class TestDaten : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps parallel or repeated runs apart.
        /// </summary>
        public readonly string Ordner = Path.Combine(Path.GetTempPath(), "mibelix_login_" + Guid.NewGuid().ToString("N")) + "/";
        public readonly string Alle, Benutzer, Daten;

        public TestDaten()
        {
            Alle = Neu("alle/");
            Benutzer = Neu("benutzer/");
            Daten = Neu("daten/");
            // The ini path lies in the root folder and is not created here.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, Ordner + "BanCoUser.aop7");
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser, Alle);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAppData, Benutzer);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathUserData, Daten);
        }

        private string Neu(string s)
        {
            Directory.CreateDirectory(Ordner + s);
            return Ordner + s;
        }

        public static string Vorlage
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HbLeer.new"); }
        }

        /// <summary>
        /// Benutzer-Datenbank aus der Vorlage, wie der Assistent sie anlegt.
        /// </summary>
        public string Datenbank(string sName)
        {
            // File.Copy without overwrite throws if the name already exists in this data folder,
            // so each name can be used once per instance.
            File.Copy(Vorlage, Daten + sName);
            return Daten + sName;
        }

        public static void Execute(string sDb, string sSql)
        {
            Connection c = new Connection(sDb, "");
            c.Execute(sSql);
            c.Close();
        }

        public void Dispose()
        {
            // Errors while deleting are swallowed, so a file still held open does not fail the
            // test.
            try { Directory.Delete(Ordner, true); } catch { }
        }
    }
}
