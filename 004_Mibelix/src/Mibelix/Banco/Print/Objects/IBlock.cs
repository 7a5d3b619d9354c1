/*
 * A named content block that may point to a parent through ParentId. Content is appended through
 * headers, images, page breaks, spacers, tables and text, and StartRegion and EndRegion bracket a
 * region. Flags govern visibility and tree display.
 */
namespace Mibelix.Banco.Print.Objects
{
    using Mibelix.Banco.Print.Drawing;

    public interface IBlock
    {
        /// <summary>
        /// A style number plus two texts; IPrintDirector.DrawHeader likewise takes a left and a
        /// right text.
        /// </summary>
        void AddHeader(int style, string text, string text2);
        void AddImages(int style, Pictures pics);
        void AddPageBreak();
        void AddSpacer(int style);
        void AddTable(Table table);
        void AddText(int style, string text);
        void EndRegion();
        void StartRegion();

        /// <summary>
        /// Id has no setter here, while Name and ParentId can be changed.
        /// </summary>
        string Id { get; }
        string Name { get; set; }
        string ParentId { get; set; } 
        bool RequiresActiveChildren { get; set; }
        bool ShowInTree { get; set; }
        bool Visible { get; set; }
    }
}
