// Stand-in for the third-party ribbon control: a quick access row, tab headers and the panels of
// the active tab, laid out from left to right and drawn through the items' own MeasureSize and
// OnPaint. A click on a tab header switches the tab, a click on an item raises its Click.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// Lays out and paints the whole ribbon anew on every OnPaint: the quick access row, then tab
    /// headers whose rectangles are kept for clicks, then the active tab's panels item by item,
    /// each with a caption and a divider, while hosted controls on other tabs are hidden. Mouse
    /// hover and clicks test against the bounds from the last paint.
    /// </summary>
    internal class Ribbon : Control
    {
        private const int QatHeight = 22;
        private const int TabHeight = 23;
        private const int PanelCaptionHeight = 17;

        private readonly List<RibbonTab> _tabs = new List<RibbonTab>();
        private readonly RibbonQuickAccessToolbar _qat = new RibbonQuickAccessToolbar();
        private readonly RibbonOrbDropDown _orbDropDown = new RibbonOrbDropDown();
        private readonly List<KeyValuePair<Rectangle, RibbonTab>> _tabHeaders = new List<KeyValuePair<Rectangle, RibbonTab>>();
        private RibbonTab _activeTab;

        public Ribbon()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Dock = DockStyle.Top;
            Height = 138;
            BackColor = Color.FromArgb(223, 236, 247);
            ItemMargin = new Padding(2);
            Renderer = new RibbonRenderer();
        }

        public List<RibbonTab> Tabs
        {
            get { return _tabs; }
        }

        public RibbonQuickAccessToolbar QuickAcessToolbar
        {
            get { return _qat; }
        }

        public RibbonOrbDropDown OrbDropDown
        {
            get { return _orbDropDown; }
        }

        /// <summary>
        /// OrbImage, OrbVisible and Minimized are only stored here: no orb is drawn, OrbDropDown is
        /// never opened, and the panels show even when Minimized is true, unlike the library's
        /// ribbon.
        /// </summary>
        public Image OrbImage { get; set; }
        public bool OrbVisible { get; set; }
        public bool Minimized { get; set; }
        public int TabSpacing { get; set; }
        public Padding ItemMargin { get; set; }
        public RibbonRenderer Renderer { get; set; }

        public RibbonTab ActiveTab
        {
            get
            {
                if (_activeTab == null || !_tabs.Contains(_activeTab))
                    _activeTab = _tabs.Count > 0 ? _tabs[0] : null;
                return _activeTab;
            }
            set
            {
                _activeTab = value;
                Invalidate();
            }
        }

        internal IEnumerable<RibbonItem> AllItems()
        {
            foreach (RibbonItem item in _qat.Items)
                yield return item;
            foreach (RibbonTab tab in _tabs)
                foreach (RibbonPanel panel in tab.Panels)
                    foreach (RibbonItem item in panel.Items)
                        yield return item;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            foreach (RibbonItem item in AllItems())
                item.Owner = this;

            // quick access row
            int x = 6;
            foreach (RibbonItem item in _qat.Items)
            {
                Size s = item.MeasureSize(this, new RibbonElementMeasureSizeEventArgs(g, RibbonElementSizeMode.Compact));
                item.SetBounds(new Rectangle(x, 2, s.Width, QatHeight - 4));
                item.OnPaint(this, new RibbonElementPaintEventArgs(item.Bounds, g, RibbonElementSizeMode.Compact, this));
                x += s.Width + 4;
            }

            // tab headers
            _tabHeaders.Clear();
            x = 6;
            int tabTop = QatHeight;
            foreach (RibbonTab tab in _tabs)
            {
                Size s = TextRenderer.MeasureText(tab.Text ?? "", Font);
                Rectangle r = new Rectangle(x, tabTop, s.Width + 16, TabHeight);
                if (tab == ActiveTab)
                {
                    g.FillRectangle(Brushes.White, r);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width, r.Height);
                }
                TextRenderer.DrawText(g, tab.Text, Font, r, Enabled ? Color.FromArgb(21, 66, 139) : SystemColors.GrayText);
                _tabHeaders.Add(new KeyValuePair<Rectangle, RibbonTab>(r, tab));
                x += r.Width + TabSpacing;
            }

            // panels of the active tab
            Rectangle area = new Rectangle(0, tabTop + TabHeight, Width, Height - tabTop - TabHeight);
            g.FillRectangle(Brushes.White, area);
            foreach (RibbonItem item in AllItems())
            {
                RibbonHost host = item as RibbonHost;
                if (host != null && host.HostedControl != null && !IsOnActiveTab(item))
                    host.HostedControl.Visible = false;
            }
            if (ActiveTab == null)
                return;
            x = 4;
            foreach (RibbonPanel panel in ActiveTab.Panels)
            {
                int px = x + 4;
                foreach (RibbonItem item in panel.Items)
                {
                    Size s = item.MeasureSize(this, new RibbonElementMeasureSizeEventArgs(g, item.MaxSizeMode));
                    item.SetBounds(new Rectangle(px, area.Top + 3, s.Width, s.Height));
                    if (item.Visible)
                        item.OnPaint(this, new RibbonElementPaintEventArgs(item.Bounds, g, item.MaxSizeMode, this));
                    px += s.Width + ItemMargin.Horizontal;
                }
                Size caption = TextRenderer.MeasureText(panel.Text ?? "", Font);
                int right = Math.Max(px + 4, x + caption.Width + 12);
                Rectangle captionBounds = new Rectangle(x, area.Bottom - PanelCaptionHeight - 1, right - x, PanelCaptionHeight);
                TextRenderer.DrawText(g, panel.Text, Font, captionBounds, SystemColors.GrayText);
                g.DrawLine(SystemPens.ControlLight, right, area.Top + 4, right, area.Bottom - 4);
                x = right + 2;
            }
        }

        private bool IsOnActiveTab(RibbonItem item)
        {
            if (ActiveTab == null)
                return false;
            foreach (RibbonPanel panel in ActiveTab.Panels)
                if (panel.Items.Contains(item))
                    return true;
            return false;
        }

        /// <summary>
        /// Only the active tab's panels are searched, so quick access items, though painted, get no
        /// hover highlight or Click from the mouse here, unlike the library's quick access toolbar.
        /// </summary>
        private RibbonItem HitTest(Point pt)
        {
            if (ActiveTab == null)
                return null;
            foreach (RibbonPanel panel in ActiveTab.Panels)
                foreach (RibbonItem item in panel.Items)
                    if (item.Visible && item.Bounds.Contains(pt))
                        return item;
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            RibbonItem hit = HitTest(e.Location);
            bool changed = false;
            foreach (RibbonItem item in AllItems())
            {
                bool selected = item == hit && item.Enabled;
                if (item.Selected != selected)
                {
                    item.Selected = selected;
                    changed = true;
                }
            }
            if (changed)
                Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            foreach (RibbonItem item in AllItems())
                item.Selected = false;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!Enabled || e.Button != MouseButtons.Left)
                return;
            foreach (KeyValuePair<Rectangle, RibbonTab> header in _tabHeaders)
            {
                if (header.Key.Contains(e.Location))
                {
                    ActiveTab = header.Value;
                    return;
                }
            }
            RibbonItem hit = HitTest(e.Location);
            if (hit != null)
                hit.PerformClick();
        }
    }
}
