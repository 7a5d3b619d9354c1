/*
 * A tray ticker for bank accounts. At startup it logs the user in, loads the user's online
 * accounts from a per-user database and shows the selected ones with their balances in a grid.
 * Selecting a row switches to a taller details layout listing that account's pending and most
 * recent booked transactions. A one-second timer starts a fetch through the network client once
 * mNextAbruf is reached, and a successful send reloads and redraws the accounts. Three toolbar
 * pictures switch between the overview, account-selection and options panels. The selection,
 * interval and fade option persist in application settings, with the selection stored per user as
 * "UserID:ID:ID:".
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO.Compression;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Option;

namespace NorbeDex
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Password passed with mUserDb whenever FillKonten or zeigeUms opens a database
        /// connection.
        /// </summary>
        static readonly string DB_PWD = Mibelix.Banco.Db.Connection.DBPasswort;

        //Farben
        Color MenuColor;
        /// <summary>
        /// MenuColor and this field are fixed grays set in the constructor: this one marks the
        /// active toolbar tab and its label, and MenuColor marks the others and the details popup.
        /// </summary>
        Color MenuColorSel;
        /// <summary>
        /// Alternating row backgrounds, read as Win32 color values from the shared options: even
        /// row indexes get GridColor1 and odd ones get GridColor2.
        /// </summary>
        Color GridColor1;
        Color GridColor2;
        /// <summary>
        /// Selection back color for account rows. GridSelForeColor is the selection text color for
        /// balances that are not negative; negative balances stay red even when selected.
        /// </summary>
        Color GridSelColor1;
        Color GridSelForeColor;

        //Forms
        frmDetails mFrmDetails = new frmDetails();

        //Klassen

        Mibelix.Banco.NetClient.clsKonten mKonten = new Mibelix.Banco.NetClient.clsKonten();
        /// <summary>
        /// Registered in the constructor as an application message filter. Its MouseBoundsChanged
        /// event calls mouseBounds_MouseBoundsChanged, which shows or hides amounts depending on
        /// MouseInBounds.
        /// </summary>
        MouseBounds mouseBounds;

        //Variabeln
        System.DateTime mEmptyDate = new DateTime(2000, 1, 1);
        /// <summary>
        /// Newest balance fetch time among the loaded accounts, or the current time after a
        /// successful send. A value equal to mEmptyDate means no fetch is known yet.
        /// </summary>
        System.DateTime mLetzterAbruf = new DateTime(2000, 1, 1);
        /// <summary>
        /// Time at which timerAbruf_Tick starts the next fetch. It is mEmptyDate while automatic
        /// fetching is off and is shown as "---" in the account popup.
        /// </summary>
        System.DateTime mNextAbruf = new DateTime(2000, 1, 1);
        /// <summary>
        /// Set by ReadSettings; timer ticks start a fetch only while this is true.
        /// </summary>
        bool mAutoAbruf = false;
        /// <summary>
        /// True while the form uses its taller details layout with the transaction list. It is
        /// saved as ShowDetails on close and restored in Load.
        /// </summary>
        bool mDetails = false;
        /// <summary>
        /// True while timerResize animates the height. Resize layout and the showing or hiding of
        /// amounts are skipped during that time.
        /// </summary>
        bool mResize = false;
        /// <summary>
        /// Set while zeigeKonten rebuilds the grid, so selection changes caused by clearing and
        /// adding rows do not switch to details.
        /// </summary>
        bool mKontenFill = false;
        /// <summary>
        /// Filled by LoginUser. Its decimal text is the prefix that identifies this user's entry in
        /// the stored account selections.
        /// </summary>
        int mUserID = 0;
        /// <summary>
        /// Fetch interval in minutes. It is read from settings and clamped in ReadSettings, and it
        /// is used both for scheduling and after each fetch.
        /// </summary>
        int mAbrufZeit = 30;
        bool mFadeText = true;
        /// <summary>
        /// Index of the shown tab: 0 is the overview, 1 the account selection and 2 the options, as
        /// dispatched by zeigeTab.
        /// </summary>
        int mTabIndex = 0;

        int mNewHeight = 0; //neue Höhe während ResizeDetails = true
        /// <summary>
        /// Restored from settings in Load, with 300 as the fallback when the stored value is below
        /// 200 or above MaximumSize.Height.
        /// </summary>
        int mHeightKonten = 260; //Höhe bei Details = False
        int mHeightDetails = 400;//Höhe bei Details = true

        string mUserName = "";
        /// <summary>
        /// Selected account IDs in the form ":3:7:", with a leading and a trailing colon, so
        /// KontoVisible can match ":" + id + ":" without 3 also matching 13. An empty string means
        /// nothing is selected.
        /// </summary>
        string mKontoAuswahl = "";
        /// <summary>
        /// Full path of the log file. It stays empty when no log path is configured, and DoLog and
        /// StartLog then write nothing.
        /// </summary>
        string gsPathLog = "";
        /// <summary>
        /// Database location returned by the login and used for every database connection in this
        /// form.
        /// </summary>
        string mUserDb = "";

        /// <summary>
        /// SaveOptionen returns at once while this is set, so writing setting values into the
        /// controls does not save them back and re-enter ReadSettings.
        /// </summary>
        bool mbOptShow = false; //true, solange die Optionen in die Controls geladen werden

        /// <summary>
        /// Sets up the mouse filter, the log file and the colors, then shows the notice dialog. If
        /// the dialog returns false, the form closes and the application is told to exit.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            mouseBounds = new MouseBounds(this);
            mouseBounds.MouseBoundsChanged += mouseBounds_MouseBoundsChanged;
            // As an IMessageFilter the object sees window messages before they are dispatched to
            // the form's controls.
            Application.AddMessageFilter(mouseBounds);

            // A missing log path only shows a warning, and logging stays off. Otherwise
            // "Ticker.log" is appended directly, so the setting must end with a path separator.
            gsPathLog = MibelixOption.GetSetting(MibelixOption.mibelixSettings.LogPath);
            if (string.IsNullOrEmpty(gsPathLog))
                MessageBox.Show("Pfad für Ticker-Log ungültig");
            else
                gsPathLog += "Ticker.log";
            // StartLog opens the file without append, so each start begins a fresh log.
            StartLog("Ticker gestartet");
            DoLog("Version = " + Application.ProductVersion.ToString());

            // The shared options store colors as Win32 integers, which ColorTranslator.FromWin32
            // turns into Color values.
            this.BackColor = ColorTranslator.FromWin32(MibelixOption.GetLong(MibelixOption.mibelixSettings.netFormColor));
            MenuColor = Color.FromArgb(206, 206, 206);
            MenuColorSel = Color.FromArgb(160, 160, 160);
            GridColor1 = ColorTranslator.FromWin32(MibelixOption.GetLong(MibelixOption.mibelixSettings.netGridColor1));
            GridColor2 = ColorTranslator.FromWin32(MibelixOption.GetLong(MibelixOption.mibelixSettings.netGridColor2));
            GridSelColor1 = ColorTranslator.FromWin32(MibelixOption.GetLong(MibelixOption.mibelixSettings.netGridSelColor1));
            GridSelForeColor = ColorTranslator.FromWin32(MibelixOption.GetLong(MibelixOption.mibelixSettings.netGridSelForeColor));

            // The grids and the account panel take the form's configured color so their
            // backgrounds match the window.
            grdKonten.BackgroundColor = this.BackColor;
            grdUms.BackgroundColor = this.BackColor;
            panelKonten.BackColor = this.BackColor;

            // zeigeHinweis returns false when the user does not accept the notice; startup is then
            // aborted from inside the constructor.
            if (!zeigeHinweis())
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                Application.Exit();
            }
        }
        /// <summary>
        /// Places the three tab panels under the toolbar, restores the layout state from settings
        /// and runs DoInit. The grid's SelectionChanged handler is attached only after DoInit
        /// succeeds, so selection changes while DoInit fills the grid do not open details.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            DoLog("frmMain_Load");
            panelTabUebersicht.Left = 0;
            panelTabUebersicht.Top = panelToolbar.Height;
            panelTabKonten.Left = 0;
            panelTabKonten.Top = panelToolbar.Height;
            panelTabOptionen.Left = 0;
            panelTabOptionen.Top = panelToolbar.Height;

            // Index 0 of imageListRefresh is the plain refresh icon, and index 1 is the hover
            // icon.
            picAktualisiere.Image = imageListRefresh.Images[0];

            mDetails = Properties.Settings.Default.ShowDetails;

            try
            {
                // An invalid stored splitter distance makes the setter throw. The exception is
                // swallowed and the designer value of 138 stays.
                splitMain.SplitterDistance = Properties.Settings.Default.SplitPos;
            }
            catch { }

            mHeightKonten = Properties.Settings.Default.HeightKonten;
            mHeightDetails = Properties.Settings.Default.HeightDetails;
            // Out-of-range stored heights fall back to defaults. With MaximumSize.Height 600, a
            // stored compact height of 150 becomes 300 and a stored details height of 700 becomes
            // 400.
            if (mHeightKonten < 200 | mHeightKonten > this.MaximumSize.Height) mHeightKonten = 300;
            if (mHeightDetails < 300 | mHeightDetails > this.MaximumSize.Height) mHeightDetails = 400;


            //Größe und Position des Forms anpassen
            if (Properties.Settings.Default.FormSize.Width > 100)
            {
                // A stored width over 100 means a size was saved before. Otherwise the form starts
                // at 260x200 in the bottom-right corner of the working area.
                Size = Properties.Settings.Default.FormSize;
                Location = Properties.Settings.Default.FormPos;
                // Only the right and bottom edges are checked. For example, with a working area
                // 1920 wide, a 300-wide form stored at X 1800 is moved to X 1620.
                if (Location.X > Screen.FromControl(this).WorkingArea.Width - Size.Width)
                {
                    this.Left = Screen.FromControl(this).WorkingArea.Width - this.Width;
                }
                if (Location.Y > (Screen.FromControl(this).WorkingArea.Height - Size.Height)) this.Top = Screen.FromControl(this).WorkingArea.Height - this.Height;
            }
            else
            {
                Size = new System.Drawing.Size(260, 200);
                this.Left = Screen.FromControl(this).WorkingArea.Width - this.Width;
                this.Top = Screen.FromControl(this).WorkingArea.Height - this.Height;
            }
            // DoInit closes the form itself when login fails or no account qualifies, so Show and
            // the counter call run only after a successful start.
            if (DoInit())
            {
                grdKonten.SelectionChanged += new EventHandler(grdKonten_SelectionChanged);
                Show();
                clsCounter.AddFuncCount(clsCounter.BC_TIC);
            }
        }
        /// <summary>
        /// Ignored while zeigeKonten refills the grid. Selecting a row switches to details on first
        /// use (DoResize animates the height) and loads that account's transactions. An empty
        /// selection only clears mDetails and does not resize.
        /// </summary>
        private void grdKonten_SelectionChanged(object sender, EventArgs e)
        {
            if (!mKontenFill)
            {
                if (grdKonten.SelectedRows.Count > 0)
                {
                    if (!mDetails)
                    {
                        mDetails = true;
                        DoResize();
                    }
                    // Each row's Tag holds the KontoDaten it was built from, as set in
                    // zeigeKonten.
                    KontoDaten Konto = (KontoDaten)grdKonten.SelectedRows[0].Tag;
                    if (Konto != null) zeigeUms(Konto.KontoID);
                }
                else mDetails = false;

            }
        }
        /// <summary>
        /// The order of steps matters. Login supplies mUserID and mUserDb, FillKonten needs the
        /// database and sets mLetzterAbruf, and ReadSettings needs both to pick this user's
        /// selection and schedule the first fetch. Returns false after closing the form when login
        /// fails or no account qualifies.
        /// </summary>
        private bool DoInit()
        {
            DoLog("DoInit - Start");
            if (LoginUser())
            {
                DoLog("DoInit - User eingeloggt: " + mUserName);
                FillKonten();
                ReadSettings(false);
                if (mKonten.Count == 0)
                {
                    DoLog("Keine Online-Konten");
                    MessageBox.Show("Es sind keine Online-Konten eingerichtet.\nUm den Ticker zu nutzen, richten Sie bitte ein Online-Konto ein.", "BanCo-Ticker");
                    this.Close();
                    return false;
                }
                // With no saved selection and more than two accounts, the user is sent to the
                // selection tab first. With one or two accounts the overview is shown, and a grid
                // left empty there also leads to the selection tab.
                if (mKontoAuswahl == "" & mKonten.Count > 2)
                {
                    mTabIndex = 1;
                    zeigeTabKontoAuswahl();
                }
                else
                {
                    DoLog("DoInit - zeigeUebersicht");
                    // Sets the link text for the restored mDetails state before the overview and
                    // grid are filled.
                    zeigeDetails();
                    zeigeTabUebersicht();
                    zeigeKonten();
                    if (grdKonten.RowCount == 0)
                    {
                        mTabIndex = 1;
                        zeigeTabKontoAuswahl();
                    }
                    else
                    {
                        if (mDetails)
                        {
                            DoLog("zeigeDetails");
                            // Clears the first row's selection. The following check loads
                            // transactions only if a row is still selected afterwards.
                            grdKonten.Rows[0].Selected = false;
                            try
                            {
                                if (grdKonten.SelectedRows.Count > 0)
                                {
                                    KontoDaten Konto = (KontoDaten)grdKonten.SelectedRows[0].Tag;
                                    if (Konto != null) zeigeUms(Konto.KontoID);
                                }
                            }
                            catch { }
                        }
                    }
                }
                DoLog("DoInit beendet");
                return true;
            }
            else
            {
                DoLog("DoInit - LoginUser=false");
                this.Close();
                return false;
            }
        }
        /// <summary>
        /// Shows or hides amounts through color only. Hiding sets each amount cell's text color to
        /// its own back color, so the values stay in the cells. Showing restores red for balances
        /// starting with "-" and black otherwise, and sets the transaction amount and balance cells
        /// to black.
        /// </summary>
        private void ZeigeBetraege(bool bShow)
        {
            if (bShow)
            {
                foreach (DataGridViewRow Row in grdKonten.Rows)
                {
                    DataGridViewCell cell = Row.Cells["KtoSaldo"];
                    if (cell.Value.ToString().StartsWith("-"))
                    {
                        cell.Style.SelectionForeColor = Color.Red;
                        cell.Style.ForeColor = Color.Red;
                    }
                    else
                    {
                        cell.Style.SelectionForeColor = GridSelForeColor;
                        cell.Style.ForeColor = Color.Black;
                    }
                }
                foreach (DataGridViewRow Row in grdUms.Rows)
                {
                    DataGridViewCell cell;
                    cell = Row.Cells["UmsBetrag"];
                    cell.Style.ForeColor = Color.Black;
                    cell.Style.SelectionForeColor = Color.Black;
                    cell = Row.Cells["UmsSaldo"];
                    cell.Style.ForeColor = Color.Black;
                    cell.Style.SelectionForeColor = Color.Black;
                }
            }
            else
            {
                foreach (DataGridViewRow Row in grdKonten.Rows)
                {
                    DataGridViewCell cell = Row.Cells["KtoSaldo"];
                    cell.Style.ForeColor = cell.Style.BackColor;
                    cell.Style.SelectionForeColor = cell.Style.SelectionBackColor;
                }
                foreach (DataGridViewRow Row in grdUms.Rows)
                {
                    DataGridViewCell cell;
                    cell = Row.Cells["UmsBetrag"];
                    cell.Style.ForeColor = cell.Style.BackColor;
                    cell.Style.SelectionForeColor = cell.Style.SelectionBackColor;
                    cell = Row.Cells["UmsSaldo"];
                    cell.Style.ForeColor = cell.Style.BackColor;
                    cell.Style.SelectionForeColor = cell.Style.SelectionBackColor;
                }
            }
        }
        /// <summary>
        /// Runs every second. The timer is stopped while DoAbruf runs so further ticks cannot start
        /// a second fetch. It is restarted afterwards in all cases, because DoAbruf catches its own
        /// exceptions.
        /// </summary>
        private void timerAbruf_Tick(object sender, EventArgs e)
        {
            if (mAutoAbruf)
            {
                if (mNextAbruf <= System.DateTime.Now)
                {
                    timerAbruf.Enabled = false;
                    DoAbruf();
                    timerAbruf.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Returning to the overview from another tab saves the options, which stores the selection
        /// and reschedules the fetch through ReadSettings(true). mTabIndex is updated last, so
        /// zeigeTabUebersicht still sees the previous tab and rebuilds the grid when coming from
        /// the selection tab.
        /// </summary>
        private void zeigeTab(int Tab)
        {
            switch (Tab)
            {
                case 0:
                    zeigeTabUebersicht();
                    if (mTabIndex > 0) SaveOptionen();
                    break;
                case 1:
                    zeigeTabKontoAuswahl();
                    break;
                case 2:
                    zeigeTabOptionen();
                    break;
            }
            mTabIndex = Tab;
        }
        /// <summary>
        /// Minimizing hides the form to the tray with a balloon tip. In the normal state it lays
        /// out the toolbar and the tab panels, except while timerResize is animating. Errors are
        /// logged rather than thrown out of the event.
        /// </summary>
        private void frmMain_Resize(object sender, System.EventArgs e)
        {
            try
            {
                if (FormWindowState.Minimized == this.WindowState)
                {
                    notifyIcon.Visible = true;
                    notifyIcon.ShowBalloonTip(1500);
                    Hide();
                }
                else if (FormWindowState.Normal == this.WindowState)
                {
                    int nW;
                    // Height available to the tab panels below their top edge, shared by all three
                    // panels and the split container.
                    int nH = ClientSize.Height - panelTabUebersicht.Top;
                    if (!mResize)
                    {
                        notifyIcon.Visible = false;
                        //Tabsteuerung aka Icons in der Toolbar
                        nW = ClientSize.Width / 3 + 1;
                        // The +1 makes three widths cover the client width despite integer
                        // division. For example, width 300 gives nW 101, tabs at 0, 101 and 202,
                        // and label centers near 50, 151 and 252.
                        picTabUebersicht.Width = nW;
                        picTabKonten.Width = nW;
                        picTabOptionen.Width = nW;
                        picTabKonten.Left = nW;
                        picTabOptionen.Left = nW + nW;
                        lblAnzeige.Left = (nW - lblAnzeige.Width) / 2;
                        lblKonten.Left = (nW * 3 - lblKonten.Width) / 2;
                        lblOptionen.Left = (nW * 5 - lblOptionen.Width) / 2;

                        panelTabUebersicht.Width = this.ClientSize.Width-1;
                        panelTabKonten.Width = ClientSize.Width - 1;
                        grdKonten.Width = panelTabUebersicht.Width - 4;
                        picAktualisiere.Left = panelTabUebersicht.Width - 30;

                        panelTabUebersicht.Height = nH;
                        panelTabKonten.Height = nH;
                        panelTabOptionen.Height = nH;
                        cboKonto.Width = this.ClientSize.Width - cboKonto.Left - 10;
                        lstKonten.Width = this.ClientSize.Width - lstKonten.Left - 10;
                        lstKonten.Height = nH - lstKonten.Top - 10;
                        int nSplit = nH;
                        int nUms = nSplit;
                        this.splitMain.Width = panelTabUebersicht.Width;
                        // In details mode the container height follows nH, but only if at least
                        // 100 px remain. In compact mode the container is made 500 px taller than
                        // the panel so its lower part lies outside the view, the splitter sits at
                        // the panel height, and the current form height becomes the compact
                        // height.
                        if (mDetails)
                        {
                            nUms = nSplit - 100;
                            if (nUms > 0)
                            {
                                // The splitter distance is read before the height change and
                                // written back after it, so the upper account part keeps its size.
                                int N = this.splitMain.SplitterDistance;
                                this.splitMain.Height = nSplit;
                                this.splitMain.SplitterDistance = N;
                            }
                        }
                        else
                        {
                            mHeightKonten = this.Height;
                            this.splitMain.Height = nSplit + 500;
                            this.splitMain.SplitterDistance = nSplit;
                        }

                        panelKonten.Height = nUms;
                    }
                }
            }
            catch (Exception ex)
            {
                DoLog("Resize Error = " + ex.Message);
            }
        }
        /// <summary>
        /// Restores the form from the tray. The following Resize in the normal state hides the tray
        /// icon again.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }
        /// <summary>
        /// Layout is saved only in the normal window state, so a minimized form does not store its
        /// tray size or position. Errors are logged, and closing continues.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                DoLog("FormClosing");
                if (WindowState == FormWindowState.Normal)
                {
                    Properties.Settings.Default.FormSize = this.Size;
                    Properties.Settings.Default.FormPos = this.Location;
                    Properties.Settings.Default.ShowDetails = mDetails;
                    Properties.Settings.Default.SplitPos = splitMain.SplitterDistance;
                    Properties.Settings.Default.HeightKonten = mHeightKonten;
                    Properties.Settings.Default.HeightDetails = mHeightDetails;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                DoLog("FormClosing: Error = " + ex.Message);
            }
        }
        /// <summary>
        /// Each of these change handlers writes all options through SaveOptionen, which ignores
        /// calls made while ReadSettings fills the controls.
        /// </summary>
        private void cboAbrufZeit_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveOptionen();
        }
        private void cboFadeAmount_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveOptionen();
        }
        private void chkAskRememberPIN_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptionen();
        }
        private void chkFadeText_CheckedChanged(object sender, EventArgs e)
        {
            SaveOptionen();
        }
        /// <summary>
        /// Restores the plain overview icon when the cursor leaves. Images are looked up by their
        /// key names in imageListToolbar, and lookup errors are swallowed.
        /// </summary>
        private void picTabUebersicht_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (mTabIndex == 0)
                    picTabUebersicht.BackgroundImage = imageListToolbar.Images["Anzeige.png"];
                else
                    picTabUebersicht.BackgroundImage = imageListToolbar.Images["Anzeige.png"];
            }
            catch
            {
            }
        }
        /// <summary>
        /// Each toolbar picture's Click handler passes its tab index to zeigeTab.
        /// </summary>
        private void picTabKonten_Click(object sender, EventArgs e)
        {
            zeigeTab(1);
        }
        private void picTabKonten_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (mTabIndex == 1)
                    picTabKonten.BackgroundImage = imageListToolbar.Images["Konten.png"];
                else
                    picTabKonten.BackgroundImage = imageListToolbar.Images["Konten.png"];
            }
            catch
            {
            }
        }
        /// <summary>
        /// The hover handlers swap in the "_mouseover" variant of the tab's icon; the MouseLeave
        /// handlers put the plain one back.
        /// </summary>
        private void picTabOptionen_MouseEnter(object sender, EventArgs e)
        {
            picTabOptionen.BackgroundImage = imageListToolbar.Images["Optionen_mouseover.png"];
        }
        private void picTabOptionen_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (mTabIndex == 2)
                    picTabOptionen.BackgroundImage = imageListToolbar.Images["Optionen.png"];
                else
                    picTabOptionen.BackgroundImage = imageListToolbar.Images["Optionen.png"];
            }
            catch
            {
            }
        }
        private void picTabOptionen_Click(object sender, EventArgs e)
        {
            zeigeTab(2);
        }
        private void picTabUebersicht_Click(object sender, EventArgs e)
        {
            zeigeTab(0);
        }
        private void split1_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }
        /// <summary>
        /// Updates the visibility checkbox for the chosen account. If the value changes, setting
        /// Checked raises chkKontoSichtbar_CheckedChanged, which rewrites the selection.
        /// </summary>
        private void cboKonto_SelectedIndexChanged(object sender, EventArgs e)
        {
            KontoDaten Konto = (KontoDaten)cboKonto.SelectedItem;
            chkKontoSichtbar.Checked = KontoVisible(Konto.KontoID);
            lblKontoHinweis.Text = "Einstellungen für Konto " + Konto.KontoName;
        }
        /// <summary>
        /// Errors, such as no item being selected in the combo box, are logged instead of thrown.
        /// </summary>
        private void chkKontoSichtbar_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                KontoDaten Konto = (KontoDaten)cboKonto.SelectedItem;
                DoLog("KontoSichtbar " + Konto.KontoName + chkKontoSichtbar.Checked.ToString());
                SetKontoVisible(Konto.KontoID, chkKontoSichtbar.Checked);
            }
            catch (Exception ex)
            {
                DoLog("chkKontoSichtbar Error = " + ex.Message);
            }
        }
        private void picTabUebersicht_MouseEnter(object sender, EventArgs e)
        {
            if (mTabIndex == 0)
                picTabUebersicht.BackgroundImage = imageListToolbar.Images["Anzeige_mouseover.png"];
            else
                picTabUebersicht.BackgroundImage = imageListToolbar.Images["Anzeige_mouseover.png"];
        }
        private void picTabKonten_MouseEnter(object sender, EventArgs e)
        {
            if (mTabIndex == 1)
                picTabKonten.BackgroundImage = imageListToolbar.Images["Konten_mouseover.png"];
            else
                picTabKonten.BackgroundImage = imageListToolbar.Images["Konten_mouseover.png"];
        }
        /// <summary>
        /// Amounts are shown whenever the cursor enters, but hidden on leaving only when fading is
        /// enabled. Both are skipped during the height animation.
        /// </summary>
        void mouseBounds_MouseBoundsChanged(object sender, EventArgs e)
        {
            if (!mResize)
            {
                if (mouseBounds.MouseInBounds)
                {
                    ZeigeBetraege(true);
                }
                else
                {
                    if (mFadeText) ZeigeBetraege(false);
                }
            }
        }
        /// <summary>
        /// In details mode the label becomes a link covering its whole text. In compact mode the
        /// popup is hidden and the links are removed, so the hint text cannot be clicked.
        /// </summary>
        private void zeigeDetails()
        {
            try
            {
                if (mDetails)
                {
                    lblDetails.Text = "Details ausblenden";
                    lblDetails.Links.Add(0, lblDetails.Text.Length);
                }
                else
                {
                    mFrmDetails.Hide();
                    lblDetails.Text = "Markieren Sie ein Konto für Details";
                    lblDetails.Links.Clear();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Chooses the target height, capping details at MaximumSize and raising compact to
        /// MinimumSize, then disables the form and starts timerResize. In details mode the split
        /// container is set to the target height before the animation starts.
        /// </summary>
        private void DoResize()
        {
            zeigeDetails();
            if (mDetails)
            {
                mNewHeight = mHeightDetails;
                if (mNewHeight > this.MaximumSize.Height) mNewHeight = this.MaximumSize.Height;
                splitMain.Height = mNewHeight;
            }
            else
            {
                mNewHeight = mHeightKonten;
                if (mNewHeight < this.MinimumSize.Height) mNewHeight = this.MinimumSize.Height;
            }
            this.Enabled = false;
            timerResize.Enabled = true;
            mResize = true;
        }
        /// <summary>
        /// Moves the height 10 px per tick toward mNewHeight and snaps once within 13 px. For
        /// example, growing from 260 to 400 takes 13 steps to 390; then |400-390| = 10 snaps to
        /// 400, re-enables the form and stops the timer.
        /// </summary>
        private void timerResize_Tick(object sender, EventArgs e)
        {
            int n = mNewHeight - this.Height;
            if (Math.Abs(n) <= 13)
            {
                this.Enabled = true;
                mResize = false;
                this.Height = mNewHeight;
                timerResize.Enabled = false;
            }
            else
            {
                if (n < 0)
                {
                    this.Height -= 10;
                    // While shrinking, the top moves so the bottom sits on the working-area bottom
                    // once the bottom is within 50 px of it. While growing, the top moves only
                    // when the bottom would pass that edge.
                    if (this.Top + this.Height > Screen.FromControl(this).WorkingArea.Height - 50)
                    {
                        this.Top = Screen.FromControl(this).WorkingArea.Height - this.Height;
                    }
                }
                else
                {
                    this.Height += 10;
                    if (this.Top + this.Height > Screen.FromControl(this).WorkingArea.Height)
                    {
                        this.Top = Screen.FromControl(this).WorkingArea.Height - this.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the link 20 px and the refresh icon 26 px above the panel bottom, and the grid 30
        /// px shorter than the panel. For example, a panel height of 138 gives the link at 118, the
        /// icon at 112 and a grid 108 px high.
        /// </summary>
        private void panelKonten_Resize(object sender, EventArgs e)
        {
            int n = (panelKonten.Height);
            lblDetails.Top = (n - 20);
            picAktualisiere.Top = n - 26;
            grdKonten.Height = n - 30;
        }
        /// <summary>
        /// Leaves details: DoResize starts shrinking, then the selected row is deselected.
        /// SelectionChanged then finds no row and leaves mDetails false.
        /// </summary>
        private void lblDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            mDetails = false;
            DoResize();
            if (grdKonten.SelectedRows.Count > 0)
            {
                grdKonten.SelectedRows[0].Selected = false;
            }
        }
        /// <summary>
        /// Hovering a transaction row shows its Tag text in the popup. Rows without a Tag, such as
        /// pending ones, show nothing, and the header row (index -1) hides the popup.
        /// </summary>
        private void grdUms_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                string sDetails = (string)grdUms.Rows[e.RowIndex].Tag;
                if (sDetails != null)
                {
                    zeigeFormDetails(sDetails, true);
                }
            }
            else
            {
                mFrmDetails.Hide();
            }
        }
        private void grdUms_MouseLeave(object sender, EventArgs e)
        {
            mFrmDetails.Hide();
        }
        /// <summary>
        /// Hovering an account row shows its fetch status in the popup, and the header row hides
        /// it.
        /// </summary>
        private void grdKonten_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                KontoDaten Konto = (KontoDaten)grdKonten.Rows[e.RowIndex].Tag;
                if (Konto != null) zeigeKontoDetails(Konto);
            }
            else
            {
                mFrmDetails.Hide();
            }

        }
        private void grdKonten_MouseLeave(object sender, EventArgs e)
        {
            mFrmDetails.Hide();
        }
        private void picAktualisiere_MouseEnter(object sender, EventArgs e)
        {
            picAktualisiere.Image = imageListRefresh.Images[1];
        }
        private void picAktualisiere_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                picAktualisiere.Image = imageListRefresh.Images[0];
            }
            catch { }
        }
        /// <summary>
        /// Starts a fetch at once, whatever the values of mAutoAbruf or mNextAbruf.
        /// </summary>
        private void picAktualisiere_Click(object sender, EventArgs e)
        {
            DoAbruf();
        }
        /// <summary>
        /// Builds the popup text from the current date and time, the next scheduled fetch ("---"
        /// when none), and the stored account's fetch time, balance date and transaction date. The
        /// account is looked up again in mKonten by ID, so the values come from the last
        /// FillKonten. Errors are logged.
        /// </summary>
        private void zeigeKontoDetails(KontoDaten Konto)
        {
            try
            {
                string s = "";
                string sDetails;
                if (mNextAbruf == mEmptyDate)
                    s = "---";
                else
                    s = mNextAbruf.ToLongTimeString();
                sDetails = System.DateTime.Now.ToLongDateString() + "  " +
                    System.DateTime.Now.ToShortTimeString() +
                    "\nNächste Aktualisierung: " + s;
                KontoDaten KtoK = mKonten.ItemById(Konto.KontoID);
                string sDatum = Mibelix.Banco.Procs.MibelixProcs.ConvHBCI2DateString(KtoK.SaldoAbruf);
                sDetails += "\nSaldo abgerufen: " + sDatum;
                string sSaldo = KtoK.SaldoStand.ToString();
                sDetails += "\nSaldo vom: " + sSaldo;
                string sUms = Mibelix.Banco.Procs.MibelixProcs.ConvHBCI2DateString(KtoK.UmsStand);
                sDetails += "\nUmsatz-Stand: " + sUms;
                if (sDetails != null)
                {
                    zeigeFormDetails(sDetails, false);
                }
            }
            catch (Exception ex)
            {
                DoLog("Fehler bei zeigeKontoDetails: " + ex.ToString());
            }
        }
        private void grdUms_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        /// <summary>
        /// Clears every selection at once, so the transaction list never shows a highlighted row.
        /// </summary>
        private void grdUms_SelectionChanged(object sender, EventArgs e)
        {
            grdUms.ClearSelection();
        }
        /// <summary>
        /// ItemCheck fires before the state changes, so e.NewValue, not the item's current check
        /// state, decides the new visibility.
        /// </summary>
        private void lstKonten_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                KontoDaten KtoK = (KontoDaten)lstKonten.Items[e.Index];
                DoLog("KontoSichtbar " + KtoK.KontoName + " : " + e.NewValue.ToString());
                if (e.NewValue == CheckState.Checked)
                    SetKontoVisible(KtoK.KontoID, true);
                else
                    SetKontoVisible(KtoK.KontoID, false);
            }
            catch (Exception ex)
            {
                DoLog("lstKontoSichtbar Error = " + ex.Message);
            }
        }
        private void numericAbrufZeit_ValueChanged(object sender, EventArgs e)
        {
            SaveOptionen();
        }
        /// <summary>
        /// Shows the notice dialog only while the ShowHinweis setting is true and returns its
        /// Result; otherwise returns true.
        /// </summary>
        private bool zeigeHinweis()
        {
            bool ShowHinweis = Properties.Settings.Default.ShowHinweis;
            if (ShowHinweis)
            {
                frmHinweis frmH = new frmHinweis();
                frmH.ShowDialog();
                return frmH.Result;
            }
            else return true;
        }
        /// <summary>
        /// Loads the interval and fade option into fields and controls, recomputes the next fetch
        /// time and rebuilds mKontoAuswahl for this user. With reload false, at startup, the next
        /// fetch is counted from mLetzterAbruf; for example, 30 minutes after a fetch at 09:50
        /// gives 10:20, and a time already past triggers the next tick. With reload true it is
        /// counted from now.
        /// </summary>
        private void ReadSettings(bool reload)
        {
            mAbrufZeit = Properties.Settings.Default.AbrufZeit;
            mFadeText = Properties.Settings.Default.FadeText;
            mbOptShow = true;
            // Values outside 2 to 300 fall back to 30 before being put into the control.
            if (mAbrufZeit < 2 | mAbrufZeit > 300) mAbrufZeit = 30;
            numericAbrufZeit.Value = mAbrufZeit;
            chkFadeText.Checked = mFadeText;
            mbOptShow = false;

            if (mAbrufZeit == 0)
            {
                mAutoAbruf = false;
                mNextAbruf = mEmptyDate;
            }
            else
            {
                mAutoAbruf = true;
                if (mLetzterAbruf == mEmptyDate || reload)
                    mNextAbruf = System.DateTime.Now.AddMinutes(mAbrufZeit);
                else
                    mNextAbruf = mLetzterAbruf.AddMinutes(mAbrufZeit);
            }
            // The timer is started only at startup. Reloads after saving leave its state alone.
            if (!reload) timerAbruf.Enabled = true;

            //Kontoauswahl des Benutzers: "UserID:Konto1:Konto2:"
            mKontoAuswahl = "";
            string sUser = mUserID.ToString();
            if (Properties.Settings.Default.Konten != null)
            {
                for (int n = 0; n < Properties.Settings.Default.Konten.Count; n++)
                {
                    // Entries have the form "UserID:ID:ID:". For the entry whose first part equals
                    // this user, the rest is rejoined with a leading colon; for example, "12:3:7:"
                    // splits into 12, 3, 7 and an empty last part, giving ":3:7:". If several
                    // entries match, the last one wins.
                    string[] sTeile = Properties.Settings.Default.Konten[n].Split(':');
                    if (sUser == sTeile[0])
                    {
                        if (sTeile.Length > 1)
                            mKontoAuswahl = ":" + string.Join(":", sTeile, 1, sTeile.Length - 1);
                    }
                }
            }
            if (!reload)
            {
                DoLog("ReadSettings: FadeText       : " + mFadeText.ToString());
                DoLog("ReadSettings: Abruf-Intervall: " + mAbrufZeit.ToString());
                DoLog("ReadSettings: Letzter Abruf  : " + mLetzterAbruf.ToString());
                DoLog("ReadSettings: Nächster Abruf : " + mNextAbruf.ToString());
                DoLog("ReadSettings: KontoAuswahl   : " + mKontoAuswahl);
            }
        }
        /// <summary>
        /// Writes the interval, the fade option and this user's selection to settings. It replaces
        /// the first entry whose first part is the user ID or appends a new one, for example
        /// "12:3:", or just "12" when nothing is selected. It then saves and re-reads the settings,
        /// so the fetch schedule follows the new interval.
        /// </summary>
        private void SaveOptionen()
        {
            if (mbOptShow) return;
            Properties.Settings.Default.AbrufZeit = (int)numericAbrufZeit.Value;
            Properties.Settings.Default.FadeText = chkFadeText.Checked;

            string sUser = mUserID.ToString();
            bool bGefunden = false;
            if (Properties.Settings.Default.Konten != null)
            {
                for (int n = 0; n < Properties.Settings.Default.Konten.Count; n++)
                {
                    string[] sTeile = Properties.Settings.Default.Konten[n].Split(':');
                    if (sUser == sTeile[0])
                    {
                        Properties.Settings.Default.Konten[n] = sUser + mKontoAuswahl;
                        bGefunden = true;
                        break;
                    }
                }
            }
            if (!bGefunden)
            {
                // The collection is created on first save when the settings hold none yet.
                if (Properties.Settings.Default.Konten == null)
                    Properties.Settings.Default.Konten = new System.Collections.Specialized.StringCollection();
                Properties.Settings.Default.Konten.Add(sUser + mKontoAuswahl);
            }
            Properties.Settings.Default.Save();
            ReadSettings(true);
        }
        /// <summary>
        /// Coming from the selection tab (mTabIndex 1), the grid is rebuilt so that changed
        /// visibility takes effect.
        /// </summary>
        private void zeigeTabUebersicht()
        {
            panelTabUebersicht.Visible = true;
            panelTabKonten.Visible = false;
            panelTabOptionen.Visible = false;
            picTabUebersicht.BackgroundImage = imageListToolbar.Images["Anzeige.png"];
            picTabKonten.BackgroundImage = imageListToolbar.Images["Konten.png"];
            picTabOptionen.BackgroundImage = imageListToolbar.Images["Optionen.png"];
            picTabUebersicht.BackColor = MenuColorSel;
            picTabKonten.BackColor = MenuColor;
            picTabOptionen.BackColor = MenuColor;
            lblAnzeige.BackColor = MenuColorSel;
            lblKonten.BackColor = MenuColor;
            lblOptionen.BackColor = MenuColor;
            lblHeader.Text = "Konten-Übersicht";
            if (mTabIndex == 1)
            {
                zeigeKonten();
            }
        }
        /// <summary>
        /// Shows the options panel and marks its tab; the controls already hold values written by
        /// ReadSettings.
        /// </summary>
        private void zeigeTabOptionen()
        {
            panelTabUebersicht.Visible = false;
            panelTabKonten.Visible = false;
            panelTabOptionen.Visible = true;
            picTabUebersicht.BackgroundImage = imageListToolbar.Images["Anzeige.png"];
            picTabKonten.BackgroundImage = imageListToolbar.Images["Konten.png"];
            picTabOptionen.BackgroundImage = imageListToolbar.Images["Optionen.png"];
            picTabUebersicht.BackColor = MenuColor;
            picTabKonten.BackColor = MenuColor;
            picTabOptionen.BackColor = MenuColorSel;
            lblAnzeige.BackColor = MenuColor;
            lblKonten.BackColor = MenuColor;
            lblOptionen.BackColor = MenuColorSel;
            lblHeader.Text = "Allgemeine Einstellungen";
        }
        /// <summary>
        /// The login object fills mUserID, mUserName and mUserDb by reference. Any exception counts
        /// as a failed login and is logged.
        /// </summary>
        private bool LoginUser()
        {
            try
            {
                DoLog("  LoginUser - Start");
                Mibelix.Banco.Login.MibelixLogin Login = new Mibelix.Banco.Login.MibelixLogin();
                DoLog("  LoginUser - Login");
                if (Login.Login(ref mUserID, ref mUserName, ref mUserDb))
                {
                    DoLog("  LoginUser - Return = true");
                    return true;
                }
                DoLog("  LoginUser - false ");
                return false;
            }
            catch (Exception ex)
            {
                DoLog("  LoginUser - Exception: " + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Reloads mKonten from the user's database, keeping only accounts with the transactions
        /// flag or exactly the Hidden type. mLetzterAbruf is advanced to the newest balance fetch
        /// among them and never moved back.
        /// </summary>
        private void FillKonten()
        {
            mKonten.Clear();
            Mibelix.Banco.Db.Connection Conn = new Mibelix.Banco.Db.Connection(mUserDb, DB_PWD);
            MibelixKonten Konten = new MibelixKonten();
            Konten.Fill(Conn);
            for (int n = 0; n < Konten.Items.Count; n++)
            {
                KontoDaten Konto = Konten.Items[n];
                mibelixKontoTyp Typ = Konto.KontoTyp;
                DoLog("Konto " + n.ToString() + ": Typ=" + Typ.ToString() + " / " + Konto.KontoName);
                if ((Typ & mibelixKontoTyp.Umsätze) != 0 || Typ == mibelixKontoTyp.Hidden)
                {
                    if (mLetzterAbruf < Mibelix.Banco.Procs.MibelixProcs.ConvHBCI2Date(Konto.SaldoAbruf))
                    {
                        mLetzterAbruf = Mibelix.Banco.Procs.MibelixProcs.ConvHBCI2Date(Konto.SaldoAbruf);
                    }
                    mKonten.Add(Konto);
                }
            }
        }
        /// <summary>
        /// Rebuilds the account grid from mKonten with only the selected accounts. Each row shows
        /// the name (or the number when the name is empty) and the formatted balance, red when
        /// negative, with alternating row colors. A single previously selected account is
        /// reselected by ID; otherwise row 0 is deselected.
        /// </summary>
        private void zeigeKonten()
        {
            try
            {
                mKontenFill = true;
                KontoDaten KontoSel = null;
                if (grdKonten.SelectedRows.Count == 1) KontoSel = (KontoDaten)grdKonten.SelectedRows[0].Tag;
                grdKonten.Rows.Clear();
                if (mKonten.Count > 0)
                {
                    for (int n = 0; n < mKonten.Count; n++)
                    {
                        KontoDaten Konto = mKonten.Item(n);
                        mibelixKontoTyp Typ = Konto.KontoTyp;
                        if ((Typ & mibelixKontoTyp.Umsätze) != 0 || Typ == mibelixKontoTyp.Hidden)
                        {
                            if (KontoVisible(Konto.KontoID))
                            {
                                grdKonten.Rows.Add();
                                DataGridViewRow Row = grdKonten.Rows[grdKonten.Rows.Count - 1];
                                if (Konto.KontoName.Length > 0)
                                    Row.Cells["KtoKonto"].Value = Konto.KontoName;
                                else
                                    Row.Cells["KtoKonto"].Value = Konto.KontoNummer;
                                string sSaldo = Konto.Saldo;
                                Row.Cells["KtoSaldo"].Value = FormatBetrag(sSaldo);
                                if (sSaldo.StartsWith("-"))
                                {
                                    Row.Cells["KtoSaldo"].Style.ForeColor = Color.Red;
                                    Row.Cells["KtoSaldo"].Style.SelectionForeColor = Color.Red;
                                }
                                foreach (DataGridViewCell cell in Row.Cells)
                                {
                                    // (Row.Index & 1) tests parity: rows 0, 2 and 4 get
                                    // GridColor1, and rows 1, 3 and 5 get GridColor2.
                                    if ((Row.Index & 1) == 0)
                                        cell.Style.BackColor = GridColor1;
                                    else
                                        cell.Style.BackColor = GridColor2;
                                    cell.Style.SelectionBackColor = GridSelColor1;
                                    // Keeps the red selection color set above for negative
                                    // balances; other cells get the configured selection color.
                                    if (cell.Style.SelectionForeColor != Color.Red) cell.Style.SelectionForeColor = GridSelForeColor;
                                }
                                Row.Tag = Konto;
                            }
                        }
                    }
                    if (KontoSel == null)
                    {
                        if (grdKonten.Rows.Count > 0)
                        {
                            grdKonten.Rows[0].Selected = false;
                        }
                    }
                    else
                    {
                        foreach (DataGridViewRow Row in grdKonten.Rows)
                        {
                            KontoDaten Konto = (KontoDaten)Row.Tag;
                            if (Konto != null && Konto.KontoID == KontoSel.KontoID)
                            {
                                Row.Selected = true;
                                break;
                            }
                        }
                    }
                }
                mKontenFill = false;
            }
            catch (Exception ex)
            {
                DoLog("Fehler bei zeigeKonten: " + ex.ToString());
            }
        }
        /// <summary>
        /// Matches the ID between colons; for example, ":3:13:" contains ":13:" but not ":1:". An
        /// empty selection makes every account hidden.
        /// </summary>
        private bool KontoVisible(int KontoID)
        {
            if (mKontoAuswahl.Length == 0)
                return false;
            return mKontoAuswahl.Contains(":" + KontoID.ToString() + ":");
        }
        /// <summary>
        /// Lists the qualifying accounts and checks the visible ones. Each SetItemChecked raises
        /// ItemCheck, which calls SetKontoVisible with the same value and rewrites mKontoAuswahl
        /// unchanged.
        /// </summary>
        private void zeigeTabKontoAuswahl()
        {
            panelTabUebersicht.Visible = false;
            panelTabKonten.Visible = true;
            panelTabOptionen.Visible = false;
            picTabUebersicht.BackgroundImage = imageListToolbar.Images["Anzeige.png"];
            picTabKonten.BackgroundImage = imageListToolbar.Images["Konten.png"];
            picTabOptionen.BackgroundImage = imageListToolbar.Images["Optionen.png"];
            picTabUebersicht.BackColor = MenuColor;
            picTabKonten.BackColor = MenuColorSel;
            picTabOptionen.BackColor = MenuColor;
            lblAnzeige.BackColor = MenuColor;
            lblKonten.BackColor = MenuColorSel;
            lblOptionen.BackColor = MenuColor;
            lblHeader.Text = "Konto-Auswahl";
            lstKonten.Items.Clear();
            for (int n = 0; n < mKonten.Count; n++)
            {
                KontoDaten Konto = mKonten.Item(n);
                mibelixKontoTyp Typ = Konto.KontoTyp;
                if ((Typ & mibelixKontoTyp.Umsätze) != 0 || Typ == mibelixKontoTyp.Hidden)
                {
                    int nIndex = lstKonten.Items.Add(Konto);
                    if (KontoVisible(Konto.KontoID))
                    {
                        lstKonten.SetItemChecked(nIndex, true);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the columns each time, then adds pending transactions of type 1 first, followed
        /// by up to ten booked ones. Pending rows are highlighted, show "ungebucht" as balance and
        /// get no Tag. KontoID 0 shows only a hint column. sPos records the current step for the
        /// error message.
        /// </summary>
        private void zeigeUms(int KontoID)
        {
            string sPos = "Start";
            try
            {
                grdUms.Rows.Clear();
                if (KontoID == 0)
                {
                    grdUms.Columns.Clear();
                    grdUms.Columns.Add("colLeer", "Markieren Sie ein Konto, um hier die Umsätze anzuzeigen");
                    grdUms.ColumnHeadersDefaultCellStyle.BackColor = this.BackColor;
                    return;
                }
                grdUms.Columns.Clear();
                grdUms.Columns.Add("UmsDatum", "Datum");
                grdUms.Columns.Add("UmsText", "Text");
                grdUms.Columns.Add("UmsBetrag", "Betrag");
                grdUms.Columns.Add("UmsSaldo", "Saldo");
                grdUms.Columns[0].DefaultCellStyle.BackColor = Color.Fuchsia;
                grdUms.Columns[0].DefaultCellStyle.Format = "dd.MM.yyyy";
                grdUms.Columns[0].ValueType = Type.GetType("System.Date");
                grdUms.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
                grdUms.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
                grdUms.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                grdUms.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                //Ungebuchte Umsätze
                sPos = "ReadUngebucht";
                Mibelix.Banco.Db.Connection Conn = new Mibelix.Banco.Db.Connection(mUserDb, DB_PWD);
                Mibelix.Banco.Db.RecordSet Rs = new Mibelix.Banco.Db.RecordSet("SELECT * FROM OffeneUmsätze WHERE KontoID = " + KontoID.ToString() + " AND Typ = 1", Conn);
                if (Rs.RecordCount != 0)
                {
                    while (!Rs.EOF)
                    {
                        grdUms.Rows.Add();
                        DataGridViewRow Row = grdUms.Rows[grdUms.Rows.Count - 1];
                        try
                        {
                            // An unparsable booking date falls back to today's date.
                            Row.Cells["UmsDatum"].Value = DateTime.Parse(Conv.Hbci2DateStringShort(Rs.GetValue("BuchungsDatum")));
                        }
                        catch
                        {
                            Row.Cells["UmsDatum"].Value = DateTime.Today;
                        }
                        Row.Cells["UmsText"].Value = Rs.GetValue("Vwz");
                        Row.Cells["UmsBetrag"].Value = Rs.GetValue("Betrag");
                        Row.Cells["UmsSaldo"].Value = "ungebucht";
                        foreach (DataGridViewCell cell in Row.Cells)
                        {
                            cell.Style.BackColor = ColorTranslator.FromHtml("#FEE18F");
                            cell.Style.SelectionBackColor = Color.Coral;
                            cell.Style.SelectionForeColor = Color.Black;
                        }
                        Row.Selected = false;
                        Rs.MoveNext();
                    }
                }
                Rs.Close();

                //Letzte gebuchte Umsätze
                sPos = "ReadLast";
                // The same record set is reopened for the booked transactions after the first
                // query was closed.
                Rs.Open("SELECT * FROM Umsätze WHERE KontoID = " + KontoID.ToString() + " ORDER BY BuchungsID desc", Conn);
                if (Rs.RecordCount == 0)
                {
                    // The placeholder row is added only when there are neither booked nor pending
                    // transactions.
                    if (grdUms.Rows.Count == 0)
                    {
                        sPos = "KeineUms";
                        grdUms.Rows.Add();
                        DataGridViewRow Row = grdUms.Rows[grdUms.Rows.Count - 1];
                        Row.Cells["UmsText"].Value = "keine aktuellen Umsätze vorhanden";
                    }
                }
                else
                {
                    // Records come with the highest BuchungsID first, and positions are added from
                    // nMax down to 0, so the newest ends at the bottom. For example, 4 records
                    // give nMax 3, and positions 3, 2, 1 and 0 are added.
                    int nMax = 9;
                    if (nMax > Rs.RecordCount - 1) nMax = Rs.RecordCount - 1;
                    for (int n = nMax; n >= 0; n--)
                    {
                        Rs.Position = n;
                        sPos = "AddRow " + n.ToString();
                        grdUms.Rows.Add();
                        DataGridViewRow Row = grdUms.Rows[grdUms.Rows.Count - 1];
                        try
                        {
                            Row.Cells["UmsDatum"].Value = DateTime.Parse(Conv.Hbci2DateStringShort(Rs.GetValue("BuchungsDatum")));
                            Row.Cells["UmsText"].Value = Rs.GetValue("Vwz");
                            Row.Cells["UmsBetrag"].Value = Rs.GetValue("Betrag");
                            Row.Cells["UmsSaldo"].Value = Rs.GetValue("SaldoNach");
                            Row.Selected = false;
                            // The hover text holds the date, the booking text and the purpose,
                            // with tabs turned into spaces.
                            string sDetails = Mibelix.Banco.Procs.MibelixProcs.ConvHBCI2DateString(Rs.GetValue("BuchungsDatum")) + "\n" +
                                Rs.GetValue("Buchungstext") + "\n" +
                                Rs.GetValue("Vwz").Replace('\t', ' ');
                            Row.Tag = sDetails;
                            foreach (DataGridViewCell cell in Row.Cells)
                            {
                                if ((Row.Index & 1) == 0)
                                    cell.Style.BackColor = GridColor1;
                                else
                                    cell.Style.BackColor = GridColor2;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler aufgetreten bei Position = " + sPos + "\n\r" + ex.Message);
            }
        }
        /// <summary>
        /// Logs in through the network client, queues an update for each account currently in the
        /// grid and sends only if at least one was queued. Success is handled in net_SendFinished,
        /// and errors are logged.
        /// </summary>
        private void DoAbruf()
        {
            try
            {
                DoLog("Abruf starten");
                // A failed login or fetch is tried again only after the interval; a fetch that
                // runs counts the interval anew from its end below.
                mNextAbruf = System.DateTime.Now.AddMinutes(mAbrufZeit);
                Mibelix.Banco.NetClient.MibelixNet Net = new Mibelix.Banco.NetClient.MibelixNet();
                Net.SendFinished += new Mibelix.Banco.NetClient.SendFinishedEventHandler(net_SendFinished);
                if (Net.LoginUser())
                {
                    DoLog("  Anz. Konten = " + grdKonten.Rows.Count.ToString());
                    bool bAbruf = false;
                    foreach (DataGridViewRow Row in grdKonten.Rows)
                    {
                        KontoDaten Konto = (KontoDaten)Row.Tag;
                        if (Konto != null)
                        {
                            DoLog(" Abrufen: " + Konto.KontoID.ToString() + " / " + Konto.KontoName);
                            if (Net.AktualisiereKonto(Konto.KontoID, Konto.KontoTyp, Konto.SecModus))
                            {
                                bAbruf = true;
                            }
                        }
                    }
                    if (bAbruf)
                    {
                        Net.Send(128, true);
                    }
                    mNextAbruf = System.DateTime.Now.AddMinutes(mAbrufZeit);
                    DoLog("Nächster Abruf: " + mNextAbruf.ToString());
                }
            }
            catch (Exception ex)
            {
                DoLog("Fehler bei DoAbruf: " + ex.ToString());
            }
        }
        /// <summary>
        /// On success, reloads the accounts and the grid and records now as the last fetch. A
        /// failure changes nothing; the next attempt follows the schedule set in DoAbruf.
        /// </summary>
        private void net_SendFinished(bool Success)
        {
            if (Success)
            {
                DoLog(" Abruf erfolgreich");
                FillKonten();
                zeigeKonten();
                mLetzterAbruf = System.DateTime.Now;
            }
        }
        /// <summary>
        /// Rebuilds mKontoAuswahl in mKonten order from the qualifying accounts. The given ID is
        /// included only if bVisible, and every other account keeps its current state. For example,
        /// ":3:7:" with ID 5 made visible and the order 3, 5, 7 gives ":3:5:7:"; IDs no longer in
        /// mKonten drop out.
        /// </summary>
        private void SetKontoVisible(int KontoID, bool bVisible)
        {
            try
            {
                string sAuswahl = ":";
                for (int n = 0; n < mKonten.Count; n++)
                {
                    KontoDaten Konto = mKonten.Item(n);
                    mibelixKontoTyp Typ = Konto.KontoTyp;
                    if ((Typ & mibelixKontoTyp.Umsätze) != 0 || Typ == mibelixKontoTyp.Hidden)
                    {
                        if (Konto.KontoID == KontoID)
                        {
                            if (bVisible) sAuswahl = sAuswahl + KontoID.ToString() + ":";
                        }
                        else if (KontoVisible(Konto.KontoID))
                        {
                            sAuswahl = sAuswahl + Konto.KontoID.ToString() + ":";
                        }
                    }
                }
                mKontoAuswahl = sAuswahl;
            }
            catch (Exception ex)
            {
                DoLog("SetKontoVisible Error = " + ex.Message);
            }
        }
        /// <summary>
        /// Places the popup left of the form when Left is greater than the popup width, otherwise
        /// right of it. Transaction popups go 100 px below the account panel height from the form
        /// top, and account popups 100 px below the form top.
        /// </summary>
        private void zeigeFormDetails(string Text, bool bUms)
        {
            mFrmDetails.Show();
            if (this.Left > mFrmDetails.Width)
                mFrmDetails.Left = this.Left - mFrmDetails.Width;
            else
                mFrmDetails.Left = this.Left + this.Width;
            if (bUms)
                mFrmDetails.Top = this.Top + panelKonten.Height + 100;
            else
                mFrmDetails.Top = this.Top + 100;
            mFrmDetails.BackColor = MenuColor;
            mFrmDetails.SetText(Text);
        }
        //Tausenderpunkte in den Betrag einfügen
        private string FormatBetrag(string Betrag)
        {
            // Splits off a leading minus and everything from the last comma, then inserts up to
            // two dots into the euro part. For example, "-1234567,89" gives "-1.234.567,89", while
            // euro parts of ten or more digits still get only two dots.
            string sVorzeichen = "";
            string sBetrag = "";
            string sEuro = "";
            string sCent = "";
            if (Betrag.StartsWith("-"))
            {
                sVorzeichen = "-";
                sBetrag = Betrag.Substring(1);
            }
            else
            {
                sBetrag = Betrag;
            }
            int nPos = sBetrag.LastIndexOf(',');
            if (nPos == -1)
            {
                sEuro = sBetrag;
            }
            else
            {
                sEuro = sBetrag.Substring(0, nPos);
                sCent = sBetrag.Substring(nPos);
            }
            if (sEuro.Length > 6) sEuro = sEuro.Insert(sEuro.Length - 6, ".");
            if (sEuro.Length > 3) sEuro = sEuro.Insert(sEuro.Length - 3, ".");
            return sVorzeichen + sEuro + sCent;
        }
        private void DoLog(string Text)
        {
            // Appends one timestamped line, opening and closing the file on each call. An I/O
            // error goes to the caller.
            if (gsPathLog != null && gsPathLog.Length > 0)
            {
                using (StreamWriter sw = new StreamWriter(gsPathLog, true))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + ": " + Text);
                }
            }
        }
        private void StartLog(string Text)
        {
            // Same format as DoLog, but it overwrites the file instead of appending.
            if (gsPathLog != null && gsPathLog.Length > 0)
            {
                using (StreamWriter sw = new StreamWriter(gsPathLog, false))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + ": " + Text);
                }
            }
        }
    }
}
