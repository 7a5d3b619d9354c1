/*
 * Minimal file logger. Each entry is one line prefixed with the current local time. Nothing is
 * written while PathLog is null or empty, and I/O errors are ignored.
 */
using System;
using System.IO;

namespace Mibelix.Banco.Reminder
{
    public static class Subs
    {
        #region Members

        /// <summary>
        /// clsReminder sets this to the reminder folder plus "Remind.log". Until then every logging
        /// call does nothing.
        /// </summary>
        public static string PathLog = "";

        #endregion

        #region Methods

        /// <summary>
        /// Opens the file in append mode for each entry and closes it again, so no handle stays
        /// open between calls.
        /// </summary>
        public static void DoLog(string Text)
        {
            try
            {
                if (PathLog != null && PathLog.Length > 0)
                {
                    using (StreamWriter sw = new StreamWriter(PathLog, true))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + ": " + Text);
                    }
                }
            }
            catch { } //ignorieren
        }

        /// <summary>
        /// Opens without append, which truncates the log, so one call at startup begins a fresh
        /// file for the run.
        /// </summary>
        public static void StartLog(string Text)
        {
            try
            {
                if (PathLog != null && PathLog.Length > 0)
                {
                    using (StreamWriter sw = new StreamWriter(PathLog, false))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + ": " + Text);
                    }
                }
            }
            catch { } //ignorieren
        }

        #endregion

    }
}
