using Mibelix.Banco.Wizard;
using Xunit;

namespace Mibelix.Wizard.Tests
{
    /// <summary>
    /// The wizard's page bookkeeping (WPF itself cannot run under Mono): which page Forward and
    /// Back reach, where the current index stands after removals, when a page is the last one.
    /// </summary>
    public class WizardPagesTests
    {
        private static WizardPages<string> Pages(params string[] names)
        {
            WizardPages<string> p = new WizardPages<string>();
            foreach (string n in names) p.Add(n, n, "");
            return p;
        }

        private static string Forward(WizardPages<string> p)
        {
            p.Current = p.ForwardTarget();
            return p.CurrentEntry.Page;
        }

        [Fact]
        public void Forward_SkipsCollapsedPages_AndStartsAgainAfterTheLast()
        {
            // 022, export of one transaction: Bereich, Konto and Exportname are collapsed.
            WizardPages<string> p = Pages("Start", "Konto", "Format", "Bereich", "Felder", "Datei", "Exportname");
            p[p.IndexOf("Bereich")].Visible = false;
            p[p.IndexOf("Konto")].Visible = false;
            p[p.IndexOf("Exportname")].Visible = false;

            Assert.Equal("Format", Forward(p));
            Assert.Equal("Felder", Forward(p));
            Assert.Equal("Datei", Forward(p));
            Assert.True(p.IsLast);
            Assert.Equal("Start", Forward(p));
        }

        [Fact]
        public void DisabledFirstPage_IsNeitherBackNorRestartTarget()
        {
            // 024 multipay: Start is disabled, the wizard begins on Format.
            WizardPages<string> p = Pages("Start", "Format", "Datei", "Info");
            p[0].Enabled = false;
            Assert.Equal("Format", Forward(p));
            Assert.Equal(-1, p.Previous(p.Current));
            Assert.Equal("Datei", Forward(p));
            Assert.Equal(1, p.Previous(p.Current));
            Assert.Equal("Info", Forward(p));
            Assert.Equal("Format", Forward(p));

            p[0].Enabled = true;
            Assert.Equal(0, p.Previous(p.Current));
        }

        [Fact]
        public void RemovingTheCurrentPage_ForwardReachesThePageThatFollowedIt()
        {
            // 024: Felder's Plausi parses the file and removes Felder itself.
            WizardPages<string> p = Pages("Start", "Format", "Datei", "Felder", "Vorschau", "Info");
            p.Current = 3;
            p.RemoveAt(p.IndexOf("Felder"));
            Assert.Equal("Datei", p.CurrentEntry.Page);
            Assert.Equal("Vorschau", Forward(p));

            // A page removed before the current one keeps the same page current.
            p.RemoveAt(p.IndexOf("Format"));
            Assert.Equal("Vorschau", p.CurrentEntry.Page);
        }

        [Fact]
        public void RemoveAfter_KeepsTheFirstPage_WhichIsThenTheLast()
        {
            // 039 without an update, 025 demo data: only the first page is left, Finish shows on it.
            WizardPages<string> p = Pages("Willkommen", "Details", "Download");
            p.Current = 2;
            p.RemoveAfter(0);
            Assert.Equal(1, p.Count);
            Assert.Equal("Willkommen", p.CurrentEntry.Page);
            Assert.True(p.IsLast);

            // Pages added again after a trim follow the kept one.
            p.Add("Details", "Details", "");
            Assert.False(p.IsLast);
            Assert.Equal("Details", Forward(p));
        }
    }
}
