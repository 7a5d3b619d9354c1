/*
 * Pages of a print job: count, last page, lookup and removal by page number.
 */
namespace Mibelix.Banco.Print
{
    public interface IDrawPageCollection
    {
        int Count { get; }
        Mibelix.Banco.Print.Drawing.DrawPage LastPage { get; }

        Mibelix.Banco.Print.Drawing.DrawPage Item(int pageNumber);
        void Remove(int pageNumber);
    }
}
