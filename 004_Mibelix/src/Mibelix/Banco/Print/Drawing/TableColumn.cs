/*
 * Describes one table column: its position, name and size, plus cell formatting inherited from
 * TableCell so a column can carry settings for its cells. Every formatting property is overridden
 * only to pass straight through to the base getter and setter, so values are stored and handled in
 * TableCell exactly as for a single cell. Index and Name come from the constructor and can be
 * changed later; Width and Height are plain stored values.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Banco.Print.Design;

namespace Mibelix.Banco.Print.Drawing
{
    #region Interface

    /// <summary>
    /// Interface für ColumnItem (COM); Index and Name identify the column; the other members set
    /// column-wide cell defaults.
    /// </summary>
    [ComVisible(true), Guid("5AEB97F6-87C8-4f78-8C99-37079E18BCFB")]
    public interface ITableColumn : ITableCell
    {
        /// <summary>
        /// Index
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Breite, in the page's integer drawing units
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Höhe
        /// </summary>
        int Height { get; set; }
    }

    #endregion

    #region Class

    /// <summary>
    /// Klasse zur Behandlung von Tabellen-Spalten
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class TableColumn : TableCell, ITableColumn
    {
        #region Index

        /// <summary>
        /// Set only by the constructor and the Index setter, with no range or uniqueness check.
        /// </summary>
        private int m_Index;
        private string m_Name;
        /// <summary>
        /// Stays 0 until a caller sets Width.
        /// </summary>
        private int m_Width;
        /// <summary>
        /// Columns start 50 units tall unless Height is set.
        /// </summary>
        private int m_Height = 50;

        #endregion

        #region Constructors

        /// <summary>
        /// Takes the values as given, without checking for a negative index or a null or empty
        /// name; formatting starts from whatever TableCell's constructor sets.
        /// </summary>
        public TableColumn(int index, string name)
        {
            m_Name = name;
            m_Index = index;
        }

        #endregion

        #region Properties

        public int Index
        {
            get
            {
                return m_Index;
            }
            set
            {
                m_Index = value;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public int Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        public int Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
            }
        }

        #endregion

        /// <summary>
        /// Like every override below, this adds no logic: it reads and writes the TableCell value,
        /// so changing the behaviour means changing TableCell.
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

        /// <summary>
        /// Font takes the eFont value from the Design namespace, not a System.Drawing.Font.
        /// </summary>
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

        /// <summary>
        /// Colspan and Rowspan stay part of the cell contract here; a column passes them on
        /// unchanged like the other members.
        /// </summary>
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

        /// <summary>
        /// Text on a column is stored in the same base property a cell uses for its content.
        /// </summary>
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

    #endregion
}
