/*
 * Wizard page that fills a list with a preview of what a backup will save or what a restore will
 * bring back, and refuses to go on while that list is empty. OnLoad only sets the heading text by
 * mode. ShowPreview, called separately, clears the list and picks one of four builders from the
 * global mode and the all-users and all-data flags. Backup previews count rows in five tables of
 * the current database, or of every database listed in the user database. Restore previews either
 * open one restored file and list its accounts, latest transaction and counts, or copy and unzip a
 * full archive into a Temp folder and show its info text or folder tree. The builders read and
 * change shared state in Global, notably gDateiname, gsBackupPfad, gProgress and gbIsSQLite.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using System.Windows.Controls;

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// Interaction logic for Vorschau.xaml
    /// </summary>
    public partial class Vorschau : MibelixWizardPage
    {

        public Vorschau()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool Plausi()
        {
            // Continuing is allowed only when the list holds at least one line, and error lines
            // added by the builders count too.
            return (lst.Items.Count == 0 ? false : true);
        }

        public override bool OnLoad()
        {
            ShowInfo();
            return true;
        }

        private void ShowInfo()
        {
            // Restore modes with the all-users flag get a two-line heading and single restores get
            // a one-line notice. A backup without all users gets its own text, while other modes
            // and a backup with all users leave the label unchanged.
            if (Global.gModus == Global.eModus.Mod_Restore
                || Global.gModus == Global.eModus.Mod_Umzug_Restore
                || Global.gModus == Global.eModus.Mod_Restore_Start)
            {
                if (Global.gSaveAllUsers)
                    lbl.Content = "Diese Sicherung enthält:" + Environment.NewLine + "Um diese wiederherzustellen, klicken Sie auf 'Weiter'";
                else
                    lbl.Content = "Dieser Stand wird wiederhergestellt, sobald Sie 'Weiter' klicken!";
            }
            else if (Global.gModus == Global.eModus.Mod_Backup)
            {
                if (!Global.gSaveAllUsers)
                {
                    lbl.Content = "Sobald Sie auf 'Sichern' klicken, werden u. a. folgende Daten gesichert:";
                }
            }
        }

        public bool ShowPreview()
        {
            lst.Items.Clear();
            // Branches are checked in order. A backup of all users without all data, or a move
            // backup, lists every user database. Other backups without all data, or manual mode,
            // count the current database. The three restore modes split on the all-users flag.
            // Anything else, including a backup with gSaveAllData set, shows nothing and returns
            // false.
            if ((Global.gModus == Global.eModus.Mod_Backup && Global.gSaveAllUsers && !Global.gSaveAllData)
                || Global.gModus == Global.eModus.Mod_Umzug_Backup)
            {
                return ShowPreviewBackupAllDBs();
            }
            else if ((Global.gModus == Global.eModus.Mod_Backup && !Global.gSaveAllData)
                || Global.gModus == Global.eModus.Mod_Manuell)
            {
                return ShowPreviewBackupSingle("count(*)");
            }
            else if (Global.gModus == Global.eModus.Mod_Restore
                || Global.gModus == Global.eModus.Mod_Umzug_Restore
                || Global.gModus == Global.eModus.Mod_Restore_Start)
            {
                if (Global.gSaveAllUsers) return ShowPreviewRestoreAll();
                else return ShowPreviewRestoreSingle();
            }
            else return false;
        }

        /// <summary>
        /// Counts the rows of five tables in the open database and reads each result by the column
        /// name sColName. On any failure it adds an error heading, the database path and the
        /// message instead, and still returns true, so the list is not empty and Plausi lets the
        /// page continue.
        /// </summary>
        private bool ShowPreviewBackupSingle(string sColName)
        {
            try
            {
                RecordSet rs = new RecordSet("select count(*) from konten", Global.gDB);

                lst.Items.Add(rs.GetLong(sColName).ToString() + " Konten");
                rs = new RecordSet("select count(*) from Umsätze", Global.gDB);
                lst.Items.Add(rs.GetLong(sColName).ToString() + " Umsätze");
                rs = new RecordSet("select count(*) from Aufträge", Global.gDB);
                lst.Items.Add(rs.GetLong(sColName).ToString() + " Aufträge");
                rs = new RecordSet("select count(*) from Sammelaufträge", Global.gDB);
                lst.Items.Add(rs.GetLong(sColName).ToString() + " Sammelaufträge");
                rs = new RecordSet("select count(*) from Empfänger", Global.gDB);
                lst.Items.Add(rs.GetLong(sColName).ToString() + " Empfänger");
            }
            catch (Exception ex)
            {
                lst.Items.Add("Fehler beim Vorschau: Single");
                lst.Items.Add(Global.gDB.DBPath());
                lst.Items.Add(ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Walks the UserDaten rows in UserId order and writes one block per user: a name line,
        /// five table counts and a blank separator. A missing file gets a not-found line. A file
        /// that fails to open or count gets an old-format note and the loop moves on to the next
        /// user.
        /// </summary>
        private bool ShowPreviewBackupAllDBs()
        {
            try
            {
                // The user list comes from Userdat7.udb in the app-data folder. If gUserDB is null
                // afterwards, the method returns false without adding lines.
                Global.OpenUserDB(Global.gsPathAppData + "Userdat7.udb");
                if (Global.gUserDB != null)
                {
                    string sPath = "";
                    string sName = "";
                    Connection con = null;
                    RecordSet rsUser = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", Global.gUserDB);
                    rsUser.MoveFirst();
                    while (!rsUser.EOF)
                    {
                        sPath = rsUser.GetValue("Pfad");
                        sName = rsUser.GetValue("Name");
                        if (File.Exists(sPath))
                        {
                            try
                            {
                                // ".dat" files are opened with the third argument false (Access
                                // first); all other files as SQLite.
                                if (Path.GetExtension(sPath) == ".dat") con = new Connection(sPath, Connection.DBPasswort, false);
                                else con = new Connection(sPath, Connection.DBPasswort);

                                // Both engine branches run the same five counts, and each
                                // RecordSet is closed before the next query replaces it.
                                if (con.DBType == eDBType.SQLite)
                                {
                                    lst.Items.Add("Benutzer: " + sName);
                                    RecordSet rs = new RecordSet("select count(*) from konten", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Konten");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Umsätze", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Umsätze");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Aufträge", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Aufträge");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Sammelaufträge", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Sammelaufträge");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Empfänger", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Empfänger");
                                    lst.Items.Add("");
                                    rs.Close();
                                }
                                else
                                {
                                    lst.Items.Add("Benutzer: " + sName);
                                    RecordSet rs = new RecordSet("select count(*) from konten", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Konten");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Umsätze", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Umsätze");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Aufträge", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Aufträge");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Sammelaufträge", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Sammelaufträge");
                                    rs.Close();
                                    rs = new RecordSet("select count(*) from Empfänger", con);
                                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Empfänger");
                                    lst.Items.Add("");
                                    rs.Close();
                                }
                                con.Close();
                            }
                            catch
                            {
                                // Errors are caught per user, so one unreadable file does not stop
                                // the preview for the users after it.
                                lst.Items.Add("Datenbankdatei '" + sPath + "' im alten Format. Wird trotzdem gesichert");
                                lst.Items.Add("");
                            }
                        }
                        else
                        {
                            lst.Items.Add("Benutzer: " + sName);
                            lst.Items.Add("Konnte Datenbankdatei '" + sPath + "' nicht finden");
                            lst.Items.Add("");
                        }

                        rsUser.MoveNext();
                    }
                    Global.gUserDB.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                lst.Items.Add("Fehler beim Vorschau: Multi DB");
                lst.Items.Add(Global.gUserDB.DBPath());
                lst.Items.Add(Global.gDB.DBPath());
                lst.Items.Add(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Restores from one file: it unzips the file if needed, opens it, checks the password
        /// stored in Optionen, then lists the accounts, the latest transaction and the order
        /// counts. A failed unzip or a rejected password returns false. Other exceptions show a
        /// message box and also return false.
        /// </summary>
        private bool ShowPreviewRestoreSingle()
        {
            string sLine = "";
            try
            {
                // For a .zip this also changes gDateiname to the extracted file, so the extension
                // check below sees the unzipped name.
                if (!UnzipFile()) return false;
                Connection con;
                // The file name alone decides between SQLite (version 7) and Access first.
                // See IsVersion7.
                if (IsVersion7()) con = new Connection(Global.gDateiname, Connection.DBPasswort, true);
                else con = new Connection(Global.gDateiname, Connection.DBPasswort, false);
                if (con != null)
                {
                    // The engine is stored globally because the field layout differs by engine, as
                    // the two branches below show: SQLite rows hold plain values and a VWZ column,
                    // the others encrypted values and VWZ1.
                    Global.gbIsSQLite = con.IsSQLite();
                    RecordSet rs = new RecordSet("select * from Optionen", con);
                    string sPW = "";
                    rs.MoveFirst();
                    // An empty Optionen table leaves the password empty, and CheckPassword decides
                    // whether that is accepted.
                    if (!rs.EOF) sPW = rs.GetValue("passwort");
                    if (!Global.CheckPassword(sPW)) return false;

                    rs = new RecordSet("select * from konten", con);
                    // Only counts above 1 use the plural line; every other count, zero included,
                    // shows the singular line.
                    if (rs.RecordCount > 1) lst.Items.Add(rs.RecordCount.ToString() + " Konten");
                    else lst.Items.Add("1 Konto");
                    if (Global.gbIsSQLite)
                    {
                        rs.MoveFirst();
                        while (!rs.EOF)
                        {
                            sLine = rs.GetValue("Kontonummer") + " / " + rs.GetValue("Kontoname") + " / Saldo vom " + MibelixProcs.ConvHBCI2DateString(rs.GetValue("SaldoDatum"));
                            lst.Items.Add(sLine);
                            rs.MoveNext();
                        }
                        rs = new RecordSet("select * from Umsätze", con);
                        // MoveLast goes to the final row in table order, and that row is shown as
                        // the most recent transaction. With no rows EOF stays true and both lines
                        // are skipped.
                        rs.MoveLast();
                        if (!rs.EOF)
                        {
                            lst.Items.Add(rs.RecordCount.ToString() + " Umsätze");
                            sLine = "Aktuellster Umsatz vom " + MibelixProcs.ConvHBCI2DateString(rs.GetValue("Buchungsdatum")) + " : " + rs.GetValue("Betrag") + " / " + rs.GetValue("VWZ");
                            lst.Items.Add(sLine);
                        }
                    }
                    else
                    {
                        rs.MoveFirst();
                        while (!rs.EOF)
                        {
                            // Outside SQLite, account fields and amounts are stored encrypted and
                            // go through abCrypt.DeCrypt. The booking date is converted without
                            // it.
                            sLine = abCrypt.DeCrypt(rs.GetValue("Kontonummer")) + " / " + abCrypt.DeCrypt(rs.GetValue("Kontoname")) + " / Saldo vom " + MibelixProcs.ConvHBCI2DateString(abCrypt.DeCrypt(rs.GetValue("SaldoDatum")));
                            lst.Items.Add(sLine);
                            rs.MoveNext();
                        }
                        rs = new RecordSet("select * from Umsätze", con);
                        rs.MoveLast();
                        if (!rs.EOF)
                        {
                            lst.Items.Add(rs.RecordCount.ToString() + " Umsätze");
                            sLine = "Aktuellster Umsatz vom " + MibelixProcs.ConvHBCI2DateString(rs.GetValue("Buchungsdatum")) + " : " + abCrypt.DeCrypt(rs.GetValue("Betrag")) + " / " + abCrypt.DeCrypt(rs.GetValue("VWZ1"));
                            lst.Items.Add(sLine);
                        }
                    }

                    // Typ 0 rows are listed as open orders and Typ 1 rows as sent ones.
                    rs = new RecordSet("select count(*) from Aufträge where Typ = 0", con);
                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " offene Aufträge");
                    rs = new RecordSet("select count(*) from Aufträge where Typ = 1", con);
                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " gesendete Aufträge");
                    rs = new RecordSet("select count(*) from Sammelaufträge", con);
                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Sammelaufträge");
                    rs = new RecordSet("select count(*) from Empfänger", con);
                    lst.Items.Add(rs.GetLong("count(*)").ToString() + " Empfänger");
                    con.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ein fehler ist aufgetreten: " + Environment.NewLine + ex.Message, "Backup wiederherstellen: ShowPreviewRestoreSingle");
            }

            return false;
        }

        /// <summary>
        /// Works on a copy. The chosen archive is copied into a freshly emptied Temp folder under
        /// the shared-data path, gDateiname is pointed at the copy, and the copy is unzipped there
        /// and then deleted. The list is rebuilt from Sich_Info.txt, else from Umzug_Info.txt, else
        /// from the extracted folder tree. The progress window and wait cursor are removed on every
        /// exit path.
        /// </summary>
        private bool ShowPreviewRestoreAll()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Global.gProgress = new Mibelix.Banco.Option.MibelixProgress("Wiederherstellen: Vorschau", "Fortschritt");
                // The progress window is kept 200 units narrower than the backup form.
                Global.gProgress.MinWidth = Global.gfrmBackup.Width - 200;
                Global.gProgress.Show();
                //Tempordner anlegen und eventuell leeren
                Global.gsBackupPfad = Global.gsPathCommonData + "Temp\\";
                lst.Items.Add("Die Sicherungsdatei wird zum Temp-Verzeichnis kopiert");
                Global.SetProgress(10, "Die Sicherungsdatei wird zum Temp-Verzeichnis kopiert");
                // Deleting recursively first keeps files from an earlier preview from mixing with
                // this archive's content.
                if (Directory.Exists(Global.gsBackupPfad)) Directory.Delete(Global.gsBackupPfad, true);
                Directory.CreateDirectory(Global.gsBackupPfad);
                // Archiv in das Temp-Verzeichnis kopieren
                if (Global.gModus == Global.eModus.Mod_Umzug_Restore)
                {
                    // Move restores and normal restores copy to different fixed names. Overwrite
                    // is allowed even though the folder was just recreated.
                    File.Copy(Global.gDateiname, Global.gsBackupPfad + "BanCoUmzug.zip", true);
                    Global.gDateiname = Global.gsBackupPfad + "BanCoUmzug.zip";
                }
                else
                {
                    File.Copy(Global.gDateiname, Global.gsBackupPfad + "BanCoSicherung.zip", true);
                    Global.gDateiname = Global.gsBackupPfad + "BanCoSicherung.zip";
                }

                //Archiv extrahieren
                lst.Items.Add("Die Sicherungsdatei wird extrahiert und analysiert");
                Global.SetProgress(20, "Die Sicherungsdatei wird extrahiert und analysiert");
                // If extraction fails, the method leaves a note in the list, closes the progress
                // window, resets the cursor and returns false. The Temp copy is not deleted in
                // that case.
                if (!Zippen.Unzip(Global.gDateiname, Global.gsBackupPfad))
                {
                    lst.Items.Add("konnte die Sicherungsdatei nicht extrahiert");
                    Global.gProgress.Close();
                    Mouse.OverrideCursor = null;
                    return false;
                }
                File.Delete(Global.gDateiname);
                // The progress lines added so far are cleared, so the list holds only the archive
                // description.
                lst.Items.Clear();
                StreamReader sw;
                if (File.Exists(Global.gsBackupPfad + "Sich_Info.txt"))
                    sw = new StreamReader(Global.gsBackupPfad + "Sich_Info.txt");
                else if (File.Exists(Global.gsBackupPfad + "Umzug_Info.txt"))
                    sw = new StreamReader(Global.gsBackupPfad + "Umzug_Info.txt");
                else
                {
                    sw = null;
                    if (!ShowPreviewFromContent(Global.gsBackupPfad))
                    {
                        if (Global.gProgress != null) Global.gProgress.Close();
                        Mouse.OverrideCursor = null;
                        lst.Items.Add("Die Vorschaudatei konnte nicht gefunden werden.");
                        MessageBox.Show("Die Vorschaudatei konnte nicht gefunden werden." + Environment.NewLine + Global.gsBackupPfad, "Backup wiederherstellen: ShowPreviewRestoreAll");
                        return false;
                    }
                }
                if (sw != null)
                {
                    // The file is read once only to get its total character count, then reopened
                    // and read line by line. Progress is the running sum of line lengths over that
                    // total. Newlines count in the total but not in the sum, so a 100-character
                    // file of ten 8-character lines with CRLF ends at 80. An empty file skips the
                    // loop, so the division never sees zero.
                    int maxValue = sw.ReadToEnd().Length;
                    int curentValue = 0;
                    sw.Close();
                    string sLine = "";
                    if (File.Exists(Global.gsBackupPfad + "Sich_Info.txt")) sw = new StreamReader(Global.gsBackupPfad + "Sich_Info.txt");
                    else sw = new StreamReader(Global.gsBackupPfad + "Umzug_Info.txt");
                    while (!sw.EndOfStream)
                    {
                        sLine = sw.ReadLine();
                        lst.Items.Add(sLine);
                        curentValue += sLine.Length;
                        Global.SetProgress(curentValue * 100 / maxValue, "Fortschritt: ");
                    }
                    sw.Close();
                }
                if (Global.gProgress != null) Global.gProgress.Close();

            }
            catch (Exception ex)
            {
                if (Global.gProgress != null) Global.gProgress.Close();
                Mouse.OverrideCursor = null;
                MessageBox.Show("Ein fehler ist aufgetreten: " + Environment.NewLine + ex.Message, "Backup wiederherstellen: ShowPreviewRestoreAll");
                return false;
            }
            Mouse.OverrideCursor = null;
            return true;
        }

        /// <summary>
        /// Gives each top-level folder of the extraction a label. A name containing \Allgemein
        /// means shared settings, \Aktuell means the current Windows user's settings, and any other
        /// name means the data of the user named by the last path part. Each folder's files are
        /// then listed recursively. Read errors end the listing silently.
        /// </summary>
        private bool ShowPreviewFromContent(string sDir)
        {
            bool bUser = true;
            try
            {
                string[] uFolders;
                //Ordnerinhalt anzeigen
                uFolders = Directory.GetDirectories(sDir);
                foreach (string uFolderName in uFolders)
                {
                    if (uFolderName.IndexOf("\\Allgemein") > 0)
                    {
                        lst.Items.Add("Allgemeine Einstellungen");
                    }
                    else if (uFolderName.IndexOf("\\Aktuell") > 0)
                    {
                        lst.Items.Add("Einstellungen des aktuellen Windows Benutzers");
                    }
                    else
                    {
                        int i = uFolderName.LastIndexOf('\\') + 1;
                        lst.Items.Add("Daten des Benutzers '" + uFolderName.Substring(i) + "'");
                    }
                    ShowDirectoryContent(uFolderName);
                }
            }
            catch (Exception)
            { }

            return bUser;
        }

        /// <summary>
        /// Adds every file of sDir as an indented name, then recurses into the subfolders. Nested
        /// files get the same indent, so the tree depth is not shown. A folder that cannot be read
        /// ends the listing for that folder and its subfolders only.
        /// </summary>
        private void ShowDirectoryContent(string sDir)
        {
            try
            {
                string[] uFiles;
                uFiles = Directory.GetFiles(sDir);
                foreach (string uFileName in uFiles)
                {
                    FileInfo fct = new FileInfo(uFileName);
                    lst.Items.Add("  - " + fct.Name);
                }
                string[] uFolders;
                uFolders = Directory.GetDirectories(sDir);
                foreach (string uFolderName in uFolders)
                {
                    ShowDirectoryContent(uFolderName);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Decides by the name alone. The extensions .ab7 and .alfdb7 and the two archive constants
        /// count as version 7, and so does any name containing .alfdb7 anywhere, for example
        /// bank.alfdb7.bak.
        /// </summary>
        private bool IsVersion7()
        {
            string sExtension = Path.GetExtension(Global.gDateiname);
            if (sExtension == ".ab7" || sExtension == BanCoKonstanten.ARCHIV_EXTENSION || sExtension == BanCoKonstanten.ARCHIV_BACKUP_EXTENSION) return true;
            else if (sExtension == ".alfdb7") return true;
            else if (Global.gDateiname.IndexOf(".alfdb7") > -1) return true;
            else return false;
        }

        /// <summary>
        /// Non-zip files pass through unchanged. A zip is extracted into its own folder, and
        /// gDateiname becomes the name without .zip, so C:\B\bank.alfdb7.zip becomes
        /// C:\B\bank.alfdb7. That is the file the caller then opens and IsVersion7 checks.
        /// </summary>
        private bool UnzipFile()
        {
            //zip-File extrahieren
            if (Path.GetExtension(Global.gDateiname) != ".zip") return true;
            else
            {
                string sPath = Path.GetDirectoryName(Global.gDateiname);
                if (!Zippen.Unzip(Global.gDateiname, sPath))
                {
                    MessageBox.Show("Konnte die Sicherungsdatei nicht extrahiert", "Daten wiederherstellen");
                    return false;
                }
                else
                {
                    Global.gDateiname = sPath + "\\" + Path.GetFileNameWithoutExtension(Global.gDateiname);
                    return true;
                }
            }

        }

    }
}
