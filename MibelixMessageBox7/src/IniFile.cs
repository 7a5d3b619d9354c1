using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MibelixMessageBox7
{
    /// <summary>
    /// Liest und schreibt INI-Dateien selbst (die Profil-API von Windows gibt es hier nicht), mit
    /// deren Regeln: Sektionen und Schlüssel ohne Beachtung der Groß-/Kleinschreibung, Werte ohne
    /// Leerzeichen am Rand und ohne umschließende Anführungszeichen, Zeilen mit ';' sind Kommentare.
    /// </summary>
    public static class IniFile
    {
        /// <summary>
        /// Gibt den Wert zurück, oder Default, wenn Datei, Sektion oder Schlüssel fehlen.
        /// </summary>
        public static string ReadIniValue(string file, string section, string key, string Default = "")
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return Default;
            string current = null;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (current != null && Same(current, section) && !line.StartsWith(";"))
                {
                    int p = line.IndexOf('=');
                    if (p > 0 && Same(line.Substring(0, p).Trim(), key))
                    {
                        string value = line.Substring(p + 1).Trim();
                        if (value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\""))
                            value = value.Substring(1, value.Length - 2);
                        return value;
                    }
                }
            }
            return Default;
        }

        /// <summary>
        /// Setzt den Schlüssel in der Sektion; fehlen Sektion, Schlüssel, Datei oder Ordner, werden
        /// sie angelegt. Die übrigen Zeilen bleiben, wie sie sind.
        /// </summary>
        public static bool WriteIniValue(string file, string section, string key, string value)
        {
            try
            {
                List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file, Encoding.UTF8)) : new List<string>();
                string entry = key + "=" + (value ?? "");
                int sect = -1, insert = -1;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        if (sect >= 0) break;
                        if (Same(line.Substring(1, line.Length - 2).Trim(), section)) { sect = i; insert = i + 1; }
                    }
                    else if (sect >= 0 && line.Length > 0)
                    {
                        int p = line.IndexOf('=');
                        if (p > 0 && !line.StartsWith(";") && Same(line.Substring(0, p).Trim(), key))
                        {
                            lines[i] = entry;
                            return Save(file, lines);
                        }
                        insert = i + 1;
                    }
                }
                if (sect < 0)
                {
                    if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0) lines.Add("");
                    lines.Add("[" + section + "]");
                    lines.Add(entry);
                }
                else
                    lines.Insert(insert, entry);
                return Save(file, lines);
            }
            catch
            {
                return false;
            }
        }

        private static bool Save(string file, List<string> lines)
        {
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, string.Join("\r\n", lines) + "\r\n", new UTF8Encoding(false));
            return true;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
