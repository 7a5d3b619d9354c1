/*
 * Sends a PrintDirector's output to the printer, a PDF file, or a preview.
 */
namespace Mibelix.Banco.Print
{
    public interface IPrint
    {
        void PrintWithoutPreview(PrintDirector printDirector);
        void SaveAsPdf(PrintDirector printDirector, string filename);
        void ShowPreview(PrintDirector printDirector);
    }
}
