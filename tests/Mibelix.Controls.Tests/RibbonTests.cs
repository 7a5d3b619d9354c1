/*
 * Tests UCRibbon in a small WinForms host. Host puts the ribbon into a shown form, records every
 * item name that its ItemClicked event reports, and finds tabs, group boxes and buttons by their
 * visible text. Favourites live in the process-wide Ribbon_Favs option as a list split by |, so
 * each test that depends on them writes the option before LoadSettings fills the Favoriten group.
 * The dialogs the ribbon opens, frmAddAuto and frmCustom, are answered by lambdas that set their
 * controls and press a button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibelix.Banco.Controls.Controls;
using Mibelix.Banco.Controls.Customization;
using Mibelix.Banco.Option;
using Xunit;

namespace Mibelix.Controls.Tests
{
    public class RibbonTests
    {
        /// <summary>The main program's part: a window with the ribbon that notes the reported items.</summary>
        private sealed class Host : IDisposable
        {
            public readonly Form Form = new Form { Width = 1100, Height = 300 };
            public readonly UCRibbon Ribbon = new UCRibbon { Dock = DockStyle.Top };
            public readonly List<string> Clicked = new List<string>();

            public Host()
            {
                Form.Controls.Add(Ribbon);
                // The handler is subscribed before Show, so every reported item lands in Clicked
                // in click order.
                Ribbon.ItemClicked += item => Clicked.Add(item);
                Form.Show();
            }

            public string[] Tabs
            {
                // Expects exactly one TabControl and returns the captions in page order; hidden
                // pages are left out, as the disabled-items test shows.
                get { return Ui.All(Ribbon).OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(t => t.Text).ToArray(); }
            }

            public string SelectedTab
            {
                get { return Ui.All(Ribbon).OfType<TabControl>().Single().SelectedTab.Text; }
            }

            public IEnumerable<Button> Buttons(string group)
            {
                // Group captions must be unique across all pages, since Single looks up the
                // GroupBox by its text on every page.
                return Ui.All(Ui.All(Ribbon).OfType<GroupBox>().Single(g => g.Text == group)).OfType<Button>();
            }

            public string[] Group(string group)
            {
                return Buttons(group).Select(b => b.Text).ToArray();
            }

            public Button Button(string group, string caption)
            {
                return Buttons(group).Single(b => b.Text == caption);
            }

            public void Dispose()
            {
                Form.Dispose();
            }
        }

        [Fact]
        public void LoadSettings_ShowsTheStoredFavourites_OrStoresTheDefaultSet()
        {
            new Ui().Run(() =>
            {
                using (var host = new Host())
                {
                    host.Ribbon.LoadSettings();
                    // The default set is shown by caption but stored by item name: Konten appears
                    // as Konten verwalten and Benutzerwechsel as Benutzer wechseln.
                    Assert.Equal(new[] { "Konten verwalten", "Benutzer wechseln", "Import", "Dauerauftrag", "Terminüberweisung" }, host.Group("Favoriten"));
                    Assert.Equal("Konten|Benutzerwechsel|Import|Dauerauftrag|Terminüberweisung", MibelixOption.GetSetting(MibelixOption.mibelixSettings.Ribbon_Favs));
                    // After LoadSettings, the Start tab is selected.
                    Assert.Equal("Start", host.SelectedTab);
                }
                // A stored list replaces the default set and keeps its own order, with
                // Sammelüberweisung first.
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.Ribbon_Favs, "Sammelüberweisung|Konten|Kategorien");
                using (var host = new Host())
                {
                    host.Ribbon.LoadSettings();
                    Assert.Equal(new[] { "Sammelüberweisung", "Konten verwalten", "Kategorien" }, host.Group("Favoriten"));
                }
            });
        }

        [Fact]
        public void AddAuto_OffersAFunctionOnItsSixthUse_AndNotAgainOnceDeclined()
        {
            var offered = new List<string>();
            new Ui()
                .Answer<frmAddAuto>(f =>
                {
                    string function = Ui.Find<Label>(f, "lblFunktion").Text;
                    offered.Add(function);
                    // Notes each offered function, then accepts Depot with cmdOk and declines any
                    // other function with cmdCancel.
                    Ui.Find<Button>(f, function == "Depot" ? "cmdOk" : "cmdCancel").PerformClick();
                })
                .Run(() =>
                {
                    MibelixOption.SetSetting(MibelixOption.mibelixSettings.Ribbon_Favs, "Import");
                    MibelixOption.SetFlag(MibelixOption.mibelixFlags.Ribbon_AutoAdd, true);
                    using (var host = new Host())
                    {
                        host.Ribbon.LoadSettings();
                        // Five uses of Depot offer nothing. The sixth opens the dialog, and the
                        // accepted function is appended after Import, both in the group and in
                        // Ribbon_Favs.
                        for (int i = 0; i < 5; i++)
                            host.Ribbon.AddAuto("Depot");
                        Assert.Empty(offered);
                        host.Ribbon.AddAuto("Depot");
                        Assert.Equal(new[] { "Depot" }, offered);
                        Assert.Equal(new[] { "Import", "Depot" }, host.Group("Favoriten"));
                        Assert.Equal("Import|Depot", MibelixOption.GetSetting(MibelixOption.mibelixSettings.Ribbon_Favs));

                        // Declined on its sixth use, a function is not offered again.
                        for (int i = 0; i < 7; i++)
                            host.Ribbon.AddAuto("Chart");
                        // Chart is used seven times: the sixth use offers it and is declined, and
                        // the seventh offers nothing, so offered gains only one Chart and the
                        // favourites stay as they were.
                        Assert.Equal(new[] { "Depot", "Chart" }, offered);
                        Assert.Equal(new[] { "Import", "Depot" }, host.Group("Favoriten"));
                    }
                });
        }

        [Fact]
        public void ItemClicked_ReachesTheHostWithTheItemName()
        {
            new Ui().Run(() =>
            {
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.Ribbon_Favs, "Import|Beenden");
                using (var host = new Host())
                {
                    host.Ribbon.LoadSettings();
                    // The favourite Beenden is reported as the designer item Ende.
                    host.Button("Favoriten", "Beenden").PerformClick();
                    Ui.WaitFor(() => host.Clicked.Count == 1);
                    // Export sits in the Im-/Export group of the Datei page, which is selected
                    // before its button is clicked. Clicked must then hold both names in click
                    // order.
                    host.Ribbon.selectPage("rbPageDatei");
                    host.Button("Im-/Export", "Export").PerformClick();
                    Ui.WaitFor(() => host.Clicked.Count == 2);
                    Assert.Equal(new[] { "Ende", "Export" }, host.Clicked);
                }
            });
        }

        [Fact]
        public void DisabledItemsAndHiddenPages_AreNotOffered()
        {
            new Ui().Run(() =>
            {
                using (var host = new Host())
                {
                    host.Ribbon.LoadSettings();
                    // Disables Export, hides the Extras page and hides ribbonPageGroup4 of Datei,
                    // which is the group captioned Server. Tabs then lists the four remaining
                    // pages.
                    host.Ribbon.disableItem("Export");
                    host.Ribbon.setVisiblePage("rbPageExtras", false);
                    host.Ribbon.setVisiblePageGroup("rbPageDatei", "ribbonPageGroup4", false);
                    Assert.Equal(new[] { "Start", "Datei", "Verwalten", "Hilfe" }, host.Tabs);

                    host.Ribbon.selectPage("rbPageDatei");
                    Assert.False(Ui.All(host.Ribbon).OfType<GroupBox>().Single(g => g.Text == "Server").Visible);
                    Button export = host.Button("Im-/Export", "Export");
                    Assert.False(export.Enabled);
                    // The click on the disabled button must not be reported, so the following
                    // Import click is the only entry in Clicked.
                    export.PerformClick();
                    host.Button("Im-/Export", "Import").PerformClick();
                    Ui.WaitFor(() => host.Clicked.Count == 1);
                    Assert.Equal(new[] { "Import" }, host.Clicked);

                    // Enabling Export acts on the same Button instance, and Extras comes back at
                    // its former place between Verwalten and Hilfe.
                    host.Ribbon.enableItem("Export");
                    host.Ribbon.setVisiblePage("rbPageExtras", true);
                    Assert.True(export.Enabled);
                    Assert.Equal(new[] { "Start", "Datei", "Verwalten", "Extras", "Hilfe" }, host.Tabs);
                }
            });
        }

        [Fact]
        public void SelectedPageChanging_LetsTheHostRefuseTheChange()
        {
            new Ui().Run(() =>
            {
                using (var host = new Host())
                {
                    host.Ribbon.LoadSettings();
                    var changes = new List<string>();
                    // The handler gets the internal page names and refuses each change by calling
                    // setSelectedPageChangingAllowed(false) from inside the event.
                    host.Ribbon.SelectedPageChanging += (from, to) =>
                    {
                        changes.Add(from + ">" + to);
                        host.Ribbon.setSelectedPageChangingAllowed(false);
                    };
                    host.Ribbon.selectPage("rbPageHilfe");
                    host.Ribbon.selectPage("rbPageHilfe");
                    // Both attempts start from rbPageStart because the first one was refused, and
                    // the shown tab stays Start.
                    Assert.Equal(new[] { "rbPageStart>rbPageHilfe", "rbPageStart>rbPageHilfe" }, changes);
                    Assert.Equal("Start", host.SelectedTab);
                }
            });
        }

        [Fact]
        public void Anpassen_StoresTheChosenFavouritesAndSettings()
        {
            string[] shown = null;
            new Ui()
                .Answer<frmCustom>(f =>
                {
                    // Notes the current favourites by caption and removes the one at index 1,
                    // Import. It then adds Depot from the full list, picks font size entry 2 and
                    // the minimised option, and confirms with cmdOk.
                    ListBox current = Ui.Find<ListBox>(f, "lstCurrent");
                    shown = current.Items.Cast<string>().ToArray();
                    current.SelectedIndex = 1;
                    Ui.Find<Button>(f, "cmdEntf").PerformClick();
                    ListBox all = Ui.Find<ListBox>(f, "lstAll");
                    all.SelectedItem = "Depot";
                    Ui.Find<Button>(f, "cmdHinzu").PerformClick();
                    Ui.Find<ComboBox>(f, "cboFontSize").SelectedIndex = 2;
                    Ui.Find<CheckBox>(f, "chkMinimized").Checked = true;
                    Ui.Find<Button>(f, "cmdOk").PerformClick();
                })
                .Run(() =>
                {
                    MibelixOption.SetSetting(MibelixOption.mibelixSettings.Ribbon_Favs, "Konten|Import");
                    using (var host = new Host())
                    {
                        host.Ribbon.LoadSettings();
                        host.Button("Menü", "Anpassen").PerformClick();
                        // After cmdOk in the dialog opened from Menü, Anpassen, the group shows
                        // Konten verwalten and Depot, and Ribbon_Favs holds those same captions.
                        Assert.Equal(new[] { "Konten verwalten", "Import" }, shown);
                        Assert.Equal(new[] { "Konten verwalten", "Depot" }, host.Group("Favoriten"));
                        Assert.Equal("Konten verwalten|Depot", MibelixOption.GetSetting(MibelixOption.mibelixSettings.Ribbon_Favs));
                        // Font size entry 2 is stored as 10 in the Ribbon section, and the
                        // minimised choice is stored as the Menu_Minimize flag.
                        Assert.Equal("10", MibelixOption.ReadIni("Ribbon", "FontSize", true));
                        Assert.True(MibelixOption.GetFlag(MibelixOption.mibelixFlags.Menu_Minimize));
                        // Anpassen is handled by the ribbon itself.
                        Ui.WaitFor(() => host.Clicked.Count > 0, 1);
                        Assert.Empty(host.Clicked);
                    }
                });
        }
    }
}
