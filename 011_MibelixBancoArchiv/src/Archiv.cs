using System;
using System.Data.SQLite;
using System.IO;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Archiv
{
    /// <summary>
    /// Archivierung: die Buchungen der Konten in Global.gKontoIDs vor dem Stichtag Global.gDatumBis
    /// werden mit ihrem Konto und Institut in die Archivdatenbank Global.gDateiname kopiert (sie hat
    /// das Schema der Benutzerdatenbank). Typ-99-Zeilen in Daten beschreiben jeden Lauf.
    /// </summary>
    public static class Archiv
    {
        public const int DATEN_TYP_ARCHIV = 99;

        /// <summary>
        /// Tabellen mit Buchungsdatum, deren Zeilen archiviert werden
        /// </summary>
        private static readonly string[] msTabellen = { "Umsätze", "UmsZusatz", "OffeneUmsätze" };

        /// <summary>
        /// Legt das Archiv aus der leeren Datenbank HbLeer.new neu an (eine vorhandene Datei wird
        /// ersetzt) und setzt sein Passwort nach Global.gUsePassword.
        /// </summary>
        public static bool NewArchive()
        {
            try
            {
                WriteProgress("Archivdatei " + Global.gDateiname + " wird angelegt");
                File.Copy(Global.gsRootPath + "HbLeer.new", Global.gDateiname, true);
            }
            catch (Exception ex)
            {
                WriteProgress("Ein Fehler ist aufgetreten" + Environment.NewLine + ex.Message);
                return false;
            }
            return Archivieren(true);
        }

        /// <summary>
        /// Fügt einem bestehenden Archiv die Daten vor dem Stichtag hinzu; bereits archivierte
        /// Zeilen werden ersetzt.
        /// </summary>
        public static bool AddToArchive()
        {
            return Archivieren(false);
        }

        private static bool Archivieren(bool bNeu)
        {
            string sDatum = MibelixProcs.ConvDate2HBCI(Global.gDatumBis);
            try
            {
                if (Global.gSichern)
                {
                    // Geschlossen ist die Datei vollständig (keine offenen WAL-Seiten).
                    string sSich = Global.gDBName + BanCoKonstanten.ARCHIV_BACKUP_EXTENSION;
                    WriteProgress("Die Datenbank wird gesichert nach " + sSich);
                    Global.gDB.Close();
                    File.Copy(Global.gDBName, sSich, true);
                    Global.gDB = new Connection(Global.gDBName, Connection.DBPasswort);
                }

                Execute("ATTACH DATABASE @Datei AS Archiv", "@Datei", Global.gDateiname);
                try
                {
                    using (SQLiteTransaction tr = Global.gDB.consql.BeginTransaction())
                    {
                        Beschreibung(0, "Archivierung vom " + DateTime.Now.ToString("dd.MM.yyyy") + ": Daten vor dem " + Global.gDatumBis.ToString("dd.MM.yyyy"));
                        foreach (int iKonto in Global.gKontoIDs)
                        {
                            KontoDaten kto = Global.gKonten.ItemById(iKonto);
                            WriteProgress("Konto " + kto.KontoNummer + " " + kto.KontoName + " wird archiviert");
                            Execute("INSERT OR REPLACE INTO Archiv.Konten SELECT * FROM main.Konten WHERE ID = @Konto", "@Konto", iKonto);
                            Execute("INSERT OR REPLACE INTO Archiv.BankDaten SELECT * FROM main.BankDaten WHERE ID = @Bank", "@Bank", kto.BankID);
                            int iUms = 0;
                            foreach (string sTab in msTabellen)
                            {
                                int n = Execute("INSERT OR REPLACE INTO Archiv." + sTab + " SELECT * FROM main." + sTab + " WHERE KontoID = @Konto AND BuchungsDatum < @Datum", "@Konto", iKonto, "@Datum", sDatum);
                                if (sTab == "Umsätze") iUms = n;
                                if (Global.gEntfern)
                                    Execute("DELETE FROM main." + sTab + " WHERE KontoID = @Konto AND BuchungsDatum < @Datum", "@Konto", iKonto, "@Datum", sDatum);
                            }
                            Beschreibung(kto.BankID, "Konto " + kto.KontoNummer + " (" + kto.KontoName + "): " + iUms + " Umsätze");
                            WriteProgress(" - " + iUms + " Umsätze");
                        }
                        if (bNeu)
                        {
                            if (Global.gUsePassword == 2)
                                Execute("UPDATE Archiv.Optionen SET Passwort = (SELECT Passwort FROM main.Optionen ORDER BY ID LIMIT 1)");
                            else
                                Execute("UPDATE Archiv.Optionen SET Passwort = @Passwort", "@Passwort", Global.gUsePassword == 3 ? Global.gPassword : "");
                        }
                        tr.Commit();
                    }
                    if (Global.gEntfern) WriteProgress("Die archivierten Daten wurden aus der Datenbank entfernt");
                }
                finally
                {
                    Execute("DETACH DATABASE Archiv");
                }
            }
            catch (Exception ex)
            {
                WriteProgress("Ein Fehler ist aufgetreten" + Environment.NewLine + ex.Message);
                return false;
            }
            WriteProgress("Fertig");
            return true;
        }

        /// <summary>
        /// Eine Zeile der Beschreibung des Archivs (Daten, Typ 99), die die Archivliste anzeigt.
        /// </summary>
        private static void Beschreibung(int iBankID, string sText)
        {
            Execute("INSERT INTO Archiv.Daten (Typ, BankID, Flag, Datum, Zeit, Titel, Daten) VALUES (@Typ, @Bank, 0, @Datum, @Zeit, 'Archiv', @Text)",
                "@Typ", DATEN_TYP_ARCHIV, "@Bank", iBankID, "@Datum", MibelixProcs.TodayHbci(), "@Zeit", MibelixProcs.NowHbci(), "@Text", sText);
        }

        /// <summary>
        /// Führt sSQL auf der Benutzerdatenbank aus; Werte sind Paare aus Parametername und Wert.
        /// </summary>
        private static int Execute(string sSQL, params object[] Werte)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sSQL, Global.gDB.consql))
            {
                for (int i = 0; i < Werte.Length; i += 2)
                    cmd.Parameters.AddWithValue((string)Werte[i], Werte[i + 1]);
                return cmd.ExecuteNonQuery();
            }
        }

        private static void WriteProgress(string sText)
        {
            if (Global.gShowProgress != null) Global.gShowProgress(sText);
        }
    }
}
