/*
 * One table row: its cells by index or name, a Height or AutoRowHeight, and an IsSpacer flag.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public interface ITableRow
    {
        Mibelix.Banco.Print.Drawing.TableCells Cells { get; }

        int Height { get; set; }
        Mibelix.Banco.Print.Drawing.TableCell this[int i] { get; }
        Mibelix.Banco.Print.Drawing.TableCell this[string name] { get; }

        bool AutoRowHeight { get; set; }
        bool IsSpacer { get; set; }
    }
}
