/*
 * Serves as the wizard's first page: it shows a setup checklist and offers buttons to open or
 * delete two log files, CTInst.log in Global.gsPathAllUsers and ctapi.log in Global.gsPathCurUser.
 * Each button handler passes a file name and a folder to ShowFile or DeleteFile. Both of these
 * join the two and check the path through FileExists first, which shows a message if the file is
 * missing. Plausi and OnLoad return true unconditionally, so this page never blocks moving on.
 */
using System;
using System.Windows;
using Mibelix.Syleno.Chipcard;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO.Ports;
using System.IO;
using Mibelix.Syleno.Option;

namespace Mibelix.Syleno.Cardreader
{
    /// <summary>
    /// Interaction logic for Start.xaml
    /// </summary>
    public partial class Start : Wizard.MibelixWizardPage
    {
        public Start()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool Plausi()
        {
            return true;
        }

        public override bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Replaces the label content with a fixed four-step checklist; OnLoad does not call it, so
        /// the text changes only when this method is invoked.
        /// </summary>
        public void SetInfoText()
        {
            string sInfo =
            "Um das Chipkarten-Terminal einzurichten müssen Sie sicherstellen, dass" +
            "\n\n" +
            "1. das Chipkartenterminal an den Rechner angeschlossen ist" +
            "\n\n" +
            "2. das Chipkartenterminal angeschaltet ist" +
            "\n\n" +
            "3. die Installations-Software des Herstellers ausgeführt wurde" +
            "\n\n" +
            "4. die Chipkarte sich im Kartenleser befindet" +
            "\n\n" +
            "Wählen Sie 'Weiter >' um fortzufahren oder 'Abbrechen', um das Installationsprogramm " + Environment.NewLine +
            "zu verlassen.";
            lblInfo.Content = sInfo;;
        }

        private void btnShowEinr_Click(object sender, RoutedEventArgs e)
        {
            ShowFile("CTInst.log", Global.gsPathAllUsers);
        }

        private void btnDeleteEinr_Click(object sender, RoutedEventArgs e)
        {
            DeleteFile("CTInst.log", Global.gsPathAllUsers);
        }

        private void btnShowCtapi_Click(object sender, RoutedEventArgs e)
        {
            ShowFile("ctapi.log", Global.gsPathCurUser);
        }

        private void btnDeleteCtapi_Click(object sender, RoutedEventArgs e)
        {
            DeleteFile("ctapi.log", Global.gsPathCurUser);
        }

        /// <summary>
        /// Path and File are joined by plain concatenation, so Path must already end with a
        /// directory separator. An existing file goes to Process.Start, which opens it with the
        /// program associated with its extension.
        /// </summary>
        private void ShowFile(string File, string Path)
        {
            string sLog = Path + File;
            if (FileExists(sLog, "Datei anzeigen"))
                Process.Start(sLog);
        }

        /// <summary>
        /// Deletion needs two gates: the file must exist and the user must answer Yes. On No
        /// nothing is deleted and no further message appears.
        /// </summary>
        private void DeleteFile(string File, string Path)
        {
            string sLog = Path + File;
            if (FileExists(sLog, "Datei löschen"))
            {
                if (MessageBox.Show(
                 "Möchten Sie das Protokoll wirklich löschen?",
                 "Protokoll löschen", MessageBoxButton.YesNo) ==
                 MessageBoxResult.Yes)
                    System.IO.File.Delete(sLog);
            }
        }

        /// <summary>
        /// When the path does not exist, this tells the user, with sCaption as the dialog title,
        /// and returns false; both callers stop on false.
        /// </summary>
        private bool FileExists(string sFile, string sCaption)
        {
            if (!System.IO.File.Exists(sFile))
            {
                MessageBox.Show("Die Datei " + sFile + " existiert nicht", sCaption);
                return false;
            }
            return true;
        }
    }
}
