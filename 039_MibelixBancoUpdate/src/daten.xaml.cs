/*
 * Shows the details of an available update: date, size, change list and an information link. All
 * of it is read from the clsUpdate that Init hands in. Init must run before OnLoad, because OnLoad
 * reads mUpdate without a null check. Any failure while filling the controls is shown in a message
 * box, and OnLoad then returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Mibelix.Banco.Sockets;
using Mibelix.Banco.Wizard;
using System.ComponentModel;
using System.Diagnostics;

namespace Mibelix.Banco.Update
{
    /// <summary>
    /// Interaktionslogik für daten.xaml
    /// </summary>
    public partial class Daten : MibelixWizardPage
    {
        clsUpdate mUpdate;

        public Daten()
        {
            InitializeComponent();
        }

        public void Init(clsUpdate upd)
        {
            mUpdate = upd;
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
            try
            {
                Subs.DoLog("Daten.OnLoad");

                Subs.DoLog("Datum = " + mUpdate.FileDate);
                Subs.DoLog("Größe = " + mUpdate.Size);
                Subs.DoLog("InfoURL = " + mUpdate.InfoUrl);

                lblDatum.Content = "Datum: " + mUpdate.FileDate;
                // The size is shown as it stands, with a fixed " MB" suffix. No conversion happens
                // here.
                lblSize.Content = "Größe: " + mUpdate.Size + " MB";

                // The list is cleared first so that loading the page again does not duplicate the
                // entries.
                lstChanges.Items.Clear();

                foreach (string change in mUpdate.Changes)
                {
                    lstChanges.Items.Add(change);
                }

                // new Uri throws on an empty or malformed InfoUrl. That exception lands in the
                // catch, after the labels and list are already filled.
                lnkInfos.NavigateUri = new Uri(mUpdate.InfoUrl);

                return true;
            }
            catch (Exception E)
            {
                MessageBox.Show(E.ToString(), "Update.Daten.OnLoad");
                return false;
            }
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
            // Dropping the reference on close means that a later OnLoad on this page would throw.
            mUpdate = null;
        }

        private void lnkInfos_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // This opens a web address through the shell in its default handler, and Handled stops
            // further processing of the event.
            if (e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps)
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Handled is set for every scheme, so links that are neither http nor https do nothing
            // at all.
            e.Handled = true;
        }
    }
}
