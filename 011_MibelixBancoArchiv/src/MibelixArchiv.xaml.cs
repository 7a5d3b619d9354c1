using System;
using System.IO;
using System.Windows;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Archiv
{
    /// <summary>
    /// Archiv-Assistent: neues Archiv anlegen, bestehendes ergänzen oder ein Archiv zum Laden
    /// wählen. Er arbeitet auf der Datenbank des aktiven Benutzers.
    /// </summary>
    public partial class MibelixArchiv : Window
    {
        public Start s = new Start();
        public Datei d = new Datei();
        public Passwort pw = new Passwort();
        public Datum dt = new Datum();
        public Vorschau v = new Vorschau();
        public Archives a = new Archives();

        public MibelixArchiv(string sOption)
        {
            InitializeComponent();
            Global.gfrm = this;
            Global.gShowProgress = v.ShowProgress;
            Global.gResult = "";
            Global.gUsePassword = 2;
            OpenDB();
            Global.gsRootPath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathRoot);
            // Archive liegen dort, wo zuletzt archiviert wurde, sonst bei der Datenbank.
            string sPfad = MibelixOption.GetSetting(MibelixOption.mibelixSettings.ARCHIV_BACKUPPATH);
            Global.gsBackupPfad = (sPfad != "" ? sPfad : Path.GetDirectoryName(Global.gDBName)) + "\\";

            wiz.BtnCloseClicked += new EventHandler(OnWizardCloseClick);
            wiz.BtnFinishClicked += new EventHandler(OnWizardCloseClick);
            wiz.AddPage("Start", s);
            s.rbNewArchive.IsChecked = true;
            Global.gModus = Global.eModus.Mod_NewArchive;
            SetArchive();
        }

        /// <summary>
        /// "comp" nach einer Archivierung, beim Laden die gewählte Archivdatei, sonst "".
        /// </summary>
        public string Result
        {
            get { return Global.gResult; }
        }

        /// <summary>
        /// Seitenfolge nach dem auf der Startseite gewählten Modus.
        /// </summary>
        public void SetArchive()
        {
            wiz.RemoveAllButFirstPage();
            if (Global.gModus == Global.eModus.Mod_LoadArchive)
            {
                a.SetFilename();
                wiz.AddPage("Archive", a, "_Laden");
            }
            else
            {
                d.SetFilename();
                wiz.AddPage("Datei", d);
                if (Global.gModus == Global.eModus.Mod_NewArchive) wiz.AddPage("Passwort", pw);
                wiz.AddPage("Datum", dt);
                wiz.AddPage("Vorschau", v, "_Starten");
            }
        }

        /// <summary>
        /// Die Datenbank des aktiven Benutzers aus Userdat7.udb (den die Anmeldung markiert),
        /// sonst die des ersten, und ihre Konten.
        /// </summary>
        private void OpenDB()
        {
            Global.gDBName = "";
            Connection cn = new Connection(MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathAppData) + "Userdat7.udb", Connection.DBPasswort);
            RecordSet rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", cn);
            rs.MoveFirst();
            while (!rs.EOF)
            {
                if (Global.gDBName == "" || rs.GetBool("Aktiv")) Global.gDBName = rs.GetValue("Pfad");
                rs.MoveNext();
            }
            rs.Close();
            cn.Close();
            Global.gDB = new Connection(Global.gDBName, Connection.DBPasswort);
            Global.gKonten = new MibelixKonten();
            Global.gKonten.Fill(Global.gDB);
        }

        private void OnWizardCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            s.Close();
            d.Close();
            pw.Close();
            dt.Close();
            v.Close();
            a.Close();
            if (Global.gDB != null) Global.gDB.Close();
        }
    }
}
