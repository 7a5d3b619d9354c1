/*
 * Holds an evaluation as a list of AuswDataRow objects, where row 0 is the header carrying column
 * names and rows from 1 on carry data, with a label in cell 0 and amounts after it. The summary
 * methods change the table in place: SummeVertical appends total rows, while SummeHorizontal,
 * AverageHorizontal and the two percentage methods append a column to every row and raise
 * mSumHoriz. The percentages divide by mSumEin and mSumAus, which only SummeVertical with
 * bEinAusSep sets, so that call has to come first. GetData and FillGrid turn the rows into a
 * string DataTable for a WPF DataGrid.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.Auswertung
{
    public class AuswDataTable
    {
        public int mSumvert;
        /// <summary>
        /// Number of summary columns appended so far; AverageHorizontal hands it to each row so
        /// those columns stay out of the average.
        /// </summary>
        public int mSumHoriz;
        public int mSumTrenn;
        /// <summary>
        /// Totals of the Einnahmen and Ausgaben rows written by SummeVertical with bEinAusSep; they
        /// stay 0 until then, and the percentage methods then write 0 where they would divide by
        /// them.
        /// </summary>
        private double mSumEin;
        private double mSumAus;
        /// <summary>
        /// Row 0 is the header row; most methods below index mRows[0] directly, so they need at
        /// least one row.
        /// </summary>
        public ObservableCollection<AuswDataRow> mRows = new ObservableCollection<AuswDataRow>();

        public AuswDataTable()
        {
            mRows = new ObservableCollection<AuswDataRow>();

        }

        public void Add(AuswDataRow cRow)
        {
            mRows.Add(cRow);
        }

        /// <summary>
        /// Pads the list with null rows when ind is at or past the end: with Count 2 and ind 5,
        /// three nulls are added, then the row goes in at 5, giving Count 6.
        /// </summary>
        public void Insert(int ind, AuswDataRow sValue)
        {
            if (ind >= Count) AddRows(ind);
            mRows.Insert(ind, sValue);
        }

        public AuswDataRow Data(int ind)
        {
            if (ind < Count)
                return mRows[ind];
            return null;
        }

        /// <summary>
        /// Width is taken from the header row; 0 for an empty table.
        /// </summary>
        public int Columns
        {
            get
            {
                return mRows.Count > 0 ? mRows[0].Count : 0;
            }
        }

        public Int32 Count
        {
            get
            {
                return mRows.Count;
            }
        }

        private void AddRows(int ind)
        {
            while (Count < ind)
            {
                Add(null);
            }
        }

        /// <summary>
        /// Rebuilds only the grid's columns: one text column per header cell, titled from row 0 of
        /// Global.gAusw.cData, and right-aligned when the cell in row 1 of this table is an amount.
        /// It needs at least two rows, and no bindings or items are set here.
        /// </summary>
        public void Fill(DataGrid grd)
        {
            grd.Items.Clear();
            grd.Columns.Clear();

            DataGridTextColumn dgt = new DataGridTextColumn();
            // A single Style instance is shared by every amount column.
            Style st = new Style();

            st.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));

            int iCol = mRows[0].Count;

            for (int i = 0, k = iCol; i < k; i++)
            {
                dgt = new DataGridTextColumn();
                dgt.Header = Global.gAusw.cData.mRows[0].Data(i).Data;
                if (mRows[1].Data(i).isBetrag) dgt.CellStyle = st;
                grd.Columns.Add(dgt);
            }
        }

        /// <summary>
        /// Copies the table into a DataTable whose columns are all strings and named from the
        /// header row of Global.gAusw.cData; the header row itself is not copied as data.
        /// </summary>
        public DataTable GetData(int iFirstNumberColumn = 1)
        {
            DataTable dt = new DataTable();
            int iRows = mRows.Count;
            int iCol = mRows[0].Count;

            for (int i = 0; i < iCol; i++)
            {
                dt.Columns.Add(new DataColumn()
                {
                    ColumnName = Global.gAusw.cData.mRows[0].Data(i).Data,
                    DataType = typeof(string)
                });

                // DataColumnCollection names empty or null column names Column1, Column2 and so
                // on, and a column that ends up as Column1 is renamed Konto. Duplicate header
                // names make Add throw.
                if (dt.Columns[i].Caption == "Column1")
                {
                    // Neue Auswertun hat Spaltennamenproblem
                    // Diese Korrektur holt die Spalte 1 von Rows(0) mit .Data() und tauscht die Überschrift in Spalte 1 aus.
                    dt.Columns[i].Caption = @"Konto";
                    dt.Columns[i].ColumnName = @"Konto";
                }
            }
            for (int j = 1; j < iRows; j++)
            {
                DataRow _row = dt.NewRow();
                //---------------------------
                int jj = 0;
                while (jj < iCol)
                {
                    // Any exception while reading or formatting a cell writes X into that cell
                    // instead of stopping. This covers a null row, or a cell index past the row's
                    // end, where Data returns null.
                    try
                    {
                        if (mRows[j].Data(jj).isBetrag)
                            _row[jj] = Mibelix.Banco.Procs.MibelixProcs.FormatBetragOut(mRows[j].Data(jj).Data);
                        else
                            _row[jj] = mRows[j].Data(jj).Data;
                    }
                    catch
                    {
                        _row[jj] = @"X";
                    }
                    jj++;
                }
                //---------------------------
                dt.Rows.Add(_row);
            }

            return dt;
        }

        public void FillGrid(DataGrid dg)
        {
            // Binds the grid to a new DataTable on each call, so later changes to the rows show
            // only after calling it again.
            dg.ItemsSource = GetData().DefaultView;
        }

        /// <summary>
        /// Appends a row of blank, non-amount cells as wide as the header row and marks it with
        /// Global.ROWKEY_EMPTY.
        /// </summary>
        public void AddEmptyRow()
        {
            int iCol = mRows[0].Count;
            AuswDataRow rcData = new AuswDataRow();
            for (int i = 0; i < iCol; i++)
            {
                AuswDataCell rc1Data = new AuswDataCell(i, @"", 0, false, true);
                rcData.Add(rc1Data);
            }
            //--------------------------
            Add(rcData);

            mRows[Count - 1].RowKey = Global.ROWKEY_EMPTY;
            mRows[Count - 1].RowKey = Global.ROWKEY_EMPTY;
        }

        #region Summe horizontal

        /// <summary>
        /// Every data row appends its own sum of columns 1 onward, and the header gets a Summe cell
        /// so the column counts stay aligned.
        /// </summary>
        public void SummeHorizontal()
        {
            for (int i = 1; i < Count; i++)
            {
                mRows[i].SummeHorizontal();
            }
            //--------------------------
            mRows[0].Add(new AuswDataCell(0, @"Summe", 0, false, true));
            mSumHoriz++;
        }

        #endregion

        #region Summe vertical

        /// <summary>
        /// Sums amount columns over the rows from iStartRow on whose RowKey is above -1 and appends
        /// the result as one or more rows. A colNr below 0 means all columns from 1 to the header
        /// width minus 1, otherwise only colNr; both arrays are indexed by absolute column number,
        /// hence iCol2 + 1 slots.
        /// </summary>
        public void SummeVertical(int colNr = -1, bool bEinAusSep = false, int iStartRow = (1), bool bSumme = true, bool bSummeText = true, int iRowKey = 0)
        {
            int i;
            int iCol1 = colNr;
            int iCol2 = colNr + 1;
            int iRows = Count;
            bool bEin = false;
            bool bAus = false;
            int ii;

            if (colNr < 0)
            {
                iCol1 = 1;
                iCol2 = mRows[0].Count;
            }

            double[] sumEinPos = new double[iCol2 + 1];
            double[] sumAusNeg = new double[iCol2 + 1];
            for (i = iCol1; i < iCol2; i++)
            {
                for (ii = iStartRow; ii < iRows; ii++)
                {
                    if (@mRows[ii].RowKey > -1)
                    {
                        // Zero and positive values count as Einnahmen, negatives as Ausgaben. bEin
                        // and bAus are set before the bSumme test, so an existing sum or saldo row
                        // skipped when bSumme is false can still make the matching row appear.
                        if (@mRows[ii].Data(i).Betrag < 0)
                        {
                            bAus = true;
                            if (bSumme)
                                sumAusNeg[i] += mRows[ii].Data(i).Betrag;
                            else
                            {
                                // With bSumme false, existing Saldo and Summe rows are left out so
                                // their totals are not counted a second time.
                                if (@mRows[ii].RowKey != Global.ROWKEY_SALDO && @mRows[ii].RowKey != Global.ROWKEY_SUMME)
                                    sumAusNeg[i] += mRows[ii].Data(i).Betrag;
                            }

                        }
                        else
                        {
                            bEin = true;
                            if (bSumme)
                                sumEinPos[i] += mRows[ii].Data(i).Betrag;
                            else
                            {
                                if (@mRows[ii].RowKey != Global.ROWKEY_SALDO && @mRows[ii].RowKey != Global.ROWKEY_SUMME)
                                    sumEinPos[i] += mRows[ii].Data(i).Betrag;
                            }
                        }

                    }
                }
            }
            //-------------------------------------------
            AuswDataRow rcData = new AuswDataRow();
            // With bEinAusSep, separate Einnahmen and Ausgaben rows are appended for the signs
            // seen. A Saldo row follows when both were seen, or an all-zero Summe row when neither
            // was; otherwise a single combined row is built.
            AuswDataCell rc1Data;
            //-------------------------------------------
            if (bEinAusSep)
            {
                // Einnahmen

                if (bEin)
                {
                    mSumEin = 0;
                    rc1Data = new AuswDataCell(0, @"Einnahmen", 0, false, true);
                    rcData.Add(rc1Data);
                    for (i = iCol1; i < iCol2; i++)
                    {
                        rc1Data = new AuswDataCell(i, @"", sumEinPos[i], true, true);
                        // The last column of the range is left out of mSumEin. For columns 1 to 3
                        // with sums 100, 50 and 150, mSumEin is 150, which equals the grand total
                        // when column 3 holds the row sums from SummeHorizontal.
                        if (i < iCol2 - 1)
                            mSumEin += sumEinPos[i];
                        rcData.Add(rc1Data);
                    }
                    //--------------------------
                    rcData.RowKey = Global.ROWKEY_SUMME;
                    Add(rcData);
                }

                // Ausgaben

                if (bAus)
                {
                    rcData = new AuswDataRow();
                    mSumAus = 0;
                    rc1Data = new AuswDataCell(0, @"Ausgaben", 0, false, true);
                    rcData.Add(rc1Data);
                    for (i = iCol1; i < iCol2; i++)
                    {
                        rc1Data = new AuswDataCell(i, @"", sumAusNeg[i], true, true);
                        if (i < iCol2 - 1)
                            mSumAus += sumAusNeg[i];
                        rcData.Add(rc1Data);
                    }
                    //--------------------------
                    rcData.RowKey = Global.ROWKEY_SUMME;
                    Add(rcData);
                }

                //Saldo

                if (bEin && bAus)
                {
                    rcData = new AuswDataRow();
                    rc1Data = new AuswDataCell(0, @"Saldo", 0, false, true);
                    rcData.Add(rc1Data);

                    for (i = iCol1; i < iCol2; i++)
                    {
                        // Net value per column, e.g. 100 in and -40 out gives 60.
                        rc1Data = new AuswDataCell(i, @"", sumEinPos[i] + sumAusNeg[i], true, true);
                        rcData.Add(rc1Data);
                    }
                    rcData.RowKey = Global.ROWKEY_SALDO;
                    Add(rcData);
                }

                // Summe über alles

                if (!bEin && !bAus)
                {
                    rcData = new AuswDataRow();
                    rc1Data = new AuswDataCell(0, @"Summe", 0, false, true);
                    rcData.Add(rc1Data);
                    for (i = iCol1; i < iCol2; i++)
                    {
                        rc1Data = new AuswDataCell(i, @"", 0, true, true);
                        rcData.Add(rc1Data);
                    }
                    //--------------------------
                    rcData.RowKey = Global.ROWKEY_SUMME;
                    Add(rcData);
                }
            }
            else
            {
                // Without separation one row holds the net value per column, labelled Summe or
                // Saldo; a nonzero iRowKey overrides the key that bSummeText would choose.
                if (bSummeText)
                    rcData.Add(new AuswDataCell(0, @"Summe", 0, false, true));
                else
                    rcData.Add(new AuswDataCell(0, @"Saldo", 0, false, true));
                for (i = iCol1; i < iCol2; i++)
                {
                    rc1Data = new AuswDataCell(i, @"", sumEinPos[i] + sumAusNeg[i], true, true);
                    rcData.Add(rc1Data);
                }
                if (iRowKey == 0)
                {
                    if (bSummeText) rcData.RowKey = Global.ROWKEY_SUMME; else rcData.RowKey = Global.ROWKEY_SALDO;
                }
                else
                    rcData.RowKey = iRowKey;
                Add(rcData);
            }
        }
        #endregion

        #region Zwischensumme

        /// <summary>
        /// Writes group totals into each row that is followed by a deeper outline level. For a
        /// level-0 parent the group ends at the next level-0 row; otherwise it ends at the next row
        /// whose level is not deeper than the parent's. Example: A at level 0 with 0, B and C at
        /// level 1 with 5 and 7, then D at level 0, gives A 12. The sum includes the parent's own
        /// current value, and both the Data text and Betrag are overwritten.
        /// </summary>
        public void Zwischensumme()
        {
            double dSumme = 0;
            int iNextKat = 0;
            // The last row is not examined because it has no following row to compare with.
            for (int i = 1; i < mRows.Count - 1; i++)
            {

                if (mRows[i].Outlinelevel < mRows[i + 1].Outlinelevel)
                {
                    iNextKat = i + 1;
                    while (iNextKat < Count)
                    {
                        if (mRows[i].Outlinelevel == 0)
                        {
                            if (mRows[iNextKat].Outlinelevel == 0)
                            {
                                break;
                            }
                            else
                            {
                                iNextKat++;
                                continue;
                            }
                        }
                        if (mRows[iNextKat].Outlinelevel <= mRows[i].Outlinelevel)
                        {
                            break;
                        }
                        iNextKat++;
                    }

                    for (int c = 1; c < mRows[0].Count; c++)
                    {
                        dSumme = 0;
                        for (int j = i; j < iNextKat; j++)
                        {
                            dSumme += mRows[j].Data(c).Betrag;
                        }
                        mRows[i].Data(c).Data = dSumme.ToString();
                        mRows[i].Data(c).Betrag = dSumme;
                    }
                }
            }
        }

        private double GetChildrenSum(int KatID, int iCol)
        {
            double dSum = 0;

            foreach (AuswDataRow rw in mRows)
            {
                if (rw.ParentID == KatID)
                    dSum += rw.Data(iCol).Betrag;
            }
            return dSum;
        }
        #endregion

        #region Durchschnitt horizontal

        /// <summary>
        /// Passing mSumHoriz keeps earlier summary columns out: after SummeHorizontal, a row
        /// [label, 10, 20, 30, 60] averages to 20, and the header gets Durchschnitt.
        /// </summary>
        public void AverageHorizontal()
        {
            for (int i = 1; i < Count; i++)
            {
                mRows[i].AverageHorizontal(mSumHoriz);
            }
            //--------------------------
            mRows[0].Add(new AuswDataCell(0, @"Durchschnitt", 0, false, true));
            mSumHoriz++;
        }
        #endregion

        #region Prozentsatz bestimmen

        /// <summary>
        /// Appends a percentage column: each data row's current last amount divided by its parent's
        /// total, or, for rows with ParentID below 1, by mSumAus or mSumEin depending on the sign.
        /// For example, -30 against an mSumAus of -120 gives 25. The header cell is added first,
        /// and the column index in GetParentSum depends on that.
        /// </summary>
        public void BerechneProzentSatzParent()
        {
            int i = -1;
            double dBetrag;
            double dSumParent;

            mRows[0].Add(new AuswDataCell(mRows[0].Count - 1, @"% OberKat.", 0, false, ""));

            foreach (AuswDataRow rcRow in mRows)
            {
                i++;
                if (i < 1)
                {
                    continue;
                }

                // mRows[i] is the same row as rcRow, so this reads the row's last cell before the
                // percentage is appended.
                dBetrag = rcRow.Data(mRows[i].Count - 1).Betrag;

                if (rcRow.ParentID < 1)
                {
                    if (dBetrag < 0)
                        rcRow.Add(new AuswDataCell(mRows[i].Count - 1, @"", mSumAus != 0 ? dBetrag / mSumAus * 100 : 0, true, ""));
                    else
                        rcRow.Add(new AuswDataCell(mRows[i].Count - 1, @"", mSumEin != 0 ? dBetrag / mSumEin * 100 : 0, true, ""));
                    continue;
                }
                dSumParent = GetParentSum(rcRow.ParentID);
                // A parent total of 0 gives a 0 percentage instead of a division by zero.
                if (dSumParent != 0)
                {
                    if (dBetrag < 0)
                        rcRow.Add(new AuswDataCell(mRows[i].Count - 1, @"",
                                                   dBetrag / dSumParent * 100, true, ""));
                    else
                        rcRow.Add(new AuswDataCell(mRows[i].Count - 1, @"",
                                                   dBetrag / dSumParent * 100, true, ""));
                }
                else
                {
                    rcRow.Add(new AuswDataCell(mRows[i].Count - 1, @"",
                                               0, true, ""));
                }

            }
            mSumHoriz++;
        }

        /// <summary>
        /// Returns the total of the parent's row (RowData equals IDParent), or 0 if no row
        /// matches. The total is the column before the percentage that the header row already
        /// has, whether or not the parent's own percentage was appended yet.
        /// </summary>
        private double GetParentSum(int IDParent)
        {
            double dSumme = 0;

            foreach (AuswDataRow rcRow in mRows)
            {
                if (rcRow.RowData != IDParent)
                {
                    continue;
                }
                dSumme = rcRow.Data(mRows[0].Count - 2).Betrag;
                break;
            }
            return dSumme;
        }

        /// <summary>
        /// Appends a % Summe column relative to the overall totals. Negative amounts are divided by
        /// mSumAus when that is negative, others by mSumEin when that is positive; e.g. 50 against
        /// 200 gives 25. Rows with RowKey -1 or below, and cases without a usable total, get a 0
        /// cell that is not marked as an amount.
        /// </summary>
        public void BerechneProzentSatzSumme()
        {
            int i = -1;
            double dBetrag;

            mRows[0].Add(new AuswDataCell(mRows[0].Count - 1, @"% Summe", 0, false, ""));

            foreach (AuswDataRow rc in mRows)
            {
                i++;
                if (i < 1)
                    continue;

                if (rc.RowKey <= -1)
                {
                    rc.Add(new AuswDataCell(mRows[i].Count, @"", 0, false, ""));
                    continue;
                }

                dBetrag = rc.Data(mRows[i].Count - 1).Betrag;

                if (dBetrag < 0)
                {
                    if (mSumAus < 0)
                        rc.Add(new AuswDataCell(mRows[i].Count, @"", dBetrag / mSumAus * 100, true, ""));
                    else
                        rc.Add(new AuswDataCell(mRows[i].Count, @"", 0, false, ""));
                    continue;
                }
                if (mSumEin > 0)
                    rc.Add(new AuswDataCell(mRows[i].Count, @"", dBetrag / mSumEin * 100, true, ""));
                else
                    rc.Add(new AuswDataCell(mRows[i].Count, @"", 0, false, ""));
            }
            mSumHoriz++;
        }

        #endregion

        public int SumHoriz()
        {
            return mSumHoriz;
        }

        public int SumVert()
        {
            return mSumvert;
        }
    }

}
