// Stand-in for the third-party ribbon library (System.Windows.Forms.Ribbon): the items, panels,
// tabs and event arguments that 004's preview form and the library fragments in
// 004_Mibelix/src/System/Windows/Forms use, drawn with plain GDI+. The types are internal, like
// the fragments, and open to Mibelix.Banco.Print.
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Mibelix.Banco.Print")]

namespace System.Windows.Forms
{
    internal enum RibbonElementSizeMode { None, Overflow, Compact, Medium, Large, DropDown }

    internal enum RibbonArrowDirection { Up, Down, Right, Left }

    internal enum RibbonButtonStyle { Normal, DropDown, SplitDropDown }

    /// <summary>Values match StringAlignment Near, Center, Far.</summary>
    internal enum RibbonItemTextAlignment { Left, Center, Right }

    internal class RibbonRenderEventArgs : EventArgs
    {
        public RibbonRenderEventArgs(Ribbon owner, Graphics g, Rectangle clip)
        {
            Ribbon = owner;
            Graphics = g;
            ClipRectangle = clip;
        }

        public Ribbon Ribbon { get; private set; }
        public Graphics Graphics { get; private set; }
        public Rectangle ClipRectangle { get; private set; }
    }

    internal class RibbonItemRenderEventArgs : RibbonRenderEventArgs
    {
        public RibbonItemRenderEventArgs(Ribbon owner, Graphics g, Rectangle clip, RibbonItem item)
            : base(owner, g, clip)
        {
            Item = item;
        }

        public RibbonItem Item { get; private set; }
    }

    internal class RibbonItemBoundsEventArgs : RibbonItemRenderEventArgs
    {
        public RibbonItemBoundsEventArgs(Ribbon owner, Graphics g, Rectangle clip, RibbonItem item, Rectangle bounds)
            : base(owner, g, clip, item)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; set; }
    }

    internal class RibbonElementMeasureSizeEventArgs : EventArgs
    {
        public RibbonElementMeasureSizeEventArgs(Graphics graphics, RibbonElementSizeMode sizeMode)
        {
            Graphics = graphics;
            SizeMode = sizeMode;
        }

        public Graphics Graphics { get; private set; }
        public RibbonElementSizeMode SizeMode { get; private set; }
    }

    /// <summary>
    /// A plain list in this stub: adding an item sets no owner or panel on it, unlike the library's
    /// collection, whose Add hands its owner to each item it takes.
    /// </summary>
    internal class RibbonItemCollection : List<RibbonItem>
    {
    }

    /// <summary>
    /// Paints item backgrounds (hover, pressed, checked) and texts.
    /// </summary>
    internal class RibbonRenderer
    {
        public virtual void OnRenderRibbonItem(RibbonItemRenderEventArgs e)
        {
            RibbonItem item = e.Item;
            if (!(item is RibbonButton) || !item.Enabled)
                return;
            Rectangle r = e.ClipRectangle;
            r.Width -= 1;
            r.Height -= 1;
            if (item.Checked || item.Selected)
            {
                using (Brush b = new SolidBrush(item.Checked ? Color.FromArgb(255, 214, 120) : Color.FromArgb(255, 236, 180)))
                    e.Graphics.FillRectangle(b, r);
                using (Pen p = new Pen(Color.FromArgb(194, 150, 60)))
                    e.Graphics.DrawRectangle(p, r);
            }
        }

        public virtual void OnRenderRibbonItemText(RibbonTextEventArgs e)
        {
            Color c = e.Color.IsEmpty ? Color.FromArgb(21, 66, 139) : e.Color;
            if (!e.Item.Enabled || !e.Ribbon.Enabled)
                c = SystemColors.GrayText;
            using (Brush b = new SolidBrush(c))
            using (Font f = new Font(e.Ribbon.Font, e.Style))
                e.Graphics.DrawString(e.Text ?? "", f, b, e.Bounds, e.Format ?? new StringFormat());
        }
    }

    /// <summary>
    /// Base of every ribbon element: text, images, check state, bounds and the Click event.
    /// </summary>
    internal abstract class RibbonItem : Component
    {
        private string _text;
        private bool _checked;
        private bool _enabled = true;
        private Size _lastMeasuredSize;

        public Ribbon Owner { get; internal set; }
        public object Tag { get; set; }
        public string Value { get; set; }
        public string AltKey { get; set; }
        public string ToolTip { get; set; }
        public string ToolTipTitle { get; set; }
        public string CheckedGroup { get; set; }
        public bool CheckOnClick { get; set; }
        public bool Visible { get; set; } = true;
        public virtual Image Image { get; set; }
        public RibbonElementSizeMode MaxSizeMode { get; set; } = RibbonElementSizeMode.Large;
        public RibbonItemTextAlignment TextAlignment { get; set; }
        public Rectangle Bounds { get; private set; }
        public bool Selected { get; internal set; }

        public event EventHandler Click;

        public virtual string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                NotifyOwnerRegionsChanged();
            }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                if (Owner != null) Owner.Invalidate();
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                if (Owner != null) Owner.Invalidate();
            }
        }

        public Size LastMeasuredSize
        {
            get { return _lastMeasuredSize; }
        }

        protected void SetLastMeasuredSize(Size size)
        {
            _lastMeasuredSize = size;
        }

        public virtual void SetBounds(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public abstract Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e);

        public abstract void OnPaint(object sender, RibbonElementPaintEventArgs e);

        protected void NotifyOwnerRegionsChanged()
        {
            if (Owner != null)
                Owner.Invalidate();
        }

        /// <summary>
        /// CheckOnClick checks the item; in a CheckedGroup the others of the group are unchecked.
        /// </summary>
        public virtual void PerformClick()
        {
            if (!Enabled)
                return;
            if (CheckOnClick)
            {
                if (CheckedGroup != null && Owner != null)
                {
                    foreach (RibbonItem other in Owner.AllItems())
                        if (other != this && other.CheckedGroup == CheckedGroup)
                            other.Checked = false;
                    Checked = true;
                }
                else
                    Checked = !Checked;
            }
            if (Click != null)
                Click(this, EventArgs.Empty);
        }

        protected Font OwnerFont
        {
            get { return Owner != null ? Owner.Font : SystemFonts.DefaultFont; }
        }
    }

    /// <summary>
    /// Large button: image above, text below.
    /// </summary>
    internal class RibbonButton : RibbonItem
    {
        private readonly RibbonItemCollection _dropDownItems = new RibbonItemCollection();

        public Image SmallImage { get; set; }
        public RibbonButtonStyle Style { get; set; }
        public RibbonArrowDirection DropDownArrowDirection { get; set; }
        public Size DropDownArrowSize { get; set; }

        public RibbonItemCollection DropDownItems
        {
            get { return _dropDownItems; }
        }

        /// <summary>
        /// This stub ignores e.SizeMode and measures every visible button as large: 68 pixels high
        /// and at least 42 wide. The library sizes a button by the mode it is given (large, medium
        /// or compact).
        /// </summary>
        public override Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e)
        {
            if (!Visible)
                return Size.Empty;
            SizeF text = e.Graphics.MeasureString(Text ?? "", OwnerFont, 80);
            SetLastMeasuredSize(new Size(Math.Max(42, (int)text.Width + 8), 68));
            return LastMeasuredSize;
        }

        public override void OnPaint(object sender, RibbonElementPaintEventArgs e)
        {
            if (Owner == null)
                return;
            Owner.Renderer.OnRenderRibbonItem(new RibbonItemRenderEventArgs(Owner, e.Graphics, Bounds, this));
            if (Image != null)
            {
                Rectangle img = new Rectangle(Bounds.Left + (Bounds.Width - 32) / 2, Bounds.Top + 3, 32, 32);
                if (Enabled && Owner.Enabled)
                    e.Graphics.DrawImage(Image, img);
                else
                    ControlPaint.DrawImageDisabled(e.Graphics, Image, img.X, img.Y, Color.Transparent);
            }
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            Rectangle textBounds = Rectangle.FromLTRB(Bounds.Left + 2, Bounds.Top + 37, Bounds.Right - 2, Bounds.Bottom);
            Owner.Renderer.OnRenderRibbonItemText(new RibbonTextEventArgs(Owner, e.Graphics, Bounds, this, textBounds, Text, sf));
        }
    }

    internal class RibbonSeparator : RibbonItem
    {
        public override Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e)
        {
            SetLastMeasuredSize(new Size(7, 66));
            return LastMeasuredSize;
        }

        public override void OnPaint(object sender, RibbonElementPaintEventArgs e)
        {
            int x = Bounds.Left + Bounds.Width / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, Bounds.Top + 4, x, Bounds.Bottom - 4);
        }
    }

    /// <summary>
    /// Shows a control (for example a track bar) inside a panel, with Text below it.
    /// </summary>
    internal class RibbonHost : RibbonItem
    {
        private Control _hostedControl;

        public Control HostedControl
        {
            get { return _hostedControl; }
            set
            {
                _hostedControl = value;
                NotifyOwnerRegionsChanged();
            }
        }

        public override Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e)
        {
            RibbonHostSizeModeHandledEventArgs args = new RibbonHostSizeModeHandledEventArgs(e.Graphics, e.SizeMode);
            args.ControlSize = _hostedControl != null ? _hostedControl.Size : Size.Empty;
            SetLastMeasuredSize(new Size(args.ControlSize.Width + 4, args.ControlSize.Height + 22));
            return LastMeasuredSize;
        }

        public override void OnPaint(object sender, RibbonElementPaintEventArgs e)
        {
            if (Owner == null)
                return;
            if (_hostedControl != null)
            {
                if (_hostedControl.Parent != Owner)
                    Owner.Controls.Add(_hostedControl);
                _hostedControl.Location = new Point(Bounds.Left + 2, Bounds.Top + 2);
                _hostedControl.Enabled = Owner.Enabled;
                _hostedControl.Visible = true;
            }
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            Rectangle textBounds = Rectangle.FromLTRB(Bounds.Left, Bounds.Bottom - 20, Bounds.Right, Bounds.Bottom);
            Owner.Renderer.OnRenderRibbonItemText(new RibbonTextEventArgs(Owner, e.Graphics, Bounds, this, textBounds, Text, sf));
        }
    }

    /// <summary>
    /// Row of small items above the tabs.
    /// </summary>
    internal class RibbonQuickAccessToolbar : RibbonItem
    {
        private readonly RibbonItemCollection _items = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get { return _items; }
        }

        public bool DropDownButtonVisible { get; set; }

        /// <summary>
        /// This stub measures the toolbar as empty and paints nothing, so its Items never appear;
        /// the library lays out and draws them above the tabs.
        /// </summary>
        public override Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e)
        {
            return Size.Empty;
        }

        public override void OnPaint(object sender, RibbonElementPaintEventArgs e)
        {
        }
    }

    internal class RibbonItemGroup : RibbonItem
    {
        private readonly RibbonItemCollection _items = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// This stub measures the group as empty and paints nothing, so the items it holds never
        /// show; the library measures and draws its items side by side.
        /// </summary>
        public override Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e)
        {
            return Size.Empty;
        }

        public override void OnPaint(object sender, RibbonElementPaintEventArgs e)
        {
        }
    }

    internal class RibbonButtonList : RibbonItem
    {
        private readonly RibbonItemCollection _buttons = new RibbonItemCollection();

        public RibbonItemCollection Buttons
        {
            get { return _buttons; }
        }

        /// <summary>
        /// This stub measures the list as empty and paints nothing, so its Buttons never show; the
        /// library draws them in rows with scroll buttons.
        /// </summary>
        public override Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e)
        {
            return Size.Empty;
        }

        public override void OnPaint(object sender, RibbonElementPaintEventArgs e)
        {
        }
    }

    internal class RibbonPanel : Component
    {
        private readonly RibbonItemCollection _items = new RibbonItemCollection();

        public string Text { get; set; }
        public object Tag { get; set; }
        public bool ButtonMoreEnabled { get; set; }
        public bool ButtonMoreVisible { get; set; }

        public RibbonItemCollection Items
        {
            get { return _items; }
        }
    }

    internal class RibbonTab : Component
    {
        private readonly List<RibbonPanel> _panels = new List<RibbonPanel>();

        public string Text { get; set; }
        public object Tag { get; set; }

        public List<RibbonPanel> Panels
        {
            get { return _panels; }
        }
    }

    /// <summary>
    /// Application menu below the orb; the stand-in never opens it.
    /// </summary>
    internal class RibbonOrbDropDown : Control
    {
        public int BorderRoundness { get; set; }
    }

    /// <summary>
    /// Designer base for elements that hold an item collection; AddButton appends a new button.
    /// </summary>
    internal abstract class RibbonElementWithItemCollectionDesigner : ComponentDesigner
    {
        public abstract Ribbon Ribbon { get; }

        public abstract RibbonItemCollection Collection { get; }

        protected virtual void AddButton(object sender, EventArgs e)
        {
            if (Collection == null)
                return;
            Collection.Add(new RibbonButton());
            if (Ribbon != null)
                Ribbon.Invalidate();
        }
    }
}
