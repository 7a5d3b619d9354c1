/*
 * Shared static state and helpers for the backup wizard: the current mode, database connections,
 * path and file-name settings, password state and user-database access. Pages read and write these
 * fields directly, so values such as gsRootPath, gDB and gbIsSQLite must be set before the helpers
 * that use them run. GetPassword reads the stored password from gDB into gPassword. CheckPassword
 * checks a stored value or prompts for it, OpenUserDB swaps gUserDB for a fresh connection, and
 * GetDateTimeFromName turns backup names built from the MSSQLSERVER prefixes into timestamps.
 */
using Mibelix.Banco.Db;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace Mibelix.Banco.Backup
{
    //**********************************************************************************************
    public static class Global
    {
        /// <summary>
        /// The values are explicit and leave gaps, since no member has 6 or 7, so code should
        /// compare by member rather than assume a continuous range.
        /// </summary>
        public enum eModus
        {
            Mod_None = 0, Mod_Restore = 1, Mod_Manuell = 2, Mod_Backup = 3, Mod_Umzug_Backup = 4, Mod_Umzug_Restore = 5, Mod_Restore_Start = 8,
            Mod_Backup_Auto = 9, Mod_Backup_Decrypt = 10, Mod_Restore_Decrypt = 11
        };
        public static eModus gModus;
        public static Connection gDB;
        public static Connection gDBSQLServer;
        /// <summary>
        /// The wizard window and the progress window are held as object, so that Global loads
        /// where WPF is missing (Mono runs the compression and the user register without it).
        /// </summary>
        private static object mfrmBackup, mProgress;
        /// <summary>
        /// The stored object is cast back on each read, so the WPF type is only touched when this
        /// property is actually used.
        /// </summary>
        public static MibelixBackup gfrmBackup { get { return (MibelixBackup)mfrmBackup; } set { mfrmBackup = value; } }
        public static bool gbCloseBanCo;
        public static bool gRestoreOne = false;
        public static bool gRestoreAll;
        public static string gDBName = "";
        public static string gUserName = "";
        public static int gUserID = 0;
        /// <summary>
        /// Backup names start with one of these prefixes, followed by underscore-separated date and
        /// optional time parts, and GetDateTimeFromName splits on exactly that layout.
        /// </summary>
        public const string BACKUP_RESTORE_START = "restore_start";
        public const string MSSQLSERVER_AUTO_BACKUP_PREFIX = "BANCO_BACKUP_AUTO_";
        public const string MSSQLSERVER_MAN_BACKUP_PREFIX = "BANCO_BACKUP_MANUELL_";
        public const string MSSQLSERVER_DECRYPT_BACKUP_PREFIX = "BANCO_BACKUP_DECRYPT_";
        public static string gsBackupPfad = "";
        public static string gsPathAppData = "";
        public static string gsPathCommonData = "";
        public static string gsLocalBackup = "";
        public static string gsDatSichPfad = "";
        public static string gsRootPath = "";
        public static string gsPathAppData_Restore = "";
        public static string gsPathCommonData_Restore = "";
        public static string gsPathDB_Restore = "";
        public static string gDateiname = "";
        public static string gBaseDateiname = "";
        public static string gDefaultExtension = "";
        public static string gFilter = "";
        public static string gPassword = "";
        public static bool gSaveAllData = false;
        public static bool gSaveAllUsers = false;
        public static bool gbIsSQLite;
        public static string gsInfo = "";
        public static int gResult = 0;
        public static bool gOption1 = false;
        public static bool gOption2 = false;
        public static bool gMultiBenutzer = false;
        /// <summary>
        /// OpenUserDB sets this, and callers such as FillBenutzerGrid close it without clearing it,
        /// so a non-null value does not mean the connection is open.
        /// </summary>
        public static Connection gUserDB = null;
        public static bool gbNeueUserDatDB = true;
        /// <summary>
        /// Cast on each read like gfrmBackup, so it is null until a progress window has been
        /// assigned.
        /// </summary>
        public static Option.MibelixProgress gProgress { get { return (Option.MibelixProgress)mProgress; } set { mProgress = value; } }

        //------------------------------------------------------------------------------------------
        public static void SetProgress(double dPcnt, string sText = "Fortschritt: ")
        {
            // This needs gProgress to be assigned, otherwise the null cast makes this line throw
            // NullReferenceException.
            gProgress.Progress = dPcnt;
            gProgress.Text = sText;
        }

        //------------------------------------------------------------------------------------------
        public static void OpenUserDB(string sFile)
        {
            // Any previous connection is closed first, so only one user-database connection is
            // held at a time.
            if (gUserDB != null) gUserDB.Close();
            if (!File.Exists(sFile))
            {
                // A missing database is created from the UserDat7.new template in gsRootPath. The
                // path is joined by plain concatenation, so gsRootPath must end with a separator,
                // and File.Copy throws if the template is absent.
                File.Copy(Global.gsRootPath + "UserDat7.new", sFile);
            }
            gUserDB = new Connection(sFile, Connection.DBPasswort);
        }

        //------------------------------------------------------------------------------------------
        public static void GetPassword()
        {
            // Only the first row of Optionen is looked at.
            RecordSet rs = new RecordSet("select * from Optionen", gDB);
            rs.MoveFirst();

            if (gDB.DBType == eDBType.MSSQLite)
            {
                if (!rs.EOF)
                {
                    // For SQLite only a flag is kept: a stored value longer than 36 characters
                    // gives "Ja", and a shorter value or a missing row leaves gPassword empty.
                    if (rs.GetValue("passwort").Length > 36) gPassword = "Ja";
                    else gPassword = "";
                }
                else gPassword = "";
            }
            else
            {
                // Other database types copy the stored value itself, or an empty string when there
                // is no row.
                if (!rs.EOF) gPassword = rs.GetValue("passwort");
                else gPassword = "";
            }
        }



        //------------------------------------------------------------------------------------------
        public static bool CheckPassword(string sPass)
        {
            // The working directory is changed for the whole process and stays changed after this
            // method returns.
            Directory.SetCurrentDirectory(gsRootPath);

            // An empty stored password means no protection, so the name is accepted without a
            // prompt.
            if (sPass == "") return true;
            string sPass1 = "";

            if (!gbIsSQLite)
            {
                // Outside SQLite the stored value is decrypted first, and if abCrypt reports no
                // password for it, the key is taken from it and the check passes without asking.
                if (!abCrypt.PwdExists(abCrypt.DeCrypt(sPass, true)))
                {
                    abCrypt.ExtractAndSetKey(abCrypt.DeCrypt(sPass, true));
                    return true;
                }
            }

            // The user is asked until the entry matches, and an empty entry or a cancel returns
            // false. Outside SQLite, abCrypt.CheckPwdAndSetKey decides the match and also sets the
            // key, and a wrong entry simply asks again. For SQLite the entry must equal sPass
            // exactly, and a mismatch shows a message first.
            while (sPass != sPass1 && sPass != "")
            {
                sPass1 = Option.MibelixOption.InputBox("Passwort", "Bitte geben Sie jetzt das Passwort für diese Datensicherung ein.", true);
                if (sPass1 == "") return false;

                if (!gbIsSQLite)
                {
                    if (abCrypt.CheckPwdAndSetKey(abCrypt.DeCrypt(sPass, true), sPass1)) return true;
                }
                else
                {
                    if (sPass != sPass1) MessageBox.Show("Das eingegebene Passwort ist nicht korrekt", "Passwort");
                }
            }

            // The loop only ends here once the entry equals sPass, so this comparison is then
            // true.
            return sPass == sPass1;
        }

        //------------------------------------------------------------------------------------------
        public static bool CloseHomebanking()
        {
            // With gbCloseBanCo false nothing is ended and the caller may proceed.
            if (!gbCloseBanCo) return true;

            try
            {
                // Every process with this name is killed and awaited in turn. Any exception, such
                // as missing rights, returns false, possibly after some processes have already
                // been ended.
                Process[] p = Process.GetProcessesByName("MIBELIXBanCo7");
                foreach (Process pr in p)
                {
                    pr.Kill();
                    pr.WaitForExit();
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        //------------------------------------------------------------------------------------------
        public static bool IsNameOK(string sName)
        {
            // Letters and digits, Unicode-aware through char.IsLetterOrDigit, plus the five listed
            // symbols are allowed. For example "abc_2" passes but "abc 2" or "abc.2" fails, and an
            // empty name passes.
            for (int i=0; i<sName.Length; i++)
            {
                switch(sName[i])
                {
                    case '#':
                    case '$':
                    case '&':
                    case '@':
                    case '_':
                        break;
                    default:
                        if (!char.IsLetterOrDigit(sName[i])) return false;
                        break;
                }
            }
            return true;
        }
        //------------------------------------------------------------------------------------------
        public static DateTime GetDateTimeFromName(string sName)
        {
            //........................................................................................
            // "BANCO_BACKUP_AUTO_d" splits into 4 parts and gives the date only.
            // "BANCO_BACKUP_AUTO_d_t" gives 5 parts, date plus time. Any other count keeps
            // DateTime.Now, and a failed TryParse returns DateTime.MinValue.
            string[] sParts = sName.Split('_');
            DateTime dt = DateTime.Now;
            //........................................................................................
            if (sParts.Length == 5)
            {
                // Five parts: the date from part 3 and the short time from part 4 are joined as
                // text and parsed in the current culture.
                DateTime.TryParse(Procs.MibelixProcs.ConvHBCI2DateString(sParts[3]) + " " + Procs.MibelixProcs.ConvHBCI2Time(sParts[4]).ToShortTimeString(), out dt);
            }
            //........................................................................................
            else if (sParts.Length == 4)
            {
                // Four parts give a date only, so the result has a midnight time.
                DateTime.TryParse(Procs.MibelixProcs.ConvHBCI2DateString(sParts[3]), out dt);
            }
            //........................................................................................
            return dt;
        }
    }

    //**********************************************************************************************
    //************ Benutzer

    public class clsBenutzer
    {
        /// <summary>
        /// One UserDaten row as shown in the Benutzer grid, filled from the UserID, Name, Pfad and
        /// INIDatei columns.
        /// </summary>
        public int ID { get; set; }
        public string Benutzer { get; set; }
        public string Path { get; set; }
        public string INIFile { get; set; }
    }

    //**********************************************************************************************
}
