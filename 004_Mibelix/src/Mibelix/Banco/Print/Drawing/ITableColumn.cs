namespace Mibelix.Banco.Print.Drawing
{
    using System;

    /// <summary>
    /// Index and Name identify the column; the other members set column-wide cell defaults.
    /// </summary>
    public interface ITableColumn
    {
        int Height { get; set; }
        int Index { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Width is in the page's integer drawing units.
        /// </summary>
        int Width { get; set; }

        int BackColor { get; set; }
        int BorderColor { get; set; }
        int FontColor { get; set; }
        eFont Font { get; set; }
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
