namespace ValraFen
   {
   partial class frmMain
      {
      /// <summary>
      /// Erforderliche Designervariable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;


      /// <summary>
      /// Verwendete Ressourcen bereinigen.
      /// </summary>
      /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
      protected override void Dispose(bool disposing)
         {
         if (disposing && (components != null))
            {
            components.Dispose();
            }
         base.Dispose(disposing);
         }

      #region Vom Windows Form-Designer generierter Code

      /// <summary>
      /// Erforderliche Methode für die Designerunterstützung.
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
         {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
         this.cbListDlls = new System.Windows.Forms.CheckedListBox();
         this.label2 = new System.Windows.Forms.Label();
         this.btnRegister = new System.Windows.Forms.Button();
         this.txtPfadAktuell = new System.Windows.Forms.TextBox();
         this.lblVorgang = new System.Windows.Forms.Label();
         this.bgW = new System.ComponentModel.BackgroundWorker();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.showInfo = new System.Windows.Forms.PictureBox();
         this.btnSelectAll = new System.Windows.Forms.Button();
         this.btnDeSelectAll = new System.Windows.Forms.Button();
         this.btnOpenFolderBrowserDialog = new System.Windows.Forms.Button();
         this.btnExitProgramm = new System.Windows.Forms.Button();
         this.btnShowReport = new System.Windows.Forms.Button();
         this.pictureBox1 = new System.Windows.Forms.PictureBox();
         this.groupBox1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.showInfo)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
         this.SuspendLayout();
         // 
         // cbListDlls
         // 
         this.cbListDlls.BackColor = System.Drawing.Color.WhiteSmoke;
         this.cbListDlls.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.cbListDlls.CheckOnClick = true;
         this.cbListDlls.Dock = System.Windows.Forms.DockStyle.Fill;
         this.cbListDlls.FormattingEnabled = true;
         this.cbListDlls.Location = new System.Drawing.Point(3, 18);
         this.cbListDlls.Margin = new System.Windows.Forms.Padding(4, 15, 4, 3);
         this.cbListDlls.Name = "cbListDlls";
         this.cbListDlls.Size = new System.Drawing.Size(317, 208);
         this.cbListDlls.TabIndex = 4;
         this.cbListDlls.SelectedIndexChanged += new System.EventHandler(this.cbListDlls_SelectedIndexChanged);
         // 
         // label2
         // 
         this.label2.AutoSize = true;
         this.label2.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.label2.Location = new System.Drawing.Point(13, 18);
         this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(88, 14);
         this.label2.TabIndex = 3;
         this.label2.Text = "Verzeichnis:";
         // 
         // btnRegister
         // 
         this.btnRegister.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.btnRegister.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.btnRegister.Location = new System.Drawing.Point(12, 409);
         this.btnRegister.Name = "btnRegister";
         this.btnRegister.Size = new System.Drawing.Size(323, 33);
         this.btnRegister.TabIndex = 5;
         this.btnRegister.Text = "DLLs registrieren";
         this.btnRegister.UseVisualStyleBackColor = true;
         this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
         // 
         // txtPfadAktuell
         // 
         this.txtPfadAktuell.Location = new System.Drawing.Point(12, 35);
         this.txtPfadAktuell.Name = "txtPfadAktuell";
         this.txtPfadAktuell.RightToLeft = System.Windows.Forms.RightToLeft.No;
         this.txtPfadAktuell.Size = new System.Drawing.Size(278, 22);
         this.txtPfadAktuell.TabIndex = 0;
         // 
         // lblVorgang
         // 
         this.lblVorgang.AutoSize = true;
         this.lblVorgang.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblVorgang.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.lblVorgang.Location = new System.Drawing.Point(44, 372);
         this.lblVorgang.Name = "lblVorgang";
         this.lblVorgang.Size = new System.Drawing.Size(124, 14);
         this.lblVorgang.TabIndex = 7;
         this.lblVorgang.Text = "textcvxcsdvsdvsd";
         this.lblVorgang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // bgW
         // 
         this.bgW.WorkerSupportsCancellation = true;
         this.bgW.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgW_DoWork);
         this.bgW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgW_RunWorkerCompleted);
         // 
         // groupBox1
         // 
         this.groupBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.groupBox1.Controls.Add(this.cbListDlls);
         this.groupBox1.Controls.Add(this.showInfo);
         this.groupBox1.Location = new System.Drawing.Point(12, 133);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.Size = new System.Drawing.Size(323, 229);
         this.groupBox1.TabIndex = 8;
         this.groupBox1.TabStop = false;
         this.groupBox1.Text = "Gefundene DLLs";
         // 
         // showInfo
         // 
         this.showInfo.Image = global::ValraFen.Properties.Resources.info2;
         this.showInfo.Location = new System.Drawing.Point(122, -3);
         this.showInfo.Name = "showInfo";
         this.showInfo.Size = new System.Drawing.Size(25, 23);
         this.showInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
         this.showInfo.TabIndex = 5;
         this.showInfo.TabStop = false;
         this.showInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.showInfo_MouseClick);
         this.showInfo.MouseLeave += new System.EventHandler(this.showInfo_MouseLeave);
         this.showInfo.MouseHover += new System.EventHandler(this.showInfo_MouseHover);
         // 
         // btnSelectAll
         // 
         this.btnSelectAll.Location = new System.Drawing.Point(12, 85);
         this.btnSelectAll.Name = "btnSelectAll";
         this.btnSelectAll.Size = new System.Drawing.Size(116, 25);
         this.btnSelectAll.TabIndex = 2;
         this.btnSelectAll.Text = "Alle auswählen";
         this.btnSelectAll.UseVisualStyleBackColor = true;
         this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
         // 
         // btnDeSelectAll
         // 
         this.btnDeSelectAll.Location = new System.Drawing.Point(134, 85);
         this.btnDeSelectAll.Name = "btnDeSelectAll";
         this.btnDeSelectAll.Size = new System.Drawing.Size(116, 25);
         this.btnDeSelectAll.TabIndex = 3;
         this.btnDeSelectAll.Text = "Alle abwählen";
         this.btnDeSelectAll.UseVisualStyleBackColor = true;
         this.btnDeSelectAll.Click += new System.EventHandler(this.btnDeSelectAll_Click);
         // 
         // btnOpenFolderBrowserDialog
         // 
         this.btnOpenFolderBrowserDialog.Location = new System.Drawing.Point(296, 34);
         this.btnOpenFolderBrowserDialog.Name = "btnOpenFolderBrowserDialog";
         this.btnOpenFolderBrowserDialog.Size = new System.Drawing.Size(39, 23);
         this.btnOpenFolderBrowserDialog.TabIndex = 1;
         this.btnOpenFolderBrowserDialog.Text = "...";
         this.btnOpenFolderBrowserDialog.UseVisualStyleBackColor = true;
         this.btnOpenFolderBrowserDialog.Click += new System.EventHandler(this.btnFolderBrowserDialog_Click);
         // 
         // btnExitProgramm
         // 
         this.btnExitProgramm.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.btnExitProgramm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.btnExitProgramm.Location = new System.Drawing.Point(12, 487);
         this.btnExitProgramm.Name = "btnExitProgramm";
         this.btnExitProgramm.Size = new System.Drawing.Size(323, 33);
         this.btnExitProgramm.TabIndex = 7;
         this.btnExitProgramm.Text = "Programm beenden";
         this.btnExitProgramm.UseVisualStyleBackColor = true;
         this.btnExitProgramm.Click += new System.EventHandler(this.btnExitProgramm_Click);
         // 
         // btnShowReport
         // 
         this.btnShowReport.Enabled = false;
         this.btnShowReport.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.btnShowReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.btnShowReport.Location = new System.Drawing.Point(12, 448);
         this.btnShowReport.Name = "btnShowReport";
         this.btnShowReport.Size = new System.Drawing.Size(323, 33);
         this.btnShowReport.TabIndex = 6;
         this.btnShowReport.Text = "Bericht anzeigen";
         this.btnShowReport.UseVisualStyleBackColor = true;
         this.btnShowReport.Click += new System.EventHandler(this.btnShowReport_Click);
         // 
         // pictureBox1
         // 
         this.pictureBox1.Location = new System.Drawing.Point(12, 368);
         this.pictureBox1.Name = "pictureBox1";
         this.pictureBox1.Size = new System.Drawing.Size(26, 22);
         this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
         this.pictureBox1.TabIndex = 9;
         this.pictureBox1.TabStop = false;
         // 
         // frmMain
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.WhiteSmoke;
         this.ClientSize = new System.Drawing.Size(347, 532);
         this.Controls.Add(this.btnShowReport);
         this.Controls.Add(this.btnExitProgramm);
         this.Controls.Add(this.btnOpenFolderBrowserDialog);
         this.Controls.Add(this.btnDeSelectAll);
         this.Controls.Add(this.btnSelectAll);
         this.Controls.Add(this.pictureBox1);
         this.Controls.Add(this.groupBox1);
         this.Controls.Add(this.lblVorgang);
         this.Controls.Add(this.txtPfadAktuell);
         this.Controls.Add(this.btnRegister);
         this.Controls.Add(this.label2);
         this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
         this.MaximizeBox = false;
         this.Name = "frmMain";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "ValraFen";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
         this.Load += new System.EventHandler(this.frmMain_Load);
         this.groupBox1.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.showInfo)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

         }

      #endregion

      private System.Windows.Forms.CheckedListBox cbListDlls;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Button btnRegister;
      private System.Windows.Forms.TextBox txtPfadAktuell;
      private System.Windows.Forms.Label lblVorgang;
      private System.ComponentModel.BackgroundWorker bgW;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.PictureBox pictureBox1;
      private System.Windows.Forms.Button btnSelectAll;
      private System.Windows.Forms.Button btnDeSelectAll;
      private System.Windows.Forms.Button btnOpenFolderBrowserDialog;
      private System.Windows.Forms.Button btnExitProgramm;
      private System.Windows.Forms.Button btnShowReport;
      private System.Windows.Forms.PictureBox showInfo;

      }
   }
