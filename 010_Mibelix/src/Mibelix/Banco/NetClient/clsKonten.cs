/*
 * Builds a list of KontoDaten from the Konten and BankData tables, either over a SQLite connection
 * or over the Banco Connection/RecordSet layer. Both loaders apply the same selection: PayPal
 * accounts become API-style entries unless only EBICS is requested, and other accounts are kept
 * when their bank row exists and either every account is wanted or the bank's security mode is
 * 0x1e. A loading error is shown in a message box and ends the load, and the constructor then
 * returns with the accounts added so far. Items can be fetched by list position or by account ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.NetClient
{
    public class clsKonten : IEnumerable<KontoDaten>, ICollection<KontoDaten>
    {
        List<KontoDaten> mKonten;
        /// <summary>
        /// Only the parameterless constructor creates this list. The loading constructors leave it
        /// null, so AddAufträge needs an instance made by the parameterless constructor.
        /// </summary>
        List<int> mAufträge;

        public clsKonten()
        {
            mKonten = new List<KontoDaten>();
            mAufträge = new List<int>();
        }

        /// <summary>
        /// Passes false for both flags, so PayPal accounts are included and bank accounts are kept
        /// only when their bank's security mode is 0x1e.
        /// </summary>
        public clsKonten(Banco.Db.Connection db)
        {
            mKonten = new List<KontoDaten>();
            LeseKonten(db, false, false);
        }

        public clsKonten(SQLiteConnection db, bool bNurEBICS, bool bAlleKonten)
        {
            mKonten = new List<KontoDaten>();
            LeseKonten(db, bNurEBICS, bAlleKonten);
        }

        public clsKonten(Banco.Db.Connection db, bool bNurEBICS, bool bAlleKonten)
        {
            mKonten = new List<KontoDaten>();
            LeseKonten(db, bNurEBICS, bAlleKonten);
        }

        /// <summary>
        /// Appends every ID in the order given and keeps duplicates.
        /// </summary>
        public void AddAufträge(List<int> toAdd)
        {
            foreach (int a in toAdd)
            {
                mAufträge.Add(a);
            }
        }

        private List<int> Aufträge
        {
            get { return mAufträge; }
        }

        /// <summary>
        /// Reads all accounts with Nr &gt;= 0, ordered by Nr, and the whole bank table into
        /// DataTables, then checks each account against the flags. pos names the current step so
        /// the error message shows where loading stopped.
        /// </summary>
        private void LeseKonten(SQLiteConnection db, bool bNurEBICS, bool bAlleKonten)
        {
            string pos = "Start";
            try
            {
            string sql = "SELECT * FROM Konten WHERE Nr >= 0 ORDER BY Nr";
            SQLiteCommand cmd = new SQLiteCommand(sql, db);
            SQLiteDataAdapter dpa = new SQLiteDataAdapter(cmd);
            DataTable dtKonten = new DataTable();
            dpa.Fill(dtKonten);
                pos = "LeseBanken";
                sql = "SELECT * FROM BankDaten";
                SQLiteCommand scmd = new SQLiteCommand(sql, db);
                SQLiteDataAdapter dpa2 = new SQLiteDataAdapter(scmd);
                DataTable dtBanken = new DataTable();
                dpa2.Fill(dtBanken);
                pos = "Schleife";
                foreach (DataRow row in dtKonten.Rows)
            {
                pos = "LeseKonto";
                // These are unboxing casts, so the column values must come back as the matching
                // integer type. Any other boxed type throws, and the catch below then ends the
                // load.
                mibelixKontoTyp kontotyp = (mibelixKontoTyp)row["Kontotyp"];
                string kontonummer = row["Kontonummer"].ToString();
                string kontoname = row["Kontoname"].ToString();
                int kontoid = (int)row["ID"];
                pos = "ID = " + kontoid.ToString() + " Typ = " + kontotyp.ToString() + kontonummer;
                // When bNurEBICS is true, a PayPal row falls through to the bank branch. It is
                // then added like a bank account if it has a matching bank, and KontoTyp is not
                // assigned on that path.
                if (!bNurEBICS && kontotyp == mibelixKontoTyp.mibelixKontoPayPal)
                {
                    pos += " PayPal";
                    KontoDaten daten = new KontoDaten(kontonummer, kontoname, kontoid);
                    daten.KontoTyp = mibelixKontoTyp.mibelixKontoPayPal;
                        daten.Inhaber = row["Name"].ToString();
                        // The API password and UnterKonto both come from the Unterkonto column,
                        // and the API key comes from Medien.
                        daten.ApiPassword = row["Unterkonto"].ToString();
                        daten.ApiKey = row["Medien"].ToString();
                        daten.BLZ_Konto = row["BLZ_Konto"].ToString();
                        daten.UnterKonto = row["Unterkonto"].ToString();
                        mKonten.Add(daten);
                }
                else
                {
                    int bankid = 0;
                    // A DBNull BankID turns into an empty string, so an account without a bank is
                    // skipped.
                    if (row["BankID"].ToString().Length > 0)
                    {
                        bankid = (int)row["BankID"];
                        // Each matching bank row adds the account, so duplicate IDs in BankData
                        // would add the same account more than once.
                        foreach (DataRow brow in dtBanken.Rows)
                        {
                            if (bankid == (int)(brow["ID"]))
                            {
                                Type sicherheit_type = brow["Sicherheitsmodus"].GetType();
                                // Parsing the text form accepts whatever numeric type the column
                                // holds. An empty or non-numeric value throws and ends the load.
                                Int32 sicherheitsmodus = int.Parse(brow["Sicherheitsmodus"].ToString());
                                // Example: with bAlleKonten false, a bank in mode 0x1e keeps the
                                // account and a bank in any other mode drops it. With bAlleKonten
                                // true, every account that has a matching bank is kept.
                                if ( bAlleKonten || sicherheitsmodus == 0x1e)
                                {
                                    pos += " EBICS";
                                    KontoDaten daten = new KontoDaten(kontonummer, kontoname, kontoid);
                                    daten.BankID = bankid;
                                    daten.Inhaber = row["Name"].ToString();
                                    daten.BLZ_Konto = row["BLZ_Konto"].ToString();
                                    daten.IBAN = row["IBAN"].ToString();
                                    daten.BIC = row["BIC"].ToString();
                                    daten.UnterKonto = row["Unterkonto"].ToString();
                                    daten.Flags = (int)row["Flags"];
                                    daten.Saldo = row["Saldo"].ToString();
                                    // A SaldoDatum that cannot be parsed is ignored, and SaldoStand
                                    // keeps its default value.
                                    try
                                    {
                                        string c = row["SaldoDatum"].ToString();
                                        // Only an 8-character value (yyyyMMdd) is parsed.
                                        if (c.Length == 8)
                                        {
                                            daten.SaldoStand = MibelixProcs.ConvHBCI2Date(c);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    daten.KontoWährung = row["Kontowährung"].ToString();
                                    daten.Medien = row["Medien"].ToString();
                                    mKonten.Add(daten);
                                }
                            }
                        }
                    }
                }
            }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Pos = " + pos + "\r\n" + ex.ToString(), "LeseKonten");
            }
        }

        /// <summary>
        /// Same selection as the SQLite loader, done with RecordSet cursors. Here an account is
        /// skipped when GetLong returns 0 for BankID, not when the text is empty.
        /// </summary>
        private void LeseKonten(Mibelix.Banco.Db.Connection db, bool bNurEBICS, bool bAlleKonten)
        {
            string pos = "Start";
            try
            {
                RecordSet rsKonten = new RecordSet("SELECT * FROM Konten WHERE Nr >= 0 ORDER BY Nr", db);
                pos = "LeseBanken";
                RecordSet rsBanken = new RecordSet("SELECT * FROM BankDaten", db);
                pos = "Schleife";
                rsKonten.MoveFirst();
                while (!rsKonten.EOF)
                {
                    pos = "LeseKonto";
                    mibelixKontoTyp kontotyp = (mibelixKontoTyp)rsKonten.GetLong("Kontotyp");
                    string kontonummer = rsKonten.GetValue("Kontonummer");
                    string kontoname = rsKonten.GetValue("Kontoname");
                    int kontoid = rsKonten.GetLong("ID");
                    pos = "ID = " + kontoid.ToString() + " Typ = " + kontotyp.ToString() + kontonummer;
                    if (!bNurEBICS && kontotyp == mibelixKontoTyp.mibelixKontoPayPal)
                    {
                        pos += " PayPal";
                        KontoDaten daten = new KontoDaten(kontonummer, kontoname, kontoid);
                        daten.KontoTyp = mibelixKontoTyp.mibelixKontoPayPal;
                        daten.Inhaber = rsKonten.GetValue("Name");
                        daten.ApiPassword = rsKonten.GetValue("Unterkonto");
                        daten.ApiKey = rsKonten.GetValue("Medien");
                        daten.BLZ_Konto = rsKonten.GetValue("BLZ_Konto");
                        daten.UnterKonto = rsKonten.GetValue("Unterkonto");
                        mKonten.Add(daten);
                    }
                    else
                    {
                        int bankid = 0;
                        // Read a second time here to keep the value as an int for the comparison
                        // inside the loop.
                        if (rsKonten.GetLong("BankID") != 0)
                        {
                            bankid = rsKonten.GetLong("BankID");
                            // The previous account's scan left this cursor at EOF, so it has to be
                            // rewound before each account's bank scan.
                            rsBanken.MoveFirst();
                            while (!rsBanken.EOF)
                            {
                                if (bankid == rsBanken.GetLong("ID"))
                                {
                                    Int32 sicherheitsmodus = rsBanken.GetLong("Sicherheitsmodus");
                                    if (bAlleKonten || sicherheitsmodus == 0x1e)
                                    {
                                        pos += " EBICS";
                                        KontoDaten daten = new KontoDaten(kontonummer, kontoname, kontoid);
                                        daten.BankID = bankid;
                                        daten.Inhaber = rsKonten.GetValue("Name");
                                        daten.BLZ_Konto = rsKonten.GetValue("BLZ_Konto");
                                        daten.IBAN = rsKonten.GetValue("IBAN");
                                        daten.BIC = rsKonten.GetValue("BIC");
                                        daten.UnterKonto = rsKonten.GetValue("Unterkonto");
                                        daten.Flags = rsKonten.GetLong("Flags");
                                        daten.Saldo = rsKonten.GetValue("Saldo");
                                        try
                                        {
                                            string c = rsKonten.GetValue("SaldoDatum");
                                            if (c.Length == 8)
                                            {
                                                // SaldoDatum is stored as yyyyMMdd.
                                                daten.SaldoStand = MibelixProcs.ConvHBCI2Date(rsKonten.GetValue("SaldoDatum"));
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        daten.KontoWährung = rsKonten.GetValue("Kontowährung");
                                        daten.Medien = rsKonten.GetValue("Medien");
                                        mKonten.Add(daten);
                                    }
                                }
                                // Runs for matching and non-matching rows alike; without it the
                                // inner loop would never reach EOF.
                                rsBanken.MoveNext();
                            }
                        }
                    }
                    // Advances to the next account after every path, including skipped ones.
                    rsKonten.MoveNext();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Pos = " + pos + "\r\n" + ex.ToString(), "LeseKonten");
            }
        }

        /// <summary>
        /// Indexes the list directly, so an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public KontoDaten Item(int Index)
        {
            return mKonten[Index];
        }

        /// <summary>
        /// A linear scan that returns the first account with this ID, or null when none matches.
        /// </summary>
        public KontoDaten ItemById(int KontoID)
        {
            foreach (KontoDaten k in mKonten)
            {
                if (k.KontoID == KontoID)
                    return k;
            }
            return null;
        }

        public IEnumerator<KontoDaten> GetEnumerator()
        {
            return mKonten.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mKonten.GetEnumerator();
        }

        public void Add(KontoDaten item)
        {
            mKonten.Add(item);
        }

        public void Clear()
        {
            mKonten.Clear();
        }

        public bool Contains(KontoDaten item)
        {
            return mKonten.Contains(item);
        }

        public void CopyTo(KontoDaten[] array, int arrayIndex)
        {
            mKonten.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mKonten.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the first equal item and returns false when the item is not present.
        /// </summary>
        public bool Remove(KontoDaten item)
        {
            return mKonten.Remove(item);
        }
    }
}
