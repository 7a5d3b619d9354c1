using System.Drawing;
using System.Xml;

namespace Mibelix.Banco.Print.Design
{
  /// <summary>
  /// A &lt;font&gt; of a style: &lt;style&gt; names the eFont (e.g. Verdana_10_Bold), with colour
  /// and alignment in the box it is drawn in.
  /// </summary>
  internal class Font : XmlStyle
  {
    internal Font(XmlElement el)
    {
      XmlStyleElement = el;
    }

    internal eFont Style { get { return GetEnum("style", eFont.Arial_10); } }

    internal Color Color
    {
      get
      {
        Color c = GetColor("color");
        return c.IsEmpty ? Color.Black : c;
      }
    }

    internal eHorizontalAlignment HorizontalAlignment { get { return GetEnum("align", eHorizontalAlignment.Left); } }

    internal eVerticalAlignment VerticalAlignment { get { return GetEnum("valign", eVerticalAlignment.Top); } }
  }
}
