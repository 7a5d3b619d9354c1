/*
 * Writes timestamped lines to the file named by PathLog: StartLog overwrites the file with its
 * line, and DoLog appends. A null or empty path makes both do nothing. Any write error is
 * swallowed, so logging never throws to callers.
 */
using System;
using System.IO;
using System.Windows;

namespace Mibelix.Banco.Reminder
{
    public static class Subs
    {
        /// <summary>
        /// Empty by default, so logging is off until a caller assigns a path.
        /// </summary>
        public static string PathLog = "";
        public static void DoLog(string Text)
        {
            try {
                if ((PathLog != null)) if ((PathLog.Length > 0)) {
                        using (StreamWriter sw = new StreamWriter(PathLog, true))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + ": " + Text);
                        }
                    }
            } catch {
            }
        } // Sub Dolog

        public static void StartLog(string Text)
        {
            try {
                if ((PathLog != null)) if ((PathLog.Length > 0)) {
                        using (StreamWriter sw = new StreamWriter(PathLog, false))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + ": " + Text);
                        }
                    }
            } catch {
            }
        } // Sub StartLog
    } // Class Subs
}
