namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Die Werte, die Connection.State() liefert: geschlossen, offen, oder verschlüsselt (die
    /// Datei ließ sich mit dem Passwort nicht lesen).
    /// </summary>
    internal static class DbState
    {
        public const int dbClosed = 0;
        public const int dbOpenUnencrypted = 1;
        public const int dbOpenEncrypted = 2;
    }
}
