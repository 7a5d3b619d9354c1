/*
 * Shows one bank transaction from ALFmain.umsatzliste and lets the user split its amount across
 * orders, setting for each order the paid amount, dunning costs, overpayment and cash discount.
 * The shared state is umsatz.positivBuchung: each buchungsDaten entry links one order to its
 * amounts, and its zugeordnet flag decides whether it counts. The constructor runs LoadALL, which
 * fills the candidate combo box and shows the best candidate through setJTLBestellung; that method
 * also queries the database for the order's articles, customer account, payments and dunning
 * level. Every assign, unassign, edit or discount action changes the entries and then calls
 * alleZugeordneten, which rebuilds the assignment grid and compares the assigned total with the
 * bank amount. Closing the form clears the booking flag when the two totals differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ComponentOwl.BetterListView;

namespace PriveRel
{
	public partial class mibelixDetail : global::System.Windows.Forms.Form
	{
		public static bool geandert = false;

		/// <summary>
		/// Order whose kBestellung equals the transaction's highestMatch, looked up in
		/// ALFmain.compare.bestellung on each LoadALL; null when no order has that key.
		/// </summary>
		public bestellungen backupBestellung = null;

		/// <summary>
		/// Order most recently shown by setJTLBestellung; button3_Click assigns this order.
		/// </summary>
		public bestellungen gewaehlteBestellung;

		/// <summary>
		/// Copied from the lvIndex of the order assigned through either context menu.
		/// </summary>
		public int lvIndex = 0;

		/// <summary>
		/// The transaction being edited, taken from ALFmain.umsatzliste. Changes to its
		/// positivBuchung entries and flags are made on this object directly.
		/// </summary>
		public umsaetze umsatz;

		/// <summary>
		/// Position of the transaction in ALFmain.umsatzliste; LoadALL reads it on every call.
		/// </summary>
		public int umsatzIndex = 0;

		/// <summary>
		/// LoadALL needs the controls to exist, so it runs after InitializeComponent. The
		/// label-edit handlers are attached here rather than in the designer code.
		/// </summary>
		public mibelixDetail(int index)
		{
			this.InitializeComponent();
			this.umsatzIndex = index;
			this.LoadALL();
			FormClosing += new FormClosingEventHandler(FormClosingEvent);
			this.betterListView1.BeforeLabelEdit += new BetterListViewLabelEditCancelEventHandler(betterListView1_BeforeLabelEdit);
			this.betterListView1.AfterLabelEdit += new BetterListViewLabelEditEventHandler(betterListView1_AfterLabelEdit);
		}

		/// <summary>
		/// Fills the header fields and the candidate combo box and disables editing for booked
		/// transactions. It is called again after each manual assignment, so the combo box then
		/// also lists the new entries. An exception at any step ends the method with no message.
		/// </summary>
		public void LoadALL()
		{
			try
			{
				umsaetze umsaetze = ALFmain.umsatzliste[this.umsatzIndex];
				bestellungen bestellungen = ALFmain.compare.bestellung.Find((bestellungen x) => x.kBestellung == umsaetze.highestMatch.kBestellung);
				this.umsatz = umsaetze;
				this.backupBestellung = bestellungen;
				Text = "Detailansicht des Umsatzes vom " + umsatz.datum;
				vzweck.Text = umsatz.Vzweck;
				von.Text = umsatz.Name;
				bbetrag.Text = umsatz.Betrag;
				umsatz.morematches.OrderByDescending((highestMatch o) => o.matchtype).ToList<highestMatch>();
				System.Data.DataTable dataTable = new System.Data.DataTable();
				dataTable.Columns.Add("text", typeof(string));
				dataTable.Columns.Add("value", typeof(string));
				int anzahl = 0;
				// Candidates are walked best first, so the first one shown in the detail tab has
				// the highest MatchValue. Entries added by hand have MatchValue 100.
				foreach (buchungsDaten current in umsatz.positivBuchung.OrderByDescending((buchungsDaten o) => o.MatchValue))
				{
					if (anzahl == 0)
					{
						this.setJTLBestellung(current.bestellung);
					}
					// The invoice number is shown if the order has one, otherwise the order
					// number. Example: no invoice and order 4711 gives the label "first last 4711
					// ( 80 )".
					string rg = (current.bestellung.cRechnungsNr.Length > 0) ? current.bestellung.cRechnungsNr : current.bestellung.BestellNr;
					dataTable.Rows.Add(new object[]
					{
						current.bestellung.cVorname + " " + current.bestellung.cNachname + " " + rg + " ( " + current.MatchValue.ToString() + " )",
						current.bestellung.kBestellung
					});
					anzahl++;
				}
				// DataSource is set before ValueMember. In between, SelectedIndexChanged can fire
				// while SelectedValue is still a DataRowView, and comboBox1_SelectedIndexChanged
				// skips that case.
				comboBox1.DataSource = dataTable;
				comboBox1.DisplayMember = "text";
				comboBox1.ValueMember = "value";
				// A booked transaction, or one marked not to be booked, stays read-only: the
				// booking checkbox, the assign button and all three context menus are switched
				// off.
				if (umsatz.verbucht || umsatz.nichtVerbuchen)
				{
					checkBox1.Enabled = false;
					button3.Enabled = false;
					contextMenuStrip1.Enabled = false;
					contextMenuStrip2.Enabled = false;
					contextMenuStrip3.Enabled = false;
					MessageBox.Show("Umsatz wurde verbucht, es sind keine Änderungen mehr möglich");
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Checks a value typed into the assignment grid. index is the column: 3 payment, 4 dunning
		/// costs, 5 overpayment, 6 cash discount. fwert gets the value in two-decimal dot form, and
		/// error is set to true when the new assigned total would exceed the bank amount.
		/// </summary>
		private parsedDouble parseEingabe(string input, int index, buchungsDaten tag)
		{
			parsedDouble parsedDouble = new parsedDouble();
			parsedDouble result;
			// An exact "0.00" is accepted at once, so clearing a cell never triggers the total
			// check.
			if (input == "0.00")
			{
				parsedDouble.error = false;
				parsedDouble.fwert = "0.00";
				result = parsedDouble;
			}
			else
			{
				// A minus sign anywhere rejects the input. The message shows, and the result keeps
				// the initial values of parsedDouble.
				if (input.Contains("-"))
				{
					MessageBox.Show("Es können keine Negativen Beträge verbucht werden");
					result = parsedDouble;
				}
				else
				{
					try
					{
						// Commas are turned into dots so that both "12,50" and "12.50" parse to
						// 12.5 under the invariant culture.
						string text = input.Replace(",", ".");
						double eingabeWert = double.Parse(text, CultureInfo.InvariantCulture);
						// F2 formats with the current culture, so a comma decimal separator is
						// replaced to keep the stored dot form.
						parsedDouble.fwert = eingabeWert.ToString("F2").Replace(",", ".");
						double zugeordnetGesamt = 0.0;
						// Sums the payment, dunning costs and overpayment of every assigned entry,
						// the same total alleZugeordneten shows. Cash discount is not part of it.
						foreach (buchungsDaten current in umsatz.positivBuchung)
						{
							if (current.zugeordnet)
							{
								zugeordnetGesamt = zugeordnetGesamt + (double.Parse(current.fWert, CultureInfo.InvariantCulture) + double.Parse(current.mahnkosten.fWert, CultureInfo.InvariantCulture)) + double.Parse(current.ueberzahlung.fWert, CultureInfo.InvariantCulture);
							}
						}
						double alterWert = 0.0;
						// The cell's current value is taken out of the total so that only the
						// change is counted.
						if (index == 3)
						{
							alterWert = double.Parse(tag.fWert, CultureInfo.InvariantCulture);
						}
						else
						{
							if (index == 4)
							{
								alterWert = double.Parse(tag.mahnkosten.fWert, CultureInfo.InvariantCulture);
							}
							else
							{
								if (index == 5)
								{
									alterWert = double.Parse(tag.ueberzahlung.fWert, CultureInfo.InvariantCulture);
								}
								else
								{
									// A discount value returns here without the total check. Its
									// limit is checked in betterListView1_AfterLabelEdit against
									// the order's BetragSkonto.
									if (index == 6)
									{
										parsedDouble.Value = double.Parse(text, CultureInfo.InvariantCulture);
										alterWert = double.Parse(tag.skonto.fWert, CultureInfo.InvariantCulture);
										parsedDouble.error = false;
										return parsedDouble;
									}
								}
							}
						}
						// Example: bank amount 100.00, assigned rows 60.00 and 40.00. Changing the
						// 40.00 payment to 50.00 gives 100 - 40 + 50 = 110, which is above 100, so
						// "Zuviel zugeordnet" is shown and error is true.
						zugeordnetGesamt -= alterWert;
						double bankBetrag = double.Parse(bbetrag.Text, CultureInfo.InvariantCulture);
						double neuerGesamt = zugeordnetGesamt + eingabeWert;
						if (neuerGesamt.ToString() == bankBetrag.ToString())
						{
							parsedDouble.error = false;
						}
						else
						{
							if (neuerGesamt <= bankBetrag)
							{
								parsedDouble.error = false;
							}
							else
							{
								parsedDouble.error = true;
								MessageBox.Show("Zuviel zugeordnet");
							}
						}
					}
					catch (Exception)
					{
						MessageBox.Show("Fehler bei der Eingabe");
					}
					result = parsedDouble;
				}
			}
			return result;
		}

		/// <summary>
		/// Writes an accepted cell value into the matching field of the row's buchungsDaten and
		/// then redraws the grid. The grid is rebuilt from the data, so a rejected edit disappears
		/// from view.
		/// </summary>
		private void betterListView1_AfterLabelEdit(object sender, BetterListViewLabelEditEventArgs e)
		{
			buchungsDaten tag = (buchungsDaten)e.SubItem.Item.Tag;
			// Finds the same object the row's Tag holds (reference equality), so the change goes
			// into umsatz.positivBuchung.
			buchungsDaten buchungsDaten = umsatz.positivBuchung.Find((buchungsDaten x) => x == tag);
			parsedDouble parsedDouble = parseEingabe(e.SubItem.Text, e.SubItem.Index, tag);
			if (!parsedDouble.error)
			{
				if (e.SubItem.Index == 3)
				{
					buchungsDaten.fWert = parsedDouble.fwert;
				}
				else
				{
					if (e.SubItem.Index == 4)
					{
						buchungsDaten.mahnkosten.fWert = parsedDouble.fwert;
					}
					else
					{
						if (e.SubItem.Index == 5)
						{
							buchungsDaten.ueberzahlung.fWert = parsedDouble.fwert;
						}
						else
						{
							if (e.SubItem.Index == 6)
							{
								// A discount of zero is always accepted. Any other value needs a
								// positive BetragSkonto on the order and must not exceed it.
								// Example: BetragSkonto 3.00 accepts 2.50 and rejects 3.10.
								if (parsedDouble.Value.ToString("F2").Replace(",", ".") == "0.00")
								{
									buchungsDaten.skonto.fWert = "0.00";
								}
								else
								{
									if (tag.bestellung.BetragSkonto > 0.0 && parsedDouble.Value <= tag.bestellung.BetragSkonto)
									{
										buchungsDaten.skonto.fWert = parsedDouble.fwert;
									}
									else
									{
										MessageBox.Show("Maximaler Skontobetrag " + tag.skonto.maxSkonto.ToString("F2").Replace(",", "."));
									}
								}
							}
						}
					}
				}
			}
			// Runs even after a rejected value, so the grid returns to the stored amounts and the
			// totals are refreshed.
			alleZugeordneten(false);
		}

		/// <summary>
		/// Grid cells can only be edited in columns 3 to 6 (payment, dunning costs, overpayment,
		/// discount), and not at all once the transaction is booked.
		/// </summary>
		private void betterListView1_BeforeLabelEdit(object sender, BetterListViewLabelEditCancelEventArgs e)
		{
			if (umsatz.verbucht)
			{
				e.CancelEdit = true;
			}
			if (e.SubItem.Index < 3)
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Compares the displayed assigned total with the bank amount as text. On a mismatch for a
		/// transaction still open, unchecking the box also clears umsatz.verbucheUmsatz through
		/// checkBox1_CheckedChanged. The form still closes.
		/// </summary>
		private void FormClosingEvent(object sender, FormClosingEventArgs e)
		{
			if (tbZugeordnet.Text != bbetrag.Text)
			{
				if (!(umsatz.nichtVerbuchen || umsatz.verbucht))
				{
					checkBox1.Checked = false;
					MessageBox.Show("Achtung ihr Umsatz ist noch nicht komplett zugeordnet, Verbuchung nicht möglich");
				}
			}
		}

		private void setArtikelzurBestellung(bestellungen bestellung)
		{
		}

		/// <summary>
		/// Shows one order in the "Treffer" tab and reloads its articles, customer account,
		/// payments and dunning level from the database. Fields that match the bank transaction
		/// turn light green. A null order changes nothing, and any exception stops filling partway
		/// with no message.
		/// </summary>
		private void setJTLBestellung(bestellungen bestellung)
		{
			if (bestellung != null)
			{
				try
				{
					skonto.BackColor = DefaultBackColor;
					skonto.Text = "";
					rgnr.Text = bestellung.cRechnungsNr;
					rgnr.BackColor = DefaultBackColor;
					// Kept for button3_Click, which assigns whichever order is currently shown.
					gewaehlteBestellung = bestellung;
					bestellnr.Text = bestellung.BestellNr;
					bestellnr.BackColor = DefaultBackColor;
					firma.Text = bestellung.Firma;
					firma.BackColor = DefaultBackColor;
					ext.Text = bestellung.extBestellNr;
					ext.BackColor = DefaultBackColor;
					vname.Text = bestellung.cVorname;
					vname.BackColor = DefaultBackColor;
					nname.Text = bestellung.cNachname;
					nname.BackColor = DefaultBackColor;
					kundennr.Text = bestellung.KundenNr;
					kundennr.BackColor = DefaultBackColor;
					jtlbetrag.Text = bestellung.Betrag;
					jtlbetrag.BackColor = DefaultBackColor;
					betragoffen.Text = bestellung.Betragoffen;
					betragoffen.BackColor = DefaultBackColor;
					ebayname.BackColor = DefaultBackColor;
					ebayname.Text = bestellung.EbayName;
					groupBox2.Enabled = true;
					// The three lists are cleared first so that rows from the previous order never
					// remain.
					lvZahlungen.Items.Clear();
					lvKundenkonto.Items.Clear();
					lvArtikel.Items.Clear();
					// Result columns are 0 quantity, 1 unit price, 2 line total, 3 article text.
					// The list shows text, quantity and line total.
					string artikelSql = $"use {PluginRunner.dbName} select cast(nAnzahl as int),CAST(ROUND(fVKPreis,2) as decimal(28,2)),CAST(ROUND(tbestellpos.fVKPreis,2) as decimal(28,2))*(cast(nAnzahl as int)),cString from dbo.tbestellpos where tBestellung_kBestellung = {bestellung.kBestellung}";
					System.Collections.IEnumerator artikelEnumerator = PluginRunner.tool.getSQLResults(artikelSql).Rows.GetEnumerator();
					{
						while (artikelEnumerator.MoveNext())
						{
							System.Data.DataRow artikelRow = (System.Data.DataRow)artikelEnumerator.Current;
							BetterListViewItem artikelItem = new BetterListViewItem(artikelRow[3].ToString());
							artikelItem.SubItems.Add(artikelRow[0].ToString());
							artikelItem.SubItems.Add(artikelRow[2].ToString());
							try
							{
								// An article turns green when its text contains the order's
								// ebayArtNr, but only for numbers longer than 8 characters.
								if (bestellung.ebayArtNr != null && bestellung.ebayArtNr.Length > 8 && artikelRow[3].ToString().Contains(bestellung.ebayArtNr))
								{
									artikelItem.BackColor = Color.LightGreen;
								}
							}
							catch (Exception)
							{
							}
							lvArtikel.Items.Add(artikelItem);
						}
					}
					// Lists every order of the same customer. The open amount in column 5 is value
					// minus payments, vouchers and credits, rounded to two decimals.
					string kundenkontoSql = $"use {PluginRunner.dbName} SELECT        dbo.tbestellung.kBestellung,dbo.tBestellung.cBestellNr,dbo.trechnung.cRechnungsNr, CAST(ROUND(dbo.vBestellungEckDaten.fWert,2)  as decimal(28,2)), CAST(ROUND(dbo.vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)),CAST(ROUND(vBestellungEckDaten.fWert-vBestellungEckDaten.fZahlung-vBestellungEckDaten.fGutschein-vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)) as fBetragOffen  FROM            dbo.tBestellung INNER JOIN  dbo.vBestellungEckDaten ON dbo.tBestellung.kBestellung = dbo.vBestellungEckDaten.kBestellung LEFT OUTER JOIN  dbo.trechnung ON dbo.tBestellung.tRechnung_kRechnung = dbo.trechnung.kRechnung where dbo.tBestellung.tKunde_kKunde = {bestellung.kKunde}";
					System.Collections.IEnumerator kundenkontoEnumerator = PluginRunner.tool.getSQLResults(kundenkontoSql).Rows.GetEnumerator();
					{
						while (kundenkontoEnumerator.MoveNext())
						{
							System.Data.DataRow row_kundenkonto = (System.Data.DataRow)kundenkontoEnumerator.Current;
							BetterListViewItem kundenkontoItem = new BetterListViewItem(row_kundenkonto[1].ToString());
							kundenkontoItem.SubItems.Add(row_kundenkonto[2].ToString());
							kundenkontoItem.SubItems.Add(row_kundenkonto[3].ToString());
							// Columns are added in the list's order: BestellNr, RechnungsNr,
							// Betrag, Offen (column 5), Gutschrift (column 4).
							kundenkontoItem.SubItems.Add(row_kundenkonto[5].ToString());
							kundenkontoItem.SubItems.Add(row_kundenkonto[4].ToString());
							try
							{
								// The Tag holds the loaded order so that
								// zuordnenToolStripMenuItem1_Click can assign it. It stays null
								// when no loaded order has that key or the key does not convert.
								bestellungen bestellungen = ALFmain.compare.bestellung.Find((bestellungen x) => x.kBestellung == Convert.ToInt32(row_kundenkonto[0].ToString()));
								kundenkontoItem.Tag = bestellungen;
							}
							catch (Exception)
							{
							}
							lvKundenkonto.Items.Add(kundenkontoItem);
						}
					}
					// Result columns: 0 payment name, 1 payment method name, 2 date, 3 amount, 4
					// hint, 5 external transaction id.
					string zahlungenSql = $"use {PluginRunner.dbName} select tZahlung.cName,tZahlungsart.cName , dDatum , fBetrag,cHinweis,cExternalTransactionId from dbo.tzahlung left join dbo.tzahlungsart on tzahlungsart.kzahlungsart = tzahlung.kzahlungsart  where kBestellung = {bestellung.kBestellung}";
					System.Data.DataTable zahlungen = PluginRunner.tool.getSQLResults(zahlungenSql);
					if (zahlungen.Rows.Count == 0)
					{
						lvZahlungen.EmptyText = (BetterListViewEmptyText)"Keine Zahlungseingänge gefunden";
					}
					else
					{
						System.Collections.IEnumerator zahlungenEnumerator = zahlungen.Rows.GetEnumerator();
						{
							while (zahlungenEnumerator.MoveNext())
							{
								System.Data.DataRow zahlungRow = (System.Data.DataRow)zahlungenEnumerator.Current;
								BetterListViewItem zahlungItem = new BetterListViewItem(DateTime.Parse(zahlungRow[2].ToString()).ToString("dd.MM.yyyy"));
								// When payment name and method name are equal the name is shown
								// once, otherwise as "name ( method )".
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
									zahlungItem.SubItems.Add(double.Parse(zahlungRow[3].ToString()).ToString("F2").Replace(",", "."));
								}
								catch (Exception)
								{
									zahlungItem.SubItems.Add("");
								}
								zahlungItem.SubItems.Add(zahlungRow[4].ToString());
								zahlungItem.SubItems.Add(zahlungRow[5].ToString());
								lvZahlungen.Items.Add(zahlungItem);
							}
						}
					}
					// Picks the highest dunning level for the order. Candidates are the reminder
					// levels of its invoice, plus a fixed 'V.O.P Mahnservice' entry with fee 7.50
					// and level 100 when a belmefenAuftrag row for the invoice and
					// PluginRunner.kMandant has status 55 or 59. That entry sorts first whenever
					// the reminder levels are below 100. Rows without a reminder have a null level
					// and drop out.
					string mahnstufeSql = $"use {PluginRunner.dbName} ;  select TOP 1 cName,fGebuehrPauschal , nStufe from(                select tMahnstufe.cName,tMahnstufe.fGebuehrPauschal ,tMahnstufe.nStufe from dbo.tRechnung left outer join dbo.tZahlungsErinnerung on dbo.tZahlungsErinnerung.kRechnung = dbo.tRechnung.kRechnung left join dbo.tMahnstufe on dbo.tMahnstufe.kMahnstufe = dbo.tZahlungsErinnerung.kMahnstufe where tBestellung_kBestellung = " + bestellung.kBestellung + " group by tMahnstufe.cName,tMahnstufe.fGebuehrPauschal,tMahnstufe.nStufe                 union all select 'V.O.P Mahnservice' , '7.50',100 as nStufe from eazybusiness.dbo.belmefenAuftrag left outer join dbo.trechnung on dbo.trechnung.tBestellung_kBestellung = " + bestellung.kBestellung + " and eazybusiness.dbo.belmefenAuftrag.kRechnung = dbo.trechnung.kRechnung and eazybusiness.dbo.belmefenAuftrag.kMandant = " + PluginRunner.kMandant + " where(nBELMEFENStatus = 55 or nBELMEFENStatus = 59 ) and dbo.trechnung.tBestellung_kBestellung = " + bestellung.kBestellung + " and kMandant = " + PluginRunner.kMandant + " ) a where nStufe is not null order by nStufe DESC  ";
					System.Data.DataTable mahnstufe = PluginRunner.tool.getSQLResults(mahnstufeSql);
					tbMahngebuehr.BackColor = DefaultBackColor;
					tbMahnstufe.BackColor = DefaultBackColor;
					// The dunning label and boxes are shown only when the query returns a level;
					// otherwise they are hidden and emptied.
					if (mahnstufe.Rows.Count == 0)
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
						tbMahnstufe.Text = mahnstufe.Rows[0][0].ToString();
						tbMahngebuehr.Text = double.Parse(mahnstufe.Rows[0][1].ToString()).ToString("F2").Replace(",", ".");
					}
					checkBox1.Visible = true;
					highestMatch highestMatch = umsatz.morematches.Find((highestMatch x) => x.kBestellung == bestellung.kBestellung);
					// For the last name, first name and company, the bank name is tried first and
					// the purpose text only when that finds nothing. Either hit colours the box
					// green.
					if (matchClass.getMatchPerson(umsatz.Name, bestellung.cNachname, punkte.values.NameExact, punkte.values.NameContains, 3, false) > 0)
					{
						nname.BackColor = Color.LightGreen;
					}
					else
					{
						if (matchClass.getMatchPerson(umsatz.Vzweck, bestellung.cNachname, punkte.values.NameExact, punkte.values.NameContains, 3, false) > 0)
						{
							nname.BackColor = Color.LightGreen;
						}
					}
					if (matchClass.getMatchPerson(umsatz.Name, bestellung.cVorname, punkte.values.VorNameExact, punkte.values.VorNameContains, 3, false) > 0)
					{
						vname.BackColor = Color.LightGreen;
					}
					else
					{
						if (matchClass.getMatchPerson(umsatz.Vzweck, bestellung.cVorname, punkte.values.VorNameExact, punkte.values.VorNameContains, 3, false) > 0)
						{
							vname.BackColor = Color.LightGreen;
						}
					}
					if (matchClass.getMatchPerson(umsatz.Name, bestellung.Firma, punkte.values.FirmaExact, punkte.values.FirmaContain, 3, false) > 0)
					{
						firma.BackColor = Color.LightGreen;
					}
					else
					{
						if (matchClass.getMatchPerson(umsatz.Vzweck, bestellung.Firma, punkte.values.FirmaExact, punkte.values.FirmaContain, 3, false) > 0)
						{
							firma.BackColor = Color.LightGreen;
						}
					}
					// Numbers are matched against the purpose text only, and the match length
					// passed is the full length of the compared value.
					if (matchClass.getMatch(umsatz.Vzweck, bestellung.BestellNr, punkte.values.BestellNummerExact, punkte.values.BestellNummerContains, "BestellNr", bestellung.BestellNr.Length, false) > 0)
					{
						bestellnr.BackColor = Color.LightGreen;
					}
					if (matchClass.getMatch(umsatz.Vzweck, bestellung.extBestellNr, punkte.values.extBestellNummerExact, punkte.values.extBestellNummerContains, "ext. BestellNr", bestellung.extBestellNr.Length, false) > 0)
					{
						ext.BackColor = Color.LightGreen;
					}
					if (matchClass.getMatch(umsatz.Vzweck, bestellung.KundenNr, punkte.values.KundenNummerExact, punkte.values.KundenNummerContains, "KundenNummer", bestellung.KundenNr.Length, false) > 0)
					{
						kundennr.BackColor = Color.LightGreen;
					}
					if (matchClass.getMatch(umsatz.Vzweck, bestellung.EbayName, punkte.values.KundenNummerExact, punkte.values.KundenNummerContains, "EbayName", bestellung.EbayName.Length, false) > 0)
					{
						ebayname.BackColor = Color.LightGreen;
					}
					if (matchClass.getMatch(umsatz.Vzweck, bestellung.cRechnungsNr, punkte.values.RechnungsNummerExact, punkte.values.RechnungsNummerContains, "RechnungsNr", bestellung.cRechnungsNr.Length, false) > 0)
					{
						rgnr.BackColor = Color.LightGreen;
					}
					if (matchClass.getMatch(umsatz.Vzweck, bestellung.cRechnungsNr, punkte.values.RechnungsNummerExact, punkte.values.RechnungsNummerContains, "RechnungsNr", bestellung.cRechnungsNr.Length, false) > 0)
					{
						rgnr.BackColor = Color.LightGreen;
					}
					// Shows the order's maximum discount with two decimals, formatted in the
					// current culture.
					skonto.Text = bestellung.BetragSkonto.ToString("F2");
					// If the amount matches and the result carries a discount, the discount box
					// turns green; a plain match turns the open amount green instead.
					betragMatching _betragMatching = matchClass.getMatchTeilbetrag(umsatz.Betrag, bestellung.Betragoffen, bestellung, punkte.values.GesamtBetrag, punkte.values.TeilBetrag, 20, false, true);
					if (_betragMatching.punkte > 0)
					{
						if (_betragMatching.skonto != null)
						{
							skonto.BackColor = Color.LightGreen;
						}
						else
						{
							betragoffen.BackColor = Color.LightGreen;
							skonto.BackColor = DefaultBackColor;
						}
					}
					var matchPayPalTransactionID = matchClass.getMatchPayPalTransactionID(umsatz.Vzweck, bestellung.cExternalTransactionId, punkte.values.payPalTransActionFound, 16, false);
					if (matchPayPalTransactionID.returnPunkte <= 0)
					{
						var matchPayPalHinweis = matchClass.getMatchPayPalTransactionID(umsatz.Vzweck, bestellung.cBestellHinweisText, punkte.values.payPalTransActionFound, 16, false);
					}
					zahlart.Text = bestellung.cNameZahlart;
					zahlart.BackColor = DefaultBackColor;
					try
					{
						setArtikelzurBestellung(bestellung);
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
		/// Setting Checked raises CheckedChanged, which writes the same value back to
		/// umsatz.verbucheUmsatz. The grid is then drawn for the first time.
		/// </summary>
		private void mibelixDetail_Load(object sender, EventArgs e)
		{
			checkBox1.Checked = umsatz.verbucheUmsatz;
			alleZugeordneten(false);
		}

		private void checkEingabe(string eingabe)
		{
		}

		/// <summary>
		/// Returns the same total as alleZugeordneten: payment, dunning costs and overpayment of
		/// every assigned entry, with discount left out.
		/// </summary>
		private double getZugeordnetGesamtBetrag()
		{
			double zugeordnetGesamt = 0.0;
			foreach (buchungsDaten current in umsatz.positivBuchung)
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
		/// Rebuilds the assignment grid from every assigned entry and recomputes the assigned total
		/// and the difference to the bank amount. With nooverwrite false it also writes capped or
		/// clamped payments back into the entries, so each redraw can change data.
		/// </summary>
		private void alleZugeordneten(bool nooverwrite = false)
		{
			betterListView1.Items.Clear();
			double zugeordnetGesamt = 0.0;
			double bankBetrag = double.Parse(umsatz.Betrag, CultureInfo.InvariantCulture);
			foreach (buchungsDaten current in umsatz.positivBuchung)
			{
				if (current.zugeordnet)
				{
					bestellungen bestellung = current.bestellung;
					BetterListViewItem betterListViewItem = new BetterListViewItem(bestellung.cRechnungsNr);
					betterListViewItem.SubItems.Add(bestellung.BestellNr);
					betterListViewItem.SubItems.Add(bestellung.Betragoffen);
					// A payment above the order's open amount is cut back to the open amount,
					// unless nooverwrite is set. Example: open 80.00 and payment 95.00 stores
					// 80.00.
					if (double.Parse(current.fWert, CultureInfo.InvariantCulture) > double.Parse(bestellung.Betragoffen, CultureInfo.InvariantCulture) && !nooverwrite)
					{
						current.fWert = bestellung.Betragoffen;
					}
					// A negative payment, such as one copied from a negative open amount, is
					// stored as "0.00".
					if (double.Parse(current.fWert, CultureInfo.InvariantCulture) < 0.0)
					{
						current.fWert = "0.00";
					}
					BetterListViewSubItem betterListViewSubItem = new BetterListViewSubItem(current.fWert);
					betterListViewItem.Tag = current;
					betterListViewItem.SubItems.Add(betterListViewSubItem);
					betterListView1.Items.Add(betterListViewItem);
					double zahlbetrag = double.Parse(current.fWert, CultureInfo.InvariantCulture);
					double skontoBetrag = double.Parse(current.skonto.fWert, CultureInfo.InvariantCulture);
					double restOffen = double.Parse(bestellung.Betragoffen, CultureInfo.InvariantCulture) - double.Parse(current.fWert, CultureInfo.InvariantCulture);
					// A row turns light yellow when the order is not fully paid and the discount
					// does not cover the rest. Example: open 100.00, payment 97.00 and discount
					// "3.00" stays white; with discount "0.00" it turns yellow.
					if (restOffen.ToString("F2").Replace(",", ".") != "0.00" && current.skonto.fWert != restOffen.ToString("F2").Replace(",", "."))
					{
						betterListViewItem.BackColor = Color.LightYellow;
					}
					zugeordnetGesamt += double.Parse(current.mahnkosten.fWert, CultureInfo.InvariantCulture);
					zugeordnetGesamt += double.Parse(current.ueberzahlung.fWert, CultureInfo.InvariantCulture);
					betterListViewItem.SubItems.Add(current.mahnkosten.fWert);
					betterListViewItem.SubItems.Add(current.ueberzahlung.fWert);
					betterListViewItem.SubItems.Add(current.skonto.fWert);
					// The tooltip on the discount cell gives the order's maximum discount and its
					// date.
					betterListViewItem.SubItems[betterListViewItem.SubItems.Count - 1].ToolTips.Add((BetterListViewToolTipInfo)("Maximal " + current.bestellung.BetragSkonto.ToString() + " bis " + current.bestellung.SkontoDate.ToString("dd.MM.yyyy")));
					zugeordnetGesamt += double.Parse(current.fWert, CultureInfo.InvariantCulture);
				}
			}
			string text = zugeordnetGesamt.ToString("F2").Replace(",", ".");
			// The formatted total is compared with the bank amount as text. Equal means green,
			// above means red, below means light yellow.
			if (text == bbetrag.Text)
			{
				tbZugeordnet.BackColor = Color.LightGreen;
			}
			else
			{
				if (zugeordnetGesamt > bankBetrag)
				{
					tbZugeordnet.BackColor = Color.Red;
				}
				else
				{
					if (zugeordnetGesamt < bankBetrag)
					{
						tbZugeordnet.BackColor = Color.LightYellow;
					}
				}
			}
			// Example: bank 100.00 and assigned 97.00 gives a difference of "3.00" in light coral;
			// exactly 0.00 turns it green.
			double differenz = bankBetrag - zugeordnetGesamt;
			tbDifferenz.Text = differenz.ToString("F2").Replace(",", ".");
			if (tbDifferenz.Text == "0.00")
			{
				tbDifferenz.BackColor = Color.LightGreen;
			}
			else
			{
				if (differenz > 0.0 || differenz < 0.0)
				{
					tbDifferenz.BackColor = Color.LightCoral;
				}
			}
			tbZugeordnet.Text = text;
		}

		/// <summary>
		/// The checkbox writes straight into the transaction, so the booking choice is kept after
		/// the form closes.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			umsatz.verbucheUmsatz = checkBox1.Checked;
		}

		/// <summary>
		/// Close raises FormClosing, where a mismatch between the totals clears the booking flag.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Shows the order chosen in the combo box. It is looked up in
		/// ALFmain.compare.bestellungBack, and nothing happens when no entry there has the key.
		/// </summary>
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Skips the moment during binding when SelectedValue still returns a DataRowView
			// instead of the order key.
			if (comboBox1.SelectedValue != null && comboBox1.SelectedValue.ToString() != "System.Data.DataRowView")
			{
				bestellungen bestellungen = ALFmain.compare.bestellungBack.Find((bestellungen x) => x.kBestellung == Convert.ToInt32(comboBox1.SelectedValue.ToString()));
				if (bestellungen != null)
				{
					setJTLBestellung(bestellungen);
				}
			}
		}

		private void button2_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Searches the loaded orders and fills the search list with date, numbers, names, customer
		/// number, open amount and eBay name. Each row's Tag holds the order for the context menu.
		/// </summary>
		private void button2_Click_1(object sender, EventArgs e)
		{
			lvJTL.Items.Clear();
			// Invoice, order, external order and customer numbers and the eBay name must match
			// exactly. Company, first and last name match on any case-insensitive substring, so an
			// empty search text makes the company test true for every order.
			List<bestellungen> treffer = ALFmain.compare.bestellung.FindAll((bestellungen x) => x.cRechnungsNr == suche_feld.Text || x.BestellNr == suche_feld.Text || x.EbayName == suche_feld.Text || x.extBestellNr == suche_feld.Text || x.Firma.ToUpper().Contains(suche_feld.Text.ToUpper()) || x.cNachname.ToUpper().Contains(suche_feld.Text.ToUpper()) || x.cVorname.ToUpper().Contains(suche_feld.Text.ToUpper()) || x.KundenNr == suche_feld.Text);
			List<BetterListViewItem> trefferItems = new List<BetterListViewItem>();
			foreach (bestellungen current in treffer)
			{
				BetterListViewItem betterListViewItem = new BetterListViewItem(current.dErstellt.ToString("dd.MM.yyyy"));
				betterListViewItem.SubItems.Add(current.cRechnungsNr);
				betterListViewItem.SubItems.Add(current.BestellNr);
				betterListViewItem.SubItems.Add(current.extBestellNr);
				betterListViewItem.SubItems.Add(current.Firma);
				betterListViewItem.SubItems.Add(current.cVorname);
				betterListViewItem.SubItems.Add(current.cNachname);
				betterListViewItem.SubItems.Add(current.KundenNr);
				betterListViewItem.SubItems.Add(current.Betragoffen);
				betterListViewItem.SubItems.Add(current.EbayName);
				betterListViewItem.Tag = current;
				trefferItems.Add(betterListViewItem);
			}
			// Items are added in one batch between BeginUpdate and EndUpdate. An empty result
			// shows a message instead.
			if (trefferItems.Count > 0)
			{
				lvJTL.BeginUpdate();
				lvJTL.Items.AddRange(trefferItems.ToArray());
				lvJTL.EndUpdate();
				highlightRowsJTL();
			}
			else
			{
				MessageBox.Show("Keine Positionen gefunden");
			}
		}

		private void highlightRowsJTL()
		{
			foreach (umsaetze current in ALFmain.umsatzliste)
			{
				highestMatch highestMatch = current.highestMatch;
				if (highestMatch.kBestellung > 0)
				{
					if (highestMatch.matchtype > 0)
					{
						lvJTL.Invoke(new MethodInvoker(delegate()
						{
							bestellungen bestellungen = ALFmain.compare.bestellung.Find((bestellungen x) => x.kBestellung == highestMatch.kBestellung);
						}));
					}
				}
			}
		}

		/// <summary>
		/// Assigns the order selected in the search list to this transaction and then reloads the
		/// form. A new entry starts with the open amount, or 0.00 when nothing is open.
		/// </summary>
		private void zuordnenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (lvJTL.SelectedItems.Count != 0)
				{
					bestellungen bestellungen = (bestellungen)lvJTL.SelectedItems[0].Tag;
					lvIndex = bestellungen.lvIndex;
					// An earlier unassigned entry for the same order object is reused by setting
					// its flag, so the amounts from before are kept.
					buchungsDaten buchungsDaten = umsatz.positivBuchung.Find((buchungsDaten x) => x.bestellung == bestellungen);
					if (buchungsDaten == null)
					{
						buchungsDaten neueZuordnung = new buchungsDaten();
						neueZuordnung.bestellung = bestellungen;
						neueZuordnung.fWert = ((double.Parse(bestellungen.Betragoffen, CultureInfo.InvariantCulture) > 0.0) ? double.Parse(bestellungen.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", ".") : "0.00");
						neueZuordnung.fWertOrig = ((double.Parse(bestellungen.Betragoffen, CultureInfo.InvariantCulture) > 0.0) ? double.Parse(bestellungen.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", ".") : "0.00");
						neueZuordnung.MatchValue = 100;
						neueZuordnung.zugeordnet = true;
						umsatz.positivBuchung.Add(neueZuordnung);
						// Must run after the Add, because checkSkontoManuell looks up the new
						// entry in positivBuchung.
						checkSkontoManuell(bestellungen);
					}
					else
					{
						buchungsDaten.zugeordnet = true;
					}
					checkBox1.Checked = true;
				}
				// LoadALL runs even when no row was selected, rebuilding the combo box and the
				// detail tab; then both tab controls jump back to the assignment view.
				LoadALL();
				tabControl1.SelectedTab = tabPage1;
				tabControl2.SelectedTab = tabPage3;
				highlightRowsJTL();
				alleZugeordneten(false);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Opens the article list for the selected search result as a modal dialog; the list allows
		/// only one selected row.
		/// </summary>
		private void artikelAnzeigenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (lvJTL.SelectedItems.Count == 1)
			{
				listArtikel listArtikel = new listArtikel((bestellungen)lvJTL.SelectedItems[0].Tag, null, false);
				listArtikel.ShowDialog();
			}
		}

		/// <summary>
		/// Selecting a grid row points the combo box at that row's order; if the selection changes,
		/// comboBox1_SelectedIndexChanged shows that order's details.
		/// </summary>
		private void betterListView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (betterListView1.SelectedItems.Count == 1)
			{
				buchungsDaten buchungsDaten = (buchungsDaten)betterListView1.SelectedItems[0].Tag;
				comboBox1.SelectedValue = buchungsDaten.bestellung.kBestellung;
			}
		}

		/// <summary>
		/// Assigns the order shown in the detail tab. This works only for orders that already have
		/// an entry in positivBuchung; for any other order Find returns null, the exception is
		/// caught, and only the redraw runs.
		/// </summary>
		private void button3_Click(object sender, EventArgs e)
		{
			try
			{
				umsatz.positivBuchung.Find((buchungsDaten x) => x.bestellung == gewaehlteBestellung).zugeordnet = true;
				checkBox1.Checked = true;
			}
			catch (Exception)
			{
			}
			alleZugeordneten(false);
		}

		/// <summary>
		/// Unassigns every selected row and restores its payment to fWertOrig. The entry stays in
		/// positivBuchung, so assigning it again only sets the flag back.
		/// </summary>
		private void aufhebenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (BetterListViewItem current in betterListView1.SelectedItems)
			{
				buchungsDaten tagvalue = (buchungsDaten)current.Tag;
				buchungsDaten buchungsDaten = umsatz.positivBuchung.Find((buchungsDaten x) => x.bestellung == tagvalue.bestellung);
				buchungsDaten.fWert = buchungsDaten.fWertOrig;
				buchungsDaten.zugeordnet = false;
			}
			alleZugeordneten(false);
		}

		private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// Sets up the discount for a newly assigned order. When the bank amount plus the order's
		/// discount equals the order total as text, the full discount is applied and taken off the
		/// payment. Any earlier discount object of the entry is replaced.
		/// </summary>
		private void checkSkontoManuell(bestellungen Tag)
		{
			try
			{
				buchungsDaten buchungsDaten = umsatz.positivBuchung.Find((buchungsDaten x) => x.bestellung == Tag);
				buchungSkonto skonto = new buchungSkonto();
				skonto.maxSkonto = Tag.BetragSkonto;
				// Example: order total "100.00", BetragSkonto 2.00, bank amount 98.00. 98 + 2
				// gives "100.00", so the discount becomes "2.00" and a payment of 100.00 becomes
				// "98.00".
				if ((double.Parse(umsatz.Betrag, CultureInfo.InvariantCulture) + Tag.BetragSkonto).ToString("F2").Replace(",", ".") == Tag.Betrag)
				{
					skonto.fWert = Tag.BetragSkonto.ToString("F2").Replace(",", ".");
					buchungsDaten.fWert = (double.Parse(buchungsDaten.fWert, CultureInfo.InvariantCulture) - Tag.BetragSkonto).ToString("F2").Replace(",", ".");
				}
				buchungsDaten.skonto = skonto;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same as zuordnenToolStripMenuItem_Click, but for the order selected in the customer
		/// account list. A missing Tag or any other error is shown as a message with the exception
		/// text.
		/// </summary>
		private void zuordnenToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				if (lvKundenkonto.SelectedItems.Count != 0)
				{
					bestellungen Tag = (bestellungen)lvKundenkonto.SelectedItems[0].Tag;
					lvIndex = Tag.lvIndex;
					buchungsDaten buchungsDaten = umsatz.positivBuchung.Find((buchungsDaten x) => x.bestellung == Tag);
					if (buchungsDaten == null)
					{
						buchungsDaten neueZuordnung = new buchungsDaten();
						neueZuordnung.bestellung = Tag;
						// The open amount is used as it is, even when negative; alleZugeordneten
						// later stores a negative payment as 0.00.
						neueZuordnung.fWert = double.Parse(Tag.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", ".");
						neueZuordnung.fWertOrig = double.Parse(Tag.Betragoffen, CultureInfo.InvariantCulture).ToString("F2").Replace(",", ".");
						neueZuordnung.MatchValue = 100;
						neueZuordnung.zugeordnet = true;
						umsatz.positivBuchung.Add(neueZuordnung);
						checkSkontoManuell(Tag);
					}
					else
					{
						buchungsDaten.zugeordnet = true;
					}
					checkBox1.Checked = true;
				}
				LoadALL();
				tabControl1.SelectedTab = tabPage1;
				tabControl2.SelectedTab = tabPage3;
				highlightRowsJTL();
				alleZugeordneten(false);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void panel1_Paint(object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// Spreads an over-assignment evenly as cash discount over all assigned orders. It runs
		/// only when the assigned total is above the bank amount, the grid has more than one row,
		/// and the user confirms.
		/// </summary>
		private void skontoermittlungToolStripMenuItem_Click(object sender, EventArgs e)
		{
			double bankBetrag = double.Parse(bbetrag.Text);
			double zugeordnetGesamt = double.Parse(tbZugeordnet.Text);
			double differenz = double.Parse(tbDifferenz.Text);
			// The rate is the overshoot as a percentage of the assigned total. Example: bank 97.00
			// and assigned 100.00 give a difference of -3.00 and a rate of 3.00.
			double prozentsatz = differenz * -1.0 / zugeordnetGesamt * 100.0;
			if (differenz < 0.0 && betterListView1.Items.Count > 1 && DialogResult.Yes == MessageBox.Show("Haben Sie alle Bestellungen zugeordnet? Wenn nicht alle Bestellungen zugeordnet wurden, wird die Skontoermittlung Fehlerhaft sein\r\nAktueller Prozentsatz " + Math.Round(prozentsatz, 2).ToString("F2"), "Skontoermittlung - Alle Bestellungen zugeordnet?", MessageBoxButtons.YesNo))
			{
				foreach (buchungsDaten current in umsatz.positivBuchung)
				{
					if (current.zugeordnet)
					{
						double zahlbetrag = double.Parse(current.fWert, CultureInfo.InvariantCulture);
						// Each payment loses its share. With 3.00 percent, 60.00 becomes 58.20
						// with discount 1.80 and 40.00 becomes 38.80 with discount 1.20, totalling
						// 97.00. Rounding each row to two decimals can leave a difference of a
						// cent.
						double skontoBetrag = zahlbetrag / 100.0 * prozentsatz;
						current.fWert = Math.Round(zahlbetrag - skontoBetrag, 2).ToString("F2").Replace(",", ".");
						current.skonto.fWert = Math.Round(skontoBetrag, 2).ToString("F2").Replace(",", ".");
					}
				}
				// true makes this redraw skip the cap at the open amount, so the computed payments
				// are shown as they are.
				alleZugeordneten(true);
			}
		}
	}
}
