/*
 * Pairs a display text with an integer Turnus value and shows that text wherever the object
 * becomes a string.
 */
namespace Mibelix.Banco.WpfControls
{
  internal class clsTurnus
  {
    private string _Text;
    private int _Turnus;

    public string Text
    {
      get { return _Text; }
      set { _Text = value; }
    }
    public int Turnus
    {
      get { return _Turnus; }
      set { _Turnus = value; }
    }

    public override string ToString()
    {
      // Returns null until Text is set.
      return Text;
    }
  }
}
