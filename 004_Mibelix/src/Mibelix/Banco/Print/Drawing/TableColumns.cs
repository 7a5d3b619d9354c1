/*
 * Holds a table's columns in a dictionary whose keys are their positions, which rows and drawing
 * use to look columns up. A new column gets its header font, colours, border width and padding
 * from the owning table's style. Removing a column shifts the later keys down so the positions
 * stay contiguous.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Mibelix.Banco.Print.Drawing
{
    [ClassInterface(ClassInterfaceType.None)]
    public class TableColumns : ITableColumns
    {
        readonly Table _table;
        /// <summary>
        /// Each key is the same as the Index of the column stored under it.
        /// </summary>
        readonly Dictionary<int, TableColumn> columns = new Dictionary<int, TableColumn>();

        public TableColumns(Table table)
        {
            _table = table;
        }

        public TableColumn Add(string colName, string text, int width, eHorizontalAlignment hAlign, eVerticalAlignment vAlign)
        {
            // The next key starts at the current count; keys still in use are skipped.
            int key = this.columns.Count;
            // With keys 0, 1 and 3, the count is 3; key 3 is taken, so the new key is 4.
            while (this.columns.ContainsKey(key))
                key++;
            return this.AddColumn(key, colName, text, width, hAlign, vAlign);
        }

        public TableColumn this[int i]
        {
            get
            {
                // A key that is not present throws KeyNotFoundException from the dictionary.
                return this.columns[i];
            }
        }

        /// <summary>
        /// An idx already in use makes Dictionary.Add throw, so that column is never stored or
        /// styled.
        /// </summary>
        internal TableColumn AddColumn(int idx, string colName, string text, int width, eHorizontalAlignment hAlign, eVerticalAlignment vAlign)
        {
            TableColumn col = new TableColumn(idx, colName);
            col.Text = text;
            col.Width = width;
            col.HorizontalAlignment = hAlign;
            col.VerticalAlignment = vAlign;

            this.columns.Add(idx, col);

            // Header appearance comes from the style's font number 1, and the System.Drawing font
            // registered for that font's style supplies the bold, italic and other style flags.
            Design.Font fnt = _table._style.GetFont(1);
            System.Drawing.Font col_fnt = Global.Fonts[fnt.Style];
            col.Font = fnt.Style;
            col.m_FontStyle = col_fnt.Style;
            col.m_FontColor = fnt.Color;
            col.BorderWidth = _table._style.HeaderBorderWidth;
            col.CellPadding = _table._style.CellPadding;
            col.m_BorderColor = _table._style.HeaderBordercolor;
            col.m_BackColor = _table._style.HeaderBackcolor;
            return col;
        }

        public int Count
        {
            get
            {
                return this.columns.Count;
            }
        }

        public void Clear()
        {
            this.columns.Clear();
        }

        public void RemoveByIndex(int idx)
        {
            // The later columns move down one key, so the keys stay 0..Count-1, as rows and
            // drawing read the columns by position.
            if (!this.columns.Remove(idx))
                return;
            // With keys 0 to 3, removing 1 moves 2 to 1 and 3 to 2; the loop stops at the first
            // key that is missing.
            for (int key = idx + 1; this.columns.ContainsKey(key); key++)
            {
                TableColumn col = this.columns[key];
                this.columns.Remove(key);
                col.Index = key - 1;
                this.columns.Add(key - 1, col);
            }
        }

        public void RemoveByName(string colname)
        {
            int idx = this.GetIndexByColname(colname);
            if (idx >= 0)
                this.RemoveByIndex(idx);
        }

        /// <summary>
        /// A linear scan that returns the Index of the first column found with that name, or -1
        /// when no column matches.
        /// </summary>
        internal int GetIndexByColname(string colname)
        {
            int idx = -1;
            foreach (KeyValuePair<int, TableColumn> column in this.columns)
            {
                if (column.Value.Name == colname)
                {
                    idx = column.Value.Index;
                    break;
                }
            }

            return idx;
        }
    }
}
