/*
 * Shows the bank accounts of each bank connection in a checkable list and imports the booked
 * transactions of the checked accounts from a chosen start date up to today. Loading the form
 * fills the list through InsertFinApiData, which may also ask the settings object to refresh one
 * account per connection. The button, or an outside caller, then runs SaveUmsaetze. SaveUmsaetze
 * fetches each day's transactions, maps them to umsaetze entries, drops those already stored in
 * the database, hands the rest to insertUmsatzTab, and then records each account's current balance
 * through SaveSaldo. New entries collect in ALFmain.umsatzlisteBackup, which every SaveUmsaetze
 * run replaces with a fresh list.
 */
using PriveRel.import.finAPI;
using IO.Swagger.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PriveRel.import
{
    public class finAPIImport : Form
    {
        /// <summary>
        /// Used here only for bank connection, account, balance and refresh calls; this form never
        /// shows it.
        /// </summary>
        private readonly settingswindow _settings = new settingswindow();
        /// <summary>
        /// Current balances gathered after an import, one per checked account whose balance could
        /// be read; replaced at each SaveUmsaetze run and written by SaveSaldo.
        /// </summary>
        private List<finAPISaldo> _finApiSalden = new List<finAPISaldo>();
        private bool _requestUpdate = false;
        /// <summary>
        /// Cleared when any listed connection is not READY.
        /// </summary>
        private bool _isReady = true;
        /// <summary>
        /// Worker mode: passed on to the refresh request, and makes the list pre-check accounts
        /// whose ids the settings return as worker accounts.
        /// </summary>
        private readonly bool _worker;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label4;
        private LinkLabel linkLabel1;
        private Label subtxt;
        private Label headlineText;
        private PictureBox pictureBox1;
        private Label label1;
        private DateTimePicker dateTimePicker1;
        private Label label2;
        private Button button1;
        private ProgressBar progressBar1;
        private ListView listview_konten;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;

        public finAPIImport(bool asWorker)
        {
            InitializeComponent();
            _settings = new settingswindow();
            _worker = asWorker;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.collections-agency.example");
        }

		  /// <summary>
		  /// Adds one list row per account with IBAN, bank name, account name, last successful
		  /// update and the connection's update status; the Account is kept in Tag for
		  /// SaveUmsaetze.
		  /// </summary>
		  private void InsertFinApiData()
		  {
			  Account currentAccount = null;
			  var allBankConnections = _settings.GetAllBankConnections();
			  if (allBankConnections != null)
			  {
				  foreach (var bankConnection in allBankConnections.Connections)
				  {
					  var accounts = _settings.GetAllBankAccounts(bankConnection);
					  // A connection without accounts ends the whole fill, so later connections
					  // are not listed.
					  if (accounts == null)
					  {
						  MessageBox.Show("Keine Bankkonten gefunden. Bitte Konfiguration überprüfen");
						  return;
					  }

					  // Reset for each connection, so at most one refresh is requested per
					  // connection.
					  bool hasRequestUpdate = false;

					  foreach (var bankAccount in accounts)
					  {
						  var item = new ListViewItem(bankAccount.Iban)
						  {
							  SubItems =
						{
							  bankConnection.Bank.Name,
							  bankAccount.AccountName,
							  bankAccount.LastSuccessfulUpdate,
						}
						  };

						  item.SubItems.Add(bankConnection.UpdateStatus.ToString());
						  // A refresh is due once three hours have passed since the last
						  // successful update, and an empty value counts as due. Example: a last
						  // update at 08:00 becomes 11:00, so a refresh is requested only from
						  // 11:00 on.
						  var adjustedDateTime = string.IsNullOrEmpty(bankAccount.LastSuccessfulUpdate) ? DateTime.MinValue : DateTime.Parse(bankAccount.LastSuccessfulUpdate).AddHours(3);
						  if (bankConnection.UpdateStatus == BankConnection.UpdateStatusEnum.READY)
						  {
							  if (currentAccount != bankAccount && adjustedDateTime <= DateTime.Now && !hasRequestUpdate)
							  {
								  currentAccount = bankAccount;
								  _settings.UpdateBankConnection(currentAccount, _worker);
								  _requestUpdate = true;
								  hasRequestUpdate = true;
							  }

							  // Only READY rows get a Tag, and SaveUmsaetze casts the Tag of each
							  // checked row to Account.
							  item.Tag = bankAccount;
							  if (_worker)
							  {
								  var ids = _settings.GetWorkerAccountIds();
								  if (ids.Contains(bankAccount.Id.ToString()))
								  {
									  item.Checked = true;
								  }
							  }
						  }
						  else
						  {
							  _isReady = false;
							  MessageBox.Show("Konto derzeit nicht bereit bitte probieren Sie es in 10 Minuten erneut.");
							  // The loop goes on after Close, so this row is still added to the
							  // list.
							  Close();
						  }
						  listview_konten.Items.Add(item);
					  }
				  }
			  }
		  }

        private void Konten_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The import button is enabled only while at least one account is checked.
            button1.Enabled = listview_konten.CheckedItems.Count > 0;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            SavePayments();
        }

        /// <summary>
        /// Closes the form whether or not the import threw; an exception is only shown to the user.
        /// </summary>
        void SavePayments()
        {
            try
            {
                SaveUmsaetze(dateTimePicker1.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            Close();

        }

        /// <summary>
        /// Can run off the UI thread; in that case the list and the progress bar are reached
        /// through Invoke.
        /// </summary>
        public void SaveUmsaetze(DateTime datum, bool worker = false)
        {
            StartProgressbar(datum);
            // The duplicate queries below filter on nType = 4, which matches the import type set
            // here.
            ALFmain.setZahlart("Rechnung");
            ALFmain.nType = 4; // nType des Imports gesetzt
            ALFmain.umsatzlisteBackup = new List<umsaetze>();
            int index = 0;

            List<long?> accountIds = new List<long?>();
            // When called from another thread, the checked items are read on the UI thread.
            if (listview_konten.InvokeRequired)
            {
					listview_konten.Invoke(new MethodInvoker(delegate {
					foreach (ListViewItem item in listview_konten.CheckedItems)
					{
						var account = (Account)item.Tag;
						accountIds.Add(account.Id);
					}
				}));
            }
            else
            {
                foreach (ListViewItem item in listview_konten.CheckedItems)
                {
                    var account = (Account)item.Tag;
                    accountIds.Add(account.Id);
                }
            }

            // Counts whole days from datum back to now. Example: a datum seven days before now
            // gives -7 * -1 = 7, so the loop asks for 8 days, i = 0 through 7, today included.
            var days = (datum - DateTime.Now).Days * -1;
            _finApiSalden = new List<finAPISaldo>();
            for (int i = 0; i <= days; i++)
            {
                var factDate = datum.AddDays(i);
                var allBalances = _settings.GetDailyBalances(factDate, accountIds);
                SetProgressbarValue(i, days);
                foreach (var transaction in allBalances)
                {
                    var lineItem = new umsaetze()
                    {
                        KTONUMMER = transaction.CounterpartIban,
                        BLZ = transaction.CounterpartBic,
                        nType = "4",
                        identityDB = "" + transaction.Id,
                        identityDate = "" + transaction.Id,
                        kontoName = transaction.CounterpartAccountNumber,
                    };
                    // PayPal entries take their amount from the PaypalData Fee and Net values
                    // instead of Amount.
                    if (transaction.PaypalData != null)
                    {
                        var betrag = double.Parse(transaction.PaypalData.Fee + transaction.PaypalData.Net + "");
                        // Two decimals with a dot, whatever the culture: under a comma culture,
                        // -12.5 becomes "-12,50" and then "-12.50".
                        lineItem.Betrag = betrag.ToString("0.00").Replace(",", ".");
                        lineItem.Betrag_unparsed = betrag.ToString();
                    }
                    else
                    {
                        lineItem.Betrag = double.Parse(transaction.Amount.ToString()).ToString("0.00").Replace(",", ".");
                        lineItem.Betrag_unparsed = transaction.Amount.ToString();
                    }
                    lineItem.datum = transaction.BankBookingDate;
                    lineItem.BuchungsDatum = DateTime.Parse(transaction.BankBookingDate);
                    lineItem.identity = "" + transaction.Id;
                    lineItem.Vzweck = transaction.Purpose;
                    lineItem.Vorname = transaction.CounterpartName;
                    lineItem.finAPITransAction = transaction;
                    lineItem.Nachname = "";
                    lineItem.Name = transaction.CounterpartName;
                    // lvIndex counts only the entries that are kept, because index grows only when
                    // an entry passes the duplicate check.
                    lineItem.lvIndex = index;
                    var current = csvImport.clearData(lineItem);
                    current.identity = current.identityDate;
                    // Entries named "Zwischensaldo" are never imported.
                    if (lineItem.Name != "Zwischensaldo")
                    {
                        // Adds two counts for this kMandant and type 4: matches of the MD5 hash of
                        // identityDate in belmefenZAbgleich, and matches of identityDB in
                        // belmefenZAUmsatz. Only a total of "0" keeps the entry.
                        var query = " SELECT  sum(sumcount) FROM ( select count(kBuchung) as sumcount ";
                        query += $"  FROM [eazybusiness].[dbo].[belmefenZAbgleich] where kMandant = {PluginRunner.kMandant} AND nType = 4 AND (BuchungID = '{ALFmain.GetMD5Hash(current.identityDate)}')";
                        query += $" union ";
                        query += $" SELECT count(kUmsatz) from [eazybusiness].[dbo].[belmefenZAUmsatz] where kMandant = {PluginRunner.kMandant} AND  nType = 4 and umsatzID = '{current.identityDB}'";
                        query += $" ) as unionquery ";
                        if (PluginRunner.tool.getSingleSQLResult(query) == "0")
                        {
                            ALFmain.umsatzlisteBackup.Add(current);
                            index++;
                        }
                    }
                }
            }

            // Balances are fetched, and the form is closed, only when at least one new entry was
            // found.
            if (ALFmain.umsatzlisteBackup.Count > 0)
            {
                insertUmsatzTab.insertfinAPITransActions(ALFmain.umsatzlisteBackup);

                foreach (long? accountId in accountIds)
                {
                    long currentAccId = accountId.Value;
                    // A failed balance read skips only that account; the others are still
                    // recorded.
                    try
                    {

                        int currentId = Convert.ToInt32(currentAccId);
                        var accountSaldo = _settings.GetCurrentBankAccountSaldo(currentId);
                        var saldo = new finAPISaldo();
                        saldo.saldo = double.Parse(accountSaldo.Balance + "");
                        saldo.kontoId = currentId + "";
                        saldo.kontoNummer = accountSaldo.AccountNumber;
                        saldo.datetime = DateTime.Now;
                        _finApiSalden.Add(saldo);

                    }
                    catch (Exception)
                    {
                    }
                }
                if (_finApiSalden.Count > 0)
                {
                    SaveSaldo();
                }

                Close();
            }

        }

        /// <summary>
        /// Advances the bar by one for each fetched day, switching to the UI thread when needed.
        /// </summary>
        void SetProgressbarValue(int start, int end)
        {
            try
            {
                var progress = "Importiere Umsätze Tag" + start.ToString() + " von " + end.ToString();
					 if (progressBar1.InvokeRequired)
					 {
						 progressBar1.Invoke(new MethodInvoker(delegate {
						 progressBar1.Value++; }));
					 }
					 else
					 {
						 progressBar1.Value++;
					 }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        void StartProgressbar(DateTime startdate)
        {
					if (progressBar1.InvokeRequired)
					{
						progressBar1.Invoke(new MethodInvoker(delegate {
					DoStartProgressbar(startdate); }));
						return;
					}
					DoStartProgressbar(startdate);
        }

		  /// <summary>
		  /// Maximum is days + 1 to match the days + 1 steps that SaveUmsaetze makes; a start seven
		  /// days back gives Maximum 8.
		  /// </summary>
		  void DoStartProgressbar(DateTime startdate)
		  {
			  progressBar1.Visible = true;
			  var days = (DateTime.Now - startdate).Days;
			  progressBar1.Minimum = 0;
			  progressBar1.Maximum = days + 1;
			  progressBar1.Step = 1;
			  progressBar1.Style = ProgressBarStyle.Blocks;
		  }

		  /// <summary>
		  /// Registers the check handler, sets the start date to seven days ago, then fills the
		  /// list, which may already request refreshes.
		  /// </summary>
		  private void finAPIImport_Load(object sender, EventArgs e)
		  {
			  listview_konten.ItemChecked += new ItemCheckedEventHandler(Konten_ItemChecked);

			  dateTimePicker1.Value = DateTime.Now.AddDays(-7);
			  InsertFinApiData();
		  }

		  /// <summary>
		  /// Writes one insert per balance. Apostrophes in the account number are doubled, the
		  /// balance uses invariant culture with two decimals, and kUmsatz takes the highest stored
		  /// entry id of that account for this kMandant.
		  /// </summary>
		  void SaveSaldo()
		  {
			  foreach (var saldo in _finApiSalden)
			  {
				  var query = "use eazybusiness;"; //keep it 
				  query += "insert into dbo.belmefenZASalden (kMandant,nKontoID,nKontoIban,fSaldovalue,dSaldo,kUmsatz) values(" + PluginRunner.kMandant + ",'" + saldo.kontoId + "','" + (saldo.kontoNummer + "").Replace("'", "''") + "','" + saldo.saldo.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "',CONVERT(datetime,'" + DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss") + "',104),(SELECT TOP 1 kUmsatz FROM eazybusiness.dbo.belmefenZAUmsatz where kMandant = " + PluginRunner.kMandant + " AND nKontoID = " + saldo.kontoId + "  order by kUmsatz desc ) )";

				  PluginRunner.tool.insertSQL(query, false, false);
			  }
		  }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, takes their texts and layout from the form's resources, and wires
        /// the link, button and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(finAPIImport));
            this.panel1 = new Panel();
            this.label4 = new Label();
            this.linkLabel1 = new LinkLabel();
            this.subtxt = new Label();
            this.headlineText = new Label();
            this.pictureBox1 = new PictureBox();
            this.label1 = new Label();
            this.dateTimePicker1 = new DateTimePicker();
            this.label2 = new Label();
            this.button1 = new Button();
            this.progressBar1 = new ProgressBar();
            this.listview_konten = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.linkLabel1);
            this.panel1.Controls.Add(this.subtxt);
            this.panel1.Controls.Add(this.headlineText);
            this.panel1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // subtxt
            // 
            resources.ApplyResources(this.subtxt, "subtxt");
            this.subtxt.Name = "subtxt";
            // 
            // headlineText
            // 
            resources.ApplyResources(this.headlineText, "headlineText");
            this.headlineText.ForeColor = System.Drawing.Color.Maroon;
            this.headlineText.Name = "headlineText";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dateTimePicker1
            // 
            resources.ApplyResources(this.dateTimePicker1, "dateTimePicker1");
            this.dateTimePicker1.Name = "dateTimePicker1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click_1);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // listview_konten
            // 
            this.listview_konten.CheckBoxes = true;
            this.listview_konten.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listview_konten.GridLines = true;
            this.listview_konten.HideSelection = false;
            resources.ApplyResources(this.listview_konten, "listview_konten");
            this.listview_konten.Name = "listview_konten";
            this.listview_konten.UseCompatibleStateImageBehavior = false;
            this.listview_konten.View = View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // finAPIImport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listview_konten);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Name = "finAPIImport";
            this.Load += new EventHandler(this.finAPIImport_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	 }

    /// <summary>
    /// One account balance taken after an import: its value, the account id as text, the account
    /// number and the time it was read.
    /// </summary>
    class finAPISaldo
    {
        public string kontoNummer;
        public DateTime datetime;
        public double saldo;
        public string kontoId;
    }

}
