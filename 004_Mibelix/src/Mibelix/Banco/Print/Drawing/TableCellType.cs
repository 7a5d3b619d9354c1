/*
 * Kind of content a table cell holds: text, an image or a form.
 */
namespace Mibelix.Banco.Print.Drawing
{
    public enum TableCellType
    {
        Text,
        Image,
        Form
    }
}
