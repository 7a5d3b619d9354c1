/*
 * Chooses, computes and displays the start evaluation chart, then saves its data back to the
 * database. It looks for a stored record of type 2 in the Daten table. If one exists, it refreshes
 * that evaluation: it recomputes only from the last stored period, merges the result with the
 * stored columns, and writes it back. If that merge fails, it recomputes the whole range. If no
 * record exists, or the full recomputation fails, it builds a default balance evaluation. Each
 * path works through the shared Global.gAusw state, which Global.FillParameters,
 * Berechnung.DoAuswertung and Chart.ZeigeChart read and replace in turn.
 */
using System;
using System.Linq;
using System.Data.Odbc;
using Mibelix.Banco.WpfWizControls;

using Mibelix.Banco.Charts.Controls;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Db;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataTable = System.Data.DataTable;
using System.Windows.Forms;
using ContextMenu = System.Windows.Forms.ContextMenu;
namespace Mibelix.Banco.Auswertung
{
    /// <summary>
    /// Static entry points that run the start evaluation and change it, plus private helpers that
    /// share one open record set.
    /// </summary>
    public static class StartAuswertung
    {
        /// <summary>
        /// Record set that HasStartAuswertung opens and leaves open only when it finds a row; the
        /// caller must then read it and close it.
        /// </summary>
        private static RecordSet mRS;

        /// <summary>
        /// Returns the result of whichever loader runs: the stored evaluation when
        /// HasStartAuswertung finds an ID above 0, otherwise the default one.
        /// </summary>
        public static bool ShowStartAuswertung(UCBanco7Chart mChart)
        {
            Global.WriteProtokoll("ShowStartAuswertung");
            Global.gModus = Global.eModus.modStart;
            int ID = HasStartAuswertung();
            if (ID > 0)
            {
                return LoadStartAuswertung(ID, mChart);
            }
            else
            {
                return LoadStandardStartAuswertung(mChart);
            }
        }

        /// <summary>
        /// Prepares the parameters for editing the start evaluation without drawing the chart.
        /// Returns true when a stored record was found and false when defaults were set instead;
        /// Global.bOK is set to true either way.
        /// </summary>
        public static Boolean ChangeStartAuswertung()
        {
            Global.gModus = Global.eModus.modChangeStart;
            int ID = HasStartAuswertung();
            if (ID > 0)
            {
                mRS.MoveFirst();
                if (!mRS.EOF)
                {
                    string sData = mRS.GetValue("Daten");
                    string sSQL = mRS.GetValue("SQL");
                    string sKey = mRS.GetValue("KEY");
                    // Splits the stored text into rows on '\r'. The first row is the caption row,
                    // and its fields are separated by '\0'.
                    string[] sRows = sData.Split('\r');
                    char[] delimiter;
                    string[] sCaptionRow;
                    delimiter = new char[] { '\0' };
                    sCaptionRow = sRows[0].Split(delimiter);
                    // The fifth caption field is parsed as the start date. Global.FillParameters
                    // then receives the whole data text.
                    Global.gAusw.dVon = Convert.ToDateTime(sCaptionRow[4]);
                    Global.FillParameters(sData);
                }
                mRS.Close();
                Global.bOK = true;
                return true;
            }
            else
            {
                // bShowChart is false, so only the default parameters and chart options are set
                // and no evaluation is computed or saved.
                LoadStandardStartAuswertung(Global.gChart, false);
                Global.bOK = true;
                return false;
            }
        }

        /// <summary>
        /// Returns the ID of the first type-2 row, or 0 when there is none. mRS stays open for the
        /// caller only in the found case.
        /// </summary>
        private static int HasStartAuswertung()
        {
            Global.WriteProtokoll("HasStartAuswertung Start");
            int ret = 0;
            // Type 2 marks the stored start evaluation; the query takes the first such row it
            // returns.
            mRS = new RecordSet("SELECT * FROM Daten WHERE Typ = " + 2, Global.gDB);
            mRS.MoveFirst();
            if (!mRS.EOF)
            {
                ret = mRS.GetLong("ID");
            }
            else
                mRS.Close();

            Global.WriteProtokoll("HasStartAuswertung End:" + ret.ToString());
            return ret;
        }

        /// <summary>
        /// Relies on mRS still being open from HasStartAuswertung. The fast incremental refresh is
        /// tried first, then a full recomputation of the stored parameters, and finally the default
        /// evaluation as the last fallback.
        /// </summary>
        private static Boolean LoadStartAuswertung(int ID, UCBanco7Chart mChart)
        {
            Global.WriteProtokoll("LoadStartAuswertung Start");
            try
            {
                mRS.MoveFirst();
                if (!mRS.EOF)
                {
                    string sData = mRS.GetValue("Daten");
                    string sSQL = mRS.GetValue("SQL");
                    string sKey = mRS.GetValue("KEY");
                    char[] delimiter = { '\r' };
                    string[] sRows = sData.Split(delimiter);
                    Global.FillParameters(sData);
                    mRS.Close();
                    // b stays true unless an all-accounts evaluation (KontoID below 0) was stored
                    // with a different number of accounts than gKonten now holds; in that case the
                    // incremental refresh is skipped.
                    bool b = true;
                    // Prüfen, ob alle Konten ausgewählt wurden
                    if (Global.gAusw.KontoCount < 1) return true;

                    if (Global.gAusw.KontoID < 0)
                    {
                        Int32 iAlleKonten = Global.gKonten.Items.Count;
                        if (iAlleKonten != Global.gAusw.KontoCount) b = false;
                    }

                    // Update, wenn alle Konten ausgewählt sind
                    if (sRows.Length > 1 && b)
                    {
                        // The refresh needs at least a caption row plus one more row. A false
                        // return falls through to the full recomputation below.
                        Boolean retUpdate = RenewStartAuswertung(sData, sSQL, sKey, Global.gAusw.dVon, "", ID);
                        if (retUpdate) return retUpdate;
                    }


                    // A fresh AuswData discards whatever state the refresh attempt left behind
                    // before the parameters are read again.
                    Global.gAusw = new AuswData();
                    Global.FillParameters(sData);
                    if ((Global.gAusw.Bereich == "alle"))
                    {
                        Global.gAusw.dVon = Global.GetDateFirstUmsatz();
                        Global.gAusw.dBis = DateTime.Now;
                    }
                    else
                    {
                        // An empty BisString makes the period come from the stored range name
                        // relative to the current month; otherwise the stored start is kept and
                        // the end moves to now.
                        if (Global.gAusw.BisString == "")
                        {
                            MibelixNetBereich mBereich = new MibelixNetBereich(Global.gAusw.AktMonth);
                            mBereich.GetBereich(Global.gAusw.Bereich, Global.gAusw.AktMonth);
                            Global.gAusw.dVon = mBereich.DatumVonAsDate;
                            Global.gAusw.dBis = mBereich.DatumBisAsDate;
                        }
                        else
                        {
                            Global.gAusw.dBis = DateTime.Now;
                        }
                    }

                    // wenn alle Konten abgeglichen sind, kann die Auswertung komplett gespeichert werden
                    if (LoadAuswertung(sData, sSQL, sKey, Global.gAusw.dVon, ""))
                    {
                        // The saved evaluation replaces the stored one, so the next start can be
                        // refreshed incrementally.
                        Global.SaveAuswertung();
                        return true;
                    }
                    else
                    {
                        return LoadStandardStartAuswertung(mChart);
                    }
                }
                else
                {
                    mRS.Close();
                    return LoadStandardStartAuswertung(mChart);
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user, and the method then returns false without
                // trying the default evaluation.
                System.Windows.Forms.MessageBox.Show("Ein Fehler ist aufgetreten: " 
                    + Environment.NewLine + ex.Message, "Lade Startauswertung");
            }

            return false;
        }

        /// <summary>
        /// Recomputes only the newest stored period up to the new end date and keeps the older
        /// stored columns. Per row, the output is the stored cells from column bis up to colMax,
        /// followed by the new cells. It returns false when the row labels no longer match or an
        /// exception occurs, which tells the caller to do a full recomputation. sName is not read.
        /// </summary>
        private static Boolean RenewStartAuswertung(string sData, string sSQL, string sKey, DateTime dVon, string sName, int ID)
        {
            Boolean retDoAuswertung = false;
            string pos = "";

            try
            {
                Global.gAusw.Notizen = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ShowKommentar);
                // steht "alle" im bereich füllen wir den Bereich
                Global.WriteProtokoll("RenewStartAuswertung Start");
                char[] delimiter = { '\r' };
                string[] sRows = sData.Split(delimiter);
                delimiter = new char[] { '\t' };
                string[] sSQLRows = sSQL.Split(delimiter);
                string[] sKeyRows = sKey.Split(delimiter);
                delimiter = new char[] { '\0' };
                // Rows were saved joined with "\r\n", so after splitting on '\r' every later row
                // starts with '\n'. Replacing it with a space turns an empty leading field into "
                // ".
                string[] storedDates = sRows[1].Replace('\n', ' ').Split(delimiter);
                int columnCount = storedDates.Count();
                string[] aColumns = new string[columnCount];
                string[] bColumns = new string[columnCount];
                bool bRet = true;
                int i = 0;
                int b = 0;
                int iStart = 0;

                // leere Felder nachfragen und löschen
                i = 0;
                // Collects the non-blank header entries and records in iStart the first such index
                // after 0. iStart is later used as the first data row to copy.
                for (; i < columnCount; i++)
                {
                    if (storedDates[i] != " ")
                    {
                        if (iStart < 1) iStart = i;
                        aColumns[b++] = storedDates[i];

                    }
                }

                i = 0;

                // The range "alle" restarts at the first transaction. Any other range is
                // recomputed from its name, but a stored end date later than the computed one is
                // kept.
                if ((Global.gAusw.Bereich == "alle"))
                {
                    Global.WriteProtokoll("RenewStartAuswertung Bereiche alle ");
                    Global.gAusw.dVon = Global.GetDateFirstUmsatz();
                    Global.gAusw.dBis = DateTime.Now;
                }
                else
                {
                    DateTime dMax = Global.gAusw.dBis;
                    MibelixNetBereich mBereich = new MibelixNetBereich(Global.gAusw.AktMonth);
                    mBereich.GetBereich(Global.gAusw.Bereich, Global.gAusw.AktMonth);
                    Global.gAusw.dVon = mBereich.DatumVonAsDate;
                    Global.gAusw.dBis = mBereich.DatumBisAsDate;
                    // wenn enddatum ist heute d.h. macht die Sache dynamisch
                    if (dMax > Global.gAusw.dBis) Global.gAusw.dBis = dMax;
                }
                int retIntervals = 0;
                // The interval count is only written to the log.
                retIntervals = Berechnung.GetIntervals(Global.gAusw.dVon, Global.gAusw.dBis, Global.gAusw.Darstellung);
                Global.WriteProtokoll("RenewStartAuswertung Bereiche " + retIntervals.ToString());
                Global.WriteProtokoll("RenewStartAuswertung aRows[0] " + sRows[0]);

                // Headerzeile neu aufbereiten
                DateTime rStart = Global.gAusw.dVon;
                DateTime rEnd = DateTime.Now;
                DateTime rVon = Global.gAusw.dVon;
                // Fills bColumns with the period labels from dVon onward. It stops when the array
                // is full, when GetNextInterval reports no further interval, or when the period
                // start passes dBis.
                while (bRet)
                {
                    if (i > bColumns.Count() - 1)
                    {
                        break;
                    }
                    bColumns[i++] = Global.Zeitabschnitt(rVon, Global.gAusw.Darstellung);
                    bRet = Berechnung.GetNextInterval(ref rStart, ref rEnd, ref rVon, Global.gAusw.dBis, Global.gAusw.Darstellung);
                    if (rVon > Global.gAusw.dBis) bRet = false;
                }

                bRet = true;

                // maximale Kolonne #1
                string sLetzterBereich = storedDates[storedDates.Count() - 2].Trim();
                // The header ends with a total or average column and a trailing empty field, so
                // the last real period sits second or third from the end. Example: [" ", "Jan",
                // "Feb", "Mar", "Summe", ""] gives "Mar".
                if (sLetzterBereich == "Durchschnitt" || sLetzterBereich == "Summe")
                    sLetzterBereich = storedDates[storedDates.Count() - 3].Trim();
                // colMax becomes the index of the first header entry equal to that label: 3 in the
                // example. If no entry matches, it ends at the last index.
                int colMax = -1;
                foreach (string wert in storedDates)
                {
                    colMax++;
                    if (wert == sLetzterBereich)
                    {
                        break;
                    }
                }
                rStart = Global.gAusw.dVon;
                rVon = Global.gAusw.dVon;
                Global.WriteProtokoll("RenewStartAuswertung Preloop: von " + Global.gAusw.dVon + " bis " + Global.gAusw.dBis);
                // Steps forward from dVon until the period label equals the last stored period. If
                // the intervals run out first, rVon stays at the last interval reached.
                while (bRet)
                {
                    if (sLetzterBereich == Global.Zeitabschnitt(rVon, Global.gAusw.Darstellung))
                    {
                        break;
                    }
                    bRet = Berechnung.GetNextInterval(ref rStart, ref rEnd, ref rVon, Global.gAusw.dBis, Global.gAusw.Darstellung);
                }
                Global.WriteProtokoll("RenewStartAuswertung letzte Bereich " + sLetzterBereich);

                // Recalculation now starts at the last stored period, so that period is
                // recomputed, not copied.
                Global.gAusw.dVon = rVon;
                Global.WriteProtokoll("RenewStartAuswertung DoAuswertung von " + Global.gAusw.dVon + " bis " + Global.gAusw.dBis);
                // ab letztem Datensatz neu berechnen
                if (Global.gAusw.dVon > Global.gAusw.dBis)
                    retDoAuswertung = true;
                else
                    retDoAuswertung = Berechnung.DoAuswertung();
                Global.WriteProtokoll("RenewStartAuswertung DoAuswertung End ");

                AuswDataTable aData = new AuswDataTable();
                AuswDataRow row = new AuswDataRow();
                AuswDataCell cell;
                int colCount = 0;
                string[] tmp = new string[columnCount];

                i = 1;
                // Each stored row label must match the first cell of the corresponding recomputed
                // row; one mismatch makes the merge unsafe, and false is returned.
                for (; i < sRows.Count() - 1; i++)
                {
                    tmp = sRows[i].Replace('\n', ' ').Split(delimiter);
                    if (Global.gAusw.cData.mRows.Count > i - 1)
                        if (tmp[0].Trim() != Global.gAusw.cData.mRows[i - 1].Data(0).Data) return false;
                }

                string sZelle = "";

                // bis is the first stored column to copy. With 6 header entries and colMax 3 it is
                // 6 - 3 - 2 = 1, so columns 1 and 2 are kept and column 3 is replaced by new data.
                int bis = storedDates.Count() - colMax - 2;
                if (bis <0) 
                    bis = 0;

                string[] aLast = sRows[iStart].Replace('\n', ' ').Split(delimiter);
                // A non-empty field right after bis in the first data row moves the copy start one
                // column to the left, never below 0.
                if (aLast[bis + 1].Trim() != "") bis--;
                if (bis < 0) bis = 0;

                double val = 0;
                string ts = "";
                Global.WriteProtokoll("RenewStartAuswertung Data kombinieren: " + iStart.ToString() + ": " + sRows.Count().ToString() + ": " + bis.ToString() + ": " + colMax.ToString());
                // Builds one merged row per stored data row, from iStart up to but not including
                // the last split element.
                for (int q = iStart; q < sRows.Count() - 1; q++)
                {
                    pos = "Start Copy for row: " + q.ToString();

                    row = new AuswDataRow();
                    string[] buffer = sRows[q].Replace('\n', ' ').Split(delimiter);
                    // The SQL and key rows line up with the data rows by index. delimiter is '\0'
                    // at this point, and missing rows give empty buffers.
                    string[] tsBuffer = q < sSQLRows.Count() ? sSQLRows[q].Replace('\n', ' ').Split(delimiter) : new string[columnCount];
                    string[] keyBuffer = q < sKeyRows.Count() ? sKeyRows[q].Replace('\n', ' ').Split(delimiter) : new string[columnCount];
                    colCount = 0;
                    // Die "getrennten Rechnungen" stehen am Anfang von q
                    for (int w = bis; w < colMax; w++)
                    {
                        if (buffer.Count() > bis)
                        {

                            // A cell text that parses as a double becomes a numeric cell. Any
                            // other text is kept as a text cell with value 0. The stored SQL text
                            // goes with either kind.
                            sZelle = buffer[w];
                            ts = w < tsBuffer.Count() ?  tsBuffer[w] : "";
                            if (Double.TryParse(sZelle, out val))
                               cell = new AuswDataCell(colCount++, "", val, true,false,ts,0);
                            else
                                cell = new AuswDataCell(colCount++, sZelle, 0, false,false, ts,0);
                        }
                        else
                            cell = new AuswDataCell(colCount++, "", 0, false, false, "", 0);
                        row.Add(cell);
                    }
                    pos = "Start Add new Data for row " + q.ToString();

                    // Appends the recomputed cells from column 1 to Columns - 2, leaving out the
                    // label column and the last column, and takes that row's key and row data.
                    // Rows the new result lacks get empty cells.
                    if (Global.gAusw.cData.mRows.Count >= q)
                    { 
                        // Die aktuellen Rechnungen stehen am Ende
                        for (int r = 1; r < Global.gAusw.cData.Columns - 1 ; r++)
                        {
                            cell = Global.gAusw.cData.Data(q - 1).Data(r);
                            row.Add(cell);
                        }
                        row.RowKey = Global.gAusw.cData.Data(q - 1).RowKey;
                        row.RowData = Global.gAusw.cData.Data(q - 1).RowData;
                    }
                    else
                    {
                        for (int r = 1; r < Global.gAusw.cData.Columns - 1; r++)
                        {
                            cell = new AuswDataCell(r, "", 0, false, false, "", 0);
                            row.Add(cell);
                        }
                    }

                    aData.Add(row);
                }
                
                Global.WriteProtokoll("RenewStartAuswertung Summe berechnen");
                // Horizontal totals are rebuilt only for these four variants, because the copied
                // cells replace any earlier sums.
                if (Global.gAusw.Variante == Global.eVariante.EinAus ||
                Global.gAusw.Variante == Global.eVariante.Kontostand ||
                Global.gAusw.Variante == Global.eVariante.Ein ||
                Global.gAusw.Variante == Global.eVariante.Aus) aData.SummeHorizontal();
                // The merged table replaces the recomputed one before the chart is drawn on
                // Global.gChart.
                Global.gAusw.cData = aData;
                Global.WriteProtokoll("RenewStartAuswertung Data kombinieren End");
                Chart.ZeigeChart(true, true, 1, 0, false, null, Global.gChart);
                Global.SetChartLookAndFeel();
                Global.WriteProtokoll("RenewStartAuswertung Data Chart zeigen");
                // jetzt Alles abspeichern
                int rowCount = Global.gAusw.cData.mRows.Count;
                int colLength = Global.gAusw.cData.Columns;
                int mcount = 1;
                string temp = "";
                string tempSQL = "";
                string tempKey = "";

                // Writes the merged table back into sRows starting at index 1, so the caption row
                // 0 stays unchanged. SQL and key rows are overwritten only where an entry already
                // exists at that index.
                for (int q = 0; q < rowCount; q++)
                {
                    // Metadaten neu erzeugen
                    tempKey = Global.gAusw.cData.mRows[q].RowKey + ";0;" + Global.gAusw.cData.mRows[q].RowData;
                    temp = "";
                    tempSQL = "";
                    colCount = 0;
                    for (int x = 0; x < colLength; x++)
                    {
                            // Every cell, the last one included, is followed by '\0', matching the
                            // '\0' split used when reading.
                            temp += Global.gAusw.cData.Data(q).Data(x).Data + '\0';
                            tempSQL += Global.gAusw.cData.mRows[q].Data(x).SQL + '\0';
                    }
                    sRows[mcount] = temp;
                    if (mcount < sSQLRows.Count()) sSQLRows[mcount] = tempSQL;
                    if (mcount < sKeyRows.Count()) sKeyRows[mcount] = tempKey;
                    mcount++;
                }
                // The record is reopened by ID because mRS was closed in LoadStartAuswertung.
                RecordSet rSaveNow = new RecordSet("SELECT * FROM Daten WHERE ID = " + ID, Global.gDB);
                rSaveNow.MoveFirst();
                if (!rSaveNow.EOF)
                {
                    string tmptxt = rSaveNow.GetValue("SQL");
                    // The separators here, "\r\n" for rows and tab for SQL and key, are the ones
                    // the split calls above expect.
                    rSaveNow.SetValue("Daten", string.Join("\r\n", sRows));
                    rSaveNow.SetValue("SQL", string.Join("\t", sSQLRows));
                    rSaveNow.SetValue("Key", string.Join("\t", sKeyRows));
                    rSaveNow.Update();
                }
                rSaveNow.Close();
                Global.WriteProtokoll("RenewStartAuswertung aktuelle Daten gespeichert");
            }
            catch (Exception ex)
            {
                // pos shows which row copy was running when the exception occurred; the dates show
                // the range used.
                Global.WriteProtokoll("RenewStartAuswertung Catch: Pos = " + pos);
                Global.WriteProtokoll("RenewStartAuswertung Catch: Dates = " + Global.gAusw.dVon + " bis " + Global.gAusw.dBis);
                Global.WriteProtokoll("RenewStartAuswertung Catch: " + ex.Message);
                
                return false;
            }
            Global.WriteProtokoll("RenewStartAuswertung End");
            return retDoAuswertung;
        }

        /// <summary>
        /// Computes the current gAusw parameters over the whole period. It returns false when the
        /// transaction record set cannot be opened or DoAuswertung fails; the chart is drawn only
        /// after success.
        /// </summary>
        private static Boolean LoadAuswertung(string sData, string sSQL, string sKey, DateTime dVon, string sName)
        {
            Boolean retDoAuswertung = false;
            Global.gAusw.Notizen = MibelixOption.GetFlag(MibelixOption.mibelixFlags.ShowKommentar);
            if (Global.OpenUmsatzRecordset(Global.gAusw.KontoID, Global.gAusw.dVon, Global.gAusw.dBis, false))
            {
                Global.WriteProtokoll("LoadAuswertung Start");
                retDoAuswertung = Berechnung.DoAuswertung();
                Global.WriteProtokoll("LoadAuswertung End");
                if (retDoAuswertung)
                {
                    Global.WriteProtokoll("ZeigeChart Start");
                    Chart.ZeigeChart(true, true, 1, 0, false, null, Global.gChart);
                    Global.WriteProtokoll("ZeigeChart End");
                    Global.SetChartLookAndFeel();
                }
            }
            return retDoAuswertung;
        }

        /// <summary>
        /// Sets up a balance evaluation over the last AuswLetzten months for all accounts. Without
        /// right 23 it returns false at once, and the caller's result is then false.
        /// </summary>
        private static Boolean LoadStandardStartAuswertung(UCBanco7Chart mChart, bool bShowChart = true)
        {
            try
            {
                if (!MibelixOption.HasRight(MibelixOption.mibelixRights.Right23, -1)) return false;
                Global.WriteProtokoll("LoadStandardStartAuswertung Start");
                // A setting that is not a valid Int16 throws here; the catch then shows a message
                // and returns false.
                int iAnzahl = Convert.ToInt16(MibelixOption.GetSetting(MibelixOption.mibelixSettings.AuswLetzten));
                DateTime dNow = DateTime.Today;
                Global.gAusw.Variante = Global.eVariante.Kontostand;
                // Goes to the first of the current month, then back iAnzahl - 1 months. With
                // iAnzahl 12 on the 17th, AddDays(-16) reaches the 1st and AddMonths(-11) covers
                // twelve calendar months including the current one.
                Global.gAusw.dVon = dNow.AddDays(-dNow.Day + 1).AddMonths(-(iAnzahl - 1));
                Global.gAusw.dBis = dNow;
                Global.gAusw.Bereich = "letzte 12 Monate";
                // KontoID -1 is the all-accounts case that LoadStartAuswertung later checks
                // against the gKonten count.
                Global.gAusw.KontoID = -1;
                Global.gAusw.Darstellung = 1;
                Global.gAusw.AktMonth = true;
                Global.gAusw.Name = "Start Auswertung";
                Global.FillKonten();
                Global.gAusw.Waehrung = "EUR";
                // The default result is saved only when it is computed and succeeds, so it becomes
                // the stored start evaluation for the next run.
                if (bShowChart)
                {
                    Global.WriteProtokoll("DoAuswertung Start");
                    if (Berechnung.DoAuswertung())
                    {
                        Global.WriteProtokoll("DoAuswertung End");
                        Chart.ZeigeChart(true, true, 1, 0, false, null, mChart);
                        Global.SaveAuswertung();
                    }
                }
                // The look and feel, and the chart options below, are applied whether or not the
                // evaluation was drawn.
                Global.SetChartLookAndFeel();

                // Hinzufügen des zusätzlichen Feldern im ChartObject
                Global.gAusw.NurSumme = true;
                // These options are set after ZeigeChart, so they act on the chart object after
                // drawing.
                mChart.BlackAndWhite = false;
                mChart.ShowLegend = false;
                mChart.ShowLabels = false;
                mChart.ShowPercent = false;
                mChart.ChartTypeAsInt = 0;
                Global.WriteProtokoll("LoadStandardStartAuswertung End");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Ein Fehler ist aufgetreten: " + Environment.NewLine + ex.Message, "Lade Standard Startauswertung");
                return false;
            }

            return true;
        }
    }
}
