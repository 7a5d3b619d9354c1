/*
 * Hosts the import wizard window and switches it into a mode chosen by its constructor: plain,
 * database, option string ("multipay", "opos", "tan:<id>", anything else) or a screenscraping
 * file. All state is shared through static Global fields such as gDB, gImport, gDaten and
 * gfrmImport. Init wires the wizard events, loads lookups from Global.gDB and then calls SetPaths,
 * SetImportPath and SetImport, which rebuilds the page list for Global.gImport. The public page
 * methods let pages cut and rebuild the tail of that list. Window_Closed closes the page objects
 * and resets the shared flags for the next instance.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Option;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Import
{
    public partial class MibelixImport : Window
    {
        /// <summary>
        /// The page objects are created by field initializers, before any constructor body runs.
        /// InitialiseImport relies on this when it sets controls on s and k before
        /// InitializeComponent.
        /// </summary>
        public Start s = new Start();
        public Konto k = new Konto();
        public Format f = new Format();
        public Felder fe = new Felder();
        public Datei d = new Datei();
        public Info i = new Info();
        public Option o = new Option();
        public Vorschau v = new Vorschau();
        /// <summary>
        /// Only loads the XAML. Init is not called, so no wizard pages, event handlers or Global
        /// lookups are set up.
        /// </summary>
        public MibelixImport()
        {
            InitializeComponent();
        }
        public MibelixImport(Connection db)
        {
            InitializeComponent();
            // Global.gDB has to be set before Init, because Init fills the accounts, categories
            // and creditor IDs from it.
            Global.gDB = db;
            Init();
        }
        /// <summary>
        /// Does not call InitializeComponent itself. InitialiseImport does that in each branch
        /// except "tan".
        /// </summary>
        public MibelixImport(Connection db, string sOption)
        {
            InitialiseImport(db, sOption);
        }
        /// <summary>
        /// Parses the file synchronously and closes the window before it is ever shown. Callers
        /// read the outcome afterwards through GetScreenscrapingUms, ResultString and Protokoll.
        /// </summary>
        public MibelixImport(string sImportFile, string sKonto = "")
        {
            this.InitializeComponent();
            // The mode must be Screenscraping before Init runs, so that Init only sets paths and
            // the CSV format and skips all wizard and database setup.
            Global.gImport = Global.eImport.Screenscraping;
            Global.gsSSCKonto = sKonto;
            // Only the last four characters of the account go into the log. For example,
            // "AB123456" logs "3456". A value of four characters or fewer is logged whole.
            if (sKonto.Length > 4) Global.gsLog = "Import Screenscraping Umsätze : " + sKonto.Substring(sKonto.Length - 4) + Environment.NewLine;
            else Global.gsLog = "Import Screenscraping Umsätze : " + sKonto + Environment.NewLine;
            this.Init();
            // false = nicht zuordnen, nur Strukturfeld-Variable füllen
            Import.mbAllocateFields = true;
            Import.ParseUms(sImportFile);
            Global.gsResult = Global.gsResult + Environment.NewLine + "End Parsen: Count: " + Global.gUms.Count.ToString();
            this.Close();
        }
        /// <summary>
        /// Returns the shared Global.gUms list itself. Each call also appends a count line to
        /// Global.gsResult.
        /// </summary>
        public System.Collections.Generic.List<MibelixUmsatz> GetScreenscrapingUms()
        {
            Global.gsResult = Global.gsResult + Environment.NewLine + "Global.gUms " + Global.gUms.Count.ToString();
            return Global.gUms;
        }
        /// <summary>
        /// Result, ResultString and Protokoll read static Global fields, so they show the latest
        /// import in the process, not state held by this instance.
        /// </summary>
        public int Result
        {
            get { return Global.gResult; }
        }
        public string ResultString
        {
            get { return Global.gsResult; }
        }
        public string Protokoll
        {
            get { return Global.gsLog; }
        }
        /// <summary>
        /// Both flags are cleared first so that a multipay or OPOS run from an earlier instance
        /// does not carry over. The option comparisons are exact and case-sensitive, except that
        /// "tan" may appear anywhere in the string.
        /// </summary>
        private void InitialiseImport(Connection db, string sOption)
        {
            Global.gbMultiPay = false;
            Global.gbOPOS = false;
            if(sOption == "multipay")
            {
                Global.gbMultiPay = true;
                // Global.gImport is set to Zahlung before Init, so SetImport builds the payment
                // pages. Because gbMultiPay is already true, the Konto page is left out. If Init
                // finds no accounts, it switches the mode to Empfänger instead.
                s.rbZahlungen.IsChecked = true;
                Global.gImport = Global.eImport.Zahlung;
                InitializeComponent();
                Global.gDB = db;
                Init();
                // Disables page 0 (Start), moves on to the next page and disables button 0, so the
                // wizard opens past Start. OnWizardBackClick applies the button lock again later.
                wiz.Enable(0, false);
                wiz.WeiterClick();
                wiz.EnableButton(0, false);
                o.SetMultipay();
            }
            else if(sOption =="opos")
            {
                Global.gbOPOS = true;
                s.rbOPOS.IsChecked = true;
                // The automatic-account option on the Konto page is hidden for OPOS imports. This
                // is set on the page object before the window's own XAML is loaded.
                k.rbAutoKonto.Visibility = System.Windows.Visibility.Hidden;
                Global.gImport = Global.eImport.OPOS;
                InitializeComponent();
                Global.gDB = db;
                Init();
                // Assi am Anfang überspringen
                wiz.Enable(0, false);
                wiz.WeiterClick();
                wiz.EnableButton(0, false);
            }
            else if(sOption.IndexOf("tan") > -1)
            {
                // The option must read "tan:<id>" with the colon at index 3. For example, "tan:12"
                // gives gBankID "12". "tan:" gives an empty ID and nothing is imported, and
                // "xtan:5" is ignored because its colon is at index 4.
                int x = sOption.IndexOf(":");
                if (x == 3)
                {
                    Global.gBankID = sOption.Substring(x + 1);
                    if (Global.gBankID != "")
                    {
                        Global.gDB = db;
                        Global.gImport = Global.eImport.TAN;
                        // Only the path settings are loaded before ImportTAN. Init is not called,
                        // so no wizard pages or Global lookups exist in this mode.
                        this.SetPaths();
                        Import.ImportTAN();
                    }
                }
                // Window_Closed is called directly with null arguments, which it does not use. It
                // closes the page objects and resets the shared flags before the window is closed.
                this.Window_Closed(null, null);
                this.Close();
            }
            else
            {
                // Global.gImport is not set here, so the pages SetImport builds depend on the
                // value already in Global.gImport. After any earlier window has closed, that value
                // is Umsätze.
                InitializeComponent();
                Global.gDB = db;
                Init();
            }
        }
        private void Init()
        {
            // Registers this window as Global.gfrmImport, which AddOption uses to reach the
            // wizard. Window_Closed sets it back to null.
            Global.gfrmImport = this;
            // The dispatcher serves the whole UI thread, so while this handler is registered it
            // catches every unhandled exception on that thread, not only this window's.
            this.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(this.OnDispatcherUnhandledException);
            // Convert.ToInt16 turns a null setting into 0. It throws on text that is not numeric
            // or lies outside -32768..32767.
            Global.gKontoID = Convert.ToInt16(MibelixOption.GetSetting(MibelixOption.mibelixSettings.KontoID));
            if(Global.gImport != Global.eImport.Screenscraping)
            {
                wiz.BtnCloseClicked += new EventHandler(this.OnWizardCloseClick);
                wiz.BtnFinishClicked += new EventHandler(this.OnWizardFinishClick);
                wiz.BtnBackClicked += new EventHandler(this.OnWizardBackClick);
                // Start is always the first page. SetImport removes every page except the first
                // and so keeps it.
                wiz.AddPage("Start", s);
                Global.gKonten = new Procs.MibelixKonten();
                Global.gKonten.Fill(Global.gDB);
                Global.gOptions = new Global.ShowImportOptions();
                Global.gKat = new Procs.MibelixKategorien(Global.gDB);
                Global.gKatParser = new MibelixKategorie();
                Global.gGlaeubigerID = new WpfControls.clsGlaeubigerID();
                Global.gGlaeubigerID.Load(Global.gDB);
                // The new path setting is tried first and the older one is kept as a fallback.
                // SetImportPath uses both.
                Global.gBancoPathFlag = MibelixOption.mibelixSettings.PathImportExport;
                Global.gBancoPathFlag_old = MibelixOption.mibelixSettings.PathImExBanco;
                k.FillKontoGrid();
                // With no accounts, the account-based choices are disabled and the mode is forced
                // to Empfänger. This also overrides a Zahlung or OPOS mode chosen by
                // InitialiseImport.
                if (k.cboKonto.Items.Count < 1)
                {
                    s.rbUms.IsEnabled = false;
                    s.rbZahlungen.IsEnabled = false;
                    s.rbEmpf.IsChecked = true;
                    Global.gImport = Global.eImport.Empfänger;
                }
                // The OPOS choice and the chkXMLDurch box are only enabled when the
                // Jahresabschluss function is allowed.
                s.rbOPOS.IsEnabled = MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.Jahresabschluss, false);
                d.chkXMLDurch.IsEnabled = MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.Jahresabschluss, false);
                Global.gFormat = Global.eFormat.CSV;
                // SetPaths must run before SetImportPath, because that method falls back to
                // Global.gsPathAppData. SetImport then builds the pages for the chosen mode.
                this.SetPaths();
                this.SetImportPath();
                this.SetImport();
                Global.SetLookAndFeel();
            }
            else
            {
                this.SetPaths();
                Global.gFormat = Global.eFormat.CSV;
            }
        }
        /// <summary>
        /// Shows the full exception text and marks it handled, so the application keeps running
        /// instead of ending on the error.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string text = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();
            MessageBox.Show(text, "Import-Assistent", MessageBoxButton.OK, MessageBoxImage.Hand);
            e.Handled = true;
        }
        private void OnWizardBackClick(object sender, EventArgs e)
        {
            // In multipay or OPOS mode, going back to the Format page applies the button 0 lock
            // again, the one InitialiseImport set after skipping Start.
            if (Global.gbMultiPay || Global.gbOPOS)
            {
                if (wiz.GetPage() == f) wiz.EnableButton(0, false);
            }
        }
        private void OnWizardCloseClick(object sender, EventArgs e)
        {        
            this.Close();
        }
        private void OnWizardFinishClick(object sender, EventArgs e)
        {            
            this.Close();
        }
        /// <summary>
        /// Closes all eight page objects and removes the exception handler. A fresh delegate works
        /// for removal because delegates with the same target and method compare equal. Resetting
        /// the flags and setting gImport to Umsätze means the next window starts in the default
        /// mode.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            s.Close();
            k.Close();
            f.Close();
            fe.Close();
            d.Close();
            i.Close();
            o.Close();
            v.Close();
            Global.gfrmImport = null;
            this.Dispatcher.UnhandledException -= new DispatcherUnhandledExceptionEventHandler(this.OnDispatcherUnhandledException);
            Global.gbMultiPay = false;
            Global.gbOPOS = false;
            Global.gImport = Global.eImport.Umsätze;
        }
        /// <summary>
        /// Copies five settings into Global: the data, app-data and root paths and the two Verlauf
        /// values.
        /// </summary>
        private void SetPaths()
        {
            Global.gsPathFixData = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathData);
            Global.gsPathAppData = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathAppData);
            Global.gsPathRoot = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathRoot);
            Global.gVerlauf1 = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Verlauf1);
            Global.gVerlauf2 = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Verlauf2);
        }
        public void SetImportPath()
        {
            // The import/export path is chosen through a fallback chain: the current path setting
            // first, then the older setting if the first is null or empty, then the app-data path.
            // For example, an empty PathImportExport with a filled PathImExBanco uses
            // PathImExBanco.
            Global.gsPathImEx = MibelixOption.GetSetting(Global.gBancoPathFlag);
            if (Global.gsPathImEx == "" || Global.gsPathImEx == null) Global.gsPathImEx = MibelixOption.GetSetting(Global.gBancoPathFlag_old);
            if (Global.gsPathImEx == "" || (Global.gsPathImEx == null)) Global.gsPathImEx = Global.gsPathAppData;
            // Each file format gets its own open-dialog filter and default extension. In every
            // case that sets them, the start file name is the chosen folder.
            switch (Global.gBancoPathFlag)
            {
                case MibelixOption.mibelixSettings.PathImportExport:
                    Global.gFilter = "kommagetrennte Werte (*.csv)|*.csv|Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".csv";
                    Global.gDateiname = Global.gsPathImEx;
                    break;
                case MibelixOption.mibelixSettings.PathImExSWIFT:
                    Global.gFilter = "SWIFT MT 940 (*.sta)|*.sta|Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".sta";
                    Global.gDateiname = Global.gsPathImEx;
                    break;
                case MibelixOption.mibelixSettings.PathImExQif:
                    Global.gFilter = "QIF Dateien (*.qif)|*.qif|Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".qif";
                    if (Global.gDaten == Global.eDaten.dKAT) Global.gDateiname = Global.gsPathImEx;
                    else Global.gDateiname = Global.gsPathImEx;
                    break;
                case MibelixOption.mibelixSettings.PathImExOFX:
                    Global.gFilter = "OFX Dateien (*.ofx)|*.ofx|Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".ofx";
                    Global.gDateiname = Global.gsPathImEx;
                    break;
                case MibelixOption.mibelixSettings.PathImExAlfusr:
                case MibelixOption.mibelixSettings.PathImport:
                    Global.gFilter = "XML Format (*.xml)|*.xml|Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".xml";
                    Global.gDateiname = Global.gsPathImEx;
                    break;
                case MibelixOption.mibelixSettings.PathImMibelixCRE:
                case MibelixOption.mibelixSettings.PathImExCRE:
                    Global.gFilter = "DTA-Datei (*.dta)|*.dta|Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".dta";
                    Global.gDateiname = Global.gsPathImEx;
                    break;
                // The DTAUS and SEPA flags change nothing, so Global.gFilter, gDefaultExtension
                // and gDateiname keep their earlier values, and d.Filename gets the previous name.
                case MibelixOption.mibelixSettings.PathImExDTAUS:
                    break;
                case MibelixOption.mibelixSettings.PathImExSepa:
                    break;
                case MibelixOption.mibelixSettings.PathImMibelixDTAUS:
                    break;
                case MibelixOption.mibelixSettings.PathImMibelixSEPA:
                    break;
            }
            d.Filename = Global.gDateiname;
        }
        public void SetImport()
        {
            // Everything after Start is removed first, so calling SetImport again after a mode
            // change cannot leave pages from the old mode behind.
            wiz.RemoveAllButFirstPage(); // nach Start
            switch (Global.gImport)
            {
                // Transactions use the fullest sequence: six pages after Start. The Optionen page
                // gets the "_Übernehmen" button text, and Info offers "_Neuer Import".
                case Global.eImport.Umsätze:
                    wiz.AddPage("Format", f);
                    wiz.AddPage("Konto", k);
                    wiz.AddPage("Datei", d);
                    wiz.AddPage("Vorschau", v);
                    wiz.AddPage("Optionen", o, "_Übernehmen");
                    wiz.AddPage("Info", i, "_Neuer Import");
                    f.ShowFormats();
                    k.CheckOption();
                    Global.gDaten = Global.eDaten.dUMS;
                    break;
                // Payee, mandate and category imports have no Konto or Optionen page, so Vorschau
                // carries the "_Übernehmen" button text.
                case Global.eImport.Empfänger:
                    wiz.AddPage("Format", f);
                    wiz.AddPage("Datei", d);
                    wiz.AddPage("Vorschau", v, "_Übernehmen");
                    wiz.AddPage("Info", i, "_Neuer Import");
                    f.ShowFormats();
                    Global.gDaten = Global.eDaten.dEMP;
                    break;
                case Global.eImport.Mandat:
                    wiz.AddPage("Format", f);
                    wiz.AddPage("Datei", d);
                    wiz.AddPage("Vorschau", v, "_Übernehmen");
                    wiz.AddPage("Info", i, "_Neuer Import");
                    f.ShowFormats();
                    Global.gDaten = Global.eDaten.dMAN;
                    break;
                case Global.eImport.Kategorien:
                    wiz.AddPage("Format", f);
                    wiz.AddPage("Datei", d);
                    wiz.AddPage("Vorschau", v, "_Übernehmen");
                    wiz.AddPage("Info", i, "_Neuer Import");
                    f.ShowFormats();
                    Global.gDaten = Global.eDaten.dKAT;
                    break;
                case Global.eImport.Zahlung:
                    wiz.AddPage("Format", f);
                    if (!Global.gbMultiPay) wiz.AddPage("Konto", k);
                    wiz.AddPage("Datei", d);
                    wiz.AddPage("Vorschau", v);
                    wiz.AddPage("Optionen", o, "_Übernehmen");
                    wiz.AddPage("Info", i, "_Neuer Import");
                    f.ShowFormats();
                    Global.gDaten = Global.eDaten.dZSS;
                    break;
                // A standalone OPOS run (gbOPOS) leaves out the Info page, so Vorschau is the last
                // page.
                case Global.eImport.OPOS:
                    wiz.AddPage("Format", f);
                    wiz.AddPage("Konto", k);
                    wiz.AddPage("Datei", d);
                    wiz.AddPage("Vorschau", v);
                    if (!Global.gbOPOS) wiz.AddPage("Info", i, "_Neuer Import");
                    f.ShowFormats();
                    Global.gDaten = Global.eDaten.dOPS;
                    break;
            }
            // SetInput runs after the page list is built, including for modes such as
            // Screenscraping or TAN that add no pages here.
            d.SetInput();
        }
        /// <summary>
        /// Cuts every page after index iPage, then adds Optionen only when bAdd is true. Info is
        /// always added last.
        /// </summary>
        public void AddRemovePage(int iPage, bool bAdd)
        {
            wiz.RemoveAllPagesAfter(iPage);
            if (bAdd) wiz.AddPage("Optionen", o, "_Übernehmen");
            wiz.AddPage("Info", i, "_Neuer Import");
        }
        /// <summary>
        /// Rebuilds everything after Datei. The Felder page is placed before Vorschau only when
        /// bInsert is true, while Optionen and Info are added in both cases.
        /// </summary>
        public void InsertField(bool bInsert)
        {
            wiz.RemoveAllPagesAfter("Datei");
            if (bInsert)
            {
                wiz.AddPage("Felder", fe);
                wiz.AddPage("Vorschau", v);
                wiz.AddPage("Optionen", o, "_Übernehmen");
            }
            else
            {
                wiz.AddPage("Vorschau", v);
                wiz.AddPage("Optionen", o, "_Übernehmen");
            }
            wiz.AddPage("Info", i, "_Neuer Import");
        }
        public void AddOption()
        {
            // Reaches the wizard through Global.gfrmImport instead of this. The two are the same
            // object while the window is open, because Init sets it and Window_Closed clears it.
            Global.gfrmImport.wiz.RemoveAllPagesAfter("Vorschau");
            wiz.AddPage("Optionen", o, "_Übernehmen");
            wiz.AddPage("Info", i, "_Neuer Import");
        }
        public void RemovePage(string sPage)
        {
            wiz.RemovePage(sPage);
        }
        /// <summary>
        /// True rebuilds Optionen and Info after Vorschau. False removes Optionen only for
        /// Empfänger, Kategorien and Mandat imports; other modes keep it.
        /// </summary>
        public void InsertOption(bool bInsert)
        {
            if (bInsert)
            {
                wiz.RemoveAllPagesAfter("Vorschau");
                wiz.AddPage("Optionen", o, "_Übernehmen");
                wiz.AddPage("Info", i, "_Neuer Import");
            }
            else
            {
                if(Global.gImport == Global.eImport.Empfänger || Global.gImport == Global.eImport.Kategorien || Global.gImport == Global.eImport.Mandat)
                    wiz.RemovePage("Optionen");
            }
        }
        /// <summary>
        /// Does nothing while Global.prg is null, and in that case the text is not logged either.
        /// Any exception from the progress control is swallowed so that progress updates never
        /// interrupt an import. An omitted Text clears the label and appends an empty line to
        /// Global.gsResult.
        /// </summary>
        public void SetProgress(double iPcnt, string Text="")
        {
            try
            {
                if (Global.prg == null) return;
                Global.prg.Progress = iPcnt;
                Global.prg.Text = Text;
                Global.gsResult = Global.gsResult + Environment.NewLine + Text;
            }
            catch { }
        }
    }
}// namespace Mibelix.Banco.Import
