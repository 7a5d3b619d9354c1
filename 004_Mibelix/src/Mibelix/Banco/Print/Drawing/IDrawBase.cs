/*
 * Internal drawing surface contract: clearing, text in an aligned box, headers, images, styled
 * text with an eFont and eBrush, and the current page number.
 */
namespace Mibelix.Banco.Print.Drawing
{
    internal interface IDrawBase
    {
        void Clear();
        void DrawAlignedText(int x, int y, int width, int height, string text, eHorizontalAlignment align, eVerticalAlignment vertAlign);
        int DrawHeader(int y, string ltext, string rtext, int headerStyle);
        void DrawImage(Picture pic, int x, int y, int width, int height);
        void DrawText(int x, int y, string text, eFont fnt, eBrush brush);

        int PageNumber { get; set; }
    }
}
