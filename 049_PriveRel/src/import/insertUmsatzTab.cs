/*
 * The three public entry points differ only in the source type they pass. insertCommands builds
 * one parameterized command per transaction, in list order, and insertListe hands the whole list
 * to tools.insertCommandListTransaction under the name "ZahlungsabgleichImport", so either all
 * rows of the import are written or none. An empty list yields no commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace PriveRel
{
    /// <summary>
    /// Writes imported transactions into belmefenZAUmsatz, all of one import in one transaction.
    /// nType tells the source: 2 CSV, 3 banking program (DaldaTra), 4 finAPI. A transaction whose
    /// umsatzID is already stored for that source is skipped. Like
    /// tools.insertCommandListTransaction, the methods return true on failure.
    /// </summary>
    public static class insertUmsatzTab
    {
        public static bool insertMIBELIXUmsatzListToTabelle(List<umsaetze> liste)
        {
            return insertListe(liste, 3);
        }

        public static bool insertfinAPITransActions(List<umsaetze> liste)
        {
            return insertListe(liste, 4);
        }

        public static bool insertCSVUmsatzListToTabelle(List<umsaetze> liste)
        {
            return insertListe(liste, 2);
        }

        public static List<SqlCommand> insertCommands(List<umsaetze> liste, int nType)
        {
            var commands = new List<SqlCommand>();
            foreach (umsaetze umsatz in liste)
            {
                // The existence check is scoped by client, source type and umsatzID, so the same
                // id arriving from another source is still inserted.
                var cmd = new SqlCommand("use eazybusiness; IF NOT EXISTS (select kUmsatz from dbo.belmefenZAUmsatz where kMandant = @kMandant and nType = @nType and umsatzID = @umsatzID) " +
                    "INSERT INTO dbo.belmefenZAUmsatz (kMandant, umsatzID, nKontoID, dImport, dBuchung, cVorname, cNachname, cVerwendungszweck, cKonto, cBLZ, fWert, nType) " +
                    "VALUES (@kMandant, @umsatzID, @nKontoID, CURRENT_TIMESTAMP, @dBuchung, @cVorname, @cNachname, @cVerwendungszweck, @cKonto, @cBLZ, @fWert, @nType)");
                // kMandant must be numeric; otherwise Convert throws before any command runs.
                cmd.Parameters.AddWithValue("@kMandant", Convert.ToInt32(PluginRunner.kMandant));
                cmd.Parameters.AddWithValue("@nType", nType);
                cmd.Parameters.AddWithValue("@umsatzID", (object)umsatz.identityDB ?? DBNull.Value);
                // An account id is stored only for finAPI transactions; CSV and banking-program
                // rows get NULL.
                cmd.Parameters.AddWithValue("@nKontoID", (object)umsatz.finAPITransAction?.AccountId ?? DBNull.Value);
                // Stored as a date, so any time part of BuchungsDatum is dropped.
                cmd.Parameters.Add("@dBuchung", SqlDbType.Date).Value = umsatz.BuchungsDatum;
                // Null texts are stored as empty strings, not NULL.
                cmd.Parameters.AddWithValue("@cVorname", (object)umsatz.Vorname ?? "");
                cmd.Parameters.AddWithValue("@cNachname", (object)umsatz.Nachname ?? "");
                cmd.Parameters.AddWithValue("@cVerwendungszweck", (object)umsatz.Vzweck ?? "");
                cmd.Parameters.AddWithValue("@cKonto", (object)umsatz.KTONUMMER ?? "");
                cmd.Parameters.AddWithValue("@cBLZ", (object)umsatz.BLZ ?? "");
                // Betrag must use '.' as decimal point, e.g. "-12.50" gives -12.50; any other text
                // throws while the list is built, so nothing of the import is written.
                cmd.Parameters.Add("@fWert", SqlDbType.Decimal).Value = decimal.Parse(umsatz.Betrag, CultureInfo.InvariantCulture);
                commands.Add(cmd);
            }
            return commands;
        }

        private static bool insertListe(List<umsaetze> liste, int nType)
        {
            return PluginRunner.tool.insertCommandListTransaction(insertCommands(liste, nType), "ZahlungsabgleichImport");
        }
    }
}
