/*
 * Wraps an XML style element and exposes its "height" value, read as an integer through
 * GetInteger.
 */
namespace Mibelix.Banco.Print.Design
{
    internal class Spacer: XmlStyle
  {
    #region Constructor

    internal Spacer(System.Xml.XmlElement el)
    {
      XmlStyleElement = el;
    }
    #endregion


    internal int Height
    {
      get
      {
        return GetInteger("height");
      }
    }
  }
}
