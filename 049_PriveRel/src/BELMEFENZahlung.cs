/*
 * Shows one bank turnover from ALFmain.umsatzliste next to the orders it may pay, and lets the
 * user decide which orders it pays and with which amounts, fees, input tax, advance and discount.
 * The assignment is held as buchungsDaten rows in umsatz.positivBuchung, and only rows with
 * zugeordnet set count toward the totals. Rows come from the automatic match, from the
 * context-menu Zuordnen handlers, or from a tax XML file that is loaded from disk or from
 * VOPservice. After each change, LoadALL and alleZugeordneten rebuild the combo box, the booking
 * grid and the totals. The Verbuchen check box writes umsatz.verbucheUmsatz, and closing the form
 * clears it again while the assigned total differs from the bank amount.
 */
namespace PriveRel
{
    using RenlaZo.ws;
    using ComponentOwl.BetterListView;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Detail form for one turnover. The constructor loads its data, and the Load event then
    /// restores the booking flag and may fetch a tax file.
    /// </summary>
    public class BELMEFENZahlung : Form
    {
        public static bool geandert;
        /// <summary>
        /// Order whose kBestellung equals the turnover's highestMatch when LoadALL last ran. It is
        /// kept next to the rows the user edits.
        /// </summary>
        public bestellungen backupBestellung;
        private IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private ContextMenuStrip contextMenuStrip2;
        private ContextMenuStrip contextMenuStrip3;
        /// <summary>
        /// Sum of steuererstattung over all assigned rows. alleZugeordneten recomputes it and
        /// subtracts it from the assigned total, and setSteuerDatei resets it to zero.
        /// </summary>
        public double fVorsteuerGesamt;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        /// <summary>
        /// Order last shown in the detail fields by setJTLBestellung.
        /// </summary>
        public bestellungen gewaehlteBestellung;
        /// <summary>
        /// Copied from the lvIndex of the order most recently assigned through a menu or a tax
        /// file.
        /// </summary>
        public int lvIndex;
        private Panel panel1;
        private PictureBox pictureBox1;
        private TabControl tabControl1;
        private TabControl tabControl2;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Turnover entry read from ALFmain.umsatzliste at umsatzIndex. All assignment edits in
        /// this form are written into its positivBuchung list.
        /// </summary>
        public umsaetze umsatz;
        public int umsatzIndex;
        private Button button1;
        private Button button4;
        private Button btn_Steuerdatei;
        private CheckBox checkBox1;
        private ComboBox comboBox1;
        private BetterListView betterListView1;
        private BetterListView lvArtikel;
        private BetterListView lvJTL;
        private BetterListView lvKundenkonto;
        private BetterListView lvZahlungen;
        private BetterListViewColumnHeader betterListViewColumnHeader1;
        private BetterListViewColumnHeader betterListViewColumnHeader10;
        private BetterListViewColumnHeader betterListViewColumnHeader11;
        private BetterListViewColumnHeader betterListViewColumnHeader12;
        private BetterListViewColumnHeader betterListViewColumnHeader13;
        private BetterListViewColumnHeader betterListViewColumnHeader14;
        private BetterListViewColumnHeader betterListViewColumnHeader15;
        private BetterListViewColumnHeader betterListViewColumnHeader16;
        private BetterListViewColumnHeader betterListViewColumnHeader17;
        private BetterListViewColumnHeader betterListViewColumnHeader18;
        private BetterListViewColumnHeader betterListViewColumnHeader19;
        private BetterListViewColumnHeader betterListViewColumnHeader2;
        private BetterListViewColumnHeader betterListViewColumnHeader20;
        private BetterListViewColumnHeader betterListViewColumnHeader21;
        private BetterListViewColumnHeader betterListViewColumnHeader22;
        private BetterListViewColumnHeader betterListViewColumnHeader23;
        private BetterListViewColumnHeader betterListViewColumnHeader24;
        private BetterListViewColumnHeader betterListViewColumnHeader25;
        private BetterListViewColumnHeader betterListViewColumnHeader26;
        private BetterListViewColumnHeader betterListViewColumnHeader27;
        private BetterListViewColumnHeader betterListViewColumnHeader28;
        private BetterListViewColumnHeader betterListViewColumnHeader29;
        private BetterListViewColumnHeader betterListViewColumnHeader3;
        private BetterListViewColumnHeader betterListViewColumnHeader4;
        private BetterListViewColumnHeader betterListViewColumnHeader5;
        private BetterListViewColumnHeader betterListViewColumnHeader6;
        private BetterListViewColumnHeader betterListViewColumnHeader7;
        private BetterListViewColumnHeader betterListViewColumnHeader8;
        private BetterListViewColumnHeader betterListViewColumnHeader9;
        private TextBox betragoffen;
        private TextBox bbetrag;
        private TextBox bestellnr;
        private ToolStripMenuItem aufhebenToolStripMenuItem;
        private ToolStripMenuItem artikelAnzeigenToolStripMenuItem;
        private ToolStripMenuItem zuordnenToolStripMenuItem;
        private ToolStripMenuItem zuordnenToolStripMenuItem1;
        private TextBox ebayname;
        private TextBox ext;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label18;
        private Label label19;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private Label lblGebuehr;
        private Label lblMahnstufe;
        private Label headlineText;
        private Label subtxt;
        private TextBox firma;
        private TextBox jtlbetrag;
        private TextBox kundennr;
        private TextBox nname;
        private TextBox rgnr;
        private TextBox skonto;
        private TextBox tb_Vorsteuer;
        private TextBox tbDifferenz;
        private TextBox tbMahngebuehr;
        private TextBox tbMahnstufe;
        private TextBox tbZugeordnet;
        private TextBox von;
        private TextBox vname;
        private TextBox vzweck;
        private TextBox suche_feld;
        private TextBox zahlart;

        /// <summary>
        /// index selects the turnover in ALFmain.umsatzliste. The search tab is removed from
        /// tabControl1 straight after layout, so only the assigned-orders tab is shown. LoadALL
        /// runs here, before the Load event, so umsatz is set when mibelixDetail_Load reads it. The
        /// label-edit handlers are attached here rather than in InitializeComponent.
        /// </summary>
        public BELMEFENZahlung(int index)
        {
            this.InitializeComponent();
            this.tabControl1.TabPages.Remove(this.tabPage2);
            this.umsatzIndex = index;
            this.LoadALL();
            base.FormClosing += new FormClosingEventHandler(this.FormClosingEvent);
            this.betterListView1.BeforeLabelEdit += new BetterListViewLabelEditCancelEventHandler(this.betterListView1_BeforeLabelEdit);
            this.betterListView1.AfterLabelEdit += new BetterListViewLabelEditEventHandler(this.betterListView1_AfterLabelEdit);
        }

        /// <summary>
        /// Rebinds the form to the turnover at umsatzIndex and refills comboBox1 with its booking
        /// rows, sorted by MatchValue from highest to lowest. The first row in that order is also
        /// shown in the detail fields. This method is called again after every assignment and after
        /// a tax file is loaded. Because of that, the combo always ends on the best-scored row,
        /// whatever the user had selected before.
        /// </summary>
        public void LoadALL()
        {
            try
            {
                umsaetze umsatz = ALFmain.umsatzliste[this.umsatzIndex];
                // Looks up the order that the automatic match picked as best. If none is found,
                // Find returns null and backupBestellung stays null.
                bestellungen matchedBestellung = ALFmain.compare.bestellung.Find(x => x.kBestellung == umsatz.highestMatch.kBestellung);
                this.umsatz = umsatz;
                this.backupBestellung = matchedBestellung;
                this.Text = "Detailansicht des Umsatzes vom " + this.umsatz.datum;
                this.vzweck.Text = this.umsatz.Vzweck;
                this.von.Text = this.umsatz.Name;
                this.bbetrag.Text = this.umsatz.Betrag;
                List<highestMatch> list = umsatz.morematches.OrderByDescending(o => o.matchtype).ToList<highestMatch>();
                DataTable table = new DataTable();
                table.Columns.Add("text", typeof(string));
                table.Columns.Add("value", typeof(string));
                int rowIndex = 0;
                // The combo box lists every booking row, not only the assigned ones, so the user
                // can switch between all candidate orders.
                foreach (buchungsDaten current in umsatz.positivBuchung.OrderByDescending(o => o.MatchValue))
                {
                    if (rowIndex == 0)
                    {
                        this.setJTLBestellung(current.bestellung);
                    }
                    // The combo label prefers the invoice number and falls back to the order
                    // number when cRechnungsNr is empty. For example, it shows "Vorname Nachname
                    // BestellNr ( 80 )" for an order without an invoice.
                    string belegNr = (current.bestellung.cRechnungsNr.Length > 0) ? current.bestellung.cRechnungsNr : current.bestellung.BestellNr;
                    table.Rows.Add(current.bestellung.cVorname + " " + current.bestellung.cNachname + " " + belegNr + " ( " + current.MatchValue.ToString() + " )", current.bestellung.kBestellung);
                    rowIndex++;
                }
                // DataSource is set before DisplayMember and ValueMember. While that happens
                // SelectedIndexChanged can fire with a DataRowView as SelectedValue, and
                // comboBox1_SelectedIndexChanged filters that case out.
                this.comboBox1.DataSource = table;
                this.comboBox1.DisplayMember = "text";
                this.comboBox1.ValueMember = "value";
                // A turnover that is already booked, or marked as not to be booked, loses the
                // check box, the file button and all three context menus. The warning is shown on
                // every LoadALL call for such a turnover.
                if (this.umsatz.verbucht || this.umsatz.nichtVerbuchen)
                {
                    this.checkBox1.Enabled = false;
                    this.btn_Steuerdatei.Enabled = false;
                    this.contextMenuStrip1.Enabled = false;
                    this.contextMenuStrip2.Enabled = false;
                    this.contextMenuStrip3.Enabled = false;
                    MessageBox.Show("Umsatz wurde verbucht, es sind keine Änderungen mehr möglich");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks an edited grid cell before it is stored. It rebuilds the assigned total as
        /// payment + fees − tax refund + advance over all assigned rows, removes the cell's old
        /// value, adds the new one and compares the result with the bank amount. index selects the
        /// column: 3 payment, 4 fees, 5 tax refund. Any other index removes nothing and adds the
        /// input as it is. Input containing "-" is rejected at once with a message.
        /// </summary>
        private parsedDouble parseEingabe(string input, int index, buchungsDaten tag)
        {
            parsedDouble result = new parsedDouble();
            if (input.Contains("-"))
            {
                MessageBox.Show("Es können keine Negativen Beträge verbucht werden");
                return result;
            }
            try
            {
                // A comma decimal separator is turned into a dot so that "12,5" and "12.5" both
                // parse. Input with thousands separators, such as "1.234,50", becomes "1.234.50",
                // fails to parse and lands in the catch.
                double eingabeWert = double.Parse(input.Replace(",", "."), CultureInfo.InvariantCulture);
                // fwert is always stored with two decimals and a dot, for example input "12,5"
                // gives "12.50". The rest of the form compares amounts in this format.
                result.fwert = eingabeWert.ToString("F2").Replace(",", ".");
                double zugeordnetGesamt = 0.0;
                // Sum over all assigned rows: payment + fees + advance − tax refund.
                foreach (buchungsDaten current in this.umsatz.positivBuchung)
                {
                    if (current.zugeordnet)
                    {
                        zugeordnetGesamt += ((double.Parse(current.fWert, CultureInfo.InvariantCulture) + double.Parse(current.mahnkosten.fWert, CultureInfo.InvariantCulture)) - double.Parse(current.steuererstattung.fWert, CultureInfo.InvariantCulture)) + double.Parse(current.vorschussBuchung.fWert, CultureInfo.InvariantCulture);
                    }
                }
                double alterWert = 0.0;
                if (index == 3)
                {
                    alterWert = double.Parse(tag.fWert, CultureInfo.InvariantCulture);
                }
                else if (index == 4)
                {
                    alterWert = double.Parse(tag.mahnkosten.fWert, CultureInfo.InvariantCulture);
                }
                else if (index == 5)
                {
                    // A tax refund counts negatively in the total. Storing its old value negated
                    // makes the subtraction on the next line add it back.
                    alterWert = -double.Parse(tag.steuererstattung.fWert, CultureInfo.InvariantCulture);
                }
                // Example: bank 100.00, one assigned row with payment 80.00. Editing that row's
                // payment gives 80 − 80 = 0, so input 90 yields 90 ≤ 100 and is accepted. Input
                // 120 exceeds 100 and is rejected with "Zuviel zugeordnet".
                zugeordnetGesamt -= alterWert;
                double bankBetrag = double.Parse(this.bbetrag.Text, CultureInfo.InvariantCulture);
                // For column 5 the new refund is subtracted, matching its sign in the sum above.
                double neuerGesamt = zugeordnetGesamt + ((index == 5) ? -eingabeWert : eingabeWert);
                // Exact equality is accepted first. Any total at or below the bank amount is
                // accepted as well, so only over-assignment is refused.
                if (neuerGesamt.ToString() == bankBetrag.ToString())
                {
                    result.error = false;
                    return result;
                }
                if (neuerGesamt <= bankBetrag)
                {
                    result.error = false;
                    return result;
                }
                result.error = true;
                MessageBox.Show("Zuviel zugeordnet");
            }
            catch (Exception)
            {
                MessageBox.Show("Fehler bei der Eingabe");
            }
            return result;
        }

        /// <summary>
        /// Runs after a grid cell is edited. The value is written only when parseEingabe reports no
        /// error, and the column index chooses the field. alleZugeordneten always runs afterwards
        /// and rebuilds the grid, so a refused entry is replaced by the stored value again.
        /// </summary>
        private void betterListView1_AfterLabelEdit(object sender, BetterListViewLabelEditEventArgs e)
        {
            buchungsDaten tag = (buchungsDaten)e.SubItem.Item.Tag;
            // Find compares by reference, so this returns the same row object that is in the
            // item's Tag.
            buchungsDaten daten = this.umsatz.positivBuchung.Find(x => x == tag);
            parsedDouble eingabe = this.parseEingabe(e.SubItem.Text, e.SubItem.Index, tag);
            if (!eingabe.error)
            {
                if (e.SubItem.Index == 3)
                {
                    daten.fWert = eingabe.fwert;
                }
                else if (e.SubItem.Index == 4)
                {
                    daten.mahnkosten.fWert = eingabe.fwert;
                }
                else if (e.SubItem.Index == 5)
                {
                    daten.steuererstattung.fWert = eingabe.fwert;
                }
                else if (e.SubItem.Index == 6)
                {
                    // In column 6 the input is stored as skonto. Zero clears the discount. Any
                    // other value must be positive and not above the order's BetragSkonto. For
                    // example, with BetragSkonto 2.00, an input of 1.50 is stored and 2.50 shows
                    // the maximum-discount message.
                    if (eingabe.Value.ToString("F2").Replace(",", ".") == "0.00")
                    {
                        daten.skonto.fWert = "0.00";
                    }
                    else if ((tag.bestellung.BetragSkonto > 0.0) && (eingabe.Value <= tag.bestellung.BetragSkonto))
                    {
                        daten.skonto.fWert = eingabe.fwert;
                    }
                    else
                    {
                        MessageBox.Show("Maximaler Skontobetrag " + tag.skonto.maxSkonto.ToString("F2").Replace(",", "."));
                    }
                }
            }
            this.alleZugeordneten();
        }

        /// <summary>
        /// Blocks editing when the turnover is booked. Columns 0 to 2 (invoice number, order
        /// number, open amount) are never editable. Only verbucht is checked here, not
        /// nichtVerbuchen.
        /// </summary>
        private void betterListView1_BeforeLabelEdit(object sender, BetterListViewLabelEditCancelEventArgs e)
        {
            if (this.umsatz.verbucht)
            {
                e.CancelEdit = true;
            }
            if (e.SubItem.Index < 3)
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// The comparison uses the two-decimal text of both boxes. If they differ and the turnover
        /// is still open, the Verbuchen box is cleared, and through checkBox1_CheckedChanged that
        /// also clears umsatz.verbucheUmsatz. Closing itself is not cancelled.
        /// </summary>
        private void FormClosingEvent(object sender, FormClosingEventArgs e)
        {
            if (this.tbZugeordnet.Text != this.bbetrag.Text)
            {
                if (this.umsatz.nichtVerbuchen || this.umsatz.verbucht)
                {
                    return;
                }
                this.checkBox1.Checked = false;
                MessageBox.Show("Achtung ihr Umsatz ist noch nicht komplett zugeordnet, Verbuchung nicht möglich");
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // This is the only place in the form that writes the booking flag back to the
            // turnover. Setting checkBox1.Checked in code goes through here too.
            this.umsatz.verbucheUmsatz = this.checkBox1.Checked;
        }

        /// <summary>
        /// Un-assigns the selected grid rows. Each row gets back the amount it had when it was
        /// created (fWertOrig) and stays in positivBuchung with zugeordnet cleared. Because of
        /// that, a later Zuordnen on the same order only sets the flag again and keeps this reset
        /// amount.
        /// </summary>
        private void aufhebenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (BetterListViewItem item  in this.betterListView1.SelectedItems)
            {
                buchungsDaten tagvalue = (buchungsDaten)item.Tag;
                buchungsDaten daten = this.umsatz.positivBuchung.Find(x => x.bestellung == tagvalue.bestellung);
                daten.fWert = daten.fWertOrig;
                daten.zugeordnet = false;
            }
            this.alleZugeordneten();
        }

        /// <summary>
        /// Restores the booking flag and totals, then tries to fetch the payment file from the web
        /// service. This happens only when BELMEFENSteuerDateiSVZW is exactly 19 characters long.
        /// </summary>
        private void mibelixDetail_Load(object sender, EventArgs e)
        {
            // Setting the box raises CheckedChanged, which writes the same value back to the
            // turnover.
            checkBox1.Checked = umsatz.verbucheUmsatz;
            alleZugeordneten();
            if (umsatz.BELMEFENSteuerDateiSVZW.Length == 19)
            {
                try
                {
                    // Reads the mandant's access data from the belmefenFirma table. Only a single
                    // result row starts the download. With no row, nothing happens and no message
                    // is shown.
                    DataTable firmaDaten = pluginInfo.PluginRunner.tool.getSQLResults("use eazybusiness; SELECT top 1 iInternID1,iInternID2,cAuthCode from eazybusiness.dbo.belmefenFirma where kMandant = " + pluginInfo.PluginRunner.kMandant);
                    if (firmaDaten.Rows.Count == 1)
                    {
                        VOPservice service = new VOPservice();
                        Steuerdatei steuerdatai = new Steuerdatei();
                        // The first argument joins the two intern IDs with a colon, the second is
                        // the MD5 hash of the stored auth code, and the turnover's ID and amount
                        // identify the file.
                        steuerdatai = service.getPaymentFile(firmaDaten.Rows[0][0].ToString() + ":" + firmaDaten.Rows[0][1].ToString(), pluginInfo.PluginRunner.tool.getMD5Hash(firmaDaten.Rows[0][2].ToString()), umsatz.BELMEFENSteuerDateiSVZW, umsatz.Betrag);
                        if (steuerdatai.Error == "OK")
                        {
                            // The service returns the XML as Base64. It is decoded as UTF-8 and
                            // passed on as a string, so setSteuerDatei uses its in-memory branch.
                            byte[] bytes = Convert.FromBase64String(steuerdatai.bFile);
                            string xml = Encoding.UTF8.GetString(bytes);
                            setSteuerDatei(null, xml);
                        }
                        else
                        {
                            MessageBox.Show("Steuerdatei konnte nicht vom Server abgerufen werden. Bitte Importieren");
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Steuerdatei konnte nicht vom Server abgerufen werden. Bitte Importieren");
                }
            }
        }

        /// <summary>
        /// Shows the article list of the one order selected in lvJTL. Nothing happens when no row
        /// or more than one row is selected.
        /// </summary>
        private void artikelAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.lvJTL.SelectedItems.Count == 1)
            {
                new listArtikel((bestellungen)this.lvJTL.SelectedItems[0].Tag, null, false).ShowDialog();
            }
        }

        /// <summary>
        /// Selecting a booking row moves comboBox1 to the same order. Through
        /// comboBox1_SelectedIndexChanged, this reloads the detail fields for that order.
        /// </summary>
        private void betterListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.betterListView1.SelectedItems.Count == 1)
            {
                buchungsDaten tag = (buchungsDaten)this.betterListView1.SelectedItems[0].Tag;
                this.comboBox1.SelectedValue = tag.bestellung.kBestellung;
            }
        }

        /// <summary>
        /// Rebuilds the booking grid from the assigned rows and computes the assigned total as
        /// payment + fees + advance − tax refund. Columns are filled in the order the label-edit
        /// handlers expect: 0 invoice, 1 order, 2 open, 3 payment, 4 fees, 5 tax refund, 6 advance.
        /// Each comparison is made on two-decimal text with a dot, so values in the current culture
        /// line up with the invariant strings stored in the rows.
        /// </summary>
        private void alleZugeordneten()
        {
            this.betterListView1.Items.Clear();
            this.fVorsteuerGesamt = 0.0;
            double zugeordnetGesamt = 0.0;
            // bankBetrag is parsed from umsatz.Betrag, while the equality check below compares
            // against bbetrag.Text. LoadALL fills that box from the same field.
            double bankBetrag = double.Parse(this.umsatz.Betrag, CultureInfo.InvariantCulture);
            foreach (buchungsDaten current in this.umsatz.positivBuchung)
            {
                if (current.zugeordnet)
                {
                    bestellungen bestellung = current.bestellung;
                    BetterListViewItem item = new BetterListViewItem(bestellung.cRechnungsNr);
                    item.SubItems.Add(bestellung.BestellNr);
                    item.SubItems.Add(bestellung.Betragoffen);
                    BetterListViewSubItem betragSubItem = new BetterListViewSubItem(current.fWert);
                    item.Tag = current;
                    item.SubItems.Add(betragSubItem);
                    this.betterListView1.Items.Add(item);
                    double zahlbetrag = double.Parse(current.fWert, CultureInfo.InvariantCulture);
                    double skontoBetrag = double.Parse(current.skonto.fWert, CultureInfo.InvariantCulture);
                    double restOffen = double.Parse(bestellung.Betragoffen, CultureInfo.InvariantCulture) - double.Parse(current.fWert, CultureInfo.InvariantCulture);
                    // A row is tinted when money would stay open on the order and that remainder
                    // is not exactly the discount. For example, open 100.00, payment 98.00 and
                    // skonto "2.00" leave 2.00, which equals the discount, so the row stays plain.
                    // Payment 90.00 leaves 10.00 and the row is tinted.
                    if ((restOffen.ToString("F2").Replace(",", ".") != "0.00") && (current.skonto.fWert != restOffen.ToString("F2").Replace(",", ".")))
                    {
                        item.BackColor = Color.LightYellow;
                    }
                    zugeordnetGesamt += double.Parse(current.mahnkosten.fWert, CultureInfo.InvariantCulture);
                    item.SubItems.Add(current.mahnkosten.fWert);
                    item.SubItems.Add(current.steuererstattung.fWert);
                    item.SubItems.Add(current.vorschussBuchung.fWert);
                    zugeordnetGesamt += double.Parse(current.fWert, CultureInfo.InvariantCulture);
                    this.fVorsteuerGesamt += double.Parse(current.steuererstattung.fWert, CultureInfo.InvariantCulture);
                    zugeordnetGesamt += double.Parse(current.vorschussBuchung.fWert, CultureInfo.InvariantCulture);
                }
            }
            zugeordnetGesamt = (zugeordnetGesamt - this.fVorsteuerGesamt);
            string zugeordnetText = zugeordnetGesamt.ToString("F2").Replace(",", ".");
            this.tb_Vorsteuer.Text = this.fVorsteuerGesamt.ToString("F2").Replace(",", ".");
            // Green means the assigned total matches the bank amount to the cent. Red means too
            // much is assigned, and light yellow means too little.
            if (zugeordnetText == this.bbetrag.Text)
            {
                this.tbZugeordnet.BackColor = Color.LightGreen;
            }
            else if (zugeordnetGesamt > bankBetrag)
            {
                this.tbZugeordnet.BackColor = Color.Red;
            }
            else if (zugeordnetGesamt < bankBetrag)
            {
                this.tbZugeordnet.BackColor = Color.LightYellow;
            }
            // Example: bank 107.50 and one row with payment 100.00 and fees 7.50 give a total of
            // 107.50. The difference is "0.00", both boxes turn green, and setSteuerDatei then
            // ticks Verbuchen by itself.
            double differenz = bankBetrag - zugeordnetGesamt;
            this.tbDifferenz.Text = differenz.ToString("F2").Replace(",", ".");
            if (this.tbDifferenz.Text == "0.00")
            {
                this.tbDifferenz.BackColor = Color.LightGreen;
            }
            else if ((differenz > 0.0) || (differenz < 0.0))
            {
                this.tbDifferenz.BackColor = Color.LightCoral;
            }
            this.tbZugeordnet.Text = zugeordnetText;
        }

        /// <summary>
        /// Lets the user pick a tax file from disk. Cancelling leaves FileName empty, so nothing is
        /// loaded.
        /// </summary>
        private void btn_Steuerdatei_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog {
                Multiselect = false
            };
            dialog.ShowDialog();
            if (dialog.FileName.Length >= 1)
            {
                this.setSteuerDatei(dialog.FileName, null);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Searches the loaded order list. Invoice number, order number, EbayName, external order
        /// number and customer number must match exactly. Company, last name and first name match
        /// as case-insensitive substrings. An empty search box matches every order through the
        /// substring checks. Results fill lvJTL in one update, and an empty result shows a message
        /// instead.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            this.lvJTL.Items.Clear();
            List<bestellungen> list = ALFmain.compare.bestellung.FindAll(x => (((((((x.cRechnungsNr == this.suche_feld.Text) || (x.BestellNr == this.suche_feld.Text)) || (x.EbayName == this.suche_feld.Text)) || (x.extBestellNr == this.suche_feld.Text)) || (x.Firma.ToUpper().Contains(this.suche_feld.Text.ToUpper()) || x.cNachname.ToUpper().Contains(this.suche_feld.Text.ToUpper()))) || (x.cVorname.ToUpper().Contains(this.suche_feld.Text.ToUpper()) || (x.KundenNr == this.suche_feld.Text)))));
            List<BetterListViewItem> itemsList = new List<BetterListViewItem>();
            foreach (bestellungen bestellung in list)
            {
                BetterListViewItem item = new BetterListViewItem(bestellung.cRechnungsNr);
                item.SubItems.Add(bestellung.BestellNr);
                item.SubItems.Add(bestellung.extBestellNr);
                item.SubItems.Add(bestellung.Firma);
                item.SubItems.Add(bestellung.cVorname);
                item.SubItems.Add(bestellung.cNachname);
                item.SubItems.Add(bestellung.KundenNr);
                item.SubItems.Add(bestellung.Betragoffen);
                item.SubItems.Add(bestellung.EbayName);
                item.Tag = bestellung;
                itemsList.Add(item);
            }
            if (itemsList.Count > 0)
            {
                this.lvJTL.BeginUpdate();
                this.lvJTL.Items.AddRange(itemsList.ToArray());
                this.lvJTL.EndUpdate();
                this.highlightRowsJTL();
            }
            else
            {
                MessageBox.Show("Keine Positionen gefunden");
            }
        }

        /// <summary>
        /// Gives a newly assigned order a fresh discount record capped at its BetragSkonto. The
        /// discount is applied only when bank amount + discount equals the order total to the cent.
        /// Example: total "100.00", BetragSkonto 2.00 and bank 98.00 give 98 + 2 = "100.00", so
        /// skonto becomes "2.00" and the row's payment drops from 100.00 to 98.00. Otherwise the
        /// payment stays the same and the new discount record keeps no amount set here.
        /// </summary>
        private void checkSkontoManuell(bestellungen Tag)
        {
            try
            {
                buchungsDaten daten = this.umsatz.positivBuchung.Find(x => x.bestellung == Tag);
                buchungSkonto skonto1 = new buchungSkonto {
                    maxSkonto = Tag.BetragSkonto
                };
                if ((double.Parse(this.umsatz.Betrag, CultureInfo.InvariantCulture) + Tag.BetragSkonto).ToString("F2").Replace(",", ".") == Tag.Betrag)
                {
                    skonto1.fWert = Tag.BetragSkonto.ToString("F2").Replace(",", ".");
                    daten.fWert = (double.Parse(daten.fWert, CultureInfo.InvariantCulture) - Tag.BetragSkonto).ToString("F2").Replace(",", ".");
                }
                daten.skonto = skonto1;
            }
            catch (Exception)
            {
            }
        }

        private void checkEingabe(string eingabe)
        {
        }

        /// <summary>
        /// Shows the order chosen in the combo box. The raw "System.Data.DataRowView" value appears
        /// while binding is incomplete and is ignored. The lookup runs in compare.bestellungBack,
        /// while the rest of the form uses compare.bestellung.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.comboBox1.SelectedValue != null) && (this.comboBox1.SelectedValue.ToString() != "System.Data.DataRowView"))
            {
                bestellungen matchedBestellung = ALFmain.compare.bestellungBack.Find(x => x.kBestellung == Convert.ToInt32(this.comboBox1.SelectedValue.ToString()));
                if (matchedBestellung != null)
                {
                    this.setJTLBestellung(matchedBestellung);
                }
            }
        }

        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sums fees, overpayment and payment of the assigned rows. Unlike alleZugeordneten, it
        /// leaves out tax refund and advance and adds ueberzahlung.
        /// </summary>
        private double getZugeordnetGesamtBetrag()
        {
            double zugeordnetGesamt = 0.0;
            foreach (buchungsDaten current in this.umsatz.positivBuchung)
            {
                if (current.zugeordnet)
                {
                    zugeordnetGesamt += double.Parse(current.mahnkosten.fWert, CultureInfo.InvariantCulture);
                    zugeordnetGesamt += double.Parse(current.ueberzahlung.fWert, CultureInfo.InvariantCulture);
                    zugeordnetGesamt += double.Parse(current.fWert, CultureInfo.InvariantCulture);
                }
            }
            return zugeordnetGesamt;
        }

        /// <summary>
        /// For each turnover whose best match names an order, it picks a colour band from
        /// matchtype. The checks run in ascending order, so the last one that passes wins. For
        /// example, matchtype 35 passes &gt;9, &gt;19 and &gt;29 and ends on Bisque. The order
        /// lookup is marshalled onto lvJTL's UI thread with Invoke.
        /// </summary>
        private void highlightRowsJTL()
        {
            Color farbe = Color.Empty;
            foreach (umsaetze umsatze in ALFmain.umsatzliste)
            {
                highestMatch match = umsatze.highestMatch;
                if (match.kBestellung > 0)
                {
                    if (match.matchtype > 9)
                    {
                        farbe = Color.Beige;
                    }
                    if (match.matchtype > 0x13)
                    {
                        farbe = Color.LightYellow;
                    }
                    if (match.matchtype > 0x1d)
                    {
                        farbe = Color.Bisque;
                    }
                    if (match.matchtype > 0x27)
                    {
                        farbe = Color.PaleGreen;
                    }
                    if (match.matchtype > 0x31)
                    {
                        farbe = Color.Green;
                    }
                    if (match.matchtype > 0)
                    {
                        this.lvJTL.Invoke(new MethodInvoker(delegate {
                            bestellungen bestellung = ALFmain.compare.bestellung.Find(x => x.kBestellung == match.kBestellung);
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Designer layout code. It builds both tabs of tabControl1, including the search tab that
        /// the constructor removes again, and connects the menu, button, combo and check-box
        /// handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BELMEFENZahlung));
            this.groupBox1 = new GroupBox();
            this.tb_Vorsteuer = new TextBox();
            this.label14 = new Label();
            this.label19 = new Label();
            this.tbDifferenz = new TextBox();
            this.tbZugeordnet = new TextBox();
            this.label18 = new Label();
            this.vzweck = new TextBox();
            this.checkBox1 = new CheckBox();
            this.button1 = new Button();
            this.label4 = new Label();
            this.label2 = new Label();
            this.von = new TextBox();
            this.bbetrag = new TextBox();
            this.label1 = new Label();
            this.groupBox2 = new GroupBox();
            this.btn_Steuerdatei = new Button();
            this.tbMahngebuehr = new TextBox();
            this.lblGebuehr = new Label();
            this.tbMahnstufe = new TextBox();
            this.lblMahnstufe = new Label();
            this.tabControl2 = new TabControl();
            this.tabPage3 = new TabPage();
            this.label8 = new Label();
            this.label6 = new Label();
            this.betragoffen = new TextBox();
            this.bestellnr = new TextBox();
            this.ext = new TextBox();
            this.firma = new TextBox();
            this.skonto = new TextBox();
            this.zahlart = new TextBox();
            this.vname = new TextBox();
            this.nname = new TextBox();
            this.ebayname = new TextBox();
            this.kundennr = new TextBox();
            this.jtlbetrag = new TextBox();
            this.rgnr = new TextBox();
            this.label15 = new Label();
            this.label5 = new Label();
            this.label7 = new Label();
            this.label3 = new Label();
            this.label9 = new Label();
            this.label13 = new Label();
            this.label11 = new Label();
            this.label10 = new Label();
            this.tabPage4 = new TabPage();
            this.lvZahlungen = new BetterListView();
            this.betterListViewColumnHeader17 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader18 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader19 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader20 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader21 = new BetterListViewColumnHeader();
            this.tabPage5 = new TabPage();
            this.lvKundenkonto = new BetterListView();
            this.betterListViewColumnHeader25 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader26 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader27 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader28 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader29 = new BetterListViewColumnHeader();
            this.contextMenuStrip3 = new ContextMenuStrip(this.components);
            this.zuordnenToolStripMenuItem1 = new ToolStripMenuItem();
            this.tabPage6 = new TabPage();
            this.lvArtikel = new BetterListView();
            this.betterListViewColumnHeader22 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader23 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader24 = new BetterListViewColumnHeader();
            this.groupBox3 = new GroupBox();
            this.betterListView1 = new BetterListView();
            this.betterListViewColumnHeader2 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader6 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader3 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader4 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader15 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader16 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader5 = new BetterListViewColumnHeader();
            this.comboBox1 = new ComboBox();
            this.label12 = new Label();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.aufhebenToolStripMenuItem = new ToolStripMenuItem();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lvJTL = new BetterListView();
            this.betterListViewColumnHeader7 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader8 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader9 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader10 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader11 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader12 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader13 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader14 = new BetterListViewColumnHeader();
            this.betterListViewColumnHeader1 = new BetterListViewColumnHeader();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.zuordnenToolStripMenuItem = new ToolStripMenuItem();
            this.artikelAnzeigenToolStripMenuItem = new ToolStripMenuItem();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.button4 = new Button();
            this.suche_feld = new TextBox();
            this.panel1 = new Panel();
            this.subtxt = new Label();
            this.headlineText = new Label();
            this.pictureBox1 = new PictureBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((ISupportInitialize)this.lvZahlungen).BeginInit();
            this.tabPage5.SuspendLayout();
            ((ISupportInitialize)this.lvKundenkonto).BeginInit();
            this.contextMenuStrip3.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((ISupportInitialize)this.lvArtikel).BeginInit();
            this.groupBox3.SuspendLayout();
            ((ISupportInitialize)this.betterListView1).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.lvJTL).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.groupBox1.Controls.Add(this.tb_Vorsteuer);
            this.groupBox1.Controls.Add(this.label14);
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
            this.groupBox1.Location = new Point(9, 68);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x2f0, 0x7b);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Kontoauszug";
            this.tb_Vorsteuer.Location = new Point(0x200, 0x2b);
            this.tb_Vorsteuer.Name = "tb_Vorsteuer";
            this.tb_Vorsteuer.ReadOnly = true;
            this.tb_Vorsteuer.Size = new Size(0x44, 20);
            this.tb_Vorsteuer.TabIndex = 14;
            this.label14.AutoSize = true;
            this.label14.Location = new Point(0x1fd, 0x16);
            this.label14.Name = "label14";
            this.label14.Size = new Size(0x34, 13);
            this.label14.TabIndex = 13;
            this.label14.Text = "Vorsteuer";
            this.label19.AutoSize = true;
            this.label19.Location = new Point(580, 0x17);
            this.label19.Name = "label19";
            this.label19.Size = new Size(0x31, 13);
            this.label19.TabIndex = 12;
            this.label19.Text = "Differenz";
            this.tbDifferenz.Location = new Point(0x247, 0x2b);
            this.tbDifferenz.Name = "tbDifferenz";
            this.tbDifferenz.ReadOnly = true;
            this.tbDifferenz.Size = new Size(0x3f, 20);
            this.tbDifferenz.TabIndex = 11;
            this.tbZugeordnet.Location = new Point(0x1b6, 0x2b);
            this.tbZugeordnet.Name = "tbZugeordnet";
            this.tbZugeordnet.ReadOnly = true;
            this.tbZugeordnet.Size = new Size(0x44, 20);
            this.tbZugeordnet.TabIndex = 10;
            this.label18.AutoSize = true;
            this.label18.Location = new Point(0x1b3, 0x17);
            this.label18.Name = "label18";
            this.label18.Size = new Size(0x3e, 13);
            this.label18.TabIndex = 9;
            this.label18.Text = "Zugeordnet";
            this.vzweck.Location = new Point(10, 0x5d);
            this.vzweck.Name = "vzweck";
            this.vzweck.Size = new Size(0x281, 20);
            this.vzweck.TabIndex = 8;
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(0x28e, 0x2d);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.RightToLeft = RightToLeft.No;
            this.checkBox1.Size = new Size(0x4e, 0x11);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Verbuchen";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            this.button1.Location = new Point(0x291, 90);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x3e, 0x17);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0x162, 0x17);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x26, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Betrag";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 0x17);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x23, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Name";
            this.von.Location = new Point(7, 0x2b);
            this.von.Name = "von";
            this.von.Size = new Size(0x155, 20);
            this.von.TabIndex = 4;
            this.bbetrag.Location = new Point(0x162, 0x2b);
            this.bbetrag.Name = "bbetrag";
            this.bbetrag.ReadOnly = true;
            this.bbetrag.Size = new Size(0x50, 20);
            this.bbetrag.TabIndex = 2;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 0x48);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x67, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Verwendungszweck";
            this.groupBox2.Controls.Add(this.btn_Steuerdatei);
            this.groupBox2.Controls.Add(this.tbMahngebuehr);
            this.groupBox2.Controls.Add(this.lblGebuehr);
            this.groupBox2.Controls.Add(this.tbMahnstufe);
            this.groupBox2.Controls.Add(this.lblMahnstufe);
            this.groupBox2.Controls.Add(this.tabControl2);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.comboBox1);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Location = new Point(7, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0x2cd, 0x182);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Bestellung JTL-Wawi";
            this.btn_Steuerdatei.Location = new Point(0x150, 0x17);
            this.btn_Steuerdatei.Name = "btn_Steuerdatei";
            this.btn_Steuerdatei.Size = new Size(0x90, 0x17);
            this.btn_Steuerdatei.TabIndex = 0x26;
            this.btn_Steuerdatei.Text = "Steuerdatei laden";
            this.btn_Steuerdatei.UseVisualStyleBackColor = true;
            this.btn_Steuerdatei.Click += new EventHandler(this.btn_Steuerdatei_Click);
            this.tbMahngebuehr.Location = new Point(0x279, 30);
            this.tbMahngebuehr.Name = "tbMahngebuehr";
            this.tbMahngebuehr.Size = new Size(0x42, 20);
            this.tbMahngebuehr.TabIndex = 0x25;
            this.tbMahngebuehr.Visible = false;
            this.lblGebuehr.AutoSize = true;
            this.lblGebuehr.Location = new Point(0x279, 13);
            this.lblGebuehr.Name = "lblGebuehr";
            this.lblGebuehr.Size = new Size(0x2a, 13);
            this.lblGebuehr.TabIndex = 0x24;
            this.lblGebuehr.Text = "Gebühr";
            this.lblGebuehr.Visible = false;
            this.tbMahnstufe.Location = new Point(0x1f9, 30);
            this.tbMahnstufe.Name = "tbMahnstufe";
            this.tbMahnstufe.Size = new Size(0x7c, 20);
            this.tbMahnstufe.TabIndex = 0x23;
            this.tbMahnstufe.Visible = false;
            this.lblMahnstufe.AutoSize = true;
            this.lblMahnstufe.Location = new Point(0x1f9, 13);
            this.lblMahnstufe.Name = "lblMahnstufe";
            this.lblMahnstufe.Size = new Size(0x39, 13);
            this.lblMahnstufe.TabIndex = 0x22;
            this.lblMahnstufe.Text = "Mahnstufe";
            this.lblMahnstufe.Visible = false;
            this.tabControl2.Controls.Add(this.tabPage3);
            this.tabControl2.Controls.Add(this.tabPage4);
            this.tabControl2.Controls.Add(this.tabPage5);
            this.tabControl2.Controls.Add(this.tabPage6);
            this.tabControl2.Location = new Point(9, 0x32);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new Size(0x2b8, 0xc2);
            this.tabControl2.TabIndex = 7;
            this.tabPage3.BackColor = SystemColors.Control;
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
            this.tabPage3.Location = new Point(4, 0x16);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(688, 168);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Treffer";
            this.label8.AutoSize = true;
            this.label8.Location = new Point(0x153, 0x80);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x3f, 13);
            this.label8.TabIndex = 50;
            this.label8.Text = "Zahlungsart";
            this.label6.AutoSize = true;
            this.label6.Location = new Point(0x151, 0x30);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x45, 13);
            this.label6.TabIndex = 0x31;
            this.label6.Text = "ext. BestellNr";
            this.betragoffen.Location = new Point(0x41, 0x7d);
            this.betragoffen.Name = "betragoffen";
            this.betragoffen.Size = new Size(0x69, 20);
            this.betragoffen.TabIndex = 0x2c;
            this.bestellnr.Location = new Point(0x19c, 0x12);
            this.bestellnr.Name = "bestellnr";
            this.bestellnr.Size = new Size(0xfc, 20);
            this.bestellnr.TabIndex = 0x1d;
            this.ext.Location = new Point(0x19c, 0x2d);
            this.ext.Name = "ext";
            this.ext.Size = new Size(0xfc, 20);
            this.ext.TabIndex = 30;
            this.firma.Location = new Point(0x41, 0x2d);
            this.firma.Name = "firma";
            this.firma.Size = new Size(0x106, 20);
            this.firma.TabIndex = 0x1f;
            this.skonto.Location = new Point(220, 0x7d);
            this.skonto.Name = "skonto";
            this.skonto.Size = new Size(0x6b, 20);
            this.skonto.TabIndex = 0x2f;
            this.zahlart.Location = new Point(0x19c, 0x7d);
            this.zahlart.Name = "zahlart";
            this.zahlart.Size = new Size(0xf8, 20);
            this.zahlart.TabIndex = 0x2e;
            this.vname.Location = new Point(0x41, 0x13);
            this.vname.Name = "vname";
            this.vname.Size = new Size(0x74, 20);
            this.vname.TabIndex = 0x22;
            this.nname.Location = new Point(0xbb, 0x13);
            this.nname.Name = "nname";
            this.nname.Size = new Size(140, 20);
            this.nname.TabIndex = 0x23;
            this.ebayname.Location = new Point(220, 0x49);
            this.ebayname.Name = "ebayname";
            this.ebayname.Size = new Size(0x6b, 20);
            this.ebayname.TabIndex = 0x2b;
            this.kundennr.Location = new Point(0x41, 0x48);
            this.kundennr.Name = "kundennr";
            this.kundennr.Size = new Size(0x94, 20);
            this.kundennr.TabIndex = 0x25;
            this.jtlbetrag.Location = new Point(0x41, 0x63);
            this.jtlbetrag.Name = "jtlbetrag";
            this.jtlbetrag.Size = new Size(0x106, 20);
            this.jtlbetrag.TabIndex = 0x26;
            this.rgnr.Location = new Point(0x19c, 0x62);
            this.rgnr.Name = "rgnr";
            this.rgnr.Size = new Size(0xf8, 20);
            this.rgnr.TabIndex = 0x29;
            this.label15.AutoSize = true;
            this.label15.Location = new Point(0xb0, 0x80);
            this.label15.Name = "label15";
            this.label15.Size = new Size(0x29, 13);
            this.label15.TabIndex = 0x30;
            this.label15.Text = "Skonto";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(0x165, 0x16);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x31, 13);
            this.label5.TabIndex = 0x20;
            this.label5.Text = "BestellNr";
            this.label7.AutoSize = true;
            this.label7.Location = new Point(0x1b, 0x30);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x20, 13);
            this.label7.TabIndex = 0x21;
            this.label7.Text = "Firma";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x1a, 0x80);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x21, 13);
            this.label3.TabIndex = 0x2d;
            this.label3.Text = "Offen";
            this.label9.AutoSize = true;
            this.label9.Location = new Point(0x18, 0x16);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x23, 13);
            this.label9.TabIndex = 0x24;
            this.label9.Text = "Name";
            this.label13.AutoSize = true;
            this.label13.Location = new Point(0x14d, 0x65);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x49, 13);
            this.label13.TabIndex = 0x2a;
            this.label13.Text = "RechnungsNr";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(0x15, 0x65);
            this.label11.Name = "label11";
            this.label11.Size = new Size(0x26, 13);
            this.label11.TabIndex = 0x27;
            this.label11.Text = "Betrag";
            this.label10.AutoSize = true;
            this.label10.Location = new Point(4, 0x4b);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x37, 13);
            this.label10.TabIndex = 40;
            this.label10.Text = "KundenNr";
            this.tabPage4.BackColor = SystemColors.Control;
            this.tabPage4.Controls.Add(this.lvZahlungen);
            this.tabPage4.Location = new Point(4, 0x16);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new Padding(3);
            this.tabPage4.Size = new Size(688, 168);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "Zahlungseingang";
            this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader17);
            this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader18);
            this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader19);
            this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader20);
            this.lvZahlungen.Columns.Add(this.betterListViewColumnHeader21);
            this.lvZahlungen.Dock = DockStyle.Fill;
            this.lvZahlungen.GridLines = BetterListViewGridLines.Horizontal | BetterListViewGridLines.Vertical;
            this.lvZahlungen.Location = new Point(3, 3);
            this.lvZahlungen.Name = "lvZahlungen";
            this.lvZahlungen.Size = new Size(682, 162);
            this.lvZahlungen.TabIndex = 0;
            this.betterListViewColumnHeader17.Name = "betterListViewColumnHeader17";
            this.betterListViewColumnHeader17.Text = "Datum";
            this.betterListViewColumnHeader17.Width = 0x51;
            this.betterListViewColumnHeader18.Name = "betterListViewColumnHeader18";
            this.betterListViewColumnHeader18.Text = "Zahlungsart";
            this.betterListViewColumnHeader18.Width = 0x8d;
            this.betterListViewColumnHeader19.Name = "betterListViewColumnHeader19";
            this.betterListViewColumnHeader19.Text = "Betrag";
            this.betterListViewColumnHeader19.Width = 0x43;
            this.betterListViewColumnHeader20.Name = "betterListViewColumnHeader20";
            this.betterListViewColumnHeader20.Text = "Hinweis";
            this.betterListViewColumnHeader20.Width = 0x106;
            this.betterListViewColumnHeader21.Name = "betterListViewColumnHeader21";
            this.betterListViewColumnHeader21.Text = "TransactionsId";
            this.tabPage5.BackColor = SystemColors.Control;
            this.tabPage5.Controls.Add(this.lvKundenkonto);
            this.tabPage5.Location = new Point(4, 0x16);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new Padding(3);
            this.tabPage5.Size = new Size(688, 168);
            this.tabPage5.TabIndex = 2;
            this.tabPage5.Text = "Kundenkonto";
            this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader25);
            this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader26);
            this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader27);
            this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader28);
            this.lvKundenkonto.Columns.Add(this.betterListViewColumnHeader29);
            this.lvKundenkonto.ContextMenuStripItems = this.contextMenuStrip3;
            this.lvKundenkonto.Dock = DockStyle.Fill;
            this.lvKundenkonto.GridLines = BetterListViewGridLines.Horizontal | BetterListViewGridLines.Vertical;
            this.lvKundenkonto.Location = new Point(3, 3);
            this.lvKundenkonto.Name = "lvKundenkonto";
            this.lvKundenkonto.Size = new Size(682, 162);
            this.lvKundenkonto.TabIndex = 0;
            this.betterListViewColumnHeader25.Name = "betterListViewColumnHeader25";
            this.betterListViewColumnHeader25.Text = "BestellNr";
            this.betterListViewColumnHeader25.Width = 0x7c;
            this.betterListViewColumnHeader26.Name = "betterListViewColumnHeader26";
            this.betterListViewColumnHeader26.Text = "RechnungsNr";
            this.betterListViewColumnHeader27.Name = "betterListViewColumnHeader27";
            this.betterListViewColumnHeader27.Text = "Betrag";
            this.betterListViewColumnHeader28.Name = "betterListViewColumnHeader28";
            this.betterListViewColumnHeader28.Text = "Offen";
            this.betterListViewColumnHeader29.Name = "betterListViewColumnHeader29";
            this.betterListViewColumnHeader29.Text = "Gutschrift";
            this.contextMenuStrip3.Items.AddRange(new ToolStripItem[] { this.zuordnenToolStripMenuItem1 });
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            this.contextMenuStrip3.Size = new Size(0x7f, 0x1a);
            this.zuordnenToolStripMenuItem1.Name = "zuordnenToolStripMenuItem1";
            this.zuordnenToolStripMenuItem1.Size = new Size(0x7e, 0x16);
            this.zuordnenToolStripMenuItem1.Text = "Zuordnen";
            this.zuordnenToolStripMenuItem1.Click += new EventHandler(this.zuordnenToolStripMenuItem1_Click);
            this.tabPage6.BackColor = SystemColors.Control;
            this.tabPage6.Controls.Add(this.lvArtikel);
            this.tabPage6.Location = new Point(4, 0x16);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new Padding(3);
            this.tabPage6.Size = new Size(688, 168);
            this.tabPage6.TabIndex = 3;
            this.tabPage6.Text = "Artikel";
            this.lvArtikel.Columns.Add(this.betterListViewColumnHeader22);
            this.lvArtikel.Columns.Add(this.betterListViewColumnHeader23);
            this.lvArtikel.Columns.Add(this.betterListViewColumnHeader24);
            this.lvArtikel.Dock = DockStyle.Fill;
            this.lvArtikel.GridLines = BetterListViewGridLines.Horizontal | BetterListViewGridLines.Vertical;
            this.lvArtikel.Location = new Point(3, 3);
            this.lvArtikel.Name = "lvArtikel";
            this.lvArtikel.Size = new Size(682, 162);
            this.lvArtikel.TabIndex = 0;
            this.betterListViewColumnHeader22.Name = "betterListViewColumnHeader22";
            this.betterListViewColumnHeader22.Text = "Name";
            this.betterListViewColumnHeader22.Width = 0x171;
            this.betterListViewColumnHeader23.Name = "betterListViewColumnHeader23";
            this.betterListViewColumnHeader23.Text = "Anzahl";
            this.betterListViewColumnHeader24.Name = "betterListViewColumnHeader24";
            this.betterListViewColumnHeader24.Text = "Preis";
            this.groupBox3.Controls.Add(this.betterListView1);
            this.groupBox3.Location = new Point(6, 0xf7);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(0x2bb, 130);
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
            this.betterListView1.GridLines = BetterListViewGridLines.Horizontal | BetterListViewGridLines.Vertical;
            this.betterListView1.Location = new Point(12, 0x13);
            this.betterListView1.Name = "betterListView1";
            this.betterListView1.Size = new Size(0x2af, 0x65);
            this.betterListView1.TabIndex = 0;
            this.betterListView1.SelectedIndexChanged += new EventHandler(this.betterListView1_SelectedIndexChanged);
            this.betterListViewColumnHeader2.Name = "betterListViewColumnHeader2";
            this.betterListViewColumnHeader2.Text = "RechnungsNr";
            this.betterListViewColumnHeader2.Width = 0x6b;
            this.betterListViewColumnHeader6.Name = "betterListViewColumnHeader6";
            this.betterListViewColumnHeader6.Text = "AuftragsNr";
            this.betterListViewColumnHeader6.Width = 0x5b;
            this.betterListViewColumnHeader3.Name = "betterListViewColumnHeader3";
            this.betterListViewColumnHeader3.Text = "Rechnung Offen";
            this.betterListViewColumnHeader3.Width = 0x5e;
            this.betterListViewColumnHeader4.Name = "betterListViewColumnHeader4";
            this.betterListViewColumnHeader4.Text = "Zahlbetrag";
            this.betterListViewColumnHeader4.Width = 0x5e;
            this.betterListViewColumnHeader15.Name = "betterListViewColumnHeader15";
            this.betterListViewColumnHeader15.Text = "Mahn- /Inkassokosten";
            this.betterListViewColumnHeader15.Width = 0x8a;
            this.betterListViewColumnHeader16.Name = "betterListViewColumnHeader16";
            this.betterListViewColumnHeader16.Text = "Steuererstattung";
            this.betterListViewColumnHeader16.Width = 0x79;
            this.betterListViewColumnHeader5.Name = "betterListViewColumnHeader5";
            this.betterListViewColumnHeader5.Text = "Vorschusserstattung";
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(0x7a, 0x17);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(0xd0, 0x15);
            this.comboBox1.TabIndex = 0x11;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            this.label12.AutoSize = true;
            this.label12.Location = new Point(0x11, 0x1a);
            this.label12.Name = "label12";
            this.label12.Size = new Size(0x52, 13);
            this.label12.TabIndex = 0x10;
            this.label12.Text = "Ähnliche Treffer";
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] { this.aufhebenToolStripMenuItem });
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new Size(0x7f, 0x1a);
            this.contextMenuStrip2.Opening += new CancelEventHandler(this.contextMenuStrip2_Opening);
            this.aufhebenToolStripMenuItem.Name = "aufhebenToolStripMenuItem";
            this.aufhebenToolStripMenuItem.Size = new Size(0x7e, 0x16);
            this.aufhebenToolStripMenuItem.Text = "Aufheben";
            this.aufhebenToolStripMenuItem.Click += new EventHandler(this.aufhebenToolStripMenuItem_Click);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new Point(9, 0xc5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(0x2f0, 0x1a7);
            this.tabControl1.TabIndex = 3;
            this.tabPage1.BackColor = SystemColors.Control;
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Location = new Point(4, 0x16);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(0x2e8, 0x18d);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Zugeordnete Bestellungen";
            this.tabPage2.BackColor = SystemColors.Control;
            this.tabPage2.Controls.Add(this.tableLayoutPanel1);
            this.tabPage2.Location = new Point(4, 0x16);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(0x2e8, 0x18d);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "nach Bestellungen Suchen";
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Controls.Add(this.lvJTL, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Size = new Size(0x2e2, 0x187);
            this.tableLayoutPanel1.TabIndex = 0;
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
            this.lvJTL.Dock = DockStyle.Fill;
            this.lvJTL.EmptyText = new BetterListViewEmptyText("Bestellungen werden abgerufen..", new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0), SystemColors.GrayText);
            this.lvJTL.GridLines = BetterListViewGridLines.Horizontal | BetterListViewGridLines.Vertical;
            this.lvJTL.Location = new Point(3, 0x26);
            this.lvJTL.MultiSelect = false;
            this.lvJTL.Name = "lvJTL";
            this.lvJTL.Size = new Size(0x2dc, 350);
            this.lvJTL.TabIndex = 1;
            this.betterListViewColumnHeader7.Name = "betterListViewColumnHeader7";
            this.betterListViewColumnHeader7.Text = "RechnungsNr";
            this.betterListViewColumnHeader7.Width = 0x52;
            this.betterListViewColumnHeader8.Name = "betterListViewColumnHeader8";
            this.betterListViewColumnHeader8.Text = "BestellNr";
            this.betterListViewColumnHeader8.Width = 0x45;
            this.betterListViewColumnHeader9.Name = "betterListViewColumnHeader9";
            this.betterListViewColumnHeader9.Text = "ext BestellNr";
            this.betterListViewColumnHeader9.Width = 0x52;
            this.betterListViewColumnHeader10.Name = "betterListViewColumnHeader10";
            this.betterListViewColumnHeader10.Text = "Firma";
            this.betterListViewColumnHeader10.Width = 0x49;
            this.betterListViewColumnHeader11.Name = "betterListViewColumnHeader11";
            this.betterListViewColumnHeader11.Text = "Vorname";
            this.betterListViewColumnHeader11.Width = 100;
            this.betterListViewColumnHeader12.Name = "betterListViewColumnHeader12";
            this.betterListViewColumnHeader12.Text = "Name";
            this.betterListViewColumnHeader12.Width = 90;
            this.betterListViewColumnHeader13.Name = "betterListViewColumnHeader13";
            this.betterListViewColumnHeader13.Text = "KundenNr";
            this.betterListViewColumnHeader13.Width = 0x4d;
            this.betterListViewColumnHeader14.Name = "betterListViewColumnHeader14";
            this.betterListViewColumnHeader14.Text = "Offen";
            this.betterListViewColumnHeader14.Width = 0x40;
            this.betterListViewColumnHeader1.Name = "betterListViewColumnHeader1";
            this.betterListViewColumnHeader1.Text = "EbayName";
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.zuordnenToolStripMenuItem, this.artikelAnzeigenToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(0x9f, 0x30);
            this.zuordnenToolStripMenuItem.Name = "zuordnenToolStripMenuItem";
            this.zuordnenToolStripMenuItem.Size = new Size(0x9e, 0x16);
            this.zuordnenToolStripMenuItem.Text = "Zuordnen";
            this.zuordnenToolStripMenuItem.Click += new EventHandler(this.zuordnenToolStripMenuItem_Click);
            this.artikelAnzeigenToolStripMenuItem.Name = "artikelAnzeigenToolStripMenuItem";
            this.artikelAnzeigenToolStripMenuItem.Size = new Size(0x9e, 0x16);
            this.artikelAnzeigenToolStripMenuItem.Text = "Artikel anzeigen";
            this.artikelAnzeigenToolStripMenuItem.Click += new EventHandler(this.artikelAnzeigenToolStripMenuItem_Click);
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 84f));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150f));
            this.tableLayoutPanel2.Controls.Add(this.button4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.suche_feld, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.Size = new Size(0x2dc, 0x1d);
            this.tableLayoutPanel2.TabIndex = 2;
            this.button4.Location = new Point(0x1f5, 3);
            this.button4.Name = "button4";
            this.button4.Size = new Size(0x4b, 0x17);
            this.button4.TabIndex = 2;
            this.button4.Text = "Suchen";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click);
            this.suche_feld.Dock = DockStyle.Fill;
            this.suche_feld.Location = new Point(3, 3);
            this.suche_feld.Name = "suche_feld";
            this.suche_feld.Size = new Size(0x1ec, 20);
            this.suche_feld.TabIndex = 1;
            this.panel1.BackColor = Color.White;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.subtxt);
            this.panel1.Controls.Add(this.headlineText);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(770, 0x3e);
            this.panel1.TabIndex = 6;
            this.subtxt.AutoSize = true;
            this.subtxt.Location = new Point(60, 0x1b);
            this.subtxt.Name = "subtxt";
            this.subtxt.Size = new Size(0xe9, 13);
            this.subtxt.TabIndex = 4;
            this.subtxt.Text = "Manuelle Korrektur/Zuordnung zu ihrem Umsatz";
            this.headlineText.AutoSize = true;
            this.headlineText.Font = new Font("Microsoft Sans Serif", 11f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.headlineText.ForeColor = Color.Maroon;
            this.headlineText.Location = new Point(0x3b, 7);
            this.headlineText.Name = "headlineText";
            this.headlineText.Size = new Size(0xe5, 0x12);
            this.headlineText.TabIndex = 3;
            this.headlineText.Text = "Detailansicht - V.O.P Zahlung";
            this.pictureBox1.Image = (Image) resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(8, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x2f, 0x23);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(770, 0x270);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.tabControl1);
            base.Controls.Add(this.groupBox1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BELMEFENZahlung";
            this.Text = "Detailansicht";
            base.Load += new EventHandler(this.mibelixDetail_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            ((ISupportInitialize)this.lvZahlungen).EndInit();
            this.tabPage5.ResumeLayout(false);
            ((ISupportInitialize)this.lvKundenkonto).EndInit();
            this.contextMenuStrip3.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            ((ISupportInitialize)this.lvArtikel).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((ISupportInitialize)this.betterListView1).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.lvJTL).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
        }

        private void setArtikelzurBestellung(bestellungen bestellung)
        {
        }

        /// <summary>
        /// Fills the detail tabs for one order. It sets the text fields, loads articles, the
        /// customer's other orders, payments and the highest reminder level from the database, and
        /// then colours the fields whose values the matcher finds in the turnover's name or purpose
        /// text. All colours are reset to Control first, so only the current order's hits stay
        /// green. A null order leaves the form unchanged.
        /// </summary>
        private void setJTLBestellung(bestellungen bestellung)
        {
            if (bestellung != null)
            {
                try
                {
                    this.skonto.BackColor = SystemColors.Control;
                    this.skonto.Text = "";
                    this.rgnr.Text = bestellung.cRechnungsNr;
                    this.rgnr.BackColor = SystemColors.Control;
                    this.gewaehlteBestellung = bestellung;
                    this.bestellnr.Text = bestellung.BestellNr;
                    this.bestellnr.BackColor = SystemColors.Control;
                    this.firma.Text = bestellung.Firma;
                    this.firma.BackColor = SystemColors.Control;
                    this.ext.Text = bestellung.extBestellNr;
                    this.ext.BackColor = SystemColors.Control;
                    this.vname.Text = bestellung.cVorname;
                    this.vname.BackColor = SystemColors.Control;
                    this.nname.Text = bestellung.cNachname;
                    this.nname.BackColor = SystemColors.Control;
                    this.kundennr.Text = bestellung.KundenNr;
                    this.kundennr.BackColor = SystemColors.Control;
                    this.jtlbetrag.Text = bestellung.Betrag;
                    this.jtlbetrag.BackColor = SystemColors.Control;
                    this.betragoffen.Text = bestellung.Betragoffen;
                    this.betragoffen.BackColor = SystemColors.Control;
                    this.ebayname.BackColor = SystemColors.Control;
                    this.ebayname.Text = bestellung.EbayName;
                    this.groupBox2.Enabled = true;
                    this.lvZahlungen.Items.Clear();
                    this.lvKundenkonto.Items.Clear();
                    this.lvArtikel.Items.Clear();
                    // Each article row shows text, quantity and line total. The total is the unit
                    // price rounded to two places multiplied by the quantity, so 3 × 4.995 shows 3
                    // × 5.00 = 15.00.
                    foreach (DataRow row in pluginInfo.PluginRunner.tool.getSQLResults("use " + pluginInfo.PluginRunner.dbName + " select cast(nAnzahl as int),CAST(ROUND(fVKPreis,2) as decimal(28,2)),CAST(ROUND(tbestellpos.fVKPreis,2) as decimal(28,2))*(cast(nAnzahl as int)),cString from dbo.tbestellpos where tBestellung_kBestellung = " + bestellung.kBestellung).Rows)
                    {
                        BetterListViewItem item = new BetterListViewItem(row[3].ToString());
                        item.SubItems.Add(row[0].ToString());
                        item.SubItems.Add(row[2].ToString());
                        try
                        {
                            // An article is marked green when the order's ebayArtNr, if longer
                            // than 8 characters, appears in the article text.
                            if ((bestellung.ebayArtNr.Length > 8) && row[3].ToString().Contains(bestellung.ebayArtNr))
                            {
                                item.BackColor = Color.LightGreen;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        this.lvArtikel.Items.Add(item);
                    }
                    // Lists every order of the same customer. Open amount = value − payments −
                    // vouchers − credits, rounded to two places. The display order is BestellNr,
                    // RechnungsNr, value, open, credit, so column 5 comes before column 4 to match
                    // the headers.
                    string selcommand = "use " + pluginInfo.PluginRunner.dbName + " SELECT        dbo.tbestellung.kBestellung,dbo.tBestellung.cBestellNr,dbo.trechnung.cRechnungsNr, CAST(ROUND(dbo.vBestellungEckDaten.fWert,2)  as decimal(28,2)), CAST(ROUND(dbo.vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)),CAST(ROUND(vBestellungEckDaten.fWert-vBestellungEckDaten.fZahlung-vBestellungEckDaten.fGutschein-vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)) as fBetragOffen ";
                    selcommand = selcommand + " FROM            dbo.tBestellung INNER JOIN ";
                    selcommand = selcommand + " dbo.vBestellungEckDaten ON dbo.tBestellung.kBestellung = dbo.vBestellungEckDaten.kBestellung LEFT OUTER JOIN ";
                    selcommand = selcommand + " dbo.trechnung ON dbo.tBestellung.tRechnung_kRechnung = dbo.trechnung.kRechnung where dbo.tBestellung.tKunde_kKunde = " + bestellung.kKunde;
                    foreach (DataRow kundenkontoRow in pluginInfo.PluginRunner.tool.getSQLResults(selcommand).Rows)
                    {
                        BetterListViewItem kundenkontoItem = new BetterListViewItem(kundenkontoRow[1].ToString());
                        kundenkontoItem.SubItems.Add(kundenkontoRow[2].ToString());
                        kundenkontoItem.SubItems.Add(kundenkontoRow[3].ToString());
                        kundenkontoItem.SubItems.Add(kundenkontoRow[5].ToString());
                        kundenkontoItem.SubItems.Add(kundenkontoRow[4].ToString());
                        try
                        {
                            // The Tag links the row to the in-memory order, so
                            // zuordnenToolStripMenuItem1_Click can assign it. A customer order
                            // missing from compare.bestellung gets a null Tag.
                            bestellungen matchedBestellung = ALFmain.compare.bestellung.Find(x => x.kBestellung == Convert.ToInt32(kundenkontoRow[0].ToString()));
                            kundenkontoItem.Tag = matchedBestellung;
                        }
                        catch (Exception)
                        {
                        }
                        this.lvKundenkonto.Items.Add(kundenkontoItem);
                    }
                    DataTable table = pluginInfo.PluginRunner.tool.getSQLResults("use " + pluginInfo.PluginRunner.dbName + " select tZahlung.cName,tZahlungsart.cName , dDatum , fBetrag,cHinweis,cExternalTransactionId from dbo.tzahlung left join dbo.tzahlungsart on tzahlungsart.kzahlungsart = tzahlung.kzahlungsart  where kBestellung = " + bestellung.kBestellung);
                    if (table.Rows.Count == 0)
                    {
                        this.lvZahlungen.EmptyText = (BetterListViewEmptyText)"Keine Zahlungseingänge gefunden";
                    }
                    else
                    {
                        foreach (DataRow zahlungRow in table.Rows)
                        {
                            // Dates are shown as dd.MM.yyyy. The name column shows the payment
                            // name once when it equals the payment-type name, and otherwise as
                            // "name ( type )".
                            BetterListViewItem zahlungItem = new BetterListViewItem(DateTime.Parse(zahlungRow[2].ToString()).ToString("dd.MM.yyyy"));
                            if (zahlungRow[0].ToString() == zahlungRow[1].ToString())
                            {
                                zahlungItem.SubItems.Add(zahlungRow[0].ToString());
                            }
                            else
                            {
                                zahlungItem.SubItems.Add(zahlungRow[0]?.ToString() + " ( " + zahlungRow[1]?.ToString() + " )");
                            }
                            try
                            {
                                // The amount is parsed and formatted in the current culture, with
                                // a comma turned into a dot. A value that cannot be parsed leaves
                                // an empty cell instead of stopping the list.
                                zahlungItem.SubItems.Add(double.Parse(zahlungRow[3].ToString()).ToString("F2").Replace(",", "."));
                            }
                            catch (Exception)
                            {
                                zahlungItem.SubItems.Add("");
                            }
                            zahlungItem.SubItems.Add(zahlungRow[4].ToString());
                            zahlungItem.SubItems.Add(zahlungRow[5].ToString());
                            this.lvZahlungen.Items.Add(zahlungItem);
                        }
                    }
                    // Highest reminder level of the invoice, joined with a fixed
                    // collection-service row at nStufe 100. The row is added only while belmefenAuftrag
                    // has status 55 or 59, and it wins TOP 1 over any ordinary level below 100.
                    string mahnstufeSql = "use " + pluginInfo.PluginRunner.dbName + " ;  select TOP 1 cName,fGebuehrPauschal , nStufe from( ";
                    mahnstufeSql = ((mahnstufeSql + "               select tMahnstufe.cName,tMahnstufe.fGebuehrPauschal ,tMahnstufe.nStufe from dbo.tRechnung left outer join dbo.tZahlungsErinnerung on dbo.tZahlungsErinnerung.kRechnung = dbo.tRechnung.kRechnung left join dbo.tMahnstufe on dbo.tMahnstufe.kMahnstufe = dbo.tZahlungsErinnerung.kMahnstufe where tBestellung_kBestellung = " + bestellung.kBestellung + " group by tMahnstufe.cName,tMahnstufe.fGebuehrPauschal,tMahnstufe.nStufe ") + "                union all select 'V.O.P Mahnservice' , '7.50',100 as nStufe from eazybusiness.dbo.belmefenAuftrag left outer join dbo.trechnung on dbo.trechnung.tBestellung_kBestellung = " + bestellung.kBestellung + " and eazybusiness.dbo.belmefenAuftrag.kRechnung = dbo.trechnung.kRechnung and eazybusiness.dbo.belmefenAuftrag.kMandant = " + pluginInfo.PluginRunner.kMandant + " where(nBELMEFENStatus = 55 or nBELMEFENStatus = 59 ) and dbo.trechnung.tBestellung_kBestellung = " + bestellung.kBestellung + " and kMandant = " + pluginInfo.PluginRunner.kMandant + " ) a where nStufe is not null order by nStufe DESC  ");
                    DataTable mahnstufeTable = pluginInfo.PluginRunner.tool.getSQLResults(mahnstufeSql);
                    this.tbMahngebuehr.BackColor = SystemColors.Control;
                    this.tbMahnstufe.BackColor = SystemColors.Control;
                    // With no reminder row, labels and boxes are hidden and cleared, so values
                    // from the previously shown order do not remain.
                    if (mahnstufeTable.Rows.Count == 0)
                    {
                        this.lblGebuehr.Visible = false;
                        this.lblMahnstufe.Visible = false;
                        this.tbMahngebuehr.Visible = false;
                        this.tbMahnstufe.Visible = false;
                        this.tbMahnstufe.Text = "";
                        this.tbMahngebuehr.Text = "";
                    }
                    else
                    {
                        this.lblGebuehr.Visible = true;
                        this.lblMahnstufe.Visible = true;
                        this.tbMahngebuehr.Visible = true;
                        this.tbMahnstufe.Visible = true;
                        this.tbMahnstufe.Text = mahnstufeTable.Rows[0][0].ToString();
                        this.tbMahngebuehr.Text = double.Parse(mahnstufeTable.Rows[0][1].ToString()).ToString("F2").Replace(",", ".");
                    }
                    this.checkBox1.Visible = true;
                    highestMatch match = this.umsatz.morematches.Find(x => x.kBestellung == bestellung.kBestellung);
                    // Each name field turns green on a hit in the account holder name first, and
                    // only then checks the purpose text. The third argument 3 and false are passed
                    // to every person match here.
                    if (PriveRel.matchClass.getMatchPerson(this.umsatz.Name, bestellung.cNachname, PriveRel.punkte.values.NameExact, PriveRel.punkte.values.NameContains, 3, false) > 0)
                    {
                        this.nname.BackColor = Color.LightGreen;
                    }
                    else if (PriveRel.matchClass.getMatchPerson(this.umsatz.Vzweck, bestellung.cNachname, PriveRel.punkte.values.NameExact, PriveRel.punkte.values.NameContains, 3, false) > 0)
                    {
                        this.nname.BackColor = Color.LightGreen;
                    }
                    if (PriveRel.matchClass.getMatchPerson(this.umsatz.Name, bestellung.cVorname, PriveRel.punkte.values.VorNameExact, PriveRel.punkte.values.VorNameContains, 3, false) > 0)
                    {
                        this.vname.BackColor = Color.LightGreen;
                    }
                    else if (PriveRel.matchClass.getMatchPerson(this.umsatz.Vzweck, bestellung.cVorname, PriveRel.punkte.values.VorNameExact, PriveRel.punkte.values.VorNameContains, 3, false) > 0)
                    {
                        this.vname.BackColor = Color.LightGreen;
                    }
                    if (PriveRel.matchClass.getMatchPerson(this.umsatz.Name, bestellung.Firma, PriveRel.punkte.values.FirmaExact, PriveRel.punkte.values.FirmaContain, 3, false) > 0)
                    {
                        this.firma.BackColor = Color.LightGreen;
                    }
                    else if (PriveRel.matchClass.getMatchPerson(this.umsatz.Vzweck, bestellung.Firma, PriveRel.punkte.values.FirmaExact, PriveRel.punkte.values.FirmaContain, 3, false) > 0)
                    {
                        this.firma.BackColor = Color.LightGreen;
                    }
                    // Number fields are matched against the purpose text only, with the value's
                    // own length passed along. The EbayName check uses the customer-number point
                    // values.
                    if (PriveRel.matchClass.getMatch(this.umsatz.Vzweck, bestellung.BestellNr, PriveRel.punkte.values.BestellNummerExact, PriveRel.punkte.values.BestellNummerContains, "BestellNr", bestellung.BestellNr.Length, false) > 0)
                    {
                        this.bestellnr.BackColor = Color.LightGreen;
                    }
                    if (PriveRel.matchClass.getMatch(this.umsatz.Vzweck, bestellung.extBestellNr, PriveRel.punkte.values.extBestellNummerExact, PriveRel.punkte.values.extBestellNummerContains, "ext. BestellNr", bestellung.extBestellNr.Length, false) > 0)
                    {
                        this.ext.BackColor = Color.LightGreen;
                    }
                    if (PriveRel.matchClass.getMatch(this.umsatz.Vzweck, bestellung.KundenNr, PriveRel.punkte.values.KundenNummerExact, PriveRel.punkte.values.KundenNummerContains, "KundenNummer", bestellung.KundenNr.Length, false) > 0)
                    {
                        this.kundennr.BackColor = Color.LightGreen;
                    }
                    if (PriveRel.matchClass.getMatch(this.umsatz.Vzweck, bestellung.EbayName, PriveRel.punkte.values.KundenNummerExact, PriveRel.punkte.values.KundenNummerContains, "EbayName", bestellung.EbayName.Length, false) > 0)
                    {
                        this.ebayname.BackColor = Color.LightGreen;
                    }
                    if (PriveRel.matchClass.getMatch(this.umsatz.Vzweck, bestellung.cRechnungsNr, PriveRel.punkte.values.RechnungsNummerExact, PriveRel.punkte.values.RechnungsNummerContains, "RechnungsNr", bestellung.cRechnungsNr.Length, false) > 0)
                    {
                        this.rgnr.BackColor = Color.LightGreen;
                    }
                    if (PriveRel.matchClass.getMatch(this.umsatz.Vzweck, bestellung.cRechnungsNr, PriveRel.punkte.values.RechnungsNummerExact, PriveRel.punkte.values.RechnungsNummerContains, "RechnungsNr", bestellung.cRechnungsNr.Length, false) > 0)
                    {
                        this.rgnr.BackColor = Color.LightGreen;
                    }
                    // When the amount matcher scores, a computed discount goes to the Skonto box
                    // in green. If there is no discount, the open amount is marked green and the
                    // Skonto box is cleared.
                    betragMatching betragMatch = PriveRel.matchClass.getMatchTeilbetrag(this.umsatz.Betrag, bestellung.Betragoffen, bestellung, PriveRel.punkte.values.GesamtBetrag, PriveRel.punkte.values.TeilBetrag, 20, false, true);
                    if (betragMatch.punkte > 0)
                    {
                        if (betragMatch.skonto != null)
                        {
                            this.skonto.Text = betragMatch.skonto.ausgerechnet;
                            this.skonto.BackColor = Color.LightGreen;
                        }
                        else
                        {
                            this.betragoffen.BackColor = Color.LightGreen;
                            this.skonto.Text = "";
                            this.skonto.BackColor = SystemColors.Control;
                        }
                    }
                    payPalMatching matchPayPalTransactionID = PriveRel.matchClass.getMatchPayPalTransactionID(this.umsatz.Vzweck, bestellung.cExternalTransactionId, PriveRel.punkte.values.payPalTransActionFound, 0x10, false);
                    if (matchPayPalTransactionID.returnPunkte <= 0)
                    {
                        PriveRel.matchClass.getMatchPayPalTransactionID(this.umsatz.Vzweck, bestellung.cBestellHinweisText, PriveRel.punkte.values.payPalTransActionFound, 0x10, false);
                    }
                    this.zahlart.Text = bestellung.cNameZahlart;
                    this.zahlart.BackColor = SystemColors.Control;
                    try
                    {
                        this.setArtikelzurBestellung(bestellung);
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Replaces the turnover's booking rows with the ones described by a tax XML file, read
        /// from filename when it is set and from xml otherwise. Each rechnung element carries
        /// comma-separated invoice keys plus payment, fees, input tax and advance. After loading,
        /// the whole form is rebuilt, and Verbuchen is ticked when the difference is 0.00. Any
        /// parse or lookup error ends in one load error message.
        /// </summary>
        public void setSteuerDatei(string filename, string xml)
        {
            this.fVorsteuerGesamt = 0.0;
            try
            {
                this.umsatz.positivBuchung = new List<buchungsDaten>();
                XmlDataDocument document = new XmlDataDocument();
                // With no resolver, the document loads without fetching external resources it
                // refers to.
                document.XmlResolver = null;
                if (filename != null)
                {
                    FileStream inStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    document.Load(inStream);
                }
                else
                {
                    document.LoadXml(xml);
                }
                XmlNodeList rechnungNodes = document.GetElementsByTagName("rechnung");
                List<steuerDatei> list = new List<steuerDatei>();
                if (rechnungNodes.Count > 0)
                {
                    foreach (XmlNode node in rechnungNodes)
                    {
                        steuerDatei item = new steuerDatei();
                        // A missing kRechnung element leaves the key array null. The loop over
                        // keys below then fails and ends in the load error message.
                        item.kRechnung = (node["kRechnung"] != null) ? node["kRechnung"].InnerText.Split(new char[] { ',' }) : null;
                        item.fMahnkosten = (node["fMahnkosten"] != null) ? double.Parse(node["fMahnkosten"].InnerText, CultureInfo.InvariantCulture) : 0.0;
                        item.fVorsteuer = (node["fVorsteuer"] != null) ? double.Parse(node["fVorsteuer"].InnerText, CultureInfo.InvariantCulture) : 0.0;
                        item.fZahlbetrag = (node["fZahlbetrag"] != null) ? double.Parse(node["fZahlbetrag"].InnerText, CultureInfo.InvariantCulture) : 0.0;
                        item.nRechJahr = (node["nRechJahr"] != null) ? node["nRechJahr"].InnerText : null;
                        item.nRechNr = (node["nRechNr"] != null) ? node["nRechNr"].InnerText : null;
                        item.nMandJahr = (node["nMandJahr"] != null) ? node["nMandJahr"].InnerText : null;
                        item.nMandNr = (node["nMandNr"] != null) ? node["nMandNr"].InnerText : null;
                        item.vorschuss = (node["vorschuss"] != null) ? double.Parse(node["vorschuss"].InnerText, CultureInfo.InvariantCulture) : 0.0;
                        list.Add(item);
                    }
                    double dateiSumme = 0.0;
                    foreach (steuerDatei steuerEintrag in list)
                    {
                        dateiSumme += steuerEintrag.fZahlbetrag;
                    }
                    // The file total is compared with the turnover at two decimals. On a mismatch
                    // the user can still go on. Answering No stops before any row is created.
                    if ((dateiSumme.ToString("F2") != this.umsatz.double_betrag.ToString("F2")) && (DialogResult.No == MessageBox.Show("Achtung, Steuerdatei passt nicht mit Umsatz überein. Umsatzbetrag " + this.umsatz.double_betrag.ToString("F2").Replace(",", ".") + " Betrag Steuerdatei " + dateiSumme.ToString("F2").Replace(",", ".") + " , Trotzdem Fortfahren?", "Achtung", MessageBoxButtons.YesNo)))
                    {
                        return;
                    }
                    this.umsatz.positivBuchung = new List<buchungsDaten>();
                    foreach (steuerDatei steuerEintrag in list)
                    {
                        // The amount left for the invoices themselves is payment + input tax −
                        // fees − advance. For example, payment 110.00, input tax 0, fees 10.00 and
                        // advance 0 leave 100.00 to spread over the keys.
                        double restBetrag = ((steuerEintrag.fZahlbetrag + steuerEintrag.fVorsteuer) - steuerEintrag.fMahnkosten) - steuerEintrag.vorschuss;
                        List<bestellungen> source = new List<bestellungen>();
                        int keyPosition = 1;
                        foreach (string rechnungKey in steuerEintrag.kRechnung)
                        {
                            bestellungen matchedBestellung = ALFmain.compare.bestellung.Find(x => x.kRechnung == rechnungKey);
                            if (matchedBestellung != null)
                            {
                                // The file's invoice year and number are written onto the matched
                                // in-memory order.
                                matchedBestellung.belmefenBeleg_RechJahr = steuerEintrag.nRechJahr;
                                matchedBestellung.belmefenBeleg_RechNr = steuerEintrag.nRechNr;
                                source.Add(matchedBestellung);
                                double offenerBetrag = double.Parse(matchedBestellung.Betragoffen, CultureInfo.InvariantCulture);
                                double anteilBetrag = restBetrag;
                                // With several keys, each found invoice takes at most its open
                                // balance and the rest carries over to the next one. For example,
                                // rest 150 over open balances 100 and 80 books 100, then 50. With
                                // a rest of 200 it books 100 and 80, and 20 stays unassigned. A
                                // single key takes the whole rest even above its open balance.
                                if (((anteilBetrag > 0.0) && (offenerBetrag > 0.0)) && ((steuerEintrag.kRechnung.Length > 1) && (anteilBetrag > offenerBetrag)))
                                {
                                    anteilBetrag = offenerBetrag;
                                }
                                buchungsDaten daten = this.umsatz.positivBuchung.Find(x => x.bestellung == matchedBestellung);
                                this.lvIndex = matchedBestellung.lvIndex;
                                buchungsDaten item = new buchungsDaten {
                                    bestellung = matchedBestellung,
                                    fWert = anteilBetrag.ToString("F2").Replace(",", "."),
                                    fWertOrig = anteilBetrag.ToString("F2").Replace(",", ".")
                                };
                                // Fees, input tax and advance go only to the first key of the
                                // element. keyPosition also counts keys that were not found, so if the
                                // first key is missing, no row gets them.
                                if (keyPosition == 1)
                                {
                                    item.steuererstattung.fWert = steuerEintrag.fVorsteuer.ToString("F2").Replace(",", ".");
                                    if ((steuerEintrag.fMahnkosten > 0.0) || (steuerEintrag.fMahnkosten < 0.0))
                                    {
                                        item.mahnkosten.fWert = steuerEintrag.fMahnkosten.ToString("F2").Replace(",", ".");
                                    }
                                    item.vorschussBuchung.fWert = steuerEintrag.vorschuss.ToString("F2").Replace(",", ".");
                                }
                                // File rows count as full-score matches and are assigned right
                                // away.
                                item.MatchValue = 100;
                                item.zugeordnet = true;
                                this.umsatz.positivBuchung.Add(item);
                                restBetrag -= anteilBetrag;
                            }
                            else
                            {
                                MessageBox.Show("nicht gefunden" + rechnungKey);
                            }
                            keyPosition++;
                        }
                    }
                }
                this.LoadALL();
                this.tabControl1.SelectedTab = this.tabPage1;
                this.tabControl2.SelectedTab = this.tabPage3;
                this.highlightRowsJTL();
                this.alleZugeordneten();
                if (this.tbDifferenz.Text == "0.00")
                {
                    this.checkBox1.Checked = true;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Steuerdatei konnte nicht geladen werden");
            }
        }

        /// <summary>
        /// Assigns the order selected in the search list. A new row takes the full open amount,
        /// after which checkSkontoManuell may lower it by the discount. An existing row is only
        /// flagged again and keeps its stored payment. Verbuchen is ticked even if the total does
        /// not match yet, and the form is rebuilt either way.
        /// </summary>
        private void zuordnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvJTL.SelectedItems.Count != 0)
                {
                    bestellungen tag = (bestellungen)this.lvJTL.SelectedItems[0].Tag;
                    this.lvIndex = tag.lvIndex;
                    buchungsDaten daten = this.umsatz.positivBuchung.Find(x => x.bestellung == tag);
                    if (daten == null)
                    {
                        buchungsDaten neueDaten = new buchungsDaten {
                            bestellung = tag,
                            fWert = double.Parse(tag.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", "."),
                            fWertOrig = double.Parse(tag.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", ".")
                        };
                        neueDaten.MatchValue = 100;
                        neueDaten.zugeordnet = true;
                        this.umsatz.positivBuchung.Add(neueDaten);
                        this.checkSkontoManuell(tag);
                    }
                    else
                    {
                        daten.zugeordnet = true;
                    }
                    this.checkBox1.Checked = true;
                }
                this.LoadALL();
                this.tabControl1.SelectedTab = this.tabPage1;
                this.tabControl2.SelectedTab = this.tabPage3;
                this.highlightRowsJTL();
                this.alleZugeordneten();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same assignment as the search-list menu, but for an order picked from the
        /// customer-account tab. Its Tag is the in-memory order set in setJTLBestellung.
        /// </summary>
        private void zuordnenToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvKundenkonto.SelectedItems.Count != 0)
                {
                    bestellungen tag = (bestellungen)this.lvKundenkonto.SelectedItems[0].Tag;
                    this.lvIndex = tag.lvIndex;
                    buchungsDaten daten = this.umsatz.positivBuchung.Find(x => x.bestellung == tag);
                    if (daten == null)
                    {
                        buchungsDaten neueDaten = new buchungsDaten {
                            bestellung = tag,
                            fWert = double.Parse(tag.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", "."),
                            fWertOrig = double.Parse(tag.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", ".")
                        };
                        neueDaten.MatchValue = 100;
                        neueDaten.zugeordnet = true;
                        this.umsatz.positivBuchung.Add(neueDaten);
                        this.checkSkontoManuell(tag);
                    }
                    else
                    {
                        daten.zugeordnet = true;
                    }
                    this.checkBox1.Checked = true;
                }
                this.LoadALL();
                this.tabControl1.SelectedTab = this.tabPage1;
                this.tabControl2.SelectedTab = this.tabPage3;
                this.highlightRowsJTL();
                this.alleZugeordneten();
            }
            catch (Exception)
            {
            }
        }
    }
}
