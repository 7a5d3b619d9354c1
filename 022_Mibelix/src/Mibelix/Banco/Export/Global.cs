using System;
using System.Collections.Generic;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Gemeinsamer Zustand des Export-Assistenten. Die Seiten legen hier die Angaben des Exports ab
    /// (Plausi), die Klasse Export liest sie; ein gespeicherter Export ist genau dieser Satz von Werten.
    /// </summary>
    public static class Global
    {
        public static string gName = "Export - Assistent";

        public enum eDaten
        {
            dUMS = 1,
            dEMP = 2,
            dKAT = 6,
            dTAN = 8,
            dDEP = 16
        };

        public enum eFormat
        {
            CSV = 1,
            QIF = 3,
            MT940 = 4,
            OFX = 5,
            DATEV = 6,
            CAMT = 8,
            EXCEL = 10
        };

        public enum eExport
        {
            Umsätze = 0,
            Empfänger = 1,
            Depot = 2,
            Kategorien = 3,
            Access = 4,
            Gespeichert = 5,
            Auto = 6,
            ADO = 7,
            TANListe = 8
        };

        /// <summary>
        /// Zeitraum der Umsätze: alle, von gVon bis gBis, oder die letzten gTage Tage bis heute.
        /// </summary>
        public enum eBereich
        {
            Alle = 0,
            Zeitraum = 1,
            Tage = 2
        };

        public static eExport gExport = eExport.Umsätze;
        public static eDaten gDaten = eDaten.dUMS;
        public static eFormat gFormat = eFormat.CSV;
        public static eBereich gBereich = eBereich.Alle;
        public static string gsInfo = "";

        public static MibelixExport gfrmExport = null;
        public static Connection gDB = null;
        public static MibelixKonten gKonten = null;
        public static MibelixKategorien gKat = null;

        public static MibelixOption.mibelixSettings gBancoPathFlag;

        // Aufruf-Art (SetParams der Hauptmaske)
        public static bool gbBasis = false;
        public static bool gbClipboard = false;
        public static bool gbAutoExport = false;
        public static bool gbAutoADO = false;
        public static bool gbSofortExport = false;
        public static bool gbApp = false;
        public static bool gbADOSql = false;
        public static bool gbUms = false;
        public static bool gbVerbose = true;
        public static bool gbChangeGespExport = false;
        public static string gsExportBeschr = "";

        /// <summary>
        /// Export einzelner Umsätze: BuchungsID(s) des Kontos gKontoID, mehrere durch Komma getrennt.
        /// </summary>
        public static string gUmsID = "";
        public static int gKontoID = -1;

        /// <summary>
        /// ID des geladenen gespeicherten Exports (Daten.ID), 0 wenn keiner geladen ist.
        /// </summary>
        public static int gGespID = 0;

        // Angaben des Exports
        public static List<int> gKontoIDs = new List<int>();
        public static List<int> gFelder = new List<int>();
        public static string gTrennzeichen = ";";
        public static bool gbQIFMM = false;
        public static DateTime gVon = DateTime.Today;
        public static DateTime gBis = DateTime.Today;
        public static int gTage = 30;
        public static bool gbUeberschrift = true;
        public static bool gbHochkomma = false;
        public static bool gbMultiFile = false;
        public static bool gbUTF8 = false;
        public static bool gbConvertUmlaute = false;
        public static string gsPasswort = "";

        // Pfade und Datei
        public static string gsPathFixData;
        public static string gsPathAppData;
        public static string gsPathRoot;
        public static string gsPathImEx;
        public static string gDateiname = "";
        public static string gBaseDateiname = "";
        public static string gDefaultExtension;
        public static string gFilter;
    }
}
