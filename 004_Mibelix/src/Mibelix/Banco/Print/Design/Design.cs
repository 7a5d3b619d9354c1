using System.Xml;

namespace Mibelix.Banco.Print.Design
{
  /// <summary>
  /// One &lt;design&gt; element of the design file; its &lt;style name="..."&gt; children describe
  /// texts, headers, tables, spacers, page header and footer.
  /// </summary>
  internal class Design : XmlStyle
  {
    internal Design(XmlElement el)
    {
      XmlStyleElement = el;
    }

    /// <summary>
    /// A missing style gives an empty Style (IsEmpty), whose values are all unset.
    /// </summary>
    internal Style GetStyle(string name)
    {
      return new Style(FindStyle("style[@name='" + name + "']"));
    }

    /// <summary>
    /// The style of this name for one file (attribute file), else the general one.
    /// </summary>
    internal Style GetStyle(string name, string file)
    {
      XmlElement el = FindStyle("style[@name='" + name + "' and @file='" + file + "']");
      return el != null ? new Style(el) : GetStyle(name);
    }

    private XmlElement FindStyle(string xpath)
    {
      return XmlStyleElement == null ? null : XmlStyleElement.SelectSingleNode(xpath) as XmlElement;
    }
  }
}
