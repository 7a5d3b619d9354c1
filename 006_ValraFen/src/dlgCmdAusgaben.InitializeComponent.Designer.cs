using System.Windows.Forms;
using System.Drawing;

namespace ValraFen
{
    partial class dlgCmdAusgaben
    {
        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgCmdAusgaben));
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCopyText = new System.Windows.Forms.Button();
            this.btnCloseDialog = new System.Windows.Forms.Button();
            this.pnlInhalt = new System.Windows.Forms.Panel();
            this.txtBericht = new System.Windows.Forms.RichTextBox();
            this.pnlButtons.SuspendLayout();
            this.pnlInhalt.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCopyText);
            this.pnlButtons.Controls.Add(this.btnCloseDialog);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 346);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.pnlButtons.Size = new System.Drawing.Size(606, 35);
            this.pnlButtons.TabIndex = 0;
            // 
            // btnCopyText
            // 
            this.btnCopyText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnCopyText.Location = new System.Drawing.Point(492, 6);
            this.btnCopyText.Name = "btnCopyText";
            this.btnCopyText.Size = new System.Drawing.Size(102, 23);
            this.btnCopyText.TabIndex = 1;
            this.btnCopyText.Text = "Bericht kopieren";
            this.btnCopyText.UseVisualStyleBackColor = true;
            this.btnCopyText.Click += new System.EventHandler(this.btnCopyText_Click);
            // 
            // btnCloseDialog
            // 
            this.btnCloseDialog.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnCloseDialog.Location = new System.Drawing.Point(13, 6);
            this.btnCloseDialog.Name = "btnCloseDialog";
            this.btnCloseDialog.Size = new System.Drawing.Size(89, 23);
            this.btnCloseDialog.TabIndex = 0;
            this.btnCloseDialog.Text = "Ok";
            this.btnCloseDialog.UseVisualStyleBackColor = true;
            this.btnCloseDialog.Click += new System.EventHandler(this.btnCloseDialog_Click);
            // 
            // pnlInhalt
            // 
            this.pnlInhalt.Controls.Add(this.txtBericht);
            this.pnlInhalt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInhalt.Location = new System.Drawing.Point(0, 0);
            this.pnlInhalt.Name = "pnlInhalt";
            this.pnlInhalt.Padding = new System.Windows.Forms.Padding(10);
            this.pnlInhalt.Size = new System.Drawing.Size(606, 346);
            this.pnlInhalt.TabIndex = 1;
            // 
            // txtBericht
            // 
            this.txtBericht.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBericht.Location = new System.Drawing.Point(10, 10);
            this.txtBericht.Name = "txtBericht";
            this.txtBericht.ReadOnly = true;
            this.txtBericht.Size = new System.Drawing.Size(586, 326);
            this.txtBericht.TabIndex = 0;
            this.txtBericht.Text = "";
            // 
            // dlgCmdAusgaben
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(606, 381);
            this.Controls.Add(this.pnlInhalt);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCmdAusgaben";
            this.Text = "Bericht";
            this.Load += new System.EventHandler(this.dlgCmdAusgaben_Load);
            this.pnlButtons.ResumeLayout(false);
            this.pnlInhalt.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
