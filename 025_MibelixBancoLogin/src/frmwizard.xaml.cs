/*
 * Window that hosts the page control wiz and creates all page objects in DoInit. Whether
 * first-user mode is on decides whether the Start or the NeuUser page comes first. The pages call
 * the ShowTabs methods back on this window to replace the pages after the current one to match the
 * user's choice. Both Finish and Close go through CloseAll, which saves the entered user name
 * before the pages are closed and released. Result becomes true only through Finish, and DemoDaten
 * is set there when the Start page's demo option is chosen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.IO.Packaging;
using MibelixWiz = Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Interaction logic for Wizard.xaml
    /// </summary>
    public partial class Wizard : Window
    {
        bool mbResult = false;

        Start       tabStart;
        NeuUser     tabNeuUser;
        Pfade       tabPfade;
        Users       tabUsers;
        UserDat     tabUserDat;
        DatenAlt    tabDatenAlt;

        /// <summary>
        /// Must be set before DoInit reads it; the parameterless constructor leaves it false, so
        /// the NeuUser page comes first.
        /// </summary>
        bool mbFirstUser;

        public Wizard()
        {
            DoInit();
        }
        public Wizard( bool bFirstUser )
        {
            mbFirstUser = bFirstUser;
            DoInit();
        }

        public bool Result
        {
            get { return mbResult; }
        }

        private bool _DemoDaten;

        private string msNewUserName;

        public bool DemoDaten
        {
            get { return _DemoDaten; }
            set { _DemoDaten = value; }
        }

        public string NewUserName
        {
            // Reads the live text while the page exists and the copy saved by CloseAll after that,
            // so callers can still read it once the window has closed.
            get { return tabUserDat != null ? tabUserDat.txtUser.Text : msNewUserName; }
        }

        private void DoInit()
        {
            InitializeComponent();
            // tabStart exists only in first-user mode and stays null otherwise, which CloseAll and
            // the Finish handler check for.
            if (mbFirstUser)
                tabStart = new Start();
            tabUserDat = new UserDat();
            tabPfade = new Pfade();
            tabUsers = new Users();
            tabNeuUser = new NeuUser();
            tabDatenAlt = new DatenAlt();

            if (mbFirstUser)
            {
                wiz.AddPage("Willkommen", tabStart, "");
                tabStart.Init(this);
            }
            else
            {
                wiz.AddPage("Neuer Benutzer", tabNeuUser, "");
                tabNeuUser.Init(this);
            }
        }

        private void wiz_BtnCloseClicked(object sender, EventArgs e)
        {
            CloseAll();
        }

        private void wiz_BtnForwardClicked(object sender, EventArgs e)
        {
            // "Fertigstellen" on the last page: the wizard has started again at the first page.
            if (wiz.GetCurrentPage() == 0) wiz_BtnFinishClicked(sender, e);
        }

        private void CloseAll()
        {
            // Taken before the pages are closed and set to null, so NewUserName keeps working.
            if (tabUserDat != null) msNewUserName = tabUserDat.txtUser.Text;
            if (tabStart != null) tabStart.Close();
            tabNeuUser.Close();
            tabPfade.Close();
            tabUsers.Close();
            tabUserDat.Close();
            tabDatenAlt.Close();

            tabStart = null;
            tabNeuUser = null;
            tabPfade = null;
            tabUsers = null;
            tabUserDat = null;
            tabDatenAlt = null;

            this.Close();
        }

        public void RemoveAllAfterCurrent()
        {
            // Keeps the pages up to and including the current one.
            wiz.RemoveAllPagesAfter( wiz.GetCurrentPage() );
        }

        public void ShowTabsDemoDaten()
        {
            // Leaves only the first page, so no further input follows the demo choice.
            wiz.RemoveAllButFirstPage();
        }

        public void ShowTabsFirstUser()
        {
            wiz.RemoveAllButFirstPage();
            wiz.AddPage("Benutzer-Daten", tabUserDat, "");
        }

        public void ShowTabsFirstUmzugOderAlt()
        {
            wiz.RemoveAllButFirstPage();
            wiz.AddPage("Vorhandene Daten", tabDatenAlt, "");
            tabDatenAlt.Init(this);
        }

        public void ShowTabsNeuUser()
        {
            wiz.RemoveAllButFirstPage();
            // Unlike ShowTabsFirstUser, passes Fertigstellen as the third argument for this page.
            wiz.AddPage("Benutzer-Daten", tabUserDat, "Fertigstellen");
        }

        public void ShowTabsAlteDaten()
        {
            wiz.RemoveAllButFirstPage();
            wiz.AddPage("Pfade", tabPfade, "");
            tabPfade.Init(this);
        }

        public void ShowTabsBackupDb(string DbFile)
        {
            // Keeps the pages up to the current one and not just the first, so the DatenAlt page,
            // which is not first, can call it and still stay in the wizard.
            wiz.RemoveAllPagesAfter( wiz.GetCurrentPage() );
            wiz.AddPage("Pfade", tabPfade, "");
            tabPfade.Init(this, true, DbFile);
        }

        public void ShowTabsAlteDaten2(UserData user)
        {
            // Appends the page without removing any page first.
            wiz.AddPage("Benutzer", tabUsers, "");
            tabUsers.User = user;
        }

        public void ShowTabsFirstAlteDaten()
        {
            // Removes the pages after index 1, which keeps the first page and the page that
            // follows it.
            wiz.RemoveAllPagesAfter(1);
            wiz.AddPage("Pfade", tabPfade, "");
            tabPfade.Init(this);
        }

        public void ShowTabsFirstUmzug()
        {
            // Only removes pages after index 2 and adds none.
            wiz.RemoveAllPagesAfter(2);
        }

        private void wiz_BtnFinishClicked(object sender, EventArgs e)
        {
            // The demo choice counts only when Finish is pressed on the Start page.
            if (wiz.GetPage() == tabStart)
            {
                if (tabStart.optDemo.IsChecked.Value)
                {
                    DemoDaten = true;
                }
            }

            mbResult = true;
            CloseAll();
        }

    }
}
