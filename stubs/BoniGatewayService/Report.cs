// Part of the gateway stand-in (see GatewayService.cs): writes a report as a one-page PDF.
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace BoniGatewayService
{
    internal static class Report
    {
        /// <summary>
        /// A title, then one "label: value" line for each pair in zeilen.
        /// </summary>
        public static byte[] Pdf(string titel, IList<string> zeilen)
        {
            using (var ms = new MemoryStream())
            {
                var doc = new Document(PageSize.A4);
                PdfWriter.GetInstance(doc, ms);
                doc.Open();
                doc.Add(new Paragraph(titel, FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14)));
                doc.Add(new Paragraph(" "));
                for (var i = 0; i + 1 < zeilen.Count; i += 2)
                    doc.Add(new Paragraph(zeilen[i] + ": " + zeilen[i + 1], FontFactory.GetFont(FontFactory.HELVETICA, 10)));
                doc.Close();
                return ms.ToArray();
            }
        }
    }
}
