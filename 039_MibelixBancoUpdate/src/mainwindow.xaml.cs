/*
 * Builds the update wizard window. It sets up the log file, creates the three pages in order and
 * hands them one shared clsUpdate. Start gets the wizard so it can remove pages, and Download gets
 * this window so it can close it. Closing through the button or the window runs CloseAll, which
 * releases the pages and the shared object. Exceptions in the constructor, and unhandled
 * dispatcher exceptions later, are shown in message boxes instead of ending the process.
 */
using System;
using System.Windows;
using Mibelix.Banco.Wizard;
using System.ComponentModel;
using System.Windows.Threading;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.Update
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        Start tabStart;
        Daten tabDaten;
        Download tabDownload;

        //=================================================
        // Classen
        clsUpdate mUpdate = null;

        public MainWindow()
        {
            try
            {
                // This handler covers exceptions thrown later from UI event handlers. The try
                // block only covers the constructor itself.
                this.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);
                InitializeComponent();

                // Log-Datei definieren
                Subs.PathLog = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixAppLogPath);
                // With an empty setting, PathLog stays empty, and every Subs logging call writes
                // nothing.
                if (String.IsNullOrEmpty(Subs.PathLog))
                {
                    MessageBox.Show("Pfad für Update-Log ungültig");
                }
                else
                {
                    // The file name is appended directly, so the configured path must end with a
                    // separator.
                    Subs.PathLog += @"Update.log";
                }

                // This overwrites any log from a previous run.
                Subs.StartLog("Update gestartet");

                // Fenster-Parameter
                //-----------------------------------
                Title = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixOptionAppName) + " Update-Assistent";

                // Seiten anlegen
                //------------------------------
                tabStart = new Start();
                tabDaten = new Daten();
                tabDownload = new Download();

                // Update-Files-Class
                //--------------------
                mUpdate = new clsUpdate();

                // Reihenfolge der Tabs definieren
                //---------------------------------
                wiz.AddPage("Willkommen", tabStart, "");
                wiz.AddPage("Details", tabDaten, "");
                wiz.AddPage("Download", tabDownload, "");

                // Pages are initialized after they are added. Start.Init begins the ini download
                // and may remove the later pages when no update is found.
                tabStart.Init(wiz, mUpdate);
                tabDaten.Init(mUpdate);
                tabDownload.Init(this, mUpdate);

                
            }
            catch(Exception E)
            {
                MessageBox.Show(E.ToString(), "BelmeTra_MainWindow");
            }
        }

        private void wiz_BtnCloseClicked(object sender, EventArgs e)
        {
            // Programm abbrechen
            CloseAll();
            Close();
        }

        //****************************************************
        // Vorwärtstaste
        //----------------------------------------------------
        private void wiz_BtnForwardClicked(object sender, EventArgs e)
        {
        }

        //****************************************************
        // Objekte schließen
        //----------------------------------------------------
        void CloseAll()
        {
            // The close button calls this directly and then again through Window_Closing. That
            // means it, and CloseAllPages, run twice on that path.
            Subs.DoLog("CloseAll");
            mUpdate = null;
            wiz.CloseAllPages();
            tabStart = null;
            tabDaten = null;
            tabDownload = null;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            CloseAll();
        }

        //************************************************************
        // Ausnahmebehandlung
        //************************************************************
        void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Fehler anzeigen
            String messageString = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();

            // Setting Handled keeps the application running after the message box.
            MessageBox.Show(messageString, "Fehler beim Update", MessageBoxButton.OK, MessageBoxImage.Error);

            // Fehlerbehandlungflag setzen
            e.Handled = true;

        }
    }
}
