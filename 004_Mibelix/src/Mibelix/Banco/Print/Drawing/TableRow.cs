/*
 * Table row that creates one cell per table column as soon as it is constructed. Each cell takes
 * the table's style and the matching column's horizontal and vertical alignment. Cells can then be
 * reached by position or by column name. The row height starts at 50, and the auto-height flag is
 * copied from the table.
 */
using System.Windows.Forms;

namespace Mibelix.Banco.Print.Drawing
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public class TableRow : ITableRow
  {
    internal Table _table;
    private readonly TableCells _cells;

    internal int _autoHeight;
    private int m_Height = 50;
    private bool m_AutoRowHeight = true;

    private bool m_IsSpacer = false;

    internal bool IsAlternateColor = false;

    public TableRow(Table table)
    {
      _table = table;
      // The table's setting is copied once here, so it does not follow later changes made on the
      // table.
      m_AutoRowHeight = table.AutoRowHeight;
      _cells = new TableCells (this, _table.Columns);

      for (int i = 0; i < _table.Columns.Count; i++ )
      {
        TableCell cell = _cells.Add ();
        cell.SetStyleFromXml(_table._style);
        cell.HorizontalAlignment = table.Columns[i].HorizontalAlignment;
        cell.VerticalAlignment = table.Columns[i].VerticalAlignment;
      }
    }

    public int Height
    {
      get { return m_Height; }
      set { m_Height = value; }
    }

    public bool AutoRowHeight
    {
      get { return m_AutoRowHeight; }
      set { m_AutoRowHeight = value; }
    }

    public bool IsSpacer
    {
      get { return m_IsSpacer; }
      set { m_IsSpacer = value;}
    }

    public TableCell this[int i]
    {
      get
      {
        return _cells[i];
      }
    }

    public TableCell this[string name]
    {
      get
      {
        int i = _table.Columns.GetIndexByColname(name);
        // An unknown column name gives a negative index and yields null rather than an exception.
        if (i>=0)
          return _cells[i];
        else
          return null;
      }
    }

    public TableCells Cells
    {
      get { return _cells; }
    }
	}
}
