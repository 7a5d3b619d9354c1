using System;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Gemeinsame Konstanten von Archiv, Sicherung und Import.
    /// </summary>
    public static class BanCoKonstanten
    {
        // Archiv-Datenbank (BanCo 7) und deren Sicherung; ältere Archive haben ".aba"
        public const string ARCHIV_EXTENSION = ".aba7";
        public const string ARCHIV_BACKUP_EXTENSION = ".bka7";

        // Typ eines Sammelauftrags (Spalte Flags der Sammelaufträge)
        public const int SAV_TYP_SEPA = 1;

        // SEPA-Sequenz als Zahl, in der Reihenfolge der Sequenz-Auswahl
        public const int SEPA_SEQ_FRST = 0;
        public const int SEPA_SEQ_RCUR = 1;
        public const int SEPA_SEQ_FNAL = 2;
        public const int SEPA_SEQ_OOFF = 3;
    }
}
