namespace NorbeDex
{
    partial class frmMain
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.timerAbruf = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.panelTabUebersicht = new System.Windows.Forms.Panel();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.panelKonten = new System.Windows.Forms.Panel();
            this.lblDetails = new System.Windows.Forms.LinkLabel();
            this.picAktualisiere = new System.Windows.Forms.PictureBox();
            this.grdKonten = new System.Windows.Forms.DataGridView();
            this.KtoKonto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.KtoSaldo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grdUms = new System.Windows.Forms.DataGridView();
            this.UmsDatum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UmsText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UmsBetrag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UmsSaldo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelTabKontenOld = new System.Windows.Forms.Panel();
            this.lblKontoWahl = new System.Windows.Forms.Label();
            this.lblKontoHinweis = new System.Windows.Forms.Label();
            this.txtLimitMin = new System.Windows.Forms.TextBox();
            this.chkLimitMax = new System.Windows.Forms.CheckBox();
            this.chkLimitMin = new System.Windows.Forms.CheckBox();
            this.txtLimitMax = new System.Windows.Forms.TextBox();
            this.chkKontoSichtbar = new System.Windows.Forms.CheckBox();
            this.cboKonto = new System.Windows.Forms.ComboBox();
            this.panelTabOptionen = new System.Windows.Forms.Panel();
            this.lblAbrufZeit = new System.Windows.Forms.Label();
            this.numericAbrufZeit = new System.Windows.Forms.NumericUpDown();
            this.lblMinuten = new System.Windows.Forms.Label();
            this.chkFadeText = new System.Windows.Forms.CheckBox();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.lblKonten = new System.Windows.Forms.Label();
            this.lblOptionen = new System.Windows.Forms.Label();
            this.lblAnzeige = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.picTabKonten = new System.Windows.Forms.PictureBox();
            this.picTabUebersicht = new System.Windows.Forms.PictureBox();
            this.picTabOptionen = new System.Windows.Forms.PictureBox();
            this.timerResize = new System.Windows.Forms.Timer(this.components);
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            this.imageListRefresh = new System.Windows.Forms.ImageList(this.components);
            this.panelTabKonten = new System.Windows.Forms.Panel();
            this.lblKontenWahl = new System.Windows.Forms.Label();
            this.lstKonten = new System.Windows.Forms.CheckedListBox();
            this.panelTabUebersicht.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.panelKonten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAktualisiere)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdKonten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdUms)).BeginInit();
            this.panelTabKontenOld.SuspendLayout();
            this.panelTabOptionen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericAbrufZeit)).BeginInit();
            this.panelToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTabKonten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTabUebersicht)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTabOptionen)).BeginInit();
            this.panelTabKonten.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerAbruf
            // 
            this.timerAbruf.Interval = 1000;
            this.timerAbruf.Tick += new System.EventHandler(this.timerAbruf_Tick);
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipText = "MIBELIX-Ticker läuft im Windows-Tray weiter.";
            this.notifyIcon.BalloonTipTitle = "MIBELIX-Ticker";
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "MIBELIX-Ticker";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // panelTabUebersicht
            // 
            this.panelTabUebersicht.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panelTabUebersicht.Controls.Add(this.splitMain);
            this.panelTabUebersicht.Location = new System.Drawing.Point(4, 108);
            this.panelTabUebersicht.Name = "panelTabUebersicht";
            this.panelTabUebersicht.Size = new System.Drawing.Size(348, 330);
            this.panelTabUebersicht.TabIndex = 19;
            // 
            // splitMain
            // 
            this.splitMain.BackColor = System.Drawing.Color.Gray;
            this.splitMain.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.panelKonten);
            this.splitMain.Panel1.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.grdUms);
            this.splitMain.Panel2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.splitMain.Panel2MinSize = 5;
            this.splitMain.Size = new System.Drawing.Size(348, 276);
            this.splitMain.SplitterDistance = 138;
            this.splitMain.TabIndex = 4;
            // 
            // panelKonten
            // 
            this.panelKonten.Controls.Add(this.lblDetails);
            this.panelKonten.Controls.Add(this.picAktualisiere);
            this.panelKonten.Controls.Add(this.grdKonten);
            this.panelKonten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelKonten.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelKonten.Location = new System.Drawing.Point(0, 0);
            this.panelKonten.Name = "panelKonten";
            this.panelKonten.Size = new System.Drawing.Size(348, 138);
            this.panelKonten.TabIndex = 0;
            this.panelKonten.Resize += new System.EventHandler(this.panelKonten_Resize);
            // 
            // lblDetails
            // 
            this.lblDetails.AutoSize = true;
            this.lblDetails.Location = new System.Drawing.Point(0, 122);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(48, 16);
            this.lblDetails.TabIndex = 9;
            this.lblDetails.TabStop = true;
            this.lblDetails.Text = "Details";
            this.lblDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDetails_LinkClicked);
            // 
            // picAktualisiere
            // 
            this.picAktualisiere.Location = new System.Drawing.Point(308, 114);
            this.picAktualisiere.Name = "picAktualisiere";
            this.picAktualisiere.Size = new System.Drawing.Size(32, 32);
            this.picAktualisiere.TabIndex = 8;
            this.picAktualisiere.TabStop = false;
            this.picAktualisiere.Click += new System.EventHandler(this.picAktualisiere_Click);
            this.picAktualisiere.MouseEnter += new System.EventHandler(this.picAktualisiere_MouseEnter);
            this.picAktualisiere.MouseLeave += new System.EventHandler(this.picAktualisiere_MouseLeave);
            // 
            // grdKonten
            // 
            this.grdKonten.AllowUserToAddRows = false;
            this.grdKonten.AllowUserToDeleteRows = false;
            this.grdKonten.AllowUserToResizeRows = false;
            this.grdKonten.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdKonten.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.grdKonten.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdKonten.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.grdKonten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdKonten.ColumnHeadersVisible = false;
            this.grdKonten.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.KtoKonto,
            this.KtoSaldo});
            this.grdKonten.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdKonten.Location = new System.Drawing.Point(0, 0);
            this.grdKonten.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grdKonten.MultiSelect = false;
            this.grdKonten.Name = "grdKonten";
            this.grdKonten.RowHeadersVisible = false;
            this.grdKonten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdKonten.Size = new System.Drawing.Size(281, 117);
            this.grdKonten.TabIndex = 2;
            this.grdKonten.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdKonten_CellMouseEnter);
            this.grdKonten.MouseLeave += new System.EventHandler(this.grdKonten_MouseLeave);
            // 
            // KtoKonto
            // 
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KtoKonto.DefaultCellStyle = dataGridViewCellStyle1;
            this.KtoKonto.HeaderText = "Konto";
            this.KtoKonto.Name = "KtoKonto";
            // 
            // KtoSaldo
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KtoSaldo.DefaultCellStyle = dataGridViewCellStyle2;
            this.KtoSaldo.HeaderText = "Saldo";
            this.KtoSaldo.Name = "KtoSaldo";
            // 
            // grdUms
            // 
            this.grdUms.AllowUserToAddRows = false;
            this.grdUms.AllowUserToDeleteRows = false;
            this.grdUms.AllowUserToResizeRows = false;
            this.grdUms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdUms.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdUms.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.grdUms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdUms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UmsDatum,
            this.UmsText,
            this.UmsBetrag,
            this.UmsSaldo});
            this.grdUms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdUms.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdUms.Location = new System.Drawing.Point(0, 0);
            this.grdUms.Margin = new System.Windows.Forms.Padding(3, 4, 6, 4);
            this.grdUms.MultiSelect = false;
            this.grdUms.Name = "grdUms";
            this.grdUms.ReadOnly = true;
            this.grdUms.RowHeadersVisible = false;
            this.grdUms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdUms.Size = new System.Drawing.Size(348, 134);
            this.grdUms.TabIndex = 2;
            this.grdUms.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdUms_CellContentClick);
            this.grdUms.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdUms_CellMouseEnter);
            this.grdUms.SelectionChanged += new System.EventHandler(this.grdUms_SelectionChanged);
            this.grdUms.MouseLeave += new System.EventHandler(this.grdUms_MouseLeave);
            // 
            // UmsDatum
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.UmsDatum.DefaultCellStyle = dataGridViewCellStyle3;
            this.UmsDatum.HeaderText = "Datum";
            this.UmsDatum.Name = "UmsDatum";
            this.UmsDatum.ReadOnly = true;
            // 
            // UmsText
            // 
            this.UmsText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.UmsText.DefaultCellStyle = dataGridViewCellStyle4;
            this.UmsText.HeaderText = "Text";
            this.UmsText.Name = "UmsText";
            this.UmsText.ReadOnly = true;
            this.UmsText.Width = 57;
            // 
            // UmsBetrag
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.UmsBetrag.DefaultCellStyle = dataGridViewCellStyle5;
            this.UmsBetrag.HeaderText = "Betrag";
            this.UmsBetrag.Name = "UmsBetrag";
            this.UmsBetrag.ReadOnly = true;
            // 
            // UmsSaldo
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.UmsSaldo.DefaultCellStyle = dataGridViewCellStyle6;
            this.UmsSaldo.HeaderText = "Saldo";
            this.UmsSaldo.Name = "UmsSaldo";
            this.UmsSaldo.ReadOnly = true;
            // 
            // panelTabKontenOld
            // 
            this.panelTabKontenOld.AutoScroll = true;
            this.panelTabKontenOld.Controls.Add(this.lblKontoWahl);
            this.panelTabKontenOld.Controls.Add(this.lblKontoHinweis);
            this.panelTabKontenOld.Controls.Add(this.txtLimitMin);
            this.panelTabKontenOld.Controls.Add(this.chkLimitMax);
            this.panelTabKontenOld.Controls.Add(this.chkLimitMin);
            this.panelTabKontenOld.Controls.Add(this.txtLimitMax);
            this.panelTabKontenOld.Controls.Add(this.chkKontoSichtbar);
            this.panelTabKontenOld.Controls.Add(this.cboKonto);
            this.panelTabKontenOld.Location = new System.Drawing.Point(7, 423);
            this.panelTabKontenOld.Margin = new System.Windows.Forms.Padding(30);
            this.panelTabKontenOld.Name = "panelTabKontenOld";
            this.panelTabKontenOld.Size = new System.Drawing.Size(388, 177);
            this.panelTabKontenOld.TabIndex = 25;
            this.panelTabKontenOld.Visible = false;
            // 
            // lblKontoWahl
            // 
            this.lblKontoWahl.AutoSize = true;
            this.lblKontoWahl.Location = new System.Drawing.Point(3, 6);
            this.lblKontoWahl.Name = "lblKontoWahl";
            this.lblKontoWahl.Size = new System.Drawing.Size(138, 16);
            this.lblKontoWahl.TabIndex = 52;
            this.lblKontoWahl.Text = "Wählen Sie das Konto";
            // 
            // lblKontoHinweis
            // 
            this.lblKontoHinweis.AutoSize = true;
            this.lblKontoHinweis.Location = new System.Drawing.Point(3, 33);
            this.lblKontoHinweis.Name = "lblKontoHinweis";
            this.lblKontoHinweis.Size = new System.Drawing.Size(42, 16);
            this.lblKontoHinweis.TabIndex = 51;
            this.lblKontoHinweis.Text = "Konto";
            // 
            // txtLimitMin
            // 
            this.txtLimitMin.Location = new System.Drawing.Point(212, 78);
            this.txtLimitMin.Name = "txtLimitMin";
            this.txtLimitMin.Size = new System.Drawing.Size(103, 22);
            this.txtLimitMin.TabIndex = 50;
            this.txtLimitMin.Visible = false;
            // 
            // chkLimitMax
            // 
            this.chkLimitMax.AutoSize = true;
            this.chkLimitMax.Location = new System.Drawing.Point(6, 106);
            this.chkLimitMax.Name = "chkLimitMax";
            this.chkLimitMax.Size = new System.Drawing.Size(207, 20);
            this.chkLimitMax.TabIndex = 49;
            this.chkLimitMax.Text = "Warnen, wenn Saldo über EUR";
            this.chkLimitMax.UseVisualStyleBackColor = true;
            this.chkLimitMax.Visible = false;
            // 
            // chkLimitMin
            // 
            this.chkLimitMin.AutoSize = true;
            this.chkLimitMin.Location = new System.Drawing.Point(6, 80);
            this.chkLimitMin.Name = "chkLimitMin";
            this.chkLimitMin.Size = new System.Drawing.Size(211, 20);
            this.chkLimitMin.TabIndex = 48;
            this.chkLimitMin.Text = "Warnen, wenn Saldo unter EUR";
            this.chkLimitMin.UseVisualStyleBackColor = true;
            this.chkLimitMin.Visible = false;
            // 
            // txtLimitMax
            // 
            this.txtLimitMax.Location = new System.Drawing.Point(212, 104);
            this.txtLimitMax.Name = "txtLimitMax";
            this.txtLimitMax.Size = new System.Drawing.Size(103, 22);
            this.txtLimitMax.TabIndex = 47;
            this.txtLimitMax.Visible = false;
            // 
            // chkKontoSichtbar
            // 
            this.chkKontoSichtbar.AutoSize = true;
            this.chkKontoSichtbar.Location = new System.Drawing.Point(6, 64);
            this.chkKontoSichtbar.Name = "chkKontoSichtbar";
            this.chkKontoSichtbar.Size = new System.Drawing.Size(261, 20);
            this.chkKontoSichtbar.TabIndex = 46;
            this.chkKontoSichtbar.Text = "Konto in Übersicht anzeigen und abrufen";
            this.chkKontoSichtbar.UseVisualStyleBackColor = true;
            this.chkKontoSichtbar.CheckedChanged += new System.EventHandler(this.chkKontoSichtbar_CheckedChanged);
            // 
            // cboKonto
            // 
            this.cboKonto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboKonto.FormattingEnabled = true;
            this.cboKonto.Location = new System.Drawing.Point(147, 1);
            this.cboKonto.Name = "cboKonto";
            this.cboKonto.Size = new System.Drawing.Size(161, 24);
            this.cboKonto.TabIndex = 32;
            this.cboKonto.SelectedIndexChanged += new System.EventHandler(this.cboKonto_SelectedIndexChanged);
            // 
            // panelTabOptionen
            // 
            this.panelTabOptionen.Controls.Add(this.numericAbrufZeit);
            this.panelTabOptionen.Controls.Add(this.lblMinuten);
            this.panelTabOptionen.Controls.Add(this.chkFadeText);
            this.panelTabOptionen.Controls.Add(this.lblAbrufZeit);
            this.panelTabOptionen.Location = new System.Drawing.Point(24, 108);
            this.panelTabOptionen.Name = "panelTabOptionen";
            this.panelTabOptionen.Size = new System.Drawing.Size(328, 127);
            this.panelTabOptionen.TabIndex = 27;
            this.panelTabOptionen.Visible = false;
            // 
            // numericAbrufZeit
            // 
            this.numericAbrufZeit.Location = new System.Drawing.Point(6, 35);
            this.numericAbrufZeit.Maximum = new decimal(new int[] {
            900,
            0,
            0,
            0});
            this.numericAbrufZeit.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericAbrufZeit.Name = "numericAbrufZeit";
            this.numericAbrufZeit.Size = new System.Drawing.Size(44, 22);
            this.numericAbrufZeit.TabIndex = 26;
            this.numericAbrufZeit.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericAbrufZeit.ValueChanged += new System.EventHandler(this.numericAbrufZeit_ValueChanged);
            // 
            // lblMinuten
            // 
            this.lblMinuten.AutoSize = true;
            this.lblMinuten.Location = new System.Drawing.Point(56, 37);
            this.lblMinuten.Name = "lblMinuten";
            this.lblMinuten.Size = new System.Drawing.Size(54, 16);
            this.lblMinuten.TabIndex = 25;
            this.lblMinuten.Text = "Minuten";
            // 
            // chkFadeText
            // 
            this.chkFadeText.AutoSize = true;
            this.chkFadeText.Location = new System.Drawing.Point(6, 73);
            this.chkFadeText.Name = "chkFadeText";
            this.chkFadeText.Size = new System.Drawing.Size(313, 20);
            this.chkFadeText.TabIndex = 19;
            this.chkFadeText.Text = "Beträge ausblenden, wenn Mauszeiger außerhalb";
            this.chkFadeText.UseVisualStyleBackColor = true;
            // 
            // lblAbrufZeit
            // 
            this.lblAbrufZeit.AutoSize = true;
            this.lblAbrufZeit.Location = new System.Drawing.Point(3, 11);
            this.lblAbrufZeit.Name = "lblAbrufZeit";
            this.lblAbrufZeit.Size = new System.Drawing.Size(197, 16);
            this.lblAbrufZeit.TabIndex = 16;
            this.lblAbrufZeit.Text = "Automatische Aktualisierung alle";
            // 
            // panelToolbar
            // 
            this.panelToolbar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(6)))), ((int)(((byte)(180)))), ((int)(((byte)(200)))));
            this.panelToolbar.Controls.Add(this.lblKonten);
            this.panelToolbar.Controls.Add(this.lblOptionen);
            this.panelToolbar.Controls.Add(this.lblAnzeige);
            this.panelToolbar.Controls.Add(this.lblHeader);
            this.panelToolbar.Controls.Add(this.picTabKonten);
            this.panelToolbar.Controls.Add(this.picTabUebersicht);
            this.panelToolbar.Controls.Add(this.picTabOptionen);
            this.panelToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelToolbar.Name = "panelToolbar";
            this.panelToolbar.Size = new System.Drawing.Size(542, 98);
            this.panelToolbar.TabIndex = 23;
            // 
            // lblKonten
            // 
            this.lblKonten.AutoSize = true;
            this.lblKonten.BackColor = System.Drawing.Color.Transparent;
            this.lblKonten.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKonten.Location = new System.Drawing.Point(264, 42);
            this.lblKonten.Name = "lblKonten";
            this.lblKonten.Size = new System.Drawing.Size(41, 14);
            this.lblKonten.TabIndex = 37;
            this.lblKonten.Text = "Konten";
            // 
            // lblOptionen
            // 
            this.lblOptionen.AutoSize = true;
            this.lblOptionen.BackColor = System.Drawing.Color.Transparent;
            this.lblOptionen.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOptionen.Location = new System.Drawing.Point(322, 42);
            this.lblOptionen.Name = "lblOptionen";
            this.lblOptionen.Size = new System.Drawing.Size(50, 14);
            this.lblOptionen.TabIndex = 36;
            this.lblOptionen.Text = "Optionen";
            // 
            // lblAnzeige
            // 
            this.lblAnzeige.AutoSize = true;
            this.lblAnzeige.BackColor = System.Drawing.Color.Transparent;
            this.lblAnzeige.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAnzeige.Location = new System.Drawing.Point(200, 42);
            this.lblAnzeige.Name = "lblAnzeige";
            this.lblAnzeige.Size = new System.Drawing.Size(47, 14);
            this.lblAnzeige.TabIndex = 35;
            this.lblAnzeige.Text = "Anzeige";
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(1, 74);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(116, 16);
            this.lblHeader.TabIndex = 34;
            this.lblHeader.Text = "Konten-Übersicht";
            // 
            // picTabKonten
            // 
            this.picTabKonten.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picTabKonten.Location = new System.Drawing.Point(60, 0);
            this.picTabKonten.Name = "picTabKonten";
            this.picTabKonten.Size = new System.Drawing.Size(60, 64);
            this.picTabKonten.TabIndex = 24;
            this.picTabKonten.TabStop = false;
            this.picTabKonten.Click += new System.EventHandler(this.picTabKonten_Click);
            this.picTabKonten.MouseEnter += new System.EventHandler(this.picTabKonten_MouseEnter);
            this.picTabKonten.MouseLeave += new System.EventHandler(this.picTabKonten_MouseLeave);
            // 
            // picTabUebersicht
            // 
            this.picTabUebersicht.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picTabUebersicht.ImageLocation = "";
            this.picTabUebersicht.Location = new System.Drawing.Point(0, 0);
            this.picTabUebersicht.Name = "picTabUebersicht";
            this.picTabUebersicht.Size = new System.Drawing.Size(60, 64);
            this.picTabUebersicht.TabIndex = 23;
            this.picTabUebersicht.TabStop = false;
            this.picTabUebersicht.Click += new System.EventHandler(this.picTabUebersicht_Click);
            this.picTabUebersicht.MouseEnter += new System.EventHandler(this.picTabUebersicht_MouseEnter);
            this.picTabUebersicht.MouseLeave += new System.EventHandler(this.picTabUebersicht_MouseLeave);
            // 
            // picTabOptionen
            // 
            this.picTabOptionen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picTabOptionen.Location = new System.Drawing.Point(120, 0);
            this.picTabOptionen.Name = "picTabOptionen";
            this.picTabOptionen.Size = new System.Drawing.Size(60, 64);
            this.picTabOptionen.TabIndex = 25;
            this.picTabOptionen.TabStop = false;
            this.picTabOptionen.Click += new System.EventHandler(this.picTabOptionen_Click);
            this.picTabOptionen.MouseEnter += new System.EventHandler(this.picTabOptionen_MouseEnter);
            this.picTabOptionen.MouseLeave += new System.EventHandler(this.picTabOptionen_MouseLeave);
            // 
            // timerResize
            // 
            this.timerResize.Interval = 8;
            this.timerResize.Tick += new System.EventHandler(this.timerResize_Tick);
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName(0, "Anzeige.png");
            this.imageListToolbar.Images.SetKeyName(1, "Anzeige_mouseover.png");
            this.imageListToolbar.Images.SetKeyName(2, "Konten.png");
            this.imageListToolbar.Images.SetKeyName(3, "Konten_mouseover.png");
            this.imageListToolbar.Images.SetKeyName(4, "Optionen.png");
            this.imageListToolbar.Images.SetKeyName(5, "Optionen_mouseover.png");
            // 
            // imageListRefresh
            // 
            this.imageListRefresh.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRefresh.ImageStream")));
            this.imageListRefresh.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRefresh.Images.SetKeyName(0, "Reload.png");
            this.imageListRefresh.Images.SetKeyName(1, "Reload_mouse.png");
            // 
            // panelTabKonten
            // 
            this.panelTabKonten.Controls.Add(this.lblKontenWahl);
            this.panelTabKonten.Controls.Add(this.lstKonten);
            this.panelTabKonten.Location = new System.Drawing.Point(120, 292);
            this.panelTabKonten.Name = "panelTabKonten";
            this.panelTabKonten.Size = new System.Drawing.Size(306, 215);
            this.panelTabKonten.TabIndex = 28;
            // 
            // lblKontenWahl
            // 
            this.lblKontenWahl.Location = new System.Drawing.Point(7, 6);
            this.lblKontenWahl.Name = "lblKontenWahl";
            this.lblKontenWahl.Size = new System.Drawing.Size(232, 32);
            this.lblKontenWahl.TabIndex = 53;
            this.lblKontenWahl.Text = "Wählen Sie die Konten, die angezeigt und abgerufen werden:";
            // 
            // lstKonten
            // 
            this.lstKonten.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstKonten.CheckOnClick = true;
            this.lstKonten.FormattingEnabled = true;
            this.lstKonten.Location = new System.Drawing.Point(10, 48);
            this.lstKonten.Name = "lstKonten";
            this.lstKonten.Size = new System.Drawing.Size(229, 153);
            this.lstKonten.TabIndex = 0;
            this.lstKonten.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstKonten_ItemCheck);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.ClientSize = new System.Drawing.Size(434, 562);
            this.Controls.Add(this.panelTabKonten);
            this.Controls.Add(this.panelTabUebersicht);
            this.Controls.Add(this.panelToolbar);
            this.Controls.Add(this.panelTabKontenOld);
            this.Controls.Add(this.panelTabOptionen);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(450, 600);
            this.MinimumSize = new System.Drawing.Size(280, 220);
            this.Name = "frmMain";
            this.Text = "BanCo-Ticker";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.panelTabUebersicht.ResumeLayout(false);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.panelKonten.ResumeLayout(false);
            this.panelKonten.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAktualisiere)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdKonten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdUms)).EndInit();
            this.panelTabKontenOld.ResumeLayout(false);
            this.panelTabKontenOld.PerformLayout();
            this.panelTabOptionen.ResumeLayout(false);
            this.panelTabOptionen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericAbrufZeit)).EndInit();
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTabKonten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTabUebersicht)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTabOptionen)).EndInit();
            this.panelTabKonten.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerAbruf;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.Panel panelTabUebersicht;
        private System.Windows.Forms.DataGridView grdUms;
        private System.Windows.Forms.Panel panelToolbar;
        private System.Windows.Forms.PictureBox picTabKonten;
        private System.Windows.Forms.PictureBox picTabUebersicht;
        private System.Windows.Forms.PictureBox picTabOptionen;
        private System.Windows.Forms.Panel panelTabKontenOld;
        private System.Windows.Forms.Panel panelTabOptionen;
        private System.Windows.Forms.CheckBox chkFadeText;
        private System.Windows.Forms.ComboBox cboKonto;
        private System.Windows.Forms.NumericUpDown numericAbrufZeit;
        private System.Windows.Forms.Label lblMinuten;
        private System.Windows.Forms.Panel panelKonten;
        private System.Windows.Forms.DataGridView grdKonten;
        private System.Windows.Forms.DataGridViewTextBoxColumn KtoKonto;
        private System.Windows.Forms.DataGridViewTextBoxColumn KtoSaldo;
        private System.Windows.Forms.Timer timerResize;
        private System.Windows.Forms.CheckBox chkKontoSichtbar;
        private System.Windows.Forms.LinkLabel lblDetails;
        private System.Windows.Forms.PictureBox picAktualisiere;
        private System.Windows.Forms.DataGridViewTextBoxColumn UmsDatum;
        private System.Windows.Forms.DataGridViewTextBoxColumn UmsText;
        private System.Windows.Forms.DataGridViewTextBoxColumn UmsBetrag;
        private System.Windows.Forms.DataGridViewTextBoxColumn UmsSaldo;
        private System.Windows.Forms.Panel panelTabKonten;
        private System.Windows.Forms.CheckedListBox lstKonten;
        private System.Windows.Forms.ImageList imageListToolbar;
        private System.Windows.Forms.TextBox txtLimitMax;
        private System.Windows.Forms.CheckBox chkLimitMax;
        private System.Windows.Forms.CheckBox chkLimitMin;
        private System.Windows.Forms.TextBox txtLimitMin;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.ImageList imageListRefresh;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.Label lblKontoHinweis;
        private System.Windows.Forms.Label lblKontoWahl;
        private System.Windows.Forms.Label lblKontenWahl;
        private System.Windows.Forms.Label lblAbrufZeit;
        private System.Windows.Forms.Label lblKonten;
        private System.Windows.Forms.Label lblOptionen;
        private System.Windows.Forms.Label lblAnzeige;
    }
}
