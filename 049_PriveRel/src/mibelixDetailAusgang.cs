/*
 * Shows one outgoing bank transaction from ALFmain.umsatzliste in a dialog and lets the user match
 * it against orders and split its amount into refund, bank chargeback cost and write-off parts.
 * The constructor stores the list index, and LoadALL reads the transaction, fills the header
 * fields and builds the candidate combo box from umsatz.negativBuchung, showing the best candidate
 * through setJTLBestellung. setJTLBestellung fills the detail tabs from database queries and marks
 * fields that match the transaction. alleZugeordneten rebuilds the position list and running total
 * after every change, whether it comes from a label edit, a manual assignment, the add button or
 * the context menu. On closing, an incomplete total clears the booking flag on the shared
 * transaction object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentOwl.BetterListView;

namespace PriveRel
{
    /// <summary>
    /// Edits the umsatz object taken from ALFmain.umsatzliste directly, so every assignment, edited
    /// amount and booking flag set here lands on that object.
    /// </summary>
    public class mibelixDetailAusgang : Form
    {
        /// <summary>
        /// Set in LoadALL to the order in ALFmain.compare.bestellung whose kBestellung equals
        /// umsatz.highestMatch.kBestellung, or null when no order has that key.
        /// </summary>
        public bestellungen backupBestellung;
        /// <summary>
        /// The order currently shown in the detail tab, set by setJTLBestellung; button3_Click uses
        /// it to find the negativBuchung entry to mark as assigned.
        /// </summary>
        public bestellungen gewaehlteBestellung;
        /// <summary>
        /// Copied from the order's own lvIndex when an order is assigned from the search tab.
        /// </summary>
        public int lvIndex;
        public static bool geandert = false;
        /// <summary>
        /// The transaction being edited, read from ALFmain.umsatzliste[umsatzIndex] on every
        /// LoadALL call.
        /// </summary>
        public umsaetze umsatz;
        /// <summary>
        /// Index into ALFmain.umsatzliste; LoadALL reads the list at this index on each call, so it
        /// must stay valid while the form is open.
        /// </summary>
        public int umsatzIndex;

        /// <summary>
        /// Owns the three context menus created with it in InitializeComponent and is disposed in
        /// Dispose.
        /// </summary>
        private IContainer components;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button button1;
        private Label label4;
        private Label label2;
        private TextBox von;
        private TextBox bbetrag;
        private Label label1;
        private CheckBox checkBox1;
        private ComboBox comboBox1;
        private Label label12;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TableLayoutPanel tableLayoutPanel1;
        private BetterListView lvJTL;
        private BetterListViewColumnHeader betterListViewColumnHeader7;
        private BetterListViewColumnHeader betterListViewColumnHeader8;
        private BetterListViewColumnHeader betterListViewColumnHeader9;
        private BetterListViewColumnHeader betterListViewColumnHeader10;
        private BetterListViewColumnHeader betterListViewColumnHeader11;
        private BetterListViewColumnHeader betterListViewColumnHeader12;
        private BetterListViewColumnHeader betterListViewColumnHeader13;
        private BetterListViewColumnHeader betterListViewColumnHeader14;
        private TableLayoutPanel tableLayoutPanel2;
        private Button button2;
        private TextBox suche_feld;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem zuordnenToolStripMenuItem;
        private ToolStripMenuItem artikelAnzeigenToolStripMenuItem;
        private BetterListViewColumnHeader betterListViewColumnHeader1;
        private Panel panel1;
        private Label subtxt;
        private Label headlineText;
        private PictureBox pictureBox1;
        private TextBox vzweck;
        private GroupBox groupBox3;
        private BetterListView betterListView1;
        private BetterListViewColumnHeader betterListViewColumnHeader2;
        private BetterListViewColumnHeader betterListViewColumnHeader3;
        private BetterListViewColumnHeader betterListViewColumnHeader4;
        private BetterListViewColumnHeader betterListViewColumnHeader6;
        private Button button3;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem aufhebenToolStripMenuItem;
        private TextBox tbZugeordnet;
        private Label label18;
        private BetterListViewColumnHeader betterListViewColumnHeader5;
        private BetterListViewColumnHeader betterListViewColumnHeader15;
        private TabControl tabControl2;
        private TabPage tabPage3;
        private Label label8;
        private Label label6;
        private TextBox betragoffen;
        private TextBox bestellnr;
        private TextBox ext;
        private TextBox firma;
        private TextBox skonto;
        private TextBox zahlart;
        private TextBox vname;
        private TextBox nname;
        private TextBox ebayname;
        private TextBox kundennr;
        private TextBox jtlbetrag;
        private TextBox rgnr;
        private Label label15;
        private Label label5;
        private Label label7;
        private Label label3;
        private Label label9;
        private Label label13;
        private Label label11;
        private Label label10;
        private TabPage tabPage4;
        private BetterListView lvZahlungen;
        private BetterListViewColumnHeader betterListViewColumnHeader17;
        private BetterListViewColumnHeader betterListViewColumnHeader18;
        private BetterListViewColumnHeader betterListViewColumnHeader19;
        private BetterListViewColumnHeader betterListViewColumnHeader20;
        private BetterListViewColumnHeader betterListViewColumnHeader21;
        private TabPage tabPage5;
        private BetterListView lvKundenkonto;
        private BetterListViewColumnHeader betterListViewColumnHeader25;
        private BetterListViewColumnHeader betterListViewColumnHeader26;
        private BetterListViewColumnHeader betterListViewColumnHeader27;
        private BetterListViewColumnHeader betterListViewColumnHeader28;
        private BetterListViewColumnHeader betterListViewColumnHeader29;
        private TabPage tabPage6;
        private BetterListView lvArtikel;
        private BetterListViewColumnHeader betterListViewColumnHeader22;
        private BetterListViewColumnHeader betterListViewColumnHeader23;
        private BetterListViewColumnHeader betterListViewColumnHeader24;
        private TextBox tbMahngebuehr;
        private Label lblGebuehr;
        private TextBox tbMahnstufe;
        private Label lblMahnstufe;
        private ContextMenuStrip contextMenuStrip3;
        private ToolStripMenuItem zuordnenToolStripMenuItem1;
        private BetterListViewColumnHeader betterListViewColumnHeader16;

        /// <summary>
        /// The controls must exist before LoadALL writes to them, and umsatzIndex must be set
        /// before LoadALL reads the list, so these three steps cannot be reordered.
        /// </summary>
        public mibelixDetailAusgang(int index)
        {
            InitializeComponent();
            umsatzIndex = index;
            LoadALL();
            FormClosing += FormClosingEvent;
            // The label-edit handlers are attached here, after loading, and are not attached in
            // InitializeComponent.
            betterListView1.BeforeLabelEdit +=
                betterListView1_BeforeLabelEdit;
            betterListView1.AfterLabelEdit +=
                betterListView1_AfterLabelEdit;
        }

        /// <summary>
        /// Reloads the whole upper part of the form from the shared list and is called again after
        /// each manual assignment, so the combo box picks up new entries. Any exception thrown
        /// inside is caught and ignored, which leaves the form in whatever state it had reached.
        /// </summary>
        public void LoadALL()
        {
            try
            {
                var upd = ALFmain.umsatzliste[umsatzIndex];
                // Find returns null when no loaded order has the highest match's key, and
                // backupBestellung is then null.
                var bes = ALFmain.compare.bestellung.Find(x =>
                    x.kBestellung == upd.highestMatch.kBestellung);
                umsatz = upd;
                backupBestellung = bes;
                // The window title shows the transaction date, and the three text boxes show its
                // purpose text, payer name and amount as stored strings.
                Text = "Detailansicht des Umsatzes vom " + umsatz.datum;
                vzweck.Text = umsatz.Vzweck;
                von.Text = umsatz.Name;
                bbetrag.Text = umsatz.Betrag;
                umsatz.morematches.OrderByDescending(o => o.matchtype)
                    .ToList();
                // Two string columns back the combo box: "text" is displayed and "value" holds
                // kBestellung converted to a string, which comboBox1_SelectedIndexChanged parses
                // back to an int.
                var dt = new DataTable();
                dt.Columns.Add("text", typeof(string));
                dt.Columns.Add("value", typeof(string));
                var anzahl = 0;
                // Candidates are taken highest MatchValue first. Only the first one (anzahl == 0)
                // is loaded into the detail tab, and the later ones appear only in the combo box.
                foreach (var z in from o in umsatz.negativBuchung
                    orderby o.MatchValue descending
                    select o)
                {
                    if (anzahl == 0) setJTLBestellung(z.bestellung);
                    // Uses the invoice number when it is non-empty and falls back to the order
                    // number. For example, an empty cRechnungsNr with BestellNr "B-1" and
                    // MatchValue 42 gives "<Vorname> <Nachname> B-1 ( 42 )".
                    var rg = z.bestellung.cRechnungsNr.Length > 0
                        ? z.bestellung.cRechnungsNr
                        : z.bestellung.BestellNr;
                    dt.Rows.Add(z.bestellung.cVorname + " " +
                                z.bestellung.cNachname + " " + rg + " ( " +
                                z.MatchValue + " )", z.bestellung.kBestellung);
                    anzahl++;
                }

                // Assigning DataSource raises SelectedIndexChanged before ValueMember is set, and
                // comboBox1_SelectedIndexChanged filters out that intermediate value.
                comboBox1.DataSource = dt;
                comboBox1.DisplayMember = "text";
                comboBox1.ValueMember = "value";
                // A transaction that is already booked or excluded from booking becomes read-only.
                // The booking checkbox, the add button and all three context menus are disabled,
                // and label edits are blocked separately in betterListView1_BeforeLabelEdit.
                if (umsatz.verbucht || umsatz.nichtVerbuchen)
                {
                    checkBox1.Enabled = false;
                    button3.Enabled = false;
                    contextMenuStrip1.Enabled = false;
                    contextMenuStrip2.Enabled = false;
                    contextMenuStrip3.Enabled = false;
                    MessageBox.Show(
                        "Umsatz wurde verbucht, es sind keine Änderungen mehr möglich");
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Turns the text of an edited amount cell into a two-decimal string with a dot. Any input
        /// containing '-' is rejected with a message before parsing. Otherwise a comma is turned
        /// into a dot and the text is parsed with the invariant culture, so "12,5" becomes 12.5 and
        /// then "12.50", while "1.234,50" becomes "1.234.50", fails to parse and shows an error.
        /// error is set to false only on success. The index and tag parameters are not read.
        /// </summary>
        private parsedDouble parseEingabe(string input, int index,
            buchungsDaten tag)
        {
            var returnedValue = new parsedDouble();
            if (input.Contains("-"))
            {
                MessageBox.Show(
                    "Es können keine Negativen Beträge verbucht werden");
                return returnedValue;
            }

            try
            {
                var number =
                    double.Parse(input.Replace(",", "."),
                        System.Globalization.CultureInfo.InvariantCulture);
                // ToString("F2") uses the current culture, so a comma decimal separator is turned
                // back into a dot to keep the invariant format that alleZugeordneten parses.
                returnedValue.fwert = number.ToString("F2").Replace(",", ".");
                returnedValue.error = false;
            }
            catch (Exception e)
            {
                MessageBox.Show("Fehler bei der Eingabe");
            }

            return returnedValue;
        }

        /// <summary>
        /// The row Tag is the buchungsDaten that alleZugeordneten attached, so the edit is written
        /// into the matching negativBuchung entry. Only a successful parse changes a stored value.
        /// </summary>
        private void betterListView1_AfterLabelEdit(object sender,
            BetterListViewLabelEditEventArgs e)
        {
            var Tag = (buchungsDaten)e.SubItem.Item.Tag;
            var zuordnung = umsatz.negativBuchung.Find(x => x == Tag);
            var eingabe = parseEingabe(e.SubItem.Text, e.SubItem.Index, Tag);
            if (!eingabe.error)
            {
                // Subitem indices follow the column order set in InitializeComponent: 4 is
                // "Rückerstattung", 5 is "Bankrücklastkosten" and 6 is "Bankrücklast". Columns 0
                // to 3 never reach this point because BeforeLabelEdit cancels them.
                if (e.SubItem.Index == 4)
                    zuordnung.erstattung.fWert = eingabe.fwert;
                else if (e.SubItem.Index == 5)
                    zuordnung.bankruecklastkosten.fWert = eingabe.fwert;
                else if (e.SubItem.Index == 6)
                    zuordnung.bankruecklastkosten.ausbuchung.fWert =
                        eingabe.fwert;
            }

            // Rebuilding after every edit, including a rejected one, replaces the typed cell text
            // with the stored value and recomputes the total.
            alleZugeordneten();
        }

        /// <summary>
        /// Allows editing only while the transaction is not booked, and only from column 4 onward.
        /// Columns 0 to 3 (invoice number, order number, open amount, credit) are derived from the
        /// order and recalculated on every rebuild.
        /// </summary>
        private void betterListView1_BeforeLabelEdit(object sender,
            BetterListViewLabelEditCancelEventArgs e)
        {
            if (umsatz.verbucht) e.CancelEdit = true;
            if (e.SubItem.Index < 4) e.CancelEdit = true;
        }

        private void FormClosingEvent(object sender,
            FormClosingEventArgs e)
        {
            // Compares the two amounts as strings. For example, a bank amount of "-25.00" against
            // an assigned total of "-20.00" clears the checkbox, and through
            // checkBox1_CheckedChanged this clears umsatz.verbucheUmsatz. Closing itself is not
            // cancelled.
            if (tbZugeordnet.Text != bbetrag.Text)
                if (umsatz.nichtVerbuchen || umsatz.verbucht)
                {
                }
                else
                {
                    checkBox1.Checked = false;
                    MessageBox.Show(
                        "Achtung ihr Umsatz ist noch nicht komplett zugeordnet, Verbuchung nicht möglich");
                }
        }

        private void setArtikelzurBestellung(bestellungen bestellung)
        {
        }

        /// <summary>
        /// Fills the "Treffer" tab and the three list tabs for one order, then colours the fields
        /// whose values match the transaction. A null order leaves the form untouched. Every step
        /// runs inside one try block, so an exception stops the remaining steps without a message.
        /// </summary>
        private void setJTLBestellung(bestellungen bestellung)
        {
            if (bestellung != null)
                try
                {
                    // Every field's background is first reset to Control, so highlights from the
                    // previously shown order do not carry over to this one.
                    skonto.BackColor = SystemColors.Control;
                    skonto.Text = "";
                    rgnr.Text = bestellung.cRechnungsNr;
                    rgnr.BackColor = SystemColors.Control;
                    gewaehlteBestellung = bestellung;
                    bestellnr.Text = bestellung.BestellNr;
                    bestellnr.BackColor = SystemColors.Control;
                    firma.Text = bestellung.Firma;
                    firma.BackColor = SystemColors.Control;
                    ext.Text = bestellung.extBestellNr;
                    ext.BackColor = SystemColors.Control;
                    vname.Text = bestellung.cVorname;
                    vname.BackColor = SystemColors.Control;
                    nname.Text = bestellung.cNachname;
                    nname.BackColor = SystemColors.Control;
                    kundennr.Text = bestellung.KundenNr;
                    kundennr.BackColor = SystemColors.Control;
                    jtlbetrag.Text = bestellung.Betrag;
                    jtlbetrag.BackColor = SystemColors.Control;
                    betragoffen.Text = bestellung.Betragoffen;
                    betragoffen.BackColor = SystemColors.Control;
                    ebayname.BackColor = SystemColors.Control;
                    ebayname.Text = bestellung.EbayName;
                    // The order group and the booking checkbox become usable only once an order
                    // has been shown.
                    groupBox2.Enabled = true;
                    checkBox1.Visible = true;

                    //Artikel
                    lvArtikel.Items.Clear();
                    // Each result row holds quantity, unit price, line total and position text, in
                    // that order. The list shows the text (row[3]), the quantity (row[0]) and the
                    // line total (row[2]), and the unit price is not displayed.
                    foreach (DataRow row in PluginRunner.tool.getSQLResults(
                                 "use " + PluginRunner.dbName +
                                 " select cast(nAnzahl as int),CAST(ROUND(fVKPreis,2) as decimal(28,2)),CAST(ROUND(tbestellpos.fVKPreis,2) as decimal(28,2))*(cast(nAnzahl as int)),cString from dbo.tbestellpos where tBestellung_kBestellung = " +
                                 bestellung.kBestellung.ToString()).Rows)
                    {
                        var item = new BetterListViewItem(row[3].ToString());
                        item.SubItems.Add(row[0].ToString());
                        item.SubItems.Add(row[2].ToString());
                        try
                        {
                            // Rows whose text contains the order's item number are shown in light
                            // green, but only when that number is longer than 8 characters. A null
                            // number throws inside the inner try, and the row is still added.
                            if (bestellung.ebayArtNr.Length > 8)
                                if (row[3].ToString()
                                    .Contains(bestellung.ebayArtNr))
                                    item.BackColor = Color.LightGreen;
                        }
                        catch (Exception e)
                        {
                        }

                        lvArtikel.Items.Add(item);
                    }
                    //Kundenkonto
                    lvKundenkonto.Items.Clear();
                    // Lists every order of the same customer (kKunde), with the open amount
                    // computed in SQL as fWert - fZahlung - fGutschein - fGutschrift rounded to
                    // two places. For example, 100 - 60 - 0 - 10 gives 30.00.
                    var sql = "use " + PluginRunner.dbName +
                              " SELECT        dbo.tbestellung.kBestellung,dbo.tBestellung.cBestellNr,dbo.trechnung.cRechnungsNr, CAST(ROUND(dbo.vBestellungEckDaten.fWert,2)  as decimal(28,2)), CAST(ROUND(dbo.vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)),CAST(ROUND(vBestellungEckDaten.fWert-vBestellungEckDaten.fZahlung-vBestellungEckDaten.fGutschein-vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)) as fBetragOffen ";
                    sql += " FROM            dbo.tBestellung INNER JOIN ";
                    sql +=
                        " dbo.vBestellungEckDaten ON dbo.tBestellung.kBestellung = dbo.vBestellungEckDaten.kBestellung LEFT OUTER JOIN ";
                    sql +=
                        " dbo.trechnung ON dbo.tBestellung.tRechnung_kRechnung = dbo.trechnung.kRechnung where dbo.tBestellung.tKunde_kKunde = " +
                        bestellung.kKunde;
                    // Query columns are read as 1, 2, 3, 5 and 4 so they line up with the headers
                    // BestellNr, RechnungsNr, Betrag, Offen and Gutschrift.
                    foreach (DataRow row_kundenkonto in PluginRunner.tool.getSQLResults(sql).Rows)
                    {
                        var item = new BetterListViewItem(row_kundenkonto[1].ToString());
                        item.SubItems.Add(row_kundenkonto[2].ToString());
                        item.SubItems.Add(row_kundenkonto[3].ToString());
                        item.SubItems.Add(row_kundenkonto[5].ToString());
                        item.SubItems.Add(row_kundenkonto[4].ToString());
                        try
                        {
                            // The Tag gets the in-memory order with the same key, or null. A key
                            // that Convert.ToInt32 cannot read throws into the empty catch and
                            // leaves the Tag unset.
                            var foo =
                                ALFmain.compare.bestellung.Find(x =>
                                    x.kBestellung == Convert.ToInt32(row_kundenkonto[0].ToString()));
                            item.Tag = foo;
                        }
                        catch (Exception e)
                        {
                        }

                        lvKundenkonto.Items.Add(item);
                    }

                    lvZahlungen.Items.Clear();
                    // Reads the payment name, payment type name, date, amount, note and external
                    // transaction id of each payment recorded for the order.
                    var dt = PluginRunner.tool.getSQLResults("use " +
                                                               PluginRunner.dbName +
                                                               " select tZahlung.cName,tZahlungsart.cName , dDatum , fBetrag,cHinweis,cExternalTransactionId from dbo.tzahlung left join dbo.tzahlungsart on tzahlungsart.kzahlungsart = tzahlung.kzahlungsart  where kBestellung = " +
                                                               bestellung.kBestellung);
                    if (dt.Rows.Count == 0)
                    {
                        lvZahlungen.EmptyText = "Keine Zahlungseingänge gefunden";
                    }
                    else
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // The date is parsed with the current culture and shown as dd.MM.yyyy.
                            var item = new BetterListViewItem(
                                DateTime.Parse(row[2].ToString())
                                    .ToString("dd.MM.yyyy"));
                            // When the payment name equals the type name it is shown once, and
                            // otherwise both are shown, as in "<Name> ( <Zahlungsart> )".
                            if (row[0].ToString() == row[1].ToString())
                            {
                                item.SubItems.Add(row[0].ToString());
                            }
                            else
                            {
                                item.SubItems.Add(row[0] + " ( " + row[1] + " )");
                            }

                            try
                            {
                                // An amount that cannot be parsed adds an empty cell, so the note
                                // and transaction id still land in their own columns.
                                item.SubItems.Add(
                                    double.Parse(row[3].ToString())
                                        .ToString("F2").Replace(",", "."));
                            }
                            catch (Exception e)
                            {
                                item.SubItems.Add("");
                            }


                            item.SubItems.Add(row[4].ToString());
                            item.SubItems.Add(row[5].ToString());
                            lvZahlungen.Items.Add(item);
                        }
                    }

                    // Unions the dunning levels recorded for the order's invoices with one fixed
                    // row ('V.O.P Mahnservice', fee 7.50, nStufe 100) for matching rows of the
                    // external table. Rows with a null nStufe are dropped, and TOP 1 with a
                    // descending nStufe keeps the single highest level.
                    var dtmahnstufen = "use " + PluginRunner.dbName +
                                       " ;  select TOP 1 cName,fGebuehrPauschal , nStufe from( ";
                    dtmahnstufen = dtmahnstufen +
                                   "               select tMahnstufe.cName,tMahnstufe.fGebuehrPauschal ,tMahnstufe.nStufe from dbo.tRechnung left outer join dbo.tZahlungsErinnerung on dbo.tZahlungsErinnerung.kRechnung = dbo.tRechnung.kRechnung left join dbo.tMahnstufe on dbo.tMahnstufe.kMahnstufe = dbo.tZahlungsErinnerung.kMahnstufe where tBestellung_kBestellung = " +
                                   bestellung.kBestellung +
                                   " group by tMahnstufe.cName,tMahnstufe.fGebuehrPauschal,tMahnstufe.nStufe ";
                    dtmahnstufen = dtmahnstufen +
                                   "                union all select 'V.O.P Mahnservice' , '7.50',100 as nStufe from eazybusiness.dbo.belmefenAuftrag left outer join dbo.trechnung on dbo.trechnung.tBestellung_kBestellung = " +
                                   bestellung.kBestellung +
                                   " and eazybusiness.dbo.belmefenAuftrag.kRechnung = dbo.trechnung.kRechnung and eazybusiness.dbo.belmefenAuftrag.kMandant = " +
                                   PluginRunner.kMandant +
                                   " where(nBELMEFENStatus = 55 or nBELMEFENStatus = 59 ) and dbo.trechnung.tBestellung_kBestellung = " +
                                   bestellung.kBestellung + " and kMandant = " + PluginRunner.kMandant +
                                   " ) a where nStufe is not null order by nStufe DESC  ";
                    var executed = PluginRunner.tool.getSQLResults(dtmahnstufen);
                    tbMahngebuehr.BackColor = SystemColors.Control;
                    tbMahnstufe.BackColor = SystemColors.Control;
                    // Without any level, both labels and text boxes are hidden and cleared, so
                    // values from an earlier order do not remain visible.
                    if (executed.Rows.Count == 0)
                    {
                        lblGebuehr.Visible = false;
                        lblMahnstufe.Visible = false;
                        tbMahngebuehr.Visible = false;
                        tbMahnstufe.Visible = false;
                        tbMahnstufe.Text = "";
                        tbMahngebuehr.Text = "";
                    }
                    else
                    {
                        lblGebuehr.Visible = true;
                        lblMahnstufe.Visible = true;
                        tbMahngebuehr.Visible = true;
                        tbMahnstufe.Visible = true;
                        tbMahnstufe.Text = executed.Rows[0][0].ToString();
                        // The fee is reformatted to two decimals with a dot, so the fixed "7.50"
                        // is shown as "7.50".
                        tbMahngebuehr.Text = double.Parse(executed.Rows[0][1].ToString())
                            .ToString("F2").Replace(",", ".");
                    }

                    var matchy =
                        umsatz.morematches.Find(x => x.kBestellung == bestellung.kBestellung);
                    // Each matchClass call returns a score, and only a score above zero turns the
                    // field light green. Name fields are compared against the payer name, and
                    // number fields against the purpose text.
                    if (matchClass.getMatchPerson(umsatz.Name, bestellung.cNachname,
                            punkte.values.NameExact,
                            punkte.values.NameContains, 3, false) > 0)
                        nname.BackColor = Color.LightGreen;

                    if (matchClass.getMatchPerson(umsatz.Name, bestellung.cVorname,
                            punkte.values.VorNameExact,
                            punkte.values.VorNameContains, 3, false) > 0)
                        vname.BackColor = Color.LightGreen;

                    if (matchClass.getMatchPerson(umsatz.Name, bestellung.Firma,
                            punkte.values.FirmaExact,
                            punkte.values.FirmaContain, 3, false) > 0)
                        firma.BackColor = Color.LightGreen;

                    if (matchClass.getMatch(umsatz.Vzweck, bestellung.BestellNr,
                            punkte.values.BestellNummerExact,
                            punkte.values.BestellNummerContains, "BestellNr", bestellung.BestellNr.Length, false) >
                        0)
                        bestellnr.BackColor = Color.LightGreen;

                    if (matchClass.getMatch(umsatz.Vzweck, bestellung.extBestellNr,
                            punkte.values.extBestellNummerExact,
                            punkte.values.extBestellNummerContains, "ext. BestellNr", bestellung.extBestellNr.Length,
                            false) > 0) ext.BackColor = Color.LightGreen;

                    if (matchClass.getMatch(umsatz.Vzweck, bestellung.KundenNr,
                            punkte.values.KundenNummerExact,
                            punkte.values.KundenNummerContains, "KundenNummer", bestellung.KundenNr.Length, false) > 0)
                        kundennr.BackColor = Color.LightGreen;

                    if (matchClass.getMatch(umsatz.Vzweck, bestellung.EbayName,
                            punkte.values.KundenNummerExact,
                            punkte.values.KundenNummerContains, "EbayName", bestellung.EbayName.Length, false) > 0)
                        ebayname.BackColor = Color.LightGreen;

                    if (matchClass.getMatch(umsatz.Vzweck, bestellung.cRechnungsNr,
                            punkte.values.RechnungsNummerExact,
                            punkte.values.RechnungsNummerContains,
                            "RechnungsNr", bestellung.cRechnungsNr.Length, false) > 0)
                        rgnr.BackColor = Color.LightGreen;

                    if (matchClass.getMatch(umsatz.Vzweck, bestellung.cRechnungsNr,
                            punkte.values.RechnungsNummerExact,
                            punkte.values.RechnungsNummerContains,
                            "RechnungsNr", bestellung.cRechnungsNr.Length, false) > 0)
                        rgnr.BackColor = Color.LightGreen;
                    // Compares the transaction amount with the order's open amount. A score above
                    // zero with a skonto result shows the computed discount in the skonto field.
                    // Otherwise the open amount field is highlighted and the skonto field is
                    // cleared.
                    var matchGesamtBetrag =
                        matchClass.getMatchTeilbetrag(umsatz.Betrag,
                            bestellung.Betragoffen,
                            bestellung, punkte.values.GesamtBetrag,
                            punkte.values.TeilBetrag, 20, false, true);
                    if (matchGesamtBetrag.punkte > 0)
                    {
                        if (matchGesamtBetrag.skonto != null)
                        {

                            skonto.Text = matchGesamtBetrag.skonto.ausgerechnet;
                            skonto.BackColor = Color.LightGreen;
                        }
                        else
                        {
                            betragoffen.BackColor = Color.LightGreen;
                            skonto.Text = "";
                            skonto.BackColor = SystemColors.Control;
                        }
                        
                    }

                    // Looks for the order's external transaction id in the purpose text. The score
                    // only decides whether the order's note text is checked next.
                    var matchPayPal =
                            matchClass.getMatchPayPalTransactionID(
                                umsatz.Vzweck, bestellung.cExternalTransactionId,
                                punkte.values.payPalTransActionFound, 16, false
                            );
                    if (matchPayPal.returnPunkte <= 0)
                    {
                        matchClass.getMatchPayPalTransactionID(
                            umsatz.Vzweck, bestellung.cBestellHinweisText,
                            punkte.values.payPalTransActionFound, 16, false);
                    }

                    zahlart.Text = bestellung.cNameZahlart;
                    zahlart.BackColor = SystemColors.Control;
                    try
                    {
                        setArtikelzurBestellung(bestellung);
                    }
                    catch (Exception e)
                    {
                    }
                }
                catch (Exception e)
                {
                }
        }

        /// <summary>
        /// Syncs the checkbox with the stored flag. Setting Checked raises CheckedChanged, which
        /// writes the same value back, and the position list is then built for the first time.
        /// </summary>
        private void mibelixDetail_Load(object sender, EventArgs e)
        {
            checkBox1.Checked = umsatz.verbucheUmsatz;
            alleZugeordneten();
        }

        private void checkEingabe(string eingabe)
        {
        }

        private double getZugeordnetGesamtBetrag()
        {
            var counter = 0.0;
            return counter;
        }

        /// <summary>
        /// Rebuilds the position list from every negativBuchung entry with zugeordnet set, and sums
        /// each entry's credit, refund, chargeback cost and write-off into counter. The seven cells
        /// per row follow the seven column headers in order, and the row Tag is the entry itself,
        /// which the edit, selection and remove handlers rely on.
        /// </summary>
        private void alleZugeordneten()
        {
            betterListView1.Items.Clear();
            var counter = 0.0;
            // umsatz.Betrag must be in invariant number format, such as "-25.00", for this parse
            // to succeed.
            var gebucht = double.Parse(umsatz.Betrag,
                System.Globalization.CultureInfo.InvariantCulture);
            //Positionen
            foreach (var z in umsatz.negativBuchung)
            {
                if (z.zugeordnet)
                {
                    var bestellung = z.bestellung;

                    var item = new BetterListViewItem(bestellung
                        .cRechnungsNr);
                    item.SubItems.Add(bestellung.BestellNr);
                    item.SubItems.Add(bestellung
                        .Betragoffen);
                    // fWert is recomputed on every rebuild: the order's fGutschrift when the entry
                    // is a credit payout, otherwise "0.00".
                    if (z.bGutschriftAuszahlung)
                        z.fWert = bestellung.fGutschrift.ToString("F2")
                            .Replace(",", ".");
                    else
                        z.fWert = "0.00";
                    var subitem = new BetterListViewSubItem(z.fWert);


                    item.Tag = z;
                    item.SubItems.Add(subitem);
                    betterListView1.Items.Add(item);
                    // For non-credit rows, the row turns light yellow while negativ_PositivBetrag
                    // is still larger than refund plus chargeback cost. For example, 50 - (30 + 5)
                    // = 15 > 0 gives yellow.
                    if (!z.bGutschriftAuszahlung)
                        if (umsatz.negativ_PositivBetrag -
                            (double.Parse(z.bankruecklastkosten.fWert,
                                 System.Globalization.CultureInfo.InvariantCulture) +
                             double.Parse(z.erstattung.fWert,
                                 System.Globalization.CultureInfo.InvariantCulture)) >
                            0)
                            item.BackColor = Color.LightYellow;

                    counter += double.Parse(z.erstattung.fWert,
                        System.Globalization.CultureInfo.InvariantCulture);


                    counter += double.Parse(z.bankruecklastkosten.fWert,
                                   System.Globalization.CultureInfo.InvariantCulture) +
                               double.Parse(z.bankruecklastkosten.ausbuchung.fWert,
                                   System.Globalization.CultureInfo.InvariantCulture);
                    item.SubItems.Add(z.erstattung.fWert);
                    item.SubItems.Add(z.bankruecklastkosten.fWert);
                    item.SubItems.Add(z.bankruecklastkosten.ausbuchung.fWert);
                    counter += double.Parse(z.fWert,
                        System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            // The total is shown negated. For example, counter 25 gives "-25.00", and that text
            // equal to the bank amount text turns the field green.
            var subtrahiert = "-" +
                              counter.ToString("F2").Replace(",", ".");
            // If the texts differ, the numeric comparison with the parsed bank amount chooses red
            // (counter larger) or light yellow (counter smaller). Equal numbers with differing
            // text leave the previous colour.
            if (subtrahiert == bbetrag.Text)
                tbZugeordnet.BackColor = Color.LightGreen;
            else if (counter > gebucht)
                tbZugeordnet.BackColor = Color.Red;
            else if (counter < gebucht) tbZugeordnet.BackColor = Color.LightYellow;

            tbZugeordnet.Text = subtrahiert;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Writes straight into the shared transaction, so the booking choice persists after
            // the dialog closes.
            umsatz.verbucheUmsatz = checkBox1.Checked;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Closing runs FormClosingEvent, which may still clear the booking flag.
            Close();
        }

        private void comboBox1_SelectedIndexChanged(object sender,
            EventArgs e)
        {
            // While the DataSource is being bound, SelectedValue can be the row view itself, whose
            // ToString is "System.Data.DataRowView". Only a real key string is converted to an int
            // and looked up.
            if (comboBox1.SelectedValue != null)
                if (comboBox1.SelectedValue.ToString() !=
                    "System.Data.DataRowView")
                {
                    // The lookup uses ALFmain.compare.bestellungBack, while the other handlers
                    // search ALFmain.compare.bestellung. An unknown key leaves the details
                    // unchanged.
                    var bestellung =
                        ALFmain.compare.bestellungBack.Find(x =>
                            x.kBestellung ==
                            Convert.ToInt32(comboBox1.SelectedValue
                                .ToString()));
                    if (bestellung != null) setJTLBestellung(bestellung);
                }
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Searches the loaded orders. Invoice number, order number, item-platform name, external
        /// order number and customer number must match exactly, while company, last name and first
        /// name match case-insensitively by substring, so "gmbh" finds "Beispiel GmbH". An empty
        /// search text matches every order, because Contains("") is true.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            lvJTL.Items.Clear();
            var result = ALFmain.compare.bestellung.FindAll(x =>
                x.cRechnungsNr == suche_feld.Text || x.BestellNr == suche_feld.Text ||
                x.EbayName == suche_feld.Text || x.extBestellNr == suche_feld.Text ||
                x.Firma.ToUpper().Contains(suche_feld.Text.ToUpper()) ||
                x.cNachname.ToUpper().Contains(suche_feld.Text.ToUpper()) ||
                x.cVorname.ToUpper().Contains(suche_feld.Text.ToUpper()) ||
                x.KundenNr == suche_feld.Text);

            // Items are collected first and added in one AddRange between BeginUpdate and
            // EndUpdate, so the list redraws once. Each Tag holds the order for the Zuordnen and
            // Artikel menu items.
            var temp = new List<BetterListViewItem>();
            foreach (var d in result)
            {
                var item = new BetterListViewItem(d.cRechnungsNr);
                item.SubItems.Add(d.BestellNr);
                item.SubItems.Add(d.extBestellNr);
                item.SubItems.Add(d.Firma);
                item.SubItems.Add(d.cVorname);
                item.SubItems.Add(d.cNachname);
                item.SubItems.Add(d.KundenNr);
                item.SubItems.Add(d.Betragoffen);
                item.SubItems.Add(d.EbayName);
                item.Tag = d;

                temp.Add(item);
            }

            if (temp.Count() > 0)
            {
                lvJTL.BeginUpdate();
                lvJTL.Items.AddRange(temp.ToArray());
                lvJTL.EndUpdate();

                highlightRowsJTL();
            }
            else
            {
                MessageBox.Show("Keine Positionen gefunden");
            }
        }


        /// <summary>
        /// Walks every transaction with a highest match and picks a colour by matchtype. Later
        /// checks override earlier ones, so a matchtype of 35 passes &gt;9, &gt;19 and &gt;29 and
        /// ends as Bisque. The lookup runs on the list's UI thread through Invoke.
        /// </summary>
        private void highlightRowsJTL()
        {
            var highlightperc5 = Color.Empty;
            foreach (var t in ALFmain.umsatzliste)
            {
                var highestMatch = t.highestMatch;
                if (highestMatch.kBestellung > 0)
                {
                    if (t.highestMatch.matchtype > 9)
                        highlightperc5 = Color.Beige;
                    if (t.highestMatch.matchtype > 19)
                        highlightperc5 = Color.LightYellow;
                    if (t.highestMatch.matchtype > 29)
                        highlightperc5 = Color.Bisque;
                    if (t.highestMatch.matchtype > 39)
                        highlightperc5 = Color.PaleGreen;
                    if (t.highestMatch.matchtype > 49)
                        highlightperc5 = Color.Green;
                    if (t.highestMatch.matchtype > 0)
                        lvJTL.Invoke(
                            new MethodInvoker(delegate
                            {
                                var isLine = ALFmain.compare.bestellung.Find(x =>
                                    x.kBestellung ==
                                    highestMatch.kBestellung);
                            }));
                }
            }
        }

        /// <summary>
        /// Assigns the order selected in the search list to this transaction. If a highest match
        /// already exists, it and every entry in morematches lose zugeOrdnet, and a manual match
        /// with matchtype 1000 is appended. Otherwise that manual match becomes highestMatch and
        /// highestMatchBackup. In both cases a new assigned negativBuchung entry with zero credit
        /// is added, so assigning the same order twice adds a second entry.
        /// </summary>
        private void zuordnenToolStripMenuItem_Click(object sender,
            EventArgs e)
        {
            try
            {
                if (lvJTL.SelectedItems.Count != 0)
                {
                    var bestellung =
                        (bestellungen)lvJTL.SelectedItems[0].Tag;

                    lvIndex = bestellung.lvIndex;



                    if (umsatz.highestMatch.kBestellung > 0)
                    {
                        umsatz.highestMatch.zugeOrdnet = false;
                        foreach (var item in umsatz.morematches) item.zugeOrdnet = false;
                        umsatz.morematches.Add(new highestMatch
                        {
                            manuell = true, matchtype = 1000,
                            zugeOrdnet = true, kBestellung = bestellung.kBestellung
                        });
                    }
                    else
                    {
                        umsatz.highestMatch = new highestMatch
                        {
                            manuell = true, matchtype = 1000,
                            zugeOrdnet = true, kBestellung = bestellung.kBestellung
                        };
                        umsatz.highestMatchBackup = new highestMatch
                        {
                            manuell = true, matchtype = 1000,
                            zugeOrdnet = true, kBestellung = bestellung.kBestellung
                        };
                    }

                    var zuordnung = new buchungsDaten();
                    zuordnung.bestellung = bestellung;
                    zuordnung.fWert = "0.00";
                    zuordnung.fWertOrig = "0.00";
                    zuordnung.zugeordnet = true;

                    umsatz.negativBuchung.Add(zuordnung);
                }

                // Reloading rebuilds the candidate combo box so the new entry appears, then
                // switches back to the assignment tab and rebuilds the position list. This also
                // runs when nothing was selected.
                LoadALL();
                tabControl1.SelectedTab = tabPage1;
                highlightRowsJTL();
                alleZugeordneten();
            }
            catch (Exception exception)
            {
            }
        }

        private void artikelAnzeigenToolStripMenuItem_Click(object sender,
            EventArgs e)
        {
            // Opens the item dialog modally, and only when exactly one order is selected.
            if (lvJTL.SelectedItems.Count == 1)
            {
                var details = new listArtikel(
                    (bestellungen)lvJTL.SelectedItems[0].Tag, null, false);
                details.ShowDialog();
            }
        }

        private void betterListView1_SelectedIndexChanged(object sender,
            EventArgs e)
        {
            if (betterListView1.SelectedItems.Count == 1)
            {
                var x =
                    (buchungsDaten)betterListView1.SelectedItems[0].Tag;
                // Moves the combo box to the selected row's order. When the value selects an
                // entry, comboBox1_SelectedIndexChanged loads that order into the detail tabs.
                comboBox1.SelectedValue = x.bestellung.kBestellung;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            try
            {
                // Marks the negativBuchung entry that refers to the order shown in the details as
                // assigned. When no entry refers to it, Find returns null, the exception is
                // caught, and the list is rebuilt unchanged.
                umsatz.negativBuchung.Find(x =>
                    x.bestellung == gewaehlteBestellung).zugeordnet =
                    true;
            }
            catch (Exception exception)
            {
            }

            alleZugeordneten();
        }

        private void aufhebenToolStripMenuItem_Click(object sender,
            EventArgs e)
        {
            // Each selected row's entry gets its original fWert back and loses zugeordnet. The
            // entry stays in negativBuchung, so it can be added again with button3 and remains a
            // candidate in the combo box.
            foreach (BetterListViewItem item in betterListView1.SelectedItems)
            {
                var bestellungItem =
                    (buchungsDaten)item.Tag;
                var find =
                    umsatz.negativBuchung.Find(x =>
                        x.bestellung == bestellungItem.bestellung);
                find.fWert = find.fWertOrig;
                find.zugeordnet = false;
            }

            alleZugeordneten();
        }

        private void contextMenuStrip2_Opening(object sender,
            CancelEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also releases the context menus created with it.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(mibelixDetailAusgang));
            groupBox1 = new GroupBox();
            tbZugeordnet = new TextBox();
            label18 = new Label();
            vzweck = new TextBox();
            button1 = new Button();
            label4 = new Label();
            label2 = new Label();
            von = new TextBox();
            bbetrag = new TextBox();
            label1 = new Label();
            checkBox1 = new CheckBox();
            groupBox2 = new GroupBox();
            tbMahngebuehr = new TextBox();
            lblGebuehr = new Label();
            tbMahnstufe = new TextBox();
            lblMahnstufe = new Label();
            tabControl2 = new TabControl();
            tabPage3 = new TabPage();
            label8 = new Label();
            label6 = new Label();
            betragoffen = new TextBox();
            bestellnr = new TextBox();
            ext = new TextBox();
            firma = new TextBox();
            skonto = new TextBox();
            zahlart = new TextBox();
            vname = new TextBox();
            nname = new TextBox();
            ebayname = new TextBox();
            kundennr = new TextBox();
            jtlbetrag = new TextBox();
            rgnr = new TextBox();
            label15 = new Label();
            label5 = new Label();
            label7 = new Label();
            label3 = new Label();
            label9 = new Label();
            label13 = new Label();
            label11 = new Label();
            label10 = new Label();
            tabPage4 = new TabPage();
            lvZahlungen = new BetterListView();
            betterListViewColumnHeader17 = new BetterListViewColumnHeader();
            betterListViewColumnHeader18 = new BetterListViewColumnHeader();
            betterListViewColumnHeader19 = new BetterListViewColumnHeader();
            betterListViewColumnHeader20 = new BetterListViewColumnHeader();
            betterListViewColumnHeader21 = new BetterListViewColumnHeader();
            tabPage5 = new TabPage();
            lvKundenkonto = new BetterListView();
            betterListViewColumnHeader25 = new BetterListViewColumnHeader();
            betterListViewColumnHeader26 = new BetterListViewColumnHeader();
            betterListViewColumnHeader27 = new BetterListViewColumnHeader();
            betterListViewColumnHeader28 = new BetterListViewColumnHeader();
            betterListViewColumnHeader29 = new BetterListViewColumnHeader();
            tabPage6 = new TabPage();
            lvArtikel = new BetterListView();
            betterListViewColumnHeader22 = new BetterListViewColumnHeader();
            betterListViewColumnHeader23 = new BetterListViewColumnHeader();
            betterListViewColumnHeader24 = new BetterListViewColumnHeader();
            button3 = new Button();
            groupBox3 = new GroupBox();
            betterListView1 = new BetterListView();
            betterListViewColumnHeader2 = new BetterListViewColumnHeader();
            betterListViewColumnHeader6 = new BetterListViewColumnHeader();
            betterListViewColumnHeader3 = new BetterListViewColumnHeader();
            betterListViewColumnHeader4 = new BetterListViewColumnHeader();
            betterListViewColumnHeader5 = new BetterListViewColumnHeader();
            betterListViewColumnHeader15 = new BetterListViewColumnHeader();
            betterListViewColumnHeader16 = new BetterListViewColumnHeader();
            contextMenuStrip2 = new ContextMenuStrip(components);
            aufhebenToolStripMenuItem = new ToolStripMenuItem();
            comboBox1 = new ComboBox();
            label12 = new Label();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            tabPage2 = new TabPage();
            tableLayoutPanel1 = new TableLayoutPanel();
            lvJTL = new BetterListView();
            betterListViewColumnHeader7 = new BetterListViewColumnHeader();
            betterListViewColumnHeader8 = new BetterListViewColumnHeader();
            betterListViewColumnHeader9 = new BetterListViewColumnHeader();
            betterListViewColumnHeader10 = new BetterListViewColumnHeader();
            betterListViewColumnHeader11 = new BetterListViewColumnHeader();
            betterListViewColumnHeader12 = new BetterListViewColumnHeader();
            betterListViewColumnHeader13 = new BetterListViewColumnHeader();
            betterListViewColumnHeader14 = new BetterListViewColumnHeader();
            betterListViewColumnHeader1 = new BetterListViewColumnHeader();
            contextMenuStrip1 = new ContextMenuStrip(components);
            zuordnenToolStripMenuItem = new ToolStripMenuItem();
            artikelAnzeigenToolStripMenuItem = new ToolStripMenuItem();
            tableLayoutPanel2 = new TableLayoutPanel();
            button2 = new Button();
            suche_feld = new TextBox();
            panel1 = new Panel();
            subtxt = new Label();
            headlineText = new Label();
            pictureBox1 = new PictureBox();
            contextMenuStrip3 = new ContextMenuStrip(components);
            zuordnenToolStripMenuItem1 = new ToolStripMenuItem();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            tabControl2.SuspendLayout();
            tabPage3.SuspendLayout();
            tabPage4.SuspendLayout();
            ((ISupportInitialize)lvZahlungen).BeginInit();
            tabPage5.SuspendLayout();
            ((ISupportInitialize)lvKundenkonto).BeginInit();
            tabPage6.SuspendLayout();
            ((ISupportInitialize)lvArtikel).BeginInit();
            groupBox3.SuspendLayout();
            ((ISupportInitialize)betterListView1).BeginInit();
            contextMenuStrip2.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)lvJTL).BeginInit();
            contextMenuStrip1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            contextMenuStrip3.SuspendLayout();
            SuspendLayout();
            // groupBox1
            groupBox1.Controls.Add(tbZugeordnet);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(vzweck);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(von);
            groupBox1.Controls.Add(bbetrag);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(checkBox1);
            groupBox1.Location = new Point(9, 68);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(752, 123);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Kontoauszug";
            // tbZugeordnet
            tbZugeordnet.Location = new Point(510, 43);
            tbZugeordnet.Name = "tbZugeordnet";
            tbZugeordnet.Size = new Size(68, 20);
            tbZugeordnet.TabIndex = 10;
            // label18
            label18.AutoSize = true;
            label18.Location = new Point(507, 23);
            label18.Name = "label18";
            label18.Size = new Size(62, 13);
            label18.TabIndex = 9;
            label18.Text = "Zugeordnet";
            // vzweck
            vzweck.Location = new Point(10, 93);
            vzweck.Name = "vzweck";
            vzweck.Size = new Size(568, 20);
            vzweck.TabIndex = 8;
            // button1
            button1.Location = new Point(584, 90);
            button1.Name = "button1";
            button1.Size = new Size(58, 23);
            button1.TabIndex = 2;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // label4
            label4.AutoSize = true;
            label4.Location = new Point(426, 23);
            label4.Name = "label4";
            label4.Size = new Size(38, 13);
            label4.TabIndex = 7;
            label4.Text = "Betrag";
            // label2
            label2.AutoSize = true;
            label2.Location = new Point(8, 23);
            label2.Name = "label2";
            label2.Size = new Size(35, 13);
            label2.TabIndex = 5;
            label2.Text = "Name";
            // von
            von.Location = new Point(7, 43);
            von.Name = "von";
            von.Size = new Size(413, 20);
            von.TabIndex = 4;
            // bbetrag
            bbetrag.Location = new Point(426, 43);
            bbetrag.Name = "bbetrag";
            bbetrag.Size = new Size(80, 20);
            bbetrag.TabIndex = 2;
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(7, 72);
            label1.Name = "label1";
            label1.Size = new Size(103, 13);
            label1.TabIndex = 1;
            label1.Text = "Verwendungszweck";
            // checkBox1
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(584, 43);
            checkBox1.Name = "checkBox1";
            checkBox1.RightToLeft = RightToLeft.No;
            checkBox1.Size = new Size(78, 17);
            checkBox1.TabIndex = 0;
            checkBox1.Text = "Verbuchen";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += checkBox1_CheckedChanged;
            // groupBox2
            groupBox2.Controls.Add(tbMahngebuehr);
            groupBox2.Controls.Add(lblGebuehr);
            groupBox2.Controls.Add(tbMahnstufe);
            groupBox2.Controls.Add(lblMahnstufe);
            groupBox2.Controls.Add(tabControl2);
            groupBox2.Controls.Add(button3);
            groupBox2.Controls.Add(groupBox3);
            groupBox2.Controls.Add(comboBox1);
            groupBox2.Controls.Add(label12);
            groupBox2.Location = new Point(7, 6);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(717, 387);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Bestellung JTL-Wawi";
            // tbMahngebuehr
            tbMahngebuehr.Location = new Point(566, 40);
            tbMahngebuehr.Name = "tbMahngebuehr";
            tbMahngebuehr.Size = new Size(66, 20);
            tbMahngebuehr.TabIndex = 41;
            tbMahngebuehr.Visible = false;
            // lblGebuehr
            lblGebuehr.AutoSize = true;
            lblGebuehr.Location = new Point(566, 23);
            lblGebuehr.Name = "lblGebuehr";
            lblGebuehr.Size = new Size(42, 13);
            lblGebuehr.TabIndex = 40;
            lblGebuehr.Text = "Gebühr";
            lblGebuehr.Visible = false;
            // tbMahnstufe
            tbMahnstufe.Location = new Point(438, 40);
            tbMahnstufe.Name = "tbMahnstufe";
            tbMahnstufe.Size = new Size(124, 20);
            tbMahnstufe.TabIndex = 39;
            tbMahnstufe.Visible = false;
            // lblMahnstufe
            lblMahnstufe.AutoSize = true;
            lblMahnstufe.Location = new Point(438, 23);
            lblMahnstufe.Name = "lblMahnstufe";
            lblMahnstufe.Size = new Size(57, 13);
            lblMahnstufe.TabIndex = 38;
            lblMahnstufe.Text = "Mahnstufe";
            lblMahnstufe.Visible = false;
            // tabControl2
            tabControl2.Controls.Add(tabPage3);
            tabControl2.Controls.Add(tabPage4);
            tabControl2.Controls.Add(tabPage5);
            tabControl2.Controls.Add(tabPage6);
            tabControl2.Location = new Point(12, 52);
            tabControl2.Name = "tabControl2";
            tabControl2.SelectedIndex = 0;
            tabControl2.Size = new Size(696, 194);
            tabControl2.TabIndex = 34;
            // tabPage3
            tabPage3.BackColor = SystemColors.Control;
            tabPage3.Controls.Add(label8);
            tabPage3.Controls.Add(label6);
            tabPage3.Controls.Add(betragoffen);
            tabPage3.Controls.Add(bestellnr);
            tabPage3.Controls.Add(ext);
            tabPage3.Controls.Add(firma);
            tabPage3.Controls.Add(skonto);
            tabPage3.Controls.Add(zahlart);
            tabPage3.Controls.Add(vname);
            tabPage3.Controls.Add(nname);
            tabPage3.Controls.Add(ebayname);
            tabPage3.Controls.Add(kundennr);
            tabPage3.Controls.Add(jtlbetrag);
            tabPage3.Controls.Add(rgnr);
            tabPage3.Controls.Add(label15);
            tabPage3.Controls.Add(label5);
            tabPage3.Controls.Add(label7);
            tabPage3.Controls.Add(label3);
            tabPage3.Controls.Add(label9);
            tabPage3.Controls.Add(label13);
            tabPage3.Controls.Add(label11);
            tabPage3.Controls.Add(label10);
            tabPage3.Location = new Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new Padding(3);
            tabPage3.Size = new Size(688, 168);
            tabPage3.TabIndex = 0;
            tabPage3.Text = "Treffer";
            // label8
            label8.AutoSize = true;
            label8.Location = new Point(343, 124);
            label8.Name = "label8";
            label8.Size = new Size(63, 13);
            label8.TabIndex = 50;
            label8.Text = "Zahlungsart";
            // label6
            label6.AutoSize = true;
            label6.Location = new Point(337, 48);
            label6.Name = "label6";
            label6.Size = new Size(69, 13);
            label6.TabIndex = 49;
            label6.Text = "ext. BestellNr";
            // betragoffen
            betragoffen.Location = new Point(65, 125);
            betragoffen.Name = "betragoffen";
            betragoffen.Size = new Size(105, 20);
            betragoffen.TabIndex = 44;
            // bestellnr
            bestellnr.Location = new Point(412, 18);
            bestellnr.Name = "bestellnr";
            bestellnr.Size = new Size(252, 20);
            bestellnr.TabIndex = 29;
            // ext
            ext.Location = new Point(412, 45);
            ext.Name = "ext";
            ext.Size = new Size(252, 20);
            ext.TabIndex = 30;
            // firma
            firma.Location = new Point(65, 45);
            firma.Name = "firma";
            firma.Size = new Size(262, 20);
            firma.TabIndex = 31;
            // skonto
            skonto.Location = new Point(220, 125);
            skonto.Name = "skonto";
            skonto.Size = new Size(107, 20);
            skonto.TabIndex = 47;
            // zahlart
            zahlart.Location = new Point(416, 121);
            zahlart.Name = "zahlart";
            zahlart.Size = new Size(248, 20);
            zahlart.TabIndex = 46;
            // vname
            vname.Location = new Point(65, 19);
            vname.Name = "vname";
            vname.Size = new Size(116, 20);
            vname.TabIndex = 34;
            // nname
            nname.Location = new Point(187, 19);
            nname.Name = "nname";
            nname.Size = new Size(140, 20);
            nname.TabIndex = 35;
            // ebayname
            ebayname.Location = new Point(220, 73);
            ebayname.Name = "ebayname";
            ebayname.Size = new Size(107, 20);
            ebayname.TabIndex = 43;
            // kundennr
            kundennr.Location = new Point(65, 72);
            kundennr.Name = "kundennr";
            kundennr.Size = new Size(148, 20);
            kundennr.TabIndex = 37;
            // jtlbetrag
            jtlbetrag.Location = new Point(65, 99);
            jtlbetrag.Name = "jtlbetrag";
            jtlbetrag.Size = new Size(262, 20);
            jtlbetrag.TabIndex = 38;
            // rgnr
            rgnr.Location = new Point(416, 94);
            rgnr.Name = "rgnr";
            rgnr.Size = new Size(248, 20);
            rgnr.TabIndex = 41;
            // label15
            label15.AutoSize = true;
            label15.Location = new Point(176, 128);
            label15.Name = "label15";
            label15.Size = new Size(41, 13);
            label15.TabIndex = 48;
            label15.Text = "Skonto";
            // label5
            label5.AutoSize = true;
            label5.Location = new Point(357, 22);
            label5.Name = "label5";
            label5.Size = new Size(49, 13);
            label5.TabIndex = 32;
            label5.Text = "BestellNr";
            // label7
            label7.AutoSize = true;
            label7.Location = new Point(27, 48);
            label7.Name = "label7";
            label7.Size = new Size(32, 13);
            label7.TabIndex = 33;
            label7.Text = "Firma";
            // label3
            label3.AutoSize = true;
            label3.Location = new Point(26, 128);
            label3.Name = "label3";
            label3.Size = new Size(33, 13);
            label3.TabIndex = 45;
            label3.Text = "Offen";
            // label9
            label9.AutoSize = true;
            label9.Location = new Point(24, 22);
            label9.Name = "label9";
            label9.Size = new Size(35, 13);
            label9.TabIndex = 36;
            label9.Text = "Name";
            // label13
            label13.AutoSize = true;
            label13.Location = new Point(337, 97);
            label13.Name = "label13";
            label13.Size = new Size(73, 13);
            label13.TabIndex = 42;
            label13.Text = "RechnungsNr";
            // label11
            label11.AutoSize = true;
            label11.Location = new Point(21, 101);
            label11.Name = "label11";
            label11.Size = new Size(38, 13);
            label11.TabIndex = 39;
            label11.Text = "Betrag";
            // label10
            label10.AutoSize = true;
            label10.Location = new Point(4, 75);
            label10.Name = "label10";
            label10.Size = new Size(55, 13);
            label10.TabIndex = 40;
            label10.Text = "KundenNr";
            // tabPage4
            tabPage4.BackColor = SystemColors.Control;
            tabPage4.Controls.Add(lvZahlungen);
            tabPage4.Location = new Point(4, 22);
            tabPage4.Name = "tabPage4";
            tabPage4.Padding = new Padding(3);
            tabPage4.Size = new Size(688, 168);
            tabPage4.TabIndex = 1;
            tabPage4.Text = "Zahlungseingang";
            // lvZahlungen
            lvZahlungen.Columns.Add(betterListViewColumnHeader17);
            lvZahlungen.Columns.Add(betterListViewColumnHeader18);
            lvZahlungen.Columns.Add(betterListViewColumnHeader19);
            lvZahlungen.Columns.Add(betterListViewColumnHeader20);
            lvZahlungen.Columns.Add(betterListViewColumnHeader21);
            lvZahlungen.Dock = DockStyle.Fill;
            lvZahlungen.GridLines = BetterListViewGridLines.Grid;
            lvZahlungen.Location = new Point(3, 3);
            lvZahlungen.Name = "lvZahlungen";
            lvZahlungen.Size = new Size(682, 162);
            lvZahlungen.TabIndex = 0;
            betterListViewColumnHeader17.Name = "betterListViewColumnHeader17";
            betterListViewColumnHeader17.Text = "Datum";
            betterListViewColumnHeader17.Width = 81;
            betterListViewColumnHeader18.Name = "betterListViewColumnHeader18";
            betterListViewColumnHeader18.Text = "Zahlungsart";
            betterListViewColumnHeader18.Width = 141;
            betterListViewColumnHeader19.Name = "betterListViewColumnHeader19";
            betterListViewColumnHeader19.Text = "Betrag";
            betterListViewColumnHeader19.Width = 67;
            betterListViewColumnHeader20.Name = "betterListViewColumnHeader20";
            betterListViewColumnHeader20.Text = "Hinweis";
            betterListViewColumnHeader20.Width = 262;
            betterListViewColumnHeader21.Name = "betterListViewColumnHeader21";
            betterListViewColumnHeader21.Text = "TransactionsId";
            // tabPage5
            tabPage5.BackColor = SystemColors.Control;
            tabPage5.Controls.Add(lvKundenkonto);
            tabPage5.Location = new Point(4, 22);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new Padding(3);
            tabPage5.Size = new Size(688, 168);
            tabPage5.TabIndex = 2;
            tabPage5.Text = "Kundenkonto";
            // lvKundenkonto
            lvKundenkonto.Columns.Add(betterListViewColumnHeader25);
            lvKundenkonto.Columns.Add(betterListViewColumnHeader26);
            lvKundenkonto.Columns.Add(betterListViewColumnHeader27);
            lvKundenkonto.Columns.Add(betterListViewColumnHeader28);
            lvKundenkonto.Columns.Add(betterListViewColumnHeader29);
            lvKundenkonto.Dock = DockStyle.Fill;
            lvKundenkonto.GridLines = BetterListViewGridLines.Grid;
            lvKundenkonto.Location = new Point(3, 3);
            lvKundenkonto.Name = "lvKundenkonto";
            lvKundenkonto.Size = new Size(682, 162);
            lvKundenkonto.TabIndex = 0;
            betterListViewColumnHeader25.Name = "betterListViewColumnHeader25";
            betterListViewColumnHeader25.Text = "BestellNr";
            betterListViewColumnHeader25.Width = 124;
            betterListViewColumnHeader26.Name = "betterListViewColumnHeader26";
            betterListViewColumnHeader26.Text = "RechnungsNr";
            betterListViewColumnHeader27.Name = "betterListViewColumnHeader27";
            betterListViewColumnHeader27.Text = "Betrag";
            betterListViewColumnHeader28.Name = "betterListViewColumnHeader28";
            betterListViewColumnHeader28.Text = "Offen";
            betterListViewColumnHeader29.Name = "betterListViewColumnHeader29";
            betterListViewColumnHeader29.Text = "Gutschrift";
            // tabPage6
            tabPage6.BackColor = SystemColors.Control;
            tabPage6.Controls.Add(lvArtikel);
            tabPage6.Location = new Point(4, 22);
            tabPage6.Name = "tabPage6";
            tabPage6.Padding = new Padding(3);
            tabPage6.Size = new Size(688, 168);
            tabPage6.TabIndex = 3;
            tabPage6.Text = "Artikel";
            // lvArtikel
            lvArtikel.Columns.Add(betterListViewColumnHeader22);
            lvArtikel.Columns.Add(betterListViewColumnHeader23);
            lvArtikel.Columns.Add(betterListViewColumnHeader24);
            lvArtikel.Dock = DockStyle.Fill;
            lvArtikel.GridLines = BetterListViewGridLines.Grid;
            lvArtikel.Location = new Point(3, 3);
            lvArtikel.Name = "lvArtikel";
            lvArtikel.Size = new Size(682, 162);
            lvArtikel.TabIndex = 0;
            betterListViewColumnHeader22.Name = "betterListViewColumnHeader22";
            betterListViewColumnHeader22.Text = "Name";
            betterListViewColumnHeader22.Width = 369;
            betterListViewColumnHeader23.Name = "betterListViewColumnHeader23";
            betterListViewColumnHeader23.Text = "Anzahl";
            betterListViewColumnHeader24.Name = "betterListViewColumnHeader24";
            betterListViewColumnHeader24.Text = "Preis";
            // button3
            button3.Location = new Point(339, 23);
            button3.Name = "button3";
            button3.Size = new Size(84, 23);
            button3.TabIndex = 33;
            button3.Text = "Hinzufügen";
            button3.UseVisualStyleBackColor = true;
            button3.Click += button3_Click;
            // groupBox3
            groupBox3.Controls.Add(betterListView1);
            groupBox3.Location = new Point(9, 252);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(699, 127);
            groupBox3.TabIndex = 32;
            groupBox3.TabStop = false;
            groupBox3.Text = "Buchungspositionen";
            // betterListView1
            betterListView1.Columns.Add(betterListViewColumnHeader2);
            betterListView1.Columns.Add(betterListViewColumnHeader6);
            betterListView1.Columns.Add(betterListViewColumnHeader3);
            betterListView1.Columns.Add(betterListViewColumnHeader4);
            betterListView1.Columns.Add(betterListViewColumnHeader5);
            betterListView1.Columns.Add(betterListViewColumnHeader15);
            betterListView1.Columns.Add(betterListViewColumnHeader16);
            betterListView1.ContextMenuStripItems = contextMenuStrip2;
            betterListView1.GridLines = BetterListViewGridLines.Grid;
            betterListView1.LabelEditActivation = (BetterListViewLabelEditActivation)15;
            betterListView1.LabelEditModeSubItems = BetterListViewLabelEditMode.Text;
            betterListView1.Location = new Point(12, 19);
            betterListView1.Name = "betterListView1";
            betterListView1.Size = new Size(687, 102);
            betterListView1.TabIndex = 0;
            betterListView1.SelectedIndexChanged += betterListView1_SelectedIndexChanged;
            betterListViewColumnHeader2.Name = "betterListViewColumnHeader2";
            betterListViewColumnHeader2.Text = "RechnungsNr";
            betterListViewColumnHeader2.Width = 107;
            betterListViewColumnHeader6.Name = "betterListViewColumnHeader6";
            betterListViewColumnHeader6.Text = "AuftragsNr";
            betterListViewColumnHeader6.Width = 91;
            betterListViewColumnHeader3.Name = "betterListViewColumnHeader3";
            betterListViewColumnHeader3.Text = "Rechnung Offen";
            betterListViewColumnHeader3.Width = 94;
            betterListViewColumnHeader4.Name = "betterListViewColumnHeader4";
            betterListViewColumnHeader4.Text = "Gutschrift";
            betterListViewColumnHeader4.Width = 69;
            betterListViewColumnHeader5.Name = "betterListViewColumnHeader5";
            betterListViewColumnHeader5.Text = "Rückerstattung";
            betterListViewColumnHeader5.Width = 96;
            betterListViewColumnHeader15.Name = "betterListViewColumnHeader15";
            betterListViewColumnHeader15.Text = "Bankrücklastkosten";
            betterListViewColumnHeader15.Width = 117;
            betterListViewColumnHeader16.Name = "betterListViewColumnHeader16";
            betterListViewColumnHeader16.Text = "Bankrücklast";
            // contextMenuStrip2
            contextMenuStrip2.Items.AddRange(new ToolStripItem[] { aufhebenToolStripMenuItem });
            contextMenuStrip2.Name = "contextMenuStrip2";
            contextMenuStrip2.Size = new Size(127, 26);
            contextMenuStrip2.Opening += contextMenuStrip2_Opening;
            // aufhebenToolStripMenuItem
            aufhebenToolStripMenuItem.Name = "aufhebenToolStripMenuItem";
            aufhebenToolStripMenuItem.Size = new Size(126, 22);
            aufhebenToolStripMenuItem.Text = "Aufheben";
            aufhebenToolStripMenuItem.Click += aufhebenToolStripMenuItem_Click;
            // comboBox1
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new Point(122, 23);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(212, 21);
            comboBox1.TabIndex = 17;
            comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
            // label12
            label12.AutoSize = true;
            label12.Location = new Point(17, 26);
            label12.Name = "label12";
            label12.Size = new Size(82, 13);
            label12.TabIndex = 16;
            label12.Text = "Ähnliche Treffer";
            // tabControl1
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Location = new Point(9, 197);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(752, 425);
            tabControl1.TabIndex = 3;
            // tabPage1
            tabPage1.BackColor = SystemColors.Control;
            tabPage1.Controls.Add(groupBox2);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(744, 399);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Zugeordnete Bestellungen";
            // tabPage2
            tabPage2.BackColor = SystemColors.Control;
            tabPage2.Controls.Add(tableLayoutPanel1);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(744, 399);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "nach Bestellungen Suchen";
            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(lvJTL, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(3, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(738, 393);
            tableLayoutPanel1.TabIndex = 0;
            // lvJTL
            lvJTL.Columns.Add(betterListViewColumnHeader7);
            lvJTL.Columns.Add(betterListViewColumnHeader8);
            lvJTL.Columns.Add(betterListViewColumnHeader9);
            lvJTL.Columns.Add(betterListViewColumnHeader10);
            lvJTL.Columns.Add(betterListViewColumnHeader11);
            lvJTL.Columns.Add(betterListViewColumnHeader12);
            lvJTL.Columns.Add(betterListViewColumnHeader13);
            lvJTL.Columns.Add(betterListViewColumnHeader14);
            lvJTL.Columns.Add(betterListViewColumnHeader1);
            lvJTL.ContextMenuStrip = contextMenuStrip1;
            lvJTL.Dock = DockStyle.Fill;
            lvJTL.EmptyText = new BetterListViewEmptyText("Bestellungen werden abgerufen..",
                new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0),
                SystemColors.GrayText);
            lvJTL.GridLines = BetterListViewGridLines.Grid;
            lvJTL.Location = new Point(3, 38);
            lvJTL.MultiSelect = false;
            lvJTL.Name = "lvJTL";
            lvJTL.Size = new Size(732, 352);
            lvJTL.TabIndex = 1;
            betterListViewColumnHeader7.Name = "betterListViewColumnHeader7";
            betterListViewColumnHeader7.Text = "RechnungsNr";
            betterListViewColumnHeader7.Width = 82;
            betterListViewColumnHeader8.Name = "betterListViewColumnHeader8";
            betterListViewColumnHeader8.Text = "BestellNr";
            betterListViewColumnHeader8.Width = 69;
            betterListViewColumnHeader9.Name = "betterListViewColumnHeader9";
            betterListViewColumnHeader9.Text = "ext BestellNr";
            betterListViewColumnHeader9.Width = 82;
            betterListViewColumnHeader10.Name = "betterListViewColumnHeader10";
            betterListViewColumnHeader10.Text = "Firma";
            betterListViewColumnHeader10.Width = 73;
            betterListViewColumnHeader11.Name = "betterListViewColumnHeader11";
            betterListViewColumnHeader11.Text = "Vorname";
            betterListViewColumnHeader11.Width = 100;
            betterListViewColumnHeader12.Name = "betterListViewColumnHeader12";
            betterListViewColumnHeader12.Text = "Name";
            betterListViewColumnHeader12.Width = 90;
            betterListViewColumnHeader13.Name = "betterListViewColumnHeader13";
            betterListViewColumnHeader13.Text = "KundenNr";
            betterListViewColumnHeader13.Width = 77;
            betterListViewColumnHeader14.Name = "betterListViewColumnHeader14";
            betterListViewColumnHeader14.Text = "Offen";
            betterListViewColumnHeader14.Width = 64;
            betterListViewColumnHeader1.Name = "betterListViewColumnHeader1";
            betterListViewColumnHeader1.Text = "EbayName";
            // contextMenuStrip1
            contextMenuStrip1.Items.AddRange(new ToolStripItem[]
                { zuordnenToolStripMenuItem, artikelAnzeigenToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(159, 48);
            // zuordnenToolStripMenuItem
            zuordnenToolStripMenuItem.Name = "zuordnenToolStripMenuItem";
            zuordnenToolStripMenuItem.Size = new Size(158, 22);
            zuordnenToolStripMenuItem.Text = "Zuordnen";
            zuordnenToolStripMenuItem.Click += zuordnenToolStripMenuItem_Click;
            // artikelAnzeigenToolStripMenuItem
            artikelAnzeigenToolStripMenuItem.Name = "artikelAnzeigenToolStripMenuItem";
            artikelAnzeigenToolStripMenuItem.Size = new Size(158, 22);
            artikelAnzeigenToolStripMenuItem.Text = "Artikel anzeigen";
            artikelAnzeigenToolStripMenuItem.Click += artikelAnzeigenToolStripMenuItem_Click;
            // tableLayoutPanel2
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 84F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Controls.Add(button2, 1, 0);
            tableLayoutPanel2.Controls.Add(suche_feld, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(3, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new Size(732, 29);
            tableLayoutPanel2.TabIndex = 2;
            // button2
            button2.Location = new Point(651, 3);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 0;
            button2.Text = "Suchen";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click_1;
            // suche_feld
            suche_feld.Dock = DockStyle.Fill;
            suche_feld.Location = new Point(3, 3);
            suche_feld.Name = "suche_feld";
            suche_feld.Size = new Size(642, 20);
            suche_feld.TabIndex = 1;
            // panel1
            panel1.BackColor = Color.White;
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(subtxt);
            panel1.Controls.Add(headlineText);
            panel1.Controls.Add(pictureBox1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(772, 62);
            panel1.TabIndex = 6;
            // subtxt
            subtxt.AutoSize = true;
            subtxt.Location = new Point(60, 27);
            subtxt.Name = "subtxt";
            subtxt.Size = new Size(233, 13);
            subtxt.TabIndex = 4;
            subtxt.Text = "Manuelle Korrektur/Zuordnung zu ihrem Umsatz";
            // headlineText
            headlineText.AutoSize = true;
            headlineText.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, 0);
            headlineText.ForeColor = Color.Maroon;
            headlineText.Location = new Point(59, 7);
            headlineText.Name = "headlineText";
            headlineText.Size = new Size(252, 18);
            headlineText.TabIndex = 3;
            headlineText.Text = "Detailansicht - Zahlungsausgang";
            // pictureBox1
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(8, 6);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(47, 35);
            pictureBox1.TabIndex = 2;
            pictureBox1.TabStop = false;
            // contextMenuStrip3
            contextMenuStrip3.Items.AddRange(new ToolStripItem[] { zuordnenToolStripMenuItem1 });
            contextMenuStrip3.Name = "contextMenuStrip3";
            contextMenuStrip3.Size = new Size(127, 26);
            // zuordnenToolStripMenuItem1
            zuordnenToolStripMenuItem1.Name = "zuordnenToolStripMenuItem1";
            zuordnenToolStripMenuItem1.Size = new Size(126, 22);
            zuordnenToolStripMenuItem1.Text = "Zuordnen";
            // mibelixDetailAusgang
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(772, 634);
            Controls.Add(panel1);
            Controls.Add(tabControl1);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "mibelixDetailAusgang";
            Text = "Detailansicht";
            Load += mibelixDetail_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tabControl2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            tabPage4.ResumeLayout(false);
            ((ISupportInitialize)lvZahlungen).EndInit();
            tabPage5.ResumeLayout(false);
            ((ISupportInitialize)lvKundenkonto).EndInit();
            tabPage6.ResumeLayout(false);
            ((ISupportInitialize)lvArtikel).EndInit();
            groupBox3.ResumeLayout(false);
            ((ISupportInitialize)betterListView1).EndInit();
            contextMenuStrip2.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)lvJTL).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            contextMenuStrip3.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
