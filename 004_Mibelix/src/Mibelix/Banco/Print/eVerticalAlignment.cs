/*
 * Vertical placement; Bottom is 0 and so the default value, not Top.
 */
namespace Mibelix.Banco.Print
{
    public enum eVerticalAlignment
    {
        Bottom,
        Center,
        Top
    }
}
