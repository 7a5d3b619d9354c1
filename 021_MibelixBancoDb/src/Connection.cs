/*
 * Wraps one database file in a single object that talks either to SQLite through
 * System.Data.SQLite or to an Access file through the Jet OLE DB provider, with mbisSQLite
 * choosing the branch in most methods. Open tries the requested backend first and falls back to
 * the other. A SQLite connection is built but left closed, and each SQLite operation opens it,
 * runs its command and closes it again. An Access connection is opened once and stays open.
 * Transactions share state through Params: BeginTrans stores a separate Connection in Params.mConn
 * and sets Params.bBeginTrans, and Execute sends commands there until CommitTrans or RollbackTrans
 * ends it.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using Mibelix;

// Diese Datei ist die Basisdatei des Projektes MibelixANK_DB
//    - die Projekt MibelixNet-Datenbank ist in class Connection und beginnt mit Open(db, password)
//    - class Connection ist konzipiert um sowohl Access, als auch SQLite zu nutzen

namespace Mibelix.Banco.Db
{
    /// <summary>
    /// Exposed to COM under the ProgId MibelixNet with a fixed GUID; ClassInterfaceType.None means
    /// no class interface is generated, so COM clients reach the members through the implemented
    /// interfaces.
    /// </summary>
    [ComVisible(true)]
    [ProgId("MibelixNet")]
    [Guid("198BA62A-D267-4C5B-BADC-6BBC12A1FC34")]
    [ClassInterface(ClassInterfaceType.None)]

    public class Connection : IConHelper, IDisposable
	{
        /// <summary>
        /// SQLite connection used when mbisSQLite is true; it is public, and BeginTrans opens the
        /// one held by Params.mConn directly.
        /// </summary>
        public SQLiteConnection consql;
        /// <summary>
        /// Jet OLE DB connection, opened by OpenADO and kept open until Close, CloseConn or
        /// Dispose.
        /// </summary>
        public OleDbConnection conado;
        /// <summary>
        /// Transaction of a single Execute call, started by BeginTransRS and cleared by
        /// CommitTransRS or RollbackTransRS; on the Params.mConn instance it holds the shared
        /// BeginTrans transaction instead.
        /// </summary>
        private SQLiteTransaction mTrans;
        private OleDbTransaction mTransADO;
        /// <summary>
        /// Path of the opened file, set by OpenSQLite or OpenADO and returned by DBPath; the
        /// SQLiteConnection constructor may leave it empty.
        /// </summary>
        private String sDBPath;
        private eDBType dbType;
        private eDbServerType serverType;
        /// <summary>
        /// Dispose closes the OLE DB connection and forces a garbage collection. It does not close the SQLite connection itself.
        /// </summary>
        public void Dispose()
        {
            if (!mbisSQLite && conado != null) { conado.Close(); conado.Dispose(); }
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }


        // Parameter f¸r Eigenschaften
        private bool mbisSQLite = true;
        private bool mbPassword = false;
        private bool mbPassEmpty = false;
        private bool mbVerbose = true;
        /// <summary>
        /// Together with mLastID, this records the table and ID that GetMax last returned, so two
        /// calls on the same table do not return the same ID.
        /// </summary>
        private String mLastTable = "";
        private int mLastID = 0;
        public bool AutoClose
        {
            get { return bAutoClose; }
            set { bAutoClose = value; }
        }

        private bool bAutoClose = true;
        private String sPassword = "";
        public int iRSCount = 0;
        /// <summary>
        /// Set true by OpenSQLite and OpenADO and false by Close and CloseConn; for SQLite it does
        /// not mean the underlying connection is currently open.
        /// </summary>
        private bool bOpen = false;


        //---------------------------------------------------------------------------------------------------------------------------
        // Construktor
        public Connection()
        {
            Init();
        }
        /// <summary>
        /// Wraps an existing SQLite connection without calling Open, so Params.sDBOpen and the
        /// password stay unset; sDBPath is the connection string up to and including ".alfdb7",
        /// e.g. "C:\d\a.alfdb7;Version=3" gives "C:\d\a.alfdb7", blanked if that part contains
        /// "Password".
        /// </summary>
        public Connection(SQLiteConnection Sqlite)
        {
            Init();
            try
            {
                consql = Sqlite;
                Int32 i = consql.ConnectionString.IndexOf(".alfdb7");
                if (i > -1)
                {
                    sDBPath = consql.ConnectionString.Substring(0, i + 7);
                    if (sDBPath.IndexOf("Password") > -1) sDBPath = "";
                }
            }
            catch (Exception e)
            {
                // On failure the reference is dropped and the error is rethrown, wrapped with the
                // constructor's name.
                consql = null;
                throw new Exception("Connection: SQLiteConnection" + Environment.NewLine + e.Message, e);
            }
        }
        public Connection(string db)
        {
            Init();
            this.Open(db, "");
        }
        public Connection(string db, string password)
        {
            Init();
            this.Open(db, password);
        }
        public Connection(string db, string password, Boolean isSQLite)
        {
            Init();
            // isSQLite picks which backend Open tries first; the other one is still tried as a
            // fallback.
            mbisSQLite = isSQLite;
            this.Open(db, password);
        }
        public Connection(string db, string password, Boolean isSQLite, bool bVerbose)
        {
            Init();
            mbisSQLite = isSQLite;
            mbVerbose = bVerbose;
            this.Open(db, password);
        }
        ~Connection()
        {
            // The finalizer closes the SQLite connection and clears every SQLite connection pool
            // in the process, not only this one's; errors are swallowed because a finalizer must
            // not throw.
            try
            {
                if (consql != null)
                {
                    consql.Close();
                    consql.Dispose();
                }
                SQLiteConnection.ClearAllPools();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
        }

        private void Init()
        {
            dbType = eDBType.Sqlite;
        }
        //---------------------------------------------------------------------------------------------------------------------------
        public bool ChangePassword(string sPassword)
        {
            // Returns false instead of throwing on any failure; for SQLite the connection is
            // opened only for the change and closed again, also in the catch block.
            try
            {
                if (mbisSQLite)
                {
                    consql.Open();
                    consql.ChangePassword(sPassword);
                    consql.Close();
                }
                else
                {
                    // For Access, an empty or whitespace-only password removes the database
                    // password. The old password is the one the database was opened with.
                    String sOld = (this.sPassword == "") ? "NULL" : "[" + this.sPassword + "]";
                    // Example: opened with "abc" and changed to "" runs ALTER DATABASE PASSWORD
                    // NULL [abc]; the new password comes first and the old one second.
                    if (sPassword.Trim() == "") Execute("ALTER DATABASE PASSWORD NULL " + sOld); else
                        Execute("ALTER DATABASE PASSWORD [" + sPassword + "] " + sOld);
                }
            }
            catch
            {
                if (mbisSQLite && consql != null) consql.Close();
                return false;
            }
            return true;
        }
        public void Close()
        {
            // Disposes whichever connection is active, clears all SQLite pools, forces a
            // collection and closes Params.mSW; any error is swallowed, and the remaining steps in
            // the try are then skipped.
            try
            {
                if (mbisSQLite)
                {
                    if (consql != null) { consql.Close(); consql.Dispose(); }
                }
                else
                {
                    if (conado != null) { conado.Close(); conado.Dispose(); }
                }
                SQLiteConnection.ClearAllPools(); bOpen = false;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                Params.mSW.Close();
            }
            catch
            {
            }
        }
        public void CloseConn(bool bDispose = false)
        {
            // Unlike Close, the SQLite connection is disposed only when bDispose is true, and
            // Params.mSW is left open; the Access connection is always disposed.
            try
            {
                if (mbisSQLite)
                { if (bDispose) if (consql != null) { consql.Close(); consql.Dispose(); } }
                else
                { if (conado != null) { conado.Close(); conado.Dispose(); } }
                SQLiteConnection.ClearAllPools(); bOpen = false;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
        }

        public bool ConvertToADO(string sADODB, string sPassword)
        {
            return true;
        }

        public string DBPath()
        {
            return sDBPath;
        }

        public string Password()
        {
            return sPassword;
        }
        //---------------------------------------------------------------------------------------------------------------------------

        // 4 Transaction - Funktionen
        public void BeginTrans()
        {
            // For SQLite the transaction does not run on this object: after Params.WaitToOpenDB, a
            // new Connection on Params.DBPath and Params.Password is opened and left open, and
            // Params.bBeginTrans makes SQLite Execute calls use it until CommitTrans or
            // RollbackTrans closes it. For Access the transaction starts on this connection.
            if (mbisSQLite)
            {
                Params.WaitToOpenDB();
                Params.mConn = new Connection(Params.DBPath, Params.Password);
                Params.mConn.consql.Open();
                Params.mConn.mTrans = Params.mConn.consql.BeginTransaction();
                Params.bBeginTrans = true;
            }
            else mTransADO = conado.BeginTransaction();


        }
        public void CommitTrans()
        {
            try
            {
                // The commit closes Params.mConn, which ends the connection BeginTrans left open;
                // on failure the flag is cleared, that connection is closed and the original
                // exception is rethrown.
                if (mbisSQLite)
                {
                    if (Params.mConn.mTrans != null)
                    {
                        Params.mConn.mTrans.Commit();
                        Params.mConn.mTrans.Dispose();
                        Params.mConn.mTrans = null;
                        Params.mConn.Close();
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                    }
                }
                else
                {
                    if (mTransADO != null) mTransADO.Commit();
                }
                Params.bBeginTrans = false;
            }
            catch
            {
                Params.bBeginTrans = false;
                Params.mConn.Close();
                throw;
            }
        }
        // BeginTransRS si r dangerous! SELECT liefert kein Ergebnis
        public void BeginTransRS()
        {
            if (mbisSQLite)
            {
                // Starts a transaction on this object's own SQLite connection, which must already
                // be open; Execute calls it between opening the connection and running the
                // command.
                mTrans = consql.BeginTransaction();
            }
            else mTransADO = conado.BeginTransaction();
        }
        public void CommitTransRS()
        {
            try
            {
                if (mbisSQLite)
                {
                    // Must follow BeginTransRS, because mTrans is used here without a null check.
                    mTrans.Commit();
                    mTrans.Dispose();
                    mTrans = null;
                }
                else
                {
                    if (mTransADO != null) mTransADO.Commit();
                }
            }
            catch
            {
                throw;
            }
        }

        public void RollbackTransRS()
        {
            // Same precondition as CommitTransRS: BeginTransRS must have set mTrans first.
            if (mbisSQLite) { mTrans.Rollback(); mTrans.Dispose(); mTrans = null; }
            else if (mTransADO != null) mTransADO.Rollback();
        }

        public void RollbackTrans()
        {
            // Closes Params.mConn and clears Params.bBeginTrans even when no transaction is
            // pending, so later Execute calls go back to their own connection.
            if (mbisSQLite)
            {
                if (Params.mConn.mTrans != null)
                {
                    Params.mConn.mTrans.Rollback();
                    Params.mConn.mTrans.Dispose();
                    Params.mConn.mTrans = null;
                }
                Params.mConn.Close(); Params.bBeginTrans = false;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            else
            {
                if (mTransADO != null) mTransADO.Rollback();
            }
        }
        //---------------------------------------------------------------------------------------------------------------------------
        // 5 Properties 
        // Datenbankabfrage
       public bool Execute(string SQL)
        {
            try
            {
                if (mbisSQLite)
                {
                    // Inside a BeginTrans transaction the command runs on the already open
                    // Params.mConn connection, which is left open for the commit or rollback.
                    if (Params.bBeginTrans)
                    {
                        SQLiteCommand cmd = Params.mConn.consql.CreateCommand();
                        cmd.CommandText = SQL; cmd.ExecuteNonQuery(); cmd.Dispose();
                    }
                    else
                    {
                        // Outside one, each statement gets its own transaction: open, begin, run,
                        // commit, close.
                        consql.Open();
                        BeginTransRS();
                        SQLiteCommand cmd = consql.CreateCommand();
                        cmd.CommandText = SQL; cmd.ExecuteNonQuery(); cmd.Dispose();
                        CommitTransRS();
                        consql.Close();
                    }
                }
                else
                {
                    // The Access connection is already open from OpenADO, so it is used as it is,
                    // and the command is disposed even when it throws.
                    OleDbCommand cmd = conado.CreateCommand();
                    try
                    {
                        cmd.CommandText = SQL;
                        cmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        if (cmd != null)
                            ((IDisposable)cmd).Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // Cleanup runs only outside a shared transaction, so Params.mConn stays open for
                // RollbackTrans; the error is always rethrown wrapped, so Execute never returns
                // false.
                if (mbisSQLite && !Params.bBeginTrans && consql != null)
                {
                    try
                    {
                        if (mTrans != null) { mTrans.Dispose(); mTrans = null; }
                        consql.Close();
                    }
                    catch
                    {
                    }
                }
                throw new Exception("Connection: Execute" + Environment.NewLine + e.Message, e);
            }
            return true;
        }
        // GetMax
        public int GetMax(String Key, String sTable)
        {
            try
            {
                consql.Open();
                SQLiteCommand cmd = new SQLiteCommand("Select Max(" + Key + ") from " + sTable, consql);
                SQLiteDataAdapter daX = new SQLiteDataAdapter(cmd);
                DataTable dt = new DataTable();
                daX.SelectCommand = cmd; daX.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    // An empty table yields one row holding NULL, whose text is empty, so the
                    // method falls through and returns 0.
                    if (dt.Rows[0][0].ToString() != "")
                    { // Damit kann man aus der Datenbank die höchste Id's bekommen
                        int n = Convert.ToInt32(dt.Rows[0][0].ToString());
                        // Example: Max(ID) is 41 and the previous call on the same table already
                        // returned 41, so n becomes 42 and is remembered; for another table or
                        // key, 41 is returned unchanged.
                        if (sTable == LastTable && Key == "ID" && (n <= LastID)) n = LastID + 1;
                        LastID = n; LastTable = sTable;
                        daX.Dispose(); cmd.Dispose(); consql.Close(); return n;
                    }
                }
                daX.Dispose(); cmd.Dispose(); consql.Close();
            }
            catch (Exception e) { consql.Close(); throw new Exception("MibelixConnection: GetMaxID" + Environment.NewLine + e.Message, e); }
            return 0;
        }
     
        public bool InsertColumn(string sTable, String sColumn, bool bString = true)
        {
            try
            {
                List<string> lColumn = Columns(sTable);
                // The column is added only when Columns does not already list the name, so
                // repeating the call for the same name changes nothing.
                if (lColumn.IndexOf(sColumn) < 0)
                {
                    string s = "ALTER TABLE " + sTable + " ADD COLUMN `" + sColumn + "` ";
                    // SQLite accepts a NOT NULL column added by ALTER TABLE only with a non-NULL
                    // default, which also fills existing rows: empty text or 0.
                    if (bString) s += "TEXT NOT NULL DEFAULT \"\""; else s += "INT NOT NULL DEFAULT 0";
                    Execute(s); // close nicht hier durchführen - weil noch conditions
                }
            }
            catch
            {
                // Any failure, including one from Columns or Execute, is reported as false rather
                // than thrown.
                return false;
            }
            return true;
        }
        // IsSQLite
        public bool IsSQLite()
        {
            return mbisSQLite;
        }

        public eDBType DBType
        {
            get { return dbType; }
        }
        public void Komprimieren()
        {
            // Runs VACUUM on the SQLite connection without checking mbisSQLite or catching errors;
            // Vacuum is the variant that skips Access and wraps errors.
            consql.Open();
            SQLiteCommand cmd = consql.CreateCommand();
            cmd.CommandText = "vacuum;";
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            consql.Close();
        }
        public Int32 LastID
        {
            get { return mLastID; }
            set { mLastID = value; }
        }
        public String LastTable
        {
            get { return mLastTable; }
            set { mLastTable = value; }
        }
        // Open... 10.07.2019
        // Öffnet eine Datenbank
        public void Open(String db, String password)
        {
            try
            {

                // A missing file only shows a message box and returns, leaving no usable
                // connection and throwing nothing.
                if (File.Exists(db) == false)
                {
                    MessageBox.Show("Datenbankdatei " + db + " konnte nicht gefunden werden", "Datenbank öffnen");
                    return;
                }
                string s = Path.GetFileName(db).ToUpper();
                // For these file names, and for the .aba7 extension, Params.sDBOpen points to
                // dbOpen.txt in the file's folder; otherwise it is emptied.
                if (s == "ALFCOM.AI7" || s == "USERDAT7.UDB" || s == "BANCO7.DAT" || s == "KURSE.AI7" || s == "BLZ.AI7")
                    Params.sDBOpen = System.IO.Path.GetDirectoryName(db) + "\\dbOpen.txt";
                else
                {
                    if (System.IO.Path.GetExtension(db) == ".aba7") Params.sDBOpen = System.IO.Path.GetDirectoryName(db) + "\\dbOpen.txt"; else Params.sDBOpen = "";
                }

                if (mbisSQLite)
                {
                    mbPassword = false;
                    // OpenSQLite only builds the connection, so the test query on sqlite_master is
                    // what shows the file can be read as SQLite with this password; any failure
                    // drops the connection.
                    OpenSQLite(db, password);
                    try
                    {
                        consql.Open();
                        using (SQLiteCommand cmdTest = new SQLiteCommand("SELECT count(*) FROM sqlite_master", consql)) cmdTest.ExecuteScalar();
                        consql.Close();
                    }
                    catch
                    {
                        consql.Dispose();
                        consql = null;
                    }
                    // After a failed test the file is tried as Access; OpenADO throws when that
                    // also fails and the outer catch wraps the error, so mbisSQLite turns false
                    // only when the Access open worked.
                    if (consql == null && mbPassword == false)
                    {
                        OpenADO(db, password);
                        mbisSQLite = (conado == null);
                    }
                }  
                else
                {
                    // A failed Access open leaves no connection, so the file is tried as SQLite.
                    try { OpenADO(db, password); } catch { conado = null; }
                    if (conado == null)
                    {
                        // OpenSQLite does not read the file, so on this path no test query runs,
                        // and the first real SQLite operation is the first to touch it.
                        OpenSQLite(db, password);
                        mbisSQLite = (consql != null);
                    }
                }
            }
            catch (Exception e) { throw new Exception("Connection: Open" + Environment.NewLine + db + Environment.NewLine + e.Message, e); }
        }
	
		// referenziert auf Open
		public void OpenSQLite(String db, String password)
		{
			try
			{
				// A UNC path starting with two backslashes gets a third one prepended before it
				// becomes the DataSource; the Substring needs db to have at least two characters.
				if (db.Substring(0, 2) == "\\\\") db = "\\" + db;
				// Version 3 selects the SQLite 3 format; the connection is only built here, not
				// opened.
				SQLiteConnectionStringBuilder connectionString = new SQLiteConnectionStringBuilder() { DataSource = db, Version = 3, Password = password };
				consql = new SQLiteConnection(connectionString.ConnectionString);
				mbPassEmpty = (password == "");
				mbPassword = false;
				this.sPassword = password;
				this.sDBPath = db;
				this.bOpen = true;
			}
			catch (Exception e)
			{
				consql = null;
				throw new Exception("Connection: OpenSQLite" + Environment.NewLine + db + Environment.NewLine + e.Message, e);
			}
		}

		// referenziert auf Open
		public void OpenADO(String db, String password)
		{
			try
			{
				// Share Exclusive opens the file for this connection alone; the password is
				// appended as given, and the connection is opened at once and kept open.
				String con = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + db
					+ ";Mode=Share Exclusive;Jet OLEDB:Database Password=" + password;
				conado = new OleDbConnection(con);
				conado.Open();
				this.sPassword = password;
				this.sDBPath = db;
				this.bOpen = true;
			}
			catch (Exception e)
			{
				throw new Exception("Connection: OpenADO" + Environment.NewLine + db + Environment.NewLine + e.Message, e);
			}
		}

		public string GetTables()
        {
            // Joins table names with "|", e.g. tables A and B give "A|B"; a sqlite_sequence entry
            // is skipped only while nothing has been collected yet, and no tables give "".
            List<string> l = Tables();
            String s = ""; 
            foreach (string s1 in l) {
                if (s == "" && s1 == "sqlite_sequence")
                {
                    continue;
                }
                s += s1 + "|"; 
            }
            if (s.Length < 1) return ""; else return s.Substring(0, s.Length - 1);
        }
        // State... // 0 Geschlossen // 1 Aktiv (verbunden) // -1 nicht vorhanden // 2 eigener Workaround
        public Int32 State()
        {
            // SQLite reports 1 whenever a connection object exists, because it is normally closed
            // between operations; Access reports its real open state, and -1 means neither
            // connection exists.
            if (mbPassword) return 2;
            if (mbisSQLite && consql != null) return 1;
            if (conado != null) return conado.State == ConnectionState.Open ? 1 : 0;
            return -1;
        }
        public bool Vacuum()
        {
            try
            {
                // Access files are left untouched and still return true; errors are wrapped and
                // rethrown.
                if (mbisSQLite)
                {
                    consql.Open();
                    SQLiteCommand cmd = consql.CreateCommand();
                    cmd.CommandText = "VACUUM"; cmd.ExecuteNonQuery(); cmd.Dispose();
                    consql.Close();
                }
                return true;
            }
            catch (Exception e) { throw new Exception("Connection: Vacuum" + Environment.NewLine + e.Message, e); }
        }

        // List<string> Tables()
        public List<string> Tables()
        {
            List<string> tables = new List<string>();
            try
            {
                DataTable schemaTable = new DataTable();
                consql.Open();
                // Reads all table names from sqlite_master on the SQLite connection, opening and
                // closing it around the read.
                SQLiteCommand tbl = new SQLiteCommand("SELECT NAME from sqlite_master where type='table'", consql);
                SQLiteDataReader ret = tbl.ExecuteReader();
                schemaTable.Load(ret);
                ret.Dispose(); tbl.Dispose(); consql.Close();
                foreach (DataRow dr in schemaTable.Rows)
                {
                    tables.Add(dr.ItemArray[0].ToString());
                }
            }
            catch (Exception e) { throw new Exception("Connection: Tables" + Environment.NewLine + e.Message, e); }
            return tables;
        }
        // List<string> Columns(string sTable)
        public List<string> Columns(string sTable)
        {
            List<string> columns = new List<string>();
            try
            {
                DataTable schemaTable = new DataTable();
                consql.Open();
                SQLiteCommand tbl = new SQLiteCommand("PRAGMA table_info(" + sTable + ")", consql);
                SQLiteDataReader ret = tbl.ExecuteReader();
                schemaTable.Load(ret);
                ret.Dispose(); tbl.Dispose(); consql.Close();
                foreach (DataRow dr in schemaTable.Rows)
                {
                    columns.Add(dr.ItemArray[1].ToString());
                }
            }
            catch (Exception e) { throw new Exception("Connection: Columns" + Environment.NewLine + e.Message, e); }
            return columns;
        }
    }
}
