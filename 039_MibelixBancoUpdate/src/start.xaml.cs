/*
 * Welcome page of the update wizard. It shows the installed version and whether an update is
 * available. It also lets the user pick how often to search for updates, and that choice is stored
 * straight into the settings. Init loads the stored search interval into the combo box, subscribes
 * to clsUpdate.DownloadFinished and starts the ini download. When that finishes, the page either
 * announces the new version or removes the later pages and disables Forward.
 */
using System;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;
using System.ComponentModel;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.Update
{
    /// <summary>
    /// Interaktionslogik für start.xaml
    /// </summary>
    public partial class Start : MibelixWizardPage
    {
        clsUpdate mUpdate;
        MibelixWizard mWiz;

        public Start()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        //-----------------------
        // gültig?
        //-----------------------
        public override bool Plausi() 
        {
            return true;
        }

        public override bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// This stays false while Init sets the combo box, so the SelectionChanged event raised by
        /// that assignment does not write the setting back.
        /// </summary>
        private bool mbLoaded = false;
        public void Init(MibelixWizard wiz, clsUpdate upd)
        {
            string UpdateSearch = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixAppUpdateSearch);
            // The stored setting maps to a combo index: "2" to 1, "5" to 2, "7" to 3, "14" to 4,
            // "30" to 5. Any other value, including an empty one, maps to 0.
            if (UpdateSearch == "2") cboUpdate.SelectedIndex = 1;
            else if (UpdateSearch == "5") cboUpdate.SelectedIndex = 2;
            else if (UpdateSearch == "7") cboUpdate.SelectedIndex = 3;
            else if (UpdateSearch == "14") cboUpdate.SelectedIndex = 4;
            else if (UpdateSearch == "30") cboUpdate.SelectedIndex = 5;
            else cboUpdate.SelectedIndex = 0;

            mWiz = wiz;
            mUpdate = upd;
            // The handler is attached before DownloadIni, so a finish raised during that call is
            // still seen.
            mUpdate.DownloadFinished += new clsUpdate.DownloadFinishedHandler(mUpdate_DownloadFinished);
            mUpdate.DownloadIni();
            mbLoaded = true;
            lblVersion.Content = "Aktuell nutzen Sie Version " + MibelixOption.GetSetting(MibelixOption.mibelixSettings.MibelixNetVersion) + ".";
        }

        void mUpdate_DownloadFinished()
        {
            Subs.DoLog("DownloadFinished");
            // The result of CheckUpdate decides the whole page state. Only the true branch leaves
            // the Details and Download pages in place.
            if (mUpdate.CheckUpdate())
            {
                Subs.DoLog("Verfügbar = " + mUpdate.Version);
                lblUpdate.Content = "Für Sie ist ein kostenloses Update auf Version " + mUpdate.Version + " verfügbar.";
                lblWeiter.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Subs.DoLog("Kein Update verfügbar");
                lblUpdate.Content = "Aktuell ist kein Update für Ihre Version verfügbar.";
                lblWeiter.Visibility = System.Windows.Visibility.Hidden;

                // Button "Weiter" sperren 
                mWiz.RemoveAllButFirstPage();
                mWiz.EnableButton((int)MibelixWizard.Buttons.Forward, false);
            }
        }

        // Fenster ist am schließen
        //*******************************
        private void MibelixWizardPage_Closing(object sender, CancelEventArgs e)
        {
            mUpdate = null;
        }

        private void cboUpdate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mbLoaded == true)
            {
                string No = "";
                // This reverses the Init mapping. For example, index 3 stores "7". Index 0, or -1
                // with no selection, stores "1".
                if (cboUpdate.SelectedIndex == 1) No = "2";
                else if (cboUpdate.SelectedIndex == 2) No = "5";
                else if (cboUpdate.SelectedIndex == 3) No = "7";
                else if (cboUpdate.SelectedIndex == 4) No = "14";
                else if (cboUpdate.SelectedIndex == 5) No = "30";
                else No = "1";
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixAppUpdateSearch, No);
            }
        }
    }
}
