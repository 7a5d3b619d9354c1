using System;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Liest und schreibt Einträge einer INI-Datei (Sektion, Schlüssel, Wert).
    /// </summary>
    public static class clsINIFile
    {
        /// <summary>
        /// Gibt den Wert zurück, oder Default ("" ohne Angabe), wenn Datei, Sektion oder Schlüssel fehlen.
        /// </summary>
        public static string ReadIniValue(string IniFile, string Section, string Key, string Default = "")
        {
            return MibelixMessageBox7.IniFile.ReadIniValue(IniFile, Section, Key, Default);
        }

        /// <summary>
        /// Setzt den Eintrag; Datei und Sektion werden bei Bedarf angelegt.
        /// </summary>
        public static bool WriteIniValue(string IniFile, string Section, string Key, string Value)
        {
            return MibelixMessageBox7.IniFile.WriteIniValue(IniFile, Section, Key, Value);
        }
    }
}
