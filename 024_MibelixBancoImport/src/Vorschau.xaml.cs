/*
 * Shows imported records in a grid with check boxes so the user can choose which ones to keep
 * before they are saved. ShowPreview clears the grid and builds a check column plus one text
 * column for each header of the array that matches Global.gImport and Global.gFormat. It then adds
 * one clsVorschau row per entry of the matching Global list; header i is bound to property
 * Spalte(i+1). Payment previews also check IBANs, BICs and mandates, set the row flags that colour
 * those cells, and pass sums, date and type to the options page. Plausi needs at least one checked
 * row and then writes the chosen kind through WriteToDB. CheckRows and CheckZahlungen prune
 * unchecked entries from the Global lists by row position, so those lists must stay in the row
 * order the preview created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

using Mibelix.Banco.Parser;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Sepa;

namespace Mibelix.Banco.Import
{
    public partial class Vorschau : MibelixWizardPage
    {
        /// <summary>
        /// Execution date of the previewed payment orders, which goes to the options page together
        /// with the sums. It falls back to the current time when the date string is empty.
        /// </summary>
        DateTime m_ZahlDate;

        /// <summary>
        /// Transaction headers. BuildGridColumns binds the header at index i to Spalte(i+1), so
        /// ShowPreviewUms must fill Spalte1..Spalte16 in this same order. The spaces around each
        /// header are padding; the header tests either trim them or use a substring search.
        /// </summary>
        private string[] Umsaetze = new string[] { " Datum ", " IBAN ", " BIC ", " Betrag ", " Verwendungszweck 1 ", " Name 1 ",  " Wertst. Datum ", " Buchungstext ", " Saldo davor ", " Saldo danach ", " Name 2 ", " Verwendungszweck 2 ", " Verwendungszweck 3 ", " Verwendungszweck 4 ", " Kategorie ", " Notizen " };
        /// <summary>
        /// Chosen for CAMT and XML transaction files. Its entries and order are the same as
        /// Umsaetze, so the same row filling fits both.
        /// </summary>
        private string[] Umsaetze_XML = new string[] { " Datum ", " IBAN ", " BIC ", " Betrag ", " Verwendungszweck 1 ", " Name 1 ", " Wertst. Datum ", " Buchungstext ", " Saldo davor ", " Saldo danach ", " Name 2 ", " Verwendungszweck 2 ", " Verwendungszweck 3 ", " Verwendungszweck 4 ", " Kategorie ", " Notizen " };
        /// <summary>
        /// Recipient headers, in the order ShowPreviewEmpf fills Spalte1..Spalte13. Spalte3 (IBAN)
        /// and Spalte1 (Name 1) are also the row sort keys in CheckDoubleEmpf.
        /// </summary>
        private string[] Empfaenger = new string[] { " Name 1 ", " Name 2 ", " IBAN ", " BIC ", " Bankname ", " Verwendungszweck1 ", " Verwendungszweck 2 ", " Strasse ", " Ort ",  " Telefon ", " Mandatsref. ", " Mandatsdatum ", " Sequenz " };
        /// <summary>
        /// Chosen for CAMT and XML recipient files; its order is the same as Empfaenger.
        /// </summary>
        private string[] Empfaenger_XML = new string[] { " Name 1 ", " Name 2 ", " IBAN ", " BIC ", " Bankname ", " Verwendungszweck1 ", " Verwendungszweck 2 ", " Strasse ", " Ort ", " Telefon ", " Mandatsref. ", " Mandatsdatum ", " Sequenz " };
        /// <summary>
        /// Mandate headers matching Spalte1..Spalte7 as ShowPreviewMandat fills them.
        /// </summary>
        private string[] Mandat = new string[] { " Name 1 ", " Name 2 ", " IBAN ", " BIC ", " Mandatsref. ", " Mandatsdatum ", " Sequenz " };
        /// <summary>
        /// Two columns: the income flag shown as Ja/Nein and the category name. The name column is
        /// stretched to the remaining width.
        /// </summary>
        private string[] Kategorie = new string[] { " Einnahme ", " Kategorie " };
        /// <summary>
        /// XML payment headers. The last one, FileNr, is bound to Spalte14, which holds the running
        /// file number and sets the row background when several files are loaded.
        /// </summary>
        private string[] Zahlung_XML = new string[] { " Art ", " IBAN ", " BIC ", " Betrag ", " Verwendungszweck ", " Name ", " Mandatsref. ", " Mandatsdatum ", " Sequenz ", " Gläubiger-ID ", " MsgId ", " PmtInfId ", " EndToEndID ", " FileNr " };
        /// <summary>
        /// CSV payment headers. ShowPreviewZahlungCSV decides per file whether the second and third
        /// columns hold IBAN/BIC or account number/bank code.
        /// </summary>
        private string[] Zahlung_CSV = new string[] { " Name 1 ", " Kontonummer/IBAN ", " BLZ/BIC ", " Betrag ", " Verwendungszweck ", " Fällig ", " Mandatsref. ", " Mandatsdatum ", " Sequenz ", " Gläubiger-ID ", " EndToEndID " };
        /// <summary>
        /// Headers for the single DTAZV order. Währung has no padding, which the trimmed and
        /// substring header tests do not mind.
        /// </summary>
        private string[] Zahlung_AZV = new string[] { " BLZ/BIC ", " Kontonummer/IBAN ", " Betrag ", "Währung", " Name 1 ", " Verwendungszweck ", " Fällig " };
        private string[] OPOS = new string[] { " Name ", " Beleg-Nr ", " Verwendungszweck ", " Fällig ", " Betrag ", " Datum " };
        /// <summary>
        /// Running totals of credit and debit amounts. Each payment preview resets them at its
        /// start and passes them to the options page; the CSV preview counts every order as a
        /// credit.
        /// </summary>
        private double m_GutSumme = 0.0;
        private double m_LasSumme = 0.0;


        public Vorschau()
        {
            InitializeComponent();
        }

        #region INITIALISIEREN

        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Only sets the caption. In pass-through mode the check column is hidden, so the text
        /// there just lists the contents rather than asking for a choice.
        /// </summary>
        public override bool OnLoad()
        {
            if (Global.gOptions.XMLPassThrough)
                lblInfo.Content = "Die XML-Datei enthält folgende Datensätze";
            else
                lblInfo.Content = "Welche Datensätze möchten Sie importieren ?";
            return true;
        }

        /// <summary>
        /// Checks the selection and writes the chosen records to the database. Returns false when
        /// nothing is checked or when a write result is false. Kinds and formats not written here
        /// return true at once, without writing and without the OPOS step at the end.
        /// </summary>
        public override bool Plausi()
        {
            bool bResult = false;
            // Cleared on every call, before the selection check, so it starts at zero for this
            // pass.
            Global.gResult = 0;
            if (!CheckInputs()) return false;

            switch (Global.gImport)
            {
                case Global.eImport.Empfänger:
                    // Duplicates are marked before writing, so only the first entry of each
                    // name/IBAN pair stays flagged for adding.
                    CheckDoubleEmpf();
                    bResult = WriteToDB.WriteEmpfaengerToDB();
                    break;
                case Global.eImport.Mandat:
                    bResult = WriteToDB.WriteMandatenToDB();
                    break;
                case Global.eImport.Kategorien:
                    bResult = WriteToDB.WriteKategorienToDB();
                    break;
                case Global.eImport.OPOS:
                    bResult = WriteToDB.WriteOPOSToDB();
                    break;
                case Global.eImport.Zahlung:
                    // Only pass-through XML and DTAZV are written on this page; other payment
                    // formats return true here without writing.
                    if (Global.gOptions.XMLPassThrough)
                        bResult = WriteToDB.XMLPassThrough();
                    else if (Global.gFormat == Global.eFormat.DTAZV)
                        bResult = WriteToDB.WriteDTAZVToDB();
                    else
                        return true;
                    break;
                case Global.eImport.Umsätze:
                    // Writes only when an MT940 file is auto-assigned to an account and the
                    // options page has not been removed yet; that page is then removed from the
                    // wizard. In every other case an earlier removal is undone and nothing is
                    // written. Example: a first pass with MT940 and gbAutoKonto removes Optionen
                    // and writes; a second pass finds gbOptionRemoved set, re-adds the page and
                    // returns true.
                    if (Global.gFormat == Global.eFormat.MT940 && Global.gbAutoKonto && !Global.gbOptionRemoved)
                    {
                        Global.gfrmImport.RemovePage("Optionen");
                        Global.gbOptionRemoved = true;
                        bResult = WriteToDB.WriteUmsToDB();
                    }
                    else
                    {
                        if( Global.gbOptionRemoved) 
                        {
                            Global.gfrmImport.AddOption();
                            Global.gbOptionRemoved = false;
                        }
                        return true;
                    }
                    break;
                default:
                    return true;
            }
            // When Global.gbOPOS is set, the file name setting is stored and the import form is
            // closed whatever the write returned. bResult is still returned afterwards.
            if( Global.gbOPOS)
            {
                MibelixOption.SetSetting(Global.gBancoPathFlag, Global.gDateiname);
                Global.gfrmImport.Close();
            }
            return bResult;
        }

        /// <summary>
        /// Scans the rows from the bottom and stops at the first checked one. An empty grid skips
        /// the loop and gets the same message as a grid with nothing checked.
        /// </summary>
        private bool CheckInputs()
        {
            int i = 0;

            i = grdVorschau.Items.Count - 1;
            while (i > -1)
            {

                clsVorschau v = (clsVorschau)grdVorschau.Items[i];
                if (v.isChecked == true)
                    return true;
                i--;
            }

            MessageBox.Show("Bitte wählen Sie mindestens einen Eintrag aus", "Import");
            return false;

        }

        /// <summary>
        /// Sorting by IBAN and then name makes duplicates adjacent, so comparing each entry with
        /// the previous one is enough. The first of each name/IBAN pair is kept, and later ones get
        /// bAdd = false. The sorted list replaces gEmpf; the grid rows (Spalte3 IBAN, Spalte1 Name 1)
        /// are sorted the same way, so row i still belongs to entry i for CheckRows. The "-1" start
        /// values only need to differ from the first entry.
        /// </summary>
        private bool CheckDoubleEmpf()
        {
            List<Empfaenger> lstSorted = Global.gEmpf.OrderBy(si => si.IBAN).ThenBy(si => si.Name1).ToList();
            Global.gEmpf = lstSorted;
            // Both sorts are stable. Entries with equal IBAN and name therefore keep the same
            // relative order in the list and in the rows, which keeps row i paired with entry i.
            List<clsVorschau> rows = grdVorschau.Items.Cast<clsVorschau>().OrderBy(si => si.Spalte3).ThenBy(si => si.Spalte1).ToList();
            // The grid holds its rows directly in Items, so they are cleared and re-added in the
            // new order.
            grdVorschau.Items.Clear();
            foreach (clsVorschau r in rows) grdVorschau.Items.Add(r);
            string strLastName = "-1";
            string strLastIban = "-1";
            int i = 0;
            foreach (Empfaenger e in Global.gEmpf)
            {
                // Exact string comparison: names that differ only in case or spacing count as
                // different entries.
                if (strLastName == e.Name1 && strLastIban == e.IBAN)
                {
                    e.bAdd = false;
                }
                else
                {
                    strLastName = e.Name1;
                    strLastIban = e.IBAN;
                }
                i++;
            }
            return true;
        }

        /// <summary>
        /// Walks from the last row to the first so RemoveAt(i) never shifts an index still to be
        /// visited. Row i must correspond to entry i of the list for the current import kind;
        /// for transactions UmsIndex skips the split rows. Payment orders are filtered by
        /// CheckZahlungen instead.
        /// </summary>
        public void CheckRows()
        {
            int i = 0;

            i = grdVorschau.Items.Count - 1;
            while (i > -1)
            {
                clsVorschau v = (clsVorschau)grdVorschau.Items[i];
                if (v.isChecked == false)
                {
                    switch (Global.gImport)
                    {
                        case Global.eImport.Umsätze:
                            // A split row yields -1 and removes nothing. Removing a booking at a
                            // higher index leaves the earlier bookings and their split counts
                            // unchanged, so UmsIndex stays correct for the rows still to be
                            // visited.
                            int iUms = UmsIndex(i);
                            if (iUms > -1)
                                Global.gUms.RemoveAt(iUms);
                            break;
                        case Global.eImport.Empfänger:
                            // Rows for these kinds are one-to-one with their lists, so the row
                            // index is the list index.
                            Global.gEmpf.RemoveAt(i);
                            break;
                        case Global.eImport.Mandat:
                            Global.gMandat.RemoveAt(i);
                            break;
                        case Global.eImport.Kategorien:
                            Global.gKategorie.RemoveAt(i);
                            break;
                        case Global.eImport.OPOS:
                            Global.gOPOS.RemoveAt(i);
                            break;
                        case Global.eImport.Zahlung:
                            // Payment orders are left alone here; CheckZahlungen prunes them.
                            break;
                    }
                }
                i--;
            }
        }

        /// <summary>
        /// Returns the booking index whose main grid row is iRow, or -1 for a split booking row.
        /// </summary>
        private int UmsIndex(int iRow)
        {
            // Adds one for each booking row plus one per split. Example: booking 0 with two splits
            // and booking 1 with none give rows 0, 1, 2 and 3. For iRow 3 the loop reaches k = 1
            // with iStart = 3 and returns 1. For iRow 1, iStart jumps from 0 to 3, past the row,
            // so it returns -1.
            int iStart = 0;
            for (int k = 0; k < Global.gUms.Count; k++)
            {
                if (iStart == iRow)
                    return k;
                iStart += 1 + Global.gUms[k].SplittBuchungen().Count();
                if (iStart > iRow)
                    return -1;
            }
            // Reached only when iRow lies beyond all booking and split rows.
            return -1;
        }

        /// <summary>
        /// Pairs grid rows with payment orders from the bottom up: the last rows belong to
        /// gAuftraege[1] and the ones above to gAuftraege[0], the order in which
        /// ShowPreviewZahlungXML adds them. The grid must hold exactly one row per order in both
        /// lists. Example: two credits and one debit give rows 0..2; row 2 is debit 0, and rows 1
        /// and 0 are credits 1 and 0.
        /// </summary>
        public void CheckZahlungen()
        {
            int i;
            int iCol = grdVorschau.Items.Count - 1;

            // i runs 1 then 0, so the debits at the bottom are paired before the credits.
            for (i = 1; i > -1; i--)
            {
                for (int j = Global.gAuftraege[i].Count - 1; j > -1; j--)
                {
                    // iCol counts down across both lists, and each list is pruned from its back,
                    // so a removal never shifts an index still to be read.
                    clsVorschau v = (clsVorschau)grdVorschau.Items[iCol--];
                    if (v.isChecked == false)
                        Global.gAuftraege[i].RemoveAt(j);
                }
            }

        }

        /// <summary>
        /// Rebuilds the page from scratch. Items and columns are cleared first, so nothing from a
        /// previous import kind remains. A payment format other than XML, CSV or DTAZV gets columns
        /// but no rows.
        /// </summary>
        public void ShowPreview()
        {
            grdVorschau.Items.Clear();
            grdVorschau.Columns.Clear();

            BuildGridColumns();
            
            switch(Global.gImport)
            {
                case Global.eImport.Umsätze:
                    ShowPreviewUms();
                    break;
                case Global.eImport.Empfänger:
                    ShowPreviewEmpf();
                    break;
                case Global.eImport.Mandat:
                    ShowPreviewMandat();
                    break;
                case Global.eImport.Kategorien:
                    ShowPreviewKategorie();
                    break;
                case Global.eImport.OPOS:
                    ShowPreviewOPOS();
                    break;
                case Global.eImport.Zahlung:
                    if (Global.gFormat == Global.eFormat.XML)
                        ShowPreviewZahlungXML();
                    if (Global.gFormat == Global.eFormat.CSV)
                        ShowPreviewZahlungCSV();
                    else if (Global.gFormat == Global.eFormat.DTAZV)
                        ShowPreviewZahlungDTAZV();
                    break;
            }

        }

        /// <summary>
        /// Picks the header array for the current kind and format, with Umsaetze as the fallback
        /// for unknown kinds. It then adds a check column followed by one text column per header.
        /// </summary>
        void BuildGridColumns()
        {
            string[] array;
            switch (Global.gImport)
            {
                case Global.eImport.Umsätze:
                    if (Global.gFormat == Global.eFormat.CAMT || Global.gFormat == Global.eFormat.XML)
                        array = Umsaetze_XML;
                    else
                        array = Umsaetze; break;
                case Global.eImport.Empfänger:
                    if (Global.gFormat == Global.eFormat.CAMT || Global.gFormat == Global.eFormat.XML)
                        array = Empfaenger_XML;
                    else
                        array = Empfaenger; break;
                case Global.eImport.Mandat:
                    array = Mandat;
                    break;
                case Global.eImport.Kategorien:
                    array = Kategorie;
                    break;
                case Global.eImport.OPOS:
                    array = OPOS;
                    break;
                case Global.eImport.Zahlung:
                    if (Global.gFormat == Global.eFormat.XML)
                        array = Zahlung_XML;
                    else if (Global.gFormat == Global.eFormat.CSV)
                        array = Zahlung_CSV;
                    else
                        array = Zahlung_AZV;
                    break;
                default:
                    array = Umsaetze; break;
            }

            // Add a first Checkbox

            DataGridCheckBoxColumn dgcbox = new DataGridCheckBoxColumn();
            // The check column is read-only; rows are toggled by clicking a row or the header
            // check box instead.
            dgcbox.Binding = new System.Windows.Data.Binding("isChecked".ToString());
            dgcbox.IsReadOnly = true;
            CheckBox chkAll = new CheckBox();
            chkAll.Name = "chkSelectAll";
            chkAll.Checked += new System.Windows.RoutedEventHandler(this.chkSelectAll_Checked);
            chkAll.Unchecked += new System.Windows.RoutedEventHandler(this.chkSelectAll_Unchecked);
            // Set after the handlers are attached, so the Checked handler runs at once. The grid
            // is empty at that point, so nothing changes; each row sets its own isChecked when it
            // is added.
            chkAll.IsChecked = true;
            dgcbox.Header = chkAll;

            // In pass-through mode the check column is hidden, so all rows stay checked unless a
            // row click clears them.
            if (Global.gOptions.XMLPassThrough)
                dgcbox.Visibility = Visibility.Hidden;

            grdVorschau.Columns.Add(dgcbox);


            Style style = new Style();
            style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));

            // Header i lands at index i + 1 of grdVorschau.Columns because the check column sits
            // at index 0. Columns[array.Length] is therefore the last text column.
            for (int i = 0; i < array.Length; i++)
            {
                DataGridTextColumn dg = new DataGridTextColumn();
                dg.Header = array[i];
                // IBAN, BIC and mandate reference columns take their text colour from the row's
                // isIBANOK, isBICOK or isMandatOK flag through StatusToBrushConverter.
                if (array[i].Trim() == "IBAN" || array[i].Trim() == "Kontonummer/IBAN")
                {
                    Style elementStyle = new Style(typeof(TextBlock));
                    elementStyle.Setters.Add(new Setter(TextBlock.ForegroundProperty,
                      new Binding("isIBANOK") { Converter = new StatusToBrushConverter() }
                      ));
                    dg.ElementStyle = elementStyle;
                }
   
                else if (array[i].Trim() == "BIC" || array[i].Trim() == "BLZ/BIC")
                {
                    Style elementStyle = new Style(typeof(TextBlock));
                    elementStyle.Setters.Add(new Setter(TextBlock.ForegroundProperty,
                      new Binding("isBICOK") { Converter = new StatusToBrushConverter() }
                      ));
                    dg.ElementStyle = elementStyle;
                }
                else if (array[i].Trim() == "Mandatsref.")
                {
                    Style elementStyle = new Style(typeof(TextBlock));
                    elementStyle.Setters.Add(new Setter(TextBlock.ForegroundProperty,
                      new Binding("isMandatOK") { Converter = new StatusToBrushConverter() }
                      ));
                    dg.ElementStyle = elementStyle;
                }

                dg.Binding = new System.Windows.Data.Binding(("Spalte" + (i + 1).ToString()).ToString());
                // Amount and balance columns are right-aligned. The substring test also matches
                // Saldo davor and Saldo danach.
                if (array[i].IndexOf("Betrag") > -1 || array[i].IndexOf("Saldo") > -1)
#pragma warning disable 618
                    dg.CellStyle = style;
#pragma warning restore 618
                grdVorschau.Columns.Add(dg);
            }
            // When several files are loaded for an XML payment import, each row's background comes
            // from its file number in Spalte14 via CellColorConverter. The FileNr column itself is
            // hidden.
            if (Global.gfrmImport.d.IsMultiFile(false))
            {
                if (Global.gImport == Global.eImport.Zahlung && Global.gFormat == Global.eFormat.XML)
                {
                    Style style_foreignKey = new Style(typeof(DataGridRow));
                    style_foreignKey.Setters.Add(new Setter(DataGridRow.BackgroundProperty, new Binding("Spalte14") { Converter = new CellColorConverter() }));
                    grdVorschau.RowStyle = style_foreignKey;
                    grdVorschau.Columns[array.Length].Visibility = Visibility.Hidden;
                }
            }

            // The last text column, Kategorie, takes the remaining width.
            if (Global.gImport == Global.eImport.Kategorien)
                grdVorschau.Columns[array.Length].Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);

        }

        /// <summary>
        /// Needs at least one booking, since the first and last are read directly. If the first
        /// date is earlier than the last, bookings are sorted by date alone, and the stable sort
        /// keeps file order within a day. Otherwise same-day bookings are also ordered by Seite,
        /// descending. Both variants sort the raw Buchungsdatum strings.
        /// </summary>
        private void ShowPreviewUms()
        {
            int i = 0;
            bool bIBAN = (Global.gFormat == Global.eFormat.CAMT || Global.gFormat == Global.eFormat.XML);
            int iMax = Global.gUms.Count();
            DateTime dtOld = MibelixProcs.ConvHBCI2Date(Global.gUms[0].Buchungsdatum);
            DateTime dtNew = MibelixProcs.ConvHBCI2Date(Global.gUms[Global.gUms.Count - 1].Buchungsdatum);

            bool bOrderDate = (dtOld < dtNew);
            List<MibelixUmsatz> lstSorted = null;
            if (bOrderDate)
                lstSorted = Global.gUms.OrderBy(si => si.Buchungsdatum).ToList();
            else
                lstSorted = Global.gUms.OrderBy(si => si.Buchungsdatum).ThenByDescending(si => si.Seite).ToList();

            // The sorted list replaces gUms before any row is added, so the row order matches the
            // list for UmsIndex and CheckRows.
            Global.gUms = lstSorted;

            // Runs after sorting, so a missing opening balance is filled on the earliest booking.
            CheckSaldoVorNach();

            Global.NewProgress("Zeige Umsätze", "", true);
            // Vorschau auf dem Bildschirm
            foreach (MibelixUmsatz u in Global.gUms)
            {
                clsVorschau v = new clsVorschau();
                v.Spalte1 = MibelixProcs.ConvHBCI2DateString(u.Buchungsdatum);
                // CAMT and XML files show IBAN/BIC; other formats show account number and bank
                // code in the same two columns.
                if (bIBAN)
                {
                    v.Spalte2 = u.GegenKonto.IBAN;
                    v.Spalte3 = u.GegenKonto.BIC;
                }else
                {
                    v.Spalte2 = u.GegenKonto.Nummer;
                    v.Spalte3 = u.GegenKonto.BLZ;
                }
                v.Spalte4 = MibelixProcs.FormatBetragOut(u.Betrag.Betrag);
                v.Spalte5 = u.VWZ.GetFirst();
                v.Spalte6 = u.Empf.GetFirst();
                v.Spalte7 = MibelixProcs.ConvHBCI2DateString(u.Wertstellungsdatum);
                v.Spalte8 = u.Buchungstext;
                v.Spalte9 = MibelixProcs.FormatBetragOut(u.SaldoVor.Betrag);
                v.Spalte10 = MibelixProcs.FormatBetragOut(u.SaldoNach.Betrag);
                v.Spalte11 = u.Empf.GetText(1);
                v.Spalte12 = u.VWZ.GetText(1);
                v.Spalte13 = u.VWZ.GetText(2);
                v.Spalte14 = u.VWZ.GetText(3);
                v.Spalte15 = u.KategorieString;
                v.Spalte16 = u.Notiz;
                // Main booking rows are always shown as valid; their IBAN and BIC are not checked
                // here.
                v.isBICOK = true;
                v.isIBANOK = true;
                v.isChecked = true;
                grdVorschau.Items.Add(v);

                // Each split becomes an extra row right after its booking. UmsIndex relies on
                // exactly this layout: one row per booking plus one per split.
                if (u.SplittBuchungen().Count() > 0)
                {
                    foreach (MibelixUmsatzSplit s in u.SplittBuchungen())
                    {
                        v = new clsVorschau();
                        v.Spalte1 = MibelixProcs.ConvHBCI2DateString(u.Buchungsdatum);
                        v.Spalte2 = u.GegenKonto.Nummer;
                        // Split rows show the parent's date and account number, with a fixed
                        // marker in place of the bank code. Their validity flags keep their
                        // defaults.
                        v.Spalte3 = "Splitbuchung";
                        v.Spalte4 = MibelixProcs.FormatBetragOut(s.Betrag.Betrag);
                        v.Spalte5 = s.VWZ.GetFirst();
                        v.Spalte6 = s.Name.GetFirst();
                        v.Spalte15 = s.KatName.ToString();
                        v.isChecked = true;
                        grdVorschau.Items.Add(v);
                    }
                }
                i++;
                // Progress is reported every tenth booking. With 25 bookings that is 40 after 10
                // and 80 after 20; the rest ends with CloseProgress.
                if (i % 10 == 0)
                   Global.gfrmImport.SetProgress(i * 100 / iMax, i.ToString() + " Umsätze geladen");
            }
            Global.CloseProgress();
        }

        /// <summary>
        /// One row per recipient, in list order, which CheckDoubleEmpf and CheckRows depend on. The
        /// validity flags are copied from the entry, not computed here.
        /// </summary>
        private void ShowPreviewEmpf()
        {
            // Vorschau auf dem Bildschirm
            foreach (Empfaenger u in Global.gEmpf)
            {
                clsVorschau v = new clsVorschau();
                v.Spalte1 = u.Name1;
                v.Spalte2 = u.Name2;
                v.Spalte3 = u.IBAN;
                v.Spalte4 = u.BIC;
                v.Spalte5 = u.Bankname;
                v.Spalte6 = u.VWZ.GetFirst();
                v.Spalte7 = u.VWZ.GetText(1);
                v.Spalte8 = u.Strasse;
                v.Spalte9 = u.Ort;
                v.Spalte10 = u.Telefon;
                v.Spalte11 = u.Mandatsref;
                v.Spalte12 = u.DtOfSgntr;
                v.Spalte13 = u.Sequenz;
                v.isChecked = true;
                v.isIBANOK = u.IBANOK;
                v.isBICOK = u.BICOK;
                v.isMandatOK = u.MandatOK;
                grdVorschau.Items.Add(v);
            }
        }
        /// <summary>
        /// One row per mandate. No validity flags are set, so mandate rows keep their defaults.
        /// </summary>
        private void ShowPreviewMandat()
        {
            foreach (Mandat u in Global.gMandat)
            {
                clsVorschau v = new clsVorschau();
                v.Spalte1 = u.Name1;
                v.Spalte2 = u.Name2;
                v.Spalte3 = u.IBAN;
                v.Spalte4 = u.BIC;
                v.Spalte5 = u.Mandatsref;
                v.Spalte6 = u.DtOfSgntr;
                v.Spalte7 = u.Sequenz;
                v.isChecked = true;
                grdVorschau.Items.Add(v);
            }
        }
        private void ShowPreviewKategorie()
        {
            foreach (MibelixKategorieDaten k in Global.gKategorie)
            {
                clsVorschau v = new clsVorschau();
                if (k.Einnahme)
                    v.Spalte1 = "Ja";
                else
                    v.Spalte1 = "Nein";
                v.Spalte2 = k.Name;
                v.isChecked = true;
                grdVorschau.Items.Add(v);
            }
        }
        /// <summary>
        /// Due date and date are shown as stored strings; only the amount is formatted.
        /// </summary>
        private void ShowPreviewOPOS()
        {
            foreach (OPOS o in Global.gOPOS)
            {
                clsVorschau v = new clsVorschau();
                v.Spalte1 = o.Name;
                v.Spalte2 = o.BelegNr;
                v.Spalte3 = o.VWZ.GetFirst();
                v.Spalte4 = o.Faellig;
                v.Spalte5 = MibelixProcs.FormatBetragOut(o.Betrag);
                v.Spalte6 = o.Datum;
                v.isChecked = true;
                grdVorschau.Items.Add(v);
            }
        }
        /// <summary>
        /// Checks both order lists first, so the flags copied into each row are current. It then
        /// adds the credits of list 0 followed by the debits of list 1 and sums each kind. It keeps
        /// the first execution date found and the first debit's order type, and finally sets the
        /// import options and passes sums, date and type to the options page.
        /// </summary>
        private void ShowPreviewZahlungXML()
        {
            long iCond = 1;
            long iDateiNr = 1;
            m_GutSumme = 0.0;
            m_LasSumme = 0.0;
            string strAusfDatum = "01.01.1990";
            string sTyp = "";
            // With two lists, mandate references and signature dates are checked as well.
            PruefeEinzelAuftraege(2);
            for (int j = 0; j < 2; j++)
            {
                foreach (MibelixAuftrag a in Global.gAuftraege[j])
                {
                    clsVorschau v = new clsVorschau();
                    // 01.01.1990 marks that no date has been found yet; the first order with a
                    // date fixes it for the whole preview.
                    if (strAusfDatum == "01.01.1990" || strAusfDatum == "")
                        strAusfDatum = a.AusfDatum; 
                    v.Spalte1 = j < 1 ? "Gutschrift" : "Lastschrift";
                    v.Spalte2 = a.GegenKonto.IBAN;
                    v.Spalte3 = a.GegenKonto.BIC;
                    v.Spalte4 = MibelixProcs.FormatBetragOut(a.Betrag.Betrag);
                    if (j > 0)
                        m_LasSumme += MibelixProcs.BetragWert(a.Betrag.Betrag);
                    else
                        m_GutSumme += MibelixProcs.BetragWert(a.Betrag.Betrag);
                    v.Spalte5 = a.Verwendungszweck;
                    v.Spalte6 = a.Empfaenger;
                    v.Spalte7 = a.Mandatsref;
                    v.Spalte8 = MibelixProcs.ConvHBCI2DateString(a.DtOfSgntr);
                    v.Spalte9 = a.SequenceTyp;
                    v.Spalte10 = a.GläubigerID;
                    v.Spalte11 = a.MsgId;
                    v.Spalte12 = a.PmtInfId;
                    v.Spalte13 = a.EndToEndID;
                    // Spalte14 is a running group number, starting from 1, that grows whenever
                    // DateiNr changes from one order to the next. Example: DateiNr 1, 1, 3, 3, 1
                    // gives 1, 1, 2, 2, 3. If the very first order has DateiNr 2, its group number
                    // is already 2.
                    if (iCond != a.DateiNr)
                    {
                        iCond = a.DateiNr;
                        iDateiNr++;
                    }
                    v.Spalte14 = iDateiNr.ToString();
                    // The order type for the options page comes from the first debit; credits
                    // never set it.
                    if (j > 0 && sTyp == "")
                        sTyp = a.AuftragTyp;
                    v.isChecked = true;
                    v.isIBANOK = a.IBANOK;
                    v.isBICOK = a.BICOK;
                    v.isMandatOK = a.MandatOK;
                    grdVorschau.Items.Add(v);
                }
            }
            // A second check on the displayed IBAN and BIC texts; it can only clear row flags.
            PruefeEinzelAuftraege2();
            m_ZahlDate = strAusfDatum != "" ? Convert.ToDateTime(MibelixProcs.ConvHBCI2Date(strAusfDatum)) : DateTime.Now;
            MibelixOption.SetSetting(Global.gBancoPathFlag, Global.gDateiname);
            
            Global.gOptions.Saldo = false;
            Global.gOptions.Profil = false;
            Global.gOptions.ShowDate = true;
            Global.gOptions.Summe = true;
            Global.gOptions.GutLast = false;
            Global.gOptions.Sammel = true;
            Global.gOptions.ZuAuftraege = true;
            Global.gOptions.Typ = 0;
            // Passes a zero balance, the execution date, both sums and the debit type to the
            // options page.
            Global.gfrmImport.o.SetValues(0.0, m_ZahlDate, m_GutSumme, m_LasSumme, sTyp);
        }
        /// <summary>
        /// Shows only the orders of list 0, and shows and sums every one of them as a credit. The
        /// options page gets a zero debit sum and the first order's normalized type.
        /// </summary>
        private void ShowPreviewZahlungCSV()
        {
            string strAusfDatum = "01.01.1990";
            m_GutSumme = 0.0;
            m_LasSumme = 0.0;
            string sTyp = "";
            bool bIBAN = false;

            // Prüfung, ob DTA oder IBAN
            foreach (MibelixAuftrag a in Global.gAuftraege[0])
            {   
                // Only non-empty fields count. The loop stops at the first one that is not purely
                // numeric, so one such IBAN switches the whole file to IBAN columns.
                if (a.GegenKonto.IBAN != null && a.GegenKonto.IBAN != "")
                    bIBAN = !Global.isNumeric(a.GegenKonto.IBAN);
                if (bIBAN)
                    break;
            }
            // Only list 0 is checked, so the mandate checks in PruefeEinzelAuftraege are skipped.
            if( bIBAN)
                PruefeEinzelAuftraege(1);

            foreach (MibelixAuftrag a in Global.gAuftraege[0])
            {
                // Reset for each order, so each row's due column shows its own date. After the
                // loop the variable holds the last order's date, not the first.
                strAusfDatum = "01.01.1990";
                clsVorschau v = new clsVorschau();
                // An order without an execution date takes its due date, and the order itself is
                // changed.
                if (a.AusfDatum == "" && a.Faellig != "")
                    a.AusfDatum = a.Faellig;
                if (strAusfDatum == "01.01.1990" || strAusfDatum == "")
                    strAusfDatum = a.AusfDatum;
                strAusfDatum = MibelixProcs.ConvHBCI2DateString(strAusfDatum);
                v.Spalte1 = a.Empfaenger;
                if (bIBAN)
                {
                    v.Spalte2 = a.GegenKonto.IBAN;
                    v.Spalte3 = a.GegenKonto.BIC;
                }
                else
                {
                    v.Spalte2 = a.GegenKonto.Nummer;
                    v.Spalte3 = a.GegenKonto.BLZ;
                }
                v.Spalte4 = MibelixProcs.FormatBetragOut(a.Betrag.Betrag);
                m_GutSumme += MibelixProcs.BetragWert(a.Betrag.Betrag);
                v.Spalte5 = a.Verwendungszweck;
                v.Spalte6 = strAusfDatum;
                v.Spalte7 = a.Mandatsref;
                // A signature date without a dot is converted to display form; a dotted one is
                // shown unchanged.
                if( a.DtOfSgntr.IndexOf(".") < 0)
                    v.Spalte8 = MibelixProcs.ConvHBCI2DateString(a.DtOfSgntr);
                else
                    v.Spalte8 = a.DtOfSgntr;
                v.Spalte9 = a.SequenceTyp;
                v.Spalte10 = a.GläubigerID;
                // The type is normalized and written back into the order. The first order's type
                // goes to the options page.
                a.AuftragTyp = CheckTyp(a.AuftragTyp);
                if (sTyp == "")
                    sTyp = a.AuftragTyp;
                v.isChecked = true;
                v.isIBANOK = a.IBANOK;
                v.isBICOK = a.BICOK;
                v.isMandatOK = a.MandatOK;

                grdVorschau.Items.Add(v);
            }
            // The last order's date is converted again only if it still has no dot; an empty date
            // falls back to now.
            if( strAusfDatum.IndexOf(".") < 0)
                strAusfDatum = MibelixProcs.ConvHBCI2DateString(strAusfDatum);
            m_ZahlDate = strAusfDatum != "" ? Convert.ToDateTime(strAusfDatum) : DateTime.Now;
            Global.gOptions.Saldo = false;
            Global.gOptions.ShowDate = true;
            Global.gOptions.Summe = true;
            Global.gOptions.GutLast = true;
            Global.gOptions.Sammel = true;
            Global.gOptions.ZuAuftraege = true;
            Global.gOptions.Typ = 1;
            Global.gfrmImport.o.SetValues(0.0, m_ZahlDate, m_GutSumme, 0.0, sTyp );
        }
        /// <summary>
        /// Shows the single order held in Global.gDTAZVData. The reference text comes from
        /// VWZ.GetAll and the date is in the current culture's short form.
        /// </summary>
        private void ShowPreviewZahlungDTAZV()
        {
            clsVorschau v = new clsVorschau();
            v.Spalte1 = Global.gDTAZVData.GegenKonto.BIC;
            v.Spalte2 = Global.gDTAZVData.GegenKonto.IBAN;
            v.Spalte3 = MibelixProcs.FormatBetragOut(Global.gDTAZVData.Betrag.Betrag);
            v.Spalte4 = Global.gDTAZVData.Betrag.Waehrung;
            v.Spalte5 = Global.gDTAZVData.Empfaenger.Name;
            v.Spalte6 = Global.gDTAZVData.VWZ.GetAll();
            v.Spalte7 = Global.gDTAZVData.AusfDatum.Date.ToShortDateString();
            v.isChecked = true;
            grdVorschau.Items.Add(v);
            MibelixOption.SetSetting(Global.gBancoPathFlag, Global.gDateiname);

        }
        /// <summary>
        /// Maps the type without regard to case: COR1 stays COR1, B2B and FIRMEN become B2B, and
        /// anything else, including an empty string, becomes CORE. Example: b2b gives B2B, core1
        /// gives CORE.
        /// </summary>
        private string CheckTyp( string sTyp)
        {
            string sRetTyp;
            switch (sTyp.ToUpper())
            {
                case "COR1":
                    sRetTyp = "COR1";
                    break;
                case "B2B":
                case "FIRMEN":
                    sRetTyp = "B2B";
                    break;
                default:
                    sRetTyp = "CORE";
                    break;
            }
            return sRetTyp;
        }
        /// <summary>
        /// Affects only the rows present when the header box changes.
        /// </summary>
        private void chkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            foreach (clsVorschau v in grdVorschau.Items)
            {
                v.isChecked = true;
            }
        }

        private void chkSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (clsVorschau v in grdVorschau.Items)
            {
                v.isChecked = false;
            }
        }

        /// <summary>
        /// A click on any row toggles that row's check, since the check column itself is read-only.
        /// Without a selection nothing happens, and any exception while toggling is ignored.
        /// </summary>
        private void grdVorschau_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                clsVorschau v;
                if (grdVorschau.SelectedIndex < 0)
                    return;
                v = (clsVorschau)grdVorschau.Items[grdVorschau.SelectedIndex];
                v.isChecked = !v.isChecked;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Checks the orders in the first iEnd lists (1 = credits, 2 = credits and debits) and
        /// resets each order's IBANOK, BICOK and MandatOK to true before testing. The counts decide
        /// the warning text and whether the user is offered BIC replacement.
        /// </summary>
        private static void PruefeEinzelAuftraege(int iEnd, bool bVerbose = true)
        {
            int ibANNOk = 0;
            int ibICnOk = 0;
            int iMandNOk = 0;
            int iLen = 0;
            string sProposedBIC = "";
            for (int j = 0; j < iEnd; j++)
            {
                foreach (MibelixAuftrag a in Global.gAuftraege[j])
                {
                    a.IBANOK = true;
                    a.BICOK = true;

                    a.MandatOK = true;
                    sProposedBIC = "";
                    if (!SepaCheck.CheckIBANBIC(a.GegenKonto.IBAN, ref sProposedBIC))
                    {
                        ibANNOk++;
                        a.IBANOK = false;
                    }
                    sProposedBIC = sProposedBIC.Trim();
                    if (a.GegenKonto.IBAN.Length > 2)
                    {
                        // A DE IBAN of any length other than 22 fails even if the check above
                        // passed; IBANs of two characters or fewer skip this test.
                        if (a.GegenKonto.IBAN.Substring(0, 2) == "DE" && a.GegenKonto.IBAN.Length != 22)
                        {
                            ibANNOk++;
                            a.IBANOK = false;
                        }
                    }

                    // 3. Prüfung BIC
                    iLen = a.GegenKonto.BIC.Length;
                    // An empty BIC passes the length test. The comparison below covers only 8/11
                    // and 11/11 length pairs, so an empty BIC is never marked wrong.
                    if (iLen > 0 && iLen != 8 && iLen != 11)
                    {
                        ibICnOk++;
                        a.BICOK = false;
                    }
                    else if (sProposedBIC != "" && a.GegenKonto.BIC != sProposedBIC)
                    {
                        // An 8-character BIC equal to the proposal without its XXX suffix is
                        // completed to the proposal. Any other 8-character BIC that differs from
                        // an 11-character proposal is wrong. Example: given ABCDEFGH and proposed
                        // ABCDEFGHXXX, ABCDEFGHXXX is stored.
                        if (sProposedBIC.Length == 11 && a.GegenKonto.BIC.Length == 8)
                        {
                            if (a.GegenKonto.BIC == sProposedBIC.Substring(0, 8) && sProposedBIC.Substring(8, 3) == "XXX")
                                a.GegenKonto.BIC = sProposedBIC;
                            else
                            {
                                ibICnOk++;
                                a.BICOK = false;
                            }
                        }
                        else if (sProposedBIC.Length == 8 && a.GegenKonto.BIC.Length == 11)
                        {
                            if (a.GegenKonto.BIC.Substring(8, 3) == "XXX" && a.GegenKonto.BIC.Substring(0, 8) != sProposedBIC)
                            {
                                ibICnOk++;
                                a.BICOK = false;
                            }
                        }
                        else if (sProposedBIC.Length == 11 && a.GegenKonto.BIC.Length == 11)
                        {
                            if (sProposedBIC.Substring(8, 3) == "XXX" && sProposedBIC.Substring(0, 8) != a.GegenKonto.BIC.Substring(0, 8))
                            {
                                ibICnOk++;
                                a.BICOK = false;
                            }
                            else
                                a.GegenKonto.BIC = sProposedBIC;

                        }
                    }

                    // Mandate checks run only when debits are included. An empty reference is
                    // counted for the warning but leaves MandatOK set; a signature date later than
                    // now is counted and also clears it.
                    if (iEnd > 1)
                    {
                        if (a.Mandatsref == "")
                            iMandNOk++;
                        if (a.DtOfSgntr != "")
                        {
                            if (MibelixProcs.ConvHBCI2Date(a.DtOfSgntr) > DateTime.Now)
                            {
                                iMandNOk++;
                                a.MandatOK = false;
                            }
                        }
                    }
                }
            }
            // The summary appears only if bVerbose is set and something failed. The BIC
            // replacement question follows whenever any BIC failed, whatever bVerbose says.
            if (bVerbose && ( iMandNOk > 0 || ibANNOk > 0 || ibICnOk > 0))
            {
                string sMsg = "Bitte beachten Sie, dass:" + Environment.NewLine;
                if (iMandNOk > 0)
                    sMsg = sMsg + "- nicht alle Einzelaufträge eine Mandatsreferenz enthalten." + Environment.NewLine;
                if (ibANNOk > 0)
                    sMsg = sMsg + "- nicht alle IBANs gültig sind." + Environment.NewLine;
                if (ibICnOk > 0)
                    sMsg = sMsg + "- nicht alle BICs gültig sind." + Environment.NewLine;

                sMsg = sMsg + Environment.NewLine + "Die betreffenden Einzelaufträge sind rot markiert." + Environment.NewLine;
                sMsg += "Sie können diese trotzdem importieren und bearbeiten.";

                MessageBox.Show(sMsg, "Prüfe Einträge");
            }

            if (ibICnOk > 0)
            {
                if (MessageBox.Show("Möchten Sie die ungültige BICs mit die richtigen soweit möglich ersetzen?", "Prüfe Einträge", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    ChangeBICs(iEnd);
            }

        }

        /// <summary>
        /// Unlike the check above, the current BIC is passed in as the starting value, and
        /// CheckIBANBIC may change it by reference. A non-empty BIC that comes back different is
        /// replaced and marked valid. Empty BICs stay empty, and the IBAN and mandate flags are not
        /// touched.
        /// </summary>
        private static void ChangeBICs(int iEnd)
        {
            string sProposedBIC = "";
            for (int j = 0; j < iEnd; j++)
            {
                foreach (MibelixAuftrag a in Global.gAuftraege[j])
                {
                    sProposedBIC = a.GegenKonto.BIC;
                    SepaCheck.CheckIBANBIC(a.GegenKonto.IBAN, ref sProposedBIC);
                    if (a.GegenKonto.BIC != "" && sProposedBIC != a.GegenKonto.BIC)
                    {
                        a.GegenKonto.BIC = sProposedBIC;
                        a.BICOK = true;
                    }
                }
            }
        }

        /// <summary>
        /// Re-checks the row texts in Spalte2 and Spalte3, which hold IBAN and BIC in the XML
        /// payment layout. It only ever clears isIBANOK or isBICOK and changes neither the orders
        /// nor the displayed text.
        /// </summary>
        private void PruefeEinzelAuftraege2()
        {
            string strIBAN, strBIC;
            int ibANNOk = 0;
            int ibICnOk = 0;
            strIBAN = "";
            strBIC = "";
            foreach (clsVorschau v in grdVorschau.Items)
            {
                strIBAN = v.Spalte2;
                strBIC = v.Spalte3;
                // strBIC starts as the displayed BIC and afterwards holds what CheckIBANBIC
                // returns. The length test and the comparisons below use that returned value
                // against the displayed one.
                if (!SepaCheck.CheckIBANBIC(strIBAN, ref strBIC))
                {
                    ibANNOk++;
                    v.isIBANOK = false;
                }
                if (strIBAN.Length > 2)
                {
                    if (strIBAN.Length != 22 && strIBAN.Substring(0, 2) == "DE")
                    {
                        ibANNOk++;
                        v.isIBANOK = false;
                    }
                }
                if (strBIC.Length != 0 && strBIC.Length != 8 && strBIC.Length != 11)
                {
                    ibICnOk++;
                    v.isBICOK = false;
                }
                // These comparisons run only when the returned BIC is non-empty and differs from
                // the displayed one.
                if (strBIC != "" && strBIC != v.Spalte3)
                {
                    if (strBIC.Length == 11 && v.Spalte3.Length == 8)
                    {
                        if (strBIC.Substring(8, 3) == "XXX" && strBIC.Substring(0, 8) != v.Spalte3)
                        {
                            ibICnOk++;
                            v.isBICOK = false;
                        }
                    }
                    else if (strBIC.Length == 8 && v.Spalte3.Length == 11)
                    {
                        if (v.Spalte3.Substring(8, 3) == "XXX" && v.Spalte3.Substring(0, 8) != strBIC)
                        {
                            ibICnOk++;
                            v.isBICOK = false;
                        }
                    }
                    else if (strBIC.Length == 11 && v.Spalte3.Length == 11)
                    {
                        if (strBIC.Substring(8, 3) == "XXX" && strBIC.Substring(0, 8) == v.Spalte3.Substring(0, 8))
                        {
                            ibICnOk++;
                            v.isBICOK = false;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Fills a missing opening balance on the first booking from its closing balance minus its
        /// amount, then sends that opening balance to the options page. Example: closing balance
        /// 1000.00 and amount -250.00 give 1250.00. When both balances are missing, nothing is
        /// derived. Needs at least one booking.
        /// </summary>
        private static void CheckSaldoVorNach()
        {
            string sVon = Global.gUms[0].SaldoNach.Betrag;
            string sBis = Global.gUms[0].SaldoVor.Betrag;
            if (string.IsNullOrEmpty(sBis))
            {
                if (!string.IsNullOrEmpty(sVon))
                {
                    string sWert = Global.gUms[0].Betrag.Betrag;
                    double dWert = MibelixProcs.BetragWert(sWert);
                    double dVon = MibelixProcs.BetragWert(sVon);
                    dVon -= dWert;
                    Global.gUms[0].SaldoVor.Betrag = MibelixProcs.Betrag2String(dVon);

                }
            }
            // Any exception here is ignored, so the preview goes on without the balance reaching
            // the options page.
            try
            {
                Global.gfrmImport.o.SetValues(MibelixProcs.BetragWert(Global.gUms[0].SaldoVor.Betrag), DateTime.Now, 0.0, 0.0, "");
            }
            catch 
            { 
            }

        }
        #endregion

    }

}
