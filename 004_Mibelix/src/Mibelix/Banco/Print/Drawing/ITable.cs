/*
 * Table contract covering rows, columns, paging and styling. Fonts and highlights can be set per
 * row or column. Flags control automatic page breaks, automatic row height, and whether the header
 * row appears once or on every page. The styling block below repeats ITableCell's style members.
 */
namespace Mibelix.Banco.Print.Drawing
{
    using System.Drawing;

    public interface ITable
    {
        /// <summary>
        /// Unlike the integer colors below, AlternateColor is a System.Drawing.Color.
        /// </summary>
        Color AlternateColor { get; set; }

        void SetColumnFont(int column, eFont font);        
        void SetRowFont(int row, eFont font);       
        /// <summary>
        /// Highlights take an integer color, matching BackColor and BorderColor rather than
        /// AlternateColor.
        /// </summary>
        void SetColumnHighlight(int column, int color);
        void SetRowHighlight(int row, int color);

        bool AutoPageBreak { get; set; }
        bool AutoRowHeight { get; set; }
        int CellSpacing { get; set; }
        TableColumns Columns { get; }
        bool HeaderOnAllPages { get; set; }
        bool Header { get; set; }
        TableRows Rows { get; }

        /// <summary>
        /// BackColor through VerticalAlignment are all members of ITableCell too, except that
        /// ITableCell also has Tag, Image and TableCellType.
        /// </summary>
        int BackColor { get; set; }
        int BorderColor { get; set; }
        int FontColor { get; set; }
        eFont Font { get; set; }
        /// <summary>
        /// eBorderStyle values are bit values, so sides can be combined, e.g. Left | Top is 5.
        /// </summary>
        eBorderStyle BorderStyle { get; set; }
        int BorderWidth { get; set; }
        int CellPadding { get; set; }
        int Colspan { get; set; }
        eHorizontalAlignment HorizontalAlignment { get; set; }
        int Rowspan { get; set; }
        string Text { get; set; }
        eVerticalAlignment VerticalAlignment { get; set; }
    }
}
