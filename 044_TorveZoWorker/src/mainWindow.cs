/*
 * Schedules worker runs on a WinForms timer. Load reads the interval and start time, and each
 * 30-second tick starts lauf on a background thread once nextRun is due. ausfuehren logs in and
 * sets the running flag in belmefenWorker. For each company it then orders the three proposal
 * lists through beauftragen, uploads queued PDFs, syncs and calls the plug-in, and it clears the
 * flag in finally. The static isBusy stops runs from overlapping and lets closing wait. Results go
 * to status, logs, an optional e-mail and a row in lvLog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using RenlaZo;

namespace TorveZoWorker
{
    /// <summary>
    /// Worker window. With the auto-login values from the registry it logs into the Mandant and
    /// runs the due jobs for every company every wIntervall minutes, the first time at wStartTime
    /// (HH:mm) or at once: payment reminders, dunning service and collection for the proposal
    /// lists, upload of queued invoice PDFs, sync with the service and the payment matching
    /// plug-in. Each run is counted in a workerStatus and listed as a workerLog.
    /// </summary>
    public partial class mainWindow : Form
    {
        /// <summary>True while a run is going; closing waits for it (waitstop).</summary>
        public static bool isBusy;

        /// <summary>
        /// Replaced by a fresh workerStatus at the end of each run, so it holds the counts of the
        /// last run only.
        /// </summary>
        public workerStatus status = new workerStatus();
        /// <summary>
        /// Gets one entry per finished run, including runs that ended in an exception. Entries are
        /// added from the worker thread.
        /// </summary>
        public List<workerLog> logs = new List<workerLog>();

        private readonly RenlaZo.worker info;
        /// <summary>
        /// Time the next run is due. timer1_Tick compares against it and moves it on by intervall
        /// when a run starts.
        /// </summary>
        private DateTime nextRun;
        /// <summary>
        /// Run interval in minutes. It stays 60 unless info.intervall parses to a positive whole
        /// number.
        /// </summary>
        private int intervall = 60;

        public mainWindow(RenlaZo.worker workerInfo)
        {
            InitializeComponent();
            this.info = workerInfo;
        }

        private void mainWindow_Load(object sender, EventArgs e)
        {
            info.getIntervallEmail();
            lblInfo.Text = "Mandant: " + info.mandName + "   Benutzer: " + info.userName + "   Intervall: " + info.intervall + " Minuten";
            // Without auto-login data both buttons are disabled and the timer is never started.
            if (!info.useAutoLogin)
            {
                lblStatus.Text = "Für den Worker sind keine Anmeldedaten hinterlegt";
                btnStart.Enabled = false;
                btnJetzt.Enabled = false;
                return;
            }
            int minuten;
            if (int.TryParse(info.intervall, out minuten) && minuten > 0)
            {
                intervall = minuten;
            }
            TimeSpan start;
            nextRun = DateTime.Now;
            // If startNowOrIntervall parses as a time, the first run is today at that time, or
            // tomorrow if it has passed. At 14:00, for example, "06:30" gives 06:30 tomorrow. Any
            // other value leaves nextRun at now, so the first tick runs at once.
            if (TimeSpan.TryParse(info.startNowOrIntervall, out start))
            {
                nextRun = DateTime.Today.Add(start);
                if (nextRun < DateTime.Now)
                {
                    nextRun = nextRun.AddDays(1);
                }
            }
            starten(true);
        }

        /// <summary>
        /// Turning on also ticks once at once, so a due run does not wait for the first 30-second
        /// interval.
        /// </summary>
        private void starten(bool an)
        {
            timer1.Enabled = an;
            btnStart.Text = an ? "Anhalten" : "Starten";
            lblStatus.Text = an ? "Nächster Lauf: " + nextRun.ToString("g") : "Angehalten";
            if (an)
            {
                timer1_Tick(this, EventArgs.Empty);
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            starten(!timer1.Enabled);
        }

        /// <summary>
        /// Makes a run due now, and the schedule then counts from this run. If a run is already
        /// going, the tick returns. With the timer on, the first tick after that run ends starts
        /// another.
        /// </summary>
        private void btnJetzt_Click(object sender, EventArgs e)
        {
            nextRun = DateTime.Now;
            timer1_Tick(sender, e);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Because of this check runs never overlap. A run that outlasts the interval makes the
            // next one start on the first tick after it ends.
            if (isBusy || DateTime.Now < nextRun)
            {
                return;
            }
            isBusy = true;
            // Set before the run, so the interval counts from its start. With 60 minutes, a run at
            // 10:00 schedules 11:00 however long it takes.
            nextRun = DateTime.Now.AddMinutes(intervall);
            lblStatus.Text = "Worker läuft ...";
            // IsBackground lets the process end without waiting for this thread.
            new Thread(lauf) { IsBackground = true }.Start();
        }

        private void lauf()
        {
            // Each run counts into its own objects. An exception from ausfuehren becomes the
            // logged message instead of ending the thread.
            var s = new workerStatus();
            var log = new workerLog();
            string meldung = "";
            try
            {
                meldung = ausfuehren(s, log);
            }
            catch (Exception ex)
            {
                meldung = ex.Message;
            }
            s.endIntervall = log.endIntervall = DateTime.Now.ToString();
            status = s;
            logs.Add(log);
            if (info.useIntervallEmail)
            {
                var text = "Zahlungserinnerungen " + log.newZE + " (Fehler " + log.fehlerZE + "), Mahnservice " + log.newMA + " (Fehler " + log.FehlerMA + "), Inkasso " + log.newIN + " (Fehler " + log.FehlerIN + "), PDF-Upload " + log.pdfUpload + ", Sync " + log.Sync + ". " + meldung;
                new tools().sendmailfromBELMEFEN(info.intervallEmail, "zahlungserinnerung@mailer.example", "TorveZo Worker " + info.mandName + " " + log.startIntervall, text, text);
            }
            // Cleared before the list row is added, so the next run may start while that UI update
            // is still queued.
            isBusy = false;
            // The controls belong to the UI thread, so lauf updates them through BeginInvoke.
            this.BeginInvoke(new MethodInvoker(() =>
            {
                lvLog.Items.Add(new ListViewItem(new[] { log.startIntervall, log.endIntervall,
                    log.newZE + " / " + log.fehlerZE, log.newMA + " / " + log.FehlerMA, log.newIN + " / " + log.FehlerIN,
                    log.pdfUpload.ToString(), log.Sync.ToString(), meldung }));
                lblStatus.Text = timer1.Enabled ? "Nächster Lauf: " + nextRun.ToString("g") : "Angehalten";
            }));
        }

        /// <summary>One run over all companies of the Mandant; returns the message for the log.</summary>
        private string ausfuehren(workerStatus s, workerLog log)
        {
            var user = new userClass();
            var login = user.init(info.mandName, info.mandDB, 0, info.userName, info.pwd);
            // On a failed login the message is returned before the running flag is set, so there
            // is nothing to clear.
            if (login.isError)
            {
                return "Anmeldung fehlgeschlagen: " + login.errMsg;
            }
            var dbconn = new db();
            // Set before the first company and cleared in finally, so an exception in any company
            // still clears the flag.
            setRunning(dbconn, true);
            try
            {
                foreach (string kFirma in userClass.belmefenLoginData.Keys)
                {
                    // initFirma is called for each company before its jobs use it.
                    user.initFirma(kFirma);
                    var up = new upload();
                    bool rechnungAnhaengen = up.export.rgExportAllowed();
                    belmefenEmailclass mail;
                    // bcc is null when no e-mail data exists for the company, which also passes
                    // false as the last zeAuftrag argument.
                    string bcc = userClass.belmefenEmailData.TryGetValue(kFirma, out mail) ? mail.bcc : null;

                    // The three calls use art 0, 1 and 2 and add into the matching part of s, so
                    // the totals span all companies.
                    beauftragen(up, "0", k => up.zeAuftrag(k, 0, bcc, rechnungAnhaengen, bcc != null),
                        ref s.zahlungserinnerung.vorschlagcount, ref s.zahlungserinnerung.count, ref s.zahlungserinnerung.fehlercount, ref s.zahlungserinnerung.gsbetrag);
                    beauftragen(up, "1", k => up.maAuftrag(k, true),
                        ref s.mahnungen.vorschlagcount, ref s.mahnungen.count, ref s.mahnungen.fehlercount, ref s.mahnungen.gsbetrag);
                    beauftragen(up, "2", k => up.inAuftrag(k, true),
                        ref s.inkasso.vorschlagcount, ref s.inkasso.count, ref s.inkasso.fehlercount, ref s.inkasso.gsbetrag);

                    // Takes only upload tasks with nUpload = 1 for this Mandant and company.
                    // pdfUpload counts only uploads that return true.
                    foreach (DataRow r in abfrage(dbconn, "use eazybusiness; select kUploadTask from dbo.belmefenUploadTask where nUpload = 1 and kMandant = @kMandant and kFirma = @kFirma", kFirma).Rows)
                    {
                        if (up.export.uploadfromDB(r[0].ToString()))
                        {
                            log.pdfUpload++;
                        }
                    }

                    // autoSync is compared as the string "True". BereinigeErledigte runs once per
                    // company, after this company's sync entries.
                    if (userClass.autoSync == "True")
                    {
                        var sync = new sync();
                        foreach (syncVorgang vorgang in sync.getSyncList())
                        {
                            if (vorgang.kFirma == kFirma)
                            {
                                sync.getSyncStatus(vorgang);
                                log.Sync++;
                            }
                        }
                        sync.BereinigeErledigte();
                    }

                    // The plug-in is called by reflection, initRechte first and then
                    // runPluginWorker. Any exception counts as a matching error and does not stop
                    // the loop. If the plug-in is not loaded, neither count changes.
                    try
                    {
                        var abgleich = new ZAAbgleich();
                        if (abgleich.pluginLoaded)
                        {
                            abgleich.MIBELIXPlugin.GetType().GetMethod("initRechte").Invoke(abgleich.MIBELIXPlugin, new object[] { userClass.JTLUserRechte.GetRecht(JtlRechte.Rechte.KontoAbruf), userClass.JTLUserRechte.GetRecht(JtlRechte.Rechte.ZahlungBearbeiten) });
                            abgleich.MIBELIXPlugin.GetType().GetMethod("runPluginWorker").Invoke(abgleich.MIBELIXPlugin,
                                new object[] { userClass.mandDB, userClass.userID, kFirma, userClass.mandID.ToString() });
                            s.Zahlungsabgleich.count++;
                        }
                    }
                    catch (Exception)
                    {
                        s.Zahlungsabgleich.fehlercount++;
                    }
                }
            }
            finally
            {
                setRunning(dbconn, false);
            }
            // The totals of all companies are copied at the end. pdfUpload and Sync were counted
            // on log directly.
            log.newZE = s.zahlungserinnerung.count;
            log.fehlerZE = s.zahlungserinnerung.fehlercount;
            log.newMA = s.mahnungen.count;
            log.FehlerMA = s.mahnungen.fehlercount;
            log.newIN = s.inkasso.count;
            log.FehlerIN = s.inkasso.fehlercount;
            return "";
        }

        /// <summary>Orders every invoice of proposal list art (0 ZE, 1 Mahnservice, 2 Inkasso).</summary>
        private void beauftragen(upload up, string art, Func<string, auftragError> auftrag, ref int vorschlaege, ref int neu, ref int fehler, ref decimal betrag)
        {
            // The counters are ref, so each call adds to totals that span companies. A list of 5
            // rows with one failed order adds 5 proposals, 4 new and 1 error. Only successful
            // orders add to betrag.
            DataTable liste = up.dbconn.getSQLResults(up.getVorschlagListe(art, "1=1", userClass.whereZahlart, "'19000101'", "1", true));
            vorschlaege += liste.Rows.Count;
            foreach (DataRow row in liste.Rows)
            {
                auftragError ergebnis = auftrag(row["kRechnung"].ToString());
                if (ergebnis.isError)
                {
                    fehler++;
                }
                else
                {
                    neu++;
                    betrag += ergebnis.betrag;
                }
            }
        }

        private static DataTable abfrage(db dbconn, string sql, string kFirma)
        {
            var tabelle = new DataTable();
            // Opens its own connection from dbconn.stringbuilder(), which using closes again. Both
            // parameters are always added, whether the query uses them or not.
            using (var cnn = new SqlConnection(dbconn.stringbuilder()))
            using (var cmd = new SqlCommand(sql, cnn))
            {
                cmd.Parameters.AddWithValue("@kMandant", userClass.mandID);
                cmd.Parameters.AddWithValue("@kFirma", kFirma);
                cnn.Open();
                tabelle.Load(cmd.ExecuteReader());
            }
            return tabelle;
        }

        /// <summary>Marks the worker as running in belmefenWorker, which locks manual orders meanwhile.</summary>
        private static void setRunning(db dbconn, bool running)
        {
            // Updates the row of this Mandant if one exists, otherwise inserts it, and records the
            // machine name.
            var cmd = new SqlCommand("use eazybusiness; if exists (select kMandant from dbo.belmefenWorker where kMandant = @kMandant) "
                + "update dbo.belmefenWorker set running = @running, Systemname = @Systemname where kMandant = @kMandant "
                + "else insert into dbo.belmefenWorker (kMandant, running, Systemname) values (@kMandant, @running, @Systemname)");
            cmd.Parameters.AddWithValue("@kMandant", userClass.mandID);
            cmd.Parameters.AddWithValue("@running", running ? 1 : 0);
            cmd.Parameters.AddWithValue("@Systemname", Environment.MachineName);
            dbconn.insertCommandListTransaction(new List<SqlCommand> { cmd }, "torvezoWorker");
        }

        private void mainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so no new run starts. A run already going is waited for
            // by the modal waitstop.
            timer1.Enabled = false;
            if (isBusy)
            {
                new waitstop().ShowDialog(this);
            }
        }
    }
}
