/*
 * Runs the main window: on load it checks the login, asks the user to accept a data-protection
 * notice, fills the menu from the account's products and projects, and places a dashboard in the
 * single content panel. Each menu command swaps a different request form into that panel, and
 * those forms call back into this class for the PDF download, the login token, the wait cursor and
 * the result to keep for saving. Through UI Automation, a registered Ctrl+B hotkey can copy
 * address and order fields from another program's open windows into the current request form. A
 * birthday can also be looked up in that program's SQL database when a connection string was
 * passed on the command line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Automation;
using System.Windows.Forms;
using BoniGateway;
using BoniGateway.ws;
using Bonigateway._forms;
using Microsoft.Win32;

namespace Bonigateway
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Values match the Win32 modifier flags that RegisterHotKey expects, so they can be
        /// combined with a bitwise OR.
        /// </summary>
        private enum KeyModifier
        {
            None = 0,
            Alt = 1,
            Control = 2,
            Shift = 4,
            WinKey = 8
        }

        /// <summary>
        /// Holds the most recent result passed to SetCurrentResponse; the save menu item writes its
        /// PDF bytes and uses its cleaned file name.
        /// </summary>
        private SaveFilePreview _currentRequestResponse;
        /// <summary>
        /// Used on load only for its product list; login state is read from the static core members
        /// instead.
        /// </summary>
        private readonly core _core = new core();

        /// <summary>
        /// Stays null unless the constructor decoded a connection string; lookups by customer
        /// number and the customer-search menu item depend on it.
        /// </summary>
        public readonly SqlDatabase DbConn = null;

        // db conn of jtl
        public readonly string JtlDbName = "eazybusiness";
        /// <summary>
        /// Set once the sales-order and address windows have been found; the hotkey copies data
        /// only while this and _shortcut are both true.
        /// </summary>
        private bool _jtlwawi;

        /// <summary>
        /// True while hotkey id 0 is registered for this window, so registering twice or
        /// unregistering twice is avoided.
        /// </summary>
        private bool _shortcut;

        public core Core;

        public bool Reselling;

        /// <summary>
        /// The first argument must be a Base64, UTF-8 connection string and the second a database
        /// name; any exception is swallowed.
        /// </summary>
        public Form1(string[] args = null)
        {
            if (args != null && args.Length != 0)
                try
                {
                    // from base64
                    var base64EncodedBytes = Convert.FromBase64String(args[0]);
                    var textDeCode = Encoding.UTF8.GetString(base64EncodedBytes);

                    // With only one argument, DbConn is already set when args[1] throws, so
                    // JtlDbName keeps its default.
                    DbConn = new SqlDatabase(textDeCode);
                    JtlDbName = args[1];
                }
                catch (Exception)
                {
                }

            // Runs after the argument parsing, so InitializeComponent does not depend on whether
            // it succeeded.
            InitializeComponent();
        }

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(
            IntPtr hWnd,
            int id,
            int fsModifiers,
            int vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(
            IntPtr hWnd,
            int id);

        /// <summary>
        /// Frees the Ctrl+B hotkey again; it is called on closing and before each new coupling
        /// attempt.
        /// </summary>
        private void UnsetShortcut()
        {
            if (_shortcut)
            {
                _shortcut = false;
                UnregisterHotKey(Handle, 0);
            }
        }

        private void Gateway_FormClosing(object sender, FormClosingEventArgs e)
        {
            UnsetShortcut();
        }

        /// <summary>
        /// Registers Ctrl+B system-wide for this window's handle with id 0, and hooks FormClosing
        /// so the hotkey is released when the form closes.
        /// </summary>
        private void SetShortcut()
        {
            if (!_shortcut)
            {
                FormClosing += Gateway_FormClosing;

                // On an enum, GetHashCode returns the underlying value, so this passes the virtual
                // key code of B.
                RegisterHotKey(Handle, 0, (int) KeyModifier.Control, Keys.B.GetHashCode());
                _shortcut = true;
                MessageBox.Show("Shortcut = STRG+B");
            }
        }

        /// <summary>
        /// Checks, in order, that the main window, the sales-order window and its address child are
        /// present, and shows a message naming the first one missing; when all are found it enables
        /// the hotkey.
        /// </summary>
        private void CheckJtlWawiWindowsOpen()
        {
            var sucess = false;
            try
            {
                var targetWindow = IsJtlWawiWindowPresent(); // Check if JTL-Wawi is open
                if (targetWindow)
                {
                    var salesOrderWindow = GetSalesOrderWindow();

                    if (salesOrderWindow != null)
                    {
                        // Check if the window is open
                        var salesOrderAddressWindow = GetSalesOrderAddressWindow(salesOrderWindow);

                        if (salesOrderAddressWindow != null)
                        {
                            // Both flags are set only on full success; a failed attempt leaves
                            // them false because Koppeln unsets the shortcut first.
                            _jtlwawi = true;
                            sucess = true;
                            SetShortcut();
                        }

                        if (!sucess)
                            MessageBox.Show("Sofortauftrag Adressfenster ist nicht geöffnet, konnte Daten nicht abrufen");
                    }
                    else
                    {
                        MessageBox.Show("Sofortauftrag ist nicht geöffnet");
                    }
                }
                else
                {
                    MessageBox.Show("JTL-Wawi ist nicht gestartet");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads names, address, customer number and net total from the open windows and passes
        /// them to AppendDataCurrentForm, then brings this window to the front. Any exception ends
        /// the method silently.
        /// </summary>
        private void GetAnfrageDatenFromWawi()
        {
            try
            {
                var salesOrderWindow = GetSalesOrderWindow();
                var salesOrderAddressWindow =
                    salesOrderWindow != null ? GetSalesOrderAddressWindow(salesOrderWindow) : null;
                if (salesOrderWindow != null && salesOrderAddressWindow != null)
                {
                    var lastName = GetValueFromTextElementInPane(salesOrderAddressWindow, "Last name");
                    var firstName = GetValueFromTextElementInPane(salesOrderAddressWindow, "First name");
                    var company = GetValueFromTextElementInPane(salesOrderAddressWindow, "Company");
                    var address = GetValueFromTextElementInPane(salesOrderAddressWindow, "Address");
                    var postalCode = GetValueFromTextElementInPane(salesOrderAddressWindow, "Postal code");
                    var city = GetValueFromTextElementInPane(salesOrderAddressWindow, "City");

                    var customerId = GetValueFromTextElementInPane(salesOrderWindow, "Customer ID");
                    // Keeps only the text before the first space, so a value such as "123,45 EUR"
                    // becomes "123,45".
                    var order = GetValueFromTextElementInPane(salesOrderWindow, "Total net amount").Split(' ')[0];

                    // Left empty unless a customer number was read and a database connection
                    // exists.
                    var geb = "";
                    if (customerId.Length > 0)
                        if (DbConn != null)
                        {
                            // Closing brackets and single quotes are doubled so both values stay
                            // inside their bracket and string literals. A missing birthday comes
                            // back as '00.00.0000'.
                            var sql = $@"
                                use [{JtlDbName.Replace("]", "]]")}];

                                select
                                    isNull(cGeburtstag,'00.00.0000') as geb
                                from
                                    dbo.tkunde
                                where
                                    cKundenNr = '{customerId.Replace("'", "''")}'";
                            var birthdayTable = DbConn.getSQLResults(sql);

                            if (birthdayTable.Rows.Count > 0)
                                geb = birthdayTable.Rows[0]["geb"].ToString();
                        }

                    // The net total goes into the cart field; the form receives empty strings for
                    // any field that was found empty.
                    AppendDataCurrentForm(lastName, firstName, company, address, postalCode, city, geb, order);
                    WindowState = FormWindowState.Normal;
                    Focus();
                    BringToFront();
                    Activate();
                }
                else
                {
                    MessageBox.Show(
                        @"Daten konnten nicht ausgelesen werden. Sofort Auftrag nicht geöffnet? Addressfenster nicht geöffnet? Mehrere Wawi instanzen Offen?");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only direct children of the desktop root are searched, so only top-level windows match;
        /// the class name is compared ignoring case.
        /// </summary>
        private bool IsJtlWawiWindowPresent()
        {
            return AutomationElement.RootElement.FindFirst(
                TreeScope.Children,
                new PropertyCondition(AutomationElement.ClassNameProperty, "JTL-wawi",
                    PropertyConditionFlags.IgnoreCase)) != null;
        }

        /// <summary>
        /// Finds a top-level window by its automation id; if several instances are open, FindFirst
        /// returns just one.
        /// </summary>
        private AutomationElement GetSalesOrderWindow()
        {
            return AutomationElement.RootElement.FindFirst(
                TreeScope.Children,
                new PropertyCondition(AutomationElement.AutomationIdProperty,
                    "JTL_Wawi_Verkaufsverwaltung_Auftragsdetails_AuftragsdetailsViewModel"));
        }

        /// <summary>
        /// The address editor must be a direct child of the sales-order window, not a deeper
        /// descendant.
        /// </summary>
        private static AutomationElement GetSalesOrderAddressWindow(AutomationElement salesOrderWindow)
        {
            return salesOrderWindow.FindFirst(
                TreeScope.Children,
                new PropertyCondition(AutomationElement.AutomationIdProperty,
                    "JTL_Wawi_Editors_Adressen_ViewModel_AdresseEditorViewModel"));
        }

        /// <summary>
        /// Looks for a pane with the given automation id anywhere below the parent, then takes the
        /// first editor inside it. Returns null when the pane, the editor or its ValuePattern is
        /// missing.
        /// </summary>
        private string GetValueFromTextElementInPane(AutomationElement parentElement, string paneAutomationId)
        {
            // Find the specific pane
            var pane = parentElement.FindFirst(
                TreeScope.Descendants,
                new AndCondition(
                    new PropertyCondition(AutomationElement.AutomationIdProperty, paneAutomationId),
                    new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Pane)));

            // Find the text element within the pane
            var textElement = pane?.FindFirst(
                TreeScope.Descendants,
                new OrCondition(
                    new PropertyCondition(AutomationElement.ClassNameProperty, "TextEdit"),
                    new PropertyCondition(AutomationElement.ClassNameProperty, "ComboBoxEdit")));

            // Second search for other editor class names, used only when no TextEdit or
            // ComboBoxEdit was found in the pane.
            if (textElement == null)
                textElement = pane?.FindFirst(
                    TreeScope.Descendants,
                    new OrCondition(
                        new PropertyCondition(AutomationElement.ClassNameProperty, "ButtonEdit"),
                        new PropertyCondition(AutomationElement.ClassNameProperty, "TextBox")));

            // Get the value from the text element
            var valuePattern = (ValuePattern) textElement?.GetCurrentPattern(ValuePattern.Pattern);
            // Any editor without ValuePattern support makes the cast yield null, and so does the
            // whole result.
            return valuePattern?.Current.Value;
        }

        /// <summary>
        /// The base handler runs first, so every message keeps its normal processing and the hotkey
        /// check only adds to it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Check if the message is WM_HOTKEY
            if (m.Msg == 0x0312)
            {
                BringToFront();
                // A hotkey message that arrives before a successful coupling only brings the
                // window forward.
                if (_jtlwawi && _shortcut)
                {
                    GetAnfrageDatenFromWawi();
                }
            }
        }

        /// <summary>
        /// Scans the subkeys of the machine-wide uninstall registry key for an exact DisplayName
        /// match; any exception counts as not installed.
        /// </summary>
        private static bool GetInstalledJtlWawi()
        {
            try
            {
                var uninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
                var rk = Registry.LocalMachine.OpenSubKey(uninstallKey);

                if (rk != null)
                    foreach (var skName in rk.GetSubKeyNames())
                    {
                        var sk = rk.OpenSubKey(skName);

                        // Subkeys without a DisplayName yield null and simply do not match.
                        if (sk != null && (string) sk.GetValue("DisplayName") == "JTL-Wawi") return true;
                    }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Hides the window during login and setup; it only becomes visible again in
        /// ShowAlertInfoMessage.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            Visible = false;
            Core = new core();
            Core.getLogin();
            // Close is requested when the login failed, but the rest of the method still runs.
            if (!core.gw_login) Close();

            // check for extra Produkts on login
            var prodList = _core.productList();

            // Consumercheck -> product
            consumercheckToolStripMenuItem.Visible = false;
            // The consumer-check menu item is shown only if one product name matches exactly.
            foreach (var s in prodList)
                if (s == "VELVENEX-ConsumerCheck")
                    consumercheckToolStripMenuItem.Visible = true;

            // update title

            var data = Encoding.UTF8.GetBytes(core.gw_firma);
            core.gw_firma = Encoding.UTF8.GetString(data);

            Text += " " + core.gw_firma;

            // SHOW OPEN Alert

            ShowAlertInfoMessage();

            // panel setup
            var dashboard = new dashboard();
            dashboard.TopLevel = false;

            // Check if reselling is possible
            try
            {
                // Any project whose id is "-1" and whose description contains "Reselling" enables
                // reselling; a service failure leaves Reselling false.
                var ser = new VOPservice();
                var zeilen = ser.getProject(core.gw_user, core.gw_pwd, "1");

                foreach (var pr in zeilen)
                    if (pr.userprojectid == "-1" && pr.bezeichnung.Contains("Reselling"))
                        Reselling = true;
            }
            catch (Exception)
            {
            }

            //test for reselling
            firmenToolStripMenuItem1.Visible = !Reselling;
            // Exactly one of the two company menu items is visible, which picks the normal or the
            // reselling company form.
            firmenToolStripMenuItem2.Visible = Reselling;

            panel1.Controls.Add(dashboard);
            dashboard.Show();

            // The coupling menu appears only when the program is found in the registry, and
            // customer search also needs a database connection.
            if (GetInstalledJtlWawi())
            {
                koppelnToolStripMenuItem.Visible = true;
                jTLWawiToolStripMenuItem.Visible = true;
                if (DbConn != null) kundensucheToolStripMenuItem.Visible = true;
            }
        }

        /// <summary>
        /// Anything but OK exits the application; on OK the form, hidden since load, is made
        /// visible.
        /// </summary>
        private void ShowAlertInfoMessage()
        {
            if (DialogResult.OK != MessageBox.Show(
                @"Mit Erteilung von Informationen an den Vertragspartner wird dieser Verantwortlicher im Sinne der Verordnung (EU) 2016/679 (Datenschutz-Grundverordnung, nachfolgend DS-GVO genannt).
Das Erheben, Verarbeiten oder Nutzen personenbezogener Daten bedarf grundsätzlich das berechtigte Interesse.
Der Vertragspartner ist für die Zulässigkeit des jeweiligen Datenabrufs verantwortlich und stellt sicher, dass das berechtigte Interesse am Erhalt von Auskünften in jedem Einzelfall vorliegt.",
                "Wichtiger Hinweis",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk)) Application.Exit();
            // This is the only step in the load path that shows the form again.
            Visible = true;
        }

        /// <summary>
        /// Strips the file name, keeps the result for saving, enables saving for PDFs larger than
        /// 100 bytes, and with openAsTemp writes the PDF to the temp folder and opens it with the
        /// default program.
        /// </summary>
        public void SetCurrentResponse(SaveFilePreview input, bool openAsTemp = false)
        {
            // Removes every character outside ASCII letters and digits, so "Müller GmbH & Co."
            // becomes "MllerGmbHCo".
            var rg = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9]");
            input.FileName = rg.Replace(input.FileName, "");

            _currentRequestResponse = input;
            // Saving is only enabled here, never disabled; DisableControls does that.
            if (_currentRequestResponse != null && _currentRequestResponse.PdfFile != null &&
                _currentRequestResponse.PdfFile.Length > 100)
                speichernToolStripMenuItem.Enabled = true;

            try
            {
                if (openAsTemp)
                {
                    // The file name was cleaned above, so it cannot contain path separators.
                    var file = Path.GetTempPath() + "/" + input.FileName + ".pdf";
                    File.WriteAllBytes(file, _currentRequestResponse.PdfFile);
                    var proc = System.Diagnostics.Process.Start(file);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Dokument konnte nicht geöffnet werden : \r\n" + ex.Message + "\r\n" + input.FileName);
            }
        }

        /// <summary>
        /// Turns saving off again after it was enabled by SetCurrentResponse.
        /// </summary>
        public void DisableControls()
        {
            speichernToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Clears the content panel and switches to the wait cursor; callers pass true to
        /// ShowSpinner to restore the default cursor.
        /// </summary>
        private void RemovePanelControls()
        {
            foreach (Control contr in panel1.Controls)
                panel1.Controls.Remove(contr);
            ShowSpinner();
        }

        /// <summary>
        /// Builds a small JSON object with the user name and the lower-cased password and returns
        /// it as Base64 of its UTF-8 bytes; user "a" and password "XY" give the object with "a" and
        /// "xy".
        /// </summary>
        public string GetToken()
        {
            var token = " { \"userLogin\":\"" + core.gw_user + "\"," + "\"userPass\":\"" + core.gw_pwd.ToLower() + "\" }";
            var plainTextBytes = Encoding.UTF8.GetBytes(token);

            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Each Show method and menu handler repeats one pattern: clear the panel, create the form
        /// with TopLevel false so it can be hosted as a child control, add it, show it, and make
        /// the panel visible again.
        /// </summary>
        private void ShowB2C()
        {
            RemovePanelControls();

            panel1.Visible = false;

            var b2c = new request_b2c(this);
            b2c.TopLevel = false;
            b2c.AutoScroll = true;
            b2c.AutoSize = true;

            panel1.Controls.Add(b2c);

            b2c.Show();

            panel1.Visible = true;
        }

        /// <summary>
        /// Sends a GET request with browser-like headers, decompresses gzip or deflate
        /// automatically and returns the body bytes. On any error it shows a message and returns
        /// null.
        /// </summary>
        public byte[] GetPdfFromUrl(string url)
        {
            try
            {
                var webRequest = (HttpWebRequest) WebRequest.Create(url);
                webRequest.Method = "GET";
                webRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, "en-gb,en;q=0.5");
                webRequest.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip, deflate");
                // With automatic decompression the reader receives already decompressed bytes.
                webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                webRequest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:12.0) Gecko/20100101 Firefox/12.0";
                using (var responseReader = new BinaryReader(webRequest.GetResponse().GetResponseStream()))
                {
                    // Reads until the stream ends or 1,000,000 bytes are reached, whichever comes
                    // first.
                    var allBytes = responseReader.ReadBytes(1000000);
                    return allBytes;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Abrufen des PDF Dokumentes \r\n" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Shows the company form used when reselling is off.
        /// </summary>
        private void ShowB2B()
        {
            RemovePanelControls();

            panel1.Visible = false;

            var b2b = new request_b2b_kurz(this);
            b2b.TopLevel = false;
            b2b.AutoScroll = true;
            b2b.AutoSize = true;

            panel1.Controls.Add(b2b);

            b2b.Show();

            panel1.Visible = true;
        }


        /// <summary>
        /// Shows the company form used when a reselling project was found on load.
        /// </summary>
        private void ShowB2BReselling()
        {
            RemovePanelControls();

            panel1.Visible = false;

            var b2b = new request_b2b_kurz_reselling(this);
            b2b.TopLevel = false;
            b2b.AutoScroll = true;
            b2b.AutoSize = true;

            panel1.Controls.Add(b2b);

            b2b.Show();

            panel1.Visible = true;
        }

        /// <summary>
        /// Opens the compact-report form; like the others, it receives this window to call back
        /// into.
        /// </summary>
        private void kompaktauskunftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            panel1.Visible = false;

            RemovePanelControls();

            var ka = new kompaktauskunft(this);
            ka.TopLevel = false;
            ka.AutoScroll = true;
            ka.AutoSize = true;

            panel1.Controls.Add(ka);

            ka.Show();

            panel1.Visible = true;
        }

        /// <summary>
        /// If the panel does not already hold the person or company request form, it switches to
        /// the company form when a company name is given and to the person form otherwise, and then
        /// fills the fields of whatever form is at index 0.
        /// </summary>
        public void AppendDataCurrentForm(string name, string vorname, string firma, string strasse, string plz,
            string ort, string geb = "", string warenkorb = "0")
        {
            // Reading index 0 assumes the panel holds at least one control.
            if (!(panel1.Controls[0] is request_b2b_kurz) && !(panel1.Controls[0] is request_b2c))
            {
                if (firma.Length > 0) ShowB2B();
                else ShowB2C();
            }

            if (panel1.Controls[0] is kompaktauskunft)
            {
                var form = (kompaktauskunft) panel1.Controls[0];
                form.a_name.Text = firma;
                form.a_ort.Text = ort;
                form.a_plz.Text = plz;
                form.a_strasse.Text = strasse;
            }
            else if (panel1.Controls[0] is request_b2b_kurz)
            {
                // resetForm runs before the new values are written, so no field from an earlier
                // request remains.
                var form = (request_b2b_kurz) panel1.Controls[0];
                form.resetForm();
                form.a_geb.Text = geb;
                form.a_firma.Text = firma;
                form.a_vorname.Text = vorname;
                form.a_nachname.Text = name;
                form.a_strasse.Text = strasse;
                form.a_plz.Text = plz;
                form.a_ort.Text = ort;
                form.tb_card.Text = warenkorb;
            }
            else if (panel1.Controls[0] is vollauskunft)
            {
                var form = (vollauskunft) panel1.Controls[0];
                form.a_name.Text = firma;
                form.a_ort.Text = ort;
                form.a_plz.Text = plz;
                form.a_strasse.Text = strasse;
            }
            else if (panel1.Controls[0] is request_b2c)
            {
                var form = (request_b2c) panel1.Controls[0];
                form.resetForm();

                form.a_geb.Text = geb;
                form.a_vorname.Text = vorname;
                form.a_nachname.Text = name;
                form.a_strasse.Text = strasse;
                form.a_plz.Text = plz;
                form.a_ort.Text = ort;
                form.a_warenkorb.Text = warenkorb;
            }
        }

        /// <summary>
        /// Offers the cleaned file name with a PDF filter and writes the kept bytes; a write error
        /// is shown, not thrown.
        /// </summary>
        private void speichernToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var savefile = new SaveFileDialog();
            savefile.FileName = _currentRequestResponse.FileName;
            savefile.Filter = "PDF-Datei|*.pdf";
            if (DialogResult.OK == savefile.ShowDialog())
                try
                {
                    File.WriteAllBytes(savefile.FileName, _currentRequestResponse.PdfFile);
                }
                catch (Exception es)
                {
                    MessageBox.Show("Datei konnte nicht gespeichert werden" + "\r\n" + es.Message);
                }
        }

        /// <summary>
        /// Cursor.Current changes only the current cursor, which is a per-thread setting.
        /// </summary>
        public void ShowSpinner(bool remove = false)
        {
            if (!remove) Cursor.Current = Cursors.WaitCursor;
            else Cursor.Current = Cursors.Default;
        }

        private void vollauskunftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            panel1.Visible = false;

            RemovePanelControls();

            var vlk = new vollauskunft(this);
            vlk.TopLevel = false;
            vlk.AutoScroll = true;
            vlk.AutoSize = true;

            panel1.Controls.Add(vlk);

            vlk.Show();

            panel1.Visible = true;
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void privatpersonenToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ShowB2C();
        }

        private void firmenToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ShowB2B();
        }

        /// <summary>
        /// Shows a notice, opens the password page in the default browser with the login token as a
        /// query value, and exits, so the user has to log in again.
        /// </summary>
        private void passwortÄndernToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Die Anwendung wird nun geschlossen. Sie müssen sich, nachdem Sie ihr neues Passwort vergeben haben, mit diesen neu Anmelden.", "Passwortänderung", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The token comes from GetToken and is appended to the address unescaped.
            System.Diagnostics.Process.Start("https://gateway.draverex.de/index.php?pageID=2001&authToken=" + GetToken());
            Application.Exit();
        }

        private void gWGAuskunftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            panel1.Visible = false;

            RemovePanelControls();

            var gwg = new gwgAuskunft(this);
            gwg.TopLevel = false;
            gwg.AutoScroll = true;
            gwg.AutoSize = true;

            panel1.Controls.Add(gwg);

            gwg.Show();

            panel1.Visible = true;
        }

        private void kurzauskunftToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            panel1.Visible = false;

            RemovePanelControls();

            var gwg = new kurzauskunft(this);
            gwg.TopLevel = false;
            gwg.AutoScroll = true;
            gwg.AutoSize = true;

            panel1.Controls.Add(gwg);

            gwg.Show();

            panel1.Visible = true;
        }

        /// <summary>
        /// Shows the customer-search form, whose menu item is visible only when a database
        /// connection exists.
        /// </summary>
        private void KundensucheToolStripMenuItem_Click(object sender, EventArgs e)
        {
            panel1.Visible = false;
            RemovePanelControls();

            var search = new jtl_search(this);
            search.TopLevel = false;
            search.AutoScroll = true;
            search.AutoSize = true;

            panel1.Controls.Add(search);

            search.Show();

            panel1.Visible = true;
        }

        /// <summary>
        /// Unsetting first means a failed new attempt leaves the hotkey off.
        /// </summary>
        private void KoppelnToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            UnsetShortcut();
            CheckJtlWawiWindowsOpen();
        }

        /// <summary>
        /// Here the panel is cleared before it is hidden, the reverse of the other handlers; the
        /// outcome is the same.
        /// </summary>
        private void ConsumercheckToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemovePanelControls();
            panel1.Visible = false;

            var b2ccc = new request_b2c_consumer(this);
            b2ccc.TopLevel = false;
            b2ccc.AutoScroll = true;
            b2ccc.AutoSize = true;

            panel1.Controls.Add(b2ccc);

            b2ccc.Show();

            panel1.Visible = true;
        }

        /// <summary>
        /// Reached only through the menu item made visible when Reselling is true.
        /// </summary>
        private void FirmenToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            ShowB2BReselling();
        }
    }
}
