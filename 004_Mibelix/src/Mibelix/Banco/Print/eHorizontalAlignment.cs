/*
 * Horizontal placement of text or content; Left is 0, the default.
 */
namespace Mibelix.Banco.Print
{
    public enum eHorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}
