using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Mibelix.Client.Tests
{
    /// <summary>
    /// Alle Fenster der Tests laufen auf einem Thread: Mono stellt BeginInvoke und die
    /// Rückmeldungen des BackgroundWorker immer dem Thread zu, der das erste Fenster erzeugt hat.
    /// </summary>
    static class Ui
    {
        private static readonly BlockingCollection<Action> mAuftraege = new BlockingCollection<Action>();

        static Ui()
        {
            Thread t = new Thread(() => { foreach (Action a in mAuftraege.GetConsumingEnumerable()) a(); });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        public static void Run(Action Auftrag)
        {
            Exception fehler = null;
            ManualResetEventSlim fertig = new ManualResetEventSlim();
            mAuftraege.Add(() =>
            {
                try { Auftrag(); }
                catch (Exception ex) { fehler = ex; }
                fertig.Set();
            });
            fertig.Wait();
            if (fehler != null) ExceptionDispatchInfo.Capture(fehler).Throw();
        }
    }
}
