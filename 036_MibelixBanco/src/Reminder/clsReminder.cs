/*
 * Holds the reminder's settings and orders. Settings come from Remind.ini and orders from
 * Remind.dat, both in a folder read from the registry on the USB edition or from a program setting
 * otherwise. ReadRemindDat turns each semicolon-separated line into a clsAuftragsDaten and places
 * it in the due list or the preview list by comparing its date with today plus the lead days. The
 * RunInTray, Vorlauf and Erneut setters write the new value back to the ini at once.
 * RemoveAuftragAndWrite drops a due entry, rewrites the data file through a temporary file and
 * reads it back, which renumbers the IDs and rebuilds both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Option;
using Microsoft.Win32;

namespace Mibelix.Banco.Reminder
{
    public class clsReminder
    {
        #region Fields

        /// <summary>
        /// Field positions in a Remind.dat line; GetEntry writes fields in this same order, with
        /// "H" at POS_PROG.
        /// </summary>
        private const int POS_PROG = 0;
        private const int POS_DATE = 1;
        private const int POS_USID = 2;
        private const int POS_HTYP = 3;
        private const int POS_AUID = 4;
        private const int POS_UTYP = 5;
        private const int POS_UNAM = 6;


        /// <summary>
        /// Filled on first access by RemindPath and reused after that.
        /// </summary>
        private string mRemindPath = null;
        private bool mRunInTray;
        private int mVorlauf;
        private int mErneut;
        private List<clsAuftragsDaten> mFaellig = new List<clsAuftragsDaten>();
        private List<clsAuftragsDaten> mVorschau = new List<clsAuftragsDaten>();

        #endregion

        #region Constructor

        public clsReminder()
        {
            try
            {
                // Paths are built by plain concatenation, so the folder value must end with a
                // separator. For example, "C:\Rem\" gives "C:\Rem\Remind.log".
                Subs.PathLog = this.RemindPath;
                if (string.IsNullOrEmpty(Subs.PathLog))
                {
                    MessageBox.Show("Pfad für Reminder-Log ungültig:");
                }
                else
                {
                    Subs.PathLog += "Remind.log";
                }
                Subs.StartLog("Reminder gestartet");
                Subs.DoLog("Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                if (IsUsbVersion)
                {
                    Subs.DoLog("IsUSBVersion");
                }
                // The ini must be read before the data file, because ReadRemindDat uses mVorlauf
                // to decide which orders are due.
                this.ReadRemindIni();
                this.ReadRemindDat(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Reminder_Init");
            }
        }



        #endregion

        #region properties

        /// <summary>
        /// Returns the current list object. ReadRemindDat replaces it with a new one, so callers
        /// must fetch it again after each reread.
        /// </summary>
        public List<clsAuftragsDaten> FaelligeAuftraege
        {
            get { return mFaellig; }
        }

        public List<clsAuftragsDaten> Vorschau
        {
            get { return mVorschau; }
        }

        public int Erneut
        {
            get { return mErneut; }
            set 
            { 
                mErneut = value;
                WriteIni("Erneut", value.ToString());
            }
        }
        /// <summary>
        /// Writes the flag as "1" or "0" right away, which is the only form ReadRemindIni reads as
        /// true or false.
        /// </summary>
        public bool RunInTray
        {
            set 
            { 
                mRunInTray = value;
                WriteIni("RunInTray", value);
            }
            get { return mRunInTray; }
        }

        public int Vorlauf
        {
            get { return mVorlauf; }
            set 
            { 
                mVorlauf = value;
                WriteIni("Vorlauf", value.ToString());
            }
        }

        #endregion

        #region private methods

        #region Remind.ini

        private bool ReadRemindIni()
        {
            var iniPath = RemindIni;
            var sect = "Settings";

            Subs.DoLog("ReadRemindIni = " + iniPath);

            //RunInTray
            var tray = clsINIFile.ReadIniValue(iniPath, sect, "RunInTray");
            // Only the exact string "1" means true; a missing or any other value gives false.
            if (tray == "1") mRunInTray = true;
            else mRunInTray = false;

            //Vorlauf
            var vorlauf = clsINIFile.ReadIniValue(iniPath, sect, "Vorlauf");
            Subs.DoLog("ReadRemindIni: Vorlauf = " + vorlauf);
            var vorl = 0;
            // TryParse leaves 0 when the value is missing or not numeric. Values outside 0 to 14
            // are also reset, so "20" becomes 0.
            int.TryParse(vorlauf, out vorl);
            if (vorl < 0 || vorl > 14) vorl = 0;
            mVorlauf = vorl;

            //Erneut
            var erneut = clsINIFile.ReadIniValue(iniPath, sect, "Erneut");
            Subs.DoLog("ReadRemindIni: Erneut = " + erneut);
            var erneu = 0;
            int.TryParse(erneut, out erneu);
            // The same pattern applies here with an allowed range of 0 to 7.
            if (erneu < 0 || erneu > 7) erneu = 0;
            mErneut = erneu;
            return true;

        }

        private void WriteIni(string key, bool value)
        {
            string wert;
            if (value) wert = "1";
            else wert = "0";
            WriteIni(key, wert);
        }

        private void WriteIni(string key, string value)
        {
            var iniPath = RemindIni;
            var sect = "Settings";

            clsINIFile.WriteIniValue(iniPath, sect, key, value);
        }


        #endregion

        #region Read Remind.dat

        /// <summary>
        /// When the file does not exist, this returns false and leaves both lists as they were.
        /// Otherwise it rebuilds both lists from the file and returns true.
        /// </summary>
        public bool ReadRemindDat(bool doLog)
        {
            // IDs count accepted lines from 1 on each read, so an ID identifies an entry only
            // until the next read.
            var id = 0;   
            var datPath = RemindDat;

            if (doLog) Subs.DoLog("ReadRemindDat = " + datPath);
            if (!File.Exists(datPath))
            {
                return false;
            }

            string[] lines = File.ReadAllLines(datPath, Encoding.GetEncoding(1252));

            //fällig = heute + Vorlauf
            var Faell = DateTime.Today.AddDays(mVorlauf);
            if (doLog) Subs.DoLog("ReadRemindDat: Vorlauf = " + mVorlauf.ToString());

            //listen leeren
            var faellicount = mFaellig.Count;
            mFaellig.Clear();
            mVorschau.Clear();
            foreach (var zeile in lines)
            {
                string[] teile = zeile.Split(new char[] { ';' });
                // Lines with fewer fields are skipped without a message; a line without the
                // user name (six fields) is read with an empty one.
                if (teile.Length > 5)
                {
                    int userid = 0;
                    // Each TryParse that fails leaves the field at 0 instead of skipping the line.
                    int.TryParse(teile[POS_USID], out userid);
                    int subtyp = 0;
                    int.TryParse(teile[POS_UTYP], out subtyp);
                    int auftrid = 0;
                    int.TryParse(teile[POS_AUID], out auftrid);

                    var trxDatum = MibelixProcs.ConvHBCI2Date(teile[POS_DATE]);

                    // The ID is incremented only for lines that pass the field-count check, so
                    // skipped lines leave no gaps.
                    id++;
                    clsAuftragsDaten ad = new clsAuftragsDaten() 
                    { 
                        ID = id, 
                        HbciDatum = teile[POS_DATE], 
                        Datum = trxDatum ,
                        Typ = teile[POS_HTYP],
                        SubTyp = subtyp,
                        UserId = userid,
                        Username = teile.Length > POS_UNAM ? teile[POS_UNAM] : "",
                        AuftrID = auftrid

                    };
                    if (trxDatum <= Faell)
                    {
                        if (doLog || faellicount == 0) Subs.DoLog("  Fällig   : " + ad.DatumOut);
                        mFaellig.Add(ad);
                    }
                    else
                    {
                        if (doLog) Subs.DoLog("  Vorschau : " + ad.DatumOut);
                        mVorschau.Add(ad);
                    }
                }
            }

            // Both lists are sorted by the raw date string with default string comparison, and
            // each sort assigns a new list object.
            mFaellig = mFaellig.OrderBy(x => x.HbciDatum).ToList();
            mVorschau = mVorschau.OrderBy(x => x.HbciDatum).ToList();
            return true;
        }

        #endregion


        #region Write Remind.dat

        private string RemindDat { get { return RemindPath + "Remind.dat"; } }

        private string RemindIni { get { return RemindPath + "Remind.ini"; } }

        /// <summary>
        /// The folder is resolved once and cached. Because the check uses IsNullOrEmpty, an empty
        /// result is looked up again on every access.
        /// </summary>
        public string RemindPath
        {
            get
            {
                if (string.IsNullOrEmpty(mRemindPath))
                {
                    if (IsUsbVersion) mRemindPath = USBRemindPath;
                    else mRemindPath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.ReminderPath); ;
                }
                return mRemindPath;
            }
        }

        private bool IsUsbVersion
        {
            get
            {
                // Registry.GetValue returns null when the key is absent and the default "" when
                // the value is absent; in both cases the comparison yields false.
                string val = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\MIBELIX AG\MIBELIX-BanCo7\Path", "Root", "");
                if (val == "USB") return true;
                else return false;
            }
        }

        private string USBRemindPath
        {
            get
            {
                string val = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\MIBELIX AG\MIBELIX-BanCo7\Path", "Remind", "");
                return val;
            }
        }

        /// <summary>
        /// Writes the due entries and then the preview entries to a ".new" file, then swaps it in
        /// with File.Replace, keeping the previous content as ".del". It returns false without
        /// writing when Remind.dat does not exist, and it shows any error and returns false.
        /// </summary>
        public bool WriteRemindDat(bool doLog)
        {
            try
            {
                var datPath = RemindDat;
                if (doLog) Subs.DoLog("WriteRemindDat = " + datPath);

                if (!File.Exists(datPath))
                {
                    return false;
                }

                string neu = datPath + ".new";
                // Deletes a leftover temporary file from an earlier run before writing a new one.
                if (File.Exists(neu)) File.Delete(neu);

                StreamWriter sw = new StreamWriter(neu, false, Encoding.GetEncoding(1252));
                foreach (clsAuftragsDaten ad in mFaellig)
                {
                    sw.WriteLine(GetEntry(ad));
                }

                foreach (clsAuftragsDaten ad in mVorschau)
                {
                    sw.WriteLine(GetEntry(ad));
                }

                sw.Close();

                File.Replace(neu, datPath, datPath + ".del");
                return true;
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Fehler beim Schreiben der neuen Remind-Datei:\n" + Ex.ToString(), "Reminder");
                return false;
            }
        }

        private string GetEntry(clsAuftragsDaten item)
        {
            // Date and type are filled in after creation. The joined result is
            // H;date;user;type;order;subtype;name, the layout ReadRemindDat parses.
            var line = new string[]{"H",   //0
                                   "",    //1 Datum
                                   item.UserId.ToString(),
                                   "",
                                   item.AuftrID.ToString(),
                                   item.SubTyp.ToString(),
                                   item.Username}; 
            line[POS_DATE] = item.HbciDatum;
            line[POS_HTYP] = item.Typ;

            return string.Join(";", line);
        }


        #endregion


        /// <summary>
        /// Only the due list is searched. The write and reread that follow renumber every ID, so
        /// IDs held by callers are stale afterwards.
        /// </summary>
        public void RemoveAuftragAndWrite(int ID)
        {
            mFaellig.RemoveAll(x => x.ID == ID);
            WriteRemindDat(true);
            ReadRemindDat(true);
        }


        #endregion
    }

    public class clsAuftragsDaten
    {
        public int ID { set; get; }
        public int AuftrID { set; get; }
        public string HbciDatum { set; get; }
        public DateTime Datum { set; get; }
        public int UserId { set; get; }
        public string Username { set; get; }
        public string Typ { set; get; }
        public int SubTyp { set; get; }

        /// <summary>
        /// For Typ "B", subtypes 12 to 15 map to names, with 14 and 15 sharing one. Other subtypes
        /// and types fall back to text showing the raw code; for example, Typ "B" with SubTyp 9
        /// gives "Auftragstyp 9".
        /// </summary>
        public string Auftrag
        {
            get
            {
                if (Typ == "B")
                {
                    switch (SubTyp)
                    {
                        case 12: return "Dauerauftrag";
                        case 13: return "Terminüberweisung";
                        case 14:
                        case 15: return "Einzel-Lastschrift";
                        default: return  "Auftragstyp " + SubTyp.ToString();
                    }
                }
                else if (Typ == "S")
                {
                    return "Sammel-Überweisung";
                }
                else
                    return "Typ = " + Typ;
            }
        }

        /// <summary>
        /// Formats the stored HBCI date string for display; the logging in ReadRemindDat also uses
        /// it.
        /// </summary>
        public string DatumOut
        {
            get
            {
                return MibelixProcs.ConvHBCI2DateString(HbciDatum);
            }
        }

    }
}
