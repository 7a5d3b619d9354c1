/*
 * Shows a read-only report dialog. On load it fills the rich text box from frmMain.cmdAusgaben,
 * one entry per line, skipping empty entries. The copy button rebuilds that text line by line and
 * places it on the clipboard, and Ok closes the dialog.
 */
using System;
using System.Windows.Forms;

namespace ValraFen
{
    public partial class dlgCmdAusgaben : Form
    {
        public dlgCmdAusgaben()
        {
            InitializeComponent();
        }

        #region Ereignisprozeduren

        private void btnCloseDialog_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCopyText_Click(object sender, EventArgs e)
        {
            if (txtBericht.Text != "")
            {
                string strTemp = "";

                //Kopiere die Textzeilenn in einen String-Variable
                for (int i = 0; i < txtBericht.Lines.Length; i++)
                {
                    // The first line starts the string fresh, and every later line is appended.
                    // Each line, empty or not, ends with Environment.NewLine.
                    if(i == 0)
                    {
                        strTemp = txtBericht.Lines[i] + Environment.NewLine;
                    }
                    if (i > 0)
                    {
                        if (txtBericht.Lines[i] == "")
                        {
                            strTemp = strTemp + Environment.NewLine;
                        }else
                        {
                            strTemp = strTemp + txtBericht.Lines[i] + Environment.NewLine;
                        }                      
                    }
                }

                //In die Zwischenablage kopieren
                Clipboard.SetText(strTemp);
            }

            // This confirmation is shown after the if block, so it appears on every click.
            MessageBox.Show("Bericht wurde erfolgreich in die Zwischenablage kopiert.", "Bericht kopieren",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        
        private void dlgCmdAusgaben_Load(object sender, EventArgs e)
        {
            //Schreibe die EInträge in die TextBox
            for (int i = 0; i < frmMain.cmdAusgaben.Count; i++)
            {
                // Index 0 replaces the text box content and later indices append to it. For
                // example, ["a", "", "b"] gives "a", newline, "b", newline. If entry 0 is empty,
                // the box keeps its designer-set empty text.
                if (frmMain.cmdAusgaben[i] != "" && i == 0)
                {
                    txtBericht.Text = frmMain.cmdAusgaben[i] + Environment.NewLine;
                }

                if (frmMain.cmdAusgaben[i] != "" && i > 0)
                {
                    txtBericht.Text = txtBericht.Text + frmMain.cmdAusgaben[i] + Environment.NewLine;
                }
            }
        }
        #endregion
    }
}
