using System.Drawing;
using System.Xml;

namespace Mibelix.Banco.Print.Design
{
  /// <summary>
  /// A &lt;line&gt; of a style: colour and thickness (height).
  /// </summary>
  internal class Line : XmlStyle
  {
    internal Line(XmlElement el)
    {
      XmlStyleElement = el;
    }

    internal Color Color { get { return GetColor("color"); } }

    internal int Height { get { return GetInteger("height"); } }
  }
}
