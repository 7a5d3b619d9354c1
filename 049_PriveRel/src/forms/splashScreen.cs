using System.Drawing;
using System.Windows.Forms;

namespace PriveRel
{
    /// <summary>
    /// Wait window while orders are loaded, transactions searched or payments booked; the order
    /// count is shown when one is given.
    /// </summary>
    public class splashScreen : Form
    {
        public splashScreen(string text, bool search, int count)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 90);
            Text = "Zahlungsabgleich";
            Controls.Add(new Label { Text = text + (count > 0 ? "\r\n" + count + " Bestellungen" : ""), Location = new Point(12, 10), Size = new Size(296, 40) });
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 56), Size = new Size(296, 18), Visible = search || count == 0 });
        }
    }
}
