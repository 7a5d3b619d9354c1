namespace NorbeDex
{
    partial class frmHinweis
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHinweis));
            this.lblTicker = new System.Windows.Forms.Label();
            this.chkAnzeigen = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpAutostart = new System.Windows.Forms.GroupBox();
            this.btnAutostart = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpAutostart.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTicker
            // 
            this.lblTicker.Location = new System.Drawing.Point(15, 14);
            this.lblTicker.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTicker.Name = "lblTicker";
            this.lblTicker.Size = new System.Drawing.Size(610, 214);
            this.lblTicker.TabIndex = 0;
            this.lblTicker.Text = "Ticker";
            // 
            // chkAnzeigen
            // 
            this.chkAnzeigen.AutoSize = true;
            this.chkAnzeigen.Checked = true;
            this.chkAnzeigen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAnzeigen.Location = new System.Drawing.Point(126, 406);
            this.chkAnzeigen.Name = "chkAnzeigen";
            this.chkAnzeigen.Size = new System.Drawing.Size(394, 22);
            this.chkAnzeigen.TabIndex = 1;
            this.chkAnzeigen.Text = "Diesen Hinweis zukünftig beim Start wieder anzeigen";
            this.chkAnzeigen.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(153, 446);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(132, 29);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ticker starten";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // grpAutostart
            // 
            this.grpAutostart.Controls.Add(this.btnAutostart);
            this.grpAutostart.Controls.Add(this.label1);
            this.grpAutostart.Location = new System.Drawing.Point(18, 244);
            this.grpAutostart.Name = "grpAutostart";
            this.grpAutostart.Size = new System.Drawing.Size(607, 136);
            this.grpAutostart.TabIndex = 3;
            this.grpAutostart.TabStop = false;
            // 
            // btnAutostart
            // 
            this.btnAutostart.Location = new System.Drawing.Point(212, 90);
            this.btnAutostart.Name = "btnAutostart";
            this.btnAutostart.Size = new System.Drawing.Size(181, 30);
            this.btnAutostart.TabIndex = 1;
            this.btnAutostart.Text = "Autostart deaktivieren";
            this.btnAutostart.UseVisualStyleBackColor = true;
            this.btnAutostart.Click += new System.EventHandler(this.btnAutostart_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(17, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(561, 46);
            this.label1.TabIndex = 0;
            this.label1.Text = "Bei Ihnen ist der Ticker im Autostart von Windows eingetragen.\r\nWenn Sie möchten, können Sie diesen Autostart hier deaktivieren:";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(318, 446);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(138, 29);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Ticker beenden";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmHinweis
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(638, 487);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpAutostart);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkAnzeigen);
            this.Controls.Add(this.lblTicker);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHinweis";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ticker";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmHinweis_FormClosed);
            this.Load += new System.EventHandler(this.frmHinweis_Load);
            this.grpAutostart.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblTicker;
        private System.Windows.Forms.CheckBox chkAnzeigen;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox grpAutostart;
        private System.Windows.Forms.Button btnAutostart;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
    }
}
