using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibelix.Banco.Scraping
{
    /// <summary>
    /// Window with the WebBrowser for the bank codes that run in a real browser. It loads the start
    /// page; each finished page is reported through DocumentComplete and then, unless a TAN entry or
    /// single stepping waits for the user, DoScrape runs the next steps. The window stays invisible
    /// unless the browser is to be shown, single-stepped or a TAN has to be entered in it.
    /// </summary>
    internal class frmBrowser : Form
    {
        public delegate void DoScrapeDelegate(bool last = false, bool back = false);

        public delegate void DocumentCompleteDelegate(string url, ref bool IsTanDialog);

        public event DoScrapeDelegate DoScrape;
        public event DocumentCompleteDelegate DocumentComplete;
        public event DocumentCompleteDelegate Navigated;

        private readonly string startUrl;
        private readonly bool showBrowser;
        private readonly bool extendedLog;
        private bool singleStep;
        private bool isTanDialog;
        private readonly Label lblSchritt = new Label();
        private readonly FlowLayoutPanel pnlSchritte = new FlowLayoutPanel();

        public WebBrowser Browser { get; } = new WebBrowser();

        public frmBrowser(string url, bool show, bool singleStepDebug, bool extendedLog)
        {
            startUrl = url;
            showBrowser = show;
            this.extendedLog = extendedLog;
            Text = "MIBELIX-BanCo Screenscraping";
            Size = new Size(1024, 768);
            StartPosition = FormStartPosition.CenterScreen;
            Browser.Dock = DockStyle.Fill;
            Browser.ScriptErrorsSuppressed = true;
            lblSchritt.Dock = DockStyle.Top;
            lblSchritt.Height = 24;
            pnlSchritte.Dock = DockStyle.Bottom;
            pnlSchritte.Height = 34;
            AddButton("Zurück", (s, e) => DoScrape?.Invoke(false, true));
            AddButton("Wiederholen", (s, e) => DoScrape?.Invoke(true, false));
            AddButton("Weiter", (s, e) => DoScrape?.Invoke(false, false));
            Controls.Add(Browser);
            Controls.Add(lblSchritt);
            Controls.Add(pnlSchritte);
            SingleStepDebug = singleStepDebug;
            Browser.Navigated += Browser_Navigated;
            Browser.DocumentCompleted += Browser_DocumentCompleted;
            Load += (s, e) => Browser.Navigate(startUrl);
        }

        public string Schritt
        {
            get { return lblSchritt.Text; }
            set { lblSchritt.Text = value; }
        }

        /// <summary>shows the window with buttons to run the steps one by one</summary>
        public bool SingleStepDebug
        {
            get { return singleStep; }
            set
            {
                singleStep = value;
                pnlSchritte.Visible = value;
                UpdateVisibility();
            }
        }

        /// <summary>shows the window for the user's TAN entry; scraping goes on once a page handler ends it</summary>
        public void StartTANInput()
        {
            isTanDialog = true;
            lblSchritt.Text = "Bitte bestätigen Sie die Anmeldung im Browser-Fenster.";
            UpdateVisibility();
        }

        private void AddButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, Width = 100 };
            button.Click += click;
            pnlSchritte.Controls.Add(button);
        }

        private void UpdateVisibility()
        {
            bool visible = showBrowser || singleStep || isTanDialog;
            Opacity = visible ? 1 : 0;
            ShowInTaskbar = visible;
        }

        private void Browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            Navigated?.Invoke(e.Url.ToString(), ref isTanDialog);
            UpdateVisibility();
        }

        private void Browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // frames report their own pages
            if (e.Url != Browser.Url)
                return;
            if (extendedLog)
                Log.WriteLog("Browser " + e.Url, Browser.DocumentText);
            DocumentComplete?.Invoke(e.Url.ToString(), ref isTanDialog);
            UpdateVisibility();
            if (!isTanDialog && !singleStep)
                DoScrape?.Invoke(false, false);
        }
    }
}
