/*
 * Collects content blocks keyed by id, lays them out onto a growing list of pages, and can fill
 * those blocks from XML for two form types. Callers create blocks through NewBlock and set the
 * design, landscape and flag properties. CreatePages then walks the blocks, measures each object
 * against the current page's draw bounds, and opens a new page through NewPage when the running
 * height would overflow. The default header and footer and the last constructed instance are held
 * in static fields, so every PrintDirector in the process shares them. The constructor also hooks
 * the WinForms thread-exception event and the app domain's unhandled-exception event to show a
 * stack-trace message box.
 */
using Mibelix.Banco.Print.Design;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using Mibelix.Banco.Print.Drawing;
using Mibelix.Banco.Print.Objects;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients get no generated class interface and reach the
    /// object through the interfaces it implements, such as IPrintDirector.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class PrintDirector : IPrintDirector
    {

        #region Variablen

        /// <summary>
        /// Holds the last constructed instance, which getInstance returns. Each constructor call
        /// replaces it, and it stays null until the first one runs.
        /// </summary>
        public static PrintDirector _instance = null;

        private bool _landscape = false;
        private bool m_ShowTreeview = true;
        private bool m_LargeFonts = false;

        /// <summary>
        /// Static, so the default header and footer are shared by all instances. Assigning
        /// DesignFilename or LargeFonts replaces them with new objects after a design load.
        /// </summary>
        private static Header m_DefaultHeader = new Header();
        private static Footer m_DefaultFooter = new Footer();

        /// <summary>
        /// Holds the pages produced by NewPage. CreatePages clears it at the start of each layout
        /// run.
        /// </summary>
        private readonly DrawPageCollection m_Pages = new DrawPageCollection();
        /// <summary>
        /// Maps each block's Id to the block. NewBlock fills it and CreatePages reads it, so a
        /// second block with an existing Id makes Dictionary.Add throw ArgumentException.
        /// </summary>
        internal Dictionary<String, Block> _blocks = new Dictionary<string, Block>();

        public enum eTextverarbeitung
        {
            MicrosoftWord, OpenOfficeWriter
        }
        
        private PrintDirector.eTextverarbeitung _textverarbeitung;

        public PrintDirector.eTextverarbeitung Textverarbeitung
        {
            get { return _textverarbeitung; }
            set { _textverarbeitung = value; }
        }

        #endregion

        #region Properties

        public bool Landscape
        {
            get { return _landscape; }
            set
            {
                _landscape = value;
                // Mirrored into the static DrawBase.Landscape, so DrawBase holds the last value
                // set on any instance.
                DrawBase.Landscape = _landscape;
            }
        }
        /// <summary>
        /// Raised by CreatePages: start once before layout, status once per block with a running
        /// counter and the block count, and end once after the demo-text step.
        /// </summary>
        internal event EventHandler<CreatePagesEventsArgs> OnStatusCreatePages;
        internal event EventHandler OnStartCreatePages;
        internal event EventHandler OnEndCreatePages;
        public bool ShowRefreshInfoDlg { get; set; }
        #endregion

        #region Constructor

        public PrintDirector()
        {
            IsDemo = false;
            // Detaches the previous instance's thread-exception handler before attaching this one,
            // so only the newest instance reports WinForms thread exceptions.
            if (_instance != null)
                Application.ThreadException -= _instance.Application_ThreadException;
            Application.ThreadException += Application_ThreadException;
            // SetUnhandledExceptionMode throws InvalidOperationException once the application has
            // created windows. The empty catch lets construction continue in that case and leaves
            // the current mode unchanged.
            try
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            catch (System.Exception)
            {
            }
            // The handler is a static method, so removing it first keeps exactly one subscription
            // however many instances are constructed.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Instanziierung muss hier passieren, denn zu spaeter Zeit sind
            // im VBA Aufruf die AddIns evtl. nicht verfuegbar, wenn Mibelix von
            // hier heraus wieder AddIns lädt. Es kommt dann zu Fehlern.
            _instance = this;
        }

        #endregion

        /// <summary>
        /// Instanz des PrintDirector für den Zugriff durch AddIns.
        /// </summary>
        /// <returns>Instanz des PrintDirector, Null wenn noch keine existiert.</returns>
        public static PrintDirector getInstance()
        {
            return _instance;
        }

        #region Fehlerbehandlung

        /// <summary>
        /// Shows the exception's stack trace in a message box whose title includes the executing
        /// assembly's version; the exception is not rethrown.
        /// </summary>
        private void Application_ThreadException(object sender,
                                                  System.Threading.ThreadExceptionEventArgs e)
        {
            System.Exception ex = e.Exception;
            string erg = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Nothing is shown when the exception carries no stack trace, as with one that was
            // created but never thrown.
            if (ex != null && ex.StackTrace != null)
                MessageBox.Show(e.Exception.StackTrace, "Fehler in MibelixPrint! " + erg);
        }

        /// <summary>
        /// ExceptionObject may be an object that is not an Exception. In that case the as-cast
        /// yields null and no box is shown.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender,
                                                             UnhandledExceptionEventArgs e)
        {
            System.Exception ex = e.ExceptionObject as System.Exception;
            string erg = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (ex != null)
                MessageBox.Show(ex.StackTrace, "Fehler in MibelixPrint! " + erg);
        }

        #endregion

        #region Properties

        public bool ShowTreeview
        {
            get { return m_ShowTreeview; }
            set { m_ShowTreeview = value; }
        }

        /// <summary>
        /// Ist dieser Schalter auf True, wird die PDF Datei mit einem Demotext ausgegeben.
        /// Der Demotext wird quer über den gesamten Inhalt gedruckt.
        /// </summary>
        public bool IsDemo { get; set; }

        /// <summary>
        /// Ist dieser Schalter auf true, wird die PDF-Datei ohne Verschlüsselung ausgegeben.
        /// Der Standard ist Standard. (False) => Die Datei wird als PDF/A ausgegeben.
        /// </summary>
        public bool IsPdfWithoutEncryption { get; set; }

        /// <summary>
        /// Ist dieser Schalter auf true, wird das Footerimage nur auf der ersten Seite gedruckt.
        /// </summary>
        public bool FooterImageOnlyOnFirstPage { get; set; }

        /// <summary>
        /// Bei True entspricht Seite 1 nach PDF dem Blatt 2, sonst Blatt 1.
        /// </summary>
        public bool HasCoverPage { get; set; }

        /// <summary>
        /// Der Name des Dokuments für die PDF Metadaten.
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Name der Registrierungsdatei
        /// </summary>
        public string SettingsFilename { get; set; }

        /// <summary>
        /// Ein Email Verzeichnis wird angelegt/neu geschrieben
        /// </summary>
        public string EmailDirectory { get; set; }

        /// <summary>
        /// Schaltet auf eine größere Schrift um.
        /// </summary>
        public bool LargeFonts
        {
            get { return m_LargeFonts; }
            // Changing the font size reloads the current design file with the new flag and
            // rebuilds the default header and footer. The old ones are kept in locals so their
            // text and picture can be drawn into the new objects. Without a design file, only the
            // flag is stored, and the next DesignFilename assignment loads with it.
            set
            {
                if (!String.IsNullOrEmpty(DesignFilename))
                {
                    Header header = m_DefaultHeader;
                    Footer footer = m_DefaultFooter;

                    // The new value is passed directly because m_LargeFonts is only updated at the
                    // end of this setter.
                    Design.Designs.Load(DesignFilename, value);
                    m_DefaultHeader = new Header();
                    m_DefaultFooter = new Footer();

                    // Content is carried over only from a header or footer whose Height is above
                    // zero; an empty one stays blank after the reload.
                    if (header.Height > 0)
                    {
                        m_DefaultHeader.DrawHeader(ref header.myText, header.myPic);
                    }
                    if (footer.Height > 0)
                    {
                        m_DefaultFooter.DrawHeader(ref footer.myText, footer.myPic);
                    }
                }
                m_LargeFonts = value;
            }
        }

        /// <summary>
        /// Die Default Designs werden automatisch geladen, wenn sie noch nicht vorhanden sind.
        /// </summary>
        public String DesignFilename
        {
            get { return Design.Designs.Filename; }
            set
            {
                // Loads the file with the current LargeFonts flag, then replaces the default
                // header and footer with new empty ones. Any text put into them before is dropped,
                // so this must be set before the header and footer are filled.
                Design.Designs.Load(value, LargeFonts);
                m_DefaultHeader = new Header();
                m_DefaultFooter = new Footer();
            }
        }

        /// <summary>
        /// Stored in the static Globals, so the setting is shared across instances.
        /// </summary>
        public bool WithoutPrinterMeasureGraphics
        {
            get { return Globals.WithoutPrinterMeasureGraphics; }
            set { Globals.WithoutPrinterMeasureGraphics = value; }
        }

        public DrawPageCollection Pages
        {
            get { return m_Pages; }
        }

        #endregion

        public DrawPage NewPage()
        {
            int PdfPageNumber, DocPageNumber;

            // Both numbers start as the 1-based position of the new page, and with a cover page
            // the document number lags by one. Example: with two pages present and HasCoverPage
            // true, the new page gets PDF number 3 and document number 2, and the first page gets
            // document number 0.
            PdfPageNumber = DocPageNumber = Pages.Count + 1;
            if (HasCoverPage)
                DocPageNumber -= 1;

            var page = new DrawPage(this, PdfPageNumber, DocPageNumber);
            Pages.Add(page);
            return page;
        }

        /// <summary>
        /// Ein neues Block-Objekt erstellen
        /// </summary>
        /// <param name="name">Name des Blocks</param>
        /// <param name="id">eindeutiger Id (Key) des Blocks</param>
        /// <returns></returns>
        public Block NewBlock(string name, string id)
        {
            // The block is keyed by its own Id, and CreatePages visits blocks in the dictionary's
            // key enumeration order. A duplicate id throws from Dictionary.Add before the block is
            // stored.
            Block block = new Block(name, id);
            _blocks.Add(block.Id, block);
            return block;
        }

        public DrawPage LastPage
        {
            get { return m_Pages.LastPage; }
        }

        public Header DefaultHeader
        {
            get { return m_DefaultHeader; }
        }

        public Footer DefaultFooter
        {
            get { return m_DefaultFooter; }
        }

        /// <summary>
        /// Die Sytleobjekte werden mit dem DefaultDesign bestückt.
        /// </summary>
        /// <param name="ttype">Die Art der Tabelle: 1=normal, 2=mit zwei Linientypen, 3=zentriert.</param>
        /// <returns></returns>
        public Drawing.Table CreateTable(int ttype)
        {
            Drawing.Table t = new Drawing.Table();
            SetTableStyle(t, ttype);
            return t;
        }

        public Drawing.Table CreateImageTable(int ttype)
        {
            Drawing.Table t = new Drawing.Table();
            SetImageTableStyle(t, ttype);
            return t;
        }

        internal static void SetTableStyle(Drawing.Table table, int ttype)
        {
            // The style name is the prefix plus the number, so ttype 2 reads table2. The table
            // keeps the style object and copies its colors, padding, spacing, border width and
            // alternate color.
            Style style = Design.Designs.DefaultDesign.GetStyle("table" + ttype);
            table._style = style;
            table.m_BackColor = style.Backcolor;
            table.m_BorderColor = style.Bordercolor;
            table.CellPadding = style.CellPadding;
            table.CellSpacing = style.CellSpacing;
            table.BorderWidth = style.BorderWidth;
            table.AlternateColor = style.Alternatecolor;
        }

        internal static void SetImageTableStyle(Drawing.Table table, int ttype)
        {
            // Same as SetTableStyle, but reads the imagetable style of that number and also copies
            // MaxImageHeight, which CreatePages uses to cap image row heights.
            Style style = Design.Designs.DefaultDesign.GetStyle("imagetable" + ttype);
            table._style = style;
            table.m_BackColor = style.Backcolor;
            table.m_BorderColor = style.Bordercolor;
            table.CellPadding = style.CellPadding;
            table.CellSpacing = style.CellSpacing;
            table.BorderWidth = style.BorderWidth;
            table.AlternateColor = style.Alternatecolor;
            table.MaxImageHeight = style.MaxImageHeight;
        }

        /// <summary>
        /// Returns the height an object would take on curPage. Spacers use their style height,
        /// headers and texts use the page's own measurement, and tables use a DrawTable call whose
        /// last argument is false. Any other type, including page breaks and images, measures as
        /// zero.
        /// </summary>
        private static MeasureArgs MeasureObject(BlockObject blockobj, DrawPage curPage)
        {
            if (blockobj is SpacerObject)
            {
                var spacer = blockobj as SpacerObject;
                var style = curPage.Design.GetStyle("spacer" + spacer.Style);
                return new MeasureArgs(style.Height);
            }
            if (blockobj is HeaderObject)
            {
                HeaderObject header = blockobj as HeaderObject;
                return new MeasureArgs(curPage.MeasureHeader(header));
            }
            if (blockobj is TextObject)
            {
                TextObject text = blockobj as TextObject;
                return new MeasureArgs(curPage.MeasureText(text));
            }
            if (blockobj is TableObject)
            {
                TableObject table = blockobj as TableObject;
                // The table case returns DrawTable's MeasureArgs as they are, so the caller can
                // read both Height and MinHeight from it.
                return curPage.DrawTable(0, 0, table._table, false);
            }
            return new MeasureArgs(0);
        }

        /// <summary>
        /// Lays out all visible blocks from scratch. The page list is cleared, a first page is
        /// opened, and currHeight tracks how far down the current page content has been drawn. For
        /// each object the needed height is measured first, and a new page is opened when
        /// currHeight plus that height would pass DrawBounds.Height, for example 850 + 200 &gt;
        /// 1000. Each block's StartPage is the page count when its first object is placed, and
        /// moves to the new page if that object forces a break.
        /// </summary>
        internal void CreatePages()
        {
            if (OnStartCreatePages != null)
                OnStartCreatePages(this, new EventArgs());

            // Id of the region last measured. It is kept across objects and blocks, so a region is
            // measured only when its first object is reached.
            string id = null;
            Pages.Clear();
            int currHeight = 0;
            int nextHeight = 0;
            DrawPage curPage = NewPage();

            int maxUpdate = _blocks.Count;

            int maxProgressValue = 0;
            // Keys are copied into an array so each block can be fetched by the index h.
            string[] keys = new string[_blocks.Count];
            _blocks.Keys.CopyTo(keys, 0);
            for (int h = 0; h < _blocks.Count; h++)
            {
                Block curBlock = _blocks[keys[h]];
                Block nextBlock = ((h < _blocks.Count - 2) ? _blocks[keys[h + 1]] : null);
                // Progress is reported before the block is processed, so the first value is 0 and
                // the last is the block count minus one.
                if (OnStatusCreatePages != null)
                    OnStatusCreatePages(this, new CreatePagesEventsArgs(maxProgressValue, maxUpdate));
                maxProgressValue++;
                if (curBlock.Visible)
                {
                    // A visible block with no objects still records the current page count as its
                    // start page.
                    if (curBlock.blockObjects.Count == 0)
                    {
                        curBlock.StartPage = Pages.Count;
                    }
                    else
                    {
                        for (int g = 0; g < curBlock.blockObjects.Count; g++)
                        {
                            if (g == 0)
                            {
                                curBlock.StartPage = Pages.Count;
                            }
                            BlockObject blockObj = curBlock.blockObjects[g];
                            // Objects flagged IsInRegion with the same Id are kept together. When
                            // a new region id starts, the heights of all objects with that id from
                            // here to the end of the block are summed, and the whole group moves
                            // to a new page if it does not fit. Later objects of the same region
                            // skip both page checks.
                            if (blockObj.IsInRegion && blockObj.Id != id)
                            {
                                nextHeight = 0;
                                id = blockObj.Id;
                                for (int i = g; i < curBlock.blockObjects.Count; i++)
                                {
                                    if (curBlock.blockObjects[i].Id == id)
                                        nextHeight += MeasureObject(curBlock.blockObjects[i], curPage).Height;
                                }

                                if (currHeight + nextHeight > curPage.DrawBounds.Height)
                                {
                                    curPage = NewPage();
                                    if (g == 0)
                                    {
                                        curBlock.StartPage = Pages.Count;
                                    }
                                    currHeight = 0;
                                }
                            }
                            else
                            {
                                if (!blockObj.IsInRegion)
                                {
                                    // Objects outside a region are measured by MinHeight rather
                                    // than Height for the overflow checks.
                                    nextHeight = MeasureObject(blockObj, curPage).MinHeight;
                                    if (nextHeight > curPage.DrawBounds.Height)
                                    {
                                        // Only a text whose MinHeight exceeds a whole page is
                                        // split. makeFittingString returns the part that fits the
                                        // page height as content and the rest as remaining. The
                                        // fitting part stays in this object and is measured again.
                                        // The rest becomes a new TextObject appended at the end of
                                        // the block's list, which the loop still reaches because
                                        // it rereads Count on every pass. Other oversized objects
                                        // are not split.
                                        if (blockObj is TextObject)
                                        {
                                            var text = (TextObject)blockObj;
                                            StringHelper sh = new StringHelper();
                                            var results = sh.makeFittingString(curPage, text, curPage.DrawBounds.Height);

                                            text.Text = results.content;
                                            nextHeight = MeasureObject(text, curPage).MinHeight;

                                            text = new TextObject(text.Style, results.remaining);
                                            curBlock.blockObjects.Add(text);
                                        }
                                    }
                                }
                            }

                            // Page check for objects outside a region, using the MinHeight
                            // measured just above.
                            if (!blockObj.IsInRegion)
                            {
                                if (currHeight + nextHeight > curPage.DrawBounds.Height)
                                {
                                    curPage = NewPage();
                                    if (g == 0)
                                    {
                                        curBlock.StartPage = Pages.Count;
                                    }
                                    currHeight = 0;
                                }
                            }

                            if (blockObj is PageBreakObject)
                            {
                                // A page break is ignored on a page that has no draw objects yet,
                                // so breaks do not add blank pages.
                                if (curPage.drawObjects.Count > 0)
                                {
                                    curPage = NewPage();
                                    currHeight = 0;
                                }
                            }
                            else if (blockObj is SpacerObject)
                            {
                                var spacer = blockObj as SpacerObject;
                                Style style = curPage.Design.GetStyle("spacer" + spacer.Style);
                                currHeight += style.Height;
                            }
                            else if (blockObj is HeaderObject)
                            {
                                var header = blockObj as HeaderObject;
                                currHeight += curPage.DrawHeader(currHeight, header);
                            }
                            else if (blockObj is TextObject)
                            {
                                var text = blockObj as TextObject;
                                currHeight += curPage.DrawText(currHeight, text);
                            }
                            else
                            {
                                if (blockObj is TableObject)
                                {
                                    //an den alten Block die Tabelle anhängen
                                    var table = blockObj as TableObject;
                                    // The table is drawn at the current height. Layout then
                                    // continues on LastPage with the returned Height as the new
                                    // fill level, so it follows any page the table drawing added.
                                    int height = curPage.DrawTable(0, currHeight, table._table).Height;

                                    //jetzt kommt ein neuer DrawBlock
                                    curPage = LastPage;
                                    currHeight = height;
                                }
                                else if (blockObj is ImageObject)
                                {
                                    var image = blockObj as ImageObject;
                                    int imgCount = image.Pictures.CountEnabled;
                                    Pictures enabledPictures = image.EnabledPictures;

                                    if (imgCount > 0)
                                    {
                                        // Enabled pictures are placed two at a time, each pair as
                                        // its own two-row table with the images in the first row
                                        // and their captions in the second. With an odd count the
                                        // last table fills only the left column; for 5 pictures
                                        // the loop runs for i = 0, 2 and 4.
                                        for (int i = 0; i < imgCount; i += 2)
                                        {
                                            //Jetzt eine einzelne Tabelle erstellen und die Höhe messen
                                            Drawing.Table itable = CreateImageTable(image.Style);
                                            itable.AutoRowHeight = false;
                                            itable.Header = false;
                                            itable.AutoPageBreak = false;
                                            // Each column gets half of the page's margin width by
                                            // integer division, so an odd width loses one unit.
                                            itable.Columns.Add("col1", "col1", curPage.MarginBounds.Width/2, eHorizontalAlignment.Center, eVerticalAlignment.Center);
                                            itable.Columns.Add("col2", "col2", curPage.MarginBounds.Width/2, eHorizontalAlignment.Center, eVerticalAlignment.Center);

                                            TableRow trow = itable.Rows.Add();

                                            int rowHeight = 0;
                                            int j;
                                            for (j = 0; j < 2; j++)
                                            {
                                                if (i+j < imgCount)
                                                {
                                                    // The image row takes the taller image of the pair,
                                                    // capped at the style's MaxImageHeight, and a
                                                    // nonzero style Height overrides both. Example:
                                                    // heights 400 and 250 with a cap of 300 give a row
                                                    // of 300.
                                                    if(enabledPictures[i+j].Image.Height > rowHeight)
                                                        rowHeight = enabledPictures[i + j].Image.Height;
                                                }
                                            }
                                            if (rowHeight > itable.MaxImageHeight)
                                                rowHeight = itable.MaxImageHeight;
                                            if (itable._style.Height != 0)
                                                trow.Height = itable._style.Height;
                                            else
                                                trow.Height = rowHeight;

                                            for (j = 0; j < 2; j++)
                                            {
                                                if (i + j < imgCount)
                                                {
                                                    trow.Cells[j].TableCellType = Drawing.TableCellType.Image;
                                                    trow.Cells[j].SetImage(enabledPictures[i+j].GetImage());
                                                }
                                            }

                                            // The caption row sizes itself through AutoRowHeight,
                                            // and a missing right picture leaves its caption cell
                                            // empty.
                                            trow = itable.Rows.Add();
                                            trow.AutoRowHeight = true;
                                            for (j = 0; j < 2; j++)
                                            {
                                                if (i + j < imgCount)
                                                    trow.Cells[j].Text = enabledPictures[i+j].Text;
                                            }
                                            // The pair's table is measured first with false as the
                                            // last argument. A new page is opened if the table
                                            // would overflow, and only then is it drawn at
                                            // currHeight. After that, layout continues on LastPage
                                            // as it does for tables.
                                            nextHeight = curPage.DrawTable(0, 0, itable, false).Height;

                                            if (currHeight + nextHeight > curPage.DrawBounds.Height)
                                            {
                                                curPage = NewPage();
                                                currHeight = 0;
                                            }
                                            int height = curPage.DrawTable(0, currHeight, itable).Height;

                                            //jetzt kommt ein neuer DrawBlock
                                            curPage = LastPage;
                                            currHeight = height;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Demo text is added to every page once layout is done. Pages.Item is called with i +
            // 1, so it takes a 1-based position.
            if (IsDemo)
            {
                for (int i = 0; i < Pages.Count; i++)
                {
                    Pages.Item(i + 1).DrawDemoText(new DemoTextObject());
                }
            }

            if (OnEndCreatePages != null)
                OnEndCreatePages(this, new EventArgs());
        }

        #region Blind Erstellung

        /// <summary>
        /// Builds blocks from two XML strings without laying out pages. xmlData carries the content
        /// and xmlStyles the style numbers for headers, texts, spacers and tables. Malformed XML
        /// makes LoadXml throw before any block is added.
        /// </summary>
        public void doBlindOutput(eBlindOutput type, String xmlData, String xmlStyles)
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver stops the parser from fetching external DTDs or entities while
            // loading.
            doc.XmlResolver = null;
            doc.LoadXml(xmlData);

            XmlDocument docStyles = new XmlDocument();
            docStyles.XmlResolver = null;
            docStyles.LoadXml(xmlStyles);

            // Both ESIS variants share one builder, and only the repayment-plan variant passes
            // true to add a page break at the end. Enum values not listed here do nothing.
            switch (type)
            {
                case eBlindOutput.eBeratungsprotokoll:
                    doOutProtokoll(doc, docStyles);
                    break;
                case eBlindOutput.eEsis:
                case eBlindOutput.eEsisTPlan:
                    doOutEsis(doc, docStyles, type == eBlindOutput.eEsisTPlan);
                    break;
            }
        }

        private void doOutProtokoll(XmlDocument doc, XmlDocument docStyles)
        {
            // Each style element must exist and hold an integer. A missing node makes InnerText
            // throw NullReferenceException, and a non-number makes Int32.Parse throw
            // FormatException.
            int styleSpacer = Int32.Parse(docStyles.SelectSingleNode("//spacer").InnerText);
            int styleH1 = Int32.Parse(docStyles.SelectSingleNode("//h1").InnerText);
            int styleH2 = Int32.Parse(docStyles.SelectSingleNode("//h2").InnerText);
            int styleH3 = Int32.Parse(docStyles.SelectSingleNode("//h3").InnerText);
            int styleText = Int32.Parse(docStyles.SelectSingleNode("//text").InnerText);

            string caption = doc.SelectSingleNode("//caption").InnerText;
            // All output goes into one block with a fixed id, so a second call on the same
            // instance fails on the duplicate key.
            Block bl = NewBlock(caption, "Überschrift");
            bl.AddHeader(styleH1, caption, "");

            XmlNodeList nodes = doc.SelectNodes("//entry");
            foreach (XmlNode node in nodes)
            {
                // Every entry is preceded by two spacers. A heading entry gets two more, four in
                // all, and is added as an H2 header; any other entry becomes a text in the text
                // style.
                bl.AddSpacer(styleSpacer);
                bl.AddSpacer(styleSpacer);

                // is_heading must parse as a Boolean, true or false in any letter case, and each
                // entry needs a text element.
                bool bHeading = Boolean.Parse(node.SelectSingleNode(".//is_heading").InnerText);
                if (bHeading)
                {
                    bl.AddSpacer(styleSpacer);
                    bl.AddSpacer(styleSpacer);

                    bl.AddHeader(styleH2, node.SelectSingleNode(".//text").InnerText, "");
                }
                else
                {
                    bl.AddText(styleText, node.SelectSingleNode(".//text").InnerText);
                }
            }
        }

        private void doOutEsis(XmlDocument doc, XmlDocument docStyles, bool pageBreak)
        {
            // These style numbers are required in the same way as in the protocol output. The cz
            // flag below is optional and defaults to false, which selects the German texts.
            int styleSpacer = Int32.Parse(docStyles.SelectSingleNode("//spacer").InnerText);
            int styleH1 = Int32.Parse(docStyles.SelectSingleNode("//h1").InnerText);
            int styleTbl = Int32.Parse(docStyles.SelectSingleNode("//tbl").InnerText);
            int styleTblTPlan = Int32.Parse(docStyles.SelectSingleNode("//tbl_tplan").InnerText);

            //Merkblatt
            Drawing.Table t = doInitEsisTable(styleTbl);

            //Hier das Sprachkennzeichen true/false länderspezifisch lesen
            bool isCz = false;
            if (!(null == docStyles.SelectSingleNode("//cz")))
            {
                isCz= Boolean.Parse(docStyles.SelectSingleNode("//cz").InnerText);
            }

            //Überschrift anlegen
            Block bl = NewBlock("Europ. standard. Merkblatt", "ESIS");
            bl.Visible = true;
            // isCz selects either the Czech title or the German title.
            var header = isCz ? "Evropský standardizovaný informační přehled" : "EUROPÄISCHES STANDARDISIERTES MERKBLATT (ESIS-MERKBLATT)";
            bl.AddText(styleH1, header);
            bl.AddSpacer(styleSpacer);

            // The currency defaults to EUR unless ZUSATZ/WAEHRUNG is present, and it is only used
            // in the repayment plan's column titles.
            string currency = "EUR";
            if (!(null == doc.SelectSingleNode("//ZUSATZ/WAEHRUNG")))
            {
                currency = doc.SelectSingleNode("//ZUSATZ/WAEHRUNG").InnerText;
            }

            //Schleife über 16 Punkte
            for (int i = 0; i < 16; i++)
            {
                // Points PUNKT0 to PUNKT15 are read in order. A point without a HEADER element, or
                // with an empty one, adds nothing to the table.
                bool bStylePoint = true;
                String nameStylePoint = "PUNKT" + i.ToString();
                XmlNode node = doc.SelectSingleNode("//" + nameStylePoint);
                String stHeader = null;
                if (!(null == doc.SelectSingleNode("//" + nameStylePoint + "/HEADER")))
                {
                    stHeader = doc.SelectSingleNode("//" + nameStylePoint + "/HEADER").InnerText;
                }
                bStylePoint = !String.IsNullOrEmpty(stHeader);

                if (bStylePoint)
                {
                    var tr = t.Rows.Add();
                    tr.Cells[0].Text = stHeader;
                    tr.Cells[0].Font = eFont.Arial_9_Bold;
                    tr.Cells[0].Colspan = 2;
                    // The header row spans both columns and is highlighted, and a blank row
                    // follows it for spacing.
                    t.SetRowHighlight(t.Rows.Count - 1,1);

                    tr = t.Rows.Add();
                    tr.Cells[0].Text = " ";

                    String stAnzBlocks = doc.SelectSingleNode("//" + nameStylePoint + "/ANZ_BLOCKS").InnerText;
                    // When a header is present, ANZ_BLOCKS must exist, and an empty value means
                    // one block. Blocks BLOCK1 to BLOCKn are looked up under the point's node, and
                    // missing ones are skipped.
                    int anzBlocks = String.IsNullOrEmpty(stAnzBlocks) ? 1 : Int32.Parse(stAnzBlocks);
                    for (int j = 1; j <= anzBlocks; j++)
                    {
                        String nameBl = "BLOCK" + j.ToString();
                        XmlNode blocknode = node.SelectSingleNode("./" + nameBl);
                        if (!(null == blocknode))
                        {
                            // SPALTE is 1-based in the XML and becomes a 0-based cell index here,
                            // so 1 selects the left column and 2 the right.
                            int col = Int32.Parse(blocknode.SelectSingleNode("./SPALTE").InnerText) - 1;
                            String subHeader = null;
                            if (!(null == blocknode.SelectSingleNode("./SUBHEADER")))
                            {
                                subHeader = blocknode.SelectSingleNode("./SUBHEADER").InnerText;
                            }

                            // At point 7, block 2, the table built so far is added to the block
                            // and the repayment plan table follows. A new table starting with one
                            // blank row then takes the remaining points; this block's own
                            // subheader and text are not output.
                            if(i==7 && j==2) //es wird mehr Platz benötigt, der Tilgungsplan muss auf eine neue Seite
                            {
                                bl.AddTable(t);
                                //neue Tabelle für den Tilgungsplan
                                doOutEsisTplan(doc, styleTblTPlan, bl, currency, isCz);

                                //jetzt wird für Punkt 8 wieder eine neue Tabelle angelegt
                                t = doInitEsisTable(styleTbl);
                                tr = t.Rows.Add();
                                tr.Cells[0].Text = " ";

                            }
                            else //normaler Fall, kein neues Blatt benötigt
                            {
                                if (!String.IsNullOrEmpty(subHeader))
                                {
                                    tr = t.Rows.Add();
                                    // Subheaders normally span both columns in 9pt bold. At point
                                    // 4, blocks 5 and 9, they go into the right column in 8pt bold
                                    // instead.
                                    if (i == 4 && (j == 5 || j == 9)) //dann kommt die Unterüberschrift rechts (nur bei Punkt 4, Block 5 und 9)
                                    {
                                        tr.Cells[1].Text = subHeader;
                                        tr.Cells[1].Font = eFont.Arial_8_Bold;
                                    }
                                    else
                                    {
                                        tr.Cells[0].Text = subHeader;
                                        tr.Cells[0].Font = eFont.Arial_9_Bold;
                                        tr.Cells[0].Colspan = 2;
                                    }
                                    // Centering is set on cell 0 only, so at point 11, block 2, it
                                    // applies to the spanning subheader.
                                    if (i == 11 && j == 2) //dann kommt die Unterüberschrift zentriert (nur bei Punkt 11,2)
                                    {
                                        tr.Cells[0].HorizontalAlignment = eHorizontalAlignment.Center;
                                    }
                                    //schöner Abstand
                                    tr = t.Rows.Add();
                                    tr.Cells[0].Text = " ";
                                }

                                //Inhalt des Blocks
                                String stBlockInhalt = blocknode.SelectSingleNode("./TEXT").InnerText;
                                if (!String.IsNullOrEmpty(stBlockInhalt))
                                {
                                    // Each line of TEXT becomes its own row in the chosen column,
                                    // and lines in the left column span both columns. A TEXT
                                    // element is required for every present block in this branch.
                                    foreach (String content in stBlockInhalt.Split('\n'))
                                    {
                                        tr = t.Rows.Add();
                                        tr.Cells[col].Text = content;
                                        if (col == 0)
                                        {
                                            tr.Cells[0].Colspan = 2;
                                        }

                                    }
                                }
                                // A blank row closes the block only if the block produced a
                                // subheader or text.
                                if (!String.IsNullOrEmpty(subHeader) || !String.IsNullOrEmpty(stBlockInhalt))
                                {
                                    //schöner Abstand
                                    tr = t.Rows.Add();
                                    tr.Cells[0].Text = " ";
                                }
                            }
                        }
                    }
                }
            }

            // Adds the last open table: either the only one, or the one started after the
            // repayment plan.
            bl.AddTable(t);

            if (pageBreak)
            {
                bl.AddPageBreak();
            }
        }

        private Drawing.Table doInitEsisTable(int styleTbl)
        {
            Drawing.Table t = CreateTable(styleTbl);
            t.AutoPageBreak = true;
            t.HeaderOnAllPages = false;
            t.AutoRowHeight = true;
            t.Header = false;
            // The left label column is a fixed 150 units wide, and the right column takes the rest
            // of DrawBase.PageWidth.
            int linkerTabzums = 150;
            t.Columns.Add("1", "", linkerTabzums, eHorizontalAlignment.Left, eVerticalAlignment.Top);
            t.Columns.Add("2", "", (DrawBase.PageWidth - linkerTabzums), eHorizontalAlignment.Left, eVerticalAlignment.Top);
            return t;
        }

        #region Tilgungsplan
        private void doOutEsisTplan(System.Xml.XmlDocument doc, int styleTblTplan, Mibelix.Banco.Print.Objects.Block bl, String currency, bool isCz)
        {
            Drawing.Table t = CreateTable(styleTblTplan);
            t.AutoPageBreak = true;
            // HeaderOnAllPages is set here, unlike in the ESIS table, and the column titles form
            // the header row.
            t.HeaderOnAllPages = true;
            t.AutoRowHeight = true;
            t.Header = true;

            // The first column takes a sixth of the page width and the last a fixed 300. The four
            // middle columns share the rest equally by integer division. Example: PageWidth 1800
            // gives 300, then (1800 - 300 - 300) / 4 = 300 each, then 300.
            int spWidth = DrawBase.PageWidth / 6;
            int spNextWidth = (DrawBase.PageWidth - spWidth - 300) / 4;
            // Column titles are German or Czech depending on isCz, and every title except the
            // first ends with the currency.
            t.Columns.Add("1", !isCz ? "Rückzahlungsplan" : "Rozvrh splátek", spWidth, eHorizontalAlignment.Center, eVerticalAlignment.Top);
            t.Columns.Add("2", (!isCz ? "Ratenhöhe\n" : "Výše splátky\n") + currency, spNextWidth, eHorizontalAlignment.Center, eVerticalAlignment.Top);
            t.Columns.Add("3", (!isCz ? "Pro Rate zu zahlende Zinsen\n" : "z toho výše úroku\n") + currency, spNextWidth, eHorizontalAlignment.Center, eVerticalAlignment.Top);
            t.Columns.Add("4", (!isCz ? "Pro Rate zurückgezahltes Kapital " : "z toho výše jistiny ") + currency, spNextWidth, eHorizontalAlignment.Center, eVerticalAlignment.Top);
            t.Columns.Add("5", (!isCz ? "Sonstige in der Rate enthaltenen Kosten " : "ostatní náklady zahrnuté ve splátkách ") + currency, spNextWidth, eHorizontalAlignment.Center, eVerticalAlignment.Top);
            t.Columns.Add("6", (!isCz ? "Nach dieser Ratenzahlung noch zurückzuzahlendes Kapital " : "zbývající nesplacená část jistiny ") + currency, 300, eHorizontalAlignment.Center, eVerticalAlignment.Top);

            // TILGUNGSPLAN must be a direct child of the root element; without it node is null and
            // the next lookup throws.
            XmlNode node = doc.DocumentElement.SelectSingleNode("./TILGUNGSPLAN");
            // Without INFO/ANZAHLBEWEGUNGEN, up to 100 entries are tried. BEWEGUNG1 to BEWEGUNGn
            // are read and missing ones skipped, so gaps in the numbering are allowed.
            int anzBewegungen = 100;
            if (!(null == node.SelectSingleNode("./INFO/ANZAHLBEWEGUNGEN")))
            {
                anzBewegungen = Int32.Parse(node.SelectSingleNode("./INFO/ANZAHLBEWEGUNGEN").InnerText);
            }
            for (int i = 1; i < anzBewegungen+1; i++)
            {
                String sName = "./BEWEGUNG" + i.ToString();
                XmlNode bewnode = node.SelectSingleNode(sName);
                if (!(null == bewnode))
                {
                    Drawing.TableRow tr = t.Rows.Add();
                    // Each value element is optional, and a missing one leaves its cell empty.
                    if (!(null == bewnode.SelectSingleNode("./DATUM")))
                    {
                        tr.Cells[0].Text = bewnode.SelectSingleNode("./DATUM").InnerText; 
                    }
                    if (!(null == bewnode.SelectSingleNode("./BETRAG")))
                    {
                        tr.Cells[1].Text = bewnode.SelectSingleNode("./BETRAG").InnerText;
                    }
                    if (!(null == bewnode.SelectSingleNode("./ZINSANTEIL")))
                    {
                        tr.Cells[2].Text = bewnode.SelectSingleNode("./ZINSANTEIL").InnerText;
                    }
                    if (!(null == bewnode.SelectSingleNode("./TILGUNGSANTEIL")))
                    {
                        tr.Cells[3].Text = bewnode.SelectSingleNode("./TILGUNGSANTEIL").InnerText;
                    }
                    if (!(null == bewnode.SelectSingleNode("./GEBUEHRENANTEIL")))
                    {
                        tr.Cells[4].Text = bewnode.SelectSingleNode("./GEBUEHRENANTEIL").InnerText;
                    }
                    if (!(null == bewnode.SelectSingleNode("./KONTOSTAND")))
                    {
                        tr.Cells[5].Text = bewnode.SelectSingleNode("./KONTOSTAND").InnerText;
                    }
                    // All columns except the date column are right-aligned.
                    for (int j = 1; j < tr.Cells.Count; j++)
                        tr.Cells[j].HorizontalAlignment = eHorizontalAlignment.Right;
                    if (!(null == bewnode.SelectSingleNode("./AUSGABEART")))
                    {
                        // An AUSGABEART of kursiv, in any letter case, sets the whole row just
                        // added in 8pt italic.
                        if (bewnode.SelectSingleNode("./AUSGABEART").InnerText.ToLower().Equals("kursiv"))
                        {
                            t.SetRowFont(t.Rows.Count - 1, eFont.Arial_8_Italic);
                        }
                    }
                }
            }

            // The plan goes into the caller's block as its own table, between the two ESIS tables.
            bl.AddTable(t);
        }
        #endregion

        #endregion

    }
}
