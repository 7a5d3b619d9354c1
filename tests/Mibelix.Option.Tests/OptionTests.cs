/*
 * Each test points the ini setting at a file in its own temporary folder before calling
 * MibelixOption. Dispose removes the folder but leaves the setting pointing at it. Most tests
 * write through MibelixOption and read back through it or through another reader of the same file.
 * The INI tests call clsINIFile directly on files they write themselves, and the colour test
 * builds a small database table first.
 */
using System;
using System.IO;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using MibelixMessageBox7;
using Xunit;

namespace Mibelix.Option.Tests
{
    /// <summary>
    /// Settings, flags, rights and function gates go through MibelixOption into the component
    /// and its per-user option file, as the parts call them. The component's state is shared by
    /// the process, so these tests run in one class, each with its own option file.
    /// </summary>
    public class OptionTests : IDisposable
    {
        private readonly string mDir;
        private readonly string mIni;

        public OptionTests()
        {
            mDir = Path.Combine(Path.GetTempPath(), "MibelixOptionTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mDir);
            mIni = Path.Combine(mDir, "BanCoUser001.aop7");
            // The file itself is not created here; it appears only once something is written.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, mIni);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void SettingIsWrittenToTheUserFileAndReadBackByANewComponent()
        {
            // The options page stores the statements folder; the backup reads it under its own name.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPdfPath, @"D:\Auszüge\");

            // The setting lands in section Optionen under its enum name. clsMibelixMsgBox and the
            // alias AOSetAuszugsOrdner both read that same value.
            Assert.Equal(@"D:\Auszüge\", clsINIFile.ReadIniValue(mIni, "Optionen", "mibelixSetPdfPath"));
            mibelixEnSettings s = mibelixEnSettings.mibelixSetPdfPath;
            Assert.Equal(@"D:\Auszüge\", new clsMibelixMsgBox().MibelixBanCoGetSetting(ref s));
            Assert.Equal(@"D:\Auszüge\", MibelixOption.GetSetting(MibelixOption.mibelixSettings.AOSetAuszugsOrdner));
        }

        [Fact]
        public void FlagRoundTripKeepsOtherFlags()
        {
            // mibelixFlgBackupZip and MIBELIX_ZIP_BACKUP read the same flag, which clearing
            // ImportKeepXML leaves set. USBVersion, never written, reads false.
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgBackupZip, true);
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportKeepXML, true);
            Assert.True(MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportKeepXML));
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.ImportKeepXML, false);

            Assert.False(MibelixOption.GetFlag(MibelixOption.mibelixFlags.ImportKeepXML));
            Assert.True(MibelixOption.GetFlag(MibelixOption.mibelixFlags.MIBELIX_ZIP_BACKUP));
            Assert.False(MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgUSBVersion));
        }

        [Fact]
        public void UmlautFlagLeavesTheAccessOnlyFlagAlone()
        {
            // Setting the umlaut flag does not switch on the access flag next to it.
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgEbicsUmlauteErsetzen, true);

            Assert.True(MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgEbicsUmlauteErsetzen));
            Assert.False(MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgEbicsAbrufZugang));
        }

        [Fact]
        public void HexColourSettingIsReadAsNumberAndMissingColourGetsDefault()
        {
            // "&H0000FF00" is read as hex, so 0xFF00 = 65280, and it is read back through the
            // alias mibelixSetGridColorBack1. The unset form colour falls back to 0xFFFFFF.
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.netGridColor1, "&H0000FF00");

            Assert.Equal(0xFF00, MibelixOption.GetLong(MibelixOption.mibelixSettings.mibelixSetGridColorBack1));
            Assert.Equal(0xFFFFFF, MibelixOption.GetLong(MibelixOption.mibelixSettings.netFormColor));
        }

        [Fact]
        public void RightsAreGrantedOnlyUpToTheUsersLevel()
        {
            // A null rights text is refused and leaves no rights, so even Lesen is false.
            Assert.False(MibelixOption.ParseRights(null));
            Assert.False(MibelixOption.HasRight(MibelixOption.mibelixRights.Lesen));

            // The rights text has level 3 and one tab-separated account entry, and account ID 5 is
            // bound to that entry's bank code and number. Account 7, not bound, gets
            // RightsPHashSummen, while account 5 only gets Lesen. Send is refused at this level.
            Assert.True(MibelixOption.ParseRights("Mibelix-BanCo-Rights:3@Buchhaltung\t10020030/4711/=1"));
            MibelixOption.RightSetKontoId(5, "10020030", "4711", "");
            Assert.True(MibelixOption.HasRight(MibelixOption.mibelixRights.RightsPHashSummen, 7));
            Assert.False(MibelixOption.HasRight(MibelixOption.mibelixRights.mibelixRigSend));
            Assert.False(MibelixOption.HasRight(MibelixOption.mibelixRights.RightsPHashSummen, 5));
            Assert.True(MibelixOption.HasRight(MibelixOption.mibelixRights.Lesen, 5));
        }

        [Fact]
        public void LicensedFunctionsStayClosedWithoutLicence()
        {
            // With false as the second argument, Archiv and Multiglaeubiger stay closed while
            // Online is open.
            Assert.False(MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.mibelixFunArchiv, false));
            Assert.False(MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.kMultiglaeubiger, false));
            Assert.True(MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.mibelixFunOnline, false));
        }

        [Fact]
        public void IniFileReadsSectionValuesDefaultsAndKeepsOtherLinesOnWrite()
        {
            string file = Path.Combine(mDir, "update.ini");
            // The file has a comment line, spaces around "=" and a quoted value. The lookups show
            // that section and key names are matched without regard to case and that quotes are
            // removed.
            File.WriteAllText(file, "; Kommentar\r\n[Update]\r\nDate = 20240101\r\n[Changes]\r\nDate=\"20231231\"\r\n");

            Assert.Equal("20231231", clsINIFile.ReadIniValue(file, "changes", "DATE"));
            // A missing key gives "" or the given default, and a missing file also gives "".
            Assert.Equal("", clsINIFile.ReadIniValue(file, "Update", "MinVersion"));
            Assert.Equal("keine", clsINIFile.ReadIniValue(file, "Update", "BetaVer", "keine"));
            Assert.Equal("", clsINIFile.ReadIniValue(Path.Combine(mDir, "fehlt.ini"), "Update", "Date"));

            // Writing replaces an existing key, adds a new key to an existing section, and creates
            // a new section. The Changes section stays as it was.
            clsINIFile.WriteIniValue(file, "Update", "Date", "20240202");
            clsINIFile.WriteIniValue(file, "Update", "MinVersion", "7.1");
            clsINIFile.WriteIniValue(file, "Neu", "Key", "x");
            Assert.Equal("20240202", clsINIFile.ReadIniValue(file, "Update", "Date"));
            Assert.Equal("7.1", clsINIFile.ReadIniValue(file, "Update", "MinVersion"));
            Assert.Equal("20231231", clsINIFile.ReadIniValue(file, "Changes", "Date"));
            Assert.Equal("x", clsINIFile.ReadIniValue(file, "Neu", "Key"));
        }

        [Fact]
        public void PathsIniGivesBothPathsBack()
        {
            string file = Path.Combine(mDir, "Paths.ini");
            File.WriteAllText(file, "[Paths]\r\nCurUser=C:\\Benutzer\r\nAllUser=C:\\Alle\r\n");
            string cur = "", all = "";

            MibelixOption.ReadPathsIni(file, ref cur, ref all);

            Assert.Equal(@"C:\Benutzer", cur);
            Assert.Equal(@"C:\Alle", all);
        }

        [Fact]
        public void FarbenAreReadPerTypeAndReference()
        {
            string db = Path.Combine(mDir, "HbDat001.alfdb7");
            // The database starts as an empty file, and the Farben table is created with two rows
            // for reference -13, one of type 3 and one of type 5.
            File.WriteAllBytes(db, new byte[0]);
            Connection conn = new Connection(db);
            conn.Execute("CREATE TABLE Farben (ID INTEGER PRIMARY KEY, Typ INT, Ref INT, Farbe INT, Name TEXT)");
            conn.Execute("INSERT INTO Farben (Typ, Ref, Farbe) VALUES (3, -13, -16711936)");
            conn.Execute("INSERT INTO Farben (Typ, Ref, Farbe) VALUES (5, -13, -65536)");

            MibelixOption.Farben.LeseFarben(conn);
            conn.Close();

            // The lookup goes by type and then reference, so type 3 returns its stored colour
            // while a different reference or type 4 gives null.
            Assert.Equal(-16711936, MibelixOption.Farben.Typ(3).FarbeByRef(-13).Color);
            Assert.Null(MibelixOption.Farben.Typ(3).FarbeByRef(-14));
            Assert.Null(MibelixOption.Farben.Typ(4).FarbeByRef(-13));
        }
    }
}
