using System.Runtime.InteropServices;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Width and height in tenths of a millimetre, as returned by the pages (COM visible).
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MibelixSize : ISize
    {
        public MibelixSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Height { get; set; }

        public int Width { get; set; }
    }
}
