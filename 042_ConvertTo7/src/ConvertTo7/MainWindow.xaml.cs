/*
 * Asks for the per-user and all-user settings paths in frmPfade, prefilled with the
 * application-data defaults. Konvertiere then searches both trees for *.aop files. For each one it
 * decrypts the value of every key=value line and writes a *.aop7 file beside it. Each file's
 * result is logged, the log is appended to Convert.log and shown in txtLog. Cancelling the dialog
 * closes the window before anything is converted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace ConvertTo7
{
    /// <summary>
    /// Fragt die beiden Einstellungs-Pfade ab (frmPfade), wandelt dort die alten Optionendateien
    /// (*.aop, Werte mit dem Standard-Schlüssel verschlüsselt) über MibelixConvert7 in
    /// Optionendateien von MIBELIX-BanCo 7 (*.aop7, daneben) und schreibt das Protokoll Convert.log
    /// in den Pfad für alle Benutzer.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog returns the possibly edited paths in CurUser and AllUser. Conversion runs
        /// only if Result is true.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            frmPfade f = new frmPfade();
            f.Owner = this;
            f.CurUser = StandardPfad(Environment.SpecialFolder.ApplicationData);
            f.AllUser = StandardPfad(Environment.SpecialFolder.CommonApplicationData);
            f.ShowDialog();
            if (!f.Result)
            {
                this.Close();
                return;
            }
            txtLog.Text = Konvertiere(f.CurUser, f.AllUser);
        }

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The path ends with a backslash, as Konvertiere requires for its appended file name.
        /// </summary>
        static string StandardPfad(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder) + "\\MIBELIXBanCo7\\";
        }

        /// <summary>
        /// Beide Pfade enden mit dem Trenner. Eine schon vorhandene *.aop7 bleibt unverändert.
        /// Gibt das Protokoll zurück.
        /// </summary>
        public static string Konvertiere(string CurUser, string AllUser)
        {
            StringBuilder log = new StringBuilder();
            log.AppendLine(DateTime.Now.ToString() + ": Einstellungen nach MIBELIX-BanCo 7 übernehmen");
            // Missing folders are skipped. The EndsWith filter keeps out *.aop7 files, which a
            // three-character extension pattern such as "*.aop" also matches. Distinct drops files
            // found twice when one path lies inside the other.
            var dateien = new[] { CurUser, AllUser }.Where(Directory.Exists)
                .SelectMany(p => Directory.GetFiles(p, "*.aop", SearchOption.AllDirectories))
                .Where(d => d.EndsWith(".aop", StringComparison.OrdinalIgnoreCase)).Distinct().ToList();
            if (dateien.Count == 0) log.AppendLine("Keine alten Optionendateien gefunden");

            foreach (string sAlt in dateien)
            {
                string sNeu = Path.ChangeExtension(sAlt, ".aop7");
                try
                {
                    if (File.Exists(sNeu))
                    {
                        log.AppendLine(sNeu + " ist schon vorhanden, nicht übernommen");
                        continue;
                    }
                    // The file is read with the system default code page and written as UTF-8
                    // without a byte order mark.
                    string[] zeilen = File.ReadAllLines(sAlt, Encoding.Default);
                    for (int i = 0; i < zeilen.Length; i++)
                    {
                        // Section lines starting with "[" and lines without a key before the first
                        // '=' stay unchanged. For "Pfad=abc", "Pfad=" is kept and only "abc" is
                        // decrypted.
                        int p = zeilen[i].IndexOf('=');
                        if (p > 0 && !zeilen[i].StartsWith("["))
                            zeilen[i] = zeilen[i].Substring(0, p + 1) + abCrypt.DeCrypt(zeilen[i].Substring(p + 1), true);
                    }
                    File.WriteAllLines(sNeu, zeilen, new UTF8Encoding(false));
                    log.AppendLine(sAlt + " -> " + sNeu);
                }
                catch (Exception ex)
                {
                    // A failure affects only this file. The loop goes on with the next one.
                    log.AppendLine("Fehler bei " + sAlt + ": " + ex.Message);
                }
            }

            // This write is outside the try, so an exception here, such as a missing AllUser
            // folder, leaves Konvertiere.
            File.AppendAllText(AllUser + "Convert.log", log.ToString(), Encoding.Default);
            return log.ToString();
        }
    }
}
