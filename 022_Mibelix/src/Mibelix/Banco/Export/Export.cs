/*
 * Runs the exports the wizard offers and manages the saved exports. The wizard pages and
 * LoadExport fill static fields of Global, and DoExport dispatches on gExport to one method per
 * kind. Each method reads records through RecordSet and builds either rows of strings or text in a
 * StringBuilder. The output helpers turn these into CSV, clipboard text, Excel workbooks or text
 * files, while MT940, CAMT and Access output go through their own writers. Saved exports are rows
 * of table Daten, whose Daten column holds a tab-separated Name=Value list written by Beschreibung
 * and read back by LoadExport.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Procs;
using Microsoft.Office.Interop.Excel;

namespace Mibelix.Banco.Export
{
    /// <summary>
    /// Eintrag der Liste gespeicherter Exporte (Tabelle Daten).
    /// </summary>
    public class GespeicherterExport
    {
        public int ID { get; set; }
        public int Typ { get; set; }
        public string Name { get; set; }
        public string Art { get; set; }
        public string Format { get; set; }
        public string Datei { get; set; }

        /// <summary>
        /// Any type other than the three auto and immediate types, plain saved exports included,
        /// gives an empty string.
        /// </summary>
        public string Modus
        {
            get
            {
                if (Typ == Constants.DAT_TYP_EXP_AUTO_SOFORT) return "Automatisch, Sofort";
                if (Typ == Constants.DAT_TYP_EXP_AUTO) return "Automatisch";
                if (Typ == Constants.DAT_TYP_EXP_SOFORT) return "Sofort";
                return "";
            }
        }

        /// <summary>
        /// Returns the name, so lists that show items through ToString display it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Export-Engine: schreibt die in Global beschriebenen Daten (Umsätze, Empfänger, Depot,
    /// Kategorien, Konten als MIBELIX-Datenbank, TAN-Listen) im gewählten Format und verwaltet die
    /// gespeicherten Exporte. Das Ergebnis steht danach in Global.gsInfo.
    /// </summary>
    public static class Export
    {
        #region Felder

        /// <summary>
        /// The index of each name must match the Constants.EX_UM_* slot that UmsatzZeile fills,
        /// because SchreibeTabelle picks names and values by the same index.
        /// </summary>
        public static readonly string[] FelderUms = { "Name 1", "Name 2", "IBAN/Kontonummer", "BIC/Bankleitzahl", "Export-Bankname", "Export-Kontonummer",
            "Betrag", "Währung", "Verwendungszweck", "Wertstellungsdatum", "Buchungsdatum", "Saldo davor", "Saldo danach",
            "Buchungstext", "Textschlüssel", "Kategorie", "Kategorie-Name", "Notizen", "Anzahl Splittbuchungen", "Auszugnummer",
            "Auszugseite", "Buchungs-ID", "Auswertungsdatum", "EndToEnd-ID", "Verwendungszweck 1", "Verwendungszweck 2",
            "Verwendungszweck 3", "Verwendungszweck 4", "Verwendungszweck 5" };
        /// <summary>
        /// The index of each name must match the Constants.EX_EM_* slot filled in ExportEmpfaenger.
        /// </summary>
        public static readonly string[] FelderEmp = { "Name 1", "Name 2", "IBAN/Kontonummer", "BIC/Bankleitzahl", "Institut", "Institut-Ort",
            "Betrag", "Währung", "Verwendungszweck", "Strasse", "Ort", "Telefon", "Mandatsreferenz", "Ausstellungsdatum", "Sequenz",
            "Notizen", "Empfänger-ID" };
        /// <summary>
        /// Must stay in the same order as SpaltenDep, because ExportDepot copies values by index.
        /// </summary>
        public static readonly string[] FelderDep = { "ISIN", "WKN", "Name", "Art", "Bestand", "Kurs", "Kurswährung", "Kurswert",
            "Währung", "Kurscode", "Kursqualität", "Kursdatum", "Kurszeit", "Börse" };
        /// <summary>
        /// Matches the two-element rows built in KategorieZeilen: the income flag first, then the
        /// path.
        /// </summary>
        public static readonly string[] FelderKat = { "Einnahmen", "Kategorie" };

        /// <summary>
        /// Spalten der Tabelle Depot in der Reihenfolge von FelderDep.
        /// </summary>
        private static readonly string[] SpaltenDep = { "ISIN", "WKN", "Name", "Art", "Bestand", "Kurs", "KursWährung", "Kurswert",
            "Währung", "KursCode", "KursQualität", "KursDatum", "KursZeit", "Börse" };

        /// <summary>
        /// Feldnamen der Exportart; Access, ADO und TAN-Liste haben keine Feldauswahl.
        /// </summary>
        public static string[] Felder(Global.eExport e)
        {
            switch (e)
            {
                case Global.eExport.Umsätze: return FelderUms;
                case Global.eExport.Empfänger: return FelderEmp;
                case Global.eExport.Depot: return FelderDep;
                case Global.eExport.Kategorien: return FelderKat;
                default: return new string[0];
            }
        }

        /// <summary>
        /// Schlüssel, unter dem die gewählten Felder der Exportart im Abschnitt EXP_SECTION_FELD stehen.
        /// </summary>
        public static string FelderSchluessel(Global.eExport e)
        {
            // Transactions are the fallback, so every kind without a key of its own shares the
            // transaction key.
            switch (e)
            {
                case Global.eExport.Empfänger: return Constants.EXP_SORT_EMP;
                case Global.eExport.Depot: return Constants.EXP_SORT_DEP;
                case Global.eExport.Kategorien: return Constants.EXP_SORT_KAT;
                default: return Constants.EXP_SORT_UMS;
            }
        }

        #endregion

        #region Export ausführen

        /// <summary>
        /// Führt den in Global beschriebenen Export aus. false, wenn er nicht gelang; der Grund
        /// steht dann in gsInfo.
        /// </summary>
        public static bool DoExport()
        {
            // Cleared so that a message from an earlier run never carries over into this one.
            Global.gsInfo = "";
            try
            {
                // Accounts and categories are loaded from gDB on the first export and then reused;
                // the account lookups and KatPfad depend on them.
                if (Global.gKonten == null)
                {
                    Global.gKonten = new MibelixKonten();
                    Global.gKonten.Fill(Global.gDB);
                }
                if (Global.gKat == null) Global.gKat = new MibelixKategorien(Global.gDB);

                int n = 0;
                string sWas = "";
                switch (Global.gExport)
                {
                    case Global.eExport.Umsätze: n = ExportUmsaetze(); sWas = "Umsätze"; break;
                    case Global.eExport.Empfänger: n = ExportEmpfaenger(); sWas = "Empfänger"; break;
                    case Global.eExport.Depot: n = ExportDepot(); sWas = "Depotpositionen"; break;
                    case Global.eExport.Kategorien: n = ExportKategorien(); sWas = "Kategorien"; break;
                    case Global.eExport.ADO: n = ExportADB(); sWas = "Umsätze"; break;
                    case Global.eExport.TANListe: n = ExportTAN(); sWas = "TANs"; break;
                    // Access returns at once because DoExportACCESS sets its own gsInfo text.
                    case Global.eExport.Access: return DoExportACCESS();
                    // An unknown kind returns false and leaves gsInfo empty.
                    default: return false;
                }
                // Example: 12 transactions give "Es wurden 12 Umsätze exportiert."; the ADO export
                // also reports its count as Umsätze.
                Global.gsInfo = "Es wurden " + n.ToString() + " " + sWas + " exportiert.";
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from reading, writing or Excel end here, so callers only see false
                // and the message.
                Global.gsInfo = "Beim Export ist ein Fehler aufgetreten: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Lädt den gespeicherten Export und führt ihn aus; ohne gespeicherte Datei gilt gBaseDateiname.
        /// </summary>
        public static bool DoGespExport(int ID)
        {
            // LoadExport overwrites the Global export fields, replacing whatever the wizard held
            // before.
            if (!LoadExport(ID))
            {
                Global.gsInfo = "Der gespeicherte Export wurde nicht gefunden.";
                return false;
            }
            if (Global.gDateiname == "") Global.gDateiname = Global.gBaseDateiname;
            return DoExport();
        }

        /// <summary>
        /// Die ganze Datenbank als Access-Datei (MibelixADOExport, Vorlage HbLeer.mdb neben dem
        /// Programm): mit "sql" für den SQL-Server neben der Datenbank, mit "autoado" in die Datei
        /// der automatischen Sicherung, sonst in gDateiname mit dem Passwort der Seite Passwort.
        /// </summary>
        public static bool DoExportACCESS()
        {
            MibelixADOExport ado;
            // With gbADOSql the target is the database path with its extension changed, so bank.db
            // becomes bank.mdb.
            if (Global.gbADOSql)
            {
                ado = new MibelixADOExport(Global.gDB, Path.ChangeExtension(Global.gDB.DBPath(), ".mdb"));
            }
            else
            {
                string sDatei = Global.gDateiname;
                // Order of the backup target: the configured backup path, then OPT_ADOFILE, then
                // gDateiname with the .mdb extension.
                if (Global.gbAutoADO)
                {
                    sDatei = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetExADOAutoPath);
                    if (sDatei == "") sDatei = MibelixOption.GetSetting(MibelixOption.mibelixSettings.OPT_ADOFILE);
                    if (sDatei == "") sDatei = Path.ChangeExtension(Global.gDateiname, ".mdb");
                }
                ado = new MibelixADOExport(Global.gsPasswort, sDatei);
            }
            Global.gsInfo = "";
            // The dialog does the export. Any text it leaves in gsInfo counts as failure and stays
            // there as the reason.
            ado.ShowDialog();
            if (Global.gsInfo != "") return false;
            Global.gsInfo = "Die Datenbank wurde im Access-Format exportiert.";
            return true;
        }

        #endregion

        #region Umsätze

        /// <summary>
        /// Writes the transactions of the chosen accounts in the chosen format, to one file or one
        /// file per account, and returns the total count.
        /// </summary>
        private static int ExportUmsaetze()
        {
            // A single-transaction export (gbUms) uses only the current account and the IDs in
            // gUmsID; otherwise it uses all chosen accounts.
            List<int> konten = Global.gbUms ? new List<int> { Global.gKontoID } : Global.gKontoIDs;
            // All transactions are read once, ordered by booking date, statement, page and ID.
            // FilterUmsaetze then narrows this same record set for each account.
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze ORDER BY BuchungsDatum, AuszugNummer, SeitenNummer, ID", Global.gDB);
            Dictionary<string, int> splits = SplitAnzahl();
            // CAMT-Dateien lassen sich nicht aneinanderhängen: mehrere Konten gehen in eigene Dateien.
            bool bMulti = Global.gbMultiFile || (Global.gFormat == Global.eFormat.CAMT && konten.Count > 1);
            int n = 0;
            List<string[]> zeilen = new List<string[]>();
            StringBuilder sb = new StringBuilder();
            string sDatei = Global.gDateiname;

            // MT940 output is appended account by account, so a single target file is deleted once
            // beforehand to start empty.
            if (Global.gFormat == Global.eFormat.MT940 && !bMulti && File.Exists(sDatei)) File.Delete(sDatei);
            // In single-file OFX one header opens the file and each account adds its own statement
            // block; SchreibeDatei adds the closing tags.
            if (Global.gFormat == Global.eFormat.OFX && !bMulti) OFXKopf(sb);

            foreach (int id in konten)
            {
                KontoDaten kto = Global.gKonten.ItemById(id);
                // Accounts no longer found in gKonten are skipped without a message.
                if (kto == null) continue;
                FilterUmsaetze(rs, id);
                if (bMulti)
                {
                    // In per-account mode the collected rows and text are reset, so each file
                    // holds only its own account.
                    sDatei = DateiJeKonto(kto);
                    zeilen.Clear();
                    sb.Clear();
                    if (Global.gFormat == Global.eFormat.OFX) OFXKopf(sb);
                }

                switch (Global.gFormat)
                {
                    case Global.eFormat.MT940:
                        if (bMulti && File.Exists(sDatei)) File.Delete(sDatei);
                        // bMultiFile false: der Writer hängt an die Datei an
                        n += new MibelixMT940(Global.gbVerbose).ExportMT940(sDatei, rs, kto.KontoNummer, Blz(kto), false, kto.KontoName);
                        break;
                    case Global.eFormat.CAMT:
                        // The CAMT writer writes its file itself; nothing is collected here.
                        n += new MibelixCAMT().Export(sDatei, rs, kto.KontoNummer, Blz(kto), true, Global.gDB);
                        break;
                    case Global.eFormat.QIF:
                        n += QIFUmsaetze(sb, rs, kto);
                        break;
                    case Global.eFormat.OFX:
                        n += OFXUmsaetze(sb, rs, kto);
                        break;
                    case Global.eFormat.DATEV:
                        n += DatevUmsaetze(zeilen, rs, kto);
                        break;
                    default:
                        // CSV and Excel get one row of Constants.EX_UM_ROWS values per
                        // transaction.
                        for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
                        {
                            zeilen.Add(UmsatzZeile(rs, kto, splits));
                            n++;
                        }
                        break;
                }
                // MT940 and CAMT have already written their file, so SchreibeDatei does nothing
                // for them.
                if (bMulti) SchreibeDatei(sDatei, zeilen, sb);
            }
            // In single-file mode, everything collected from all accounts goes to gDateiname at
            // the end.
            if (!bMulti) SchreibeDatei(Global.gDateiname, zeilen, sb);
            rs.Close();
            return n;
        }

        /// <summary>
        /// Schreibt, was das Format gesammelt hat: Tabellenzeilen (CSV, Excel, DATEV) oder Text (QIF, OFX).
        /// </summary>
        private static void SchreibeDatei(string sDatei, List<string[]> zeilen, StringBuilder sb)
        {
            switch (Global.gFormat)
            {
                case Global.eFormat.MT940:
                case Global.eFormat.CAMT:
                    return;
                case Global.eFormat.QIF:
                    SchreibeText(sDatei, sb.ToString());
                    return;
                case Global.eFormat.OFX:
                    // The OFX closing tags are added once, after all account blocks.
                    SchreibeText(sDatei, sb.ToString() + "</BANKMSGSRSV1>\r\n</OFX>\r\n");
                    return;
                case Global.eFormat.DATEV:
                    SchreibeText(sDatei, Tabelle(DatevKopf, zeilen, ";", true));
                    return;
                default:
                    // CSV and Excel output goes through the field selection in SchreibeTabelle.
                    SchreibeTabelle(sDatei, Felder(Global.gExport), zeilen);
                    return;
            }
        }

        /// <summary>
        /// Wählt die Umsätze des Kontos im gewählten Bereich aus; gelöschte (EditStatus über 20) nicht.
        /// </summary>
        private static void FilterUmsaetze(RecordSet rs, int KontoID)
        {
            // ISNULL treats a missing status as 0, so such rows count as not deleted.
            string f = "KontoID = " + KontoID.ToString() + " AND ISNULL(EditStatus, 0) <= 20";
            if (Global.gbUms)
            {
                List<string> ids = new List<string>();
                // gUmsID is a comma list of booking IDs. Each is quoted with its single quotes
                // doubled, so A'1 becomes 'A''1'.
                foreach (string s in Global.gUmsID.Split(','))
                    if (s.Trim() != "") ids.Add("'" + s.Trim().Replace("'", "''") + "'");
                // An empty list still gives valid syntax, IN (''), which matches only an empty
                // booking ID.
                if (ids.Count == 0) ids.Add("''");
                f += " AND BuchungsID IN (" + string.Join(",", ids) + ")";
            }
            else if (Global.gBereich == Global.eBereich.Zeitraum)
                f += " AND BuchungsDatum >= '" + MibelixProcs.ConvDate2HBCI(Global.gVon) + "' AND BuchungsDatum <= '" + MibelixProcs.ConvDate2HBCI(Global.gBis) + "'";
            else if (Global.gBereich == Global.eBereich.Tage)
                f += " AND BuchungsDatum >= '" + MibelixProcs.ConvDate2HBCI(DateTime.Today.AddDays(-Global.gTage)) + "'";
            // Each call replaces the filter on the shared record set and rewinds it, so the format
            // methods can loop from the start. In days mode with gTage 30, the earliest booking
            // date is 30 days before today.
            rs.Filter(f);
            rs.MoveFirst();
        }

        /// <summary>
        /// Anzahl der Splittbuchungen (UmsZusatz) je Konto und BuchungsID.
        /// </summary>
        private static Dictionary<string, int> SplitAnzahl()
        {
            // The key joins KontoID and BuchungsID with a tab, the same key UmsatzZeile builds, so
            // equal booking IDs in different accounts are counted separately.
            Dictionary<string, int> d = new Dictionary<string, int>();
            RecordSet rs = new RecordSet("SELECT KontoID, BuchungsID FROM UmsZusatz", Global.gDB);
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                string k = rs.GetLong("KontoID").ToString() + "\t" + rs.GetValue("BuchungsID");
                int i;
                // A missing key leaves i at 0, so the first split stores 1.
                d.TryGetValue(k, out i);
                d[k] = i + 1;
            }
            rs.Close();
            return d;
        }

        private static string[] UmsatzZeile(RecordSet rs, KontoDaten kto, Dictionary<string, int> splits)
        {
            // Slots are addressed by the EX_UM_* constants, not by the order of the lines below.
            string[] s = new string[Constants.EX_UM_ROWS];
            // Name and purpose are stored as parts joined by DB_SPLIT. The first name part is Name
            // 1, and the remaining parts joined with spaces form Name 2.
            string[] name = rs.GetValue("Name").Split(clsGlobal.DB_SPLIT);
            string[] vwz = rs.GetValue("VWZ").Split(clsGlobal.DB_SPLIT);
            int iSplit;
            // Transactions without splits are not in the map and get 0.
            splits.TryGetValue(rs.GetLong("KontoID").ToString() + "\t" + rs.GetValue("BuchungsID"), out iSplit);

            s[Constants.EX_UM_NA1] = name[0];
            s[Constants.EX_UM_NA2] = string.Join(" ", name.Skip(1));
            s[Constants.EX_UM_KTO] = rs.GetValue("KontoNummer");
            s[Constants.EX_UM_BLZ] = rs.GetValue("BLZ_Konto");
            s[Constants.EX_UM_BNK] = kto.BankName;
            s[Constants.EX_UM_KNT] = kto.KontoNummer;
            s[Constants.EX_UM_BET] = rs.GetValue("Betrag");
            s[Constants.EX_UM_WHR] = rs.GetValue("Währung");
            s[Constants.EX_UM_VWZ] = string.Join(" ", vwz).Trim();
            s[Constants.EX_UM_WDT] = MibelixProcs.ConvHBCI2DateString(rs.GetValue("WertstellungsDatum"));
            s[Constants.EX_UM_BDT] = MibelixProcs.ConvHBCI2DateString(rs.GetValue("BuchungsDatum"));
            s[Constants.EX_UM_SDV] = rs.GetValue("SaldoVor");
            s[Constants.EX_UM_SDN] = rs.GetValue("SaldoNach");
            s[Constants.EX_UM_BTX] = rs.GetValue("Buchungstext");
            s[Constants.EX_UM_TSC] = rs.GetValue("gvCode");
            s[Constants.EX_UM_KAT] = rs.GetLong("Kategorie").ToString();
            s[Constants.EX_UM_KNA] = KatPfad(rs.GetLong("Kategorie"));
            s[Constants.EX_UM_NTZ] = rs.GetValue("Notiz");
            s[Constants.EX_UM_ASB] = iSplit.ToString();
            s[Constants.EX_UM_AZN] = rs.GetValue("AuszugNummer");
            s[Constants.EX_UM_AZS] = rs.GetValue("SeitenNummer");
            s[Constants.EX_UM_BID] = rs.GetValue("BuchungsID");
            s[Constants.EX_UM_DAT] = MibelixProcs.ConvHBCI2DateString(rs.GetValue("AuswDatum"));
            s[Constants.EX_UM_EID] = rs.GetValue("EndToEndId");
            for (int i = 0; i < 5; i++)
                s[Constants.EX_UM_VW1 + i] = vwz.Length > i ? vwz[i] : "";
            return s;
        }

        /// <summary>
        /// Appends one QIF account block for kto and returns its count; the record set must already
        /// be filtered to that account.
        /// </summary>
        private static int QIFUmsaetze(StringBuilder sb, RecordSet rs, KontoDaten kto)
        {
            int n = 0;
            // Each account opens its own QIF account header, followed by a bank transaction list.
            sb.Append("!Account\r\nN" + kto.KontoName + "\r\nTBank\r\n^\r\n!Type:Bank\r\n");
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                sb.Append("D" + QIFDatum(rs.GetValue("BuchungsDatum")) + "\r\n");
                sb.Append("T" + QIFBetrag(rs.GetValue("Betrag")) + "\r\n");
                sb.Append("P" + rs.GetValue("Name").Replace(clsGlobal.DB_SPLIT, ' ').Trim() + "\r\n");
                string sVwz = rs.GetValue("VWZ").Replace(clsGlobal.DB_SPLIT, ' ').Trim();
                // Empty memo and category lines are left out. A category gives its full path, for
                // example Auto:Benzin.
                if (sVwz != "") sb.Append("M" + sVwz + "\r\n");
                string sKat = KatPfad(rs.GetLong("Kategorie"));
                if (sKat != "") sb.Append("L" + sKat + "\r\n");
                sb.Append("^\r\n");
                n++;
            }
            return n;
        }

        private static void OFXKopf(StringBuilder sb)
        {
            sb.Append("OFXHEADER:100\r\nDATA:OFXSGML\r\nVERSION:102\r\nSECURITY:NONE\r\nENCODING:USASCII\r\nCHARSET:1252\r\n");
            sb.Append("COMPRESSION:NONE\r\nOLDFILEUID:NONE\r\nNEWFILEUID:NONE\r\n\r\n<OFX>\r\n");
            sb.Append("<SIGNONMSGSRSV1><SONRS><STATUS><CODE>0<SEVERITY>INFO</STATUS><DTSERVER>" + DateTime.Now.ToString("yyyyMMddHHmmss") +
                "<LANGUAGE>GER</SONRS></SIGNONMSGSRSV1>\r\n<BANKMSGSRSV1>\r\n");
        }

        /// <summary>
        /// Appends one OFX statement for kto and returns its count, reading the record set as
        /// FilterUmsaetze left it.
        /// </summary>
        private static int OFXUmsaetze(StringBuilder sb, RecordSet rs, KontoDaten kto)
        {
            int n = 0;
            // With no transactions the statement has empty start and end dates, a balance of 0,00
            // and today as the balance date.
            string sVon = "", sBis = "", sSaldo = "0,00";
            StringBuilder sbT = new StringBuilder();
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                string sDatum = rs.GetValue("BuchungsDatum");
                if (sVon == "") sVon = sDatum;
                sBis = sDatum;
                // The balance after the last row in booking order becomes the ledger balance.
                sSaldo = rs.GetValue("SaldoNach");
                double d = MibelixProcs.BetragWert(rs.GetValue("Betrag"));
                // The sign picks DEBIT or CREDIT. The amount keeps its sign and uses a dot, so a
                // value of -12.5 is written as -12.50.
                sbT.Append("<STMTTRN><TRNTYPE>" + (d < 0 ? "DEBIT" : "CREDIT") + "<DTPOSTED>" + sDatum);
                sbT.Append("<TRNAMT>" + d.ToString("0.00", CultureInfo.InvariantCulture) + "<FITID>" + OFXText(rs.GetValue("BuchungsID")));
                sbT.Append("<NAME>" + OFXText(rs.GetValue("Name").Replace(clsGlobal.DB_SPLIT, ' ').Trim()));
                sbT.Append("<MEMO>" + OFXText(rs.GetValue("VWZ").Replace(clsGlobal.DB_SPLIT, ' ').Trim()) + "</STMTTRN>\r\n");
                n++;
            }
            // Transactions are collected in sbT first, because DTSTART and DTEND come before them
            // and need the first and last date.
            sb.Append("<STMTTRNRS><TRNUID>" + kto.KontoID.ToString() + "<STATUS><CODE>0<SEVERITY>INFO</STATUS>\r\n<STMTRS><CURDEF>");
            sb.Append((kto.KontoWährung == "" ? "EUR" : kto.KontoWährung) + "<BANKACCTFROM><BANKID>" + Blz(kto) + "<ACCTID>" + kto.KontoNummer);
            sb.Append("<ACCTTYPE>CHECKING</BANKACCTFROM>\r\n<BANKTRANLIST><DTSTART>" + sVon + "<DTEND>" + sBis + "\r\n");
            sb.Append(sbT.ToString());
            sb.Append("</BANKTRANLIST>\r\n<LEDGERBAL><BALAMT>" + MibelixProcs.BetragWert(sSaldo).ToString("0.00", CultureInfo.InvariantCulture));
            sb.Append("<DTASOF>" + (sBis == "" ? MibelixProcs.TodayHbci() : sBis) + "</LEDGERBAL>\r\n</STMTRS></STMTTRNRS>\r\n");
            return n;
        }

        private static string OFXText(string s)
        {
            // The ampersand is replaced first so the entities added after it are not escaped
            // twice.
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Header row of the DATEV table; its order matches the row array built in DatevUmsaetze.
        /// </summary>
        private static readonly string[] DatevKopf = { "Umsatz (ohne Soll/Haben-Kz)", "Soll/Haben-Kennzeichen", "WKZ Umsatz", "Konto",
            "Gegenkonto (ohne BU-Schlüssel)", "Belegdatum", "Belegfeld 1", "Buchungstext" };

        /// <summary>
        /// DATEV-ASCII: Betrag ohne Vorzeichen mit S (Eingang auf dem Bankkonto) oder H, Konto ist das
        /// Bankkonto, Gegenkonto die Kategorie, Belegdatum TTMM.
        /// </summary>
        private static int DatevUmsaetze(List<string[]> zeilen, RecordSet rs, KontoDaten kto)
        {
            int n = 0;
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                double d = MibelixProcs.BetragWert(rs.GetValue("Betrag"));
                DateTime dt = MibelixProcs.ConvHBCI2Date(rs.GetValue("BuchungsDatum"));
                string sText = rs.GetValue("Name").Replace(clsGlobal.DB_SPLIT, ' ').Trim();
                if (sText.Length > 60) sText = sText.Substring(0, 60);
                string sWkz = rs.GetValue("Währung");
                // A negative amount is written without its sign and marked H, a positive one is
                // marked S; a missing currency becomes EUR.
                zeilen.Add(new string[] { MibelixProcs.Betrag2String(Math.Abs(d)), d < 0 ? "H" : "S", sWkz == "" ? "EUR" : sWkz,
                    kto.KontoNummer, rs.GetLong("Kategorie").ToString(), dt.ToString("ddMM"), rs.GetValue("BuchungsID"), sText });
                n++;
            }
            return n;
        }

        #endregion

        #region Empfänger, Depot, Kategorien

        /// <summary>
        /// Exports every recipient regardless of the chosen accounts and returns the count.
        /// </summary>
        private static int ExportEmpfaenger()
        {
            List<string[]> zeilen = new List<string[]>();
            // CSV rows and QIF text are built in one pass; the format decides at the end which one
            // is written.
            StringBuilder sb = new StringBuilder("!Type:Memorized\r\n");
            RecordSet rs = new RecordSet("SELECT * FROM Empfänger ORDER BY Name", Global.gDB);
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                string[] s = new string[Constants.EX_EM_ROWS];
                string[] name = rs.GetValue("Name").Split(clsGlobal.DB_SPLIT);
                // MandatsRef: Referenz, Datum der Unterschrift (HBCI) und Sequenz, Tab-getrennt
                string[] mandat = (rs.GetValue("MandatsRef") + "\t\t").Split('\t');
                s[Constants.EX_EM_NA1] = name[0];
                s[Constants.EX_EM_NA2] = string.Join(" ", name.Skip(1));
                s[Constants.EX_EM_KTO] = rs.GetValue("Kontonummer");
                s[Constants.EX_EM_BLZ] = rs.GetValue("Bankleitzahl");
                s[Constants.EX_EM_BNK] = rs.GetValue("BankName");
                s[Constants.EX_EM_BKO] = rs.GetValue("BankOrt");
                s[Constants.EX_EM_BET] = rs.GetValue("Betrag");
                s[Constants.EX_EM_WHR] = "EUR";
                s[Constants.EX_EM_VWZ] = rs.GetValue("VWZ").Replace(clsGlobal.DB_SPLIT, ' ').Trim();
                s[Constants.EX_EM_STR] = rs.GetValue("Strasse");
                s[Constants.EX_EM_ORT] = rs.GetValue("Ort");
                s[Constants.EX_EM_TEL] = rs.GetValue("Telefon");
                s[Constants.EX_EM_MRF] = mandat[0];
                s[Constants.EX_EM_DOS] = MibelixProcs.ConvHBCI2DateString(mandat[1]);
                s[Constants.EX_EM_SEQ] = mandat[2];
                s[Constants.EX_EM_NTZ] = rs.GetValue("Notiz");
                s[Constants.EX_EM_EID] = rs.GetValue("ID");
                zeilen.Add(s);

                sb.Append("KP\r\n");
                // QIF memorized payee entry: amount, payee, memo and up to two address lines, each
                // written only when not empty.
                if (s[Constants.EX_EM_BET] != "") sb.Append("T" + QIFBetrag(s[Constants.EX_EM_BET]) + "\r\n");
                sb.Append("P" + (s[Constants.EX_EM_NA1] + " " + s[Constants.EX_EM_NA2]).Trim() + "\r\n");
                if (s[Constants.EX_EM_VWZ] != "") sb.Append("M" + s[Constants.EX_EM_VWZ] + "\r\n");
                if (s[Constants.EX_EM_STR] != "") sb.Append("A" + s[Constants.EX_EM_STR] + "\r\n");
                if (s[Constants.EX_EM_ORT] != "") sb.Append("A" + s[Constants.EX_EM_ORT] + "\r\n");
                sb.Append("^\r\n");
            }
            rs.Close();
            if (Global.gFormat == Global.eFormat.QIF) SchreibeText(Global.gDateiname, sb.ToString());
            else SchreibeTabelle(Global.gDateiname, FelderEmp, zeilen);
            return zeilen.Count;
        }

        /// <summary>
        /// Depotbestände der gewählten Depotkonten aus der Tabelle Depot (eine Zeile je Position).
        /// </summary>
        private static int ExportDepot()
        {
            List<string[]> zeilen = new List<string[]>();
            RecordSet rs = new RecordSet("SELECT * FROM Depot ORDER BY KontoID, Name", Global.gDB);
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                // Only positions of accounts in gKontoIDs are kept; an empty list exports nothing.
                if (!Global.gKontoIDs.Contains(rs.GetLong("KontoID"))) continue;
                string[] s = new string[Constants.EX_DP_ROWS];
                // Copies by index through SpaltenDep, so EX_DP_ROWS must not exceed its length.
                for (int i = 0; i < s.Length; i++) s[i] = rs.GetValue(SpaltenDep[i]);
                // The price date is the only column converted from HBCI form to a display date.
                s[Constants.EX_DP_KDT] = MibelixProcs.ConvHBCI2DateString(s[Constants.EX_DP_KDT]);
                zeilen.Add(s);
            }
            rs.Close();
            SchreibeTabelle(Global.gDateiname, FelderDep, zeilen);
            return zeilen.Count;
        }

        private static int ExportKategorien()
        {
            List<string[]> zeilen = new List<string[]>();
            StringBuilder sb = new StringBuilder("!Type:Cat\r\n");
            // Walks the category tree depth first from each top-level item, so each parent comes
            // before its children.
            foreach (KategorieDaten k in Global.gKat.Items) KategorieZeilen(k, "", zeilen, sb);
            if (Global.gFormat == Global.eFormat.QIF) SchreibeText(Global.gDateiname, sb.ToString());
            else SchreibeTabelle(Global.gDateiname, FelderKat, zeilen);
            return zeilen.Count;
        }

        private static void KategorieZeilen(KategorieDaten k, string sParent, List<string[]> zeilen, StringBuilder sb)
        {
            // Example: Auto with no parent gives Auto, and its child Benzin gives Auto:Benzin.
            string sPfad = sParent == "" ? k.Name : sParent + ":" + k.Name;
            zeilen.Add(new string[] { k.Einnahme ? "Ja" : "Nein", sPfad });
            sb.Append("N" + sPfad + "\r\n" + (k.Einnahme ? "I" : "E") + "\r\n^\r\n");
            foreach (KategorieDaten c in k.Childs) KategorieZeilen(c, sPfad, zeilen, sb);
        }

        #endregion

        #region MIBELIX-Datenbank (ADB) und TAN-Liste

        /// <summary>
        /// Tabellen mit Kontobezug, die mit den gewählten Konten in die neue Datenbank gehen.
        /// </summary>
        private static readonly string[] TabellenJeKonto = { "Umsätze", "UmsZusatz", "OffeneUmsätze", "Bestand", "Auszüge" };

        /// <summary>
        /// Die gewählten Konten vollständig als MIBELIX-Datenbank: Kopie der leeren Vorlage HbLeer.new
        /// mit Konten, ihren Banken, ihren Umsätzen und Beständen und allen Kategorien.
        /// </summary>
        private static int ExportADB()
        {
            // The template must exist in PROGPATH; File.Copy overwrites an existing target file.
            string sVorlage = Path.Combine(MibelixOption.GetSetting(MibelixOption.mibelixSettings.PROGPATH), "HbLeer.new");
            File.Copy(sVorlage, Global.gDateiname, true);
            Connection ziel = new Connection(Global.gDateiname, "");
            try
            {
                string sKonten = string.Join(",", Global.gKontoIDs.Select(i => i.ToString()));
                if (sKonten == "") sKonten = "0";
                List<string> banken = Global.gKontoIDs.Select(i => Global.gKonten.ItemById(i)).Where(k => k != null)
                    .Select(k => k.BankID.ToString()).Distinct().ToList();
                // -1 keeps the bank IN list non-empty when no chosen account was found.
                banken.Add("-1");
                KopiereZeilen(ziel, "Konten", "ID IN (" + sKonten + ")");
                KopiereZeilen(ziel, "BankDaten", "ID IN (" + string.Join(",", banken) + ")");
                KopiereZeilen(ziel, "Kategorien", "");
                int n = 0;
                foreach (string t in TabellenJeKonto)
                {
                    int i = KopiereZeilen(ziel, t, "KontoID IN (" + sKonten + ")");
                    // Only the transaction count is returned; the other tables are copied without
                    // being counted.
                    if (t == "Umsätze") n = i;
                }
                // The new file gets the password of the open database when that database has one.
                if (Connection.DBPasswort != "") ziel.ChangePassword(Connection.DBPasswort);
                return n;
            }
            finally
            {
                // The target connection is closed even when a copy fails; the copied file stays in
                // place.
                ziel.Close();
            }
        }

        private static int KopiereZeilen(Connection ziel, string sTabelle, string sFilter)
        {
            // Reads the whole source table and applies the filter in the record set, using the
            // table's own column names.
            RecordSet rs = new RecordSet("SELECT * FROM [" + sTabelle + "]", Global.gDB);
            if (sFilter != "") rs.Filter(sFilter);
            // WHERE 0 = 1 opens the target table with its columns but no rows, ready for AddNew.
            RecordSet rsZiel = new RecordSet("SELECT * FROM [" + sTabelle + "] WHERE 0 = 1", ziel);
            List<string> cols = Global.gDB.Columns(sTabelle);
            int n = 0;
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                rsZiel.AddNew();
                foreach (string c in cols)
                {
                    // Empty source values are not set, so that column is left unset in the new
                    // row.
                    if (rs.GetValue(c) == "") continue;
                    // Integer columns are set through SetLong, all others as text.
                    if (rsZiel.GetTyp(c) == (int)col_Types.sdc_integer) rsZiel.SetLong(c, rs.GetLong(c));
                    else rsZiel.SetValue(c, rs.GetValue(c));
                }
                n++;
            }
            if (n > 0) rsZiel.Update();
            rs.Close();
            rsZiel.Close();
            return n;
        }

        /// <summary>
        /// TAN-Listen der Banken (BankDaten.Tan: "Index:TAN" durch NUL getrennt) als Text, je Bank
        /// der Name in Klammern und eine Zeile "Index TAN" je TAN, wie der Import sie liest.
        /// </summary>
        private static int ExportTAN()
        {
            int n = 0;
            StringBuilder sb = new StringBuilder();
            RecordSet rs = new RecordSet("SELECT * FROM BankDaten ORDER BY ID", Global.gDB);
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                // Entries are split at NUL, and empty parts from doubled or trailing NULs are
                // dropped. A bank with no TAN gets no section.
                string[] tans = rs.GetValue("Tan").Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                if (tans.Length == 0) continue;
                sb.Append("[" + rs.GetValue("BankName") + "]\r\n");
                foreach (string t in tans)
                {
                    // Each Index:TAN entry becomes "Index TAN"; every colon in the entry turns
                    // into a space.
                    sb.Append(t.Replace(':', ' ') + "\r\n");
                    n++;
                }
            }
            rs.Close();
            SchreibeText(Global.gDateiname, sb.ToString());
            return n;
        }

        #endregion

        #region Ausgabe

        /// <summary>
        /// Tabellenformate: CSV (Datei oder Zwischenablage) oder Excel, mit den gewählten Feldern in
        /// ihrer Reihenfolge (ohne Auswahl alle).
        /// </summary>
        private static void SchreibeTabelle(string sDatei, string[] namen, List<string[]> zeilen)
        {
            // gFelder holds indexes into namen in the chosen order, and out-of-range indexes are
            // dropped. For example, gFelder 6,0,99 with the 29 transaction names gives Betrag,
            // Name 1.
            List<int> felder = Global.gFelder.Where(i => i >= 0 && i < namen.Length).ToList();
            if (felder.Count == 0) felder = Enumerable.Range(0, namen.Length).ToList();
            // Null values in a row become empty strings.
            List<string[]> auswahl = zeilen.Select(z => felder.Select(i => z[i] ?? "").ToArray()).ToList();
            string[] kopf = felder.Select(i => namen[i]).ToArray();

            if (Global.gFormat == Global.eFormat.EXCEL)
            {
                SchreibeExcel(sDatei, Global.gbUeberschrift ? kopf : null, auswahl);
                return;
            }
            string s = Tabelle(Global.gbUeberschrift ? kopf : null, auswahl, Global.gTrennzeichen, Global.gbHochkomma);
            // Clipboard text gets the umlaut conversion here because it does not pass through
            // SchreibeText.
            if (Global.gbClipboard) InZwischenablage(Umlaute(s));
            else SchreibeText(sDatei, s);
        }

        private static string Tabelle(string[] kopf, List<string[]> zeilen, string sTrenn, bool bHochkomma)
        {
            StringBuilder sb = new StringBuilder();
            // A null header writes the data rows only.
            if (kopf != null) sb.Append(Zeile(kopf, sTrenn, bHochkomma));
            foreach (string[] z in zeilen) sb.Append(Zeile(z, sTrenn, bHochkomma));
            return sb.ToString();
        }

        /// <summary>
        /// Eine CSV-Zeile; ohne Anführungszeichen wird das Trennzeichen in Werten durch ein Leerzeichen ersetzt.
        /// </summary>
        private static string Zeile(string[] werte, string sTrenn, bool bHochkomma)
        {
            return string.Join(sTrenn, werte.Select(w =>
            {
                // Line breaks inside values become spaces, so each record stays on one line.
                w = (w ?? "").Replace("\r", " ").Replace("\n", " ");
                // With quotes, inner quotes are doubled, so ab"c becomes "ab""c". Without quotes
                // and with separator ;, the value a;b becomes "a b".
                return bHochkomma ? "\"" + w.Replace("\"", "\"\"") + "\"" : w.Replace(sTrenn, " ");
            })) + "\r\n";
        }

        private static void SchreibeText(string sDatei, string sText)
        {
            // UTF8Encoding(true) makes the file start with a byte order mark.
            File.WriteAllText(sDatei, Umlaute(sText), Global.gbUTF8 ? new UTF8Encoding(true) : Encoding.Default);
        }

        private static string Umlaute(string s)
        {
            if (!Global.gbConvertUmlaute) return s;
            // Example: Größe becomes Groesse.
            return s.Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue").Replace("Ä", "Ae").Replace("Ö", "Oe")
                .Replace("Ü", "Ue").Replace("ß", "ss");
        }

        private static void InZwischenablage(string s)
        {
            System.Windows.Clipboard.SetText(s);
        }

        /// <summary>
        /// Excel wird über COM gestartet (spät gebunden); alle Zellen als Text, damit Kontonummern
        /// und Bankleitzahlen ihre führenden Nullen behalten.
        /// </summary>
        private static void SchreibeExcel(string sDatei, string[] kopf, List<string[]> zeilen)
        {
            // A missing ProgID ends in an exception whose message reaches the user through gsInfo
            // in DoExport.
            Type t = Type.GetTypeFromProgID("Excel.Application");
            if (t == null) throw new Exception("Microsoft Excel ist nicht installiert.");
            dynamic app = Activator.CreateInstance(t);
            try
            {
                dynamic wb = app.Workbooks.Add();
                _Worksheet ws = (_Worksheet)wb.ActiveSheet;
                ws.Name = "Export";
                ws.Columns.NumberFormat = "@";
                int r = 1;
                if (kopf != null)
                {
                    // Excel rows and columns start at 1, so array index c goes to column c + 1.
                    for (int c = 0; c < kopf.Length; c++) ws.Cells[r, c + 1] = kopf[c];
                    r++;
                }
                foreach (string[] z in zeilen)
                {
                    for (int c = 0; c < z.Length; c++) ws.Cells[r, c + 1] = z[c];
                    r++;
                }
                // 56: Excel 97-2003 für die Vorgabe *.xls, sonst das Format von Excel
                if (Path.GetExtension(sDatei).ToLower() == ".xls") wb.SaveAs(sDatei, 56);
                else wb.SaveAs(sDatei);
                // false closes the workbook without saving it again.
                wb.Close(false);
            }
            finally
            {
                // Quit is called even when filling or saving fails.
                app.Quit();
            }
        }

        #endregion

        #region Hilfen

        /// <summary>
        /// Dateiname je Konto: an den Namen wird "_" und die Kontonummer (sonst die Konto-ID) gehängt.
        /// </summary>
        private static string DateiJeKonto(KontoDaten kto)
        {
            // Example: ums.csv with account number 4711 gives ums_4711.csv in the same folder; a
            // blank number uses the account ID instead.
            string sKto = (kto.KontoNummer ?? "").Trim() == "" ? kto.KontoID.ToString() : kto.KontoNummer.Trim();
            return Path.Combine(Path.GetDirectoryName(Global.gDateiname), Path.GetFileNameWithoutExtension(Global.gDateiname) + "_" + sKto + Path.GetExtension(Global.gDateiname));
        }

        private static string Blz(KontoDaten kto)
        {
            // The account's own bank code wins; otherwise the bank's code, otherwise an empty
            // string.
            string s = (kto.BLZ_Konto ?? "").Trim();
            return s != "" ? s : kto.BLZ_Bank ?? "";
        }

        /// <summary>
        /// Kategorie als Pfad "Haupt:Unter", "" ohne Kategorie.
        /// </summary>
        private static string KatPfad(int KatID)
        {
            // IDs of 0 or below mean no category.
            KategorieDaten k = KatID > 0 ? Global.gKat.ItemById(KatID) : null;
            if (k == null) return "";
            // A category whose ParentID equals its own ID is top-level and ends the recursion.
            string sParent = k.ParentID != k.ID ? KatPfad(k.ParentID) : "";
            return sParent == "" ? k.Name : sParent + ":" + k.Name;
        }

        private static string QIFDatum(string sHbci)
        {
            DateTime d = MibelixProcs.ConvHBCI2Date(sHbci);
            // InvariantCulture keeps the slash as written; with gbQIFMM the month comes first.
            return d.ToString(Global.gbQIFMM ? "MM/dd/yyyy" : "dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Mit amerikanischem Datum auch der Betrag mit Punkt, sonst deutsch mit Komma.
        /// </summary>
        private static string QIFBetrag(string sBetrag)
        {
            double d = MibelixProcs.BetragWert(sBetrag);
            return Global.gbQIFMM ? d.ToString("0.00", CultureInfo.InvariantCulture) : MibelixProcs.Betrag2String(d);
        }

        #endregion

        #region Gespeicherte Exporte

        private static string TypListe
        {
            get
            {
                // All four saved-export types, as a comma list for the IN clause.
                return Constants.DAT_TYP_EXP.ToString() + ", " + Constants.DAT_TYP_EXP_AUTO.ToString() + ", " +
                    Constants.DAT_TYP_EXP_SOFORT.ToString() + ", " + Constants.DAT_TYP_EXP_AUTO_SOFORT.ToString();
            }
        }

        private static RecordSet OpenExporte()
        {
            return new RecordSet("SELECT * FROM Daten WHERE Typ IN (" + TypListe + ") ORDER BY Titel", Global.gDB);
        }

        /// <summary>
        /// Die gespeicherten Exporte, nach Namen sortiert.
        /// </summary>
        public static List<GespeicherterExport> GetExporte()
        {
            List<GespeicherterExport> l = new List<GespeicherterExport>();
            // Art and Format show enum names; a stored number with no matching member shows as the
            // number itself.
            RecordSet rs = OpenExporte();
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                Dictionary<string, string> d = Werte(rs.GetValue("Daten"));
                GespeicherterExport g = new GespeicherterExport();
                g.ID = rs.GetLong("ID");
                g.Typ = rs.GetLong("Typ");
                g.Name = rs.GetValue("Titel");
                g.Art = ((Global.eExport)Zahl(d, "Export", 0)).ToString();
                g.Format = ((Global.eFormat)Zahl(d, "Format", (int)Global.eFormat.CSV)).ToString();
                g.Datei = Wert(d, "Datei");
                l.Add(g);
            }
            rs.Close();
            return l;
        }

        /// <summary>
        /// Speichert den in Global beschriebenen Export unter sName; ist ein gespeicherter Export
        /// geladen (gGespID), wird er überschrieben. Liefert die ID.
        /// </summary>
        public static int SaveExport(string sName)
        {
            RecordSet rs = OpenExporte();
            // A loaded record that still exists is updated in place. Otherwise a new record of the
            // plain type is created, so a new save never starts as automatic or immediate.
            if (Global.gGespID > 0 && rs.Find("ID", Global.gGespID.ToString()))
            {
            }
            else
            {
                // AddNew returns the new ID, which becomes the loaded export.
                Global.gGespID = rs.AddNew("ID", "Daten");
                rs.SetLong("Typ", Constants.DAT_TYP_EXP);
                rs.SetLong("BankID", 0);
                rs.SetLong("Flag", 0);
            }
            rs.SetValue("Titel", sName);
            rs.SetValue("Datum", MibelixProcs.TodayHbci());
            rs.SetValue("Zeit", MibelixProcs.NowHbci());
            rs.SetValue("Daten", Beschreibung());
            // The password is stored through MibelixCrypt with the same second argument that
            // LoadExport passes to Decrypt.
            rs.SetValue("Key", MibelixCrypt.Crypt(Global.gsPasswort, 1));
            rs.Update();
            rs.Close();
            Global.gsExportBeschr = sName;
            return Global.gGespID;
        }

        /// <summary>
        /// Lädt den gespeicherten Export in Global; false, wenn es ihn nicht gibt.
        /// </summary>
        public static bool LoadExport(int ID)
        {
            // For an unknown ID the record set is closed and Global stays unchanged.
            RecordSet rs = OpenExporte();
            if (!rs.Find("ID", ID.ToString()))
            {
                rs.Close();
                return false;
            }
            Dictionary<string, string> d = Werte(rs.GetValue("Daten"));
            Global.gGespID = ID;
            Global.gsExportBeschr = rs.GetValue("Titel");
            // A null result from Decrypt becomes an empty password.
            Global.gsPasswort = MibelixCrypt.Decrypt(rs.GetValue("Key"), 1) ?? "";
            rs.Close();

            // Each setting falls back to a default when its key is missing or not a number, so a
            // description lacking keys still loads. For example, no Tage key gives 30 and no
            // Ueberschrift key turns the header on.
            Global.gExport = (Global.eExport)Zahl(d, "Export", 0);
            Global.gDaten = (Global.eDaten)Zahl(d, "Daten", (int)Global.eDaten.dUMS);
            Global.gFormat = (Global.eFormat)Zahl(d, "Format", (int)Global.eFormat.CSV);
            Global.gKontoIDs = Liste(Wert(d, "Konten"));
            Global.gFelder = Liste(Wert(d, "Felder"));
            // The separator is stored as its character code; the default is ';'.
            Global.gTrennzeichen = ((char)Zahl(d, "Trenn", ';')).ToString();
            Global.gBereich = (Global.eBereich)Zahl(d, "Bereich", 0);
            Global.gVon = MibelixProcs.ConvHBCI2Date(Wert(d, "Von"));
            Global.gBis = MibelixProcs.ConvHBCI2Date(Wert(d, "Bis"));
            Global.gTage = Zahl(d, "Tage", 30);
            Global.gbQIFMM = Zahl(d, "QIFMM", 0) != 0;
            Global.gbUeberschrift = Zahl(d, "Ueberschrift", 1) != 0;
            Global.gbHochkomma = Zahl(d, "Hochkomma", 0) != 0;
            Global.gbMultiFile = Zahl(d, "MultiFile", 0) != 0;
            Global.gbUTF8 = Zahl(d, "UTF8", 0) != 0;
            Global.gbConvertUmlaute = Zahl(d, "Umlaute", 0) != 0;
            // The file name may be empty; DoGespExport then fills in gBaseDateiname.
            Global.gDateiname = Wert(d, "Datei");
            return true;
        }

        public static void DeleteExport(int ID)
        {
            RecordSet rs = OpenExporte();
            if (rs.Find("ID", ID.ToString())) rs.Delete();
            rs.Close();
        }

        /// <summary>
        /// Legt fest, welcher gespeicherte Export automatisch und welcher als Sofort-Export läuft
        /// (0: keiner); die Art steht im Typ des Satzes.
        /// </summary>
        public static void SetAutoExport(int idAuto, int idSofort)
        {
            RecordSet rs = OpenExporte();
            // Every saved export is rewritten: the chosen IDs get their roles and all others fall
            // back to the plain type, so at most one record is automatic and one is immediate.
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext())
            {
                int id = rs.GetLong("ID");
                int typ = Constants.DAT_TYP_EXP;
                // The same ID in both roles gets the combined type.
                if (id == idAuto && id == idSofort) typ = Constants.DAT_TYP_EXP_AUTO_SOFORT;
                else if (id == idAuto) typ = Constants.DAT_TYP_EXP_AUTO;
                else if (id == idSofort) typ = Constants.DAT_TYP_EXP_SOFORT;
                rs.SetLong("Typ", typ);
            }
            rs.Update();
            rs.Close();
        }

        /// <summary>
        /// Der Export als Tab-getrennte Folge "Name=Wert".
        /// </summary>
        private static string Beschreibung()
        {
            // The key names must match those read in LoadExport and GetExporte.
            List<string> l = new List<string>();
            l.Add("Export=" + ((int)Global.gExport).ToString());
            l.Add("Daten=" + ((int)Global.gDaten).ToString());
            l.Add("Format=" + ((int)Global.gFormat).ToString());
            l.Add("Konten=" + string.Join(",", Global.gKontoIDs));
            l.Add("Felder=" + string.Join(",", Global.gFelder));
            // Appending ';' makes an empty separator save as ';'; only the first character is
            // kept.
            l.Add("Trenn=" + ((int)(Global.gTrennzeichen + ";")[0]).ToString());
            l.Add("Bereich=" + ((int)Global.gBereich).ToString());
            l.Add("Von=" + MibelixProcs.ConvDate2HBCI(Global.gVon));
            l.Add("Bis=" + MibelixProcs.ConvDate2HBCI(Global.gBis));
            l.Add("Tage=" + Global.gTage.ToString());
            l.Add("QIFMM=" + (Global.gbQIFMM ? "1" : "0"));
            l.Add("Ueberschrift=" + (Global.gbUeberschrift ? "1" : "0"));
            l.Add("Hochkomma=" + (Global.gbHochkomma ? "1" : "0"));
            l.Add("MultiFile=" + (Global.gbMultiFile ? "1" : "0"));
            l.Add("UTF8=" + (Global.gbUTF8 ? "1" : "0"));
            l.Add("Umlaute=" + (Global.gbConvertUmlaute ? "1" : "0"));
            // Values must not contain tabs, because Werte splits the whole description at every
            // tab.
            l.Add("Datei=" + Global.gDateiname);
            return string.Join("\t", l);
        }

        private static Dictionary<string, string> Werte(string sDaten)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string s in sDaten.Split('\t'))
            {
                int p = s.IndexOf('=');
                // Splits at the first '=', so a value may itself contain '='. Parts without a name
                // are dropped, and a repeated name keeps its last value.
                if (p > 0) d[s.Substring(0, p)] = s.Substring(p + 1);
            }
            return d;
        }

        private static string Wert(Dictionary<string, string> d, string sName)
        {
            string s;
            return d.TryGetValue(sName, out s) ? s : "";
        }

        private static int Zahl(Dictionary<string, string> d, string sName, int iDefault)
        {
            int i;
            // A missing or unparsable value gives the default.
            return int.TryParse(Wert(d, sName), out i) ? i : iDefault;
        }

        private static List<int> Liste(string s)
        {
            List<int> l = new List<int>();
            // Non-numeric entries are skipped, so an empty string gives an empty list.
            foreach (string t in s.Split(','))
            {
                int i;
                if (int.TryParse(t, out i)) l.Add(i);
            }
            return l;
        }

        #endregion
    }
}
