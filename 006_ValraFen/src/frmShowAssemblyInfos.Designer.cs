namespace ValraFen
{
    partial class frmShowAssemblyInfos
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvInfos;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colVersion;
        private System.Windows.Forms.ColumnHeader colPfad;
        private System.Windows.Forms.Button btnCloseDialog;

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
            this.lvInfos = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colPfad = new System.Windows.Forms.ColumnHeader();
            this.btnCloseDialog = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvInfos
            // 
            this.lvInfos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colVersion,
            this.colPfad});
            this.lvInfos.FullRowSelect = true;
            this.lvInfos.Location = new System.Drawing.Point(12, 12);
            this.lvInfos.Name = "lvInfos";
            this.lvInfos.Size = new System.Drawing.Size(582, 300);
            this.lvInfos.TabIndex = 0;
            this.lvInfos.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Assembly";
            this.colName.Width = 160;
            // 
            // colVersion
            // 
            this.colVersion.Text = "Version";
            this.colVersion.Width = 90;
            // 
            // colPfad
            // 
            this.colPfad.Text = "Pfad";
            this.colPfad.Width = 320;
            // 
            // btnCloseDialog
            // 
            this.btnCloseDialog.Location = new System.Drawing.Point(12, 322);
            this.btnCloseDialog.Name = "btnCloseDialog";
            this.btnCloseDialog.Size = new System.Drawing.Size(89, 23);
            this.btnCloseDialog.TabIndex = 1;
            this.btnCloseDialog.Text = "Ok";
            this.btnCloseDialog.UseVisualStyleBackColor = true;
            this.btnCloseDialog.Click += new System.EventHandler(this.btnCloseDialog_Click);
            // 
            // frmShowAssemblyInfos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(606, 357);
            this.Controls.Add(this.lvInfos);
            this.Controls.Add(this.btnCloseDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShowAssemblyInfos";
            this.Text = "Assembly-Informationen";
            this.Load += new System.EventHandler(this.frmShowAssemblyInfos_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
