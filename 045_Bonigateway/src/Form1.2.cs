/*
 * Turns this window into a host for credit and company enquiry forms: the menu swaps enquiry forms
 * into panel1, and the result of a request is kept so it can be saved or opened as a PDF. Startup
 * in Form1_Load logs in, shows a data-protection notice, reads the available products and
 * projects, and shows or hides menu entries to match. A second path pairs the window with a
 * running JTL-Wawi window. It walks that window's child handles, registers Ctrl+B as a global
 * hotkey, and on each hotkey press reads the order screen's fields. It also looks up a birthday in
 * the database and fills the currently shown enquiry form. The shared state for that path lives in
 * JTLWAWI, JTLAuftragIndex, shortcut and dbConn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bonigateway._forms;
using BoniGateway.ws;
using Microsoft.Win32;

namespace Bonigateway {
    public class Form1 : Form {
        /// <summary>
        /// Standard Win32 message numbers, sent through SendMessage in WindowText to read another
        /// process's control text: first its length, then the text itself.
        /// </summary>
        private const int WM_GETTEXTLENGTH = 0x000E;
        private const int WM_GETTEXT = 0x000D;

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string lclassName, string windowTitle);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Overload used for WM_GETTEXT, where the window writes its text into the StringBuilder.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hwnd, Int32 wMsg, Int32 wparam, [Out()] System.Text.StringBuilder lparam);

        [DllImport("user32.dll", EntryPoint = "RegisterHotKey")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [DllImport("user32.dll", EntryPoint = "UnregisterHotKey")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// Instance used only for productList in Form1_Load. Login runs on the separate Core
        /// instance, and the login results are read from static members of BoniGateway.core.
        /// </summary>
        private readonly BoniGateway.core core = new BoniGateway.core();
        public List<string> products = new List<string>();
        /// <summary>
        /// Database name used in the birthday query. It is replaced by the second command-line
        /// argument when the constructor parses it.
        /// </summary>
        public string JTL_DB_NAME = "eazybusiness";
        public BoniGateway.core Core;
        public SaveFilePreview currentRequestResponse;
        /// <summary>
        /// Stays null unless a connection string came in on the command line. The birthday lookup
        /// and the Kundensuche menu entry both depend on it being set.
        /// </summary>
        public SqlDatabase dbConn;
        public spinner spinnerForm = new spinner();
        /// <summary>
        /// Position, among the JTL-Wawi top-level window's children, of the child whose first
        /// grandchild reads "&amp;Neuer Kunde...". It is set by findJTLINdex and read by
        /// getAnfrageDatenFromWawi.
        /// </summary>
        public int JTLAuftragIndex = 0;
        public bool JTLWAWI = false;
        public bool reselling = false;
        /// <summary>
        /// True while the Ctrl+B hotkey is registered. setShortcut and unsetShortcut both check it,
        /// so repeated calls do nothing.
        /// </summary>
        public bool shortcut = false;

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem dateiToolStripMenuItem;
        private ToolStripMenuItem beendenToolStripMenuItem;
        private ToolStripMenuItem auskunftsartToolStripMenuItem;
        private ToolStripMenuItem firmenToolStripMenuItem;
        private ToolStripMenuItem kompaktauskunftToolStripMenuItem;
        private ToolStripMenuItem vollauskunftToolStripMenuItem;
        private ToolStripMenuItem auskunftToolStripMenuItem;
        private ToolStripMenuItem speichernToolStripMenuItem;
        private Panel panel1;
        public ImageList imageList1;
        private ToolStripMenuItem koppelnToolStripMenuItem;
        private ToolStripMenuItem jTLWawiToolStripMenuItem;
        private ToolStripMenuItem bonitätsprüfungToolStripMenuItem;
        private ToolStripMenuItem privatpersonenToolStripMenuItem1;
        private ToolStripMenuItem firmenToolStripMenuItem1;
        private ToolStripMenuItem passwortÄndernToolStripMenuItem;
        private ToolStripMenuItem gWGAuskunftToolStripMenuItem;
        private ToolStripMenuItem kurzauskunftToolStripMenuItem;
        private ToolStripMenuItem koppelnToolStripMenuItem1;
        private ToolStripMenuItem kundensucheToolStripMenuItem;
        private ToolStripMenuItem consumercheckToolStripMenuItem;
        private ToolStripMenuItem firmenToolStripMenuItem2;

        //Modifiers:
        private enum KeyModifier {
            None = 0,
            Alt = 1,
            Control = 2,
            Shift = 4,
            WinKey = 8
        }

        /// <summary>
        /// args[0] is a Base64-encoded UTF-8 connection string and args[1] is the database name.
        /// Any failure is swallowed, such as invalid Base64 or a missing args[1]. With only one
        /// argument, dbConn is already created while JTL_DB_NAME keeps its default.
        /// </summary>
        public Form1(string[] args = null) {
            if (args != null && args.Length > 0) {
                try {
                    byte[] todecode_byte = Convert.FromBase64String(args[0]);
                    string decodedString = Encoding.UTF8.GetString(todecode_byte);
                    dbConn = new SqlDatabase(decodedString);
                    JTL_DB_NAME = args[1];
                }
                catch (Exception) { }
            }

            InitializeComponent();
        }

        /// <summary>
        /// Unregisters hotkey id 0 and clears the flag. It does nothing when no hotkey is
        /// registered.
        /// </summary>
        public void unsetShortcut() {
            if (shortcut) {
                shortcut = false;
                UnregisterHotKey(Handle, 0);
            }
        }
        private void Gateway_FormClosing(object sender, FormClosingEventArgs e) {
            // Unregister the hotkey.
            unsetShortcut();
        }

        /// <summary>
        /// Registers Ctrl+B under id 0 on this window's handle, so WndProc receives WM_HOTKEY. The
        /// FormClosing handler is attached each time the flag goes from false to true. The extra
        /// unsetShortcut calls that follow do nothing once the flag is false.
        /// </summary>
        public void setShortcut() {
            if (!shortcut) {
                // Register for closing event.
                FormClosing += new FormClosingEventHandler(Gateway_FormClosing);

                // Register the hotkey.
                int id = 0;
                RegisterHotKey(Handle, id,
                    (int)KeyModifier.Control, Keys.B.GetHashCode());
                shortcut = true;
                MessageBox.Show("Shortcut = STRG+B");
            }
        }

        /// <summary>
        /// Returns the index-th child of class "Edit" under hWndParent, counting from 1, while
        /// index 0 returns the parent itself. Example: index 2 steps through the Edit children with
        /// FindWindowEx and stops at the second. With only one Edit child, the next call returns
        /// IntPtr.Zero, and that is what comes back.
        /// </summary>
        private static IntPtr FindWindowByIndex(IntPtr hWndParent, int index) {
            if (index == 0) {
                return hWndParent;
            }

            // iterate through windows of this handle,
            // looking for one that matches our position
            var count = 0;
            var hWnd = IntPtr.Zero;
            do {
                // get next window
                hWnd = FindWindowEx(hWndParent, hWnd, "Edit", null);
                if (hWnd != IntPtr.Zero) {
                    count++;
                }
            } while (count < index && hWnd != IntPtr.Zero);

            return hWnd;
        }

        /// <summary>
        /// Reads another window's text in two messages. For a length of 5, the buffer is sized 6 to
        /// make room for the terminating null. An empty or null handle gives "".
        /// </summary>
        public string WindowText(IntPtr window_hwnd) {
            if (window_hwnd == IntPtr.Zero)
                return "";

            var result = (int)SendMessage(window_hwnd, WM_GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero);
            if (result == 0)
                return "";

            result++;
            var buffer = new StringBuilder(result);
            SendMessage(window_hwnd, WM_GETTEXT, result, buffer);

            return buffer.ToString();
        }
        /// <summary>
        /// Searches the JTL-Wawi top-level window (up to 100 children, each with up to 1000
        /// grandchildren) for a child whose first grandchild's text is "&amp;Neuer Kunde...". Each
        /// child is tried inside its own try, so a child that fails is skipped. If several children
        /// match, the last one sets JTLAuftragIndex. A match also enables pairing and registers the
        /// hotkey. Returns whether a match was found and tells the user when none was.
        /// </summary>
        public bool findJTLINdex() {
            bool found = false;
            try {
                // FindWindow returns IntPtr.Zero when no window of class "JTL-Wawi" exists, so a
                // positive value means the program is running.
                if ((int)FindWindow("JTL-Wawi", null) > 0) {
                    IntPtr hWnd = FindWindow("JTL-Wawi", null);
                    var wawi = System.Diagnostics.Process.GetProcessesByName("JTL-Wawi");
                    var wawiHandles = GetAllChildrenWindowHandles(hWnd, 100);
                    for (int i = 0; i <= wawiHandles.Count; i++) {
                        try {
                            var wawiHandles_child = GetAllChildrenWindowHandles(wawiHandles[i], 1000);
                            if (WindowText(wawiHandles_child[0]) == "&Neuer Kunde...") {
                                JTLWAWI = true;
                                found = true;
                                JTLAuftragIndex = i;
                                setShortcut();
                            }
                        }
                        catch (Exception) {
                        }
                    }
                    if (!found) {
                        MessageBox.Show("Sofortauftrag ist nicht geöffnet, konnte Daten nicht abrufen");
                    }
                }
                else {
                    MessageBox.Show("JTL-Wawi ist nicht gestartet");
                }
            }
            catch {
            }
            return found;
        }
        /// <summary>
        /// Called from the hotkey. It first reruns findJTLINdex, because the order window may have
        /// moved since the last pairing. It then reads fixed grandchild positions of the matched
        /// child and passes them to appendDataCurrentForm. Any exception stops the whole read
        /// without a message.
        /// </summary>
        private void getAnfrageDatenFromWawi() {
            try {
                findJTLINdex();
                IntPtr hWnd = FindWindow("JTL-Wawi", null);
                var wawi = System.Diagnostics.Process.GetProcessesByName("JTL-Wawi");
                var wawiHandles = GetAllChildrenWindowHandles(hWnd, 100);
                var wawiHandles_child = GetAllChildrenWindowHandles(wawiHandles[JTLAuftragIndex], 1000);
                if (WindowText(wawiHandles_child[0]) == "&Neuer Kunde...") {
                    var kdnr = WindowText(wawiHandles_child[79]);
                    var kd = "0";
                    try {
                        // Keeps the part before the first dot. For example, "123.45" becomes
                        // "123", and text without a dot is kept whole.
                        kd = kdnr.Split('.')[0];
                    }
                    catch {
                    }
                    var geb = "";
                    var customer = WindowText(wawiHandles_child[5]);
                    if (customer.Length > 0 && dbConn != null) {
                        // The database name is wrapped in brackets with "]" doubled, and the
                        // customer number is quoted with "'" doubled, before both go into the SQL
                        // text. A customer with no stored birthday yields '00.00.0000' from
                        // ISNULL.
                        var pre_geb = @"use [" + JTL_DB_NAME.Replace("]", "]]") + "];";
                        pre_geb += "select ISNULL(cGeburtstag,'00.00.0000') as geb from dbo.tkunde where cKundenNr = '" + customer.Replace("'", "''") + "'";
                        var ds_kd = dbConn.getSQLResults(pre_geb, false);
                        if (ds_kd.Rows.Count > 0) {
                            geb = ds_kd.Rows[0]["geb"].ToString();
                        }
                    }
                    appendDataCurrentForm(WindowText(wawiHandles_child[12])/*nachname*/,
                        WindowText(wawiHandles_child[11]) /*vorname*/,
                        WindowText(wawiHandles_child[9]) /*firma*/,
                        WindowText(wawiHandles_child[7]) == "Herr" ? 0 : 1,
                        WindowText(wawiHandles_child[13]) /*strasse*/,
                        WindowText(wawiHandles_child[15]) /*plz*/,
                        WindowText(wawiHandles_child[17]) /*ort*/,
                        geb /*geb*/,
                        kd /*warenkorb*/);
                    // Restores and activates this window so the filled form is in front of
                    // JTL-Wawi.
                    WindowState = FormWindowState.Normal;
                    Focus();
                    BringToFront();
                    Activate();
                }
                else {
                    MessageBox.Show("Daten konnten nicht ausgelesen werden. Sofort Auftrag nicht geöffnet? Mehrere Wawi instanzen Offen?");
                }
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// Lists the direct children of hParent. Each call to FindWindowEx passes the previous
        /// handle as childAfter, so it continues after that handle. Enumeration stops at the first
        /// IntPtr.Zero or after maxCount handles, whichever comes first.
        /// </summary>
        private static List<IntPtr> GetAllChildrenWindowHandles(IntPtr hParent, int maxCount) {
            var result = new List<IntPtr>();
            var childHandle = IntPtr.Zero;
            var currentHandle = IntPtr.Zero;
            for (var i = 0; i < maxCount; i++) {
                currentHandle = FindWindowEx(hParent, childHandle, null, null);
                if (currentHandle == IntPtr.Zero) break;
                result.Add(currentHandle);
                childHandle = currentHandle;
            }
            return result;
        }
        /// <summary>
        /// The base handler runs first. After that, any WM_HOTKEY message brings the window
        /// forward, but it only triggers a data read while pairing is active and the hotkey flag is
        /// set.
        /// </summary>
        protected override void WndProc(ref Message m) {
            base.WndProc(ref m);
            const int WM_HOTKEY = 0x0312;
            //Check hotkey
            if (m.Msg == WM_HOTKEY) {
                // For WM_HOTKEY, the high word of LParam holds the virtual key and the low word
                // holds the modifiers. WParam holds the id given to RegisterHotKey.
                var key = ((int)m.LParam >> 16) & 0xFFFF;
                var modifier = (int)m.LParam & 0xFFFF;
                var id = m.WParam.ToInt32();
                //Bring form on top and get data from current wawi form	
                BringToFront();
                if (JTLWAWI && shortcut) {
                    getAnfrageDatenFromWawi();
                }
            }
        }
        /// <summary>
        /// Looks under HKLM's Uninstall key for a subkey whose DisplayName is exactly "JTL-Wawi".
        /// Any exception ends the whole search with false.
        /// </summary>
        public static bool getInstalledJTLWawi() {
            try {
                string uninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
                var localMachine = Registry.LocalMachine;
                var bitKey = localMachine.OpenSubKey(uninstallKey);
                if (bitKey != null) {
                    string[] subkeyNames = bitKey.GetSubKeyNames();
                    for (int i = 0; i < subkeyNames.Length; ++i) {
                        var key = bitKey.OpenSubKey(subkeyNames[i]);
                        if ((string)key.GetValue("DisplayName") == "JTL-Wawi") {
                            return true;
                        }
                    }
                }
            }
            catch (Exception) {
            }
            return false;
        }

        private void Form1_Load(object sender, EventArgs e) {
            // Hidden until showAlertInfoMessage confirms the notice.
            Visible = false;
            Core = new BoniGateway.core();
            Core.getLogin();
            // Login status is a static flag on BoniGateway.core, set through getLogin.
            if (!BoniGateway.core.gw_login) {
                Close();
            }
            var spl = core.productList();
            consumercheckToolStripMenuItem.Visible = false;
            // The Consumercheck entry is shown only if the product list contains that exact
            // product name.
            foreach (var p in spl) {
                if (p.Equals("VELVENEX-ConsumerCheck")) {
                    consumercheckToolStripMenuItem.Visible = true;
                }
            }
            // Round-trips the company name through UTF-8 bytes before appending it to the title
            // bar.
            var encodedBytes = Encoding.UTF8.GetBytes(BoniGateway.core.gw_firma);
            BoniGateway.core.gw_firma = Encoding.UTF8.GetString(encodedBytes);
            Text = Text + " " + BoniGateway.core.gw_firma;
            showAlertInfoMessage();

            //Panel
            var dashboard = new Bonigateway._forms.dashboard();
            // A Form can only be added to another control's collection when TopLevel is false, so
            // every embedded form here sets it before Controls.Add.
            dashboard.TopLevel = false;
            //check reselling 
            try {
                VOPservice svc = new VOPservice();
                var pro = svc.getProject(BoniGateway.core.gw_user, BoniGateway.core.gw_pwd, "1");
                foreach (var p in pro) {
                    // Reselling mode is chosen when any project has userprojectid "-1" and a
                    // description containing "Reselling". A failed service call leaves it false,
                    // so the normal Firmen entry is shown.
                    if (p.userprojectid.Equals("-1") && p.bezeichnung.Contains("Reselling")) {
                        reselling = true;
                    }
                }
            }
            catch (Exception) { }
            if (reselling) {
                firmenToolStripMenuItem1.Visible = false;
                firmenToolStripMenuItem2.Visible = true;
            }
            else {
                firmenToolStripMenuItem1.Visible = true;
                firmenToolStripMenuItem2.Visible = false;
            }
            panel1.Controls.Add(dashboard);
            dashboard.Show();
            //Load JTL Connector
            if (getInstalledJTLWawi()) {
                koppelnToolStripMenuItem.Visible = true;
                jTLWawiToolStripMenuItem.Visible = true;
                if (dbConn != null) {
                    kundensucheToolStripMenuItem.Visible = true;
                }
            }
        }

        /// <summary>
        /// OK makes the window visible, while Cancel or closing the dialog exits the application.
        /// </summary>
        public void showAlertInfoMessage() {
            DialogResult dialogResult = MessageBox.Show("Mit Erteilung von Informationen an den Vertragspartner wird dieser Verantwortlicher im Sinne der Verordnung (EU) 2016/679 (Datenschutz-Grundverordnung, nachfolgend DS-GVO genannt).\r\n" +
                     "Das Erheben, Verarbeiten oder Nutzen personenbezogener Daten bedarf grundsätzlich das berechtigte Interesse.\r\n" +
                     "Der Vertragspartner ist für die Zulässigkeit des jeweiligen Datenabrufs verantwortlich und stellt sicher, dass das berechtigte Interesse am Erhalt von Auskünften in jedem Einzelfall vorliegt.", "Wichtiger Hinweis", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            if (dialogResult != DialogResult.OK) {
                Application.Exit();
            }
            Visible = true;
        }

        public void setCurrentResponse(SaveFilePreview input, bool openAsTemp = false) {
            // Strips every character except ASCII letters and digits from the file name. For
            // example, "Müller GmbH.pdf" becomes "MllerGmbHpdf"; the ".pdf" extension is added
            // again when writing.
            var rgx = new Regex("[^a-zA-Z0-9]");
            input.fileName = rgx.Replace(input.fileName, "");
            currentRequestResponse = input;
            // Saving is enabled only for a PDF longer than 100 bytes. A smaller or missing file
            // leaves the menu entry as it was.
            if (currentRequestResponse != null && currentRequestResponse.pdfFile != null && currentRequestResponse.pdfFile.Length > 100) {
                speichernToolStripMenuItem.Enabled = true;
            }

            try {
                if (openAsTemp) {
                    // With openAsTemp, the PDF is written to the temp folder and opened with the
                    // default handler for .pdf files. Failures are reported together with the file
                    // name.
                    string filePath = System.IO.Path.GetTempPath() + "/" + input.fileName + ".pdf";
                    System.IO.File.WriteAllBytes(filePath, currentRequestResponse.pdfFile);
                    System.Diagnostics.Process.Start(filePath);
                }
            }
            catch (Exception e) {
                MessageBox.Show("Dokument konnte nicht geöffnet werden : \r\n" + e.Message + "\r\n" + input.fileName);
            }
        }

        public void DisableControls() {
            speichernToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Removes panel1's controls one at a time while enumerating the collection, then switches
        /// to the wait cursor.
        /// </summary>
        private void RemovePanelControls() {
            foreach (Control ctr in panel1.Controls) {
                panel1.Controls.Remove(ctr);
            }
            showSpinner();
        }
        /// <summary>
        /// Builds a JSON object with the user name and the lower-cased password and encodes it as
        /// Base64. For example, user "a" and password "B" encode ` { "userLogin":"a","userPass":"b"
        /// }`.
        /// </summary>
        public string getToken() {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(" { \"userLogin\":\"" + BoniGateway.core.gw_user + "\",\"userPass\":\"" + BoniGateway.core.gw_pwd.ToLower() + "\" }"));
        }
        /** EVENTS **/

        private void privatpersonenToolStripMenuItem_Click(object sender, EventArgs e) {
            showB2C();
        }
        /// <summary>
        /// Each show method hides panel1, adds one new embedded form, shows it and makes the panel
        /// visible again. appendDataCurrentForm relies on that form ending up at Controls[0].
        /// </summary>
        private void showB2C() {
            RemovePanelControls();
            panel1.Visible = false;
            request_b2c studForm = new request_b2c(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }
        /// <summary>
        /// Downloads with browser-like headers and gzip/deflate decompression. The body is read
        /// only up to 1,000,000 bytes, so a 2 MB file comes back cut off at that size. On error it
        /// shows a message and returns null.
        /// </summary>
        public byte[] getPDFFromUrl(string url) {
            try {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                var ENCODING = new System.Text.UTF8Encoding();
                req.Headers.Add(HttpRequestHeader.AcceptLanguage, "en-gb,en;q=0.5");
                req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                req.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:12.0) Gecko/20100101 Firefox/12.0";
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (System.IO.Stream stream = resp.GetResponseStream())
                using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream)) {
                    return br.ReadBytes(1000000);
                }
            }
            catch (Exception ex) {
                MessageBox.Show("Fehler beim Abrufen des PDF Dokumentes \r\n" + ex.Message);
            }
            return null;
        }

        private void kurzauskunftToolStripMenuItem_Click(object sender, EventArgs e) {
            showB2B();
        }
        private void showB2B() {
            RemovePanelControls();
            panel1.Visible = false;
            request_b2b_kurz studForm = new request_b2b_kurz(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }
        private void showB2BReselling() {
            RemovePanelControls();
            panel1.Visible = false;
            request_b2b_kurz_reselling studForm = new request_b2b_kurz_reselling(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }

        private void kompaktauskunftToolStripMenuItem_Click(object sender, EventArgs e) {
            panel1.Visible = false;
            RemovePanelControls();
            Bonigateway._forms.kompaktauskunft studForm = new Bonigateway._forms.kompaktauskunft(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }
        /// <summary>
        /// If the panel does not currently hold a B2B or B2C form, one is shown first: B2B when
        /// firma is non-empty, B2C otherwise. For example, firma "" with name "Meyer" opens
        /// request_b2c. The matching form is then reset, where it has resetForm, and filled.
        /// </summary>
        public void appendDataCurrentForm(string name, string vorname, string firma, int geschlecht, string strasse, string plz, string ort, string geb = "", string warenkorb = "0") {
            if (!(panel1.Controls[0] is request_b2b_kurz) && !(panel1.Controls[0] is request_b2c)) {
                //No Form matched , show Form
                if (firma.Length > 0) {
                    showB2B();
                }
                else {
                    showB2C();
                }
            }
            if ((panel1.Controls[0] is kompaktauskunft)) {
                kompaktauskunft tmp = (kompaktauskunft)panel1.Controls[0];
                tmp.a_name.Text = firma;
                tmp.a_ort.Text = ort;
                tmp.a_plz.Text = plz;
                tmp.a_strasse.Text = strasse;
            }
            else if ((panel1.Controls[0] is request_b2b_kurz)) {
                request_b2b_kurz tmp = (request_b2b_kurz)panel1.Controls[0];
                tmp.resetForm();
                tmp.a_geb.Text = geb;
                tmp.a_firma.Text = firma;
                tmp.a_vorname.Text = vorname;
                tmp.a_nachname.Text = name;
                tmp.a_strasse.Text = strasse;
                tmp.a_plz.Text = plz;
                tmp.a_ort.Text = ort;
                // The value passed as warenkorb goes into tb_card on the B2B form and into
                // a_warenkorb on the B2C form.
                tmp.tb_card.Text = warenkorb;
            }
            else if ((panel1.Controls[0] is vollauskunft)) {
                vollauskunft tmp = (vollauskunft)panel1.Controls[0];
                tmp.a_name.Text = firma;
                tmp.a_ort.Text = ort;
                tmp.a_plz.Text = plz;
                tmp.a_strasse.Text = strasse;
            }
            else if ((panel1.Controls[0] is request_b2c)) {
                request_b2c tmp = (request_b2c)panel1.Controls[0];
                tmp.resetForm();
                tmp.a_geb.Text = geb;
                tmp.a_geschlecht.SelectedIndex = geschlecht;
                tmp.a_vorname.Text = vorname;
                tmp.a_nachname.Text = name;
                tmp.a_strasse.Text = strasse;
                tmp.a_plz.Text = plz;
                tmp.a_ort.Text = ort;
                tmp.a_warenkorb.Text = warenkorb;
            }
        }
        /// <summary>
        /// Suggests the sanitized file name and writes the stored PDF bytes to the chosen path,
        /// reporting write errors in a message box.
        /// </summary>
        private void speichernToolStripMenuItem_Click(object sender, EventArgs e) {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = currentRequestResponse.fileName;
            saveFileDialog1.Filter = "PDF-Datei|*.pdf";
            DialogResult result = saveFileDialog1.ShowDialog();
            if (result == DialogResult.OK) {
                try {
                    System.IO.File.WriteAllBytes(saveFileDialog1.FileName, currentRequestResponse.pdfFile);
                }
                catch (Exception o) {
                    MessageBox.Show("Datei konnte nicht gespeichert werden\r\n" + o.Message);
                }
            }
        }
        /// <summary>
        /// Sets the wait cursor by default. Passing true restores the default cursor.
        /// </summary>
        public void showSpinner(bool remove = false) {
            if (!remove) {
                Cursor.Current = Cursors.WaitCursor;
            }
            else {
                Cursor.Current = Cursors.Default;
            }
        }

        private void vollauskunftToolStripMenuItem_Click(object sender, EventArgs e) {
            panel1.Visible = false;
            RemovePanelControls();
            Bonigateway._forms.vollauskunft studForm = new Bonigateway._forms.vollauskunft(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e) {
            Close();
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e) {
            showSpinner(true);
        }

        private void addToolStripMenuItem_Click(object sender, EventArgs e) {
            showSpinner();
        }

        private void jTLWawiToolStripMenuItem_Click(object sender, EventArgs e) {
        }

        private void privatpersonenToolStripMenuItem1_Click(object sender, EventArgs e) {
            showB2C();
        }

        private void firmenToolStripMenuItem1_Click(object sender, EventArgs e) {
            showB2B();
        }

        /// <summary>
        /// Opens the portal's password page with the Base64 token from getToken in the query
        /// string, then exits, because the user must log in again with the new password.
        /// </summary>
        private void passwortÄndernToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show("Die Anwendung wird nun geschlossen. Sie müssen sich, nachdem Sie ihr neues Passwort vergeben haben, mit diesen neu Anmelden.", "Passwortänderung", MessageBoxButtons.OK, MessageBoxIcon.Information);
            System.Diagnostics.Process.Start(
                "https://portal.example/index.php?pageID=2001&authToken=" + getToken()
    );
            Application.Exit();
        }

        private void gWGAuskunftToolStripMenuItem_Click(object sender, EventArgs e) {

            panel1.Visible = false;
            RemovePanelControls();
            Bonigateway._forms.gwgAuskunft studForm = new Bonigateway._forms.gwgAuskunft(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }

        private void kurzauskunftToolStripMenuItem_Click_1(object sender, EventArgs e) {
            panel1.Visible = false;
            RemovePanelControls();
            Bonigateway._forms.kurzauskunft studForm = new Bonigateway._forms.kurzauskunft(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }

        private void KundensucheToolStripMenuItem_Click(object sender, EventArgs e) {
            panel1.Visible = false;
            RemovePanelControls();
            jtl_search studForm = new jtl_search(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }

        /// <summary>
        /// Unregisters first so that findJTLINdex can register the hotkey again when it finds the
        /// order window.
        /// </summary>
        private void KoppelnToolStripMenuItem1_Click(object sender, EventArgs e) {
            unsetShortcut();
            findJTLINdex();
        }

        private void ConsumercheckToolStripMenuItem_Click(object sender, EventArgs e) {
            RemovePanelControls();
            panel1.Visible = false;
            request_b2c_consumer studForm = new request_b2c_consumer(this);
            studForm.TopLevel = false;
            studForm.AutoScroll = true;
            studForm.AutoSize = true;
            panel1.Controls.Add(studForm);
            studForm.Show();
            panel1.Visible = true;
        }

        private void FirmenToolStripMenuItem2_Click(object sender, EventArgs e) {
            showB2BReselling();
        }

        /// <summary>
        /// Disposes the designer container, which owns imageList1, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Firmen entries, the Warenwirtschaft and JTL-Wawi menus and
        /// Kundensuche start hidden, and Speichern starts disabled. Form1_Load, setCurrentResponse
        /// and DisableControls change these states at run time.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            menuStrip1 = new MenuStrip();
            dateiToolStripMenuItem = new ToolStripMenuItem();
            passwortÄndernToolStripMenuItem = new ToolStripMenuItem();
            beendenToolStripMenuItem = new ToolStripMenuItem();
            auskunftsartToolStripMenuItem = new ToolStripMenuItem();
            bonitätsprüfungToolStripMenuItem = new ToolStripMenuItem();
            privatpersonenToolStripMenuItem1 = new ToolStripMenuItem();
            firmenToolStripMenuItem1 = new ToolStripMenuItem();
            consumercheckToolStripMenuItem = new ToolStripMenuItem();
            firmenToolStripMenuItem2 = new ToolStripMenuItem();
            firmenToolStripMenuItem = new ToolStripMenuItem();
            kompaktauskunftToolStripMenuItem = new ToolStripMenuItem();
            vollauskunftToolStripMenuItem = new ToolStripMenuItem();
            kurzauskunftToolStripMenuItem = new ToolStripMenuItem();
            gWGAuskunftToolStripMenuItem = new ToolStripMenuItem();
            auskunftToolStripMenuItem = new ToolStripMenuItem();
            speichernToolStripMenuItem = new ToolStripMenuItem();
            koppelnToolStripMenuItem = new ToolStripMenuItem();
            jTLWawiToolStripMenuItem = new ToolStripMenuItem();
            koppelnToolStripMenuItem1 = new ToolStripMenuItem();
            kundensucheToolStripMenuItem = new ToolStripMenuItem();
            panel1 = new Panel();
            imageList1 = new ImageList(components);
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // menuStrip1
            menuStrip1.BackColor = Color.White;
            menuStrip1.Items.AddRange(new ToolStripItem[] {
                dateiToolStripMenuItem,
                auskunftsartToolStripMenuItem,
                auskunftToolStripMenuItem,
                koppelnToolStripMenuItem});
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(786, 24);
            menuStrip1.TabIndex = 0;
            menuStrip1.Text = "menuStrip1";
            // dateiToolStripMenuItem
            dateiToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                passwortÄndernToolStripMenuItem,
                beendenToolStripMenuItem});
            dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            dateiToolStripMenuItem.Size = new Size(46, 20);
            dateiToolStripMenuItem.Text = "Datei";
            // passwortÄndernToolStripMenuItem
            passwortÄndernToolStripMenuItem.Name = "passwortÄndernToolStripMenuItem";
            passwortÄndernToolStripMenuItem.Size = new Size(161, 22);
            passwortÄndernToolStripMenuItem.Text = "Passwort ändern";
            passwortÄndernToolStripMenuItem.Click += new EventHandler(passwortÄndernToolStripMenuItem_Click);
            // beendenToolStripMenuItem
            beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            beendenToolStripMenuItem.Size = new Size(161, 22);
            beendenToolStripMenuItem.Text = "Beenden";
            beendenToolStripMenuItem.Click += new EventHandler(beendenToolStripMenuItem_Click);
            // auskunftsartToolStripMenuItem
            auskunftsartToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                bonitätsprüfungToolStripMenuItem,
                firmenToolStripMenuItem});
            auskunftsartToolStripMenuItem.Name = "auskunftsartToolStripMenuItem";
            auskunftsartToolStripMenuItem.Size = new Size(86, 20);
            auskunftsartToolStripMenuItem.Text = "Auskunftsart";
            // bonitätsprüfungToolStripMenuItem
            bonitätsprüfungToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                privatpersonenToolStripMenuItem1,
                firmenToolStripMenuItem1,
                consumercheckToolStripMenuItem,
                firmenToolStripMenuItem2});
            bonitätsprüfungToolStripMenuItem.Name = "bonitätsprüfungToolStripMenuItem";
            bonitätsprüfungToolStripMenuItem.Size = new Size(180, 22);
            bonitätsprüfungToolStripMenuItem.Text = "Bonitätsprüfung";
            // privatpersonenToolStripMenuItem1
            privatpersonenToolStripMenuItem1.Name = "privatpersonenToolStripMenuItem1";
            privatpersonenToolStripMenuItem1.Size = new Size(160, 22);
            privatpersonenToolStripMenuItem1.Text = "Privatpersonen";
            privatpersonenToolStripMenuItem1.Click += new EventHandler(privatpersonenToolStripMenuItem1_Click);
            // firmenToolStripMenuItem1
            firmenToolStripMenuItem1.Name = "firmenToolStripMenuItem1";
            firmenToolStripMenuItem1.Size = new Size(160, 22);
            firmenToolStripMenuItem1.Text = "Firmen";
            firmenToolStripMenuItem1.Visible = false;
            firmenToolStripMenuItem1.Click += new EventHandler(firmenToolStripMenuItem1_Click);
            // consumercheckToolStripMenuItem
            consumercheckToolStripMenuItem.Name = "consumercheckToolStripMenuItem";
            consumercheckToolStripMenuItem.Size = new Size(160, 22);
            consumercheckToolStripMenuItem.Text = "Consumercheck";
            consumercheckToolStripMenuItem.Click += new EventHandler(ConsumercheckToolStripMenuItem_Click);
            // firmenToolStripMenuItem2
            firmenToolStripMenuItem2.Name = "firmenToolStripMenuItem2";
            firmenToolStripMenuItem2.Size = new Size(160, 22);
            firmenToolStripMenuItem2.Text = "Firmen";
            firmenToolStripMenuItem2.Visible = false;
            firmenToolStripMenuItem2.Click += new EventHandler(FirmenToolStripMenuItem2_Click);
            // firmenToolStripMenuItem
            firmenToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                kompaktauskunftToolStripMenuItem,
                vollauskunftToolStripMenuItem,
                kurzauskunftToolStripMenuItem,
                gWGAuskunftToolStripMenuItem});
            firmenToolStripMenuItem.Name = "firmenToolStripMenuItem";
            firmenToolStripMenuItem.Size = new Size(180, 22);
            firmenToolStripMenuItem.Text = "Auskunft";
            // kompaktauskunftToolStripMenuItem
            kompaktauskunftToolStripMenuItem.Name = "kompaktauskunftToolStripMenuItem";
            kompaktauskunftToolStripMenuItem.Size = new Size(180, 22);
            kompaktauskunftToolStripMenuItem.Text = "Kompaktauskunft";
            kompaktauskunftToolStripMenuItem.Click += new EventHandler(kompaktauskunftToolStripMenuItem_Click);
            // vollauskunftToolStripMenuItem
            vollauskunftToolStripMenuItem.Name = "vollauskunftToolStripMenuItem";
            vollauskunftToolStripMenuItem.Size = new Size(180, 22);
            vollauskunftToolStripMenuItem.Text = "Vollauskunft";
            vollauskunftToolStripMenuItem.Click += new EventHandler(vollauskunftToolStripMenuItem_Click);
            // kurzauskunftToolStripMenuItem
            kurzauskunftToolStripMenuItem.Name = "kurzauskunftToolStripMenuItem";
            kurzauskunftToolStripMenuItem.Size = new Size(180, 22);
            kurzauskunftToolStripMenuItem.Text = "Kurzauskunft";
            kurzauskunftToolStripMenuItem.Click += new EventHandler(kurzauskunftToolStripMenuItem_Click_1);
            // gWGAuskunftToolStripMenuItem
            gWGAuskunftToolStripMenuItem.Name = "gWGAuskunftToolStripMenuItem";
            gWGAuskunftToolStripMenuItem.Size = new Size(180, 22);
            gWGAuskunftToolStripMenuItem.Text = "GWG-Auskunft";
            gWGAuskunftToolStripMenuItem.Click += new EventHandler(gWGAuskunftToolStripMenuItem_Click);
            // auskunftToolStripMenuItem
            auskunftToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                speichernToolStripMenuItem});
            auskunftToolStripMenuItem.Name = "auskunftToolStripMenuItem";
            auskunftToolStripMenuItem.Size = new Size(67, 20);
            auskunftToolStripMenuItem.Text = "Auskunft";
            // speichernToolStripMenuItem
            speichernToolStripMenuItem.Enabled = false;
            speichernToolStripMenuItem.Name = "speichernToolStripMenuItem";
            speichernToolStripMenuItem.Size = new Size(126, 22);
            speichernToolStripMenuItem.Text = "Speichern";
            speichernToolStripMenuItem.Click += new EventHandler(speichernToolStripMenuItem_Click);
            // koppelnToolStripMenuItem
            koppelnToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                jTLWawiToolStripMenuItem});
            koppelnToolStripMenuItem.Name = "koppelnToolStripMenuItem";
            koppelnToolStripMenuItem.Size = new Size(105, 20);
            koppelnToolStripMenuItem.Text = "Warenwirtschaft";
            koppelnToolStripMenuItem.Visible = false;
            // jTLWawiToolStripMenuItem
            jTLWawiToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                koppelnToolStripMenuItem1,
                kundensucheToolStripMenuItem});
            jTLWawiToolStripMenuItem.Name = "jTLWawiToolStripMenuItem";
            jTLWawiToolStripMenuItem.Size = new Size(125, 22);
            jTLWawiToolStripMenuItem.Text = "JTL-Wawi";
            jTLWawiToolStripMenuItem.Visible = false;
            jTLWawiToolStripMenuItem.Click += new EventHandler(jTLWawiToolStripMenuItem_Click);
            // koppelnToolStripMenuItem1
            koppelnToolStripMenuItem1.Name = "koppelnToolStripMenuItem1";
            koppelnToolStripMenuItem1.Size = new Size(146, 22);
            koppelnToolStripMenuItem1.Text = "Koppeln";
            koppelnToolStripMenuItem1.Click += new EventHandler(KoppelnToolStripMenuItem1_Click);
            // kundensucheToolStripMenuItem
            kundensucheToolStripMenuItem.Name = "kundensucheToolStripMenuItem";
            kundensucheToolStripMenuItem.Size = new Size(146, 22);
            kundensucheToolStripMenuItem.Text = "Kundensuche";
            kundensucheToolStripMenuItem.Visible = false;
            kundensucheToolStripMenuItem.Click += new EventHandler(KundensucheToolStripMenuItem_Click);
            // panel1
            panel1.BackColor = Color.White;
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 24);
            panel1.Name = "panel1";
            panel1.Size = new Size(786, 502);
            panel1.TabIndex = 1;
            // imageList1
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "gruen.PNG");
            imageList1.Images.SetKeyName(1, "rot.png");
            imageList1.Images.SetKeyName(2, "schufa.png");
            // Form1
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(786, 526);
            Controls.Add(panel1);
            Controls.Add(menuStrip1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = menuStrip1;
            MaximizeBox = false;
            Name = "Form1";
            Text = "VELVENEX-BoniGateway  - ";
            Load += new EventHandler(Form1_Load);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
