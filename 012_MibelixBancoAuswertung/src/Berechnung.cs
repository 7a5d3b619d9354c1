/*
 * Builds the result table for the evaluation described by Global.gAusw. DoAuswertung picks one
 * calculation from Variante and the EinzelKto flag, and each calculation fills an AuswDataTable
 * with a header row of period labels followed by rows of amounts. GetIntervals counts the periods
 * and GetNextInterval steps von and bis forward one period per call. Bookings and their additions
 * are read through the shared recordsets Global.rsUms and Global.rsZus, which the calculations
 * reopen and DoAuswertung closes at the end. The static fields prg and mKat carry the progress
 * window and the category list into the helper methods, and each calculation finishes by calling
 * the table's summing or averaging methods.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Input;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;
using Mibelix.Banco.Charts;

namespace Mibelix.Banco.Auswertung
{
    /// <summary>
    /// Die einzelnen Berechnungen der verschiedenen Auswertungsmöglichkeiten.
    /// </summary>
    public static class Berechnung
    {
        /// <summary>
        /// Progress window of the running evaluation. DoAuswertung creates it and SetProgress
        /// writes to it; SetProgress does nothing while it is null.
        /// </summary>
        static MibelixProgress prg;
        /// <summary>
        /// Category list read by SetKatValues, SetOutlineLevel and AddUmsatzRow. The calculations
        /// that call those helpers assign it first, so it has to be set before any of them run.
        /// </summary>
        private static MibelixKategorien mKat;

        /// <summary>
        /// Je nach angegebenen Parametern aus Global.gAusw
        /// wird das Ergebnis in einer AuswDataTable aufgebaut. 
        /// </summary>
        /// <returns>Bool: Gibt false zurück wenn Fehler auftreten bzw. keine Buchungen vorhanden sind</returns>
        public static bool DoAuswertung()
        {
            // Starts false, so a Variante without a case, or an exception thrown inside a
            // calculation, ends with false.
            bool bResult = false;

            try
            {
                // The window is shown before the first query runs. The calculations report into it
                // through the static prg field.
                prg = new MibelixProgress("Auswertung", "Ergebnis berechnen");
                prg.MinWidth = 400;
                prg.Show();
                // The wait cursor is reset both on the normal path and in the catch block.
                Mouse.OverrideCursor = Cursors.Wait;

                AuswDataTable clsData = new AuswDataTable();
                // The new table is attached to gAusw before the calculation runs. cData therefore
                // refers to this table even when the calculation returns false or throws.
                Global.gAusw.cData = clsData;

                // For the three income and expense variants, EinzelKto selects the per-account
                // version, which writes one row per account. The other variants have a single
                // version each. Every calculation receives Darstellung as the interval code and
                // dVon and dBis as the range.
                switch (Global.gAusw.Variante)
                {
                    case Global.eVariante.Ein:
                        if (Global.gAusw.EinzelKto)
                            bResult = DoAuswertungEinKonten(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        else
                            bResult = DoAuswertungEin(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    case Global.eVariante.Aus:
                        if (Global.gAusw.EinzelKto)
                            bResult = DoAuswertungAusKonten(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        else
                            bResult = DoAuswertungAus(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    case Global.eVariante.EinAus:
                        if (Global.gAusw.EinzelKto)
                            bResult = DoAuswertungEinAusKonten(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        else
                            bResult = DoAuswertungEinAus(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    case Global.eVariante.Kontostand:
                        bResult = DoAuswertungKontostand(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    case Global.eVariante.KategorieVergleich:
                        bResult = DoAuswertungKatVergleich(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    case Global.eVariante.KategorieUmsätze:
                        bResult = DoAuswertungKatUmsaetze(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    case Global.eVariante.EmpfängerVergleich:
                        bResult = DoAuswertungEmpfVergleich(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    case Global.eVariante.EmpfängerUmsätze:
                        bResult = DoAuswertungEmpfUmsaetze(Global.gAusw, clsData, Global.gAusw.Darstellung, Global.gAusw.dVon, Global.gAusw.dBis);
                        break;
                    // An unknown Variante leaves the table empty and bResult false.
                    default:
                        break;
                }
                prg.Close();
                if (bResult)
                {
                    Global.gAusw.cData = clsData;
                }

                // Both shared recordsets are closed here so they are not left open between
                // evaluations. A State() above zero is treated as open.
                if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                if (Global.rsZus != null && Global.rsZus.State() > 0) Global.rsZus.Close();

                Mouse.OverrideCursor = null;

                return bResult;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                // The message box appears only when Global.gDB is null. Otherwise the exception
                // ends quietly with the current bResult.
                if (Global.gDB == null)
                {
                    System.Windows.Forms.MessageBox.Show("Ein Fehler ist aufgetreten:" + Environment.NewLine + ex.Message, "Auswertung: " + Global.gAusw.Variante.ToString());
                }

                return bResult;
            }
        }

        /// <summary>
        /// Wertet alle Buchungen mit einen Betrag > 0 aus.
        /// Beginnt beim angegebenen Startdatum und rechnet die Anzahl an Intervalls hoch.
        /// Berechnet für jede angegebene Spalte den entsprechenden Zeitabschnitt.
        /// Berücksichtigt dabei nur Buchungskonten und Kategorien, die selektiert sind.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungEin(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            // von and bis hold the current period and lastBis the start of the next one.
            // GetNextInterval overwrites all three, so these starting values only seed its first
            // call.
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            // Intervalls is used here only as the divisor for the progress percentage.
            // GetIntervals never returns zero, so the division is defined.
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            string sSQL = "";
            double Ein = 0.0;
            double Aus = 0.0;
            int iRow = 0;

            Global.gAusw.Titel = "Gesamt Einnahmen";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowEin = new AuswDataRow();

            // The first header cell is the label column. Each loop pass adds one period label
            // whose index matches the data cell added in the same pass, because iRow is advanced
            // only on the data cell.
            dRow.Add(new AuswDataCell(iRow, "Ein", 0, false, ""));
            dRowEin.Add(new AuswDataCell(iRow++, "Einnahmen", 0, false, true));

            // A single query covers the whole range. Each period is then cut out with a recordset
            // filter on AuswDatum instead of a new query, unlike the Aus variant.
            sSQL = SQL.MakeSelectString(Global.gAusw.KontoID, vonStart, bisEnde);
            if (!Global.gAusw.Umbuchung)
                sSQL = SQL.MakeSelectString_Umbuchung(sSQL);
            if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
            Global.rsUms = new RecordSet(sSQL, Global.gDB);

            // The first period is set up before the loop and its return value is ignored. The loop
            // body therefore runs at least once, even when vonStart lies after bisEnde.
            GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            while (bContinue)
            {
                // iRow is already 1 on the first pass, so with four periods the window shows 25,
                // 50, 75 and 100 percent.
                SetProgress((iRow * 100 / Intervalls), "Ergebnis berechnen");

                dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                // The filter narrows rsUms to the current period. BerechneSumme starts with
                // MoveFirst and walks only the filtered rows.
                Global.rsUms.Filter("AuswDatum >= " + MibelixProcs.ConvDate2HBCI(von) + " AND AuswDatum <= " + MibelixProcs.ConvDate2HBCI(bis));

                // BerechneSumme resets Ein and Aus before adding, so each period starts from zero.
                BerechneSumme(ref Ein, ref Aus);

                AuswDataCell aDataCell = new AuswDataCell(iRow++, "", Ein, true, false, "");
                // The cell keeps a query limited to its own period, plus a sign filter. The query
                // gets the same Umbuchung treatment as the whole-range query above.
                aDataCell.SQL = SQL.MakeSelectString(Global.gAusw.KontoID, von, bis);
                if (!Global.gAusw.Umbuchung)
                    aDataCell.SQL = SQL.MakeSelectString_Umbuchung(aDataCell.SQL);
                aDataCell.Filter = "BetragWert >= 0";
                dRowEin.Add(aDataCell);

                // GetNextInterval returns false once the next period would start after bisEnde.
                // That ends the loop after the last period reaching into the range.
                bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            }

            // The header row goes in first and the income row second. SummeHorizontal runs only
            // after both are in the table.
            clsD.Add(dRow);
            clsD.Add(dRowEin);
            clsD.SummeHorizontal();

            return true;
        }

        /// <summary>
        /// Wertet alle Buchungen mit einen Betrag > 0 aus.
        /// Beginnt beim angegebenen Startdatum und rechnet die Anzahl an Intervalls hoch.
        /// Berechnet für jede angegebene Spalte den entsprechenden Zeitabschnitt.
        /// Berücksichtigt dabei nur Buchungskonten und Kategorien, die selektiert sind.
        /// Berechnet die Werte der einzelnen Konten in einzelenen Datenreihen und das entsprechende Gesamtergebnis.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungEinKonten(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            int KontoID = 0;
            int iKonten = 0;
            int r = 0;
            string sSQL = "";
            double Ein = 0.0;
            double Aus = 0.0;
            int iRow = 0;
            int TotalIntervalls = 0;
            int iGesamt = 0;

            // One selected account (KontoID above zero) gives a single row; otherwise there is one
            // row per entry of Konten. With zero accounts the outer loop never runs and only the
            // header row remains.
            if (Global.gAusw.KontoID > 0)
                iKonten = 1;
            else
                iKonten = Global.gAusw.Konten.Count;

            Global.gAusw.Titel = "Gesamt Einnahmen";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowZeit = new AuswDataRow();

            dRow.Add(new AuswDataCell(iRow, "Ein", 0, false, true, ""));

            // Progress counts account-period steps. Three accounts over four months give 12 steps,
            // so after six steps the window shows 50 percent. No division happens with zero
            // accounts, because the loop body does not run.
            TotalIntervalls = iKonten * Intervalls;
            while (r < iKonten)
            {
                SetProgress(((iGesamt * 100) / (TotalIntervalls)), "Ergebnis berechnen");

                // The period state is reset for each account, so every account row starts at
                // vonStart and gets the same columns.
                dRowZeit = new AuswDataRow();
                von = vonStart;
                lastBis = vonStart;
                bis = System.DateTime.Now;

                GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
                iRow = 0;

                // The account ID is stored on the name cell, on the row's RowData and on every
                // amount cell of this row.
                KontoID = Global.gAusw.KontoGet(r).KontoID;
                dRowZeit.Add(new AuswDataCell(iRow++, Global.gAusw.KontoGet(r).Kontoname, 0, false, true, "", KontoID));
                dRowZeit.RowData = KontoID;

                bContinue = true;
                while (bContinue)
                {
                    SetProgress(((iGesamt++ * 100) / (TotalIntervalls)), "Ergebnis berechnen");

                    // Period labels go into the header only during the first account. All accounts
                    // share the same periods, so repeating them would only add duplicate columns.
                    if (r < 1)
                        dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, false));

                    // Each account and period gets its own query. The sum and the query stored on
                    // the cell are therefore built from the same query string.
                    sSQL = SQL.MakeSelectString(KontoID, von, bis);
                    if (!Global.gAusw.Umbuchung)
                        sSQL = SQL.MakeSelectString_Umbuchung(sSQL);
                    if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                    Global.rsUms = new RecordSet(sSQL, Global.gDB);

                    BerechneSumme(ref Ein, ref Aus);

                    // Only Ein is used for this row; the Aus from the same pass is not stored.
                    AuswDataCell aDataCell = new AuswDataCell(iRow++, "", Ein, true, false, sSQL, KontoID);
                    aDataCell.Filter = "BetragWert >= 0";
                    aDataCell.RowData = KontoID;
                    dRowZeit.Add(aDataCell);

                    bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
                }

                r++;
                clsD.Add(dRowZeit);
            }

            // The header is inserted at index 0 only after all account rows exist, because it is
            // filled during the first account's pass. The summing calls then see the header, the
            // account rows and the empty row in that order.
            clsD.Insert(0, dRow);

            clsD.SummeHorizontal();
            clsD.AddEmptyRow();
            clsD.SummeVertical(-1, false, 1, true, true, 0);
            
            return true;
        }

        /// <summary>
        /// Wertet alle Buchungen mit einen Betrag < 0 aus.
        /// Beginnt beim angegebenen Startdatum und rechnet die Anzahl an Intervalls hoch.
        /// Berechnet für jede angegebene Spalte den entsprechenden Zeitabschnitt.
        /// Berücksichtigt dabei nur Buchungskonten und Kategorien, die selektiert sind.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungAus(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            string sSQL = "";
            double Ein = 0.0;
            double Aus = 0.0;
            int iRow = 0;

            Global.gAusw.Titel = "Gesamt Ausgaben";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowAus = new AuswDataRow();

            dRow.Add(new AuswDataCell(iRow, "Aus", 0, false, ""));
            dRowAus.Add(new AuswDataCell(iRow++, "Ausgaben", 0, false, true));

            // The first period is prepared before the loop, so the loop body runs at least once.
            GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            while (bContinue)
            {
                // iRow is 1 on the first pass, so four periods show 25, 50, 75 and 100 percent.
                SetProgress(((iRow * 100) / Intervalls), "Ergebnis berechnen");

                dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                // Each period is queried on its own here, rather than filtered out of one
                // whole-range query as in DoAuswertungEin. The query string is kept on the cell.
                sSQL = SQL.MakeSelectString(Global.gAusw.KontoID, von, bis);
                if (!Global.gAusw.Umbuchung)
                    sSQL = SQL.MakeSelectString_Umbuchung(sSQL);
                if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                Global.rsUms = new RecordSet(sSQL, Global.gDB);

                BerechneSumme(ref Ein, ref Aus);

                // Aus is the negative sum of the period, since BerechneSumme adds negative amounts
                // to Aus. The cell filter BetragWert < 0 matches that sign.
                AuswDataCell aDataCell = new AuswDataCell(iRow++, "", Aus, true, false, "");
                aDataCell.SQL = sSQL;
                aDataCell.Filter = "BetragWert < 0";
                dRowAus.Add(aDataCell);
                
                bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            }
                       
            // The header goes in before the expense row, and SummeHorizontal runs after both.
            clsD.Add(dRow);
            clsD.Add(dRowAus);
            clsD.SummeHorizontal();
            return true;
        }
        
        /// <summary>
        /// Wertet alle Buchungen mit einen Betrag < 0 aus.
        /// Beginnt beim angegebenen Startdatum und rechnet die Anzahl an Intervalls hoch.
        /// Berechnet für jede angegebene Spalte den entsprechenden Zeitabschnitt.
        /// Berücksichtigt dabei nur Buchungskonten und Kategorien, die selektiert sind.
        /// Berechnet die Werte der einzelnen Konten in einzelenen Datenreihen und das entsprechende Gesamtergebnis.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungAusKonten(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            int KontoID = 0;
            int iKonten = 0;
            int r = 0;
            string sSQL = "";
            double Ein = 0.0;
            double Aus = 0.0;
            int iRow = 0;
            int TotalIntervalls = 0;
            int iGesamt = 0;

            // One selected account gives one row; otherwise there is one row per entry of Konten.
            // With none, only the header row is produced.
            if (Global.gAusw.KontoID > 0)
                iKonten = 1;
            else
                iKonten = Global.gAusw.Konten.Count;

            Global.gAusw.Titel = "Gesamt Ausgaben";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowZeit = new AuswDataRow();

            dRow.Add(new AuswDataCell(iRow, "Aus", 0, false, ""));

            // Progress is measured in account-period steps. The loop body only runs when there is
            // at least one account, so the zero product is never a divisor.
            TotalIntervalls = iKonten * Intervalls;
            while (r < iKonten)
            {
                SetProgress(((iGesamt * 100) / (TotalIntervalls)), "Ergebnis berechnen");

                // von, lastBis and bis are reset so every account starts again at vonStart with
                // identical columns.
                dRowZeit = new AuswDataRow();
                von = vonStart;
                lastBis = vonStart;
                bis = System.DateTime.Now;

                GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
                iRow = 0;

                KontoID = Global.gAusw.KontoGet(r).KontoID;
                dRowZeit.Add(new AuswDataCell(iRow++, Global.gAusw.KontoGet(r).Kontoname, 0, false, true, "", KontoID));
                dRowZeit.RowData = KontoID;

                bContinue = true;
                while (bContinue)
                {
                    SetProgress(((iGesamt++ * 100) / (TotalIntervalls)), "Ergebnis berechnen");

                    // The header gets its period labels only from the first account's pass.
                    if (r < 1)
                        dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                    sSQL = SQL.MakeSelectString(KontoID, von, bis);
                    if (!Global.gAusw.Umbuchung)
                        sSQL = SQL.MakeSelectString_Umbuchung(sSQL);
                    if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                    Global.rsUms = new RecordSet(sSQL, Global.gDB);

                    BerechneSumme(ref Ein, ref Aus);

                    // The cell carries the account ID, its own period query and the
                    // negative-amount filter, which together match the sum stored in it.
                    AuswDataCell aDataCell = new AuswDataCell(iRow++, "", Aus, true, false, "", KontoID);
                    aDataCell.SQL = sSQL;
                    aDataCell.Filter = "BetragWert < 0";
                    dRowZeit.Add(aDataCell);
    
                    bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
                }

                r++;
                clsD.Add(dRowZeit);
            }

            // The header goes in at the top only after all account rows have been built, and the
            // summing calls follow it.
            clsD.Insert(0, dRow);

            clsD.SummeHorizontal();
            clsD.AddEmptyRow();
            clsD.SummeVertical(-1, false, 1, true, true, 0);
            return true;
        }

        /// <summary>
        /// Wertet alle Buchungen aus.
        /// Beginnt beim angegebenen Startdatum und rechnet die Anzahl an Intervalls hoch.
        /// Berechnet für jede angegebene Spalte den entsprechenden Zeitabschnitt.
        /// Berücksichtigt dabei nur Buchungskonten und Kategorien, die selektiert sind.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungEinAus(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            string sSQL = "";
            double Ein = 0.0;
            double Aus = 0.0;
            int iRow = 0;

            Global.gAusw.Titel = "Gesamt-Einnahmen / Ausgaben";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowEin = new AuswDataRow();
            AuswDataRow dRowAus = new AuswDataRow();

            // There is one header row and two data rows. The income and expense cells of a period
            // share the column index iRow, which is advanced only after the expense cell.
            dRow.Add(new AuswDataCell(iRow, "Ein - Aus", 0, false, ""));
            dRowEin.Add(new AuswDataCell(iRow, "Einnahmen", 0, false, true));
            dRowAus.Add(new AuswDataCell(iRow++, "Ausgaben", 0, false, true));

            // The first period is prepared here, and the loop then runs at least once.
            GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            while (bContinue)
            {
                SetProgress(((iRow * 100) / Intervalls), "Ergebnis berechnen");

                dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                sSQL = SQL.MakeSelectString(Global.gAusw.KontoID, von, bis);
                if (!Global.gAusw.Umbuchung)
                    sSQL = SQL.MakeSelectString_Umbuchung(sSQL);
                if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                Global.rsUms = new RecordSet(sSQL, Global.gDB);

                // One BerechneSumme pass yields both sums of the period, so a single query serves
                // both cells. Only their sign filters differ.
                BerechneSumme(ref Ein, ref Aus);

                AuswDataCell ad1 = new AuswDataCell(iRow, "", Ein, true, false, sSQL);
                ad1.Filter = "BetragWert >= 0";
                dRowEin.Add(ad1);

                ad1 = new AuswDataCell(iRow++, "", Aus, true, false, sSQL);
                ad1.Filter = "BetragWert < 0";
                dRowAus.Add(ad1);

                bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            }

            clsD.Add(dRow);
            clsD.Add(dRowEin);
            clsD.Add(dRowAus);
            // SummeHorizontal runs before SummeVertical, and both run after all three rows are in
            // the table.
            clsD.SummeHorizontal();
            clsD.SummeVertical(-1, false, 1, true, true, 0);
            return true;
        }
        
        /// <summary>
        /// Wertet alle Buchungen aus.
        /// Beginnt beim angegebenen Startdatum und rechnet die Anzahl an Intervalls hoch.
        /// Berechnet für jede angegebene Spalte den entsprechenden Zeitabschnitt.
        /// Berücksichtigt dabei nur Buchungskonten und Kategorien, die selektiert sind.
        /// Berechnet die Werte der einzelnen Konten in einzelenen Datenreihen und das entsprechende Gesamtergebnis.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungEinAusKonten(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            int KontoID = 0;
            int iKonten = 0;
            int r = 0;
            string sSQL = "";
            double Ein = 0.0;
            double Aus = 0.0;
            int iRow = 0;

            // A single selected account yields one pair of rows; otherwise each entry of Konten
            // gets a pair.
            if (Global.gAusw.KontoID > 0)
                iKonten = 1;
            else
                iKonten = Global.gAusw.Konten.Count;

            Global.gAusw.Titel = "Gesamt-Einnahmen / Ausgaben";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowEin = new AuswDataRow();
            AuswDataRow dRowAus = new AuswDataRow();

            dRow.Add(new AuswDataCell(iRow, "Ein - Aus", 0, false, ""));
            
            while (r < iKonten)
            {
                // Progress moves per account here, not per period. Four accounts show 0, 25, 50
                // and 75 percent.
                SetProgress(((r * 100) / iKonten), "Ergebnis berechnen");

                dRowEin = new AuswDataRow();
                dRowAus = new AuswDataRow();

                von = vonStart;
                lastBis = vonStart;
                bis = System.DateTime.Now;
                // The periods restart at vonStart for each account, so every pair of rows has the
                // same columns.
                GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
                iRow = 0;

                KontoID = Global.gAusw.KontoGet(r).KontoID;
                // Each account gets an income row and an expense row. Both are labelled with a
                // prefix before the account name and tagged with the account ID.
                dRowEin.Add(new AuswDataCell(iRow, "Einnahmen:" + Global.gAusw.KontoGet(r).Kontoname, 0, false, true, "", KontoID));
                dRowAus.Add(new AuswDataCell(iRow++, "Ausgaben:" + Global.gAusw.KontoGet(r).Kontoname, 0, false, true, "", KontoID));
                dRowEin.RowData = KontoID;
                dRowAus.RowData = KontoID;

                bContinue = true;
                while (bContinue)
                {
                    // The header takes its period labels only from the first account.
                    if (r < 1)
                        dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                    sSQL = SQL.MakeSelectString(KontoID, von, bis);
                    if (!Global.gAusw.Umbuchung)
                        sSQL = SQL.MakeSelectString_Umbuchung(sSQL);
                    if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                    Global.rsUms = new RecordSet(sSQL, Global.gDB);

                    // A single pass over the period's bookings fills both the income cell and the
                    // expense cell.
                    BerechneSumme(ref Ein, ref Aus);

                    AuswDataCell dataCell = new AuswDataCell(iRow, "", Ein, true, false, sSQL, KontoID);
                    dataCell.Filter = "BetragWert >= 0";
                    dRowEin.Add(dataCell);

                    dataCell = new AuswDataCell(iRow++, "", Aus, true, false, sSQL, KontoID);
                    dataCell.Filter = "BetragWert < 0";
                    dRowAus.Add(dataCell);


                    bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
                }

                r++;
                clsD.Add(dRowEin);
                clsD.Add(dRowAus);
                // Right after the two rows are appended, clsD.Count - 2 is the index of this
                // account's income row. The SummeVertical call therefore starts at this pair and
                // is tagged with ROWKEY_ZWISCH_SALDO. The header is not inserted yet, so these
                // indices do not count it.
                clsD.SummeVertical(-1, false, clsD.Count - 2, true, false, Global.ROWKEY_ZWISCH_SALDO);
                clsD.AddEmptyRow();
            }

            // The header is inserted only after all per-account subtotals were placed by index.
            clsD.Insert(0, dRow);

            clsD.SummeHorizontal();
            // The final horizontal and vertical sums run over the complete table, including the
            // header.
            clsD.SummeVertical(-1, true, 1, false, true, 0);

            return true;
        }
        
        /// <summary>
        /// Gibt den Kontostand an bestimmten Zeitpunkt her.
        /// Berücksichtigt dabei nur Buchungskonten, die selektiert sind.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungKontostand(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            // Stays false unless the try block completes; any exception inside returns false
            // directly.
            bool bResult = false;

            try
            {
                DateTime von = vonStart;
                DateTime bis = System.DateTime.Now;
                DateTime vStart = vonStart;
                DateTime bStart = System.DateTime.Now;
                int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
                bool bContinue = true;
                int KontoID = 0;
                int iKonten = 0;
                int iFortschritt = 0;
                int iGesamt = 0;
                int TotalIntervalls = 0;
                int iSpalte = 0;
                double Saldo = 0;
                double AOKurs = 0;
                string sVWZ = "";
                string sSQL = "";
                double SaldoNach = 0;
                // bSaldoNull and bFirstInterval are declared outside the account loop, so they
                // keep their values from one account to the next.
                bool bSaldoNull = false;
                // Becomes true once an account has bookings in the range or a non-zero fallback
                // balance. It is the return value, so an evaluation in which no account has either
                // reports false.
                bool bFirstInterval = false;

                if (Global.gAusw.KontoID > 0)
                    iKonten = 1;
                else
                    iKonten = Global.gAusw.Konten.Count;

                Global.gAusw.Titel = "Entwicklung des Kontostands";

                AuswDataRow dRow = new AuswDataRow();
                AuswDataRow dRowZeit = new AuswDataRow();

                dRow.Add(new AuswDataCell(iSpalte, "", 0, false, ""));

                // Progress counts one step per account and one per period, using a shared counter.
                TotalIntervalls = iKonten * Intervalls;

                // opdated dass die Umsatzinfo einmalig initialisiert wird
                Global.OpenUmsatzRecordset(KontoID, vonStart, bisEnde, false);

                // From here on, the recordset opened above is only narrowed with Filter. Each
                // account first gets a filter over the whole range so that its opening balance can
                // be found.
                while (iGesamt < iKonten)
                {
                    SetProgress(((iFortschritt++ * 100) / TotalIntervalls), "Ergebnis berechnen");

                    dRowZeit = new AuswDataRow();
                    von = vonStart;
                    vStart = vonStart;
                    bis = System.DateTime.Now;
                    SaldoNach = 0;
                    // The first period is set up for each account. vStart plays the role that
                    // lastBis has in the other variants.
                    GetNextInterval(ref von, ref bis, ref vStart, bisEnde, iInterval);
                    iSpalte = 0;

                    KontoID = Global.gAusw.KontoGet(iGesamt).KontoID;
                    dRowZeit.Add(new AuswDataCell(iSpalte++, Global.gAusw.KontoGet(iGesamt).Kontoname, 0, false, true, "", KontoID));
                    dRowZeit.RowData = KontoID;

                    // The filter over the whole range decides below whether the account has any
                    // bookings there at all.
                    Global.rsUms.Filter("KontoID = " + KontoID + " AND Buchungsdatum >= " + MibelixProcs.ConvDate2HBCI(vonStart) + " AND Buchungsdatum <= " + MibelixProcs.ConvDate2HBCI(bisEnde));
                    AOKurs = GetUmrechnungKurs(KontoID);
                    // A rate of 0 would wipe out every balance, so it is replaced by 1.
                    if (AOKurs == 0) AOKurs = 1;

                    if (Global.rsUms.RecordCount > 0)
                    {
                        Global.rsUms.MoveFirst();
                        // When the first booking in range has no SaldoVor, the opening balance
                        // comes from the booking just before it. The filter is widened to the
                        // whole account, the cursor is placed on that booking by its ID and moved
                        // back one record, and that record's SaldoNach is used, or 0 if it is
                        // empty.
                        if (Global.rsUms.GetValue("SaldoVor") == "")
                        {
                            sVWZ = Global.rsUms.GetValue("ID");
                            Global.rsUms.Filter("KontoID = " + KontoID);
                            Global.rsUms.MoveFirst();
                            Global.rsUms.Find("ID", sVWZ);
                            Global.rsUms.MovePrevious();
                            if (Global.rsUms.GetValue("SaldoNach") == "") Saldo = 0;
                            else Saldo = MibelixProcs.BetragWert(Global.rsUms.GetValue("SaldoNach")) * AOKurs;
                        }
                        else
                        {
                            // With SaldoVor present, an account for which GetFirstDateForKonto
                            // returns a date after vonStart opens at 0. Otherwise the first
                            // booking's SaldoVor is the opening balance.
                            bStart = Global.GetFirstDateForKonto(KontoID);
                            if (bStart > vonStart)
                                Saldo = 0;
                            else
                                Saldo = MibelixProcs.BetragWert(Global.rsUms.GetValue("SaldoVor")) * AOKurs;
                        }

                        bContinue = true;

                        iSpalte = 0;

                        while (bContinue)
                        {
                            SetProgress(((iFortschritt++ * 100) / TotalIntervalls), "Ergebnis berechnen");

                            if (iGesamt < 1)
                                dRow.Add(new AuswDataCell(iSpalte++, Global.Zeitabschnitt(von, iInterval), 0, false, true));


                            // This method filters on Buchungsdatum, while DoAuswertungEin filters
                            // on AuswDatum.
                            Global.rsUms.Filter("KontoID = " + KontoID + " AND Buchungsdatum >= " + MibelixProcs.ConvDate2HBCI(von) + " AND Buchungsdatum <= " + MibelixProcs.ConvDate2HBCI(bis));

                            // MoveLast lands on the period's last booking, whose SaldoNach is the
                            // balance at the period's end. An empty period keeps the previous
                            // SaldoNach. The opening Saldo is carried in only while SaldoNach is
                            // still 0 and no booking has reported a zero balance. Example: opening
                            // 500; no bookings in period one gives 500, a last booking of 620 in
                            // period two gives 620, and no bookings in period three keeps 620.
                            Global.rsUms.MoveLast();
                            if (Global.rsUms.EOF)
                            {
                                if (Saldo != 0 && SaldoNach == 0.0 && !bSaldoNull) SaldoNach = Saldo;
                            }
                            else
                            {
                                SaldoNach = MibelixProcs.BetragWert(Global.rsUms.GetValue("SaldoNach")) * AOKurs;
                                // A real zero balance sets bSaldoNull, so a later empty period
                                // shows 0 instead of falling back to the opening balance.
                                if (SaldoNach == 0) bSaldoNull = true;
                            }

                            AuswDataCell aCell = new AuswDataCell(iSpalte++, "", SaldoNach, true, false, "", KontoID);
                            aCell.SQL = sSQL;
                            dRowZeit.Add(aCell);

                            bContinue = GetNextInterval(ref von, ref bis, ref vStart, bisEnde, iInterval);
                        }
                        bFirstInterval = true;
                    }
                    else
                    {
                        // Without bookings in the range, a bisEnde of now or later uses the
                        // account's stored Saldo from Global.gKonten. Otherwise the last booking
                        // up to bis supplies SaldoNach; bis is the end of the first period at this
                        // point. The stored Saldo is the fallback when there is no such booking.
                        if (bisEnde >= System.DateTime.Now)
                            Saldo = MibelixProcs.BetragWert(Global.gKonten.ItemById(KontoID).Saldo) * AOKurs;
                        else
                        {
                            Global.rsUms.Filter("KontoID = " + KontoID + " AND Buchungsdatum >= " + MibelixProcs.ConvDate2HBCI(DateTime.MinValue) + " AND Buchungsdatum <= " + MibelixProcs.ConvDate2HBCI(bis));

                            if (Global.rsUms.RecordCount > 0)
                            {
                                Global.rsUms.MoveLast();
                                if (Global.rsUms.GetValue("SaldoNach") == "") Saldo = 0;
                                else Saldo = MibelixProcs.BetragWert(Global.rsUms.GetValue("SaldoNach")) * AOKurs;
                            }
                            else Saldo = MibelixProcs.BetragWert(Global.gKonten.ItemById(KontoID).Saldo) * AOKurs;
                        }

                        bContinue = true;

                        // A non-zero fallback balance also counts as a result. Once bFirstInterval
                        // is true, this line never sets it back.
                        if (!bFirstInterval) bFirstInterval = (Saldo == 0.0 ? false : true);

                        // Without bookings in the range, the same balance fills every period
                        // column of the account.
                        while (bContinue)
                        {
                            SetProgress(((iFortschritt++ * 100) / TotalIntervalls), "Ergebnis berechnen");

                            if (iGesamt < 1)
                                dRow.Add(new AuswDataCell(iSpalte++, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                            AuswDataCell aCell = new AuswDataCell(iSpalte++, "", Saldo, true, false, "", KontoID);
                            dRowZeit.Add(aCell);

                            bContinue = GetNextInterval(ref von, ref bis, ref vStart, bisEnde, iInterval);
                        }
                    }
                    iGesamt++;
                    clsD.Add(dRowZeit);
                }

                // The header is inserted after all account rows. The empty row, the vertical sum
                // and the horizontal average follow in that order.
                clsD.Insert(0, dRow);

                clsD.AddEmptyRow();
                clsD.SummeVertical(-1, false, 1, true, true, 0);
                clsD.AverageHorizontal();
                bResult = bFirstInterval;
            }
            catch (Exception)
            {

                // Any exception during the balance calculation yields false, and the table keeps
                // whatever rows were already added.
                return false;
            }
            return bResult;
        }
        
        /// <summary>
        /// Gibt den Kontostand an bestimmten Zeitpunkt her.
        /// Berücksichtigt dabei nur Buchungskonten, die selektiert sind.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungCurrentKontostand(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            int KontoID = 0;
            int iKonten = 0;
            int r = 0;
            double Betrag = 0.0;
            double Aok = 0.0;

            try
            {

                if (Global.gAusw.KontoID > 0)
                    iKonten = 1;
                else
                    iKonten = Global.gAusw.Konten.Count;

                Global.gAusw.Titel = "Entwicklung des Kontostands";

                AuswDataRow dRow = new AuswDataRow();
                AuswDataRow dRowZeit = new AuswDataRow();

                // The table has a single column: one header label for vonStart's period and, per
                // account, its stored balance.
                dRow.Add(new AuswDataCell(0, "", 0, false, ""));
                dRow.Add(new AuswDataCell(1, Global.Zeitabschnitt(vonStart, iInterval), 0, false, true));

                while (r < iKonten)
                {
                    dRowZeit = new AuswDataRow();

                    KontoID = Global.gAusw.KontoGet(r).KontoID;
                    dRowZeit.Add(new AuswDataCell(0, Global.gAusw.KontoGet(r).Kontoname, 0, false, true, "", KontoID));
                    dRowZeit.RowData = KontoID;
                    Aok = GetUmrechnungKurs(KontoID);
                    // A rate of 0 is replaced by 1, as in DoAuswertungKontostand.
                    if (Aok == 0) Aok = 1;

                    // The stored Saldo text is converted with BetragWert and scaled by the rate. A
                    // Saldo of 200 with a rate of 1.1 gives 220.
                    Betrag = MibelixProcs.BetragWert(Global.gAusw.KontoGet(r).Saldo) * Aok;

                    AuswDataCell aDataCell = new AuswDataCell(1, "", Betrag, true, false, "", KontoID);
                    // The cell keeps the query for the account over the whole range, while its
                    // value comes from the stored balance.
                    aDataCell.SQL = SQL.MakeSelectString(KontoID, vonStart, bisEnde);
                    dRowZeit.Add(aDataCell);

                    r++;
                    clsD.Add(dRowZeit);
                }

                clsD.Insert(0, dRow);

                clsD.AddEmptyRow();
                clsD.SummeVertical(-1, false, 1, true, true, 0);
                clsD.AverageHorizontal();
            }
            catch
            {

                return false;
            }
            return true;
        }
        


        /// <summary>
        /// Wertet die einzelnen Kategorien eines Buchungspostens aus 
        /// und gibt die jeweiligen Beträge in Spalten unterteilt aus.
        /// Berücksichtigt dabei nur die ausgewählten Kategorien
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungKatVergleich(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            bool bCalc = false;
            // The query strings are indexed by the period counter iRow. GetIntervals therefore has
            // to yield at least as many periods as GetNextInterval steps through.
            string[] sSQL = new string[Intervalls];
            string[] sSQLZus = new string[Intervalls];
            int iRow = 0;
            // erste Zeile der laufenden Gruppe; die Kopfzeile wird erst am Ende eingefügt
            int iSpalte = 0;

            Global.gAusw.Titel = "Auswertung nach Kategorien";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowZeit = new AuswDataRow();

            dRow.Add(new AuswDataCell(iRow, "Kategorie", 0, false, ""));

            // KatWerte[r, c] sums the amounts of selected ID r in period c, bKatUms marks the IDs
            // that get a row, and iKatLevel holds tree depths for the outline. All three are
            // indexed by position in AuswahlIDs.
            double[,] KatWerte = new double[Global.gAusw.AuswahlIDs.Count, Intervalls];
            bool[] bKatUms = new bool[Global.gAusw.AuswahlIDs.Count];
            int[] iKatLevel = new int[Global.gAusw.AuswahlIDs.Count];

            GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);

            // mKat is set before SetKatValues and SetOutlineLevel, which both look up parents
            // through it.
            mKat = new MibelixKategorien(Global.gDB);
            while (bContinue)
            {
                // Here iRow counts periods. The matching data cells are written later with column
                // index c + 1.
                dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                // Unlike the income and expense variants, the Umbuchung flag is not applied to
                // these queries.
                sSQL[iRow] = SQL.MakeSelectString(Global.gAusw.KontoID, von, bis);
                // Umsätze sammeln
                if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                Global.rsUms = new RecordSet(sSQL[iRow], Global.gDB);

                // gesplittete Umsätze ignorieren (in SetKatValues), sie zählen mit ihren Zusätzen
                SetKatValues(Global.rsUms, iRow, KatWerte, bKatUms);

                // Additions of the same period are summed into the same period column as the
                // bookings.
                sSQLZus[iRow] = SQL.MakeSelectStringZusatz(Global.gAusw.KontoID, von, bis);
                // Zusätze sammeln
                if (Global.rsZus != null && Global.rsZus.State() > 0) Global.rsZus.Close();
                Global.rsZus = new RecordSet(sSQLZus[iRow], Global.gDB);
                SetKatValues(Global.rsZus, iRow, KatWerte, bKatUms);

                iRow++;
                bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            }
            string sNamePar = "";
            string sNamePar_First = "";

            // Outline levels are computed only after all periods are read, so every flag set
            // through a child booking is already in place.
            SetOutlineLevel(bKatUms, iKatLevel);

            // Rows follow the order of AuswahlIDs, and only IDs flagged in bKatUms produce a row.
            for (int r = 0; r < Global.gAusw.AuswahlIDs.Count; r++)
            {
                if (bKatUms[r])
                {
                    dRowZeit = new AuswDataRow();
                    // IDs -2, -1 and 0 are pseudo categories with fixed labels; every other ID
                    // takes its name from mKat.
                    switch (Global.gAusw.AuswahlIDs[r])
                    {
                        case -2:
                            sNamePar = "Umbuchung";
                            break;
                        case -1:
                            sNamePar = "Ausgaben ohne Kat.";
                            break;
                        case 0:
                            sNamePar = "Einnahmen ohne Kat.";
                            break;
                        default:
                            sNamePar = mKat.ItemById(Global.gAusw.AuswahlIDs[r]).Name;
                            break;
                    }
                    dRowZeit.Add(new AuswDataCell(0, sNamePar, 0, false, true));
                    for (int c = 0; c < Intervalls; c++)
                    {
                        // Data cells start at column 1, after the label column, with one cell per
                        // period even when the value is 0.
                        dRowZeit.Add(new AuswDataCell(c + 1, "", KatWerte[r, c], true, false));
                    }
                    dRowZeit.RowData = Global.gAusw.AuswahlIDs[r];
                    // Only real categories (ID above zero) carry a ParentID and an outline level.
                    if (Global.gAusw.AuswahlIDs[r] > 0)
                    {
                        dRowZeit.ParentID = mKat.ItemById(Global.gAusw.AuswahlIDs[r]).ParentID;
                        dRowZeit.Outlinelevel = iKatLevel[r];
                        // Without the chkSumme option, a subtotal row is written in front of each
                        // new top-level category. It starts at iSpalte, the first row of the
                        // running group. IsChecked.Value throws if the check box state is null.
                        if (!Global.gfrmAusw.a.chkSumme.IsChecked.Value)
                        {
                            // when parendID < 1 then insert a summarow before
                            if (dRowZeit.ParentID < 1 && clsD.Count > 0)
                            {
                                clsD.SummeVertical(-1, false, iSpalte, true, false, Global.ROWKEY_ZWISCH_SALDO);
                                iSpalte = clsD.Count; // iSpalte gleich letzten datarow
                                // The subtotal is labelled with sNamePar_First, which still holds
                                // the previous top-level name, because that name is updated only
                                // after the new row has been added.
                                clsD.Data(clsD.Count - 1).Data(0).Data = "Gesamt " + sNamePar_First;
                                bCalc = true;
                            }
                        }
                    }
                    // An empty row separates a subtotal from the next group.
                    if (bCalc)
                    {
                        clsD.AddEmptyRow();
                        bCalc = false;
                    }

                    clsD.Add(dRowZeit);
                    try
                    {
                        // Only top-level categories update sNamePar_First. If the lookup throws,
                        // the exception is swallowed and the name stays as it was.
                        if (mKat.ItemById(Global.gAusw.AuswahlIDs[r]).ParentID == 0) sNamePar_First = sNamePar;
                    }
                    catch { }
                }
            }
            // The loop writes a subtotal only when the next top-level category begins, so the last
            // group gets its subtotal here.
            if (!Global.gfrmAusw.a.chkSumme.IsChecked.Value)
            {
                clsD.SummeVertical(-1, false, iSpalte, true, false, Global.ROWKEY_ZWISCH_SALDO);
                clsD.Data(clsD.Count - 1).Data(0).Data = "Gesamt " + sNamePar_First;
            }
            // The header is inserted after the group subtotals, so the row indices kept in iSpalte
            // did not count it.
            clsD.Insert(0, dRow);

            clsD.SummeHorizontal();
            clsD.AddEmptyRow();
            clsD.SummeVertical(-1, true, 1, false, true, 0);
            // Percentages are computed only outside budget mode. Parent percentages additionally
            // need chkSumme and the BudgetAllowed option, while the percentage of the total is
            // computed in both chkSumme states.
            if (!Global.gbBudget)
            {
                if (Global.gfrmAusw.a.chkSumme.IsChecked.Value)
                {
                    clsD.Zwischensumme();

                    if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.BudgetAllowed, false))
                        clsD.BerechneProzentSatzParent();
                }
                clsD.BerechneProzentSatzSumme();
            }
            clsD.AverageHorizontal();
            return true;
        }

        /// <summary>
        /// Gibt alle angezeigten (selektierten) Kategorietransaktionen aus.
        /// </summary>
        /// <param name="cls">AuswData: Objekt, das die für die Auswertung notwendigen Variablen enthält</param>
        /// <param name="clsD">AuswDataTable: Aktuelles Datenobjekt</param>
        /// <param name="iInterval">unused</param>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <returns></returns>
        private static bool DoAuswertungKatUmsaetze(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            string sSQL = "";
            string sSQLZus = "";
            bool bRowAdded = false;
            int sRowCount = 0;

            mKat = new MibelixKategorien(Global.gDB);

            Global.gAusw.Titel = "Kategorien - Buchungen im Detail";

            // The column labels come first; every later row follows that column order.
            AddGridHeader(clsD);

            MibelixKategorien cls1 = new MibelixKategorien(Global.gDB);
            // Each selected ID gets its own group of detail rows, a subtotal and an empty row, but
            // only if rows were found.
            foreach (int i in Global.gAusw.AuswahlIDs)
            {
                bRowAdded = false;

                sSQL = SQL.MakeSelectString(Global.gAusw.KontoID, vonStart, bisEnde);

                // The category condition is spliced in just before " ORDER BY ". The generated
                // query must contain that text, or IndexOf returns -1 and Insert throws. The ID is
                // an int, so the inserted text is digits and an optional sign only.
                sSQL = sSQL.Insert(sSQL.IndexOf(" ORDER BY "), " AND Kategorie = " + i.ToString());
                if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                Global.rsUms = new RecordSet(sSQL, Global.gDB);

                sSQLZus = SQL.MakeSelectStringZusatz(Global.gAusw.KontoID, vonStart, bisEnde);
                sSQLZus = sSQLZus.Insert(sSQLZus.IndexOf(" ORDER BY "), " AND Kategorie = " + i.ToString());
                if (Global.rsZus != null && Global.rsZus.State() > 0) Global.rsZus.Close();
                Global.rsZus = new RecordSet(sSQLZus, Global.gDB);

                // sRowCount is the index of the last row already in the table, and the group's
                // SummeVertical starts from it.
                sRowCount = clsD.mRows.Count - 1;
                // The merge needs at least one booking, because it reads the first booking's key
                // before checking for EOF.
                if (Global.rsUms.RecordCount > 0)
                {
                    bRowAdded = true;
                    UmsätzeToDataRowsMitZusatz(clsD, sSQL, sSQLZus, "BuchungsID");
                }
                // After the merge, rsZus is already at EOF, so UmsZusatzToDataRows adds nothing
                // more. When there were no bookings, it lists every addition after one empty row.
                if (Global.rsZus.RecordCount > 0)
                {
                    if (!bRowAdded) clsD.AddEmptyRow();
                    UmsZusatzToDataRows(clsD, sSQLZus);
                    bRowAdded = true;
                }

                // The subtotal and the separator are written only for IDs that produced at least
                // one row.
                if (bRowAdded)
                {
                    clsD.SummeVertical(-1, false, sRowCount, true, true, 0);
                    clsD.AddEmptyRow();
                }
            }
            // The final vertical sum runs over the whole list once all groups are in place.
            clsD.SummeVertical(-1, true, 1, false, true, 0);
            return true;
        }

        /// <summary>
        /// Die erste Zeile in der Liste der Kategorieumsätze, die Spaltenbeschriftungen
        /// </summary>
        /// <param name="clsD"></param>
        private static void AddGridHeader(AuswDataTable clsD)
        {
            // The optional Notizen column must follow the same gAusw.Notizen test as AddUmsatzRow,
            // or the detail cells would shift against the labels.
            int mCol = 0;

            AuswDataRow aDataRow = new AuswDataRow();

            aDataRow.Add(new AuswDataCell(mCol++, "Kategorie", 0, false, ""));
            aDataRow.Add(new AuswDataCell(mCol++, "Buchung", 0, false, ""));
            aDataRow.Add(new AuswDataCell(mCol++, "Name", 0, false, ""));
            aDataRow.Add(new AuswDataCell(mCol++, "Verwendungszweck", 0, false, ""));
            if (Global.gAusw.Notizen)
                aDataRow.Add(new AuswDataCell(mCol++, "Notizen", 0, false, ""));
            aDataRow.Add(new AuswDataCell(mCol++, "Betrag", 0, false, ""));

            clsD.Add(aDataRow);
        }

        /// <summary>
        /// Depth of each booked category is the number of its ancestors with an ID above zero.
        /// Category 12 with parent 5, whose own parent is 0, gets level 1. IDs without bookings,
        /// and the pseudo IDs, keep the array default of 0.
        /// </summary>
        private static void SetOutlineLevel(bool[] bKatUms, int[] KatLevel)
        {
            int myLevel = 0;
            int myKatID = 0;

            for (int r = 0; r < Global.gAusw.AuswahlIDs.Count; r++)
            {
                myLevel = 0;
                if (bKatUms[r])
                {
                    myKatID = Global.gAusw.AuswahlIDs[r];
                    while (myKatID > 0)
                    {
                        myKatID = mKat.ItemById(myKatID).ParentID;
                        if (myKatID > 0) myLevel++;
                    }
                    KatLevel[r] = myLevel;
                }
            }
        }

        /// <summary>
        /// Adds each record's amount to column iCol of its selected ID and flags that ID and its
        /// selected ancestors in bKatUms. It reads from the current cursor to EOF without calling
        /// MoveFirst, and the callers pass a recordset they have just created.
        /// </summary>
        private static void SetKatValues(RecordSet rs, int iCol, double[,] KatWerte, bool[] bKatUms)
        {
            int ID = 0;
            int ParentID = 0;
            int pos = 0;
            double Money = 0;

            while (!rs.EOF)
            {
                Money = MibelixProcs.BetragWert(rs.GetValue("Betrag"));
                ID = rs.GetLong("Kategorie");

                // Uncategorised (ID 0) expenses go to the slot of pseudo ID -1 and uncategorised
                // income to the slot of ID 0, in each case only if that ID is selected.
                if (ID == 0 && Money < 0) pos = Global.gAusw.AuswahlIDs.IndexOf(-1); //2010-06-21 Keine Kategorie bei Aus, 
                                                                                        //benutze die -1er
                else pos = Global.gAusw.AuswahlIDs.IndexOf(ID);
                // Records whose category is not selected are skipped, so the totals only count
                // selected categories. Split bookings are skipped too, their additions count.
                if (pos >= 0 && (rs.GetLong("Editstatus") & 2) != 2)
                {
                    bKatUms[pos] = true;
                    KatWerte[pos, iCol] += Money;

                    // Parents are only flagged, not summed, so a parent row appears even without
                    // bookings of its own while its cells hold only its own amounts. A booking in
                    // category 12 whose parent 5 is selected flags 5 and adds nothing to the cells
                    // of 5. The walk stops at the first ParentID of 0 or below.
                    while (ID > 0)
                    {
                        ID = mKat.ItemById(ID).ParentID;
                        if (ID > 0)
                        {
                            ParentID = Global.gAusw.AuswahlIDs.IndexOf(ID);
                            if (ParentID >= 0) bKatUms[ParentID] = true;
                        }
                    }
                }
                rs.MoveNext();
            }
        }

        /// <summary>
        /// Sums expenses per recipient name in AuswahlNamen over the periods into a name-by-period
        /// grid, then writes one row per name that had any expense.
        /// </summary>
        private static bool DoAuswertungEmpfVergleich(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            DateTime von = vonStart;
            DateTime bis = System.DateTime.Now;
            DateTime lastBis = vonStart;
            int Intervalls = GetIntervals(vonStart, bisEnde, iInterval);
            bool bContinue = true;
            string[] sSQL = new string[Intervalls];
            string[] sSQLZus = new string[Intervalls];
            int iRow = 0;

            Global.gAusw.Titel = "Auswertung nach Empfänger";

            AuswDataRow dRow = new AuswDataRow();
            AuswDataRow dRowZeit = new AuswDataRow();

            dRow.Add(new AuswDataCell(iRow, "Empfänger", 0, false, ""));

            // Values and flags are indexed by position in AuswahlNamen. A name without any
            // matching expense gets no row.
            double[,] EmpfWerte = new double[Global.gAusw.AuswahlNamen.Count, Intervalls];
            bool[] bEmpfUms = new bool[Global.gAusw.AuswahlNamen.Count];

            GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            while (bContinue)
            {
                dRow.Add(new AuswDataCell(iRow, Global.Zeitabschnitt(von, iInterval), 0, false, true));

                sSQL[iRow] = SQL.MakeSelectString(Global.gAusw.KontoID, von, bis);
                sSQLZus[iRow] = SQL.MakeSelectStringZusatz(Global.gAusw.KontoID, von, bis);

                if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                Global.rsUms = new RecordSet(sSQL[iRow], Global.gDB);

                // Additions are read only for periods that have at least one booking. A period
                // without bookings therefore contributes nothing from additions either.
                Global.rsUms.MoveFirst();
                // Split bookings are counted by their additions, the other bookings by themselves.
                if (!Global.rsUms.EOF)
                {
                    // gesplittete Umsätze ignorieren (in SetEmpfValues)
                    SetEmpfValues(Global.rsUms, iRow, EmpfWerte, bEmpfUms);
                    if (Global.rsZus != null && Global.rsZus.State() > 0) Global.rsZus.Close();
                    Global.rsZus = new RecordSet(sSQLZus[iRow], Global.gDB);
                    SetEmpfValues(Global.rsZus, iRow, EmpfWerte, bEmpfUms);
                }

                iRow++;
                bContinue = GetNextInterval(ref von, ref bis, ref lastBis, bisEnde, iInterval);
            }

            for (int r = 0; r < Global.gAusw.AuswahlNamen.Count; r++)
            {
                if (bEmpfUms[r])
                {
                    dRowZeit = new AuswDataRow();

                    // The label cell holds the name from the selection list, and the period values
                    // follow from column 1.
                    dRowZeit.Add(new AuswDataCell(0, Global.gAusw.AuswahlNamen[r], 0, false, true));
                    for (int c = 0; c < Intervalls; c++)
                    {
                        dRowZeit.Add(new AuswDataCell(c + 1, "", EmpfWerte[r, c], true, false));
                    }
                    clsD.Add(dRowZeit);
                }
            }

            // The header is inserted after the name rows and before the averaging and summing
            // calls.
            clsD.Insert(0, dRow);

            clsD.AverageHorizontal();
            clsD.SummeHorizontal();
            clsD.AddEmptyRow();
            clsD.SummeVertical(-1, true, 1, false, true, 0);

            return true;
        }

        /// <summary>
        /// Lists, for each selected recipient name, its bookings merged by date with its additions.
        /// Each name group gets a subtotal and an empty row.
        /// </summary>
        private static bool DoAuswertungEmpfUmsaetze(AuswData cls, AuswDataTable clsD, int iInterval, DateTime vonStart, DateTime bisEnde)
        {
            string sSQL = "";
            string sSQLZus = "";
            bool bRowAdded = false;
            int sRowCount = 0;

            mKat = new MibelixKategorien(Global.gDB);

            Global.gAusw.Titel = "Empfänger - Buchungen im Detail";

            AddGridHeader(clsD);

            foreach (string sEmpf in Global.gAusw.AuswahlNamen)
            {
                bRowAdded = false;
                // Single quotes are doubled so the name can sit inside a quoted SQL literal; a'b
                // becomes a''b. A null name becomes an empty string.
                string sEmpfSQL = (sEmpf ?? "").Replace("'", "''");

                sSQL = SQL.MakeSelectString(Global.gAusw.KontoID, vonStart, bisEnde);

                if (Global.rsUms != null && Global.rsUms.State() > 0) Global.rsUms.Close();
                // On Firebird the name is applied as a recordset filter. Other databases get it
                // spliced into the query before " ORDER BY ", which the query must contain. In the
                // Firebird branch, the query strings passed on to the detail rows lack the name
                // condition.
                if (Global.gDB.DBType == eDBType.Firebird)
                {
                    Global.rsUms = new RecordSet(sSQL, Global.gDB);
                    Global.rsUms.Filter("Name = '" + sEmpfSQL + "'");
                }
                else
                {
                    sSQL = sSQL.Insert(sSQL.IndexOf(" ORDER BY "), " AND Name = '" + sEmpfSQL + "' ");
                    Global.rsUms = new RecordSet(sSQL, Global.gDB);
                }

                sSQLZus = SQL.MakeSelectStringZusatz(Global.gAusw.KontoID, vonStart, bisEnde);

                if (Global.rsZus != null && Global.rsZus.State() > 0) Global.rsZus.Close();
                if (Global.gDB.DBType == eDBType.Firebird)
                {
                    Global.rsZus = new RecordSet(sSQLZus, Global.gDB);
                    Global.rsZus.Filter("Name = '" + sEmpfSQL + "'");
                }
                else
                {
                    sSQLZus = sSQLZus.Insert(sSQLZus.IndexOf(" ORDER BY "), " AND Name = '" + sEmpfSQL + "' ");
                    Global.rsZus = new RecordSet(sSQLZus, Global.gDB);
                }

                // sRowCount is the index of the last row before this name's group, and the
                // subtotal starts from it.
                sRowCount = clsD.mRows.Count - 1;
                // Additions are listed only together with bookings of the same name. When rsUms is
                // empty, nothing is written for the name, unlike the category list.
                if (Global.rsUms.RecordCount > 0)
                {
                    bRowAdded = true;
                    // Both recordsets are merged on the first eight characters of AuswDatum
                    // instead of BuchungsID.
                    UmsätzeToDataRowsMitZusatz(clsD, sSQL, sSQLZus, "AuswDatum");
                }

                if (bRowAdded)
                {
                    clsD.SummeVertical(-1, false, sRowCount, true, true, 0);
                    clsD.AddEmptyRow();
                }
            }

            clsD.SummeVertical(-1, true, 1, false, true, 0);

            return true;
        }

        /// <summary>
        /// Adds each matching expense record to column iCol of its name's slot in EmpfWerte and
        /// flags that slot in bEmpfUms.
        /// </summary>
        private static void SetEmpfValues(RecordSet rs, int iCol, double[,] EmpfWerte, bool[] bEmpfUms)
        {
            int pos = -1;
            double Money = 0;
            string myName = "";

            while (!rs.EOF)
            {
                Money = MibelixProcs.BetragWert(rs.GetValue("Betrag"));
                myName = rs.GetValue("Name").Replace("\t", " ");
                // Only expenses with a non-empty name are matched, split bookings are left to their
                // additions. Tabs are turned into spaces first so the name can match the selection list.
                if (myName != "" && Money < 0 && (rs.GetLong("Editstatus") & 2) != 2) pos = Global.gAusw.AuswahlNamen.IndexOf(myName);

                // pos is set only when the record qualifies, so it is reset to -1 after every
                // record. Without that reset, a record that fails the test would be booked into
                // the previous record's slot.
                if (pos >= 0)
                {
                    bEmpfUms[pos] = true;
                    EmpfWerte[pos, iCol] += Money;
                }
                rs.MoveNext();
                pos = -1;
            }
        }

        /// <summary>
        /// Die einzelnen Umsätze werden in die Insgesamtliste in chronologischer Reihenfolge eingefügt.
        /// </summary>
        /// <param name="clsD">Tabelle mit den Umsätzen</param>
        /// <param name="sSQL">SQLStatement Umsätze</param>
        /// <param name="sSQLZus">SQLStatement Umsatzzusatz</param>
        /// <param name="sFeld">Feld, das Datum enthält</param>
        private static void UmsätzeToDataRowsMitZusatz(AuswDataTable clsD, string sSQL, string sSQLZus, string sFeld = "BuchungsID")
        {
            // A two-way merge of rsUms and rsZus, ordered by the integer value of the first eight
            // characters of sFeld. Both recordsets are consumed to EOF. rsUms must hold at least
            // one record, because its first key is read without an EOF check.
            int dVorgang = 0;
            int dZusatz = 0;
            int okUms = 1;
            int okZus = 0;
            bool bContinue = true;

            Global.rsUms.MoveFirst();
            dVorgang = Convert.ToInt32(Global.rsUms.GetValue(sFeld).Substring(0, 8));
            if (Global.rsZus.RecordCount > 0)
            {
                Global.rsZus.MoveFirst();
                dZusatz = Convert.ToInt32(Global.rsZus.GetValue(sFeld).Substring(0, 8));
                okZus = 1;
            }
            else
            {
                okZus = -1;
                // Eight nines is the largest eight-digit key, so an exhausted side never wins the
                // comparison.
                dZusatz = 99999999;
            }
            while (bContinue)
            {
                // On equal keys the booking goes first. Example: booking keys 10 and 30 with
                // addition key 20 give the order 10, 20, 30.
                if (dVorgang <= dZusatz && okUms > 0)
                {
                    UmsätzeToDataRow(clsD, sSQL);
                    Global.rsUms.MoveNext();
                    if (!Global.rsUms.EOF)
                    {
                        dVorgang = Convert.ToInt32(Global.rsUms.GetValue(sFeld).Substring(0, 8));
                        // gLastBuchID receives the full sFeld value of each booking the cursor
                        // moves to, not of the one just written.
                        Global.gLastBuchID = Global.rsUms.GetValue(sFeld);
                    }
                    else
                    {
                        dVorgang = 99999999;
                        okUms = -1;
                    }
                }
                else if (okZus > 0)
                {
                    UmsZusatzToDataRow(clsD, sSQLZus, true);
                    Global.rsZus.MoveNext();
                    if (!Global.rsZus.EOF)
                    {
                        dZusatz = Convert.ToInt32(Global.rsZus.GetValue(sFeld).Substring(0, 8));
                    }
                    else
                    {
                        dZusatz = 99999999;
                        okZus = -1;
                    }
                }
                // The loop ends only when both sides are exhausted.
                bContinue = ((okUms < 0 && okZus < 0) ? false : true);
            }
        }

        /// <summary>
        /// Fügt die Zusätze ab dem aktuellen der Tabelle hinzu, sofern der Betrag nicht 0 ist.
        /// </summary>
        /// <param name="clsD">Tabelle mit den Umsätzen und Zusätzen</param>
        /// <param name="sSQLZus">SQLStatement für der Zusätze</param>
        private static void UmsZusatzToDataRows(AuswDataTable clsD, string sSQLZus)
        {
            // Continues from rsZus's current position. After a merge that already reached EOF, it
            // adds nothing.
            while (!Global.rsZus.EOF)
            {
                UmsZusatzToDataRow(clsD, sSQLZus);
                Global.rsZus.MoveNext();
            }
        }

        private static void UmsätzeToDataRow(AuswDataTable clsD, string sSQL = "", bool bSplit = false)
        {
            double dMoney = 0;

            // Records with Editstatus bit 2 set are skipped unless bSplit is true. Zero amounts
            // never produce a row.
            if ((Global.rsUms.GetLong("Editstatus") & 2) == 0 || bSplit)
            {
                dMoney = MibelixProcs.BetragWert(Global.rsUms.GetValue("Betrag"));
                if (dMoney != 0)
                {
                    AddUmsatzRow(clsD, Global.rsUms, dMoney, sSQL);
                }
            }
        }

        private static void UmsZusatzToDataRow(AuswDataTable clsD, string sSQL = "", bool bSplit = false)
        {
            double dMoney = 0.0;

            // Additions are not checked for Editstatus; only zero amounts are left out.
            dMoney = MibelixProcs.BetragWert(Global.rsZus.GetValue("Betrag"));
            if (dMoney != 0)
            {
                AddUmsatzRow(clsD, Global.rsZus, dMoney, sSQL);
            }

        }

        private static void AddUmsatzRow(AuswDataTable clsD, RecordSet rs, double dBetrag, string sSQL)
        {
            // The cells follow the column order of AddGridHeader: category, date, name, purpose,
            // optional note and amount. The category cell stays empty when the ID is 0 or below.
            AuswDataRow dRow = new AuswDataRow();
            if (rs.GetLong("Kategorie") > 0)
                dRow.Add(new AuswDataCell(0, mKat.ItemById(rs.GetLong("Kategorie")).Name, 0, false, true, sSQL));
            else
                dRow.Add(new AuswDataCell(0, "", 0, false, true, sSQL));
            // The date column shows AuswDatum, converted from the HBCI form to a date string.
            dRow.Add(new AuswDataCell(0, MibelixProcs.ConvHBCI2DateString(rs.GetValue("AuswDatum")), 0, false, false, sSQL));
            dRow.Add(new AuswDataCell(0, rs.GetValue("Name"), 0, false, false, sSQL));
            string VWZ = rs.GetValue("VWZ");
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gf_AuswertungsGridLangerVZW))
                dRow.Add(new AuswDataCell(0, VWZ, 0, false, false, sSQL));
            else
            {
                // Without the long-purpose flag, the purpose text is cut to its first 60
                // characters.
                if (VWZ.Length > 60) VWZ = VWZ.Substring(0, 60);
                dRow.Add(new AuswDataCell(0, VWZ, 0, false, false, sSQL));
            }
            if (Global.gAusw.Notizen)
                dRow.Add(new AuswDataCell(0, rs.GetValue("Notiz"), 0, false, false, sSQL));
            dRow.Add(new AuswDataCell(0, "", dBetrag, true, false, sSQL));
            // The row key is the record's ID, so each detail row can be traced back to its booking
            // or addition.
            dRow.RowKey = rs.GetLong("ID");

            clsD.Add(dRow);
        }

        #region Hilfsroutinen

        /// <summary>
        /// Liefert die Anzahl an Intervallen des auszuwertenden Zeitabschnitts.
        /// </summary>
        /// <param name="vonStart">DateTime: Startdatum</param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <returns>Anzahl der Intervalle.</returns>
        public static int GetIntervals(DateTime vonStart, DateTime bisEnde, int iInterval)
        {
            int Intervalls = 0;

            switch (iInterval)
            {
                case 1: // Monate
                    // A range from 2023-11-15 to 2024-02-10 gives 2 - 11 + 12 * 1 + 1 = 4 months.
                    Intervalls = bisEnde.Month - vonStart.Month + (12 * (bisEnde.Year - vonStart.Year)) + 1;
                    break;
                case 12: // Jahre
                    // Only the years are compared, so 2023-12-31 to 2024-01-01 counts two years.
                    Intervalls = bisEnde.Year - vonStart.Year + 1;
                    break;
                case 365: //Tage
                    // The day difference is truncated to whole days before adding 1, so 1 January
                    // to 3 January counts 3 days.
                    Intervalls = (int)(bisEnde - vonStart).TotalDays + 1;
                    break;
                // Example: from Wednesday 2024-01-03 to 2024-01-16, 13 days plus an offset of 2
                // gives 15, divided by 7 gives 2, plus 1 gives 3 weeks.
                case 52: //Wochen
                    // Weeks are counted from the Monday on or before vonStart, because
                    // GetNextInterval cuts the first week short to line up with the week start
                    // (Monday, de-DE). The count sizes the arrays of the comparison variants.
                    Intervalls = (int)(((bisEnde - vonStart).TotalDays + ((int)vonStart.DayOfWeek + 6) % 7) / 7) + 1;
                    break;
                default:
                    int q1, q2;

                    // Quarters are counted on the calendar grid. November 2023 gives 2023 * 4 + 3
                    // and February 2024 gives 2024 * 4 + 0, so the count is 1 + 1 = 2. Math.Abs
                    // keeps the count positive for a reversed range.
                    q1 = vonStart.Year * 4 + (vonStart.Month - 1) / 3;
                    q2 = bisEnde.Year * 4 + (bisEnde.Month - 1) / 3;
                    Intervalls = 1 + Math.Abs(q2 - q1);
                    break;
            }
            //Bei gleichem Start und Ende ist die Rechnung Null
            //so führt das zu mathematischen Fehlern
            if (Intervalls == 0) Intervalls++;
            return Intervalls;
        }

        /// <summary>
        /// Berechnet die einzelnen Intervalle für jeden auszuwertenden Zeitabschnitt.
        /// </summary>
        /// <param name="von">DateTime: </param>
        /// <param name="bis">DateTime: </param>
        /// <param name="vonStart">DateTime: </param>
        /// <param name="bisEnde">DateTime: Enddatum</param>
        /// <param name="iInterval">int: Darstellung: Monat, Jahr, Quartal...</param>
        /// <returns></returns>
        public static bool GetNextInterval(ref DateTime von, ref DateTime bis, ref DateTime vonStart, DateTime bisEnde, int iInterval)
        {
            // Each call fills von and bis with the period that begins at vonStart and moves
            // vonStart to the day after bis. Callers pass the same variable back in, so repeated
            // calls walk the range period by period.
            switch (iInterval)
            {
                case 1: // Monate
                    // Months are aligned to the first of the month. A vonStart of 2023-11-15 gives
                    // 2023-11-01 to 2023-11-30, and the next call starts at 2023-12-01.
                    von = new DateTime(vonStart.Year, vonStart.Month, 1);
                    bis = von.AddMonths(1).AddDays(-1);
                    break;
                case 12: // Jahre
                    // Years always run from 1 January to 31 December of vonStart's year.
                    von = new DateTime(vonStart.Year, 1, 1);
                    bis = new DateTime(vonStart.Year, 12, 31);
                    break;
                case 365: //Tage
                    // A day period starts and ends on vonStart itself.
                    von = vonStart;
                    bis = vonStart;
                    break;
                case 52: //Wochen
                    von = vonStart;
                    DateTime test = von;
                    // The week start is taken from the de-DE culture, which is Monday.
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("de-DE");
                    System.Globalization.Calendar cal = ci.Calendar;
                    System.Globalization.CalendarWeekRule cwr = ci.DateTimeFormat.CalendarWeekRule;
                    DayOfWeek first = ci.DateTimeFormat.FirstDayOfWeek;
                    int i = 1;
                    DayOfWeek start = cal.GetDayOfWeek(test);

                    // A vonStart on a Monday gives a full week. Any other day is cut short at the
                    // following Sunday, so later weeks start on Mondays.
                    if (start == first)
                        bis = vonStart.AddDays(6);
                    else
                    {
                        while (!(start == first))
                        {
                            test = von.AddDays(i++);
                            start = cal.GetDayOfWeek(test);
                            if (i > 7) // means there's an error, maybe the culture info contains no "monday" as start of the week, just end the loop and go on
                            {
                                break;
                            }
                        }
                        // i has run one past the Monday's offset, so i - 2 is the offset of the
                        // Sunday before it. From Wednesday 2024-01-03, i stops at 6 and bis
                        // becomes 2024-01-07.
                        bis = vonStart.AddDays(i - 2);
                    }
                    break;
                default:
                    // Quarters start on the first of the start month, not on a calendar quarter
                    // boundary. bis counts three months from that first day, so a start of
                    // 2023-02-15 gives 2023-02-01 to 2023-04-30.
                    von = new DateTime(vonStart.Year, vonStart.Month, 1);
                    bis = von.AddMonths(3).AddDays(-1);
                    break;
            }

            // vonStart is advanced from the uncapped bis, and only afterwards is bis capped at
            // bisEnde. Months ending at 2024-02-10 thus get a last period from 2024-02-01 to
            // 2024-02-10. The result turns false once the new period would start after bisEnde.
            vonStart = bis.AddDays(1);
            if (bis > bisEnde)
                bis = bisEnde;
            return (von > bisEnde ? false : true);
        }

        /// <summary>
        /// Berechnet die Umbuchungen und verteilt die Umsätze in Einnahmen und Ausgaben.
        /// </summary>
        /// <param name="Ein">double: Ref-Variable, Einnahmen</param>
        /// <param name="Aus">double: Ref-Variable, Ausgaben</param>
        private static void BerechneSumme(ref double Ein, ref double Aus)
        {
            double Betrag = 0.0;
            double Aok = 1.0;
            int iKntID = 0;
            int iKntID_Vorgaenger = 0;

            // MoveFirst honours any filter set on rsUms, so only the current period's rows are
            // summed. Ein and Aus are reset first.
            Global.rsUms.MoveFirst();
            Ein = 0.0;
            Aus = 0.0;
            while (!Global.rsUms.EOF)
            {
                iKntID = Global.rsUms.GetLong("KontoID");
                // Amounts of accounts for which the RightsPHashSummen right is not granted are
                // left out of both sums.
                if (MibelixOption.HasRight(MibelixOption.mibelixRights.RightsPHashSummen, iKntID))
                {
                    // Filtert alle Umsätze heraus, die gesplittet wurden.
                    if ((Global.rsUms.GetLong("Editstatus") & 16) == 0)
                    {
                        // The rate is looked up only when KontoID differs from the previous
                        // record. Rows of one account in sequence reuse it, and the comparison
                        // value is updated for every record, including skipped ones.
                        if (iKntID != iKntID_Vorgaenger) Aok = GetUmrechnungKurs(iKntID);
                        // Each converted amount is rounded to two decimals before adding; 10.004
                        // at a rate of 1.1 gives 11.0044, which is added as 11.00.
                        Betrag = Math.Round(MibelixProcs.BetragWert(Global.rsUms.GetValue("Betrag")) * Aok, 2);

                        // A zero amount is added to Ein.
                        if (Betrag < 0)
                            Aus += Betrag;
                        else
                            Ein += Betrag;
                    }
                }
                iKntID_Vorgaenger = iKntID;
                Global.rsUms.MoveNext();
            }
        }

        /// <summary>
        /// Setzt den Fortschritt in der ProgressBar.
        /// </summary>
        /// <param name="dPcnt">double: Fortschritt in Prozent</param>
        /// <param name="sText">string: Beschriftung</param>
        private static void SetProgress(double dPcnt, string sText = "Fortschritt: ")
        {
            // Without a progress window, for example when a calculation is called outside
            // DoAuswertung, progress is ignored.
            if (prg == null) return;
            prg.Progress = dPcnt;
            prg.Text = sText;
        }

        /// <summary>
        /// Ermittelt den Umrechnungswert für das übergebene Konto.
        /// </summary>
        /// <param name="KontoID">Konto für das der Kurs ermittelt werden soll.</param>
        private static double GetUmrechnungKurs(int KontoID)
        {
            try
            {
                string Waehrung = "";
                // The currency is taken from the first account in gAusw.Konten with a matching ID.
                // An account that is not found leaves the currency empty and gives a rate of 1.0.
                foreach (clsKonto konto in Global.gAusw.Konten)
                {
                    if (konto.KontoID == KontoID)
                    {
                        Waehrung = konto.Waehrung.ToUpper();
                        break;
                    }
                }
                // EUR and an empty currency need no conversion.
                if (Waehrung == "EUR" || Waehrung == "") return 1.0;

                Waehrung = MibelixOption.ReadIni("Kurse", Waehrung, true);
                if (Waehrung != null) return Convert.ToDouble(Waehrung);
            }
            catch
            { //Kleiner Fallback

            }
            return 1.0;
        }

        #endregion Hilfsroutinen
    }
}
