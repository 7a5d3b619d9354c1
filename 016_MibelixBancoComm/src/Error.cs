/*
 * Gives read-only access to the shared error state kept in CommError. ToString formats it as the
 * text followed by the code in parentheses.
 */
namespace Mibelix.Banco.Comm
{
  public class Error
  {
    public static mibelixCommFehler Code
    {
      get
      {
        return CommError.Code;
      }
    }

    public static string Text
    {
      get
      {
        return CommError.Text;
      }
    }

    /// <summary>
    /// Every instance returns the same string, because Code and Text read static state.
    /// </summary>
    public override string ToString()
    {
      return Text + " (" + Code.ToString() + ")";
    }

  }
}
