/*
 * Tests for the reminder reader. Each test points the process-wide reminder path setting at its
 * own temp folder and writes Remind.ini and Remind.dat there. It then creates clsReminder, whose
 * constructor reads both files and fills the due and preview lists. Dates are built relative to
 * today, so the split by lead days holds on any day. Removing an order rewrites Remind.dat, and
 * setting a property writes Remind.ini, which a second instance reads back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Mibelix.Banco.Option;
using Mibelix.Banco.Reminder;
using Xunit;

namespace Mibelix.Reminder.Tests
{
    /// <summary>
    /// clsReminder: the orders in Remind.dat (cp1252, as BanCo writes it) split into due and
    /// preview by the lead days of Remind.ini; a done order is written back.
    /// </summary>
    public class ReminderTests : IDisposable
    {
        /// <summary>
        /// Code page 1252 stores each umlaut as a single byte. The write-back test compares raw
        /// bytes, so the file must come back in this same encoding.
        /// </summary>
        private static readonly Encoding Ansi = Encoding.GetEncoding(1252);
        /// <summary>
        /// The trailing slash lets the helpers build file paths by plain concatenation.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "RemTest" + Guid.NewGuid().ToString("N")) + "/";

        public ReminderTests()
        {
            Directory.CreateDirectory(mDir);
            // The reminder path is shared state, so each test instance redirects it to its own
            // folder before any clsReminder is created. This relies on xUnit running the tests of
            // one class one after another.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.ReminderPath, mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        private static string Tag(int tage)
        {
            // Offset from today in yyyyMMdd form, for example -2 for two days ago; each Remind.dat
            // line carries this as its second field.
            return DateTime.Today.AddDays(tage).ToString("yyyyMMdd");
        }

        private void Dat(params string[] lines)
        {
            File.WriteAllLines(mDir + "Remind.dat", lines, Ansi);
        }

        private void Ini(string text)
        {
            // Every setting lives under [Settings]; the text passed in holds one or more key=value
            // lines separated by CRLF.
            File.WriteAllText(mDir + "Remind.ini", "[Settings]\r\n" + text + "\r\n");
        }

        [Fact]
        public void DueOrders_WithinLeadDays_SortedByDate()
        {
            Ini("Vorlauf=3");
            // With a lead of 3 days, offsets -2 and 3 are due, so the bound is inclusive, while 4
            // and 10 go to the preview list. Both lists are sorted by date, and the last line has
            // only three fields and shows up in neither list.
            Dat("H;" + Tag(10) + ";1;B;501;12;Müller",
                "H;" + Tag(3) + ";1;B;502;13;Müller",
                "H;" + Tag(-2) + ";2;S;503;0;Schäfer",
                "H;" + Tag(4) + ";2;B;504;14;Schäfer",
                "H;" + Tag(0) + ";1");

            var rem = new clsReminder();

            Assert.Equal(new[] { 503, 502 }, rem.FaelligeAuftraege.Select(a => a.AuftrID));
            Assert.Equal(new[] { 504, 501 }, rem.Vorschau.Select(a => a.AuftrID));
            // The order kind text follows from the fields after the date, here 2;S and 1;B.
            Assert.Equal("Sammel-Überweisung", rem.FaelligeAuftraege[0].Auftrag);
            Assert.Equal("Terminüberweisung", rem.FaelligeAuftraege[1].Auftrag);
            Assert.Equal("Müller", rem.FaelligeAuftraege[1].Username);
        }

        [Fact]
        public void LineWithoutUsername_IsReadWithEmptyName()
        {
            Ini("Vorlauf=0");
            // This line has six fields instead of seven, and the missing name is read as an empty
            // string instead of dropping the line. A lead of 0 makes both past orders due,
            // earliest first.
            Dat("H;" + Tag(-1) + ";1;B;501;12",
                "H;" + Tag(-2) + ";2;S;502;0;Schäfer");

            var rem = new clsReminder();

            Assert.Equal(new[] { 502, 501 }, rem.FaelligeAuftraege.Select(a => a.AuftrID));
            Assert.Equal("", rem.FaelligeAuftraege[1].Username);
        }

        [Fact]
        public void RemoveAuftrag_WritesRemindDatBack_InAnsi()
        {
            Ini("Vorlauf=0");
            Dat("Z;" + Tag(-1) + ";1;B;501;12;Müller",
                "H;" + Tag(-3) + ";2;S;502;0;Schäfer",
                "H;" + Tag(5) + ";1;B;503;15;Jörg");
            var rem = new clsReminder();
            // ID, not AuftrID, is the value RemoveAuftragAndWrite takes to find the order.
            int id = rem.FaelligeAuftraege.First(a => a.AuftrID == 502).ID;

            rem.RemoveAuftragAndWrite(id);

            var nl = Environment.NewLine;
            // Expected result: 502 is gone, the leading Z of the first line is written back as H,
            // and every line ends in the platform newline, all in code page 1252. A Remind.dat.del
            // file exists, and a new reader finds 501 due and the umlaut name intact in the
            // preview.
            Assert.Equal(Ansi.GetBytes("H;" + Tag(-1) + ";1;B;501;12;Müller" + nl + "H;" + Tag(5) + ";1;B;503;15;Jörg" + nl),
                File.ReadAllBytes(mDir + "Remind.dat"));
            Assert.True(File.Exists(mDir + "Remind.dat.del"));
            var neu = new clsReminder();
            Assert.Equal(new[] { 501 }, neu.FaelligeAuftraege.Select(a => a.AuftrID));
            Assert.Equal("Jörg", neu.Vorschau[0].Username);
        }

        [Fact]
        public void Settings_SavedInRemindIni_OutOfRangeReadAsZero()
        {
            var rem = new clsReminder();
            // Each setter writes to Remind.ini at once: a second instance reads the same values
            // back, and RunInTray is stored as 1.
            rem.Vorlauf = 2;
            rem.Erneut = 5;
            rem.RunInTray = true;

            Assert.Equal("1", clsINIFile.ReadIniValue(mDir + "Remind.ini", "Settings", "RunInTray"));
            var neu = new clsReminder();
            Assert.Equal(2, neu.Vorlauf);
            Assert.Equal(5, neu.Erneut);
            Assert.True(neu.RunInTray);

            // The values 20 and 8 lie outside the accepted ranges and read as 0; RunInTray=ja is
            // not understood and reads as false.
            Ini("Vorlauf=20\r\nErneut=8\r\nRunInTray=ja");
            neu = new clsReminder();
            Assert.Equal(0, neu.Vorlauf);
            Assert.Equal(0, neu.Erneut);
            Assert.False(neu.RunInTray);
        }

        [Fact]
        public void NoRemindDat_NothingReadOrWritten()
        {
            var rem = new clsReminder();

            // Without Remind.dat both calls return false, the lists stay empty, and no Remind.dat
            // or Remind.dat.* file is created.
            Assert.False(rem.ReadRemindDat(false));
            Assert.False(rem.WriteRemindDat(false));
            Assert.Empty(rem.FaelligeAuftraege);
            Assert.Empty(Directory.GetFiles(mDir, "Remind.dat*"));
        }
    }
}
