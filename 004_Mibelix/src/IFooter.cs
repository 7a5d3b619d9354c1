/*
 * Declares what a page footer must provide: drawing footer text with a picture, lines, filled
 * rectangles and images, plus a settable footer height.
 */
using Mibelix.Banco.Print.Drawing;

public interface IFooter
{
    void DrawFilledRectangle(int x, int y, int width, int height, int borderColor, int borderWidth, int fillColor);
    /// <summary>
    /// The text array is passed by ref, so an implementation may replace the array the caller
    /// holds, not just change its entries.
    /// </summary>
    void DrawFooter(ref string[] text, Picture pic);
    void DrawImage(Picture pic, int x, int y, int width, int height);
    void DrawLine(int x1, int y1, int x2, int y2, int color, int width);

    int Height { get; set; }
}
