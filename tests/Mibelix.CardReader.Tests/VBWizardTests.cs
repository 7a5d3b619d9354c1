/*
 * Calls the wizard entry through IWizardHelper. Values are set with SetValue, and Start opens one
 * of the replacement windows by name. The checks look at the returned result string and at the
 * entries in the static Fenster.Log, which the constructor clears for each test.
 */
using System;
using Mibelix.Banco.Db;
using Mibelix.Banco.VBWizard;
using Testing;
using Xunit;

namespace Mibelix.CardReader.Tests
{
    /// <summary>
    /// The wizard entry (034) as a macro calls it. The wizard windows are plain replacements that
    /// record what is opened (Windows.cs).
    /// </summary>
    public class VBWizardTests
    {
        public VBWizardTests()
        {
            Fenster.Log.Clear();
        }

        [Fact]
        public void Werte_GeltenBisClearOderDemNaechstenStart()
        {
            IWizardHelper w = new VBWizard();
            w.SetValue("Konto", "1");
            w.SetValue("Betrag", "9,99");
            w.SetValue("Konto", "2");

            // Setting "Konto" twice keeps both entries, so Count is 3 and GetValue returns the
            // first value, "1".
            Assert.Equal(3, w.Count());
            Assert.Equal("1", w.GetValue("Konto"));
            Assert.Equal("9,99", w.GetValue("Betrag"));
            Assert.Throws<ArgumentOutOfRangeException>(() => w.GetValue("Fehlt"));

            w.Clear();
            Assert.Equal(0, w.Count());

            w.SetValue("Konto", "1");
            // Start clears the values even when the name opens nothing.
            w.Start("Unbekannt", null, "");
            Assert.Equal(0, w.Count());
        }

        [Fact]
        public void Start_MitUnbekanntemNamen_OeffnetNichts()
        {
            IWizardHelper w = new VBWizard();

            Assert.Equal("", w.Start("Unbekannt", null, "backup"));
            Assert.Equal("", w.Start("ctinstall", null, ""));

            Assert.Empty(Fenster.Log);
        }

        [Fact]
        public void Start_OeffnetDenAssistentenNachOption_UndBehaeltDieDatenbank()
        {
            IWizardHelper w = new VBWizard();

            // The replacement MibelixBackup passes a null database, so the log shows "-". Its
            // Result 1 comes back as "1".
            Assert.Equal("1", w.Start("Backup", new Connection(), "backup_auto"));
            Assert.Equal(new[] { "new MibelixBackup - backup_auto", "Close MibelixBackup" }, Fenster.Log);

            Fenster.Log.Clear();
            // Null was passed, but the log shows "db", so the connection from the Backup call is
            // used. The null option leaves only a trailing space.
            Assert.Equal("2", w.Start("Import", null, null));
            Assert.Equal(new[] { "new MibelixImport db ", "ShowDialog MibelixImport", "Close MibelixImport" }, Fenster.Log);

            Fenster.Log.Clear();
            // Export with "sofort" logs only the window's creation and returns "".
            Assert.Equal("", w.Start("Export", null, "sofort"));
            Assert.Equal(new[] { "new MibelixExport db sofort" }, Fenster.Log);

            Fenster.Log.Clear();
            // The four-argument export constructor joins option, ID and account into the logged
            // option: "clipboard 17 3".
            w.ExportUmsaetze(null, "clipboard", "17", 3);
            Assert.Equal(new[] { "new MibelixExport db clipboard 17 3", "Close MibelixExport" }, Fenster.Log);
        }
    }
}
