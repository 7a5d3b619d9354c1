namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// Werte der Spalten Status, LeseStatus, Flags und EditStatus (Umsätze, Bestand) und der
    /// Typ-Spalten von UmsZusatz, OffeneUmsätze und Bestand. Sie passen zu den Werten, die andere
    /// Teile direkt schreiben oder lesen: ungebuchte Umsätze mit Typ 1 (NorbeDex), Splitbuchungen
    /// mit EditStatus-Bit 2 (Auswertung, Regeln) und UmsZusatz-Typ 1 (Regeln), offene Posten mit
    /// Bestand-Typ 32 und 40 (Import) im Bereich der Planungen.
    /// </summary>
    public static class MibelixEnum
    {
        public enum Status
        {
            Normal = 0,
            Abgeglichen = 2
        }

        public enum LeseStatus
        {
            Normal = 0,
            UserSaved = 2
        }

        public enum Flags
        {
            None = 0,
            Lastschrift = 1
        }

        public enum EditStatus
        {
            SplitTransaction = 2
        }

        public enum UmsZusatz
        {
            Split = 1
        }

        public enum OffUmsTyp
        {
            Umsatz = 1
        }

        public enum Bestand
        {
            Kredit = 10,
            Visa_SV = 20,
            Master_SV = 21,
            Planung = 30,
            Fact_Einnahme = 40
        }
    }
}
