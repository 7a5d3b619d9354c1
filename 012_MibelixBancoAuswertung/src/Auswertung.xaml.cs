/*
 * Hosts the evaluation wizard window and connects it to shared state in Global. The chosen
 * constructor stores the database connection, a fresh AuswData and the chart there. Init then
 * fills the pages and, in the change modes, restores them from Global.gAusw. The window keeps one
 * instance of each wizard page: the Variante page is added once in Init, and SetAuswertung
 * rebuilds the pages after it whenever the variant changes. Finishing sets Global.gResult to "OK"
 * and stores the settings in Global.gAusw.Einstellung, closing sets it to empty, and Window_Closed
 * closes all five pages and any open record set and clears Global.gfrmAusw.
 */
using System;
using Microsoft;
using Microsoft.CSharp;
using System.Drawing.Imaging;

using System.Windows;
using System.Windows.Controls;

using Mibelix.Banco.Charts.Controls;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Auswertung
{
    public partial class MibelixAuswertung
    {
        /// <summary>
        /// Wizard pages are created once with the window and added to wiz by Init and
        /// SetAuswertung. a, vo and z are public, so code holding Global.gfrmAusw can reach them,
        /// as DoAuswertung does with vo.
        /// </summary>
        public Auswahl a = new Auswahl();
        private Konto k = new Konto();
        private Variante v = new Variante();
        public Vorschau vo = new Vorschau();
        public Zeitraum z = new Zeitraum();

        /// <summary>
        /// Standalone start: no connection is stored here, so Global.gDB keeps its earlier value,
        /// and Init runs in whatever Global.gModus currently holds.
        /// </summary>
        public MibelixAuswertung()
        {
            InitializeComponent();
            Global.gAusw = new AuswData();
            Global.gChart = new UCBanco7Chart();
            Global.gChart.ChartTypeAsInt = 0;
            Init();
        }

        /// <summary>
        /// Passes an empty parameter, so DoAuswertung takes the plain Init path with a default
        /// type-0 chart.
        /// </summary>
        public MibelixAuswertung(Connection db)
        {
            Global.gChart = new UCBanco7Chart();
            Global.gChart.ChartTypeAsInt = 0;
            DoAuswertung(db, "", Global.gChart);
        }

        public MibelixAuswertung(Connection db, string sParam)
        {
            Global.gChart = new UCBanco7Chart();
            Global.gChart.ChartTypeAsInt = 0;
            DoAuswertung(db, sParam, Global.gChart);
        }

        /// <summary>
        /// Uses the caller's chart; DoAuswertung falls back to a new type-0 chart when mChart is
        /// null.
        /// </summary>
        public MibelixAuswertung(Connection db, string sParam, UCBanco7Chart mChart)
        {
            DoAuswertung(db, sParam, mChart);
        }

        /// <summary>
        /// Shared setup for the connection constructors. InitializeComponent must run before Init
        /// touches wiz and the pages. The dispatcher handler keeps exceptions raised on this
        /// window's thread from ending the program.
        /// </summary>
        private void DoAuswertung(Connection db, string sParam, UCBanco7Chart mChart)
        {
            InitializeComponent();
            this.Dispatcher.UnhandledException += OnDispatcherUnhandledException;

            // sParam:
            // "" –> normaler Aufruf
            // LoadStart –> macht eine StartAuswertung
            // ChangeStart –> ändert die StartAuswertung
            // alles Andere wird als ehemaliger Auswdata-Eintrag gesehen

            Global.gDB = db;
            Global.gAusw = new AuswData();
            // The log path is the user folder setting with BanCo.log appended.
            Global.sCurUserPath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.UserPath) + "BanCo.log";

            if (mChart != null)
                Global.gChart = mChart;
            else
            {
                Global.gChart = new UCBanco7Chart();
                Global.gChart.ChartTypeAsInt = 0;
            }

            // LoadStart only shows the start evaluation on the given chart without gradient; Init
            // is not called, so the wizard pages stay unfilled in this mode.
            if (sParam == "LoadStart")
            {
                Global.gChart = mChart;
                Global.gChart.WithoutGradient = true;
                if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.LeseFarben, false))
                    MibelixOption.Farben.LeseFarben(Global.gDB);
                StartAuswertung.ShowStartAuswertung(Global.gChart);
            }
            else if (sParam == "ChangeStart")
            {
                Global.gChart = new UCBanco7Chart();
                Global.gChart.ChartTypeAsInt = 0;
                Global.gChart.WithoutGradient = true;
                // GetLookAndFeel must follow Init, because Init is what stores this window in
                // Global.gfrmAusw.
                StartAuswertung.ChangeStartAuswertung();
                Init();
                Global.gfrmAusw.vo.GetLookAndFeel();
            }
            else if (sParam == "")
                Init();
            else
            {
                // Any other value is handed to Global.FillParameters. Setting modChange and bOK
                // afterwards makes Init take its restore branch and put the loaded values into the
                // pages.
                Global.gChart = new UCBanco7Chart();
                Global.gChart.ChartTypeAsInt = 0;
                Global.gChart.WithoutGradient = true;
                Global.FillParameters(sParam);
                Global.gModus = Global.eModus.modChange;
                Global.bOK = true;
                Init();
            }
        }

        public string AuswData
        {
            get { return Global.gAuswData; }
        }
        public string Result
        {
            get { return Global.gResult; }
        }
        public string Titel
        {
            get { return Global.gAusw.Titel; }
        }

        /// <summary>
        /// Builds a caption from title, account, range and comparison. The account part is the
        /// first account's name for a positive KontoID and "alle Konten" for a negative one. For
        /// zero it is the first entry of Konten followed by ",... ", or empty if Konten is empty.
        /// Example: title "A", KontoID -1, Bereich "alle", Darstellung 3 gives "A - alle Konten -
        /// alle - Quartalsvergleich". Darstellung codes other than the five listed drop the last
        /// part, and any exception returns the bare title.
        /// </summary>
        public string VariantenString
        {
            get
            {
                try
                {
                    string sHelp = "";
                    string sTitel = Global.gAusw.Titel;
                    string sKonto = "";
                    string sBereich = Global.gAusw.Bereich;
                    int iK = 0;

                    if (Global.gAusw.KontoID > 0)
                        sKonto = Global.gAusw.KontoGet(0).Kontoname;
                    else if (Global.gAusw.KontoID < 0)
                        sKonto = "alle Konten";
                    else
                    {
                        foreach (clsKonto Konto in Global.gAusw.Konten)
                        {
                            sKonto = sKonto + Global.gAusw.KontoGet(iK).Kontoname + ",... ";
                            break;
                        }
                    }
                    switch (Global.gAusw.Darstellung)
                    {
                        case 1:
                            sHelp = "Monatsvergleich";
                            break;
                        case 3:
                            sHelp = "Quartalsvergleich";
                            break;
                        case 12:
                            sHelp = "Jahresvergleich";
                            break;
                        case 365:
                            sHelp = "Tagesvergleich";
                            break;
                        case 52:
                            sHelp = "Wochenvergleich";
                            break;
                    }
                    if (sHelp != "")
                        return sTitel + " - " + sKonto + " - " + sBereich + " - " + sHelp;
                    else
                        return sTitel + " - " + sKonto + " - " + sBereich;
                }
                catch
                {
                    return Global.gAusw.Titel;
                }
            }
        }

        public AuswData Auswertung
        {
            get { return Global.gAusw; }
        }

        public UCBanco7Chart GetChart()
        {
            return Global.gChart;
        }

        /// <summary>
        /// Order matters here. Accounts are loaded into Global.gKonten before the account grid is
        /// filled. KontoID is settled before its first booking date becomes both pickers' earliest
        /// displayed date and the stored minimum for both bounds.
        /// </summary>
        private void Init()
        {
            if (Global.gModus == Global.eModus.modChangeStart)
                vo.SetChart();
            a.FillKostenstelle();

            wiz.BtnCloseClicked += OnWizardCloseClick;
            wiz.BtnFinishClicked += OnWizardFinishClick;

            Global.gAusw.NullAnzeigen = false;
            // Stored before the pages are filled, since DoAuswertung and other code reach this
            // window and its pages through Global.gfrmAusw.
            Global.gfrmAusw = this;
            Global.rsUms = new RecordSet();
            if (Global.gModus == Global.eModus.modChangeStart)
            {
                if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.LeseFarben, false))
                    MibelixOption.Farben.LeseFarben(Global.gDB);
            }
            // The Variante page is the first page; SetAuswertung keeps it and replaces only the
            // pages after it.
            wiz.AddPage("Variante", v, "");

            Global.gKonten = new MibelixKonten();
            Global.gKonten.Fill(Global.gDB);
            k.FillKontoGrid();
            // -1 stands for all accounts, as VariantenString shows; only the change modes keep the
            // loaded KontoID.
            if (Global.gModus != Global.eModus.modChangeStart && Global.gModus != Global.eModus.modChange)
                Global.gAusw.KontoID = -1;

            z.dtVon.DisplayDateStart = Global.GetFirstDateForKonto(Global.gAusw.KontoID);
            z.dtBis.DisplayDateStart = z.dtVon.DisplayDateStart;
            Global.gMinDateVon = z.dtVon.DisplayDateStart.Value;
            Global.gMinDateBis = z.dtVon.DisplayDateStart.Value;

            z.chkNotiz.IsChecked = Mibelix.Banco.Option.MibelixOption.GetFlag(MibelixOption.mibelixFlags.Notizen);

            // The restore branch needs both bOK and a change mode. The saved selection is put back
            // only for the variant family it belongs to (category IDs or payee names), and only
            // when that list exists.
            if ((Global.bOK == true) && (Global.gModus == Global.eModus.modChangeStart || Global.gModus == Global.eModus.modChange))
            {
                v.SelectVariante(Global.gAusw.Variante);
                vo.txtAuswName.Text = Global.gAusw.Name != null ? Global.gAusw.Name : "";
                z.dtBis.DisplayDate = Global.gAusw.dBis;
                z.dtBis.SelectedDate = Global.gAusw.dBis;
                z.dtVon.DisplayDate = Global.gAusw.dVon;
                z.dtVon.SelectedDate = Global.gAusw.dVon;
                z.SetDarstellung();
                k.SetKonten();
                switch (Global.gAusw.Variante)
                {
                    case Global.eVariante.KategorieVergleich:
                    case Global.eVariante.KategorieUmsätze:
                    case Global.eVariante.KategorieEmpfänger:
                        if (Global.gAusw.AuswahlIDs != null) a.SetAuswahl();
                        break;
                    case Global.eVariante.EmpfängerVergleich:
                    case Global.eVariante.EmpfängerUmsätze:
                    case Global.eVariante.EmpfängerKategorie:
                        if (Global.gAusw.AuswahlNamen != null) a.SetEmpfAuswahl();
                        break;
                }

                Global.SetChartLookAndFeel();
            }
            else
            {
                // A new evaluation defaults to the incoming variant, a monthly view and the range
                // control. Checking rbMonth sets Darstellung to 1 through its Checked handler. The
                // pickers' change handlers check rbVon, so rbBereich is checked last to stay
                // selected.
                Global.gModus = Global.eModus.modNormal;
                Global.gAusw.dVon = z.ctlBereich.DatumVonAsDate;
                Global.gAusw.dBis = z.ctlBereich.DatumBisAsDate;
                v.SetVariante(Global.eVariante.Ein);
                z.rbMonth.IsChecked = true;
                z.dtBis.DisplayDate = System.DateTime.Now;
                z.dtBis.SelectedDate = System.DateTime.Now;
                z.dtVon.DisplayDate = System.DateTime.Now;
                z.dtVon.SelectedDate = System.DateTime.Now;
                z.rbBereich.IsChecked = true;
            }
        }

        /// <summary>
        /// Shows the full exception text and marks it handled, so the dispatcher stops there and
        /// the window stays open.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string error = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();

            MessageBox.Show(error, "Auswertung-Assistent", MessageBoxButton.OK, MessageBoxImage.Error);

            e.Handled = true;
        }

        private void OnWizardCloseClick(object sender, EventArgs e)
        {
            Global.gResult = "";
            this.Close();
        }

        /// <summary>
        /// Einstellung is filled before closing, so the caller can read it together with Result.
        /// </summary>
        private void OnWizardFinishClick(object sender, EventArgs e)
        {
            Global.gResult = "OK";
            Global.gAusw.Einstellung = Global.GetDataFromParameters();
            this.Close();
        }

        /// <summary>
        /// Rebuilds the pages after the Variante page for the current variant. The five
        /// account-level variants (EinAus, Kontostand, Umsätze, Ein, Aus) skip the Auswahl page;
        /// all others get it, and its grid is filled. Vorschau is added only in modChangeStart.
        /// </summary>
        public void SetAuswertung()
        {
            wiz.RemoveAllButFirstPage();
            switch (Global.gAusw.Variante)
            {
                case Global.eVariante.EinAus:
                case Global.eVariante.Kontostand:
                case Global.eVariante.Umsätze:
                case Global.eVariante.Ein:
                case Global.eVariante.Aus:
                    wiz.AddPage("Konto", k, "");
                    wiz.AddPage("Zeitraum", z, "");
                    if (Global.gModus == Global.eModus.modChangeStart)
                        wiz.AddPage("Vorschau", vo, "");
                    break;
                default:
                    wiz.AddPage("Konto", k, "");
                    wiz.AddPage("Auswahl", a, "");
                    wiz.AddPage("Zeitraum", z, "");
                    if (Global.gModus == Global.eModus.modChangeStart)
                        wiz.AddPage("Vorschau", vo, "");
                    a.FillGrid();
                    break;
            }
            SetOptions();
        }

        /// <summary>
        /// Enables the Zeitraum options per variant: transfers for the in/out and Kontostand
        /// variants, single-account only for the in/out variants, and notes for every variant.
        /// </summary>
        private void SetOptions()
        {
            switch (Global.gAusw.Variante)
            {
                case Global.eVariante.EinAus:
                case Global.eVariante.Ein:
                case Global.eVariante.Aus:
                    z.chkUmbuch.IsEnabled = true;
                    z.chkEinzelKto.IsEnabled = true;
                    z.chkNotiz.IsEnabled = true;
                    break;
                case Global.eVariante.Kontostand:
                    z.chkUmbuch.IsEnabled = true;
                    z.chkEinzelKto.IsEnabled = false;
                    z.chkNotiz.IsEnabled = true;
                    break;
                default:
                    z.chkUmbuch.IsEnabled = false;
                    z.chkEinzelKto.IsEnabled = false;
                    z.chkNotiz.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Record sets are closed only when present and their State() is above zero. Resetting the
        /// mode and clearing Global.gfrmAusw lets the next window start in normal mode.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            a.Close();
            k.Close();
            v.Close();
            vo.Close();
            z.Close();

            Global.gModus = Global.eModus.modNormal;

            if (Global.rsUms != null)
                if (Global.rsUms.State() > 0)
                    Global.rsUms.Close();
            if (Global.rsZus != null)
                if (Global.rsZus.State() > 0)
                    Global.rsZus.Close();
            Global.gfrmAusw = null;
        }
    }
}
