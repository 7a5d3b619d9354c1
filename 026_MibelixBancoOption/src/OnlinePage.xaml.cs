/*
 * Builds a wizard page of online flags plus transaction-query, log-retention and logging options,
 * and writes them back on save. The constructor and the Expert setter call ShowOptions. It refills
 * optOnl, adding expert-only flags only in expert mode, selects both combo boxes from stored
 * settings, moves the spUmsAbfrage and expLog panels from grd into optOnl, and loads the log-file
 * and chip-card log state. SaveOptions reverses this, turning selections and checkboxes into
 * setting and INI values. mLogFile carries the log path from ShowOptions to SaveOptions and
 * cmdLogfile_Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Interaktionslogik für Online.xaml
    /// </summary>
    public partial class Online : MibelixWizardPage
    {
        private const string LOG = "MibelixBanCoProtokoll.txt";

        bool mExpert = false;
        /// <summary>
        /// Holds the default path even while logging is off, so ticking the checkbox and saving
        /// stores a usable path.
        /// </summary>
        private string mLogFile = "";

        public Online(bool Expert)
        {
            InitializeComponent();
            mExpert = Expert;
            ShowOptions();
        }

        /// <summary>
        /// Write-only; each change rebuilds the option list so expert-only entries appear or
        /// disappear.
        /// </summary>
        public bool Expert
        {
            set
            {
                mExpert = value;
                ShowOptions();
            }
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            return true;
        }

        public override bool Plausi()
        {
            return true;
        }

        public void OnWizardBackClick()
        {
        }

        public void OnWizardForwardClick()
        {
        }

        public void SaveOptions()
        {
            optOnl.Save();

            // Days are taken from the first two characters of the combo text, not from its index:
            // text starting "30" gives 30, and text starting "7 " gives 7 after Trim. If parsing
            // fails, 0 is stored.
            string txt = cboLogDauer.Text.Substring(0, 2).Trim();
            int tage = 0;
            try { tage = int.Parse(txt); }
            catch { }

            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetLogZeitraum, tage.ToString());
            string txt2 = "";
            // Index 0 is stored as "0" and any other index as "1"; ShowOptions selects index 0 for
            // "0" or an empty value.
            if (cboUmsAbfrage.SelectedIndex == 0) txt2 = "0";
            else txt2 = "1";
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetUmsAbfrageAb, txt2);
            optEbics.Save();

            // Logs
            optLogfile.Save();
            optNetLog.Save();
            optParser.Save();
            optSscErweitert.Save();
            optSscBrowser.Save();
            optSscSingleStep.Save();
            // The stored path doubles as the on/off switch: ShowOptions reads an empty path as
            // logging disabled, so the path is written only while the box is ticked.
            if (optLogfile.IsChecked.Value)
            {
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathLogfile, mLogFile);
            }
            else
            {
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathLogfile, "");
            }
            // Chip-card logging is kept in the INI file, not in a setting.
            if (optChipcard.IsChecked.Value) MibelixOption.WriteIni("CT-StandardReader", "LogActive", "1", true);
            else MibelixOption.WriteIni("CT-StandardReader", "LogActive", "0", true);
        }

        private void ShowOptions()
        {
            // Online-Anzeigen
            optOnl.Clear();
            optOnl.AddHeader("Online-Anzeigen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgOnlShowConnWin, "Sendefenster während Sende-Vorgang bei Abruf-Aufträgen anzeigen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgSendAskReq, "Zusammenfassung der Aufträge und verwendete Zugänge/Medien anzeigen", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgShowInsertMedium, "Aufforderung anzeigen, das Medium einzulegen");

            // Online-Einstellungen
            optOnl.AddHeader("Online-Einstellungen");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgOnlAbrufSofortSnd, "Abruf-Aufträge immer sofort versenden");
            AddOption(MibelixOption.mibelixFlags.mibelixFlgSendAutoSdo, "Saldo beim Senden von Aufträgen jedesmal automatisch aktualisieren", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgSendAutoUms, "Umsätze beim Senden von Aufträgen jedesmal automatisch aktualisieren", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgOnlAbrufMaxTage, "Bei Umsatz Aktualisierung maximal 85 Tage abrufen, damit ggf. keine TAN nötig ist", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgUsePinPad, "PIN-Eingabe über Kartenleser-Tastatur, falls vorhanden", true);
            AddOption(MibelixOption.mibelixFlags.mibelixFlgOnlWarnCapsLock, "Bei PIN-/TAN-Eingabe warnen, wenn Feststelltaste aktiviert ist", true);

            string txt = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetUmsAbfrageAb);
            if (txt == "" || txt == "0") cboUmsAbfrage.SelectedIndex = 0;
            else cboUmsAbfrage.SelectedIndex = 1;

            string txt2 = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetLogZeitraum);
            // Maps stored day counts to combo positions: "0" to 0, "7" to 1, "30" to 3, "60" to 4
            // and "90" to 5; any other or missing value selects index 2.
            if (txt2 == "0") cboLogDauer.SelectedIndex = 0;
            else if (txt2 == "7") cboLogDauer.SelectedIndex = 1;
            else if (txt2 == "30") cboLogDauer.SelectedIndex = 3;
            else if (txt2 == "60") cboLogDauer.SelectedIndex = 4;
            else if (txt2 == "90") cboLogDauer.SelectedIndex = 5;
            else cboLogDauer.SelectedIndex = 2;


            // UmsAbfrage 
            grd.Children.Remove((UIElement)spUmsAbfrage);
            // The panel has just been taken out of grd, because a WPF element can only have one
            // parent at a time.
            optOnl.AddContainer(spUmsAbfrage);
            spUmsAbfrage.Margin = new Thickness(0, 10, 0, 0);

            // Logs
            grd.Children.Remove((UIElement)expLog);
            optOnl.AddContainer(expLog);
            expLog.Margin = new Thickness(-2, 10, 0, 0);

            // Protokolle
            mLogFile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathLogfile);
            if (string.IsNullOrWhiteSpace(mLogFile))
            {
                optLogfile.IsChecked = false;
                // With no stored path the box is unticked and mLogFile gets the default: the
                // settings folder path with LOG appended directly.
                mLogFile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathAppData) + LOG;
            }
            else
            {
                optLogfile.IsChecked = true;
            }
            // Only an explicit "0" unticks the chip-card log; any other value read, including an
            // empty one, ticks it.
            if (MibelixOption.ReadIni("CT-StandardReader", "LogActive", true) == "0")
            {
                optChipcard.IsChecked = false;
            }
            else
            {
                optChipcard.IsChecked = true;
            }
        }

        /// <summary>
        /// Flags marked OnlyExpert are added only when mExpert is true; all others are added in
        /// every mode.
        /// </summary>
        private void AddOption(MibelixOption.mibelixFlags flag, string Text, bool OnlyExpert)
        {
            if (OnlyExpert == false || mExpert)
            {
                OptionControl o = new OptionControl(flag, Text);
                optOnl.Add(o);
            }
        }
        private void AddOption(MibelixOption.mibelixFlags flag, string Text)
        {
            AddOption(flag, Text, false);
        }

        /// <summary>
        /// Opens chipcard.log from the user settings folder in Notepad, or reports that it is
        /// missing; any exception, for example from starting the process, is shown as a message.
        /// </summary>
        private void cmdChipcard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string file = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathAppData) + "chipcard.log";
                if (System.IO.File.Exists(file))
                    System.Diagnostics.Process.Start("notepad.exe", file);
                else
                    MessageBox.Show("Es existiert kein Chipkarten-Protokoll");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens whatever mLogFile holds, which is the default path when no log file is configured.
        /// </summary>
        private void cmdLogfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (System.IO.File.Exists(mLogFile))
                    System.Diagnostics.Process.Start("notepad.exe", mLogFile);
                else
                    MessageBox.Show("Es existiert keine Protokoll-Datei");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Same pattern as the chip-card button, but for MibelixNet.log in the all-users settings
        /// folder.
        /// </summary>
        private void cmdNetLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string file = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser) + "MibelixNet.log";
                if (System.IO.File.Exists(file))
                    System.Diagnostics.Process.Start("notepad.exe", file);
                else
                    MessageBox.Show("Es existiert keine Protokoll-Datei");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
