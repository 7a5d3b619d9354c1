/*
 * A small dialog that offers up to three TAN devices. The caller fills the slots through AddRadio,
 * shows the dialog, and then reads Result and SelectedIndex once it has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibelix.Banco.Scraping
{
    /// <summary>
    /// Lets the user pick one of up to three TAN devices the bank page offers. SelectedIndex counts
    /// from 1 (0: none chosen); Result is true only after OK with a device chosen.
    /// </summary>
    internal class frmTANAuswahl : Form
    {
        /// <summary>
        /// The dialog has exactly three slots, so calling AddRadio with an index of 3 or more
        /// throws IndexOutOfRangeException.
        /// </summary>
        private readonly RadioButton[] radios = new RadioButton[3];

        public bool Result { get; private set; }

        public int SelectedIndex { get; private set; }

        public frmTANAuswahl()
        {
            Text = "TAN-Verfahren auswählen";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(380, 190);
            Controls.Add(new Label { Text = "Bitte wählen Sie das Gerät für die TAN-Eingabe:", Location = new Point(12, 12), AutoSize = true });
            for (int i = 0; i < radios.Length; i++)
            {
                // Each slot sits 28 pixels below the one before it; for example, the third slot is
                // at y = 42 + 2 * 28 = 98. A slot stays hidden until AddRadio fills it.
                radios[i] = new RadioButton { Location = new Point(24, 42 + i * 28), Width = 340, Visible = false };
                Controls.Add(radios[i]);
            }
            Button cmdOk = new Button { Text = "OK", Location = new Point(200, 150) };
            Button cmdCancel = new Button { Text = "Abbrechen", Location = new Point(290, 150) };
            cmdOk.Click += cmdOk_Click;
            // Cancel closes the dialog without touching Result or SelectedIndex, so they keep the
            // values they had before.
            cmdCancel.Click += (s, e) => Close();
            Controls.Add(cmdOk);
            Controls.Add(cmdCancel);
            AcceptButton = cmdOk;
            CancelButton = cmdCancel;
        }

        public void AddRadio(int index, string text)
        {
            radios[index].Text = text;
            radios[index].Visible = true;
            // Only slot 0 is checked when it is added. Slots added later are unchecked, so the
            // first slot is the default choice.
            radios[index].Checked = index == 0;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // The loop skips hidden slots and keeps the last visible checked one; for example, if
            // the second slot is checked, SelectedIndex becomes 2.
            for (int i = 0; i < radios.Length; i++)
            {
                if (radios[i].Visible && radios[i].Checked)
                    SelectedIndex = i + 1;
            }
            Result = SelectedIndex > 0;
            Close();
        }
    }
}
