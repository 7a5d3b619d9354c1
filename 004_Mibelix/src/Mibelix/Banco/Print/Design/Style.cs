/*
 * Reads the values of one design style through the XmlStyle getters: each property names an
 * attribute or child element, and a missing one reads as Color.Empty or 0. Children are found by
 * the XPath name[n], so n counts from 1 among children of the same name. Missing fonts and lines
 * come back null, while spacers and the position are always wrapped, possibly around a null
 * element. A Style without an element reads as all unset.
 */
using System.Drawing;
using System.Xml;

namespace Mibelix.Banco.Print.Design
{
  /// <summary>
  /// A &lt;style&gt; of the design: colours and sizes as attributes, fonts, lines, spacers and a
  /// position as child elements (numbered from 1 in document order).
  /// </summary>
  internal class Style : XmlStyle
  {
    internal Style(XmlElement el)
    {
      XmlStyleElement = el;
    }

    internal Color Backcolor { get { return GetColor("backcolor"); } }
    internal Color Bordercolor { get { return GetColor("bordercolor"); } }
    internal Color Alternatecolor { get { return GetColor("alternatecolor"); } }
    internal Color Textcolor { get { return GetColor("textcolor"); } }
    internal Color HeaderBackcolor { get { return GetColor("headerbackcolor"); } }
    internal Color HeaderBordercolor { get { return GetColor("headerbordercolor"); } }
    internal Color FormColor { get { return GetColor("formcolor"); } }
    internal Color FormBorderColor { get { return GetColor("formbordercolor"); } }

    internal int Height { get { return GetInteger("height"); } }
    internal int CellPadding { get { return GetInteger("cellpadding"); } }
    internal int CellSpacing { get { return GetInteger("cellspacing"); } }
    internal int BorderWidth { get { return GetInteger("borderwidth"); } }
    internal int HeaderBorderWidth { get { return GetInteger("headerborderwidth"); } }
    internal int MaxImageHeight { get { return GetInteger("maximageheight"); } }
    internal int FormBorderWidth { get { return GetInteger("formborderwidth"); } }
    internal int FormOffset { get { return GetInteger("formoffset"); } }
    internal int FillImage { get { return GetInteger("fillimage"); } }

    /// <summary>
    /// Highlight colour number n, attribute highlightcolor{n}.
    /// </summary>
    internal Color Highlightcolor(int n)
    {
      // E.g. n = 2 reads highlightcolor2; a number with no such attribute or child gives
      // Color.Empty.
      return GetColor("highlightcolor" + n);
    }

    internal Font GetFont()
    {
      return GetFont(1);
    }

    /// <summary>
    /// The n-th font; null when the style has fewer fonts.
    /// </summary>
    internal Font GetFont(int n)
    {
      XmlElement el = Child("font", n);
      return el == null ? null : new Font(el);
    }

    internal Line GetLine(int n)
    {
      XmlElement el = Child("line", n);
      return el == null ? null : new Line(el);
    }

    internal Spacer GetSpacer(int n)
    {
      return new Spacer(Child("spacer", n));
    }

    internal Position GetPosition()
    {
      // There is no null check, so a missing position gives a Position whose IsEmpty is true and
      // whose X and Y read 0.
      return new Position(Child("position", 1));
    }

    private XmlElement Child(string name, int n)
    {
      // Without an element this returns null instead of querying, so empty styles never throw
      // here; n = 0 matches no element in XPath.
      return XmlStyleElement == null ? null : XmlStyleElement.SelectSingleNode(name + "[" + n + "]") as XmlElement;
    }
  }
}
