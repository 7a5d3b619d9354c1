/*
 * Checks the HBCI segment parser and the readers built on it: UPD accounts, BPD files and the
 * configuration file. Each test instance gets its own temp folder, which the constructor creates
 * and Dispose removes with its content, and the BPD loader and config file are pointed at it. Some
 * results are read from static members (MibelixUPD.KundenID, MibelixBPD.HbciVersion), while
 * accounts stay per MibelixUPD instance, as the login test shows. The config tests read back
 * through a second instance that never calls SetXmlPath, so the path set on the first instance is
 * seen by the second.
 */
using System;
using System.IO;
using System.Linq;
using Mibelix.Banco.Hbci;
using Xunit;

namespace Mibelix.Hbci.Tests
{
    /// <summary>
    /// The segment parser and what reads through it (UPD accounts, BPD files), and the HBCI
    /// configuration file.
    /// </summary>
    public class HbciTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps repeated runs apart.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "HbciTest" + Guid.NewGuid().ToString("N"));

        public HbciTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void Segment_SplitsElementsAndSubElements_WithEscapesAndBinaryData()
        {
            // '+' separates elements, ':' separates sub-elements, and the first unescaped
            // apostrophe ends the segment, so the trailing HIUPA part is not read. "?+" escapes
            // the plus, giving one element "DE02+1", and "@5@" marks five bytes taken as they are,
            // so "a:b+'" neither splits nor ends anything. That leaves five elements: header,
            // account, escaped text, binary, EUR.
            MibelixSegment seg = new MibelixSegment("HIUPD:60:6:4+4711::280:12030000+DE02?+1+@5@a:b+'+EUR'HIUPA:61:4");

            // The header "HIUPD:60:6:4" gives the code first and version 6 as its third part.
            Assert.Equal("HIUPD", seg.Kennung);
            Assert.Equal(6, seg.Version);
            Assert.Equal(5, seg.Elemente.Count);
            Assert.Equal(new[] { "4711", "", "280", "12030000" }, seg.Elemente[1].SubElemente.Select(e => e.Value));
            Assert.Equal("DE02+1", seg.Elemente[2].Value);
            Assert.Equal("a:b+'", seg.Elemente[3].Value);
            // Binary data stays one sub-element, whatever separators it holds.
            Assert.Single(seg.Elemente[3].SubElemente);
            // By name, Kundenid and Kontoart land on elements 3 and 4 here; Kontowaehrung lies
            // past the end and yields "" rather than failing.
            Assert.Equal("12030000", seg.GetValue(Elements.Kontoverbindung, SubElements.Kreditinstitutcode));
            Assert.Equal("a:b+'", seg.GetValue(Elements.Kundenid));
            Assert.Equal("EUR", seg.GetValue(Elements.Kontoart));
            Assert.Equal("", seg.GetValue(Elements.Kontowaehrung));
            // ToString writes the escape and the binary length back and ends with the terminating
            // apostrophe.
            Assert.Equal("HIUPD:60:6:4+4711::280:12030000+DE02?+1+@5@a:b+'+EUR'", seg.ToString());
        }

        [Fact]
        public void Upd_AccountWithItsPermittedTransactions()
        {
            MibelixUPD upd = new MibelixUPD();
            upd.Clear();
            // HIUPA sets the customer ID, read back below through the static MibelixUPD.KundenID.
            upd.AddUPA(new MibelixSegment("HIUPA:5:4:3+KD0815+3+0'"));
            // Version 6 layout: account, IBAN, customer ID, type, currency, owner, product, then
            // permitted transactions; HKXYZ is absent from the expected keys, so a code outside
            // GVCodes is dropped while the rest keep their order.
            upd.AddUPD(new MibelixSegment("HIUPD:6:6:3+1234567::280:12030000+DE02120300000001234567+KD0815+1+EUR+Max Muster++Girokonto++HKSAL:1+HKCCS:1:E:1000,:EUR:7+HKXYZ:1+HKKAZ:1'"));
            // Version 4 has fewer fields before the currency, so field positions have to follow
            // the version in the header.
            upd.AddUPD(new MibelixSegment("HIUPD:7:4:3+7654321::280:12030000+KD0815+EUR+Erika Muster++Sparkonto++HKSAL:1'"));

            Assert.Equal("KD0815", MibelixUPD.KundenID);
            Assert.Equal(2, upd.Konten.Count);
            MibelixUPDKonto k = upd.Konten[0];
            Assert.Equal("1234567", k.Nummer);
            Assert.Equal("12030000", k.BLZ);
            Assert.Equal("EUR", k.Waehrung);
            Assert.Equal("KD0815", k.KundenID);
            Assert.Equal("Girokonto", k.Kontoproduktbezeichnung);
            Assert.Equal("Max Muster", k.Kontoinhaber.GetText(0));
            Assert.Equal(new[] { GVCodes.HKSAL, GVCodes.HKCCS, GVCodes.HKKAZ }, k.GVs.Keys.ToArray());
            // version 4 has neither IBAN nor account type
            Assert.Equal("Sparkonto", upd.Konten[1].Kontoproduktbezeichnung);
            Assert.Equal(new[] { GVCodes.HKSAL }, upd.Konten[1].GVs.Keys.ToArray());
        }

        [Fact]
        public void Upd_EachLoginKeepsItsOwnAccounts()
        {
            MibelixUPD first = new MibelixUPD();
            first.AddUPD(new MibelixSegment("HIUPD:6:4:3+1234567::280:12030000+KD0815+EUR+Max Muster++Girokonto++HKSAL:1'"));
            MibelixUPD second = new MibelixUPD();
            second.AddUPD(new MibelixSegment("HIUPD:6:4:3+7654321::280:37040044+KD4711+EUR+Erika Muster++Sparkonto++HKSAL:1'"));

            Assert.Equal(new[] { "1234567" }, first.Konten.Select(k => k.Nummer));
            // Clear on one instance leaves the other instance's list untouched.
            second.Clear();
            Assert.Empty(second.Konten);
            Assert.Single(first.Konten);
        }

        [Fact]
        public void BpdFile_GivesTheHighestSupportedHbciVersion_MissingFileKeepsIt()
        {
            // The file name is bank code, underscore, version; HIBPA lists 220 and 300, and Load
            // is expected to take the higher one.
            File.WriteAllText(Path.Combine(mDir, "12030000_300.bpd"),
                "HIBPA:5:3:4+12+280:12030000+Testbank+3+1+220:300+0'\r\nHIKOM:6:4:4+280:12030000+1+3:https?://bank.example'");
            MibelixBPDLoaderFile loader = new MibelixBPDLoaderFile();
            loader.SetBpdPath(mDir);
            loader.Load("12030000", 300);
            Assert.Equal("300", MibelixBPD.HbciVersion);

            // No file for this bank code, so the static version keeps its previous value.
            loader.Load("99999999", 300);
            Assert.Equal("300", MibelixBPD.HbciVersion);
        }

        [Fact]
        public void ConfigFile_KeepsSystemIdAndSignatureIdPerUser()
        {
            MibelixHbciConfigFile cfg = new MibelixHbciConfigFile();
            cfg.SetXmlPath(mDir);
            // Each Set call writes the file; the second instance reads the same folder without
            // SetXmlPath.
            cfg.Load();
            cfg.SetKSID("12030000", "user1", "KSID-1");
            cfg.SetSigID("12030000", "user1", 7);

            MibelixHbciConfigFile again = new MibelixHbciConfigFile();
            again.Load();
            Assert.Equal("KSID-1", again.GetKSID("12030000", "user1"));
            Assert.Equal(7, again.GetSigID("12030000", "user1"));
            // A user without an entry gets signature ID 1.
            Assert.Equal(1, again.GetSigID("12030000", "user2"));
        }

        [Fact]
        public void ConfigFile_IncrementedSignatureIdIsKept()
        {
            MibelixHbciConfigFile cfg = new MibelixHbciConfigFile();
            cfg.SetXmlPath(mDir);
            cfg.Load();
            cfg.SetSigID("12030000", "user1", 7);
            // 7 becomes 8, and a fresh instance loading the file sees 8 as well.
            cfg.IncrementSigID("12030000", "user1");

            Assert.Equal(8, cfg.GetSigID("12030000", "user1"));
            MibelixHbciConfigFile again = new MibelixHbciConfigFile();
            again.Load();
            Assert.Equal(8, again.GetSigID("12030000", "user1"));
        }
    }
}
