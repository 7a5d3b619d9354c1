using System.Xml;

namespace Mibelix.Banco.Print.Design
{
  /// <summary>
  /// A &lt;position&gt; of a style, x and y in image pixels.
  /// </summary>
  internal class Position : XmlStyle
  {
    internal Position(XmlElement el)
    {
      XmlStyleElement = el;
    }

    internal int X { get { return GetInteger("x"); } }

    internal int Y { get { return GetInteger("y"); } }
  }
}
