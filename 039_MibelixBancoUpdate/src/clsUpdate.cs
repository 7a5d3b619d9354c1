/*
 * Checks whether a newer program update is offered by downloading update.ini from the update
 * server into a local Update folder and then parsing it. DownloadIni starts an asynchronous socket
 * download and shows a progress window. When the download completes, the window is closed and
 * DownloadFinished is raised. CheckUpdate then compares the locally stored update date and version
 * with the values from the ini. The socket and the progress window are shared fields that both end
 * handlers reset to null.
 */
using Mibelix.Banco.Option;
using Mibelix.Banco.Sockets;
using System;
using System.Collections.Generic;
using System.IO;

namespace Mibelix.Banco.Update
{
    public class clsUpdate
    {
        /// <summary>
        /// Filled by ReadUpdateIni with one entry per backslash-separated item listed for the
        /// offered version, and cleared before each successful parse.
        /// </summary>
        private List<string> mChanges = new List<string>();

        private string mMinVersion { get; set; }
        private string mUpdateDate { get; set; }
        private string mLocalVersion { get; set; }
        private string mLocalDate { get; set; }
        private string mUpdatePath { get; set; }



        public string FileDate { get; set; }
        public string Size { get; set; }
        public string Version { get; set; }
        public string InfoUrl { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Adresse des Update-Servers für update.ini und Setup (Update.exe.config, appSettings "UpdateUrl")
        /// </summary>
        public static string UpdateUrl = System.Configuration.ConfigurationManager.AppSettings["UpdateUrl"];

        public delegate void DownloadFinishedHandler();
        public event DownloadFinishedHandler DownloadFinished;


        public List <string> Changes { get { return mChanges; } }

        public bool CheckUpdate()
        {
            mLocalDate = MibelixOption.GetSetting(MibelixOption.mibelixSettings.os_UpdateDate);
            mLocalVersion = MibelixOption.GetSetting(MibelixOption.mibelixSettings.os_Update);

            // If the ini has fewer than four asterisk fields under "alle", no comparison is made
            // and false is returned.
            return (ReadUpdateIni()) ? IsUpdateAvailable() : false;
        }

        private bool IsUpdateAvailable()
        {
            // The comparison is textual, not numeric, so values must be written in a sortable form
            // of equal width: "1.10" sorts before "1.9". An update is offered only if the server
            // date is later than the local one and the local version is at least the minimum
            // version.
            return 
                (String.Compare(mUpdateDate, mLocalDate)>0 && String.Compare(mLocalVersion, mMinVersion)>=0);
        }


        public bool ReadUpdateIni()
        {
            String ini = UpdateIni;
            String section = "Update";

            mUpdateDate = clsINIFile.ReadIniValue(ini, section, "Date");
            mMinVersion = clsINIFile.ReadIniValue(ini, section, "MinVersion");

            InfoUrl = clsINIFile.ReadIniValue(ini, section, "InfoURL");
            String all = clsINIFile.ReadIniValue(ini, section, "alle");

            // Expected layout is Version*FileName*Size*FileDate, so "2.1*setup.exe*1234*x" gives
            // Version "2.1".
            String[] token = all.Split('*');

            if (token.Length > 3)
            {
                Version = token[0];
                FileName = token[1];
                Size = token[2];
                FileDate = token[3];

                mChanges.Clear();

                // The changes are looked up under the [Changes] section by the version string
                // itself, e.g. key "2.1".
                String sc = clsINIFile.ReadIniValue(ini, "Changes", Version);

                String[] ctoken = sc.Split('\\');
                if (ctoken.Length > 0)
                {
                    for (int i = 0; i < ctoken.Length; i++)
                        mChanges.Add(ctoken[i]);
                }

                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// UpdatePath ends with a backslash, so the file name is appended directly.
        /// </summary>
        private string UpdateIni { get { return UpdatePath + "update.ini"; } }

        public bool DownloadIni()
        {
            CheckUpdatePath();

            if (mProgress == null) mProgress = new MibelixProgress("Update-Prüfung", "Update-Info herunterladen");
            mProgress.Cancel += mProgress_Cancel;

            mSocket = new MibelixSocket();
            
            mSocket.Progress += mSocket_Progress;
            mSocket.Complete += mSocket_Complete;
            mSocket.OnError += mSocket_OnError;
            // Returns immediately after starting the download; the result arrives later through
            // the Complete or OnError handler.
            mSocket.Download(UpdateUrl + "update.ini", UpdateIni);

            return true;
        }

        /// <summary>
        /// DownloadFinished is not raised on error, so callers waiting for it get no signal beyond
        /// the message box.
        /// </summary>
        private void mSocket_OnError(string description, string source)
        {
            mProgress.Close();
            mProgress = null;

            mSocket = null;

            System.Windows.MessageBox.Show("Fehler beim Download der Update-Infos:\n"+description);
        }

        private void mSocket_Complete()
        {
            mProgress.Close();
            mProgress = null;
            mSocket = null;
            // CheckUpdate reads the local ini, so it reflects the server state only after this
            // event.
            if (DownloadFinished != null) DownloadFinished();
        }

        private void mSocket_Progress(int percent)
        {
            mProgress.Progress = percent;
        }


        private MibelixProgress mProgress = null;

        private void mProgress_Cancel()
        {
            // Does nothing once either end handler has cleared mSocket.
            if (mSocket != null) mSocket.CancelDownload();
        }


        #region UpdatePfad

        private MibelixSocket mSocket = null;


        public string UpdatePath
        {
            get
            {
                // Built once from the os_Data setting, e.g. "C:\Data\" gives "C:\Data\Update\", so
                // that setting must end with a separator.
                if (String.IsNullOrEmpty(mUpdatePath)) mUpdatePath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.os_Data) + "Update\\";
                return mUpdatePath;
            }
        }

        private void CheckUpdatePath()
        {
            // The folder must exist before the socket writes update.ini into it.
            if (!Directory.Exists(UpdatePath))
            {
                Directory.CreateDirectory(UpdatePath);
            }
        }

        #endregion
    }
}
