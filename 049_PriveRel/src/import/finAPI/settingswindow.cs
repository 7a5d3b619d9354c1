/*
 * Windows Forms settings dialog for finAPI. It stores the finAPI user name, the password and the
 * chosen worker account ids as plugin values, with PluginRunner.kMandant appended to each key, and
 * shows one tab per bank connection listing its accounts. Each service call here first goes
 * through ObtainAccessToken, which caches one access token and its expiry in fields and puts the
 * token into the shared Swagger Configuration.Default. Starttab rebuilds the tabs from the current
 * login state. AddBankConnectionTabPage tags every row with its Account, so the save button can
 * read the checked ids back and store them comma-joined.
 */
using ComponentOwl.BetterListView;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace PriveRel.import.finAPI
{
    public class settingswindow : Form
    {
        /// <summary>
        /// Account ids whose rows start checked, read once in the constructor from the stored
        /// comma-separated value.
        /// </summary>
        private readonly List<string> _workerAccountIds = new List<string>();

        /// <summary>
        /// An empty string means no usable token. Callers test for this to decide whether to go on.
        /// </summary>
        private string _accessToken = "";

        /// <summary>
        /// Local time at which the cached token is treated as stale. MinValue makes the first check
        /// request a token.
        /// </summary>
        private DateTime _accessTokenExpiry = DateTime.MinValue;

        /// <summary>
        /// Guard that allows only one nested retry of UpdateBankConnection after INVALID_CONSENT.
        /// </summary>
        private bool _retryingConsent;

        /// <summary>
        /// Credentials used for the token request. SetUserNamePassword copies them from the text
        /// boxes.
        /// </summary>
        private string _password = "";
        private string _refreshToken;

        /// <summary>
        /// Rebuilt on every save with the id of every listed account, checked or not.
        /// </summary>
        private List<int> _selectedBankConnectionList = new List<int>();

        private string _username = "";

        private IContainer components;
        private MaskedTextBox tb_finAPI_password;
        private TextBox tb_finAPI_user;
        private Label lb_finAPI_user;
        private Panel Header;
        private Label label4;
        private LinkLabel linkLabel1;
        private Label subtxt;
        private Label headlineText;
        private PictureBox pictureBox1;
        private TabControl tabControl1;
        private TabPage tabPageInfo;
        private TabPage tabPage2;
        private Label label2;
        private Button btn_save;
        private LinkLabel link_reg;
        private Button btn_login;
        private Label lb_finAPI_password;
        private Label lb_addbank;
        private LinkLabel link_addbank;
        private Label lb_tabpage;

        public settingswindow()
        {
            InitializeComponent();

            // Stored credentials are put back into the text boxes first, so that
            // SetUserNamePassword below can copy them into the fields.
            tb_finAPI_user.Text = PluginRunner.tool.getPluginValue("fin_api_usr" + PluginRunner.kMandant, "");
            tb_finAPI_password.Text = PluginRunner.tool.getPluginValue("fin_api_pwd" + PluginRunner.kMandant, "");
            tb_finAPI_password.PasswordChar = '*';
            // An empty stored value splits into one empty string, so the list then holds a single
            // "" entry that matches no account id.
            foreach (string g in PluginRunner.tool.getPluginValue("fin_api_workeraccounts" + PluginRunner.kMandant, "").Split(','))
            {
                _workerAccountIds.Add(g);
            }

            SetUserNamePassword();
            // TLS 1.2 is added to the allowed protocols before the first token request is made.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            // Starttab also calls ObtainAccessToken, but by then the cached token is still valid,
            // so no second request is made.
            ObtainAccessToken();
            Starttab();
        }

        private void AddBankConnectionTabPage(BankConnection input)
        {
            // The tab's Tag keeps the BankConnection, and the tab title is the bank's name.
            var customTabPage = new TabPage { Tag = input, Text = input.Bank.Name };

            var listView = new BetterListView();
            listView.Columns.Add("Aktiv im Worker");
            listView.Columns.Add("Name");
            listView.Columns.Add("IBAN");
            listView.Columns.Add("Letztes Update");
            // Sub-item label editing goes through custom controls, which
            // ListViewRequestEmbeddedControl supplies.
            listView.LabelEditModeSubItems = BetterListViewLabelEditMode.CustomControl;
            listView.RequestEmbeddedControl += ListViewRequestEmbeddedControl;

            // GetAllBankAccounts returns null when there is no token or the connection has no
            // account ids. The coalesce turns that into an empty tab instead of a failed loop.
            foreach (Account account in GetAllBankAccounts(input) ?? new List<Account>())
            {
                // The first column holds no text. Its check box shows whether the account is a
                // worker account.
                var item = new BetterListViewItem("");
                item.SubItems.Add(account.AccountName);
                item.SubItems.Add(account.Iban);
                item.SubItems.Add(account.LastSuccessfulUpdate);
                if (_workerAccountIds.Contains(account.Id.ToString()))
                {
                    item.Checked = true;
                }
                // btn_save_Click reads this Account back from the row to collect the checked ids.
                item.Tag = account;
                listView.Items.Add(item);
            }

            listView.GridLines = BetterListViewGridLines.Grid;
            listView.CheckBoxes = BetterListViewCheckBoxes.TwoState;
            listView.Dock = DockStyle.Fill;
            customTabPage.Controls.Add(listView);
            tabControl1.TabPages.Add(customTabPage);
        }

        public Account GetCurrentBankAccountSaldo(int accountId)
        {
            ObtainAccessToken();
            var accountAPI = new AccountsApi();
            // The int id is widened to long for the API call. The result carries the account's
            // current data.
            return accountAPI.GetAccount((long)accountId);
        }

        private void ObtainAccessToken(bool displayException = false)
        {
            // A token is requested while none is held or the held one has expired. After a failed
            // attempt it stays empty, so every later call tries again.
            if (string.IsNullOrEmpty(_accessToken) || DateTime.Now >= _accessTokenExpiry)
            {
                _accessToken = "";
                var authAPI = new AuthorizationApi();
                // The base path comes from application settings and is set again before each token
                // request.
                Configuration.Default.BasePath = Properties.Settings.Default.PriveRel_finAPI_BasePath;

                // With an empty user name or password no request is sent and the token stays
                // empty.
                if (_username.Length > 0 && _password.Length > 0)
                {
                    try
                    {
                        // Two grants are used in turn: the password grant yields a refresh token,
                        // and the refresh_token grant with that token yields the access token that
                        // is kept.
                        AccessToken accessToken = authAPI.GetToken("password", "YOUR_CLIENT_ID", "YOUR_CLIENT_SECRET", null, _username, _password);
                        _refreshToken = accessToken.RefreshToken;
                        accessToken = authAPI.GetToken("refresh_token", "YOUR_CLIENT_ID", "YOUR_CLIENT_SECRET", _refreshToken, _username, _password);
                        _accessToken = accessToken._AccessToken;
                        // ExpiresIn is in seconds. For example, 3600 gives an expiry one hour from
                        // now, after which the next call fetches a new token.
                        _accessTokenExpiry = DateTime.Now.AddSeconds(Convert.ToDouble(accessToken.ExpiresIn));
                        // The token is put into the shared default configuration that the API
                        // objects in this class, created without arguments, use.
                        Configuration.Default.AccessToken = _accessToken;
                    }
                    catch (Exception)
                    {
                        // Only the login button asks for the warning. Background calls fail
                        // silently and leave the token empty.
                        if (displayException)
                            MessageBox.Show("Passwort oder Benutzername ist falsch", "Eingabe der Daten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        public List<Account> GetAllBankAccounts(BankConnection input)
        {
            ObtainAccessToken();
            if (_accessToken.Length == 0)
            {
                return null;
            }
            if (input.AccountIds.Count == 0)
            {
                return null;
            }
            var accounts = new List<Account>();
            var currentAccountAPI = new AccountsApi();
            // Each account is fetched with its own request. An exception from any one of them ends
            // the method.
            input.AccountIds.ForEach(id => { var idValue = id.Value; var x = currentAccountAPI.GetAccount(idValue); accounts.Add(x); });
            return accounts;
        }

        public BankConnectionList GetAllBankConnections()
        {
            ObtainAccessToken();
            if (_accessToken.Length == 0)
            {
                return null;
            }
            var api = new BankConnectionsApi();

            return api.GetAllBankConnections();
        }

        public List<Transaction> GetDailyBalances(DateTime from, List<long?> accounts)
        {
            List<Transaction> transactionList = new List<Transaction>();
            // From and to are the same date, so the request covers exactly one day.
            var to = from;
            ObtainAccessToken();
            var availableBalances = new AccountsApi().GetDailyBalances(accounts, from.ToString("yyyy-MM-dd"), to.ToString("yyyy-MM-dd"), null, null, 500);
            foreach (var item in availableBalances.DailyBalances)
            {
                // A failing transaction request drops only that transaction; the rest of the day
                // is still requested.
                if (item.Transactions.Count > 0)
                {
                    // The transactions of a daily balance come only as ids, so each one is fetched
                    // on its own.
                    var transAPI = new TransactionsApi();
                    foreach (var id in item.Transactions)
                    {
                        try
                        {
                            var x = id.Value;
                            var transaction = transAPI.GetTransaction(x);
                            transactionList.Add(transaction);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return transactionList;
        }

        private IBetterListViewEmbeddedControl ListViewRequestEmbeddedControl(object sender, BetterListViewRequestEmbeddedControlEventArgs eventArgs)
        {
            // Only sub-item index 3 gets an embedded editor. Every other column gets null and
            // therefore no custom control.
            if (eventArgs.SubItem.Index != 3)
                return null;

            return new BetterListViewComboBoxEmbeddedControl { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "public", "internal", "private" } };
        }

        private void SetUserNamePassword()
        {
            _username = tb_finAPI_user.Text;
            _password = tb_finAPI_password.Text;
            // Clearing the token makes the next ObtainAccessToken log in with the new credentials
            // instead of reusing a token from the old ones.
            _accessToken = "";

            PluginRunner.tool.setPluginValue("fin_api_usr" + PluginRunner.kMandant, tb_finAPI_user.Text);
            PluginRunner.tool.setPluginValue("fin_api_pwd" + PluginRunner.kMandant, tb_finAPI_password.Text);
        }

        private void Starttab()
        {
            // All tabs except the information page are dropped before the connection tabs are
            // built again.
            foreach (TabPage tabPage in tabControl1.TabPages)
            {
                if (tabPage.Name != "tabPageInfo")
                {
                    tabControl1.TabPages.Remove(tabPage);
                }
            }

            string tmpUsr = PluginRunner.tool.getPluginValue("fin_api_usr" + PluginRunner.kMandant, "");

            string tmpPass = PluginRunner.tool.getPluginValue("fin_api_pwd" + PluginRunner.kMandant, "");

            ObtainAccessToken();

            // Which text and which links the information tab shows depends only on whether a token
            // could be obtained.
            if (_accessToken == "")
            {
                lb_tabpage.Text = "Geben Sie nebenstehend bitte Ihre Zugangsdaten für die finAPI – Schnittstelle ein." +
                    Environment.NewLine + "Sollten Sie noch nicht für die Nutzung von finAPI registriert sein, nutzen Sie den Link " +
                    Environment.NewLine + "um sich zu registrieren und tragen danach Ihre Zugangsdaten hier ein. " +
                    Environment.NewLine + Environment.NewLine + "Falls Sie Ihr Passwort vergessen haben, können Sie dieses jederzeit mit dem" +
                    Environment.NewLine + "Registrierungslink und Ihrem Onlineportal-Konto ändern.";

                link_reg.Show();
                link_addbank.Hide();
                lb_addbank.Hide();
            }
            else
            {
                lb_tabpage.Text = "Um eine neue Bankverbindung hinzuzufügen, klicken Sie auf den Link" +
                                   Environment.NewLine + "und geben Sie dort Ihre BIC ein. Nachdem Sie die passende Bank aus" +
                                   Environment.NewLine + "der Trefferliste gewählt haben öffnet sich ein Web-Formular in das" +
                                   Environment.NewLine + "Sie bitte die Zugangsdaten Ihrer Bank eintragen.";
                link_reg.Hide();
                link_addbank.Show();
                lb_addbank.Show();

                // One tab per bank connection, each filled with that connection's accounts.
                BankConnectionList bankConnections = GetAllBankConnections();
                foreach (BankConnection bankConnection in bankConnections.Connections)
                {
                    AddBankConnectionTabPage(bankConnection);
                }
            }
        }

        public void UpdateBankConnection(Account account, bool worker = false)
        {
            ObtainAccessToken();
            var updAPI = new BankConnectionsApi();

            // Only the first interface of the account is looked at. WEBSCRAPER maps to
            // FINTSSERVER, and every other value maps to XS2A. ImportNewAccounts is set to true.
            var updConnection = new IO.Swagger.Model.UpdateBankConnectionParams(account.BankConnectionId, null, false, null, null, false, false, false, false, null, null, null, null) { Interface = account.Interfaces[0].Interface == AccountInterface.InterfaceEnum.WEBSCRAPER ? UpdateBankConnectionParams.InterfaceEnum.FINTSSERVER : UpdateBankConnectionParams.InterfaceEnum.XS2A, ImportNewAccounts = true };
            try
            {
                updAPI.UpdateBankConnection(updConnection);
            }
            catch (ApiException ae)
            {
                // GetErrorCode gives the last code in the response's errors array, or an empty
                // string when there is none.
                string errCode = GetErrorCode(ae);
                if (errCode.Equals("WEB_FORM_REQUIRED") && ApiClient.WebFormLocation.Length > 0)
                {
                    // The stored web form location is opened and then cleared, so a later error
                    // does not open the same form again.
                    Process.Start(ApiClient.WebFormLocation);
                    ApiClient.WebFormLocation = "";
                    // The message box waits until the user has finished the web form. Its result
                    // does not change what happens next.
                    if (DialogResult.OK ==
                        MessageBox.Show(
                            "Eine Webform wurde zur Bestätigung geöffnet, Bitte Authentifizieren Sie sich und klicken Anschließend auf OK",
                            "Webform Benötigt", MessageBoxButtons.OK, MessageBoxIcon.Information))
                    { }


                }
                else if (errCode.Equals("INVALID_CONSENT") && !_retryingConsent)
                {
                    // Repeats the same update once with the same arguments when the service
                    // answers INVALID_CONSENT.
                    _retryingConsent = true;
                    try
                    {
                        // If the retry fails with INVALID_CONSENT again, the guard is still set,
                        // so that error goes to the generic message branch.
                        UpdateBankConnection(account, worker);
                    }
                    finally
                    {
                        // The guard is reset even when the retry throws, so a later call may retry
                        // once more.
                        _retryingConsent = false;
                    }
                }
                else
                {
                    MessageBox.Show("Unbekannter Fehler beim Update eines Kontos. Bitte erneut versuchen.");
                }
            }
        }

        private string GetErrorCode(ApiException exception)
        {
            string errCode = string.Empty;
            // The error content is parsed as a JSON object. A body that is not a JSON object
            // throws out of this method.
            bool parsed = JObject.Parse(exception.ErrorContent.ToString()).TryGetValue("errors", out JToken errors);
            if (parsed)
            {
                // Each entry overwrites errCode. For errors [{"code":"A"},{"code":"B"}] the result
                // is "B".
                foreach (JObject error in (JArray)errors)
                {
                    if (error.TryGetValue("code", out JToken errorCode))
                    {
                        errCode = errorCode.Value<string>();
                    }
                }
            }
            return errCode;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://www.product-home.example");
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://portal.example/index.php?&controller=finapi&action=userconfig");
        }

        private void btn_login_Click(object sender, EventArgs e)
        {
            SetUserNamePassword();
            Starttab();
            // Starttab has already tried a silent login. This second call makes a request only if
            // that attempt left no token, and it then shows the warning when it fails.
            ObtainAccessToken(true);
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            List<string> SaveKonten = new List<string>();
            _selectedBankConnectionList = new List<int>();
            // Every list view on every tab is walked. A row is always added to the id list, and
            // its id goes into SaveKonten only when it is checked.
            foreach (TabPage tabPage in tabControl1.TabPages)
            {
                if (tabControl1.TabCount >= 1)
                {
                    foreach (Control c in tabPage.Controls)
                    {
                        if (c is BetterListView)
                        {
                            var myListView = (BetterListView)c;
                            foreach (var y in myListView.Items)
                            {
                                var account = (Account)y.Tag;
                                _selectedBankConnectionList.Add(Convert.ToInt32(account.Id));
                                if (y.Checked == true)
                                {
                                    SaveKonten.Add(account.Id.ToString());
                                }
                            }
                        }
                    }
                }
            }

            // One tab or fewer means there are no bank connection tabs, so there is nothing to
            // store.
            if (tabControl1.TabCount <= 1)
            {
                if (MessageBox.Show("Sie sind nicht Eingeloggt oder haben keine gültige Bankverbindung, dabei können Sie keine Einstellungen speichern, möchten Sie trotzdem schließen und fortfahren?", "Schließen und Fortfahren?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Close();
                }
            }
            else
            {
                if (DialogResult.Yes == MessageBox.Show("Wollen Sie Ihre Einstellung wirklich speichern?", "Änderung speichern?", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // Checked ids are stored comma-joined, for example "12,34", which is the form
                    // the constructor splits.
                    string words = string.Join(",", SaveKonten);
                    PluginRunner.tool.setPluginValue("fin_api_workeraccounts" + PluginRunner.kMandant, words);

                    MessageBox.Show("Sie haben Ihre Einstellung erfolgreich Gespeichert.", "Daten Gepeichert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                }
                else
                {
                    if (MessageBox.Show("Wollen Sie trotzdem schließen? Nicht gespeicherte Daten gehen verloren.", "Wirklich schließen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Close();
                    }
                }
            }
        }

        private void linkLabel2_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://portal.example/index.php?&controller=finapi&action=userconfig");
            if (DialogResult.OK ==
                MessageBox.Show(
                    "Nachdem Sie ihre Bank hinzugefügt haben, drücken Sie bitte auf 'OK' um das Einstellungsfenster zu aktualisieren",
                    "finAPI Aktualisierung", MessageBoxButtons.OK, MessageBoxIcon.Information))
            {
                // Starttab is called again after the user confirms, so connections added in the
                // portal show up as new tabs.
                Starttab();
            }
        }

        public List<string> GetWorkerAccountIds()
        {
            // Returns the list object itself, as filled from the stored value in the constructor.
            return _workerAccountIds;
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container, if there is one, before the base form is
            // disposed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: credential inputs and the login button on the left, a tab control on
        /// the right with the information page and a second page, and the save button at the
        /// bottom. It also wires the link and button click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(settingswindow));
            this.tb_finAPI_password = new MaskedTextBox();
            this.tb_finAPI_user = new TextBox();
            this.lb_finAPI_user = new Label();
            this.Header = new Panel();
            this.label4 = new Label();
            this.linkLabel1 = new LinkLabel();
            this.subtxt = new Label();
            this.headlineText = new Label();
            this.pictureBox1 = new PictureBox();
            this.tabControl1 = new TabControl();
            this.tabPageInfo = new TabPage();
            this.lb_tabpage = new Label();
            this.link_reg = new LinkLabel();
            this.tabPage2 = new TabPage();
            this.label2 = new Label();
            this.btn_save = new Button();
            this.btn_login = new Button();
            this.lb_finAPI_password = new Label();
            this.lb_addbank = new Label();
            this.link_addbank = new LinkLabel();
            this.Header.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.SuspendLayout();
            //
            // tb_finAPI_password
            //
            this.tb_finAPI_password.Location = new Point(17, 193);
            this.tb_finAPI_password.Name = "tb_finAPI_password";
            this.tb_finAPI_password.Size = new Size(240, 20);
            this.tb_finAPI_password.TabIndex = 0;
            //
            // tb_finAPI_user
            //
            this.tb_finAPI_user.Location = new Point(17, 145);
            this.tb_finAPI_user.Name = "tb_finAPI_user";
            this.tb_finAPI_user.Size = new Size(240, 20);
            this.tb_finAPI_user.TabIndex = 1;
            //
            // lb_finAPI_user
            //
            this.lb_finAPI_user.AutoSize = true;
            this.lb_finAPI_user.Font = new Font("Microsoft Sans Serif", 10F);
            this.lb_finAPI_user.Location = new Point(14, 120);
            this.lb_finAPI_user.Name = "lb_finAPI_user";
            this.lb_finAPI_user.Size = new Size(100, 17);
            this.lb_finAPI_user.TabIndex = 2;
            this.lb_finAPI_user.Text = "Benutzername";
            //
            // Header
            //
            this.Header.BackColor = Color.White;
            this.Header.BorderStyle = BorderStyle.FixedSingle;
            this.Header.Controls.Add(this.label4);
            this.Header.Controls.Add(this.linkLabel1);
            this.Header.Controls.Add(this.subtxt);
            this.Header.Controls.Add(this.headlineText);
            this.Header.Controls.Add(this.pictureBox1);
            this.Header.Dock = DockStyle.Top;
            this.Header.Location = new Point(0, 0);
            this.Header.Name = "Header";
            this.Header.Size = new Size(763, 62);
            this.Header.TabIndex = 9;
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new Point(9, 43);
            this.label4.Name = "label4";
            this.label4.Size = new Size(19, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = ">>";
            //
            // linkLabel1
            //
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new Point(25, 43);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(94, 13);
            this.linkLabel1.TabIndex = 5;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Produkthomepage";
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            //
            // subtxt
            //
            this.subtxt.AutoSize = true;
            this.subtxt.Location = new Point(60, 27);
            this.subtxt.Name = "subtxt";
            this.subtxt.Size = new Size(137, 13);
            this.subtxt.TabIndex = 4;
            this.subtxt.Text = "Kontoverbindung verwalten";
            //
            // headlineText
            //
            this.headlineText.AutoSize = true;
            this.headlineText.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.headlineText.ForeColor = Color.Maroon;
            this.headlineText.Location = new Point(59, 7);
            this.headlineText.Name = "headlineText";
            this.headlineText.Size = new Size(138, 18);
            this.headlineText.TabIndex = 3;
            this.headlineText.Text = "finAPI Einstellung";
            //
            // pictureBox1
            //
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(8, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(47, 35);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.tabPageInfo);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new Point(273, 68);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(478, 363);
            this.tabControl1.TabIndex = 10;
            //
            // tabPageInfo
            //
            this.tabPageInfo.Controls.Add(this.lb_tabpage);
            this.tabPageInfo.Controls.Add(this.link_reg);
            this.tabPageInfo.Location = new Point(4, 22);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Padding = new Padding(3);
            this.tabPageInfo.Size = new Size(470, 337);
            this.tabPageInfo.TabIndex = 0;
            this.tabPageInfo.Text = "Information";
            this.tabPageInfo.UseVisualStyleBackColor = true;
            //
            // lb_tabpage
            //
            this.lb_tabpage.AutoSize = true;
            this.lb_tabpage.Location = new Point(6, 19);
            this.lb_tabpage.Name = "lb_tabpage";
            this.lb_tabpage.Size = new Size(13, 13);
            this.lb_tabpage.TabIndex = 0;
            this.lb_tabpage.Text = "L";
            //
            // link_reg
            //
            this.link_reg.AutoSize = true;
            this.link_reg.Location = new Point(6, 152);
            this.link_reg.Name = "link_reg";
            this.link_reg.Size = new Size(63, 13);
            this.link_reg.TabIndex = 13;
            this.link_reg.TabStop = true;
            this.link_reg.Text = "Registrieren";
            this.link_reg.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            //
            // tabPage2
            //
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(470, 337);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 18F);
            this.label2.Location = new Point(12, 79);
            this.label2.Name = "label2";
            this.label2.Size = new Size(234, 29);
            this.label2.TabIndex = 11;
            this.label2.Text = "finAPI Zugangsdaten";
            //
            // btn_save
            //
            this.btn_save.Location = new Point(607, 437);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new Size(143, 43);
            this.btn_save.TabIndex = 0;
            this.btn_save.Text = "Speichern und schließen";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new EventHandler(this.btn_save_Click);
            //
            // btn_login
            //
            this.btn_login.Location = new Point(182, 232);
            this.btn_login.Name = "btn_login";
            this.btn_login.Size = new Size(75, 23);
            this.btn_login.TabIndex = 14;
            this.btn_login.Text = "Speichern";
            this.btn_login.UseVisualStyleBackColor = true;
            this.btn_login.Click += new EventHandler(this.btn_login_Click);
            //
            // lb_finAPI_password
            //
            this.lb_finAPI_password.AutoSize = true;
            this.lb_finAPI_password.Font = new Font("Microsoft Sans Serif", 10F);
            this.lb_finAPI_password.Location = new Point(16, 173);
            this.lb_finAPI_password.Name = "lb_finAPI_password";
            this.lb_finAPI_password.Size = new Size(65, 17);
            this.lb_finAPI_password.TabIndex = 16;
            this.lb_finAPI_password.Text = "Passwort";
            //
            // lb_addbank
            //
            this.lb_addbank.AutoSize = true;
            this.lb_addbank.Font = new Font("Microsoft Sans Serif", 10F);
            this.lb_addbank.Location = new Point(14, 309);
            this.lb_addbank.Name = "lb_addbank";
            this.lb_addbank.Size = new Size(161, 17);
            this.lb_addbank.TabIndex = 19;
            this.lb_addbank.Text = "Bankverbindung suchen";
            //
            // link_addbank
            //
            this.link_addbank.AutoSize = true;
            this.link_addbank.Location = new Point(16, 342);
            this.link_addbank.Name = "link_addbank";
            this.link_addbank.Size = new Size(204, 13);
            this.link_addbank.TabIndex = 20;
            this.link_addbank.TabStop = true;
            this.link_addbank.Text = "Bankverbindung hinzufügen oder löschen";
            this.link_addbank.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked_1);
            //
            // settingswindow
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(763, 492);
            this.Controls.Add(this.link_addbank);
            this.Controls.Add(this.lb_addbank);
            this.Controls.Add(this.lb_finAPI_password);
            this.Controls.Add(this.btn_login);
            this.Controls.Add(this.btn_save);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.Header);
            this.Controls.Add(this.lb_finAPI_user);
            this.Controls.Add(this.tb_finAPI_user);
            this.Controls.Add(this.tb_finAPI_password);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "settingswindow";
            this.Text = "finAPI Einstellung";
            this.Header.ResumeLayout(false);
            this.Header.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
