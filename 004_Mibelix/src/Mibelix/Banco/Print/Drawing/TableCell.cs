/*
 * Holds one table cell's content and look: text or image, cell type, spans, alignment, border,
 * colours, padding and font. DrawPage reads these when it measures rows and draws cells. Colours
 * are stored as System.Drawing.Color and exposed to COM-style callers as OLE colour integers.
 * Styling comes either from a column through CopyStyleFromColumn or from a design style through
 * SetStyleFromXml. Form and image-fill settings are read from the owning table's style through the
 * row.
 */
using System.Drawing;
using System.Runtime.InteropServices;


namespace Mibelix.Banco.Print.Drawing
{
    #region TableCell

    [ClassInterface(ClassInterfaceType.None)]
    public class TableCell : ITableCell
    {
        private int m_Colspan = 1;

        private int m_Rowspan = 1;

        private eHorizontalAlignment m_HorizontalAlignment
            = eHorizontalAlignment.Left;

        private eVerticalAlignment m_VerticalAlignment
            = eVerticalAlignment.Center;

        /// <summary>
        /// Color.Empty means unset. DrawTableCell then uses the table's border colour, while a
        /// white background counts as no fill.
        /// </summary>
        internal Color m_BackColor = Color.Empty;

        internal Color m_BorderColor = Color.Empty;


        internal Color m_FontColor = Color.Empty;


        internal int m_FontSize = -1;


        internal FontStyle m_FontStyle = FontStyle.Regular;


        private int m_BoderWidth = 1;


        private int m_CellPadding;


        private eFont m_Font = eFont.Arial_10;

        private string m_Text;

        private TableCellType m_TableCellType = TableCellType.Text;

        private string m_Tag;

        private eBorderStyle m_BoderStyle = eBorderStyle.All;

        private Image m_Image;

        /// <summary>
        /// The owning row. TableStyle, and DrawTableCell's access to the table, both go through it.
        /// </summary>
        internal TableRow _tableRow;

        internal Design.Style _style;

        public TableCell()
        {
        }

        public TableCell(TableRow row)
        {
            _tableRow = row;
        }

        /// <summary>
        /// Goes from the row to the table to its style. A cell made with the parameterless
        /// constructor needs _tableRow set before this or any Form* property is read.
        /// </summary>
        internal Design.Style TableStyle
        {
            get { return _tableRow._table._style; }
        }

        internal virtual int FormBorderWidth
        {
            get
            {
                return TableStyle.FormBorderWidth;
            }
        }

        internal virtual Color FormBorderColor
        {
            get
            {
                return TableStyle.FormBorderColor;
            }
        }

        internal virtual Color FormColor
        {
            get
            {
                return TableStyle.FormColor;
            }
        }

        internal virtual int FormOffset
        {
            get
            {
                return TableStyle.FormOffset;
            }
        }

        #region ITableCell Member

        public virtual int BorderWidth
        {
            get { return m_BoderWidth; }
            set
            {
                m_BoderWidth = value;
            }
        }

        public virtual eBorderStyle BorderStyle
        {
            get { return m_BoderStyle; }
            set
            {
                m_BoderStyle = value;
            }
        }

        public virtual eHorizontalAlignment HorizontalAlignment
        {
            get { return m_HorizontalAlignment; }
            set
            {
                m_HorizontalAlignment = value;
            }
        }

        public virtual eVerticalAlignment VerticalAlignment
        {
            get
            {
                return m_VerticalAlignment;
            }
            set
            {
                m_VerticalAlignment = value;
            }
        }

        /// <summary>
        /// 1 means a normal cell. A value above 1 makes Spaned true.
        /// </summary>
        public virtual int Colspan
        {
            get { return m_Colspan; }
            set
            {
                m_Colspan = value;
            }
        }

        public virtual int Rowspan
        {
            get { return m_Rowspan; }
            set
            {
                m_Rowspan = value;
            }
        }

        #region ITableCell Member

        /// <summary>
        /// Converted between an OLE colour integer and Color on every get and set.
        /// </summary>
        public virtual int BackColor
        {
            get
            {
                return System.Drawing.ColorTranslator.ToOle(m_BackColor);
            }
            set
            {
                m_BackColor = System.Drawing.ColorTranslator.FromOle(value);
            }
        }

        public virtual int BorderColor
        {
            get
            {
                return System.Drawing.ColorTranslator.ToOle(m_BorderColor);
            }
            set
            {
                m_BorderColor = System.Drawing.ColorTranslator.FromOle(value);
            }
        }

        public virtual int FontColor
        {
            get
            {
                return System.Drawing.ColorTranslator.ToOle(m_FontColor);
            }
            set
            {
                m_FontColor = System.Drawing.ColorTranslator.FromOle(value);
            }
        }

        public virtual eFont Font
        {
            get { return m_Font; }
            set
            {
                m_Font = value;
            }
        }

        /// <summary>
        /// Looks up the GDI+ font for the cell's eFont in the shared Global.Fonts table.
        /// </summary>
        internal Font GetFont()
        {
            return Global.Fonts[Font];
        }


        #endregion

        public virtual int CellPadding
        {
            get { return m_CellPadding; }
            set
            {
                m_CellPadding = value;
            }
        }

        public virtual string Text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
            }
        }

        public virtual string Tag
        {
            get { return m_Tag; }
            set
            {
                m_Tag = value;
            }
        }

        /// <summary>
        /// Write-only. Stores the image taken from the Picture and replaces any earlier one.
        /// </summary>
        public Picture Image
        {
            set
            {
                m_Image = value.GetImage();
            }
        }

        internal Image GetImage()
        {
            return m_Image;
        }

        internal void SetImage(Image img)
        {
            m_Image = img;
        }

        /// <summary>
        /// Returns 0 with no image; otherwise the pixel width converted by CalcPrint.
        /// </summary>
        internal int GetImageWidth()
        {
            if (m_Image == null)
                return 0;
            else
                return CalcPrint(m_Image.Width);
        }

        internal int GetImageHeight()
        {
            if (m_Image == null)
                return 0;
            else
                return CalcPrint(m_Image.Height);
        }

        /// <summary>
        /// Needs m_Image to be set, which both callers check. 96 pixels at a vertical resolution of
        /// 96 give 96*100*2.52/96 = 252, truncated.
        /// </summary>
        internal int CalcPrint(int val)
        {
            return (int)(val * 100 * 2.52 / m_Image.VerticalResolution);
        }

        #endregion

        public TableCellType TableCellType
        {
            get { return m_TableCellType; }
            set
            {
                m_TableCellType = value;
            }
        }


        /// <summary>
        /// Copies the column's look onto the cell. The colours are copied as stored, so unset
        /// colours stay empty.
        /// </summary>
        internal void CopyStyleFromColumn(TableColumn column)
        {
            m_FontStyle = column.m_FontStyle;
            Font = column.Font;
            m_FontColor = column.m_FontColor;
            m_BorderColor = column.m_BorderColor;
            BorderWidth = column.BorderWidth;
            BorderStyle = column.BorderStyle;
            m_BackColor = column.m_BackColor;
            VerticalAlignment = column.VerticalAlignment;
            HorizontalAlignment = column.HorizontalAlignment;
            CellPadding = column.CellPadding;
        }

        /// <summary>
        /// Takes the style's second font, not its first, and always sets the border to All.
        /// </summary>
        internal void SetStyleFromXml(Mibelix.Banco.Print.Design.Style style)
        {
            Mibelix.Banco.Print.Design.Font font = style.GetFont(2);
            Font f = Global.Fonts[font.Style];
            m_FontStyle = f.Style;
            Font = font.Style;
            m_FontColor = font.Color;
            m_BorderColor = style.Bordercolor;
            BorderWidth = style.BorderWidth;
            BorderStyle = eBorderStyle.All;
            m_BackColor = style.Backcolor;
            VerticalAlignment = font.VerticalAlignment;
            HorizontalAlignment = font.HorizontalAlignment;
            CellPadding = style.CellPadding;
        }

        /// <summary>
        /// True when either span is above 1. DrawTable then records the span, and DrawTableCell
        /// sizes the rectangle across it.
        /// </summary>
        internal bool Spaned
        {
            get
            {
                return Colspan > 1 || Rowspan > 1;
            }
        }
    }
    #endregion

}
