/*
 * Matches imported bank transactions against open orders and books the accepted matches as payment
 * rows. getImportedEntrys reads unreconciled rows of belmefenZAUmsatz into umsatzlisteBackup.
 * reLoadData then has fillViewJTL load open orders into compare.bestellung, and fillUmsaetze copy
 * the transactions into umsatzliste with one list view row each, whose Tag carries lvIndex, its
 * position in umsatzliste. The search button runs loopumsatz on a pool thread: compareItems scores
 * every order for each ungrouped row, fills positivBuchung or negativBuchung and sets
 * verbucheUmsatz, then highlightUmsatz colours and groups the row. The booking button runs
 * writeBackPayments, which hands each flagged transaction to verbucheUmsaetze; that opens one SQL
 * transaction per bank transaction, calls EinzelBuchung for each nonzero amount and commits only
 * if every call succeeded. The transaction lists, the comparer and asWorker are static, so all
 * instances of the form share the same data.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Threading;
using System.ComponentModel;
using ComponentOwl.BetterListView;
using System.Reflection;
using System.Drawing.Drawing2D;
using PriveRel.settings;
using dll = RenlaZo;
using jtlWorkflows = RenlaZo.jtlWorkflows;
using wsvop = BoniGateway.ws;
using PriveRel.import;
using System.Data;

namespace PriveRel
{
    /// <summary>
    /// The list view groups are addressed by index throughout: 0 not booked, 1 booked, 2 already
    /// paid, 3 ready to book, 4 excluded, 5 credit paid out, 6 outgoing booked. This order comes
    /// from the Groups.Add calls in InitializeComponent. Subitem indices likewise follow the column
    /// order added there.
    /// </summary>
    public class ALFmain : Form
    {
        /// <summary>
        /// Kinds of partial booking that EinzelBuchung can write. Each value picks which amount
        /// field of buchungsDaten is booked. Erstattung, Bankruecklastkosten, Ausbuchung and
        /// Steuererstattung are always booked with a leading minus. Mahnkosten is negated only when
        /// the negative-fee flag is passed.
        /// </summary>
        public enum buchungsArt
        {
            Rechnungsbetrag,
            Mahnkosten,
            Skonto,
            Ueberzahlung,
            Bankruecklastkosten,
            Erstattung,
            Ausbuchung,
            Steuererstattung,
            Rundungsdifferenz,
            Vorschuss
        }
        public static import.mibelixClass ALFclass;
        /// <summary>
        /// Rows of cName and kZahlungsart for every payment method, loaded by initSettings and
        /// scanned by setZahlart.
        /// </summary>
        public static System.Data.DataTable zahlarten;
        public static String debugtext = "";
        public static String splashText = "";
        public static Int32 nType = 0; //T.B. Vom Fenster auf die nächste Buchung übertragen ( Zahlung = 0, Mahngebühr = 1)
        /// <summary>
        /// Set together with cNameZahlungsart by setZahlart. They keep their previous values when
        /// no payment method name matches.
        /// </summary>
        public static string kZahlungsart = "";
        public static string cNameZahlungsart = "";
        /// <summary>
        /// Cut-off date string used in fillViewJTL's extra OR clause. It starts six months back,
        /// the constructor moves it to 100 months back in test mode, and fillViewJTL recomputes it
        /// from the bezahltAbgleichen setting.
        /// </summary>
        public static String limitDatum = DateTime.Now.AddMonths(-6).ToString("yyyy-dd-MM");
        public static Boolean entfernZeichen = true;
        /// <summary>
        /// umsatzlisteBackup is filled from the database by getImportedEntrys. fillUmsaetze copies
        /// its references into umsatzliste, so both lists hold the same umsaetze objects and a
        /// change made through one is visible through the other.
        /// </summary>
        public static List<umsaetze> umsatzliste;
        public static List<umsaetze> umsatzlisteBackup;
        /// <summary>
        /// Holds the current order list in bestellung. bestellungBack is set by fillViewJTL to the
        /// very same list object, not a copy.
        /// </summary>
        public static comparer compare = new comparer();
        public static PriveRel.performance.PerformanceTracker performancelog = new performance.PerformanceTracker();
        public int mibelixCount;
        public string mibelixPWD;
        public string mibelixUsr;
        public int anzcounter;
        /// <summary>
        /// Created on the splash thread by showBestellSplash and closed from other threads by
        /// closeBestellSplash through Invoke.
        /// </summary>
        public splashScreen bestellSplash;
        public int blackListe;
        public string dbconnection;
        public string dbMandant;
        public bool dieLauf;
        public dll.externDLL dll;
        /// <summary>
        /// Running totals of booked transaction amounts, kept once as double and once as decimal in
        /// verBuchtergs. verbucheUmsaetze raises them after each commit, together with the verbucht
        /// counter.
        /// </summary>
        public double dVerbuchterGS;
        public string gwpwd;
        public string gwuser;
        public int jtlCount;
        /// <summary>
        /// Opened by connectJTL and used only by fillViewJTL's data reader. Every other query here
        /// goes through pluginInfo.PluginRunner.tool or a fresh SqlConnection.
        /// </summary>
        private SqlConnection jtlSQLConn;
        public string kMandant;
        public string kUser;
        public static bool validLogin = false;
        public static string MibelixUserName;
        public static string MibelixPassword;
        public bool threadStarted;
        /// <summary>
        /// True when dbo.tZahlung has an nZahlungstyp column. The constructor probes this once, and
        /// EinzelBuchung adds the column to its insert only in that case.
        /// </summary>
        public bool tzahlung_nZahlungstyp;
        /// <summary>
        /// Checked by loopumsatz before scoring each row, so setting it stops the search at the
        /// next item. button2_Click resets it before each search.
        /// </summary>
        public static bool STOPAktion = false;
        /// <summary>
        /// Static copy of the constructor's workerMode. It suppresses splash screens and list view
        /// updates, and it changes how compareItems decides and returns. A second form instance
        /// overwrites it for all instances.
        /// </summary>
        public static bool asWorker;
        public int verbucht;
        public decimal verBuchtergs;
        public bool windowStarted;
        /// <summary>
        /// When true, ALFmain_Load skips getImportedEntrys, and the import button reloads from the
        /// existing backup list instead of rereading the database.
        /// </summary>
        public bool worker;
        /// <summary>
        /// Workflows with nEvent 10 and nTyp 0, loaded by initSettings only when
        /// settings.felder.workFlows is positive. verbucheUmsaetze queues each of them once per
        /// booked incoming position.
        /// </summary>
        public List<jtlWorkflows> workFlows;
        public int zugeordnetCounter;
        private ContextMenuStrip mibelixContext;
        private ToolStripMenuItem detailsToolStripMenuItem1;
        private BetterListViewColumnHeader betterListViewColumnHeader1;
        private BetterListViewColumnHeader betterListViewColumnHeader2;
        private BetterListViewColumnHeader betterListViewColumnHeader3;
        private BetterListViewColumnHeader betterListViewColumnHeader4;
        private BetterListViewColumnHeader betterListViewColumnHeader5;
        private BetterListViewColumnHeader betterListViewColumnHeader6;
        private ContextMenuStrip jtlContext;
        private ToolStripMenuItem artikelAnzeigenToolStripMenuItem;
        private BetterListViewColumnHeader betterListViewColumnHeader15;
        private BetterListViewGroup betterListViewGroup5;
        private BetterListViewGroup betterListViewGroup6;
        private ToolStripMenuItem kbestellungToolStripMenuItem;
        private MenuStrip miniToolStrip;
        private BetterListView lvMIBELIX;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolStripMenuItem löschenToolStripMenuItem;
        private BetterListViewColumnHeader betterListViewColumnHeader7;
        private BetterListViewGroup betterListViewGroup1;
        private TableLayoutPanel tableLayoutPanel2;
        private Button btnSetup;
        private Button btnLog;
        private Button btnVerbuchen;
        private Button btnSuche;
        private Button btnUmsatz;
        private Panel panel1;
        private Label subtxt;
        private Label headlineText;
        private PictureBox pictureBox1;
        private ToolStripMenuItem ausGruppeLöschenToolStripMenuItem;
        private BetterListViewGroup betterListViewGroup2;
        private Button torvezo;
        private BetterListViewGroup betterListViewGroup3;
        private RichTextBox rtb_debug;
        private BetterListViewGroup betterListViewGroup4;
        private BetterListViewGroup betterListViewGroup7;
        public punkte.values PunkteTabelle = new PriveRel.punkte.values();
        private Button btn_auszahlung;
        private ToolStripMenuItem umsatzNichtInWawiVerbuchenSKRToolStripMenuItem;
        public string belmefenLizenz = "";

        /// <summary>
        /// Stores the connection data and user, builds the controls, hooks the grid-line painter
        /// and the double-click handler, then probes tZahlung for the optional column. The optional
        /// worker mode switches off all dialog-based progress display.
        /// </summary>
        public ALFmain(string jtlconnection, string jtluser, string jtlmand, string jtldb, string vLizenz, Boolean workerMode = false)
        {

            try
            {
                // Test mode is switched on by a file named voptestmodus.txt in the working
                // directory. It moves the default cut-off 100 months back, and any file system
                // error just leaves the default in place.
                if (System.IO.File.Exists("voptestmodus.txt"))
                {
                    limitDatum = DateTime.Now.AddMonths(-100).ToString("yyyy-dd-MM");
                }
            }
            catch (Exception)
            {
            }

            asWorker = workerMode;
            belmefenLizenz = vLizenz;
            dbconnection = jtlconnection;
            kUser = jtluser;
            kMandant = jtlmand;
            dbMandant = jtldb;
            // Must run before the event hooks below, since lvMIBELIX is created here.
            InitializeComponent();
            windowStarted = true;

            // Grid lines are otherwise drawn only for existing rows. This handler continues them
            // down to the bottom of the empty area.
            lvMIBELIX.DrawBackground += new BetterListViewDrawBackgroundEventHandler(mainViewFillGridLines);
            lvMIBELIX.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(doubleClickHandler);
            try
            {
                // COL_LENGTH gives NULL for a missing column, and ISNULL turns that into 0. So a
                // positive length means the column exists; for example, an int column reports 4.
                // Any query failure is treated as "column missing".
                tzahlung_nZahlungstyp = (Convert.ToInt32(pluginInfo.PluginRunner.tool.getSingleSQLResult("use " + pluginInfo.PluginRunner.dbName + ";SELECT ISNULL(COL_LENGTH('dbo.tZahlung','nZahlungstyp'),0)")) > 0 ? true : false);

            }
            catch (Exception)
            {
                tzahlung_nZahlungstyp = false;
            }
        }

        /// <summary>
        /// A double-click opens the same detail dialog as the Details context menu entry.
        /// </summary>
        private void doubleClickHandler(object sender, MouseEventArgs e)
        {
            detailOeffnen();
        }

        /// <summary>
        /// Used when the list has no rows. It draws a horizontal line every 20 pixels, starting at
        /// y=20, until the inner client bottom. For example, with a bottom of 100, lines are drawn
        /// at 20, 40, 60 and 80.
        /// </summary>
        private void mainViewFillEmptyGrid(object sender, BetterListViewDrawBackgroundEventArgs eventArgs)
        {
            Int32 itemHeight = 20;

            Rectangle rc = lvMIBELIX.ClientRectangleInner;

            Pen p = new Pen(lvMIBELIX.ColorGridLines, 1);

            Int32 Y = itemHeight;

            while (Y < rc.Bottom)
            {
                eventArgs.Graphics.DrawLine(p, rc.Left, Y, rc.Right - 1, Y);
                Y += itemHeight;
            }

            p.Dispose();
        }

        /// <summary>
        /// Continues the grid below the last row, using that row's outer height as the spacing.
        /// With no row it falls back to the fixed 20-pixel pattern.
        /// </summary>
        private void mainViewFillGridLines(object sender, BetterListViewDrawBackgroundEventArgs eventArgs)
        {
            // der View der gezeichnet wird.
            BetterListView View = (BetterListView)sender;

            // Letztes Item aus der View lesen
            BetterListViewItem Item = View.BottomItem;
            if (Item == null) // kein Item: Gridlinien mit Item Hight 20
            {
                mainViewFillEmptyGrid(sender, eventArgs);
                return;
            }

            // Position dess letzten Item lesen
            BetterListViewItemBounds ItemBounds = View.GetItemBounds(Item);

            //ItemHeight
            Int32 ItemHeight = ItemBounds.BoundsOuterExtended.Height;

            //ClientSpace der BetterListView
            Rectangle rc = lvMIBELIX.ClientRectangleInner;

            Pen p = new Pen(View.ColorGridLines, 1);

            // The first line lies one row height below the last row's bottom edge. For example, if
            // the last row ends at 200 and is 22 high, lines are drawn at 222, 244 and so on while
            // they stay above the client bottom.
            Int32 Y = ItemBounds.BoundsOuterExtended.Bottom + ItemHeight;

            while (Y < rc.Bottom)
            {
                eventArgs.Graphics.DrawLine(p, rc.Left, Y, rc.Right - 1, Y);
                Y += ItemHeight;
            }

            // The pen is created per paint call and disposed here to release its GDI handle.
            p.Dispose();
        }

        /// <summary>
        /// Opens a new connection into jtlSQLConn from the constructor's connection string. On
        /// failure it shows a message and returns false, which makes reLoadData skip fillViewJTL.
        /// </summary>
        private bool connectJTL()
        {
            try
            {
                jtlSQLConn = new SqlConnection(dbconnection);
                jtlSQLConn.Open();
                return true;
            }
            catch (Exception E)
            {
                MessageBox.Show("Fehler : Verbindung zur Wawi konnte nicht hergestellt werden");
                return false;
            }
        }

        /// <summary>
        /// Closes jtlSQLConn. Any exception, including a null connection, is ignored.
        /// </summary>
        private void disconnectJTL()
        {
            try
            {
                jtlSQLConn.Close();
            }
            catch (Exception E)
            {
            }
        }

        /// <summary>
        /// The text travels through the static splashText, so it has to be set before the thread
        /// starts. showBestellSplash reads it there.
        /// </summary>
        public void setBestellsplash(string text)
        {
            splashText = text;
            Thread thrMain = new Thread(showBestellSplash);
            thrMain.Start();
        }

        /// <summary>
        /// Runs on its own thread. ShowDialog blocks that thread until closeBestellSplash closes
        /// the form from elsewhere.
        /// </summary>
        public void showBestellSplash()
        {
            int count = 0;
            bool search = false;
            // This exact text is the one button2_Click sets, and it switches the splash into
            // search mode.
            if (splashText == "Suche übereinstimmung")
            {
                search = true;
            }
            // The splash shows the number of loaded orders, except for the booking splash, whose
            // text contains "Zahlungen".
            if (compare.bestellung != null)
            {
                if (!splashText.Contains("Zahlungen"))
                {
                    count = compare.bestellung.Count;
                }
            }

            bestellSplash = new splashScreen(splashText, search, count);
            bestellSplash.StartPosition = FormStartPosition.CenterScreen;
            bestellSplash.ShowDialog();
        }

        /// <summary>
        /// Waits one second, then marshals Close onto the splash thread, because the form belongs
        /// to the thread that created it.
        /// </summary>
        private void closeBestellSplash()
        {
            Thread.Sleep(1000);
            bestellSplash.Invoke(new MethodInvoker(() =>
            {
                bestellSplash.Close();
            }));
        }

        /// <summary>
        /// Loads the open orders into a new compare.bestellung list through jtlSQLConn, so
        /// connectJTL must have succeeded first. It returns the number of reader rows; _index grows
        /// even for rows whose Add failed.
        /// </summary>
        public int fillViewJTL()
        {
            if (!asWorker)
            {
                splashText = "Bestellungen werden abgerufen";
                Thread thrMain = new Thread(showBestellSplash);
                thrMain.Start();
            }
            Cursor.Current = Cursors.WaitCursor;

            var newItems = new List<BetterListViewItem>();
            int _index = 0;
            try
            {
                compare.bestellung = new List<bestellungen>();
                // The always-true AND 1=1 leaves the filter unchanged and only precedes the GROUP
                // BY built below.
                string addtionalWhere = " AND 1=1 ";
                // COUNT(belmefenRechnung.kLaufnr) makes this a grouped query, so every non-aggregated
                // expression in the SELECT list must appear here too. A new select column needs a
                // matching GROUP BY entry, or the query fails.
                addtionalWhere += " GROUP BY tbestellung.kBestellung,tbestellung.cBestellNr, tbestellung.cInetBestellNr, rechnungsadresse.cFirma, rechnungsadresse.cVorname, rechnungsadresse.cName, dbo.tKunde.cKundenNr,CAST(ROUND(vBestellungEckDaten.fWert,2) as decimal(28,2)),CAST(ROUND(vBestellungEckDaten.fWert-vBestellungEckDaten.fZahlung-vBestellungEckDaten.fGutschein-vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)),ISNULL(eazybusiness.dbo.belmefenAuftrag.nBELMEFENStatus,0),trechnung.kRechnung,ISNULL(CAST(ROUND(tversandart.fPrice,2) as decimal(28,2)),0.00),tRechnung.cRechnungsNr,tkunde.cEbayName,tbestellung.kZahlungsart,tZahlungsart.cName,tKunde.nDebitorennr,bestellhinweis.cHinweis,rechnungsadresse.cMail,dbo.tbestellung.nPlatform,dbo.tBestellung.kFirma,dbo.vBestellungEckDaten.fGutschrift,dbo.tbestellung.tKunde_kKunde,dbo.tBestellung.dErstellt,dbo.tBestellung.cVerwendungszweck,tzahlungsart.fSkontoWert,tzahlungsart.nSkontoZeitraum  ";

                SqlCommand cmd = new SqlCommand();

                SqlDataReader r;
                // USE switches the batch to the client database. The belmefen tables are named
                // with eazybusiness.dbo because they live in that database.
                string sql = "use " + dbMandant + "; ";
                // The loop reads columns by ordinal, so their order is fixed: for example, 6 is
                // fwert, 7 is fBetragOffen, 12 is a second kBestellung, 23 is fGutschrift, 25 is
                // dErstellt and 27 is countBelege. Inserting a column shifts all later ordinals.
                sql += " 		SELECT  tbestellung.cBestellNr, tbestellung.cInetBestellNr, rechnungsadresse.cFirma, rechnungsadresse.cVorname, rechnungsadresse.cName, dbo.tKunde.cKundenNr,  ";
                // The open amount is value minus payments, vouchers and credits, rounded to two
                // places. For example, 100.00 − 40.00 − 0 − 10.00 gives 50.00.
                sql += @"         CAST(ROUND(vBestellungEckDaten.fWert,2) as decimal(28,2)) as fwert, CAST(ROUND(vBestellungEckDaten.fWert-vBestellungEckDaten.fZahlung-vBestellungEckDaten.fGutschein-vBestellungEckDaten.fGutschrift,2)  as decimal(28,2)) as fBetragOffen ,tbestellung.kBestellung ,ISNULL(eazybusiness.dbo.belmefenAuftrag.nBELMEFENStatus,0) as stat,trechnung.kRechnung, ISNULL(CAST(ROUND(tversandart.fPrice,2) as decimal(28,2)),0.00) as versandkosten,tbestellung.kBestellung,trechnung.cRechnungsNr,ISNULL(tKunde.cEbayName,'') as cEbayName,tbestellung.kZahlungsart,tZahlungsart.cName,tkunde.nDebitorennr,ISNULL(bestellhinweis.cHinweis,'') as cBestellHinweisText ";
                // Takes the external id of the newest payment (highest kZahlung) whose id is
                // longer than 10 characters. When there is none the value is NULL, which reads
                // back as an empty string.
                sql += " ,( SELECT TOP 1 ISNULL(cExternalTransactionId,'') from dbo.tZahlung where tZahlung.kBestellung = tbestellung.kBestellung and LEN(cExternalTransactionId)>10 order by kZahlung DESC) as transactionId ,rechnungsadresse.cMail,dbo.tbestellung.nPlatform,dbo.tbestellung.kFirma,dbo.vBestellungEckDaten.fGutschrift,dbo.tbestellung.tKunde_kKunde,dbo.tbestellung.dErstellt";
                // countBelege counts the joined belmefenRechnung rows for the order's invoice.
                sql += " ,dbo.tBestellung.cVerwendungszweck,COUNT(eazybusiness.dbo.belmefenRechnung.kLaufnr) as countBelege,tZahlungsart.fSkontoWert,tZahlungsart.nSkontoZeitraum ";

                sql += " FROM tbestellung  ";
                sql += @"         LEFT JOIN Verkauf.tAuftragAdresse as rechnungsadresse ON rechnungsadresse.nTyp = 1 and tbestellung.kBestellung = rechnungsadresse.kAuftrag   ";
                sql += " left join tZahlungsart on tbestellung.kZahlungsart = tZahlungsart.kZahlungsart ";
                sql += " LEFT OUTER JOIN dbo.trechnung on dbo.trechnung.kRechnung = dbo.tbestellung.tRechnung_kRechnung ";
                sql += " LEFT JOIN dbo.tKunde on dbo.tbestellung.tKunde_kKunde = dbo.tKunde.kKunde ";
                sql += "        LEFT JOIN vBestellungEckDaten ON tbestellung.kBestellung = vBestellungEckDaten.kBestellung left outer join  ";
                sql += "      eazybusiness.dbo.belmefenAuftrag on eazybusiness.dbo.belmefenAuftrag.kRechnung = dbo.tbestellung.tRechnung_kRechnung and eazybusiness.dbo.belmefenAuftrag.kMandant = " + kMandant;
                sql += " LEFT OUTER JOIN  tversandart on tbestellung.tVersandArt_kVersandArt = tversandart.kVersandArt ";
                sql += " LEFT OUTER JOIN   eazybusiness.dbo.belmefenZAbgleich on eazybusiness.dbo.belmefenZAbgleich.kBestellung = dbo.tbestellung.kBestellung and eazybusiness.dbo.belmefenZAbgleich.kMandant = " + kMandant;
                sql += " left outer join Verkauf.tAuftragText as bestellhinweis on dbo.tbestellung.kBestellung = bestellhinweis.kAuftrag  ";
                sql += " LEFT OUTER JOIN eazybusiness.dbo.belmefenRechnung on eazybusiness.dbo.belmefenRechnung.kMandant = " + pluginInfo.PluginRunner.kMandant + " and eazybusiness.dbo.belmefenRechnung.kRechnung = dbo.trechnung.kRechnung ";
                // The base filter keeps orders of type 'B' that are not cancelled, have a value
                // above their payments and have no paid date.
                sql += @"         WHERE  tBestellung.cType = 'B' AND tBestellung.nStorno < 1  and vBestellungEckDaten.fWert > vBestellungEckDaten.fZahlung AND tbestellung.dBezahlt IS NULL   ";


                // A positive bezahltAbgleichen adds a branch that also loads recent orders
                // whatever their payment state. Value 2 means 12 months, 3 means 24, and 1 or any
                // other positive value means 6.
                if (settings.felder.bezahltAbgleichen > 0)
                {
                    int limitMonate = 6;
                    if (settings.felder.bezahltAbgleichen == 2) { limitMonate = 12; }
                    if (settings.felder.bezahltAbgleichen == 3) { limitMonate = 24; }
                    limitDatum = DateTime.Now.AddMonths(-limitMonate).ToString("yyyy-dd-MM");
                    // This branch has no payment conditions, so paid orders created after the
                    // cut-off are loaded too. compareItems later limits such orders to 60 days
                    // before the booking date.
                    sql += @" OR ( tBestellung.cType = 'B' AND tBestellung.nStorno < 1 and  tbestellung.dErstellt > CONVERT(datetime,'" + limitDatum + "',104) )";
                }
                // Outside worker mode, orders with a belmefenRechnung entry are loaded whatever their
                // payment state.
                if (!asWorker) { sql += " OR (eazybusiness.dbo.belmefenRechnung.kRechnung IS NOT NULL ) "; }
                sql += addtionalWhere;
                // The full statement is kept in the hidden rtb_debug box.
                rtb_debug.Text = sql;
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = jtlSQLConn;
                r = cmd.ExecuteReader();

                // Settings are reloaded here, so the artikelmatching check after the loop sees
                // fresh values. bezahltAbgleichen above was read before this reload.
                settings.felder.getSettings();
                // The skonto columns are found by name; all other columns are read by ordinal.
                int skontoPos = r.GetOrdinal("fSkontoWert");
                int skontoTage = r.GetOrdinal("nSkontoZeitraum");
                while (r.Read())
                {
                    // fGutschrift stays 0 when column 23 is NULL or cannot be parsed, because the
                    // parse exception is swallowed.
                    double fgutschrift = 0;
                    try
                    {
                        fgutschrift = double.Parse(r[23].ToString());
                    }
                    catch (Exception E)
                    {
                    }
                    // Defaults for orders without discount terms: amount 0 and a date one year
                    // back. With BetragSkonto at 0, compareItems' check 0 < difference <=
                    // BetragSkonto can never pass.
                    double skontoBetrag = 0;
                    DateTime skontoDate = DateTime.Now.AddYears(-1);
                    try
                    {
                        if (r[skontoPos].ToString() != "")
                        {
                            double skPct = double.Parse(r[skontoPos].ToString());
                            int skTage = Convert.ToInt32(r[skontoTage].ToString());
                            if (skPct > 0 && skTage > 0)
                            {
                                // The discount is a percentage of the order value, and the
                                // deadline is the creation date plus the term. For example, 200.00
                                // at 2 percent gives 4.00, due 14 days after dErstellt when
                                // nSkontoZeitraum is 14.
                                double skonto = Math.Round((double.Parse(r[6].ToString()) / 100.0 * skPct), 2);
                                skontoDate = DateTime.Parse(r[25].ToString()).AddDays(skTage);
                                skontoBetrag = skonto;
                            }
                        }
                    }
                    catch (Exception E)
                    {
                    }
                    try
                    {
                        // Betrag and Betragoffen are stored with '.' as decimal separator, because
                        // compareItems compares them as strings with values such as "0.00" and
                        // with F2-formatted amounts. lvIndex is the reader row number, which can
                        // differ from the list position after a failed row.
                        compare.bestellung.Add(new bestellungen
                        {
                            SkontoDate = skontoDate,
                            countBeleg = Convert.ToInt32(r[27].ToString()),
                            dErstellt = DateTime.Parse(r[25].ToString()),
                            cVerwendungszweck = r[26].ToString(),
                            kKunde = r[24].ToString(),
                            fGutschrift = fgutschrift,
                            BestellNr = r[0].ToString(),
                            extBestellNr = r[1].ToString(),
                            Firma = r[2].ToString(),
                            cVorname = r[3].ToString(),
                            cNachname = r[4].ToString(),
                            KundenNr = r[5].ToString(),
                            Betrag = r[6].ToString().Replace(',','.'),
                            Betragoffen = r[7].ToString().Replace(',', '.'),
                            BetragSkonto = skontoBetrag,
                            belmefen = r[9].ToString(),
                            cRechnungsNr = r[13].ToString(),
                            EbayName = r[14].ToString(),
                            kZahlungsart = r.IsDBNull(15) ? 0 : Convert.ToInt32(r[15].ToString()),
                            cNameZahlart = r[16].ToString(),
                            versandKosten = r[11].ToString(),
                            einzelArtikel = new List<artikel>(),
                            kBestellung = r.GetInt32(12),
                            kRechnung = r[10].ToString(),
                            nDebitorenNr = r[17].ToString(),
                            cBestellHinweisText = r[18].ToString(),
                            cExternalTransactionId = r[19].ToString(),
                            cMail = r[20].ToString(),
                            nPlatform = r[21].ToString(),
                            kFirma = r[22].ToString(),
                            lvIndex = _index
                        });
                    }
                    catch (Exception E)
                    {
                        // A row that fails to convert, for example because of a NULL kBestellung
                        // for GetInt32, is reported and skipped, and the loop goes on.
                        MessageBox.Show(E.ToString());
                    }
                    _index++;
                }
                r.Close();
                // Line items are needed only for article matching, so the per-order queries run
                // only with that setting.
                if (settings.felder.artikelmatching > 0)
                {
                    getArtikelPositionen();
                }

                // bestellungBack now references the same list, not a copy.
                compare.bestellungBack = compare.bestellung;
                windowStarted = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            if (!asWorker)
            {
                // Reached also after an exception, so the splash started above is always closed
                // outside worker mode.
                closeBestellSplash();
            }
            Cursor.Current = Cursors.Default;
            return _index;

        }

        /// <summary>
        /// Runs two queries per loaded order and appends the results to that order's einzelArtikel.
        /// With mahngebuehr enabled, a dunning fee is added as one more pseudo-article with
        /// quantity 1.
        /// </summary>
        private void getArtikelPositionen()
        {
            foreach (bestellungen bestell in compare.bestellung)
            {
                string sqlArtikel = "use " + dbMandant + "; ";
                // Each line amount is the unit price rounded to two places times the quantity cast
                // to int, which drops any fraction. For example, 9.99 × 3 gives 29.97.
                sqlArtikel += " select (CAST(ROUND(tbestellpos.fVKPreis,2) as decimal(28,2))*(cast(nAnzahl as int))),cString,(cast(nAnzahl as int)) as anzahl from dbo.tbestellpos where tBestellung_kBestellung =   " + bestell.kBestellung.ToString();
                foreach (DataRow dRow in pluginInfo.PluginRunner.tool.getSQLResults(sqlArtikel).Rows)
                {
                    var artikelPos = new artikel();
                    artikelPos.cBetrag = dRow[0].ToString().Replace(',', '.');
                    artikelPos.cName = dRow[1].ToString();
                    artikelPos.nAnzahl = dRow[2].ToString();
                    bestell.einzelArtikel.Add(artikelPos);
                }
                if (settings.felder.mahngebuehr > 0)
                {
                    // TOP 1 with descending nMahnstufeAktuell picks the reminder at the highest
                    // current dunning level. Its flat fee becomes the amount.
                    string mahnungen = "use " + dbMandant + "; select TOP 1 CAST(ROUND(tMahnstufe.fGebuehrPauschal,2) as decimal(28,2)) as fWert,cName,1 as anzahl from dbo.tZahlungsErinnerung left join tbestellung on tbestellung.tRechnung_kRechnung = tZahlungsErinnerung.kRechnung left join tMahnstufe on tZahlungsErinnerung.kMahnstufe = tMahnstufe.kMahnstufe where tbestellung.kBestellung = " + bestell.kBestellung.ToString() + "  order by nMahnstufeAktuell desc ";
                    foreach (DataRow nRow in pluginInfo.PluginRunner.tool.getSQLResults(mahnungen).Rows)
                    {
                        // A NULL fee reads as an empty string, and such rows are skipped.
                        if (nRow[0].ToString().Length > 0)
                        {
                            var mahnPos = new artikel();
                            mahnPos.cBetrag = nRow[0].ToString().Replace(',', '.');
                            mahnPos.cName = nRow[1].ToString();
                            mahnPos.nAnzahl = nRow[2].ToString();
                            bestell.einzelArtikel.Add(mahnPos);
                        }

                    }
                }


            }
        }

        /// <summary>
        /// Books one partial amount of a bank transaction against one order, inside the caller's
        /// connection and transaction. The steps are: an optional tZahlung row, a belmefenZAbgleich row,
        /// marking the transaction in belmefenZAUmsatz, and a belmefenLOG row. It returns false on any
        /// failure and never rolls back itself, so the caller must roll back the whole transaction.
        /// </summary>
        public bool EinzelBuchung(umsaetze umsatz, buchungsDaten position, SqlConnection _SqlConn, SqlTransaction _SQLTransaction, buchungsArt art, int nTypeBuchung, bool negativMahnkostenbuchung = false, bool tZahlung = true)
        {
            // Prefix of the payment note. For example, a Skonto booking in worker mode gets
            // "TorveZoWorker Skonto", followed by the account name and purpose text.
            string cBuchungsArt = "TorveZo";
            if (asWorker)
            {
                cBuchungsArt += "Worker ";
            }

            // A transaction key of "0" is refused before anything is written.
            if (umsatz.kUmsatz == "0") return false;
            var transactionFailed = false;
            int kZahlung = 0;
            string _buchungsHinweis = "";
            string _buchungsArt = "A";
            string buchungsArtlog = "";
            // Despite its name, _buchungsArt receives the amount string of the chosen part, with a
            // leading minus for outgoing kinds. For example, an erstattung of "12.50" becomes
            // "-12.50".
            if (art == buchungsArt.Rechnungsbetrag)
            {
                buchungsArtlog = "";
                _buchungsArt = position.fWert;
            }
            else if (art == buchungsArt.Vorschuss)
            {
                // An advance creates no tZahlung row, so its belmefenZAbgleich row carries a NULL
                // kZahlung.
                tZahlung = false;
                _buchungsArt = position.vorschussBuchung.fWert;
                buchungsArtlog = "Vorschuss";
            }
            else if (art == buchungsArt.Mahnkosten)
            {
                buchungsArtlog = "Mahnkosten";
                _buchungsArt = position.mahnkosten.fWert;
                if (negativMahnkostenbuchung)
                {
                    _buchungsArt = "-" + position.mahnkosten.fWert;
                    // The negated fee row uses booking type 6 instead of the passed one. That
                    // value drives both the SKR lookup and belmefenZAbgleich.nType.
                    nTypeBuchung = 6;
                }
            }
            else if (art == buchungsArt.Ueberzahlung)
            {
                buchungsArtlog = "Ueberzahlung";
                _buchungsArt = position.ueberzahlung.fWert;
            }
            else if (art == buchungsArt.Skonto)
            {
                buchungsArtlog = "Skonto";
                _buchungsArt = position.skonto.fWert;
            }
            else if (art == buchungsArt.Bankruecklastkosten)
            {
                buchungsArtlog = "Bankruecklastkosten";
                _buchungsArt = "-" + position.bankruecklastkosten.fWert;
            }
            else if (art == buchungsArt.Ausbuchung)
            {
                buchungsArtlog = "Bankruecklast";
                _buchungsArt = "-" + position.bankruecklastkosten.ausbuchung.fWert;
            }
            else if (art == buchungsArt.Erstattung)
            {
                buchungsArtlog = "Erstattung";
                _buchungsArt = "-" + position.erstattung.fWert;
            }
            else if (art == buchungsArt.Rundungsdifferenz)
            {
                buchungsArtlog = "Rundungsdifferenz";
                _buchungsArt = position.rundungsDifferenz.fWert;
            }
            else if (art == buchungsArt.Steuererstattung)
            {
                buchungsArtlog = "Steuererstattung";
                _buchungsArt = "-" + position.steuererstattung.fWert;
            }

            string cText = cBuchungsArt + buchungsArtlog + " " + umsatz.kontoName + " " + umsatz.Vzweck;
            // The amount is turned into comma form, so "-12.50" becomes "-12,50". The same string
            // goes into both tZahlung and belmefenZAbgleich.
            string fBetrag = _buchungsArt.Replace(".", ",");

            try
            {
                string ipk = "";
                if (tZahlung)
                {
                    // The new tZahlung key comes from spGetAndUpdatePK, run on the caller's
                    // connection and transaction.
                    ipk = Convert.ToInt32(new SqlCommand { CommandText = @"
                        use " + pluginInfo.PluginRunner.dbName + @";
                        exec dbo.spGetAndUpdatePK 'tZahlung'", Connection = _SqlConn, Transaction = _SQLTransaction, CommandType = CommandType.Text }.ExecuteScalar()).ToString();
                    kZahlung = Convert.ToInt32(ipk);

                    string nZahlungstypName = "";
                    string nZahlungstypWert = "";
                    // The optional column and its parameter are spliced in together, so the same
                    // insert works with and without nZahlungstyp.
                    if (tzahlung_nZahlungstyp)
                    {
                        nZahlungstypName = "nZahlungstyp,";
                        nZahlungstypWert = "@nZahlungstyp,";
                    }

                    string asql = @"
                        use " + pluginInfo.PluginRunner.dbName + @";

                        insert into
                            dbo.tZahlung
                        (
                            kZahlung,
                            " + nZahlungstypName + @"
                            cName,
                            dDatum,
                            fBetrag,
                            kBestellung,
                            kBenutzer,
                            nAnzahlung,
                            cHinweis,
                            kZahlungsart,
                            nKeinExport,
                            cSKRManuell,
                            cExternalTransactionId,
                            kRechnung
                        )
                        values
                        (
                            @kZahlung,
                            " + nZahlungstypWert + @"
                            @cName,
                            @dDatum,
                            cast(@fBetrag as decimal(28,14)),
                            @kBestellung,
                            @kBenutzer,
                            @nAnzahlung,
                            @cHinweis,
                            @kZahlungsart,
                            @nKeinExport,
                            @cSKRManuell,
                            @cExternalTransactionId,
                            @kRechnung
                        )";

                    var cmd = new SqlCommand(asql);
                    cmd.Connection = _SqlConn;
                    cmd.Transaction = _SQLTransaction;
                    cmd.Parameters.Add("@kZahlung", SqlDbType.Int).Value = (Convert.ToInt32(ipk) as object) ?? System.DBNull.Value;
                    if (tzahlung_nZahlungstyp)
                    {
                        cmd.Parameters.Add("@nZahlungstyp", SqlDbType.Int).Value = (0 as object) ?? System.DBNull.Value;
                    }
                    cmd.Parameters.Add("@cName", SqlDbType.VarChar).Value = (position.bestellung.cNameZahlart as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@dDatum", SqlDbType.Date).Value = (umsatz.BuchungsDatum as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@fBetrag", SqlDbType.Decimal).Value = (fBetrag as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@kBestellung", SqlDbType.Int).Value = (Convert.ToInt32(position.bestellung.kBestellung) as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = (Convert.ToInt32(position.bestellung.kZahlungsart) as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@kBenutzer", SqlDbType.Int).Value = (Convert.ToInt32(kUser) as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@nAnzahlung", SqlDbType.Int).Value = (0 as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@cHinweis", SqlDbType.VarChar).Value = (cText as object) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@nKeinExport", SqlDbType.Int).Value = (0 as object) ?? System.DBNull.Value;
                    // For the invoice amount, the SKR entry must have nType 0 and match both the
                    // firm and the payment method. Other kinds match the firm and the booking type
                    // and ignore the payment method. When no entry matches, NULL is written.
                    // kFirma must parse as an int; otherwise the exception ends the call with
                    // false.
                    if (art == buchungsArt.Rechnungsbetrag)
                    {
                        if (settings.felder.SachKontenRahmenListe.Find(x => { return x.nType == 0 && x.kFirma == Convert.ToInt32(position.bestellung.kFirma) && x.kZahlungsart == position.bestellung.kZahlungsart; }) != null)
                        {
                            cmd.Parameters.Add("@cSKRManuell", SqlDbType.VarChar).Value = (settings.felder.SachKontenRahmenListe.Find(x => { return x.nType == 0 && x.kFirma == Convert.ToInt32(position.bestellung.kFirma) && x.kZahlungsart == position.bestellung.kZahlungsart; }).SKR as object) ?? System.DBNull.Value;
                        }
                        else
                        {
                            cmd.Parameters.Add("@cSKRManuell", SqlDbType.VarChar).Value = (System.DBNull.Value);
                        }
                    }
                    else
                    {
                        SKRData d = settings.felder.SachKontenRahmenListe.Find(x => { return x.kFirma == Convert.ToInt32(position.bestellung.kFirma) && x.nType == nTypeBuchung; });
                        if (d != null)
                        {
                            cmd.Parameters.Add("@cSKRManuell", SqlDbType.VarChar).Value = (d.SKR as object) ?? System.DBNull.Value;
                        }
                        else
                        {
                            cmd.Parameters.Add("@cSKRManuell", SqlDbType.VarChar).Value = (System.DBNull.Value);
                        }
                    }
                    cmd.Parameters.Add("@cExternalTransactionId", SqlDbType.VarChar).Value = ("" as object) ?? System.DBNull.Value;
                    // An empty invoice key is stored as NULL instead of failing the int
                    // conversion.
                    cmd.Parameters.Add("@kRechnung", SqlDbType.Int).Value = ((string.IsNullOrEmpty(position.bestellung.kRechnung) ? null : position.bestellung.kRechnung) as object) ?? System.DBNull.Value;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = asql;
                    // An insert that reports zero affected rows counts as a failure, just like an
                    // exception.
                    transactionFailed = (Convert.ToInt32(cmd.ExecuteNonQuery()) > 0 ? false : true);
                }
            }
            catch (Exception E)
            {
                MessageBox.Show(E.ToString());
                transactionFailed = true;
            }
            // A failed tZahlung insert returns before any belmefen table is touched.
            if (transactionFailed)
            {
                return false;
            }

            try
            {
                var cmd = new SqlCommand(@"use eazybusiness; " +
                   "INSERT INTO [dbo].[belmefenZAbgleich] " +
                   "([kMandant] " +
                   ",[kBestellung]" +
                   ",[nType]" +
                   ",[kZahlung]" +
                   ",[betrag]" +
                   ",[kUmsatz]" +
                   ",[BuchungID]" +
                   ",[buchungsDate] " +
                   ",[buchungVName])" +
                   "OUTPUT INSERTED.kBuchung " +
                   "VALUES " +
                   "(@kMandant " +
                   ",@kBestellung" +
                   ",@nType" +
                   ",@kZahlung" +
                   ",CAST(@betrag as decimal(28,14))" +
                   ",@kUmsatz" +
                   ",@BuchungID" +
                   ",@buchungsDate" +
                   ",@buchungVname);"
                );
                cmd.Connection = _SqlConn;
                cmd.Transaction = _SQLTransaction;
                cmd.Parameters.Add("@kMandant", SqlDbType.Int).Value = (Convert.ToInt32(kMandant) as object) ?? System.DBNull.Value;
                cmd.Parameters.Add("@kBestellung", SqlDbType.Int).Value = (position.bestellung.kBestellung as object) ?? System.DBNull.Value;
                cmd.Parameters.Add("@nType", SqlDbType.Int).Value = (nTypeBuchung as object) ?? System.DBNull.Value;
                if (tZahlung)
                {
                    cmd.Parameters.Add("@kZahlung", SqlDbType.Int).Value = (kZahlung as object) ?? System.DBNull.Value;
                }
                else
                {
                    cmd.Parameters.Add("@kZahlung", SqlDbType.Int).Value = (System.DBNull.Value);
                }
                cmd.Parameters.Add("@betrag", SqlDbType.Decimal).Value = (fBetrag as object) ?? System.DBNull.Value;
                cmd.Parameters.Add("@kUmsatz", SqlDbType.Int).Value = (Convert.ToInt32(umsatz.kUmsatz) as object) ?? System.DBNull.Value;
                // BuchungID stores the transaction's identity string from the import, its
                // identityDate.
                cmd.Parameters.Add("@BuchungID", SqlDbType.VarChar).Value = (umsatz.identityDate as object) ?? System.DBNull.Value;
                cmd.Parameters.Add("@buchungsDate", SqlDbType.Date).Value = (umsatz.BuchungsDatum as object) ?? System.DBNull.Value;
                cmd.Parameters.Add("@buchungVname", SqlDbType.VarChar).Value = (umsatz.Name as object) ?? System.DBNull.Value;
                cmd.CommandType = CommandType.Text;
                Convert.ToInt32(cmd.ExecuteScalar());

                cmd = new SqlCommand("use eazybusiness update dbo.belmefenZAUmsatz set nVerbucht = @nVerbucht , kUser = @kUser, dAbgleich = CURRENT_TIMESTAMP where kUmsatz = @kUmsatz");
                cmd.Parameters.Add("@kUmsatz", SqlDbType.Int).Value = (Convert.ToInt32(umsatz.kUmsatz) as object) ?? System.DBNull.Value;
                cmd.Parameters.Add("@nVerbucht", SqlDbType.Int).Value = (1 as object) ?? System.DBNull.Value;
                cmd.Parameters.Add("@kUser", SqlDbType.Int).Value = (Convert.ToInt32(kUser) as object) ?? System.DBNull.Value;
                cmd.Connection = _SqlConn;
                cmd.Transaction = _SQLTransaction;
                cmd.CommandType = CommandType.Text;
                // Exactly one belmefenZAUmsatz row must change; zero or several rows count as failure
                // and make the caller roll back. Each booking of the same transaction updates this
                // row again, and setting dAbgleich keeps the transaction out of the next
                // getImportedEntrys.
                transactionFailed = (Convert.ToInt32(cmd.ExecuteNonQuery()) == 1 ? false : true);

                if (!transactionFailed)
                {
                    // The insert has no column list, so the parameter order must match the column
                    // order of belmefenLOG.
                    var command = new SqlCommand("use eazybusiness; INSERT INTO dbo.belmefenLOG VALUES(@kMandant, @kBenutzer, @cAction, @kFirma, @kRechnung, @cData, @dErstellt, @nLogLevel)");
                    var time = System.DateTime.Now;
                    command.Parameters.AddWithValue("@kMandant", kMandant);
                    command.Parameters.AddWithValue("@kBenutzer", kUser);
                    command.Parameters.AddWithValue("@cAction", "Zahlungsabgleich");
                    command.Parameters.AddWithValue("@kFirma", position.bestellung.kFirma);
                    command.Parameters.AddWithValue("@kRechnung", position.bestellung.kRechnung);
                    if (art == buchungsArt.Rechnungsbetrag)
                    {
                        command.Parameters.AddWithValue("@cData", "Zahlung eingebucht");
                    }
                    else
                    {
                        command.Parameters.AddWithValue("@cData", buchungsArtlog + " eingebucht");
                    }
                    command.Parameters.AddWithValue("@dErstellt", time);
                    command.Parameters.AddWithValue("@nLogLevel", 1);
                    command.Transaction = _SQLTransaction;
                    command.Connection = _SqlConn;
                    command.ExecuteNonQuery();

                    // For platform "2" orders, a booked invoice amount also sets cInet to 'Y' on
                    // the matching Verkauf.tAuftrag row.
                    if (position.bestellung.nPlatform == "2" && art == buchungsArt.Rechnungsbetrag)
                    {
                        new SqlCommand
                        {
                            CommandText = "use " + pluginInfo.PluginRunner.dbName + ";update Verkauf.tAuftrag set cInet = 'Y' where kAuftrag = " + position.bestellung.kBestellung.ToString(),
                            CommandType = CommandType.Text,
                            Transaction = _SQLTransaction,
                            Connection = _SqlConn
                        }.ExecuteNonQuery();
                    }

                }
            }
            catch (Exception E)
            {
                MessageBox.Show(E.ToString());
                transactionFailed = true;
            }
            return !transactionFailed;
        }

        /// <summary>
        /// Marks the matching belmefenRechnung row with the booking date and the transaction key.
        /// Exceptions are ignored and it always returns true, so it never causes a rollback.
        /// </summary>
        public bool updateBeleg(umsaetze umsatz, buchungsDaten position, SqlConnection _SqlConn, SqlTransaction _SQLTransaction)
        {
            try
            {
                var cmd = new SqlCommand();
                // The values are pasted into the SQL. The caller checks that RechJahr and RechNr
                // are non-empty; an empty one would make the statement invalid, and that error is
                // swallowed here.
                cmd.CommandText = "use eazybusiness;use eazybusiness; update dbo.belmefenRechnung set dGebucht = GETDATE() , kUmsatz = " + umsatz.kUmsatz + " where dbo.belmefenRechnung.kRechnung = " + position.bestellung.kRechnung + " and dbo.belmefenRechnung.nRechJahr = " + position.bestellung.belmefenBeleg_RechJahr + " and dbo.belmefenRechnung.nRechNr = " + position.bestellung.belmefenBeleg_RechNr + " and dbo.belmefenRechnung.kMandant = " + pluginInfo.PluginRunner.kMandant;
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = _SQLTransaction;
                cmd.Connection = _SqlConn;
                cmd.ExecuteNonQuery();
            }
            catch (Exception E)
            {
            }


            return true;
        }

        /// <summary>
        /// Books one bank transaction if it is flagged and not yet booked, and returns true only
        /// after a commit. Incoming transactions book each assigned positivBuchung. Outgoing ones
        /// are handled only outside worker mode, and in worker mode they return false.
        /// </summary>
        public bool verbucheUmsaetze(umsaetze umsatz)
        {
            bool ok = false;
            bool transactionFailed = false;
            if (umsatz.verbucheUmsatz && !umsatz.verbucht)
            {
                if (umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang)
                {
                    if (!asWorker)
                    {
                        // A credit payout is not booked against orders. The transaction is just
                        // marked as not to be booked with code 4, and that result is returned.
                        buchungsDaten _gutschriftauszahlung = umsatz.negativBuchung.Find(x => { return x.bGutschriftAuszahlung; });
                        if (_gutschriftauszahlung != null && _gutschriftauszahlung.bGutschriftAuszahlung)
                        {
                            return umsatzNichtVerbuchen(umsatz, 4);
                        }
                        else
                        {
                            // Each transaction gets its own connection and SQL transaction, named
                            // after its identity. All parts either commit together or roll back
                            // together.
                            var con = new SqlConnection(pluginInfo.PluginRunner.connectionString);
                            con.Open();
                            var strans = con.BeginTransaction(umsatz.identity);
                            foreach (buchungsDaten position in umsatz.negativBuchung)
                            {
                                if (position.zugeordnet)
                                {
                                    // A part is skipped only when its amount string is exactly
                                    // "0.00". Values such as "0" or "0,00" would be booked. Once
                                    // one call fails, the !transactionFailed guards stop all later
                                    // ones.
                                    if (!transactionFailed && position.erstattung.fWert != "0.00")
                                    {
                                        transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Erstattung, position.erstattung.nTypeBuchung, false, true);
                                    }
                                    if (!transactionFailed && position.bankruecklastkosten.ausbuchung.fWert != "0.00")
                                    {
                                        transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Ausbuchung, position.bankruecklastkosten.ausbuchung.nTypeBuchung, false, true);
                                    }
                                    if (!transactionFailed && position.bankruecklastkosten.fWert != "0.00")
                                    {
                                        transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Bankruecklastkosten, position.bankruecklastkosten.nTypeBuchung, false, true);
                                    }

                                    if (!transactionFailed && position.steuererstattung.fWert != "0.00")
                                    {
                                        transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Steuererstattung, position.steuererstattung.nTypeBuchung, false, true);
                                    }
                                    // Advances on outgoing transactions are booked only for
                                    // BELMEFEN payments.
                                    if (!transactionFailed && umsatz.BELMEFENZahlung && position.vorschussBuchung.fWert != "0.00")
                                    {
                                        transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Vorschuss, position.vorschussBuchung.nTypeBuchung, false, true);
                                    }
                                }
                            }
                            if (transactionFailed)
                            {
                                strans.Rollback();
                            }
                            else
                            {
                                ok = true;
                                strans.Commit();
                                // Flags and totals change only after Commit, so a rolled-back
                                // transaction stays eligible for the next run.
                                umsatz.verbucht = true;
                                verBuchtergs += decimal.Parse(umsatz.Betrag);
                                dVerbuchterGS += double.Parse(umsatz.Betrag, CultureInfo.InvariantCulture);
                                verbucht++;
                            }
                            con.Close();

                        }

                    }

                }// end wenn umsatt.Richtung = Ausgang
                else
                {
                    // The incoming branch runs only if at least one position is assigned.
                    buchungsDaten zugeordnetePosition = umsatz.positivBuchung.Find(x => { return x.zugeordnet; });
                    if (zugeordnetePosition != null)
                    {
                        var con = new SqlConnection(pluginInfo.PluginRunner.connectionString);
                        con.Open();
                        var strans = con.BeginTransaction(umsatz.identity);
                        foreach (buchungsDaten position in umsatz.positivBuchung)
                        {
                            if (position.zugeordnet)
                            {
                                // Per position the order is: invoice amount (type 0), rounding
                                // difference, dunning fee, an optional negated copy of the fee
                                // with type 6, overpayment, discount, invoice document update and
                                // advance. For example, with mahnKostenNegativbuchung a fee of
                                // 5.00 yields +5,00 and −5,00.
                                if (!transactionFailed && position.fWert != "0.00")
                                {
                                    transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Rechnungsbetrag, 0, false, true);
                                }
                                if (!transactionFailed && position.rundungsDifferenz.fWert != "0.00")
                                {
                                    transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Rundungsdifferenz, position.rundungsDifferenz.nTypeBuchung, false, true);
                                }
                                if (!transactionFailed && position.mahnkosten.fWert != "0.00")
                                {
                                    transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Mahnkosten, position.mahnkosten.nTypeBuchung, false, true);
                                }
                                if (!transactionFailed && position.mahnkosten.fWert != "0.00" && settings.felder.mahnKostenNegativbuchung)
                                {
                                    transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Mahnkosten, position.mahnkosten.nTypeBuchung, settings.felder.mahnKostenNegativbuchung, true);
                                }
                                if (!transactionFailed && position.ueberzahlung.fWert != "0.00")
                                {
                                    transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Ueberzahlung, position.ueberzahlung.nTypeBuchung, false, true);
                                }
                                if (!transactionFailed && position.skonto.fWert != "0.00")
                                {
                                    transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Skonto, position.skonto.nTypeBuchung, false, true);
                                }
                                try
                                {
                                    // The updateBeleg result is ignored, and an exception inside
                                    // this try is swallowed without marking failure. Only a false
                                    // from the advance booking sets transactionFailed here.
                                    if (!transactionFailed && umsatz.BELMEFENZahlung && position.bestellung.belmefenBeleg_RechJahr != null && position.bestellung.belmefenBeleg_RechJahr.Length > 0 && position.bestellung.belmefenBeleg_RechNr != null && position.bestellung.belmefenBeleg_RechNr.Length > 0)
                                    {
                                        updateBeleg(umsatz, position, con, strans);
                                    }
                                    if (!transactionFailed && position.vorschussBuchung.fWert != "0.00")
                                    {
                                        transactionFailed = !EinzelBuchung(umsatz, position, con, strans, buchungsArt.Vorschuss, position.vorschussBuchung.nTypeBuchung, false, true);
                                    }
                                }
                                catch (Exception E)
                                {

                                }

                                // The settings check comes first, because workFlows is created by
                                // initSettings only when that setting is positive. A failed queue
                                // insert marks the whole transaction failed, so it rolls back.
                                if (settings.felder.workFlows > 0 && workFlows.Count > 0)
                                {
                                    foreach (jtlWorkflows jw in workFlows)
                                    {
                                        try
                                        {
                                            if (transactionFailed == false)
                                            {
                                                var cmd = new SqlCommand();
                                                // Each entry is queued for this order with a start
                                                // time one minute ahead and status 1.
                                                cmd.CommandText = string.Format(@"
                                                    insert into
                                                        {0}.dbo.tWorkflowQueue
                                                    (
                                                        nEvent,
                                                        kWorkflow,
                                                        kObjektPk,
                                                        kBenutzer,
                                                        dStartDate,
                                                        nStatus
                                                    )
                                                    values
                                                    (
                                                        {1},
                                                        {2},
                                                        {3},
                                                        {4},
                                                        convert(datetime, '{5}', 104),
                                                        1
                                                    )", pluginInfo.PluginRunner.dbName, jw.nEvent, jw.kWorkflow, position.bestellung.kBestellung, pluginInfo.PluginRunner.kUser, DateTime.Now.AddMinutes(1));

                                                cmd.Transaction = strans;
                                                cmd.Connection = con;
                                                cmd.ExecuteNonQuery();
                                            }

                                        }
                                        catch (Exception E)
                                        {
                                            transactionFailed = true;
                                        }
                                    }
                                }
                            }
                        }
                        if (transactionFailed)
                        {
                            strans.Rollback();
                        }
                        else
                        {
                            ok = true;
                            strans.Commit();
                            umsatz.verbucht = true;
                            verBuchtergs += decimal.Parse(umsatz.Betrag);
                            dVerbuchterGS += double.Parse(umsatz.Betrag, CultureInfo.InvariantCulture);
                            verbucht++;
                        }
                        con.Close();
                    }
                }

            }
            return ok;
        }

        /// <summary>
        /// Appends the client name from tMandant to the title, and leaves the plain title if the
        /// lookup fails. It then hooks form closing, loads settings and imports transactions unless
        /// worker is set.
        /// </summary>
        private void ALFmain_Load(object sender, EventArgs e)
        {
            string mName = "";
            try
            {
                mName = " - " + pluginInfo.PluginRunner.tool.getSingleSQLResult("use eazybusiness; select cName from dbo.tMandant where kMandant = " + pluginInfo.PluginRunner.kMandant);
            }
            catch (Exception Ex)
            {
            }
            this.Text = this.Text + mName;
            FormClosing += new FormClosingEventHandler(ALFmain_FormClosing);
            initSettings();

            if (!worker)
            {
                getImportedEntrys();
            }
        }

        private void ALFmain_FormClosing(object sender, FormClosingEventArgs e)
        {
            flushDatatoEmpty();
        }

        /// <summary>
        /// Clears the shared lists, then disposes the form. All steps share one try, so a null list
        /// ends the block early and skips the remaining clears and Dispose. initSettings, for
        /// example, leaves compare.bestellung null.
        /// </summary>
        public void flushDatatoEmpty()
        {
            try
            {
                compare.bestellung.Clear();
                compare.bestellungBack.Clear();
                umsatzliste.Clear();
                umsatzlisteBackup.Clear();
                Dispose();
            }
            catch (Exception Ex)
            {
            }
        }

        /// <summary>
        /// Calls the gateway's resetKreditlimit with the order's external number and the
        /// transaction amount. It needs gwuser and gwpwd, set by checkuserLoginGateway, and a
        /// successful login. Any exception yields false.
        /// </summary>
        public bool resetKreditLimitBoniGateway(bestellungen bestellung, umsaetze umsatz, bool loginState)
        {
            bool ret = false;
            try
            {
                if (gwuser.Length > 0 && gwpwd.Length > 0 && loginState)
                {
                    wsvop.VOPservice belmefen = new wsvop.VOPservice();
                    ret = belmefen.resetKreditlimit(gwuser, gwpwd, bestellung.extBestellNr, umsatz.Betrag);
                    if (ret)
                    {
                        try
                        {
                            // The log entry is written only for orders with an invoice key above
                            // 0; a non-numeric key skips it.
                            if (Convert.ToInt32(bestellung.kRechnung) > 0)
                            {
                                pluginInfo.PluginRunner.tool.insertLogBuch(kMandant, kUser, "Kreditlimit", "0", bestellung.kRechnung, "Kreditlimit Aktualisiert " + umsatz.Betrag, DateTime.Now.ToString(), "1");
                            }
                        }
                        catch (Exception Ed)
                        {
                        }



                    }
                }
            }
            catch (Exception Ed)
            {
            }
            return ret;
        }

        /// <summary>
        /// Loads the payment methods, empties the list view, drops the transaction and order lists,
        /// reloads settings and, if enabled, the workflows. Data must be loaded again after this
        /// call.
        /// </summary>
        public void initSettings()
        {
            string sql = "use " + pluginInfo.PluginRunner.dbName + "; select cName,kZahlungsart from dbo.tZahlungsart";
            zahlarten = pluginInfo.PluginRunner.tool.getSQLResults(sql);
            lvMIBELIX.Items.Clear();
            umsatzliste = null;
            compare.bestellung = null;
            settings.felder.getSettings();
            if (settings.felder.workFlows > 0)
            {
                System.Data.DataTable d = pluginInfo.PluginRunner.tool.getSQLResults("use " + pluginInfo.PluginRunner.dbName + ";select kWorkflow,cName from dbo.tWorkflow where nEvent = 10 and nTyp = 0 ");
                workFlows = new List<jtlWorkflows>();
                if (d.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow drow in d.Rows)
                    {
                        jtlWorkflows wfow = new jtlWorkflows();
                        wfow.cName = drow[1].ToString();
                        wfow.kWorkflow = Convert.ToInt32(drow[0].ToString());
                        workFlows.Add(wfow);
                    }
                }
            }
        }

        /// <summary>
        /// Marshals onto the list view's thread. Subitem 5 gets the status text, subitem 6 gets
        /// "Ja" if any position reached the eindeutig score, and subitem 7 gets the number of
        /// positions.
        /// </summary>
        private void setStatus(string text, umsaetze umsatz, string matchtype, BetterListViewItem lvItem)
        {
            lvMIBELIX.Invoke(new MethodInvoker(() =>
            {
                lvItem.SubItems[5].Text = text;
                if (umsatz.UmsatzRichtung == umsaetze.Richtung.Eingang)
                {
                    lvItem.SubItems[6].Text = (umsatz.positivBuchung.FindAll(x => { return x.MatchValue >= punkte.values.eindeutig; }).Count > 0 ? "Ja" : "Nein");
                    lvItem.SubItems[7].Text = (umsatz.positivBuchung.Count).ToString();
                }
                else
                {
                    lvItem.SubItems[6].Text = (umsatz.negativBuchung.FindAll(x => { return x.MatchValue >= punkte.values.eindeutig; }).Count > 0 ? "Ja" : "Nein");
                    lvItem.SubItems[7].Text = (umsatz.negativBuchung.Count).ToString();
                }

                lvItem.EnsureVisible();
            }));
        }

        /// <summary>
        /// Sums the assigned positions into the amount shown in the "Zugeordnet Offen" column,
        /// formatted with two places and '.'. All parts must parse with the invariant culture; a
        /// parse error goes to the caller.
        /// </summary>
        private string getZugeordnetGesamtBetrag(umsaetze umsatz)
        {
            double _betrag = 0;
            if (umsatz.UmsatzRichtung == umsaetze.Richtung.Eingang)
            {
                foreach (buchungsDaten position in umsatz.positivBuchung)
                {
                    if (position.zugeordnet)
                    {
                        _betrag += (double.Parse(position.mahnkosten.fWert, CultureInfo.InvariantCulture));
                        _betrag += (double.Parse(position.ueberzahlung.fWert, CultureInfo.InvariantCulture));
                        // For example, fWert 100.00 plus mahnkosten 5.00 plus ueberzahlung 0.00
                        // gives "105.00".
                        _betrag += (double.Parse(position.fWert, CultureInfo.InvariantCulture));
                        if (umsatz.BELMEFENZahlung)
                        {
                            // For BELMEFEN payments, the tax refund is subtracted and the advance
                            // added.
                            _betrag -= (double.Parse(position.steuererstattung.fWert, CultureInfo.InvariantCulture));
                            _betrag += (double.Parse(position.vorschussBuchung.fWert, CultureInfo.InvariantCulture));
                        }
                    }
                }
            }// end wenn eingehender Umsatz

            if (umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang)
            {
                foreach (buchungsDaten position in umsatz.negativBuchung)
                {
                    if (position.zugeordnet)
                    {
                        // Outgoing parts count negative. For example, ausbuchung 50.00 plus bank
                        // costs 3.00 gives "-53.00", and a credit payout also subtracts the
                        // order's fGutschrift.
                        _betrag += (-1 * (double.Parse(position.erstattung.fWert, CultureInfo.InvariantCulture)));
                        _betrag += (-1 * (double.Parse(position.bankruecklastkosten.fWert, CultureInfo.InvariantCulture) + double.Parse(position.bankruecklastkosten.ausbuchung.fWert, CultureInfo.InvariantCulture)));

                        if (position.bGutschriftAuszahlung)
                        {
                            _betrag += (-1 * position.bestellung.fGutschrift);
                        }
                    }
                }
            }// end wenn ausgehender Umsatz
            return _betrag.ToString("F2").Replace(",", ".");
        }

        /// <summary>
        /// Colours and groups one row from its umsatzliste entry, found through the Tag's lvIndex,
        /// then writes the Eindeutig flag, the total and the status. Booked transactions are left
        /// untouched, and all errors are swallowed.
        /// </summary>
        private void highlightUmsatz(BetterListViewItem umsatzItem, bool updatestatus = false)
        {
            try
            {
                umsaetze buchungsDefinition = (umsaetze)umsatzItem.Tag;
                umsaetze umsatz = umsatzliste[buchungsDefinition.lvIndex];
                if (!umsatz.verbucht)
                {
                    System.Drawing.Color _color = System.Drawing.Color.Empty;
                    // The colour is reset first, so a row that matches no rule below ends up
                    // without colour.
                    lvMIBELIX.Items[umsatzItem.Index].BackColor = _color;
                    List<buchungsDaten> _positivZugeordneteBuchungen = umsatz.positivBuchung.FindAll(x => x.zugeordnet);
                    // Blacklisted transactions go to the excluded group, index 4, and are not
                    // coloured.
                    if (umsatz.blackListEntry)
                    {
                        try
                        {
                            umsatzItem.Group = lvMIBELIX.Groups[4];
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        if (umsatz.verbucheUmsatz)
                        {
                            _color = System.Drawing.Color.LightGreen;
                        }
                        else
                        {
                            if (umsatz.UmsatzRichtung == umsaetze.Richtung.Eingang)
                            {
                                // One assigned order with an open amount of 0 or less goes to
                                // group 2 (already paid). If money is still open the row turns
                                // yellow, and several assigned orders turn it coral.
                                if (_positivZugeordneteBuchungen.Count == 1)
                                {
                                    if (float.Parse(_positivZugeordneteBuchungen[0].bestellung.Betragoffen, CultureInfo.InvariantCulture) <= 0)
                                    {
                                        try
                                        {
                                            umsatzItem.Group = lvMIBELIX.Groups[2];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else
                                    {
                                        _color = System.Drawing.Color.LightYellow;
                                    }
                                }
                                else if (_positivZugeordneteBuchungen.Count > 1)
                                {
                                    _color = System.Drawing.Color.LightCoral;
                                }
                                else
                                {
                                    if (umsatz.positivBuchung.Count > 0)
                                    {
                                        _color = System.Drawing.Color.LightYellow;
                                    }
                                }
                            }
                            else
                            {
                                // For outgoing transactions, any assigned position gives coral,
                                // and unassigned candidates give yellow.
                                if (umsatz.negativBuchung.FindAll(x => x.zugeordnet).Count > 0)
                                {
                                    _color = System.Drawing.Color.LightCoral;
                                }
                                else
                                {
                                    if (umsatz.negativBuchung.Count > 0)
                                    {
                                        _color = System.Drawing.Color.LightYellow;

                                    }
                                }
                            }
                        }

                    }
                    lvMIBELIX.Invoke(new MethodInvoker(() =>
                    {
                        string _matched = "Nein";
                        umsatzItem.BackColor = _color;
                        if (umsatz.UmsatzRichtung == umsaetze.Richtung.Eingang)
                        {
                            // Unlike setStatus, "Ja" here requires a position that is both
                            // assigned and at or above the eindeutig score.
                            if (umsatz.positivBuchung.Find(X => X.MatchValue >= PriveRel.punkte.values.eindeutig && X.zugeordnet) != null)
                            {
                                _matched = "Ja";
                            }
                        }
                        if (umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang)
                        {
                            if (umsatz.negativBuchung.Find(X => X.MatchValue >= PriveRel.punkte.values.eindeutig && X.zugeordnet) != null)
                            {
                                _matched = "Ja";
                            }
                        }
                        umsatzItem.SubItems[6].Text = _matched;
                        umsatzItem.SubItems[3].Text = getZugeordnetGesamtBetrag(umsatz);
                    }));


                    setStatus("Fertig", umsatz, "", umsatzItem);
                }
            }
            catch (Exception e)
            {
            }
        }

        public int getBELMEFENTransaction(umsaetze umsatz)
        {
            return 0;

        }
        /// <summary>
        /// Scores the transaction against every loaded order. At or above eindeutig an order
        /// becomes an assigned position; from aehnlich it becomes a candidate and is listed in
        /// morematches. Afterwards verbucheUmsatz and blackListEntry are decided. Outside worker
        /// mode itm must be non-null, because setStatus writes into it.
        /// </summary>
        public int compareItems(umsaetze umsatz, BetterListViewItem itm = null)
        {
            umsatz.verbucheUmsatz = false;

            if (!asWorker) { setStatus("Suche...", umsatz, "Nein", itm); }
            highestMatch highestMatch = umsatz.highestMatch;
            try
            {
                int _r = 0;
                foreach (bestellungen bestellung in compare.bestellung)
                {
                    // Orders created after the booking date cannot be paid by it. For example, a
                    // booking on 3 May skips an order from 5 May.
                    if (bestellung.dErstellt.Date > umsatz.BuchungsDatum.Date)
                    {
                        continue;// nicht abgleichen wenn bestellung nach umsatzdatum erstellt wurde
                    }
                    // Fully paid orders count only if created at most 60 days before the booking.
                    // For example, a booking on 1 June skips a paid order from 15 March, 78 days
                    // earlier.
                    if (bestellung.Betragoffen == "0.00")
                    {
                        if (bestellung.dErstellt.Date < umsatz.BuchungsDatum.Date.AddDays(-60))
                        {
                            continue; //wenn Bestellung bereits bezahlt kann sie nur maximal 60 Tage vor dem Umsatzdatum erstellt worden sein
                        }
                    }

                    bool wertungsFlag = false;
                    bool wertungsFlagNAM = false;
                    bool kombiBetrag = false;
                    int _findResult = 0;
                    highestMatch tmpHighestMatch = new highestMatch();
                    buchungsDaten pos = new buchungsDaten();
                    int kombiWertung = 0;

                    // The last name is looked for first in the payer name and only otherwise in
                    // the purpose text, so it scores at most once.
                    int b_PersonAndere = matchClass.getMatchPerson(
                            umsatz.Name, bestellung.cNachname,
                            punkte.values.NameExact,
                            punkte.values.NameContains,
                            2, true);
                    int b_PersonAndere2 = 0;
                    if (b_PersonAndere > 0)
                    {
                        _findResult += b_PersonAndere;
                    }
                    else
                    {
                        b_PersonAndere2 = matchClass.getMatchPerson(
                            umsatz.Vzweck, bestellung.cNachname,
                            punkte.values.NameExact,
                            punkte.values.NameContains,
                            2, true);
                        if (b_PersonAndere2 > 0)
                        {
                            _findResult += b_PersonAndere2;
                        }
                    }

                    // The identity flag is set when the first name matches in the payer name
                    // together with a last name hit there. A first name found in the purpose text
                    // accepts a last name from either source.
                    int b_PersonVor = matchClass.getMatchPerson(
                            umsatz.Name, bestellung.cVorname,
                            punkte.values.VorNameExact,
                            punkte.values.VorNameContains,
                            2, true);
                    if (b_PersonVor > 0)
                    {
                        _findResult += b_PersonVor;
                        if (b_PersonAndere > 0)
                        {
                            wertungsFlagNAM = true;
                        }
                    }
                    else
                    {
                        int b_PersonVor2 = matchClass.getMatchPerson(
                            umsatz.Vzweck, bestellung.cVorname,
                            punkte.values.VorNameExact,
                            punkte.values.VorNameContains,
                            2, true);
                        if (b_PersonVor2 > 0)
                        {
                            _findResult += b_PersonVor2;
                            if (b_PersonAndere > 0 || b_PersonAndere2 > 0)
                            {
                                wertungsFlagNAM = true;
                            }
                        }
                    }

                    // A company match alone is enough to set the identity flag.
                    int sPunkte = matchClass.getMatchPerson(
                       umsatz.Name, bestellung.Firma,
                       punkte.values.FirmaExact,
                       punkte.values.FirmaContain, 3, true);
                    if (sPunkte > 0)
                    {
                        _findResult += sPunkte;
                        wertungsFlagNAM = true;
                    }
                    else
                    {
                        int sPunkte2 = matchClass.getMatchPerson(
                         umsatz.Vzweck, bestellung.Firma,
                         punkte.values.FirmaExact,
                         punkte.values.FirmaContain,
                         3, true);
                        if (sPunkte2 > 0)
                        {
                            _findResult += sPunkte2;
                            wertungsFlagNAM = true;
                        }
                    }

                    // The e-mail address is scored with a fixed 5 points for both exact and
                    // partial hits, and it sets no flag.
                    int eMail = matchClass.getMatchPerson(
                      umsatz.Vzweck, bestellung.cMail,
                      5,
                      5,
                      6, true);
                    _findResult += eMail;

                    // Reference numbers are not scored for transactions flagged paypal. A customer
                    // number sets the identity flag. eBay name, order, invoice and external order
                    // numbers set the reference flag, and the eBay name uses the customer number
                    // points.
                    int b_KundenNummer = (umsatz.paypal) ? 0 : matchClass.getMatch(umsatz.Vzweck, bestellung.KundenNr,
                          punkte.values.KundenNummerExact,
                          punkte.values.KundenNummerContains,
                       "KundenNummer", bestellung.KundenNr.Length, true);
                    int b_EBayName = (umsatz.paypal) ? 0 : matchClass.getMatch(umsatz.Vzweck, bestellung.EbayName,
                        punkte.values.KundenNummerExact,
                        punkte.values.KundenNummerContains,
                     "KundenNummer", bestellung.EbayName.Length, true);
                    int b_BestellNr = (umsatz.paypal) ? 0 : matchClass.getMatch(umsatz.Vzweck, bestellung.BestellNr,
                          punkte.values.BestellNummerExact,
                          punkte.values.BestellNummerContains,
                       "BestellNr", bestellung.BestellNr.Length, true);
                    int b_RechnungsNr = (umsatz.paypal) ? 0 : matchClass.getMatch(umsatz.Vzweck, bestellung.cRechnungsNr,
                           punkte.values.RechnungsNummerExact,
                           punkte.values.RechnungsNummerContains,
                        "RechnungsNr", bestellung.cRechnungsNr.Length, true);
                    int b_extBestellNr = (umsatz.paypal) ? 0 : matchClass.getMatch(umsatz.Vzweck, bestellung.extBestellNr,
                           punkte.values.extBestellNummerExact,
                           punkte.values.extBestellNummerContains,
                        "ext. BestellNr", bestellung.extBestellNr.Length, true);
                    if (b_KundenNummer > 0) {

                        _findResult += b_KundenNummer;
                        wertungsFlagNAM = true;

                    }
                    if (b_EBayName > 0) {

                        _findResult += b_EBayName;
                        wertungsFlag = true;

                    }
                    if (b_BestellNr > 0) {

                        _findResult += b_BestellNr; wertungsFlag = true;

                    }
                    if (b_RechnungsNr > 0) {

                        _findResult += b_RechnungsNr;
                        wertungsFlag = true;

                    }
                    if (b_extBestellNr > 0) {

                        _findResult += b_extBestellNr;
                        wertungsFlag = true;

                    }

                    // The amount is compared with the open amount. The score collected so far is
                    // passed in, and any points set kombiBetrag.
                    betragMatching gesamtBetrag = matchClass.getMatchTeilbetrag(
                                                    umsatz.Betrag,
                                                    bestellung.Betragoffen,
                                                    bestellung,
                                                    punkte.values.GesamtBetrag,
                                                    punkte.values.TeilBetrag,
                                                    _findResult, true
                                                                                );

                    if (gesamtBetrag.punkte > 0)
                    {
                        _findResult += gesamtBetrag.punkte;
                        kombiBetrag = true;
                    }

                    // The external transaction id is searched first in the order's last payment
                    // id, then in its note text. A hit stores the id on the shared order object.
                    PayPalTransActionId transActionIdBVZ = matchClass.getMatchPayPalTransactionID(umsatz.Vzweck, bestellung.cExternalTransactionId, punkte.values.payPalTransActionFound, 16, false);
                    if (transActionIdBVZ.returnPunkte > 0)
                    {
                        wertungsFlag = true;
                        _findResult += transActionIdBVZ.returnPunkte;
                        bestellung.PayPalTransactionId = transActionIdBVZ;
                    }
                    else
                    {
                        PayPalTransActionId transActionIdHinweis = matchClass.getMatchPayPalTransactionID(umsatz.Vzweck, bestellung.cBestellHinweisText, punkte.values.payPalTransActionFound, 16, false);
                        if (transActionIdHinweis.returnPunkte > 0)
                        {
                            wertungsFlag = true;
                            _findResult += transActionIdHinweis.returnPunkte;
                            bestellung.PayPalTransactionId = transActionIdHinweis;
                        }
                    }
                    PayPalTransActionId ebayArtikelNr = matchClass.getMatchEbayArtikel(umsatz.Vzweck, bestellung, punkte.values.payPalTransActionFound, 12, false);
                    if (ebayArtikelNr.returnPunkte > 0)
                    {
                        wertungsFlag = true;
                        _findResult += ebayArtikelNr.returnPunkte;
                        bestellung.ebayArtNr = ebayArtikelNr.TransactionID;
                    }


                    // Combination bonuses: identity plus reference, reference plus amount, and,
                    // outside worker mode, identity plus amount without a reference. For example,
                    // a name worth 30 and an amount worth 40 with an extra of 20 give 90.
                    if (wertungsFlagNAM && wertungsFlag) { _findResult += punkte.values.kombiauftragperson; }
                    if (wertungsFlag && kombiBetrag) { _findResult += punkte.values.kombiauftragbetrag; }
                    if ((wertungsFlagNAM && kombiBetrag) && !wertungsFlag && punkte.values.extraPunkteNameundBetrag > 0 && !asWorker)
                    {
                        _findResult += punkte.values.extraPunkteNameundBetrag;
                    }
                    tmpHighestMatch.kBestellung = bestellung.kBestellung;
                    tmpHighestMatch.matchtype = _findResult;
                    if (_findResult >= punkte.values.eindeutig)
                    {
                        buchungRundungsDifferenz rundungsdifferenz = new buchungRundungsDifferenz();
                        buchungSkonto skonto = new buchungSkonto();
                        skonto.maxSkonto = bestellung.BetragSkonto;
                        try {

                            // The difference is measured against the order's total, not its open
                            // amount. For example, total 200.00, payment 196.00 and BetragSkonto
                            // 4.00 give 4.00, which is taken as discount if the booking is on or
                            // before SkontoDate.
                            double ergebnis = double.Parse(bestellung.Betrag, CultureInfo.InvariantCulture) - double.Parse(umsatz.Betrag, CultureInfo.InvariantCulture);
                            if (DateTime.Parse(umsatz.datum) <= bestellung.SkontoDate && ergebnis > 0 && ergebnis <= bestellung.BetragSkonto) {
                                skonto.fWert = ergebnis.ToString("F2").Replace(",",".");
                            } else {
                                // Otherwise, with rundungsdifferenz enabled, a payment one cent
                                // short of total minus full discount is booked as a rounding
                                // difference. For example, 195.99 + 4.00 + 0.01 = 200.00 gives
                                // "4.01".
                                if (settings.felder.rundungsdifferenz) {
                                    if (((double.Parse(umsatz.Betrag, CultureInfo.InvariantCulture)+ bestellung.BetragSkonto) + 0.01).ToString("F2").Replace(",", ".") == bestellung.Betrag)
                                    {
                                        rundungsdifferenz.fWert = (bestellung.BetragSkonto + 0.01).ToString("F2").Replace(",", ".");
                                    }
                                }
                            }
                        }
                        catch (Exception) { }

                        // An assigned position carries the whole transaction amount, and fWertOrig
                        // keeps that value for later edits.
                        var _pos = new buchungsDaten();
                        _pos.fWertOrig = umsatz.Betrag;
                        _pos.fWert = umsatz.Betrag;
                        _pos.bestellung = bestellung;
                        _pos.zugeordnet = true;
                        _pos.MatchValue = _findResult;
                        _pos.skonto = skonto;
                        if (rundungsdifferenz.fWert != "0.00") {
                            _pos.rundungsDifferenz = rundungsdifferenz;
                        }
                        // An outgoing amount equal to the order's credit is a credit payout. If it
                        // exceeds the order total, the total is written off and the excess becomes
                        // bank costs. For example, 53.00 against 50.00 gives ausbuchung "50.00"
                        // and costs "3.00".
                        if (umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang)
                        {
                            if (umsatz.negativ_PositivBetrag.ToString("F2").Replace(",", ".") == bestellung.fGutschrift.ToString("F2").Replace(",", "."))
                            {
                                _pos.bGutschriftAuszahlung = true;
                            }
                            else
                            {
                                if (umsatz.negativ_PositivBetrag > double.Parse(bestellung.Betrag, CultureInfo.InvariantCulture))
                                {
                                    _pos.bankruecklastkosten.ausbuchung.fWert = bestellung.Betrag;
                                    double _differ = double.Parse(bestellung.Betrag, CultureInfo.InvariantCulture) - umsatz.negativ_PositivBetrag;
                                    _pos.bankruecklastkosten.fWert = ((_differ) * (-1)).ToString("F2").Replace(",", ".");

                                }
                            }
                            umsatz.negativBuchung.Add(_pos);
                        }
                        else
                        {
                            umsatz.positivBuchung.Add(_pos);
                        }
                    }
                    else
                    {
                        if (_findResult >= punkte.values.aehnlich)
                        {
                            // highestMatch is replaced only by a score above both the current
                            // highestMatch and the transaction's stored one. The previous best is
                            // saved in highestMatchBackup.
                            if (_findResult > highestMatch.matchtype)
                            {
                                if (_findResult > umsatz.highestMatch.matchtype)
                                {
                                    if (_findResult >= punkte.values.eindeutig)
                                    {
                                        highestMatch.zugeOrdnet = true;
                                    }
                                    highestMatch.matchtype = _findResult;
                                    highestMatch.kBestellung = bestellung.kBestellung;
                                    umsatz.highestMatchBackup = umsatz.highestMatch;
                                }// end if größer backup
                            }// if größer hihestmatch
                            buchungSkonto skonto = new buchungSkonto();
                            skonto.maxSkonto = bestellung.BetragSkonto;

                            // A candidate is offered the full discount when payment plus
                            // BetragSkonto equals the total, without checking the date. For
                            // example, 196.00 + 4.00 = 200.00 gives skonto "4.00".
                            if (((double.Parse(umsatz.Betrag, CultureInfo.InvariantCulture) + bestellung.BetragSkonto)).ToString("F2").Replace(",", ".") == bestellung.Betrag)
                            {
                                skonto.fWert = bestellung.BetragSkonto.ToString("F2").Replace(",", ".");
                            }

                            var _pos = new buchungsDaten();
                            _pos.zugeordnet = false;
                            _pos.fWert = umsatz.Betrag;
                            _pos.fWertOrig = umsatz.Betrag;
                            _pos.bestellung = bestellung;
                            _pos.MatchValue = _findResult;
                            _pos.skonto = skonto;
                            if (umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang) {

                                if (umsatz.negativ_PositivBetrag.ToString("F2").Replace(",", ".") == bestellung.fGutschrift.ToString("F2").Replace(",", ".")) {
                                    _pos.bGutschriftAuszahlung = true;
                                }
                                else {
                                    // Unlike an assigned position, an outgoing candidate above the
                                    // total puts the whole outgoing amount into bank costs and
                                    // writes nothing off.
                                    if (umsatz.negativ_PositivBetrag > double.Parse(bestellung.Betrag, CultureInfo.InvariantCulture))
                                    {
                                        _pos.bankruecklastkosten.fWert = umsatz.negativ_PositivBetrag.ToString("F2").Replace(",", ".");
                                    }
                                }
                                umsatz.negativBuchung.Add(_pos);
                            }
                            else {
                                umsatz.positivBuchung.Add(_pos);
                            }
                            
                            // The order is added to morematches unless it is the current highest
                            // match or already listed, so each order appears at most once.
                            bool alreadyfound = false;

                            if (bestellung.kBestellung == highestMatch.kBestellung)
                            {
                                alreadyfound = true;
                            }
                            foreach (highestMatch hmatch in umsatz.morematches)
                            {
                                if (hmatch.kBestellung == bestellung.kBestellung)
                                {
                                    alreadyfound = true;
                                }
                            }
                            if (!alreadyfound)
                            {
                                umsatz.morematches.Add(tmpHighestMatch);
                            }
                        }
                    }
                    _r++;
                }// end foreach compare.bestellung
                // Outgoing transactions drop any incoming positions. They are flagged for booking
                // only when some position, assigned or not, is a credit payout.
                if (umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang)
                {
                    umsatz.positivBuchung = new List<buchungsDaten>();
                    umsatz.verbucheUmsatz = (umsatz.negativBuchung.Find(x => x.bGutschriftAuszahlung) != null && umsatz.negativBuchung.Find(x => x.bGutschriftAuszahlung).bGutschriftAuszahlung);
                }

                if (!asWorker)
                {
                    // Outgoing transactions have no positive positions at this point, so these
                    // rules affect incoming ones only.
                    List<buchungsDaten> _positivZugeordneteBuchungen = umsatz.positivBuchung.FindAll(x => x.zugeordnet);
                    if (_positivZugeordneteBuchungen.Count == 1 && blacklist.checkBlackliste.istInBlacklisteZahlungsart(_positivZugeordneteBuchungen[0].bestellung))
                    {
                        umsatz.blackListEntry = true;
                    }
                    else
                    {
                        // A single assigned order whose open amount equals the transaction amount
                        // as a string, for example "50.00" and "50.00", is flagged for booking.
                        if (_positivZugeordneteBuchungen.Count == 1 && _positivZugeordneteBuchungen[0].bestellung.Betragoffen == umsatz.Betrag)
                        {
                            umsatz.verbucheUmsatz = true;
                        }
                        else
                        {
                            // With partial payments enabled, a single assigned order is also
                            // flagged when the payment is smaller than the open amount.
                            if (_positivZugeordneteBuchungen.Count == 1 && settings.felder.teilZahlungen)
                            {
                                try
                                {
                                    if (double.Parse(_positivZugeordneteBuchungen[0].fWert) < double.Parse(_positivZugeordneteBuchungen[0].bestellung.Betragoffen))
                                    {
                                        umsatz.verbucheUmsatz = true;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                // When several orders are assigned, every discount is cleared, so
                                // a split payment never books a discount.
                                if (umsatz.positivBuchung.FindAll(x => x.zugeordnet).Count() > 1)
                                {
                                    foreach (buchungsDaten d in umsatz.positivBuchung) {
                                        d.skonto = new buchungSkonto();
                                    }
                                }
                            }

                        }

                    }

                }
                else
                {
                    // Worker mode returns from inside this block, so highlightUmsatz and the final
                    // return below are not reached.
                    if (umsatz.UmsatzRichtung == umsaetze.Richtung.Eingang)
                    {
                        var _positivZugeordneteBuchungen = umsatz.positivBuchung.FindAll(x => x.zugeordnet);
                        if (_positivZugeordneteBuchungen.Count == 1 && blacklist.checkBlackliste.istInBlacklisteZahlungsart(_positivZugeordneteBuchungen[0].bestellung))
                        {
                            umsatz.blackListEntry = true;
                            blackListe++;
                            // Blacklisted payments are counted in blackListe and give a score of
                            // 0.
                            return 0;
                        }
                        if (_positivZugeordneteBuchungen.Count == 1 && _positivZugeordneteBuchungen[0].fWert == _positivZugeordneteBuchungen[0].bestellung.Betragoffen)
                        {
                            umsatz.verbucheUmsatz = true;
                        }
                        else {
                            if (_positivZugeordneteBuchungen.Count == 1 && settings.felder.teilZahlungen)
                            {
                                try
                                {
                                    if (double.Parse(_positivZugeordneteBuchungen[0].fWert) < double.Parse(_positivZugeordneteBuchungen[0].bestellung.Betragoffen))
                                    {
                                        umsatz.verbucheUmsatz = true;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                            

                        // verbucheUmsatz is set only in the single-assignment branches, so index 0
                        // exists whenever the score is read.
                        return (umsatz.verbucheUmsatz) ? _positivZugeordneteBuchungen[0].MatchValue : 0;
                       

                    }
                    else
                    {
                        return 0;
                    }
                }

                highlightUmsatz(itm);
            }
            catch (Exception e)
            {
            }
            // Outside worker mode the result is the best stored score if it reaches eindeutig, and
            // otherwise 0.
            if (umsatz.highestMatch.matchtype >= punkte.values.eindeutig)
            {
                return umsatz.highestMatch.matchtype;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the MD5 digest of the text, encoded with the system default code page, as 32
        /// upper-case hex characters without dashes. A null or empty input gives an empty string.
        /// </summary>
        public static string GetMD5Hash(string TextToHash)
        {
            if ((TextToHash == null) || (TextToHash.Length == 0))
                return string.Empty;

            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.Default.GetBytes(TextToHash);
            return BitConverter.ToString(x.ComputeHash(bs)).Replace("-", "");
        }

        /// <summary>
        /// Reads the gateway user and password from the plugin settings and keeps the password only
        /// in hashed form in gwpwd. It returns the login result, and false when either value is
        /// empty. writeBackPayments calls it before any credit limit reset.
        /// </summary>
        private bool checkuserLoginGateway()
        {
            bool res = false;
            gwuser = pluginInfo.PluginRunner.tool.getPluginValue("gwuser", "");
            gwpwd = pluginInfo.PluginRunner.tool.getMD5Hash(pluginInfo.PluginRunner.tool.getPluginValue("gwpwd", ""));

            if (gwuser.Length > 0 && gwpwd.Length > 0)
            {
                gatewayUser gUser = new gatewayUser();
                res = gUser.checkLogin(gwuser, gwpwd);


            }
            return res;
        }

        /// <summary>
        /// Marks the transaction as not to be booked with the given code and sets dAbgleich, so the
        /// next getImportedEntrys no longer loads it. Codes used here are 1 (manual), 2 (already
        /// paid group), 3 (excluded group) and 4 (credit payout).
        /// </summary>
        public bool umsatzNichtVerbuchen(umsaetze umsatz, int nNichtverbuchen = 1, string cskr = null, string bezeichnung = null)
        {
            // A blacklist entry's SKR and text override the passed values.
            if (umsatz.blacklist != null)
            {
                cskr = umsatz.blacklist.cSKR;
                bezeichnung = umsatz.blacklist.bezeichnung;
            }
            // Single quotes are doubled before the text is placed in the SQL string. For example,
            // a'b becomes a''b.
            var sBezeichnung = (bezeichnung == null ? "" : " , cExportText = '" + bezeichnung.Replace("'", "''") + "' ");
            var sSKR = (cskr == null ? "" : " , cSKR = '" + cskr.Replace("'", "''") + "' ");
            var cmd = "use eazybusiness; update dbo.belmefenZAUmsatz set nNichtverbuchen = " + nNichtverbuchen.ToString() + " , dAbgleich = CURRENT_TIMESTAMP,kUser = " + kUser + sSKR + sBezeichnung + " where kUmsatz = " + umsatz.kUmsatz;
            return pluginInfo.PluginRunner.tool.insertSQL(cmd, false, false);
        }

        /// <summary>
        /// Returns true only when both transactions and orders are loaded. Otherwise it shows how
        /// many of each were found.
        /// </summary>
        private bool datenVorhanden()
        {
            int count_umsatz = 0;
            int count_aufträge = 0;
            bool datenVorhanden = true;
            if (umsatzliste == null || umsatzliste.Count == 0)
            {
                datenVorhanden = false;
            }
            else
            {
                count_umsatz = umsatzliste.Count;

            }
            if (compare.bestellung == null || compare.bestellung.Count == 0)
            {
                datenVorhanden = false;
            }
            else
            {
                count_aufträge = compare.bestellung.Count;
            }
            if (!datenVorhanden)
            {
                MessageBox.Show("Bitte Daten abrufen\n" + count_umsatz.ToString() + " Umsätze\n" + count_aufträge.ToString() + " Bestellungen\n");
            }
            return datenVorhanden;
        }

        /// <summary>
        /// Runs on the search task's thread. It closes the search splash, shows the performance
        /// log, and re-enables through Invoke the five buttons that button2_Click disabled.
        /// </summary>
        private void threadEnd()
        {
            closeBestellSplash();
            lvMIBELIX.Invoke(new MethodInvoker(() =>
            {

            }));
            performancelog.showLog();
            btnLog.Invoke(new MethodInvoker(() =>
            {
                btnLog.Enabled = true;
            }));
            btnUmsatz.Invoke(new MethodInvoker(() =>
            {
                btnUmsatz.Enabled = true;
            }));
            btnSetup.Invoke(new MethodInvoker(() =>
            {
                btnSetup.Enabled = true;
            }));
            btnVerbuchen.Invoke(new MethodInvoker(() =>
            {
                btnVerbuchen.Enabled = true;
            }));
            btnSuche.Invoke(new MethodInvoker(() =>
            {
                btnSuche.Enabled = true;
            }));
        }

        /// <summary>
        /// Opens the detail dialog that fits the selected transaction, passing its lvIndex, then
        /// recolours the row with the edited data. More than one selected row is refused.
        /// </summary>
        public void detailOeffnen()
        {
            if (lvMIBELIX.SelectedItems.Count > 1)
            {
                MessageBox.Show("Bitte nur einen Datensatz auswählen");
                return;
            }
            try
            {
                if (lvMIBELIX.SelectedItems.Count == 1)
                {
                    umsaetze umsatz = (umsaetze)lvMIBELIX.SelectedItems[0].Tag;
                    if (umsatz.BELMEFENZahlung)
                    {
                        var f = new BELMEFENZahlung(umsatz.lvIndex);
                        f.ShowDialog();
                    }
                    else if (umsatz.UmsatzRichtung == umsaetze.Richtung.Eingang)
                    {
                        mibelixDetail f = new mibelixDetail(umsatz.lvIndex);
                        f.ShowDialog();

                    }
                    else
                    {
                        mibelixDetailAusgang f = new mibelixDetailAusgang(umsatz.lvIndex);
                        f.ShowDialog();
                    }
                    highlightUmsatz(lvMIBELIX.SelectedItems[0]);
                }
            }
            catch (Exception E)
            {
            }
        }

        private void detailsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            detailOeffnen();
        }

        /// <summary>
        /// Empties the view and the transaction lists and drops the orders, so data must be loaded
        /// again.
        /// </summary>
        private void resetData()
        {
            lvMIBELIX.Items.Clear();
            umsatzliste = new List<umsaetze>();
            umsatzlisteBackup = new List<umsaetze>();
            compare.bestellung = null;
            compare.bestellungBack = null;
        }

        /// <summary>
        /// Copies the backup references into a new umsatzliste and builds one row per transaction.
        /// The subitems follow the column order: date, name, amount, assigned total, purpose,
        /// status, eindeutig flag and candidate count. Without the matching right, only the empty
        /// text is set.
        /// </summary>
        public void fillUmsaetze()
        {
            if (!pluginInfo.PluginRunner.rechtUmsatzMatching)
            {
                lvMIBELIX.EmptyText = "Sie haben keine Berechtigung Umsätze zu sehen. ( Zahlung bearbeiten )";
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            umsatzliste = new List<umsaetze>();
            umsatzlisteBackup.AsReadOnly();
            foreach (umsaetze umsBack in umsatzlisteBackup)
            {
                umsatzliste.Add(umsBack);
            }
            lvMIBELIX.Items.Clear();
            List<BetterListViewItem> newItems = new List<BetterListViewItem>();
            foreach (umsaetze umsatz in umsatzliste)
            {
                String sMatch = "Nein";
                // The date column is parsed from the raw import string and shown in short date
                // form.
                BetterListViewItem newitem = new BetterListViewItem(DateTime.Parse(umsatz.datum).ToShortDateString());
                newitem.SubItems.Add(umsatz.Name);
                newitem.SubItems.Add(umsatz.Betrag);
                newitem.SubItems.Add("");
                newitem.SubItems.Add(umsatz.Vzweck);
                newitem.SubItems.Add("");
                if (umsatz.highestMatch.matchtype >= punkte.values.eindeutig) { sMatch = "Ja"; }
                newitem.SubItems.Add(sMatch);
                newitem.SubItems.Add((umsatz.morematches.Count).ToString());
                newitem.SubItems.Add("");
                // The Tag holds the transaction object, whose lvIndex leads back to its
                // umsatzliste entry.
                newitem.Tag = umsatz;
                newItems.Add(newitem);
            }
            lvMIBELIX.Items.AddRange(newItems.ToArray());
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Scores every transaction that is not yet in a group. BELMEFEN payments are skipped.
        /// Blacklisted transactions go to group 4 with their account data, and booked ones go to
        /// group 0 or 1. Setting STOPAktion skips all remaining items.
        /// </summary>
        private async Task<String> loopumsatz()
        {
            int _counter = 0;
            try
            {
                foreach (BetterListViewItem item in lvMIBELIX.Items)
                {
                    // Rows already in a group are skipped, so a repeated search scores only
                    // ungrouped rows.
                    if (item.Group == null && !STOPAktion)
                    {
                        umsaetze umsBack = (umsaetze)item.Tag;
                        if (!umsBack.BELMEFENZahlung)
                        {
                            if (!blacklist.checkBlackliste.istInBlackliste(umsBack))
                            {
                                if (!umsatzliste[umsBack.lvIndex].verbucht)
                                {
                                    // Fresh position lists keep a repeated search from adding
                                    // duplicates.
                                    umsatzliste[umsBack.lvIndex].positivBuchung = new List<buchungsDaten>();
                                    umsatzliste[umsBack.lvIndex].negativBuchung = new List<buchungsDaten>();
                                    compareItems(umsatzliste[umsBack.lvIndex], item);
                                }
                                else
                                {
                                    try
                                    {
                                        // Booked transactions go to group 0 if marked as not to be
                                        // booked, and to group 1 otherwise.
                                        if (umsatzliste[umsBack.lvIndex].nichtVerbuchen)
                                        {
                                            item.Group = lvMIBELIX.Groups[0];
                                        }
                                        else
                                        {
                                            item.Group = lvMIBELIX.Groups[1];
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    // The blacklist SKR data is kept on the transaction for a
                                    // later umsatzNichtVerbuchen.
                                    item.Group = lvMIBELIX.Groups[4];
                                    umsatzliste[umsBack.lvIndex].blackListEntry = true;
                                    umsatzliste[umsBack.lvIndex].blacklist = blacklist.checkBlackliste.blackListSKR(umsBack);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                threadEnd();


            }
            catch (Exception e)
            {
            }
            return "Counter = " + _counter.ToString();
        }

        /// <summary>
        /// loopumsatz contains no await, so calling it runs the whole loop synchronously on the
        /// pool thread, and this task finishes when the loop does.
        /// </summary>
        public async Task runTask()
        {
            await Task.Run(() =>  {

                loopumsatz();
            });
        }

        /// <summary>
        /// Reloads orders through a short-lived connection and, if asked, rebuilds the transaction
        /// rows. When AktiveMatches is true the rows are rebuilt even if the connection failed;
        /// otherwise only after a successful connect.
        /// </summary>
        public void reLoadData(bool mitUmsaetze = false)
        {
            if (performancelog.AktiveMatches())
            {
                if (connectJTL())
                {
                    fillViewJTL();
                    disconnectJTL();
                }
                if (mitUmsaetze)
                {
                    fillUmsaetze();
                }
            }
            else
            {
                if (connectJTL())
                {
                    fillViewJTL();
                    disconnectJTL();
                    if (mitUmsaetze)
                    {
                        fillUmsaetze();
                    }
                }
            }

        }

        /// <summary>
        /// The "remove from group" entry shows only for group 2 rows. The loop overwrites the
        /// setting, so the last selected row decides.
        /// </summary>
        private void mibelixContext_Opening(object sender, CancelEventArgs e)
        {
            foreach (var selitem in lvMIBELIX.SelectedItems)
            {
                if (selitem.Group == lvMIBELIX.Groups[2])
                {
                    ausGruppeLöschenToolStripMenuItem.Visible = true;
                }
                else
                {
                    ausGruppeLöschenToolStripMenuItem.Visible = false;
                }
            }
        }

        /// <summary>
        /// Clears the best match, its backup and the candidate list of every unbooked transaction
        /// in both lists.
        /// </summary>
        private void resetMatches()
        {
            foreach (umsaetze umBack in umsatzliste)
            {
                if (!umBack.verbucht)
                {
                    umBack.highestMatch = new highestMatch();
                    umBack.highestMatchBackup = new highestMatch();
                    umBack.morematches.Clear();
                }
            }
            foreach (umsaetze umBack in umsatzlisteBackup)
            {
                if (!umBack.verbucht)
                {
                    umBack.highestMatch = new highestMatch();
                    umBack.highestMatchBackup = new highestMatch();
                    umBack.morematches.Clear();
                }


            }
        }

        private void kbestellungToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Scans all payment methods and copies name and key of the last row whose name equals
        /// cName. No match leaves both static fields unchanged.
        /// </summary>
        public static void setZahlart(string cName)
        {
            foreach (System.Data.DataRow drow in zahlarten.Rows)
            {
                if (drow[0].ToString() == cName)
                {
                    cNameZahlungsart = drow[0].ToString();
                    kZahlungsart = drow[1].ToString();
                }
            }
        }

        /// <summary>
        /// Starts the performance log with the current transaction and order counts. Both lists
        /// must be loaded, which button2_Click checks first.
        /// </summary>
        public void setLog()
        {
            performancelog.startLog();
            performancelog.logData.umsaetze = umsatzliste.Count;
            performancelog.logData.Bestellungen = compare.bestellung.Count;
        }

        /// <summary>
        /// Marks the selected rows that are ungrouped, already paid (group 2) or excluded (group 4)
        /// as not to be booked, with codes 1, 2 or 3. Without an SKR it uses the entry with nType
        /// -1, and that value stays in skr for the remaining rows.
        /// </summary>
        private void nichtVerbuchen(string skr = null, string bezeichnung = null)
        {
            foreach (BetterListViewItem item in lvMIBELIX.SelectedItems)
            {
                if (item.Group == null || item.Group == lvMIBELIX.Groups[2] || item.Group == lvMIBELIX.Groups[4])
                {
                    int nType = 1;
                    if (nType == 1 && skr == null)
                    {
                        SKRData skrblacklist = settings.felder.SachKontenRahmenListe.Find(x => { return x.nType == -1; });
                        if (skrblacklist != null)
                        {
                            skr = skrblacklist.SKR;
                        }
                    }
                    if (item.Group == lvMIBELIX.Groups[2])
                    {
                        nType = 2;
                    }
                    if (item.Group == lvMIBELIX.Groups[4])
                    {
                        nType = 3;
                    }
                    bool _nichtVerbuchen = true;
                    umsaetze umChanged = (umsaetze)item.Tag;
                    umsaetze umBack = umsatzliste[umChanged.lvIndex];
                    // An ungrouped row already flagged for booking needs a confirmation, and "No"
                    // leaves it as it is.
                    if (umBack.verbucheUmsatz && item.Group == null)
                    {

                        if (DialogResult.No == MessageBox.Show("Achtung Umsatz ist zugeordnet", "wirklich Löschen?", MessageBoxButtons.YesNo))
                        {
                            _nichtVerbuchen = false;
                        }
                    }
                    // Only a successful database update marks the transaction booked and moves the
                    // row to group 0.
                    if (_nichtVerbuchen && umsatzNichtVerbuchen(umBack, nType, skr, bezeichnung))
                    {
                        umBack.verbucht = true;
                        item.BackColor = Color.Empty;
                        try
                        {
                            item.Group = lvMIBELIX.Groups[0];
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            nichtVerbuchen();
        }

        /// <summary>
        /// Opens the settings dialog, then reloads settings and transactions. If any transaction is
        /// already flagged for booking, the user confirms first, because the reload discards
        /// assignments. A null list makes the check throw and skips straight to the dialog.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            try
            {
                if (umsatzliste.Find(x => x.verbucheUmsatz) != null && DialogResult.No == MessageBox.Show("Sie müssen die Umsätze neu Importieren, Möchten Sie fortfahren?", "Achtung", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
                {
                    return;
                }
            }
            catch (Exception Ex)
            {
            }
            einstellungen set = new einstellungen();
            set.ShowDialog();
            initSettings();
            getImportedEntrys();
        }

        /// <summary>
        /// Replaces all data with the unreconciled rows of belmefenZAUmsatz for this client. worker
        /// limits them to nType 3 and 4, and ausgang 0 keeps only positive amounts. With no rows
        /// the view stays empty and no orders are loaded.
        /// </summary>
        public void getImportedEntrys(bool worker = false)
        {

            resetData();
            String datenabrufen = "use eazybusiness; select * from [eazybusiness].[dbo].[belmefenZAUmsatz] where [kMandant] = " + pluginInfo.PluginRunner.kMandant + " and [dAbgleich] is null";
            if (worker)
            {
                datenabrufen += " and nType IN (3,4)";
            }

            if (settings.felder.ausgang == 0)
            {
                datenabrufen += " and fWert > 0 ";
            }

            System.Data.DataTable nDB = pluginInfo.PluginRunner.tool.getSQLResults(datenabrufen);
            // SELECT * is read by ordinal, so these positions must match the table's column order.
            // Column 0 holds kUmsatz.
            int umsIdentity = 2;
            int umdatum = 5;
            int umVorname = 6;
            int umNachname = 7;
            int umVzweck = 8;
            int umKonto = 9;
            int umBLZ = 10;
            int umwert = 11;
            int umtype = 12;
            int index = 0;
            if (nDB.Rows.Count > 0)
            {

                umsatzlisteBackup = new List<umsaetze>();
                foreach (System.Data.DataRow dRow in nDB.Rows)
                {
                    // A value of 0 or less counts as outgoing. For example, -12.5 gives Betrag
                    // "-12.50", negativ_PositivBetrag 12.5 and direction Ausgang. Rows with no
                    // account number and no bank code are marked as belmefen rather than bank.
                    umsaetze umsatz = new umsaetze
                    {
                        double_betrag = double.Parse(dRow[umwert].ToString()),
                        UmsatzRichtung = double.Parse(dRow[umwert].ToString()) > 0 ? umsaetze.Richtung.Eingang : umsaetze.Richtung.Ausgang,
                        kUmsatz = dRow[0].ToString(),
                        KTONUMMER = dRow[umKonto].ToString(),
                        BLZ = dRow[umBLZ].ToString(),
                        nType = dRow[umtype].ToString(),
                        identityDB = dRow[umsIdentity].ToString(),
                        identityDate = dRow[umsIdentity].ToString(),
                        kontoName = "",
                        negativ_PositivBetrag = double.Parse(dRow[umwert].ToString().Replace("-", "")),
                        Betrag = double.Parse(dRow[umwert].ToString()).ToString("0.00").Replace(",", "."),
                        Betrag_unparsed = dRow[umwert].ToString(),
                        datum = dRow[umdatum].ToString(),
                        BuchungsDatum = DateTime.Parse(dRow[umdatum].ToString()),
                        identity = dRow[umsIdentity].ToString(),
                        Vzweck = dRow[umVzweck].ToString(),
                        Vorname = dRow[umVorname].ToString(),
                        Nachname = dRow[umNachname].ToString(),
                        Name = dRow[umVorname]?.ToString() + " " + dRow[umNachname]?.ToString(),
                        lvIndex = index,
                        umsatzArt = (dRow[umKonto].ToString() == "" && dRow[umBLZ].ToString() == "") ? umsaetze.art.belmefen : umsaetze.art.bank

                    };
                    try
                    {
                        // A transaction is flagged paypal when the purpose contains "@", "Payment"
                        // and "Completed" and a run of 17 letters or digits. compareItems then
                        // skips the number matches for it.
                        if (umsatz.Vzweck.Contains("@") && umsatz.Vzweck.Contains("Payment") && umsatz.Vzweck.Contains("Completed") && new Regex(@"[a-zA-Z0-9]{17}").Matches(umsatz.Vzweck).Count > 0)
                        {
                            umsatz.paypal = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // The name check ignores case because the first name is upper-cased before the
                    // test.
                    if (umsatz.Vorname.ToUpper().Contains("V.O.P"))
                    {
                        // Only these three fixed account numbers mark a transaction as a BELMEFEN
                        // payment.
                        if (umsatz.KTONUMMER == "DE39570501200000222000" || umsatz.KTONUMMER == "DE16570501200000222414" || umsatz.KTONUMMER == "DE03577615910145010001")
                        {
                            umsatz.BELMEFENZahlung = true;
                            try
                            {
                                // The tax file reference is the first or second word of the
                                // purpose that is 19 characters long, and the second wins if both
                                // are. With a single word the index error is swallowed after the
                                // first check.
                                string[] ssve = umsatz.Vzweck.Split(' ');
                                if (ssve[0].Length == 19) { umsatz.BELMEFENSteuerDateiSVZW = ssve[0]; }
                                if (ssve[1].Length == 19) { umsatz.BELMEFENSteuerDateiSVZW = ssve[1]; }
                            }
                            catch (Exception) { }
                        }
                    }

                    // clearData may return a different object, so identity is set again from
                    // identityDate afterwards.
                    umsatz = import.csvImport.clearData(umsatz);
                    umsatz.identity = umsatz.identityDate;

                    umsatzlisteBackup.Add(umsatz);
                    index++;
                }
                reLoadData(true);
            }



        }

        /// <summary>
        /// Checks the import right, runs the configured import (1 uses the finAPIImport dialog, 0
        /// the CSV dialog), then reloads transactions from the database, or in worker mode from the
        /// kept backup.
        /// </summary>
        private void button1_Click_2(object sender, EventArgs e)
        {
            if (!pluginInfo.PluginRunner.rechtUmsatzAbruf)
            {
                MessageBox.Show("Sie haben keine Berechtigung ( Konten abgleichen )", "Fehlende Berechtigung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                if (settings.felder.importArt == 1)
                {
                    PriveRel.import.finAPIImport f = new PriveRel.import.finAPIImport(false);
                    f.ShowDialog();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Bankdaten Aktualisieren");
            }
            if (settings.felder.importArt == 0)
            {
                resetData();
                import.csvImport i = new import.csvImport();
                i.ShowDialog();
            }
            if (!this.worker)
            {
                getImportedEntrys();
            }
            else
            {
                if (umsatzlisteBackup.Count > 0)
                {
                    reLoadData(true);
                }
            }

        }

        private void button4_Click(object sender, EventArgs e)
        {
            if (pluginInfo.PluginRunner.rechtUmsatzMatching)
            {
                ALFlog f = new ALFlog(dbconnection, kUser, kMandant, dbMandant);
                f.ShowDialog();
            }
            else
            {
                MessageBox.Show("Keine Berechtigung");
            }

        }

        /// <summary>
        /// Disables the buttons and starts the search splash and log, then starts runTask without
        /// awaiting it. The UI thread stays free, and threadEnd re-enables the buttons.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (datenVorhanden())
            {
                btnSuche.Enabled = false;
                btnLog.Enabled = false;
                btnUmsatz.Enabled = false;
                btnSetup.Enabled = false;
                btnVerbuchen.Enabled = false;
                STOPAktion = false;
                splashText = "Suche übereinstimmung";
                Thread thrMain = new Thread(showBestellSplash);
                thrMain.Start();
                setLog();
                runTask();
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            writeBackPayments(asWorker);
        }

        /// <summary>
        /// Books every row that is ungrouped, ready (group 3) or already paid (group 2) and whose
        /// transaction is flagged, unbooked and not blacklisted. Booked rows move to group 1, 5 or
        /// 6. Errors are swallowed per row, and the result is always true.
        /// </summary>
        public bool writeBackPayments(bool worker = false)
        {
            try
            {
                var loginState = checkuserLoginGateway();
                var selectedZuordnungen = umsatzliste.FindAll(x => x.verbucheUmsatz);
                if (!asWorker) { setBestellsplash("Zahlungen werden verbucht"); }
                foreach (BetterListViewItem item in lvMIBELIX.Items)
                {
                    umsaetze buchungsDefinition = (umsaetze)item.Tag;
                    umsaetze umsatz = umsatzliste[buchungsDefinition.lvIndex];

                    if (item.Group == null || item.Group == lvMIBELIX.Groups[3] || item.Group == lvMIBELIX.Groups[2])
                    {
                        try
                        {
                            if (umsatz.verbucheUmsatz && !umsatz.verbucht && !umsatz.blackListEntry)
                            {
                                // The assigned orders are captured before booking, so the credit
                                // limit is reset for exactly the orders that were booked.
                                List<buchungsDaten> selectedUmsaetze = umsatz.positivBuchung.FindAll(x => x.zugeordnet);
                                umsatz.verbucht = verbucheUmsaetze(umsatz);
                                if (umsatz.verbucht)
                                {
                                    foreach (buchungsDaten bestellung in selectedUmsaetze)
                                    {
                                        resetKreditLimitBoniGateway(bestellung.bestellung, umsatz, loginState);
                                    }
                                }
                                if (!asWorker)
                                {

                                    buchungsDaten _gutschriftauszahlung = umsatz.negativBuchung.Find(x => { return x.bGutschriftAuszahlung; });
                                    if (umsatz.verbucht && umsatz.UmsatzRichtung == umsaetze.Richtung.Eingang)
                                    {
                                        try
                                        {
                                            item.Group = lvMIBELIX.Groups[1];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (umsatz.verbucht && umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang && _gutschriftauszahlung != null)
                                    {
                                        try
                                        {
                                            item.Group = lvMIBELIX.Groups[5];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (umsatz.verbucht && umsatz.UmsatzRichtung == umsaetze.Richtung.Ausgang)
                                    {
                                        try
                                        {
                                            item.Group = lvMIBELIX.Groups[6];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                }


                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }


            }// end try
            catch (Exception e)
            {
            }
            if (!asWorker)
            {
                closeBestellSplash();
            }

            return true;
        }

        /// <summary>
        /// Moves the selected rows of group 2 (already paid) to group 3 (ready to book).
        /// </summary>
        private void ausGruppeLöschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var selitem in lvMIBELIX.SelectedItems)
            {
                if (selitem.Group == lvMIBELIX.Groups[2])
                {
                    try
                    {
                        selitem.Group = lvMIBELIX.Groups[3];
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Closing fires FormClosing, which clears the shared data and disposes the form.
        /// </summary>
        private void torvezo_Click(object sender, EventArgs e)
        {
            //mahnung
            Close();
        }

        /// <summary>
        /// Lists each distinct account from the saved balances that is linked to a transaction. The
        /// main form is hidden while the export dialog is open.
        /// </summary>
        private void btn_auszahlung_Click(object sender, EventArgs e)
        {
            string s = " use eazybusiness; select DISTINCT(nKontoIban),dbo.belmefenZASalden.nKontoID from dbo.belmefenZASalden LEFT OUTER JOIN dbo.belmefenZAUmsatz on dbo.belmefenZAUmsatz.kUmsatz = dbo.belmefenZASalden.kUmsatz where dbo.belmefenZASAlden.kUmsatz > 0  AND dbo.belmefenZASalden.kMandant = " + pluginInfo.PluginRunner.kMandant + " ";
            DataTable kontoTabelle = pluginInfo.PluginRunner.tool.getSQLResults(s);
            if (kontoTabelle.Rows.Count > 0)
            {
                Hide();
                exportForm eForm = new exportForm(kontoTabelle);
                eForm.ShowDialog();
                Show();
            }
            else
            {
                MessageBox.Show("Es sind derzeit keine Salden gespeichert, bitte starten Sie einen Umsatzabruf über MIBELIX-Banco");
            }

        }

        /// <summary>
        /// Asks for an SKR account and text, and passes them to nichtVerbuchen only if the dialog
        /// was saved.
        /// </summary>
        private void umsatzNichtInWawiVerbuchenSKRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvMIBELIX.SelectedItems.Count > 0)
            {
                skrForm skrForm = new skrForm();
                skrForm.ShowDialog();
                if (skrForm.save)
                {
                    nichtVerbuchen(skrForm.SKR, skrForm.bezeichnung);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the Columns.Add and Groups.Add calls fixes the subitem and group indices
        /// used by the rest of the class, so reordering them changes which rows land where.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ALFmain));
            betterListViewColumnHeader1 = new BetterListViewColumnHeader();
            betterListViewColumnHeader2 = new BetterListViewColumnHeader();
            betterListViewColumnHeader3 = new BetterListViewColumnHeader();
            betterListViewColumnHeader4 = new BetterListViewColumnHeader();
            betterListViewColumnHeader5 = new BetterListViewColumnHeader();
            betterListViewColumnHeader6 = new BetterListViewColumnHeader();
            betterListViewColumnHeader15 = new BetterListViewColumnHeader();
            mibelixContext = new ContextMenuStrip(components);
            detailsToolStripMenuItem1 = new ToolStripMenuItem();
            löschenToolStripMenuItem = new ToolStripMenuItem();
            umsatzNichtInWawiVerbuchenSKRToolStripMenuItem = new ToolStripMenuItem();
            ausGruppeLöschenToolStripMenuItem = new ToolStripMenuItem();
            betterListViewGroup5 = new BetterListViewGroup();
            betterListViewGroup6 = new BetterListViewGroup();
            jtlContext = new ContextMenuStrip(components);
            artikelAnzeigenToolStripMenuItem = new ToolStripMenuItem();
            kbestellungToolStripMenuItem = new ToolStripMenuItem();
            miniToolStrip = new MenuStrip();
            lvMIBELIX = new BetterListView();
            betterListViewColumnHeader7 = new BetterListViewColumnHeader();
            betterListViewGroup1 = new BetterListViewGroup();
            betterListViewGroup2 = new BetterListViewGroup();
            betterListViewGroup3 = new BetterListViewGroup();
            betterListViewGroup4 = new BetterListViewGroup();
            betterListViewGroup7 = new BetterListViewGroup();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            btnSetup = new Button();
            btnLog = new Button();
            btnVerbuchen = new Button();
            btnSuche = new Button();
            btnUmsatz = new Button();
            rtb_debug = new RichTextBox();
            btn_auszahlung = new Button();
            torvezo = new Button();
            panel1 = new Panel();
            subtxt = new Label();
            headlineText = new Label();
            pictureBox1 = new PictureBox();
            mibelixContext.SuspendLayout();
            jtlContext.SuspendLayout();
            ((ISupportInitialize)lvMIBELIX).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // betterListViewColumnHeader1
            // 
            betterListViewColumnHeader1.Name = "betterListViewColumnHeader1";
            betterListViewColumnHeader1.Text = "Datum";
            betterListViewColumnHeader1.Width = 75;
            // 
            // betterListViewColumnHeader2
            // 
            betterListViewColumnHeader2.Name = "betterListViewColumnHeader2";
            betterListViewColumnHeader2.Text = "Name";
            betterListViewColumnHeader2.Width = 77;
            // 
            // betterListViewColumnHeader3
            // 
            betterListViewColumnHeader3.Name = "betterListViewColumnHeader3";
            betterListViewColumnHeader3.Text = "Betrag Umsatz";
            betterListViewColumnHeader3.Width = 95;
            // 
            // betterListViewColumnHeader4
            // 
            betterListViewColumnHeader4.Name = "betterListViewColumnHeader4";
            betterListViewColumnHeader4.Text = "Verwendungszweck";
            betterListViewColumnHeader4.Width = 511;
            // 
            // betterListViewColumnHeader5
            // 
            betterListViewColumnHeader5.Name = "betterListViewColumnHeader5";
            betterListViewColumnHeader5.Text = "Status";
            betterListViewColumnHeader5.Width = 70;
            // 
            // betterListViewColumnHeader6
            // 
            betterListViewColumnHeader6.Name = "betterListViewColumnHeader6";
            betterListViewColumnHeader6.Text = "Eindeutig";
            betterListViewColumnHeader6.Width = 64;
            // 
            // betterListViewColumnHeader15
            // 
            betterListViewColumnHeader15.Name = "betterListViewColumnHeader15";
            betterListViewColumnHeader15.Text = "Ähnliche";
            betterListViewColumnHeader15.Width = 65;
            // 
            // mibelixContext
            // 
            mibelixContext.Items.AddRange(new ToolStripItem[] { detailsToolStripMenuItem1, löschenToolStripMenuItem, umsatzNichtInWawiVerbuchenSKRToolStripMenuItem, ausGruppeLöschenToolStripMenuItem });
            mibelixContext.Name = "mibelixContext";
            mibelixContext.Size = new Size(285, 92);
            mibelixContext.Opening += new CancelEventHandler(mibelixContext_Opening);
            // 
            // detailsToolStripMenuItem1
            // 
            detailsToolStripMenuItem1.Name = "detailsToolStripMenuItem1";
            detailsToolStripMenuItem1.Size = new Size(284, 22);
            detailsToolStripMenuItem1.Text = "Details";
            detailsToolStripMenuItem1.Click += new EventHandler(detailsToolStripMenuItem1_Click);
            // 
            // löschenToolStripMenuItem
            // 
            löschenToolStripMenuItem.Name = "löschenToolStripMenuItem";
            löschenToolStripMenuItem.Size = new Size(284, 22);
            löschenToolStripMenuItem.Text = "Umsatz nicht in Wawi Verbuchen";
            löschenToolStripMenuItem.Click += new EventHandler(löschenToolStripMenuItem_Click);
            // 
            // umsatzNichtInWawiVerbuchenSKRToolStripMenuItem
            // 
            umsatzNichtInWawiVerbuchenSKRToolStripMenuItem.Name = "umsatzNichtInWawiVerbuchenSKRToolStripMenuItem";
            umsatzNichtInWawiVerbuchenSKRToolStripMenuItem.Size = new Size(284, 22);
            umsatzNichtInWawiVerbuchenSKRToolStripMenuItem.Text = "Umsatz nicht in Wawi Verbuchen ( SKR )";
            umsatzNichtInWawiVerbuchenSKRToolStripMenuItem.Click += new EventHandler(umsatzNichtInWawiVerbuchenSKRToolStripMenuItem_Click);
            // 
            // ausGruppeLöschenToolStripMenuItem
            // 
            ausGruppeLöschenToolStripMenuItem.Name = "ausGruppeLöschenToolStripMenuItem";
            ausGruppeLöschenToolStripMenuItem.Size = new Size(284, 22);
            ausGruppeLöschenToolStripMenuItem.Text = "Umsatz aus Gruppe Löschen";
            ausGruppeLöschenToolStripMenuItem.Visible = false;
            ausGruppeLöschenToolStripMenuItem.Click += new EventHandler(ausGruppeLöschenToolStripMenuItem_Click);
            // 
            // betterListViewGroup5
            // 
            betterListViewGroup5.Font = new Font("Segoe UI", 11F);
            betterListViewGroup5.Header = "Umsatz nicht verbucht";
            betterListViewGroup5.Name = "betterListViewGroup5";
            // 
            // betterListViewGroup6
            // 
            betterListViewGroup6.Font = new Font("Segoe UI", 11F);
            betterListViewGroup6.Header = "Umsatz verbucht";
            betterListViewGroup6.Name = "betterListViewGroup6";
            // 
            // jtlContext
            // 
            jtlContext.Items.AddRange(new ToolStripItem[] { artikelAnzeigenToolStripMenuItem, kbestellungToolStripMenuItem });
            jtlContext.Name = "contextMenuStrip1";
            jtlContext.Size = new Size(159, 48);
            // 
            // artikelAnzeigenToolStripMenuItem
            // 
            artikelAnzeigenToolStripMenuItem.Name = "artikelAnzeigenToolStripMenuItem";
            artikelAnzeigenToolStripMenuItem.Size = new Size(158, 22);
            artikelAnzeigenToolStripMenuItem.Text = "Artikel anzeigen";
            // 
            // kbestellungToolStripMenuItem
            // 
            kbestellungToolStripMenuItem.Name = "kbestellungToolStripMenuItem";
            kbestellungToolStripMenuItem.Size = new Size(158, 22);
            kbestellungToolStripMenuItem.Text = "kbestellung";
            kbestellungToolStripMenuItem.Click += new EventHandler(kbestellungToolStripMenuItem_Click);
            // 
            // miniToolStrip
            // 
            miniToolStrip.AutoSize = false;
            miniToolStrip.Dock = DockStyle.None;
            miniToolStrip.Location = new Point(0, 0);
            miniToolStrip.Name = "miniToolStrip";
            miniToolStrip.Size = new Size(1396, 24);
            miniToolStrip.TabIndex = 9;
            // 
            // lvMIBELIX
            // 
            lvMIBELIX.Columns.Add(betterListViewColumnHeader1);
            lvMIBELIX.Columns.Add(betterListViewColumnHeader2);
            lvMIBELIX.Columns.Add(betterListViewColumnHeader3);
            lvMIBELIX.Columns.Add(betterListViewColumnHeader7);
            lvMIBELIX.Columns.Add(betterListViewColumnHeader4);
            lvMIBELIX.Columns.Add(betterListViewColumnHeader5);
            lvMIBELIX.Columns.Add(betterListViewColumnHeader6);
            lvMIBELIX.Columns.Add(betterListViewColumnHeader15);
            lvMIBELIX.ContextMenuStrip = mibelixContext;
            lvMIBELIX.Dock = DockStyle.Fill;
            lvMIBELIX.GridLines = BetterListViewGridLines.Grid;
            lvMIBELIX.Groups.Add(betterListViewGroup5);
            lvMIBELIX.Groups.Add(betterListViewGroup6);
            lvMIBELIX.Groups.Add(betterListViewGroup1);
            lvMIBELIX.Groups.Add(betterListViewGroup2);
            lvMIBELIX.Groups.Add(betterListViewGroup3);
            lvMIBELIX.Groups.Add(betterListViewGroup4);
            lvMIBELIX.Groups.Add(betterListViewGroup7);
            lvMIBELIX.Location = new Point(3, 58);
            lvMIBELIX.Name = "lvMIBELIX";
            lvMIBELIX.ShowDefaultGroupHeader = false;
            lvMIBELIX.ShowGroups = true;
            lvMIBELIX.Size = new Size(1077, 561);
            lvMIBELIX.TabIndex = 2;
            // 
            // betterListViewColumnHeader7
            // 
            betterListViewColumnHeader7.Name = "betterListViewColumnHeader7";
            betterListViewColumnHeader7.Text = "Zugeordnet Offen";
            betterListViewColumnHeader7.Width = 104;
            // 
            // betterListViewGroup1
            // 
            betterListViewGroup1.Font = new Font("Segoe UI", 11F);
            betterListViewGroup1.Header = "Bereits in JTL Wawi Bezahlt";
            betterListViewGroup1.Name = "betterListViewGroup1";
            // 
            // betterListViewGroup2
            // 
            betterListViewGroup2.Font = new Font("Segoe UI", 11F);
            betterListViewGroup2.Header = "Bereit zum verbuchen";
            betterListViewGroup2.Name = "betterListViewGroup2";
            // 
            // betterListViewGroup3
            // 
            betterListViewGroup3.Font = new Font("Segoe UI", 11F);
            betterListViewGroup3.Header = "Ausgeschlossene Umsätze";
            betterListViewGroup3.IsExpanded = false;
            betterListViewGroup3.Name = "betterListViewGroup3";
            // 
            // betterListViewGroup4
            // 
            betterListViewGroup4.Font = new Font("Segoe UI", 11F);
            betterListViewGroup4.Header = "Gutschrift ausbezahlt";
            betterListViewGroup4.Name = "betterListViewGroup4";
            // 
            // betterListViewGroup7
            // 
            betterListViewGroup7.Font = new Font("Segoe UI", 11F);
            betterListViewGroup7.Header = "Zahlungsausgang verbucht";
            betterListViewGroup7.Name = "betterListViewGroup7";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(lvMIBELIX, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 62);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 55F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(1083, 622);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 9;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 131F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 116F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            tableLayoutPanel2.Controls.Add(btnSetup, 4, 0);
            tableLayoutPanel2.Controls.Add(btnLog, 3, 0);
            tableLayoutPanel2.Controls.Add(btnVerbuchen, 2, 0);
            tableLayoutPanel2.Controls.Add(btnSuche, 1, 0);
            tableLayoutPanel2.Controls.Add(btnUmsatz, 0, 0);
            tableLayoutPanel2.Controls.Add(rtb_debug, 8, 0);
            tableLayoutPanel2.Controls.Add(btn_auszahlung, 5, 0);
            tableLayoutPanel2.Controls.Add(torvezo, 6, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(3, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new Size(1077, 49);
            tableLayoutPanel2.TabIndex = 10;
            // 
            // btnSetup
            // 
            btnSetup.BackColor = Color.White;
            btnSetup.Cursor = Cursors.Hand;
            btnSetup.Dock = DockStyle.Fill;
            btnSetup.FlatAppearance.MouseDownBackColor = Color.White;
            btnSetup.FlatAppearance.MouseOverBackColor = Color.White;
            btnSetup.FlatStyle = FlatStyle.Flat;
            btnSetup.Image = (Image)resources.GetObject("btnSetup.Image");
            btnSetup.Location = new Point(483, 3);
            btnSetup.Name = "btnSetup";
            btnSetup.Size = new Size(114, 43);
            btnSetup.TabIndex = 4;
            btnSetup.Text = "Einstellungen";
            btnSetup.TextAlign = ContentAlignment.MiddleRight;
            btnSetup.UseVisualStyleBackColor = false;
            btnSetup.Click += new EventHandler(button5_Click);
            // 
            // btnLog
            // 
            btnLog.BackColor = Color.White;
            btnLog.Cursor = Cursors.Hand;
            btnLog.Dock = DockStyle.Fill;
            btnLog.FlatAppearance.MouseDownBackColor = Color.White;
            btnLog.FlatAppearance.MouseOverBackColor = Color.White;
            btnLog.FlatStyle = FlatStyle.Flat;
            btnLog.Image = (Image)resources.GetObject("btnLog.Image");
            btnLog.Location = new Point(363, 3);
            btnLog.Name = "btnLog";
            btnLog.Size = new Size(114, 43);
            btnLog.TabIndex = 3;
            btnLog.Text = "     Protokoll";
            btnLog.UseVisualStyleBackColor = false;
            btnLog.Click += new EventHandler(button4_Click);
            // 
            // btnVerbuchen
            // 
            btnVerbuchen.BackColor = Color.White;
            btnVerbuchen.Cursor = Cursors.Hand;
            btnVerbuchen.Dock = DockStyle.Fill;
            btnVerbuchen.FlatAppearance.MouseDownBackColor = Color.White;
            btnVerbuchen.FlatAppearance.MouseOverBackColor = Color.White;
            btnVerbuchen.FlatStyle = FlatStyle.Flat;
            btnVerbuchen.Image = (Image)resources.GetObject("btnVerbuchen.Image");
            btnVerbuchen.Location = new Point(243, 3);
            btnVerbuchen.Name = "btnVerbuchen";
            btnVerbuchen.Size = new Size(114, 43);
            btnVerbuchen.TabIndex = 2;
            btnVerbuchen.Text = "       Verbuchen";
            btnVerbuchen.UseVisualStyleBackColor = false;
            btnVerbuchen.Click += new EventHandler(button3_Click);
            // 
            // btnSuche
            // 
            btnSuche.BackColor = Color.White;
            btnSuche.Cursor = Cursors.Hand;
            btnSuche.Dock = DockStyle.Fill;
            btnSuche.FlatAppearance.MouseDownBackColor = Color.White;
            btnSuche.FlatAppearance.MouseOverBackColor = Color.White;
            btnSuche.FlatStyle = FlatStyle.Flat;
            btnSuche.Image = (Image)resources.GetObject("btnSuche.Image");
            btnSuche.Location = new Point(123, 3);
            btnSuche.Name = "btnSuche";
            btnSuche.Size = new Size(114, 43);
            btnSuche.TabIndex = 1;
            btnSuche.Text = "      Suchen";
            btnSuche.UseVisualStyleBackColor = false;
            btnSuche.Click += new EventHandler(button2_Click);
            // 
            // btnUmsatz
            // 
            btnUmsatz.BackColor = Color.White;
            btnUmsatz.Cursor = Cursors.Hand;
            btnUmsatz.Dock = DockStyle.Fill;
            btnUmsatz.FlatAppearance.MouseDownBackColor = Color.White;
            btnUmsatz.FlatAppearance.MouseOverBackColor = Color.White;
            btnUmsatz.FlatStyle = FlatStyle.Flat;
            btnUmsatz.Image = (Image)resources.GetObject("btnUmsatz.Image");
            btnUmsatz.ImageAlign = ContentAlignment.MiddleLeft;
            btnUmsatz.Location = new Point(3, 3);
            btnUmsatz.Name = "btnUmsatz";
            btnUmsatz.Size = new Size(114, 43);
            btnUmsatz.TabIndex = 0;
            btnUmsatz.Text = "           Umsätze";
            btnUmsatz.UseVisualStyleBackColor = false;
            btnUmsatz.Click += new EventHandler(button1_Click_2);
            // 
            // rtb_debug
            // 
            rtb_debug.Location = new Point(980, 3);
            rtb_debug.Name = "rtb_debug";
            rtb_debug.Size = new Size(38, 43);
            rtb_debug.TabIndex = 6;
            rtb_debug.Text = "";
            rtb_debug.Visible = false;
            // 
            // btn_auszahlung
            // 
            btn_auszahlung.BackColor = Color.White;
            btn_auszahlung.Cursor = Cursors.Hand;
            btn_auszahlung.Dock = DockStyle.Fill;
            btn_auszahlung.FlatAppearance.MouseDownBackColor = Color.White;
            btn_auszahlung.FlatAppearance.MouseOverBackColor = Color.White;
            btn_auszahlung.FlatStyle = FlatStyle.Flat;
            btn_auszahlung.Image = (Image)Properties.Resources.export;
            btn_auszahlung.ImageAlign = ContentAlignment.MiddleLeft;
            btn_auszahlung.Location = new Point(603, 3);
            btn_auszahlung.Name = "btn_auszahlung";
            btn_auszahlung.Size = new Size(124, 43);
            btn_auszahlung.TabIndex = 7;
            btn_auszahlung.Text = "        Export";
            btn_auszahlung.UseVisualStyleBackColor = false;
            btn_auszahlung.Click += new EventHandler(btn_auszahlung_Click);
            // 
            // torvezo
            // 
            torvezo.BackColor = Color.White;
            torvezo.Cursor = Cursors.Hand;
            torvezo.Dock = DockStyle.Fill;
            torvezo.FlatAppearance.MouseDownBackColor = Color.White;
            torvezo.FlatAppearance.MouseOverBackColor = Color.White;
            torvezo.FlatStyle = FlatStyle.Flat;
            torvezo.Image = (Image)resources.GetObject("torvezo.Image");
            torvezo.Location = new Point(733, 3);
            torvezo.Name = "torvezo";
            torvezo.Size = new Size(125, 43);
            torvezo.TabIndex = 5;
            torvezo.Text = "        Mahnwesen";
            torvezo.UseVisualStyleBackColor = false;
            torvezo.Click += new EventHandler(torvezo_Click);
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(subtxt);
            panel1.Controls.Add(headlineText);
            panel1.Controls.Add(pictureBox1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(1083, 62);
            panel1.TabIndex = 6;
            // 
            // subtxt
            // 
            subtxt.AutoSize = true;
            subtxt.Location = new Point(60, 27);
            subtxt.Name = "subtxt";
            subtxt.Size = new Size(231, 13);
            subtxt.TabIndex = 4;
            subtxt.Text = "Umsätze importieren und Zahlungen verbuchen";
            // 
            // headlineText
            // 
            headlineText.AutoSize = true;
            headlineText.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            headlineText.ForeColor = Color.Maroon;
            headlineText.Location = new Point(59, 7);
            headlineText.Name = "headlineText";
            headlineText.Size = new Size(138, 18);
            headlineText.TabIndex = 3;
            headlineText.Text = "Zahlungsabgleich";
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(8, 6);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(47, 35);
            pictureBox1.TabIndex = 2;
            pictureBox1.TabStop = false;
            // 
            // ALFmain
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1083, 684);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(panel1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = miniToolStrip;
            MinimizeBox = false;
            Name = "ALFmain";
            Text = "Automatische Zahlungsverbuchung";
            Load += new EventHandler(ALFmain_Load);
            mibelixContext.ResumeLayout(false);
            jtlContext.ResumeLayout(false);
            ((ISupportInitialize)lvMIBELIX).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
    }
}
