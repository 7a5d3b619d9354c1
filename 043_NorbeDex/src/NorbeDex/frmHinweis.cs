/*
 * Notice dialog shown at start with a fixed message. If a ticker shortcut exists in the common
 * Autostart or Startup folder, it offers to delete it. Result is true only when the OK button
 * closed the form; Cancel or the window's close box leave it false. On close, an unchecked box
 * stores ShowHinweis as false in the user settings. CheckAutoStart runs on Load and again after a
 * successful deletion, so the group hides once the links are gone.
 */
using System;
using System.Windows.Forms;

namespace NorbeDex
{
    public partial class frmHinweis : Form
    {
        /// <summary>
        /// Set only by btnOk_Click; the caller reads it after the dialog has closed.
        /// </summary>
        public bool Result = false;

        public frmHinweis()
        {
            InitializeComponent();
        }

        private void frmHinweis_Load(object sender, EventArgs e)
        {
            lblTicker.Text = "Wichtiger Hinweis zum MIBELIX-BanCo-Ticker!" + Environment.NewLine +
                Environment.NewLine +
                "Durch neue Sicherheitsbestimmungen (PSD2) ist ab dem 14.9.2019 bei PIN/TAN auch beim reinen Konto-Abruf in gewissen Abständen die Eingabe einer TAN erforderlich." + Environment.NewLine +
                Environment.NewLine +
                "Ein Abruf von PIN/TAN-Konten ist ab dem 14.9.2019 deshalb nicht mehr möglich." + Environment.NewLine +
                Environment.NewLine +
                "Aus diesem Grund wird der Ticker nicht mehr weiter entwickelt und wird mit zukünftigen Versionen von MIBELIX-BanCo nicht mehr ausgeliefert." + Environment.NewLine +
                Environment.NewLine +
                "Das Hauptprogramm MIBELIX-BanCo 7 funktioniert weiterhin wie gewohnt.";

            CheckAutoStart();
        }

        /// <summary>
        /// Saves only when the box is unchecked; a checked box writes nothing, so a stored false
        /// stays as it is.
        /// </summary>
        private void frmHinweis_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!chkAnzeigen.Checked)
            {
                NorbeDex.Properties.Settings.Default.ShowHinweis = false;
                NorbeDex.Properties.Settings.Default.Save();
            }
        }

        private void btnAutostart_Click(object sender, EventArgs e)
        {
            bool found = false;

            // Both folders are tried. The non-short-circuit |= makes the second call run even
            // after a success, and found ends true if either deleted anything.
            found = DeleteAuto("C:\\ProgramData\\Microsoft\\Windows" +
                @"\Start Menu\Programs\Autostart");

            found |= DeleteAuto("C:\\ProgramData\\Microsoft\\Windows" +
                @"\Start Menu\Programs\Startup");

            if (found)
            {
                MessageBox.Show("Eintrag aus dem Autostart gelöscht");
                // Re-checks the folders so the group disappears when no link is left.
                CheckAutoStart();
            }
            else
            {
                MessageBox.Show("Eintrag aus dem Autostart konnte nicht gelöscht werden. " +
                    "Bitte löschen Sie den Autostart Eintrag manuell.");
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Result = true;
            Close();
        }

        /// <summary>
        /// The Startup folder is checked only when the Autostart folder does not exist. So when
        /// both exist, a link lying only in Startup is not detected.
        /// </summary>
        private void CheckAutoStart()
        {
            bool ticker = false;

            if (System.IO.Directory.Exists("C:\\ProgramData\\Microsoft\\Windows" +
                @"\Start Menu\Programs\Autostart"))
            {
                if (System.IO.File.Exists("C:\\ProgramData\\Microsoft\\Windows" +
                    @"\Start Menu\Programs\Autostart\BanCo-Ticker 7.lnk"))
                {
                    ticker = true;
                }
                else if (System.IO.File.Exists("C:\\ProgramData\\Microsoft\\Windows" +
                    @"\Start Menu\Programs\Autostart\BanCo-Ticker 6.lnk"))
                {
                    ticker = true;
                }

            }
            else
            {
                if (System.IO.Directory.Exists("C:\\ProgramData\\Microsoft\\Windows" +
                    @"\Start Menu\Programs\Startup"))
                {
                    if (System.IO.File.Exists("C:\\ProgramData\\Microsoft\\Windows" +
                        @"\Start Menu\Programs\Startup\BanCo-Ticker 7.lnk"))
                    {
                        ticker = true;
                    }
                    else if (System.IO.File.Exists("C:\\ProgramData\\Microsoft\\Windows" +
                        @"\Start Menu\Programs\Startup\BanCo-Ticker 6.lnk"))
                    {
                        ticker = true;
                    }
                }
            }

            grpAutostart.Visible = ticker;
            if (!ticker)
            {
                // With the group hidden, the message label is moved to 60 pixels from the top.
                lblTicker.Top = 60;
            }
        }

        /// <summary>
        /// Deletes both the version 7 and version 6 links. Returns true if either was deleted, and
        /// false when the folder is missing.
        /// </summary>
        private bool DeleteAuto(string path)
        {
            bool found = false;

            if (System.IO.Directory.Exists(path))
            {
                if (System.IO.File.Exists(path + @"\BanCo-Ticker 7.lnk"))
                {
                    // Only UnauthorizedAccessException is caught, so other IO exceptions reach the
                    // click handler. A failed deletion of the version 7 link still lets the
                    // version 6 link be tried.
                    try
                    {
                        System.IO.File.Delete(path + @"\BanCo-Ticker 7.lnk");
                        found = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }

                if (System.IO.File.Exists(path + @"\BanCo-Ticker 6.lnk"))
                {
                    try
                    {
                        System.IO.File.Delete(path + @"\BanCo-Ticker 6.lnk");
                        found = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Closes without setting Result, so the caller sees false.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
