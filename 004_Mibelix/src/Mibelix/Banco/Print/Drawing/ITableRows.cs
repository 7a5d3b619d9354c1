/*
 * Rows of a table, read by index; Add and AddSpacerRow, which takes a number, each return a row.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public interface ITableRows
    {
        Mibelix.Banco.Print.Drawing.TableRow Add();
        Mibelix.Banco.Print.Drawing.TableRow AddSpacerRow(int num);
    
        Mibelix.Banco.Print.Drawing.TableRow this[int i] { get; }
        int Count { get; }
    }
}
