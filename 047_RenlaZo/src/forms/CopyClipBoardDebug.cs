/*
 * Builds the window in code: a read-only scrolling text box fills the form, and a copy button sits
 * along its bottom edge; a click on the button puts the text box content on the clipboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenlaZo.forms
{
    /// <summary>
    /// Shows a debug text (query, stack trace) so it can be copied to the clipboard.
    /// </summary>
    public class CopyClipBoardDebug : Form
    {
        private readonly TextBox textBox1 = new TextBox();
        private readonly Button btnKopieren = new Button();

        public CopyClipBoardDebug(string text)
        {
            this.Text = "Debug";
            this.ClientSize = new Size(600, 400);
            this.textBox1.Multiline = true;
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Both;
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Text = text;
            this.btnKopieren.Text = "In die Zwischenablage kopieren";
            this.btnKopieren.Dock = DockStyle.Bottom;
            this.btnKopieren.Click += new EventHandler(this.btnKopieren_Click);
            // The Fill text box is added before the Bottom button, so the button docks first and
            // the text box takes the space left above it.
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnKopieren);
        }

        private void btnKopieren_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.textBox1.Text);
        }
    }
}
