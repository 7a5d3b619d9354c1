namespace Mibelix.Banco.Print.Drawing
{
	using System;
	using System.Collections.Generic;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Provides a rows collection for Table.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class TableRows: ITableRows
	{
		/// <summary>
		/// Collection of rows.
		/// </summary>
		internal Dictionary<int,TableRow> m_Rows;
		/// <summary>
		/// The parent table.
		/// </summary>
		internal Table _table;

		/// <summary>
		/// Creates instance of TableRows class with specified owner.
		/// </summary>
		/// <param name="table">The owner.</param>
		public TableRows(Table table)
		{
			this._table = table;
			m_Rows = new Dictionary<int,TableRow>();
		}

		/// <summary>
		/// Adds a new row.
		/// </summary>
		/// <returns>Returns the new row.</returns>
		public TableRow Add()
		{
			TableRow row = new TableRow(_table);
			// Rows are keyed from 0 in insertion order; the new row's key is the count before
			// adding.
			m_Rows.Add(m_Rows.Count,row);

			// Special formating
			// Spacer rows above the new row are skipped; the new row gets
			// the alternate color when the nearest non-spacer row above
			// is not alternatecolored.

			// Start at the row above the currently made row
			int i = 0;
			// Example: rows 0 plain, 1 alternate, 2 spacer. For new row 3 the search skips row 2,
			// finds row 1 alternate, so row 3 stays plain. With no non-spacer row above, the new
			// row stays plain.
			i = m_Rows.Count-2;
			while (i >= 0 && m_Rows[i].IsSpacer) // i >= 0: Out of bounds exception
				i--; // move search position to next row

			// if this is true we found a none spacer row
			// if this row is not already a alternatecolor, the new row becomes one
			if (i >= 0 && !m_Rows[i].IsAlternateColor)
				SetAlternateColor(row);
			return row;
		}

		/// <summary>
		/// Adds a spacer row
		/// </summary>
		/// <param name="num">The number of the spacer in the table style.</param>
		/// <returns>The spacer row.</returns>
		public TableRow AddSpacerRow(int num)
		{
			TableRow row = new TableRow(_table);
			// Spacer rows are never alternate-coloured and are skipped when Add picks the next
			// colour.
			m_Rows.Add(m_Rows.Count,row);

			row.Height = _table._style.GetSpacer(num).Height;
			// Turned off so the spacer keeps the height taken from the style.
			row.AutoRowHeight = false;
			row.IsSpacer = true;
			return row;
		}

		/// <summary>
		/// Gets a row by ID.
		/// </summary>
		/// <value>An TableRow</value>
		public TableRow this[int i]
		{
			get
			{
				return m_Rows[i];
			}
		}

		public int Count
		{
			get
			{
				return m_Rows.Count;
			}
		}

		private void SetAlternateColor(TableRow row)
		{
			row.IsAlternateColor = true;
			// Only cells present at this moment get the alternate back colour.
			for(int i = 0; i < row.Cells.Count; i++)
				row.Cells[i].m_BackColor = _table.AlternateColor;		
		}

        private static bool IsEven(int intValue)
        {
            return (intValue & 1) == 0;
        }
        private static bool IsOdd(int intValue)
        {
            return (intValue & 1) == 1;
        }
	}
}
