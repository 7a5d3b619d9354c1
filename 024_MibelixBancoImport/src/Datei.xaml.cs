/*
 * Implements a wizard page where the user picks one import file or, for XML payment imports with
 * the multi-file option, a list of files, and then checks and parses that choice. SetInput decides
 * which controls are shown, based on Global.gImport, Global.gFormat and two MibelixOption
 * permissions. OnLoad then copies the list box's visibility onto the collective-order checkbox and
 * its info text. Plausi calls FilesExist, which fills mFiles and Global.gDateiname, then copies
 * the checkbox states into the global options and calls the Import parser that matches the import
 * kind. A preview is shown only when parsing succeeds.
 */
namespace Mibelix.Banco.Import
{
    /// <summary>
    /// Interaktionslogik für Datei.xaml
    /// </summary>
    public partial class Datei : Mibelix.Banco.Wizard.MibelixWizardPage
    {
        /// <summary>
        /// Holds the chosen paths joined by '§' and is rebuilt by FilesExist on every Plausi call.
        /// Only the payment branch passes it to a parser; the other import kinds read txtDatei.Text
        /// directly.
        /// </summary>
        private string mFiles = "";

        public Datei()
        {
            InitializeComponent();
        }

        public System.Windows.Controls.Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Shows the collective-order checkbox and its info text only when the file list is
        /// visible. It stays enabled only if more than one file is listed and it was already
        /// enabled, so a disable set by DoChecked survives. With one listed file it is always
        /// disabled here.
        /// </summary>
        public override bool OnLoad()
        {
            chkImportSammelToOne.Visibility = lstBox.Visibility;
            txtInfo.Visibility = lstBox.Visibility;
            chkImportSammelToOne.IsEnabled = lstFile.Items.Count > 1 && chkImportSammelToOne.IsEnabled;
            txtInfo.IsEnabled = chkImportSammelToOne.IsEnabled;

            txtUTF8.Text = "Falls Sie eine UTF-8-kodierte Datei importieren möchten, setzen Sie das Häkchen." + System.Environment.NewLine +
                "UTF-8 ('8-Bit UCS Transformation Format') ist die am weitesten verbreitete Kodierung für Unicode-Zeichen." +
                "Sie hat eine zentrale Bedeutung als globale Zeichenkodierung im Internet und wird anstelle einer ASCII-Kodierung verwendet.";

            return true;
        }

        /// <summary>
        /// Returns true only when the files exist, the copy folder is valid if copying is on, and
        /// the chosen parser reports success. Each early return leaves Global.gOptions unchanged.
        /// </summary>
        public override bool Plausi()
        {
            bool bRet = false;

            if (!FilesExist())
                return false;

            if (chkXMLCopy.IsChecked.Value && !System.IO.Directory.Exists(txtCopy.Text))
            {
                System.Windows.MessageBox.Show("Bitte wählen Sie eine gültige Verzeichnis aus!", "XML Datei nach Import im folgenden Verzeichnis kopieren");
                return false;
            }

            Import.mbAllocateFields = true;

            // Clearing first means no option from an earlier run remains before the three XML
            // flags and the UTF-8 flag are taken from the checkboxes.
            Global.gOptions.Clear();
            Global.gOptions.XMLPassThrough = chkXMLDurch.IsChecked.Value;
            Global.gOptions.XMLDelete = chkXMLDelete.IsChecked.Value;
            Global.gOptions.XMLCopy = chkXMLCopy.IsChecked.Value;
            Global.gbUTF8 = chkUTF8.IsChecked.Value;

            switch (Global.gImport)
            {
                case Global.eImport.Umsätze:
                    // For turnover imports, InsertField(false) runs only when XML pass-through is
                    // off.
                    if (!chkXMLDurch.IsChecked.Value)
                        Global.gfrmImport.InsertField(false);
                    bRet = Import.ParseUms(txtDatei.Text);
                    break;
                case Global.eImport.Empfänger:
                    bRet = Import.ParseEmpf(txtDatei.Text);
                    break;
                case Global.eImport.Mandat:
                    bRet = Import.ParseMandat(txtDatei.Text);
                    break;
                case Global.eImport.Kategorien:
                    bRet = Import.ParseKategorie(txtDatei.Text);
                    break;
                case Global.eImport.OPOS:
                    bRet = Import.ParseOPOS(txtDatei.Text);
                    break;
                case Global.eImport.Zahlung:
                    // Payments skip InsertField both for pass-through and for the DTAZV format.
                    // This branch also turns umlaut conversion off and hands the parser mFiles,
                    // which may hold several '§'-joined paths.
                    if (!chkXMLDurch.IsChecked.Value && !(Global.gFormat == Global.eFormat.DTAZV))
                        Global.gfrmImport.InsertField(false);
                    Global.gOptions.XMLPassThrough = chkXMLDurch.IsChecked.Value;
                    Global.gbConvertUmlaute = false;
                    bRet = Import.ParseZahlung(mFiles);
                    break;
            }

            // The preview opens only after a successful parse and only when Import.Zuordnung is
            // false.
            if (bRet && !Import.Zuordnung)
                Global.gfrmImport.v.ShowPreview();

            return bRet;
        }

        /// <summary>
        /// Returns the caller's default unless the list is visible and holds at least two files. In
        /// that case it returns true only when the collective-order checkbox is enabled and
        /// unchecked. Example: three files with the box enabled and unchecked gives true, and
        /// ticking the box gives false.
        /// </summary>
        public bool IsMultiFile(bool bMulti)
        {
            if (lstBox.Visibility != System.Windows.Visibility.Visible)
                return bMulti;

            if (lstFile.Items.Count < 2)
                return bMulti;

            return (lstFile.Items.Count > 1 && chkImportSammelToOne.IsEnabled && !chkImportSammelToOne.IsChecked.Value);
        }

        #region MibelixGlobalProperties
        /// <summary>
        /// Maps only to the single-file text box, never to the list.
        /// </summary>
        public string Filename { get { return txtDatei.Text; } set { txtDatei.Text = value; } }
        #endregion

        /// <summary>
        /// Indices outside 0..Count-1, such as -1 or Count, yield an empty string instead of
        /// throwing.
        /// </summary>
        public string GetFilename(int i)
        {
            if (i < lstFile.Items.Count && i > -1)
                return lstFile.Items[i].ToString();
            else
                return "";
        }

        /// <summary>
        /// The copy-folder controls are hidden by default and shown only for XML payment imports
        /// when IMPORT_XML_RESULT is allowed. IMPORT_XML_MULTI then chooses between the file list
        /// and the single text box. Every other case uses the text box and DTA wording. OnLoad
        /// copies lstBox's visibility, so what this sets decides whether the collective-order
        /// controls appear there.
        /// </summary>
        public void SetInput()
        {
            chkXMLCopy.Visibility = System.Windows.Visibility.Collapsed;
            txtCopy.Visibility = System.Windows.Visibility.Collapsed;
            btnCopy.Visibility = System.Windows.Visibility.Collapsed;

            if (Global.gImport == Global.eImport.Zahlung && Mibelix.Banco.Option.MibelixOption.IsAllowed(Mibelix.Banco.Option.MibelixOption.mibelixFunctions.IMPORT_XML_RESULT, false) && Global.gFormat == Global.eFormat.XML)
            {
                if (Mibelix.Banco.Option.MibelixOption.IsAllowed(Mibelix.Banco.Option.MibelixOption.mibelixFunctions.IMPORT_XML_MULTI, false))
                {
                    lstBox.Visibility = System.Windows.Visibility.Visible;
                    btnFind.Visibility = System.Windows.Visibility.Collapsed;
                    txtDatei.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    lstBox.Visibility = System.Windows.Visibility.Collapsed;
                    btnFind.Visibility = System.Windows.Visibility.Visible;
                    txtDatei.Visibility = System.Windows.Visibility.Visible;
                }

                spSammel.Visibility = System.Windows.Visibility.Visible;

                chkImportSammelToOne.Content = "XML-Dateien zu einem Sammelauftrag zusammenfassen.";
                chkXMLDelete.Content = "XML Datei nach Import löschen";

                txtInfo.Text = "Bitte beachten Sie, dass in diesem Fall der Sammelaftrag dem ersten in den XML-Dateien enthaltenen Konto zugeordnet wird.";

                chkXMLCopy.Visibility = System.Windows.Visibility.Visible;
                txtCopy.Visibility = System.Windows.Visibility.Visible;
                btnCopy.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lstBox.Visibility = System.Windows.Visibility.Collapsed;
                btnFind.Visibility = System.Windows.Visibility.Visible;
                txtDatei.Visibility = System.Windows.Visibility.Visible;

                spSammel.Visibility = System.Windows.Visibility.Collapsed;

                chkImportSammelToOne.Content = "DTA-Dateien zu einem Sammelauftrag zusammenfassen.";
                chkXMLDelete.Content = "DTA Datei nach Import löschen";

                txtInfo.Text = "Bitte beachten Sie, dass in diesem Fall der Sammelaftrag dem ersten in den DTA-Dateien enthaltenen Konto zugeordnet wird.";
            }
        }

        /// <summary>
        /// In list mode an empty list reports an error, and each missing file shows its own
        /// message. Every path is still appended to mFiles. Example: entries A and B give mFiles
        /// "A§B" and gDateiname "A". In single mode, mFiles and gDateiname take the text box value
        /// even when that file is missing.
        /// </summary>
        private bool FilesExist()
        {
            bool bRet = true;

            if (lstBox.Visibility == System.Windows.Visibility.Visible)
            {
                mFiles = "";

                if (lstFile.Items.Count == 0)
                {
                    System.Windows.MessageBox.Show("Bitte wählen Sie mindestens eine Datei aus!", "Import-Assistent");
                    bRet = false;
                }

                Global.gDateiname = "";
                for (int f = 0; f < lstFile.Items.Count; f++)
                {
                    // gDateiname was reset just above, so this keeps the first list entry.
                    if (Global.gDateiname == "")
                        Global.gDateiname = lstFile.Items[f].ToString();

                    if (!System.IO.File.Exists(lstFile.Items[f].ToString()))
                    {
                        System.Windows.MessageBox.Show("Die Datei " + lstFile.Items[f].ToString() + " existiert nicht", "Import-Assistent");
                        bRet = false;
                    }

                    mFiles += lstFile.Items[f].ToString();
                    if (f < lstFile.Items.Count - 1)
                        mFiles += "§";
                }
            }
            else
            {
                if (!System.IO.File.Exists(txtDatei.Text))
                {
                    System.Windows.MessageBox.Show("Die Datei " + txtDatei.Text + " existiert nicht", "Import-Assistent");
                    bRet = false;
                }
                mFiles = txtDatei.Text;
                Global.gDateiname = txtDatei.Text;
            }
            return bRet;
        }

        private void btnFind_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddFile(false);
        }

        private void btnAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddFile(true);
        }

        /// <summary>
        /// With bList true, the dialog allows several files and appends each one not already listed
        /// (exact string match). It selects the newest entry and enables the collective-order
        /// checkbox once more than one entry exists. With bList false the chosen file replaces
        /// txtDatei.Text.
        /// </summary>
        private void AddFile(bool bList)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.DefaultExt = Global.gDefaultExtension;
            dlg.Filter = Global.gFilter;

            // Takes the drive root of the current path with backslashes trimmed; for example,
            // "C:\Daten\a.xml" gives "C:". If the text is blank or that root does not exist, the
            // dialog starts in the folder of Global.gsPathAppData. Otherwise it starts in the
            // current file's folder.
            string sRoot = string.IsNullOrWhiteSpace(txtDatei.Text) ? "" : System.IO.Directory.GetDirectoryRoot(txtDatei.Text).Trim(new char[] { '\\' });
            if (!System.IO.Directory.Exists(sRoot))
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(Global.gsPathAppData);
            else
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(txtDatei.Text);

            dlg.FileName = System.IO.Path.GetFileName(txtDatei.Text);

            dlg.Multiselect = bList;

            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                if (bList)
                {
                    foreach (string s in dlg.FileNames)
                    {
                        if (lstFile.Items.IndexOf(s) < 0)
                        {
                            lstFile.Items.Add(s);
                            lstFile.SelectedIndex = lstFile.Items.Count - 1;
                            chkImportSammelToOne.IsEnabled = (lstFile.Items.Count > 1) ? true : false;
                            txtInfo.IsEnabled = chkImportSammelToOne.IsEnabled;
                        }
                    }
                }
                else
                    txtDatei.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Removes the selected entry and selects the first one. The checkbox state is recomputed
        /// from the remaining count even when nothing was selected.
        /// </summary>
        private void btnDel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (lstFile.SelectedIndex > -1)
            {
                lstFile.Items.RemoveAt(lstFile.SelectedIndex);
                lstFile.SelectedIndex = 0;
            }
            chkImportSammelToOne.IsEnabled = (lstFile.Items.Count > 1) ? true : false;
            txtInfo.IsEnabled = chkImportSammelToOne.IsEnabled;
        }

        private void chkXMLDurch_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            DoChecked(false);
        }

        private void chkXMLDurch_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            DoChecked(true);
        }

        /// <summary>
        /// Receives the inverse of pass-through: checking pass-through disables the
        /// collective-order option and calls AddRemovePage(4, false), and unchecking re-enables it
        /// with true. Page handling is skipped when no import form is set.
        /// </summary>
        private void DoChecked(bool bChecked)
        {
            chkImportSammelToOne.IsEnabled = bChecked;
            txtInfo.IsEnabled = chkImportSammelToOne.IsEnabled;

            if (Global.gfrmImport != null)
                Global.gfrmImport.AddRemovePage(4, bChecked);
        }

        private void btnCopy_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string s = Mibelix.Banco.Option.MibelixOption.BrowseFolder(txtCopy.Text, txtCopy.Text);
            // An empty result from the folder browser leaves the previous path unchanged.
            if (s != "") txtCopy.Text = s;
        }
    }

    /// <summary>
    /// Holds one open item with all values as strings except the purpose text VWZ. The constructor
    /// creates VWZ so that it is not null after construction.
    /// </summary>
    public class OPOS
    {
        public string KndNr { get; set; }
        public string Name { get; set; }
        public string BelegNr { get; set; }
        public Mibelix.Banco.Parser.MibelixHbciText VWZ { get; set; }
        public string Faellig { get; set; }
        public string Betrag { get; set; }
        public string Währung { get; set; }
        public string Datum { get; set; }

        public OPOS()
        {
            VWZ = new Mibelix.Banco.Parser.MibelixHbciText();
        }
    }
}
