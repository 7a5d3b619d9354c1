/*
 * Column definitions: Add sets name, header text, width and both alignments, and columns can be
 * removed by index, by name, or all at once.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public interface ITableColumns
    {
        TableColumn Add(string colName, string text, int width, eHorizontalAlignment hAlign, eVerticalAlignment vAlign);
        void Clear();
        void RemoveByIndex(int idx);
        void RemoveByName(string colname);

        int Count { get; }
        Mibelix.Banco.Print.Drawing.TableColumn this[int i] { get; }
    }
}
