/*
 * Loads an XML design document into shared static state and exposes its design nodes and a default
 * design. For large-font displays, Load first shrinks every Verdana font size by one step. Load
 * must run before Items or DefaultDesign, because both read the loaded document. Reloading drops
 * the cached default, so it is rebuilt from the new document.
 */
using System;
using System.Xml;

namespace Mibelix.Banco.Print.Design
{
	internal class Designs
	{
    private static XmlDocument _doc;
    private static Design _DefaultDesign;
    private static string _Filename;

    internal static void Load(string filename, bool isLargeFonts)
    {
      Filename = filename;
      if (_doc != null)
      {
        // Clearing the cached default makes DefaultDesign rebuild from the newly loaded document
        // instead of returning one built from the old document.
        _doc = null;
        _DefaultDesign = null;
      }
      _doc = new XmlDocument();
      _doc.Load(Filename);
      if (isLargeFonts)    // fetch all design fonts --> set one level smaller
      {
        // Selects every font element whose style child text contains Verdana, wherever it sits in
        // the document.
        XmlNodeList list = _doc.SelectNodes("//font[contains(style, 'Verdana')]");
        foreach (XmlNode node in list)
        {
          adaptVerdanaToLargeFonts(node);
        }
      }
    }

    internal static void adaptVerdanaToLargeFonts(XmlNode node)
    {
      XmlNode style = node.SelectSingleNode("style");
      // The second underscore-separated part is parsed as the size: int.Parse throws if there is
      // no second part or it is not a number.
      string[] elements = style.InnerXml.Split('_');

      switch (int.Parse(elements[1]))
      {
        case  9: elements[1] =  "8";
          break;
        case 10: elements[1] =  "9";
          break;
        case 11: elements[1] = "10";
          break;
        case 12: elements[1] = "11";
          break;
        case 14:
        case 16:
        case 18:
        case 20:
        case 22:
        case 24:
        case 26:
        // Sizes 14 to 28 step down by 4, so 20 becomes 16. Sizes not listed in the switch keep
        // their value.
        case 28: elements[1] = (int.Parse(elements[1])-4).ToString();
          break;
        case 36: elements[1] = "28";
          break;
        case 48: elements[1] = "36";
          break;
        case 72: elements[1] = "48";
          break;
        case 96: elements[1] = "72";
          break;
        case 108: elements[1] = "96";
          break;
      }
      // Rejoins the parts with underscores, so only the size part of the style text changes.
      string desize = "";
      foreach (string s in elements )
      {
        if (!String.IsNullOrEmpty(desize))
        {
          desize += "_";
        }
        desize += s;
      }
      style.InnerXml = desize;
    }

    internal static string Filename
    {
      get { return _Filename; }
      set { _Filename = value; }
    }

    internal XmlNodeList Items
    {
      get
      {
        return _doc.SelectNodes("//design");
      }
    }

    internal static Design DefaultDesign
    {
      get
      {
        // Built on first access from the design marked standard='true' and cached until the next
        // Load.
        if (_DefaultDesign == null)
          _DefaultDesign = new Design(_doc.SelectSingleNode("//design[@standard='true']") as XmlElement);
        return _DefaultDesign;
      }
    }
	}
}
