/*
 * Builds the payment-matching settings form from the values that settings.felder.getSettings
 * loads, plus a few plugin values read directly. Each setting becomes a label and control row in a
 * two-column table, and the control is kept in felder under its plugin key. Saving walks felder,
 * turns each control into a string (checkbox "1"/"0", whole number, combo index, otherwise the
 * text) and writes it under the same key. The score, ledger-account and finAPI buttons open their
 * own dialogs, which do not save through this form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PriveRel
{
    /// <summary>
    /// Settings of the payment matching: the plugin values that settings.felder reads, the
    /// BoniGateway login for the credit limit reset, and the dialogs for scores, ledger accounts
    /// and finAPI access.
    /// </summary>
    public class einstellungen : Form
    {
        /// <summary>
        /// The plugin key is both the lookup and the storage name, so a row's key must match the
        /// plugin value it reads. A repeated key would replace the earlier control here while both
        /// rows stay in the table.
        /// </summary>
        private readonly Dictionary<string, Control> felder = new Dictionary<string, Control>();
        private readonly TableLayoutPanel tabelle = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };

        public einstellungen()
        {
            Text = "Einstellungen Zahlungsabgleich";
            ClientSize = new Size(470, 560);
            settings.felder.getSettings();
            auswahl("ImportArt", "Umsatzimport", settings.felder.importArt, "CSV-Datei", "finAPI");
            zahl("Eindeutig", "Eindeutig ab Punkte", punkte.values.eindeutig);
            ((NumericUpDown)felder["Eindeutig"]).Maximum = 60;
            zahl("ExtraPersonBetrag", "Extrapunkte Name und Betrag", punkte.values.extraPunkteNameundBetrag);
            auswahl("BezahltAbgleichen", "Bezahlte Aufträge abgleichen", settings.felder.bezahltAbgleichen, "Nein", "6 Monate", "12 Monate", "24 Monate");
            schalter("teilzahlung", "Teilzahlungen verbuchen", settings.felder.teilZahlungen);
            schalter("rundungsdifferenz", "Rundungsdifferenz verbuchen", settings.felder.rundungsdifferenz);
            schalter("mahnKostenNegativ", "Mahnkosten negativ gegenbuchen", settings.felder.mahnKostenNegativbuchung);
            // These integer settings are shown as checkboxes that are checked when the value is
            // above 0, so a stored 2 is written back as "1".
            schalter("Zahlungsausgang", "Zahlungsausgänge abgleichen", settings.felder.ausgang > 0);
            schalter("Artikel", "Artikelpositionen laden", settings.felder.artikelmatching > 0);
            schalter("Mahngebuehr", "Mahngebühren laden", settings.felder.mahngebuehr > 0);
            schalter("workFlow", "Workflows auslösen", settings.felder.workFlows > 0);
            schalter("WorkerBlacklist", "Worker schließt Blacklist-Umsätze aus", settings.felder.workerBlacklist);
            zahl("skontotage", "Skontotage", settings.felder.skontotage);
            // The leading "0" turns an empty plugin value into 0, and "5" becomes "05", which
            // parses as 5.
            zahl("gutschriftohneRechnung", "Zahlungsart Gutschrift ohne Rechnung", Convert.ToInt32("0" + PluginRunner.tool.getPluginValue("gutschriftohneRechnung", "0")));
            text("gwuser", "BoniGateway Benutzer", PluginRunner.tool.getPluginValue("gwuser", ""), false);
            text("gwpwd", "BoniGateway Passwort", PluginRunner.tool.getPluginValue("gwpwd", ""), true);

            // RightToLeft places the first button added at the right edge, so Speichern ends up
            // rightmost.
            var knoepfe = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            knoepfe.Controls.Add(knopf("Speichern", speichern));
            knoepfe.Controls.Add(knopf("finAPI", () => new import.finAPI.settingswindow().ShowDialog()));
            knoepfe.Controls.Add(knopf("Sachkonten", () => new settings.sachKontenrahmen().ShowDialog()));
            knoepfe.Controls.Add(knopf("Punkte", () => new punkte.changePunkte().ShowDialog()));
            Controls.Add(tabelle);
            Controls.Add(knoepfe);
        }

        private static Button knopf(string text, Action aktion)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => aktion();
            return button;
        }

        private void zeile(string key, string beschriftung, Control control)
        {
            felder[key] = control;
            tabelle.Controls.Add(new Label { Text = beschriftung, AutoSize = true, Anchor = AnchorStyles.Left });
            tabelle.Controls.Add(control);
        }

        private void schalter(string key, string beschriftung, bool wert)
        {
            zeile(key, beschriftung, new CheckBox { Checked = wert });
        }

        private void zahl(string key, string beschriftung, int wert)
        {
            // Maximum comes first in the initializer, so stored values up to 100000 are accepted.
            // Math.Max keeps the value at or above the default Minimum of 0, so a stored -1 shows
            // as 0.
            zeile(key, beschriftung, new NumericUpDown { Maximum = 100000, Value = Math.Max(0, wert) });
        }

        private void text(string key, string beschriftung, string wert, bool passwort)
        {
            zeile(key, beschriftung, new TextBox { Text = wert, Width = 180, UseSystemPasswordChar = passwort });
        }

        private void auswahl(string key, string beschriftung, int wert, params string[] eintraege)
        {
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            combo.Items.AddRange(eintraege);
            // The stored index is clamped into the list: -1 selects entry 0, and 7 with four
            // entries selects entry 3. The position in eintraege is the value that gets saved.
            combo.SelectedIndex = Math.Min(Math.Max(0, wert), eintraege.Length - 1);
            zeile(key, beschriftung, combo);
        }

        /// <summary>
        /// Writes every value; the row is created first where it is missing, since setPluginValue
        /// only updates.
        /// </summary>
        private void speichern()
        {
            foreach (KeyValuePair<string, Control> feld in felder)
            {
                string wert = feld.Value is CheckBox box ? (box.Checked ? "1" : "0")
                    : feld.Value is NumericUpDown zahl ? Convert.ToInt32(zahl.Value).ToString()
                    : feld.Value is ComboBox combo ? combo.SelectedIndex.ToString()
                    : feld.Value.Text;
                // The value is passed as the default, so a row created here already holds it.
                // setPluginValue then writes it into rows that already existed.
                PluginRunner.tool.getPluginValue(feld.Key, wert);
                PluginRunner.tool.setPluginValue(feld.Key, wert);
            }
            Close();
        }
    }
}
