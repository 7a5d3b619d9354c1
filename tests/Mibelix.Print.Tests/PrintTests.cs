/*
 * Exercises the print engine end to end. Most tests build a PrintDirector through NewDirector,
 * which loads Design.xml from beside the test assembly and fills a six-line header and footer.
 * They then add blocks with headings, texts, spacers, regions and tables. After that a test either
 * calls CreatePages and inspects the Text objects of each DrawPage, or hands the director to
 * Printer or the preview form for PDF, image or preview output. Table rows carry unique texts so a
 * test can count every row across page breaks. PDFs are read back with iTextSharp by tokenising
 * each page's content, and parallel test runs are switched off for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using Mibelix.Banco.Print;
using Mibelix.Banco.Print.Drawing;
using Mibelix.Banco.Print.Forms;
using Mibelix.Banco.Print.Objects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mibelix.Print.Tests
{
    /// <summary>
    /// The print engine as an add-in drives it: PrintDirector with design, header, blocks and
    /// tables; output through Printer (IPrint) and the preview form. PDF and image output need a
    /// printer queue (see README), as PrintDocument asks the printer for the paper size.
    /// </summary>
    public class PrintTests : IDisposable
    {
        /// <summary>
        /// A fresh folder name for each class instance. xUnit creates one instance per test, so
        /// each test writes its PDF and PNG files into its own folder, which the constructor
        /// creates and Dispose removes with all its contents.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "MibelixPrintTests_" + Guid.NewGuid().ToString("N"));

        public PrintTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The delete is recursive and fails while a file inside is still open. That is why the
            // tests close the PdfReader and dispose the loaded image before they return.
            Directory.Delete(_dir, true);
        }

        private static PrintDirector NewDirector()
        {
            PrintDirector director = new PrintDirector();
            // CodeBase is a URI, so it goes through Uri.LocalPath before the folder is taken; the
            // design file must sit beside the test assembly.
            director.DesignFilename = Path.Combine(Path.GetDirectoryName(new Uri(typeof(PrintTests).Assembly.CodeBase).LocalPath), "Design.xml");
            director.DocumentName = "Umsatzliste";
            string[] head = { "Musterbank", "Hauptstraße 1", "10115 Berlin", "Umsatzliste", "Konto 4711", "01.03.2024" };
            director.DefaultHeader.DrawHeader(ref head, null);
            // The [Seite] placeholder in the footer turns into the page number in the output, as
            // the PDF test checks with the text Seite 2 on the second page.
            string[] foot = { "Musterbank", "Hauptstraße 1", "10115 Berlin", "Telefon 030 1234", "Seite [Seite]", "BIC MUSTDEFF" };
            director.DefaultFooter.DrawFooter(ref foot, null);
            return director;
        }

        private static Table AddTable(PrintDirector director, Block block, int rows)
        {
            // Three columns with widths 400, 1000 and 400. The caption Buchungstext is the marker
            // the page tests search for to see whether the header row was printed on a page.
            Table table = director.CreateTable(1);
            table.Columns.Add("datum", "Datum", 400, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("text", "Buchungstext", 1000, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("betrag", "Betrag", 400, eHorizontalAlignment.Right, eVerticalAlignment.Center);
            // Row i gets the text 1000 + i, which is unique for each row, so tests can count every
            // row exactly once. The amount is i * 1.5 with two decimals, so row 60 gives 90 and
            // two zeros, which the PDF test looks for. The day part cycles through 01 to 09.
            for (int i = 1; i <= rows; i++)
            {
                TableRow row = table.Rows.Add();
                row.Cells[0].Text = "0" + (i % 9 + 1) + ".03.2024";
                row.Cells[1].Text = "Lastschrift " + (1000 + i);
                row.Cells[2].Text = (i * 1.5m).ToString("0.00");
            }
            // The same Table object that was added is returned, so a caller can still change it
            // before CreatePages, as the header test does.
            block.AddTable(table);
            return table;
        }

        private static string[] Texts(DrawPage page)
        {
            // Only draw objects of type Text are collected; the word-split test reads AlignedText
            // objects on its own for its check.
            return page.drawObjects.OfType<Text>().Select(t => t.Content).ToArray();
        }

        [Fact]
        public void LongTable_BreaksOntoSeveralPages_WithHeaderOnEachPage()
        {
            PrintDirector director = NewDirector();
            Block block = director.NewBlock("Umsätze", "umsaetze");
            block.AddHeader(1, "Umsätze", "März");
            AddTable(director, block, 120);

            // CreatePages lays out all blocks at once; Pages is indexed from 1, as the loops from
            // 1 to Count show.
            director.CreatePages();

            // 120 rows need at least three pages with this design. The loop then requires the
            // column caption on every page, so the header row repeats by default.
            Assert.True(director.Pages.Count >= 3, "pages: " + director.Pages.Count);
            for (int p = 1; p <= director.Pages.Count; p++)
                Assert.Contains("Buchungstext", Texts(director.Pages.Item(p)));
            // All pages' texts are joined and each row text must occur exactly once, which proves
            // no row is lost or printed twice where the table breaks.
            string[] all = Enumerable.Range(1, director.Pages.Count).SelectMany(p => Texts(director.Pages.Item(p))).ToArray();
            for (int i = 1; i <= 120; i++)
                Assert.Equal(1, all.Count(t => t == "Lastschrift " + (1000 + i)));
            Assert.Contains("Lastschrift 1120", Texts(director.LastPage));
        }

        [Fact]
        public void TableWithoutRepeatedHeader_ShowsHeaderOnFirstPageOnly()
        {
            PrintDirector director = NewDirector();
            Block block = director.NewBlock("Umsätze", "umsaetze");
            // Turning the repeat off after AddTable still takes effect, because layout only
            // happens in CreatePages.
            AddTable(director, block, 120).HeaderOnAllPages = false;

            director.CreatePages();

            Assert.Contains("Buchungstext", Texts(director.Pages.Item(1)));
            Assert.DoesNotContain("Buchungstext", Texts(director.Pages.Item(2)));
        }

        [Fact]
        public void TextTallerThanAPage_IsSplitAtWordsAcrossPages()
        {
            PrintDirector director = NewDirector();
            Block block = director.NewBlock("Erläuterung", "erl");
            // 1200 words Wort1 to Wort1200 are joined by single spaces. Joining the aligned texts
            // of all pages with single spaces must give back exactly this string, which holds only
            // if every split falls at a space and no word is dropped, repeated or cut.
            string text = string.Join(" ", Enumerable.Range(1, 1200).Select(i => "Wort" + i));
            block.AddText(1, text);

            director.CreatePages();

            Assert.True(director.Pages.Count >= 2);
            string joined = string.Join(" ", Enumerable.Range(1, director.Pages.Count)
                .SelectMany(p => director.Pages.Item(p).drawObjects.OfType<AlignedText>().Select(t => t.Content)));
            Assert.Equal(text, joined);
        }

        [Fact]
        public void Region_ThatDoesNotFit_StartsTogetherOnNextPage_AndDoublePageBreakAddsOnePage()
        {
            PrintDirector director = NewDirector();
            Block block = director.NewBlock("Teil 1", "t1");
            // 23 spacers of 10 mm leave 14 mm on the first page: room for the heading alone
            // (5.5 mm), not for the region of heading, spacer and text (19 mm)
            for (int i = 0; i < 23; i++)
                block.AddSpacer(3);
            // StartRegion and EndRegion group the heading, spacer and text, so the layout moves
            // them to the next page as one unit instead of leaving the heading alone at the
            // bottom.
            block.StartRegion();
            block.AddHeader(2, "Zusammen", "");
            block.AddSpacer(3);
            block.AddText(1, "bleibt beim Kopf");
            block.EndRegion();

            Block second = director.NewBlock("Teil 2", "t2");
            // Two page breaks in a row: the first starts page 3, and the second adds no further
            // page, so the document has three pages in total.
            second.AddPageBreak();
            second.AddPageBreak();
            second.AddText(1, "Neue Seite");

            director.CreatePages();

            Assert.Equal(3, director.Pages.Count);
            Assert.Contains("Zusammen", Texts(director.Pages.Item(2)));
            Assert.Contains("bleibt beim Kopf", Texts(director.Pages.Item(2)));
            Assert.Contains("Neue Seite", Texts(director.Pages.Item(3)));
            // the block starts with its page break, so it is listed under the page before
            Assert.Equal(2, second.StartPage);
        }

        [Fact]
        public void PageOrColumnRemoved_ThenAdded_KeepsTheOthers()
        {
            PrintDirector director = NewDirector();
            AddTable(director, director.NewBlock("Umsätze", "umsaetze"), 120);
            director.CreatePages();
            int pages = director.Pages.Count;

            // Removing page 2 and then calling NewPage brings the count back to where it was, and
            // the new page becomes LastPage. So NewPage appends at the end rather than filling the
            // gap.
            director.Pages.Remove(2);
            DrawPage added = director.NewPage();

            Assert.Equal(pages, director.Pages.Count);
            Assert.Same(added, director.LastPage);

            Table table = director.CreateTable(1);
            table.Columns.Add("datum", "Datum", 400, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("text", "Buchungstext", 1000, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("betrag", "Betrag", 400, eHorizontalAlignment.Right, eVerticalAlignment.Center);
            // Trace: Datum, Buchungstext, Betrag. RemoveByIndex(1) drops Buchungstext, since
            // indexes start at 0, and the later columns move down so Betrag is now index 1. The
            // added Währung goes to the end, giving three columns again.
            table.Columns.RemoveByIndex(1);
            table.Columns.Add("waehrung", "Währung", 200, eHorizontalAlignment.Left, eVerticalAlignment.Center);

            Assert.Equal(3, table.Columns.Count);
            Assert.Equal("Betrag", table.Columns[1].Text);
        }

        [Fact]
        public void RowAddedAfterAMiddleColumnWasRemoved_IsPrintedUnderItsColumns()
        {
            PrintDirector director = NewDirector();
            Block block = director.NewBlock("Umsätze", "umsaetze");
            Table table = director.CreateTable(1);
            table.Columns.Add("datum", "Datum", 400, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("text", "Buchungstext", 1000, eHorizontalAlignment.Left, eVerticalAlignment.Center);
            table.Columns.Add("betrag", "Betrag", 400, eHorizontalAlignment.Right, eVerticalAlignment.Center);
            // The row is created after the removal, so it gets cells only for the remaining
            // columns, addressed here by column name.
            table.Columns.RemoveByName("text");
            TableRow row = table.Rows.Add();
            row.Cells["datum"].Text = "05.03.2024";
            row.Cells["betrag"].Text = "12,50";
            block.AddTable(table);

            director.CreatePages();

            string[] texts = Texts(director.Pages.Item(1));
            Assert.Contains("Betrag", texts);
            Assert.Contains("05.03.2024", texts);
            Assert.Contains("12,50", texts);
            Assert.DoesNotContain("Buchungstext", texts);
        }

        [Fact]
        public void Footer_ReservesTheHeightOfItsLongerColumn()
        {
            PrintDirector director = NewDirector();

            // the footer of NewDirector has four lines on the left and two on the right
            int[] lines = director.DefaultFooter.drawObjects.OfType<Text>().Select(t => t.Point1.Y).Distinct().OrderBy(y => y).ToArray();
            Assert.Equal(4, lines.Length);
            // One line pitch, lines[1] - lines[0], is added to the top of the last line to find
            // its bottom, and that bottom must lie within the footer height. Example: lines at 0,
            // 40, 80 and 120 need a height of at least 160.
            Assert.True(lines[3] + (lines[1] - lines[0]) <= director.DefaultFooter.Height,
                "last line at " + lines[3] + ", footer height " + director.DefaultFooter.Height);
        }

        [Fact]
        public void SaveAsPdf_WithCoverPageAndNoHeaderOrFooter_WritesAllPages()
        {
            // Built without NewDirector, so neither a header nor a footer is drawn.
            PrintDirector director = new PrintDirector();
            director.DesignFilename = Path.Combine(Path.GetDirectoryName(new Uri(typeof(PrintTests).Assembly.CodeBase).LocalPath), "Design.xml");
            director.DocumentName = "Umsatzliste";
            director.HasCoverPage = true;
            AddTable(director, director.NewBlock("Umsätze", "umsaetze"), 120);
            string pdf = Path.Combine(_dir, "deckblatt.pdf");

            // There is no CreatePages call before this: SaveAsPdf lays out the pages itself, as
            // the page count checked afterwards shows.
            new Printer().SaveAsPdf(director, pdf);

            // The reader keeps the file open until Close, which has to happen before Dispose
            // deletes the folder.
            PdfReader reader = new PdfReader(pdf);
            Assert.True(director.Pages.Count >= 2);
            // The director's page count must match the PDF's, so every laid-out page is written,
            // and the last row must end up on the last PDF page.
            Assert.Equal(director.Pages.Count, reader.NumberOfPages);
            Assert.Contains("Lastschrift 1120", PageText(reader, reader.NumberOfPages));
            reader.Close();
        }

        /// <summary>
        /// The strings shown on a page, one a line, read from its content stream.
        /// </summary>
        private static string PageText(PdfReader reader, int page)
        {
            StringBuilder sb = new StringBuilder();
            // The page content is read token by token and only string operands are kept;
            // operators, numbers and names are skipped. Positions and fonts are therefore lost,
            // and a text written as several strings comes back as several lines.
            PrTokeniser tokeniser = new PrTokeniser(new RandomAccessFileOrArray(reader.GetPageContent(page)));
            while (tokeniser.NextToken())
                if (tokeniser.TokenType == PrTokeniser.TK_STRING)
                    sb.Append(tokeniser.StringValue).Append('\n');
            tokeniser.Close();
            return sb.ToString();
        }

        [Fact]
        public void SaveAsPdf_WritesPagesWhoseTextHoldsTheTableCells()
        {
            PrintDirector director = NewDirector();
            Block block = director.NewBlock("Umsätze", "umsaetze");
            block.AddHeader(1, "Umsätze", "März");
            AddTable(director, block, 60);
            string pdf = Path.Combine(_dir, "umsatz.pdf");

            // Called through the IPrint interface rather than the concrete Printer type.
            IPrint printer = new Printer();
            printer.SaveAsPdf(director, pdf);

            PdfReader reader = new PdfReader(pdf);
            Assert.Equal(director.Pages.Count, reader.NumberOfPages);
            // The page texts are joined so the cell checks do not depend on where the table
            // breaks. The checks cover the first and last row texts and 90.00 from row 60 (60 *
            // 1.5).
            string text = string.Join("\n", Enumerable.Range(1, reader.NumberOfPages).Select(p => PageText(reader, p)));
            Assert.Contains("Buchungstext", text);
            Assert.Contains("Lastschrift 1001", text);
            Assert.Contains("Lastschrift 1060", text);
            Assert.Contains("90.00", text);
            // The footer placeholder must have become the page number on page 2.
            Assert.Contains("Seite 2", PageText(reader, 2));
            reader.Close();
        }

        [Fact]
        public void ImageOutput_WritesOnePngPerPage()
        {
            PrintDirector director = NewDirector();
            Block block = director.NewBlock("Umsätze", "umsaetze");
            AddTable(director, block, 80);
            string file = Path.Combine(_dir, "Umsatz.png");

            // The form is created only to reach its private PrintToImage method. CreatePages runs
            // before the call, and the using block disposes the form afterwards.
            using (frmPrintPreview frm = new frmPrintPreview(director))
            {
                director.CreatePages();
                // PrintToImage is private, so it is looked up by name and by its exact parameter
                // types (file name and image format) and then invoked. Given Umsatz.png it writes
                // one file per page named Umsatz_Seite_ plus the page, which is what the search
                // pattern below expects.
                typeof(frmPrintPreview).GetMethod("PrintToImage", BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { typeof(string), typeof(System.Drawing.Imaging.ImageFormat) }, null)
                    .Invoke(frm, new object[] { file, System.Drawing.Imaging.ImageFormat.Png });
            }

            string[] files = Directory.GetFiles(_dir, "Umsatz_Seite_*.png").OrderBy(f => f).ToArray();
            Assert.Equal(director.Pages.Count, files.Length);
            Assert.True(files.Length >= 2);
            // Image.FromFile keeps the file locked until the image is disposed, so the using block
            // frees it before Dispose deletes the folder. The GUID check proves real PNG content,
            // and height over width proves a portrait page.
            using (System.Drawing.Image img = System.Drawing.Image.FromFile(files[0]))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, img.RawFormat.Guid);
                Assert.True(img.Height > img.Width);
            }
        }

        [Fact]
        public void ShowPreview_OpensOnTheDocument()
        {
            PrintDirector director = NewDirector();
            director.NewBlock("Umsätze", "umsaetze").AddText(1, "Vorschau");
            Block table = director.NewBlock("Tabelle", "tab");
            AddTable(director, table, 80);
            int pagesInList = -1;
            string title = null;
            bool visible = false;

            // A Windows Forms timer raises Tick through this thread's message loop, so the handler
            // can only run while ShowPreview is pumping messages with the preview open. The values
            // -1, null and false mean no tick has seen the form yet.
            Timer timer = new Timer();
            timer.Interval = 500;
            timer.Tick += delegate
            {
                // Only a visible preview counts; a tick that comes before the form is shown
                // returns early and tries again 500 ms later.
                frmPrintPreview frm = Application.OpenForms.OfType<frmPrintPreview>().FirstOrDefault(f => f.Visible);
                if (frm == null) return;
                // the preview refuses to close while it still builds its pages: the values of
                // the tick whose Close goes through are the ones that count
                visible = frm.Visible;
                title = frm.Text;
                // The page list is the private field listSeiten, read by reflection; its item
                // count must equal the director's page count.
                ListBox list = (ListBox)typeof(frmPrintPreview).GetField("listSeiten", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                pagesInList = list.Items.Count;
                frm.Close();
            };
            timer.Start();
            // This call blocks until the tick handler closes the preview. Stop afterwards keeps
            // the timer from firing during later tests.
            new Printer().ShowPreview(director);
            timer.Stop();

            Assert.True(visible);
            Assert.StartsWith("Druckvorschau", title);
            Assert.True(director.Pages.Count >= 2);
            Assert.Equal(director.Pages.Count, pagesInList);
        }

        [Fact]
        public void BlindOutput_Beratungsprotokoll_BuildsHeadingsAndTexts()
        {
            PrintDirector director = NewDirector();
            // The data holds a caption and entries whose is_heading flag marks a heading or a
            // plain text. The styles string gives a number for each element kind.
            string data = "<protokoll><caption>Beratungsprotokoll</caption>"
                + "<entry><is_heading>true</is_heading><text>Anlageziele</text></entry>"
                + "<entry><is_heading>false</is_heading><text>Der Kunde wünscht eine sichere Anlage.</text></entry></protokoll>";
            string styles = "<styles><spacer>1</spacer><h1>1</h1><h2>2</h2><h3>3</h3><text>1</text></styles>";

            // doBlindOutput only builds the blocks; CreatePages must still run before the texts
            // appear on page 1.
            director.doBlindOutput(eBlindOutput.eBeratungsprotokoll, data, styles);
            director.CreatePages();

            string[] texts = Texts(director.Pages.Item(1));
            Assert.Contains("Beratungsprotokoll", texts);
            Assert.Contains("Anlageziele", texts);
            Assert.Contains("Der Kunde wünscht eine sichere Anlage.", texts);
        }
    }
}
