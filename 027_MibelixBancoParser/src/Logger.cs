/*
 * Collects log lines in one static string: WriteLog adds a timestamp and appends the line, but
 * only after CheckIfLog has read the LogRechner option flag as on.
 */
using System;
using System.Windows.Forms;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Parser
{
    public static class Logger
    {
        static bool bLog = false;
        static string sLog = "";

        public static void Clear()
        {
            sLog = "";
        }

        public static string Log
        {
            get { return sLog; }
            // Assigning appends the value and a newline instead of replacing the text.
            set { sLog = sLog + value + Environment.NewLine; }
        }

        public static void WriteLog(string sText)
        {
            if (bLog)
            {
                string s = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss: ") + sText;
                Log = s;
            }
        }

        public static void CheckIfLog()
        {
            bLog = MibelixOption.GetFlag(MibelixOption.mibelixFlags.LogRechner);
        }
    }
}
