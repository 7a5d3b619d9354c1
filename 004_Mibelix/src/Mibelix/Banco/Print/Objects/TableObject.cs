using Mibelix.Banco.Print.Drawing;

namespace Mibelix.Banco.Print.Objects
{
    /// <summary>
    /// A table in a block; it breaks across pages by itself when drawn.
    /// </summary>
    internal class TableObject : BlockObject
    {
        internal Table _table;

        internal TableObject(Table table)
        {
            _table = table;
        }
    }
}
