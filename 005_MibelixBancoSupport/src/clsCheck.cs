/*
 * Builds a plain-text diagnostic report about the local installation in memory and exposes it
 * through CheckText, along with a report path in CheckFile. The constructor that takes a flag
 * shows a progress window and resolves the application paths. It then runs either the full
 * sequence in DoCheck or, when path resolution fails, the shorter DoPartialCheck. Most section
 * methods append lines through WriteText to the shared sCheckText string and catch their own
 * exceptions, writing the message into the report so later sections still run. WriteDatenbankInfo
 * must run before CheckVirtualStore, CheckDBPathFiles and CheckOptionen, because it fills mDBPath
 * and lOptFiles, which those methods read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Xml;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Microsoft.Win32;

namespace Mibelix.Banco.Support
{
    /// <summary>
    /// Holds the report state for one run. The flagged constructor performs the whole check, and
    /// mDBPath and lOptFiles are only ever filled, never cleared.
    /// </summary>
    public class clsCheck
    {
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder RetVal, int Size, string FilePath);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern bool GetProductInfo(long dwOSMajorVersion, long dwOSMinorVersion, long dwSpMajorVersion, long dwSpMinorVersion, long pdwReturnedProductType);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool GetVolumeInformation(string Volume, StringBuilder VolumeName, UInt32 VolumeNameSize, out UInt32 SerialNumber, out UInt32 SerialNumberLength, out UInt32 flags, StringBuilder fs, UInt32 fs_size);
        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [System.Runtime.InteropServices.Out] StringBuilder lpszPath, Int32 nFolder, bool fCreate);

        /// <summary>
        /// Upper bound, in bytes, on how much of a large log AddLog copies. When bLastBytes is set,
        /// only the final 500000 bytes are read; for example, a 1,200,000-byte log is read from
        /// offset 700,000.
        /// </summary>
        const long Show_Log_Bytes = 500000;

        /// <summary>
        /// Report accumulator: WriteText appends each line plus a newline, and CheckText returns
        /// the whole string.
        /// </summary>
        private string sCheckText = "";
        /// <summary>
        /// Report target path. It is set to a folder under LocalApplicationData when path
        /// resolution fails, otherwise to the current-user folder; CHECK_FILE is appended in both
        /// cases.
        /// </summary>
        private string sCheckFile = "";
        /// <summary>
        /// Starts with a backslash so it can be appended directly to a directory path that has no
        /// trailing separator.
        /// </summary>
        private string CHECK_FILE = @"\MibelixCheck.txt";
        /// <summary>
        /// Appended directly to the session path read in WriteDatenbankInfo, so that setting must
        /// already end with a separator.
        /// </summary>
        private string USERDB7 = "UserDat7.udb";
        /// <summary>
        /// Password handed to the Connection that OpenUserDB creates.
        /// </summary>
        private string DB_PWD_OLD = Connection.DBPasswort;
        /// <summary>
        /// These values are read only in the flagged constructor after GetPaths succeeds, so the
        /// partial report's header shows an empty version and skips the beta line.
        /// </summary>
        private string msVersion = "", msVersionBeta = "", msSkinPath = "";
        /// <summary>
        /// Folder of the first user database that WriteDatenbankInfo reads. It stays empty if no
        /// user row was read, and CheckVirtualStore and CheckDBPathFiles then work from an empty
        /// path.
        /// </summary>
        private string mDBPath = "";
        /// <summary>
        /// Set from the constructor argument; when false, DoCheck leaves out the rule update log.
        /// </summary>
        private bool bRegeln = true;
        /// <summary>
        /// When true, AddLog seeks to mLength minus Show_Log_Bytes before reading. Only
        /// AddChipcardLog sets it, and it clears it again before returning so other logs are read
        /// whole.
        /// </summary>
        private bool bLastBytes = false;
        /// <summary>
        /// Length of the log that AddChipcardLog is about to pass to AddLog; used for the seek
        /// offset.
        /// </summary>
        private long mLength = 0;
        /// <summary>
        /// INI paths collected per user in WriteDatenbankInfo and read back in CheckOptionen.
        /// Duplicates are kept, so an INI shared by two users is appended twice.
        /// </summary>
        private IList<string> lOptFiles = new List<string>();
        /// <summary>
        /// Progress window, created only by the flagged constructor. It stays null after the
        /// parameterless constructor, so the check methods that update it cannot run on such an
        /// instance.
        /// </summary>
        private CheckProgress prg;

        /// <summary>
        /// Creates an instance that runs no check, so CheckText stays empty.
        /// </summary>
        public clsCheck()
        {
            sCheckText = "";
        }
        /// <summary>
        /// Runs the whole check inside the constructor: shows the progress window, resolves paths,
        /// reads the skin path and version values, then calls DoCheck and closes the window. When
        /// GetPaths fails, it has already produced the partial report and closed the window, so the
        /// constructor returns early with that report in CheckText.
        /// </summary>
        public clsCheck(bool bReg)
        {
            // kein Logging: nur Infofenster mit Status

            sCheckText = "";
            prg = new CheckProgress("MibelixCheck", "Protokoll erstellen");
            prg.MinWidth = 400;
            prg.Show();
            if (!this.GetPaths())
                return;
            this.msSkinPath = clsPaths.ReadRegistry("Path", "Skin", "");
            this.msVersion = clsPaths.ReadIniValue(clsPaths.msHbPath + @"\Daten\BanCoAll.ini", "Update", "Version", "");
            this.msVersionBeta = clsPaths.ReadIniValue(clsPaths.msHbPath + @"\Daten\BanCoAll.ini", "Update", "BetaVer", "keine");
            // Stored before DoCheck runs, because DoCheck decides on the rule update log from it.
            this.bRegeln = bReg;

            this.DoCheck();
            prg.Close();
        }

        /// <summary>
        /// Returns the complete report text; empty until a check has run.
        /// </summary>
        public string CheckText
        {
            get { return this.sCheckText; }
        }
        /// <summary>
        /// Path of the report file chosen during the run; no method in this class writes to it.
        /// </summary>
        public string CheckFile
        {
            get { return this.sCheckFile; }
        }

        /// <summary>
        /// Delegates path resolution to clsPaths and returns true only when that succeeds. On
        /// failure it picks a fallback report folder under LocalApplicationData, creating it if
        /// missing. It then runs the partial check with clsPaths.msException as the opening text
        /// and closes the progress window, so callers must not use prg afterwards.
        /// </summary>
        private bool GetPaths()
        {
            if (!clsPaths.GetPaths())
            {
                string sErr = "gsHbRootPfad: " + clsPaths.msRootPath + Environment.NewLine;
                sErr += "gsHbPfad:" + clsPaths.msHbPath + Environment.NewLine ;
                sErr += "gsCommonWriteDirAllUsers: " + clsPaths.msPathAllUsers + Environment.NewLine;
                sErr += "gsCommonWriteDir: " + clsPaths.msPathCurUser + Environment.NewLine;
                sErr += "Checkdatei: " + Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\MibelixBanCo7";

                this.sCheckFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\MibelixBanCo7";
                if (!Directory.Exists(this.sCheckFile))
                    Directory.CreateDirectory(this.sCheckFile);
                this.sCheckFile += CHECK_FILE;
                this.DoPartialCheck(clsPaths.msException);
                prg.Close();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Shorter report for when paths could not be resolved. It writes the error text first,
        /// then the header, computer, runtime, database, installation and system file sections,
        /// then the path and reminder files. Progress moves in five steps of 20, from 20 before
        /// WriteComputerInfo to 100 before CheckSystemFiles. An exception escaping a section is
        /// shown in a message box instead of being written to the report.
        /// </summary>
        private void DoPartialCheck(string sError)
        {
            try
            {
                int i = 1;

                this.Log("Start Partial Check");
                this.WriteText("Partial Check:\r\n\r\n" + sError + Environment.NewLine);

                this.WriteHeader();
                prg.Progress = (double)i++ * 20;
                this.WriteComputerInfo();
                prg.Progress = (double)i++ * 20;
                this.WriteDotNetInfo();
                prg.Progress = (double)i++ * 20;
                this.WriteDatenbankInfo();
                prg.Progress = (double)i++ * 20;
                this.CheckBanCoFiles();
                prg.Progress = (double)i++ * 20;
                this.CheckSystemFiles();

                // If one of these folder paths is empty, the trailing-separator check in AddLog
                // throws and its catch writes the failure lines instead of the file.
                this.AddLog(@"Paths.ini", clsPaths.msHbPath, 0);
                this.AddLog(@"Paths.ini", clsPaths.msPathAllUsersStandard, 0);
                this.AddLog(@"Remind.dat", clsPaths.msPathCurUser, 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ein Fehler ist aufgetretn: " + Environment.NewLine + ex.Message, "DoPartialCheck");
            }
        }
        /// <summary>
        /// Full report in a fixed section order, with the report file placed in the current-user
        /// folder. Progress rises by 5 at each of 20 updates, ending at exactly 100 after the last
        /// log. WriteDatenbankInfo comes before the VirtualStore, database folder and options
        /// sections because those read what it collected.
        /// </summary>
        private void DoCheck()
        {
            try
            {
                int i = 1;

                // TrimEnd removes trailing backslashes so that CHECK_FILE, which starts with one,
                // leaves exactly one separator. For example, "D:\Data\" and "D:\Data" both give
                // "D:\Data" followed by CHECK_FILE.
                this.sCheckFile = clsPaths.msPathCurUser.TrimEnd('\\') + CHECK_FILE;
                prg.Progress = (double)i++ * 5;
                this.Log("Start Check");

                this.WriteHeader();
                prg.Progress = (double)i++ * 5;
                this.WriteComputerInfo();
                prg.Progress = (double)i++ * 5;
                this.WriteDotNetInfo();
                this.WriteRegionInfo();
                prg.Progress = (double)i++ * 5;
                this.WriteDatenbankInfo();

                prg.Progress = (double)i++ * 5;
                this.AddLog("BanCo.log", clsPaths.msPathCurUser, 0);
                prg.Progress = (double)i++ * 5;
                this.CheckBanCoFiles();
                prg.Progress = (double)i++ * 5;
                this.CheckSystemFiles();
                this.CheckVirtualStore();
                prg.Progress = (double)i++ * 5;
                this.CheckDBPathFiles();
                this.CheckCurrentUserFiles();
                prg.Progress = (double)i++ * 5;
                this.CheckAllUserFiles();
                prg.Progress = (double)i++ * 5;
                this.CheckOptionen();
                this.AddLog("USBStart.log", clsPaths.msHbPath, 1);
                prg.Progress = (double)i++ * 5;
                this.AddLog("USB.ini", clsPaths.msHbPath, 0);
                this.AddLog("MibelixLogin.log", clsPaths.msPathCurUser, 1);
                prg.Progress = (double)i++ * 5;
                this.AddLog("BanCoAll.ini", clsPaths.msPathAllUsers, 1);
                prg.Progress = (double)i++ * 5;
                this.AddLog("Paths.ini", clsPaths.msHbPath, 0);
                this.AddLog("Paths.ini", clsPaths.msPathAllUsersStandard, 0);
                this.AddLog("Update.ini", clsPaths.msPathAllUsers + "Update", 1);
                this.AddLog("Update.log", clsPaths.msPathCurUser, 1);
                prg.Progress = (double)i++ * 5;
                // Reminder files are looked up both in the current-user folder and in a folder
                // taken from the registry.
                this.AddReminderLogs();
                prg.Progress = (double)i++ * 5;
                this.AddLog("Key.ini", clsPaths.msPathCurUser, 0);
                prg.Progress = (double)i++ * 5;
                // Kept as its own step because it is the only place that sets bLastBytes, so
                // oversized logs are cut there and nowhere else.
                this.AddChipcardLog();
                prg.Progress = (double)i++ * 5;
                this.AddLog("CTInst.log", clsPaths.msPathAllUsers, 0);
                prg.Progress = (double)i++ * 5;
                this.AddLog("Ticker.log", clsPaths.msPathCurUser, 1);
                prg.Progress = (double)i++ * 5;
                this.AddLog("Convert.log", clsPaths.msPathCurUser, 1);
                this.AddLog("BanCoConvert.log", clsPaths.msPathCurUser, 1);
                this.AddLog("DBConvert.log", clsPaths.msPathCurUser, 0);
                this.AddLog("ValraFen.log", clsPaths.msHbPath, 1);
                this.AddLog("registerconfig.xml", clsPaths.msHbPath, 1);
                if (this.bRegeln)
                    this.AddLog("RegelUpdate.log", clsPaths.msPathCurUser, 1);
                prg.Progress = (double)i++ * 5;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ein Fehler ist aufgetretn: " + Environment.NewLine + ex.Message, "DoCheck");
            }
        }
        /// <summary>
        /// Writes the semicolon-prefixed header lines: the version, the creation time in a fixed
        /// day.month.year pattern, the beta version when it is not blank, the install path,
        /// registry data and both user folders.
        /// </summary>
        private void WriteHeader()
        {
            try
            {
                this.Log("WriteHeader");

                this.WriteText("; MIBELIX-BanCo " + this.msVersion);
                this.WriteText("; Erstellt am " + System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
                // Blank after a failed GetPaths, because the version fields are read only after
                // path resolution succeeds.
                if (!string.IsNullOrWhiteSpace(this.msVersionBeta))
                    this.WriteText("; MIBELIX-BanCo_Beta " + this.msVersionBeta);

                this.WriteText("; " + clsPaths.msHbPath);
                this.WriteRegData();
                this.WriteText("; Current User " + clsPaths.msPathCurUser);
                this.WriteText("; All Users " + clsPaths.msPathAllUsers); 
            }
            catch (Exception ex)
            {
                this.WriteText("Write Header Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Writes the resolved root. When clsPaths reports "USB" as the root, it lists the root
        /// marker, the install path and the local path; otherwise it lists only the install path.
        /// The reminder path from the registry follows, or "nicht vorhanden" when that value is
        /// empty.
        /// </summary>
        private void WriteRegData()
        {
            string sReg2;
            try
            {
                if (clsPaths.msRootPath == "USB")
                {
                    this.WriteText("; REG: Root:       " + clsPaths.msRootPath);
                    this.WriteText("; REG: USB:        " + clsPaths.msHbPath);
                    this.WriteText("; REG: Local:      " + clsPaths.msLocalPath);
                }
                else
                {
                    this.WriteText("; REG: Root:       " + clsPaths.msHbPath);
                }

                sReg2 = clsPaths.ReadRegistry("Path", "Remind", "");
                if (sReg2 == "")
                    sReg2 = "nicht vorhanden";
                this.WriteText("; REG: Remind:     " + sReg2);
            }
            catch (Exception ex)
            {
                this.WriteText("WriteRegData Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Reads a string value under HKEY_LOCAL_MACHINE. It returns "" when the subkey cannot be
        /// opened or reading throws, so callers compare against "" to detect a missing entry.
        /// </summary>
        private string HKLM_GetString(string path, string key)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(path);

                if (rk == null) return "";

                return (string)rk.GetValue(key);
            }
            catch 
            {
                return "";
            }
       }
        /// <summary>
        /// Builds one block from clsVersion's name, service pack and version string. A following
        /// line states 32 or 64 bit, as reported by Environment.Is64BitOperatingSystem.
        /// </summary>
        private void WriteComputerInfo()
        {
            try
            {
                string sOS = Environment.NewLine + "; ";

                sOS += clsVersion.Name + " ";
                sOS += clsVersion.ServicePack + ", ";
                sOS += "Version: " + clsVersion.VersionString; ;

                if (System.Environment.Is64BitOperatingSystem)
                    sOS += Environment.NewLine + "; 64 Bit Betriebssystem" + Environment.NewLine;
                else
                    sOS += Environment.NewLine + "; 32 Bit Betriebssystem" + Environment.NewLine;
                this.WriteText(sOS);
            }
            catch (Exception ex)
            {
                this.WriteText("WriteComputerInfo: " + ex.Message);
            }
        }
        /// <summary>
        /// Writes the serial number, in decimal and hex, of the volume that holds the document path
        /// setting. The decimal comes from GetVolumeInformation; serials above int.MaxValue are
        /// reinterpreted as a signed int, so 0x80000001 is written as -2147483647.
        /// </summary>
        private void WriteSysInfo()
        {
            UInt32 serialNum, serialNumLength, flags;
            StringBuilder volumename = new StringBuilder(256);
            StringBuilder fsname = new StringBuilder(256);
            string sSerial = "\r" + "; Volume Serialnumber:  ";
            string sDrv;
            int iDec = 0;
            string sHex;


            try
            {
                sDrv = MibelixOption.GetSetting(MibelixOption.mibelixSettings.MibelixDokuPfade);
                sDrv = Path.GetPathRoot(sDrv);
                if (GetVolumeInformation(sDrv, volumename, 256, out serialNum, out serialNumLength, out flags, fsname, 256))
                {
                    // The unchecked cast keeps the 32-bit pattern, so a serial with the top bit
                    // set turns negative instead of throwing.
                    if (serialNum > int.MaxValue)
                    {
                        iDec = unchecked((int)serialNum);
                        sSerial += " Dezimal: " + iDec.ToString();
                    }
                    else
                    {
                        sSerial += " Dezimal: " + serialNum.ToString();
                    }
                }

                // For large serials the hex is built from the absolute value of the signed int. A
                // serial of exactly 0x80000000 makes Math.Abs throw OverflowException, and the
                // catch then writes the partial line plus the message.
                if(serialNum > int.MaxValue)
                {
                    sHex = Math.Abs(iDec).ToString("X");
                    sSerial += " HEX: " + sHex + "\r\n";
                }
                else
                {
                    // The WMI path needs a device id like "C:", so a root such as "C:\" is cut to
                    // its drive letter and ":" is added back in the query.
                    if (sDrv.EndsWith(":\\"))
                        sDrv = sDrv.Substring(0, 1);
                    ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + sDrv + ":\"");
                    disk.Get();
                    sSerial += " HEX: " + disk["VolumeSerialNumber"].ToString() + "\r\n";
                }

                this.WriteText(sSerial);
            }
            catch (Exception ex)
            {
                this.WriteText(sSerial);
                this.WriteText("WriteSysInfo: " + ex.Message);
            }
        }
        /// <summary>
        /// Probes the runtime setup registry keys in the listed order, from the newest version
        /// down; each probe writes exactly one line.
        /// </summary>
        private void WriteDotNetInfo()
        {
            try
            {
                this.CheckDotNetVersion("DotNet 4.5 Full", "v4\\Full", "Install", "Version");
                this.CheckDotNetVersion("DotNet 4.5 Client", "v4\\Client", "Install", "Version");
                this.CheckDotNetVersion("DotNet 4.0 Full", "v4.0\\Full", "Install", "Version");
                this.CheckDotNetVersion("DotNet 4.0 Client", "v4.0\\Client", "Install", "Version");
                this.CheckDotNetVersion("DotNet 3.5", "v3.5", "Install", "Version");
                this.CheckDotNetVersion("DotNet 3.0", "v3.0", "Install", "Version");
                this.CheckDotNetVersion("DotNet 2.0", "v2.0.50727", "Install", "Version");
            }
            catch (Exception ex)
            {
                this.WriteText("WriteDotNetInfo Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Registry.GetValue returns null when the key or value is missing, which gives three
        /// outcomes. With no Install value the runtime counts as not installed; an Install value
        /// with an empty or missing Version gives "Kein ... gefunden"; otherwise the version is
        /// written.
        /// </summary>
        private void CheckDotNetVersion(string sInfo, string sNet, string sInstall, string sVersion)
        {
            string sRet = "";

            object o = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\" + sNet, sInstall, null);
            if (o != null)
            {
                sRet = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\" + sNet, sVersion, null);
                if (sRet != null && sRet.Trim() != "")
                    this.WriteText(sInfo + " gefunden: Version " + sRet);
                else
                    this.WriteText("Kein " + sInfo + " gefunden");
            }
            else
            {
                this.WriteText(sInfo + " nicht installiert");
            }
        }
        /// <summary>
        /// Writes the current culture's name, decimal and group separators, and several date
        /// patterns. The current date is printed next to the full and short patterns so each
        /// pattern can be compared with real output.
        /// </summary>
        private void WriteRegionInfo()
        {
            string sErr, sPat;
            try
            {
                this.Log("Write Regioninfo");
                // The separator used throughout the report is the newline padded with dashes to
                // 110 characters, which is 108 dashes after the two-character CRLF.
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText(";---Ländereinstellungen---");
                sErr = CultureInfo.CurrentCulture.ToString();
                this.WriteText("Land: " + sErr);

                sErr = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                this.WriteText("Dezimal Trennzeichen: " + sErr);
                sErr = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
                this.WriteText("Tausender Trennzeichen: " + sErr);
                sPat = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
                this.WriteText("\r\nFullDateTimePattern: " + sPat +
                    " ( " + System.DateTime.Now.ToLongDateString() + " )");
                sPat = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
                this.WriteText("LongDatePattern: " + sPat);
                sPat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                this.WriteText("ShortDatePattern: " + sPat +
                    " ( " + System.DateTime.Now.ToShortDateString() + " )");
                sPat = CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
                this.WriteText("MonthDayPattern: " + sPat);
                sPat = CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern;
                this.WriteText("YearMonthPattern: " + sPat);
            }
            catch(Exception ex)
            {
                this.WriteText("Ländereinstellungen Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Lists every file below the install path through DirSearch; skipped when the install path
        /// is empty.
        /// </summary>
        private void CheckBanCoFiles()
        {
            try
            {
                this.Log("Check BanCoFiles");
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                if (clsPaths.msHbPath != "")
                    this.DirSearch(clsPaths.msHbPath, true);
            }
            catch(Exception ex)
            {
                this.WriteText("CheckBanCoFiles Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Walks a directory tree depth-first, listing files sorted by path under a line naming
        /// each directory. With bFiles true, the top directory's own files are listed. Each
        /// subdirectory's files are listed by its parent's loop, and the recursive call passes
        /// false, so every directory's files appear once. An error while listing a subdirectory's
        /// files ends the loop at that level with an error line; errors deeper down are caught by
        /// the recursive call, and the parent loop continues.
        /// </summary>
        private void DirSearch(string sDir, bool bFiles = false)
        {
            string sFile;
            IEnumerable<string> direct;
            try
            {
                if (bFiles)
                {
                    this.WriteText(Environment.NewLine + sDir);
                    // in dir
                    direct = from f in Directory.GetFiles(sDir) orderby f select f;
                    foreach (string s in direct)
                    {
                        sFile = s;
                        this.WriteFileInfo(sFile);
                    }
                }
                // in dir/sub
                direct = from d in Directory.GetDirectories(sDir) orderby d select d;
                foreach (string sub in direct)
                {
                    this.WriteText(Environment.NewLine + sub);

                    direct = from f in Directory.GetFiles(sub) orderby f select f;
                    foreach (string s in direct)
                    {
                        sFile = s;
                        this.WriteFileInfo(sFile);
                    }
                    DirSearch(sub);
                }
            }
            catch (Exception ex)
            {
                this.WriteText("DirSearch Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Looks up the system folder and reports a fixed list of DLL and OCX components in it, one
        /// line per file.
        /// </summary>
        private void CheckSystemFiles()
        {
            string sDir;
            try
            {
                this.Log("Check SystemFiles");
                this.WriteText(Environment.NewLine.PadRight(110, '-'));

                // An empty result from the shell call is treated as the folder not being found,
                // and no file checks run.
                sDir = this.GetSystemDirectory();
                if (sDir == "")
                    this.WriteText("System-Pfad nicht gefunden");
                else
                {
                    sDir += @"\";
                    this.WriteText("System-Pfad: " + sDir);
                    this.CheckSysFile(sDir, "CmDlgDE.dll");
                    this.CheckSysFile(sDir, "comctl32.dll");
                    this.CheckSysFile(sDir, "comdlg32.ocx");
                    this.CheckSysFile(sDir, "Libeay32.dll");
                    this.CheckSysFile(sDir, "mfc42.dll");
                    this.CheckSysFile(sDir, "MSCHRT20.ocx");
                    this.CheckSysFile(sDir, "mscomct2.ocx");
                    this.CheckSysFile(sDir, "mscomctl.ocx");
                    this.CheckSysFile(sDir, "msvcrt.dll");
                    this.CheckSysFile(sDir, "RICHED32.DLL");
                    this.CheckSysFile(sDir, "rsct_ot.ocx");
                    this.CheckSysFile(sDir, "SmartUI2.ocx");
                    this.CheckSysFile(sDir, "ssleay32.dll");
                    this.CheckSysFile(sDir, "vsflex7l.ocx");
                }
            }
            catch (Exception ex)
            {
                this.WriteText("CheckSystemFiles Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// A missing file gets its name padded to 50 columns, matching the name column of
        /// WriteFileInfo so the list stays aligned.
        /// </summary>
        private void CheckSysFile(string sPath, string sFile)
        {
            if (File.Exists(sPath + sFile))
                this.WriteFileInfo(sPath + sFile);
            else
                this.WriteText(sFile.PadRight(50) + " nicht gefunden");
        }
        /// <summary>
        /// Builds VirtualStore mirror paths under LocalApplicationData for the root path and for
        /// the database folder, and lists their files when present. The drive prefix is dropped by
        /// skipping the colon and the character after it, so "C:\Program Files\App" becomes
        /// "...\VirtualStore\Program Files\App". A path without a colon, such as "USB", is appended
        /// whole.
        /// </summary>
        private void CheckVirtualStore()
        {
            string sDir;
            int i;
            try
            {
                this.Log("Check VirtualStore");
                this.WriteText(Environment.NewLine.PadRight(110, '-'));

                sDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                i = clsPaths.msRootPath.IndexOf(':');
                if (i > -1)
                    sDir = sDir + @"\VirtualStore\" + clsPaths.msRootPath.Substring(i + 2);
                else
                    sDir = sDir + @"\VirtualStore\" + clsPaths.msRootPath;

                if (!Directory.Exists(sDir))
                {
                    this.WriteText("; VirtualStore-Pfad: " + sDir + " nicht gefunden");
                }
                else
                {
                    this.WriteText("; VirtualStore-Pfad: " + sDir);
                    this.DirSearch(sDir, true);
                    this.WriteText("; End VirtualStore");
                }


                // This half uses mDBPath, so it depends on WriteDatenbankInfo having run first. An
                // empty mDBPath makes the checked path the VirtualStore folder itself.
                sDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                i = this.mDBPath.IndexOf(':');
                if (i > -1)
                    sDir = sDir + @"\VirtualStore\" + this.mDBPath.Substring(i + 2);
                else
                    sDir = sDir + @"\VirtualStore\" + this.mDBPath;

                if (!Directory.Exists(sDir))
                {
                    this.WriteText("; VirtualStore-DB-Pfad: " + sDir + " nicht gefunden");
                }
                else
                {
                    this.WriteText("; VirtualStore-DB-Pfad: " + sDir);
                    this.DirSearch(sDir, true);
                    this.WriteText("; End VirtualStore");
                }


            }
            catch (Exception ex)
            {
                this.WriteText("CheckVirtualStore Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Lists the whole current-user folder tree under its own header.
        /// </summary>
        private void CheckCurrentUserFiles()
        {
            try
            {
                this.Log("Check CurrentUserFiles");
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText("; Current User " + clsPaths.msPathCurUser);
                this.WriteText("");
                this.DirSearch(clsPaths.msPathCurUser , true);
            }
            catch (Exception ex)
            {
                this.WriteText("CheckCurrentUserFiles Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Lists the tree under the first user database's folder. With an empty mDBPath, DirSearch
        /// fails on the empty path and writes its error line.
        /// </summary>
        private void CheckDBPathFiles()
        {
            try
            {
                this.Log("Check DBPathFiles");
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText("; DB-Pfad " + mDBPath);
                this.WriteText("");
                this.DirSearch(mDBPath, true);
            }
            catch (Exception ex)
            {
                this.WriteText("CheckDBPathFiles Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Lists the shared settings folder tree under its own header.
        /// </summary>
        private void CheckAllUserFiles()
        {
            try
            {
                this.Log("Check AllUserFiles");
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText("; Allgemeine Einstellungen " + clsPaths.msPathAllUsers);
                this.WriteText("");
                this.DirSearch(clsPaths.msPathAllUsers, true);
            }
            catch (Exception ex)
            {
                this.WriteText("CheckAllUserFiles Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Opens the user database under the session path and writes one block per user. Each block
        /// holds the name and id, a marker when BenutzerTyp is 1, and the database path with size,
        /// time and attributes. It adds server details for server connection files and ends with
        /// the INI path. Every INI path is recorded in lOptFiles, and the folder of the first
        /// database path goes into mDBPath for later sections.
        /// </summary>
        private void WriteDatenbankInfo()
        {
            string sPath = "";

            try
            {
                this.Log("Write Benutzerinfo");
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText(";---Datenbankinfo---");

                Connection conn = new Connection();
                RecordSet rs;
                sPath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.MibelixSession);
                if (this.OpenUserDB(ref conn, sPath + USERDB7))
                {
                    rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserId", conn);
                    // A state other than 1 is reported as a failed open, and an empty table ends
                    // the section after one line; both return before any user is written.
                    if (rs.State() != 1)
                    {
                        this.WriteText("Konnte Benutzerdaten nicht öffnen: " + sPath + USERDB7);
                        return;
                    }
                    if (!rs.EOF)
                    {
                        this.WriteText("UserDaten geöffnet und gelesen: ");
                        rs.MoveFirst();
                    }
                    else
                    {
                        this.WriteText("Keine Benutzerdaten gefunden: " + sPath + USERDB7);
                        return;
                    }
                    string sName = "";
                    string sDB = "";
                    string sIni = "";
                    int iId = 0;
                    int iLen = 0;

                    // The first pass only measures the longest database path, so the second pass
                    // can pad every path to that width plus 5. For example, a longest path of 40
                    // characters gives a 45-character column.
                    while (!rs.EOF)
                    {
                        sDB = rs.GetValue("Pfad");
                        if (sDB.Length > iLen)
                            iLen = sDB.Length;
                        rs.MoveNext();
                    }
                    rs.MoveFirst();
                    iLen += 5;

                    while (!rs.EOF)
                    {
                        // Tabs are removed from the name so they cannot break the report's column
                        // layout.
                        sName = rs.GetValue("Name").Replace("\t", "");
                        sDB = rs.GetValue("Pfad");
                        sIni = rs.GetValue("INIDatei");
                        iId = rs.GetLong("UserID");
                        if (rs.GetLong("BenutzerTyp") == 1)
                            this.WriteText("Benutzer: " + sName + " ( " + iId.ToString() + " )  eingeschränkt ");
                        else
                            this.WriteText("Benutzer: " + sName + " ( " + iId.ToString() + " )");
                        this.WriteText("- Datenbank: " + sDB.PadRight(iLen) + GetDBInfo(sDB));
                        // Only paths containing this extension after the first character are
                        // parsed as server connection files.
                        if (sDB.IndexOf(".alfsql7") > 0)
                            this.WriteText(GetSQLServerInfo(sDB));
                        this.WriteText("- INIDatei: " + sIni);
                        this.lOptFiles.Add(sIni);
                        // Only the first user's folder is kept, since later rows find mDBPath
                        // already set.
                        if(mDBPath == "")
                            mDBPath = Path.GetDirectoryName(sDB);
                        rs.MoveNext();
                    }
                }
            }
            catch (Exception ex)
            {
                // The database path is written before the message so the report shows which file
                // the failure concerns.
                this.WriteText("WriteDatenbankInfo: " + sPath + USERDB7);
                this.WriteText("WriteDatenbankInfo Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// For an existing file, returns its size in kB by integer division by 1000 (2,345,678
        /// bytes gives 2345 kB), padded to 20. The German-format write time, 20 spaces and the
        /// attribute list follow.
        /// </summary>
        private string GetDBInfo(string sDB)
        {
            string sText;
            if (File.Exists(sDB))
            {
                FileInfo FI = new FileInfo(sDB);
                sText = (FI.Length / 1000) + " kB" ;
                sText = sText.PadRight(20);
                sText +=  FI.LastWriteTime.ToString(CultureInfo.CreateSpecificCulture("de-DE"));
                sText += "".PadLeft(20) ;
                sText += this.GetAttributeAsString(sDB);
                return sText;
            }
            return "Datenbank existiert nicht";
        }
        /// <summary>
        /// Reads server connection settings from an XML file whose root element must be named
        /// dbserverproperties, compared case-insensitively. The values are taken from the children
        /// of the first child of the root's first child. Server, Database and IntegratedSecurity
        /// elements are matched by local name; missing ones leave host and database empty and the
        /// authentication as SQL Server.
        /// </summary>
        private string GetSQLServerInfo(string sDB)
        {
            string sServer = "", sDatabase = "", sHost = "", sHostOnly ="";
            bool bIntegratedSecurity = false;
            if (File.Exists(sDB))
            {
                XmlDocument root = new XmlDocument();
                // With a null resolver, Load does not fetch external DTDs or entities that the
                // file refers to.
                root.XmlResolver = null;
                root.Load(sDB);
                XmlNode prop = root.DocumentElement;
                if (prop.Name.ToLower() != "dbserverproperties")
                {
                    return "Die Datei >" + sDB + "< ist keine gültige MIBELIX-BanCo-Datei";
                }
                XmlNode provider;

                provider = prop.ChildNodes.Item(0); // Server
                provider = provider.ChildNodes.Item(0); // clsMibelixSQLDbConnection
                var prov = provider.Attributes.Item(0).Value;  // Infotext

                foreach (XmlNode txt in provider.ChildNodes)
                {
                    switch (txt.LocalName)
                    {
                        case "Server":
                            sHost = txt.InnerText.Trim();
                            sHostOnly = sHost;
                            // A server string such as "host,1433" is cut at the first comma to
                            // give the host alone.
                            if (sHost.IndexOf(",") != -1)
                                sHostOnly = sHost.Substring(0, sHost.IndexOf(","));
                            break;
                        case "Database":
                            sDatabase = txt.InnerText.Trim();
                            break;
                        case "IntegratedSecurity":
                            // Any text other than "0", for example "1", counts as Windows
                            // authentication.
                            if(txt.InnerText.Trim() != "0")
                                bIntegratedSecurity = true;
                            else
                                bIntegratedSecurity = false;
                            break;
                    }
                }
                sServer = "   - SQL-Server: " + sHost + Environment.NewLine;
                sServer += "   - Datenbank: " + sDatabase + Environment.NewLine;
                sServer += bIntegratedSecurity ? "   - Windows Authentifizierung" : "   - SQL-Server Authentifizierung";
                return sServer;
            }
            return "Datenbank existiert nicht";
        }
        /// <summary>
        /// Appends each INI file recorded by WriteDatenbankInfo, read with Encoding.Default.
        /// Path.GetDirectoryName drops the trailing separator, so one is added back before AddLog
        /// joins the name.
        /// </summary>
        private void CheckOptionen()
        {
            try
            {
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText(";---Optionen-Datei.ini---");

                foreach (string s in this.lOptFiles)
                {
                    this.AddLog(Path.GetFileName(s), Path.GetDirectoryName(s) + @"\", 0);
                }
            }
            catch (Exception ex)
            {
                this.WriteText("CheckOptionen Fehler: " + ex.Message);
            }
        }
        /// <summary>
        /// Fills a 260-character buffer from SHGetSpecialFolderPath with the given folder id,
        /// without creating the folder. CheckSystemFiles treats an empty result as not found.
        /// </summary>
        private string GetSystemDirectory()
        {
            StringBuilder path = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, path, 0x0029, false);
            return path.ToString();
        }
        /// <summary>
        /// Writes one aligned line per file: the name padded to 50, the German-format write time,
        /// and the size right-aligned in 10. The product version follows right-aligned in 20 when
        /// the file has one, then 20 spaces and the attribute list.
        /// </summary>
        private void WriteFileInfo(string sFile)
        {
            FileInfo FI = new FileInfo(sFile);
            string sText = FI.Name.PadRight(50);
            sText += FI.LastWriteTime.ToString(CultureInfo.CreateSpecificCulture("de-DE"));
            sText += FI.Length.ToString().PadLeft(10);
            FileVersionInfo FVI = FileVersionInfo.GetVersionInfo(sFile);
            if (FVI.ProductVersion != null)
                sText += FVI.ProductVersion.PadLeft(20);
            sText += "".PadLeft(20) ;
            sText += this.GetAttributeAsString(sFile);
            this.WriteText(sText);
        }
        private string GetAttribute(string sFile)
        {
            FileAttributes FA = File.GetAttributes(Path.GetDirectoryName(sFile));
            return FA.ToString();
        }
        /// <summary>
        /// Turns the attribute flags into a list in a fixed order, each entry followed by a comma
        /// except Temporary. ReadOnly plus Hidden gives "Schreibgeschützt,Versteckt,", and a file
        /// with none of the listed flags gives "".
        /// </summary>
        private string GetAttributeAsString(string sFile)
        {
            FileAttributes FA = File.GetAttributes(sFile);
            string sT= "";
            if ((FA & FileAttributes.Normal) == FileAttributes.Normal)
                sT = "Normal,";
            if ((FA & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                sT += "Schreibgeschützt,";
            if ((FA & FileAttributes.Hidden) == FileAttributes.Hidden)
                sT += "Versteckt,";
            if ((FA & FileAttributes.System) == FileAttributes.System)
                sT += "Systemdatei,";
            if ((FA & FileAttributes.Directory) == FileAttributes.Directory)
                sT += "Verzeichnis,";
            if ((FA & FileAttributes.Compressed) == FileAttributes.Compressed)
                sT += "Compressed,";
            if ((FA & FileAttributes.Device) == FileAttributes.Device)
                sT += "Device,";
            if ((FA & FileAttributes.Encrypted) == FileAttributes.Encrypted)
                sT += "Encrypted,";
            if ((FA & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed)
                sT += "NotContentIndexed,";
            if ((FA & FileAttributes.Offline) == FileAttributes.Offline)
                sT += "Offline,";
            if ((FA & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                sT += "ReparsePoint,";
            if ((FA & FileAttributes.SparseFile) == FileAttributes.SparseFile)
                sT += "SparseFile,";
            if ((FA & FileAttributes.Temporary) == FileAttributes.Temporary)
                sT += "Temporary";
            return sT;
        }
        /// <summary>
        /// Closes any open connection passed in, ignoring errors, then replaces it with a new one
        /// on dbFile; because conn is passed by reference, the caller receives the new connection.
        /// Returns false with a report line when the file is missing, the new connection's state is
        /// not above 0, or opening throws.
        /// </summary>
        private bool OpenUserDB(ref Connection conn, string dbFile)
        {
            try
            {
                if (conn.State() > 0)
                    conn.Close();
            }
            catch
            {
            }
            this.Log("OpenUserDb: " + dbFile);
            this.WriteText("OpenUserDb: " + dbFile);
            if (!File.Exists(dbFile))
            {
                this.WriteText("Datei exitiert nicht.");
                return false;
            }
            // Make sure UserDB is opened
            try
            {
                conn = new Connection(dbFile, this.DB_PWD_OLD);
                if (conn.State() > 0)
                {
                    this.WriteText("UserDB offen");
                    return true;
                }
                this.WriteText("Konnte UserDB nicht öffen");
                return false;
            }
            catch (Exception ex)
            {
                this.WriteText("OpenUserDb: Fehler: " + ex.Message);
                this.Log("OpenUserDb: Fehler: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Appends the reminder files from the current-user folder, then those from the folder
        /// stored in the registry, or a note when that value comes back empty.
        /// </summary>
        private void AddReminderLogs()
        {
            string sReg;
            this.AddLog("Remind.dat", clsPaths.msPathCurUser, 1);
            this.AddLog("Remind.log", clsPaths.msPathCurUser, 1);
            this.AddLog("Remind.ini", clsPaths.msPathCurUser, 1);
            sReg = this.HKLM_GetString(@"\SOFTWARE\MIBELIX AG\MIBELIX-BanCo7\Path", "Remind");
            if (sReg != "")
            {
                this.AddLog("Remind.dat", sReg, 1);
                this.AddLog("Remind.log", sReg, 1);
            }
            else
            {
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText(Environment.NewLine + "Reminder Registry-Eintrag nicht gefunden");
            }
        }
        /// <summary>
        /// Appends one file's text under a separator and its full path. sPath gets a trailing
        /// backslash if it has none, so "D:\Data" and "x.log" give "D:\Data\x.log". An iEnc of 0
        /// reads with Encoding.Default, any other value with UTF-8. A missing file gets a "nicht
        /// gefunden" line, and an exception writes the path and message instead.
        /// </summary>
        private void AddLog(string sFile, string sPath, int iEnc = 0)
        {
            // Computed before the try so the catch can name the file even when normalizing the
            // path throws, as it does for an empty sPath.
            string sName = sPath + sFile;
            try
            {
                if (sPath.Substring(sPath.Length - 1) != @"\")
                    sPath += @"\";
                sName = sPath + sFile;
                this.Log("Add " + sName);
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                if(File.Exists(sName))
                {
                    StreamReader sR;
                    if (iEnc == 0)
                        sR = new StreamReader(sName, Encoding.Default);
                    else
                        sR = new StreamReader(sName, Encoding.UTF8);
                    if (sR != null)
                    {
                        this.WriteText(Environment.NewLine + sName);
                        if (this.bLastBytes)
                        {
                            // The base stream is moved only after buffered data is dropped, so
                            // ReadToEnd starts at the new position. With a 700,000-byte log,
                            // reading starts at byte 200,000.
                            sR.DiscardBufferedData();
                            sR.BaseStream.Seek(this.mLength - Show_Log_Bytes, SeekOrigin.Begin);
                            sR.BaseStream.Position = this.mLength - Show_Log_Bytes;
                        }
                        this.WriteText(sR.ReadToEnd());
                    }
                    else
                    {
                        this.WriteText(Environment.NewLine + sName + " nicht gefunden");
                    }
                }
                else
                {
                    this.WriteText(Environment.NewLine + sName + " nicht gefunden");
                }
            }
            catch (Exception ex)
            {
                this.WriteText(Environment.NewLine.PadRight(110, '-'));
                this.WriteText(Environment.NewLine + "AddLog: " + sName + " Catch");
                this.WriteText(Environment.NewLine + ex.Message);
            }
        }
        /// <summary>
        /// Appends CTAPI.log and Chipcard.log from the current-user folder. Before each one,
        /// mLength and bLastBytes are set from that file's size, so a log over Show_Log_Bytes is
        /// cut to its last 500000 bytes.
        /// </summary>
        private void AddChipcardLog()
        {
            FileInfo FI;
            string sPath = clsPaths.msPathCurUser;
            if (sPath.Substring(sPath.Length - 1) != @"\")
                sPath += @"\";
            string sTemp = sPath + "CTAPI.log";
            if (File.Exists(sTemp))
            {
                FI = new FileInfo(sTemp);
                // Must be set before AddLog runs, because AddLog reads these two fields to compute
                // its seek offset.
                this.mLength = FI.Length;
                this.bLastBytes = this.mLength > Show_Log_Bytes;
                this.AddLog("CTAPI.log", clsPaths.msPathCurUser, 0);
            }

            sTemp = sPath + "Chipcard.log";
            if (File.Exists(sTemp))
            {
                FI = new FileInfo(sTemp);
                this.mLength = FI.Length;
                this.bLastBytes = this.mLength > Show_Log_Bytes;
                this.AddLog("Chipcard.log", clsPaths.msPathCurUser, 0);
            }
            // Cleared here so every later AddLog call in DoCheck reads its file whole, even if a
            // chip card log was cut.
            this.bLastBytes = false;
        }
        private void Log(string sText)
        {
        }
        /// <summary>
        /// Every report line passes through here; an empty sText adds a blank line.
        /// </summary>
        private void WriteText(string sText)
        {
            this.sCheckText += sText + Environment.NewLine;
        }

    }
}
