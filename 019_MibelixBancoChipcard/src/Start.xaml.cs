/*
 * Start page of the wizard that offers two log files: CTInst.log under Global.gsPathAllUsers and
 * ctapi.log under Global.gsPathCurUser. Each file has a show button and a delete button, and both
 * actions check that the file exists first. Deleting also asks for a yes/no confirmation. Plausi
 * and OnLoad always return true, so this page never blocks the wizard.
 */
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;

namespace Mibelix.Banco.Chipcard
{
    /// <summary>
    /// Interaktionslogik für Start.xaml
    /// </summary>
    public partial class Start : MibelixWizardPage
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
            return (true);
        }

        public override bool OnLoad()
        {
            return (true);
        }

        /// <summary>
        /// Fills lblInfo with the checklist of preparations; OnLoad does not call it.
        /// </summary>
        public void SetInfoText()
        {
            string infoString = "Um das Chipkarten-Terminal einzurichten müssen Sie sicherstellen, dass\n\n1. das Chipkartenterminal an den Rechner angeschlossen ist\n\n2. das Chipkartenterminal angeschaltet ist\n\n3. die Installations-Software des Herstellers ausgeführt wurde\n\n4. die Chipkarte sich im Kartenleser befindet\n\nWählen Sie 'Weiter >' um fortzufahren oder 'Abbrechen', um das Installationsprogramm \r\nzu verlassen.";
            lblInfo.Content = infoString;
        }

        private void btnShowEinr_Click(object sender, RoutedEventArgs e)
        {
            //Konfigurationsprotokoll auslesen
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
        /// Path and name are joined with no separator, so Path must end in one, e.g. "X\" plus
        /// "ctapi.log" gives "X\ctapi.log"; the full path then goes to Process.Start.
        /// </summary>
        private void ShowFile(string File, string Path)
        {
            string file = Path + File;
            if (FileExists(file, "Datei anzeigen"))
                Process.Start(file);
        }

        /// <summary>
        /// Deletes only when the file exists and the user answers Yes; answering No leaves the file
        /// and shows nothing further.
        /// </summary>
        private void DeleteFile(string File, string Path)
        {
            string file = Path + File;
            if (FileExists(file, "Datei löschen"))
            {
                if (MessageBox.Show("Möchten Sie das Protokoll wirklich löschen?", "Protokoll löschen", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Fully qualified because the parameter named File hides the System.IO.File
                    // type inside this method.
                    System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Shows the full missing path under the caller's caption, which tells the user whether a
        /// show or a delete failed.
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
