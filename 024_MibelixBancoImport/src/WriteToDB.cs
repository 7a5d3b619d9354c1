/*
 * Moves parsed import data, held in the shared Global collections, into the database through
 * RecordSet objects. It covers bank transactions, SEPA single and batch orders, XML pass-through
 * orders, recurring payments, payees, mandates, TANs, categories, open items and one foreign
 * payment. Each public Write… method handles one kind of data, catches its own exceptions, shows a
 * message box and returns false on failure. Most of them also write a summary to Global.gsInfo and
 * set Global.gResult to 1. For SEPA payments, WriteZahlungenToDB hands off to ImportSEPA_Einzel or
 * ImportSEPA_Sammel, which calls SaveAsSammel once per file range, and the static counters carry
 * progress and zero-amount counts across these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using System.IO;

using Mibelix.Banco.Procs;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Sepa;
namespace Mibelix.Banco.Import
{
    public static class WriteToDB
    {
        /// <summary>
        /// Number of orders whose amount parses to zero. ImportSEPA_Einzel and ImportSEPA_Sammel
        /// reset it, the order loops and SaveAsSammel raise it, and SetImportInfo reads it to
        /// append a warning to the summary.
        /// </summary>
        static private int mAnzNull = 0;
        /// <summary>
        /// Running suffix for batch names. ImportSEPA_Sammel sets it to 1, and each SaveAsSammel
        /// call uses it and then increments it, so successive batches in one run get distinct
        /// names.
        /// </summary>
        static private int mNameIndex = 0;
        /// <summary>
        /// Progress position that is shared across calls. ImportSEPA_Sammel resets it and every
        /// SaveAsSammel call advances it, so the percentage keeps rising across several batches
        /// instead of restarting at zero for each one.
        /// </summary>
        static private int mAnz = 0;
        /// <summary>
        /// Total number of orders in both lists of Global.gAuftraege, used as the denominator when
        /// progress percentages are computed.
        /// </summary>
        static private int mAnzGes = 0;
        /// <summary>
        /// Progress callback handed to library writers such as MibelixWriteToDB.WriteToDatabase and
        /// MibelixKategorie.WriteToDB. Status is ignored; only the percentage and text reach the
        /// import form.
        /// </summary>
        static public void CallBack(int Status, double pcnt, string Text)
        {
            Global.gfrmImport.SetProgress(pcnt, Text);
        }
        /// <summary>
        /// Writes Global.gUms either split per account (auto-account mode) or all to one account,
        /// and returns the writer's result (in auto mode, the result for the last account
        /// processed).
        /// </summary>
        static public bool WriteUmsToDB()
        {
            bool bResult = false;
            bool bFound = false;
            // Breadcrumb updated before each risky step, so the catch block's message shows which
            // stage failed.
            string sWhere = "Start";
            try
            {
                // Row validation on the form runs before anything reads Global.gUms.
                Global.gfrmImport.v.CheckRows();
                if (Global.gbAutoKonto)
                {
                    sWhere = "AutoKonto";
                    List<MibelixUmsatz> uUmss = new List<MibelixUmsatz>();
                    int iAnzKonten = 0;
                    int iAnzUmsatz = 0;
                    sWhere = "AutoKonto: New Progress";
                    Global.NewProgress("Umsätze importieren", "", true);
                    sWhere = "AutoKonto: New List";
                    List<MibelixKonto> ktList = new List<MibelixKonto>();
                    // First pass builds a list of distinct accounts. Two accounts count as the
                    // same when both number and BLZ are equal, or when both IBANs are non-null and
                    // equal. For example, three transactions on accounts A, A and B yield ktList =
                    // [A, B].
                    foreach (MibelixUmsatz t in Global.gUms)
                    {
                        foreach (MibelixKonto tt in ktList)
                        {
                            if ((tt.Nummer == t.Konto.Nummer && tt.BLZ == t.Konto.BLZ) || ((tt.IBAN == t.Konto.IBAN) && tt.IBAN != null && t.Konto.IBAN != null))
                            {
                                bFound = true;
                            }
                        }
                        // Only accounts not yet seen are added. bFound must be reset after each
                        // transaction, or every later account would be treated as a duplicate.
                        if (!bFound) ktList.Add(t.Konto);
                        bFound = false;
                    }
                    // Second pass gathers, for each distinct account, every transaction that
                    // matches it under the same rule and writes that group separately.
                    foreach (MibelixKonto kt in ktList)
                    {
                        uUmss = new List<MibelixUmsatz>();
                        foreach (MibelixUmsatz t in Global.gUms)
                        {
                            if ((kt.Nummer == t.Konto.Nummer && kt.BLZ == t.Konto.BLZ) || ((kt.IBAN == t.Konto.IBAN) && kt.IBAN != null && t.Konto.IBAN != null))
                            {
                                uUmss.Add(t);
                            }
                        }
                        // uUmss is never empty here, because each account in ktList came from a
                        // transaction's own Konto, and that transaction matches itself by number
                        // and BLZ. The account ID is taken from the group's first transaction.
                        bResult = MibelixWriteToDB.WriteToDatabase(uUmss[0].Konto.ID, uUmss, Global.gDB, CallBack);
                        if (bResult)
                        {
                            iAnzKonten++;
                            iAnzUmsatz += uUmss.Count();
                            // The balance is recalculated only for accounts that were written
                            // successfully, starting from the booking date of the group's first
                            // transaction in list order.
                            MibelixProcs.UmsBerechneSaldoAb(uUmss[0].Konto.ID, Global.gDB, uUmss[0].Buchungsdatum);
                        }
                    }
                    // The message is chosen by singular or plural. For example, 5 rows over 2
                    // accounts gives the plural form for both counts, while 1 row over 1 account
                    // gives the fully singular text.
                    if (iAnzUmsatz > 0)
                    {
                        if (iAnzUmsatz > 1)
                        {
                            if (iAnzKonten > 1)
                                Global.gsInfo = "Es wurden " + iAnzUmsatz.ToString() + " Umsatzzeilen für " + iAnzKonten.ToString() + " Konten übernommen.";
                            else
                                Global.gsInfo = "Es wurden " + iAnzUmsatz.ToString() + " Umsatzzeilen für 1 Konto übernommen.";
                        }
                        else
                        {
                            if (iAnzKonten > 1)
                                Global.gsInfo = "Es wurde 1 Umsatzzeile für " + iAnzKonten.ToString() + " Konten übernommen.";
                            else
                                Global.gsInfo = "Es wurde 1 Umsatzzeile für 1 Konto übernommen.";
                        }
                    }
                    else
                        Global.gsInfo = "Es wurde keine Umsatzzeile übernommen.";
                    // gResult is set to 1 in auto-account mode even when no transaction row was
                    // taken over.
                    Global.gResult = 1;

                }
                else
                {
                    sWhere = "Konto aus Liste";
                    // Single-account mode uses the first transaction's Konto for all rows. An
                    // empty Global.gUms makes the index throw, and the catch reports it under this
                    // breadcrumb.
                    if (Global.gUms[0].Konto == null)
                    {
                        sWhere = "Konto is null";
                        Global.gUms[0].Konto = new MibelixKonto();
                    }
                    // An ID of 0 means no account has been assigned yet, so the form's account
                    // selector supplies one (with empty BIC and IBAN).
                    if (Global.gUms[0].Konto.ID == 0) Global.gUms[0].Konto.ID = Global.gfrmImport.k.GetKontoID("", "");
                    sWhere = "Konto aus Liste: Will parse";
                    // All transactions go to that one account. This branch does not recalculate
                    // balances and does not set gResult.
                    bResult = MibelixWriteToDB.WriteToDatabase(Global.gUms[0].Konto.ID, Global.gUms, Global.gDB, CallBack);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(sWhere + Environment.NewLine + ex.ToString(), "Import: WriteUmsToDB");
            }
            // The progress window is closed on both the success path and the exception path,
            // because this line sits after the try/catch.
            Global.prg.Close();
            return bResult;
        }
        /// <summary>
        /// Resolves QIF category names to category IDs for every transaction and its split entries,
        /// then saves the category recordset. It returns false on any exception, without showing a
        /// message.
        /// </summary>
        static public bool CheckQIFKats()
        {
            try
            {
                foreach (MibelixUmsatz u in Global.gUms)
                {
                    // Transactions with no category text or with an amount that parses to zero
                    // keep their current category.
                    if (u.KategorieString != null && u.KategorieString != "" && MibelixProcs.BetragWert(u.Betrag.Betrag) != 0)
                    {
                        u.Kategorie = Global.GetKatID(u.KategorieString, u.Betrag.Betrag, true);
                        // Split entries are examined only when the parent transaction has a
                        // category string and a non-zero amount; each split needs its own name and
                        // its own non-zero amount.
                        if (u.Count() > 0)
                        {
                            foreach (MibelixUmsatzSplit s in u.SplittBuchungen())
                            {
                                if (s.KatName != null && s.KatName != "" && MibelixProcs.BetragWert(s.Betrag.Betrag) != 0)
                                    s.KatID = Global.GetKatID(s.KatName, s.Betrag.Betrag, true);
                            }
                        }
                    }
                }
                // Global.grsKat.Update() runs once after the loop.
                Global.grsKat.Update();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Creates one Aufträge row per source XML file from the orders in both lists. Orders are
        /// grouped by DateiNr, and each group's count and amount sum are stored together with the
        /// full XML text.
        /// </summary>
        static public bool XMLPassThrough()
        {
            int iAnz = 1;
            int iCount = 0;
            int iSammel = 0;
            int iSammelLast = 0;
            double dSammelSumme = 0;
            int iKontoID = 0;
            string sIBAN = "";
            string sBIC = "";
            int iAnzorders = 1;
            try
            {
                // List 0 is processed first, then list 1. iSammel and iSammelLast count the groups
                // created from each list for the summary.
                for (int i = 0; i < 2; i++)
                {
                    // The group key starts as the first order's DateiNr, so the first order does
                    // not trigger a flush of an empty group.
                    iAnz = Global.gAuftraege[i].Count > 0 ? Global.gAuftraege[i][0].DateiNr : 0;
                    iCount = 0;
                    dSammelSumme = 0;
                    foreach (MibelixAuftrag a in Global.gAuftraege[i])
                    {
                        // A change in DateiNr closes the previous group. At this point sIBAN,
                        // sBIC, iCount and dSammelSumme still hold the values of the previous
                        // file's orders, because they are updated only after this block. Grouping
                        // assumes that orders of one file are contiguous.
                        if (iAnz != a.DateiNr)
                        {
                            iKontoID = Global.gfrmImport.k.GetKontoID(sBIC, sIBAN);
                            // iAnzorders counts on across both lists. GenerateOrderFromXML
                            // subtracts 1 from it to get the file index.
                            GenerateOrderFromXML(iAnzorders++, iCount, dSammelSumme, iKontoID, i);
                            if(i == 0)
                                iSammel++;
                            else
                                iSammelLast++;
                            iCount = 0;
                            dSammelSumme = 0;
                            iAnz = a.DateiNr;
                        }
                        iCount++;
                        dSammelSumme += MibelixProcs.BetragWert(a.Betrag.Betrag);
                        // The account used for a group is that of its last order, captured for the
                        // account lookup when the group is flushed.
                        sIBAN = a.Konto.IBAN;
                        sBIC = a.Konto.BIC;
                    }
                    // The final group of each list has no following DateiNr change to trigger it,
                    // so it is flushed here.
                    if (iCount > 0)
                    {
                        iKontoID = Global.gfrmImport.k.GetKontoID(sBIC, sIBAN);
                        GenerateOrderFromXML(iAnzorders++, iCount, dSammelSumme, iKontoID, i);
                        if(i == 0)
                            iSammel++;
                        else
                            iSammelLast++;
                    }
                }
                // With no groups in either list, the method reports that nothing was taken over
                // and returns false before any file deletion is considered.
                if(iSammel > 0 || iSammelLast > 0)
                {
                    SetImportInfo(iSammel, iSammelLast, true); 
                }
                else
                {
                    MessageBox.Show("Es wurden keine Aufträge übernommen.", "Zahlungen importieren");
                    return false;
                }
                // Import files are deleted only when the option is on and both the batch panel and
                // the delete checkbox are visible on the form.
                if(Global.gOptions.XMLDelete)
                {
                    if (Global.gfrmImport.d.spSammel.Visibility == Visibility.Visible)
                    {
                        if (Global.gfrmImport.d.chkXMLDelete.Visibility == Visibility.Visible)
                            Global.gfrmImport.o.DeleteImportFiles();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Ein Fehler ist aufgetreten: " + Environment.NewLine + e.Message, "Zahlungen importieren");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes a single Aufträge row for one XML file. iDateiNr is 1-based, i selects the order
        /// list, and iAnz is stored as the order count.
        /// </summary>
        static private void GenerateOrderFromXML(int iDateiNr, int iAnz, double dSammelSumme, int iKontoID, int i)
        {
            // The file name index is iDateiNr − 1, so with two groups in list 0 and one in list 1,
            // files 0, 1 and 2 are read in that order.
            string sText = GetFileText(Global.gfrmImport.d.GetFilename(iDateiNr - 1));
            string sPainDescriptor = GetPainDescriptor(sText);
            // The execution date comes from the first order of list i, so every file from the same
            // list gets that order's AusfDatum.
            string sAusfDatum = Global.gAuftraege[i][0].AusfDatum;
            string sKenn = GetSEPAKennungFromXML(sText, i, sAusfDatum);
            RecordSet rs = new RecordSet("Select * from Aufträge where ID = 0", Global.gDB);
            int iID = rs.AddNew("ID", "Aufträge");
            rs.SetLong("KontoID", iKontoID);
            rs.SetValue("Betrag", MibelixProcs.Betrag2String(dSammelSumme));
            rs.SetValue("Währung", "EUR");
            rs.SetValue("Kennung", sKenn);
            rs.SetValue("AusfDatum", sAusfDatum);
            // Turnus holds the number of orders contained in the file, not a repetition interval.
            rs.SetLong("Turnus", iAnz);
            // The full XML text is stored in Memo, so the order is later sent from the original
            // file content.
            rs.SetValue("Memo", sText);
            rs.SetValue("Datum", MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()));
            rs.SetValue("AuftragsID", sPainDescriptor);
            rs.SetLong("SendDirekt", 1);
            rs.SetValue("Zeit", MibelixProcs.ConvTime2HBCI(DateTime.Now));
            rs.Update();
            rs.Close();
        }
        /// <summary>
        /// Reads the whole file into a string. StreamReader honours a byte-order mark and otherwise
        /// decodes UTF-8.
        /// </summary>
        static private string GetFileText(string sFile)
        {
            StreamReader reader = new StreamReader(sFile);
            string sText = reader.ReadToEnd();
            reader.Close();
            return sText;
        }
        /// <summary>
        /// Extracts the pain message version by skipping the 5 characters of "pain." and taking the
        /// next 10. For example, "pain.001.001.03" yields "001.001.03". Fewer than 10 characters
        /// after the match makes Substring throw.
        /// </summary>
        static private string GetPainDescriptor(string sXML)
        {
            int iStart = sXML.IndexOf("pain.00");
            if (iStart > -1)
                return sXML.Substring(iStart + 5, 10);
            else
                return "";
        }
        /// <summary>
        /// Chooses the order identifier for an XML file. List 0 depends on whether today is
        /// numerically later than the file date, and list 1 depends on the first order's
        /// AuftragTyp.
        /// </summary>
        static private string GetSEPAKennungFromXML(string sXML, int ind, string sDate)
        {
            // bIsOnPartner stays false in this method, so only the second alternative of each
            // conditional is produced: HKCCM or HKCME for list 0, and HKBME, HKDMC or HKDME for
            // list 1.
            bool bIsOnPartner = false;
            // Both dates are parsed as integers and compared as numbers. A non-numeric AusfDatum
            // makes Convert.ToInt32 throw, and the exception surfaces in XMLPassThrough's catch.
            long lXMLDate = Convert.ToInt32(sDate);
            long lCurDate = Convert.ToInt32(MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()));
            string sKenn = "";

            if (ind == 0)
            {
                // If today's numeric date is greater than the file's date, the result is HKCCM;
                // otherwise it is HKCME.
                if (bIsOnPartner)
                    sKenn = (lCurDate > lXMLDate) ? "HKCSE" : "HKCCS";
                else
                    sKenn = (lCurDate > lXMLDate) ? "HKCCM" : "HKCME";
            }
            else
            {
                switch (Global.gAuftraege[ind][0].AuftragTyp)
                {
                    case "B2B":
                        sKenn = (bIsOnPartner)? "HKBSE":"HKBME";
                        break;
                    case "COR1":
                        sKenn = (bIsOnPartner) ? "HKDSC" : "HKDMC";
                        break;
                    default:
                        sKenn = (bIsOnPartner) ? "HKDSE" : "HKDME";
                        break;
                }
            }
            return sKenn;
        }
        /// <summary>
        /// Imports the orders of both lists as recurring payments into "zahlungen", creating payees
        /// when needed. All rows are written inside one database transaction.
        /// </summary>
        static public bool WriteMultiPayZahlungenToDB()
        {
            int iEmpf = 0;
            int iAnzG = 0;
            int iAnzL = 0;
            int iAct = 0;
            // The total is used only as the progress denominator. When both lists are empty the
            // loop body never runs, so no division by zero occurs.
            int iAnz = Global.gAuftraege[0].Count + Global.gAuftraege[1].Count;
            try
            {
                Global.NewProgress("Importiere wiederkehrende Zahlungen", "", true);
                // The value from GetMax is used directly as the first new ID and is incremented
                // after each row.
                int iID = Global.GetMax("ID", "zahlungen", true);
                RecordSet rsPay = new RecordSet("select * from zahlungen where ID = 0", Global.gDB);
                RecordSet rsPayee = new RecordSet("select * from Empfänger", Global.gDB);
                int iEmpfID = Global.GetMax("ID", "Empfänger", true);
                // The transaction covers payee inserts made by SavePayee as well as the payment
                // rows, so a failure rolls both back.
                Global.gDB.BeginTrans();
                for (int i = 0; i < 2; i++)
                {
                    foreach (MibelixAuftrag a in Global.gAuftraege[i])
                    {
                        // A payee is looked up by IBAN and BIC. When none is found, a new payee
                        // row is created under the next free Empfänger ID.
                        iEmpf = FindPayeeID(rsPayee, a.GegenKonto.IBAN, a.GegenKonto.BIC);
                        if (iEmpf == 0)
                        {
                            // SavePayee returns 0 when an account number cannot be converted to
                            // IBAN and BIC. In that case the payment gets EmpfID 0, yet iEmpfID
                            // still advances.
                            iEmpf = SavePayee(a, rsPayee, iEmpfID);
                            iEmpfID++;
                        }
                        rsPay.AddNew();
                        rsPay.SetLong("ID", iID++);
                        rsPay.SetLong("EmpfID", iEmpf);
                        rsPay.SetLong("KontoID", 0);
                        rsPay.SetValue("Betrag", MibelixProcs.FormatBetrag(a.Betrag.Betrag));
                        rsPay.SetValue("Währung", a.Betrag.Waehrung);
                        // A given LfdNr must fit Int16, or Convert.ToInt16 throws and the whole
                        // import rolls back. Without LfdNr, Nr equals the ID just assigned,
                        // because iID was already incremented.
                        if (a.LfdNr != "" && a.LfdNr != null)
                            rsPay.SetLong("Nr", (int)Convert.ToInt16(a.LfdNr));
                        else
                            rsPay.SetLong("Nr", iID - 1);
                        rsPay.SetValue("VWZ", a.GetAllVWZ());
                        // The Gut or Last type comes from one global option, so every imported
                        // row, from either list, gets the same type and is counted on the same
                        // side.
                        if (Global.gOptions.GutLast)
                        {
                            rsPay.SetLong("Typ", 1); //Gut
                            iAnzG++;
                        }
                        else
                        {
                            rsPay.SetLong("Typ", 2); //Last
                            iAnzL++;
                        }
                        // Missing first, last or next execution dates default to today's date in
                        // HBCI form.
                        if (a.ErstmalsAusf != "" && a.ErstmalsAusf != null)
                            rsPay.SetValue("Erstmals", a.ErstmalsAusf);
                        else
                            rsPay.SetValue("Erstmals", MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()));
                        if (a.LetztmalsAusf != "" && a.LetztmalsAusf != null)
                            rsPay.SetValue("Letztmals", a.LetztmalsAusf);
                        else
                            rsPay.SetValue("Letztmals", MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()));
                        if (a.Faellig != "" && a.Faellig != null)
                            rsPay.SetValue("NextTermin", a.Faellig);
                        else
                            rsPay.SetValue("NextTermin", MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()));
                        // Progress is the integer percentage of orders done. For example, order 3
                        // of 8 gives 300 / 8 = 37.
                        Global.gfrmImport.SetProgress((++iAct * 100) / iAnz, "");
                    }
                }
                Global.CloseProgress();
                // The payment rows are written once after the loop and then committed.
                rsPay.Update();
                Global.gDB.CommitTrans();
                Global.gsInfo = "Es wurden " + iAnzG.ToString() + " Wiederkehrende Überweisungen und " + iAnzL.ToString() + " Wiederkehrende Lastschriften importiert.";
            }
            catch (Exception e)
            {
                // On failure the transaction is rolled back, the progress window is closed and
                // false is returned.
                Global.gDB.RollbackTrans();
                Global.CloseProgress();
                MessageBox.Show("Ein Fehler ist aufgetreten:" + Environment.NewLine + e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Prepares a value for a quoted filter literal. Null becomes empty, and each single quote
        /// is doubled, so O'Neil becomes O''Neil.
        /// </summary>
        static private string EscapeFilter(string sValue)
        {
            if (sValue == null) return "";
            return sValue.Replace("'", "''");
        }
        /// <summary>
        /// Returns the ID of the payee whose stored Bankleitzahl and Kontonummer equal the given
        /// BIC and IBAN, or 0 when there is no match or the account cannot be converted.
        /// </summary>
        static private int FindPayeeID(RecordSet rs, string sIBAN, string sBIC)
        {
            // A purely numeric value in the IBAN field is treated as a classic account number and
            // converted. If either converted part is empty, the search is abandoned and 0 is
            // returned.
            if (Global.isNumeric(sIBAN))
            {
                string sNewIBAN = "";
                string sNewBIC = "";
                SepaCheck.GetIBANandBICFromKonto(sBIC, sIBAN, ref sNewIBAN, ref sNewBIC);
                if (sNewBIC == "") return 0;
                if (sNewIBAN == "") return 0;
                sIBAN = sNewIBAN;
                sBIC = sNewBIC;
            }
            // The Empfänger columns hold BIC and IBAN in the Bankleitzahl and Kontonummer fields,
            // matching what SavePayee writes.
            rs.Filter("Bankleitzahl = '" + EscapeFilter(sBIC) + "' and Kontonummer = '" + EscapeFilter(sIBAN) + "'");
            rs.MoveFirst();
            if (!rs.EOF)
                return rs.GetLong("ID");
            return 0;
        }
        /// <summary>
        /// Adds a payee row built from the order's counter-account and returns the ID it was given,
        /// or 0 when an account number cannot be converted.
        /// </summary>
        static private int SavePayee(MibelixAuftrag a, RecordSet rs, int ID)
        {
            // A successful conversion overwrites the order's GegenKonto IBAN and BIC, so code that
            // runs after this call sees the converted values.
            if (Global.isNumeric(a.GegenKonto.IBAN))
            {
                string sNewIBAN = "";
                string sNewBIC = "";
                SepaCheck.GetIBANandBICFromKonto(a.GegenKonto.BIC, a.GegenKonto.IBAN, ref sNewIBAN, ref sNewBIC);
                if (sNewBIC == "") return 0;
                if (sNewIBAN == "") return 0;
                a.GegenKonto.IBAN = sNewIBAN;
                a.GegenKonto.BIC = sNewBIC;
            }
            rs.AddNew();
            rs.SetLong("ID", ID);
            rs.SetValue("Name", a.GetAllEmpf());
            rs.SetValue("Kontonummer", a.GegenKonto.IBAN);
            rs.SetValue("Bankleitzahl", a.GegenKonto.BIC);
            rs.SetValue("Bankname", a.EmpfBankName);
            rs.SetValue("Bankort", a.EmpfBankOrt);
            // The mandate data is stored as reference, signature date and sequence type separated
            // by tabs, the same layout that CheckMandatDaten splits.
            rs.SetValue("Mandatsref", a.Mandatsref + "\t" + MibelixProcs.ConvDateString2HBCI(a.DtOfSgntr) + "\t" + a.SequenceTyp);
            rs.Update();
            return ID;
        }

        /// <summary>
        /// Stores the single parsed foreign payment from Global.gDTAZVData as one Aufträge row with
        /// the form's account.
        /// </summary>
        static public bool WriteDTAZVToDB()
        {
            try
            {
                RecordSet rs = new RecordSet("select * from Aufträge where ID = 0", Global.gDB);
                int ID = Global.GetMax("ID", "Aufträge", true);
                int iKontoID = Global.gfrmImport.k.GetKontoID("", "");
                rs.AddNew();
                rs.SetLong("ID", ID);
                // The row gets status 5 and the identifier HKAUB, and the raw DTAZV text goes into
                // Memo. Datum and Zeit are left empty.
                rs.SetLong("Status", 5);
                rs.SetLong("KontoID", iKontoID);
                rs.SetValue("Memo", Global.gDTAZVData.DTAZVString);
                rs.SetValue("Kennung", "HKAUB");
                rs.SetValue("Betrag", Global.gDTAZVData.Betrag.Betrag);
                rs.SetValue("Währung", Global.gDTAZVData.Betrag.Waehrung);
                rs.SetValue("Name", Global.gDTAZVData.Empfaenger.Name);
                rs.SetValue("Bankland", Global.gDTAZVData.Empfaenger.Land);
                rs.SetValue("EmpfBLZ", Global.gDTAZVData.GegenKonto.BIC);
                rs.SetValue("EmpfKonto", Global.gDTAZVData.GegenKonto.IBAN);
                // The purpose lines are joined with a NUL character as separator.
                rs.SetValue("VWZ", Global.gDTAZVData.VWZ.GetAll('\0'));
                rs.SetLong("KategorieID", 0);
                rs.SetValue("Datum", "");
                rs.SetValue("Zeit", "");
                rs.Update();
                rs.Close();
                Global.gsInfo = "Die Auslandszahlung wurde übernommen.";
            }
            catch(Exception e)
            {
                MessageBox.Show("Beim Import ist folgende Fehler aufgetreten" + Environment.NewLine + e.Message, "Import DTAZV");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Validates the payment rows, then imports them as batches or as single orders depending
        /// on the Sammel option.
        /// </summary>
        static public bool WriteZahlungenToDB()
        {

            // CheckZahlungen runs outside the try block, so an exception thrown there propagates
            // to the caller instead of showing this method's message.
            Global.gfrmImport.v.CheckZahlungen();
            try
            {
                if (Global.gOptions.Sammel)
                {
                    return ImportSEPA_Sammel();
                }
                else
                {
                    return ImportSEPA_Einzel();
                }
            }
            catch (Exception e)
            { 
                MessageBox.Show("Beim Import ist folgende Fehler aufgetreten" + Environment.NewLine + e.Message, "Import Zahlungen");
                return false;
            }
        }
        /// <summary>
        /// Writes every order of both lists as its own Aufträge row inside one transaction. On
        /// success it sets the summary and gResult, and it optionally records payees.
        /// </summary>
        static private bool ImportSEPA_Einzel()
        {
            
            int iKontoID = 0;
            RecordSet rs = new RecordSet("select * from Aufträge where ID = 0", Global.gDB);
            RecordSet rsEmpf = new RecordSet("select * from Empfänger", Global.gDB);
            int iEmpfID = Global.GetMax("ID", "Empfänger", true);
            int iID = Global.GetMax("ID", "Aufträge", true);
            int iAnzG = 0;
            int iAnzL = 0;
            string sKenn = "";
            bool bLas = false;
            bool bNoTextSchl = false;
            bool bNoGlaeubiger = false;

            // Zero-amount and progress counters are reset so that the summary reflects only this
            // run.
            mAnzNull = 0;
            try
            {
                Global.gDB.BeginTrans();
                mAnz = 0;
                mAnzGes = Global.gAuftraege[0].Count + Global.gAuftraege[1].Count;
                // Without auto-account mode a single account chosen on the form applies to every
                // order. Otherwise each order's own BIC and IBAN select the account.
                if (!Global.gbAutoKonto) iKontoID = Global.gfrmImport.k.GetKontoID("","");
                Global.NewProgress("Importiere Zahlungen", "", true); 
                for (int i = 0; i < 2; i++)
                {
                    foreach (MibelixAuftrag a in Global.gAuftraege[i])
                    {
                        rs.AddNew();
                        rs.SetLong("ID", iID++);
                        // With the "as sent" option the rows get status 4 and type 1; otherwise
                        // they get status 0.
                        if (Global.gOptions.AlsGesendet)
                        {
                            rs.SetLong("Status", 4);
                            rs.SetLong("Typ", 1);
                        }
                        else
                            rs.SetLong("Status", 0);
                        if (Global.gbAutoKonto) iKontoID = Global.gfrmImport.k.GetKontoID(a.Konto.BIC, a.Konto.IBAN);
                        rs.SetLong("KontoID", iKontoID);
                        // SetZahlungKennung sets the identifier and may switch bLas to true. It
                        // never resets bLas, so once true it stays true for the remaining orders.
                        SetZahlungKennung(a, i, ref sKenn, ref bLas);
                        rs.SetValue("Kennung", sKenn);
                        // HKCCS rows get no AusfDatum. For all other identifiers the date is
                        // adjusted by CheckVorlaufDatum using the identifier and sequence type.
                        if (sKenn != "HKCCS")
                        {
                            // When importing from a file, the order's own date is used, or today's
                            // date in yyyy.MM.dd form if the order has none. Otherwise the form's
                            // fixed date wins when its panel is enabled and selected.
                            if (Global.gfrmImport.o.rbFile.IsChecked.Value)
                            {
                                if (a.AusfDatum != "")
                                    rs.SetValue("AusfDatum", SepaCheck.CheckVorlaufDatum(a.AusfDatum, sKenn, a.SequenceTyp, Global.gOptions.AlsGesendet));
                                else
                                    rs.SetValue("AusfDatum", SepaCheck.CheckVorlaufDatum(DateTime.Now.ToString("yyyy.MM.dd"), sKenn, a.SequenceTyp, Global.gOptions.AlsGesendet));
                            }
                            else
                            {
                                if (Global.gfrmImport.o.spDate.IsEnabled  && Global.gfrmImport.o.rbDate.IsChecked.Value)
                                    rs.SetValue("AusfDatum", SepaCheck.CheckVorlaufDatum(MibelixProcs.ConvDateString2HBCI(Global.gOptions.Date.ToShortDateString()), sKenn, a.SequenceTyp, Global.gOptions.AlsGesendet));
                                else
                                    rs.SetValue("AusfDatum", SepaCheck.CheckVorlaufDatum(a.AusfDatum, sKenn, a.SequenceTyp, Global.gOptions.AlsGesendet));
                            }
                        }
                        rs.SetValue("Betrag", MibelixProcs.FormatBetrag(a.Betrag.Betrag));
                        // Zero amounts are still imported, but each one is counted so that
                        // SetImportInfo can warn about it.
                        if (MibelixProcs.BetragWert(a.Betrag.Betrag) == 0) mAnzNull++;
                        rs.SetValue("Währung", a.Betrag.Waehrung);
                        rs.SetValue("Name", a.Empfaenger);
                        rs.SetValue("EmpfBLZ", a.GegenKonto.BIC);
                        rs.SetValue("EmpfKonto", a.GegenKonto.IBAN);
                        rs.SetValue("VWZ", a.GetAllVWZ());
                        // Mandate reference, signature date and sequence are completed from
                        // matching payee rows.
                        rs.SetValue("Mandatsref", CheckMandatDaten(a, rsEmpf));
                        rs.SetValue("EndToEndID", a.EndToEndID);
                        // For direct debits, an order without a creditor ID inherits the only
                        // configured one. When none or several are configured, the empty ID is
                        // stored and a warning is raised after the import.
                        if (bLas)
                        {
                            // bNoTextSchl is overwritten for every direct debit, while
                            // bNoGlaeubiger stays true once set.
                            bNoTextSchl = a.TextSchl == "";
                            rs.SetValue("TextSchl", a.TextSchl);
                            if (a.GläubigerID == "")
                            {
                                if (Global.gGlaeubigerID.Count == 1)
                                    rs.SetValue("GläubigerID", Global.gGlaeubigerID.Item(0).GlaeubigerID);
                                else
                                {
                                    bNoGlaeubiger = true;
                                    rs.SetValue("GläubigerID", a.GläubigerID);
                                }
                            }
                            else
                                rs.SetValue("GläubigerID", a.GläubigerID);
                        }
                        else
                        {
                            rs.SetValue("TextSchl", a.TextSchl);
                            rs.SetValue("GläubigerID", a.GläubigerID);
                        }
                        rs.SetValue("Datum", MibelixProcs.ConvDate2HBCI(DateTime.Now));
                        rs.SetValue("Zeit", MibelixProcs.ConvTime2HBCI(DateTime.Now));
                        // With payee checking on, missing payees are added. iEmpfID advances for
                        // every order here, whether or not a payee row was written.
                        if (Global.gOptions.CheckEmpf)
                        {
                            if (FindPayeeID(rsEmpf, a.GegenKonto.IBAN, a.GegenKonto.BIC) == 0)
                                SavePayee(a, rsEmpf, iEmpfID);
                            iEmpfID++;
                        }
                        // Progress is refreshed every tenth order. For example, 20 of 50 gives 40.
                        if ((++mAnz % 10) == 0) Global.gfrmImport.SetProgress((mAnz * 100) / mAnzGes, "");
                        // An order is counted as a credit only from list 0 while bLas is false;
                        // everything else is counted as a direct debit. Since every order is
                        // counted, both counts are zero only when both lists are empty.
                        if (i < 1 && !bLas) iAnzG++;
                        else iAnzL++;
                    }
                }
                Global.prg.Close();
                // Rows are written and committed only when at least one order was processed;
                // otherwise the transaction is rolled back.
                if (iAnzG > 0 || iAnzL > 0)
                {
                    rs.Update();
                    Global.gDB.CommitTrans();
                    rs.Close();
                    SetImportInfo(iAnzG, iAnzL, true);
                }
                else
                {
                    Global.gDB.RollbackTrans();
                    rs.Close();
                    MessageBox.Show("Es sind Fehler aufgetreten und es wurden keine Aufträge übernommen.", "Zahlungen importieren");
                    return false;
                }
                // The warning is shown after a successful commit whenever a direct debit lacked a
                // creditor ID or the last direct debit lacked a text key.
                if (bNoGlaeubiger | bNoTextSchl)
                {
                    MessageBox.Show("Bitte beachten Sie, dass nicht alle Einzellastschriften eine Sequenz bzw. Gläubiger-ID erhalten." + Environment.NewLine + "Diese Einzellastschriften müssen vor dem Versand bearbeitet werden.", "Zahlungen importieren");
                }
            }
            catch (Exception e)
            {
                Global.gDB.RollbackTrans();
                Global.CloseProgress();
                MessageBox.Show("Es sind Fehler aufgetreten und es wurden keine Aufträge übernommen." + Environment.NewLine + e.Message, "Einzelaufträge importieren");
                return false;
            }
            Global.gResult = 1;
            return true;
        }

        /// <summary>
        /// Sets the HBCI identifier for a single order and flags direct debits through bLas. The
        /// result depends on the import format, the GutLast option, the list index and the date
        /// settings on the form.
        /// </summary>
        static private void SetZahlungKennung(MibelixAuftrag cls, int iInd, ref string sKennung, ref bool bLas)
        {
            sKennung = "";
            // A CSV import without GutLast treats every order as a direct debit. From a file, B2B,
            // CORE and COR1 map to fixed identifiers, and any other type falls back to the
            // configured KennLas.
            if (Global.gFormat == Global.eFormat.CSV && !Global.gOptions.GutLast)
            {
                if (Global.gfrmImport.o.rbFile.IsChecked.Value)
                {
                    if (cls.AuftragTyp == "B2B")
                        sKennung = "HKBSE";
                    else if (cls.AuftragTyp == "CORE")
                        sKennung = "HKDSE";
                    else if (cls.AuftragTyp == "COR1")
                        sKennung = "HKDSC";

                    if (sKennung == "")
                        sKennung = Global.gOptions.KennLas;
                }
                else
                    sKennung = Global.gOptions.KennLas;
                bLas = true;
            }
            else
            {
                // List 0 holds transfers. Identifiers other than HKCCS are used only for orders
                // with a future date or a fixed form date.
                if (iInd < 1)
                {
                    // A fixed date chosen on the form forces HKCSE regardless of the order's own
                    // date.
                    if (Global.gfrmImport.o.spDate.IsEnabled  && Global.gfrmImport.o.rbDate.IsChecked.Value)
                        sKennung = "HKCSE";
                    else
                    {
                        // With the Sofort option or a file source, an order dated after today gets
                        // HKCSE. An order dated today or earlier, or one with no date, gets HKCCS.
                        if (Global.gOptions.Sofort && cls.AusfDatum != "")
                        {
                            if (MibelixProcs.ConvHBCI2Date(cls.AusfDatum) > DateTime.Now.Date)
                                sKennung = "HKCSE";
                            else
                                sKennung = "HKCCS";
                        }
                        else if (Global.gfrmImport.o.rbFile.IsChecked.Value && cls.AusfDatum != "")
                        {
                            if (MibelixProcs.ConvHBCI2Date(cls.AusfDatum) > DateTime.Now.Date)
                                sKennung = "HKCSE";
                            else
                                sKennung = "HKCCS";
                        }
                        else
                            sKennung = "HKCCS";
                    }
                }
                else
                {
                    // List 1 uses the configured KennLas when set. Otherwise it maps by
                    // AuftragTyp, and any type other than B2B or CORE gets HKDSC.
                    if (Global.gOptions.KennLas != "")
                        sKennung = Global.gOptions.KennLas;
                    else
                    {
                        if (cls.AuftragTyp == "B2B")
                            sKennung = "HKBSE";
                        else if (cls.AuftragTyp == "CORE")
                            sKennung = "HKDSE";
                        else
                            sKennung = "HKDSC";
                    }
                }
            }
        }
        /// <summary>
        /// Returns the order's mandate triple (reference, signature date, sequence) joined by tabs,
        /// with empty parts filled from stored payee rows that have the same IBAN.
        /// </summary>
        static private string CheckMandatDaten(MibelixAuftrag cls, RecordSet rs)
        {
            string[] MandatCheck = new string[3];
            string[] MandatsDatenRS;
            string sIBAN;
            string sBIC;
            try
            {
                MandatsDatenRS = new string[3];
                MandatCheck[0] = cls.Mandatsref;
                MandatCheck[1] = cls.DtOfSgntr;
                MandatCheck[2] = cls.SequenceTyp;
                sIBAN = cls.GegenKonto.IBAN;
                sBIC = cls.GegenKonto.BIC;
                // A counter-account that is not an IBAN is converted first, so the lookup compares
                // against the IBAN form stored in Kontonummer.
                if (!SepaCheck.IsIBAN(cls.GegenKonto.IBAN))
                    SepaCheck.GetIBANandBIC(ref sIBAN, ref sBIC);
                rs.MoveFirst();
                rs.Filter("Kontonummer = '" + EscapeFilter(sIBAN) + "'");
                while (!rs.EOF)
                {
                    // Stored mandate data is split at tabs. A stored value with fewer than three
                    // parts makes the indexing throw, and the catch then returns the order's own
                    // values.
                    MandatsDatenRS = rs.GetValue("Mandatsref").Split('\t');
                    // Only parts that are still empty are filled, so when several payee rows
                    // match, the first row holding a value for a part supplies it. For example, an
                    // order with empty reference and sequence RCUR, and a stored "M1", date and
                    // FRST, results in "M1", the stored date and RCUR.
                    if (MandatCheck[0] == "")
                        MandatCheck[0] = MandatsDatenRS[0];
                    if (MandatCheck[1] == "")
                        MandatCheck[1] = MandatsDatenRS[1];
                    if (MandatCheck[2] == "")
                        MandatCheck[2] = MandatsDatenRS[2];
                    if (MandatsDatenRS[0] == "")
                        MandatsDatenRS[0] = MandatCheck[0];
                    if (MandatsDatenRS[1] == "")
                        MandatsDatenRS[1] = MandatCheck[1];
                    if (MandatsDatenRS[2] == "")
                        MandatsDatenRS[2] = MandatCheck[2];
                    rs.MoveNext();
                }
                // The joined triple goes into the Mandatsref column of the order or batch entry.
                return String.Join("\t", MandatCheck);
            }
            catch
            {
                MandatCheck[0] = cls.Mandatsref;
                MandatCheck[1] = cls.DtOfSgntr;
                MandatCheck[2] = cls.SequenceTyp;
                return String.Join("\t", MandatCheck);
            }
        }
        /// <summary>
        /// Imports orders as batch orders (Sammelaufträge). It creates one batch per source file
        /// when the orders come from several files, and otherwise one batch per list, then sets the
        /// summary text.
        /// </summary>
        static private bool ImportSEPA_Sammel()
        {
            long lFileNr = 1;
            int iAnzG = 0;
            int iAnzL = 0;
            int iAnzGIntern = 0;
            int iAnzLIntern = 0;
            string sGut = "";
            string sLas = "";
            string[] sArrGut;
            string[] sArrLas;
            int iAnzArrG = 0;
            int iAnzArrL = 0;
            bool bSeparateList = false;

            mAnzNull = 0;
            mNameIndex = 1;
            mAnz = 0;

            mAnzGes = Global.gAuftraege[0].Count + Global.gAuftraege[1].Count;
            try
            {
                Global.NewProgress("Importiere Zahlungen", "", true);
                // This scan sets bSeparateList when any order in either list has a DateiNr other
                // than 1. lFileNr does not change during the scan.
                for (int i = 0; i < 2; i++)
                {
                    if (Global.gAuftraege[i].Count > 0)
                    {
                        foreach (MibelixAuftrag a in Global.gAuftraege[i])
                        {
                            if (lFileNr != a.DateiNr)
                            {
                                bSeparateList = true;
                                break;
                            }
                        }
                    }
                }
                // The form may override the multi-file decision, so the flag computed above is
                // only a suggestion.
                bSeparateList =  Global.gfrmImport.d.IsMultiFile( bSeparateList);
                if (bSeparateList)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (Global.gAuftraege[i].Count > 0)
                        {
                            foreach (MibelixAuftrag a in Global.gAuftraege[i])
                            {
                                // Each change of DateiNr appends the running count of the current
                                // list as a boundary. The counts are never reset, so the
                                // boundaries are cumulative end indices. For example, files of 3
                                // and 2 credits give sGut = "3§5".
                                if (lFileNr != a.DateiNr)
                                {
                                    if (i < 1 && iAnzGIntern > 0)
                                        sGut = sGut + iAnzGIntern.ToString() + "§";
                                    else if (iAnzLIntern > 0)
                                        sLas = sLas + iAnzLIntern.ToString() + "§";
                                }
                                lFileNr = a.DateiNr;
                                if (i < 1)
                                    iAnzGIntern++;
                                else
                                    iAnzLIntern++;
                            }
                            // The list's final count is appended without a separator, closing the
                            // last range.
                            if (i < 1)
                                sGut +=  iAnzGIntern.ToString();
                            else
                                sLas += iAnzLIntern.ToString();
                        }
                    }
                    // Consecutive boundaries become [start, end) ranges. "3§5" leads to
                    // SaveAsSammel(0, 3, 0) and then SaveAsSammel(3, 5, 0).
                    if (sGut != "")
                    {
                        int iAnzALt = 0;
                        sArrGut = sGut.Split('§');
                        foreach (string s in sArrGut)
                        {
                            iAnzArrG = Convert.ToInt16(s);
                            iAnzG += SaveAsSammel(iAnzALt, iAnzArrG, 0);
                            iAnzALt = iAnzArrG;
                        }
                        // For a CSV import with the direct-debit option chosen on the form, the
                        // credit-side count is reported as direct debits instead.
                        if (Global.gFormat == Global.eFormat.CSV && Global.gfrmImport.o.rbLas.IsChecked.Value)
                        {
                            iAnzL = iAnzG;
                            iAnzG = 0;
                        }
                    }
                    if (sLas != "")
                    {
                        int iAnzALt = 0;
                        sArrLas = sLas.Split('§');
                        foreach (string s in sArrLas)
                        {
                            iAnzArrL = Convert.ToInt16(s);
                            iAnzL += SaveAsSammel(iAnzALt, iAnzArrL, 1);
                            iAnzALt = iAnzArrL;
                        }
                    }
                }
                else
                {
                    // For CSV, all of list 0 becomes one batch, counted as credits or direct
                    // debits depending on GutLast. For other formats, each non-empty list becomes
                    // one batch.
                    if (Global.gFormat == Global.eFormat.CSV)
                    {
                        if (Global.gOptions.GutLast)
                            iAnzG = SaveAsSammel(0, Global.gAuftraege[0].Count, 0);
                        else
                            iAnzL = SaveAsSammel(0, Global.gAuftraege[0].Count, 0);
                    }
                    else
                    {
                        if (Global.gAuftraege[0].Count > 0)
                        {
                            iAnzG = SaveAsSammel(0, Global.gAuftraege[0].Count, 0);
                        }
                        if (Global.gAuftraege[1].Count > 0)
                        {
                            iAnzL = SaveAsSammel(0, Global.gAuftraege[1].Count, 1);
                        }
                    }
                }
                Global.CloseProgress();
                if (iAnzG > 0 || iAnzL > 0)
                {
                    SetImportInfo(iAnzG, iAnzL, false);
                }
                else
                {
                    Global.CloseProgress();
                    MessageBox.Show("Es sind Fehler aufgetreten und es wurden keine Aufträge übernommen.", "Zahlungen importieren");
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Es sind Fehler aufgetreten und es wurden keine Aufträge übernommen." + Environment.NewLine + Global.gAuftraege[0].Count.ToString() + ", " + Global.gAuftraege[1].Count.ToString() + Environment.NewLine + e.Message, "Sammelaufträge importieren");
                return false;
            }
            Global.gResult = 1;
            return true;
        }
        /// <summary>
        /// Writes orders iStart to iEnd−1 of list iInd as one batch with its single entries, and
        /// optionally a matching Aufträge row. It returns the number of entries written, or 0 when
        /// its transaction is rolled back.
        /// </summary>
        private static int  SaveAsSammel(int iStart, int iEnd, int iInd)
        {
            int iAnz = 0;
            int iSammelID = 0;
            int iEinzID = 0;
            int iAId = 0;
            int iEmpfID = 0;
            string sKennung = "";
            string sAusfDatum = "";
            string sName = "";
            double dBetrag = 0;
            double dSammelsumme = 0;
            int iKontoID = 0;
            bool bInTrans = false;
            // In auto-account mode the account is taken from the first order of the range. This
            // lookup runs before the try block, so a failure here reaches ImportSEPA_Sammel's
            // catch.
            if (!Global.gbAutoKonto)
                iKontoID = Global.gfrmImport.k.GetKontoID("","");
            else
                iKontoID = Global.gfrmImport.k.GetKontoID(Global.gAuftraege[iInd][iStart].Konto.BIC, Global.gAuftraege[iInd][iStart].Konto.IBAN); 
            try
            {
                RecordSet rsBatch = new RecordSet("select * from Sammelaufträge where ID = 0", Global.gDB);
                RecordSet rsBatchSingle = new RecordSet("select * from SammelEinzel where ID = 0", Global.gDB);
                RecordSet rs = new RecordSet("Select * from Aufträge where ID = 0", Global.gDB);
                iEmpfID = Global.GetMax("ID", "Empfänger", true);
                RecordSet rsPayee = new RecordSet("select * from Empfänger", Global.gDB);
                // Batch identifiers parallel those in SetZahlungKennung. Transfers get HKCME for a
                // fixed form date or a future first-order date when Sofort is on, and HKCCM
                // otherwise. Debits get KennLas, or HKBME, HKDME or HKDMC by type.
                if (Global.gFormat == Global.eFormat.CSV && !Global.gOptions.GutLast)
                    sKennung = Global.gOptions.KennLas;
                else
                {
                    if (iInd < 1)
                    {
                        if (Global.gfrmImport.o.spDate.IsEnabled  && Global.gfrmImport.o.rbDate.IsChecked.Value)
                            sKennung = "HKCME";
                        else
                        {
                            if (Global.gOptions.Sofort && Global.gAuftraege[iInd][iStart].AusfDatum != "")
                            {
                                if (MibelixProcs.ConvHBCI2Date(Global.gAuftraege[iInd][iStart].AusfDatum) > DateTime.Now.Date)
                                    sKennung = "HKCME";
                                else
                                    sKennung = "HKCCM";
                            }
                            else
                                sKennung = "HKCCM";
                        }
                    }
                    else
                    {
                        if (Global.gOptions.KennLas != "")
                            sKennung = Global.gOptions.KennLas;
                        else
                        {
                            if (Global.gAuftraege[iInd][iStart].AuftragTyp == "B2B")
                                sKennung = "HKBME";
                            else if (Global.gAuftraege[iInd][iStart].AuftragTyp == "CORE")
                                sKennung = "HKDME";
                            else
                                sKennung = "HKDMC";
                        }
                    }
                }
                // New IDs are read before the transaction starts, and each table's first ID is
                // used directly.
                iSammelID = Global.GetMax("ID", "Sammelaufträge", true);
                iEinzID = Global.GetMax("ID", "SammelEinzel", true);
                iAId = Global.GetMax("ID", "Aufträge", true);
                Global.gDB.BeginTrans();
                bInTrans = true;
                rsBatch.AddNew();
                rsBatch.SetLong("ID", iSammelID);
                rsBatch.SetLong("KontoID", iKontoID);
                rsBatch.SetValue("Kennung", sKennung);
                // The first batch of a run uses the plain configured name and later ones get a
                // number appended. For example, with name X the batches are called X, X2, X3.
                if (mNameIndex == 1)
                    sName = Global.gOptions.SammelName;
                else
                    sName = Global.gOptions.SammelName + mNameIndex.ToString();
                rsBatch.SetValue("Name", sName);
                mNameIndex++;
                rsBatch.SetLong("Flags", BanCoKonstanten.SAV_TYP_SEPA);
                rsBatch.SetValue("Währung", "EUR");
                // Reference, creditor ID, sequence and execution date of the batch all come from
                // the first order of the range.
                rsBatch.SetValue("RefNr", Global.gAuftraege[iInd][iStart].PmtInfId);
                // HKCCM batches get no execution date. With a fixed form date, that date replaces the
                // file's date before CheckVorlaufDatum adjusts it.
                if (sKennung != "HKCCM")
                {
                    if (Global.gfrmImport.o.spDate.IsEnabled && Global.gfrmImport.o.rbDate.IsChecked.Value)
                        sAusfDatum = SepaCheck.CheckVorlaufDatum(MibelixProcs.ConvDateString2HBCI(Global.gOptions.Date.ToShortDateString()), sKennung, Global.gAuftraege[iInd][iStart].SequenceTyp, Global.gOptions.AlsGesendet);
                    else
                        sAusfDatum = SepaCheck.CheckVorlaufDatum(Global.gAuftraege[iInd][iStart].AusfDatum, sKennung, Global.gAuftraege[iInd][iStart].SequenceTyp, Global.gOptions.AlsGesendet);
                    rsBatch.SetValue("AusfDatum", sAusfDatum);
                }
                rsBatch.SetValue("GläubigerID", String.IsNullOrEmpty(Global.gAuftraege[iInd][iStart].GläubigerID)? "":Global.gAuftraege[iInd][iStart].GläubigerID);
                rsBatch.SetValue("Sequenz", Global.gAuftraege[iInd][iStart].SequenceTyp);
                rsBatch.SetValue("Datum", MibelixProcs.TodayHbci());
                rsBatch.SetValue("Zeit", MibelixProcs.NowHbci());
                // With the "as sent" option the batch gets status 1.
                if (Global.gOptions.AlsGesendet)
                    rsBatch.SetLong("Status", 1);
                // The index check ignores range ends beyond the list's length, so an oversized
                // iEnd writes only the orders that exist.
                for (int i = iStart; i < iEnd; i++)
                {
                    if (i < Global.gAuftraege[iInd].Count)
                    {
                        MibelixAuftrag a = Global.gAuftraege[iInd][i];
                        rsBatchSingle.AddNew();
                        rsBatchSingle.SetLong("ID", iEinzID++);
                        rsBatchSingle.SetLong("SammelID", iSammelID);
                        rsBatchSingle.SetValue("Kennung", sKennung);
                        rsBatchSingle.SetValue("Konto_Empf", a.GegenKonto.IBAN);
                        rsBatchSingle.SetValue("BLZ_Empf", a.GegenKonto.BIC);
                        rsBatchSingle.SetValue("Name", a.GetAllEmpf());
                        rsBatchSingle.SetValue("Betrag", MibelixProcs.FormatBetrag(a.Betrag.Betrag));
                        dBetrag = MibelixProcs.BetragWert(a.Betrag.Betrag);
                        // Zero amounts are kept in the batch and counted for the summary warning.
                        // dSammelsumme accumulates the parsed amounts for the batch total.
                        if (dBetrag == 0) mAnzNull++;
                        dSammelsumme += dBetrag;
                        rsBatchSingle.SetValue("Währung", a.Betrag.Waehrung);
                        rsBatchSingle.SetValue("vwz", a.GetAllVWZ());
                        rsBatchSingle.SetValue("TextSchl", a.PurposeCode);
                        rsBatchSingle.SetValue("Mandatsref", CheckMandatDaten(a, rsPayee));
                        rsBatchSingle.SetValue("EndToEndID", a.EndToEndID);
                        rsBatchSingle.SetValue("NextTermin", a.DtOfSgntr);
                        // The sequence type text is stored in the turnus column as a numeric
                        // constant.
                        rsBatchSingle.SetLong("turnus", GetSequenceAsInt(a.SequenceTyp));
                        if (Global.gOptions.CheckEmpf)
                        {
                            if (FindPayeeID(rsPayee, a.GegenKonto.IBAN, a.GegenKonto.BIC) == 0)
                                SavePayee(a, rsPayee, iEmpfID);
                            iEmpfID++;
                        }
                        iAnz++;
                        // Because mAnz is incremented after it is read, the first entry of a run
                        // reports 0 percent.
                        Global.gfrmImport.SetProgress(((mAnz++) * 100) / mAnzGes, "");
                    }
                }
                // With the ZuAuftraege option, an Aufträge row mirrors the batch. It carries the
                // total, the entry count in Turnus and the batch ID in SammelID.
                if (Global.gOptions.ZuAuftraege)
                {
                    rs.AddNew();
                    rs.SetLong("ID", iAId);
                    rs.SetLong("Status", 0);
                    rs.SetLong("KontoID", iKontoID);
                    rs.SetValue("Betrag", MibelixProcs.Betrag2String(dSammelsumme));
                    rs.SetValue("Währung", "EUR");
                    rs.SetValue("Kennung", sKennung);
                    rs.SetValue("AusfDatum", sAusfDatum);
                    rs.SetValue("Name", sName);
                    rs.SetLong("Turnus", iAnz);
                    rs.SetLong("SammelID", iSammelID);
                    rs.SetValue("GläubigerID", Global.gAuftraege[iInd][iStart].GläubigerID);
                    rs.SetValue("Datum", MibelixProcs.ConvDateString2HBCI(DateTime.Now.ToShortDateString()));
                    rs.SetValue("Zeit", MibelixProcs.ConvTime2HBCI(DateTime.Now));
                    rs.Update();
                }
                // The entries are saved before the batch's total and count are set, and the batch
                // row is saved last, before the commit.
                rsBatchSingle.Update();
                rsBatch.SetValue("Betrag", MibelixProcs.Betrag2String(dSammelsumme));
                rsBatch.SetLong("Anzahl", iAnz);
                rsBatch.Update();
                Global.gDB.CommitTrans();
                bInTrans = false;
                rs.Close();
                rsBatchSingle.Close();
                rsBatch.Close();
            }
            catch (Exception e)
            {
                // When the failure happened inside the open transaction, it is rolled back and the
                // returned count becomes 0.
                if (bInTrans)
                {
                    Global.gDB.RollbackTrans();
                    iAnz = 0;
                }
                // The clean-up deletes by the IDs read earlier, which are still 0 if the failure
                // came before GetMax ran.
                Global.gDB.Execute("Delete from Aufträge where ID = " + iAId.ToString());
                Global.gDB.Execute("Delete from Sammeleinzel where SammelID = " + iSammelID.ToString());
                MessageBox.Show("Es sind Fehler aufgetreten und es wurden keine Aufträge übernommen." + Environment.NewLine + Global.gAuftraege[0].Count.ToString() + ", " + Global.gAuftraege[1].Count.ToString() + Environment.NewLine + e.Message, "Sammelaufträge importieren");
            }
            return iAnz;
        }
        /// <summary>
        /// Maps a SEPA sequence type text to its numeric constant. Any unknown value, including
        /// null, maps to the FRST constant.
        /// </summary>
        static int GetSequenceAsInt(string seq)
        {            
            switch(seq)
            {
                case "FRST":
                    return BanCoKonstanten.SEPA_SEQ_FRST;
                case "RCUR":
                    return BanCoKonstanten.SEPA_SEQ_RCUR;
                case "OOFF":
                    return BanCoKonstanten.SEPA_SEQ_OOFF;
                case "FNAL":
                    return BanCoKonstanten.SEPA_SEQ_FNAL;
            }
            return BanCoKonstanten.SEPA_SEQ_FRST;
        }
        /// <summary>
        /// Builds the summary text. For example, (3, 0, false) with mAnzNull = 2 reports 3 credits
        /// and 0 direct debits, refers to the batch management view, and adds a paragraph warning
        /// about 2 entries with amount 0.
        /// </summary>
        private static void SetImportInfo(int iAnzGut, int iAnzLas, bool bEinzel = true)
        {
            Global.gsInfo = "Es wurden " + iAnzGut.ToString() + " Gutschrift(en) und " + iAnzLas.ToString() + " Lastschrift(en) eingelesen und angelegt.";
            if(bEinzel) 
                Global.gsInfo += " Sie finden diese in der Auftrags-Verwaltung.";
            else
                Global.gsInfo += " Sie finden diese in der Sammelauftrags-Verwaltung.";
            if (mAnzNull > 0)
            {
                Global.gsInfo = Global.gsInfo + Environment.NewLine + Environment.NewLine;
                if (mAnzNull < 2)
                    Global.gsInfo += "Bitte beachten Sie das 1 Auftrag mit Betrag = 0 gefunden wurde.";
                else
                    Global.gsInfo = Global.gsInfo + "Bitte beachten Sie das " + mAnzNull.ToString() + " Einträge mit Betrag = 0 gefunden wurde.";
            }

        }
        
        

        /// <summary>
        /// Imports the payees marked for adding. Each new payee may get a payment template built
        /// from its amount, currency and purpose text.
        /// </summary>
        static public bool WriteEmpfaengerToDB()
        {
            try
            {
                Global.gfrmImport.v.CheckRows();
                RecordSet rs = new RecordSet("Select * from Empfänger where id = 0", Global.gDB);
                RecordSet rsZahlungen = new RecordSet("Select * from Zahlungen where id = 0", Global.gDB);
                int iAnzEmpfaenger = 0;
                int iAnzZahlungen = 0;
                string sBLZ = "";
                string sIBAN = "";
                // "-1" only has to differ from the first payee's IBAN, so the first marked payee
                // always creates a row.
                string sIBANOld = "-1";
                int iCount = Global.gEmpf.Count();
                Global.NewProgress("Importiere Empfänger", "", true);
                // Here GetMax is called with false and the ID is incremented before each new row.
                int iEmpfID = Global.GetMax("ID", "Empfänger", false);
                int iZahlungenID = Global.GetMax("ID", "Zahlungen", true);
                foreach (Empfaenger e in Global.gEmpf)
                {
                    if (e.bAdd == true)
                    {
                        // Consecutive marked payees with the same non-empty IBAN share one payee
                        // row. An empty IBAN always creates a new row.
                        if (sIBANOld != e.IBAN || e.IBAN == "")
                        {
                            iEmpfID++;
                            rs.AddNew();
                            rs.SetLong("ID", iEmpfID);
                            if (!String.IsNullOrEmpty(e.BIC))
                            {
                                // Characters 5 and 6 of a BIC are its country code. A BIC shorter
                                // than 6 characters makes Substring throw, and the whole import
                                // stops in the catch.
                                if (e.BIC.Substring(4, 2) == "DE")
                                {
                                    if (SepaCheck.IsIBAN(e.IBAN))
                                    {
                                        rs.SetValue("Kontonummer", e.IBAN);
                                        rs.SetValue("Bankleitzahl", e.BIC);
                                    }
                                    else
                                    {
                                        sBLZ = "";
                                        // For a German BIC with a classic account number, the
                                        // converted value returned by GetIBANandBICFromKonto
                                        // becomes Kontonummer and the converted BIC becomes
                                        // Bankleitzahl.
                                        rs.SetValue("Kontonummer", SepaCheck.GetIBANandBICFromKonto(e.BIC, e.IBAN, ref sIBAN, ref sBLZ));
                                        rs.SetValue("Bankleitzahl", sBLZ);
                                    }
                                }
                                else
                                {
                                    rs.SetValue("Kontonummer", e.IBAN);
                                    rs.SetValue("Bankleitzahl", e.BIC);
                                }
                            }
                            else
                            {
                                rs.SetValue("Kontonummer", e.IBAN);
                                rs.SetValue("Bankleitzahl", e.BIC);
                            }
                            rs.SetLong("Typ", e.Typ);
                            // The two name lines are stored tab-separated in one column.
                            rs.SetValue("Name", e.Name1 + "\t" + e.Name2);
                            rs.SetValue("Bankname", e.Bankname);
                            rs.SetValue("Bankort", e.Bankort);
                            rs.SetValue("Strasse", e.Strasse);
                            rs.SetValue("Ort", e.Ort);
                            rs.SetValue("Telefon", e.Telefon);
                            rs.SetValue("Mandatsref", e.Mandatsref + "\t" + MibelixProcs.ConvDateString2HBCI(e.DtOfSgntr) + "\t" + e.Sequenz);
                            sIBANOld = e.IBAN;
                            iAnzEmpfaenger++;
                        }
                        // A template is created only if amount, currency or the first purpose line
                        // is non-empty. It belongs to the most recently created payee row, which
                        // is the shared row when the IBAN repeats.
                        if (e.Betrag != "" || e.Währung != "" || e.VWZ.GetFirst() != "")
                        {
                            rsZahlungen.AddNew();
                            rsZahlungen.SetLong("ID", iZahlungenID++);
                            rsZahlungen.SetLong("EmpfID", iEmpfID);
                            rsZahlungen.SetLong("KontoID", 0);
                            rsZahlungen.SetLong("Typ", 0);
                            rsZahlungen.SetValue("Betrag", MibelixProcs.FormatBetrag(e.Betrag));
                            if (e.Währung == "")
                                rsZahlungen.SetValue("Währung", "EUR");
                            else
                                rsZahlungen.SetValue("Währung", e.Währung);
                            rsZahlungen.SetValue("VWZ", e.VWZ.GetAll('\t'));
                            iAnzZahlungen++;
                        }
                        // The percentage counts created payee rows against all payees in
                        // Global.gEmpf, including those not marked, so it may stay below 100.
                        Global.gfrmImport.SetProgress((iAnzEmpfaenger * 100) / iCount, iAnzEmpfaenger.ToString() + " Empfänger übernommen");
                    }
                }
                // Both recordsets are saved once after the loop, without a transaction.
                rs.Update();
                rsZahlungen.Update();
                Global.CloseProgress();
                Global.gsInfo = "Es wurden " + iAnzEmpfaenger.ToString() + " Empfänger und " + iAnzZahlungen.ToString() + " Zahlungsvorlagen übernommen.";
            }
            catch (Exception e)
            {
                MessageBox.Show("Beim Import ist folgende Fehler aufgetreten" + Environment.NewLine + e.Message, "Import Empfänger");
                return false;
            }
            Global.gResult = 1;
            return true;
        }
        /// <summary>
        /// Attaches imported mandate data to existing payees whose Kontonummer equals the mandate's
        /// IBAN. Mandates without an IBAN or without a matching payee are skipped but still advance
        /// the progress.
        /// </summary>
        static public bool WriteMandatenToDB()
        {
            try
            {
                Global.gfrmImport.v.CheckRows();
                Global.NewProgress("Importiere Mandaten", "", true);
                RecordSet rs = new RecordSet("Select * from Empfänger", Global.gDB);
                string Mandatsdaten = "";
                int iEmpfID = Global.GetMax("ID", "Empfänger", true);
                int iAnzMandate = 0;
                int iCount = 0;
                int iAnz = Global.gMandat.Count();
                foreach (Mandat m in Global.gMandat)
                {
                    // Each mandate's search starts after rs.MoveFirst(), and Find positions the
                    // recordset on the payee row to update.
                    rs.MoveFirst();
                    if (m.IBAN != "")
                    {
                        rs.Find("Kontonummer", m.IBAN);
                        if (!rs.EOF)
                        {
                            Mandatsdaten = m.Mandatsref + "\t" + MibelixProcs.ConvDateString2HBCI(m.DtOfSgntr) + "\t" + m.Sequenz;
                            // The triple is written as reference, HBCI-formatted signature date
                            // and sequence separated by tabs, replacing whatever mandate data the
                            // row held.
                            rs.SetValue("Mandatsref", Mandatsdaten);
                            iAnzMandate++;
                        }
                    }
                    Global.gfrmImport.SetProgress((++iCount) * 100 / iAnz, iAnzMandate.ToString() + " Mandaten übernommen");
                    // The summary is rewritten on each pass, so after the loop it holds the final
                    // count.
                    Global.gsInfo = "Es wurden " + iAnzMandate.ToString() + " Mandaten übernommen.";
                }
                rs.Update();
                rs.Close();
                Global.CloseProgress();
            }
            catch (Exception e)
            {
                MessageBox.Show("Beim Import ist folgende Fehler aufgetreten" + Environment.NewLine + e.Message, "Import Mandat");
                return false;
            }
            Global.gResult = 1;
            return true;
        }
        /// <summary>
        /// Stores all imported TANs in the current bank's record as one string.
        /// </summary>
        static public bool WriteTANsToDB()
        {
            try
            {
                int iAnz = 0;
                string sTANs = "";
                foreach (Import.clsTAN t in Import.mTANs)
                {
                    // Entries whose index or TAN is null are skipped and not counted.
                    if (t.Index == null || t.TAN == null) { continue; }
                    // Each entry becomes index, colon, TAN and a NUL terminator. For example, two
                    // entries give "1:a\02:b\0" with placeholder values.
                    sTANs = sTANs + t.Index + ":" + t.TAN + "\0";
                    iAnz++;
                }
                // The bank row is written only when at least one TAN was collected, and the new
                // string replaces the previous Tan value.
                if (sTANs != "")
                {
                    RecordSet rsBank = new RecordSet("Select * from BankDaten where ID = " + Global.gBankID, Global.gDB);
                    rsBank.MoveFirst();
                    rsBank.SetValue("Tan", sTANs);
                    rsBank.Update();
                }
                Global.gsInfo = "Es wurden " + iAnz.ToString() + " TANs übernommen.";
            }
            catch (Exception e)
            {
                MessageBox.Show("Beim Import ist folgende Fehler aufgetreten" + Environment.NewLine + e.Message, "Import Mandat");
                return false;
            }
            Global.gResult = 1;
            return true;
        }
        /// <summary>
        /// Collects the imported categories into one MibelixKategorie, which writes them with
        /// progress reported through CallBack. The count it returns goes into the summary.
        /// </summary>
        static public bool WriteKategorienToDB()
        {
            try
            {
                int iAnzKategorien = 0;
                Global.gfrmImport.v.CheckRows();
                MibelixKategorie k = new MibelixKategorie();
                foreach (MibelixKategorieDaten kat in Global.gKategorie)
                {
                    k.Add(kat);
                }
                iAnzKategorien = k.WriteToDB(Global.gDB, CallBack);
                Global.gsInfo = "Es wurden " + iAnzKategorien.ToString() + " Kategorien/Unterkategorien übernommen.";
            }
            catch (Exception e)
            {
                MessageBox.Show("Beim Import ist folgende Fehler aufgetreten" + Environment.NewLine + e.Message, "Import Kategorien");
                return false;
            }
            Global.gResult = 1;
            return true;
        }
        /// <summary>
        /// Imports open items into Bestand for the account chosen on the form.
        /// </summary>
        static public bool WriteOPOSToDB()
        {
            try
            {
                Global.gfrmImport.v.CheckRows();
                RecordSet rs = new RecordSet("Select * from Bestand where id = 0", Global.gDB);
                int iKontoID = Global.gfrmImport.k.GetKontoID("", "");
                int iAnz = 0;
                int iCount = Global.gOPOS.Count();
                Global.NewProgress("Importiere offene Posten", "", true);
                int iID = Global.GetMax("ID", "Bestand", true);
                foreach (OPOS o in Global.gOPOS)
                {
                    rs.AddNew();
                    rs.SetLong("ID", iID++);
                    // Only a minus sign after the first character selects type 40. "5,00-" gets
                    // 40, while "-5,00" and "5,00" get 32.
                    if (o.Betrag.IndexOf('-') > 0)
                        rs.SetLong("Typ", 40);
                    else
                        rs.SetLong("Typ", 32);
                    rs.SetLong("KontoID", iKontoID);
                    rs.SetValue("Name", o.Name);
                    rs.SetValue("Betrag", MibelixProcs.FormatBetrag(o.Betrag));
                    rs.SetValue("Währung", o.Währung);
                    rs.SetValue("VWZ", o.VWZ.GetAll('\0'));
                    // The due date is converted to HBCI form and stored as the execution date.
                    rs.SetValue("AusfDatum", MibelixProcs.ConvDateString2HBCI(o.Faellig));
                    Global.gfrmImport.SetProgress((++iAnz * 100) / iCount, iAnz.ToString() + " Empfänger übernommen");
                }
                rs.Update();
                Global.CloseProgress();
                Global.gsInfo = "Es wurden " + iAnz.ToString() + " offene Posten übernommen.";
            }
            catch (Exception e)
            {
                MessageBox.Show("Beim Import ist folgende Fehler aufgetreten" + Environment.NewLine + e.Message, "Import offene Posten");
                return false;
            }
            Global.gResult = 1;
            return true;
        }

    }
}
