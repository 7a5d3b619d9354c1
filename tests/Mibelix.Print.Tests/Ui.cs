using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Mibelix.Print.Tests
{
    /// <summary>
    /// All windows of the tests run on one thread: Mono delivers window messages (and so the ticks of
    /// a WinForms timer) to the thread that made the first window.
    /// </summary>
    static class Ui
    {
        private static readonly BlockingCollection<Action> mJobs = new BlockingCollection<Action>();

        static Ui()
        {
            Thread t = new Thread(() => { foreach (Action a in mJobs.GetConsumingEnumerable()) a(); });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        public static void Run(Action job)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            mJobs.Add(() =>
            {
                try { job(); }
                catch (Exception ex) { error = ex; }
                done.Set();
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
