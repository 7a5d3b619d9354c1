/*
 * Imports a batch of parsed bank or PayPal transactions for one account into the SQLite database
 * by running a fixed sequence of static steps. The public WriteToDatabase overloads open or wrap a
 * connection and pick one of two paths. The bank path sorts the batch and checks balances,
 * optionally inserting correction items. The PayPal path rebuilds balances backward from a given
 * end balance. Both then assign per-day booking IDs, apply rules, match items against stored rows,
 * open items and planned or stock entries, delete the stored rows of the affected booking dates,
 * and insert the batch in one transaction; the steps share the batch, connection and account ID
 * through static fields, so they must run in this order after those fields are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Db;
using System.Windows.Forms;
using System.Data.SQLite;
using Mibelix.Banco.Sepa;
using System.Globalization;
using System.Reflection;

namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// Holds no instance state; every call shares the three static fields below, so a second import
    /// running at the same time would overwrite the batch, connection and account of the first.
    /// </summary>
    public static class MibelixWriteToDB
    {
        /// <summary>
        /// Batch being imported. It refers to the caller's list until CheckOrder replaces it with a
        /// sorted copy; the transaction objects stay the caller's and are modified in place (IDs,
        /// balances, categories, flags).
        /// </summary>
        static List <MibelixUmsatz> m_Umsaetze;
        /// <summary>
        /// Connection used by every private step and by GetMax; it is set only inside the import
        /// pipelines.
        /// </summary>
        static Connection m_DB;
        /// <summary>
        /// Account ID of the current run, read by SucheUms instead of being passed in as a
        /// parameter.
        /// </summary>
        static int mKontoID = 0;

        /// <summary>
        /// Progress sink. Every call in this class passes 1 as Status, a percentage as pcnt and a
        /// step label as Text.
        /// </summary>
        public delegate void CallbackDelegate(int Status, double pcnt, string Text);

        /// <summary>
        /// Write Databse
        /// </summary>
        /// <param name="KontoID"></param>
        /// <param name="m_UmsIn"></param>
        /// <param name="db"></param>
        /// <param name="callback"></param>
        public static bool WriteToDatabase(int KontoID, List<MibelixUmsatz> m_UmsIn, string db, CallbackDelegate callback, string sSaldo = "")
        {
            // Clears the log before a new run; the overloads taking a Connection do not clear it.
            Logger.Clear();
            // Opens the database at path db with the class-wide password constant.
            Connection DB = new Connection(db, Connection.DBPasswort);
            // An empty sSaldo selects the bank path; any other value is taken as the PayPal end
            // balance.
            if (sSaldo == "")
                return WriteToDatabase(KontoID, m_UmsIn, DB, callback);
            else
                return WritePayPalToDatabase(KontoID, m_UmsIn, DB, callback, sSaldo);
        }
        public static bool WriteToDatabase(int KontoID, List<MibelixUmsatz> m_UmsIn, SQLiteConnection db, CallbackDelegate callback, string sSaldo = "")
        {
            Logger.Clear();
            // Wraps the given SQLiteConnection instead of opening a file by path.
            Connection DB = new Connection(db);
            if (sSaldo == "")
                return WriteToDatabase(KontoID, m_UmsIn, DB, callback);
            else
                return WritePayPalToDatabase(KontoID, m_UmsIn, DB, callback, sSaldo);
        }

        /// <summary>
        /// Bank import pipeline. It returns true for an empty batch and false when writing fails or
        /// an exception escapes. Otherwise it returns the result of the last step, SaveUmsStand,
        /// because each step's bool overwrites bResult.
        /// </summary>
        public static bool WriteToDatabase(int KontoID, List<MibelixUmsatz> m_UmsIn, Connection db, CallbackDelegate callback)
        {
            int iCount = 0;
            int i;
            bool bResult = false;
            string strKtonummer = "", strBLZ = "", strAccountUnter = "";

            mKontoID = KontoID;

            try
            {
                Logger.CheckIfLog();
                Version v = Assembly.GetExecutingAssembly().GetName().Version;

                Logger.WriteLog("");
                Logger.WriteLog("###### Umsätze in DB schreiben ###################################");
                Logger.WriteLog(db.DBPath());
                // MajorRevision and MinorRevision are the high and low 16 bits of the Revision
                // component; the Build component is not logged.
                Logger.WriteLog(v.Major.ToString() + "." + v.Minor.ToString() + "." + v.MajorRevision.ToString() + "." + v.MinorRevision.ToString());
                Logger.WriteLog("------- " + m_UmsIn.Count().ToString() + " neue Umsätze --------------------");
                Logger.WriteLog(" für KontoID "+ KontoID.ToString());

                try
                {
                    // eintrag ums der eingehend ist
                    m_Umsaetze = new List<MibelixUmsatz>();
                    // Reads the account identity from the first item only, preferring the account
                    // number over the IBAN. On an empty list the indexer throws and the empty
                    // catch swallows it, so only the log line below is written before the count
                    // check returns.
                    if (m_UmsIn[0].Konto.Nummer != null)
                        strKtonummer = m_UmsIn[0].Konto.Nummer;
                    else if (m_UmsIn[0].Konto.IBAN != null)
                        strKtonummer = m_UmsIn[0].Konto.IBAN;
                    if (m_UmsIn[0].Konto.BLZ != null)
                        strBLZ = m_UmsIn[0].Konto.BLZ;
                    if (m_UmsIn[0].Konto.Unterkonto != null)
                        strAccountUnter = m_UmsIn[0].Konto.Unterkonto;
                }
                catch
                {
                }
                Logger.WriteLog(" " + strKtonummer + "/" + strBLZ + "/" + strAccountUnter);

                // An empty batch counts as success and leaves the database, including UmsStand,
                // untouched.
                if (m_UmsIn.Count == 0)
                    return true;

                try
                {
                    // This matters beyond the log: CheckKorrekturBuchung later reads Konto.ID from
                    // whichever item is first in m_Umsaetze to choose the account.
                    m_UmsIn[0].Konto.ID = KontoID; //KontoID für Log
                }
                catch
                {
                    Logger.WriteLog("Konto-ID = null");
                }

                // The fields must be set before any step runs, since the steps take the batch and
                // the connection from them.
                m_Umsaetze = m_UmsIn;
                m_DB = db;

                // These percentages are fixed milestones; the steps report their own 0 to 100
                // values in between, so the reported progress can move backwards.
                callback(1, 0, "CheckOrder");
                Logger.WriteLog("CheckOrder");
                // Sorting must come first: CheckSaldo compares each item with the one before it,
                // and SetBuchungIDs numbers items per date, both relying on date order.
                bResult = CheckOrder();

                callback(1, 0, "CheckSaldo");
                Logger.WriteLog("CheckSaldo");
                // CheckSaldo may insert correction items, so every later step and count includes
                // them.
                bResult = CheckSaldo(callback);

                callback(1, 30, "SetBuchungIDs");
                Logger.WriteLog("SetBuchungIDs");
                bResult = SetBuchungIDs();

                callback(1, 50, "Regeln auf neue Umsätze anwenden");
                Logger.WriteLog("SetRegeln");
                bResult = SetRegeln(KontoID, callback);

                Logger.WriteLog("passende Einträge in Bestand und OffeneUmsätze suchen");
                // Must run before DeleteOldUms: SucheUmsInUms looks up the stored rows by
                // BuchungsID to carry over user edits, and those rows are deleted in the next
                // step.
                bResult = SucheUms(callback);

                Logger.WriteLog("alten Umsätze des jeweiligen Buchungstags löschen");
                // Removes the stored rows of every booking date in the batch, so re-imported days
                // are replaced instead of duplicated.
                bResult = DeleteOldUms(KontoID, callback);

                callback(1, 60, "Umsätze in Datenbank schreiben");
                Logger.WriteLog("Umsätze in Datenbank schreiben");
                // i is the number of rows written, or -1 after a rolled-back failure; iCount
                // receives the first new Umsätze ID, which the correction check needs.
                i = UmsWriteDb(KontoID, ref iCount, callback);
                if (i < 0) return false;
                // The boundary check against previously stored rows runs only with this flag, the
                // same flag that lets CheckSaldo insert in-batch corrections.
                if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.GimmeMyDamnMoney))
                    bResult = CheckKorrekturBuchung(iCount);

                // Its result becomes the method's return value.
                bResult = SaveUmsStand(KontoID);
                Logger.WriteLog("###### Umsätze in DB schreiben fertig ###################################");
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: WriteToDatabase " + ex.ToString());
                // Any exception is shown to the user and turns into false; work that earlier steps
                // already did is not undone here.
                MessageBox.Show(ex.ToString(), "Parser: WriteToDatabase");
                return false;
            }
            return bResult;
        }
        /// <summary>
        /// Write PayPal Umsatz to Database
        /// </summary>
        /// <param name="KontoID"></param>
        /// <param name="m_UmsIn"></param>
        /// <param name="db"></param>
        /// <param name="callback"></param>
        public static bool WritePayPalToDatabase(int KontoID, List<MibelixUmsatz> m_UmsIn, Connection db, CallbackDelegate callback, string sSaldo)
        {
            // PayPal variant of the pipeline: no sorting, no gap detection and no
            // CheckKorrekturBuchung; balances are derived from sSaldo instead.
            int iCount = 0, i;
            bool bResult = false;
            bool bIsSaldo = (sSaldo != "");
            string strKtonummer = "", strBLZ = "", strAccountUnter="";

            mKontoID = KontoID;

            try
            {
                Logger.CheckIfLog();
                Version v = Assembly.GetExecutingAssembly().GetName().Version;

                Logger.WriteLog("");
                Logger.WriteLog("###### PayPal Umsätze in DB schreiben ###################################");
                Logger.WriteLog(db.DBPath());
                Logger.WriteLog(v.Major.ToString() + "." + v.Minor.ToString() + "." + v.MajorRevision.ToString() + "." + v.MinorRevision.ToString());
                Logger.WriteLog("------- " + m_UmsIn.Count().ToString() + " neue Umsätze --------------------");
                Logger.WriteLog(" für KontoID " + KontoID.ToString());

                try
                {
                    // eintrag ums der eingehend ist
                    m_Umsaetze = new List<MibelixUmsatz>();
                    // Unlike the bank path, the logged account number has no IBAN fallback.
                    if (m_UmsIn[0].Konto.Nummer != null)
                        strKtonummer = m_UmsIn[0].Konto.Nummer;
                    if (m_UmsIn[0].Konto.BLZ != null)
                        strBLZ = m_UmsIn[0].Konto.BLZ;
                    if (m_UmsIn[0].Konto.Unterkonto != null)
                        strAccountUnter = m_UmsIn[0].Konto.Unterkonto;
                }
                catch
                {
                }
                Logger.WriteLog(" " + strKtonummer + "/" + strBLZ + "/" + strAccountUnter);

                if (m_UmsIn.Count == 0)
                    return true;

                try
                {
                    m_UmsIn[0].Konto.ID = KontoID; //KontoID für Log
                }
                catch
                {
                    Logger.WriteLog("Konto-ID = null");
                }

                m_Umsaetze = m_UmsIn;
                m_DB = db;

                callback(1, 0, "CheckPayPalSaldo");
                Logger.WriteLog("CheckPayPalSaldo");
                // Without CheckOrder on this path, the input order is taken as booking order both
                // when balances are rebuilt backward and when the daily IDs are numbered.
                bResult = CheckPayPalSaldo(sSaldo, callback);

                callback(1, 30, "SetBuchungIDs");
                Logger.WriteLog("SetBuchungIDs");
                bResult = SetBuchungIDs();

                callback(1, 50, "Regeln auf neue Umsätze anwenden");
                Logger.WriteLog("SetRegeln");
                bResult = SetRegeln(KontoID, callback);

                Logger.WriteLog("passende Einträge in Bestand und OffeneUmsätze suchen");
                bResult = SucheUms(callback);

                Logger.WriteLog("alten Umsätze des jeweiligen Buchungstags löschen");
                bResult = DeleteOldUms(KontoID, callback);

                callback(1, 60, "Umsätze in Datenbank schreiben");
                Logger.WriteLog("Umsätze in Datenbank schreiben");
                i = UmsWriteDb(KontoID, ref iCount, callback);
                if (i < 0) return false;
                // As in the bank path, the return value comes from SaveUmsStand.
                bResult = SaveUmsStand(KontoID);
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: WriteToDatabase " + ex.ToString());
                MessageBox.Show(ex.ToString(), "Parser: WriteToDatabase");
                return false;
            }
            return bResult;
        }

        #region internal

        /// <summary>
        /// CheckOrder
        /// </summary>
        /// <returns></returns>
        private static bool CheckOrder()
        {
            // Sorts by the Buchungsdatum string with the default comparer. OrderBy is stable, so
            // items of the same date keep their input order, and that order fixes their per-day
            // counters in SetBuchungIDs.
            List<MibelixUmsatz> m_new = (from si in m_Umsaetze
                                     orderby si.Buchungsdatum ascending
                                     select si).ToList();
            // m_Umsaetze now refers to a new list, so the inserts made by CheckSaldo do not change
            // the caller's list.
            m_Umsaetze = m_new;
            return true;
        }
        /// <summary>
        /// CheckSaldo
        /// die direkt hintereinanderfolgenden Umsätze werden auf Vollständigkeit geprüft und ggfls. korrigiert.
        /// Es werden Korrekturbuchungen angelegt, wenn ein Umsatz fehlt.
        /// </summary>
        private static bool CheckSaldo(CallbackDelegate callback)
        {
            MibelixUmsatz m_ums = new MibelixUmsatz();
            int iMax = m_Umsaetze.Count;

            double Betrag = 0;
            double BetragVor = 0;
            double BetragNach = 0;
            double BetragAlt = 0;
            double Differenz = 0;
            double AbsWert = 0;
            // Gaps are always detected and missing balances filled in, but a correction item is
            // inserted only when this flag is set.
            bool bAdd = MibelixOption.GetFlag(MibelixOption.mibelixFlags.GimmeMyDamnMoney);

            // Walks the batch keeping BetragAlt, the closing balance of the previous item (0
            // before the first), and compares each item's opening balance with it. Items without
            // an amount keep the values of the previous iteration, so the balance carries through
            // them unchanged.
            for (int i = 0; i < m_Umsaetze.Count; i++)
            {
                m_ums = m_Umsaetze[i];
                if (!string.IsNullOrEmpty(m_ums.Betrag.Betrag))
                {
                    Betrag = MibelixProcs.BetragWert(m_ums.Betrag.Betrag);
                    BetragVor = !string.IsNullOrEmpty(m_ums.SaldoVor.Betrag) ? MibelixProcs.BetragWert(m_ums.SaldoVor.Betrag) : 0;
                    BetragNach = !string.IsNullOrEmpty(m_ums.SaldoNach.Betrag) ? MibelixProcs.BetragWert(m_ums.SaldoNach.Betrag) : 0;

                    // No comparison is made while BetragAlt is 0, so the first item with balances
                    // is never checked; a real closing balance of exactly 0 also disables the
                    // check for the next item.
                    if (BetragAlt != 0)
                    {
                        // Without an opening balance, the previous closing balance stands in and
                        // the gap is what the closing balance does not explain. Example: BetragAlt
                        // 100, Betrag -10, BetragNach 80 give Differenz 80 - 100 + 10 = -10.
                        if (BetragVor == 0)
                        {
                            BetragVor = BetragAlt;
                            if (BetragNach != 0)
                            {
                                Differenz = BetragNach - BetragVor - Betrag;
                                AbsWert = Math.Abs(Differenz);
                                // Differences of up to one cent are ignored as rounding.
                                if (AbsWert != 0 && AbsWert > 0.01)
                                    if (bAdd)
                                    {
                                        // The correction goes in front of the current item, with
                                        // the previous closing balance as its opening balance and
                                        // the gap as its amount.
                                        m_Umsaetze.Insert(i, GetKorrekturBuchung(m_ums, BetragAlt, Differenz));
                                        // After Insert the current item sits at i+1; this
                                        // increment points i at it, so the loop's own increment
                                        // moves on to the next original item.
                                        i++; //Index auf neuen Korrektureintrag zeigen damit es beim nächsten Umsatz weiter geht
                                    }
                            }
                        }
                        else
                        {
                            // With an opening balance, the gap is its distance from the previous
                            // closing balance. Example: BetragAlt 100 and SaldoVor 90 give
                            // Differenz -10, so a correction of -10 running from 100 to 90 is
                            // inserted.
                            Differenz = BetragVor - BetragAlt;
                            AbsWert = Math.Abs(Differenz);
                            if (AbsWert != 0 && AbsWert > 0.01)
                                if (bAdd)
                                {
                                    m_Umsaetze.Insert(i, GetKorrekturBuchung(m_ums, BetragAlt, Differenz));
                                    i++; //Index auf neuen Korrektureintrag zeigen damit es beim nächsten Umsatz weiter geht
                                }
                        }
                    }
                    // A missing closing balance is derived from opening balance plus amount, e.g.
                    // 90 + (-10) = 80, so the next item has a value to compare with.
                    if (BetragVor != 0 && BetragNach == 0)
                    {
                        BetragNach = BetragVor + Betrag;
                    }
                }

                BetragAlt = BetragNach;
                // Both balances are written back, so items that lacked them now carry the derived
                // values; these strings are what UmsWriteDb stores.
                m_ums.SaldoVor.Betrag = string.Format("{0:N}", MibelixProcs.Betrag2String(BetragVor));
                m_ums.SaldoNach.Betrag = string.Format("{0:N}", MibelixProcs.Betrag2String(BetragAlt));
            }
            return true;
        }
        /// <summary>
        /// CheckPayPalSaldo
        /// Berechnung der Beträge für die Salden wird durchgeführt.
        /// </summary>
        private static bool CheckPayPalSaldo(string sSaldo, CallbackDelegate callback)
        {
            //letzer Wert muss Endsaldo sein
            MibelixUmsatz m_ums = new MibelixUmsatz();
            double d2 = 0;

            // Rebuilds both balances of every item from the known end balance, which is taken to
            // belong to the last item in the list.
            Logger.WriteLog("PayPal Konto-Endsaldo: "+ sSaldo);
            // Walks from the last item to the first. The running balance becomes the item's
            // SaldoNach, then the amount is subtracted to give its SaldoVor, which is also the
            // SaldoNach of the item before. Example: end balance 50 and a last amount of -20 give
            // SaldoNach 50 and SaldoVor 70.
            for (int i = m_Umsaetze.Count-1; i > -1; i--)
            {
                m_ums = m_Umsaetze[i];
                d2 = MibelixProcs.BetragWert(m_ums.Betrag.Betrag);
                m_ums.SaldoNach.Betrag = sSaldo;
                sSaldo = MibelixProcs.Betrag2String(MibelixProcs.BetragWert(sSaldo) - d2);
                m_ums.SaldoVor.Betrag = sSaldo;
                Logger.WriteLog("PayPal Konto-SaldoVor/Nach: " + sSaldo);
           }
            return true;
        }
        /// <summary>
        /// Builds the in-memory correction item that CheckSaldo inserts: opening balance dSaldo,
        /// amount dBetrag, closing balance their sum. It carries the dates of ums, so it is
        /// numbered and deleted together with that day.
        /// </summary>
        private static MibelixUmsatz GetKorrekturBuchung(MibelixUmsatz ums, double dSaldo, double dBetrag)
        {
            MibelixUmsatz ums2 = new MibelixUmsatz();

            try
            {
                // Formats with two decimals using the el-GR culture, whose decimal separator is a
                // comma.
                ums2.SaldoVor.Betrag = dSaldo.ToString(@"0.00", CultureInfo.CreateSpecificCulture("el-GR"));
                ums2.Betrag.Betrag = dBetrag.ToString(@"0.00", CultureInfo.CreateSpecificCulture("el-GR"));
                // Negative amounts get the mark D, all others C.
                if (dBetrag < 0)
                    ums2.Betrag.Kennung = "D";
                else
                    ums2.Betrag.Kennung = "C";
                ums2.SaldoNach.Betrag = string.Format("{0:N}", MibelixProcs.Betrag2String(dSaldo + dBetrag));
                // The four purpose lines name the booking date from which the user should fetch
                // transactions again.
                ums2.PurposeText.Add("Automat. Korrekturbuchung");
                ums2.PurposeText.Add("durch Banco (Umsatz fehlt)");
                ums2.PurposeText.Add("Bitte holen Sie ab dem ");
                ums2.PurposeText.Add(clsGlobal.HBCI2Date(ums.Buchungsdatum) + " Ihre Umsätze erneut");
                ums2.Buchungsdatum = ums.Buchungsdatum;
                ums2.Wertstellungsdatum = ums.Wertstellungsdatum;
                ums2.Betrag.Waehrung = ums.Betrag.Waehrung;
            }
            catch (Exception ex)
            {
                // A failure is only logged; the partly filled item is still returned and inserted.
                Logger.WriteLog("GetKorrekturBuchung: " + ex.Message);
            }

            return ums2;

        }
        /// <summary>
        /// SetBuchungIDs
        /// Vergibt eine BuchungsID: aus Buchungsdatum + fortlaufender Nummer
        /// </summary>
        private static bool SetBuchungIDs()
        {
            // Each ID is the booking date followed by a four-digit counter that restarts at 0 when
            // the date changes; three items of one date get <date>0000, <date>0001 and <date>0002.
            // Because the same items in the same order give the same IDs on every import,
            // SucheUmsInUms can find a day's previously stored rows by ID.
            long lCount = 0;
            string strDate = "";
            foreach (MibelixUmsatz ums in m_Umsaetze)
            {
                if (strDate != ums.Buchungsdatum)
                {
                    lCount = 0;
                    strDate = ums.Buchungsdatum;
                }
                // PadLeft only pads, so from the 10000th item of one day the counter has five
                // digits.
                ums.BuchungsID = ums.Buchungsdatum + lCount.ToString().PadLeft(4, '0');
                lCount++;
            }
            return true;
        }
        /// <summary>
        /// Apply auf Regel-DatenPool: alle Regeln wirken.
        /// </summary>
        private static bool SetRegeln(int KontoID, CallbackDelegate callback)
        {
            // Fills in a missing counter account from the purpose lines and then runs the rules
            // from the Regeln table on every item, loaded in the order Stand, then Nr.
            int i = 0, iCount=0;

            //Lade Regeln
            RecordSet rs = new RecordSet("SELECT * FROM Regeln ORDER BY Stand, Nr", m_DB);
            // With no rules at all the method returns at once, so the counter-account extraction
            // below is skipped as well.
            if (rs.RecordCount == 0) return true;

            string sVWZ = "";
            int n = 0,iPcntCount=0, iMax = m_Umsaetze.Count;
            MibelixRegeln mibelixRules = new MibelixRegeln(rs);  //nur Textregeln einlesen
            foreach (MibelixUmsatz ums in m_Umsaetze)
            {
                // n is the percentage before this item, and a callback fires only when n reaches a
                // new multiple of 10. With 20 items, the third item gives n = 10 and reports 3 *
                // 100 / 20 = 15.
                n = iCount++ * 100 / iMax;
                if (n % 10 == 0)
                    if (n != iPcntCount)
                    {
                        callback(1, iCount * 100 / iMax, "Regeln anwenden");
                        iPcntCount = n;
                    }

                // When no counter account is given, it is taken from the first 15 purpose lines
                // that start with "KTO/BLZ" or "SB-UEB.". A "KTO/BLZ" line is split at the "/"
                // after that prefix, an "SB-UEB." line at the first space.
                if (ums.GegenKonto.Nummer == "" && ums.GegenKonto.BLZ == "")
                {
                    //max 15 zeilen nach Iban und Kontonr. prüfen
                        for (int ii = 0; ii < ums.PurposeText.Count; ii++)
                        {
                            if (ii > 14)
                            {
                                break;
                            }

                            // Every matching line within the limit is applied, so a later match
                            // overwrites what an earlier one set.
                            sVWZ = ums.PurposeText.GetNext();
                            // Lines of 7 characters or fewer cannot hold a prefix plus a value and
                            // are skipped.
                            if (sVWZ.Length > 7)
                            {
                                if (sVWZ.Substring(0, 7) == "KTO/BLZ")
                                {
                                    // Example: "KTO/BLZ 1234/5678" gives Nummer "1234" and BLZ
                                    // "5678"; without a second slash nothing is set.
                                    i = sVWZ.IndexOf("/", 7);
                                    if (i > -1)
                                    {
                                        ums.GegenKonto.Nummer = sVWZ.Substring(7, i - 7).Trim();
                                        ums.GegenKonto.BLZ = sVWZ.Substring(i + 1).Trim();
                                    }
                                }
                                else if (sVWZ.Substring(0, 7) == "SB-UEB.")
                                {
                                    i = sVWZ.IndexOf(" ");
                                    if (i > -1)
                                    {
                                        // The whole text before the first space, prefix included,
                                        // becomes Nummer, and the rest, starting with that space,
                                        // becomes BLZ.
                                        ums.GegenKonto.Nummer = sVWZ.Substring(0, i);
                                        ums.GegenKonto.BLZ = sVWZ.Substring(i);

                                    }
                                }
                            }
                        }
                }
                // Rules run for every item, whether or not a counter account was found.
                mibelixRules.SetRegeln(KontoID, ums, m_DB);
            }
            return true;
        }
        /// <summary>
        /// SucheUms
        /// Vergleicht alle Konten, welche die Kunden bekommen hat, mit allen eingelesenen Umsätzen
        /// Sind direkt identisch, wird nachgeprüft, ob dem neuen Umsatz bereits
        ///   kat, etc zuzuweisende Flags waren, diese werden dann übernommen
        ///   sämtliche Restwerte vom empfangenden Umsatz werden dann überschrieben
        /// </summary>
        private static bool SucheUms(CallbackDelegate callback)
        {
            // For each item, searches in a fixed order: a stored row with the same BuchungsID,
            // then the open items, then planned or stock entries. A hit in the stored rows or open
            // items ends the search; only items found in neither are considered for direct-debit
            // marking.
            bool bIsLS = false;
            bool bFoundOffenUms=false, bFoundBestand = false, bToCheck = false;
            int i2 = 0;
            int iCount = 0;
            int iMax = m_Umsaetze.Count;
            int n = 0;
            int iPcntCount = 0;

            try
            {
                int KontoID = mKontoID;
                RecordSet rsOffenUms = new RecordSet();
                RecordSet rsBestand = new RecordSet();

                Logger.WriteLog("---Suche in Umsätze/Offen/Bestand---");
                // Direct-debit marking needs both the licensed function and the per-account flag;
                // otherwise bIsLS stays false.
                if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.Lastschriften))
                {
                    if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.LS_fuer_dieses_Konto_markieren))
                    {
                        Logger.WriteLog(" Lastschriften für dieses Konto markieren");
                        bIsLS = true;
                    }
                    else
                    {
                        Logger.WriteLog(" Lastschriften für dieses Konto NICHT markieren");
                    }
                }

                // The account's open items and stock rows are loaded once and scanned for every
                // item; matching open items are deleted through this record set.
                rsOffenUms.Open("SELECT * FROM OffeneUmsätze WHERE KontoID = " + KontoID.ToString() + " AND Typ = " + ((int)MibelixEnum.OffUmsTyp.Umsatz).ToString(), m_DB);
                bFoundOffenUms = rsOffenUms.RecordCount > 0;
                Logger.WriteLog(" OffeneUmsätze vorhanden: " + bFoundOffenUms.ToString());

                rsBestand.Open("SELECT * FROM Bestand WHERE KontoID = " + KontoID.ToString(), m_DB);
                bFoundBestand = (rsBestand.RecordCount > 0);
                Logger.WriteLog(" Bestand vorhanden: " + bFoundBestand.ToString());

                //gehe alle Umsätze von NewUms durch:
                Logger.WriteLog("Suche Ums");
                foreach (MibelixUmsatz ums1 in m_Umsaetze)
                {
                    bFoundOffenUms = false;

                    i2++;

                    n = iCount++ * 100 / iMax;
                    if (n % 10 == 0)
                        if (n != iPcntCount)
                        {
                            callback(1, iCount * 100 / iMax, "Vergleiche Offene-Umsätze und Bestand");
                            iPcntCount = n;
                        }

                    Logger.WriteLog(" " + i2.ToString() + ":" + ums1.Recipient.GetFirst() + " / " + ums1.PurposeText.GetFirst() + " / " + ums1.Betrag.Betrag.ToString());

                    // Status is reset to Normal before matching; SucheUmsInUms may then restore
                    // the stored status. A user-saved read status is kept.
                    ums1.Status = (int)MibelixEnum.Status.Normal;
                    if (ums1.LeseStatus != ((long)MibelixEnum.LeseStatus.UserSaved))
                        ums1.LeseStatus = (int)MibelixEnum.LeseStatus.Normal;

                    // An item stored before under the same BuchungsID and amount takes over the
                    // user's edits and is not checked against open items or stock.
                    bFoundOffenUms=SucheUmsInUms(KontoID, ums1);

                    if (!bFoundOffenUms)
                    {
                        bFoundOffenUms = SucheUmsOffen(KontoID, rsOffenUms, ums1);
                        Logger.WriteLog("   Offen: Found=" + bFoundOffenUms.ToString());
                    }
                    if (!bFoundOffenUms)
                    {
                        // Without any stock rows, every item that gets here is a direct-debit
                        // candidate.
                        if (bFoundBestand)
                            bFoundOffenUms = SucheUmsBestand(KontoID, rsBestand, ums1, ref bToCheck);
                        else
                            bToCheck = true;

                        if (bIsLS & bToCheck)
                        {
                            if (ums1.Status == (long)MibelixEnum.Status.Normal)
                            {
                                // Only these three transaction codes, with Status still Normal and
                                // no flags set, get the Lastschrift flag, and the rule trail in
                                // Regeln gains "Las+".
                                if ((ums1.GVCode == "004" || ums1.GVCode=="005" || ums1.GVCode=="105"))
                                {
                                    if (ums1.Flags == (long)MibelixEnum.Flags.None)
                                    {
                                        ums1.Flags = (int)MibelixEnum.Flags.Lastschrift;
                                        Logger.WriteLog("  Lastschrift markiert");
                                        ums1.Regeln += "Las+";
                                    }
                                }
                            }
                        }
                    }
                }
                rsOffenUms.Close();
                rsBestand.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: SucheUms " + ex.ToString());
                MessageBox.Show(ex.ToString(), "Parser: SucheUms ");
                return false;
            }
            return true;
        }
        /// <summary>
        /// SucheUmsInUms: sucht Umsatz in Umsätze
        /// </summary>
        /// <param name="KontoID"></param>
        /// <param name="ums"></param>
        /// <returns></returns>
        private static bool SucheUmsInUms(int KontoID, MibelixUmsatz ums)
        {
            // Finds the stored row of this account with the item's BuchungsID. If its amount
            // equals the new amount, the user-maintained fields are copied onto the item and true
            // is returned; a different amount counts as not found, so the item is treated as new.
            bool bFound = false;
            // Quotes in the ID are doubled for the SQL literal.
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = " + KontoID.ToString() + " AND BuchungsID = '" + ums.BuchungsID.Replace("'", "''") + "'", m_DB);
            rs.MoveFirst();
            if (!rs.EOF)
            {
                Logger.WriteLog("  in Umsätze gefunden");
                if (MibelixProcs.BetragWert(rs.GetValue("Betrag")) == MibelixProcs.BetragWert(ums.Betrag.Betrag))
                {
                    ums.Kategorie = rs.GetLong("Kategorie");
                    ums.Status = rs.GetLong("Status");
                    // A stored user-saved read status is not copied, so the item keeps the read
                    // status SucheUms left on it.
                    if (rs.GetLong("LeseStatus")!=((long)MibelixEnum.LeseStatus.UserSaved))
                        ums.LeseStatus = rs.GetLong("LeseStatus");
                    ums.EditStatus = rs.GetLong("EditStatus");
                    ums.Flags = rs.GetLong("Flags");
                    ums.Notiz = rs.GetValue("Notiz");
                    ums.Steuer = rs.GetLong("Steuer");
                    bFound = true;
                    Logger.WriteLog("  Flags = "+ums.Flags.ToString());
                }
                else
                    Logger.WriteLog("  !Betrag nicht identisch!");
            }
            else
            {
                Logger.WriteLog("  in Umsätze nicht gefunden");
                Logger.WriteLog("SELECT * FROM Umsätze WHERE KontoID = " + KontoID.ToString() + " AND BuchungsID = '" + ums.BuchungsID + "': nicht gefunden");
            }
            rs.Close();
            return bFound;
        }
        /// <summary>
        /// SucheUmsOffen: sucht Umsatz in OffeneUmsatz
        /// </summary>
        /// <param name="KontoID"></param>
        /// <param name="ums"></param>
        /// <returns></returns>
        private static bool SucheUmsOffen(int KontoID, RecordSet rs, MibelixUmsatz ums)
        {
            // Scans all open items of the account for one whose absolute amount equals the item's,
            // so an open item of 50 matches a booking of 50 or -50. Items without both a
            // counter-account number and a bank code never match here.
            bool bFound = false;
            long lKat = 0;
            rs.MoveFirst();
            while (!rs.EOF)
            {
                if (Math.Abs(MibelixProcs.BetragWert(rs.GetValue("Betrag"))) ==
                        Math.Abs(MibelixProcs.BetragWert(ums.Betrag.Betrag)))
                {
                    if ((ums.GegenKonto.BLZ != "") & ums.GegenKonto.Nummer != "")
                    {
                        // When the counter account matches, the open item's category is taken only
                        // if the item has none yet, the source is recorded in Regeln as
                        // "Off:id:Kat:n+", and the open item is deleted. Scanning continues, so
                        // further matching open items are handled the same way.
                        if (CompareKontoBLZ(rs, ums))
                        {
                            lKat = rs.GetLong("Kategorie");
                            if (lKat > 0 & ums.Kategorie == 0)
                            {
                                ums.Kategorie = (int)lKat;
                                ums.Regeln += "Off:" + rs.GetLong("id").ToString() + ":Kat:" + lKat.ToString() + "+";
                            }
                            rs.Delete(true);
                            bFound = true;
                        }
                        else
                        {
                            rs.Delete(true);
                            bFound = true;
                            break;
                        }
                    }
                }
                rs.MoveNext();
            }
            return bFound;
        }
        /// <summary>
        /// SucheUmsBestand
        /// </summary>
        /// <param name="KontoID"></param>
        /// <param name="rs"></param>
        /// <param name="ums"></param>
        /// <param name="bDoChk"></param>
        /// <returns></returns>
        private static bool SucheUmsBestand(int KontoID, RecordSet rs, MibelixUmsatz ums, ref bool bDoChk)
        {
            // Tries every stock row not yet reconciled (Status below Abgeglichen). Types from
            // Planung to Fact_Einnahme go to PlanAbgleich, all others to BestandAbgleich, and the
            // first row that accepts the item ends the search.
            bool bFound = false;
            bool bUseUmsatz = false;
            long lKat = 0, lTyp = 0;

            rs.MoveFirst();
            while (!rs.EOF)
            {
                if (rs.GetLong("Status") < (int)MibelixEnum.Status.Abgeglichen)
                {
                    lKat = rs.GetLong("Kategorie");
                    lTyp = rs.GetLong("Typ");
                    if (lTyp >= ((int)MibelixEnum.Bestand.Planung) && lTyp <= ((int)MibelixEnum.Bestand.Fact_Einnahme))
                        bUseUmsatz = PlanAbgleich(rs, ums);
                    else
                        bUseUmsatz = BestandAbgleich(rs, ums);
                    if (bUseUmsatz)
                    {
                        // The row's category is copied only if the item has none; Regeln records
                        // "Bes:id:Kat:n+", and a MibelixKategorien is built only to log the
                        // category's name.
                        if (rs.GetLong("Kategorie") > 0 & ums.Kategorie == 0)
                        {
                            ums.Kategorie = (int)lKat;
                            MibelixKategorien kats = new MibelixKategorien(m_DB);
                            Logger.WriteLog("  Kat zuweisen: " + ums.Kategorie.ToString() + " / " +  kats.ItemById((int)lKat).Name);
                            ums.Regeln += "Bes:" + rs.GetLong("id").ToString() + ":Kat:" + lKat.ToString() + "+";
                        }
                        bFound = true;
                        break;
                    }
                }
                rs.MoveNext();
            }
            return bFound;
        }
        /// <summary>
        /// DeleteOldUms
        /// dbUmsätze löschen sonst werden alte Umsätze nicht überschrieben
        /// </summary>
        /// <param name="KontoID"></param>
        /// <param name="callback"></param>
        private static bool DeleteOldUms(int KontoID, CallbackDelegate callback)
        {
            // Deletes the stored Umsätze rows of this account for each booking date in the batch.
            // A delete runs whenever the date differs from the previous item's, so in a sorted
            // batch each date is deleted once; items with an empty amount trigger no delete, and
            // an empty date is only logged.
            string strDate = "";

            int i = 0;
            int iMax = m_Umsaetze.Count;
            
            foreach (MibelixUmsatz ums in m_Umsaetze)
            {
                // The callback fires on every tenth item and on each date change. iMax is never 0
                // here, because an empty batch returns before the steps run.
                if (i++ % 10 == 0 || strDate != ums.Buchungsdatum)
                    callback(1, i * 100 / iMax, "Entferne alte Umsätze : >" + ums.Buchungsdatum + "<");

                if (strDate != ums.Buchungsdatum && ums.Betrag.Betrag != "")
                {
                    strDate = ums.Buchungsdatum;
                    if (string.IsNullOrEmpty(strDate))
                    {
                        callback(1, i * 100 / iMax, "Datum leer : >" + strDate + "<");
                        Logger.WriteLog("DELETE FROM [Umsätze] : Datum leer : >" + strDate + "<");
                    }
                    else
                    {
                        // Quotes in the date are doubled for the SQL literal. This runs before
                        // UmsWriteDb begins its transaction, so a rollback there does not restore
                        // these rows.
                        m_DB.Execute("DELETE FROM [Umsätze] WHERE KontoID = " + KontoID.ToString() + " AND BuchungsDatum = '" + strDate.Replace("'", "''") + "'");
                        Logger.WriteLog("DELETE FROM [Umsätze] WHERE KontoID = " + KontoID.ToString() + " AND BuchungsDatum = '" + strDate + "'");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Die Ums in die Tabelle Umsätze schreiben
        /// SplitBuchungen werden in UmsZusatz geschrieben
        /// </summary>
        private static int UmsWriteDb(int KontoID, ref int iFirstID, CallbackDelegate callback)
        {
            // Appends every item with a non-empty amount to Umsätze, and its split parts to
            // UmsZusatz, as rows with consecutive IDs above the current maximum. It returns the
            // number of rows written, or -1 after an error, in which case the transaction is
            // rolled back; iFirstID receives the first ID used.
            int iCount = 0;
            // Opened with a filter on ID 0 and used only to append new rows through AddNew.
            RecordSet rsAlt = new RecordSet("Select * from Umsätze where ID = 0", m_DB);
            RecordSet rsAltZusatz = new RecordSet("Select * from UmsZusatz where ID = 0", m_DB);
            MibelixKategorie kats = new MibelixKategorie();
            int iMax;
            int i = 0;
            
            int iNum = m_Umsaetze.Count;
            int n = 0;
            int iPcntCount=0;
            bool bInTrans = false;
            try
            {
                long lID = 0;
                bool bIstEinnahme = false;

                // IDs are assigned here rather than by the database: GetMax plus one is the first
                // free ID of each table.
                iMax = GetMax("ID", "Umsätze", true);
                iFirstID = iMax;
                i = GetMax("ID", "UmsZusatz", true);

                RecordSet rsKat = new RecordSet("Select * from Kategorien", m_DB);

                // Everything up to CommitTrans is one transaction. After an exception the error is
                // shown, the transaction is rolled back and -1 is returned.
                m_DB.BeginTrans();
                bInTrans = true;
                
                foreach (MibelixUmsatz ums in m_Umsaetze)
                {
                    n = iCount * 100 / iNum;
                    if (n % 10 == 0) 
                        if (n != iPcntCount)
                        {
                            callback(1, n, "Umsätze in Datenbank schreiben - " + iCount.ToString() + " von " + iNum.ToString());
                            iPcntCount = n;
                        }
                    
                    // Items with an empty amount are skipped and not counted.
                    if (ums.Betrag.Betrag != "")
                    {
                        rsAlt.AddNew();
                        rsAlt.SetLong("ID", iMax++);
                        rsAlt.SetLong("KontoID", KontoID); 
                       
                        // The counter-account columns prefer IBAN and BIC and fall back to the
                        // national number and bank code.
                        if (ums.GegenKonto.IBAN != "" && ums.GegenKonto.IBAN!=null)
                            rsAlt.SetValue("KontoNummer", ums.GegenKonto.IBAN);
                        else
                            rsAlt.SetValue("KontoNummer", ums.GegenKonto.Nummer);
                        if (ums.GegenKonto.BIC != "" && ums.GegenKonto.BIC!=null)
                            rsAlt.SetValue("BLZ_Konto", ums.GegenKonto.BIC);
                        else
                            rsAlt.SetValue("BLZ_Konto", ums.GegenKonto.BLZ);
                        rsAlt.SetValue("Betrag", MibelixProcs.FormatBetrag(ums.Betrag.Betrag));
                        rsAlt.SetValue("Währung", ums.Betrag.Waehrung);
                        // Income is decided from the amount text: any minus sign makes it an
                        // expense, so "-12" gives Einnahme 0.
                        bIstEinnahme = ums.Betrag.Betrag.IndexOf("-") < 0;
                        rsAlt.SetLong("Einnahme", bIstEinnahme ? 1 : 0);
                        rsAlt.SetValue("Name", ums.Recipient.GetAll('\t'));
                        rsAlt.SetValue("VWZ", ums.PurposeText.GetAll('\t'));
                        rsAlt.SetValue("BuchungsID", ums.BuchungsID);
                        rsAlt.SetValue("BuchungsDatum", ums.Buchungsdatum);
                        rsAlt.SetValue("WertstellungsDatum", ums.Wertstellungsdatum);
                        // An empty or null evaluation date falls back to the booking date.
                        if (ums.AuswDatum == "" || ums.AuswDatum == null)
                            rsAlt.SetValue("AuswDatum", ums.Buchungsdatum);
                        else
                            rsAlt.SetValue("AuswDatum", ums.AuswDatum);
                        rsAlt.SetValue("Buchungstext", ums.Buchungstext);
                        rsAlt.SetValue("SaldoVor", ums.SaldoVor.Betrag);
                        rsAlt.SetValue("SaldoNach", ums.SaldoNach.Betrag);
                        rsAlt.SetValue("Primanota", ums.Primanota);
                        rsAlt.SetLong("AuszugNummer", ums.Statement);
                        rsAlt.SetLong("SeitenNummer", ums.Seite);
                        rsAlt.SetValue("Referenz", ums.Ref);
                        rsAlt.SetValue("BankReferenz", ums.BankRef);
                        rsAlt.SetValue("BuchungsSchlüssel", ums.Buchungskey);
                        rsAlt.SetValue("EndToEndId", ums.EndToEndID);
                        rsAlt.SetValue("MandatsRef", ums.MandatsRef);
                        rsAlt.SetValue("GläubigerID", ums.GlaubigerID);
                        rsAlt.SetValue("SEPA", ums.SEPADaten);
                        rsAlt.SetValue("gvCode", ums.GVCode);
                        rsAlt.SetValue("Netto", ums.Netto.Betrag);
                        rsAlt.SetValue("Gebuehr", ums.Gebuehr.Betrag);
                        rsAlt.SetLong("Status", ums.Status);

                        // A category name from parsing is resolved to an ID through the Kategorien
                        // rows loaded above. Otherwise an expense without a category is stored as
                        // -1, and an income without one keeps 0.
                        if (ums.KategorieString != "" & ums.KategorieString != null)
                        {
                            rsAlt.SetLong("Kategorie", kats.GetKatID(ums.KategorieString, bIstEinnahme, rsKat, m_DB, true));
                        }
                        else
                        {
                            if (ums.Kategorie == 0)
                                if (!bIstEinnahme)
                                    ums.Kategorie = -1; //unkategorisiert
                            rsAlt.SetLong("Kategorie", ums.Kategorie);
                        }
                        rsAlt.SetValue("Notiz", ums.Notiz);
                        rsAlt.SetValue("Regeln", ums.Regeln);
                        rsAlt.SetLong("Status", ums.Status);
                        rsAlt.SetLong("LeseStatus", ums.LeseStatus);
                        rsAlt.SetLong("EditStatus", ums.EditStatus);
                        rsAlt.SetLong("Steuer", ums.Steuer);
                        rsAlt.SetLong("Flags", ums.Flags);

                        // A negative AuftID is replaced by minus the ID of the most recent earlier
                        // row of this batch with a non-negative AuftID, or by 0 if there is none.
                        if (ums.AuftID < 0)
                            ums.AuftID = -(int)lID;
                        else
                            lID = rsAlt.GetLong("ID"); //für Splittbuchungen
                        rsAlt.SetLong("AuftID", ums.AuftID);
                        rsAlt.SetLong("UmbID", ums.ConversionId);

                        // Items with split parts are stored with EditStatus SplitTransaction,
                        // overriding the value set above. Each part goes to UmsZusatz under the
                        // parent's BuchungsID, with Typ Split and the parent's booking date as
                        // both dates.
                        if (ums.Count() > 0)
                        {
                            rsAlt.SetLong("EditStatus", ((int)MibelixEnum.EditStatus.SplitTransaction));
                            foreach (MibelixUmsatzSplit ums2 in ums.SplittBuchungen())
                            {
                                rsAltZusatz.AddNew();
                                rsAltZusatz.SetLong("ID", i++);
                                rsAltZusatz.SetLong("KontoID", KontoID);
                                rsAltZusatz.SetValue("BuchungsID", ums.BuchungsID);
                                rsAltZusatz.SetLong("Typ", ((int)MibelixEnum.UmsZusatz.Split));
                                rsAltZusatz.SetValue("Betrag", MibelixProcs.FormatBetrag(ums2.Betrag.Betrag));
                                rsAltZusatz.SetValue("Name", ums2.Name.GetAll('\t'));
                                rsAltZusatz.SetValue("VWZ", ums2.VWZ.GetAll('\t'));
                                rsAltZusatz.SetLong("Kategorie", (int)ums2.KatID);
                                rsAltZusatz.SetValue("BuchungsDatum", ums.Buchungsdatum);
                                rsAltZusatz.SetValue("AuswDatum", ums.Buchungsdatum);
                                i++;
                            }
                        }
                        iCount++;
                    }
                }
                callback(1, n, "Umsätze in Datenbank schreiben - Update Datenbank");
                // Rows are saved by these Update calls, Umsätze first, inside the transaction and
                // before the commit.
                rsAlt.Update();
                callback(1, n, "Umsätze in Datenbank schreiben - Update Zusatz");
                rsAltZusatz.Update();
                m_DB.CommitTrans();
                bInTrans = false;
                callback(1, n, iCount.ToString() + " Umsätze in Datenbank geschrieben");

            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: UmsWriteDb " + ex.ToString());
                MessageBox.Show(ex.ToString(), "Parser: UmsWriteDb ");
                // Rollback happens only once BeginTrans was reached; failures while reading the
                // maximum IDs or categories occur outside a transaction.
                if (bInTrans)
                    m_DB.RollbackTrans();
                iCount = -1;
            }

            rsAlt.Close();
            rsAltZusatz.Close();
            return iCount;
        }


        /// <summary>
        /// SaveUmsStand
        /// </summary>
        /// <param name="KontoID"></param>
        private static bool SaveUmsStand(int KontoID)
        {
            // Stores today's date, as given by TodayHbci, in the account's UmsStand column; any
            // exception makes it return false.
            try
            {
                RecordSet rs = new RecordSet("SELECT * FROM Konten WHERE ID = " + KontoID.ToString(), m_DB);
                rs.MoveFirst();
                Logger.WriteLog("Parser: UmsStand " + MibelixProcs.TodayHbci());
                rs.SetValue("UmsStand", MibelixProcs.TodayHbci());
                rs.Update();
                rs.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// CheckKorrekturBuchung
        /// </summary>
        private static bool CheckKorrekturBuchung(int iStartID)
        {
            // Checks the boundary between stored rows and the first row of this import, whose ID
            // is iStartID. If the stored closing balance before it differs from the new row's
            // opening balance, a correction row is inserted. The account comes from the first
            // batch item's Konto.ID.
            string strKonto = m_Umsaetze[0].Konto.ID.ToString();

            // Rows are ordered by BuchungsID, so MovePrevious below reaches the row with the next
            // lower BuchungsID.
            RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoID = " + strKonto + " ORDER BY BuchungsID", m_DB);
            try
            {
                if (rs.RecordCount < 1) return true;

                rs.Find("ID", iStartID.ToString());
                if (!rs.EOF)
                {
                    double B1 = MibelixProcs.BetragWert(rs.GetValue("SaldoNach"));
                    double B2 = MibelixProcs.BetragWert(rs.GetValue("SaldoVor"));
                    if (B2 == 0)
                    {
                        B2 = MibelixProcs.BetragWert(rs.GetValue("SaldoNach"));
                        if (B2 != 0) B2 = B2 - B1;
                    }
                    if (B2 != 0)
                    {
                        // Example: earlier closing balance B1 = 500 and new opening balance B2 =
                        // 450 give a correction of 450 - 500 = -50, running from 500 to 450.
                        rs.MovePrevious();
                        if (!rs.BOF)
                        {
                            B1 = MibelixProcs.BetragWert(rs.GetValue("SaldoNach"));
                            if (B1 != 0 && B1 != B2) //Prüfung auf gültige Stände
                            {
                                Logger.WriteLog("### Automat. Korrekturbuchung ### " + B1.ToString() + ", " + B2.ToString());

                                string strDate = rs.GetValue("BuchungsDatum");
                                //hole den letzten vorher eingelesenen Datensatz.
                                long lBuchungsID = Convert.ToInt64(rs.GetValue("BuchungsID"));

                                rs.AddNew();
                                rs.SetLong("ID", GetMax("ID", "Umsätze", true));
                                // BuchungsID is date digits plus counter, so Convert.ToInt64
                                // works, and adding 1 gives the next ID of that earlier row's day.
                                rs.SetValue("BuchungsID", (lBuchungsID + 1).ToString()); //folgt dem vorigen Umsatz desselben Tags
                                rs.SetValue("KontoID", strKonto);
                                rs.SetValue("BuchungsDatum", strDate);
                                rs.SetValue("AuswDatum", strDate);
                                rs.SetValue("Betrag", MibelixProcs.Betrag2String((B2 - B1)));
                                rs.SetValue("SaldoVor", B1.ToString());
                                rs.SetValue("SaldoNach", B2.ToString());
                                rs.SetValue("VWZ", "Automat. Korrekturbuchung durch BanCo (Umsatz fehlt) Bitte holen Sie ab dem " + MibelixProcs.ConvHBCI2Date(strDate).ToString() + " erneut Umsätze");
                                // Marked as user-saved, a read status that SucheUms and
                                // SucheUmsInUms keep.
                                rs.SetLong("LeseStatus", (int)MibelixEnum.LeseStatus.UserSaved);
                                rs.Update();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: CheckKorrekturBuchung " + ex.ToString());
                MessageBox.Show(ex.ToString(), "Parser: CheckKorrekturBuchung ");
            }
            // Errors are shown and logged, but the method still returns true.
            return true;
        }

        #endregion
        #region Abgleich

        /// <summary>
        /// PlanAbgleich
        /// Im Gegensatz zu SucheUmsOffen sucht PlanAbgleich in den geplanten Aufträgen
        /// Vereinfachung bei den Feldern = alle müssen gleich sein:
        /// ist Kto und BLZ gleich, dann wird z.B. der Name nicht mehr verglichen
        /// auch der Betrag muss bei Genau gleich sein
        /// Die zulässige Spanne wird in Tagen, nicht mehr in % angegeben
        /// </summary>
        private static bool PlanAbgleich(RecordSet rs, MibelixUmsatz ums)
        {
            // Checks one planning row against the item using the flags in the Abgleich column
            // (:KTO, :BLZ, :NAM, :VWZ, :BET_GEN, :BET_MAX, :BET_MIN). Each flag that is present
            // must hold, and absent ones are not checked. On a match the row is closed (one-time)
            // or moved to its next date (recurring), and true is returned.
            string strAbgl = rs.GetValue("Abgleich");
            //wenn bis V.6.x.xxx angelegt wurde, hat Abgleich keine Flags mehr
            if (strAbgl.Length == 0)
            {
                // Rows without flags get defaults: AusfTag 0 means an exact amount, 1 a maximum
                // amount, any other value no amount check. Account and bank code are compared in
                // every case.
                if (rs.GetLong("AusfTag") == 0)
                    strAbgl = ":BET_GEN"; 
                if (rs.GetLong("AusfTag") == 1)
                    strAbgl = ":BET_MAX";
                strAbgl += ":KTO:BLZ"; 
            }

            if (strAbgl.IndexOf(":KTO") > -1)
            {
                if (!CompareKonto(rs, ums))
                    return false;
            }
            if (strAbgl.IndexOf(":BLZ") > -1)
            {
                if (ums.GegenKonto.BLZ != rs.GetValue("EmpfBLZ"))
                    return false;
            }
            if (strAbgl.IndexOf(":NAM") > -1)
            {
                // Name and purpose are compared as all lines joined without a separator, ignoring
                // case.
                if (ums.Recipient.GetAll("").ToUpper() != rs.GetValue("Name").ToUpper())
                    return false;
            }
            if (strAbgl.IndexOf(":VWZ") > -1)
            {
                if (ums.PurposeText.GetAll("").ToUpper() != rs.GetValue("VWZ").ToUpper())
                    return false;
            }

            double dBestand = MibelixProcs.BetragWert(rs.GetValue("Betrag"));
            double dUmsatz = MibelixProcs.BetragWert(ums.Betrag.Betrag);
            if (strAbgl.IndexOf(":BET_GEN") > -1)
            {
                if (dBestand != dUmsatz)
                    return false;
            }
            // BET_MAX fails when the planned value is below the booked one, and BET_MIN when it is
            // above; the signs are kept. Example: planned -100 fails BET_MAX against a booked -80
            // and passes against -120.
            if (strAbgl.IndexOf(":BET_MAX") > -1)
            {
                if (dBestand < dUmsatz)
                    return false;
            }
            if (strAbgl.IndexOf(":BET_MIN") > -1)
            {
                if (dBestand > dUmsatz)
                    return false;
            }

            DateTime dDatumU = Convert.ToDateTime(MibelixProcs.ConvHBCI2Date(ums.Buchungsdatum));
            DateTime dDatumB = Convert.ToDateTime(MibelixProcs.ConvHBCI2Date(rs.GetValue("AusfDatum")));
            long lTage = rs.GetLong("AbgleichTage");
            // Plans whose date is not later than the cutoff in this line skip the date check.
            if (dDatumB > Convert.ToDateTime("01.01.2000"))
            {
                // A positive AbgleichTage allows that many days on either side; with 3, a booking
                // 4 days after the planned date fails. The value -1 rejects only bookings after
                // the planned date, and 0 or other values accept any date.
                if (lTage > 0)
                {
                    if (Math.Abs(dDatumU.Subtract(dDatumB).Days) > lTage)
                    {
                        Logger.WriteLog("  Planung: außerhalb Zeitrahmen " + ums.Betrag.Betrag.ToString() + "/" + ums.GegenKonto.Nummer + "/" + ums.GegenKonto.BLZ);
                        return false;
                    }
                }
                else
                {
                    if (lTage == -1)
                    {
                        if (dDatumU > dDatumB)
                        {
                            Logger.WriteLog("  Planung: zu spät " + ums.Betrag.Betrag.ToString() + "/" + ums.GegenKonto.Nummer + "/" + ums.GegenKonto.BLZ);
                            return false;
                        }
                    }
                }
            }

            Logger.WriteLog("  Planung: Found " + ums.Betrag.Betrag.ToString() + "/" + ums.GegenKonto.Nummer + "/" + ums.GegenKonto.BLZ);
            // Turnus 0 is a one-time plan: it is marked Abgeglichen, so later SucheUmsBestand runs
            // skip it. Rows of type Planung also get the Lastschrift flag, and the matching
            // BuchungsID is stored.
            if (rs.GetLong("Turnus") == 0)
            {
                rs.SetLong("Status", (int)MibelixEnum.Status.Abgeglichen);
                if (rs.GetLong("Typ") == (int)MibelixEnum.Bestand.Planung)
                    rs.SetLong("Flags", (int)MibelixEnum.Flags.Lastschrift);
                rs.SetValue("BuchungsID", ums.BuchungsID); //bDoChk=false wenn Planung, deswegen hier
                rs.Update();
            }
            else
            {
                // A recurring plan stays open and moves to its next date; if NextTermin deleted
                // the row because the end date has passed, nothing more is written.
                bool bDeleted = false;
                dDatumB = NextTermin(rs, ref bDeleted);

                Logger.WriteLog("  Datum auf nächsten Termin: " + dDatumB.ToShortDateString());
                if (!bDeleted)
                {
                    rs.SetValue("AusfDatum", MibelixProcs.ConvDateString2HBCI(dDatumB.ToShortDateString()));
                    if (rs.GetLong("Typ") == (int)MibelixEnum.Bestand.Planung)
                        rs.SetLong("Flags", (int)MibelixEnum.Flags.Lastschrift);
                    rs.SetValue("BuchungsID", ums.BuchungsID);
                    rs.Update();
                }
            }
            return true;
        }
        /// <summary>
        /// BestandAbgleich
        /// </summary>
        /// <param name="rs"></param>
        /// <param name="ums"></param>
        private static bool BestandAbgleich(RecordSet rs, MibelixUmsatz ums)
        {
            //Hier wird der Bestand im Gegensatz zu "PlanAbgleich" nicht fortgeschrieben
            //nur wenn der Umsatz gefunden worden ist, wird der Bestand abgeglichen
            double dBestand = MibelixProcs.BetragWert(rs.GetValue("Betrag"));
            // Accepts the item when CompareKontoBLZ matches the counter account with the stock
            // row; the amount plays no part in the decision. Only Visa_SV and Master_SV rows are
            // marked Abgeglichen, so other rows stay open and can match again.
            long lTyp = rs.GetLong("Typ");
            if (lTyp >= (int)MibelixEnum.Bestand.Kredit)
            {
            }
            else
            {
                dBestand = -dBestand;
            }
          
            double dUmsatz = MibelixProcs.BetragWert(ums.Betrag.Betrag);

            if (CompareKontoBLZ(rs, ums))
            {
                Logger.WriteLog("  Bestand: Found! " + ums.Betrag.Betrag + "/" + ums.GegenKonto.Nummer + "/" + ums.GegenKonto.BLZ);
                if (lTyp == (int)MibelixEnum.Bestand.Visa_SV || lTyp == (int)MibelixEnum.Bestand.Master_SV)
                {
                    rs.SetLong("Status", ((int)MibelixEnum.Status.Abgeglichen));
                    rs.Update();
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// CompareKontoBLZ
        /// </summary>
        /// <param name="rs"></param>
        /// <param name="ums"></param>
        /// <returns></returns>
        private static bool CompareKontoBLZ(RecordSet rs, MibelixUmsatz ums, bool bMustCheck = false)
        {
            //prüfe BLZ/Konto
            bool bResult = false;
            //get Nummer
            string K2;
            // Compares the item's counter account with the row's EmpfKonto and EmpfBLZ after
            // normalising both sides. Numeric account numbers are left-padded to 10 digits, so
            // 12345 becomes 0000012345, and values starting with DE are split into account number
            // and bank code by GetKontoNrFromIBAN. A null number on either side gives false.
            if (ums.GegenKonto.Nummer == null)
                K2 = ums.GegenKonto.IBAN;
            else
                K2 = ums.GegenKonto.Nummer;
            //get BLZ
            string B2;
            // As with the number, the BIC is used only when the bank code is null, not when it is
            // empty.
            if (ums.GegenKonto.BLZ == null)
                B2 = ums.GegenKonto.BIC;
            else
                B2 = ums.GegenKonto.BLZ;

            string K1 = rs.GetValue("EmpfKonto");
            string B1 = rs.GetValue("EmpfBLZ");

            if (K2 == null)
                return false;

            if (K2.Length > 1)
            {
                if (SepaCheck.IsNumeric(K2))
                {
                    K2 = K2.PadLeft(10, '0'); //bei SEPA nur 10 stellig
                }
                else
                {
                    if (K2.Substring(0, 2) == "DE")
                    {
                        SepaCheck.GetKontoNrFromIBAN(K2, ref K2, ref B2);
                    }
                }
            }

            if (K1 == null)
                return false;

            if (K1.Length > 1)
            {
                if (SepaCheck.IsNumeric(K1))
                {
                    K1 = K1.PadLeft(10, '0'); //bei SEPA nur 10 stellig
                }
                else
                {
                    if (K1.Substring(0, 2) == "DE")
                    {
                        SepaCheck.GetKontoNrFromIBAN(K1, ref K1, ref B1);
                    }
                }
            }

            if (K1 == "" || K1 == "")
                K2 = K1 = "";
            // If either bank code is empty, both are blanked, so only the account numbers decide.
            if (B2 == "" || B1 == "")
                B2 = B1 = ""; 

            if (K2 == K1 && B2 == B1)
            {
                // bMustCheck also rejects a match of two empty account numbers; both callers use
                // the default false.
                if (bMustCheck)
                    bResult = K2 != "";
                else
                    bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// CompareKonto
        /// </summary>
        /// <param name="rs"></param>
        /// <param name="ums"></param>
        /// <returns></returns>
        private static bool CompareKonto(RecordSet rs, MibelixUmsatz ums, bool bMustCheck = false)
        {
            //prüfe BLZ/Konto
            bool bResult = false;
            //get Nummer
            string K2;
            // Compares only account numbers. If either side is numeric, a non-numeric side is
            // converted from an IBAN and both are padded to 10 digits; if neither is numeric the
            // raw strings are compared, such as two IBANs. Any exception yields false.
            if (ums.GegenKonto.Nummer == null)
                K2 = ums.GegenKonto.IBAN;
            else
                K2 = ums.GegenKonto.Nummer;

            string K1 = rs.GetValue("EmpfKonto");

            string sBic = "";
            try
            {
                // The bank code extracted into sBic is not used.
                if (SepaCheck.IsNumeric(K2) || SepaCheck.IsNumeric(K1))  
                {
                    if (K2 == null)
                        return false;

                    if (!SepaCheck.IsNumeric(K2))
                        SepaCheck.GetKontoNrFromIBAN(K2, ref K2, ref sBic);

                    K2 = K2.PadLeft(10, '0'); //bei SEPA nur 10 stellig

                    if (K1 == null)
                        return false;

                    if (!SepaCheck.IsNumeric(K1))
                        SepaCheck.GetKontoNrFromIBAN(K1, ref K1, ref sBic);

                    K1 = K1.PadLeft(10, '0'); //bei SEPA nur 10 stellig
                }
                bResult = K2 == K1;
            }
            catch
            {
            }

            return bResult;
        }
        /// <summary>
        /// NextTermin
        /// </summary>
        /// <param name="rs"></param>
        private static DateTime NextTermin(RecordSet rs, ref bool bDeleted)
        {
            //summiert Faelligkeit und Turnus, wenn besagtes Datum kleiner Letztmals ist
            bDeleted = false;
            // Returns the planned date moved on by one interval: Turnus months for ZeitEinheit M,
            // Turnus weeks for W. If that date is later than Letztmals, the row is deleted through
            // rs and bDeleted is set. Turnus 0, an unknown unit or an error return the current
            // date unchanged.
            DateTime dDatum = Convert.ToDateTime(MibelixProcs.ConvHBCI2Date(rs.GetValue("AusfDatum")));

            // The try starts after the AusfDatum parse above, so an invalid date there propagates
            // to PlanAbgleich and on to the catch in SucheUms.
            try
            {
                DateTime dNext;

                string Einheit = rs.GetValue("ZeitEinheit");
                long lAdd = rs.GetLong("Turnus");

                if (lAdd == 0) return dDatum;

                // Example: Turnus 3 with M moves the date three calendar months on; AddMonths
                // clamps to the last day of the month, so a 31st becomes the 30th in a 30-day
                // month.
                if (Einheit == "M")
                    dNext = dDatum.AddMonths((int)lAdd);
                else
                {
                    if (Einheit == "W")
                        dNext = dDatum.AddDays((int)lAdd * 7);
                    else
                    {
                        MessageBox.Show("Ungültige Zeiteinheit: " + Einheit, "Parser.NextTermin");
                        Logger.WriteLog("Parser.NextTermin: Ungültige Zeiteinheit: " + Einheit);
                        return dDatum;
                    }
                }

                // An empty Letztmals means the plan has no end date.
                if (rs.GetValue("Letztmals") != "")
                {
                    DateTime dLetzt = Convert.ToDateTime(MibelixProcs.ConvHBCI2Date(rs.GetValue("Letztmals")));
                    if (dNext > dLetzt)
                    {
                        rs.Delete(true);
                        bDeleted = true;
                    }
                }
                dDatum = dNext;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Parser.NextTermin.Catch");
            }

            return dDatum;
        }

        #endregion

        /// <summary>
        /// Returns the value that RecordSet.GetMax reports for the column, plus one when bPlus is
        /// set; UmsWriteDb and CheckKorrekturBuchung use that as the next free ID. It reads m_DB,
        /// so it needs a connection set by an earlier import call.
        /// </summary>
        public static int GetMax(string sKey, string sTabelle, bool bPlus)
        {
            RecordSet rs = new RecordSet();
            int i=rs.GetMax(sKey, sTabelle, m_DB);
            if (bPlus)
                i++;
            return i;
        }
    }

}
