/*
 * Five wizard pages share state through the static Global object to archive bank data or browse
 * existing archives. Archives lists the archive files in a folder and previews the entries stored
 * in the selected one. Datei proposes and checks a target file name for the current Global.gModus,
 * and Datum stores the cut-off date and two option flags. Passwort records the password choice and
 * text. Vorschau counts, per account, the records dated before that cut-off and then creates a new
 * archive or appends to an existing one. Each page gives its root grid through GetGrid, prepares
 * itself in OnLoad and checks its input and copies it into Global in Plausi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

using Mibelix.Banco.Db;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Archiv
{
    /// <summary>
    /// Interaktionslogik für Archives.xaml
    /// </summary>
    public partial class Archives : MibelixWizardPage
    {
        #region Felder
        /// <summary>
        /// Holds the Passwort column of the first Optionen row, read in OnLoad; it stays empty when
        /// that table has no rows.
        /// </summary>
        String mPass = "";
        /// <summary>
        /// While false, lstArchiv_SelectionChanged returns at once, so clearing or refilling the
        /// lists in ShowArchives does not try to open an archive for a selection that no longer
        /// exists.
        /// </summary>
        Boolean mbClearInhalt = true;
        #endregion

        #region Konstruktoren
        public Archives()
        {
            InitializeComponent();
        }
        #endregion


        #region Methoden
        /// <summary>
        /// Returns the root grid of the page to the caller that hosts it.
        /// </summary>
        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Reads the stored password from the main database and always returns true, so loading
        /// this page never stops the wizard.
        /// </summary>
        public override Boolean OnLoad()
        {
            RecordSet recK = new RecordSet("Select * from Optionen", Global.gDB);
            recK.MoveFirst();
            if (!recK.EOF) mPass = recK.GetValue("Passwort");

            return true;
        }

        /// <summary>
        /// Without a selection the page stays open; otherwise the full path of the chosen archive
        /// becomes the wizard result and the wizard form is closed before true is returned.
        /// </summary>
        public override Boolean Plausi()
        {
            if (lstArchiv.SelectedIndex < 0)
                return false;

            Global.gResult = lstArchiv.Items[lstArchiv.SelectedIndex].ToString();
            Global.gfrm.Close();
            return true;
        }

        /// <summary>
        /// Starts browsing in the backup folder, sets the extension and filter strings used by file
        /// dialogs and fills the archive list. gsBackupPfad must already name an existing folder,
        /// or Directory.GetFiles in ShowArchives throws.
        /// </summary>
        public void SetFilename()
        {
            txtDatei.Text = Global.gsBackupPfad;

            Global.gDefaultExtension = BanCoKonstanten.ARCHIV_EXTENSION;
            Global.gFilter = "BanCo Archiv (*" + BanCoKonstanten.ARCHIV_EXTENSION + ")|*" + BanCoKonstanten.ARCHIV_EXTENSION + "|Alle Dateien (*.*)|*.*";

            ShowArchives();
        }

        private void ShowArchives()
        {
            String sFile;
            // The flag is cleared only around the two Clear calls, so the selection events they
            // raise are ignored.
            mbClearInhalt = false;
            lstArchiv.Items.Clear();
            lstInhalt.Items.Clear();
            mbClearInhalt = true;

            // The pattern drops the first character of ARCHIV_EXTENSION and adds "*", so an
            // extension ".ext" becomes "*ext"; txtDatei.Text is used as a folder here, not as a
            // file.
            String[] Files = Directory.GetFiles(txtDatei.Text, "*" + BanCoKonstanten.ARCHIV_EXTENSION.Substring(1));
            for (int i = 0; i < Files.Length; i++)
            {
                sFile = Files[i];
                // The IndexOf check keeps a file that both search patterns match from being listed
                // twice.
                if (lstArchiv.Items.IndexOf(sFile) < 0)
                    lstArchiv.Items.Add(sFile);
            }

            // Files found here have an extension other than ARCHIV_EXTENSION and are opened
            // through the encrypted branch of lstArchiv_SelectionChanged. With a three-character
            // extension, Directory.GetFiles also matches longer extensions that begin with "aba".
            Files = Directory.GetFiles(txtDatei.Text, "*.aba");
            for (int i = 0; i < Files.Length; i++)
            {
                sFile = Files[i];
                if (lstArchiv.Items.IndexOf(sFile) < 0)
                    lstArchiv.Items.Add(sFile);
            }

            // Selecting the first entry raises SelectionChanged while the flag is true, so that
            // archive's content appears at once.
            if (lstArchiv.Items.Count > 0)
            {
                lstArchiv.SelectedIndex = 0;
            }
        }
        #endregion

        #region Ereignissen
        /// <summary>
        /// Lets the user choose another folder, starting from the folder of the current text or
        /// from the backup folder.
        /// </summary>
        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folg = new System.Windows.Forms.FolderBrowserDialog();
            if (txtDatei.Text != "") folg.SelectedPath = Path.GetDirectoryName(txtDatei.Text);
            else folg.SelectedPath = Global.gsBackupPfad;
            System.Windows.Forms.DialogResult dlgRes = folg.ShowDialog();
            if (dlgRes == System.Windows.Forms.DialogResult.OK)
            {
                // The trailing backslash keeps the text a folder path, so a later
                // Path.GetDirectoryName call returns the folder itself, for example "D:\Backup\"
                // gives "D:\Backup".
                txtDatei.Text = folg.SelectedPath + "\\";
                ShowArchives();
            }
        }

        /// <summary>
        /// Opens the selected file as a database, reads every Daten row whose Typ equals
        /// Archiv.DATEN_TYP_ARCHIV and lists each Daten value in lstInhalt.
        /// </summary>
        private void lstArchiv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mbClearInhalt) return;
            Boolean isCrypted = false;
            lstInhalt.Items.Clear();
            Connection dbArchiv = null;
            RecordSet recDaten = null;

            // Path.GetExtension includes the dot, and == compares with case sensitivity, so only
            // an exact match opens the file as an unencrypted archive.
            if (Path.GetExtension(lstArchiv.Items[lstArchiv.SelectedIndex].ToString()) == BanCoKonstanten.ARCHIV_EXTENSION)
            {
                dbArchiv = new Connection(lstArchiv.Items[lstArchiv.SelectedIndex].ToString(), Connection.DBPasswort);
            }
            else
            {
                String lPassword = "";
                // Any other file is opened with the extra false argument and read as encrypted:
                // its own Optionen password is decrypted and passed to abCrypt as the key.
                dbArchiv = new Connection(lstArchiv.Items[lstArchiv.SelectedIndex].ToString(), Connection.DBPasswort, false);
                RecordSet recK = new RecordSet("Select * from Optionen", dbArchiv);
                recK.MoveFirst();
                if (!recK.EOF) lPassword = recK.GetValue("Passwort");
                // The key must be set before the Daten loop below, because every DeCrypt call
                // there uses it.
                abCrypt.ExtractAndSetKey(abCrypt.DeCrypt(lPassword, true));
                isCrypted = true;
                recK.Close();
            }
            recDaten = new RecordSet("Select * from Daten where Typ = " + Archiv.DATEN_TYP_ARCHIV, dbArchiv);
            recDaten.MoveFirst();
            while (!recDaten.EOF)
            {
                if (isCrypted)
                    lstInhalt.Items.Add(abCrypt.DeCrypt(recDaten.GetValue("Daten")));
                else
                    lstInhalt.Items.Add(recDaten.GetValue("Daten"));
                recDaten.MoveNext();
            }
            // Both the record set and the connection are closed after the loop; recK from the
            // encrypted branch is already closed.
            recDaten.Close();
            dbArchiv.Close();
        }
        #endregion
    }

    public partial class Datei : MibelixWizardPage
    {
        #region Konstruktoren
        public Datei()
        {
            InitializeComponent();
        }
        #endregion


        #region Methoden
        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// This page needs no preparation, so loading always succeeds.
        /// </summary>
        public override Boolean OnLoad()
        {
            return true;
        }

        /// <summary>
        /// An empty or blank name is rejected. NewArchive asks before overwriting an existing file,
        /// OldArchive offers to create a missing file and then switches to NewArchive, and
        /// LoadArchive requires the file to exist. Any other mode is rejected. No and Cancel both
        /// keep the page open, and gDateiname is written only on success.
        /// </summary>
        public override Boolean Plausi()
        {
            if (txtDatei.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show("Bitte geben Sie einen Dateiname ein.", "Dateiname eingeben");
                return false;
            }
            if (Global.gModus == Global.eModus.Mod_NewArchive)
            {
                if (System.IO.File.Exists(txtDatei.Text))
                {
                    String sMsg = "Die Datei " + txtDatei.Text + " existiert bereits!" + Environment.NewLine + "Soll Sie überschrieben werden?";
                    if (System.Windows.MessageBox.Show(sMsg, "Daten archivieren", System.Windows.MessageBoxButton.YesNoCancel) != System.Windows.MessageBoxResult.Yes)
                        return false;
                }
            }
            else if (Global.gModus == Global.eModus.Mod_OldArchive)
            {
                if (!System.IO.File.Exists(txtDatei.Text))
                {
                    String sMsg = "Die Datei " + txtDatei.Text + " existiert nicht!" + Environment.NewLine + "Soll Sie angelegt werden?";
                    if (System.Windows.MessageBox.Show(sMsg, "Daten archivieren", System.Windows.MessageBoxButton.YesNoCancel) != System.Windows.MessageBoxResult.Yes)
                        return false;
                    else
                        Global.gModus = Global.eModus.Mod_NewArchive;
                }
            }
            else if (Global.gModus == Global.eModus.Mod_LoadArchive)
            {
                if (!System.IO.File.Exists(txtDatei.Text))
                {
                    System.Windows.MessageBox.Show("Die Datei " + txtDatei.Text + " existiert nicht!", "Daten archivieren");
                    return false;
                }
            }
            else
                return false;

            Global.gDateiname = txtDatei.Text;
            return true;
        }

        /// <summary>
        /// For NewArchive the proposal is the backup folder, the database name without extension,
        /// "_Archiv_", today's date from ConvDateString2HBCI and the archive extension; a database
        /// "Bank.mdb" gives "Bank_Archiv_" plus the date string and the extension. gsBackupPfad is
        /// joined without a separator, so it must end with one. Other modes leave the text
        /// unchanged.
        /// </summary>
        public void SetFilename()
        {

            switch (Global.gModus)
            {
                case Global.eModus.Mod_NewArchive:
                    txtDatei.Text = Global.gsBackupPfad + Path.GetFileNameWithoutExtension(Global.gDBName) + "_Archiv_" + MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()) + BanCoKonstanten.ARCHIV_EXTENSION;
                    Global.gDefaultExtension = BanCoKonstanten.ARCHIV_EXTENSION;
                    Global.gFilter = "BanCo Archiv (*" + BanCoKonstanten.ARCHIV_EXTENSION + ")|*" + BanCoKonstanten.ARCHIV_EXTENSION + "|Alle Dateien (*.*)|*.*";
                    break;
                case Global.eModus.Mod_OldArchive:
                    // OldArchive proposes the first archive found in the backup folder and falls
                    // back to a new name when there is none.
                    String[] Files = Directory.GetFiles(Global.gsBackupPfad, "*" + BanCoKonstanten.ARCHIV_EXTENSION.Substring(1));
                    if (Files.Count() > 0)
                        txtDatei.Text = Files[0];
                    else
                        txtDatei.Text = Global.gsBackupPfad + Path.GetFileNameWithoutExtension(Global.gDBName) + "_Archiv_" + MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()) + BanCoKonstanten.ARCHIV_EXTENSION;
                    Global.gDefaultExtension = BanCoKonstanten.ARCHIV_EXTENSION;
                    Global.gFilter = "BanCo Archiv (*" + BanCoKonstanten.ARCHIV_EXTENSION + ")|*" + BanCoKonstanten.ARCHIV_EXTENSION + "|Alle Dateien (*.*)|*.*";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns true when the file is missing or the user answers Yes to overwriting it; No and
        /// Cancel return false.
        /// </summary>
        private Boolean FileExists()
        {
            if (System.IO.File.Exists(txtDatei.Text))
            {
                String sMsg = "Die Datei " + txtDatei.Text + " existiert bereits!" + Environment.NewLine + "Soll Sie überschrieben werden?";
                if (System.Windows.MessageBox.Show(sMsg, "Daten archivieren", System.Windows.MessageBoxButton.YesNoCancel) != System.Windows.MessageBoxResult.Yes)
                    return false;
            }
            return true;
        }
        #endregion

        #region Ereignissen
        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            // Loading needs a folder, so it uses a folder picker; the other modes choose a file
            // name.
            if (Global.gModus == Global.eModus.Mod_LoadArchive)
                ChoseDirectory();
            else
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.DefaultExt = Global.gDefaultExtension;
                dlg.Filter = Global.gFilter;

                // The overwrite prompt is off because Plausi asks about existing files itself.
                dlg.OverwritePrompt = false;
                String txtDir;
                if (txtDatei.Text != "")
                {
                    // if path is only root-directory (e.g. k:\)  
                    // path will be ignored, if file does not exist
                    txtDir = Directory.GetDirectoryRoot(txtDatei.Text).Trim(new char[] { '\\' });
                    // The root is trimmed, so "K:\Archiv\a.ext" becomes "K:"; when that drive is
                    // unavailable the dialog starts in the backup folder.
                    if (!Directory.Exists(txtDir))
                        dlg.InitialDirectory = Global.gsBackupPfad;
                    else
                        dlg.InitialDirectory = Path.GetDirectoryName(txtDatei.Text);

                    // The current file name is preselected in the dialog.
                    dlg.FileName = Path.GetFileName(txtDatei.Text);
                }
                else
                {
                    dlg.InitialDirectory = Global.gsBackupPfad;
                    dlg.FileName = Path.GetFileNameWithoutExtension(Global.gDBName) + "_Archiv_" + MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()) + BanCoKonstanten.ARCHIV_EXTENSION;
                }

                Nullable<bool> result = dlg.ShowDialog();

                // ShowDialog returns a nullable bool, and only true, the user's confirmation,
                // changes the text.
                if (result == true)
                {
                    txtDatei.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// Works like the folder picker on the Archives page but does not refresh any list.
        /// </summary>
        private void ChoseDirectory()
        {
            System.Windows.Forms.FolderBrowserDialog folg = new System.Windows.Forms.FolderBrowserDialog();
            if (txtDatei.Text != "") folg.SelectedPath = Path.GetDirectoryName(txtDatei.Text);
            else folg.SelectedPath = Global.gsBackupPfad;
            System.Windows.Forms.DialogResult dlgRes = folg.ShowDialog();
            if (dlgRes == System.Windows.Forms.DialogResult.OK)
            {
                txtDatei.Text = folg.SelectedPath + "\\";
            }
        }
        #endregion
    }

    public partial class Datum : MibelixWizardPage
    {
        #region Konstruktoren
        public Datum()
        {
            InitializeComponent();
        }
        #endregion


        #region Methoden
        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Shows the full database file name, including its extension, with ARCHIV_BACKUP_EXTENSION
        /// appended, in the database's own folder; the date starts at today.
        /// </summary>
        public override Boolean OnLoad()
        {
            lblSich.Content = Path.GetDirectoryName(Global.gDBName) + "\\" + Path.GetFileName(Global.gDBName) + BanCoKonstanten.ARCHIV_BACKUP_EXTENSION;
            dtVon.SelectedDate = DateTime.Now;
            dtVon.DisplayDate = DateTime.Now;
            return true;
        }

        public override Boolean Plausi()
        {
            if (!dtVon.SelectedDate.HasValue)
            {
                System.Windows.MessageBox.Show("Bitte geben Sie ein Datum ein.", "Datum eingeben");
                return false;
            }
            // The chosen date becomes the upper bound: Vorschau counts only records dated strictly
            // before it.
            Global.gDatumBis = dtVon.SelectedDate.Value;
            // chk2 sets gEntfern and chk1 sets gSichern.
            Global.gEntfern = (Boolean)chk2.IsChecked;
            Global.gSichern = (Boolean)chk1.IsChecked;

            return true;
        }
        #endregion
    }

    public partial class Passwort : MibelixWizardPage
    {
        #region Konstruktoren
        public Passwort()
        {
            InitializeComponent();
        }
        #endregion


        #region Methoden
        public Grid GetGrid()
        {
            return grd;
        }

        public override Boolean OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Only with gUsePassword above 2, the new-password option, must the password be non-empty
        /// and typed the same in both boxes. In every other case the text of Pass1, possibly empty,
        /// is still copied into gPassword.
        /// </summary>
        public override Boolean Plausi()
        {
            if (Global.gUsePassword > 2)
            {
                if (Pass1.Password.Length < 1)
                {
                    System.Windows.MessageBox.Show("bitte geben Sie ein Passwort ein!", "Passwort");
                    return false;
                }

                if (Pass1.Password != Pass2.Password)
                {
                    System.Windows.MessageBox.Show("Die beiden Passwörter stimmen nicht überein!", "Passwort");
                    return false;
                }
            }
            Global.gPassword = Pass1.Password;
            return true;
        }

        /// <summary>
        /// Returns the first box as typed, without the checks made in Plausi.
        /// </summary>
        public String GetPassword()
        {
            return Pass1.Password;
        }
        #endregion

        #region Ereignissen
        /// <summary>
        /// While Global.gfrm is null the handler does nothing, so a Checked event raised before the
        /// wizard form is set, for example during InitializeComponent, leaves gUsePassword
        /// unchanged; the three handlers set it to 1, 2 and 3.
        /// </summary>
        private void rbNoPassword_Checked(object sender, RoutedEventArgs e)
        {
            if (Global.gfrm == null)
                return;
            spPassword.IsEnabled = false;
            Global.gUsePassword = 1;
        }

        private void rbOldPassword_Checked(object sender, RoutedEventArgs e)
        {
            if (Global.gfrm == null)
                return;
            spPassword.IsEnabled = false;
            Global.gUsePassword = 2;
        }

        private void rbNewPassword_Checked(object sender, RoutedEventArgs e)
        {
            if (Global.gfrm == null)
                return;
            spPassword.IsEnabled = true;
            Global.gUsePassword = 3;
        }
        #endregion
    }

    public partial class Vorschau : MibelixWizardPage
    {
        #region Konstruktoren
        public Vorschau()
        {
            InitializeComponent();
        }
        #endregion

        #region Methoden
        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Plausi always returns false, so the wizard never advances by itself. After a successful
        /// archive run this method closes the form, and the folder of gDateiname is saved as the
        /// new backup path. Modes other than NewArchive and OldArchive leave rc false and do
        /// nothing.
        /// </summary>
        public override Boolean Plausi()
        {
            // This depends on the exact wording that ShowInfos writes when nothing was found, so
            // changing that message breaks the check.
            if (lbl.Content.ToString().Contains("Es wurden keine Daten")) return false;

            Boolean rc = false;
            Global.gResult = "";
            switch (Global.gModus)
            {
                case Global.eModus.Mod_NewArchive:
                    // The list is cleared and shown so progress lines added through ShowProgress
                    // appear during archiving.
                    lst.Items.Clear();
                    lst.Visibility = Visibility.Visible;

                    rc = Archiv.NewArchive();
                    break;
                case Global.eModus.Mod_OldArchive:
                    rc = Archiv.AddToArchive();
                    break;
            }

            if (rc)
            {
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.ARCHIV_BACKUPPATH, Path.GetDirectoryName(Global.gDateiname));
                Global.gResult = "comp";
                System.Windows.MessageBox.Show("Die Daten wurden erfolgreich archiviert.", "Archivierung beendet");
                Global.gfrm.Close();
            }

            return false;
        }

        /// <summary>
        /// Hides the progress list and recomputes the summary each time the page loads, so a
        /// changed cut-off date is taken into account.
        /// </summary>
        public override Boolean OnLoad()
        {
            lst.Visibility = Visibility.Hidden;

            ShowInfos();
            return true;
        }

        /// <summary>
        /// For example, 3 accounts at 2 banks give "Es wurden Daten für 2 Institut(e) und 3 Konten
        /// gefunden." together with the start hint.
        /// </summary>
        private void ShowInfos()
        {
            SearchAccounts();

            String sInfo = "";
            if (Global.gKontoIDs.Count > 0)
            {
                if (Global.gKontoIDs.Count == 1)
                    sInfo = "Es wurden Daten für " + Global.gBankIDs.Count + " Institut(e) und 1 Konto gefunden.";
                else
                    sInfo = "Es wurden Daten für " + Global.gBankIDs.Count + " Institut(e) und " + Global.gKontoIDs.Count + " Konten gefunden.";

                sInfo = sInfo + Environment.NewLine + "Um die Daten zu archivieren, klicken Sie auf 'Starten'";
            }
            else
            {
                sInfo = "Es wurden keine Daten vor dem " + Global.gDatumBis.ToShortDateString() + " gefunden.";
            }

            lbl.Content = sInfo;
        }

        /// <summary>
        /// For each account the tables are checked in order: Umsätze, then UmsZusatz, then
        /// OffeneUmsätze. The first table with rows before the cut-off decides, and its count, not
        /// a sum over the tables, is stored. An account with 0 Umsätze and 5 UmsZusatz rows is
        /// added with count 5. gKontoIDs and gUmsCount stay parallel by index, and each bank ID is
        /// added only once.
        /// </summary>
        private void SearchAccounts()
        {
            Global.gKontoIDs = new List<int>();
            Global.gUmsCount = new List<int>();
            Global.gBankIDs = new List<int>();

            // wenn keine Umsätze, dann testen, ob UmsZusatz-Sätze vorhanden
            RecordSet recK = new RecordSet();
            // The cut-off is compared against Buchungsdatum as a quoted string in the
            // ConvDate2HBCI format.
            String dDatum = MibelixProcs.ConvDate2HBCI(Global.gDatumBis);
            Int32 count = 0;

            foreach (KontoDaten kto in Global.gKonten.Items)
            {
                recK = new RecordSet("select count(*) from umsätze where KontoID = " + kto.KontoID + " AND Buchungsdatum < '" + dDatum + "'", Global.gDB);
                if ((count = recK.GetLong("count(*)")) > 0)
                {
                    Global.gKontoIDs.Add(kto.KontoID);
                    Global.gUmsCount.Add(count);
                    if (Global.gBankIDs.IndexOf(kto.BankID) < 0) Global.gBankIDs.Add(kto.BankID);
                    continue;
                }
                recK = new RecordSet("select count(*) from UmsZusatz where KontoID = " + kto.KontoID + " AND Buchungsdatum < '" + dDatum + "'", Global.gDB);
                if ((count = recK.GetLong("count(*)")) > 0)
                {
                    Global.gKontoIDs.Add(kto.KontoID);
                    Global.gUmsCount.Add(count);
                    if (Global.gBankIDs.IndexOf(kto.BankID) < 0) Global.gBankIDs.Add(kto.BankID);
                    continue;
                }
                recK = new RecordSet("select count(*) from OffeneUmsätze where KontoID = " + kto.KontoID + " AND Buchungsdatum < '" + dDatum + "'", Global.gDB);
                if ((count = recK.GetLong("count(*)")) > 0)
                {
                    Global.gKontoIDs.Add(kto.KontoID);
                    Global.gUmsCount.Add(count);
                    if (Global.gBankIDs.IndexOf(kto.BankID) < 0) Global.gBankIDs.Add(kto.BankID);
                }
            }
        }

        /// <summary>
        /// Appends one line to lst, which Plausi clears and makes visible before a new archive is
        /// created.
        /// </summary>
        public void ShowProgress(String sText)
        {
            lst.Items.Add(sText);
        }
        #endregion
    }

}
