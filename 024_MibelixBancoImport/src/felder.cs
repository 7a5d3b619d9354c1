/*
 * Lets the user pair the target fields of the current data kind with the columns of the import
 * file, save and reload those pairings as profiles, and start parsing. Three grids hold the state:
 * grdBanCo lists target names not yet used, grdIn lists the file's columns from the header line
 * with a preview value from the second line, and grdZuord holds the chosen pairs. grd_Loaded fills
 * all three, btnZuord and btnZuordDel move rows between them, and btnLoad rebuilds them from a
 * stored profile. Plausi then turns grdZuord into column indexes in Global.gCSVFields and calls
 * the parser chosen by Global.gImport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Db;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Import
{
    /// <summary>
    /// Interaktionslogik für felder.xaml
    /// </summary>
    public partial class Felder : MibelixWizardPage
    {
        /// <summary>
        /// Target name that stays in grdBanCo when it is assigned, so it can be paired with several
        /// file columns; btnLoad_Click also never removes it from grdBanCo.
        /// </summary>
        private const string STR_SONSTIGES = "(sonstiges)";

        /// <summary>
        /// Row type shared by all three grids; each grid fills only the properties it needs, and
        /// btnZuord_Click and btnZuordDel_Click build new instances instead of moving the selected
        /// ones.
        /// </summary>
        public class clsGridRowItem
        {
            /// <summary>
            /// Target field name from one of the arrays below; it stays null on rows created for
            /// grdIn.
            /// </summary>
            public string NameBanCo { get; set; }
            /// <summary>
            /// Header text of the file column, taken from the first line after double quotes are
            /// removed; btnLoad_Click matches saved pairs against this text.
            /// </summary>
            public string NameIn { get; set; }
            /// <summary>
            /// Value of the same column on the second line, or on the first line when the file has
            /// only one.
            /// </summary>
            public string Vorschau { get; set; }
            /// <summary>
            /// Zero-based column position in the file, and the value AllocateFields stores; the
            /// third column gives 2.
            /// </summary>
            public int ID { get; set; }
            /// <summary>
            /// One-based column number, set only in LoadImportGrid; rows recreated by
            /// btnZuordDel_Click keep 0.
            /// </summary>
            public int Pos { get; set; }
        }

        /// <summary>
        /// These strings must match the case labels in AllocateFields exactly. Names without a
        /// field in gCSVFields (such as "Art" or "MsgId") are listed but never reach it.
        /// </summary>
        private string[] Umsaetze = new string[] { "Name 1", "Name 2", "IBAN/Kontonummer", "BIC/Bankleitzahl", "Export-Bankname", "Export-Kontonummer",
            "Betrag", "Währung", "Verwendungszweck", "Wertstellungsdatum", "Buchungsdatum", "Saldo davor", "Saldo danach",
            "Buchungstext", "Textschlüssel", "Kategorie", "Kategorie-Name", "Notizen", "Anzahl Splittbuchungen", "Auszugnummer",
            "Auszugseite", "Buchungs-ID", "Verwendungszweck 2", "Verwendungszweck 3", "Verwendungszweck 4", "Verwendungszweck 5" };
        private long[] UmsIndex = new long[] { 0L, 1L, 2L, 3L, 4L, 5L, 6L, 7L, 8L, 9L, 10L, 11L, 12L, 13L, 14L, 15L, 16L, 17L, 18L, 19L, 20L, 21L, 22L, 23L, 24L, 25L };
        /// <summary>
        /// Also used for mandate imports (dMAN), as LoadBanCoGrid shows.
        /// </summary>
        private string[] Empfaenger = new string[] { "Name 1", "Name 2", "IBAN/Kontonummer", "BIC/Bankleitzahl", "Institut", "Institut-Ort",
            "Betrag", "Währung", "Verwendungszweck", "Strasse", "Ort", "Telefon", "Mandatsreferenz", "Ausstellungsdatum", "Sequenz", "Notizen" };
        private long[] EmpfIndex = new long[] { 0L, 1L, 2L, 3L, 4L, 5L, 6L, 7L, 8L, 9L, 10L, 11L, 12L, 13L, 14L, 15L };
        private string[] Kategorien = new string[] { "Einnahmen", "Kategorie" };
        private long[] KatIndex = new long[] { 0L, 1L };

        private string[] MultiPay = new string[] { "Bezeichnung", "Name", "IBAN/Kontonummer", "BIC/Bankleitzahl", "Institut", "Institut-Ort", "Betrag",
            "Währung", "Erstmals", "Letztmals", "Turnus", "Fällig", "Textschlüssel", "Gruppe", "Verwendungszweck" };
        private long[] MultiPayIndex = new long[] { 0L, 1L, 2L, 3L, 4L, 5L, 6L, 7L, 8L, 9L, 10L, 11L, 12L, 13L, 14L };

        private string[] Zahlungen = new string[] { "Art", "IBAN/Kontonummer", "BIC/Bankleitzahl", "Betrag", "Währung", "Erstmals", "Letztmals",
            "Turnus", "Fällig", "Verwendungszweck", "Name", "Mandatsreferenz", "Mandatsdatum", "Sequenz", "Gläubiger-ID", "MsgId", "PmtInfId" };
        private long[] ZahlIndex = new long[] { 0L, 1L, 2L, 3L, 4L, 5L, 6L, 7L, 8L, 9L, 10L, 11L, 12L, 13L, 14L, 15L };

        private string[] OPOS = new string[] { "Kundennummer", "Verwendungszweck", "Name", "BelegNr", "Betrag", "Währung", "Datum", "Fällig" };
        private long[] OPOSIndex = new long[] { 0L, 1L, 2L, 3L, 4L, 5L, 6L, 7L };

        public Felder()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Needs at least one pair in grdZuord, stores the column mapping, then parses
        /// Global.gDateiname with the parser for Global.gImport. The parser's result is returned;
        /// for any Global.gImport value not in the switch, res stays false.
        /// </summary>
        public override bool Plausi()
        {
            const string pc_AllocMess = "Bitte die Felder zuordnen";
            bool res = false;
            if (grdZuord.Items.Count < 1)
            {
                MessageBox.Show(pc_AllocMess, "Felder zuordnen", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            else
            {
                // Fills Global.gCSVFields from grdZuord before any parser runs.
                AllocateFields();
                Import.mbAllocateFields = false;
                switch (Global.gImport)
                {
                    case Global.eImport.Umsätze:
                        res = Import.ParseUms(Global.gDateiname);
                        break;
                    case Global.eImport.Empfänger:
                        res = Import.ParseEmpf(Global.gDateiname);
                        break;
                    case Global.eImport.Mandat:
                        res = Import.ParseMandat(Global.gDateiname);
                        break;
                    case Global.eImport.Kategorien:
                        res = Import.ParseKategorie(Global.gDateiname);
                        break;
                    case Global.eImport.Zahlung:
                        res = Import.ParseZahlung(Global.gDateiname);
                        break;
                    case Global.eImport.OPOS:
                        res = Import.ParseOPOS(Global.gDateiname);
                        break;
                }
                // The preview is requested only when the parse returned true.
                if (res)
                    Global.gfrmImport.v.ShowPreview();
                return res;
            }
        }

        /// <summary>
        /// Stores the pairs in grdZuord as one row of table Daten with Typ 8, the type LoadProfiles
        /// reads back. A name already in cboProfil cancels with a message; the comparison is exact,
        /// so "Bank" and "bank" count as different names.
        /// </summary>
        public void SaveProfile(string sName)
        {
            foreach (ComboBoxItem cb in cboProfil.Items)
            {
                if (cb.Content.ToString() == sName)
                {
                    MessageBox.Show("Einen Profil mit diesen Namen existiert bereits.", "Profil speichern", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;          // Profilname existiert schon
                }
            }

            // The field-set constant is stored second so that LoadProfiles lists the profile only
            // for the same data kind; for any kind not listed here, such as dMAN, nothing is
            // saved.
            string sFelder = "";
            switch (Global.gDaten)
            {
                case Global.eDaten.dUMS: sFelder = Constants.EXP_FELD_UMS; break;
                case Global.eDaten.dEMP: sFelder = Constants.EXP_FELD_EMP; break;
                case Global.eDaten.dKAT: sFelder = Constants.EXP_FELD_KAT; break;
                case Global.eDaten.dWKZ: sFelder = Constants.EXP_FELD_WKZ; break;
                case Global.eDaten.dZSS: sFelder = Constants.EXP_FELD_ZSS; break;
                case Global.eDaten.dOPS: sFelder = Constants.EXP_FELD_OPS; break;
                default: return;
            }

            // Layout: name, field-set constant, then one "ID;NameBanCo;NameIn" entry per pair, all
            // joined by tabs. Example: profile "P1" with column ID 3 paired to Betrag under header
            // "Umsatz" gives "P1<TAB>constant<TAB>3;Betrag;Umsatz".
            int i = 2;
            string[] data = new string[grdZuord.Items.Count + 2];
            data[0] = sName;
            data[1] = sFelder;
            foreach (Felder.clsGridRowItem akt in grdZuord.Items)
            {
                data[i] = akt.ID.ToString() + ";" + akt.NameBanCo + ";" + akt.NameIn;
                i++;
            }
            string sData = string.Join('\t'.ToString(), data);
            RecordSet rs = new RecordSet();
            // The new row ID comes from Global.GetMax on column ID of Daten.
            int id = Global.GetMax("ID", "Daten", true);
            // Single quotes in the profile text are doubled so they stay inside the SQL string
            // literal; the date is written in the current culture's short format.
            string sSQL = "INSERT INTO Daten (ID, Daten, Datum, Typ) VALUES (" + id.ToString() + ", '" + sData.Replace("'", "''") + "', '" + DateTime.Now.ToShortDateString() + "', " + 8.ToString() + ")";
            Global.gDB.Execute(sSQL);
        }

        /// <summary>
        /// Translates each pair in grdZuord into a column index on Global.gCSVFields, chosen by the
        /// target name. Several names share a field (Empfängername, Name and Name 1 set Name1;
        /// Verwendungszweck and Verwendungszweck 1 set VWZIndex[0]; Mandatsdatum and
        /// Ausstellungsdatum set DtOfSgntr), so when two such pairs exist the later row in grdZuord
        /// wins. Names without a case are ignored. Example: "Verwendungszweck 3" paired with column
        /// ID 7 sets VWZIndex[2] = 7.
        /// </summary>
        private void AllocateFields()
        {
            // A new instance is created on every call, so indexes from an earlier mapping do not
            // carry over; fields without a pair keep what Clear sets.
            Global.gCSVFields = new Global.csvFields();
            Global.gCSVFields.Clear();

            foreach (Felder.clsGridRowItem akt_gridrowitem in grdZuord.Items)
            {
                string aktName = akt_gridrowitem.NameBanCo;
                switch (aktName)
                {
                    case "Kontonummer":
                        Global.gCSVFields.Konto = akt_gridrowitem.ID;
                        break;
                    case "IBAN/Kontonummer":
                        Global.gCSVFields.IBAN = akt_gridrowitem.ID;
                        break;
                    case "Bankleitzahl":
                        Global.gCSVFields.BLZ = akt_gridrowitem.ID;
                        break;
                    case "BIC/Bankleitzahl":
                        Global.gCSVFields.BIC = akt_gridrowitem.ID;
                        break;
                    case "Empfängername":
                        Global.gCSVFields.Name1 = akt_gridrowitem.ID;
                        break;
                    case "Name":
                        Global.gCSVFields.Name1 = akt_gridrowitem.ID;
                        break;
                    case "Name 1":
                        Global.gCSVFields.Name1 = akt_gridrowitem.ID;
                        break;
                    case "Name 2":
                        Global.gCSVFields.Name2 = akt_gridrowitem.ID;
                        break;
                    case "Institut":
                        Global.gCSVFields.BankName = akt_gridrowitem.ID;
                        break;
                    case "Strasse":
                        Global.gCSVFields.Strasse = akt_gridrowitem.ID;
                        break;
                    case "Ort":
                        Global.gCSVFields.Ort = akt_gridrowitem.ID;
                        break;
                    case "Telefon":
                        Global.gCSVFields.Telefon = akt_gridrowitem.ID;
                        break;
                    // Verwendungszweck slots 1 to 14 map to VWZIndex 0 to 13.
                    case "Verwendungszweck":
                        Global.gCSVFields.VWZIndex[0] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 1":
                        Global.gCSVFields.VWZIndex[0] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 2":
                        Global.gCSVFields.VWZIndex[1] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 3":
                        Global.gCSVFields.VWZIndex[2] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 4":
                        Global.gCSVFields.VWZIndex[3] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 5":
                        Global.gCSVFields.VWZIndex[4] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 6":
                        Global.gCSVFields.VWZIndex[5] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 7":
                        Global.gCSVFields.VWZIndex[6] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 8":
                        Global.gCSVFields.VWZIndex[7] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 9":
                        Global.gCSVFields.VWZIndex[8] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 10":
                        Global.gCSVFields.VWZIndex[9] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 11":
                        Global.gCSVFields.VWZIndex[10] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 12":
                        Global.gCSVFields.VWZIndex[11] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 13":
                        Global.gCSVFields.VWZIndex[12] = akt_gridrowitem.ID;
                        break;
                    case "Verwendungszweck 14":
                        Global.gCSVFields.VWZIndex[13] = akt_gridrowitem.ID;
                        break;
                    case "Buchungsdatum":
                        Global.gCSVFields.BuchDat = akt_gridrowitem.ID;
                        break;
                    case "Wertstellungsdatum":
                        Global.gCSVFields.WertDat = akt_gridrowitem.ID;
                        break;
                    case "Betrag":
                        Global.gCSVFields.Betrag = akt_gridrowitem.ID;
                        break;
                    case "Währung":
                        Global.gCSVFields.Waehrung = akt_gridrowitem.ID;
                        break;
                    case "Saldo davor":
                        Global.gCSVFields.SaldoVor = akt_gridrowitem.ID;
                        break;
                    case "Saldo danach":
                        Global.gCSVFields.SaldoNach = akt_gridrowitem.ID;
                        break;
                    case "Buchungstext":
                        Global.gCSVFields.BuchText = akt_gridrowitem.ID;
                        break;
                    case "Kategorie":
                        Global.gCSVFields.Kat = akt_gridrowitem.ID;
                        break;
                    case "Kategorie-Name":
                        Global.gCSVFields.KatName = akt_gridrowitem.ID;
                        break;
                    case "Einnahmen":
                        Global.gCSVFields.Einnahmen = akt_gridrowitem.ID;
                        break;
                    case "Institut-Ort":
                        Global.gCSVFields.BankOrt = akt_gridrowitem.ID;
                        break;
                    case "Erstmals":
                        Global.gCSVFields.Erstmal = akt_gridrowitem.ID;
                        break;
                    case "Letztmals":
                        Global.gCSVFields.Letztmal = akt_gridrowitem.ID;
                        break;
                    case "Turnus":
                        Global.gCSVFields.Turnus = akt_gridrowitem.ID;
                        break;
                    case "Fällig":
                        Global.gCSVFields.Faellig = akt_gridrowitem.ID;
                        break;
                    case "Textschlüssel":
                        Global.gCSVFields.TextSchl = akt_gridrowitem.ID;
                        break;
                    case "Gruppe":
                        Global.gCSVFields.Gruppe = akt_gridrowitem.ID;
                        break;
                    case "Mandatsreferenz":
                        Global.gCSVFields.Mandatsref = akt_gridrowitem.ID;
                        break;
                    case "Mandatsdatum":
                        Global.gCSVFields.DtOfSgntr = akt_gridrowitem.ID;
                        break;
                    case "Ausstellungsdatum":
                        Global.gCSVFields.DtOfSgntr = akt_gridrowitem.ID;
                        break;
                    case "Sequenz":
                        Global.gCSVFields.Sequenz = akt_gridrowitem.ID;
                        break;
                    case "Notizen":
                        Global.gCSVFields.Notiz = akt_gridrowitem.ID;
                        break;
                    case "Gläubiger-ID":
                        Global.gCSVFields.GID = akt_gridrowitem.ID;
                        break;
                    case "BelegNr":
                        Global.gCSVFields.beleg_nr = akt_gridrowitem.ID;
                        break;
                    case "Datum":
                        Global.gCSVFields.Datum = akt_gridrowitem.ID;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fills cboProfil with "keine" (Tag -1) at index 0, followed by each Daten row of Typ 8
        /// whose second tab part equals the field-set constant of the current data kind. Tag holds
        /// the row ID that btnLoad_Click and btnDelete_Click use.
        /// </summary>
        private void LoadProfiles()
        {
            string sFelder = "";
            string sProf = "";

            switch (Global.gDaten)
            {
                case Global.eDaten.dUMS: sFelder = Constants.EXP_FELD_UMS; break;
                case Global.eDaten.dEMP: sFelder = Constants.EXP_FELD_EMP; break;
                // dMAN lists the profiles of the recipient field set, matching the Empfaenger
                // array LoadBanCoGrid shows for it.
                case Global.eDaten.dMAN: sFelder = Constants.EXP_FELD_EMP; break;    //Mandat wird immer hintergelegt
                case Global.eDaten.dKAT: sFelder = Constants.EXP_FELD_KAT; break;
                case Global.eDaten.dWKZ: sFelder = Constants.EXP_FELD_WKZ; break;
                case Global.eDaten.dZSS: sFelder = Constants.EXP_FELD_ZSS; break;
                case Global.eDaten.dOPS: sFelder = Constants.EXP_FELD_OPS; break;
                default: return;
            }

            cboProfil.Items.Clear();
            string[] data;
            ComboBoxItem cb = new ComboBoxItem();
            cb.Tag = -1;
            cb.Content = "keine";
            cboProfil.Items.Add(cb);
            RecordSet rs = new RecordSet("SELECT * FROM Daten WHERE Typ = " + 8.ToString(), Global.gDB);
            rs.MoveFirst();
            while (!rs.EOF)
            {
                sProf = rs.GetValue("Daten").Trim();
                // Empty rows are skipped; the first tab part is the name shown in the list.
                if (sProf != "")
                {
                    data = sProf.Split('\t');
                    if (data[1] == sFelder)
                    {
                        cb = new ComboBoxItem();
                        cb.Tag = rs.GetLong("ID");
                        cb.Content = data[0];
                        cboProfil.Items.Add(cb);
                    }
                }
                rs.MoveNext();
            }
            rs.Close();
            // Index 0 is "keine", which btnLoad_Click treats as a reset; both buttons are enabled
            // only when at least one stored profile follows it.
            cboProfil.SelectedIndex = 0;
            btnDelete.IsEnabled = (cboProfil.Items.Count < 2 ? false : true);
            btnLoad.IsEnabled = btnDelete.IsEnabled;
        }

        /// <summary>
        /// Lists every target name of the current data kind in grdBanCo, one row each with only
        /// NameBanCo set; dEMP and dMAN share Empfaenger. Any other kind returns before the grid is
        /// cleared, so it keeps its rows.
        /// </summary>
        private void LoadBanCoGrid()
        {
            string[] m;
            switch (Global.gDaten)
            {
                case Global.eDaten.dUMS: m = Umsaetze; break;
                case Global.eDaten.dEMP: m = Empfaenger; break;
                case Global.eDaten.dMAN: m = Empfaenger; break;
                case Global.eDaten.dKAT: m = Kategorien; break;
                case Global.eDaten.dWKZ: m = MultiPay; break;
                case Global.eDaten.dZSS: m = Zahlungen; break;
                case Global.eDaten.dOPS: m = OPOS; break;
                default: return;
            }

            grdBanCo.Items.Clear();
            for (int i = 0; i < m.Length; i++)
            {
                Felder.clsGridRowItem row = new Felder.clsGridRowItem();
                row.NameBanCo = m[i];
                grdBanCo.Items.Add(row);
            }
        }

        /// <summary>
        /// Builds one grdIn row per column of the first line of Global.gDateiname, split on the
        /// first character of Global.gTrennzeichen, with the value at the same position on the
        /// second line as preview. Example: with separator ';', header "Text;Betrag" and second
        /// line "Miete;10,00" give the rows Pos 1/ID 0 and Pos 2/ID 1.
        /// </summary>
        private void LoadImportGrid()
        {
            grdIn.Items.Clear();
            // Any exception while reading ends the fill without a message and leaves the rows
            // added so far.
            try
            {
                // Read with Encoding.Default; double quotes are stripped from both lines before
                // they are split.
                using (System.IO.StreamReader inp = new System.IO.StreamReader(Global.gDateiname, Encoding.Default))
                {
                    string line = inp.ReadLine().Replace("\"", "");                       // Import-Zeile1
                    string liLn = "";
                    if (!inp.EndOfStream)
                        liLn = inp.ReadLine().Replace("\"", "");                          // Import-Zeile2
                    else
                        liLn = line;

                    Felder.clsGridRowItem row;
                    char[] carray = new char[] { Global.gTrennzeichen[0] };
                    string[] splitted = line.Split(carray);
                    string[] splitLn = liLn.Split(carray);
                    for (int i = 0; i < splitted.Count(); i++)
                    {
                        row = new Felder.clsGridRowItem();
                        row.Pos = i + 1;
                        row.NameIn = splitted[i];
                        row.Vorschau = splitLn[i];
                        row.ID = i;
                        grdIn.Items.Add(row);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selecting index 0 ("keine") resets the page: profiles, both source grids and grdZuord
        /// start over. Any other entry rebuilds the grids from the stored row: for each entry from
        /// the third tab part on, its target name leaves grdBanCo, the column with the same header
        /// leaves grdIn, and the pair goes to grdZuord.
        /// </summary>
        private void btnLoad_Click(object sender, RoutedEventArgs e)         // Profil laden
        {
            if (cboProfil.SelectedIndex == 0)     // Profiltoggle
            {
                LoadProfiles();
                LoadBanCoGrid();
                LoadImportGrid();
                grdZuord.Items.Clear();
                btnZuord.IsEnabled = true;
                btnZuordDel.IsEnabled = false;
                btnDelete.IsEnabled = false;
                Global.gfrmImport.InsertOption(true);
            }
            else
            {
                // An exception, such as an entry with fewer than three parts, ends loading without
                // a message and keeps the pairs added so far.
                try
                {
                    grdZuord.Items.Clear();
                    LoadBanCoGrid();
                    LoadImportGrid();
                    ComboBoxItem selectedItem = (ComboBoxItem)cboProfil.SelectedItem;
                    RecordSet rs = new RecordSet("SELECT * FROM Daten WHERE ID = " + Convert.ToString(selectedItem.Tag), Global.gDB);
                    rs.MoveFirst();                    // Daten holen
                    if (!rs.EOF)
                    {
                        string Daten = rs.GetValue("Daten");
                        if (Daten != "")          // Profil hat Daten
                        {
                            string[] data = Daten.Split('\t');                // Steuerzeichen
                            Felder.clsGridRowItem row;
                            Felder.clsGridRowItem x;
                            for (int i = 2; i < data.Count(); i++)
                            {
                                if (data[i].Trim().Length == 0)                  // Leerfeld
                                {
                                }
                                else
                                {
                                    string[] wort = data[i].Split(';');         // Steuerzeichen  0:ID 1:banco 2:in
                                    row = new Felder.clsGridRowItem();
                                    row.NameBanCo = wort[1];
                                    row.NameIn = wort[2];
                                    // The ID is taken from the profile as stored, not from the
                                    // position of the matching header in the current file.
                                    row.ID = Convert.ToInt32(wort[0]);
                                    for (int v = 0; v < grdBanCo.Items.Count; v++)    //Feld löschen
                                    {
                                        x = (Felder.clsGridRowItem)grdBanCo.Items[v];
                                        if (x.NameBanCo == row.NameBanCo && row.NameBanCo != STR_SONSTIGES)
                                        {
                                            grdBanCo.Items.RemoveAt(v);
                                            break;
                                        }
                                    }
                                    // Matched by header text; when no column has that header, the
                                    // pair is still added, without preview.
                                    for (int v = 0; v < grdIn.Items.Count; v++)
                                    {
                                        x = (Felder.clsGridRowItem)grdIn.Items[v];
                                        if (x.NameIn == row.NameIn)
                                        {
                                            row.Vorschau = x.Vorschau;
                                            grdIn.Items.RemoveAt(v);
                                            break;
                                        }
                                    }
                                    grdZuord.Items.Add(row);
                                }
                            }
                        }
                    }
                    rs.Close();
                    btnDelete.IsEnabled = true;
                    // Assigning stays possible only while more than one target and at least one
                    // column remain.
                    btnZuord.IsEnabled = (grdBanCo.Items.Count > 1 && grdIn.Items.Count > 0) ? true : false;
                    Global.gfrmImport.InsertOption(false);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// After confirmation, deletes the selected profile row from Daten, removes it from
        /// cboProfil and selects "keine". Global.gOptions.Profil is set to true whether or not the
        /// user confirmed.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // erfrage Sicherheit
            if (MessageBox.Show("Möchten Sie den gewählten Profil wirklich löschen?", "Import", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                ComboBoxItem selectedItem = (ComboBoxItem)cboProfil.Items[cboProfil.SelectedIndex];
                Global.gDB.Execute("DELETE FROM Daten WHERE ID = " + Convert.ToString(selectedItem.Tag));
                cboProfil.Items.RemoveAt(cboProfil.SelectedIndex);
                if (cboProfil.Items.Count > 0)
                    cboProfil.SelectedIndex = 0;
            }
            Global.gOptions.Profil = true;
        }

        /// <summary>
        /// Undoes one pair: it recreates the target name in grdBanCo and the column (ID, header,
        /// preview) in grdIn, both appended at the end, then removes the pair. A pair with
        /// STR_SONSTIGES adds a second copy of that name, because btnZuord_Click left the first one
        /// in place.
        /// </summary>
        private void btnZuordDel_Click(object sender, RoutedEventArgs e)                    // separieren
        {
            if (grdZuord.SelectedIndex < 0)
            {
                MessageBox.Show("Bitte eine gewählte Zuordnung markieren", "Felder zuordnen", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                Felder.clsGridRowItem rowBanCo = new Felder.clsGridRowItem();
                Felder.clsGridRowItem rowIn = new Felder.clsGridRowItem();
                Felder.clsGridRowItem row = (Felder.clsGridRowItem)grdZuord.SelectedItem;
                rowBanCo.NameBanCo = row.NameBanCo;
                rowIn.NameIn = row.NameIn;
                rowIn.Vorschau = row.Vorschau;
                rowIn.ID = row.ID;
                grdBanCo.Items.Add(rowBanCo);
                grdIn.Items.Add(rowIn);
                grdZuord.Items.Remove(row);
                grdBanCo.SelectedIndex = 0;
                grdIn.SelectedIndex = 0;

                btnZuord.IsEnabled = true;
                Global.gOptions.Profil = true;
            }
        }

        /// <summary>
        /// Pairs the selected target with the selected column: a copy goes to grdZuord, the column
        /// leaves grdIn, and the target leaves grdBanCo unless it is STR_SONSTIGES. The button is
        /// disabled once no column is left.
        /// </summary>
        private void btnZuord_Click(object sender, RoutedEventArgs e)
        {
            if (grdBanCo.SelectedIndex < 0)
            {
                MessageBox.Show("Bitte eine verfügbare Feld auswählen", "Felder zuordnen", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else if (grdIn.SelectedIndex < 0)
            {
                MessageBox.Show("Bitte eine CSV Feld auswählen", "Felder zuordnen", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                Felder.clsGridRowItem rowBanCo = (Felder.clsGridRowItem)grdBanCo.SelectedItem;
                Felder.clsGridRowItem rowIn = (Felder.clsGridRowItem)grdIn.SelectedItem;
                Felder.clsGridRowItem row = new Felder.clsGridRowItem();           // kopieren
                row.NameBanCo = rowBanCo.NameBanCo;
                row.NameIn = rowIn.NameIn;
                row.Vorschau = rowIn.Vorschau;
                row.ID = rowIn.ID;
                grdZuord.Items.Add(row);
                if (rowBanCo.NameBanCo != STR_SONSTIGES)
                    grdBanCo.Items.Remove(rowBanCo);
                grdIn.Items.Remove(rowIn);       // plus löschen
                btnZuord.IsEnabled = (grdIn.Items.Count > 0 ? true : false);
                Global.gOptions.Profil = true;
            }
        }

        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            string sMess = Global.gName + " erkennt die Header der zu importierenden Datei nicht. Bitte ordnen Sie die verfügbaren Felder den Feldern in der Importdatei zu oder wählen Sie ein gespeichertes Profil aus.";
            MessageBox.Show(sMess, "Import", MessageBoxButton.OK);
        }

        /// <summary>
        /// Fills the profile list and both source grids when the layout loads; grdZuord is left
        /// untouched.
        /// </summary>
        private void grd_Loaded(object sender, RoutedEventArgs e)
        {
            LoadProfiles();
            LoadBanCoGrid();
            LoadImportGrid();
        }
    }
}
