/*
 * Fills a UCBanco7Chart from the current evaluation table in Global.gAusw, where column 0 holds
 * the row labels and row 0 holds the column headings. ZeigeChart has to run first, because it
 * stores the half-open row and column range in the static fields that both drawing methods read.
 * It then picks the comparison chart (one series over the rows of a single column) or the history
 * chart (one series per row over the columns). Both drawing methods build a DataContainerBanco,
 * take each row's colour from clsAuswColor, hand the container to the chart and show any exception
 * in a message box.
 */
using System;
using Mibelix.Banco.Charts;
using Mibelix.Banco.Charts.Main;
using System.Windows.Forms;
using System.Drawing;
using Mibelix.Banco.Option;
using Mibelix.Banco.Charts.Classes;
using Mibelix.Banco.Auswertung;
using Mibelix.Banco.Charts.Controls;

namespace Mibelix.Banco.Auswertung
{
    public static class Chart
    {
        // Chart-Anfangs-Zeile
        private static int mChartRow;
        /// <summary>
        /// Exclusive end row of the range, set to the table's row count.
        /// </summary>
        private static int mChartRowEnd;
        
        // Chart-Anfangs-Spalte
        private static int mChartCol;
        /// <summary>
        /// Exclusive end column: the column count of row 0 minus the mSumHoriz trailing sum
        /// columns, so those columns are never plotted.
        /// </summary>
        private static int mChartColEnd;

        /// <summary>
        /// Both start branches set the same range. The Variante switch below then sets the first
        /// row in every case, overriding the value set here; in modChangeStart mode the switch is
        /// the only place it is set.
        /// </summary>
        public static void ZeigeChart(bool bKomplett, bool bStart, int gridCol, int iChartTyp, bool bVergleich, clsChartIntervals c, UCBanco7Chart mChart)
        {
            if (Global.gModus == Global.eModus.modChangeStart)
            {
                mChartCol = 1;
                mChartRowEnd = Global.gAusw.cData.mRows.Count;
                mChartColEnd = Global.gAusw.cData.mRows[0].Count - Global.gAusw.cData.mSumHoriz; ;
            }
            else
            {
                if (bStart || Global.gAusw.NurSumme)
                {
                    mChartRow = 1;
                    mChartCol = 1;
                    mChartRowEnd = Global.gAusw.cData.mRows.Count;
                    mChartColEnd = Global.gAusw.cData.mRows[0].Count - Global.gAusw.cData.mSumHoriz;
                }
                else
                {
                    mChartRow = 1;
                    mChartCol = 1;
                    mChartRowEnd = Global.gAusw.cData.mRows.Count;
                    mChartColEnd = Global.gAusw.cData.mRows[0].Count - Global.gAusw.cData.mSumHoriz;
                }
            }

            // Variants that end in summary rows plot only those rows. With 10 rows, Kontostand and
            // KategorieVergleich plot row 9 and EinAus plots rows 7 to 9. Other variants start at
            // row 1, skipping the heading row.
            switch (Global.gAusw.Variante)
            {
                case Global.eVariante.Kontostand:
                    {
                        mChartRow = mChartRowEnd - 1;
                        break;
                    }
                case Global.eVariante.EinAus:
                    {
                        mChartRow = mChartRowEnd - 3;
                        break;
                    }
                case Global.eVariante.KategorieVergleich:
                    {
                        mChartRow = mChartRowEnd - 1;
                        break;
                    }
                default:
                    {
                        mChartRow = 1;
                        break;
                    }
            }
            
            
            // An empty currency becomes EUR before either chart is built.
            if (Global.gAusw.Waehrung == "") Global.gAusw.Waehrung = "EUR";

            if (bVergleich)
                ZeigeChartVergleich(c, mChart);
            else
                ZeigeChartVerlauf(mChart);
        }

        /// <summary>
        /// Plots one series for a single column: the interval's Index, or column 0 when no interval
        /// is given. Each x value is the row number, and each point is labelled with that row's
        /// text.
        /// </summary>
        public static void ZeigeChartVergleich(clsChartIntervals c, UCBanco7Chart mChart)
        {
            try
            {
                DataContainerBanco newData = new DataContainerBanco();
                DataItemBancoSeria newSeria = new DataItemBancoSeria();
                int iSpalte = 0;

                if (c != null)
                    iSpalte = c.Index;

                Color mColor = new Color();
                mColor = System.Drawing.Color.FromArgb(255, 0, 0);
                // The series is named after the chosen column's heading in row 0 and gets a fixed
                // red as its own colour. Each point added below carries its row's colour instead.
                newSeria = newData.createDataSeria(Global.gAusw.Data(0, iSpalte), mColor.ToArgb());
                
                int mKey = 0;
                int mColorInt = 0;
                double mValue = 0;

                for (int r = mChartRow; r < mChartRowEnd; r++)
                {
                    // Rows at or beyond cData.Count are skipped rather than read.
                    if (r < Global.gAusw.cData.Count)
                    {
                        mKey = Global.gAusw.cData.mRows[r].RowKey;
                        // Only rows whose key is non-negative and not ROWKEY_EMPTY become points,
                        // plus the saldo row.
                        if ((mKey > -1 && mKey != Global.ROWKEY_EMPTY) || mKey == Global.ROWKEY_SALDO)
                        {
                            mColorInt = clsAuswColor.GetSeriaColor(r, 0);
                            // Values are plotted as absolute amounts, so a negative value shows
                            // with the same height as the matching positive one.
                            mValue = Math.Abs(Global.gAusw.Value(r, iSpalte));
                            newSeria.addDataPointWithColor(r, mValue, Global.gAusw.Data(r, 0), mColorInt);
                        }
                    }
                }

                newData.addDataSeria(newSeria);
                mChart.showData(newData);

                // The chart type is set only after showData has received the data.
                mChart.ChartTypeAsInt = 28;
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ein Fehler ist aufgetreten:" + Environment.NewLine + ex.Message, "ZeigeChartVergleich");
            }
        }

        /// <summary>
        /// Builds one series per qualifying row, with a point for every column in the range. The x
        /// value is the column index and the label is the column heading from row 0.
        /// </summary>
        public static void ZeigeChartVerlauf(UCBanco7Chart mChart)
        {
            try
            {
                DataContainerBanco newData = new DataContainerBanco();

                DataItemBancoSeria newSeria = new DataItemBancoSeria();
  
                string mData = "";
                int mKey = 0;

                for (int r = mChartRow; r < mChartRowEnd; r++)
                {
                    if (r > -1)
                    {
                        mData = Global.gAusw.Data(r, 0);
                        mKey = Global.gAusw.cData.mRows[r].RowKey;

                        if (mData != "")
                        {
                            // A labelled row qualifies in three cases. Outside sum-only mode, its
                            // key must be non-negative or the variant must be Kontostand or
                            // Auswahl. In sum-only mode, its key must be ROWKEY_SUMME. The saldo
                            // row qualifies in any mode.
                            if (((!Global.gAusw.NurSumme) && (mKey > -1 || Global.gAusw.Variante == Global.eVariante.Kontostand || Global.gAusw.Variante == Global.eVariante.Auswahl)) ||
                                ((Global.gAusw.NurSumme) && mKey == Global.ROWKEY_SUMME) || mKey == Global.ROWKEY_SALDO /* Saldo/ Summe ist ohne Knot belegt */)
                            {
                                // In the EinAus variant with NoSaldo set, rows labelled Saldo or
                                // Summe are left out entirely.
                                if (((Global.gAusw.Data(r, 0).Trim() == "Saldo") || (Global.gAusw.Data(r, 0).Trim() == "Summe")) && Global.gAusw.NoSaldo && Global.gAusw.Variante == Global.eVariante.EinAus)
                                    continue;

                                int mColorInt = clsAuswColor.GetSeriaColor(r, 0);

                                newSeria = newData.createDataSeria(mData, mColorInt);

                                for (int c = mChartCol; c < mChartColEnd; c++)
                                {
                                    // Kontostand and KategorieVergleich keep signs. Summe rows
                                    // keep signs, and so do Saldo rows except in the Auswahl
                                    // variant with NoSaldo set. Every other row is plotted as
                                    // absolute values.
                                    if (Global.gAusw.Variante == Global.eVariante.Kontostand || Global.gAusw.Variante == Global.eVariante.KategorieVergleich)
                                        newSeria.addDataPoint(c, Global.gAusw.Value(r, c), Global.gAusw.Data(0, c));

                                     else if ((Global.gAusw.Data(r, 0).Trim() == "Saldo" && !Global.gAusw.NoSaldo) ||
                                      (Global.gAusw.Data(r, 0).Trim() == "Saldo" && Global.gAusw.Variante != Global.eVariante.Auswahl) || 
                                       Global.gAusw.Data(r, 0).Trim() == "Summe")
                                        
                                        newSeria.addDataPoint(c, Global.gAusw.Value(r, c), Global.gAusw.Data(0, c));
                                    
                                    else
                                        newSeria.addDataPoint(c, Math.Abs(Global.gAusw.Value(r, c)), Global.gAusw.Data(0, c));
                                }
                                newData.addDataSeria(newSeria);

                            }
                        }
                    }
                }

                mChart.showData(newData);
                //x-Interval in Abhängigkeit von der Anzahl Datenpunkte
                int Count = (mChartColEnd - mChartCol);
                // Label spacing follows the column count. Below 30, every label is shown and the
                // custom label is cleared; 30 to 50 shows every label; 51 to 100 every second; 101
                // to 200 uses Count/20, so 150 gives 7; above 200 uses Count/25, so 260 gives 10.
                if (Count < 30)
                {
                    //jeden x-label
                    mChart.AxisXInterval = 1;
                    mChart.AxisXCustomLabel = "";
                }
                else if (Count > 200)
                    mChart.AxisXInterval = Count / 25;
                else if (Count > 100)
                    mChart.AxisXInterval = Count / 20;
                else if (Count > 50)
                    mChart.AxisXInterval = 2;
                else
                    mChart.AxisXInterval = 1;

            }
            catch (Exception ex)
            {
                // The method name is used as the caption, so the message shows which chart failed.
                MessageBox.Show("Ein Fehler ist aufgetreten:" + Environment.NewLine + ex.Message, "ZeigeChartVerlauf");
            }
        }
    }
}
