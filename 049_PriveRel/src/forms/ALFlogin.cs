/*
 * Fixed-size dialog that collects a user name and password; the caller shows it modally and reads
 * tbUser and tbPwd after it returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PriveRel
{
    /// <summary>
    /// Login at the banking program (user and password of its user management).
    /// </summary>
    public class ALFlogin : Form
    {
        public readonly TextBox tbUser = new TextBox { Location = new Point(100, 12), Size = new Size(180, 20) };
        public readonly TextBox tbPwd = new TextBox { Location = new Point(100, 40), Size = new Size(180, 20), PasswordChar = '*' };

        public ALFlogin()
        {
            Text = "Anmeldung Bankprogramm";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(295, 105);
            // The user field is prefilled from mibelixCORE._mibelixUsr, or left empty when that is
            // null.
            tbUser.Text = mibelixCORE._mibelixUsr ?? "";
            // DialogResult on the button closes the dialog with OK; as AcceptButton, Enter does
            // the same, while closing the window gives Cancel.
            var btnOk = new Button { Text = "Anmelden", Location = new Point(205, 70), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { new Label { Text = "Benutzer", Location = new Point(12, 15), AutoSize = true }, tbUser, new Label { Text = "Passwort", Location = new Point(12, 43), AutoSize = true }, tbPwd, btnOk });
            AcceptButton = btnOk;
        }
    }
}
