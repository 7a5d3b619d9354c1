// Stand-in for the commercial DevExpress WinForms suite (XtraBars with the Ribbon): only the types
// and members that 037 (UCRibbon) uses. Drawn with plain WinForms: pages are tabs, groups are
// group boxes, item links are buttons, popup menus are context menus, tooltips a ToolTip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A command; groups show it through links, and a change shows in all of them.</summary>
    public class BarItem : Component
    {
        private string caption = "";
        private bool enabled = true;
        private BarItemVisibility visibility = BarItemVisibility.Always;
        private int largeImageIndex = -1;
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        public BarItem() { }

        public BarItem(BarManager manager, string caption)
        {
            this.caption = caption;
            if (manager != null) manager.Items.Add(this);
        }

        public string Name { get; set; } = "";
        public int Id { get; set; }
        /// <summary>
        /// This stub stores ImageIndex and RibbonStyle but never reads them. Every link is drawn as
        /// a button that shows the LargeImageIndex image from the ribbon's LargeImages. The
        /// DevExpress ribbon uses RibbonStyle to choose a large or small layout, and uses
        /// ImageIndex for small images.
        /// </summary>
        public int ImageIndex { get; set; } = -1;
        public SuperToolTip SuperTip { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; UpdateLinks(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; UpdateLinks(); }
        }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; UpdateLinks(); }
        }

        public int LargeImageIndex
        {
            get { return largeImageIndex; }
            set { largeImageIndex = value; UpdateLinks(); }
        }

        public event ItemClickEventHandler ItemClick;

        internal void OnClick()
        {
            if (enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        internal virtual BarItemLink CreateLink() { return new BarItemLink(this); }

        private void UpdateLinks()
        {
            foreach (BarItemLink link in Links) link.UpdateButton();
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
        internal override BarItemLink CreateLink() { return new BarButtonItemLink(this); }
    }

    /// <summary>
    /// In this stub a check item has no checked state and acts as a plain item. The DevExpress
    /// BarCheckItem has a Checked property that a click toggles.
    /// </summary>
    public class BarCheckItem : BarItem { }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
    }

    public class BarEditItem : BarItem
    {
        /// <summary>
        /// In this stub Edit is only stored, and a link to this item is still drawn as an ordinary
        /// button. The DevExpress ribbon shows the repository item as an in-place editor.
        /// </summary>
        public RepositoryItem Edit { get; set; }
    }

    /// <summary>One appearance of an item in a group, drawn as a button.</summary>
    public class BarItemLink
    {
        internal Button Button;

        internal BarItemLink(BarItem item) { Item = item; }

        public BarItem Item { get; }
        public string Caption { get { return Item.Caption; } }
        public bool Enabled { get { return Item.Enabled; } }

        /// <summary>The button's rectangle in the coordinates of the ribbon.</summary>
        public Rectangle Bounds
        {
            get
            {
                if (Button == null) return Rectangle.Empty;
                Rectangle r = Button.Bounds;
                for (Control c = Button.Parent; c != null && !(c is RibbonControl); c = c.Parent)
                    r.Offset(c.Location);
                return r;
            }
        }

        public SuperToolTip GetSuperTip() { return Item.SuperTip; }

        internal void UpdateButton()
        {
            if (Button == null) return;
            Button.Text = Item.Caption;
            Button.Enabled = Item.Enabled;
            // Every visibility other than Never leaves the button shown here, so OnlyInCustomizing
            // items appear at runtime too. In DevExpress such items are hidden outside
            // customization mode.
            Button.Visible = Item.Visibility != BarItemVisibility.Never;
            // The image list may still be short of the index (it is filled after the items are made).
            ImageList images = Button.ImageList;
            Button.ImageIndex = images != null && Item.LargeImageIndex < images.Images.Count ? Item.LargeImageIndex : -1;
        }
    }

    public class BarButtonItemLink : BarItemLink
    {
        internal BarButtonItemLink(BarButtonItem item) : base(item) { }
        public new BarButtonItem Item { get { return (BarButtonItem)base.Item; } }
    }

    public class BarItemLinkCollection : IEnumerable
    {
        private readonly List<BarItemLink> list = new List<BarItemLink>();

        internal event EventHandler Changed;

        public BarItemLink Add(BarItem item)
        {
            BarItemLink link = item.CreateLink();
            item.Links.Add(link);
            list.Add(link);
            Changed?.Invoke(this, EventArgs.Empty);
            return link;
        }

        public void Remove(BarItemLink link)
        {
            if (!list.Remove(link)) return;
            link.Item.Links.Remove(link);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            foreach (BarItemLink link in list) link.Item.Links.Remove(link);
            list.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class BarItems : IEnumerable<BarItem>
    {
        private readonly List<BarItem> list = new List<BarItem>();

        public void Add(BarItem item)
        {
            list.Add(item);
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items) Add(item);
        }

        public IEnumerator<BarItem> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>Holds the items of a form and hands popup menus to its controls.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager() { }
        public BarManager(IContainer container) : this() { container.Add(this); }

        public BarItems Items { get; } = new BarItems();
        public BarAndDockingController Controller { get; set; }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }

        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            control.ContextMenuStrip = menu == null ? null : menu.Strip;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The edge of a form where toolbars dock; no toolbars are used, so it stays empty.</summary>
    public class BarDockControl : Control
    {
        public BarDockControl() { Size = Size.Empty; }
    }

    /// <summary>A popup menu, shown as a WinForms context menu.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        internal readonly ContextMenuStrip Strip = new ContextMenuStrip();

        public PopupMenu() { }
        public PopupMenu(IContainer container) { container.Add(this); }

        public string Name { get; set; } = "";
        public RibbonControl Ribbon { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Strip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class BarAppearances
    {
        public AppearanceObject Bar { get; } = new AppearanceObject();
        public AppearanceObject StatusBar { get; } = new AppearanceObject();
    }

    public class DockingAppearances
    {
        public AppearanceObject ActiveTab { get; } = new AppearanceObject();
    }

    public class RibbonAppearances
    {
        public AppearanceObject FormCaption { get; } = new AppearanceObject();
    }

    public class BarProperties
    {
        public bool AllowLinkLighting { get; set; } = true;
    }

    /// <summary>Look settings shared by bars and ribbon; the stand-in draws plain WinForms whatever they say.</summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { container.Add(this); }

        public BarAppearances AppearancesBar { get; } = new BarAppearances();
        public DockingAppearances AppearancesDocking { get; } = new DockingAppearances();
        public RibbonAppearances AppearancesRibbon { get; } = new RibbonAppearances();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public string PaintStyleName { get; set; } = "Skin";
        public BarProperties PropertiesBar { get; } = new BarProperties();

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }

    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; } = true;
    }

    public class RibbonPageChangingEventArgs : CancelEventArgs
    {
        public RibbonPageChangingEventArgs(RibbonPage page) { Page = page; }
        public RibbonPage Page { get; }
    }

    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);

    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) : base(container) { }

        public Control BottomPaneControlContainer { get; set; }
        public Control RightPaneControlContainer { get; set; }
        public int RightPaneWidth { get; set; }
    }

    /// <summary>A group of item links on a page, drawn as a group box of buttons.</summary>
    public class RibbonPageGroup : Component
    {
        internal readonly GroupBox Box;
        private readonly FlowLayoutPanel panel;
        private bool visible = true;

        public RibbonPageGroup()
        {
            Box = new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Location = new Point(3, 16) };
            Box.Controls.Add(panel);
            ItemLinks.Changed += (s, e) => Rebuild();
        }

        public string Name { get; set; } = "";
        /// <summary>
        /// This stub ignores KeyTip and ShowCaptionButton. The DevExpress ribbon shows key tips on
        /// Alt and draws a caption button in the group's corner when ShowCaptionButton is set.
        /// </summary>
        public string KeyTip { get; set; }
        public bool ShowCaptionButton { get; set; } = true;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        internal RibbonPage Page { get; set; }

        public string Text
        {
            get { return Box.Text; }
            set { Box.Text = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Box.Visible = value; }
        }

        internal void Rebuild()
        {
            foreach (Button old in panel.Controls.OfType<Button>().ToList())
            {
                ((BarItemLink)old.Tag).Button = null;
                old.Dispose();
            }
            RibbonControl ribbon = Page == null ? null : Page.Ribbon;
            if (ribbon == null) return;
            foreach (BarItemLink link in ItemLinks) panel.Controls.Add(ribbon.CreateButton(link));
        }
    }

    public class RibbonPageGroupCollection : IEnumerable<RibbonPageGroup>
    {
        private readonly List<RibbonPageGroup> list = new List<RibbonPageGroup>();
        private readonly RibbonPage page;

        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }

        public RibbonPageGroup this[int index] { get { return list[index]; } }

        public void Add(RibbonPageGroup group)
        {
            group.Page = page;
            list.Add(group);
            page.Panel.Controls.Add(group.Box);
            group.Rebuild();
        }

        public void AddRange(RibbonPageGroup[] groups)
        {
            foreach (RibbonPageGroup group in groups) Add(group);
        }

        public IEnumerator<RibbonPageGroup> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>A page of the ribbon, drawn as a tab.</summary>
    public class RibbonPage : Component
    {
        internal readonly TabPage Tab = new TabPage();
        internal readonly FlowLayoutPanel Panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
        private bool visible = true;

        public RibbonPage()
        {
            Tab.Controls.Add(Panel);
            Groups = new RibbonPageGroupCollection(this);
        }

        public string Name { get; set; } = "";
        public string KeyTip { get; set; }
        public RibbonPageGroupCollection Groups { get; }
        internal RibbonControl Ribbon { get; set; }

        public string Text
        {
            get { return Tab.Text; }
            set { Tab.Text = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (Ribbon != null) Ribbon.UpdateTabs(); }
        }
    }

    public class RibbonPageCollection : IEnumerable<RibbonPage>
    {
        private readonly List<RibbonPage> list = new List<RibbonPage>();
        private readonly RibbonControl ribbon;

        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }

        public RibbonPage this[int index] { get { return list[index]; } }

        public void Add(RibbonPage page)
        {
            page.Ribbon = ribbon;
            list.Add(page);
            foreach (RibbonPageGroup group in page.Groups) group.Rebuild();
            ribbon.UpdateTabs();
        }

        public void AddRange(RibbonPage[] pages)
        {
            foreach (RibbonPage page in pages) Add(page);
        }

        public IEnumerator<RibbonPage> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>The item store of a ribbon: items created for it are the ribbon's Items.</summary>
    public class RibbonBarManager : BarManager
    {
        internal RibbonBarManager() { }
    }

    /// <summary>
    /// The ribbon: a tab control with one tab per visible page. A button click raises the item's
    /// ItemClick; choosing another tab raises SelectedPageChanging twice, and either call may cancel it.
    /// </summary>
    public class RibbonControl : Control
    {
        private readonly TabControl tabs;
        private readonly ToolTipController defaultToolTips = new ToolTipController();
        private RibbonPage selectedPage;
        private ImageList largeImages;
        private bool minimized;
        private bool updatingTabs;
        private int fullHeight = 116;

        public RibbonControl()
        {
            Manager = new RibbonBarManager();
            Pages = new RibbonPageCollection(this);
            tabs = new TabControl { Dock = DockStyle.Fill, Font = AppearanceObject.DefaultFont };
            tabs.Selecting += Tabs_Selecting;
            // A double click on a page caption switches the minimised state, then the ribbon reports it.
            tabs.MouseDoubleClick += (s, e) => { Minimized = !Minimized; OnDoubleClick(e); };
            Controls.Add(tabs);
            Dock = DockStyle.Top;
            Height = fullHeight;
        }

        public RibbonBarManager Manager { get; }
        public BarItems Items { get { return Manager.Items; } }
        public RibbonPageCollection Pages { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public string ApplicationButtonKeyTip { get; set; }
        public Bitmap ApplicationIcon { get; set; }
        public BarAndDockingController Controller { get; set; }
        public ImageList Images { get; set; }
        public int MaxItemId { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public ToolTipController ToolTipController { get; set; }

        public event RibbonPageChangingEventHandler SelectedPageChanging;

        public ImageList LargeImages
        {
            get { return largeImages; }
            set
            {
                largeImages = value;
                foreach (RibbonPage page in Pages)
                    foreach (RibbonPageGroup group in page.Groups) group.Rebuild();
            }
        }

        /// <summary>A minimised ribbon shows only its page captions.</summary>
        public bool Minimized
        {
            get { return minimized; }
            set
            {
                if (value == minimized) return;
                if (value)
                {
                    fullHeight = Height;
                    Height = tabs.Font.Height + 10;
                }
                else
                {
                    Height = fullHeight;
                }
                minimized = value;
            }
        }

        public RibbonPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value == null || value == selectedPage || !Pages.Contains(value) || !AllowChange(value)) return;
                selectedPage = value;
                UpdateTabs();
            }
        }

        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            Manager.SetPopupContextMenu(control, menu);
        }

        /// <summary>What lies under a point of the ribbon's client area.</summary>
        public RibbonHitInfo CalcHitInfo(Point point)
        {
            var hi = new RibbonHitInfo();
            if (selectedPage == null || minimized) return hi;
            foreach (RibbonPageGroup group in selectedPage.Groups)
            {
                if (!group.Visible) continue;
                foreach (BarItemLink link in group.ItemLinks)
                {
                    if (link.Button != null && link.Button.Visible && link.Bounds.Contains(point))
                    {
                        hi.HitTest = RibbonHitTest.ItemLink;
                        hi.Item = link;
                        return hi;
                    }
                }
            }
            return hi;
        }

        internal Button CreateButton(BarItemLink link)
        {
            var button = new Button
            {
                Tag = link,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Margin = new Padding(1),
                FlatStyle = FlatStyle.Flat,
                TextImageRelation = TextImageRelation.ImageAboveText,
                ImageList = largeImages,
                Font = AppearanceObject.DefaultFont,
                MinimumSize = new Size(40, 60)
            };
            button.FlatAppearance.BorderSize = 0;
            link.Button = button;
            link.UpdateButton();
            button.Click += (s, e) => link.Item.OnClick();
            button.MouseMove += (s, e) =>
            {
                Rectangle b = link.Bounds;
                OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, e.X + b.X, e.Y + b.Y, e.Delta));
            };
            button.MouseHover += (s, e) =>
                (ToolTipController ?? defaultToolTips).ShowHint(this, link.GetSuperTip(), new Point(link.Bounds.Left, link.Bounds.Bottom));
            button.MouseLeave += (s, e) => (ToolTipController ?? defaultToolTips).HideHint(this);
            return button;
        }

        /// <summary>Shows one tab per visible page, in page order, and the selected page's tab.</summary>
        internal void UpdateTabs()
        {
            updatingTabs = true;
            try
            {
                List<TabPage> shown = Pages.Where(p => p.Visible).Select(p => p.Tab).ToList();
                if (!tabs.TabPages.Cast<TabPage>().SequenceEqual(shown))
                {
                    tabs.TabPages.Clear();
                    foreach (TabPage tab in shown) tabs.TabPages.Add(tab);
                }
                if (selectedPage == null || !selectedPage.Visible || !Pages.Contains(selectedPage))
                    selectedPage = Pages.FirstOrDefault(p => p.Visible);
                if (selectedPage != null && tabs.SelectedTab != selectedPage.Tab)
                    tabs.SelectedTab = selectedPage.Tab;
            }
            finally
            {
                updatingTabs = false;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (RibbonPage page in Pages)
                foreach (RibbonPageGroup group in page.Groups)
                    foreach (BarItemLink link in group.ItemLinks) link.UpdateButton();
        }

        private bool AllowChange(RibbonPage page)
        {
            var e = new RibbonPageChangingEventArgs(page);
            SelectedPageChanging?.Invoke(this, e);
            SelectedPageChanging?.Invoke(this, e);
            return !e.Cancel;
        }

        private void Tabs_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (updatingTabs || e.TabPage == null) return;
            RibbonPage page = Pages.FirstOrDefault(p => p.Tab == e.TabPage);
            if (page == null || page == selectedPage) return;
            if (AllowChange(page))
                selectedPage = page;
            else
                e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) defaultToolTips.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public enum RibbonHitTest { None, ItemLink }

    public class RibbonHitInfo
    {
        public RibbonHitTest HitTest { get; internal set; }
        public BarItemLink Item { get; internal set; }
    }
}
