/*
 * Runs MainWindow.Konvertiere on a per-user folder and an all-users folder built inside a unique
 * temp folder, then checks the result files and the log. Old .aop files hold values encrypted with
 * abCrypt.Crypt(value, true). Each one must get a .aop7 file beside it with those values in plain
 * text, while a .aop7 that already exists is left as it is and only noted in the log.
 */
using System;
using System.IO;
using Xunit;

namespace ConvertTo7.Tests
{
    /// <summary>
    /// The conversion that MainWindow runs on the two paths picked in frmPfade.
    /// </summary>
    public class ConvertTo7Tests : IDisposable
    {
        /// <summary>
        /// Ends in a slash, because the test builds paths by joining strings.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "Conv7_" + Guid.NewGuid().ToString("N")) + "/";

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void OldOptionFiles_AreDecryptedIntoAop7Files_AndLogged()
        {
            string sCur = mDir + "Benutzer/";
            string sAll = mDir + "Alle/";
            Directory.CreateDirectory(sCur);
            Directory.CreateDirectory(sAll + "Daten");
            // Only mibelixSetPdfPath is encrypted here; the plain StartMonate=12 must come out
            // unchanged.
            File.WriteAllText(sCur + "BanCoUser.aop", "[Optionen]\r\nmibelixSetPdfPath=" + abCrypt.Crypt(@"C:\Auszüge", true) + "\r\nStartMonate=12\r\n");
            File.WriteAllText(sAll + "Daten/BanCoUser001.aop", "[Flags]\r\nmibelixFlgUSBVersion=" + abCrypt.Crypt("1", true) + "\r\n");
            File.WriteAllText(sAll + "Daten/BanCoUser002.aop", "[Optionen]\r\nStartMonate=" + abCrypt.Crypt("6", true) + "\r\n");
            // An existing target with 24, so that an overwrite with the converted 6 would show.
            File.WriteAllText(sAll + "Daten/BanCoUser002.aop7", "[Optionen]\r\nStartMonate=24\r\n");

            string sLog = MainWindow.Konvertiere(sCur, sAll);

            Assert.Equal(new[] { "[Optionen]", @"mibelixSetPdfPath=C:\Auszüge", "StartMonate=12" }, File.ReadAllLines(sCur + "BanCoUser.aop7"));
            Assert.Equal(new[] { "[Flags]", "mibelixFlgUSBVersion=1" }, File.ReadAllLines(sAll + "Daten/BanCoUser001.aop7"));
            Assert.Equal("[Optionen]\r\nStartMonate=24\r\n", File.ReadAllText(sAll + "Daten/BanCoUser002.aop7"));
            // Konvertiere returns the log text and also writes it to Convert.log in the all-users
            // folder.
            Assert.Equal(sLog, File.ReadAllText(sAll + "Convert.log"));
            Assert.Contains(sCur + "BanCoUser.aop -> " + sCur + "BanCoUser.aop7", sLog);
            Assert.Contains(sAll + "Daten/BanCoUser001.aop -> " + sAll + "Daten/BanCoUser001.aop7", sLog);
            Assert.Contains(sAll + "Daten/BanCoUser002.aop7 ist schon vorhanden", sLog);
        }
    }
}
