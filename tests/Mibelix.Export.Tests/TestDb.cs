/*
 * Creates a throwaway export database for each test and resets the export settings. A uniquely
 * named empty file in the temp folder is opened, and the shipped HbLeer.sql schema script is run
 * on it. Fixed rows are inserted, and the static Global settings are reset with the connection
 * placed in Global.gDB. Because Global is static, Neu has to run before each export so that a test
 * does not inherit the previous format, account list or output file. Zeilen then reads back what
 * the export wrote to Global.gDateiname.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mibelix.Banco.Db;
using Mibelix.Banco.Export;

namespace Mibelix.Banco.Export.Tests
{
    /// <summary>
    /// Testdatenbank aus dem Schema mit einer Bank, zwei Konten, Kategorien, Umsätzen (einer davon
    /// gelöscht, einer mit zwei Splittbuchungen) und einem Empfänger; setzt Global auf einen
    /// CSV-Export des Girokontos in eine neue Datei zurück.
    /// </summary>
    static class TestDb
    {
        /// <summary>
        /// Builds a path in the temp folder from a new GUID in "N" form (32 hex digits, no hyphens)
        /// plus the given extension, so two calls never share a file.
        /// </summary>
        public static string Datei(string sEndung)
        {
            return Path.Combine(Path.GetTempPath(), "mibelix_exp_" + Guid.NewGuid().ToString("N") + sEndung);
        }

        public static Connection Neu()
        {
            string f = Datei(".alfdb7");
            // The database file exists and is empty before the connection opens it; the schema
            // script then creates the tables the inserts below fill.
            File.WriteAllBytes(f, new byte[0]);
            Connection c = new Connection(f, "");
            c.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HbLeer.sql")));
            // The Tan column holds entries of three-digit number, colon and TAN, each ended by
            // char(0); here there are two entries.
            c.Execute("INSERT INTO BankDaten (ID, BankName, Bankleitzahl, Sicherheitsmodus, Tan) VALUES (3, 'Testbank', '37040044', 30, '001:123456' || char(0) || '002:234567' || char(0))");
            c.Execute("INSERT INTO Konten (ID, Nr, BankID, Kontotyp, Kontonummer, Kontoname, IBAN, BIC, Kontowährung, Name) VALUES " +
                "(7, 1, 3, 1, '532013000', 'Giro', 'DE89370400440532013000', 'COBADEFFXXX', 'EUR', 'Hans Muster'), " +
                "(8, 2, 3, 1, '1234567', 'Spar', 'DE12370400440001234567', 'COBADEFFXXX', 'EUR', 'Hans Muster')");
            // Parent 0 marks a top-level category, and Tanken, with Parent 1, sits under Auto;
            // Einnahmen -1 flags the income category, the same value the import stores for "Ja".
            c.Execute("INSERT INTO Kategorien (ID, Kategorie, Parent, Einnahmen) VALUES (1, 'Auto', 0, 0), (2, 'Tanken', 1, 0), (3, 'Gehalt', 0, -1)");
            // Amounts and balances are text with a decimal comma and chain per account: 1000,00 -
            // 45,10 = 954,90, + 2500,00 = 3454,90, - 1,00 = 3453,90. Name and VWZ join several
            // lines with char(9). Row 4 belongs to account 8, which is not in the default account
            // list set below.
            c.Execute("INSERT INTO Umsätze (ID, KontoID, KontoNummer, BLZ_Konto, Betrag, Währung, Name, VWZ, BuchungsID, BuchungsDatum, " +
                "WertstellungsDatum, Buchungstext, SaldoVor, SaldoNach, AuszugNummer, SeitenNummer, Kategorie, gvCode, EditStatus) VALUES " +
                "(1, 7, 'DE02120300000000202051', 'BYLADEM1001', '-45,10', 'EUR', 'Tankstelle Nord' || char(9) || 'GmbH', 'Tanken 12.03.' || char(9) || 'Karte 1', 'B1', '20240312', '20240312', 'Kartenzahlung', '1000,00', '954,90', 1, 1, 2, '005', 0), " +
                "(2, 7, 'DE44500105175407324931', 'INGDDEFFXXX', '2500,00', 'EUR', 'Arbeitgeber AG', 'Gehalt März', 'B2', '20240328', '20240328', 'Gutschrift', '954,90', '3454,90', 2, 1, 3, '166', 0), " +
                "(3, 7, '', '', '-1,00', 'EUR', 'Gelöscht', '', 'B3', '20240329', '20240329', '', '3454,90', '3453,90', 2, 1, 0, '', 30), " +
                "(4, 8, '', '', '100,00', 'EUR', 'Sparen', 'Rate', 'B4', '20240301', '20240301', 'Umbuchung', '0,00', '100,00', 1, 1, 0, '', 0)");
            // Split rows are tied to booking B1 by KontoID and BuchungsID, not by its ID; -40,00 +
            // -5,10 give the booking's -45,10.
            c.Execute("INSERT INTO UmsZusatz (KontoID, BuchungsID, Typ, Betrag) VALUES (7, 'B1', 1, '-40,00'), (7, 'B1', 1, '-5,10')");
            // MandatsRef packs reference, date as yyyyMMdd and sequence, separated by char(9), the
            // layout the import tests also expect.
            c.Execute("INSERT INTO Empfänger (ID, Name, Kontonummer, Bankleitzahl, BankName, Strasse, Ort, Betrag, VWZ, MandatsRef) VALUES " +
                "(1, 'Müller' || char(9) || 'Hans', 'DE02120300000000202051', 'BYLADEM1001', 'DKB', 'Hauptstr. 1', '12345 Berlin', '12,50', 'Miete', 'M-1' || char(9) || '20240101' || char(9) || 'RCUR')");

            // From here the static settings are reset: only account 7 is selected, with CSV, a
            // semicolon separator, a header line and no quoting.
            Global.gDB = c;
            Global.gKonten = null;
            Global.gKat = null;
            Global.gExport = Global.eExport.Umsätze;
            Global.gDaten = Global.eDaten.dUMS;
            Global.gFormat = Global.eFormat.CSV;
            Global.gBereich = Global.eBereich.Alle;
            Global.gKontoIDs = new List<int> { 7 };
            Global.gFelder = new List<int>();
            Global.gTrennzeichen = ";";
            Global.gbUeberschrift = true;
            Global.gbHochkomma = false;
            Global.gbMultiFile = false;
            Global.gbUTF8 = false;
            Global.gbConvertUmlaute = false;
            Global.gbQIFMM = false;
            Global.gbClipboard = false;
            Global.gbUms = false;
            Global.gbVerbose = false;
            Global.gUmsID = "";
            Global.gGespID = 0;
            Global.gsPasswort = "";
            // Each call gets a new output file, so a test never reads an earlier export.
            Global.gDateiname = Datei(".csv");
            return c;
        }

        /// <summary>
        /// Liest eine exportierte Textdatei zeilenweise (Windows-Zeilenenden).
        /// </summary>
        public static string[] Zeilen(string sDatei)
        {
            // Splits on CRLF only and drops empty entries, so the final line break and any blank
            // lines vanish; a file with bare LF breaks comes back as one element.
            return File.ReadAllText(sDatei).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
