/*
 * Output targets: printer, preview, PDF or image.
 */
namespace Mibelix.Banco.Print
{
    public enum ePrintDestination
    {
        Printer,
        Preview,
        PDF,
        Image
    }
}
