/*
 * Wraps a SQLite connection for running SELECT statements into DataTables and writing edited
 * tables back, plus helpers that compute the next ID or Nr value. ReadDBRow and ReadDBTable each
 * replace the stored adapter and table, so UpdateTable and InsertTable always act on the result of
 * the most recent read, and must be called after one. Both read methods return null on any
 * exception.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Mibelix.Banco.Db;

public class Database
{
    static string mPath;

    public static string Path
    {
        get => mPath;
        set => mPath = value;
    }

    private SQLiteConnection mConn;
    private Connection mDb;

    public SQLiteConnection Conn
    {
        get
        {
            return mConn;
        }
    }

    public void CloseDb()
    {
        mConn.Close();
        mConn.Dispose();
        mConn = null;
    }

    /// <summary>
    /// Returns the highest ID in the table plus one, so a maximum of 41 gives 42; any exception
    /// from GetMax yields 1.
    /// </summary>
    public static int GetNextId(string table, Connection db)
    {
        try
        {
            int max = 0;
            Mibelix.Banco.Db.RecordSet rs = new Mibelix.Banco.Db.RecordSet();
            max = rs.GetMax("ID", table, db);
            return max + 1;
        }
        catch (Exception)
        {
            return 1;
        }
    }

    public static int GetNextNr(string table, Connection db)
    {
        try
        {
            int max = 0;
            Mibelix.Banco.Db.RecordSet rs = new Mibelix.Banco.Db.RecordSet();
            max = rs.GetMax("Nr", table, db);
            return max + 1;
        }
        catch (Exception)
        {
            return 1;
        }
    }

    /// <summary>
    /// Scans every row's Nr as text converted to int and returns the maximum plus one. For Nr
    /// values 3, 7 and 5 it returns 8, and an empty table returns 1.
    /// </summary>
    public static int GetNextNr(DataTable dt)
    {
        int max = 0;
        foreach (DataRow dr in dt.Rows)
        {
            if (Convert.ToInt32(dr["Nr"].ToString()) > max)
                max = Convert.ToInt32(dr["Nr"].ToString());
        }
        return max + 1;
    }

    SQLiteDataAdapter mAdapter;
    DataTable mDt;

    public DataRow ReadDBRow(string strSQL)
    {
        try
        {
            SQLiteCommand cmd = new SQLiteCommand(strSQL, mConn);
            mAdapter = new SQLiteDataAdapter(cmd);
            mDt = new DataTable();
            mAdapter.Fill(mDt);
            // An empty result and a failed query both give null, so callers cannot tell them
            // apart.
            if (mDt.Rows.Count < 1)
                return null;
            else
                return mDt.Rows[0];
        }
        catch (Exception)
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

    /// <summary>
    /// The command builder derives the UPDATE from the adapter's SELECT and writes pending changes
    /// in the last-read table. Returns false when no read has happened yet.
    /// </summary>
    public bool UpdateTable()
    {
        if ((mAdapter != null) && (mDt != null))
        {
            SQLiteCommandBuilder cb = new SQLiteCommandBuilder(mAdapter);
            mAdapter.UpdateCommand = cb.GetUpdateCommand();
            mAdapter.Update(mDt);
            return true;
        }
        else
            return false;
    }

    public int InsertTable()
    {
        if ((mAdapter != null) && (mDt != null))
        {
            SQLiteCommandBuilder cb = new SQLiteCommandBuilder(mAdapter);
            mAdapter.InsertCommand = cb.GetInsertCommand();
            mAdapter.Update(mDt);
            // last_insert_rowid gives the rowid of the latest insert on this connection, so when
            // several rows were added only the last one's id comes back.
            SQLiteCommand cmd = new SQLiteCommand("SELECT last_insert_rowid()", mConn);
            try
            {
                int identity = Convert.ToInt32(cmd.ExecuteScalar());
                return identity;
            }
            catch
            {
            }
        }
        // Reached when no read has happened or the id could not be converted.
        return 0;
    }

}
