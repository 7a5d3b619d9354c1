namespace Mibelix.Banco.Import
{
    /// <summary>
    /// Satz der Tabelle Empfänger; hier nur die Art des Empfängers (Spalte Typ).
    /// </summary>
    public static class MibelixEmpfRecord
    {
        /// <summary>
        /// Werte wie im Zahlformular: 2 für Empfänger im Inland, 3 für Empfänger im Ausland.
        /// </summary>
        public enum MibelixEmpfTyp
        {
            Inländer = 2,
            Ausländer = 3
        }
    }
}
