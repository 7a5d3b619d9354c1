using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bonigateway._forms
{
    /// <summary>
    /// Start page shown in the main window's panel after the login.
    /// </summary>
    public class dashboard : Form
    {
        private Label headlineText;
        private Label subtxt;
        private Label hinweis;
        private PictureBox pictureBox1;

        public dashboard()
        {
            InitializeComponent();
        }

        private void dashboard_Load(object sender, EventArgs e)
        {
            subtxt.Text = "Angemeldet: " + BoniGateway.core.gw_user + " ( " + BoniGateway.core.gw_firma + " )";
        }

        private void InitializeComponent()
        {
            pictureBox1 = new PictureBox();
            headlineText = new Label();
            subtxt = new Label();
            hinweis = new Label();
            SuspendLayout();
            pictureBox1.Image = Properties.Resources.BELMEFEN_Trans_klein33prozent;
            pictureBox1.Location = new Point(8, 6);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(47, 51);
            headlineText.AutoSize = true;
            headlineText.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, 0);
            headlineText.ForeColor = Color.Maroon;
            headlineText.Location = new Point(59, 7);
            headlineText.Name = "headlineText";
            headlineText.Text = "VELVENEX-BoniGateway";
            subtxt.AutoSize = true;
            subtxt.Location = new Point(60, 27);
            subtxt.Name = "subtxt";
            hinweis.AutoSize = true;
            hinweis.Location = new Point(60, 80);
            hinweis.Name = "hinweis";
            hinweis.Text = "Bitte wählen Sie unter \"Auskunftsart\" die gewünschte Prüfung oder Auskunft.";
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(786, 500);
            Controls.Add(hinweis);
            Controls.Add(subtxt);
            Controls.Add(headlineText);
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "dashboard";
            Text = "dashboard";
            Load += new EventHandler(dashboard_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
