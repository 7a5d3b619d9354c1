using System;
using System.IO;
using System.Windows;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// Assistent für Datensicherung, Wiederherstellung und Rechnerumzug. Die Option wählt den Modus
    /// ("backup", "manuell", "restore", "restore_start", "umzug_backup", "umzug_restore",
    /// "backup_auto"); "backup_auto" sichert eine SQL-Server-Datenbank ohne Dialog.
    /// </summary>
    public partial class MibelixBackup : Window
    {
        public Start s = new Start();
        public Benutzer b = new Benutzer();
        public Datei d = new Datei();
        public Paths p = new Paths();
        public Vorschau v = new Vorschau();
        public Fortschritt f = new Fortschritt();

        public MibelixBackup() : this("")
        {
        }

        public MibelixBackup(string sOption) : this(sOption, "")
        {
        }

        /// <summary>
        /// sDBFile: die Datenbank, in die wiederhergestellt wird (Anmeldung, neuer Benutzer);
        /// sonst gilt die Datenbank des aktiven Benutzers.
        /// </summary>
        public MibelixBackup(string sOption, string sDBFile)
        {
            InitializeComponent();
            Global.gfrmBackup = this;
            SetModus(sOption);
            GetPaths();
            GetUser();
            if (sDBFile != "")
                Global.gDBName = sDBFile;
            else if (File.Exists(Global.gDBName))
                Global.gDB = new Connection(Global.gDBName, Connection.DBPasswort);

            if (Global.gModus == Global.eModus.Mod_Backup_Auto)
                BackupAuto();
            else
                Init();
        }

        /// <summary>
        /// 1 nach einer Sicherung oder einer Wiederherstellung einer Datenbank, 2 nach einer
        /// Wiederherstellung aller Benutzer, sonst 0.
        /// </summary>
        public int Result
        {
            get { return Global.gResult; }
        }

        /// <summary>
        /// Seitenfolge nach Modus und Auswahl der Startseite; die Startseite selbst bleibt.
        /// </summary>
        public void SetBackup()
        {
            foreach (string sPage in new string[] { "Benutzer", "Datei", "Pfade", "Vorschau", "Fortschritt" })
                wiz.RemovePage(sPage);

            bool bRestore = Global.gModus == Global.eModus.Mod_Restore || Global.gModus == Global.eModus.Mod_Umzug_Restore
                         || Global.gModus == Global.eModus.Mod_Restore_Start;
            // Ein Umzug umfasst immer alle Daten; seine Wiederherstellung liest die ganze Sicherung.
            if (Global.gModus == Global.eModus.Mod_Umzug_Backup || Global.gModus == Global.eModus.Mod_Umzug_Restore)
                Global.gSaveAllData = true;
            if (Global.gModus == Global.eModus.Mod_Umzug_Restore)
                Global.gSaveAllUsers = true;
            else if (Global.gMultiBenutzer)
                Global.gSaveAllUsers = s.rbSaveAllUsers.IsChecked == true;

            // Für die Sicherung aller Daten gibt es keine Vorschau (ShowPreview liefert dafür nichts).
            bool bVorschau = !(Global.gModus == Global.eModus.Mod_Backup && Global.gSaveAllData);
            string sStart = bRestore ? "" : "_Sichern";

            if (Global.gSaveAllUsers && !bRestore) wiz.AddPage("Benutzer", b);
            wiz.AddPage("Datei", d, bVorschau ? "" : sStart);
            if (Global.gModus == Global.eModus.Mod_Umzug_Restore) wiz.AddPage("Pfade", p);
            if (bVorschau) wiz.AddPage("Vorschau", v, sStart);
            wiz.AddPage("Fortschritt", f);
        }

        /// <summary>
        /// Die wiederhergestellte Datenbank liegt unter einem neuen Namen: der aktive Benutzer
        /// arbeitet ab jetzt mit ihr.
        /// </summary>
        public void ChangePath(string sPath)
        {
            Global.OpenUserDB(Global.gsPathAppData + "Userdat7.udb");
            RecordSet rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", Global.gUserDB);
            if (rs.Find("UserID", Global.gUserID.ToString()))
            {
                rs.SetValue("Pfad", sPath);
                rs.Update();
            }
            rs.Close();
            Global.gUserDB.Close();
        }

        private void SetModus(string sOption)
        {
            switch (sOption)
            {
                case "restore": Global.gModus = Global.eModus.Mod_Restore; break;
                case "manuell": Global.gModus = Global.eModus.Mod_Manuell; break;
                case "umzug_backup": Global.gModus = Global.eModus.Mod_Umzug_Backup; break;
                case "umzug_restore": Global.gModus = Global.eModus.Mod_Umzug_Restore; break;
                case Global.BACKUP_RESTORE_START: Global.gModus = Global.eModus.Mod_Restore_Start; break;
                case "backup_auto": Global.gModus = Global.eModus.Mod_Backup_Auto; break;
                default: Global.gModus = Global.eModus.Mod_Backup; break;
            }
            // Der Zustand eines früheren Aufrufs im selben Prozess gilt nicht mehr.
            Global.gResult = 0;
            Global.gSaveAllData = false;
            Global.gSaveAllUsers = false;
            Global.gDB = null;
            Global.gsPathAppData_Restore = "";
            Global.gsPathCommonData_Restore = "";
            Global.gsPathDB_Restore = "";
        }

        private void GetPaths()
        {
            Global.gsRootPath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathRoot);
            Global.gsPathAppData = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathAppData);
            Global.gsPathCommonData = MibelixOption.GetSetting(MibelixOption.mibelixSettings.kMibelixDBOptPath);
            // Sicherungen liegen dort, wo die letzte gesichert oder wiederhergestellt wurde.
            string sLast = MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetLastBackupDB);
            Global.gsBackupPfad = sLast != "" ? Path.GetDirectoryName(sLast) + "\\" : Global.gsPathAppData;
        }

        /// <summary>
        /// Der aktive Benutzer aus Userdat7.udb (den die Anmeldung markiert), sonst der erste.
        /// </summary>
        private void GetUser()
        {
            Global.gUserID = 0;
            Global.gUserName = "";
            Global.gDBName = "";
            Global.OpenUserDB(Global.gsPathAppData + "Userdat7.udb");
            RecordSet rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", Global.gUserDB);
            rs.MoveFirst();
            while (!rs.EOF)
            {
                if (Global.gUserID == 0 || rs.GetBool("Aktiv"))
                {
                    Global.gUserID = rs.GetLong("UserID");
                    Global.gUserName = rs.GetValue("Name");
                    Global.gDBName = rs.GetValue("Pfad");
                }
                rs.MoveNext();
            }
            Global.gMultiBenutzer = rs.RecordCount > 1;
            rs.Close();
            Global.gUserDB.Close();
        }

        private void Init()
        {
            wiz.BtnCloseClicked += new EventHandler(OnWizardCloseClick);
            wiz.BtnFinishClicked += new EventHandler(OnWizardFinishClick);
            b.FillBenutzerGrid();

            if (Global.gModus == Global.eModus.Mod_Backup || Global.gModus == Global.eModus.Mod_Restore
                || Global.gModus == Global.eModus.Mod_Umzug_Backup)
            {
                s.SetTexts();
                wiz.AddPage("Start", s);
                SetBackup();
            }
            else
            {
                SetBackup();
                // Ohne Startseite beginnt der Assistent mit der Dateiauswahl, die ihr OnLoad füllt.
                wiz.ShowPage(0);
            }
        }

        /// <summary>
        /// Automatische Sicherung einer SQL-Server-Datenbank unter dem Präfix der automatischen
        /// Sicherungen; ältere über die eingestellte Anzahl hinaus werden gelöscht.
        /// </summary>
        private void BackupAuto()
        {
            if (Global.gDB == null || Global.gDB.DBType != eDBType.SQLSERVER) return;
            Global.gDateiname = Global.MSSQLSERVER_AUTO_BACKUP_PREFIX;
            if (Backup.BackupSQLServer(Global.gDBName, Global.MSSQLSERVER_AUTO_BACKUP_PREFIX + MibelixProcs.TodayHbci() + "_" + MibelixProcs.NowHbci()))
            {
                Backup.DeleteOldSQLServerAutoBackups(Global.gDBName);
                Global.gResult = 1;
            }
        }

        private void OnWizardCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnWizardFinishClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            s.Close();
            b.Close();
            d.Close();
            p.Close();
            v.Close();
            f.Close();
            if (Global.gDB != null) Global.gDB.Close();
        }
    }
}
