// Stand-in for the commercial DevExpress WinForms suite (DevExpress.Utils, LookAndFeel, XtraEditors):
// only the types and members that 037 (ribbon) and 008 (navigation bar) use, on plain WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    public class TextOptions
    {
        public Trimming Trimming { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Font and colours of one element; DefaultFont is the font of every element that sets none.</summary>
    public class AppearanceObject
    {
        private Font font;

        public static Font DefaultFont { get; set; } = Control.DefaultFont;

        public Font Font
        {
            get { return font ?? DefaultFont; }
            set { font = value; }
        }

        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColor2 { get; set; } = Color.Empty;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds)
        {
            // This stub always trims by character, centres the text vertically and does not read
            // TextOptions. DevExpress instead takes the alignment and trimming for its drawing
            // from the appearance's TextOptions.
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.Character })
            using (Brush brush = new SolidBrush(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor))
            {
                cache.Graphics.DrawString(text, Font, brush, bounds, format);
            }
        }
    }

    public class BaseToolTipItem
    {
        public string Text { get; set; }
        public int LeftIndent { get; set; }
    }

    public class ToolTipItem : BaseToolTipItem { }

    public class ToolTipTitleItem : BaseToolTipItem { }

    /// <summary>A tooltip of several lines: a title and text items.</summary>
    public class SuperToolTip
    {
        public List<BaseToolTipItem> Items { get; } = new List<BaseToolTipItem>();

        public override string ToString()
        {
            return string.Join(Environment.NewLine, Items.Select(i => new string(' ', i.LeftIndent / 3) + i.Text));
        }
    }

    public enum ToolTipLocation { Default, Fixed }

    public enum ToolTipType { Default, Standard, SuperTip }

    public class ToolTipControlInfo
    {
        public object Object { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        /// <summary>Screen point of a Fixed tooltip.</summary>
        public Point ToolTipPosition { get; set; }
        public ToolTipType ToolTipType { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control) { SelectedControl = control; }
        public Control SelectedControl { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Shows the tooltips of the controls it serves in a WinForms ToolTip; GetActiveObjectInfo may supply or place them.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip tip = new ToolTip();

        public ToolTipController() { }
        public ToolTipController(IContainer container) { container.Add(this); }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            // This stub flattens the SuperToolTip into plain text, one line per item, and a
            // WinForms ToolTip shows it. The item's LeftIndent is divided by three to give leading
            // spaces, so an indent of 9 becomes three spaces. DevExpress instead draws a
            // SuperToolTip as its own formatted tooltip window, with separate styling for title
            // items.
            tip.SetToolTip(control, superTip == null ? null : superTip.ToString());
        }

        /// <summary>Shows the tooltip for the element under the mouse in control; fallback is that element's own tooltip.</summary>
        public void ShowHint(Control control, SuperToolTip fallback, Point location)
        {
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control);
            GetActiveObjectInfo?.Invoke(this, e);
            SuperToolTip superTip = e.Info != null ? e.Info.SuperTip : fallback;
            if (superTip == null || superTip.Items.Count == 0)
            {
                tip.Hide(control);
                return;
            }
            if (e.Info != null && e.Info.ToolTipLocation == ToolTipLocation.Fixed)
                location = control.PointToClient(e.Info.ToolTipPosition);
            tip.Show(superTip.ToString(), control, location);
        }

        public void HideHint(Control control)
        {
            tip.Hide(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The stored images of an ImageCollection.</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
        public List<Image> Images = new List<Image>();
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);
        public List<Image> Images { get; } = new List<Image>();

        public ImageCollectionStreamer ImageStream
        {
            get { var s = new ImageCollectionStreamer(); s.Images.AddRange(Images); return s; }
            set { Images.Clear(); if (value != null) Images.AddRange(value.Images); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.Utils.Drawing
{
    [Flags]
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    /// <summary>Place and state of a drawn element.</summary>
    public class ObjectInfoArgs
    {
        public System.Drawing.Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
    }

    public class GraphicsCache
    {
        public GraphicsCache(System.Drawing.Graphics graphics) { Graphics = graphics; }
        public System.Drawing.Graphics Graphics { get; }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>Skin settings; the stand-in draws every skin the same plain way.</summary>
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = "";
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings of an in-place editor (BarEditItem).</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; } = "";
        public bool AutoHeight { get; set; } = true;
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCheckEdit : RepositoryItem { }

    public class RepositoryItemCollection : List<RepositoryItem> { }
}
