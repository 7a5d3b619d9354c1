using System;
using System.Collections.Generic;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Archiv
{
    /// <summary>
    /// Zustand des Archiv-Assistenten, den das Fenster, die Seiten und die Archivierung teilen.
    /// </summary>
    public static class Global
    {
        public enum eModus
        {
            Mod_None = 0, Mod_NewArchive = 1, Mod_OldArchive = 2, Mod_LoadArchive = 3
        };
        public static eModus gModus = eModus.Mod_NewArchive;

        /// <summary>
        /// Das Fenster des Assistenten. Das Feld ist object, damit Global (und mit ihm Archiv) auch
        /// dort geladen werden kann, wo WPF fehlt (Mono).
        /// </summary>
        private static object mfrm;
        public static MibelixArchiv gfrm
        {
            get { return (MibelixArchiv)mfrm; }
            set { mfrm = value; }
        }
        /// <summary>
        /// Zeigt eine Zeile des Fortschritts der Archivierung (die Liste der Seite Vorschau).
        /// </summary>
        public static Action<string> gShowProgress;

        public static Connection gDB;
        public static MibelixKonten gKonten = new MibelixKonten();
        public static string gDBName = "";
        public static string gsRootPath = "";
        public static string gsBackupPfad = "";
        public static string gDateiname = "";
        public static string gDefaultExtension = "";
        public static string gFilter = "";
        /// <summary>
        /// "comp" nach einer Archivierung, beim Laden die gewählte Archivdatei, sonst "".
        /// </summary>
        public static string gResult = "";

        // Seite Datum: Stichtag, Sicherung vorher, archivierte Daten entfernen
        public static DateTime gDatumBis = DateTime.Now;
        public static bool gSichern = true;
        public static bool gEntfern = false;

        /// <summary>
        /// Seite Passwort: 1 kein Passwort, 2 das der Datenbank, 3 das neue in gPassword.
        /// </summary>
        public static int gUsePassword = 2;
        public static string gPassword = "";

        // Seite Vorschau: Konten mit Daten vor dem Stichtag, deren Anzahl und Institute
        public static List<int> gKontoIDs = new List<int>();
        public static List<int> gUmsCount = new List<int>();
        public static List<int> gBankIDs = new List<int>();
    }
}
