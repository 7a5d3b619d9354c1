/*
 * Hosts the reminder window. It builds one clsReminder, adds three wizard pages for due orders,
 * upcoming orders and options, and hands each page that shared reminder. A five-minute timer
 * rereads the order file and rebinds the pages. When the program is started with a nonempty first
 * argument and nothing is due, it immediately hides to the tray or closes. While RunInTray is set,
 * closing is cancelled, so the exit paths first call CloseAll, which nulls the reminder and lets
 * the close through. mbErneut is set by ToTray and cleared by FromTray, and it decides whether the
 * timer may show a hidden window again.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Hardcodet.Wpf.TaskbarNotification;
using System.Windows.Threading;
using Mibelix.Banco.Counter;

namespace Mibelix.Banco.Reminder
{
	public partial class MainWindow : Window
	{
        #region Fields

        private Faellig tabFaellig;
        private Vorschau tabVorschau;
        private Optionen tabOptionen;
        private clsReminder mReminder = null;
        private bool mbErneut = false;

        #endregion

        #region Constructor

        public MainWindow()
		{
            try
            {
                // Exceptions reaching this window's dispatcher are shown in a message box and
                // marked handled, so they do not end the process.
                this.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);

                this.InitializeComponent();

                // Constructing the reminder already reads Remind.ini and Remind.dat, so the lists
                // are filled before the pages are initialised below.
                mReminder = new clsReminder();

                Title = MibelixOption.GetSetting(MibelixOption.mibelixSettings.MibelixBanCoVersion) + " Reminder";

                //Tab-Inhalte erstellen
                tabFaellig = new Faellig();
                tabVorschau = new Vorschau();
                tabOptionen = new Optionen();


                //Tabs hinzufügen
                wiz.AddPage("Fällige Aufträge", tabFaellig, "");
                wiz.AddPage("Auftrags-Vorschau", tabVorschau, "");
                wiz.AddPage("Optionen", tabOptionen, "");

                //Tabs initialisieren
                tabFaellig.Init(this, mReminder);
                tabVorschau.Init(mReminder);
                tabOptionen.Init(wiz, mReminder);

                //ggf. auf manuellen Start reagieren
                var arg = Environment.GetCommandLineArgs();
                // This has its own try so that a failure while counting or logging the arguments
                // does not skip the timer and start-mode logic that follows.
                try
                {
                    clsCounter.AddFuncCount(clsCounter.BC_REM);
                    if (arg != null)
                    {
                        Subs.DoLog("CommandLineArgs Length = " + arg.Length.ToString());
                        if (arg.Length > 1) Subs.DoLog("CommandLineArgs = " + arg[1]);
                    }
                }
                catch { }

                Subs.DoLog("  StartReloadTimer");
                this.StartReloadTimer();

                // The REA code is counted only when the initial read found at least one due order.
                if (mReminder.FaelligeAuftraege.Count > 0)
                {
                    clsCounter.AddFuncCount(clsCounter.BC_REA);
                }

                // arg[0] is the program path. Fewer than two entries, or an empty second entry, is
                // treated as a manual start and the window stays open. A start with an argument
                // and no due orders goes to the tray or closes.
                if (arg.Length  < 2 || string.IsNullOrEmpty(arg[1]))
                {
                    Subs.DoLog("  manueller Start");
                }
                else if (mReminder.FaelligeAuftraege.Count == 0)
                {
                    Subs.DoLog("  CloseOrTray");
                    CloseOrTray();
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Fehler:\n" + Ex.ToString(), "Reminder_MainWindow");
            }
		}


        void wiz_BtnCloseClicked(object sender, EventArgs e)
        {
            CloseOrTray();
        }

        /// <summary>
        /// Nulling mReminder makes Window_Closing return early, so a Close after this is not
        /// cancelled by RunInTray.
        /// </summary>
        private void CloseAll()
        {
            mReminder = null;
            wiz.CloseAllPages();
            tabFaellig = null;
            tabVorschau = null;
            tabOptionen = null;
        }

        /// <summary>
        /// With RunInTray set, the close is cancelled and nothing is released. Otherwise the pages
        /// and the reminder are cleared before the window closes.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (mReminder == null)
            {
                return;
            }
            if (mReminder.RunInTray)
            {
                e.Cancel = true;
            }
            else
            {
                CloseAll();
            }
        }

        /// <summary>
        /// Setting Handled keeps the application running after the error has been shown.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string HFehler = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();

            MessageBox.Show(HFehler, "Fehler beim Reminder", MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
        }

        private void mnuOpen_Click(object sender, RoutedEventArgs e)
        {
            FromTray();
        }

        /// <summary>
        /// CloseAll must come first: it clears mReminder so the Close call is not cancelled when
        /// RunInTray is on.
        /// </summary>
        private void mnuEnd_Click(object sender, RoutedEventArgs e)
        {
            CloseAll();
            Close();
        }

        /// <summary>
        /// Hides with erneut false, so the timer will bring the window back as soon as an order
        /// becomes due.
        /// </summary>
        private void CloseOrTray()
        {
            if (mReminder.RunInTray)
            {
                ToTray("Sie können den Reminder über dieses Symbol bei Bedarf öffnen oder beenden.",false);
                ToolTipText.Text = "Der BanCo Reminder läuft im Hintergrund.\nEs gibt aktuell keine fälligen Aufträge in MIBELIX-BanCo.\nSobald Aufträge fällig sind, werden Sie daran erinnert.";
            }
            else
            {
                CloseAll();
                Close();
            }
        }

        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so the handler can update the pages directly;
        /// ticks come every five minutes.
        /// </summary>
        private void StartReloadTimer()
        {
            DispatcherTimer tr = new DispatcherTimer();
            tr.Interval = new TimeSpan(0, 5, 0); //Stunden, Minuten, Sekunden
            tr.Tick += new EventHandler(dispatcherTimer_Tick);
            tr.Start();
        }

        /// <summary>
        /// Rereads Remind.dat without detailed logging and rebinds both list pages, because the
        /// reread creates new list objects. A hidden window is reopened only if the last ToTray
        /// call did not pass erneut and at least one order is due.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            mReminder.ReadRemindDat(false);
            tabFaellig.Init(this, mReminder);
            tabVorschau.Init(mReminder);
            if (!mbErneut)
            {
                if (this.Visibility == Visibility.Hidden)
                {
                    if (mReminder.FaelligeAuftraege.Count > 0)
                    {
                        Subs.DoLog("Reminder in Tray: Fällig.Count = " + mReminder.FaelligeAuftraege.Count);
                        FromTray();
                    }
                }
            }
        }



        public void ToTray(string Text, bool erneut)
        {
            Subs.DoLog("ToTray");
            mbErneut = erneut;
            this.ShowInTaskbar = false;
            this.Visibility = Visibility.Hidden;
            tbTray.ShowBalloonTip("Der BanCo Reminder läuft im Hintergrund", Text, BalloonIcon.Info);
        }

        /// <summary>
        /// Clears mbErneut, restores and activates the window, and switches to page 0, the
        /// due-orders page.
        /// </summary>
        public void FromTray()
        {
            Subs.DoLog("FromTray");
            mbErneut = false;
            this.ShowInTaskbar = true;
            this.WindowState = WindowState.Normal;
            this.Visibility = Visibility.Visible;
            this.Activate();
            wiz.ShowPage(0);
        }

        #endregion

    }
}
