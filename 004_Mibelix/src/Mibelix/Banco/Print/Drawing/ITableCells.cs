/*
 * Cells of one row, reachable by position or by string name; Add returns a TableCell for the
 * caller to configure.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public interface ITableCells
    {
        int Count { get; }
        Mibelix.Banco.Print.Drawing.TableCell Add();
        Mibelix.Banco.Print.Drawing.TableCell this[string name] { get; }
        Mibelix.Banco.Print.Drawing.TableCell this[int i] { get; }
    }
}
