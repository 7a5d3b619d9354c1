/*
 * Applies user rules to a booking. MibelixRegeln loads rule rows from a RecordSet into
 * MibelixRegel objects and can renumber Nr. SetRegeln caches the booking's recipient, purpose and
 * booking text in upper case, along with its amount, counter account and bank code. Then, for each
 * rule valid for the account, it runs CheckRegel on these cached fields and, on success,
 * AllocateRegel, which assigns a category, a counter-booking, a recipient, a marker or split rows.
 * mDB and the cached fields are shared state set by SetRegeln, so CheckRegel and AllocateRegel
 * only work after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using System.Windows.Forms;

namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// One rule row. Regel holds the conditions, Typ picks the action, and KatID is its argument: a
    /// category, an account ID, a purpose line index or a marker value, depending on the type.
    /// </summary>
    public class MibelixRegel
    {
        public long Nr { get; set; }
        public long RegelID { get; set; }
        public long KontoID { get; set; }
        public int KatID { get; set; }
        public long Typ { get; set; }
        public string Regel { get; set; }
        public string Daten { get; set; }
    }

    public class MibelixRegeln
    {
        List<MibelixRegel> m_regeln = new List<MibelixRegel>();
        private Connection mDB;
        private string mEmpf = "";
        private string mVWZ = "";
        private string mBText = "";
        private string mBet = "";
        private string mKto = "";
        private string mBLZ = "";

        public MibelixRegeln(RecordSet rs, bool bSort=false)
        {
            Fill(rs, bSort);
        }

        /// <summary>
        /// With bSort the rules get Nr 1, 2, 3 and so on in RecordSet order, and only the numbers
        /// that differ are written back; e.g. stored Nr 1, 4, 5 become 1, 2, 3. Always returns
        /// true.
        /// </summary>
        private bool Fill(RecordSet rs, bool bSort)
        {
            int n = 0;

            m_regeln.Clear();
            rs.MoveFirst();
            while (!rs.EOF)
            {
                MibelixRegel regel = new MibelixRegel();
                regel.RegelID = rs.GetLong("ID");
                regel.Nr = rs.GetLong("Nr");
                regel.KontoID = rs.GetLong("KontoID");
                regel.KatID = rs.GetLong("KatID");
                regel.Typ = rs.GetLong("Typ");
                regel.Regel = rs.GetValue("Regel");
                regel.Daten = rs.GetValue("Daten");

                if (bSort)
                {
                    n += 1;
                    if (regel.Nr != n) { regel.Nr = n; rs.SetLong("Nr", n); }
                }

                m_regeln.Add(regel);                
                rs.MoveNext();
            }
            if (bSort) rs.Update();
            return true;
        }

        public bool SetRegeln(long KontoID, MibelixUmsatz ums, Connection DB)
        {
            long k = 0;

            mDB = DB;
            bool b = false;

            // Upper case lets the '=' and 'N' text tests match rule data written in capitals; the
            // amount and account fields are kept as they are.
            mEmpf = ums.Recipient.GetFirst().ToUpper();
            mVWZ = ums.PurposeText.AsString.ToUpper();
            mBet = ums.Betrag.Betrag;
            mBText = ums.Buchungstext != null ? ums.Buchungstext.ToUpper() : "";
            mKto = ums.GegenKonto.Nummer != null ? ums.GegenKonto.Nummer : "";
            mBLZ = ums.GegenKonto.BLZ != null ? ums.GegenKonto.BLZ : "";
            Logger.WriteLog("UmsSuchen: " + mEmpf + " " + mVWZ);

            // Every matching rule is applied, not just the first; several action types check the
            // booking first so they do not apply twice.
            foreach (MibelixRegel regel in m_regeln)
            {
                // A rule with KontoID 0 or less applies to every account, any other only to its
                // own account.
                k = regel.KontoID > 0 ? regel.KontoID : KontoID;
                if (k == KontoID)        // Aktuelle Konto
                {
                    if (CheckRegel(regel))
                        if (AllocateRegel(KontoID, regel, ums))
                            b = true;
                }
            }
            // Status 1 marks that at least one rule changed the booking.
            if (b) ums.Status = 1;
            return b;
        }

        /// <summary>
        /// Regel is a '~'-separated list of conditions, and all of them must hold. Each condition
        /// is a type letter, an operator letter and, after the first '*', the data; e.g. "V=*MIETE"
        /// passes when the purpose contains MIETE. Operators: '=' means contains, 'N' means does
        /// not contain, '&lt;' and '&gt;' compare the booking amount with the data as numbers, and
        /// 'G' needs equal absolute values. Any other operator passes.
        /// </summary>
        private bool CheckRegel(MibelixRegel regel)
        {
            int idx = 0;
            char rTyp;
            string rOp = "";
            string rAkt = "";
            string rData = "";
            bool regOk = true;
            double d1 = 0;
            double d2 = 0;

            try
            {

                string[] arrReg = regel.Regel.Split('~');
                if (arrReg.Count() == 0)        // Immer zuweisen
                {
                    regel.Typ = 2;          // Typ Text ändern - da jetzt immer auf Empf gelegt wird...
                    return regOk;
                }

                foreach (string sReg in arrReg)
                {
                    idx = sReg.IndexOf("*");

                    rTyp = sReg[0];       // Regeltyp: E=Empf, V=VWZ, T=Buchungstext, B=Betrag
                    // A condition without '*', or with nothing after it, is skipped and does not
                    // fail the rule.
                    if ((sReg.Length < idx + 2) || (idx < 0))
                        continue;

                    rOp = sReg.Substring(1, 1);       // Op: == !=
                    rData = sReg.Substring(idx + 1);
                    // A joins all text and the amount, K is the counter account and C the bank
                    // code. An unknown letter leaves rAkt at the previous condition's text, or
                    // empty for the first.
                    switch (rTyp)
                    {
                        case ('A'): { rAkt = mEmpf + mVWZ + mBText + mBet; break; };
                        case ('E'): { rAkt = mEmpf; break; };
                        case ('V'): { rAkt = mVWZ; break; };
                        case ('T'): { rAkt = mBText; break; };
                        case ('B'): { rAkt = mBet; break; };
                        case ('K'): { rAkt = mKto; break; };
                        case ('C'): { rAkt = mBLZ; break; };
                    }
                    if (rOp == "=")                 // Teilstring muss gefunden werden
                    {
                        if (rAkt.IndexOf(rData) < 0)
                        {
                            regOk = false;
                            break;
                        }
                    }
                    else if (rOp == "N")            // Teilstring darf nicht gefunden werden
                    {
                        if (rAkt.IndexOf(rData) > -1)
                        { 
                            regOk = false;
                            break;
                        }
                    }
                    else   // Betrag
                    {
                        // Numeric operators always test the booking amount, whatever the type
                        // letter; e.g. with data that parses to 0, "B<*0" passes only for amounts
                        // below zero.
                        d1 = MibelixProcs.BetragWert(mBet);
                        d2 = MibelixProcs.BetragWert(rData);
                        if (rOp == "<")
                        {
                            if (d1 >= d2)
                            {
                                regOk = false;
                                break;
                            }
                        }
                        else if (rOp == ">")
                        {
                            if (d1 <= d2)
                            {
                                regOk = false;
                                break;
                            }
                        }
                        else if (rOp == "G")
                        {
                            if (Math.Abs(d1) != Math.Abs(d2))
                            {
                                regOk = false;
                                break;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception, such as reading the first character of an empty condition, makes
                // the rule count as not matching.
                Logger.WriteLog("Parser: Regeln.CheckRegel " + ex.ToString());
                return false;
            }

            return regOk;
        }

        /// <summary>
        /// Returns true only when the action changed the booking. Type 2 writes no Regeln trace,
        /// and unknown types do nothing.
        /// </summary>
        private bool AllocateRegel(long KontoID, MibelixRegel regel, MibelixUmsatz ums)
        {
            bool b = false;
            try
            {
                switch (regel.Typ)
                {
                    case (0):       // Kategorie zuweisen
                        {
                            if (ums.Kategorie <= 0)      // Nicht mehr doppelt belegen
                            {
                                ums.Kategorie = regel.KatID;
                                MibelixKategorien kat = new MibelixKategorien(mDB);
                                Logger.WriteLog("  Kat zuweisen: " + ums.Kategorie.ToString() + " / " + kat.ItemById(ums.Kategorie).Name);
                                // The trace holds the rule ID and the action; e.g. rule 7 with
                                // category 12 gives "Reg:7Kat:12+".
                                ums.Regeln = "Reg:" + regel.RegelID.ToString() + "Kat:" + regel.KatID.ToString() + "+";
                                b = true;
                            }
                            break;
                        }
                    case (1):       // Umbuchung automatisch legen
                        {
                            if (ums.ConversionId == 0)         // Nicht mehr doppelt belegen
                            {
                                // The trace is assigned before Umbuchung runs, so it is set even
                                // when no new counter-booking is created.
                                ums.Regeln = "Reg:" + regel.RegelID.ToString() + "Umb:" + regel.KatID.ToString() + "+";
                                b = Umbuchung(regel.KatID, ums); // Hier KatID = Kontonummer
                            }
                            break;
                        }
                    case (2):       // Bei leerem Empfänger Text aus VWZ in Empf übernehmen
                        {
                            // Example with KatID 1 and purpose lines a, b, c, d: the recipient
                            // becomes b, and the lines become a, c, d and an empty one.
                            if (ums.Recipient.GetFirst() == "")
                            {
                                ums.Recipient.SetText(0, ums.PurposeText.GetText(regel.KatID));
                                for (int i = regel.KatID + 1; i < ums.PurposeText.Count; i++)
                                    ums.PurposeText.SetText(i - 1, ums.PurposeText.GetText(i));
                                // Clears the last line, which has moved up by one.
                                ums.PurposeText.SetText(ums.PurposeText.Count - 1, "");
                                b = true;
                            }
                            break;
                        }
                    case (3):       // Markierung setzen
                        {
                            // Only a marker of exactly 1 blocks a new one; any other value is
                            // replaced by KatID.
                            if (ums.Flags != 1)        // Nicht mehr doppelt belegen
                            {
                                ums.Flags = regel.KatID;
                                Logger.WriteLog("  Farbe zuweisen: " + ums.Flags.ToString());
                                ums.Regeln = "Reg:" + regel.RegelID.ToString() + "Mrk:" + regel.KatID.ToString() + "+";
                                b = true;
                            }
                            break;
                        }
                    case (4):       // Splitbuchung
                        {
                            // Here Daten, not KatID, names the source of the split rows.
                            b = Splittbuchung(KontoID, regel.Daten, ums);
                            if (b) 
                            {
                                ums.Regeln = "Reg:" + regel.RegelID.ToString() + "Spl:" + regel.KatID.ToString() + "+";
                            }
                            break;
                        }
                    default: break; 
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: Regeln.AllocateRegel " + regel.Typ.ToString() + Environment.NewLine + ex.ToString());
                return false;
            }
            return b;
        }

        /// <summary>
        /// Creates a counter-booking on account KontoID, which is the rule's KatID, for the same
        /// date with the negated amount. It does nothing if that account already has a row on that
        /// date whose amount is exactly the negation. Returns true only when a row was created, and
        /// only then sets ConversionId to the highest ID in Umsätze after the insert.
        /// </summary>
        private bool Umbuchung(int KontoID, MibelixUmsatz ums)
        {
            bool b = false;
            bool bNew = false;
            long iID = 0;
            string s = "";

            try
            {

                // Existiert Gegenbuchung am Buchungstag?
                RecordSet rs = new RecordSet("SELECT * FROM Umsätze WHERE KontoId = " + KontoID.ToString() 
                    + " AND Buchungsdatum = '" + SqlText(ums.Buchungsdatum) + "' ORDER BY BuchungsID", mDB);
                rs.MoveFirst();
                while (!rs.EOF)
                {
                    if (MibelixProcs.BetragWert(rs.GetValue("Betrag")) == -MibelixProcs.BetragWert(ums.Betrag.Betrag))
                    {
                        b = true;
                        break;
                    }
                    rs.MoveNext();
                }
                // Nein: Dann neu anlegen
                if (!b)
                {
                    // The new BuchungsID is the booking date plus a four-digit counter, one above
                    // the last ID in that order. Example: last ID ending 0007 gives date + 0008.
                    // With no row on that day the counter starts at 0001.
                    rs.MoveLast();
                    s = rs.GetValue("BuchungsID");
                    iID = s.Length > 0 ? Convert.ToInt32(s.Substring(s.Length - 4)) + 1 : 1;
                    rs.AddNew();        // Umsatz
                    rs.SetValue("BuchungsID", ums.Buchungsdatum + iID.ToString().PadLeft(4, '0'));
                    rs.SetValue("BuchungsDatum", ums.Buchungsdatum);
                    rs.SetValue("AuswDatum", ums.Buchungsdatum);
                    rs.SetValue("WertstellungsDatum", ums.Buchungsdatum);
                    rs.SetValue("Name", "");
                    rs.SetValue("Währung", "");
                    rs.SetValue("KontoNummer", "");
                    rs.SetValue("BLZ_Konto", "");
                    rs.SetValue("Buchungstext", "");
                    rs.SetLong("KontoID", KontoID);
                    // The counter-booking carries the negated amount, as the check above expects.
                    rs.SetValue("Betrag", MibelixProcs.Betrag2String(-MibelixProcs.BetragWert(ums.Betrag.Betrag)));
                    rs.SetValue("VWZ", "Automat. Gegenbuchung\t" + ums.PurposeText.GetText(1) + "\t" + ums.PurposeText.GetText(2) + "\t" + ums.PurposeText.GetText(3));
                    rs.Update();
                    ums.ConversionId = rs.GetMax("ID", "Umsätze", mDB);
                    rs.Close();
                    bNew = true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: Regeln.Umbuchung " + ex.ToString());
                return false;
            }

            return bNew;
        }

        /// <summary>
        /// Daten is tab-separated: the source account ID, then the source BuchungsID. If this
        /// booking already has UmsZusatz rows of Typ 1, nothing is done and false is returned.
        /// Otherwise every Typ 1 row of the source booking is copied column by column, then given
        /// this booking's BuchungsID, dates and account, and EditStatus becomes 2. A source with no
        /// rows still returns true.
        /// </summary>
        private bool Splittbuchung(long KontoID, string sDaten, MibelixUmsatz ums)
        {
            RecordSet rsOrg = new RecordSet();     // Orginal
            RecordSet rsNeu = new RecordSet();     //
            string[] arrDaten = sDaten.Split('\t');
            string sOrgKonto = "";
            string sOrgID = "";

            Logger.WriteLog("  Umsatz splitten anhand Regel");

            try
            {
                if (arrDaten.Count() > 0)
                {
                    sOrgKonto = arrDaten[0];
                    // If Daten has no tab there is no second field; the index error is caught
                    // below and returns false.
                    sOrgID = arrDaten[1];
                    long lOrgKonto;
                    // A non-numeric account leaves lOrgKonto at 0, so the source query only finds
                    // rows for account 0.
                    long.TryParse(sOrgKonto, out lOrgKonto);
                    rsOrg.Open("SELECT * FROM UmsZusatz WHERE KontoId = " + KontoID.ToString() 
                        + " AND BuchungsID = '" + SqlText(ums.BuchungsID) + "' AND Typ = " + 1.ToString(), mDB);
                    if (rsOrg.RecordCount > 0) 
                    { 
                        Logger.WriteLog("   Umsatz bereits gesplittet - keine autom. Splitbuchung");
                        return false; 
                    }
                    rsOrg.Close();

                    rsNeu.Open("SELECT * FROM UmsZusatz WHERE KontoId = " + lOrgKonto.ToString() 
                        + " AND BuchungsID = '" + sOrgID.Replace("'", "''") + "' AND Typ = " + 1.ToString(), mDB);
                    // rsOrg is reopened on the whole table so it can receive the copies.
                    rsOrg.Open("SELECT * FROM UmsZusatz", mDB);
                    rsNeu.MoveFirst();

                    while (!rsNeu.EOF)
                    {
                        rsOrg.AddNew();
                        for (int i = 0; i < rsNeu.ColumnCount; i++)
                        {
                            rsOrg.SetField(i, rsNeu.GetField(i));
                        }
                        rsOrg.SetValue("BuchungsID", ums.BuchungsID);
                        rsOrg.SetValue("BuchungsDatum", ums.Buchungsdatum);
                        rsOrg.SetValue("AuswDatum", ums.AuswDatum);
                        rsOrg.SetValue("WertstellungsDatum", ums.Wertstellungsdatum);
                        rsOrg.SetLong("KontoID", (int)KontoID);
                        rsOrg.Update();

                        Logger.WriteLog("   ID = " + rsOrg.GetMax("ID", "UmsZusatz", mDB).ToString()
                            + " Betrag = " + rsOrg.GetValue("Betrag"));
                        rsNeu.MoveNext();
                    }
                    ums.EditStatus = 2;      // echter Zuasatz...
                    rsOrg.Close();
                    rsNeu.Close();
                }

            }
            catch (Exception ex)
            {
                Logger.WriteLog("Parser: Regeln.Splittbuchung " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal; a null value becomes an empty
        /// string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

            
    }
}
