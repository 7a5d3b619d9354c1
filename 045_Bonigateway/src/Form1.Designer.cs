namespace Bonigateway
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.passwortÄndernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.auskunftsartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bonitätsprüfungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.privatpersonenToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.firmenToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.consumercheckToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmenToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.firmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kompaktauskunftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vollauskunftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kurzauskunftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gWGAuskunftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.auskunftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.speichernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.koppelnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jTLWawiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.koppelnToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.kundensucheToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.White;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.auskunftsartToolStripMenuItem,
            this.auskunftToolStripMenuItem,
            this.koppelnToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(786, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // dateiToolStripMenuItem
            // 
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.passwortÄndernToolStripMenuItem,
            this.beendenToolStripMenuItem});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            this.dateiToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.dateiToolStripMenuItem.Text = "Datei";
            // 
            // passwortÄndernToolStripMenuItem
            // 
            this.passwortÄndernToolStripMenuItem.Name = "passwortÄndernToolStripMenuItem";
            this.passwortÄndernToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.passwortÄndernToolStripMenuItem.Text = "Passwort ändern";
            this.passwortÄndernToolStripMenuItem.Click += new System.EventHandler(this.passwortÄndernToolStripMenuItem_Click);
            // 
            // beendenToolStripMenuItem
            // 
            this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            this.beendenToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.beendenToolStripMenuItem.Text = "Beenden";
            this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
            // 
            // auskunftsartToolStripMenuItem
            // 
            this.auskunftsartToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bonitätsprüfungToolStripMenuItem,
            this.firmenToolStripMenuItem});
            this.auskunftsartToolStripMenuItem.Name = "auskunftsartToolStripMenuItem";
            this.auskunftsartToolStripMenuItem.Size = new System.Drawing.Size(86, 20);
            this.auskunftsartToolStripMenuItem.Text = "Auskunftsart";
            // 
            // bonitätsprüfungToolStripMenuItem
            // 
            this.bonitätsprüfungToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.privatpersonenToolStripMenuItem1,
            this.firmenToolStripMenuItem1,
            this.consumercheckToolStripMenuItem,
            this.firmenToolStripMenuItem2});
            this.bonitätsprüfungToolStripMenuItem.Name = "bonitätsprüfungToolStripMenuItem";
            this.bonitätsprüfungToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.bonitätsprüfungToolStripMenuItem.Text = "Bonitätsprüfung";
            // 
            // privatpersonenToolStripMenuItem1
            // 
            this.privatpersonenToolStripMenuItem1.Name = "privatpersonenToolStripMenuItem1";
            this.privatpersonenToolStripMenuItem1.Size = new System.Drawing.Size(160, 22);
            this.privatpersonenToolStripMenuItem1.Text = "Privatpersonen";
            this.privatpersonenToolStripMenuItem1.Click += new System.EventHandler(this.privatpersonenToolStripMenuItem1_Click);
            // 
            // firmenToolStripMenuItem1
            // 
            this.firmenToolStripMenuItem1.Name = "firmenToolStripMenuItem1";
            this.firmenToolStripMenuItem1.Size = new System.Drawing.Size(160, 22);
            this.firmenToolStripMenuItem1.Text = "Firmen";
            this.firmenToolStripMenuItem1.Visible = false;
            this.firmenToolStripMenuItem1.Click += new System.EventHandler(this.firmenToolStripMenuItem1_Click);
            // 
            // consumercheckToolStripMenuItem
            // 
            this.consumercheckToolStripMenuItem.Name = "consumercheckToolStripMenuItem";
            this.consumercheckToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.consumercheckToolStripMenuItem.Text = "Consumercheck";
            this.consumercheckToolStripMenuItem.Click += new System.EventHandler(this.ConsumercheckToolStripMenuItem_Click);
            // 
            // firmenToolStripMenuItem2
            // 
            this.firmenToolStripMenuItem2.Name = "firmenToolStripMenuItem2";
            this.firmenToolStripMenuItem2.Size = new System.Drawing.Size(160, 22);
            this.firmenToolStripMenuItem2.Text = "Firmen";
            this.firmenToolStripMenuItem2.Visible = false;
            this.firmenToolStripMenuItem2.Click += new System.EventHandler(this.FirmenToolStripMenuItem2_Click);
            // 
            // firmenToolStripMenuItem
            // 
            this.firmenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kompaktauskunftToolStripMenuItem,
            this.vollauskunftToolStripMenuItem,
            this.kurzauskunftToolStripMenuItem,
            this.gWGAuskunftToolStripMenuItem});
            this.firmenToolStripMenuItem.Name = "firmenToolStripMenuItem";
            this.firmenToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.firmenToolStripMenuItem.Text = "Auskunft";
            // 
            // kompaktauskunftToolStripMenuItem
            // 
            this.kompaktauskunftToolStripMenuItem.Name = "kompaktauskunftToolStripMenuItem";
            this.kompaktauskunftToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.kompaktauskunftToolStripMenuItem.Text = "Kompaktauskunft";
            this.kompaktauskunftToolStripMenuItem.Click += new System.EventHandler(this.kompaktauskunftToolStripMenuItem_Click);
            // 
            // vollauskunftToolStripMenuItem
            // 
            this.vollauskunftToolStripMenuItem.Name = "vollauskunftToolStripMenuItem";
            this.vollauskunftToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.vollauskunftToolStripMenuItem.Text = "Vollauskunft";
            this.vollauskunftToolStripMenuItem.Click += new System.EventHandler(this.vollauskunftToolStripMenuItem_Click);
            // 
            // kurzauskunftToolStripMenuItem
            // 
            this.kurzauskunftToolStripMenuItem.Name = "kurzauskunftToolStripMenuItem";
            this.kurzauskunftToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.kurzauskunftToolStripMenuItem.Text = "Kurzauskunft";
            this.kurzauskunftToolStripMenuItem.Click += new System.EventHandler(this.kurzauskunftToolStripMenuItem_Click_1);
            // 
            // gWGAuskunftToolStripMenuItem
            // 
            this.gWGAuskunftToolStripMenuItem.Name = "gWGAuskunftToolStripMenuItem";
            this.gWGAuskunftToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.gWGAuskunftToolStripMenuItem.Text = "GWG-Auskunft";
            this.gWGAuskunftToolStripMenuItem.Click += new System.EventHandler(this.gWGAuskunftToolStripMenuItem_Click);
            // 
            // auskunftToolStripMenuItem
            // 
            this.auskunftToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.speichernToolStripMenuItem});
            this.auskunftToolStripMenuItem.Name = "auskunftToolStripMenuItem";
            this.auskunftToolStripMenuItem.Size = new System.Drawing.Size(67, 20);
            this.auskunftToolStripMenuItem.Text = "Auskunft";
            // 
            // speichernToolStripMenuItem
            // 
            this.speichernToolStripMenuItem.Enabled = false;
            this.speichernToolStripMenuItem.Name = "speichernToolStripMenuItem";
            this.speichernToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.speichernToolStripMenuItem.Text = "Speichern";
            this.speichernToolStripMenuItem.Click += new System.EventHandler(this.speichernToolStripMenuItem_Click);
            // 
            // koppelnToolStripMenuItem
            // 
            this.koppelnToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jTLWawiToolStripMenuItem});
            this.koppelnToolStripMenuItem.Name = "koppelnToolStripMenuItem";
            this.koppelnToolStripMenuItem.Size = new System.Drawing.Size(105, 20);
            this.koppelnToolStripMenuItem.Text = "Warenwirtschaft";
            this.koppelnToolStripMenuItem.Visible = false;
            // 
            // jTLWawiToolStripMenuItem
            // 
            this.jTLWawiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.koppelnToolStripMenuItem1,
            this.kundensucheToolStripMenuItem});
            this.jTLWawiToolStripMenuItem.Name = "jTLWawiToolStripMenuItem";
            this.jTLWawiToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.jTLWawiToolStripMenuItem.Text = "JTL-Wawi";
            this.jTLWawiToolStripMenuItem.Visible = false;
            // 
            // koppelnToolStripMenuItem1
            // 
            this.koppelnToolStripMenuItem1.Name = "koppelnToolStripMenuItem1";
            this.koppelnToolStripMenuItem1.Size = new System.Drawing.Size(146, 22);
            this.koppelnToolStripMenuItem1.Text = "Koppeln";
            this.koppelnToolStripMenuItem1.Click += new System.EventHandler(this.KoppelnToolStripMenuItem1_Click);
            // 
            // kundensucheToolStripMenuItem
            // 
            this.kundensucheToolStripMenuItem.Name = "kundensucheToolStripMenuItem";
            this.kundensucheToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.kundensucheToolStripMenuItem.Text = "Kundensuche";
            this.kundensucheToolStripMenuItem.Visible = false;
            this.kundensucheToolStripMenuItem.Click += new System.EventHandler(this.KundensucheToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(786, 502);
            this.panel1.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "gruen.PNG");
            this.imageList1.Images.SetKeyName(1, "rot.png");
            this.imageList1.Images.SetKeyName(2, "schufa.png");
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(786, 526);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "VELVENEX-BoniGateway  - ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem auskunftsartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kompaktauskunftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem vollauskunftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem auskunftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem speichernToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripMenuItem koppelnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jTLWawiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bonitätsprüfungToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem privatpersonenToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem firmenToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem passwortÄndernToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gWGAuskunftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kurzauskunftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem koppelnToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem kundensucheToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem consumercheckToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmenToolStripMenuItem2;
    }
}
