/*
 * Keeps one shared log file path and appends timestamped lines to it. StartLog overwrites the file
 * and DoLog appends to it. Both methods write nothing while PathLog is null or empty, so logging
 * stays off until a caller sets the path.
 */
using System.IO;
using System;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.Update
{
    public static class Subs
    {
        public static string PathLog = "";

        public static void DoLog(string Text)
        {
            if (PathLog != null && PathLog.Length > 0)
            {
                // The second argument true opens the file in append mode. The file is opened and
                // closed again for every line.
                using (StreamWriter sw = new StreamWriter(PathLog, true))
                {
                    sw.WriteLine(DateTime.Now.ToString() + ": " + Text);
                }
            }
        }

        public static void StartLog(string Text)
        {
            if (PathLog != null && PathLog.Length > 0)
            {
                // The second argument false truncates the file, so each StartLog call begins a
                // fresh log.
                using (StreamWriter sw = new StreamWriter(PathLog, false))
                {
                    sw.WriteLine(DateTime.Now.ToString() + ": " + Text);
                }
            }
        }
    }
}
