/*
 * Builds a statement and saves it as PDF, then opens the preview. PrintDirector collects the
 * design file, document name, header and footer lines, and a block holding a heading, a text and a
 * table. The table has 60 generated bookings and a final balance row. The director is only handed
 * to Printer after all of this, for SaveAsPdf and then ShowPreview, and its page count is read
 * after saving.
 */
using System;
using System.IO;
using Mibelix.Banco.Print;
using Mibelix.Banco.Print.Drawing;
using Mibelix.Banco.Print.Objects;

namespace PrintExample
{
    /// <summary>
    /// Plays an add-in of the main program: builds a statement with page header and footer, a
    /// heading, a text and a table, saves it as PDF (first argument, else Kontoauszug.pdf beside
    /// the program) and then opens the preview.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            PrintDirector director = new PrintDirector();
            director.DesignFilename = Path.Combine(dir, "Design.xml");
            director.DocumentName = "Kontoauszug";

            string[] head = { "Mibelix Musterbank", "Hauptstraße 1", "10115 Berlin", "Kontoauszug Nr. 3", "Girokonto 1234567890", DateTime.Today.ToShortDateString() };
            director.DefaultHeader.DrawHeader(ref head, null);
            string[] foot = { "Mibelix Musterbank", "Hauptstraße 1", "10115 Berlin", "Telefon 030 123456", "IBAN DE02 1203 0000 0000 2020 51", "BIC BYLADEM1001", "Seite [Seite]" };
            director.DefaultFooter.DrawFooter(ref foot, null);

            Block block = director.NewBlock("Umsätze", "umsaetze");
            block.AddHeader(1, "Umsätze", "01.03. - 31.03.");
            block.AddSpacer(1);
            block.AddText(1, "Die folgenden Buchungen wurden im Abrechnungszeitraum auf Ihrem Girokonto ausgeführt.");
            block.AddSpacer(2);

            Table table = director.CreateTable(1);
            table.Columns.Add("datum", "Datum", 300, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("text", "Buchungstext", 1100, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("betrag", "Betrag EUR", 400, eHorizontalAlignment.Right, eVerticalAlignment.Center);
            decimal saldo = 0;
            for (int i = 1; i <= 60; i++)
            {
                // Every third booking is a credit, the others debits, with size 12.5 × i: i=3
                // gives +37.50, i=4 gives -50.00.
                decimal betrag = (i % 3 == 0 ? 1 : -1) * (12.5m * i);
                // Running total over all 60 rows: the credits add up to 7,875.00 and the debits to
                // 15,000.00, so the final balance is -7,125.00.
                saldo += betrag;
                TableRow row = table.Rows.Add();
                // Integer division moves the day on every two bookings: i=1 and 2 fall on 1 March,
                // i=60 on 30 March, so all dates stay inside March.
                row.Cells[0].Text = new DateTime(2024, 3, 1 + (i - 1) / 2).ToString("dd.MM.yyyy");
                row.Cells[1].Text = (betrag > 0 ? "Gutschrift Rechnung " : "Lastschrift Vertrag ") + (4700 + i);
                row.Cells[2].Text = betrag.ToString("N2");
            }
            TableRow sum = table.Rows.Add();
            sum.Cells[1].Text = "Neuer Saldo";
            sum.Cells[2].Text = saldo.ToString("N2");
            // Count - 1 is the balance row just added, so this line must come after Rows.Add to
            // make that row bold.
            table.SetRowFont(table.Rows.Count - 1, eFont.Arial_9_Bold);
            block.AddTable(table);

            string pdf = args.Length > 0 ? args[0] : Path.Combine(dir, "Kontoauszug.pdf");
            IPrint printer = new Printer();
            printer.SaveAsPdf(director, pdf);
            Console.WriteLine("PDF gespeichert: " + pdf + " (" + director.Pages.Count + " Seiten)");

            printer.ShowPreview(director);
        }
    }
}
