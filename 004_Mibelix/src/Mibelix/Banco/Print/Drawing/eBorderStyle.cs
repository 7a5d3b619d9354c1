/*
 * Border sides as bit values; All is 1|2|4|8 = 15.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public enum eBorderStyle
    {
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        All = Left | Right | Top | Bottom
    }
}
