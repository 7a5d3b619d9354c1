using System.Drawing;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Print.Drawing
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through ITable, so members
    /// added here and not to ITable stay invisible to COM.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Table:TableCell ,ITable
	{


        private readonly TableColumns m_Columns;
        /// <summary>
        /// Sloupce tabulky
        /// </summary>
        public TableColumns Columns { get { return m_Columns; } }

        private readonly TableRows m_Rows;
        /// <summary>
        /// Řádky tabulky
        /// </summary>
        public TableRows Rows { get { return m_Rows; } }

        /// <summary>
        /// Pokud je true, přepočítá se výška řádků tak,
        /// aby se do nich obsahy vešly.
        /// </summary>
        private bool m_AutoRowHeight;

        /// <summary>
        /// Pokud je true, přepočítá se výška řádků tak,
        /// aby se do nich obsahy vešly.
        /// </summary>
        public bool AutoRowHeight { get { return m_AutoRowHeight; } set { m_AutoRowHeight = value; } }
  
        /// <summary>
        /// The table's own gap between cells; nothing in this class reads it, so any effect comes
        /// from the layout code that uses the table.
        /// </summary>
        private int m_CellSpacing;
        public int CellSpacing { get { return m_CellSpacing; } set { m_CellSpacing = value; } }


        /// <summary>
        /// Color.Empty means no alternate colour is set, so every row keeps its own back colour.
        /// </summary>
        private Color m_CellAlternateBackColor = Color.Empty;
        public Color AlternateColor { get { return m_CellAlternateBackColor; } set { m_CellAlternateBackColor = value; } }



        /// <summary>
        /// True=pokud se tabulka nevejde na stránku, přejde na další
        /// </summary>
        private bool m_AutoPageBreak = true;
		
        
        /// <summary>
        /// True=pokud se tabulka nevejde na stránku, přejde na další
        /// </summary>
        public bool AutoPageBreak { get { return m_AutoPageBreak; } set { m_AutoPageBreak = value; } }

        /// <summary>
        /// Zobrazí se hlava na všech stránkách (true) nebo jenom u první strany (false)
        /// </summary>
        private bool m_HeaderOnAllPages = true;
        /// <summary>
        /// Zobrazí se hlava na všech stránkách (true) nebo jenom u první strany (false)
        /// </summary>
        public bool HeaderOnAllPages { get { return m_HeaderOnAllPages; } set { m_HeaderOnAllPages = value; } }




        /// <summary>
        /// Whether the header is shown at all; HeaderOnAllPages only matters when this is true.
        /// </summary>
        private bool m_Header = true;

        public bool Header
        {
            get { return m_Header; }
            set {m_Header = value;}
        }

		

        /// <summary>
        /// -1 means no limit is set on image height.
        /// </summary>
        private int m_MaxImageHeight = -1;
        /// <summary>
        /// Nastavení maximální výšky obrázku.
        /// </summary>
        internal int MaxImageHeight {
            get { return m_MaxImageHeight; }
            set { m_MaxImageHeight = value; }
        }


        /// <summary>
        /// konštruktor nastaví východzí štýl tabuľky a vytvorí stĺpce a riadky
        /// </summary>
        public Table()
          {

      
            // The defaults are written straight to the base fields, bypassing the overridden
            // setters; BorderWidth is the one that goes through its property.
            m_FontStyle = FontStyle.Regular;
            m_FontColor = Color.Black;
            m_BorderColor = Color.Black;
            BorderWidth = 1;
            m_BackColor = Color.White;

            // The collections take the table as their owner, so they are created last, after the
            // style defaults are in place.
            m_Columns = new TableColumns(this);
            m_Rows = new TableRows(this); 
            
        }


        /// <summary>
        /// nastaví pre celý stĺpec buniek font
        /// </summary>
        /// <param name="column">index stĺpca</param>
        /// <param name="font">eFont</param>
        public void SetColumnFont(int column, eFont font)
        {
            // Walks every row, so a column index beyond any row's cell count throws; with no rows
            // it does nothing.
            for (int i = 0; i < Rows.Count; i++) Rows[i].Cells[column].Font = font;
        }


        /// <summary>
        ///  nastaví pre celý stĺpec buniek zvýraznenie
        /// </summary>
        /// <param name="column">index stĺpca</param>
        /// <param name="color">kód farby zvýraznenia</param>
        public void SetColumnHighlight(int column, int color)
        {
            // The colour code is turned into a Color once and then written to the field directly,
            // not through the BackColor property, which takes an int.
            Color c= _style.Highlightcolor(color);
            for (int i = 0; i < Rows.Count; i++) Rows[i].Cells[column].m_BackColor = c;
        }


     
        /// <summary>
        /// nastaví pre jeden riadok  tabuľky font
        /// </summary>
        /// <param name="row">index riadka</param>
        /// <param name="font">font</param>       
        public void SetRowFont(int row, eFont font)
        {
            // Loops over Columns.Count, not the row's own cell count, so the row needs a cell for
            // every column.
            for (int i = 0; i < Columns.Count; i++)Rows[row].Cells[i ].Font =font;
        }




        /// <summary>
        /// nastaví pre zvolený riadok zvýraznenie
        /// </summary>
        ///<param name="row">index riadka</param>
	    public void SetRowHighlight(int row, int color)
        {
            // An out-of-range row index throws on the first cell; with no columns nothing happens.
            Color c= _style.Highlightcolor(color);
            for (int i = 0; i < Columns.Count; i++)
            {
                 Rows[row].Cells[i ].m_BackColor=c;
            } 
        }




        /// <summary>
        /// These overrides only pass through to TableCell; they exist so the members can be
        /// declared on this class without changing behaviour.
        /// </summary>
        public override int BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        public override int BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }

        public override int FontColor
        {
            get
            {
                return base.FontColor;
            }
            set
            {
                base.FontColor = value;
            }
        }

        public override eFont Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        public override eBorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        public override int BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }

        public override int CellPadding
        {
            get
            {
                return base.CellPadding;
            }
            set
            {
                base.CellPadding = value;
            }
        }

        public override int Colspan
        {
            get
            {
                return base.Colspan;
            }
            set
            {
                base.Colspan = value;
            }
        }

        public override eHorizontalAlignment HorizontalAlignment
        {
            get
            {
                return base.HorizontalAlignment;
            }
            set
            {
                base.HorizontalAlignment = value;
            }
        }

        public override int Rowspan
        {
            get
            {
                return base.Rowspan;
            }
            set
            {
                base.Rowspan = value;
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        public override eVerticalAlignment VerticalAlignment
        {
            get
            {
                return base.VerticalAlignment;
            }
            set
            {
                base.VerticalAlignment = value;
            }
        }
    }

}
