/*
 * Event data for drawing a ribbon item's text. It adds the text, a StringFormat, a FontStyle and a
 * Color to the owner, graphics, clip, item and bounds held by RibbonItemBoundsEventArgs. Each of
 * the four constructors sets all four extra values, filling in FontStyle.Regular, a new
 * StringFormat and Color.Empty for any not supplied. Format therefore starts non-null unless a
 * caller passes null into an overload that takes a format. The properties are plain read-write
 * wrappers over their fields, so a handler can change any of them before the values are used.
 */
namespace System.Windows.Forms
{
    using System.Drawing;

    internal class RibbonTextEventArgs : RibbonItemBoundsEventArgs
    {
        private System.Drawing.Color _color;
        private StringFormat _format;
        private FontStyle _style;
        private string _text;

        /// <summary>
        /// Shortest overload: text only, with regular style, a freshly created default StringFormat
        /// and Color.Empty.
        /// </summary>
        public RibbonTextEventArgs(Ribbon owner, Graphics g, Rectangle clip, RibbonItem item, Rectangle bounds, string text) : base(owner, g, clip, item, bounds)
        {
            this.Text = text;
            this.Style = FontStyle.Regular;
            this.Format = new StringFormat();
            this.Color = Color.Empty;
        }

        /// <summary>
        /// Stores the given format as is, so a null format stays null and Format then returns null.
        /// </summary>
        public RibbonTextEventArgs(Ribbon owner, Graphics g, Rectangle clip, RibbonItem item, Rectangle bounds, string text, StringFormat format) : base(owner, g, clip, item, bounds)
        {
            this.Text = text;
            this.Style = FontStyle.Regular;
            this.Format = format;
            this.Color = Color.Empty;
        }

        /// <summary>
        /// Used when only the font style differs, e.g. passing FontStyle.Bold; format and color get
        /// the same defaults as the shortest overload.
        /// </summary>
        public RibbonTextEventArgs(Ribbon owner, Graphics g, Rectangle clip, RibbonItem item, Rectangle bounds, string text, FontStyle style) : base(owner, g, clip, item, bounds)
        {
            this.Text = text;
            this.Style = style;
            this.Format = new StringFormat();
            this.Color = Color.Empty;
        }

        /// <summary>
        /// Full overload: every value comes from the caller and nothing is defaulted.
        /// </summary>
        public RibbonTextEventArgs(Ribbon owner, Graphics g, Rectangle clip, RibbonItem item, Rectangle bounds, string text, Color color, FontStyle style, StringFormat format) : base(owner, g, clip, item, bounds)
        {
            this.Text = text;
            this.Style = style;
            this.Format = format;
            this.Color = color;
        }

        /// <summary>
        /// Color.Empty, set by every overload without a color argument, can be detected through its
        /// IsEmpty property.
        /// </summary>
        public Color Color
        {
            get
            {
                return this._color;
            }
            set
            {
                this._color = value;
            }
        }

        /// <summary>
        /// The StringFormat reference is stored and returned without copying, so changes made
        /// through it affect the object the caller passed in.
        /// </summary>
        public StringFormat Format
        {
            get
            {
                return this._format;
            }
            set
            {
                this._format = value;
            }
        }

        /// <summary>
        /// FontStyle is a flags enum, so combined styles such as Bold | Italic are allowed; Regular
        /// is 0.
        /// </summary>
        public FontStyle Style
        {
            get
            {
                return this._style;
            }
            set
            {
                this._style = value;
            }
        }

        /// <summary>
        /// Set by every constructor from its text argument; the string is stored as given,
        /// including null.
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }
    }
}
