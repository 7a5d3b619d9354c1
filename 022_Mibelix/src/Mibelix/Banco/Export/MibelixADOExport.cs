/*
 * Copies the tables of the database held in Global.gDB into a new Access .mdb file, which starts
 * as a copy of the empty template HbLeer.mdb from the program path. The constructor used picks the
 * route: the password constructor clears Global.gbADOSql and Window_Loaded runs DoADOExport, while
 * the connection constructor stores its connection in Global.gDB, sets the flag and runs
 * DoADOExportForSQLServer, which also writes a re-keyed Optionen row and passes listed columns
 * through MibelixCrypt. Each route walks the table list, copies rows field by field between two
 * RecordSet objects, renames some columns and normalises date fields. Progress goes to the list
 * box, to a MibelixProgress window and to AdoExport.log beside the target file. The window closes
 * itself as soon as the export returns, and callers then read the outcome through ResultString,
 * which is the shared Global.gsInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Win32;

using Mibelix.Banco.Option;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;


namespace Mibelix.Banco.Export {
    /// <summary>
    /// Interaktionslogik für AdoExport.xaml
    /// </summary>
    public partial class MibelixADOExport : Window {
        /// <summary>
        /// Progress window shared by the export methods. NewProgress creates it, the row loops poll
        /// its Canceled flag, and CloseProgress closes it and sets it to null. SetProgress and the
        /// Canceled checks dereference it directly, so they only work between NewProgress and
        /// CloseProgress.
        /// </summary>
        private MibelixProgress prg;
        /// <summary>
        /// Target .mdb path. File.Copy overwrites it with the template, and its directory also
        /// receives AdoExport.log.
        /// </summary>
        private String mADOFile = "";
        /// <summary>
        /// Only the password constructor sets this. On the connection route it keeps its initial
        /// empty string, and that is what DoADOExportForSQLServer later passes to ChangePassword.
        /// </summary>
        private String mPassword = "";

        /// <summary>
        /// Leaves Global.gDB as it is, so the source is whatever connection the program already
        /// holds there. Clearing the shared Global.gbADOSql flag makes Window_Loaded choose
        /// DoADOExport.
        /// </summary>
        public MibelixADOExport( String Password, String sFile)
        {
            InitializeComponent();
            mPassword = Password;
            mADOFile = sFile;
            Global.gbADOSql = false;
        }
        /// <summary>
        /// Replaces the program-wide Global.gDB with db, so every later read through Global.gDB,
        /// here and elsewhere, uses this connection. The flag set at the end makes Window_Loaded
        /// choose DoADOExportForSQLServer.
        /// </summary>
        public MibelixADOExport(Mibelix.Banco.Db.Connection db, String sFile) {
            InitializeComponent();
            Global.gDB = db;
            mADOFile = sFile;
            Global.gbADOSql = true;
        }

        /// <summary>
        /// Gives no export-specific state of its own: it returns the global info string.
        /// DoADOExportForSQLServer resets that string first and then sets it on a table error or a
        /// cancel. DoADOExport only writes it on a table error, so after a clean run it still holds
        /// whatever was there before.
        /// </summary>
        public String ResultString {
            get {
                return Global.gsInfo;
            }
        }
        /// <summary>
        /// The whole export runs inside the Loaded handler, and the window closes right after it
        /// returns. This includes the early return when the target file cannot be prepared, so the
        /// window never stays open for the user.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            if ( Global.gbADOSql )
                DoADOExportForSQLServer();
            else
                DoADOExport();
            Close();
        }
        // Exportiert die Datenbank im ADO Format
        private void DoADOExport() {
            // Plain Access export. It creates the target from the template, sets the optional
            // password, then copies every table except sqlite_sequence row by row. In the Daten
            // table it leaves out rows of Typ 3 and 15, and in Umsätze it leaves out rows without
            // a KontoID or with an EditStatus above 20. Errors on a single field are logged and
            // the field is skipped. Errors on a whole table are logged, shown in the list and
            // stored in Global.gsInfo before the loop moves to the next table.
            Mibelix.Banco.Db.Connection AdoDB = null;
            String sDate = "";        // Datum im HHBCI Format oder als String
            String BufStr;
            // The log is created with append false, so each run replaces AdoExport.log in the
            // target directory. Because it is opened before the try block, a failure here is not
            // handled by the catch below.
            StreamWriter  AdoLog = new StreamWriter( System.IO.Path.GetDirectoryName( mADOFile ) + "\\AdoExport.log",false);

            try {
                lst.Items.Add("Datenbank " + Global.gDB.DBPath() + " in ACCESS Format exportieren");
                AdoLog.WriteLine( "Datenbank " + Global.gDB.DBPath() + " in ACCESS Format exportieren");
                // erst Datenbank Datei erstellen
                String infile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PROGPATH) + "HbLeer.mdb";

                // Overwrite is true, so an existing file at mADOFile is replaced. The target
                // always starts with the template's tables, and each AddNew below fills those
                // tables.
                File.Copy(infile, mADOFile,true);
                AdoDB = new Mibelix.Banco.Db.Connection(mADOFile,"",false);
                lst.Items.Add("Datenbankdatei " + mADOFile + " wurde erstellt");
                AdoLog.WriteLine("Datenbankdatei " + mADOFile + " wurde erstellt");
                // Uses the Access SQL form ALTER DATABASE PASSWORD [new] [old]. The old password
                // is given as empty because the fresh template copy was just opened without one.
                // When mPassword is empty, the file stays without a password.
                if ( !String.IsNullOrEmpty( mPassword ))
                    AdoDB.Execute("ALTER DATABASE PASSWORD [" + mPassword +"] []");

            } catch (Exception ex) {
                // Setup failed. The user sees the message, the log is closed, and the method
                // returns before any progress window exists, so CloseProgress is not needed on
                // this path.
                MessageBox.Show("Ein Fehler ist aufgetreten: " + Environment.NewLine + ex.Message, "Datenbank in ACCESS Format exportieren");
                AdoLog.WriteLine("Ein Fehler ist aufgetreten: " + ex.Message);
                AdoLog.Close();
                return;
            }

            NewProgress("Datenbank in ACCESS Format exportieren", "Start", false);

            int iCount,iTab,iDS,iRecCount,iZaehl,iTyp;
            string sTable,sFld,sZwi;

            // iCount counts every entry in the table list, including sqlite_sequence, but iTab
            // only counts copied tables. For example, 5 entries with one sqlite_sequence give
            // table progress of 20, 40, 60 and 80 percent through integer division, never 100.
            iCount = iTab = iDS = iRecCount = iZaehl = 0;
            sTable = sFld = sZwi = "";
            // Both record sets are replaced for each table and closed only once after the loop, so
            // at that point they hold the last table's sets.
            RecordSet rs = null;
            RecordSet AdoSet = null;
            List<String> taben = Global.gDB.Tables();                   // Tabellen holen
            List<String> cols = new List<string>();                     // Spalten der Tabelle

            iCount = taben.Count;
            foreach (string tab in taben) {
                // sqlite_sequence is SQLite's internal table for AUTOINCREMENT counters, so it has
                // no counterpart in the Access template.
                if ( tab == "sqlite_sequence") continue;
                iTab++;
                try {
                    String SQL = "Select * from [" + tab + "]";
                    // Optionen is read unsorted. Every other table is read with ORDER BY ID, so
                    // its rows reach the target in ID order. A table without an ID column fails
                    // here and is handled by the table-level catch.
                    if (tab == "Optionen") {
                        rs = new RecordSet(SQL, Global.gDB);
                    } else {
                        rs = new RecordSet(SQL + " order by ID", Global.gDB);
                    }
                    rs.MoveFirst();
                    iDS = rs.RecordCount;
                    // Sets how often the progress text refreshes. With 1,200 rows it updates every
                    // 100 counted rows (100, 200, …, 1200). With 300 rows it updates every 10.
                    if (iDS > 500 )
                        iZaehl = 100;
                    else
                        iZaehl = 10;
                    iRecCount = 0;
                    // The target set is opened on the same table name without ORDER BY and is used
                    // only to append rows through AddNew.
                    AdoSet = new RecordSet(SQL, AdoDB);
                    // The column list comes from the source schema and drives the field loop. Each
                    // source name ss is then mapped to the target field name sFld.
                    cols = Global.gDB.Columns(tab);

                    sTable = "Exportiere " + tab + ": ";
                    lst.Items.Add(sTable);
                    // Shows the table's share of the total before any row is copied, using the
                    // same integer percentage as the per-row updates.
                    SetProgress(iTab * 100 / iCount, "Exportiere " + tab);
                    // The Daten table has its own branch. It filters by Typ and cleans tab and NUL
                    // characters out of some text columns.
                    if (tab == "Daten") {
                        BufStr = "";
                        while (!rs.EOF) {
                            iTyp = rs.GetLong("Typ");
                            // Rows of Typ 3 or 15 get no target row and do not raise iRecCount. If
                            // iRecCount sits on a multiple of iZaehl, for example 10 with iZaehl
                            // 10, each skipped row repeats the same progress update.
                            if ( iTyp != 3 && iTyp != 15) { // nur Daten publishen
                                iRecCount++;
                                AdoSet.AddNew();
                                foreach (string ss in cols) {
                                    try {
                                        iTyp = AdoSet.GetTyp(ss);
                                        // Renames source columns to target names: Count→Anzahl,
                                        // Memo→MibelixMemo, Convert→Konvert, SQL→SQLBefehl,
                                        // TAN→TANNummer, Key→Schluessel. Any other name is used
                                        // unchanged. C# string switches compare case-sensitively,
                                        // so only these exact spellings are renamed.
                                        switch (ss) {
                                            case "Count":
                                                sFld = "Anzahl"; break;
                                            case "Memo":
                                                sFld = "MibelixMemo"; break;
                                            case "Convert":
                                                sFld = "Konvert"; break;
                                            case "SQL":
                                                sFld = "SQLBefehl"; break;
                                            case "TAN":
                                                sFld = "TANNummer"; break;
                                            case "Key":
                                                sFld = "Schluessel"; break;
                                            default:
                                                sFld = ss; break;
                                        }
                                        // The type reported by the target set decides how the
                                        // value is read from the source and written. Integers and
                                        // booleans keep their types, time fields get date
                                        // handling, and everything else goes through as a string.
                                        switch (iTyp) {
                                            case (int)col_Types.sdc_integer:
                                                AdoSet.SetLong(sFld, rs.GetLong(ss));
                                                break;
                                            case (int)col_Types.sdc_boolean:
                                                AdoSet.SetBool(sFld, rs.GetBool(ss));
                                                break;
                                            case (int)col_Types.sdc_time:
                                                // Date handling. An empty value becomes today's
                                                // short date in the current culture. A value
                                                // containing '.' or ':' is taken as already
                                                // formatted. Any other value is treated as the
                                                // compact HBCI form and converted by
                                                // MibelixProcs.ConvHBCI2DateString.
                                                sDate = rs.GetValue(ss);
                                                if ( sDate == "" )
                                                    BufStr = DateTime.Now.ToShortDateString();
                                                else {
                                                    if (sDate.IndexOf('.') > -1)
                                                        BufStr = sDate;
                                                    else if (sDate.IndexOf(':') > -1)
                                                        BufStr = sDate;
                                                    else
                                                        BufStr = MibelixProcs.ConvHBCI2DateString(sDate);
                                                }
                                                AdoSet.SetValue(sFld, BufStr);
                                                break;
                                            default:
                                                BufStr = rs.GetValue(ss);
                                                // Only the columns spelled exactly Daten, SQL or KEY
                                                // have their tabs replaced by '§' and NUL characters
                                                // by '#' before being stored. Other string columns
                                                // are copied as they are.
                                                if (ss == "Daten" || ss == "SQL" || ss == "KEY") {
                                                    BufStr = BufStr.Replace('\t','§');
                                                    BufStr = BufStr.Replace('\0','#');
                                                }
                                                AdoSet.SetValue(sFld, BufStr);
                                                break;
                                        }
                                    } catch (Exception xee) {
                                        // A failing field is logged with its table and skipped.
                                        // The row is still added with the remaining fields, so a
                                        // target row can have fields left unset.
                                        AdoLog.WriteLine(tab + ": " + xee.Message);
                                    }
                                }
                            }
                            // The cursor moves before the cancel check. A cancel ends only this
                            // while loop, and the code after the loop still runs Update before the
                            // break out of the table loop.
                            rs.MoveNext();
                            if (prg.Canceled) {
                                break;
                            }
                            // Throttled progress: the text is rebuilt only when the counted rows
                            // reach a multiple of iZaehl, which keeps list and window updates down
                            // on large tables.
                            if (iRecCount % iZaehl == 0) {
                                sZwi = sTable + "Eintrag " + iRecCount.ToString() + " von " + iDS.ToString();
                                // Overwrites the table's own list line added above instead of
                                // appending, so the list keeps one line per table.
                                lst.Items[lst.Items.Count - 1] = sZwi;
                                SetProgress(iTab * 100 / iCount, sZwi);
                                if (prg.Canceled) {
                                    break;
                                }
                            }
                        }
                        // A failing Update is only logged. The table is then still reported as
                        // exported and the loop goes on.
                        try {
                            AdoSet.Update();
                        } catch (Exception AdoEx) {
                            AdoLog.WriteLine(tab + " - Update : " + AdoEx.Message);
                        }
                        if (prg.Canceled) {
                            break;
                        }
                        // The final count is iDS, the number of source rows. It includes rows of
                        // Typ 3 or 15 that were not copied.
                        sZwi = sTable + iDS.ToString() + " Einträge wurden exportiert";
                        lst.Items[lst.Items.Count - 1] = sZwi ;
                        AdoLog.WriteLine(sZwi);
                    } else {
                        // Branch for every table other than Daten. Rows of Umsätze with KontoID 0
                        // or EditStatus above 20 are skipped but still counted, so the progress
                        // text 'Eintrag n von m' follows the position in the source.
                        while (!rs.EOF) {
                            if (tab == "Umsätze" && rs.GetLong("KontoID") == 0) {
                                // Umsätze ohne StammbuchtDaten nicht exportieren
                                iRecCount++;
                            } else if (tab == "Umsätze" && rs.GetLong("EditStatus") > 20 ) {
                                // gelöschte Datensätze nicht exportieren
                                iRecCount++;
                            } else {
                                iRecCount++;
                                AdoSet.AddNew();
                                foreach (string ss in cols) {
                                    try {
                                        iTyp = AdoSet.GetTyp(ss);
                                        switch (ss) {
                                            case "Count":
                                                sFld = "Anzahl"; break;
                                            case "Memo":
                                                sFld = "MibelixMemo"; break;
                                            case "Convert":
                                                sFld = "Konvert"; break;
                                            case "SQL":
                                                sFld = "SQLBefehl"; break;
                                            case "TAN":
                                                sFld = "TANNummer"; break;
                                            case "Key":
                                                sFld = "Schluessel"; break;
                                            default:
                                                sFld = ss; break;
                                        }
                                        switch (iTyp) {
                                            case (int)col_Types.sdc_integer:
                                                AdoSet.SetLong(sFld, rs.GetLong(ss));
                                                break;
                                            case (int)col_Types.sdc_boolean:
                                                AdoSet.SetBool(sFld, rs.GetBool(ss));
                                                break;
                                            case (int)col_Types.sdc_time:
                                                sDate = rs.GetValue(ss);
                                                if (sDate == "")
                                                    BufStr = DateTime.Now.ToShortDateString();
                                                else {
                                                    if (sDate.IndexOf('.') > -1)
                                                        BufStr = sDate;
                                                        else if (sDate.IndexOf(':') > -1)
                                                        BufStr = sDate;
                                                    else
                                                        BufStr = MibelixProcs.ConvHBCI2DateString(sDate);
                                                }
                                                AdoSet.SetValue(sFld, BufStr);
                                                break;
                                            default:
                                                // Unlike the Daten branch, string values here are
                                                // copied without replacing tabs or NUL characters.
                                                AdoSet.SetValue(sFld, rs.GetValue(ss));
                                                break;
                                        }
                                    } catch (Exception xee) {
                                        AdoLog.WriteLine(tab + ": " + xee.Message);
                                    }
                                }
                            }
                            rs.MoveNext();
                            if (prg.Canceled) {
                                break;
                            }
                            if (iRecCount % iZaehl == 0) {
                                sZwi = sTable + "Eintrag " + iRecCount.ToString() + " von " + iDS.ToString();
                                lst.Items[lst.Items.Count - 1] = sZwi;
                                SetProgress(iTab * 100 / iCount, sZwi);
                                if (prg.Canceled) {
                                    break;
                                }
                            }
                        }
                        try {
                            AdoSet.Update();
                        } catch (Exception AdoEx) {
                            AdoLog.WriteLine(tab + " - Update : " + AdoEx.Message);
                        }
                        if (prg.Canceled) {
                            break;
                        }
                        // For Umsätze only, writes comparison data to the log: the source row
                        // count from count(*), and the last booking date and id in the source
                        // (ordered by ID) and in the target set. This lets the two ends be checked
                        // against each other.
                        if (tab == "Umsätze") {
                            RecordSet zwi = new RecordSet("select count(*) from umsätze", Global.gDB);
                            sZwi = sTable + zwi.GetLong("count(*)").ToString() + " Einträge sollte exportiert werden";
                            AdoLog.WriteLine(sZwi);
                            rs.MoveLast();
                            sZwi = "Letzte Buchung : " + rs.GetValue("Buchungsdatum") + ", " + rs.GetValue("Buchungsid");
                            AdoLog.WriteLine(sZwi);
                            AdoSet.MoveLast();
                            sZwi = "Letzte Buchung ADO : " + AdoSet.GetValue("Buchungsdatum") + ", " + AdoSet.GetValue("Buchungsid");
                            AdoLog.WriteLine(sZwi);
                        }
                        sZwi = sTable + iDS.ToString() + " Einträge wurden exportiert";
                        lst.Items[lst.Items.Count - 1] = sZwi;
                        AdoLog.WriteLine(sZwi);
                    }
                } catch (Exception ex2) {
                    // Any exception for a whole table, such as a failing select or a missing Typ,
                    // KontoID or ID column, is shown in the list, logged and stored in
                    // Global.gsInfo. The next table still runs, so gsInfo ends up holding only the
                    // last table error.
                    lst.Items.Add("* Fehler beim " + sTable + ", " + ex2.Message);
                    AdoLog.WriteLine("* Fehler beim " + sTable + ", " + ex2.Message);
                    Global.gsInfo = "Fehler beim " + sTable + ", " + ex2.Message;
                }
            }
            // The log and progress window are closed before the record sets and the target
            // connection. After the loop, rs and AdoSet are the last table's sets.
            AdoLog.Close();
            CloseProgress();
            rs.Close();
            AdoSet.Close();
            AdoDB.Close();
            // The target path is stored in the settings only when neither the automatic-export
            // flag nor the SQL-route flag is set.
            if ( !Global.gbAutoADO && !Global.gbADOSql )
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.OPT_ADOFILE, mADOFile);
        }
        // Exportiert die Datenbank im ADO für SQL Server Format
        private void DoADOExportForSQLServer () {
            // Export route chosen by the connection constructor. It differs from DoADOExport in
            // several ways: it resets Global.gsInfo, sets the password with ChangePassword, and
            // sorts the tables by name. It writes Optionen by hand with a new key and a
            // re-encrypted password, then skips Optionen in the loop. It passes columns listed in
            // MibelixCrypt.sCrypt through MibelixCrypt.Crypt and copies Daten without a Typ
            // filter. It appends one Typ 200 row to Daten, writes tables in batches of 10,000
            // rows, and records cancels through doCancel.
            Mibelix.Banco.Db.Connection AdoDB = null;
            String sDate = "";        // Datum im HHBCI Format oder als String
            String BufStr;
            Global.gsInfo = "";
            StreamWriter AdoLog = new StreamWriter(System.IO.Path.GetDirectoryName(mADOFile) + "\\AdoExport.log", false);

            try {
                lst.Items.Add("Datenbank " + Global.gDB.DBPath() + " in ACCESS Format exportieren");
                AdoLog.WriteLine("Datenbank " + Global.gDB.DBPath() + " in ACCESS Format exportieren");
                // erst Datenbank Datei erstellen
                String infile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PROGPATH) + "HbLeer.mdb";

                File.Copy(infile, mADOFile, true);
                AdoDB = new Mibelix.Banco.Db.Connection(mADOFile, "", false);
                lst.Items.Add("Datenbankdatei " + mADOFile + " wurde erstellt");
                AdoLog.WriteLine("Datenbankdatei " + mADOFile + " wurde erstellt");
                // Here mPassword comes from the field, which this window's connection constructor
                // never sets, so the value passed is the initial empty string.
                AdoDB.ChangePassword(mPassword);

            } catch (Exception ex) {
                MessageBox.Show("Ein Fehler ist aufgetreten: " + Environment.NewLine + ex.Message, "Datenbank in ACCESS Format exportieren");
                AdoLog.WriteLine("Ein Fehler ist aufgetreten: " + ex.Message);
                AdoLog.Close();
                return;
            }

            NewProgress("Datenbank in ACCESS Format exportieren", "Start", false);

            int iCount, iTab, iDS, iRecCount, iZaehl, iTyp;
            string sTable, sFld, sZwi;

            iCount = iTab = iDS = iRecCount = iZaehl = 0;
            sTable = sFld = sZwi = "";
            // Local copy of the column names in MibelixCrypt.sCrypt. In the string branches, a
            // column whose exact name is in this list is written as MibelixCrypt.Crypt(value, 0)
            // instead of its plain value.
            List<String> SqlKrypt = new List<string>();
            for ( int ix = 0; ix < MibelixCrypt.sCrypt.Length; ix++ ) {
                SqlKrypt.Add( MibelixCrypt.sCrypt[ix] );
            }
            RecordSet rsQuell = null;
            RecordSet rsZiel = null;
            List<String> tabList = Global.gDB.Tables();                   // Tabellen holen
            // LINQ OrderBy with the default string comparer sorts with the current culture. Tables
            // are therefore copied, and progress advances, in alphabetical order, not in the order
            // Tables() returned.
            tabList = tabList.OrderBy(q => q).ToList();
            List<String> cols = new List<string>();                     // Spalten der Tabelle
            // erst erste Datensatz prägen
            rsQuell = new RecordSet("Select * from Optionen", Global.gDB);
            rsZiel = new RecordSet("Select * from Optionen", AdoDB);
            // Order matters here. SetStandardKey comes before the Crypt call that encrypts the
            // password combined with the new key, and SetKey(sNewKey) follows only after the
            // Optionen row is saved. That way the column encryption in the table loop runs under
            // the new key's state and not the standard one.
            MibelixCrypt.SetStandardKey();
            sDate = rsQuell.GetValue("Passwort");
            String sNewKey = MibelixCrypt.GetUniqueKey();
            // sCryptPwd is kept for two uses: the Passwort field below, and the Daten field of the
            // extra row appended to the Daten table.
            String sCryptPwd = MibelixCrypt.Crypt(MibelixCrypt.CombinePwdAndKey(sDate, sNewKey), 1);
            // sDate briefly held the plain Passwort value and is cleared before the loop reuses it
            // for date strings.
            sDate = "";
            rsZiel.AddNew();
            rsZiel.SetLong("Version", rsQuell.GetLong("Version"));
            rsZiel.SetValue("Passwort", sCryptPwd);
            rsZiel.SetValue("Benutzer", rsQuell.GetValue("Benutzer"));
            rsZiel.SetLong("Konvert", rsQuell.GetLong("Konvert"));
            rsZiel.SetLong("RegelVersion", rsQuell.GetLong("RegelVersion"));
            // Flags is not copied from the source. It is set to MibelixCrypt.SQL_SERVER_VERSION,
            // while the other Optionen fields keep their source values.
            rsZiel.SetLong("Flags", MibelixCrypt.SQL_SERVER_VERSION);
            rsZiel.SetValue("Zusatz", rsQuell.GetValue("Zusatz"));
            rsZiel.Update();
            rsZiel.Close();
            MibelixCrypt.SetKey( sNewKey );
            // The plain key is cleared once it has been handed to MibelixCrypt.
            sNewKey = "";

            // iCount includes sqlite_sequence and Optionen, but neither increments iTab. For
            // example, 10 table names including both give table progress of 10 to 80 percent.
            iCount = tabList.Count;
            foreach (string tab in tabList) {
                if (tab == "sqlite_sequence" || tab == "Optionen") continue;
                iTab++;
                try {
                    // Every remaining table is read with ORDER BY ID, so a table lacking an ID
                    // column ends in the table-level catch.
                    String SQL = "Select * from [" + tab + "] order by ID";
                    rsQuell = new RecordSet(SQL, Global.gDB);
                    rsQuell.MoveFirst();
                    iDS = rsQuell.RecordCount;
                    iRecCount = 0;
                    if (iDS > 500)
                        iZaehl = 100;
                    else
                        iZaehl = 10;
                    rsZiel = new RecordSet("Select * from [" + tab + "]", AdoDB);
                    cols = Global.gDB.Columns(tab);

                    sTable = "Exportiere " + tab + ": ";
                    lst.Items.Add(sTable);
                    SetProgress(iTab * 100 / iCount, "Exportiere " + tab);
                    // This Daten branch copies every row, whatever its Typ, and applies the same
                    // rename, date and tab/NUL rules as the plain export. It also encrypts the
                    // listed columns.
                    if (tab == "Daten") {
                        while (!rsQuell.EOF) {
                            iTyp = rsQuell.GetLong("Typ");
                            iRecCount++;
                            rsZiel.AddNew();
                            foreach (string ss in cols) {
                                try {
                                    iTyp = rsZiel.GetTyp(ss);
                                    switch (ss) {
                                        case "Count":
                                            sFld = "Anzahl"; break;
                                        case "Memo":
                                            sFld = "MibelixMemo"; break;
                                        case "Convert":
                                            sFld = "Konvert"; break;
                                        case "SQL":
                                            sFld = "SQLBefehl"; break;
                                        case "TAN":
                                            sFld = "TANNummer"; break;
                                        case "Key":
                                            sFld = "Schluessel"; break;
                                        default:
                                            sFld = ss; break;
                                    }
                                    switch (iTyp) {
                                        case (int)col_Types.sdc_integer:
                                            rsZiel.SetLong(sFld, rsQuell.GetLong(ss));
                                            break;
                                        case (int)col_Types.sdc_boolean:
                                            rsZiel.SetBool(sFld, rsQuell.GetBool(ss));
                                            break;
                                        case (int)col_Types.sdc_time:
                                            sDate = rsQuell.GetValue(ss);
                                            if (sDate == "")
                                                BufStr = DateTime.Now.ToShortDateString();
                                            else {
                                                if (sDate.IndexOf('.') > -1)
                                                    BufStr = sDate;
                                                else if (sDate.IndexOf(':') > -1)
                                                    BufStr = sDate;
                                                else
                                                    BufStr = MibelixProcs.ConvHBCI2DateString(sDate);
                                            }
                                            rsZiel.SetValue(sFld, BufStr);
                                            break;
                                        default:
                                            // A listed column is written as Crypt(value, 0)
                                            // without the tab/NUL replacement. Only unlisted
                                            // Daten, SQL or KEY columns get that replacement.
                                            if ( SqlKrypt.IndexOf( ss ) < 0 ) {
                                                BufStr = rsQuell.GetValue(ss);
                                                if (ss == "Daten" || ss == "SQL" || ss == "KEY") {
                                                    BufStr = BufStr.Replace('\t', '§');
                                                    BufStr = BufStr.Replace('\0', '#');
                                                }
                                                rsZiel.SetValue(sFld, BufStr);
                                            } else
                                                rsZiel.SetValue(sFld, MibelixCrypt.Crypt(rsQuell.GetValue(ss),0));
                                            break;
                                    }
                                } catch  {
                                }
                            }
                            rsQuell.MoveNext();
                            // doCancel returns the progress window's flag unchanged and sets
                            // Global.gsInfo to the cancel message when it is true.
                            if ( doCancel( prg.Canceled )) {
                                break;
                            }
                            if (iRecCount % iZaehl == 0) {
                                sZwi = sTable + "Eintrag " + iRecCount.ToString() + " von " + iDS.ToString();
                                lst.Items[lst.Items.Count - 1] = sZwi;
                                SetProgress(iTab * 100 / iCount, sZwi);
                                if (doCancel( prg.Canceled )) {
                                    break;
                                }
                            }
                        }
                        // After the rows, one extra row is added to Daten even after a cancel,
                        // because the cancel break comes only after its Update. It has Typ 200,
                        // BankID and Flag 0, the current date and time in HBCI form, empty Titel,
                        // SQLBefehl and Schluessel, and the encrypted password in Daten. It uses
                        // the target column names directly.
                        rsZiel.AddNew();
                        rsZiel.SetLong("Typ", 200 );
                        rsZiel.SetLong("BankID", 0);
                        rsZiel.SetLong("Flag",0);
                        rsZiel.SetValue("Datum", MibelixProcs.ConvDate2HBCI( DateTime.Now ));
                        rsZiel.SetValue("Zeit", MibelixProcs.ConvTime2HBCI( DateTime.Now ));
                        rsZiel.SetValue("Titel", "");
                        rsZiel.SetValue("Daten", sCryptPwd);
                        rsZiel.SetValue("SQLBefehl", "");
                        rsZiel.SetValue("Schluessel", "");
                        try {
                            rsZiel.Update();
                        } catch (Exception AdoEx) {
                            AdoLog.WriteLine(tab + " - Update : " + AdoEx.Message);
                        }
                        if (doCancel( prg.Canceled )) {
                            break;
                        }
                        sZwi = sTable + iDS.ToString() + " Einträge wurden exportiert";
                        lst.Items[lst.Items.Count - 1] = sZwi;
                        AdoLog.WriteLine(sZwi);
                    } else if ( tab == "Benutzer") {
                        while (!rsQuell.EOF) {
                            iTyp = rsQuell.GetLong("Typ");
                            iRecCount++;
                            rsZiel.AddNew();
                            foreach (string ss in cols) {
                                try {
                                    iTyp = rsZiel.GetTyp(ss);
                                    switch (ss) {
                                        case "Count":
                                            sFld = "Anzahl"; break;
                                        case "Memo":
                                            sFld = "MibelixMemo"; break;
                                        case "Convert":
                                            sFld = "Konvert"; break;
                                        case "SQL":
                                            sFld = "SQLBefehl"; break;
                                        case "TAN":
                                            sFld = "TANNummer"; break;
                                        case "Key":
                                            sFld = "Schluessel"; break;
                                        default:
                                            sFld = ss; break;
                                    }
                                    switch (iTyp) {
                                        case (int)col_Types.sdc_integer:
                                            rsZiel.SetLong(sFld, rsQuell.GetLong(ss));
                                            break;
                                        case (int)col_Types.sdc_boolean:
                                            rsZiel.SetBool(sFld, rsQuell.GetBool(ss));
                                            break;
                                        case (int)col_Types.sdc_time:
                                            sDate = rsQuell.GetValue(ss);
                                            if (sDate == "")
                                                BufStr = DateTime.Now.ToShortDateString();
                                            else {
                                                if (sDate.IndexOf('.') > -1)
                                                    BufStr = sDate;
                                                else if (sDate.IndexOf(':') > -1)
                                                    BufStr = sDate;
                                                else
                                                    BufStr = MibelixProcs.ConvHBCI2DateString(sDate);
                                            }
                                            rsZiel.SetValue(sFld, BufStr);
                                            break;
                                        default:
                                            if (SqlKrypt.IndexOf(ss) < 0) {
                                                BufStr = rsQuell.GetValue(ss);
                                                if (ss == "Rechte" ) {
                                                    BufStr = BufStr.Replace('\t', '§');
                                                    BufStr = BufStr.Replace('\0', '#');
                                                }
                                                rsZiel.SetValue(sFld, BufStr);
                                            } else
                                                rsZiel.SetValue(sFld, MibelixCrypt.Crypt(rsQuell.GetValue(ss), 0));
                                            break;
                                    }
                                } catch (Exception xee) {
                                    AdoLog.WriteLine(tab + ": " + xee.Message);
                                }
                            }
                            rsQuell.MoveNext();
                            if ( doCancel( prg.Canceled )) {
                                break;
                            }
                            if (iRecCount % iZaehl == 0) {
                                sZwi = sTable + "Eintrag " + iRecCount.ToString() + " von " + iDS.ToString();
                                lst.Items[lst.Items.Count - 1] = sZwi;
                                SetProgress(iTab * 100 / iCount, sZwi);
                                if (doCancel( prg.Canceled )) {
                                    break;
                                }
                            }
                        }
                        try {
                            rsZiel.Update();
                        } catch (Exception AdoEx) {
                            AdoLog.WriteLine(tab + " - Update : " + AdoEx.Message);
                        }
                        if ( doCancel( prg.Canceled )) {
                            break;
                        }
                        sZwi = sTable + iDS.ToString() + " Einträge wurden exportiert";
                        lst.Items[lst.Items.Count - 1] = sZwi;
                        AdoLog.WriteLine(sZwi);
                    } else {
                        // Generic branch for all other tables. It applies the Umsätze skip rules
                        // and encrypts listed columns, and it writes other strings without tab or
                        // NUL replacement.
                        while (!rsQuell.EOF) {
                            if (tab == "Umsätze" && rsQuell.GetLong("KontoID") == 0) {
                                // Umsätze ohne StammbuchtDaten nicht exportieren
                                iRecCount++;
                            } else if (tab == "Umsätze" && rsQuell.GetLong("EditStatus") > 20 ) {
                                // gelöschte Datensätze nicht exportieren
                                iRecCount++;
                            } else {
                                iRecCount++;
                                rsZiel.AddNew();
                                foreach (string ss in cols) {
                                    try {
                                        iTyp = rsZiel.GetTyp(ss);
                                        switch (ss) {
                                            case "Count":
                                                sFld = "Anzahl"; break;
                                            case "Memo":
                                                sFld = "MibelixMemo"; break;
                                            case "Convert":
                                                sFld = "Konvert"; break;
                                            case "SQL":
                                                sFld = "SQLBefehl"; break;
                                            case "TAN":
                                                sFld = "TANNummer"; break;
                                            case "Key":
                                                sFld = "Schluessel"; break;
                                            default:
                                                sFld = ss; break;
                                        }
                                        switch (iTyp) {
                                            case (int)col_Types.sdc_integer:
                                                rsZiel.SetLong(sFld, rsQuell.GetLong(ss));
                                                break;
                                            case (int)col_Types.sdc_boolean:
                                                rsZiel.SetBool(sFld, rsQuell.GetBool(ss));
                                                break;
                                            case (int)col_Types.sdc_time:
                                                sDate = rsQuell.GetValue(ss);
                                                if (sDate == "")
                                                    BufStr = DateTime.Now.ToShortDateString();
                                                else {
                                                    if (sDate.IndexOf('.') > -1)
                                                        BufStr = sDate;
                                                    else if (sDate.IndexOf(':') > -1)
                                                        BufStr = sDate;
                                                    else
                                                        BufStr = MibelixProcs.ConvHBCI2DateString(sDate);
                                                }
                                                rsZiel.SetValue(sFld, BufStr);
                                                break;
                                            default:
                                                if ( SqlKrypt.IndexOf( ss ) < 0 )
                                                    rsZiel.SetValue(sFld, rsQuell.GetValue(ss));
                                                else
                                                    rsZiel.SetValue(sFld, MibelixCrypt.Crypt(rsQuell.GetValue(ss), 0));
                                                break;
                                        }
                                    } catch  {
                                    }
                                }
                            }
                            rsQuell.MoveNext();
                            // Batching: every 10,000 counted rows (skipped Umsätze rows included)
                            // the pending rows are written, and the set is reopened with a WHERE
                            // ID = 0 filter instead of the full table select. The !EOF test avoids
                            // a flush right before the final Update. With 25,000 rows, flushes
                            // happen at 10,000 and 20,000 and the final Update writes the rest.
                            if ((iRecCount % 10000) == 0 && !rsQuell.EOF) {
                                rsZiel.Update();
                                rsZiel.Close();
                                rsZiel = new RecordSet("Select * from [" + tab + "] where ID = 0", AdoDB);
                            }
                            if ( doCancel( prg.Canceled )) {
                                break;
                            }
                            if (iRecCount % iZaehl == 0) {
                                sZwi = sTable + "Eintrag " + iRecCount.ToString() + " von " + iDS.ToString();
                                lst.Items[lst.Items.Count - 1] = sZwi;
                                SetProgress(iTab * 100 / iCount, sZwi);
                                if (doCancel( prg.Canceled )) {
                                    break;
                                }
                            }
                        }
                        try {
                            rsZiel.Update();
                        } catch (Exception AdoEx) {
                            AdoLog.WriteLine(tab + " - Update : " + AdoEx.Message);
                        }
                        if ( doCancel( prg.Canceled )) {
                            break;
                        }
                        if (tab == "Umsätze") {
                            RecordSet zwi = new RecordSet("select count(*) from umsätze", Global.gDB);
                            sZwi = sTable + zwi.GetLong("count(*)").ToString() + " Einträge sollte exportiert werden";
                            AdoLog.WriteLine(sZwi);
                            rsQuell.MoveLast();
                            sZwi = "Letzte Buchung : " + rsQuell.GetValue("Buchungsdatum") + ", " + rsQuell.GetValue("Buchungsid");
                            AdoLog.WriteLine(sZwi);
                            // After a batch flush, rsZiel is the reopened set filtered on ID 0, so
                            // the logged 'Letzte Buchung ADO' comes from that set and not from the
                            // full target table.
                            rsZiel.MoveLast();
                            sZwi = "Letzte Buchung ADO : " + rsZiel.GetValue("Buchungsdatum") + ", " + rsZiel.GetValue("Buchungsid");
                            AdoLog.WriteLine(sZwi);
                        }
                        sZwi = sTable + iDS.ToString() + " Einträge wurden exportiert";
                        lst.Items[lst.Items.Count - 1] = sZwi;
                        AdoLog.WriteLine(sZwi);
                    }
                } catch (Exception ex2) {
                    // Table errors are shown in the list, logged and stored in Global.gsInfo,
                    // which can overwrite a cancel message set earlier by doCancel.
                    lst.Items.Add("* Fehler beim " + sTable + ", " + ex2.Message);
                    AdoLog.WriteLine("* Fehler beim " + sTable + ", " + ex2.Message);
                    Global.gsInfo = "Fehler beim " + sTable + ", " + ex2.Message;
                }
            }
            AdoLog.Close();
            CloseProgress();
            rsQuell.Close();
            rsZiel.Close();
            AdoDB.Close();
            // Because the constructor that leads here sets gbADOSql, the path is stored only if
            // both that flag and gbAutoADO are false at this point.
            if (!Global.gbAutoADO && !Global.gbADOSql)
                MibelixOption.SetSetting(MibelixOption.mibelixSettings.OPT_ADOFILE, mADOFile);
        }
        /// <summary>
        /// Cancel helper. It returns bCancel unchanged and, as a side effect, records the cancel
        /// text in Global.gsInfo so that ResultString reports it.
        /// </summary>
        private Boolean doCancel(Boolean bCancel) {
            if (bCancel)
                Global.gsInfo = "Konvertierung abgebrochen";
            return bCancel;
        }
        // Exportiert die Datenbank im ADO Format mit Connection Ebene
        private void DoADOExportConnEbene() {
            // Variant that writes through SQL instead of a target record set. For each source row
            // it builds one INSERT statement from the renamed column names and literal values and
            // runs it with AdoDB.ExecuteADO. It logs each statement that fails and goes on. Table
            // errors reach the list and log but not Global.gsInfo.
            Mibelix.Banco.Db.Connection AdoDB = null;
            String sDate = "";        // Datum im HHBCI Format oder als String
            String Start;
            StreamWriter AdoLog = new StreamWriter(System.IO.Path.GetDirectoryName(mADOFile) + "\\AdoExport.log", false);

            try {
                lst.Items.Add("Datenbank " + Global.gDB.DBPath() + " in ACCESS Format exportieren");
                AdoLog.WriteLine("Datenbank " + Global.gDB.DBPath() + " in ACCESS Format exportieren");
                // erst Datenbank Datei erstellen
                String infile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PROGPATH) + "HbLeer.mdb";

                File.Copy(infile, mADOFile, true);
                AdoDB = new Mibelix.Banco.Db.Connection(mADOFile, "", false);
                lst.Items.Add("Datenbankdatei " + mADOFile + " wurde erstellt");
                AdoLog.WriteLine("Datenbankdatei " + mADOFile + " wurde erstellt");
                AdoDB.ChangePassword(mPassword);

            } catch (Exception ex) {
                System.Windows.MessageBox.Show("Ein Fehler ist aufgetreten: " + Environment.NewLine + ex.Message, "Datenbank in ACCESS Format exportieren");
                AdoLog.WriteLine("Ein Fehler ist aufgetreten: " + ex.Message);
                AdoLog.Close();
                return;
            }

            NewProgress("Datenbank in ACCESS Format exportieren", "Start", false);

            int iCount, iTab, iDS, iRecCount, iTyp;
            long lLong;
            string sTable, sFld, sZwi, sBLZ;
            Boolean bTemp;

            iCount = iTab = iDS = iRecCount = 0;
            sTable = sFld = sZwi = sBLZ = "";
            lLong = 0;
            bTemp = false;
            RecordSet rs = null;
            List<String> taben = Global.gDB.Tables();                   // Tabellen holen
            List<String> cols = new List<string>();                     // Spalten der Tabelle

            iCount = taben.Count;
            foreach (string tab in taben) {
                if ( tab == "sqlite_sequence") continue;
                iTab++;
                try {
                    // Reads every table unsorted, including Optionen. Field types come from the
                    // source set here, because no target set is opened.
                    rs = new RecordSet("Select * from [" + tab + "]", Global.gDB);
                    rs.MoveFirst();
                    iDS = rs.RecordCount;
                    iRecCount = 0;
                    cols = Global.gDB.Columns(tab);

                    sTable = "Exportiere " + tab + ": ";
                    lst.Items.Add(sTable);
                    SetProgress(iTab * 100 / iCount, "Exportiere " + tab);
                    while (!rs.EOF) {
                        iRecCount++;
                        // The table name goes into the INSERT without brackets, while column names
                        // are added one by one after renaming. For example, columns ID, Count and
                        // Memo holding 7, 3 and a'b give: Insert into T (ID,Anzahl,MibelixMemo)
                        // Values (7,3,'ab').
                        Start = "Insert into " + tab + " (";
                        sZwi = "";
                        foreach (string ss in cols) {
                            try {
                                iTyp = rs.GetTyp(ss);
                                switch (ss) {
                                    case "Count":
                                        sFld = "Anzahl"; break;
                                    case "Memo":
                                        sFld = "MibelixMemo"; break;
                                    case "Convert":
                                        sFld = "Konvert"; break;
                                    case "SQL":
                                        sFld = "SQLBefehl"; break;
                                    case "TAN":
                                        sFld = "TANNummer"; break;
                                    case "Key":
                                        sFld = "Schluessel"; break;
                                    default:
                                        sFld = ss; break;
                                }
                                Start = Start + sFld + ",";
                                switch (iTyp) {
                                    case (int)col_Types.sdc_integer:
                                        lLong = rs.GetLong(ss);
                                        if ( lLong.ToString().Trim().Length < 1 )
                                            lLong = 0;
                                        // Integers are inserted unquoted. Booleans follow the same
                                        // way through bool.ToString, which yields True or False.
                                        sZwi = sZwi + lLong.ToString() + ",";
                                        break;
                                    case (int)col_Types.sdc_boolean:
                                        bTemp = rs.GetBool(ss);
                                        if ( bTemp.ToString().Trim().Length < 1 )
                                            bTemp = false;
                                        sZwi = sZwi + bTemp.ToString() + ",";
                                        break;
                                    case (int)col_Types.sdc_time:
                                        sDate = rs.GetValue(ss);
                                        if (sDate == "")
                                            sBLZ = DateTime.Now.ToShortDateString();
                                        else {
                                            if (sDate.IndexOf('.') > -1)
                                                sBLZ = sDate;
                                            else if (sDate.IndexOf(':') > -1)
                                                sBLZ = sDate;
                                            else
                                                sBLZ = MibelixProcs.ConvHBCI2DateString(sDate);
                                        }
                                        // Date strings follow the same rules as the record-set
                                        // exports and are wrapped in single quotes as text
                                        // literals.
                                        sZwi = sZwi + "'" + sBLZ + "',";
                                        break;
                                    default:
                                        sBLZ = rs.GetValue(ss);
                                        // A value that is only whitespace becomes empty. Single
                                        // quotes are removed, not escaped, so they cannot end the
                                        // quoted literal.
                                        if ( sBLZ.Trim().Length < 1 )
                                            sBLZ = string.Empty;
                                        sBLZ = sBLZ.Replace( "'","");
                                        sZwi = sZwi + "'" + sBLZ + "',";
                                        break;
                                }
                            } catch  {
                            }
                        }
                        // Each column and each value added a trailing comma. These Substring calls
                        // remove the last one from both lists before they are joined.
                        Start = Start.Substring(0, Start.Length - 1);
                        sZwi = sZwi.Substring(0, sZwi.Length - 1);
                        // Across the whole value list, NUL and tab characters become spaces,
                        // unlike the '§' and '#' used by the record-set exports.
                        sZwi = sZwi.Replace('\0',' ');
                        sZwi = sZwi.Replace('\t',' ');
                        Start =  Start + ") Values (" + sZwi + ")";
                        try {
                            // A failing INSERT is only logged, and the loop moves on to the next
                            // row.
                            AdoDB.ExecuteADO(Start);
                        } catch (Exception AdoEx) {
                            AdoLog.WriteLine(tab + " - Update : " + AdoEx.Message);
                        }
                        rs.MoveNext();
                        if (prg.Canceled) {
                            break;
                        }
                        // This variant refreshes the progress text every 100 rows, whatever the
                        // table size.
                        if (iRecCount % 100 == 0) {
                            sBLZ = sTable + "Eintrag " + iRecCount.ToString() + " von " + iDS.ToString();
                            lst.Items[lst.Items.Count - 1] = sBLZ;
                            SetProgress(iTab * 100 / iCount, sBLZ);
                            if (prg.Canceled) {
                                break;
                            }
                        }
                    }
                    // Checked again after the while loop so that a cancel inside it also stops the
                    // table loop.
                    if (prg.Canceled) {
                        break;
                    }
                    // The Umsätze log here only has the source side, since no target set exists to
                    // read back.
                    if (tab == "Umsätze") {
                        RecordSet zwi = new RecordSet("select count(*) from umsätze", Global.gDB);
                        sBLZ = sTable + zwi.GetLong("count(*)").ToString() + " Einträge sollte exportiert werden";
                        AdoLog.WriteLine(sBLZ);
                        rs.MoveLast();
                        sBLZ = "Letzte Buchung : " + rs.GetValue("Buchungsdatum") + ", " + rs.GetValue("Buchungsid");
                        AdoLog.WriteLine(sBLZ);
                    }
                    sBLZ = sTable + iDS.ToString() + " Einträge wurde exportiert";
                    lst.Items[lst.Items.Count - 1] = sBLZ;
                    AdoLog.WriteLine(sBLZ);
                } catch (Exception ex2) {
                    lst.Items.Add("* Fehler beim " + sTable + ", " + ex2.Message);
                    AdoLog.WriteLine("* Fehler beim " + sTable + ", " + ex2.Message);
                }
            }
            AdoLog.Close();
            CloseProgress();
            rs.Close();
            AdoDB.Close();
            // Only the automatic-export flag blocks saving the target path here.
            if ( !Global.gbAutoADO )
                MibelixOption.SetSetting( MibelixOption.mibelixSettings.OPT_ADOFILE, mADOFile );
        }
        /// <summary>
        /// Despite its name, this only Base64-decodes and turns the bytes into text with
        /// Encoding.Default. An empty string returns "". A null argument throws at the Length read,
        /// and invalid Base64 makes Convert.FromBase64String throw a FormatException.
        /// </summary>
        private String DecryptBase64(String base64String) {
            if (base64String.Length == 0)
                return "";
            byte[] b = Convert.FromBase64String(base64String);
            return Encoding.Default.GetString(b);
        }
#region ProgressbarStuff
        /// <summary>
        /// Creates and shows a new progress window and stores it in prg, replacing any earlier
        /// reference. bCancel is passed to MibelixProgress as given, and the loops still read its
        /// Canceled flag.
        /// </summary>
        private void NewProgress( String sTitel, String sText, Boolean bCancel) {
			prg = new MibelixProgress( sTitel, sText, bCancel);
            prg.MinWidth = 400;
			 prg.Show();
		}
		/// <summary>
		/// Schliesst den MibelixProgress wieder und setzt dessen Instanzvariable auf null.
		/// </summary>
        private void CloseProgress() {
			// The null check makes a second call harmless.
			if ( prg == null ) return;
			prg.Close();
			prg = null;
		}
		
		/// <summary>
		/// Setzt den Wert der Progressbar und den in den Controllabel. Als Parameter
		/// wird der Prozetsatz (dPcnt), und der Ausgabetext übergeben.
		/// </summary>
		/// <param name="dPcnt">Prozentsatz der von der ProgresBar angezeigt werden soll.</param>
		/// <param name="sText">Ausgabetext im Controllabel unter der ProgressBar.</param>
        private void SetProgress(double dPcnt, String sText = "Fortschritt: ") {
			// Callers pass whole percentages computed as iTab * 100 / iCount. This dereferences
			// prg, so it must not run before NewProgress or after CloseProgress.
			prg.Progress = dPcnt;
			prg.Text = sText;
		}
#endregion //ProgressbarStuff


    }
}
