/*
 * Holds one perfLog per run: startLog creates it and starts its stopwatch, showLog stops that
 * timer, and raiseLog discards the log.
 */
using System.Diagnostics;

namespace PriveRel.performance
{
    public class PerformanceTracker
    {
        public perfLog logData;

        public bool AktiveMatches()
        {
            bool rw = false;

            // True once any match counter is positive, e.g. 0 exact, 2 contain, 0 kombi gives 2; a
            // null log means no matches.
            if (logData != null && (logData.exactmatch + logData.containMatch + logData.kombiMatch) > 0)
            {
                rw = true;

            }

            return rw;
        }

        public void startLog()
        {
            logData = new perfLog();                                     
            logData.laufzeit = new Stopwatch();
            logData.laufzeit.Start();
        }

        public void raiseLog()
        {
            logData = null;
        }

        public void showLog()
        {
            logData.laufzeit.Stop();
        }
    }
}
