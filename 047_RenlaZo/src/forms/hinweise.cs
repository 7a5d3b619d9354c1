/*
 * Builds the dialog in code from the template's fields: labels are stacked top-down in a panel,
 * with optional link labels below them and a button row at the bottom. The AGB check box drives
 * the OK button through its CheckedChanged handler. The result reaches the caller through the
 * DialogResult values of the buttons.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RenlaZo.texte;

namespace RenlaZo.forms
{
    /// <summary>
    /// Hint dialog for a designVorlage: headline, subtext, text and help link. Where the template
    /// asks for the terms (agb_required), OK is enabled only once they are accepted; with
    /// returnValue the dialog answers OK or Cancel.
    /// </summary>
    public class hinweise : Form
    {
        private readonly designVorlage vorlage;
        private readonly CheckBox chkAGB = new CheckBox();
        private readonly Button btnOK = new Button();

        public hinweise(designVorlage input, string worker, bool tutorial)
        {
            this.vorlage = input;
            this.Text = input.headline;
            this.ClientSize = new Size(480, 260);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10), WrapContents = false };
            panel.Controls.Add(new Label { Text = input.headline, AutoSize = true, Font = new Font(this.Font.FontFamily, 12, FontStyle.Bold) });
            // When a worker name is given, it is appended in parentheses to the subtext; with null
            // the subtext stands alone.
            panel.Controls.Add(new Label { Text = input.subtext + (worker != null ? " (" + worker + ")" : ""), AutoSize = true });
            // The texts mark words with <b>; the label shows them as plain text.
            panel.Controls.Add(new Label { Text = Regex.Replace(input.mainText, "<[^>]+>", ""), MaximumSize = new Size(450, 0), AutoSize = true });
            // A help link appears only when helpurl is non-empty; when helptext is empty, the link
            // shows the URL itself.
            if (input.helpurl.Length > 0)
            {
                panel.Controls.Add(link(input.helptext.Length > 0 ? input.helptext : input.helpurl, input.helpurl));
            }
            if (input.agb_required)
            {
                panel.Controls.Add(link(input.agb_text, input.agb_url));
                this.chkAGB.Text = "Ich akzeptiere die Konditionen";
                this.chkAGB.AutoSize = true;
                this.chkAGB.CheckedChanged += (s, e) => this.btnOK.Enabled = this.chkAGB.Checked;
                panel.Controls.Add(this.chkAGB);
                // OK starts disabled and then follows the check box state, so unchecking the box
                // disables OK again.
                this.btnOK.Enabled = false;
            }
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            buttons.Controls.Add(this.btnOK);
            // Without returnValue only OK is shown; with the RightToLeft flow, Abbrechen is placed
            // to the left of OK.
            if (input.returnValue)
            {
                buttons.Controls.Add(new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel });
            }
            this.AcceptButton = this.btnOK;
            this.Controls.Add(panel);
            this.Controls.Add(buttons);
        }

        private static LinkLabel link(string text, string url)
        {
            var l = new LinkLabel { Text = text, AutoSize = true };
            // Clicking passes the URL to Process.Start, which opens it with the system's default
            // handler for that address.
            l.LinkClicked += (s, e) => Process.Start(url);
            return l;
        }
    }
}
