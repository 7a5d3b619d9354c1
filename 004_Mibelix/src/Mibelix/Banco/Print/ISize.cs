/*
 * Internal read-write height and width pair.
 */
namespace Mibelix.Banco.Print
{
    internal interface ISize
    {
        int Height { get; set; }
        int Width { get; set; }
    }
}
