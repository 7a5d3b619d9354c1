/*
 * The constructor gives every test a fresh state. It creates a new temporary folder for the
 * all-user settings, builds a new wizard window, puts the Global fields back to CT-API with empty
 * values, and clears the recorded message boxes. The tests run a page's OnLoad or Plausi and then
 * check the result in three places. They reload the saved values with Global.ReadIni, read the
 * texts from MessageBox.Shown, and read the log file CTInst.log in the test folder. Dispose
 * deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Mibelix.Banco.CardReader;
using Mibelix.Banco.Option;
using Xunit;
using ChipTAN = Mibelix.Banco.Chipcard;

namespace Mibelix.CardReader.Tests
{
    /// <summary>
    /// The card-reader setup (014) and the chipTAN USB page (019) over the driver stand-in, which has
    /// no reader attached. The settings for all users go to a temporary folder. Global and the
    /// settings are shared by the process, so all tests are in this one class.
    /// </summary>
    public class CardReaderTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own folder.
        /// </summary>
        private readonly string mDir;

        public CardReaderTests()
        {
            // The "/" at the end lets Log join the file name directly.
            mDir = Path.Combine(Path.GetTempPath(), "MibelixCTTests_" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(mDir);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser, mDir);
            Global.gsPathAllUsers = mDir;
            // A new window means a new AutoErkennung page and a wizard whose Buttons dictionary is
            // empty.
            Global.gfrm = new MibelixCTInstall();
            Global.gProtokoll = Global.eProtokoll.ctapi;
            // Test 3 relies on these empty values: it expects gDriver to stay "" when nothing was
            // saved.
            Global.gReader = Global.gDriver = Global.gTime1 = Global.gTime2 = "";
            Global.gReaders = null;
            // Shown is static, so clearing it lets Single() see only this test's message.
            MessageBox.Shown.Clear();
        }

        public void Dispose()
        {
            // Any failure while deleting is swallowed, so cleanup never fails a test.
            try { Directory.Delete(mDir, true); } catch { }
        }

        private string Log()
        {
            // This throws if the pages wrote no log file to the folder.
            return File.ReadAllText(mDir + "CTInst.log");
        }

        [Fact]
        public void FertigStellen_SpeichertStandardleserUndTimeouts_DieDerAssistentWiederLiest()
        {
            AutoErkennung ae = Global.gfrm.ae;
            ae.grdReaders.Items.Add(new clsLeser { Reader = "Leser A", Driver = "ctA.dll", Port = "1" });
            ae.grdReaders.Items.Add(new clsLeser { Reader = "Leser B", Driver = "ctB.dll", Port = "1", isStandard = true });
            ae.txtT1.Text = "45";
            ae.txtT2.Text = "12";
            Global.gProtokoll = Global.eProtokoll.pcsc;

            // Only "Leser B" is marked isStandard, so its driver ctB.dll is expected to be saved.
            Assert.True(ae.Plausi());

            // The globals are cleared and the protocol is set back to ctapi, so ReadIni and
            // SetProtokoll must get pcsc, ctB.dll, 45 and 12 from the saved settings.
            Global.gDriver = Global.gTime1 = Global.gTime2 = "";
            Global.gProtokoll = Global.eProtokoll.ctapi;
            Global.ReadIni();
            Assert.Equal("ctB.dll", Global.gDriver);
            Assert.Equal("45", Global.gTime1);
            Assert.Equal("12", Global.gTime2);
            Assert.Equal("Leser B", MibelixOption.ReadIni(Global.INI_SECTION, "Reader", true));

            // A new Protokoll page has to take pcsc from the stored settings and check the
            // matching radio button.
            Protokoll p = new Protokoll();
            p.SetProtokoll();
            Assert.Equal(Global.eProtokoll.pcsc, Global.gProtokoll);
            Assert.True(p.rbPCSC.IsChecked);
        }

        [Fact]
        public void Zeitueberschreitung_AbbrechenBehaeltDieZeiten_OkWirdGespeichert()
        {
            AutoErkennung ae = Global.gfrm.ae;
            Global.gTime1 = Global.gTime2 = "30";
            ae.OnLoad();
            // The click handler is private, so it is found by reflection and called with a null
            // sender.
            System.Reflection.MethodInfo btnTimeout = typeof(AutoErkennung).GetMethod("btnTimeout_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // A null OkTimes makes the Timeout replacement act as if cancelled (DialogResult
            // false), so both times must stay "30".
            Timeout.OkTimes = null;
            btnTimeout.Invoke(ae, new object[] { null, new RoutedEventArgs() });
            Assert.Equal("30", Global.gTime1);
            Assert.Equal("30", Global.gTime2);

            Timeout.OkTimes = new[] { "45", "12" };
            btnTimeout.Invoke(ae, new object[] { null, new RoutedEventArgs() });
            // The new times are saved only through Plausi, which needs a reader marked as
            // standard.
            ae.grdReaders.Items.Add(new clsLeser { Reader = "Leser A", Driver = "ctA.dll", Port = "1", isStandard = true });
            Assert.True(ae.Plausi());

            // After clearing, ReadIni must give back the values from the OK dialog, 45 and 12.
            Global.gTime1 = Global.gTime2 = "";
            Global.ReadIni();
            Assert.Equal("45", Global.gTime1);
            Assert.Equal("12", Global.gTime2);
        }

        [Fact]
        public void FertigStellen_OhneMarkiertenStandardleser_BleibtAufDerSeiteUndSpeichertNichts()
        {
            AutoErkennung ae = Global.gfrm.ae;
            ae.grdReaders.Items.Add(new clsLeser { Reader = "Leser A", Driver = "ctA.dll", Port = "1" });

            // No reader is marked as standard, so Plausi must fail with exactly one message and
            // save nothing.
            Assert.False(ae.Plausi());

            Assert.StartsWith("Bitte markieren Sie Ihren gewünschten Standardleser", MessageBox.Shown.Single());
            Global.ReadIni();
            Assert.Equal("", Global.gDriver);
        }

        [Fact]
        public void Erkennung_OhneAngeschlossenenLeser_MeldetKeinenLeserUndLaesstNichtWeiter()
        {
            Protokoll p = new Protokoll();

            // OnLoad returns true even when no reader is found. The failure shows up in gReaders,
            // the label, the hidden list and the disabled button.
            Assert.True(p.OnLoad());

            Assert.Empty(Global.gReaders);
            Assert.StartsWith("Es konnte kein Chipkartenleser gefunden werden.", (string)p.lblInfo.Content);
            Assert.Equal(Visibility.Hidden, p.lstReaders.Visibility);
            // Buttons[1] throws if the page never called EnableButton(1, ...), so this also checks
            // that the call was made.
            Assert.False(Global.gfrm.wiz.Buttons[1]);
            Assert.False(p.Plausi());
            Assert.Contains("Es konnte kein Chipkartenleser gefunden werden", Log());

            // Die PC/SC-Erkennung eines genannten Lesers scheitert an der Verbindung und meldet das.
            Global.gProtokoll = Global.eProtokoll.pcsc;
            Global.gReader = "Leser A";
            AutoErkennung ae = Global.gfrm.ae;
            // With PC/SC and a named reader, the detection must fail, leave the grid empty and
            // show one message naming the reader.
            Assert.False(ae.DoAutoErkennung());
            Assert.Empty(ae.grdReaders.Items);
            Assert.Contains("Leser A", MessageBox.Shown.Single());
            Assert.Contains("AutoErkennung-PC/SC\tCatch", Log());
        }

        [Fact]
        public void ChipTAN_LiestDasProtokollDerKartenleserEinrichtung()
        {
            // The chipTAN page has its own Global in the Chipcard namespace. The test checks that
            // it takes its protocol from what the card-reader setup saved.
            ChipTAN.Protokoll p = new ChipTAN.Protokoll();

            // Vor jeder Einrichtung gilt CT-API.
            Assert.True(p.OnLoad());
            Assert.Equal(ChipTAN.Global.eProtokoll.ctapi, ChipTAN.Global.gProtokoll);
            Assert.True(p.rbCTAPI.IsChecked);

            Global.gProtokoll = Global.eProtokoll.pcsc;
            // Saving a reader while the protocol is pcsc should make the chipTAN page's next
            // OnLoad switch to pcsc.
            Assert.True(Global.WriteIni(new clsLeser { Reader = "Leser A", Driver = "Leser A", Port = "1" }));

            Assert.True(p.OnLoad());
            Assert.Equal(ChipTAN.Global.eProtokoll.pcsc, ChipTAN.Global.gProtokoll);
            Assert.True(p.rbPCSC.IsChecked);
            Assert.StartsWith("Es konnte kein Chipkartenleser gefunden werden.", (string)p.lblInfo.Content);
            Assert.False(p.Plausi());
        }
    }
}
