/*
 * Carries the data a ribbon tooltip needs to be drawn: its text, an optional image, a color, a
 * font style, a string format and a font, on top of the owner, graphics and clip rectangle handed
 * to the base class. The three constructors fill progressively more of these fields. Every
 * property can also be changed after construction.
 */
using System.Drawing;

namespace System.Windows.Forms
{
    internal class RibbonToolTipRenderEventArgs : RibbonRenderEventArgs
    {
        private string _text;
        private Image _image;
        private Color _color;
        private StringFormat _format;
        private FontStyle _style;
        /// <summary>
        /// The two shorter constructors keep this Arial 8 default; the fullest constructor replaces
        /// it with its font argument as given.
        /// </summary>
        private Font _font = new Font("Arial", 8);

        public RibbonToolTipRenderEventArgs(Ribbon owner, Graphics g, Rectangle clip, string text)
            : base(owner, g, clip)
        {
            _text = text;
        }
        public RibbonToolTipRenderEventArgs(Ribbon owner, Graphics g, Rectangle clip, string Text, Image tipImage)
            : base(owner, g, clip)
        {
            _text = Text;
            _image = tipImage;
        }
        /// <summary>
        /// Only this constructor sets color, style and format; with the other two they stay at
        /// Color.Empty, FontStyle.Regular and null.
        /// </summary>
        public RibbonToolTipRenderEventArgs(Ribbon owner, Graphics g, Rectangle clip, string Text, Image tipImage, Color color, FontStyle style, StringFormat format, Font font)
            : base(owner, g, clip)
        {
            _text = Text;
            _color = color;
            _style = style;
            _format = format;
            _image = tipImage;
            _font = font;
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }
        public StringFormat Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }
        public FontStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }
        /// <summary>
        /// Null when the text-only constructor was used.
        /// </summary>
        public Image TipImage
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }
    }
}
