using System.Runtime.InteropServices;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Result of measuring or drawing an object: the height it takes and the least height that
    /// must fit on a page before it starts there (for a table the header and first three rows).
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MeasureArgs
    {
        public MeasureArgs(int height) : this(height, height)
        {
        }

        public MeasureArgs(int height, int minHeight)
        {
            Height = height;
            MinHeight = minHeight;
        }

        public int Height { get; private set; }

        public int MinHeight { get; private set; }
    }
}
