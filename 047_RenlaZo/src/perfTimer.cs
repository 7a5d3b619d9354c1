/*
 * Times one task: startTask creates and starts a fresh Stopwatch, and endTask stops and returns
 * it. Calling endTask before startTask throws.
 */
using System.Diagnostics;

namespace RenlaZo
{
    public class perfTimer
    {
        public Stopwatch checkTimer;
        public void startTask()
        {
            this.checkTimer = new Stopwatch();
            this.checkTimer.Start();
        }

        public Stopwatch endTask()
        {
            this.checkTimer.Stop();
            return this.checkTimer;
        }
    }
}
