/*
 * Header counterpart to IFooter with the same members; DrawHeader takes the text array by ref, so
 * an implementation may replace it.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public interface IHeader
    {
        void DrawFilledRectangle(int x, int y, int width, int height, int borderColor, int borderWidth, int fillColor);
        void DrawHeader(ref string[] text, Picture pic);
        void DrawImage(Picture pic, int x, int y, int width, int height);
        void DrawLine(int x1, int y1, int x2, int y2, int color, int width);

        int Height { get; set; }
    }
}
