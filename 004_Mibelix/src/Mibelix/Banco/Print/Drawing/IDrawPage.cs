/*
 * COM-visible page contract that scripted or late-bound callers use to build one printed page.
 * Tables come from CreateTable and are placed with DrawTable, which returns MeasureArgs. Text,
 * lines, images and rectangles are drawn by coordinates and integer colors. The page also reports
 * its size and margin bounds, holds its header and footer, and says whether the default header or
 * footer is used.
 */
namespace Mibelix.Banco.Print.Drawing
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// IDispatch-only means COM clients call these members by name at run time rather than through
    /// a fixed vtable.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDrawPage
    {
        Mibelix.Banco.Print.Drawing.Table CreateTable(int ttype);

        int DrawText(int y, string text, int textStyle);
        MeasureArgs DrawTable(int x, int y, Mibelix.Banco.Print.Drawing.Table table);
        void DrawLine(int x1, int y1, int x2, int y2, int color, int width);
        void DrawImage(Picture pic, int x, int y, int width, int height);
        void DrawFilledRectangle(int x, int y, int width, int height, int borderColor, int borderWidth, int fillColor);
        void DrawRectangle(int x, int y, int width, int height, int color, int borderWidth);

        MibelixSize MarginBounds { get; }
        MibelixSize PageSize { get; }

        Header Header { get; }
        Footer Footer { get; }

        bool UseDefaultFooter { get; set; }
        bool UseDefaultHeader { get; set; }

        string PageName { get; set; }
    }
}
