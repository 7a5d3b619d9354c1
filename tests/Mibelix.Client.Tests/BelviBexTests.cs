/*
 * Runs BelviBex's non-public static Main by reflection with the given arguments, as the main
 * program would start it. The exit code that BelviBex sets is returned as the result. ExitCode is
 * reset before and after each run.
 */
using System;
using System.Reflection;
using Xunit;

namespace Mibelix.Client.Tests
{
    /// <summary>
    /// BelviBex wie vom Hauptprogramm gestartet: der Auftrag läuft über MibelixNet (Stand-in) und
    /// frmConnection, die den Exit-Code setzt.
    /// </summary>
    public class BelviBexTests
    {
        private static int Starte(params string[] args)
        {
            // Resetting first means a code left from an earlier run cannot pass as this run's
            // result.
            Environment.ExitCode = 0;
            try
            {
                // Main is found by name in the assembly loaded as "BelviBex". The call runs
                // through Ui.Run.
                Ui.Run(() => Assembly.Load("BelviBex").GetType("BelviBex.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { args }));
                return Environment.ExitCode;
            }
            finally
            {
                // The finally block clears the code even after an exception, so it does not stay
                // as the test process's exit code.
                Environment.ExitCode = 0;
            }
        }

        [Fact]
        public void Sync_RunsThroughBankAndAccounts_ExitCode0_NothingChanged()
        {
            using (TestDaten t = new TestDaten())
            {
                // The accounts are snapshotted before the run and compared after it, so a sync
                // must change none of them.
                string vorher = t.Konten();
                Assert.Equal(0, Starte("sync:1", "user:1"));
                Assert.Equal(vorher, t.Konten());
            }
        }

        [Fact]
        public void UnknownBankOrUser_ExitCode1()
        {
            using (TestDaten t = new TestDaten())
            {
                // Bank 9 and users 9 and 7 are not in the test data, so each run must end with
                // code 1.
                Assert.Equal(1, Starte("keysync:9", "user:1"));
                Assert.Equal(1, Starte("sync:1", "user:9"));
                Assert.Equal(1, Starte("einr", "user:7"));
            }
        }
    }
}
