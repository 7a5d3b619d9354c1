/*
 * Brush choices for IDrawBase.DrawText: solid black, gray, red or green.
 */
namespace Mibelix.Banco.Print
{
    public enum eBrush
    {
        solid_black,
        solid_gray,
        solid_red,
        solid_green
    }
}
