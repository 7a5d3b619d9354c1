/*
 * Lets the user search for a company through a SOAP web service, list the hits and fetch a report
 * as a PDF for one chosen hit. On load, two combo boxes are filled. One holds a placeholder, an
 * optional reselling entry and the code numbers the service returns. The other holds a fixed list
 * of interest codes. Search checks the inputs, calls the hit-list method and puts each hit object
 * into its list view item's Tag. Both the context menu item and the send button read that Tag and
 * the two combo values, call the report method and hand a SaveFilePreview to the main form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Bonigateway._forms
{
    public class vollauskunft : Form
    {
        /// <summary>
        /// Owning form; it supplies Core, the Reselling flag, the spinner and the response display.
        /// It is set in the constructor before InitializeComponent, so every handler can use it.
        /// </summary>
        public Form1 _mainForm;

        /// <summary>
        /// One client per form, used for all three service calls; each call runs synchronously on
        /// the UI thread.
        /// </summary>
        private readonly BoniGateway.ws.VOPservice soap = new BoniGateway.ws.VOPservice();

        /// <summary>
        /// Never assigned in this form, so it stays 0 unless the caller sets it; it is sent as a
        /// string to the report call.
        /// </summary>
        public int productType;

        private IContainer components;
        public ListView lv_rsList;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader13;
        private ColumnHeader columnHeader14;
        public TextBox a_ort;
        public TextBox a_plz;
        public TextBox a_strasse;
        public TextBox a_name;
        private Button searchbutton;
        private Label label20;
        private Label label19;
        private Label label18;
        private Label label16;
        private ComboBox cbx_kennziffer;
        private Label label1;
        private ColumnHeader columnHeader1;
        private ContextMenuStrip ctx_abrufen;
        private ToolStripMenuItem auskunftEinholenToolStripMenuItem;
        private ComboBox cbx_intresse;
        private Label label2;
        private Panel panel1;
        private Label subtxt;
        private Label headlineText;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private GroupBox groupBox1;
        private CheckBox checkBox2;
        private CheckBox checkBox1;
        private Button sendbutton;
        private Button btn_reset;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label firma;

        public vollauskunft(Form1 form1)
        {
            _mainForm = form1;
            InitializeComponent();
            
        }

        /// <summary>
        /// Fills the two combo boxes from DataTables whose "Value" column later comes back through
        /// SelectedValue.
        /// </summary>
        private void vollauskunft_Load(object sender, EventArgs e)
        {
            firma.Text = "der " + BoniGateway.core.gw_firma;
            lv_rsList.HideSelection = false;
            lv_rsList.FullRowSelect = true;
            DataTable dt0 = new DataTable();
            dt0.Columns.Add("Display");
            dt0.Columns.Add("Value");
            // The placeholder row always sits at index 0, which validateForm rejects.
            DataRow cEntries0 = dt0.NewRow();
            cEntries0["Display"] = "Bitte ihre Kennziffer auswählen";
            cEntries0["Value"] = "0";
            dt0.Rows.Add(cEntries0);
            BoniGateway.ws.kennziffer[] ks = soap.getSCHUFAKennziffern(BoniGateway.core.gw_user, BoniGateway.core.gw_pwd);
            // The result is discarded.
            _ = _mainForm.Core.getProjekte("1");
            // The reselling row goes in after the placeholder with value "-1"; it passes
            // validation, since only index 0 is rejected.
            if (_mainForm.Reselling)
            {
                DataRow eRow = dt0.NewRow();
                eRow["Display"] = "Reselling V.O.P";
                eRow["Value"] = "-1";
                dt0.Rows.Add(eRow);
            }
            foreach (BoniGateway.ws.kennziffer k in ks)
            {
                // Entries that carry an Error are dropped without any message.
                if (k.Error == null)
                {
                    DataRow eRow = dt0.NewRow();
                    eRow["Display"] = k.kennziffer1 + " ( " + k.beschreibung + " )";
                    eRow["Value"] = k.id;
                    dt0.Rows.Add(eRow);
                }
            }
            cbx_kennziffer.DisplayMember = "Display";
            cbx_kennziffer.ValueMember = "Value";
            cbx_kennziffer.DataSource = dt0;

            
            // Fixed interest codes X1 to X4 behind a "0" placeholder; the chosen Value is the last
            // argument of the report call.
            DataTable dt = new DataTable();
            dt.Columns.Add("Display");
            dt.Columns.Add("Value");
            DataRow row = dt.NewRow();
            row["Display"] = "Bitte auswählen";
            row["Value"] = "0";
            dt.Rows.Add(row);
            DataRow row2 = dt.NewRow();
            row2["Display"] = "Kreditanfrage";
            row2["Value"] = "X1";
            dt.Rows.Add(row2);
            DataRow row3 = dt.NewRow();
            row3["Display"] = "Geschäftsanbahnung";
            row3["Value"] = "X2";
            dt.Rows.Add(row3);

            DataRow row4 = dt.NewRow();
            row4["Value"] = "X3";
            row4["Display"] = "Bonitätsprüfung";
            dt.Rows.Add(row4);

            DataRow row5 = dt.NewRow();
            row5["Value"] = "X4";
            row5["Display"] = "Forderung";
            dt.Rows.Add(row5);


            cbx_intresse.DisplayMember = "Display";
            cbx_intresse.ValueMember = "Value";
            cbx_intresse.DataSource = dt;
            _mainForm.ShowSpinner(false);
        }

        /// <summary>
        /// Checks run in order, and the first failure shows its message and returns false. The PLZ
        /// field is not checked, and texts are not trimmed, so a name of only spaces passes.
        /// </summary>
        private bool validateForm()
        {

            if (cbx_intresse.SelectedIndex == 0)
            {
                _ = MessageBox.Show("Bitte das Berechtigte Interesse angeben");
                return false;
            }
            if (cbx_kennziffer.SelectedIndex == 0)
            {
                _ = MessageBox.Show("Bitte eine Kennziffer auswählen");
                return false;
            }
            if (a_name.Text.Length == 0)
            {
                _ = MessageBox.Show("Bitte eine Firma eingeben");
                return false;
            }
            if (a_ort.Text.Length == 0)
            {
                _ = MessageBox.Show("Bitte einen Ort eingeben");
                return false;
            }
            if (a_strasse.Text.Length == 0)
            {
                _ = MessageBox.Show("Bitte eine Strasse eingeben");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the old hits before the call, so a failed search leaves the list empty.
        /// </summary>
        private void searchbutton_Click(object sender, EventArgs e)
        {
            if (!validateForm()) {
                return;
            }
            lv_rsList.Items.Clear();
            // The fifth argument is always an empty string, and an empty PLZ is passed through as
            // is.
            BoniGateway.ws.treffer[] aa = soap.getSCHUFAB2BTrefferliste(BoniGateway.core.gw_user, BoniGateway.core.gw_pwd, cbx_kennziffer.SelectedValue.ToString(), a_name.Text, "", a_strasse.Text, a_plz.Text, a_ort.Text);

            // A single hit that carries an error counts as a service failure. In longer arrays,
            // error entries are simply skipped by the loop below.
            if (aa.Length == 1 && aa[0].error != null)
            {
                _ = MessageBox.Show(aa[0].error);
                return;
            }

            foreach (BoniGateway.ws.treffer a in aa)
            {
                if (a.error == null)
                {
                    // The whole hit object is kept in Tag; both report handlers cast it back to
                    // get id, name and address.
                    ListViewItem item = new ListViewItem(a.name)
                    {
                        Tag = a
                    };
                    // Subitems are added in the same order as the columns set up in
                    // InitializeComponent: street, PLZ, place, status, match quality.
                    _ = item.SubItems.Add(a.strasse);
                    _ = item.SubItems.Add(a.plz);
                    _ = item.SubItems.Add(a.ort);
                    _ = item.SubItems.Add(a.status);
                    _ = item.SubItems.Add(a.trefferguete);
                    _ = lv_rsList.Items.Add(item);

                }
            }
            // Also shown when every returned hit carried an error.
            if (lv_rsList.Items.Count == 0)
            {
                _ = MessageBox.Show("Keine Treffer gefunden");
            }
        }

        /// <summary>
        /// Contains no await, so the whole call runs synchronously on the UI thread.
        /// </summary>
        private async void auskunftEinholenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The list view is single-select, so this only stops the handler when nothing is
            // selected.
            if (lv_rsList.SelectedItems.Count != 1)
            {
                return;
            }
            try
            {
                _mainForm.ShowSpinner(false);
                BoniGateway.ws.treffer tr = (BoniGateway.ws.treffer)lv_rsList.SelectedItems[0].Tag;
                Cursor.Current = Cursors.WaitCursor;
                BoniGateway.ws.schufaArray a = soap.getSCHUFAB2BVK(BoniGateway.core.gw_user, BoniGateway.core.gw_pwd, cbx_kennziffer.SelectedValue.ToString(), productType.ToString(), tr.id, tr.name, tr.strasse, tr.plz, tr.ort, cbx_intresse.SelectedValue.ToString());
                // Success needs no Error and a nachbehandlungID that converts to a positive int; a
                // non-numeric ID throws and lands in the catch below.
                if (a.Error == null && Convert.ToInt32(a.nachbehandlungID) > 0)
                {
                    // Example: ID "123", first name "A" and last name "B" give the file name
                    // "123_A_B.pdf".
                    SaveFilePreview frm = new SaveFilePreview
                    {
                        FileName = a.nachbehandlungID + "_" + a.Vorname + "_" + a.Nachname + ".pdf",
                        PdfFile = Convert.FromBase64String(a.bPDF),
                        RequestId = Convert.ToInt32(a.nachbehandlungID)
                    };
                    _mainForm.SetCurrentResponse(frm, true);
                }
                else
                {
                    MessageBox.Show("Fehler beim Datenabruf : " + a.Error);
                }
                Cursor.Current = Cursors.Default;
                _mainForm.ShowSpinner(true);
            }
            catch (Exception ex)
            {
                _mainForm.ShowSpinner(true);
                _ = MessageBox.Show("Fehler beim Datenabruf :" + ex.Message);
            }
        }

        /// <summary>
        /// Makes the same report call as the context menu, with three differences: it shows
        /// filterText first, it does not require a positive ID, and it names the file
        /// "Vollauskunft_" plus the company name, with no extension.
        /// </summary>
        private void sendbutton_Click(object sender, EventArgs e)
        {
            if (lv_rsList.SelectedItems.Count == 1)
            {
                // Disabled during the call so a second click cannot start another request.
                sendbutton.Enabled = false;
                try
                {
                    _mainForm.ShowSpinner(false);
                    BoniGateway.ws.treffer tr = (BoniGateway.ws.treffer)lv_rsList.SelectedItems[0].Tag;
                    BoniGateway.ws.schufaArray a = soap.getSCHUFAB2BVK(BoniGateway.core.gw_user, BoniGateway.core.gw_pwd, cbx_kennziffer.SelectedValue.ToString(), productType.ToString(), tr.id, tr.name, tr.strasse, tr.plz, tr.ort, cbx_intresse.SelectedValue.ToString());
                    // Shown before the error check, so it appears even when the report succeeds.
                    if (a.filterText != null && a.filterText.Length > 3)
                    {
                        _ = MessageBox.Show(a.filterText);
                    }
                    if (a.Error == null)
                    {
                        SaveFilePreview frm = new SaveFilePreview();
                        frm.FileName = "Vollauskunft_" + tr.name;
                        frm.PdfFile = Convert.FromBase64String(a.bPDF);
                        frm.RequestId = Convert.ToInt32(a.nachbehandlungID);
                        _mainForm.SetCurrentResponse(frm, true);
                        _mainForm.ShowSpinner(true);
                    }
                    else
                    {
                        _mainForm.ShowSpinner(true);
                        _ = MessageBox.Show("Fehler beim Datenabruf : " + a.Error);
                    }
                }
                catch (Exception ex)
                {
                    _mainForm.ShowSpinner(true);
                    _ = MessageBox.Show("Fehler beim beim Datenabruf : " + ex.Message);
                }
                // Re-enabled here, but unchecking both boxes below fires CheckedChanged, and
                // CheckCheckBoxes disables the button again.
                sendbutton.Enabled = true;
            }
            // Runs even when no item was selected, so the user must tick a box again before each
            // attempt.
            checkBox1.Checked = false;
            checkBox2.Checked = false;
        }

        /// <summary>
        /// Clears only the four text fields; the combo boxes and the hit list keep their contents.
        /// </summary>
        private void btn_reset_Click(object sender, EventArgs e)
        {
            a_name.Text = "";
            a_ort.Text = "";
            a_plz.Text = "";
            a_strasse.Text = "";
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckCheckBoxes();
        }

        /// <summary>
        /// The send button is enabled while at least one of the two boxes is ticked.
        /// </summary>
        private void CheckCheckBoxes()
        {
            if (checkBox1.Checked == false && checkBox2.Checked == false)
            {
                sendbutton.Enabled = false;
            }
            else
            {
                sendbutton.Enabled = true;
            }
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckCheckBoxes();
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu, before the base form
        /// cleans up the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places all controls; sendbutton starts disabled, so one box must be ticked
        /// before sending.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lv_rsList = new ListView();
            columnHeader2 = new ColumnHeader();
            columnHeader10 = new ColumnHeader();
            columnHeader11 = new ColumnHeader();
            columnHeader13 = new ColumnHeader();
            columnHeader14 = new ColumnHeader();
            columnHeader1 = new ColumnHeader();
            ctx_abrufen = new ContextMenuStrip(components);
            auskunftEinholenToolStripMenuItem = new ToolStripMenuItem();
            a_ort = new TextBox();
            a_plz = new TextBox();
            a_strasse = new TextBox();
            a_name = new TextBox();
            searchbutton = new Button();
            label20 = new Label();
            label19 = new Label();
            label18 = new Label();
            label16 = new Label();
            cbx_kennziffer = new ComboBox();
            label1 = new Label();
            cbx_intresse = new ComboBox();
            label2 = new Label();
            panel1 = new Panel();
            pictureBox2 = new PictureBox();
            subtxt = new Label();
            headlineText = new Label();
            pictureBox1 = new PictureBox();
            groupBox1 = new GroupBox();
            checkBox2 = new CheckBox();
            checkBox1 = new CheckBox();
            sendbutton = new Button();
            btn_reset = new Button();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            firma = new Label();
            ctx_abrufen.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)pictureBox2).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // lv_rsList
            // 
            lv_rsList.Columns.AddRange(new ColumnHeader[] { columnHeader2, columnHeader10, columnHeader11, columnHeader13, columnHeader14, columnHeader1 });
            lv_rsList.FullRowSelect = true;
            lv_rsList.GridLines = true;
            lv_rsList.Location = new Point(12, 191);
            lv_rsList.MultiSelect = false;
            lv_rsList.Name = "lv_rsList";
            lv_rsList.Size = new Size(768, 186);
            lv_rsList.TabIndex = 37;
            lv_rsList.UseCompatibleStateImageBehavior = false;
            lv_rsList.View = View.Details;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Firma";
            columnHeader2.Width = 169;
            // 
            // columnHeader10
            // 
            columnHeader10.Text = "Strasse";
            columnHeader10.Width = 143;
            // 
            // columnHeader11
            // 
            columnHeader11.Text = "PLZ";
            columnHeader11.Width = 75;
            // 
            // columnHeader13
            // 
            columnHeader13.Text = "Ort";
            columnHeader13.Width = 196;
            // 
            // columnHeader14
            // 
            columnHeader14.Text = "Status";
            columnHeader14.Width = 92;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Trefferguete";
            // 
            // ctx_abrufen
            // 
            ctx_abrufen.Items.AddRange(new ToolStripItem[] { auskunftEinholenToolStripMenuItem });
            ctx_abrufen.Name = "ctx_abrufen";
            ctx_abrufen.Size = new Size(172, 26);
            // 
            // auskunftEinholenToolStripMenuItem
            // 
            auskunftEinholenToolStripMenuItem.Name = "auskunftEinholenToolStripMenuItem";
            auskunftEinholenToolStripMenuItem.Size = new Size(171, 22);
            auskunftEinholenToolStripMenuItem.Text = "Auskunft einholen";
            auskunftEinholenToolStripMenuItem.Click += new EventHandler(auskunftEinholenToolStripMenuItem_Click);
            // 
            // a_ort
            // 
            a_ort.Location = new Point(438, 125);
            a_ort.Name = "a_ort";
            a_ort.Size = new Size(339, 20);
            a_ort.TabIndex = 31;
            // 
            // a_plz
            // 
            a_plz.Location = new Point(74, 125);
            a_plz.Name = "a_plz";
            a_plz.Size = new Size(299, 20);
            a_plz.TabIndex = 32;
            // 
            // a_strasse
            // 
            a_strasse.Location = new Point(438, 103);
            a_strasse.Name = "a_strasse";
            a_strasse.Size = new Size(339, 20);
            a_strasse.TabIndex = 29;
            // 
            // a_name
            // 
            a_name.Location = new Point(73, 103);
            a_name.Name = "a_name";
            a_name.Size = new Size(300, 20);
            a_name.TabIndex = 27;
            // 
            // searchbutton
            // 
            searchbutton.Location = new Point(73, 155);
            searchbutton.Name = "searchbutton";
            searchbutton.Size = new Size(199, 23);
            searchbutton.TabIndex = 33;
            searchbutton.Text = "Firma suchen";
            searchbutton.UseVisualStyleBackColor = true;
            searchbutton.Click += new EventHandler(searchbutton_Click);
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new Point(401, 128);
            label20.Name = "label20";
            label20.Size = new Size(21, 13);
            label20.TabIndex = 35;
            label20.Text = "Ort";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new Point(31, 128);
            label19.Name = "label19";
            label19.Size = new Size(27, 13);
            label19.TabIndex = 34;
            label19.Text = "PLZ";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new Point(387, 106);
            label18.Name = "label18";
            label18.Size = new Size(42, 13);
            label18.TabIndex = 30;
            label18.Text = "Strasse";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new Point(36, 106);
            label16.Name = "label16";
            label16.Size = new Size(32, 13);
            label16.TabIndex = 26;
            label16.Text = "Firma";
            // 
            // cbx_kennziffer
            // 
            cbx_kennziffer.DropDownStyle = ComboBoxStyle.DropDownList;
            cbx_kennziffer.FormattingEnabled = true;
            cbx_kennziffer.Location = new Point(73, 76);
            cbx_kennziffer.Name = "cbx_kennziffer";
            cbx_kennziffer.Size = new Size(199, 21);
            cbx_kennziffer.TabIndex = 44;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(18, 79);
            label1.Name = "label1";
            label1.Size = new Size(54, 13);
            label1.TabIndex = 45;
            label1.Text = "Kennziffer";
            // 
            // cbx_intresse
            // 
            cbx_intresse.DropDownStyle = ComboBoxStyle.DropDownList;
            cbx_intresse.FormattingEnabled = true;
            cbx_intresse.Location = new Point(402, 76);
            cbx_intresse.Name = "cbx_intresse";
            cbx_intresse.Size = new Size(375, 21);
            cbx_intresse.TabIndex = 47;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(290, 79);
            label2.Name = "label2";
            label2.Size = new Size(106, 13);
            label2.TabIndex = 48;
            label2.Text = "Berechtigtes Intresse";
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.Controls.Add(pictureBox2);
            panel1.Controls.Add(subtxt);
            panel1.Controls.Add(headlineText);
            panel1.Controls.Add(pictureBox1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(800, 62);
            panel1.TabIndex = 50;
            panel1.Paint += new PaintEventHandler(panel1_Paint);
            // 
            // pictureBox2
            // 
            pictureBox2.Image = Properties.Resources.schufa_65;
            pictureBox2.Location = new Point(689, 9);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(91, 42);
            pictureBox2.TabIndex = 6;
            pictureBox2.TabStop = false;
            // 
            // subtxt
            // 
            subtxt.AutoSize = true;
            subtxt.Location = new Point(60, 27);
            subtxt.Name = "subtxt";
            subtxt.Size = new Size(111, 13);
            subtxt.TabIndex = 4;
            subtxt.Text = "SCHUFA Vollauskunft";
            // 
            // headlineText
            // 
            headlineText.AutoSize = true;
            headlineText.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, 0);
            headlineText.ForeColor = Color.Maroon;
            headlineText.Location = new Point(59, 7);
            headlineText.Name = "headlineText";
            headlineText.Size = new Size(124, 18);
            headlineText.TabIndex = 3;
            headlineText.Text = "Firmenauskunft";
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Properties.Resources.BELMEFEN_Trans_klein33prozent;
            pictureBox1.Location = new Point(8, 6);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(47, 51);
            pictureBox1.TabIndex = 2;
            pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(firma);
            groupBox1.Controls.Add(checkBox2);
            groupBox1.Controls.Add(checkBox1);
            groupBox1.Controls.Add(sendbutton);
            groupBox1.Location = new Point(13, 383);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(767, 105);
            groupBox1.TabIndex = 51;
            groupBox1.TabStop = false;
            groupBox1.Text = "Berechtigtes Interesse";
            // 
            // checkBox2
            // 
            checkBox2.AutoSize = true;
            checkBox2.Location = new Point(246, 75);
            checkBox2.Name = "checkBox2";
            checkBox2.Size = new Size(15, 14);
            checkBox2.TabIndex = 11;
            checkBox2.UseVisualStyleBackColor = true;
            checkBox2.CheckedChanged += new EventHandler(checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(246, 53);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(15, 14);
            checkBox1.TabIndex = 9;
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
            // 
            // sendbutton
            // 
            sendbutton.Enabled = false;
            sendbutton.Location = new Point(541, 33);
            sendbutton.Name = "sendbutton";
            sendbutton.Size = new Size(205, 52);
            sendbutton.TabIndex = 1;
            sendbutton.Text = "Prüfen";
            sendbutton.UseVisualStyleBackColor = true;
            sendbutton.Click += new EventHandler(sendbutton_Click);
            // 
            // btn_reset
            // 
            btn_reset.Location = new Point(278, 156);
            btn_reset.Name = "btn_reset";
            btn_reset.Size = new Size(199, 23);
            btn_reset.TabIndex = 52;
            btn_reset.Text = "Zurücksetzen";
            btn_reset.UseVisualStyleBackColor = true;
            btn_reset.Click += new EventHandler(btn_reset_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(15, 76);
            label3.Name = "label3";
            label3.Size = new Size(186, 13);
            label3.TabIndex = 16;
            label3.Text = "Telefonische Einwilligung des Kunden";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(15, 22);
            label4.Name = "label4";
            label4.Size = new Size(257, 13);
            label4.TabIndex = 12;
            label4.Text = "Hiermit bestätige ich, dass ein berechtigtes Interesse ";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(15, 54);
            label5.Name = "label5";
            label5.Size = new Size(188, 13);
            label5.TabIndex = 14;
            label5.Text = "zur Einholung dieser Auskunft besteht.";
            // 
            // firma
            // 
            firma.AutoSize = true;
            firma.Location = new Point(15, 38);
            firma.Margin = new Padding(3, 3, 3, 0);
            firma.Name = "firma";
            firma.Size = new Size(78, 13);
            firma.TabIndex = 13;
            firma.Text = "der FirmaName";
            // 
            // vollauskunft
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(800, 500);
            Controls.Add(btn_reset);
            Controls.Add(groupBox1);
            Controls.Add(panel1);
            Controls.Add(label2);
            Controls.Add(cbx_intresse);
            Controls.Add(label1);
            Controls.Add(cbx_kennziffer);
            Controls.Add(lv_rsList);
            Controls.Add(a_ort);
            Controls.Add(a_plz);
            Controls.Add(a_strasse);
            Controls.Add(a_name);
            Controls.Add(searchbutton);
            Controls.Add(label20);
            Controls.Add(label19);
            Controls.Add(label18);
            Controls.Add(label16);
            FormBorderStyle = FormBorderStyle.None;
            Name = "vollauskunft";
            Text = "kompaktauskunft";
            Load += new EventHandler(vollauskunft_Load);
            ctx_abrufen.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)pictureBox2).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
