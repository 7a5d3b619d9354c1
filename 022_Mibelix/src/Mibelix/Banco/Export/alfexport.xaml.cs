/*
 * Runs an export wizard window whose steps and output depend on the export type and on mode flags,
 * all kept in static Global fields. Each constructor stores the database connection in Global and
 * calls Init, which wires the wizard events, loads accounts and categories, works out folders,
 * filter and default file name, and builds the page list for Global.gExport. Constructors that
 * take a parameter string then parse it with SetParams, and LoadExport either steps through the
 * wizard or runs a saved export without user input, then closes the window. Window_Closed resets
 * the shared flags so the next window starts from the same defaults.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Mibelix.Banco.Option;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Db;
using Mibelix.Banco.Utility;


namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Interaktionslogik für MibelixExport.xaml
    /// </summary>
    public partial class MibelixExport : Window
    {
        /// <summary>
        /// Each page object is created once with the window and kept for its lifetime; SetExport
        /// adds only the ones the current export type needs, and Window_Closed calls Close on all
        /// ten.
        /// </summary>
        public Start s = new Start();
        public Konto k = new Konto();
        public Datei d = new Datei();
        public Format f = new Format();
        public Felder fe = new Felder();
        public Bereich b = new Bereich();
        public Passwort p = new Passwort();
        public AutoExport a = new AutoExport();
        public GespExport g = new GespExport();
        public ExportName n = new ExportName();

        /// <summary>
        /// Leaves Global.gDB untouched, so Init reads accounts and categories from whatever
        /// connection Global already holds.
        /// </summary>
        public MibelixExport()
        {
            this.InitializeComponent();

            Init();
        }

        public MibelixExport(Connection db) {
            this.InitializeComponent();
            // The connection must be stored before Init, because Init fills the account list and
            // the categories from Global.gDB.
            Global.gDB = db;
            Init();
        }

        /// <summary>
        /// Chaining to the connection constructor means Init runs before the parameters are parsed,
        /// so the pages are built before any mode flag is set.
        /// </summary>
        public MibelixExport(string sParams, Connection db) : this(db) {
        
            // Parsing must come before LoadExport, which chooses its action from the flags set
            // here.
            SetParams(sParams);

            LoadExport();
        }


        /// <summary>
        /// Starts the wizard for a given transaction ID and account, and always takes the gbUms
        /// branch in LoadExport.
        /// </summary>
        public MibelixExport(string sParams, Connection db, string sID, int KontoID)
        {
            this.InitializeComponent();
            Global.gDB = db;

            // Set before Init because SetExport adds the Exportname page to a transaction export
            // only when gUmsID is empty.
            Global.gUmsID = sID;
            Global.gKontoID = KontoID;
            Global.gbUms = true;

            Init();
            SetParams(sParams);

            LoadExport();
        }


        public string ResultString {
            get { return Global.gsInfo; }
        }


        private void Init()
        {

            #region init exceptions

            // Publishes this window through Global so code elsewhere can reach its pages;
            // OnWizardCloseClick reads its own page through this reference, and Window_Closed sets
            // it back to null.
            Global.gfrmExport = this;

            // Exceptions raised on this window's dispatcher are shown in a message box instead of
            // ending the application.
            this.Dispatcher.UnhandledException += OnDispatcherUnhandledException;

            #endregion

            wiz.BtnBackClicked += OnWizardBackClick;
            wiz.BtnForwardClicked += OnWizardForwardClick;
            wiz.BtnCloseClicked += OnWizardCloseClick;

            // gbBasis is true when the professional feature option is not allowed.
            Global.gbBasis = !MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.FctProFeature07);
            // The start page is added first so that RemoveAllButFirstPage in SetExport keeps it
            // when the page list is rebuilt.
            wiz.AddPage("Start", s, "");

            Global.gKonten = new MibelixKonten();
            Global.gKonten.Fill(Global.gDB);

            Global.gKat = new MibelixKategorien(Global.gDB);

            // The CSV export folder setting is the starting choice; SetExportPath picks filter,
            // extension and file name from this flag.
            Global.gBancoPathFlag = MibelixOption.mibelixSettings.Tab_Export_Datei;
            g.FillGrid();

            // Order matters: SetExportPath falls back to gsPathAppData, which SetPaths must fill
            // first, and SetExport then builds the pages from the paths already set.
            SetPaths();
            SetExportPath();
            SetExport();
            s.EnableExports();
            f.EnableFormats();

            // The separator setting holds a list index as text, so "2" selects the third entry; an
            // empty or non-numeric value leaves the selection unchanged and the first page is not
            // shown again.
            string sTrenn = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Tab_Export_Trennzeichen);
            if (sTrenn != "")
            {
                short si;
                if (short.TryParse(sTrenn, out si))
                {
                    f.cboTrenn.SelectedIndex = si;
                    wiz.ShowPage(0);
                }
            }

            a.SetOptions();
        }


        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            String sMsg;

            sMsg = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();
            MessageBox.Show(sMsg, "Export-Assistent", MessageBoxButton.OK, MessageBoxImage.Error);

            // Marking the exception handled keeps WPF from ending the application after the
            // message.
            e.Handled = true;
        }


        /// <summary>
        /// Expects the description and the mode keyword separated by a NUL character, for example
        /// "Monat\0auto", which sets gsExportBeschr to "Monat" and gbAutoExport to true. Only the
        /// first two parts are read; an unknown keyword or a missing second part leaves every mode
        /// flag false. Any exception while parsing is swallowed, leaving the flags as set up to
        /// that point.
        /// </summary>
        private void SetParams(string sParams)
        {

            try
            {
                // Mode flags are cleared before parsing so a value from an earlier window cannot
                // leak into this run.
                Global.gbClipboard = false;
                Global.gbAutoExport = false;
                Global.gbAutoADO = false;
                Global.gbADOSql = false;
                Global.gbSofortExport = false;
                Global.gbApp = false;

                // A null or empty string still leaves all six flags cleared, so no mode is active.
                if (sParams != null)
                {

                    if (sParams.Length < 1)
                        return;

                    string[] sPar = sParams.Split('\0');

                    if (sPar.Count() < 1)
                        return;

                    Global.gsExportBeschr = sPar[0];

                    if (sPar.Count() > 1)
                    {

                        if (sPar[1] == "clipboard")
                            Global.gbClipboard = true;

                        else if (sPar[1] == "auto")
                            Global.gbAutoExport = true;

                        else if (sPar[1] == "autoado")
                            Global.gbAutoADO = true;

                        else if (sPar[1] == "sql")
                            Global.gbADOSql = true;

                        else if (sPar[1] == "sofort")
                            Global.gbSofortExport = true;

                        else if (sPar[1] == "app")
                            Global.gbApp = true;
                    }
                }
            }

            catch
            {}
        }


        /// <summary>
        /// The first matching flag wins, so a transaction start ignores the other modes. Both
        /// "autoado" and "sql" lead to DoADOExport. With only clipboard or app set, or no flag at
        /// all, nothing runs here and the wizard stays open for the user.
        /// </summary>
        private void LoadExport()
        {
            
            if (Global.gbUms) DoExportUmsWithID();
            else if (Global.gbAutoExport) DoAutoExport();
            else if (Global.gbSofortExport) DoSofortExport();
            else if (Global.gbAutoADO) DoADOExport();
            else if (Global.gbADOSql) DoADOExport();
        }


        /// <summary>
        /// Hides the range, account and export name pages, then moves one step forward; in
        /// clipboard mode DoSaveToClipboard moves three more steps and closes the window.
        /// </summary>
        private void DoExportUmsWithID()
        {

            wiz.Visible("Bereich", Visibility.Collapsed);
            wiz.Visible("Konto", Visibility.Collapsed);
            wiz.Visible("Exportname", Visibility.Collapsed);

            wiz.WeiterClick();

            if (Global.gbClipboard) DoSaveToClipboard();
        }


        /// <summary>
        /// Moves the wizard forward three times in a row and then closes the window, so the work
        /// happens in whatever the pages do on each forward step.
        /// </summary>
        private void DoSaveToClipboard()
        {

            wiz.WeiterClick();
            wiz.WeiterClick();
            wiz.WeiterClick();

            Close();
        }


        private void DoAutoExport()
        {
            // Finds saved entries whose Typ is either the dEX or the dPH value; only the ID of the
            // first row returned is used.
            RecordSet rsDaten = new RecordSet("Select * from Daten where Typ = " + ((int)MibelixDaten.eTyp.dEX).ToString() + " or Typ = " + ((int)MibelixDaten.eTyp.dPH).ToString(), Global.gDB);

            rsDaten.MoveFirst();

            // With no matching row the export is skipped and the window simply closes.
            if (!rsDaten.EOF)
            {

                int lID = rsDaten.GetLong("ID");
                rsDaten.Close();

                // Turns verbose output off for this unattended run and uses the file name
                // SetExportPath produced during Init as the base name.
                Global.gbVerbose = false;
                Global.gBaseDateiname = Global.gDateiname;

                g.DoExport(lID);
            }
        
            Close();
        }


        /// <summary>
        /// Same flow as DoAutoExport, but looks for the dAE or dPH entry types, and when none
        /// exists shows step-by-step instructions for defining one before closing.
        /// </summary>
        private void DoSofortExport()
        {
            RecordSet rsDaten = new RecordSet("Select * from Daten where Typ = " + ((int)MibelixDaten.eTyp.dAE).ToString() + " or Typ = " + ((int)MibelixDaten.eTyp.dPH).ToString(), Global.gDB);

            rsDaten.MoveFirst();

            if (!rsDaten.EOF)
            {
                int lID = rsDaten.GetLong("ID");
                rsDaten.Close();

                Global.gbVerbose = false;
                Global.gBaseDateiname = Global.gDateiname;

                g.DoExport(lID);
            }
            else
            {
                string sMessage = "Bitte definieren Sie im MIBELIX-BanCo Export-Assistenten unter 'Konfiguration' einen beliebigen zuvor gespeicherten Export als 'Sofort-Export'." + Environment.NewLine +
                    Environment.NewLine +
                    "So gehen Sie dabei vor:" + Environment.NewLine +
                    Environment.NewLine +
                    "1. Führen Sie über 'Datei > Export' zunächst den gewünschten Export aus." + Environment.NewLine +
                    "2. Speichern Sie im letzten Fenster den Export." + Environment.NewLine +
                    "3. Öffnen Sie erneut 'Datei > Export'." + Environment.NewLine +
                    "4. Wählen Sie 'Automatischen Export konfigurieren'." + Environment.NewLine +
                    "5. Klicken Sie auf 'Weiter'." + Environment.NewLine +
                    "6. Wählen Sie unten den nach Klick auf 'Sofort-Export' auszuführenden Export." + Environment.NewLine +
                    "7. Klicken Sie auf 'Speichern'.";
                MessageBox.Show(sMessage, "Sofort-Export");
            }

            Close();
        }


        /// <summary>
        /// Runs the static Access export directly, with no wizard steps, and closes the window.
        /// </summary>
        private void DoADOExport()
        {
            Export.DoExportACCESS();
            Close();
        }


        /// <summary>
        /// Reads the data, personal and program folders from the settings into Global, where
        /// SetExportPath uses the personal folder as its fallback.
        /// </summary>
        private void SetPaths()
        {
            Global.gsPathFixData = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Tab_Allgemein_DatenOrdner);
            Global.gsPathAppData = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Tab_Allgemein_PersonalOrdner);
            Global.gsPathRoot = MibelixOption.GetSetting(MibelixOption.mibelixSettings.Tab_Allgemein_ProgOrdner);
        }
        

        /// <summary>
        /// Builds the output folder, file dialog filter, default extension and file name for the
        /// format chosen by gBancoPathFlag. Public so the file name can be rebuilt after the flag
        /// or the data type changes.
        /// </summary>
        public void SetExportPath()
        {
            
            string sExtension = d.txtDatei.Text.Trim();

            if(sExtension.Trim().Length > 0) sExtension = System.IO.Path.GetDirectoryName(sExtension) + "\\" + System.IO.Path.GetFileNameWithoutExtension(sExtension);
            else sExtension = "";
            

            // An empty or missing folder setting for the current format falls back to the personal
            // folder read by SetPaths.
            Global.gsPathImEx = MibelixOption.GetSetting(Global.gBancoPathFlag);
            if (Global.gsPathImEx == "" || Global.gsPathImEx == null) Global.gsPathImEx = Global.gsPathAppData;

            // Ensures the folder ends in a backslash so plain file names can be appended, for
            // example "D:\Out" becomes "D:\Out\" and the CSV case yields "D:\Out\Export.csv".
            if (!(Global.gsPathImEx[Global.gsPathImEx.Length - 1] == '\\')) Global.gsPathImEx += "\\";


            switch (Global.gBancoPathFlag)
            {

                case MibelixOption.mibelixSettings.Tab_Export_Datei:

                    // Filters use the file dialog form of description and pattern pairs joined by
                    // "|".
                    Global.gFilter = "kommagetrennte Werte (*.csv)|*.csv|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".csv";

                    // Category data gets its own default file name; the QIF case does the same.
                    if (Global.gDaten == Global.eDaten.dKAT) Global.gDateiname = Global.gsPathImEx + "Export_Kat.csv";
                    else Global.gDateiname = Global.gsPathImEx + "Export.csv";
                    break;

                case MibelixOption.mibelixSettings.Tab_MT940_Datei:

                    Global.gFilter = "SWIFT MT 940 (*.sta)|*.sta|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".sta";

                    Global.gDateiname = Global.gsPathImEx + "Export.sta";
                    break;

                case MibelixOption.mibelixSettings.Tab_ADB_Datei:

                    Global.gFilter = "MIBELIX-Datenbank (*.adb)|*.adb";
                    Global.gDefaultExtension = ".adb";

                    Global.gDateiname = Global.gsPathImEx + "Export.adb";
                    break;

                case MibelixOption.mibelixSettings.Tab_ADOX_Datei:

                    Global.gFilter = "ADO-Datenbank (*.mdb)|*.mdb";
                    Global.gDefaultExtension = ".mdb";

                    // The stored setting may already be a full .mdb file path rather than a
                    // folder; only then is it used as is. The check runs after a backslash was
                    // appended, so a stored file path now ends in "\", which is dropped again.
                    if (!Global.gsPathImEx.EndsWith(".mdb\\")) Global.gDateiname = Global.gsPathImEx + "ADOExport.mdb";
                    else Global.gDateiname = Global.gsPathImEx.TrimEnd('\\');
                    break;

                case MibelixOption.mibelixSettings.Tab_Depot_Datei:

                    Global.gFilter = "kommagetrennte Werte (*.csv)|*.csv|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".csv";

                    Global.gDateiname = Global.gsPathImEx + "Export_Depot.csv";
                    break;

                 case MibelixOption.mibelixSettings.Tab_QIF_Datei:

                    Global.gFilter = "QIF Dateien (*.qif)|*.qif|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".qif";

                    if (Global.gDaten == Global.eDaten.dKAT) Global.gDateiname = Global.gsPathImEx + "Export_Kat.qif";
                    else Global.gDateiname = Global.gsPathImEx + "Export.qif";
                    break;

                case MibelixOption.mibelixSettings.Tab_OFX_Datei:

                    Global.gFilter = "OFX Dateien (*.ofx)|*.ofx|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".ofx";

                    Global.gDateiname = Global.gsPathImEx + "Export.ofx";
                    break;

                case MibelixOption.mibelixSettings.Tab_DATEV_Datei:

                    Global.gFilter = "TXT Dateien (*.txt)|*.txt|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".txt";

                    Global.gDateiname = Global.gsPathImEx + "DATEV.txt";
                    break;


                case MibelixOption.mibelixSettings.Tab_Export_CAMT_Datei:

                    Global.gFilter = "XML Dateien (*.xml)|*.xml|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".xml";

                    Global.gDateiname = Global.gsPathImEx + "Export_CAMT.xml";
                    break;

                case MibelixOption.mibelixSettings.Tab_Excel_Datei:

                    Global.gFilter = "XML Dateien (*.xls)|*.xml|" + "Alle Dateien (*.*)|*.*";
                    Global.gDefaultExtension = ".xls";

                    Global.gDateiname = Global.gsPathImEx + "Export_Excel.xls";
                    break;


                // An unmatched flag leaves the previous filter, extension and file name in place.
                default: break;
            }


            // Runs for every flag, so the unmatched case passes on the earlier gDateiname
            // unchanged.
            d.Filename = Global.gDateiname;
        }
        

        /// <summary>
        /// Rebuilds the page list for Global.gExport, keeping only the start page and adding the
        /// rest in order. The extra formats and the five file options are hidden first and only the
        /// transaction export makes them visible again. When gbChangeGespExport is set, the fill
        /// and show calls are skipped and only the pages are added; the ADO case fills the account
        /// grid either way. Types not listed leave just the start page.
        /// </summary>
        public void SetExport()
        {
            wiz.RemoveAllButFirstPage();
            SetFormats(false);

            d.ShowOptions(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);

            switch (Global.gExport)
            {
                case Global.eExport.Umsätze:
                    wiz.AddPage("Konto", k, "");
                    wiz.AddPage("Format", f, "");
                    wiz.AddPage("Bereich", b, "");
                    wiz.AddPage("Felder", fe, "");
                    wiz.AddPage("Datei", d, "_Starten");
                    // A transaction export started with an ID has no export name page, which
                    // matches DoExportUmsWithID hiding it.
                    if (Global.gUmsID == "") wiz.AddPage("Exportname", n, "_Neuer Export");

                    if (!Global.gbChangeGespExport)
                    {
                        // Because this sits inside the check, editing a saved transaction export
                        // keeps the DATEV, MT940, OFX and QIF choices hidden.
                        SetFormats(true);
                        k.FillKontoGrid();
                    }
                    d.ShowOptions(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible);
                    break;

                case Global.eExport.Empfänger:
                    wiz.AddPage("Format", f, "");
                    wiz.AddPage("Felder", fe, "");
                    wiz.AddPage("Datei", d, "_Starten");
                    wiz.AddPage("Exportname", n, "_Neuer Export");

                    if (!Global.gbChangeGespExport)
                    {
                        fe.FillFelder();
                        f.ShowFormats();
                    }
                    break;

                case Global.eExport.Depot:
                    wiz.AddPage("Konto", k, "");
                    wiz.AddPage("Format", f, "");
                    wiz.AddPage("Felder", fe, "");
                    wiz.AddPage("Datei", d, "_Starten");
                    wiz.AddPage("Exportname", n, "_Neuer Export");

                    if (!Global.gbChangeGespExport)
                    {
                        k.FillKontoGrid();
                        fe.FillFelder();
                        f.ShowFormats();
                    }
                    break;

                case Global.eExport.Kategorien:
                    wiz.AddPage("Format", f, "");
                    wiz.AddPage("Felder", fe, "");
                    wiz.AddPage("Datei", d, "_Starten");
                    wiz.AddPage("Exportname", n, "_Neuer Export");

                    if (!Global.gbChangeGespExport) {
                        fe.FillFelder();
                        f.ShowFormats();
                    }
                    break;


                // Pages here are start (0), password (1), file (2) and export name (3);
                // OnWizardCloseClick relies on that index 3.
                case Global.eExport.Access:
                    wiz.AddPage("Passwort", p, "");
                    wiz.AddPage("Datei", d, "_Starten");
                    wiz.AddPage("Exportname", n, "_Neuer Export");
                    break;


                case Global.eExport.Gespeichert:
                    wiz.AddPage("Export", g, "");
                    break;


                case Global.eExport.Auto:
                    wiz.AddPage("Konfiguration", a, "");
                    break;
                 
                
                case Global.eExport.ADO:
                    wiz.AddPage("Konto", k, "");
                    wiz.AddPage("Datei", d, "_Starten");
                    wiz.AddPage("Exportname", n, "_Neuer Export");
                    k.FillKontoGrid();
                    break;


                case Global.eExport.TANListe:
                    wiz.AddPage("Datei", d, "_Starten");
                    wiz.AddPage("Exportname", n, "_Neuer Export");
                    break;


                default: break;
            }
        }


        /// <summary>
        /// With false all six additional format choices are hidden. With true they are shown only
        /// for the transaction export; for other types the method returns and leaves them as they
        /// were.
        /// </summary>
        private void SetFormats(bool bAllVisible = true)
        {

            if (!bAllVisible)
            {
                f.rbDatev.Visibility = Visibility.Collapsed;
                f.rbMT940.Visibility = Visibility.Collapsed;
                f.rbOFX.Visibility = Visibility.Collapsed;
                f.rbQIF.Visibility = Visibility.Collapsed;
                f.rbQIFMM.Visibility = Visibility.Collapsed;
                f.rbQIFTT.Visibility = Visibility.Collapsed;
            }
            else
            {
                switch (Global.gExport)
                {

                    case Global.eExport.Umsätze: break;
                   
                    default: return;
                }


                f.rbDatev.Visibility = Visibility.Visible;
                f.rbMT940.Visibility = Visibility.Visible;
                f.rbOFX.Visibility = Visibility.Visible;
                f.rbQIF.Visibility = Visibility.Visible;
                f.rbQIFMM.Visibility = Visibility.Visible;
                f.rbQIFTT.Visibility = Visibility.Visible;
            }
        }


        private void OnWizardBackClick(object sender, EventArgs e)
        {
        }


        private void OnWizardForwardClick(object sender, EventArgs e) {

            int i = wiz.GetCurrentPage();
        }


        public void ClickForward()
        {
            this.OnWizardForwardClick(null, null);
        }
        

        /// <summary>
        /// On the export name page of the Access export, a checked name box makes Plausi run on
        /// that page before the window closes; on any other page or type the window closes
        /// directly.
        /// </summary>
        private void OnWizardCloseClick(object sender, EventArgs e)
        {
            int i = wiz.GetCurrentPage();

            if(Global.gExport == Global.eExport.Access && i == 3)
            {
                    if(Global.gfrmExport.n.chkName.IsChecked.Value)
                    {
                        Global.gfrmExport.n.Plausi();
                    }
            }

            Close();
        }


        /// <summary>
        /// Closes every page object and resets the mode flags, verbosity, transaction ID (to ""),
        /// account ID (to -1) and the edit flag, so a later window starts with defaults even if
        /// SetParams is never called.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {

            f.Close();
            fe.Close();
            k.Close();
            s.Close();
            b.Close();
            p.Close();
            g.Close();
            d.Close();
            n.Close();
            a.Close();


            Global.gbClipboard = false;
            Global.gbAutoExport = false;
            Global.gbAutoADO = false;
            Global.gbADOSql = false;
            Global.gbSofortExport = false;
            Global.gbApp = false;
            Global.gbVerbose = true;
            Global.gUmsID = "";
            Global.gKontoID = -1;
            Global.gbUms = false;

            // Clears the shared window reference so nothing reaches a closed window through
            // Global.
            Global.gfrmExport = null;

            Global.gbChangeGespExport = false;
        }
    }
}
