namespace NorbeDex
{
    partial class frmDetails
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
            this.lblUms = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblUms
            // 
            this.lblUms.Location = new System.Drawing.Point(6, 5);
            this.lblUms.Name = "lblUms";
            this.lblUms.Size = new System.Drawing.Size(282, 77);
            this.lblUms.TabIndex = 0;
            this.lblUms.Text = "Umsatz";
            this.lblUms.Resize += new System.EventHandler(this.lblUms_Resize);
            // 
            // frmDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(293, 82);
            this.Controls.Add(this.lblUms);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmDetails";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblUms;
    }
}
