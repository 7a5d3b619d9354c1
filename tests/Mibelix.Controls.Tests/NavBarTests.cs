/*
 * Tests EvtaLor, a navigation control that holds a DevExpress NavBarControl. Show hosts it in a
 * form and collects every key that its ItemClicked event reports. Each test adds headers and
 * entries, finds the inner NavBarControl and its groups, and sends left clicks through Click at
 * hit-tested points. The assertions compare the reported keys and each group's Expanded state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using Mibelix.Banco.Controls.Controls;
using Xunit;

namespace Mibelix.Controls.Tests
{
    public class NavBarTests
    {
        private static EvtaLor Show(Form form, List<string> clicked)
        {
            // Filling the form gives the groups the form's height, which Click scans row by row.
            var nav = new EvtaLor { Dock = DockStyle.Fill };
            form.Controls.Add(nav);
            // Keys are appended in the order reported, so the assertions compare whole sequences.
            nav.ItemClicked += key => clicked.Add(key);
            form.Show();
            // The designer's sample group goes first, as the host does.
            nav.Clear();
            return nav;
        }

        /// <summary>A mouse click on the caption of the group, or on its first shown link.</summary>
        private static void Click(NavBarControl bar, NavBarGroup group, bool caption)
        {
            // Scans y downward at x = 10 for the first row whose hit info names the group and
            // matches the caption flag. With caption false, that is the top of the group's first
            // shown link. First throws if there is no such row.
            int y = Enumerable.Range(0, bar.Height).First(i =>
            {
                NavBarHitInfo hi = bar.CalcHitInfo(new Point(10, i));
                return hi.Group == group && hi.InGroupCaption == caption;
            });
            // OnMouseClick is protected on Control, so it is called by reflection, 2 pixels below
            // the first matching row so the click lands inside it.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, y + 2, 0) });
        }

        [Fact]
        public void AClickedLinkReportsItsKey_AndOpeningAGroupItsFirstEntry()
        {
            var clicked = new List<string>();
            new Ui().Run(() =>
            {
                using (var form = new Form { Width = 200, Height = 400 })
                {
                    EvtaLor nav = Show(form, clicked);
                    nav.AddHeader("konten", "Konten", "Übersicht", true);
                    nav.AddText("giro", "Girokonto", true);
                    nav.AddText("spar", "Sparbuch", true);
                    nav.AddHeader("zahlung", "Zahlungen", "Zahlung", false);
                    nav.AddText("ueb", "Überweisung", true);
                    NavBarControl bar = Ui.All(nav).OfType<NavBarControl>().Single();
                    NavBarGroup[] groups = bar.Groups.Cast<NavBarGroup>().ToArray();
                    NavBarGroup konten = groups[0], zahlung = groups[1];
                    // Selecting spar from the host reports nothing. The click on Konten's first
                    // shown link reports giro, and opening Zahlungen reports its first entry, ueb.
                    nav.SelectItem("spar");

                    Click(bar, konten, false);
                    Ui.WaitFor(() => clicked.Count == 1);
                    Click(bar, zahlung, true);
                    Assert.True(zahlung.Expanded);
                    Assert.Equal(new[] { "giro", "ueb" }, clicked);
                }
            });
        }

        [Fact]
        public void ADisabledEntry_IsNotReported_WhenClickedOrFirstInAnOpenedGroup()
        {
            var clicked = new List<string>();
            new Ui().Run(() =>
            {
                using (var form = new Form { Width = 200, Height = 400 })
                {
                    EvtaLor nav = Show(form, clicked);
                    nav.AddHeader("konten", "Konten", "Übersicht", true);
                    // Each group starts with a disabled entry, depot and ausland. Neither the
                    // click on the first link nor opening Zahlungen may report anything, not even
                    // the enabled entry that follows.
                    nav.AddText("depot", "Depot", false);
                    nav.AddText("giro", "Girokonto", true);
                    nav.AddHeader("zahlung", "Zahlungen", "Zahlung", false);
                    nav.AddText("ausland", "Auslandsüberweisung", false);
                    nav.AddText("ueb", "Überweisung", true);
                    NavBarControl bar = Ui.All(nav).OfType<NavBarControl>().Single();
                    NavBarGroup[] groups = bar.Groups.Cast<NavBarGroup>().ToArray();
                    nav.SelectItem("giro");

                    Click(bar, groups[0], false);
                    Click(bar, groups[1], true);
                    Assert.True(groups[1].Expanded);
                    Ui.WaitFor(() => clicked.Count > 0, 1);
                    Assert.Empty(clicked);
                }
            });
        }

        [Fact]
        public void SelectItem_OpensItsGroup_AndWithOnlyOneGroupOpenClosesTheOthers()
        {
            var clicked = new List<string>();
            new Ui().Run(() =>
            {
                using (var form = new Form { Width = 200, Height = 400 })
                {
                    EvtaLor nav = Show(form, clicked);
                    nav.OnlyOneGroupOpen = true;
                    nav.AddHeader("demo", "Demo", "Zusatz", false);
                    nav.AddText("demo1", "Demo-Konto", true);
                    nav.AddHeader("konten", "Konten", "Übersicht", true);
                    nav.AddText("giro", "Girokonto", true);
                    nav.AddHeader("zahlung", "Zahlungen", "Zahlung", false);
                    nav.AddText("ueb", "Überweisung", true);
                    NavBarGroup[] groups = Ui.All(nav).OfType<NavBarControl>().Single().Groups.Cast<NavBarGroup>().ToArray();

                    nav.SelectItem("giro");
                    // The groups are Demo, Konten and Zahlungen in that order. Selecting giro
                    // opens Konten, and selecting ueb opens Zahlungen and closes Konten, while
                    // Demo is expected to stay open both times.
                    Assert.Equal(new[] { true, true, false }, groups.Select(g => g.Expanded));
                    nav.SelectItem("ueb");
                    Assert.Equal(new[] { true, false, true }, groups.Select(g => g.Expanded));
                    // Selecting from the host reports nothing back.
                    Ui.WaitFor(() => clicked.Count > 0, 1);
                    Assert.Empty(clicked);
                }
            });
        }
    }
}
