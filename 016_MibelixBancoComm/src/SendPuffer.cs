using System.Collections.Generic;
using System.Text;

namespace Mibelix.Banco.Comm
{
  internal class SendPuffer
  {
    private const string MSG_START = "ALFMSG:2:";
    private const string MSG_START_3 = "ALFMSG:3:";
    private const string MSG_END = "MSGEND";

    private string mKennung = "";
    private List<string> mPuffer = null;

    public SendPuffer(string Kennung)
    {
      mKennung = Kennung;
      mPuffer = new List<string>();
    }

    /// <summary>
    /// Add a string element, no binary data
    /// </summary>
    public void Add(string element)
    {
      mPuffer.Add(element);
    }

    /// <summary>
    /// Add an int element
    /// </summary>
    public void Add(int element)
    {
      mPuffer.Add(element.ToString());
    }

    /// <summary>
    /// Add a string element
    /// </summary>
    /// <param name="binary">If true, the length of string will included, you must not use : in string!</param>
    public void Add(string element, bool binary)
    {
      if(binary) element = "@" + element.Length.ToString() + "@" + element;
      mPuffer.Add(element);
    }

    /// <summary>
    /// Return send puffer
    /// </summary>
    public string Puffer
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        sb.Append(MSG_START);
        sb.Append(mKennung + ":");
        foreach (string s in mPuffer)
        {
          sb.Append(s + ":");
        }
        sb.Append(MSG_END);
        return sb.ToString();
      }
    }
  }
}
