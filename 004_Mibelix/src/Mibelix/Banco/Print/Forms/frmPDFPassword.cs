/*
 * Asks whether to protect a PDF with a password and collects it; callers read SetPassword and
 * Password after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace Mibelix.Banco.Print.Forms
{
    public partial class frmPdfPassword : Form
    {
        public frmPdfPassword()
        {
            InitializeComponent();
        }

        public string Password { get { return txtPassword.Text; } }

        public bool SetPassword
        {
            get { return chkPassword.Checked; }
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chkPassword_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking greys out the box, but Password still returns what was typed, so
            // SetPassword must be checked first.
            txtPassword.Enabled = chkPassword.Checked;
        }

        private void frmPdfPassword_Shown(object sender, EventArgs e)
        {
            // Brings the dialog to the front before choosing focus.
            this.Activate();

            // Fokus
            if (chkPassword.Checked)
                txtPassword.Focus();
            else
                chkPassword.Focus();
        }
    }
}
