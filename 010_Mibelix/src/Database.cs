/*
 * Wraps a SQLite connection that reads query results into a DataTable and writes them back, plus
 * helpers that compute the next ID or Nr value. ReadDBRow and ReadDBTable each replace the stored
 * adapter and table. UpdateTable and InsertTable then push changes to the most recently read table
 * through a command builder, so a read must come before a write on the same instance. Read
 * failures are swallowed and reported as null.
 */
using System;
using System.Data.SQLite;
using System.Data;

public class Database
{
    public static string Path { get; set; }

    private SQLiteConnection mConn;
    private SQLiteDataAdapter mAdapter;
    private DataTable mDt;
    private Mibelix.Banco.Db.Connection mDb;

    public SQLiteConnection Conn
    {
        get { return mConn; }
    }

    #region "Destructors"
    public void CloseDb()
    {
        mConn.Close();
        mConn.Dispose();
        mConn = null;
    }
    #endregion

    /// <summary>
    /// Returns the largest ID plus one. Any exception from the lookup yields 1, the same result as
    /// a maximum of 0.
    /// </summary>
    public static int GetNextId(string table, Mibelix.Banco.Db.Connection db)
    {
        try
        {
            int nextId = 0;
            Mibelix.Banco.Db.RecordSet rs = new Mibelix.Banco.Db.RecordSet();
            nextId = rs.GetMax("ID",table, db);
            return nextId + 1;
        }
        catch
        {
            return 1;
        }
    }

    public static int GetNextNr(string table, Mibelix.Banco.Db.Connection db)
    {
        try
        {
            int nextNr = 0;
            Mibelix.Banco.Db.RecordSet rs = new Mibelix.Banco.Db.RecordSet();
            nextNr = rs.GetMax("Nr", table, db);
            return nextNr + 1;
        }
        catch
        {
            return 1;
        }
    }

    /// <summary>
    /// Scans rows in memory. An empty table gives 1, and Nr values 3, 7, 5 give 8. A Nr that is not
    /// an integer, including a null one, throws.
    /// </summary>
    public static int GetNextNr(DataTable dt)
    {
        int nextNr = 0;
        foreach (DataRow row in dt.Rows)
        {
            if (Convert.ToInt32(row["Nr"].ToString()) > nextNr) nextNr = Convert.ToInt32(row["Nr"].ToString());
        }
        return nextNr + 1;
    }

    public DataRow ReadDBRow(string strSQL)
    {
        try 
        {
            SQLiteCommand cmd = new SQLiteCommand(strSQL, mConn);
            // The adapter and table are kept in fields so that a later UpdateTable or InsertTable
            // writes this same table back.
            mAdapter = new SQLiteDataAdapter(cmd);
            mDt = new DataTable();
            mAdapter.Fill(mDt);
            if (mDt.Rows.Count < 1)
            {
                return null;
            }
            else
            {
                // Only the first row is returned, but the whole filled table stays stored for a
                // later write.
                return mDt.Rows[0];
            }
        }
        catch(Exception) 
        {
            return null;
        }
    }

    public DataTable ReadDBTable(string strSQL)
    {
        try
        {
            SQLiteCommand cmd = new SQLiteCommand(strSQL, mConn);
            mAdapter = new SQLiteDataAdapter(cmd);
            mDt = new DataTable();
            mAdapter.Fill(mDt);
            return mDt;
        }
        catch
        {
            return null;
        }
    }

    public bool UpdateTable()
    {
        if (mAdapter != null && mDt != null)
        {
            // The builder derives its statement from the adapter's SELECT, which is why a read has
            // to come first.
            SQLiteCommandBuilder builder = new SQLiteCommandBuilder(mAdapter);
            mAdapter.UpdateCommand = builder.GetUpdateCommand();
            mAdapter.Update(mDt);
            return true;
        }
        else 
            return false;
    }

    public int InsertTable()
    {
        if (mAdapter != null && mDt != null)
        {
            SQLiteCommandBuilder builder = new SQLiteCommandBuilder(mAdapter);
            mAdapter.InsertCommand = builder.GetInsertCommand();
            mAdapter.Update(mDt);
            // Returns 0 whenever the identity query fails or its result does not fit an int.
            SQLiteCommand cmdIdt = new SQLiteCommand("SELECT last_insert_rowid()",mConn);
            try
            {
                // last_insert_rowid is per connection, so after several inserts it reports the
                // last row added.
                int ident = Convert.ToInt32(cmdIdt.ExecuteScalar());
                return ident;
            }
            catch { }
        }
        return 0;
    }
}
