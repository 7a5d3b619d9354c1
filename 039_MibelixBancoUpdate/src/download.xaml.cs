/*
 * Downloads the update file, then runs it only if its signature check passes. OnLoad validates the
 * file name, wires the socket events and starts the download from clsUpdate.UpdateUrl into
 * UpdatePath. Progress, information and errors from the socket are written into the page. On
 * completion, the file is checked with clsCheckSignature and started, and the main window is
 * closed whether or not the check passed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Sockets;
using System.ComponentModel;
using System.Diagnostics;

namespace Mibelix.Banco.Update
{
    /// <summary>
    /// Interaktionslogik für download.xaml
    /// </summary>
    public partial class Download : MibelixWizardPage
    {
        clsUpdate mUpdate;
        /// <summary>
        /// A new socket is created on each OnLoad, so handlers are attached to that instance only.
        /// </summary>
        MibelixSocket mSock;
        /// <summary>
        /// This is kept so that the completion handler can close the whole window.
        /// </summary>
        MainWindow mWiz;

        public Download()
        {
            InitializeComponent();
        }

        public void Init(MainWindow wiz, clsUpdate upd)
        {
            mUpdate = upd;
            mWiz = wiz;
        }

        // mibelix.Socket-Events
        //************************************************************************************


        //=========================================================
        // Meldung
        //---------------------------------------------------------
        void mSock_OnInformation(string description)
        {
            AddText(description);
        }

        //=========================================================
        // Fehler
        //---------------------------------------------------------
        void mSock_OnError(string description, string source)
        {
            AddText(description);
            // The error is written to the log box and also shown as a message box.
            MessageBox.Show("Fehler:\n" + description);
        }

        //=========================================================
        // Fortschritt
        //---------------------------------------------------------
        void mSock_Progress(int percent)
        {
            prgBar.Value = percent;
            lblPercent.Content = percent.ToString() + " %";
        }

        //=========================================================
        // Complete
        //---------------------------------------------------------
        void mSock_Complete()
        {
            AddText("Download erfolgreich beendet");

            prgBar.Value = 100;
            lblPercent.Content = "100 %";

            // The path is built by plain concatenation, so UpdatePath must already end with a
            // separator.
            if (clsCheckSignature.Check(mUpdate.UpdatePath + mUpdate.FileName))
            {
                Process.Start(new ProcessStartInfo(mUpdate.UpdatePath + mUpdate.FileName));
            }

            // This runs after both outcomes, so a failed signature check closes the window without
            // starting anything.
            mWiz.Close();
        }

        // Page-Entry-Events
        
        //***************************************************
        // laden der Seite
        //---------------------------------------------------
        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            // Only a bare file name passes. For example, "sub\x.exe" gives "x.exe" from
            // GetFileName, does not match, and is rejected. ".." is rejected on its own, so the
            // target cannot leave UpdatePath.
            if (mUpdate.FileName != System.IO.Path.GetFileName(mUpdate.FileName) || mUpdate.FileName == "..")
            {
                AddText("Ungültiger Dateiname: " + mUpdate.FileName);
                return false;
            }

            mSock = new MibelixSocket();
            // The handlers are attached before Download is called, so events raised during the
            // call are not missed.
            mSock.Complete += new MibelixSocket.CompleteDel(mSock_Complete);
            mSock.Progress += new MibelixSocket.ProgressDel(mSock_Progress);
            mSock.OnError += new MibelixSocket.OnErrorDel(mSock_OnError);
            mSock.OnInformation += new MibelixSocket.OnInformationDel(mSock_OnInformation);

            AddText("Download starten");
            AddText(clsUpdate.UpdateUrl + mUpdate.FileName);
            // The same file name is used for both the URL and the local target path.
            mSock.Download(clsUpdate.UpdateUrl + mUpdate.FileName, @mUpdate.UpdatePath + mUpdate.FileName);
            AddText("Download gestartet");

            return true;
        }

        //***************************************************
        // Weiter-Taste

        //-----------------------
        // gültig?
        //-----------------------
        public override bool Plausi() 
        {
            return true;
        }


        // Fenster ist am schließen
        //*******************************
        private void MibelixWizardPage_Closing(object sender, CancelEventArgs e)
        {
            mUpdate = null;
        }

        // Text im Status-Feld hinzufügen
        //*************************************
        private void AddText(string Text)
        {
            // Each message goes on its own line of the status box.
            txtProgress.AppendText(Text + "\n");
        }
    }
}
