namespace Mibelix.Banco.Scraping
{
    internal partial class frmTAN
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.CheckBox chkShowPIN;
        private System.Windows.Forms.TextBox txtTAN;
        private System.Windows.Forms.Label lblKonten;
        private System.Windows.Forms.Label lblBank;
        private System.Windows.Forms.Label lblMedium;
        private System.Windows.Forms.Label lblPIN;
        private System.Windows.Forms.Label lblKt;
        private System.Windows.Forms.Label lblBnk;
        private System.Windows.Forms.Label lblMed;
        private System.Windows.Forms.Label lblTitel;
        private alteTix.alteTix alteTix1;
        private System.Windows.Forms.PictureBox picBack;

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.alteTix1 = new alteTix.alteTix();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.chkShowPIN = new System.Windows.Forms.CheckBox();
            this.txtTAN = new System.Windows.Forms.TextBox();
            this.lblKonten = new System.Windows.Forms.Label();
            this.lblBank = new System.Windows.Forms.Label();
            this.lblMedium = new System.Windows.Forms.Label();
            this.lblPIN = new System.Windows.Forms.Label();
            this.lblKt = new System.Windows.Forms.Label();
            this.lblBnk = new System.Windows.Forms.Label();
            this.lblMed = new System.Windows.Forms.Label();
            this.lblTitel = new System.Windows.Forms.Label();
            this.picBack = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBack)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.alteTix1);
            this.panel1.Controls.Add(this.cmdCancel);
            this.panel1.Controls.Add(this.cmdOk);
            this.panel1.Controls.Add(this.chkShowPIN);
            this.panel1.Controls.Add(this.txtTAN);
            this.panel1.Controls.Add(this.lblKonten);
            this.panel1.Controls.Add(this.lblBank);
            this.panel1.Controls.Add(this.lblMedium);
            this.panel1.Controls.Add(this.lblPIN);
            this.panel1.Controls.Add(this.lblKt);
            this.panel1.Controls.Add(this.lblBnk);
            this.panel1.Controls.Add(this.lblMed);
            this.panel1.Controls.Add(this.lblTitel);
            this.panel1.Location = new System.Drawing.Point(158, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(384, 416);
            this.panel1.TabIndex = 0;
            // 
            // alteTix1
            // 
            this.alteTix1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alteTix1.Location = new System.Drawing.Point(42, 269);
            this.alteTix1.Margin = new System.Windows.Forms.Padding(4);
            this.alteTix1.Name = "alteTix1";
            this.alteTix1.Size = new System.Drawing.Size(305, 98);
            this.alteTix1.TabIndex = 12;
            this.alteTix1.mibelixKeyPressEvent += new alteTix.alteTix.mibelixKeyPress(this.alteTix1_mibelixKeyPressEvent);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(198, 212);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(81, 24);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "Abbrechen";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Location = new System.Drawing.Point(84, 212);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(81, 24);
            this.cmdOk.TabIndex = 10;
            this.cmdOk.Text = "Ok";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // chkShowPIN
            // 
            this.chkShowPIN.AutoSize = true;
            this.chkShowPIN.Location = new System.Drawing.Point(288, 174);
            this.chkShowPIN.Name = "chkShowPIN";
            this.chkShowPIN.Size = new System.Drawing.Size(79, 20);
            this.chkShowPIN.TabIndex = 9;
            this.chkShowPIN.Text = "anzeigen";
            this.chkShowPIN.UseVisualStyleBackColor = true;
            this.chkShowPIN.CheckedChanged += new System.EventHandler(this.chkShowPIN_CheckedChanged);
            // 
            // txtTAN
            // 
            this.txtTAN.Location = new System.Drawing.Point(122, 172);
            this.txtTAN.Name = "txtTAN";
            this.txtTAN.PasswordChar = '*';
            this.txtTAN.Size = new System.Drawing.Size(157, 22);
            this.txtTAN.TabIndex = 8;
            // 
            // lblKonten
            // 
            this.lblKonten.AutoSize = true;
            this.lblKonten.Location = new System.Drawing.Point(119, 118);
            this.lblKonten.Name = "lblKonten";
            this.lblKonten.Size = new System.Drawing.Size(49, 16);
            this.lblKonten.TabIndex = 7;
            this.lblKonten.Text = "Konten";
            this.lblKonten.Visible = false;
            // 
            // lblBank
            // 
            this.lblBank.AutoSize = true;
            this.lblBank.Location = new System.Drawing.Point(119, 83);
            this.lblBank.Name = "lblBank";
            this.lblBank.Size = new System.Drawing.Size(47, 16);
            this.lblBank.TabIndex = 6;
            this.lblBank.Text = "Institut";
            // 
            // lblMedium
            // 
            this.lblMedium.AutoSize = true;
            this.lblMedium.Location = new System.Drawing.Point(119, 48);
            this.lblMedium.Name = "lblMedium";
            this.lblMedium.Size = new System.Drawing.Size(205, 16);
            this.lblMedium.TabIndex = 5;
            this.lblMedium.Text = "PIN/TAN über Homepage der DKB";
            // 
            // lblPIN
            // 
            this.lblPIN.AutoSize = true;
            this.lblPIN.Location = new System.Drawing.Point(17, 175);
            this.lblPIN.Name = "lblPIN";
            this.lblPIN.Size = new System.Drawing.Size(36, 16);
            this.lblPIN.TabIndex = 4;
            this.lblPIN.Text = "TAN:";
            // 
            // lblKt
            // 
            this.lblKt.AutoSize = true;
            this.lblKt.Location = new System.Drawing.Point(17, 118);
            this.lblKt.Name = "lblKt";
            this.lblKt.Size = new System.Drawing.Size(53, 16);
            this.lblKt.TabIndex = 3;
            this.lblKt.Text = "Konten:";
            this.lblKt.Visible = false;
            // 
            // lblBnk
            // 
            this.lblBnk.AutoSize = true;
            this.lblBnk.Location = new System.Drawing.Point(17, 83);
            this.lblBnk.Name = "lblBnk";
            this.lblBnk.Size = new System.Drawing.Size(51, 16);
            this.lblBnk.TabIndex = 2;
            this.lblBnk.Text = "Institut:";
            // 
            // lblMed
            // 
            this.lblMed.AutoSize = true;
            this.lblMed.Location = new System.Drawing.Point(17, 48);
            this.lblMed.Name = "lblMed";
            this.lblMed.Size = new System.Drawing.Size(58, 16);
            this.lblMed.TabIndex = 1;
            this.lblMed.Text = "Medium:";
            // 
            // lblTitel
            // 
            this.lblTitel.AutoSize = true;
            this.lblTitel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitel.Location = new System.Drawing.Point(17, 0);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new System.Drawing.Size(183, 16);
            this.lblTitel.TabIndex = 0;
            this.lblTitel.Text = "Bitte geben Sie die TAN ein";
            // 
            // picBack
            // 
            this.picBack.Location = new System.Drawing.Point(-3, -32);
            this.picBack.Name = "picBack";
            this.picBack.Size = new System.Drawing.Size(172, 472);
            this.picBack.TabIndex = 8;
            this.picBack.TabStop = false;
            // 
            // frmTAN
            // 
            this.AcceptButton = this.cmdOk;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(554, 429);
            this.Controls.Add(this.picBack);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmTAN";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.clsPIN_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBack)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
