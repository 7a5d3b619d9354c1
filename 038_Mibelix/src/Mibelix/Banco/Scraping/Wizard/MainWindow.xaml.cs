/*
 * Builds the wizard window: it creates the page objects, registers four of them as wizard steps in
 * order, and closes the window from the wizard's Close and Finish buttons. Init publishes the
 * window through Global.m_mainWindow, which Anmelden uses to enable and disable the Forward
 * button. The constructor creates the static web service client m_server after Init has run.
 */
using System;
using System.Windows;

namespace Mibelix.Banco.Scraping.Wizard
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static de.alfag.bancopicit.Service1 m_server { get; set; }
        public Anmelden a = new Anmelden();
        public Protokoll p = new Protokoll();
        /// <summary>
        /// s is created but not added as a wizard page; it is still closed in Window_Closed.
        /// </summary>
        public Start s = new Start();
        public Senden se = new Senden();
        public Zugangsdaten zugangsDaten = new Zugangsdaten();
        public MainWindow()
        {
            InitializeComponent();
            Init();
            m_server = new de.alfag.bancopicit.Service1();
        }
        private void Init()
        {
            this.Width = this.MaxWidth;
            this.Height = this.MaxHeight;
            wiz.BtnCloseClicked += new EventHandler(OnWizardCloseClick);
            wiz.BtnFinishClicked += new EventHandler(OnWizardFinishClick);
            wiz.AddPage("Bankdaten", zugangsDaten, "");
            wiz.AddPage("Anmeldung Homepage", a, "");
            wiz.AddPage("Vorschau Steuerdatei", p, "");
            wiz.AddPage("Senden Steuerdatei", se, "Senden");
            // Only the first page's OnLoad is called here, and it runs before Global.m_mainWindow
            // is set.
            zugangsDaten.OnLoad();
            Global.m_mainWindow = this;
        }

        private void OnWizardCloseClick(object sender, EventArgs e)
        {
            // Handle Close-Button Click..
            this.Close();
        }

        private void OnWizardFinishClick(object sender, EventArgs e)
        {
            // Handle Finish-Button Click..
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            a.Close();
            p.Close();
            s.Close();
            se.Close();
            wiz.CloseAllPages();
            this.Close();
        }
    }
}
