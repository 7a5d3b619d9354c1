/*
 * Lets the user pick a file and imports it: readText decodes it, readCSV finds the header line,
 * splits each later line with splitLine, converts the date and amount with parseBetrag and tidies
 * the texts with clearData. The result replaces ALFmain.umsatzlisteBackup and is written by
 * insertUmsatzTab with the CSV source type. Any exception from reading, parsing or writing is
 * shown and leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PriveRel.import
{
    /// <summary>
    /// Import of a bank statement as CSV (';', ',' or tab separated, optional quotes). The header
    /// line is found by its column names (booking date, name, purpose, amount, IBAN, BIC), lines
    /// before it are skipped. The transactions go to belmefenZAUmsatz with nType 2.
    /// </summary>
    public class csvImport : Form
    {
        /// <summary>
        /// File path, typed in or set by the file dialog; an empty path fails in File.ReadAllBytes
        /// and is reported by the import handler.
        /// </summary>
        private readonly TextBox tbDatei = new TextBox { Location = new Point(12, 30), Size = new Size(360, 20) };

        public csvImport()
        {
            Text = "CSV-Import";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(470, 100);
            var btnDatei = new Button { Text = "Datei...", Location = new Point(380, 28), Size = new Size(78, 23) };
            var btnImport = new Button { Text = "Importieren", Location = new Point(358, 65), Size = new Size(100, 23) };
            btnDatei.Click += (s, e) =>
            {
                var dlg = new OpenFileDialog { Filter = "CSV-Datei|*.csv;*.txt|Alle Dateien|*.*" };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    tbDatei.Text = dlg.FileName;
                }
            };
            btnImport.Click += btnImport_Click;
            Controls.AddRange(new Control[] { new Label { Text = "Kontoauszug (CSV)", Location = new Point(12, 10), AutoSize = true }, tbDatei, btnDatei, btnImport });
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                // The shared list is replaced before any check, so even an empty result overwrites
                // the earlier content.
                ALFmain.umsatzlisteBackup = readCSV(tbDatei.Text);
                if (ALFmain.umsatzlisteBackup.Count == 0)
                {
                    MessageBox.Show("Keine Umsätze in der Datei gefunden");
                    return;
                }
                // The insert returns false on success, so the count is shown only then; the dialog
                // closes in both cases.
                if (!insertUmsatzTab.insertCSVUmsatzListToTabelle(ALFmain.umsatzlisteBackup))
                {
                    MessageBox.Show(ALFmain.umsatzlisteBackup.Count + " Umsätze importiert");
                }
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Lesen der Datei\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Tidies the texts of a transaction for matching: no null texts, quotes and line breaks
        /// removed (with ALFmain.entfernZeichen), runs of blanks made one.
        /// </summary>
        public static umsaetze clearData(umsaetze umsatz)
        {
            umsatz.Vzweck = clearText(umsatz.Vzweck);
            umsatz.Name = clearText(umsatz.Name);
            umsatz.Vorname = clearText(umsatz.Vorname);
            umsatz.Nachname = clearText(umsatz.Nachname);
            return umsatz;
        }

        private static string clearText(string text)
        {
            // Null becomes "", quotes, CR, LF and tabs become blanks when ALFmain.entfernZeichen
            // is set, then runs of blanks collapse and the ends are trimmed, e.g. "a\r\n  b" gives
            // "a b" with the flag.
            text = text ?? "";
            if (ALFmain.entfernZeichen)
            {
                text = Regex.Replace(text, "[\"'\\r\\n\\t]", " ");
            }
            return Regex.Replace(text, " {2,}", " ").Trim();
        }

        /// <summary>
        /// Walks the line once with a quoted flag: a separator inside quotes stays in the field,
        /// each field is trimmed, and a line always yields at least one field, e.g. a;"b;c";"x""y"
        /// gives a, b;c and x"y.
        /// </summary>
        private static string[] splitLine(string line, char separator)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                // A doubled quote counts as one literal quote only inside a quoted field; outside,
                // the two quotes just toggle the flag twice.
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    // Any other quote toggles the state and is dropped from the field.
                    quoted = !quoted;
                }
                else if (c == separator && !quoted)
                {
                    fields.Add(field.ToString().Trim());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString().Trim());
            return fields.ToArray();
        }

        private static int findColumn(string[] header, params string[] names)
        {
            // Names are tried in the order given, and the first name found as a substring of any
            // lowercased header wins, so earlier names take priority over column position, e.g.
            // "buchungstag" beats a "Valuta" column standing before it.
            foreach (string name in names)
            {
                int index = Array.FindIndex(header, x => x.ToLowerInvariant().Contains(name));
                if (index >= 0)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// German ("-1.234,56") and plain ("-1234.56") amounts.
        /// </summary>
        public static double parseBetrag(string text)
        {
            // Blanks, the euro sign and "EUR" are removed; when a comma is present, dots are
            // thousands separators and the comma is the decimal point, so "-1.234,56" gives
            // -1234.56, while "1.234" without a comma gives 1.234.
            text = text.Replace(" ", "").Replace("€", "").Replace("EUR", "");
            if (text.Contains(","))
            {
                text = text.Replace(".", "").Replace(",", ".");
            }
            // Text that is still not a number throws FormatException, which aborts the whole
            // import in the click handler.
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string readText(string datei)
        {
            byte[] bytes = File.ReadAllBytes(datei);
            try
            {
                // A strict UTF-8 decoder throws on invalid bytes and so triggers the fallback; the
                // byte order mark is not skipped by GetString and is trimmed here.
                return new UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
            }
            catch (DecoderFallbackException)
            {
                // Code page 28591 is used for any file that is not valid UTF-8.
                return Encoding.GetEncoding(28591).GetString(bytes);
            }
        }

        public static List<umsaetze> readCSV(string datei)
        {
            var liste = new List<umsaetze>();
            // Splits on CRLF or LF; blank lines are skipped in the loop.
            string[] zeilen = readText(datei).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            string[] header = null;
            char separator = ';';
            int datum = -1, name = -1, vzweck = -1, betrag = -1, iban = -1, bic = -1;
            foreach (string zeile in zeilen)
            {
                if (zeile.Trim().Length == 0)
                {
                    continue;
                }
                // Until a header is found, each non-blank line is a candidate: its separator is
                // chosen as ';' if present, else tab, else ','; the line becomes the header only
                // when both a date and an amount column are found, otherwise it is skipped.
                if (header == null)
                {
                    separator = zeile.Contains(";") ? ';' : zeile.Contains("\t") ? '\t' : ',';
                    string[] felder = splitLine(zeile, separator);
                    datum = findColumn(felder, "buchungstag", "buchungsdatum", "valuta", "wertstellung", "datum");
                    betrag = findColumn(felder, "betrag", "umsatz");
                    if (datum >= 0 && betrag >= 0)
                    {
                        header = felder;
                        // Optional columns stay -1 when missing, and the lookup below then yields
                        // "".
                        name = findColumn(felder, "begünstigter", "beguenstigter", "auftraggeber", "empfänger", "zahlungspflichtiger", "name");
                        vzweck = findColumn(felder, "verwendungszweck", "buchungstext", "text");
                        iban = findColumn(felder, "iban", "kontonummer", "konto");
                        bic = findColumn(felder, "bic", "blz", "bankleitzahl");
                    }
                    continue;
                }
                string[] werte = splitLine(zeile, separator);
                // Rows with too few fields for the date and amount columns, or a date in none of
                // the listed formats, are skipped without a message.
                if (werte.Length <= Math.Max(datum, betrag) || !DateTime.TryParseExact(werte[datum], new[] { "dd.MM.yyyy", "dd.MM.yy", "yyyy-MM-dd", "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime buchung))
                {
                    continue;
                }
                // Guards missing columns and short rows by returning "".
                Func<int, string> wert = i => i >= 0 && i < werte.Length ? werte[i] : "";
                double summe = parseBetrag(werte[betrag]);
                // The id is a hash of the raw line, so a line repeated in the file or in a later
                // import of the same source is skipped by the insert's existence check.
                string id = ALFmain.GetMD5Hash(zeile);
                // The name column fills both Vorname and Name; an amount of zero counts as
                // outgoing, and Betrag is the amount with two decimals and '.', e.g. -1234.56
                // gives "-1234.56".
                liste.Add(clearData(new umsaetze
                {
                    identity = id,
                    identityDB = id,
                    identityDate = id,
                    nType = "2",
                    datum = buchung.ToString("yyyy-MM-dd"),
                    BuchungsDatum = buchung,
                    Vorname = wert(name),
                    Nachname = "",
                    Name = wert(name),
                    Vzweck = wert(vzweck),
                    KTONUMMER = wert(iban),
                    BLZ = wert(bic),
                    kontoName = "",
                    double_betrag = summe,
                    negativ_PositivBetrag = Math.Abs(summe),
                    Betrag = summe.ToString("0.00", CultureInfo.InvariantCulture),
                    Betrag_unparsed = werte[betrag],
                    UmsatzRichtung = summe > 0 ? umsaetze.Richtung.Eingang : umsaetze.Richtung.Ausgang,
                    lvIndex = liste.Count
                }));
            }
            return liste;
        }
    }
}
