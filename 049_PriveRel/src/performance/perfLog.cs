/*
 * Plain holder for one run's counters and timer; int fields start at zero and laufzeit stays null
 * until startLog assigns a started stopwatch.
 */
using System.Diagnostics;

namespace PriveRel.performance
{
    /// <summary>
    /// perfLog - class für das Loggen
    /// </summary>
    public class perfLog
    {
        public int Artikel;
        public int Bestellungen;
        public int Kombinationen;
        public int exactmatch;
        public int containMatch;
        public int kombiMatch;
        public int abfrageexact; 
        public int abfragecontain;
        public int abfragekombi;
        public Stopwatch laufzeit;
        public int start;       
        public int end;      
        public int umsaetze;
    }
}
