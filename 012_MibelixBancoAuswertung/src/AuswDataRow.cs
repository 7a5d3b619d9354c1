/*
 * Holds one row of an evaluation as an ordered list of cells, where cell 0 serves as the label and
 * the cells after it carry amounts in Betrag. It also keeps integer markers (key, outline level,
 * parent and own ID) that AuswDataTable reads for grouping, totals and percentages. Row sums and
 * averages are appended as new cells at the end of the list.
 */
using System.Collections.ObjectModel;

namespace Mibelix.Banco.Auswertung
{
    public class AuswDataRow
    {
        // Jede DataRow kann mehrere DataCells als Spalten enthalten

        private ObservableCollection<AuswDataCell> mCells;

        /// <summary>
        /// Only set by the six-argument constructor and Insert; otherwise it stays 0 and is passed
        /// as the first argument of the cell that SummeHorizontal and AverageHorizontal append.
        /// </summary>
        private int mRow;
        private int Row
        {
            get { return mRow; }
            set { mRow = value; }
        }

        /// <summary>
        /// AuswDataTable counts rows with a key above -1 as data rows and compares this value with
        /// the Global.ROWKEY_* markers.
        /// </summary>
        private int mRowKey;
        public int RowKey
        {
            get { return mRowKey; }
            set { mRowKey = value; }
        }

        private int mOutlinelevel;
        public int Outlinelevel
        {
            get { return mOutlinelevel; }
            set { mOutlinelevel = value; }
        }

        private int mParentID;
        public int ParentID
        {
            get { return mParentID; }
            set { mParentID = value; }
        }

        private int mRowData;
        public int RowData
        {
            get { return mRowData; }
            set { mRowData = value; }
        }

        private bool mShowColor;
        public bool ShowColor
        {
            get { return mShowColor; }
            set { mShowColor = value; }
        }

        private string mLastBuchID;
        public string LastBuchID
        {
            get { return mLastBuchID; }
            set { mLastBuchID = value; }
        }

        private int mAuswahlID;
        public int AuswahlID
        {
            get { return mAuswahlID; }
            set { mAuswahlID = value; }
        }

        public AuswDataRow()
        {
            mCells = new ObservableCollection<AuswDataCell>();
        }

        public AuswDataRow(int iRow, int iCol, string sData, double dBetrag, bool bBetrag, string SQL)
            : this()
        {
            Row = iRow;
            mCells.Add(new AuswDataCell(iCol, sData, dBetrag, bBetrag, SQL));
        }

        public void Add(AuswDataCell sValue)
        {
            mCells.Add(sValue);
        }

        public void Insert(int iRow, int iCol, string sData, double dBetrag, bool bBetrag, string SQL)
        {
            Row = iRow;
            mCells.Insert(iCol, new AuswDataCell(iCol, sData, dBetrag, bBetrag, SQL));
        }

        /// <summary>
        /// Returns null for an iCol at or past the end instead of throwing; a negative iCol still
        /// throws.
        /// </summary>
        public AuswDataCell Data(int iCol)
        {
            if (iCol < Count)
                return mCells[iCol];
            return null;
        }

        public int Count
        {
            get
            {
                return mCells.Count;
            }
        }

        private void AddRows(int ind)
        {
            while (ind < Count)
            {
                Add(null);
            }
        }
        #region Methoden

        /// <summary>
        /// Adds Betrag of every cell from index 1 on, so columns appended earlier are included too;
        /// e.g. cells [label, 10, 20] get a new cell 30.
        /// </summary>
        public void SummeHorizontal()
        {
            double dSum = 0;
            for (int i = 1; i < Count; i++)
            {
                dSum += mCells[i].Betrag;
            }
            Add(new AuswDataCell(Row, "", dSum, true, true));
        }

        /// <summary>
        /// iSumHoriz is the number of cells already appended at the end, and those are left out:
        /// [label, 10, 20, 30, 60] with iSumHoriz 1 gives iFeld 3 and appends 20. With iFeld 0 the
        /// double division yields NaN or infinity.
        /// </summary>
        public void AverageHorizontal(int iSumHoriz)
        {
            double dSum = 0;
            int iFeld = Count - iSumHoriz - 1;

            for (int i = 1; i < Count - iSumHoriz; i++)
            {
                dSum += mCells[i].Betrag;
            }
            //--------------------------
            Add(new AuswDataCell(Row, "", dSum / iFeld, true, true));
        }

        public void SummeVertical()
        {

        }
        #endregion
    }

}
