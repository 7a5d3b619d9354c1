namespace alteTix
{
    partial class alteTix
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdShift = new System.Windows.Forms.Button();
            this.cmdModus = new System.Windows.Forms.Button();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmdShift
            // 
            this.cmdShift.Font = new System.Drawing.Font("Wingdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.cmdShift.Location = new System.Drawing.Point(0, 81);
            this.cmdShift.Margin = new System.Windows.Forms.Padding(4);
            this.cmdShift.Name = "cmdShift";
            this.cmdShift.Size = new System.Drawing.Size(40, 28);
            this.cmdShift.TabIndex = 1;
            this.cmdShift.Text = "x";
            this.cmdShift.UseVisualStyleBackColor = true;
            this.cmdShift.Click += new System.EventHandler(this.cmdShift_Click);
            // 
            // cmdModus
            // 
            this.cmdModus.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdModus.Location = new System.Drawing.Point(0, 119);
            this.cmdModus.Margin = new System.Windows.Forms.Padding(4);
            this.cmdModus.Name = "cmdModus";
            this.cmdModus.Size = new System.Drawing.Size(40, 28);
            this.cmdModus.TabIndex = 2;
            this.cmdModus.Text = "ABC";
            this.cmdModus.UseVisualStyleBackColor = true;
            this.cmdModus.Click += new System.EventHandler(this.cmdModus_Click);
            // 
            // alteTix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdModus);
            this.Controls.Add(this.cmdShift);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "alteTix";
            this.Size = new System.Drawing.Size(200, 185);
            this.Load += new System.EventHandler(this.alteTix_Load);
            this.Resize += new System.EventHandler(this.alteTix_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button[] mTasten;
        private System.Windows.Forms.Button cmdShift;
        private System.Windows.Forms.Button cmdModus;
        private System.Windows.Forms.ToolTip ToolTip;
    }
}
