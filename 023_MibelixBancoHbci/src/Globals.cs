using System;
using System.Diagnostics;

namespace Mibelix.Banco.Hbci
{
    internal static class Globals
    {
        /// <summary>
        /// Programmordner, Vorgabe für die BPD-Dateien.
        /// </summary>
        public static string mAppPath = AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>
    /// Protokoll der HBCI-Klassen über System.Diagnostics.Trace.
    /// </summary>
    internal static class Log
    {
        public static void Write(string text)
        {
            Trace.WriteLine(text, "Hbci");
        }

        public static void Error(string text)
        {
            Trace.TraceError(text);
        }
    }
}
