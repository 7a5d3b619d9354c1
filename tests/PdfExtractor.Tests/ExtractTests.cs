/*
 * Checks Main.extractPdfFile on a two-page PDF written with iTextSharp, whose result must hold the
 * text of both pages, and on a path that does not exist, which must raise an IOException or a type
 * derived from it.
 */
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace PdfExtractor.Tests
{
    public class ExtractTests
    {
        [Fact]
        public void ReturnsTheStringsOfEveryPage()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            using (var stream = new FileStream(file, FileMode.Create))
            {
                var document = new Document();
                PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new Paragraph("Rechnung 4711"));
                // The IBAN goes onto a second page, so reading only the first page fails the test.
                document.NewPage();
                document.Add(new Paragraph("IBAN DE89370400440532013000"));
                document.Close();
            }

            string text = Main.extractPdfFile(file);

            Assert.Contains("Rechnung 4711", text);
            Assert.Contains("IBAN DE89370400440532013000", text);
            File.Delete(file);
        }

        [Fact]
        public void AMissingFileThrows()
        {
            Assert.ThrowsAny<IOException>(() => Main.extractPdfFile("/nonexistent/file.pdf"));
        }
    }
}
