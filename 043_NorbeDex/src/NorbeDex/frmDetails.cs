/*
 * Borderless form showing the text passed to SetText; its height follows the label whenever the
 * label resizes.
 */
using System;
using System.Windows.Forms;

namespace NorbeDex
{
    public partial class frmDetails : Form
    {
        public frmDetails()
        {
            InitializeComponent();
        }

        public void SetText(string Text)
        {
            lblUms.Text = Text;
        }

        private void lblUms_Resize(object sender, EventArgs e)
        {
            this.Height = lblUms.Height;
        }
    }
}
