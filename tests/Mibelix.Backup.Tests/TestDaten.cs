/*
 * Static helpers for the backup tests. Ordner makes a fresh folder and Datenbank copies the
 * HbLeer.new template from the Programm folder into it. The other methods work on an open
 * Connection to that copy: Konto adds a bank if it is missing and then an account, Buchung adds
 * one booking, and Anzahl counts rows. The assembly attribute runs the test classes one after
 * another.
 */
using System;
using System.IO;
using Mibelix.Banco.Db;

// Connection.Close leert die SQLite-Pools des ganzen Prozesses: die Klassen laufen nacheinander.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Mibelix.Backup.Tests
{
    static class TestDaten
    {
        /// <summary>
        /// Programmordner mit den Vorlagen HbLeer.new und UserDat7.new, mit Trenner am Ende.
        /// </summary>
        public static string Programm
        {
            // TrimEnd strips any trailing slash before one separator is added, so "/app/bin/" and
            // "/app/bin" both become "/app/bin/".
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + Path.DirectorySeparatorChar; }
        }

        public static string Ordner()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call makes a new folder.
            // The trailing separator lets callers append file names directly, as Datenbank does.
            string s = Path.Combine(Path.GetTempPath(), "mibelix_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(s);
            return s;
        }

        /// <summary>
        /// Leere Benutzerdatenbank aus der Vorlage.
        /// </summary>
        public static string Datenbank(string sOrdner, string sName)
        {
            // File.Copy does not overwrite here, so a name already used in the folder throws.
            File.Copy(Programm + "HbLeer.new", sOrdner + sName);
            return sOrdner + sName;
        }

        public static void Konto(Connection db, int iID, int iBankID, string sNummer)
        {
            RecordSet rs = new RecordSet("SELECT * FROM BankDaten", db);
            // A bank row is added only if none has this ID, so several accounts can share one
            // bank.
            if (!rs.Find("ID", iBankID.ToString()))
            {
                rs.AddNew();
                rs.SetLong("ID", iBankID);
                rs.SetValue("BankName", "Bank " + iBankID);
                rs.Update();
            }
            rs = new RecordSet("SELECT * FROM Konten", db);
            rs.AddNew();
            // The account's Nr is set to the same value as its ID.
            rs.SetLong("ID", iID);
            rs.SetLong("Nr", iID);
            rs.SetLong("BankID", iBankID);
            rs.SetValue("Kontonummer", sNummer);
            rs.SetValue("Kontoname", "Giro " + sNummer);
            rs.Update();
        }

        /// <summary>
        /// Eine Buchung des Kontos am Datum (yyyyMMdd) in der Tabelle.
        /// </summary>
        public static void Buchung(Connection db, string sTabelle, int iKonto, string sDatum)
        {
            RecordSet rs = new RecordSet("SELECT * FROM " + sTabelle, db);
            rs.AddNew();
            rs.SetLong("KontoID", iKonto);
            rs.SetValue("BuchungsDatum", sDatum);
            // The amount is fixed and written as text with a comma decimal separator.
            rs.SetValue("Betrag", "-12,50");
            rs.Update();
        }

        public static int Anzahl(Connection db, string sSQL)
        {
            // sSQL must be a complete counting query, passed unchanged to SelectCount.
            return new RecordSet().SelectCount(sSQL, db);
        }
    }
}
