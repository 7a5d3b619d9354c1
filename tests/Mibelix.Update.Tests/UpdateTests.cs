/*
 * Runs clsUpdate against a local update server on a free loopback port, with the program folders
 * pointed at a fresh temporary directory. Helpers write the installed version and date into
 * MibelixOption and build the update.ini text. The server hands that text out, or WriteIni places
 * it straight into clsUpdate's update folder, so CheckUpdate can be called without a download. The
 * tests check what CheckUpdate offers from the Date, MinVersion, alle and Changes entries.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mibelix.Banco.Option;
using Mibelix.Banco.Update;
using Xunit;

namespace Mibelix.Update.Tests
{
    /// <summary>
    /// clsUpdate: update.ini from the update server (the loopback stand-in), read and compared with
    /// the installed version, as the start page runs it (DownloadIni, then CheckUpdate on
    /// DownloadFinished).
    /// </summary>
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// The trailing slash matters because later paths are built by plain concatenation, such as
        /// mDir + "server".
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "UpdTest" + Guid.NewGuid().ToString("N")) + "/";
        private readonly UpdateServer.UpdateServer mServer;

        public UpdateTests()
        {
            Directory.CreateDirectory(mDir + "server");
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser, mDir);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAppData, mDir);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.os_Data, mDir);
            // Opens a listener on port 0 only to learn a free port number, then releases it for
            // UpdateServer.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            mServer = new UpdateServer.UpdateServer(mDir + "server", port);
            mServer.Start();
            // UpdateUrl is static and is set before any test creates a clsUpdate.
            clsUpdate.UpdateUrl = mServer.Url;
        }

        public void Dispose()
        {
            mServer.Dispose();
            Directory.Delete(mDir, true);
        }

        private static void Installed(string version, string date)
        {
            // These settings are process-wide, so each test sets both before calling CheckUpdate.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.os_Update, version);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.os_UpdateDate, date);
        }

        private static string Ini(string date, string minVersion, string alle, string changes)
        {
            // alle holds version*file*size*date. Each Changes line holds version=text, with the
            // items separated by a backslash, as the first test's asserts show.
            return "[Update]\r\nDate=" + date + "\r\nMinVersion=" + minVersion + "\r\nInfoURL=http://127.0.0.1/info.html\r\nalle=" + alle
                + "\r\n\r\n[Changes]\r\n" + changes + "\r\n";
        }

        private static void WriteIni(clsUpdate upd, string ini)
        {
            Directory.CreateDirectory(upd.UpdatePath);
            File.WriteAllText(upd.UpdatePath + "update.ini", ini);
        }

        [Fact]
        public void UpdateIniFromServer_OffersNewerUpdate()
        {
            File.WriteAllText(mDir + "server/update.ini", Ini("20240610", "7.1", "7.4*BanCo7Setup.exe*84*07.06.2024", "7.4=Neue Kontoauswahl\\SEPA-Prüfung verbessert"));
            Installed("7.2", "20240101");

            var upd = new clsUpdate();
            var done = new ManualResetEventSlim();
            upd.DownloadFinished += () => done.Set();
            // The ini can be checked only once DownloadFinished fires, so the test waits for that
            // signal; on timeout, the last message box text becomes the failure message.
            Assert.True(upd.DownloadIni());
            Assert.True(done.Wait(10000), System.Windows.MessageBox.LastText);

            Assert.True(upd.CheckUpdate());
            Assert.Equal("7.4", upd.Version);
            Assert.Equal("BanCo7Setup.exe", upd.FileName);
            Assert.Equal("84", upd.Size);
            // The single backslash in the Changes entry splits it into these two items.
            Assert.Equal(new[] { "Neue Kontoauswahl", "SEPA-Prüfung verbessert" }, upd.Changes);
        }

        [Fact]
        public void CheckUpdate_NeedsNewerDateAndAtLeastMinVersion()
        {
            var upd = new clsUpdate();
            WriteIni(upd, Ini("20240610", "7.1", "7.4*BanCo7Setup.exe*84*07.06.2024", "7.4="));

            // Date 20240610 equals the installed date, so nothing is offered. With 7.0, the newer
            // date is not enough under MinVersion 7.1. Version 7.1 meets the minimum, so the bound
            // is inclusive.
            Installed("7.2", "20240610");
            Assert.False(upd.CheckUpdate());   // same date: nothing new
            Installed("7.0", "20240101");
            Assert.False(upd.CheckUpdate());   // below MinVersion
            Installed("7.1", "20240101");
            Assert.True(upd.CheckUpdate());
        }

        [Fact]
        public void CheckUpdate_IncompleteEntry_NoUpdate()
        {
            var upd = new clsUpdate();
            // alle has three fields instead of four, so the entry is rejected and neither a
            // version nor a change list is kept.
            WriteIni(upd, Ini("20240610", "7.1", "7.4*BanCo7Setup.exe*84", "7.4=x"));
            Installed("7.2", "20240101");

            Assert.False(upd.CheckUpdate());
            Assert.Null(upd.Version);
            Assert.Empty(upd.Changes);
        }
    }
}
