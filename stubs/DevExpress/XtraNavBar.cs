// Stand-in for the commercial DevExpress WinForms suite (XtraNavBar): only the types and members
// that 008 (EvtaLor) uses. A plain WinForms control that paints its groups as caption bars, each
// with an expand button at its right, and the links of expanded groups below them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraNavBar.ViewInfo;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, LargeIconsText, SmallIconsText, LargeIconsList, SmallIconsList }

    public enum NavBarViewKind { Default, ExplorerBar, SideBar, NavigationPane }

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }

    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; }
    }

    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);

    /// <summary>An entry; groups show it through links.</summary>
    public class NavBarItem : Component
    {
        private string caption = "";
        private bool visible = true;

        public string Name { get; set; } = "";
        public int SmallImageIndex { get; set; } = -1;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        internal NavBarControl NavBar { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; NavBar?.Invalidate(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; NavBar?.Invalidate(); }
        }

        public event NavBarLinkEventHandler LinkClicked;

        internal void OnLinkClicked(NavBarItemLink link)
        {
            LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link));
        }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
        public string Caption { get { return Item.Caption; } }
    }

    public class NavBarItemLinkCollection : IEnumerable
    {
        private readonly List<NavBarItemLink> list = new List<NavBarItemLink>();
        private readonly NavBarGroup group;

        internal NavBarItemLinkCollection(NavBarGroup group) { this.group = group; }

        public NavBarItemLink this[int index] { get { return list[index]; } }

        public NavBarItemLink Add(NavBarItem item)
        {
            var link = new NavBarItemLink(item);
            AddRange(new[] { link });
            return link;
        }

        public void AddRange(NavBarItemLink[] links)
        {
            list.AddRange(links);
            group.NavBar?.Invalidate();
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class NavBarGroup : Component
    {
        private bool expanded;

        public NavBarGroup() { ItemLinks = new NavBarItemLinkCollection(this); }
        public NavBarGroup(string caption) : this() { Caption = caption; }

        public string Name { get; set; } = "";
        public string Caption { get; set; } = "";
        /// <summary>
        /// GroupStyle is stored but never read in this stub. Every link is painted as a 16-pixel
        /// image with its caption to the right. DevExpress lays out a group's links by GroupStyle,
        /// with large icons for LargeIconsText, for example.
        /// </summary>
        public NavBarGroupStyle GroupStyle { get; set; }
        public int LargeImageIndex { get; set; } = -1;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public NavBarItemLinkCollection ItemLinks { get; }
        internal NavBarControl NavBar { get; set; }

        /// <summary>Opening a group of a navigation bar raises its GroupExpanded.</summary>
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                NavBar?.OnGroupExpandedChanged(this);
            }
        }
    }

    public class NavBarGroupCollection : IEnumerable
    {
        private readonly List<NavBarGroup> list = new List<NavBarGroup>();
        private readonly NavBarControl navBar;

        internal NavBarGroupCollection(NavBarControl navBar) { this.navBar = navBar; }

        public void Add(NavBarGroup group)
        {
            group.NavBar = navBar;
            list.Add(group);
            navBar.Invalidate();
        }

        public void AddRange(NavBarGroup[] groups)
        {
            foreach (NavBarGroup group in groups) Add(group);
        }

        public void Clear()
        {
            foreach (NavBarGroup group in list) group.NavBar = null;
            list.Clear();
            navBar.SelectedLink = null;
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class NavBarItemCollection : IEnumerable
    {
        private readonly List<NavBarItem> list = new List<NavBarItem>();
        private readonly NavBarControl navBar;

        internal NavBarItemCollection(NavBarControl navBar) { this.navBar = navBar; }

        public NavBarItem Add()
        {
            var item = new NavBarItem();
            AddRange(new[] { item });
            return item;
        }

        public void AddRange(NavBarItem[] items)
        {
            foreach (NavBarItem item in items) item.NavBar = navBar;
            list.AddRange(items);
        }

        public void Clear()
        {
            foreach (NavBarItem item in list) item.NavBar = null;
            list.Clear();
            navBar.Invalidate();
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class NavBarAppearances
    {
        public AppearanceObject Item { get; } = new AppearanceObject();
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
    }

    public class NavBarHitInfo
    {
        public bool InGroupCaption { get; internal set; }
        public bool InGroupButton { get; internal set; }
        public NavBarGroup Group { get; internal set; }
        internal NavBarItemLink Link { get; set; }
    }

    /// <summary>
    /// The navigation bar. A click on a link selects it and raises its item's LinkClicked; a click on
    /// a group's expand button opens or closes the group.
    /// </summary>
    public class NavBarControl : Control, ISupportInitialize
    {
        private const int ButtonWidth = 18;
        private NavBarItemLink selectedLink;
        private NavBarItemLink pressedLink;

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            Items = new NavBarItemCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public NavBarGroupCollection Groups { get; }
        public NavBarItemCollection Items { get; }
        public NavBarGroup ActiveGroup { get; set; }
        public NavBarAppearances Appearance { get; } = new NavBarAppearances();
        public ImageList LargeImages { get; set; }
        public ImageList SmallImages { get; set; }
        /// <summary>
        /// LookAndFeel has no effect in this stub: group captions are filled with the system
        /// ControlDark colour whatever the skin. DevExpress paints the control with the skin that
        /// LookAndFeel selects.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        /// <summary>
        /// PaintStyleKind and View are only stored here. This stub always paints its own stack of
        /// caption bars and links. The DevExpress NavBarControl chooses its painter and layout from
        /// these settings.
        /// </summary>
        public NavBarViewKind PaintStyleKind { get; set; }
        public BaseViewInfoRegistrator View { get; set; }
        public int ExplorerBarGroupInterval { get; set; } = 4;
        public int ExplorerBarGroupOuterIndent { get; set; } = 4;
        public int LinkInterval { get; set; } = 2;
        public bool AllowSelectedLink { get; set; }

        public NavBarItemLink SelectedLink
        {
            get { return selectedLink; }
            set { selectedLink = value; Invalidate(); }
        }

        public event NavBarGroupEventHandler GroupExpanded;
        public event CustomDrawNavBarElementEventHandler CustomDrawLink;

        public void BeginInit() { }
        public void EndInit() { }

        public NavBarHitInfo CalcHitInfo(Point point)
        {
            var hi = new NavBarHitInfo();
            ForEachRow((group, link, bounds) =>
            {
                if (!bounds.Contains(point)) return true;
                hi.Group = group;
                hi.Link = link;
                hi.InGroupCaption = link == null;
                hi.InGroupButton = link == null && point.X >= bounds.Right - ButtonWidth;
                return false;
            });
            return hi;
        }

        internal void OnGroupExpandedChanged(NavBarGroup group)
        {
            Invalidate();
            if (group.Expanded) GroupExpanded?.Invoke(this, new NavBarGroupEventArgs(group));
        }

        /// <summary>Calls row for each group caption (link null) and each shown link, top down, until it returns false.</summary>
        private void ForEachRow(Func<NavBarGroup, NavBarItemLink, Rectangle, bool> row)
        {
            int y = ExplorerBarGroupOuterIndent;
            foreach (NavBarGroup group in Groups)
            {
                int h = Math.Max(group.Appearance.Font.Height + 8, 24);
                if (!row(group, null, new Rectangle(0, y, Width, h))) return;
                y += h;
                if (group.Expanded)
                {
                    foreach (NavBarItemLink link in group.ItemLinks)
                    {
                        if (!link.Item.Visible) continue;
                        h = Math.Max(link.Item.Appearance.Font.Height, 16) + 4;
                        if (!row(group, link, new Rectangle(0, y, Width, h))) return;
                        y += h + LinkInterval;
                    }
                }
                y += ExplorerBarGroupInterval;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var cache = new GraphicsCache(e.Graphics);
            ForEachRow((group, link, bounds) =>
            {
                if (link == null)
                    PaintGroup(cache, group, bounds);
                else
                    PaintLink(cache, link, bounds);
                return true;
            });
        }

        private void PaintGroup(GraphicsCache cache, NavBarGroup group, Rectangle bounds)
        {
            cache.Graphics.FillRectangle(SystemBrushes.ControlDark, bounds);
            int x = bounds.X + 4;
            if (LargeImages != null && group.LargeImageIndex >= 0 && group.LargeImageIndex < LargeImages.Images.Count)
            {
                cache.Graphics.DrawImage(LargeImages.Images[group.LargeImageIndex], x, bounds.Y + (bounds.Height - 16) / 2, 16, 16);
                x += 20;
            }
            group.Appearance.DrawString(cache, group.Caption, new Rectangle(x, bounds.Y, bounds.Right - ButtonWidth - x, bounds.Height));
            group.Appearance.DrawString(cache, group.Expanded ? "\u25B2" : "\u25BC", new Rectangle(bounds.Right - ButtonWidth, bounds.Y, ButtonWidth, bounds.Height));
        }

        private void PaintLink(GraphicsCache cache, NavBarItemLink link, Rectangle bounds)
        {
            NavBarItem item = link.Item;
            bool pressed = link == pressedLink;
            Image image = SmallImages != null && item.SmallImageIndex >= 0 && item.SmallImageIndex < SmallImages.Images.Count
                ? SmallImages.Images[item.SmallImageIndex] : null;
            var appearance = new AppearanceObject
            {
                Font = item.Appearance.Font,
                ForeColor = pressed && !item.AppearancePressed.ForeColor.IsEmpty ? item.AppearancePressed.ForeColor : item.Appearance.ForeColor,
                BackColor = pressed && !item.AppearancePressed.BackColor.IsEmpty ? item.AppearancePressed.BackColor : item.Appearance.BackColor
            };
            var info = new NavLinkInfoArgs
            {
                Link = link,
                Bounds = bounds,
                State = pressed ? ObjectState.Pressed : link == selectedLink ? ObjectState.Selected : ObjectState.Normal,
                ImageRectangle = new Rectangle(bounds.X + 4, bounds.Y + (bounds.Height - 16) / 2, 16, 16),
                CaptionRectangle = new Rectangle(bounds.X + 24, bounds.Y, bounds.Width - 24, bounds.Height)
            };
            var e = new CustomDrawNavBarElementEventArgs(info, cache, image, appearance);
            CustomDrawLink?.Invoke(this, e);
            if (e.Handled) return;
            if (!appearance.BackColor.IsEmpty || info.State != ObjectState.Normal)
                using (Brush brush = new SolidBrush(appearance.BackColor.IsEmpty ? SystemColors.Highlight : appearance.BackColor))
                    cache.Graphics.FillRectangle(brush, bounds);
            if (image != null) cache.Graphics.DrawImage(image, info.ImageRectangle);
            appearance.DrawString(cache, item.Caption, info.CaptionRectangle);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressedLink = CalcHitInfo(e.Location).Link;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressedLink = null;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            NavBarHitInfo hi = CalcHitInfo(e.Location);
            if (hi.Link != null)
            {
                if (AllowSelectedLink) SelectedLink = hi.Link;
                hi.Link.Item.OnLinkClicked(hi.Link);
            }
            else if (hi.InGroupButton)
            {
                hi.Group.Expanded = !hi.Group.Expanded;
            }
            base.OnMouseClick(e);
        }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    public class BaseViewInfoRegistrator { }

    public class UltraFlatExplorerBarViewInfoRegistrator : BaseViewInfoRegistrator { }

    public class NavLinkInfoArgs : ObjectInfoArgs
    {
        public NavBarItemLink Link { get; internal set; }
        public Rectangle ImageRectangle { get; set; }
        public Rectangle CaptionRectangle { get; set; }
    }

    public class CustomDrawNavBarElementEventArgs : EventArgs
    {
        internal CustomDrawNavBarElementEventArgs(ObjectInfoArgs info, GraphicsCache cache, Image image, AppearanceObject appearance)
        {
            ObjectInfo = info;
            Cache = cache;
            Image = image;
            Appearance = appearance;
        }

        public ObjectInfoArgs ObjectInfo { get; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics { get { return Cache.Graphics; } }
        public Image Image { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawNavBarElementEventHandler(object sender, CustomDrawNavBarElementEventArgs e);
}
