/*
 * Lays out and renders a single printed page. The constructor picks this page's default header and
 * footer from the PrintDirector according to the page number and whether there is a cover page.
 * DrawTable flows table rows down the page and measures auto-height rows. When a row would pass
 * DrawBounds, it asks the director for a new page and draws the remaining rows there.
 * Grid-coordinate span rectangles let cells covered by a colspan or rowspan be skipped. Print then
 * replays the collected draw objects to GDI+ or to an iTextSharp PDF, with the body offset by the
 * header height and the footer placed at the bottom of the margin area.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using Mibelix.Banco.Print.Objects;

using Font = System.Drawing.Font;

namespace Mibelix.Banco.Print.Drawing
{
    /// <summary>
    /// Printobject
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class DrawPage : DrawBase, IDrawPage
    {
        /*
         * private fields
         */
        private readonly PrintDirector m_PrintDirector;

        /// <summary>
        /// Set once in the constructor from the director's defaults, depending on the page number.
        /// Header returns it while UseDefaultHeader is true.
        /// </summary>
        private readonly Header m_DefaultHeader = null;

        /// <summary>
        /// Set once in the constructor to the director's DefaultFooter or to one of its cover or
        /// other-page variants. Footer returns it while UseDefaultFooter is true.
        /// </summary>
        private readonly Footer m_DefaultFooter = null;

        private bool m_UseDefaultFooter = true;

        private bool m_UseDefaultHeader = true;

        /// <summary>
        /// Returned by Header only when UseDefaultHeader is false. The field is readonly, so
        /// objects added to it stay with this page for its lifetime.
        /// </summary>
        private readonly Header m_CustomHeader = new Header();

        private readonly Footer m_CustomFooter = new Footer();

        private string m_PageName = "";

        /*
         * constructors
         */
        public DrawPage(PrintDirector direx, int pageNumber, int pageNumber2)
            : base()
        {
            m_PrintDirector = direx;
            PageNumber = pageNumber;
            PageNumber2 = pageNumber2;
            // Page 3 gives "Seite 3". PageName can overwrite this later.
            m_PageName = string.Format("Seite {0}", pageNumber);

            // With a cover page, page 1 takes the cover variants and page 2 takes the full
            // defaults. From page 3 on, when FooterImageOnlyOnFirstPage is set, the reduced
            // footOtherPages footer is used.
            if (direx.HasCoverPage)
            {
                if (pageNumber == 1)
                {
                    // first page = cover page
                    m_DefaultHeader = direx.DefaultHeader.headCoverPage;
                    m_DefaultFooter = direx.DefaultFooter.footCoverPage;
                }
                else
                {

                    // The test is > 2 rather than > 1 because page 2 is the first page after the
                    // cover. It is treated like page 1 of a document without a cover.
                    if (pageNumber > 2 && direx.FooterImageOnlyOnFirstPage)
                    {
                        // not on cover page and second page
                        m_DefaultHeader = direx.DefaultHeader;
                        m_DefaultFooter = direx.DefaultFooter.footOtherPages;
                    }
                    else
                    {
                        // default header and default footer 
                        m_DefaultHeader = direx.DefaultHeader;
                        m_DefaultFooter = direx.DefaultFooter;
                    }

                }

            }
            else
            {
                // no cover page
                m_DefaultHeader = direx.DefaultHeader;
                // Without a cover page, page 1 keeps the full footer. Page 2 and later take
                // footOtherPages when the flag is set, so page 2 gives footOtherPages.
                if (direx.FooterImageOnlyOnFirstPage && pageNumber > 1)
                    m_DefaultFooter = direx.DefaultFooter.footOtherPages;
                else
                    m_DefaultFooter = direx.DefaultFooter;
            }
        }


        /*
         * Printproperties
         */
        public bool UseDefaultFooter
        {
            get { return m_UseDefaultFooter; }
            set
            {
                m_UseDefaultFooter = value;
            }
        }

        public bool UseDefaultHeader
        {
            get { return m_UseDefaultHeader; }
            set
            {
                m_UseDefaultHeader = value;
            }
        }

        /// <summary>
        /// Print and DrawBounds both test this for null, so a page without a header draws nothing
        /// for it and loses no height.
        /// </summary>
        public Header Header
        {
            get
            {
                if (m_UseDefaultHeader)
                    return m_DefaultHeader;
                else
                    return m_CustomHeader;
            }
        }

        /// <summary>
        /// Chooses the default or custom footer the same way Header does. A null result takes no
        /// space in DrawBounds.
        /// </summary>
        public Footer Footer
        {
            get
            {
                if (m_UseDefaultFooter)
                    return m_DefaultFooter;
                else
                    return m_CustomFooter;
            }
        }

        /*
         * Public methods
         */

        #region IDrawPage Member

        internal bool IsInSpan(List<Rectangle> spans, Point pt)
        {
            // Spans are in grid coordinates, not pixels: X is the column, Y is the row, and width
            // and height are colspan and rowspan. Rectangle.Contains includes the left and top
            // edges but excludes the right and bottom ones, so span (1,0,2,2) covers columns 1–2
            // of rows 0–1.
            foreach (Rectangle r in spans)
            {
                if (r.Contains(pt))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Overload used by DrawTable with column and row numbers.
        /// </summary>
        internal bool IsInSpan(List<Rectangle> spans, int x, int y)
        {
            return IsInSpan(spans, new Point(x, y));
        }

        /// <summary>
        /// Computes the header row height and, when draw is true, draws one cell per column
        /// starting at x2. y2 advances by the height plus CellSpacing in both modes, so measuring
        /// and drawing end at the same y. x2 advances only while drawing.
        /// </summary>
        private void DrawTableHeader(int y, Table table, DrawPage dp, ref int y2, ref int x2, bool draw)
        {
            int tableheaderheight = 0;
            // A fixed-height table takes the first column's Height. An auto-height table takes the
            // tallest measured header text plus CellPadding on top and bottom.
            if (!table.AutoRowHeight)
                tableheaderheight += table.Columns[0].Height;
            else
            {
                tableheaderheight = CalculateTableHeaderHeight(table) + (2 * table.CellPadding);
            }

            if (draw)
            {
                for (int col = 0; col < table.Columns.Count; col++)
                {
                    TableCell curCell = table.Columns[col];
                    Color bordercolor = curCell.m_BorderColor;
                    Color cellcolor = curCell.m_BackColor;
                    Color fontcolor = curCell.m_FontColor;
                    SolidBrush sb = new SolidBrush(fontcolor);
                    Font f = curCell.GetFont();

                    int cellWidth = table.Columns[col].Width;

                    Rectangle cellRect = new Rectangle(x2, y, cellWidth, tableheaderheight);
                    // Shrinks the rectangle by half the border width so a wide border stroke stays
                    // within the cell.
                    cellRect = AdjustBorder(curCell, cellRect);


                    // White counts as no background, so only the border is drawn. Any other colour
                    // fills the cell.
                    if (cellcolor != Color.White)
                    {
                        if (table.BorderStyle == eBorderStyle.All)
                            dp.DrawFilledRectangle(cellRect,
                                bordercolor, table.BorderWidth, cellcolor);
                        else
                        {
                            // For a partial border, the chosen sides are drawn first and then the
                            // cell is filled with a pen in the cell colour.
                            DrawCellBorder(dp, table.BorderStyle, table.BorderWidth, bordercolor, cellRect);
                            dp.DrawFilledRectangle(cellRect, new Pen(cellcolor), cellcolor);
                        }
                    }
                    else
                    {
                        // header zeichnen
                        if (table.BorderStyle == eBorderStyle.All)
                            dp.DrawRectangle(cellRect, bordercolor, table.BorderWidth);
                        else
                            DrawCellBorder(dp, table.BorderStyle, table.BorderWidth, bordercolor, cellRect);
                    }

                    // Moves the text area inside the border and padding. Halving uses integer
                    // division, so a border width of 3 insets the text by 1 on each side.
                    if (table.BorderWidth > 1)
                        cellRect.Inflate(curCell.BorderWidth / 2 * -1, curCell.BorderWidth / 2 * -1);
                    if (table.CellPadding > 0)
                        cellRect.Inflate(table.CellPadding * -1, table.CellPadding * -1);

                    dp.DrawAlignedText(cellRect, curCell.Text, f, sb, curCell.HorizontalAlignment, curCell.VerticalAlignment);
                    // Advances past this column and the spacing. x2 is passed by ref, so the
                    // caller sees where the header ended.
                    x2 += table.Columns[col].Width;
                    x2 += table.CellSpacing;
                }
            }

            y2 += tableheaderheight;
            y2 += table.CellSpacing;
        }

        /// <summary>
        /// eBorderStyle is combined from flags, and each flag that is set draws one side. Each line
        /// is inset by half the pen width because GDI+ centres a stroke on its line. A width of 4
        /// gives an inset of 2, which keeps the whole stroke inside the rectangle.
        /// </summary>
        private void DrawCellBorder(DrawPage dp, eBorderStyle bstyle, int borderWidth, Color borderColor, Rectangle cellRect)
        {
            Pen p = new Pen(borderColor, borderWidth);
            if ((bstyle & eBorderStyle.Left) == eBorderStyle.Left)
                dp.DrawLine(new Point(cellRect.Left + borderWidth / 2, cellRect.Top),
                    new Point(cellRect.Left + borderWidth / 2, cellRect.Bottom), p);
            if ((bstyle & eBorderStyle.Right) == eBorderStyle.Right)
                dp.DrawLine(new Point(cellRect.Right - borderWidth / 2, cellRect.Top),
                    new Point(cellRect.Right - borderWidth / 2, cellRect.Bottom), p);
            if ((bstyle & eBorderStyle.Top) == eBorderStyle.Top)
                dp.DrawLine(new Point(cellRect.Left, cellRect.Top + borderWidth / 2),
                    new Point(cellRect.Right, cellRect.Top + borderWidth / 2), p);
            if ((bstyle & eBorderStyle.Bottom) == eBorderStyle.Bottom)
                dp.DrawLine(new Point(cellRect.Left, cellRect.Bottom - borderWidth / 2),
                        new Point(cellRect.Right, cellRect.Bottom - borderWidth / 2), p);
        }

        /// <summary>
        /// Returns the tallest header text measured at its column width. A top or bottom border
        /// adds twice its width: 14 px of text with both borders at width 1 gives 18.
        /// </summary>
        private int CalculateTableHeaderHeight(Table table)
        {
            int result = 0;
            for (int col = 0; col < table.Columns.Count; col++)
            {
                TableCell curCell = table.Columns[col];
                int cellWidth = table.Columns[col].Width;
                int cellheight = (int)MeasureText(curCell.Text, curCell.GetFont(), cellWidth).Height;
                if ((curCell.BorderStyle & eBorderStyle.Top) == eBorderStyle.Top)
                    cellheight += (curCell.BorderWidth * 2);
                if ((curCell.BorderStyle & eBorderStyle.Bottom) == eBorderStyle.Bottom)
                    cellheight += (curCell.BorderWidth * 2);
                if (cellheight > result)
                    result = cellheight;
            }
            return result;
        }

        /// <summary>
        /// Returns the height of an auto-height row as the largest cell height in it. Empty cells
        /// and cells with rowspan &gt; 1 are skipped, because DrawTableCell builds a spanning
        /// cell's height from the rows it covers. If every cell is skipped, the result is 0.
        /// </summary>
        private int CalculateTableRowHeight(Table table, int row)
        {
            int result = 0;
            for (int column = 0; column < table.Rows[row].Cells.Count; column++)
            {
                TableCell curCell = table.Rows[row].Cells[column];
                if (String.IsNullOrEmpty(curCell.Text) && curCell.GetImage() == null)
                    continue;
                if (curCell.Rowspan > 1)
                    continue;

                // A colspan cell is measured against the summed widths of the columns it covers.
                // CellSpacing is not included in that sum.
                int tmpCol = table.Rows[row].Cells[column].Colspan;
                int cellWidth;
                if (tmpCol > 1)
                {
                    cellWidth = table.Columns[column].Width;
                    for (int colidx = column + 1; colidx < column + tmpCol; colidx++)
                        cellWidth += table.Columns[colidx].Width;
                }
                else
                    cellWidth = table.Columns[column].Width;

                // The content width is the column width minus padding on both sides and any left
                // and right borders. Text wraps at this width when measured.
                cellWidth -= (2 * table.CellPadding);
                if ((curCell.BorderStyle & eBorderStyle.Left) == eBorderStyle.Left)
                    cellWidth -= curCell.BorderWidth;
                if ((curCell.BorderStyle & eBorderStyle.Right) == eBorderStyle.Right)
                    cellWidth -= curCell.BorderWidth;

                int cellheight = 0;
                // Text cells are measured. Any other cell type takes its image height, or 0 when
                // it has no image.
                if (curCell.TableCellType == TableCellType.Text)
                {
                    cellheight = (int)MeasureText(curCell.Text,
                        curCell.GetFont(), cellWidth).Height;
                }
                else
                {
                    Image img = curCell.GetImage();
                    int width = curCell.GetImageWidth();
                    int height = curCell.GetImageHeight();

                    if (img != null)
                    {
                        // An image wider than the cell is scaled down with its aspect kept. Width
                        // 400, height 200 and cellWidth 100 give multi 4 and a height of 50.
                        if (width > cellWidth)
                        {
                            double multi = (double)width / cellWidth;
                            cellheight = (int)(height / multi);
                        }
                        else
                            cellheight = height;

                    }

                }

                // cellpadding
                cellheight += (2 * table.CellPadding);

                    // After padding on both sides, the top and bottom borders each add their width
                    // once.
                    if ((curCell.BorderStyle & eBorderStyle.Top) == eBorderStyle.Top)
                        cellheight += curCell.BorderWidth;
                    if ((curCell.BorderStyle & eBorderStyle.Bottom) == eBorderStyle.Bottom)
                        cellheight += curCell.BorderWidth;

                if (cellheight > result)
                {
                    result = cellheight;
                }

                // Skips the columns this colspan covers so they are not measured again. A cell
                // with colspan 3 at column 1 makes the loop continue at column 4.
                if (tmpCol > 1)
                {
                    column += (tmpCol - 1);
                }

            } // for column
            return result;

        }
        /// <summary>
        /// Returns a new Table styled from the design style named "table" plus the type number.
        /// </summary>
        public Table CreateTable(int ttype)
        {
            Table table = new Table();
            SetTableStyle(table, ttype);
            return table;
        }

        internal void SetTableStyle(Mibelix.Banco.Print.Drawing.Table table, int ttype)
        {
            // ttype 2 looks up "table2". The style is kept in _style because cells read FillImage
            // and the Form* values from it through TableStyle.
            Mibelix.Banco.Print.Design.Style ts = Design.GetStyle("table" + ttype.ToString());
            table._style = ts;
            table.m_BackColor = ts.Backcolor;
            table.m_BorderColor = ts.Bordercolor;
            table.CellPadding = ts.CellPadding;
            table.CellSpacing = ts.CellSpacing;
            table.BorderWidth = ts.BorderWidth;
            table.AlternateColor = ts.Alternatecolor;

        }


        /// <summary>
        /// Public entry point, which always draws.
        /// </summary>
        public MeasureArgs DrawTable(int x, int y, Table table)
        {
            return DrawTable(x, y, table, true);
        }

        /// <summary>
        /// Flows rows from (x, y). When draw is false, it only computes heights and advances y2: no
        /// cells are drawn and no pages are added. The returned MeasureArgs carries the final y2
        /// and the y2 reached after row index 2, which stays 0 when there are fewer than three
        /// rows.
        /// </summary>
        internal MeasureArgs DrawTable(int x, int y, Table table, bool draw)
        {
            int result = 0;
            // dp starts as this page and is replaced by each page the director creates. Later rows
            // then land on the newest page, while earlier rows stay where they were drawn.
            DrawPage dp = this;

            int pagecount = 0;
            // Holds the grid rectangle of every spanning cell met so far, so that the cells they
            // cover are not drawn.
            List<Rectangle> spans = new List<Rectangle>();

            int y2 = y;
            int x2 = x;

            if (table.Header)
                DrawTableHeader(y, table, dp, ref y2, ref x2, draw);

            for (int row = 0; row < table.Rows.Count; row++)
            {
                // at the start of the row
                // row height
                x2 = x;
                int rowheight = 0;
                if (!table.Rows[row].AutoRowHeight)
                    rowheight = table.Rows[row].Height;
                else
                {
                    rowheight = CalculateTableRowHeight(table, row);
                    // The auto height is cached on the row so DrawTableCell can sum the rows a
                    // rowspan covers without measuring them again.
                    table.Rows[row]._autoHeight = rowheight;
                }

                // Spacer rows draw nothing and never cause a page break, but they still advance y2
                // below.
                if (draw && !table.Rows[row].IsSpacer)
                {
                    // The row is compared with the body height of this page. With DrawBounds 860,
                    // y2 820 and a row of 50, 870 > 860, so a new page is started and y2 goes back
                    // to 0.
                    if (y2 + rowheight > DrawBounds.Height)
                    {
                        // wir brauchen eine neue seite
                        dp = m_PrintDirector.NewPage();
                        /*
                         * mit einem table.Header = true
                         * table.HeaderOnAllPages = true
                         * brauchen wir den teil hier
                         * 
                         */
                        x2 = x;
                        // The new page starts at the top of its body. The header is repeated only
                        // when both Header and HeaderOnAllPages are set.
                        y2 = 0;
                        if (table.Header && table.HeaderOnAllPages)
                            DrawTableHeader(0, table, dp, ref y2, ref x2, true);

                        x2 = x;
                    }
                }

                if (draw && !table.Rows[row].IsSpacer)
                {
                    for (int col = 0; col < table.Columns.Count; col++)
                    {
                        bool drawCell = true;
                        // This check runs before the cell adds its own span, so the first cell of
                        // a span is drawn and the cells it covers in later columns and rows are
                        // skipped. Covered cells still go through DrawTableCell, so x2 keeps
                        // advancing.
                        if (IsInSpan(spans, col, row))
                            drawCell = false;

                        TableCell curCell = table.Rows[row].Cells[col];
                        if (curCell.Spaned)
                        {
                            spans.Add(new Rectangle(col, row, curCell.Colspan,
                                curCell.Rowspan));
                        }


                        x2 = DrawTableCell(dp, y2, x2,
                            row, col, rowheight,
                            drawCell, curCell, false);
                    }
                }
                // Every row advances y2, spacer rows included.
                y2 += rowheight;
                y2 += table.CellSpacing;

                if (row == 2)
                    result = y2;
            }// for row

            // show how long the pages of the table was
            pagecount = y2;
            return new MeasureArgs(pagecount, result);
        }


        /// <summary>
        /// Draws one cell at (x2, y2) when drawCell is true. It returns x2 advanced by this
        /// column's width plus CellSpacing whether or not the cell was drawn.
        /// </summary>
        private int DrawTableCell(DrawPage dp, int y2, int x2,
            int row, int col, int rowHeight, bool drawCell, TableCell curCell, bool isHeader)
        {

            Table table = curCell._tableRow._table;

            // An unset (Empty) cell border colour falls back to the table's border colour.
            Color bordercolor = curCell.m_BorderColor == Color.Empty ? table.m_BorderColor : curCell.m_BorderColor;
            Color cellcolor = curCell.m_BackColor;
            Rectangle cellRect;
            // consider that a cell is not having = rowspan = colspan = 1
            if (!curCell.Spaned)
            {
                cellRect = new Rectangle(x2, y2, table.Columns[col].Width, rowHeight);
            }
            else
            {
                // A spanning cell covers the widths and heights of its columns and rows, plus the
                // spacing between them. Colspan 2 over widths 100 and 80 with spacing 5 gives 185.
                // Row heights come from Rows[r].Height when the table's AutoRowHeight is false;
                // otherwise the cached _autoHeight is used, or the row is measured.
                int colWidthSpan = 0;
                int rowHeightSpan = 0;
                for (int c = col; c < col + curCell.Colspan; c++)
                {
                    colWidthSpan += table.Columns[c].Width;
                }
                for (int r = row; r < row + curCell.Rowspan; r++)
                {
                    if (!table.AutoRowHeight)
                        rowHeightSpan += table.Rows[r].Height;
                    else
                    {
                        if (table.Rows[r]._autoHeight > 0)
                            rowHeightSpan += table.Rows[r]._autoHeight;
                        else
                            rowHeightSpan += CalculateTableRowHeight(table, r);
                    }
                }
                colWidthSpan += (curCell.Colspan - 1) * table.CellSpacing;
                rowHeightSpan += (curCell.Rowspan - 1) * table.CellSpacing;
                cellRect = new Rectangle(x2, y2, colWidthSpan, rowHeightSpan);
            }
            // rakRect is the border-adjusted rectangle used for full borders, fills, forms and
            // images. cellRect keeps the full size for partial borders and text.
            Rectangle rakRect = AdjustBorder(curCell, cellRect);


            // Only this column's width is added, because DrawTable still visits the columns
            // covered by a span and each one advances x2 itself.
            x2 += table.Columns[col].Width;
            x2 += table.CellSpacing;

            if (drawCell)
            {

                // White counts as no fill, the same as in the header.
                if (cellcolor != Color.White)
                {
                    if (curCell.BorderStyle == eBorderStyle.All)
                        dp.DrawFilledRectangle(rakRect,
                            bordercolor, curCell.BorderWidth, cellcolor);
                    else
                    {
                        // The fill is shrunk by 1 px on each side and the rectangle is then
                        // restored, so the partial borders are drawn on the full cell edges.
                        cellRect.Inflate(-1, -1);
                        dp.DrawFilledRectangle(cellRect, cellcolor, 2, cellcolor);
                        cellRect.Inflate(1, 1);
                        DrawCellBorder(dp, curCell.BorderStyle, curCell.BorderWidth, bordercolor, cellRect);
                    }
                }
                else
                {
                    // not with of the cell.. border of the table
                    // okay => if for example  table.aoutrowheight == false
                    // the borderwidth of the row = for example 5px but the table want be 5px
                    // thats to complicated => take the borderwidth from the table
                    if (curCell.BorderStyle == eBorderStyle.All)
                        dp.DrawRectangle(rakRect, bordercolor, table.BorderWidth);
                    else
                        DrawCellBorder(dp, curCell.BorderStyle, curCell.BorderWidth, bordercolor, cellRect);
                }

                /* 
                 * fertig mit Farben und Rechtecken
                 *
                */
                Rectangle textRect = cellRect;
                // The text area is cellRect minus the borders that are set, then minus the cell's
                // padding on each side.
                CalcTextRect(ref textRect, curCell);

                if (curCell.CellPadding > 0)
                    textRect.Inflate(curCell.CellPadding * -1, curCell.CellPadding * -1);
                Font f = curCell.GetFont();
                SolidBrush sb = new SolidBrush(curCell.m_FontColor);

                if (curCell.TableCellType == TableCellType.Text)
                    dp.DrawAlignedText(textRect, curCell.Text, f, sb, curCell.HorizontalAlignment, curCell.VerticalAlignment);
                else
                {
                    // A form cell draws a filled box inset by FormOffset from rakRect. Its colours
                    // and border width come from the table style.
                    if (curCell.TableCellType == TableCellType.Form)
                    {
                        Rectangle r = rakRect;
                        r.Inflate(curCell.FormOffset * -1, curCell.FormOffset * -1);
                        dp.DrawFilledRectangle(r, curCell.FormBorderColor, curCell.FormBorderWidth, curCell.FormColor);
                    }
                    else
                    {
                        Image img = curCell.GetImage();
                        int width = curCell.GetImageWidth();
                        int height = curCell.GetImageHeight();


                        if (img != null)
                        {

                            Rectangle r = rakRect;
                            r.Inflate(curCell.BorderWidth * -1, curCell.BorderWidth * -1);

                            // An image larger than the text area is scaled by the larger of the
                            // two ratios, so both dimensions fit with the aspect kept. 300x100 in
                            // a 150x100 area gives multiW 2, multiH 1 and multi 2, so 150x50. With
                            // vertical Center, y moves down 25.
                            if (height > textRect.Height || width > textRect.Width)
                            {
                                // always take the maxium size
                                double multiW = (double)width / textRect.Width;
                                double multiH = (double)height / textRect.Height;
                                double multi = Math.Max(multiW, multiH);

                                int newW = (int)(width / multi);
                                int newH = (int)(height / multi);
                                int x = textRect.X;
                                int y = textRect.Y;

                                if (curCell.HorizontalAlignment == eHorizontalAlignment.Center)
                                {
                                    if (newW < textRect.Width)
                                        x = x + ((textRect.Width - newW) / 2);
                                }
                                if (curCell.VerticalAlignment == eVerticalAlignment.Center)
                                {
                                    if (newH < textRect.Height)
                                        y = y + ((textRect.Height - newH) / 2);
                                }
                                dp.DrawImage(img, x, y, newW, newH);
                            }
                            else
                            {
                                // An image that fits is stretched to the text area when the table
                                // style's FillImage is 1. Otherwise it is drawn at its own size at
                                // the top-left.
                                if (curCell.TableStyle.FillImage == 1)
                                {
                                    dp.DrawImage(img, textRect.X, textRect.Y, textRect.Width, textRect.Height);
                                }
                                else
                                    dp.DrawImage(img, textRect.X, textRect.Y, width, height);
                            }
                        }
                    }
                }

            }
            return x2;
        }

        /// <summary>
        /// Moves each edge that has a border inward by the full border width. A 100x40 rectangle at
        /// (0,0) with all borders of width 2 becomes (2,2) 96x36.
        /// </summary>
        private void CalcTextRect(ref Rectangle rect, TableCell cell)
        {
            if ((cell.BorderStyle & eBorderStyle.Left) == eBorderStyle.Left)
            {
                rect.X += cell.BorderWidth;
                rect.Width -= cell.BorderWidth;
            }
            if ((cell.BorderStyle & eBorderStyle.Right) == eBorderStyle.Right)
            {
                rect.Width -= cell.BorderWidth;
            }
            if ((cell.BorderStyle & eBorderStyle.Top) == eBorderStyle.Top)
            {
                rect.Y += cell.BorderWidth;
                rect.Height -= cell.BorderWidth;
            }
            if ((cell.BorderStyle & eBorderStyle.Bottom) == eBorderStyle.Bottom)
            {
                rect.Height -= cell.BorderWidth;
            }
        }

        /// <summary>
        /// Insets each side by half the border width using integer division: width 1 changes
        /// nothing and width 3 insets by 1. Rectangle is a struct, so the caller's value stays
        /// unchanged and the adjusted copy is returned.
        /// </summary>
        private Rectangle AdjustBorder(TableCell curCell, Rectangle cellRect)
        {
            if (curCell.BorderWidth > 1)
                cellRect.Inflate(curCell.BorderWidth / 2 * -1, curCell.BorderWidth / 2 * -1);
            return cellRect;
        }

        #endregion

        #region IDrawPage Member

        /// <summary>
        /// The header is drawn in page coordinates. The body is shifted down by the header height,
        /// and the footer is placed at the bottom of the margin area. A null header shifts the
        /// body by nothing.
        /// </summary>
        protected internal void Print(Graphics g)
        {
            if (Header != null)
            {
                foreach (IDrawing io in Header.drawObjects)
                    io.Draw(g, this);
            }

            // Graphics transforms accumulate, so this shift stays in effect until it is undone
            // below.
            g.TranslateTransform(0, Header != null ? Header.Height : 0);
            foreach (IDrawing io in drawObjects)
                io.Draw(g, this);

            // Undoes the header shift so the footer offset is measured from the page top, not from
            // the body.
            g.TranslateTransform(0, Header != null ? -Header.Height : 0);
            if (Footer != null)
            {
                g.TranslateTransform(0, MarginBounds.Height - Footer.Height);
                foreach (IDrawing io in Footer.drawObjects)
                    io.Draw(g, this);
            }
        }

        /// <summary>
        /// The PDF path sets Base.TransformX and Base.TransformY to absolute values before each
        /// group instead of accumulating transforms. The page orientation is set first.
        /// </summary>
        protected internal void Print(iTextSharp.text.pdf.PdfContentByte cb)
        {
            if (m_PrintDirector.Landscape)
            {
                Base.setToPdfLandscape();
            }
            else
            {
                Base.setToPdfPortrait();
            }

            // header
            Base.TransformX = 0;
            Base.TransformY = 0;

            if (Header != null)
            {
                foreach (IDrawing io in Header.drawObjects)
                    io.Draw(cb, this);
            }

            Base.TransformX = 0;
            // The body is offset by the header height, or by 0 when there is no header.
            Base.TransformY = Header != null ? Header.Height : 0;

            // the rest
            foreach (IDrawing io in drawObjects)
                io.Draw(cb, this);

            // footer
            Base.TransformX = 0;
            // The footer top is the margin height minus the footer height: 1000 and 60 give 940.
            Base.TransformY = MarginBounds.Height - (Footer != null ? Footer.Height : 0);

            if (Footer != null)
            {
                foreach (IDrawing io in Footer.drawObjects)
                    io.Draw(cb, this);
            }
        }

        #endregion
        #region DrawPage Member

        /// <summary>
        /// Returns the height drawn, so the caller can advance y by it.
        /// </summary>
        internal int DrawHeader(int y, HeaderObject header)
        {
            return DoDrawHeader(y, header); ;
        }

        internal int DrawText(int y, TextObject text)
        {
            return DoDrawText(y, text);
        }

        internal void DrawDemoText(DemoTextObject dtext)
        {
            DoDrawDemoText(dtext);
        }

        internal int DrawImages(int y, ImageObject image)
        {
            return 0;
        }

        public string PageName
        {
            get { return m_PageName; }
            set { m_PageName = value; }
        }

        #endregion
        #region DrawPage Member

        /// <summary>
        /// Font 2 falls back to font 1. Font heights of 16 and 12 give max 16 × 1.25 = 20,
        /// truncated to an int.
        /// </summary>
        internal int MeasureHeader(HeaderObject header)
        {
            Design.Style box = Design.GetStyle("header" + header.Style.ToString());
            Design.Font font1 = box.GetFont(1);
            Design.Font font2 = box.GetFont(2) ?? font1;
            int headerheight1 = DrawBase.MeasureFontHeight(font1.Style);
            int headerheight2 = DrawBase.MeasureFontHeight(font2.Style);

            int result = (int)(Math.Max(headerheight1, headerheight2) * 1.25);
            return result;
        }

        /// <summary>
        /// Measures with the first font of the "text" style at the full PageWidth and returns the
        /// height, truncated.
        /// </summary>
        internal int MeasureText(TextObject text)
        {
            Design.Style box = Design.GetStyle("text" + text.Style.ToString());
            Design.Font font = box.GetFont(1);
            Font f = Global.Fonts[font.Style];
            SizeF sf = MeasureText(text.Text, f, PageWidth);
            int result = (int)sf.Height;
            return result;
        }
        /// <summary>
        /// Draws a full-width band filled with the style's back colour. Text is drawn left-aligned
        /// in font 1 and Text2 right-aligned in font 2, both vertically centred. Returns the band
        /// height.
        /// </summary>
        private int DoDrawHeader(int y, HeaderObject header)
        {
            Design.Style box = Design.GetStyle("header" + header.Style.ToString());

            Design.Font font1 = box.GetFont(1);
            Design.Font font2 = box.GetFont(2);

            if (font2 == null)
                font2 = font1;

            int headerheight = MeasureHeader(header);

            Color bcolor = box.Backcolor;
            Color c1 = font1.Color;
            Color c2 = font2.Color;
            Rectangle cellRect = new Rectangle(0, y, PageWidth, headerheight);
            DrawFilledRectangle(cellRect, bcolor, 1, bcolor);
            DrawAlignedText(cellRect, header.Text, font1.Style,
                new SolidBrush(c1), eHorizontalAlignment.Left, eVerticalAlignment.Center);
            // HeaderObject defaults Text2 to "", so this is skipped only when Text2 was set to
            // null.
            if (header.Text2 != null)
                DrawAlignedText(cellRect, header.Text2, font2.Style,
                        new SolidBrush(c2), eHorizontalAlignment.Right, eVerticalAlignment.Center);
            return headerheight;
        }

        /// <summary>
        /// The band height comes from MeasureText, and the alignment comes from the style's first
        /// font.
        /// </summary>
        internal int DoDrawText(int y, TextObject text)
        {
            Design.Style box = Design.GetStyle("text" + text.Style.ToString());
            Design.Font font = box.GetFont(1);

            Color bcolor = box.Backcolor;
            Color c = font.Color;
            int textheight = MeasureText(text);
            Rectangle cellRect = new Rectangle(0, y, PageWidth, textheight);
            DrawFilledRectangle(cellRect, bcolor, 1, bcolor);
            DrawAlignedText(cellRect, text.Text, font.Style,
                new SolidBrush(c), font.HorizontalAlignment, font.VerticalAlignment);
            return textheight;
        }

        /// <summary>
        /// The DemoTextObject argument is not used; the base class's demo text is drawn.
        /// </summary>
        internal void DoDrawDemoText(DemoTextObject dtext)
        {
            DrawDemoText();
        }

        internal int DoDrawImages(int y, ImageObject image)
        {
            return 0;
        }

        #endregion

        /// <summary>
        /// Overload for COM callers that pass colours as OLE integers, converted with
        /// ColorTranslator.FromOle.
        /// </summary>
        public void DrawRectangle(int x, int y, int width,
           int height, int color, int borderWidth)
        {
            base.DrawRectangle(x, y, width, height,
                System.Drawing.ColorTranslator.FromOle(color), borderWidth);
        }

        public override void DrawFilledRectangle(int x, int y, int width,
            int height, int borderColor, int borderWidth, int fillColor)
        {
            base.DrawFilledRectangle(x, y, width, height, borderColor, borderWidth, fillColor);
        }

        /// <summary>
        /// The body height left after the header and footer, used by DrawTable for page breaks. A
        /// margin height of 1000 with header 80 and footer 60 gives 860.
        /// </summary>
        internal MibelixSize DrawBounds
        {
            get
            {
                int dymax = MarginBounds.Height;
                if (Header != null)
                    dymax -= Header.Height;
                if (Footer != null)
                    dymax -= Footer.Height;
                return new MibelixSize(MarginBounds.Width, dymax);
            }
        }

        public override MibelixSize MarginBounds
        {
            get { return base.MarginBounds; }
        }

        public override MibelixSize PageSize
        {
            get { return base.PageSize; }
        }

        /// <summary>
        /// Takes the colour as an OLE integer, converted the same way as in DrawRectangle.
        /// </summary>
        public void DrawLine(int x1, int y1, int x2, int y2, int color, int width)
        {
            base.DrawLine(x1, y1, x2, y2, ColorTranslator.FromOle(color), width);
        }

        public override void DrawImage(Picture pic, int x, int y, int width, int height)
        {
            base.DrawImage(pic, x, y, width, height);
        }
    }
}
