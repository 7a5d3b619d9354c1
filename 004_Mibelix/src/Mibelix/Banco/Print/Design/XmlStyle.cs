using System;
using System.Drawing;
using System.Xml;

namespace Mibelix.Banco.Print.Design
{
  /// <summary>
  /// Base for the design objects: reads the values of one element of the design XML, from an
  /// attribute or, failing that, from a child element of that name. A missing element or value
  /// gives 0, Color.Empty or null.
  /// </summary>
  internal class XmlStyle
  {
    private XmlElement m_XmlStyleElement;

    internal XmlElement XmlStyleElement
    {
      get { return m_XmlStyleElement; }
      set { m_XmlStyleElement = value; }
    }

    internal bool IsEmpty
    {
      get { return m_XmlStyleElement == null; }
    }

    internal string GetString(string name)
    {
      if (m_XmlStyleElement == null)
        return null;
      if (m_XmlStyleElement.HasAttribute(name))
        return m_XmlStyleElement.GetAttribute(name);
      XmlNode node = m_XmlStyleElement.SelectSingleNode(name);
      return node == null ? null : node.InnerText;
    }

    internal int GetInteger(string name)
    {
      string s = GetString(name);
      return String.IsNullOrEmpty(s) ? 0 : Int32.Parse(s);
    }

    /// <summary>
    /// Colours are written as HTML colours, e.g. "#4682B4" or "White".
    /// </summary>
    internal Color GetColor(string name)
    {
      string s = GetString(name);
      return String.IsNullOrEmpty(s) ? Color.Empty : ColorTranslator.FromHtml(s);
    }

    internal T GetEnum<T>(string name, T defaultValue) where T : struct
    {
      string s = GetString(name);
      return String.IsNullOrEmpty(s) ? defaultValue : (T)Enum.Parse(typeof(T), s, true);
    }
  }
}
