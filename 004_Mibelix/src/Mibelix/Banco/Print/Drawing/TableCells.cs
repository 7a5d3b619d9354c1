using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Print.Drawing
{
    /// <summary>
    /// The cells of one row, one per column, found by position or by column name.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class TableCells : ITableCells
    {
        private readonly TableRow _row;
        private readonly TableColumns _columns;
        private readonly List<TableCell> _cells = new List<TableCell>();

        public TableCells(TableRow row, TableColumns columns)
        {
            _row = row;
            _columns = columns;
        }

        public int Count
        {
            get { return _cells.Count; }
        }

        public TableCell Add()
        {
            TableCell cell = new TableCell(_row);
            _cells.Add(cell);
            return cell;
        }

        public TableCell this[int i]
        {
            get { return _cells[i]; }
        }

        /// <summary>
        /// Null when no column has this name.
        /// </summary>
        public TableCell this[string name]
        {
            get
            {
                int i = _columns.GetIndexByColname(name);
                return i >= 0 ? _cells[i] : null;
            }
        }
    }
}
