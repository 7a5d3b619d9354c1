using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MibelixMessageBox7
{
    /// <summary>
    /// Einstellungs- und Meldungs-Komponente, die MibelixOption umhüllt (früher COM).
    /// Einstellungen und Flags stehen je Benutzer in seiner Optionen-Datei (INI, Sektionen
    /// [Optionen] und [Flags], Schlüssel = Name des Eintrags), Werte für alle Benutzer in
    /// BanCoAll.ini im Daten-Ordner der allgemeinen Einstellungen. Die beiden Einstellungs-Ordner
    /// kommen aus paths.ini bzw. USB.ini (von MibelixOption.SetSettingPaths geschrieben), sonst aus
    /// den Standard-Ordnern. Alle Instanzen eines Prozesses teilen aktive Optionen-Datei, Ordner und
    /// Rechte wie die Modul-Variablen der Komponente; Werte werden bei jedem Aufruf aus der Datei
    /// gelesen.
    /// </summary>
    public class clsMibelixMsgBox
    {
        private const string BANCO7 = "MIBELIXBanCo7";
        private const string INI_PATHS = "paths.ini";
        private const string INI_USB = "USB.ini";
        private const string INI_ALL = "BanCoAll.ini";
        private const string INI_USER = "BanCoUser.aop7";
        private const string SEC_OPTIONEN = "Optionen";
        private const string SEC_FLAGS = "Flags";
        private const string RIGHTS = "Mibelix-BanCo-Rights:";

        private static string mAllUser;
        private static string mCurUser;
        private static string mIniDatei;
        // Rechte-Stufe des angemeldeten Benutzers; -1, solange keine Rechte übergeben wurden
        private static int mRechte = -1;
        private static readonly Dictionary<string, int> mKontoRechte = new Dictionary<string, int>();
        private static readonly Dictionary<int, string> mKonten = new Dictionary<int, string>();

        /// <summary>
        /// Werte für alle Benutzer in BanCoAll.ini: Sektion, Schlüssel, Vorgabe.
        /// </summary>
        private static readonly Dictionary<mibelixEnSettings, string[]> mAllgemein = new Dictionary<mibelixEnSettings, string[]>
        {
            { mibelixEnSettings.mibelixSetBanCoName, new[] { "Programm", "Name", "MIBELIX-BanCo" } },
            { mibelixEnSettings.mibelixSetBanCoKurzName, new[] { "Programm", "KurzName", "BanCo" } },
            { mibelixEnSettings.mibelixSetVersion, new[] { "Update", "Version", "" } },
            { mibelixEnSettings.mibelixSetVersionBeta, new[] { "Update", "BetaVer", "" } },
            { mibelixEnSettings.mibelixSetVersionReal, new[] { "Update", "RealVer", "" } },
            { mibelixEnSettings.mibelixSetUpdateDate, new[] { "Update", "Date", "" } },
        };

        /// <summary>
        /// Vorgaben der Benutzer-Einstellungen, solange keine gespeichert ist (Farben als &amp;H00BBGGRR).
        /// </summary>
        private static readonly Dictionary<mibelixEnSettings, string> mVorgaben = new Dictionary<mibelixEnSettings, string>
        {
            { mibelixEnSettings.mibelixSetStartMonate, "12" },
            { mibelixEnSettings.mibelixSetAktivKontoID, "0" },
            { mibelixEnSettings.mibelixSetBackColor, "&H00FFFFFF" },
            { mibelixEnSettings.mibelixSetBackColorGrafik, "&H00FFFFFF" },
            { mibelixEnSettings.mibelixSetGridColorBack1, "&H00FFFFFF" },
            { mibelixEnSettings.mibelixSetGridColorBack2, "&H00F5F5F5" },
            { mibelixEnSettings.mibelixSetGridColorSelBack1, "&H00D77800" },
            { mibelixEnSettings.mibelixSetGridColorSelText, "&H00FFFFFF" },
        };

        public clsMibelixMsgBox()
        {
            if (mAllUser == null) LeseGrundPfade();
        }

        #region Pfade

        private static string StandardPfad(Environment.SpecialFolder folder)
        {
            return MitTrenner(Environment.GetFolderPath(folder)) + BANCO7 + @"\";
        }

        private static string MitTrenner(string path)
        {
            if (path.EndsWith(@"\") || path.EndsWith("/")) return path;
            return path + @"\";
        }

        /// <summary>
        /// Liest die Ordner aus paths.ini (bzw. USB.ini). Ist dort ein Umzug vorgemerkt
        /// (SetSettingPathsWithMove), werden die Dateien jetzt in die neuen Ordner kopiert und die
        /// neuen Pfade gelten. Ohne CurUser gilt der allgemeine Ordner auch für den Benutzer.
        /// </summary>
        private static void LeseGrundPfade()
        {
            string allUser = StandardPfad(Environment.SpecialFolder.CommonApplicationData);
            string curUser = StandardPfad(Environment.SpecialFolder.ApplicationData);
            string ini = allUser + INI_PATHS;
            if (!File.Exists(ini)) ini = allUser + INI_USB;

            string all = IniFile.ReadIniValue(ini, "Paths", "AllUser");
            string cur = IniFile.ReadIniValue(ini, "Paths", "CurUser");
            if (IniFile.ReadIniValue(ini, "Change", "DoChange") == "1")
            {
                string newAll = IniFile.ReadIniValue(ini, "Change", "NewAllUser");
                string newCur = IniFile.ReadIniValue(ini, "Change", "NewCurUser");
                Kopiere(all == "" ? allUser : all, newAll);
                Kopiere(cur == "" ? curUser : cur, newCur);
                IniFile.WriteIniValue(ini, "Paths", "AllUser", newAll);
                IniFile.WriteIniValue(ini, "Paths", "CurUser", newCur);
                IniFile.WriteIniValue(ini, "Change", "DoChange", "0");
                all = newAll;
                cur = newCur;
            }
            if (all != "")
            {
                mAllUser = MitTrenner(all);
                mCurUser = cur == "" ? mAllUser : MitTrenner(cur);
            }
            else
            {
                mAllUser = allUser;
                mCurUser = curUser;
            }
        }

        private static void Kopiere(string von, string nach)
        {
            if (string.IsNullOrWhiteSpace(nach) || !Directory.Exists(von)) return;
            if (Path.GetFullPath(MitTrenner(von)) == Path.GetFullPath(MitTrenner(nach))) return;
            Directory.CreateDirectory(nach);
            foreach (string file in Directory.GetFiles(von))
            {
                string ziel = MitTrenner(nach) + Path.GetFileName(file);
                if (!File.Exists(ziel)) File.Copy(file, ziel);
            }
        }

        /// <summary>
        /// Optionen-Datei des aktiven Benutzers: die per mibelixSetIniDatei gesetzte, sonst
        /// BanCoUser.aop7 im Benutzer-Ordner.
        /// </summary>
        private static string OptionenDatei
        {
            get { return string.IsNullOrEmpty(mIniDatei) ? mCurUser + INI_USER : mIniDatei; }
        }

        private static string AllgemeineDatei
        {
            get { return mAllUser + @"Daten\" + INI_ALL; }
        }

        private static string KurzName
        {
            get { return IniFile.ReadIniValue(AllgemeineDatei, "Programm", "KurzName", "BanCo"); }
        }

        #endregion

        #region Einstellungen und Flags

        public string MibelixBanCoGetSetting(ref mibelixEnSettings setting)
        {
            switch (setting)
            {
                case mibelixEnSettings.mibelixSetPathAllUser: return mAllUser;
                case mibelixEnSettings.mibelixSetPathAppData: return mCurUser;
                case mibelixEnSettings.mibelixSetIniDatei: return OptionenDatei;
            }
            string[] allg;
            if (mAllgemein.TryGetValue(setting, out allg))
                return IniFile.ReadIniValue(AllgemeineDatei, allg[0], allg[1], allg[2]);

            string value = IniFile.ReadIniValue(OptionenDatei, SEC_OPTIONEN, setting.ToString());
            if (value != "") return value;
            switch (setting)
            {
                case mibelixEnSettings.mibelixSetPathRoot: return MitTrenner(AppDomain.CurrentDomain.BaseDirectory);
                case mibelixEnSettings.mibelixSetPathFixData: return mAllUser + @"Daten\";
                case mibelixEnSettings.mibelixSetPathUserData: return StandardPfad(Environment.SpecialFolder.MyDocuments);
                case mibelixEnSettings.mibelixSetImgDlgBackg: return MitTrenner(AppDomain.CurrentDomain.BaseDirectory) + "Hintergrund.png";
            }
            return mVorgaben.TryGetValue(setting, out value) ? value : "";
        }

        /// <summary>
        /// Die beiden Einstellungs-Ordner und die Optionen-Datei gelten ab jetzt für den Prozess
        /// (die Ordner dauerhaft setzt MibelixOption.SetSettingPaths); alles andere wird gespeichert.
        /// </summary>
        public void MibelixBanCoSetSetting(ref mibelixEnSettings setting, ref string newValue)
        {
            switch (setting)
            {
                case mibelixEnSettings.mibelixSetPathAllUser: mAllUser = MitTrenner(newValue); return;
                case mibelixEnSettings.mibelixSetPathAppData: mCurUser = MitTrenner(newValue); return;
                case mibelixEnSettings.mibelixSetIniDatei: mIniDatei = newValue; return;
            }
            string[] allg;
            if (mAllgemein.TryGetValue(setting, out allg))
                IniFile.WriteIniValue(AllgemeineDatei, allg[0], allg[1], newValue);
            else
                IniFile.WriteIniValue(OptionenDatei, SEC_OPTIONEN, setting.ToString(), newValue);
        }

        public bool get_MibelixBanCoSetFlag(ref mibelixEnFlags flag)
        {
            string value = IniFile.ReadIniValue(OptionenDatei, SEC_FLAGS, flag.ToString());
            return value == "1" || value == "-1";
        }

        public void set_MibelixBanCoSetFlag(ref mibelixEnFlags flag, ref bool newValue)
        {
            IniFile.WriteIniValue(OptionenDatei, SEC_FLAGS, flag.ToString(), newValue ? "1" : "0");
        }

        /// <summary>
        /// AllUser liest BanCoAll.ini, sonst die Optionen-Datei des Benutzers; fehlt der Eintrag: "".
        /// </summary>
        public string MibelixBanCoReadIni(ref string Section, ref string Key, ref bool AllUser)
        {
            return IniFile.ReadIniValue(AllUser ? AllgemeineDatei : OptionenDatei, Section, Key);
        }

        public bool MibelixBanCoWriteIni(ref string Section, ref string Key, ref string Value, ref bool AllUser)
        {
            return IniFile.WriteIniValue(AllUser ? AllgemeineDatei : OptionenDatei, Section, Key, Value);
        }

        #endregion

        #region Rechte und Freigaben

        /// <summary>
        /// Übernimmt die gespeicherten Rechte des angemeldeten Benutzers:
        /// "Mibelix-BanCo-Rights:Stufe@Name", dahinter je Konto durch Tab getrennt
        /// "BLZ/Konto/Unterkonto=Stufe". Anderer Text: keine Rechte.
        /// </summary>
        public bool MibelixBanCoParseRights(string rights)
        {
            mRechte = -1;
            mKontoRechte.Clear();
            if (rights == null || !rights.StartsWith(RIGHTS)) return false;
            string[] teile = rights.Substring(RIGHTS.Length).Split('\t');
            string stufe = teile[0].Split('@')[0];
            int i;
            if (!int.TryParse(stufe, out i)) return false;
            mRechte = i;
            for (int n = 1; n < teile.Length; n++)
            {
                int p = teile[n].LastIndexOf('=');
                if (p > 0 && int.TryParse(teile[n].Substring(p + 1), out i))
                    mKontoRechte[teile[n].Substring(0, p)] = i;
            }
            return true;
        }

        /// <summary>
        /// Ordnet die KontoID dem Konto zu, unter dem die Konto-Rechte stehen.
        /// </summary>
        public bool MibelixBanCoRightsSetKontoID(int KontoID, ref string BLZ, ref string Konto, ref string UnterKonto)
        {
            mKonten[KontoID] = BLZ + "/" + Konto + "/" + UnterKonto;
            return true;
        }

        /// <summary>
        /// Ein Recht ist da, wenn die Stufe des Benutzers (für ein Konto mit eigenen Rechten dessen
        /// Stufe) mindestens die des Rechts ist.
        /// </summary>
        public bool MibelixBanCoHasRight(mibelixEnRights right, int KontoID, bool bShow)
        {
            int stufe = mRechte;
            string konto;
            int kontoStufe;
            if (mKonten.TryGetValue(KontoID, out konto) && mKontoRechte.TryGetValue(konto, out kontoStufe))
                stufe = kontoStufe;
            bool ok = right == mibelixEnRights.mibelixRigNone || stufe >= (int)right;
            if (!ok && bShow)
                MessageBox.Show("Für diese Funktion fehlt Ihnen die Berechtigung.", KurzName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return ok;
        }

        /// <summary>
        /// Lizenzpflichtige Funktionen gibt nur die gespeicherte Lizenz frei. Sie steht verschlüsselt
        /// in BanCo7.dat, die diese Komponente nicht liest; ohne gelesene Lizenz bleiben alle
        /// lizenzpflichtigen Funktionen gesperrt. Die Online-Funktionen sind immer erlaubt.
        /// </summary>
        public bool MibelixBanCoIsAllowed(mibelixEnFunctions func, bool bShow)
        {
            bool ok = func == mibelixEnFunctions.mibelixFunOnline;
            if (!ok && bShow)
                MessageBox.Show("Diese Funktion ist in Ihrer Version nicht freigeschaltet.", KurzName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return ok;
        }

        #endregion
    }
}
