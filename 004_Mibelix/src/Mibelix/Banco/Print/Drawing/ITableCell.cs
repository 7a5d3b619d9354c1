/*
 * Per-cell content and style contract. It covers colors, font, border sides and width, padding,
 * spans, alignment, text or image content, and a free-form Tag.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public interface ITableCell
    {
        int BackColor { get; set; }
        int BorderColor { get; set; }
        int FontColor { get; set; }
        eFont Font { get; set; }
        /// <summary>
        /// Combine eBorderStyle sides with |; All is 15.
        /// </summary>
        eBorderStyle BorderStyle { get; set; }
        int BorderWidth { get; set; }
        int CellPadding { get; set; }
        int Colspan { get; set; }       
        string Tag { get; set; }
        eHorizontalAlignment HorizontalAlignment { get; set; }
        int Rowspan { get; set; }
        string Text { get; set; }
        /// <summary>
        /// Write-only: the image can be assigned but not read back through this interface.
        /// </summary>
        Picture Image { set; }
        /// <summary>
        /// Chooses between Text, Image and Form content; Text is 0, so it is the default value.
        /// </summary>
        TableCellType TableCellType { get; set; }
        eVerticalAlignment VerticalAlignment { get; set; }
    }
}
