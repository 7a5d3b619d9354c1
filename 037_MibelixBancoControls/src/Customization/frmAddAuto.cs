/*
 * Shows a dialog naming a function by its image and caption and asking whether to add it, then
 * reports the answer through Result. Callers call Init to fill the icon and caption, and the Load
 * handler sets the question text. Either button closes the form, but only Yes sets Result to true,
 * so Result stays false on No or any other close. With the checkbox cleared, either button calls
 * MibelixOption.SetFlag for FAV_NichtAnzeigen with false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.Controls.Customization
{
    public class frmAddAuto : Form
    {
        private Label lblTitel;
        private Button cmdOk;
        private Button cmdCancel;
        private PictureBox picFunktion;
        private Label lblFunktion;
        private Label lblFrage;
        private PictureBox picLeiste;
        private CheckBox chkShow;
        /// <summary>
        /// Default false; only cmdOk_Click changes it.
        /// </summary>
        private bool mbResult;
        public bool Result
        {
            get { return mbResult; }
            set { mbResult = value; }
        }
        #region " Windows Form Designer generated code "

        public frmAddAuto() : base()
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.lblTitel = new Label();
            this.cmdOk = new Button();
            this.cmdCancel = new Button();
            this.lblFunktion = new Label();
            this.lblFrage = new Label();
            this.picLeiste = new PictureBox();
            this.picFunktion = new PictureBox();
            this.chkShow = new CheckBox();
            ((ISupportInitialize)(this.picLeiste)).BeginInit();
            ((ISupportInitialize)(this.picFunktion)).BeginInit();
            this.SuspendLayout();
            //
            //lblTitel
            //
            this.lblTitel.AutoSize = true;
            this.lblTitel.Location = new Point(12, 9);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new Size(350, 15);
            this.lblTitel.TabIndex = 8;
            this.lblTitel.Text = "Sie haben die folgende Funktion bereits wiederholt aufgerufen:";
            //
            //cmdOk
            //
            this.cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdOk.Location = new Point(115, 303);
            this.cmdOk.Margin = new Padding(3, 4, 3, 4);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(110, 30);
            this.cmdOk.TabIndex = 10;
            this.cmdOk.Text = "Ja";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new EventHandler(this.cmdOk_Click);
            //
            //cmdCancel
            //
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdCancel.Location = new Point(241, 303);
            this.cmdCancel.Margin = new Padding(3, 4, 3, 4);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(110, 30);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "Nein";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            //
            //lblFunktion
            //
            this.lblFunktion.AutoSize = true;
            this.lblFunktion.Location = new Point(54, 48);
            this.lblFunktion.Name = "lblFunktion";
            this.lblFunktion.Size = new Size(54, 15);
            this.lblFunktion.TabIndex = 13;
            this.lblFunktion.Text = "Funktion";
            //
            //lblFrage
            //
            this.lblFrage.Location = new Point(12, 85);
            this.lblFrage.Name = "lblFrage";
            this.lblFrage.Size = new Size(427, 48);
            this.lblFrage.TabIndex = 14;
            //
            //picLeiste
            //
            this.picLeiste.Image = (Image)Mibelix.Banco.Controls.Properties.Resources.Fav_Leiste;
            this.picLeiste.Location = new Point(15, 136);
            this.picLeiste.Name = "picLeiste";
            this.picLeiste.Size = new Size(272, 117);
            this.picLeiste.TabIndex = 15;
            this.picLeiste.TabStop = false;
            //
            //picFunktion
            //
            this.picFunktion.BackgroundImageLayout = ImageLayout.Center;
            this.picFunktion.Location = new Point(15, 38);
            this.picFunktion.Name = "picFunktion";
            this.picFunktion.Size = new Size(33, 35);
            this.picFunktion.TabIndex = 12;
            this.picFunktion.TabStop = false;
            //
            //chkShow
            //
            this.chkShow.AutoSize = true;
            this.chkShow.Checked = true;
            this.chkShow.CheckState = CheckState.Checked;
            this.chkShow.Location = new Point(15, 268);
            this.chkShow.Name = "chkShow";
            this.chkShow.Size = new Size(433, 19);
            this.chkShow.TabIndex = 16;
            this.chkShow.Text = "Dieses Fenster für andere häufig aufgerufene Funktionen wieder anzeigen";
            this.chkShow.UseVisualStyleBackColor = true;
            //
            //frmAddAuto
            //
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(455, 346);
            this.Controls.Add(this.chkShow);
            this.Controls.Add(this.picLeiste);
            this.Controls.Add(this.lblFrage);
            this.Controls.Add(this.lblFunktion);
            this.Controls.Add(this.picFunktion);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.lblTitel);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "frmAddAuto";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Menüleiste anpassen";
            this.Load += new EventHandler(this.frmAddAuto_Load);
            ((ISupportInitialize)(this.picLeiste)).EndInit();
            ((ISupportInitialize)(this.picFunktion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Call before showing the form: text goes to the caption label and img to the small
        /// picture box left of it.
        /// </summary>
        public void Init(Image img, string text)
        {
            lblFunktion.Text = text;
            picFunktion.Image = img;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            this.Result = true;
            if (!chkShow.Checked)
                MibelixOption.SetFlag(MibelixOption.mibelixFlags.FAV_NichtAnzeigen, false);
            this.Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (!chkShow.Checked)
                MibelixOption.SetFlag(MibelixOption.mibelixFlags.FAV_NichtAnzeigen, false);
            this.Close();
        }

        private void frmAddAuto_Load(object sender, EventArgs e)
        {
            lblFrage.Text = "Möchten Sie, dass MIBELIX-BanCo diese Funktion der Favoriten-Liste hinzufügt?\n" + "Dadurch finden Sie die gewünschte Funktion immer sofort im Start-Menü.";
        }
    }
}
