/*
 * Prompts for a TAN, which is typed into a masked text box or entered through the on-screen
 * keypad, with each pressed key appended to the text. Ok or Enter sets the result only when more
 * than one character was entered, and Cancel or Escape simply closes the form. Result() and TAN()
 * are read by the caller afterwards.
 */
using System;
using System.Windows.Forms;
namespace Mibelix.Banco.Scraping
{
    internal partial class frmTAN : Form
    {
        public frmTAN()
        {
            InitializeComponent();
        }
        string msKonten = "";

        bool mResult = false;
        string mPIN = "";
        string mBackPicture = "";

        bool mbShowSavePin = false;

        public bool Result()
        {
            return mResult;
        }

        public string TAN()
        {
            // Returns the box text even when Ok was not accepted.
            return txtTAN.Text;
        }

        private void clsPIN_Load(object sender, EventArgs e)
        {
            // The background picture is only loaded when a path has been set.
            if (mBackPicture.Length != 0)
                picBack.Load(mBackPicture);

            lblBank.Text = "DKB";
            lblKonten.Text = "Anmeldung für Abruf der Kreditkarte";

            this.Text = "PIN eingeben";
            
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Empty or single-character input still closes the form, but Result() stays false.
            if (txtTAN.Text.Length > 1)
            {
                mResult = true;
                mPIN = txtTAN.Text;
            }
            this.Close();
        }

        private void alteTix1_mibelixKeyPressEvent(object sender, alteTix.alteTix.mibelixKeyPressEventArgs e)
        {
            txtTAN.Text = txtTAN.Text + e.Key;
        }

        private void chkShowPIN_CheckedChanged(object sender, EventArgs e)
        {
            // '\0' switches masking off so the TAN shows as plain text.
            if (this.chkShowPIN.Checked)
                txtTAN.PasswordChar = '\0';
            else
                txtTAN.PasswordChar = '*';
        }
    }
}
