/*
 * Last wizard page: it collects the target file and the output options, and its Plausi runs the
 * export itself. OnLoad fills the controls from Global. Plausi checks the file, copies the choices
 * into Global, stores the folder as the default for the format, then calls Export.DoExport and
 * reports gsInfo. A false result keeps the wizard on this page. ShowOptions lets the caller hide
 * options the chosen format does not use.
 */
using System.IO;
using System.Windows;
using Microsoft.Win32;
using Mibelix.Banco.Option;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Zieldatei und Ausgabeoptionen. "Starten" (Weiter) führt den Export aus; gelingt er nicht,
    /// bleibt die Seite stehen.
    /// </summary>
    public partial class Datei : MibelixWizardPage
    {
        public Datei()
        {
            InitializeComponent();
        }

        public string Filename
        {
            // The getter trims, so spaces around a typed path never reach the check or the export.
            get { return txtDatei.Text.Trim(); }
            set { txtDatei.Text = value; }
        }

        /// <summary>
        /// Sichtbarkeit der Optionen Überschrift, Anführungszeichen, Datei je Konto, UTF-8 und Umlaute.
        /// </summary>
        public void ShowOptions(Visibility vUeberschrift, Visibility vHochkomma, Visibility vMultiFile, Visibility vUTF8, Visibility vUmlaute)
        {
            chkUeberschrift.Visibility = vUeberschrift;
            chkHochkomma.Visibility = vHochkomma;
            chkMultiFile.Visibility = vMultiFile;
            chkUTF8.Visibility = vUTF8;
            chkUmlaute.Visibility = vUmlaute;
        }

        public override bool OnLoad()
        {
            // An empty global file name keeps whatever the text box already holds.
            if (Global.gDateiname != "") Filename = Global.gDateiname;
            chkUeberschrift.IsChecked = Global.gbUeberschrift;
            chkHochkomma.IsChecked = Global.gbHochkomma;
            chkMultiFile.IsChecked = Global.gbMultiFile;
            chkUTF8.IsChecked = Global.gbUTF8;
            chkUmlaute.IsChecked = Global.gbConvertUmlaute;
            return true;
        }

        public override bool Plausi()
        {
            // Clipboard exports need no file. A relative name is resolved against the current
            // directory before its folder is checked.
            if (!Global.gbClipboard && (Filename == "" || !Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(Filename)))))
            {
                MessageBox.Show("Bitte geben Sie eine Datei in einem vorhandenen Ordner an.", Global.gName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            Global.gDateiname = Filename;
            Global.gbUeberschrift = chkUeberschrift.IsChecked == true;
            Global.gbHochkomma = chkHochkomma.IsChecked == true;
            Global.gbMultiFile = chkMultiFile.IsChecked == true;
            Global.gbUTF8 = chkUTF8.IsChecked == true;
            Global.gbConvertUmlaute = chkUmlaute.IsChecked == true;
            // Der Ordner wird die Vorgabe des Formats; die Access-Datei merkt sich MibelixADOExport selbst.
            if (!Global.gbClipboard && Global.gBancoPathFlag != MibelixOption.mibelixSettings.Tab_ADOX_Datei)
                MibelixOption.SetSetting(Global.gBancoPathFlag, Path.GetDirectoryName(Path.GetFullPath(Filename)));

            // DoExport catches its own exceptions and returns false, with the reason in gsInfo.
            bool bOK = Export.DoExport();
            // Shown only in verbose mode and only when there is a message. Failures appear as
            // errors; successes appear for file exports but not for clipboard exports.
            if (Global.gbVerbose && Global.gsInfo != "" && (!bOK || !Global.gbClipboard))
                MessageBox.Show(Global.gsInfo, Global.gName, MessageBoxButton.OK, bOK ? MessageBoxImage.Information : MessageBoxImage.Error);
            return bOK;
        }

        private void btnDatei_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = Global.gFilter;
            dlg.DefaultExt = Global.gDefaultExtension;
            dlg.FileName = Path.GetFileName(Filename);
            // The current name is split so the dialog opens in the folder of the last file and
            // with its name.
            dlg.InitialDirectory = Path.GetDirectoryName(Filename);
            if (dlg.ShowDialog() == true) Filename = dlg.FileName;
        }
    }
}
