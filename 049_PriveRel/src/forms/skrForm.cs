/*
 * Modal dialog with two text boxes; the caller shows it, then checks save and, only when it is
 * true, reads the trimmed SKR and bezeichnung.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PriveRel
{
    /// <summary>
    /// Asks for the ledger account (SKR) and the export text of transactions that are not booked
    /// in the ERP. save tells whether the user confirmed.
    /// </summary>
    public class skrForm : Form
    {
        public bool save;
        public string SKR;
        public string bezeichnung;
        private readonly TextBox tbSKR = new TextBox { Location = new Point(110, 12), Size = new Size(200, 20) };
        private readonly TextBox tbBezeichnung = new TextBox { Location = new Point(110, 40), Size = new Size(200, 20) };

        public skrForm()
        {
            Text = "Umsatz nicht in Wawi verbuchen ( SKR )";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(325, 110);
            var btnSpeichern = new Button { Text = "Speichern", Location = new Point(154, 72), Size = new Size(75, 23) };
            var btnAbbrechen = new Button { Text = "Abbrechen", Location = new Point(235, 72), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            btnSpeichern.Click += btnSpeichern_Click;
            Controls.AddRange(new Control[] { new Label { Text = "Sachkonto", Location = new Point(12, 15), AutoSize = true }, tbSKR, new Label { Text = "Bezeichnung", Location = new Point(12, 43), AutoSize = true }, tbBezeichnung, btnSpeichern, btnAbbrechen });
            // Enter runs the save check and Escape closes through the cancel button, which leaves
            // save false.
            AcceptButton = btnSpeichern;
            CancelButton = btnAbbrechen;
        }

        /// <summary>
        /// An empty or blank account keeps the dialog open with a message; only a non-blank account
        /// sets the fields, sets save and closes.
        /// </summary>
        private void btnSpeichern_Click(object sender, EventArgs e)
        {
            if (tbSKR.Text.Trim().Length == 0)
            {
                MessageBox.Show("Bitte ein Sachkonto eingeben");
                return;
            }
            SKR = tbSKR.Text.Trim();
            // The export text may be empty; only the account is required.
            bezeichnung = tbBezeichnung.Text.Trim();
            save = true;
            Close();
        }
    }
}
