namespace PriveRel
{
	public partial class mibelixDetail : global::System.Windows.Forms.Form
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::PriveRel.mibelixDetail));
			this.groupBox1 = new global::System.Windows.Forms.GroupBox();
			this.label19 = new global::System.Windows.Forms.Label();
			this.tbDifferenz = new global::System.Windows.Forms.TextBox();
			this.tbZugeordnet = new global::System.Windows.Forms.TextBox();
			this.label18 = new global::System.Windows.Forms.Label();
			this.vzweck = new global::System.Windows.Forms.TextBox();
			this.checkBox1 = new global::System.Windows.Forms.CheckBox();
			this.button1 = new global::System.Windows.Forms.Button();
			this.label4 = new global::System.Windows.Forms.Label();
			this.label2 = new global::System.Windows.Forms.Label();
			this.von = new global::System.Windows.Forms.TextBox();
			this.bbetrag = new global::System.Windows.Forms.TextBox();
			this.label1 = new global::System.Windows.Forms.Label();
			this.groupBox2 = new global::System.Windows.Forms.GroupBox();
			this.tbMahngebuehr = new global::System.Windows.Forms.TextBox();
			this.lblGebuehr = new global::System.Windows.Forms.Label();
			this.tbMahnstufe = new global::System.Windows.Forms.TextBox();
			this.lblMahnstufe = new global::System.Windows.Forms.Label();
			this.button3 = new global::System.Windows.Forms.Button();
			this.tabControl2 = new global::System.Windows.Forms.TabControl();
			this.tabPage3 = new global::System.Windows.Forms.TabPage();
			this.label8 = new global::System.Windows.Forms.Label();
			this.label6 = new global::System.Windows.Forms.Label();
			this.betragoffen = new global::System.Windows.Forms.TextBox();
			this.bestellnr = new global::System.Windows.Forms.TextBox();
			this.ext = new global::System.Windows.Forms.TextBox();
			this.firma = new global::System.Windows.Forms.TextBox();
			this.skonto = new global::System.Windows.Forms.TextBox();
			this.zahlart = new global::System.Windows.Forms.TextBox();
			this.vname = new global::System.Windows.Forms.TextBox();
			this.nname = new global::System.Windows.Forms.TextBox();
			this.ebayname = new global::System.Windows.Forms.TextBox();
			this.kundennr = new global::System.Windows.Forms.TextBox();
			this.jtlbetrag = new global::System.Windows.Forms.TextBox();
			this.rgnr = new global::System.Windows.Forms.TextBox();
			this.label15 = new global::System.Windows.Forms.Label();
			this.label5 = new global::System.Windows.Forms.Label();
			this.label7 = new global::System.Windows.Forms.Label();
			this.label3 = new global::System.Windows.Forms.Label();
			this.label9 = new global::System.Windows.Forms.Label();
			this.label13 = new global::System.Windows.Forms.Label();
			this.label11 = new global::System.Windows.Forms.Label();
			this.label10 = new global::System.Windows.Forms.Label();
			this.tabPage4 = new global::System.Windows.Forms.TabPage();
			this.lvZahlungen = new global::ComponentOwl.BetterListView.BetterListView();
			this.betterListViewColumnHeader17 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader18 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader19 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader20 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader21 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.tabPage5 = new global::System.Windows.Forms.TabPage();
			this.lvKundenkonto = new global::ComponentOwl.BetterListView.BetterListView();
			this.betterListViewColumnHeader25 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader26 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader27 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader28 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader29 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.contextMenuStrip3 = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.zuordnenToolStripMenuItem1 = new global::System.Windows.Forms.ToolStripMenuItem();
			this.tabPage6 = new global::System.Windows.Forms.TabPage();
			this.lvArtikel = new global::ComponentOwl.BetterListView.BetterListView();
			this.betterListViewColumnHeader22 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader23 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader24 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.groupBox3 = new global::System.Windows.Forms.GroupBox();
			this.betterListView1 = new global::ComponentOwl.BetterListView.BetterListView();
			this.betterListViewColumnHeader2 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader6 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader3 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader4 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader15 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader16 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader5 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.contextMenuStrip2 = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.aufhebenToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.skontoermittlungToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.comboBox1 = new global::System.Windows.Forms.ComboBox();
			this.label12 = new global::System.Windows.Forms.Label();
			this.tabControl1 = new global::System.Windows.Forms.TabControl();
			this.tabPage1 = new global::System.Windows.Forms.TabPage();
			this.tabPage2 = new global::System.Windows.Forms.TabPage();
			this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
			this.lvJTL = new global::ComponentOwl.BetterListView.BetterListView();
			this.betterListViewColumnHeader30 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader7 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader8 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader9 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader10 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader11 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader12 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader13 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader14 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.betterListViewColumnHeader1 = new global::ComponentOwl.BetterListView.BetterListViewColumnHeader();
			this.contextMenuStrip1 = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.zuordnenToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.artikelAnzeigenToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.tableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
			this.button2 = new global::System.Windows.Forms.Button();
			this.suche_feld = new global::System.Windows.Forms.TextBox();
			this.panel1 = new global::System.Windows.Forms.Panel();
			this.subtxt = new global::System.Windows.Forms.Label();
			this.headlineText = new global::System.Windows.Forms.Label();
			this.pictureBox1 = new global::System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.lvZahlungen).BeginInit();
			this.tabPage5.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.lvKundenkonto).BeginInit();
			this.contextMenuStrip3.SuspendLayout();
			this.tabPage6.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.lvArtikel).BeginInit();
			this.groupBox3.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.betterListView1).BeginInit();
			this.contextMenuStrip2.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.lvJTL).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panel1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.groupBox1.Controls.Add(this.label19);
			this.groupBox1.Controls.Add(this.tbDifferenz);
			this.groupBox1.Controls.Add(this.tbZugeordnet);
			this.groupBox1.Controls.Add(this.label18);
			this.groupBox1.Controls.Add(this.vzweck);
			this.groupBox1.Controls.Add(this.checkBox1);
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.von);
			this.groupBox1.Controls.Add(this.bbetrag);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new global::System.Drawing.Point(9, 68);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new global::System.Drawing.Size(752, 123);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Kontoauszug";
			this.label19.AutoSize = true;
			this.label19.Location = new global::System.Drawing.Point(582, 23);
			this.label19.Name = "label19";
			this.label19.Size = new global::System.Drawing.Size(49, 13);
			this.label19.TabIndex = 12;
			this.label19.Text = "Differenz";
			this.tbDifferenz.Location = new global::System.Drawing.Point(585, 43);
			this.tbDifferenz.Name = "tbDifferenz";
			this.tbDifferenz.ReadOnly = true;
			this.tbDifferenz.Size = new global::System.Drawing.Size(63, 20);
			this.tbDifferenz.TabIndex = 11;
			this.tbZugeordnet.Location = new global::System.Drawing.Point(510, 43);
			this.tbZugeordnet.Name = "tbZugeordnet";
			this.tbZugeordnet.ReadOnly = true;
			this.tbZugeordnet.Size = new global::System.Drawing.Size(68, 20);
			this.tbZugeordnet.TabIndex = 10;
			this.label18.AutoSize = true;
			this.label18.Location = new global::System.Drawing.Point(507, 23);
			this.label18.Name = "label18";
			this.label18.Size = new global::System.Drawing.Size(62, 13);
			this.label18.TabIndex = 9;
			this.label18.Text = "Zugeordnet";
			this.vzweck.Location = new global::System.Drawing.Point(10, 93);
			this.vzweck.Name = "vzweck";
			this.vzweck.Size = new global::System.Drawing.Size(641, 20);
			this.vzweck.TabIndex = 8;
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new global::System.Drawing.Point(654, 45);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.RightToLeft = global::System.Windows.Forms.RightToLeft.No;
			this.checkBox1.Size = new global::System.Drawing.Size(78, 17);
			this.checkBox1.TabIndex = 0;
			this.checkBox1.Text = "Verbuchen";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new global::System.EventHandler(this.checkBox1_CheckedChanged);
			this.button1.Location = new global::System.Drawing.Point(657, 90);
			this.button1.Name = "button1";
			this.button1.Size = new global::System.Drawing.Size(62, 23);
			this.button1.TabIndex = 2;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new global::System.EventHandler(this.button1_Click);
			this.label4.AutoSize = true;
			this.label4.Location = new global::System.Drawing.Point(426, 23);
			this.label4.Name = "label4";
			this.label4.Size = new global::System.Drawing.Size(38, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Betrag";
			this.label2.AutoSize = true;
			this.label2.Location = new global::System.Drawing.Point(8, 23);
			this.label2.Name = "label2";
			this.label2.Size = new global::System.Drawing.Size(35, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Name";
			this.von.Location = new global::System.Drawing.Point(7, 43);
			this.von.Name = "von";
			this.von.Size = new global::System.Drawing.Size(413, 20);
			this.von.TabIndex = 4;
			this.bbetrag.Location = new global::System.Drawing.Point(426, 43);
			this.bbetrag.Name = "bbetrag";
			this.bbetrag.ReadOnly = true;
			this.bbetrag.Size = new global::System.Drawing.Size(80, 20);
			this.bbetrag.TabIndex = 2;
			this.label1.AutoSize = true;
			this.label1.Location = new global::System.Drawing.Point(7, 72);
			this.label1.Name = "label1";
			this.label1.Size = new global::System.Drawing.Size(103, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Verwendungszweck";
			this.groupBox2.Controls.Add(this.tbMahngebuehr);
			this.groupBox2.Controls.Add(this.lblGebuehr);
			this.groupBox2.Controls.Add(this.tbMahnstufe);
			this.groupBox2.Controls.Add(this.lblMahnstufe);
			this.groupBox2.Controls.Add(this.button3);
			this.groupBox2.Controls.Add(this.tabControl2);
			this.groupBox2.Controls.Add(this.groupBox3);
			this.groupBox2.Controls.Add(this.comboBox1);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Location = new global::System.Drawing.Point(7, 6);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new global::System.Drawing.Size(717, 386);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Bestellung JTL-Wawi";
			this.tbMahngebuehr.Location = new global::System.Drawing.Point(571, 33);
			this.tbMahngebuehr.Name = "tbMahngebuehr";
			this.tbMahngebuehr.Size = new global::System.Drawing.Size(66, 20);
			this.tbMahngebuehr.TabIndex = 37;
			this.tbMahngebuehr.Visible = false;
			this.lblGebuehr.AutoSize = true;
			this.lblGebuehr.Location = new global::System.Drawing.Point(571, 16);
			this.lblGebuehr.Name = "lblGebuehr";
			this.lblGebuehr.Size = new global::System.Drawing.Size(42, 13);
			this.lblGebuehr.TabIndex = 36;
			this.lblGebuehr.Text = "Gebühr";
			this.lblGebuehr.Visible = false;
			this.tbMahnstufe.Location = new global::System.Drawing.Point(443, 33);
			this.tbMahnstufe.Name = "tbMahnstufe";
			this.tbMahnstufe.Size = new global::System.Drawing.Size(124, 20);
			this.tbMahnstufe.TabIndex = 35;
			this.tbMahnstufe.Visible = false;
			this.lblMahnstufe.AutoSize = true;
			this.lblMahnstufe.Location = new global::System.Drawing.Point(443, 16);
			this.lblMahnstufe.Name = "lblMahnstufe";
			this.lblMahnstufe.Size = new global::System.Drawing.Size(57, 13);
			this.lblMahnstufe.TabIndex = 34;
			this.lblMahnstufe.Text = "Mahnstufe";
			this.lblMahnstufe.Visible = false;
			this.button3.Location = new global::System.Drawing.Point(339, 23);
			this.button3.Name = "button3";
			this.button3.Size = new global::System.Drawing.Size(84, 23);
			this.button3.TabIndex = 33;
			this.button3.Text = "Zuordnen";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new global::System.EventHandler(this.button3_Click);
			this.tabControl2.Controls.Add(this.tabPage3);
			this.tabControl2.Controls.Add(this.tabPage4);
			this.tabControl2.Controls.Add(this.tabPage5);
			this.tabControl2.Controls.Add(this.tabPage6);
			this.tabControl2.Location = new global::System.Drawing.Point(9, 50);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new global::System.Drawing.Size(696, 194);
			this.tabControl2.TabIndex = 7;
			this.tabPage3.BackColor = global::System.Drawing.SystemColors.Control;
			this.tabPage3.Controls.Add(this.label8);
			this.tabPage3.Controls.Add(this.label6);
			this.tabPage3.Controls.Add(this.betragoffen);
			this.tabPage3.Controls.Add(this.bestellnr);
			this.tabPage3.Controls.Add(this.ext);
			this.tabPage3.Controls.Add(this.firma);
			this.tabPage3.Controls.Add(this.skonto);
			this.tabPage3.Controls.Add(this.zahlart);
			this.tabPage3.Controls.Add(this.vname);
			this.tabPage3.Controls.Add(this.nname);
			this.tabPage3.Controls.Add(this.ebayname);
			this.tabPage3.Controls.Add(this.kundennr);
			this.tabPage3.Controls.Add(this.jtlbetrag);
			this.tabPage3.Controls.Add(this.rgnr);
			this.tabPage3.Controls.Add(this.label15);
			this.tabPage3.Controls.Add(this.label5);
			this.tabPage3.Controls.Add(this.label7);
			this.tabPage3.Controls.Add(this.label3);
			this.tabPage3.Controls.Add(this.label9);
			this.tabPage3.Controls.Add(this.label13);
			this.tabPage3.Controls.Add(this.label11);
			this.tabPage3.Controls.Add(this.label10);
			this.tabPage3.Location = new global::System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new global::System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new global::System.Drawing.Size(688, 168);
			this.tabPage3.TabIndex = 0;
			this.tabPage3.Text = "Treffer";
			this.label8.AutoSize = true;
			this.label8.Location = new global::System.Drawing.Point(343, 124);
			this.label8.Name = "label8";
			this.label8.Size = new global::System.Drawing.Size(63, 13);
			this.label8.TabIndex = 50;
			this.label8.Text = "Zahlungsart";
			this.label6.AutoSize = true;
			this.label6.Location = new global::System.Drawing.Point(337, 48);
			this.label6.Name = "label6";
			this.label6.Size = new global::System.Drawing.Size(69, 13);
			this.label6.TabIndex = 49;
			this.label6.Text = "ext. BestellNr";
			this.betragoffen.Location = new global::System.Drawing.Point(65, 125);
			this.betragoffen.Name = "betragoffen";
			this.betragoffen.Size = new global::System.Drawing.Size(105, 20);
			this.betragoffen.TabIndex = 44;
			this.bestellnr.Location = new global::System.Drawing.Point(412, 18);
			this.bestellnr.Name = "bestellnr";
			this.bestellnr.Size = new global::System.Drawing.Size(252, 20);
			this.bestellnr.TabIndex = 29;
			this.ext.Location = new global::System.Drawing.Point(412, 45);
			this.ext.Name = "ext";
			this.ext.Size = new global::System.Drawing.Size(252, 20);
			this.ext.TabIndex = 30;
			this.firma.Location = new global::System.Drawing.Point(65, 45);
			this.firma.Name = "firma";
			this.firma.Size = new global::System.Drawing.Size(262, 20);
			this.firma.TabIndex = 31;
			this.skonto.Location = new global::System.Drawing.Point(220, 125);
			this.skonto.Name = "skonto";
			this.skonto.Size = new global::System.Drawing.Size(107, 20);
			this.skonto.TabIndex = 47;
			this.zahlart.Location = new global::System.Drawing.Point(416, 121);
			this.zahlart.Name = "zahlart";
			this.zahlart.Size = new global::System.Drawing.Size(248, 20);
			this.zahlart.TabIndex = 46;
			this.vname.Location = new global::System.Drawing.Point(65, 19);
			this.vname.Name = "vname";
			this.vname.Size = new global::System.Drawing.Size(116, 20);
			this.vname.TabIndex = 34;
			this.nname.Location = new global::System.Drawing.Point(187, 19);
			this.nname.Name = "nname";
			this.nname.Size = new global::System.Drawing.Size(140, 20);
			this.nname.TabIndex = 35;
			this.ebayname.Location = new global::System.Drawing.Point(220, 73);
			this.ebayname.Name = "ebayname";
			this.ebayname.Size = new global::System.Drawing.Size(107, 20);
			this.ebayname.TabIndex = 43;
			this.kundennr.Location = new global::System.Drawing.Point(65, 72);
			this.kundennr.Name = "kundennr";
			this.kundennr.Size = new global::System.Drawing.Size(148, 20);
			this.kundennr.TabIndex = 37;
			this.jtlbetrag.Location = new global::System.Drawing.Point(65, 99);
			this.jtlbetrag.Name = "jtlbetrag";
			this.jtlbetrag.Size = new global::System.Drawing.Size(262, 20);
			this.jtlbetrag.TabIndex = 38;
			this.rgnr.Location = new global::System.Drawing.Point(416, 94);
			this.rgnr.Name = "rgnr";
			this.rgnr.Size = new global::System.Drawing.Size(248, 20);
			this.rgnr.TabIndex = 41;
			this.label15.AutoSize = true;
			this.label15.Location = new global::System.Drawing.Point(176, 128);
			this.label15.Name = "label15";
			this.label15.Size = new global::System.Drawing.Size(41, 13);
			this.label15.TabIndex = 48;
			this.label15.Text = "Skonto";
			this.label5.AutoSize = true;
			this.label5.Location = new global::System.Drawing.Point(357, 22);
			this.label5.Name = "label5";
			this.label5.Size = new global::System.Drawing.Size(49, 13);
			this.label5.TabIndex = 32;
			this.label5.Text = "BestellNr";
			this.label7.AutoSize = true;
			this.label7.Location = new global::System.Drawing.Point(27, 48);
			this.label7.Name = "label7";
			this.label7.Size = new global::System.Drawing.Size(32, 13);
			this.label7.TabIndex = 33;
			this.label7.Text = "Firma";
			this.label3.AutoSize = true;
			this.label3.Location = new global::System.Drawing.Point(26, 128);
			this.label3.Name = "label3";
			this.label3.Size = new global::System.Drawing.Size(33, 13);
			this.label3.TabIndex = 45;
			this.label3.Text = "Offen";
			this.label9.AutoSize = true;
			this.label9.Location = new global::System.Drawing.Point(24, 22);
			this.label9.Name = "label9";
			this.label9.Size = new global::System.Drawing.Size(35, 13);
			this.label9.TabIndex = 36;
			this.label9.Text = "Name";
			this.label13.AutoSize = true;
			this.label13.Location = new global::System.Drawing.Point(337, 97);
			this.label13.Name = "label13";
			this.label13.Size = new global::System.Drawing.Size(73, 13);
			this.label13.TabIndex = 42;
			this.label13.Text = "RechnungsNr";
			this.label11.AutoSize = true;
			this.label11.Location = new global::System.Drawing.Point(21, 101);
			this.label11.Name = "label11";
			this.label11.Size = new global::System.Drawing.Size(38, 13);
			this.label11.TabIndex = 39;
			this.label11.Text = "Betrag";
			this.label10.AutoSize = true;
			this.label10.Location = new global::System.Drawing.Point(4, 75);
			this.label10.Name = "label10";
			this.label10.Size = new global::System.Drawing.Size(55, 13);
			this.label10.TabIndex = 40;
			this.label10.Text = "KundenNr";
			this.tabPage4.BackColor = global::System.Drawing.SystemColors.Control;
			this.tabPage4.Controls.Add(this.lvZahlungen);
			this.tabPage4.Location = new global::System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new global::System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new global::System.Drawing.Size(688, 168);
			this.tabPage4.TabIndex = 1;
			this.tabPage4.Text = "Zahlungseingang";
			this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader17);
			this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader18);
			this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader19);
			this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader20);
			this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader21);
			this.lvZahlungen.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.lvZahlungen.GridLines = global::ComponentOwl.BetterListView.BetterListViewGridLines.Both;
			this.lvZahlungen.Location = new global::System.Drawing.Point(3, 3);
			this.lvZahlungen.Name = "lvZahlungen";
			this.lvZahlungen.Size = new global::System.Drawing.Size(682, 162);
			this.lvZahlungen.TabIndex = 0;
			this.betterListViewColumnHeader17.Name = "betterListViewColumnHeader17";
			this.betterListViewColumnHeader17.Text = "Datum";
			this.betterListViewColumnHeader17.Width = 81;
			this.betterListViewColumnHeader18.Name = "betterListViewColumnHeader18";
			this.betterListViewColumnHeader18.Text = "Zahlungsart";
			this.betterListViewColumnHeader18.Width = 141;
			this.betterListViewColumnHeader19.Name = "betterListViewColumnHeader19";
			this.betterListViewColumnHeader19.Text = "Betrag";
			this.betterListViewColumnHeader19.Width = 67;
			this.betterListViewColumnHeader20.Name = "betterListViewColumnHeader20";
			this.betterListViewColumnHeader20.Text = "Hinweis";
			this.betterListViewColumnHeader20.Width = 262;
			this.betterListViewColumnHeader21.Name = "betterListViewColumnHeader21";
			this.betterListViewColumnHeader21.Text = "TransactionsId";
			this.tabPage5.BackColor = global::System.Drawing.SystemColors.Control;
			this.tabPage5.Controls.Add(this.lvKundenkonto);
			this.tabPage5.Location = new global::System.Drawing.Point(4, 22);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Padding = new global::System.Windows.Forms.Padding(3);
			this.tabPage5.Size = new global::System.Drawing.Size(688, 168);
			this.tabPage5.TabIndex = 2;
			this.tabPage5.Text = "Kundenkonto";
			this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader25);
			this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader26);
			this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader27);
			this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader28);
			this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader29);
			this.lvKundenkonto.ContextMenuStripItems = this.contextMenuStrip3;
			this.lvKundenkonto.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.lvKundenkonto.GridLines = global::ComponentOwl.BetterListView.BetterListViewGridLines.Both;
			this.lvKundenkonto.Location = new global::System.Drawing.Point(3, 3);
			this.lvKundenkonto.Name = "lvKundenkonto";
			this.lvKundenkonto.Size = new global::System.Drawing.Size(682, 162);
			this.lvKundenkonto.TabIndex = 0;
			this.betterListViewColumnHeader25.Name = "betterListViewColumnHeader25";
			this.betterListViewColumnHeader25.Text = "BestellNr";
			this.betterListViewColumnHeader25.Width = 124;
			this.betterListViewColumnHeader26.Name = "betterListViewColumnHeader26";
			this.betterListViewColumnHeader26.Text = "RechnungsNr";
			this.betterListViewColumnHeader27.Name = "betterListViewColumnHeader27";
			this.betterListViewColumnHeader27.Text = "Betrag";
			this.betterListViewColumnHeader28.Name = "betterListViewColumnHeader28";
			this.betterListViewColumnHeader28.Text = "Offen";
			this.betterListViewColumnHeader29.Name = "betterListViewColumnHeader29";
			this.betterListViewColumnHeader29.Text = "Gutschrift";
			this.contextMenuStrip3.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.zuordnenToolStripMenuItem1
			});
			this.contextMenuStrip3.Name = "contextMenuStrip3";
			this.contextMenuStrip3.Size = new global::System.Drawing.Size(127, 26);
			this.zuordnenToolStripMenuItem1.Name = "zuordnenToolStripMenuItem1";
			this.zuordnenToolStripMenuItem1.Size = new global::System.Drawing.Size(126, 22);
			this.zuordnenToolStripMenuItem1.Text = "Zuordnen";
			this.zuordnenToolStripMenuItem1.Click += new global::System.EventHandler(this.zuordnenToolStripMenuItem1_Click);
			this.tabPage6.BackColor = global::System.Drawing.SystemColors.Control;
			this.tabPage6.Controls.Add(this.lvArtikel);
			this.tabPage6.Location = new global::System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Padding = new global::System.Windows.Forms.Padding(3);
			this.tabPage6.Size = new global::System.Drawing.Size(688, 168);
			this.tabPage6.TabIndex = 3;
			this.tabPage6.Text = "Artikel";
			this.lvArtikel.Columns.Add(this.betterListViewColumnHeader22);
			this.lvArtikel.Columns.Add(this.betterListViewColumnHeader23);
			this.lvArtikel.Columns.Add(this.betterListViewColumnHeader24);
			this.lvArtikel.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.lvArtikel.GridLines = global::ComponentOwl.BetterListView.BetterListViewGridLines.Both;
			this.lvArtikel.Location = new global::System.Drawing.Point(3, 3);
			this.lvArtikel.Name = "lvArtikel";
			this.lvArtikel.Size = new global::System.Drawing.Size(682, 162);
			this.lvArtikel.TabIndex = 0;
			this.betterListViewColumnHeader22.Name = "betterListViewColumnHeader22";
			this.betterListViewColumnHeader22.Text = "Name";
			this.betterListViewColumnHeader22.Width = 369;
			this.betterListViewColumnHeader23.Name = "betterListViewColumnHeader23";
			this.betterListViewColumnHeader23.Text = "Anzahl";
			this.betterListViewColumnHeader24.Name = "betterListViewColumnHeader24";
			this.betterListViewColumnHeader24.Text = "Preis";
			this.groupBox3.Controls.Add(this.betterListView1);
			this.groupBox3.Location = new global::System.Drawing.Point(6, 247);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new global::System.Drawing.Size(699, 130);
			this.groupBox3.TabIndex = 32;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Buchungspositionen";
			this.betterListView1.Columns.Add(this.betterListViewColumnHeader2);
			this.betterListView1.Columns.Add(this.betterListViewColumnHeader6);
			this.betterListView1.Columns.Add(this.betterListViewColumnHeader3);
			this.betterListView1.Columns.Add(this.betterListViewColumnHeader4);
			this.betterListView1.Columns.Add(this.betterListViewColumnHeader15);
			this.betterListView1.Columns.Add(this.betterListViewColumnHeader16);
			this.betterListView1.Columns.Add(this.betterListViewColumnHeader5);
			this.betterListView1.ContextMenuStripItems = this.contextMenuStrip2;
			this.betterListView1.GridLines = global::ComponentOwl.BetterListView.BetterListViewGridLines.Both;
			this.betterListView1.LabelEditActivation = global::ComponentOwl.BetterListView.BetterListViewLabelEditActivation.SlowDoubleClickOnFocusedItem;
			this.betterListView1.LabelEditModeSubItems = global::ComponentOwl.BetterListView.BetterListViewLabelEditMode.Default;
			this.betterListView1.Location = new global::System.Drawing.Point(12, 19);
			this.betterListView1.Name = "betterListView1";
			this.betterListView1.Size = new global::System.Drawing.Size(687, 101);
			this.betterListView1.TabIndex = 0;
			this.betterListView1.SelectedIndexChanged += new global::System.EventHandler(this.betterListView1_SelectedIndexChanged);
			this.betterListViewColumnHeader2.Name = "betterListViewColumnHeader2";
			this.betterListViewColumnHeader2.Text = "RechnungsNr";
			this.betterListViewColumnHeader2.Width = 107;
			this.betterListViewColumnHeader6.Name = "betterListViewColumnHeader6";
			this.betterListViewColumnHeader6.Text = "AuftragsNr";
			this.betterListViewColumnHeader6.Width = 91;
			this.betterListViewColumnHeader3.Name = "betterListViewColumnHeader3";
			this.betterListViewColumnHeader3.Text = "Rechnung Offen";
			this.betterListViewColumnHeader3.Width = 94;
			this.betterListViewColumnHeader4.Name = "betterListViewColumnHeader4";
			this.betterListViewColumnHeader4.Text = "Zahlbetrag";
			this.betterListViewColumnHeader4.Width = 70;
			this.betterListViewColumnHeader15.Name = "betterListViewColumnHeader15";
			this.betterListViewColumnHeader15.Text = "Mahn- /Inkassokosten";
			this.betterListViewColumnHeader15.Width = 106;
			this.betterListViewColumnHeader16.Name = "betterListViewColumnHeader16";
			this.betterListViewColumnHeader16.Text = "Überzahlung";
			this.betterListViewColumnHeader16.Width = 87;
			this.betterListViewColumnHeader5.Name = "betterListViewColumnHeader5";
			this.betterListViewColumnHeader5.Text = "Skonto";
			this.contextMenuStrip2.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.aufhebenToolStripMenuItem,
				this.skontoermittlungToolStripMenuItem
			});
			this.contextMenuStrip2.Name = "contextMenuStrip2";
			this.contextMenuStrip2.Size = new global::System.Drawing.Size(168, 48);
			this.contextMenuStrip2.Opening += new global::System.ComponentModel.CancelEventHandler(this.contextMenuStrip2_Opening);
			this.aufhebenToolStripMenuItem.Name = "aufhebenToolStripMenuItem";
			this.aufhebenToolStripMenuItem.Size = new global::System.Drawing.Size(167, 22);
			this.aufhebenToolStripMenuItem.Text = "Aufheben";
			this.aufhebenToolStripMenuItem.Click += new global::System.EventHandler(this.aufhebenToolStripMenuItem_Click);
			this.skontoermittlungToolStripMenuItem.Name = "skontoermittlungToolStripMenuItem";
			this.skontoermittlungToolStripMenuItem.Size = new global::System.Drawing.Size(167, 22);
			this.skontoermittlungToolStripMenuItem.Text = "Skontoermittlung";
			this.skontoermittlungToolStripMenuItem.Click += new global::System.EventHandler(this.skontoermittlungToolStripMenuItem_Click);
			this.comboBox1.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new global::System.Drawing.Point(122, 23);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new global::System.Drawing.Size(208, 21);
			this.comboBox1.TabIndex = 17;
			this.comboBox1.SelectedIndexChanged += new global::System.EventHandler(this.comboBox1_SelectedIndexChanged);
			this.label12.AutoSize = true;
			this.label12.Location = new global::System.Drawing.Point(17, 26);
			this.label12.Name = "label12";
			this.label12.Size = new global::System.Drawing.Size(82, 13);
			this.label12.TabIndex = 16;
			this.label12.Text = "Ähnliche Treffer";
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new global::System.Drawing.Point(9, 197);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new global::System.Drawing.Size(752, 423);
			this.tabControl1.TabIndex = 3;
			this.tabPage1.BackColor = global::System.Drawing.SystemColors.Control;
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Location = new global::System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new global::System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new global::System.Drawing.Size(744, 397);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Zugeordnete Bestellungen";
			this.tabPage2.BackColor = global::System.Drawing.SystemColors.Control;
			this.tabPage2.Controls.Add(this.tableLayoutPanel1);
			this.tabPage2.Location = new global::System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new global::System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new global::System.Drawing.Size(744, 397);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "nach Bestellungen Suchen";
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel1.Controls.Add(this.lvJTL, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new global::System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 35f));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel1.Size = new global::System.Drawing.Size(738, 391);
			this.tableLayoutPanel1.TabIndex = 0;
			this.lvJTL.AllowMultiColumnSorting = false;
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader30);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader7);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader8);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader9);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader10);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader11);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader12);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader13);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader14);
			this.lvJTL.Columns.Add(this.betterListViewColumnHeader1);
			this.lvJTL.ContextMenuStrip = this.contextMenuStrip1;
			this.lvJTL.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.lvJTL.EmptyText = new global::ComponentOwl.BetterListView.BetterListViewEmptyText("Bestellungen werden abgerufen..", new global::System.Drawing.Font("Microsoft Sans Serif", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0), global::System.Drawing.SystemColors.GrayText);
			this.lvJTL.GridLines = global::ComponentOwl.BetterListView.BetterListViewGridLines.Both;
			this.lvJTL.Location = new global::System.Drawing.Point(3, 38);
			this.lvJTL.MultiSelect = false;
			this.lvJTL.Name = "lvJTL";
			this.lvJTL.Size = new global::System.Drawing.Size(732, 350);
			this.lvJTL.TabIndex = 1;
			this.betterListViewColumnHeader30.Name = "betterListViewColumnHeader30";
			this.betterListViewColumnHeader30.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader30.Text = "Datum";
			this.betterListViewColumnHeader30.Width = 53;
			this.betterListViewColumnHeader7.Name = "betterListViewColumnHeader7";
			this.betterListViewColumnHeader7.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader7.Text = "RechnungsNr";
			this.betterListViewColumnHeader7.Width = 79;
			this.betterListViewColumnHeader8.Name = "betterListViewColumnHeader8";
			this.betterListViewColumnHeader8.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader8.Text = "BestellNr";
			this.betterListViewColumnHeader8.Width = 61;
			this.betterListViewColumnHeader9.Name = "betterListViewColumnHeader9";
			this.betterListViewColumnHeader9.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader9.Text = "ext BestellNr";
			this.betterListViewColumnHeader9.Width = 100;
			this.betterListViewColumnHeader10.Name = "betterListViewColumnHeader10";
			this.betterListViewColumnHeader10.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader10.Text = "Firma";
			this.betterListViewColumnHeader10.Width = 56;
			this.betterListViewColumnHeader11.Name = "betterListViewColumnHeader11";
			this.betterListViewColumnHeader11.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader11.Text = "Vorname";
			this.betterListViewColumnHeader11.Width = 100;
			this.betterListViewColumnHeader12.Name = "betterListViewColumnHeader12";
			this.betterListViewColumnHeader12.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader12.Text = "Name";
			this.betterListViewColumnHeader12.Width = 90;
			this.betterListViewColumnHeader13.Name = "betterListViewColumnHeader13";
			this.betterListViewColumnHeader13.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader13.Text = "KundenNr";
			this.betterListViewColumnHeader13.Width = 77;
			this.betterListViewColumnHeader14.Name = "betterListViewColumnHeader14";
			this.betterListViewColumnHeader14.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader14.Text = "Offen";
			this.betterListViewColumnHeader14.Width = 64;
			this.betterListViewColumnHeader1.Name = "betterListViewColumnHeader1";
			this.betterListViewColumnHeader1.Style = global::ComponentOwl.BetterListView.BetterListViewColumnHeaderStyle.Nominal;
			this.betterListViewColumnHeader1.Text = "EbayName";
			this.contextMenuStrip1.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.zuordnenToolStripMenuItem,
				this.artikelAnzeigenToolStripMenuItem
			});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new global::System.Drawing.Size(159, 48);
			this.zuordnenToolStripMenuItem.Name = "zuordnenToolStripMenuItem";
			this.zuordnenToolStripMenuItem.Size = new global::System.Drawing.Size(158, 22);
			this.zuordnenToolStripMenuItem.Text = "Zuordnen";
			this.zuordnenToolStripMenuItem.Click += new global::System.EventHandler(this.zuordnenToolStripMenuItem_Click);
			this.artikelAnzeigenToolStripMenuItem.Name = "artikelAnzeigenToolStripMenuItem";
			this.artikelAnzeigenToolStripMenuItem.Size = new global::System.Drawing.Size(158, 22);
			this.artikelAnzeigenToolStripMenuItem.Text = "Artikel anzeigen";
			this.artikelAnzeigenToolStripMenuItem.Click += new global::System.EventHandler(this.artikelAnzeigenToolStripMenuItem_Click);
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 84f));
			this.tableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 20f));
			this.tableLayoutPanel2.Controls.Add(this.button2, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.suche_feld, 0, 0);
			this.tableLayoutPanel2.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new global::System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel2.Size = new global::System.Drawing.Size(732, 29);
			this.tableLayoutPanel2.TabIndex = 2;
			this.button2.Location = new global::System.Drawing.Point(651, 3);
			this.button2.Name = "button2";
			this.button2.Size = new global::System.Drawing.Size(75, 23);
			this.button2.TabIndex = 0;
			this.button2.Text = "Suchen";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new global::System.EventHandler(this.button2_Click_1);
			this.suche_feld.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.suche_feld.Location = new global::System.Drawing.Point(3, 3);
			this.suche_feld.Name = "suche_feld";
			this.suche_feld.Size = new global::System.Drawing.Size(642, 20);
			this.suche_feld.TabIndex = 1;
			this.panel1.BackColor = global::System.Drawing.Color.White;
			this.panel1.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.subtxt);
			this.panel1.Controls.Add(this.headlineText);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new global::System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new global::System.Drawing.Size(770, 62);
			this.panel1.TabIndex = 6;
			this.panel1.Paint += new global::System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			this.subtxt.AutoSize = true;
			this.subtxt.Location = new global::System.Drawing.Point(60, 27);
			this.subtxt.Name = "subtxt";
			this.subtxt.Size = new global::System.Drawing.Size(233, 13);
			this.subtxt.TabIndex = 4;
			this.subtxt.Text = "Manuelle Korrektur/Zuordnung zu ihrem Umsatz";
			this.headlineText.AutoSize = true;
			this.headlineText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 11f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
			this.headlineText.ForeColor = global::System.Drawing.Color.Maroon;
			this.headlineText.Location = new global::System.Drawing.Point(59, 7);
			this.headlineText.Name = "headlineText";
			this.headlineText.Size = new global::System.Drawing.Size(247, 18);
			this.headlineText.TabIndex = 3;
			this.headlineText.Text = "Detailansicht - Zahlungseingang";
			this.pictureBox1.Image = ((global::System.Drawing.Image)resources.GetObject("pictureBox1.Image"));
			this.pictureBox1.Location = new global::System.Drawing.Point(8, 6);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new global::System.Drawing.Size(47, 35);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(770, 624);
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.groupBox1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((global::System.Drawing.Icon)resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "mibelixDetail";
			this.Text = "Detailansicht";
			base.Load += new global::System.EventHandler(this.mibelixDetail_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabControl2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.lvZahlungen).EndInit();
			this.tabPage5.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.lvKundenkonto).EndInit();
			this.contextMenuStrip3.ResumeLayout(false);
			this.tabPage6.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.lvArtikel).EndInit();
			this.groupBox3.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.betterListView1).EndInit();
			this.contextMenuStrip2.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.lvJTL).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
		}

		private global::System.ComponentModel.IContainer components = null;

		private global::System.Windows.Forms.GroupBox groupBox1;

		private global::System.Windows.Forms.GroupBox groupBox2;

		private global::System.Windows.Forms.Button button1;

		private global::System.Windows.Forms.Label label4;

		private global::System.Windows.Forms.Label label2;

		private global::System.Windows.Forms.TextBox von;

		private global::System.Windows.Forms.TextBox bbetrag;

		private global::System.Windows.Forms.Label label1;

		private global::System.Windows.Forms.CheckBox checkBox1;

		private global::System.Windows.Forms.ComboBox comboBox1;

		private global::System.Windows.Forms.Label label12;

		private global::System.Windows.Forms.TabControl tabControl1;

		private global::System.Windows.Forms.TabPage tabPage1;

		private global::System.Windows.Forms.TabPage tabPage2;

		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		private global::ComponentOwl.BetterListView.BetterListView lvJTL;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader7;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader8;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader9;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader10;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader11;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader12;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader13;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader14;

		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

		private global::System.Windows.Forms.Button button2;

		private global::System.Windows.Forms.TextBox suche_feld;

		private global::System.Windows.Forms.ContextMenuStrip contextMenuStrip1;

		private global::System.Windows.Forms.ToolStripMenuItem zuordnenToolStripMenuItem;

		private global::System.Windows.Forms.ToolStripMenuItem artikelAnzeigenToolStripMenuItem;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader1;

		private global::System.Windows.Forms.Panel panel1;

		private global::System.Windows.Forms.Label subtxt;

		private global::System.Windows.Forms.Label headlineText;

		private global::System.Windows.Forms.PictureBox pictureBox1;

		private global::System.Windows.Forms.TextBox vzweck;

		private global::System.Windows.Forms.GroupBox groupBox3;

		private global::ComponentOwl.BetterListView.BetterListView betterListView1;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader2;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader3;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader4;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader6;

		private global::System.Windows.Forms.Button button3;

		private global::System.Windows.Forms.ContextMenuStrip contextMenuStrip2;

		private global::System.Windows.Forms.ToolStripMenuItem aufhebenToolStripMenuItem;

		private global::System.Windows.Forms.TextBox tbZugeordnet;

		private global::System.Windows.Forms.Label label18;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader15;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader16;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader5;

		private global::System.Windows.Forms.Label label19;

		private global::System.Windows.Forms.TextBox tbDifferenz;

		private global::ComponentOwl.BetterListView.BetterListView lvZahlungen;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader17;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader18;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader19;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader20;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader21;

		private global::System.Windows.Forms.TabControl tabControl2;

		private global::System.Windows.Forms.TabPage tabPage3;

		private global::System.Windows.Forms.Label label8;

		private global::System.Windows.Forms.Label label6;

		private global::System.Windows.Forms.TextBox betragoffen;

		private global::System.Windows.Forms.TextBox bestellnr;

		private global::System.Windows.Forms.TextBox ext;

		private global::System.Windows.Forms.TextBox firma;

		private global::System.Windows.Forms.TextBox skonto;

		private global::System.Windows.Forms.TextBox zahlart;

		private global::System.Windows.Forms.TextBox vname;

		private global::System.Windows.Forms.TextBox nname;

		private global::System.Windows.Forms.TextBox ebayname;

		private global::System.Windows.Forms.TextBox kundennr;

		private global::System.Windows.Forms.TextBox jtlbetrag;

		private global::System.Windows.Forms.TextBox rgnr;

		private global::System.Windows.Forms.Label label15;

		private global::System.Windows.Forms.Label label5;

		private global::System.Windows.Forms.Label label7;

		private global::System.Windows.Forms.Label label3;

		private global::System.Windows.Forms.Label label9;

		private global::System.Windows.Forms.Label label13;

		private global::System.Windows.Forms.Label label11;

		private global::System.Windows.Forms.Label label10;

		private global::System.Windows.Forms.TabPage tabPage4;

		private global::System.Windows.Forms.TabPage tabPage5;

		private global::System.Windows.Forms.TabPage tabPage6;

		private global::ComponentOwl.BetterListView.BetterListView lvKundenkonto;

		private global::ComponentOwl.BetterListView.BetterListView lvArtikel;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader22;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader23;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader24;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader25;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader26;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader27;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader28;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader29;

		private global::System.Windows.Forms.ContextMenuStrip contextMenuStrip3;

		private global::System.Windows.Forms.ToolStripMenuItem zuordnenToolStripMenuItem1;

		private global::System.Windows.Forms.TextBox tbMahngebuehr;

		private global::System.Windows.Forms.Label lblGebuehr;

		private global::System.Windows.Forms.TextBox tbMahnstufe;

		private global::System.Windows.Forms.Label lblMahnstufe;

		private global::ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader30;

		private global::System.Windows.Forms.ToolStripMenuItem skontoermittlungToolStripMenuItem;
	}
}
