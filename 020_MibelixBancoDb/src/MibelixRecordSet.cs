/*
 * RecordSet gives cursor-style access to a DataTable filled from SQLite, an OleDb Access database
 * or SQL Server, picking the back end from the Connection's DBType on each Open. An Open call
 * builds a command and adapter for that back end, fills dt and sets mList, mCols, mConn and mPos.
 * Every later getter, setter, Move and Update call relies on those fields, so Open must come
 * first. Reads go through dt.DefaultView at mPos and writes through CurrentRow; Update and Delete
 * then push changes back through the same adapter with a command builder. On SQL Server with
 * SQLCrypt, and for any query on the Optionen table, rows pass through MibelixCrypt after filling
 * and before and after writing.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Mibelix.Banco.Db
{
    /// <summary>
    /// COM clients see RecordSet only through this interface, because the class sets
    /// ClassInterfaceType.None; public members such as Find, RecordCount, SelectCount and SQL are
    /// absent here and reachable only from .NET.
    /// </summary>
    [Guid("E66D0B3E-B043-4D64-9D9E-A6538CB6826F")]
    public interface IRSHelper
    {
        #region RecordSet
        void AddNew();
        int AddNew(string sKey, string sTable);
        bool BOF { get; }
        int ColumnCount { get; }
        void Close();
        DataTable DataSource();
        void Dispose();
        bool doCrypt { set; }
        void Delete(bool bCommit = true);
        void Delete(int row,bool bCommit=true);
        void RemoveRow();
        void DeleteBegin();
        void DeleteCommit();
        bool EOF { get; set; }
        void Filter(string sFilter);
        bool GetBool(string Key);
        string GetField(int Index);
        int GetFieldAsLong(int Index);
        bool GetFieldAsBool(int Index);
        int GetLong(string Key);
        int GetMax(string Key, string sTable, Connection conn);
        string GetSQL();
        int GetTyp(string Key);
        int GetTypLong(int Index);
        string GetValue(string Key);
        void MoveFirst();
        void MoveLast();
        void MoveNext();
        void MovePrevious();
        void MoveThis(int row);
        void Open(string sSQL, Connection Connection);
        void Open(string sSQL, string sTable, Connection Connection);
        void OpenSearch(string sSQL, Connection Connection);
        int Position { get; set; }
        bool Search(Connection db, string Table, string Fields, string Search, string sOption = "");
        bool SearchRow(string sSearch, ref string sSpalte, ref string sInhalt, bool bCase = false);
        void SetBool(string Key, bool value);
        void SetLong(string Key, int value);
        void SetValue(string Key, string value);
        void SetField(int Key, string value);
        void SetDataSource(DataTable d);
        int State();
        void Update();
        #endregion
    }

    [ClassInterface(ClassInterfaceType.None), Guid("E66D0B3E-B043-4D64-9D9E-A6538CB6826F")]
    public class RecordSet : IRSHelper, IDisposable
    {
        #region Attributes
        /// <summary>
        /// Rows the cursor walks: dt.Rows after Open, AddNew or a committed delete, but after
        /// Filter the rows of a separate copied table; CurrentRow tells the two apart by reference.
        /// </summary>
        private DataRowCollection mList;
        private System.Data.SQLite.SQLiteDataAdapter sdalite;
        private System.Data.SQLite.SQLiteCommand cmdlite;
        private System.Data.OleDb.OleDbDataAdapter sdaado;
        private System.Data.OleDb.OleDbCommand cmdado;
        private System.Data.SqlClient.SqlDataAdapter sdaserver;
        private System.Data.SqlClient.SqlCommand cmdserver;
        private DataTable dt;
        private Connection mConn;
        /// <summary>
        /// Cursor into mList; the Move calls keep it between -1 (reported by BOF) and mList.Count
        /// (reported by EOF), while Position and Delete(int) can set any value.
        /// </summary>
        private int mPos = 0;
        /// <summary>
        /// True only after a back-end open has run to its end; State reports it, and Search clears
        /// it beforehand to learn whether its Open succeeded.
        /// </summary>
        private bool bOpen = false;
        private int mCols = 0;
        private string mSql = "";
        /// <summary>
        /// Name given to each new DataTable; the encrypted SQL Server opens overwrite it with
        /// "Optionen" or an empty string, and UpdateSQLServer checks it to choose its key handling.
        /// </summary>
        private string mTable = "";
        private bool mCrypt = false;

        /// <summary>
        /// Back end of the last Open or SelectCount; Close, Delete and the finalizer use it to pick
        /// which adapter and command pair to act on.
        /// </summary>
        eDBType dbType;
        #endregion

        #region Construction/Destruction
        public RecordSet()
        {}

        public RecordSet(string SQL, Connection conn)
        {
            Open(SQL, conn);
        }

		public RecordSet(string SQL, string sTable, Connection conn)
		{
            Open(SQL, sTable, conn);
		}
        /// <summary>
        /// Forces a full garbage collection and waits for pending finalizers; it does not release
        /// this record set's own adapters or table, which happens in Close or in the finalizer.
        /// </summary>
        public void Dispose()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        /// <summary>
        /// Releases the adapter and command the last open created for its back end; for SQLite it
        /// also unregisters them from mConn, because OpenSQLite registered them there as
        /// conn.Adaptor and conn.Command.
        /// </summary>
        ~RecordSet()
        {
            if (mList != null) mList.Clear();
            if (dbType == eDBType.Sqlite)
            {
                if (sdalite != null) sdalite.Dispose();
                if (cmdlite != null) cmdlite.Dispose();
                if (sdalite != null && mConn != null) mConn.RemoveAdaptor(sdalite);
                if (cmdlite != null && mConn != null) mConn.RemoveCommand(cmdlite);
            }
            else if (dbType == eDBType.Access)
            {
                if (sdaado != null) sdaado.Dispose();
                if (cmdado != null) cmdado.Dispose();
            }
            else if (dbType == eDBType.SQL_Server)
            {
                if (sdaserver != null) sdaserver.Dispose();
                if (cmdserver != null) cmdserver.Dispose();
            }
            if (dt != null) dt.Dispose();
        }
        public bool doCrypt { set { mCrypt = value;} }
        #endregion

        #region Methods
        /// <summary>
        /// Appends an empty row to dt in memory, sets mList back to dt.Rows and puts the cursor on
        /// the new last index, e.g. 5 when 5 rows were loaded; nothing reaches the database until
        /// Update.
        /// </summary>
        public void AddNew()
		{
            dt.Rows.Add();
            mList = dt.Rows;
            mPos = mList.Count - 1;
		}
        /// <summary>
        /// Adds a row and gives it the next key: mConn.GetMax for sKey in sTable plus one, so a
        /// highest value of 41 yields 42, written to sKey and returned. mConn is set only by a
        /// successful open.
        /// </summary>
        public int AddNew(string sKey, string sTable)
        {
            AddNew();
            int l = mConn.GetMax(sKey, sTable)+1;
            SetLong(sKey, l);
            return l;
        }
		/// <summary>
		/// True when MovePrevious has stepped to -1 or there are no rows; mList must be set, so an
		/// unopened record set throws instead of answering.
		/// </summary>
		public bool BOF
		{
			get
			{
				if (mPos<0 || mList.Count<1) return true;
				return false;
			}
		}
        public int ColumnCount
        {
            get { return mCols; }
        }
        /// <summary>
        /// Empties and disposes the table and the back end's adapter and command, unregistering
        /// SQLite ones from mConn, then marks the set closed. Any exception is swallowed: on a
        /// record set that was never opened, dt.Clear throws at once and the method returns with
        /// nothing reset.
        /// </summary>
        public void Close()
        {
            try
            {
                dt.Clear();
                switch (dbType)
                {
                    case eDBType.Sqlite:
                        if (sdalite != null)
                        {
                            sdalite.Dispose();
                            mConn.RemoveAdaptor(sdalite);
                        }
                        if (cmdlite != null)
                        {
                            cmdlite.Dispose();
                            mConn.RemoveCommand(cmdlite);
                        }
                        break;
                    case eDBType.Access:
                        if (sdaado != null) sdaado.Dispose();
                        if (cmdado != null) cmdado.Dispose();
                        break;
                    case eDBType.SQL_Server:
                        if (sdaserver != null) sdaserver.Dispose();
                        if (cmdserver != null) cmdserver.Dispose();
                        break;
                }
                if (dt != null) dt.Dispose();
                mList.Clear();
                mCols = 0;
                bOpen = false;
            }
            catch { }
        }
        /// <summary>
        /// Returns the live table, so changes made through it are the ones Update later writes.
        /// </summary>
        public DataTable DataSource()
        {
            return dt;
        }
        /// <summary>
        /// Replaces dt only; mList, mCols and mPos keep describing the previous table, while every
        /// getter, reading dt.DefaultView, sees the new one at once.
        /// </summary>
        public void SetDataSource(DataTable d)
        {
            dt = d;
        }
		/// <summary>
		/// Marks the current row deleted in memory without writing anything; a row added since the
		/// last accept disappears at once, any other stays in dt.Rows in Deleted state until an
		/// adapter update or AcceptChanges.
		/// </summary>
		public void RemoveRow()
		{
			CurrentRow().Delete();
			mList = dt.Rows;
		}
        /// <summary>
        /// Marks the current row deleted and, with bCommit, writes the deletion at once through the
        /// back end's adapter. The command builder created just before each Update attaches itself
        /// to the adapter and supplies the DELETE statement, so it must exist when Update runs.
        /// Afterwards mList is reset to dt.Rows and the cursor keeps its index, so deleting row 2
        /// of 5 leaves it on the row that was third.
        /// </summary>
        public void Delete(bool bCommit=true)
        {
            if (EOF) return;
            try
            {
                CurrentRow().Delete();
                if (bCommit)
                {
                    if (dbType == eDBType.Sqlite)
                    {
                        var scb = new System.Data.SQLite.SQLiteCommandBuilder(sdalite);
                        sdalite.Update(dt);
                    }
                    else if (dbType == eDBType.Access)
                    {
                        var ocb = new System.Data.OleDb.OleDbCommandBuilder(sdaado);
                        sdaado.Update(dt);
                    }
                    else if (dbType == eDBType.SQL_Server)
                    {
                        var scm = new System.Data.SqlClient.SqlCommandBuilder(sdaserver);
                        if (mConn.SQLCrypt)
                        {
                            // On an encrypted server the table passes through CryptDataTableDelete
                            // before the write and DecryptDataTable after it, and each call's
                            // result replaces dt.
                            dt = MibelixCrypt.CryptDataTableDelete(dt);
                            sdaserver.Update(dt);
                            dt = MibelixCrypt.DecryptDataTable(dt);
                        }
                        else sdaserver.Update(dt);
                    }
                    // SQL Server skips this explicit accept; DataAdapter.Update by default accepts
                    // each row it has written.
                    if (bCommit && dbType != eDBType.SQL_Server) dt.AcceptChanges();
                    mList = dt.Rows;
                }
            }
            catch (Exception e)
            {
                throw new Exception("MibelixRecordSet: Delete, " + Environment.NewLine + e.Message, e);
            }
        }
        /// <summary>
        /// Moves the cursor to row without a range check and deletes there; EOF at that index makes
        /// it a no-op.
        /// </summary>
        public void Delete(int row,bool bCommit=true)
        {
            mPos = row;
            Delete(bCommit);
        }
        /// <summary>
        /// Accepts every pending change without writing it, so a following series of Delete(false)
        /// calls are the only changes DeleteCommit sends; unsaved edits made before this call are
        /// no longer pending and are never written.
        /// </summary>
        public void DeleteBegin()
        {
            dt.AcceptChanges();
        }
        /// <summary>
        /// Writes all pending changes, in practice the queued deletions, through the back end's
        /// adapter, accepts them and puts the cursor on the last remaining row, or -1 when none
        /// remain.
        /// </summary>
        public void DeleteCommit()
        {
            if (dbType == eDBType.Sqlite)
            {
                var scb = new System.Data.SQLite.SQLiteCommandBuilder(sdalite);
                sdalite.Update(dt);
            }
            else if (dbType == eDBType.Access)
            {
                var ocb = new System.Data.OleDb.OleDbCommandBuilder(sdaado);
                sdaado.Update(dt);
            }
            else if (dbType == eDBType.SQL_Server)
            {
                var scm = new System.Data.SqlClient.SqlCommandBuilder(sdaserver);
                sdaserver.Update(dt);
            }
            dt.AcceptChanges();
            mList = dt.Rows;
            mPos = mList.Count-1;
        }
        /// <summary>
        /// True when the cursor is past the last row or there are no rows; any exception, such as
        /// mList still null, also yields true, so a while (!EOF) loop over an unopened set ends at
        /// once.
        /// </summary>
        public bool EOF
        {
            get
            {
                try
                {
                    if (mPos>=mList.Count || mList.Count<1) return true;
                    return false;
                }
                catch
                {
                    return true;
                }
            }
            // The assigned value is ignored: any assignment moves the cursor to mList.Count.
            set
            {
                mPos = mList.Count;
            }
        }
        /// <summary>
        /// Applies sFilter as a DataView RowFilter expression, not SQL, to dt.DefaultView and
        /// points mList at a copy of the visible rows. Getters and CurrentRow then read through the
        /// filtered view, so writes still reach dt, while Find and SearchRow read the copy. The
        /// cursor is not reset here.
        /// </summary>
        public void Filter(string sFilter)
        {
            dt.DefaultView.RowFilter = sFilter;
            var dtView = dt.DefaultView.ToTable();
            mList = dtView.Rows;
        }
        /// <summary>
        /// Returns the row the cursor names for writing: straight from dt.Rows when no filter is in
        /// place, else the underlying row of the filtered view. Without a filter the getters read
        /// dt.DefaultView, so both agree only while no row of dt is marked Deleted, since the view
        /// hides such rows.
        /// </summary>
        private DataRow CurrentRow()
        {
            if (mList == dt.Rows)
                return mList[mPos];
            return dt.DefaultView[mPos].Row;
        }
		/// <summary>
		/// Scans mList from the start for the first row whose Key column text equals value exactly,
		/// case included, and puts the cursor there. No match leaves the cursor at mList.Count
		/// (EOF); an exception, such as an unknown column, sets it to -1 (BOF).
		/// </summary>
		public bool Find(string Key, string value)
		{
			try
			{
				for (int i=0; i<mList.Count; i++)
				{
					if (mList[i][Key].ToString()==value)
					{
						mPos = i;
						return true;
					}
				}
				mPos = mList.Count;					
			}
			catch
			{
				mPos = -1;
			}
            return false;
		}
        /// <summary>
        /// Looks in the current row only, column by column from the first, for a cell whose text
        /// contains sSearch; on the first hit it returns that cell's full text in sInhalt and the
        /// column Caption in sSpalte. bCase true compares case-sensitively, so "mai" finds "Mainz"
        /// only when bCase is false.
        /// </summary>
        public bool SearchRow(string sSearch, ref string sSpalte, ref string sInhalt, bool bCase=false)
        {
        StringComparison stc = StringComparison.CurrentCulture;
        stc = bCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
        for (int i = 0; i < mCols; i++)
        {
            if (mList[mPos][i].ToString().IndexOf(sSearch,stc) >= 0)
            {
                sInhalt = mList[mPos][i].ToString();
                sSpalte = dt.Columns[i].Caption;
                return true;
            }
        }
        return false;
        }
        /// <summary>
        /// Builds and opens a SELECT over Table from space-separated Fields and search words. Plain
        /// words must appear in at least one field, words with + also, words with - in none; single
        /// quotes are doubled to keep each literal valid. Fields "Name Ort" and Search "abc -y"
        /// give where (Name like '%abc%' or Ort like '%abc%' ) and (Name not like '%y%' and Ort not
        /// like '%y%' ) followed by sOption.
        /// </summary>
        public bool Search(Connection db, string Table, string Fields, string Search, string sOption="")
        {
        string sSql = "Select * from " + Table +" where (";
        string sBed = "";
        string[] sF = Fields.Split(new char[]{' '});
        if (sF.Count() == 0) return false;
        var lSearch = new List<string>();
        var lSearchPlus = new List<string>();
        var lSearchMinus = new List<string>();
        var sA=Search.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
        DataTable dt = new DataTable();
        foreach (string s in sA)
        {
            if (s[0] == '+') lSearchPlus.Add(s.Substring(1));
            else if (s[0] == '-') lSearchMinus.Add(s.Substring(1));
            else lSearch.Add(s);
        }
        foreach (string s in lSearch)
        {
            foreach (string sB in sF)
            {
                sBed += sB + " like '%" + s.Replace("'", "''") + "%' or ";
            }
        }
        // With no plain words the first group becomes 1=1, so only the + and - groups restrict the
        // result; otherwise the trailing "or " is cut off and the group closed.
        sBed = lSearch.Count > 0 ? sBed.Substring(0,sBed.Length-3) +") " : "1=1) ";
        if (lSearchPlus.Count > 0)
        {
            sBed += "and (";
            foreach (string s in lSearchPlus)
            {
                foreach (string sB in sF)
                {
                    sBed += sB + " like '%" + s.Replace("'", "''") + "%' or ";
                }
            }
            sBed =sBed.Substring(0, sBed.Length-3)+")"; // entferne das letzte "or" ersetze es mit ")"
        }
        if (lSearchMinus.Count > 0)
        {
            sBed += "and (";
            foreach (string s in lSearchMinus)
            {
                foreach (string sB in sF)
                {
                    sBed += sB + " not like '%" + s.Replace("'", "''") + "%' and ";
                }
            }
            sBed = sBed.Substring(0, sBed.Length - 4)+")"; // entferne das letzte "and" ersetze es mit ")"
        }
        // Cleared first so the return value reflects only this Open, which sets bOpen again only
        // when it succeeds.
        bOpen = false;
        sSql +=sBed + " "+sOption;
        Open(sSql, db);
        if (!bOpen) return false;
        else return true;
        }
        /// <summary>
        /// The getters read the current row through dt.DefaultView at mPos and turn any failure,
        /// such as an unknown column, a cursor outside the rows or a DBNull that cannot be
        /// converted, into false, an empty string or 0, so a failed read looks like a stored
        /// default.
        /// </summary>
        public bool GetBool(string Key)
        {
            try
            {
                return Convert.ToBoolean(dt.DefaultView[mPos][Key]);
            }
            catch
            {
                return false;
            }
        }
        public string GetField(int Index)
        {
            try
            {
                return dt.DefaultView[mPos][Index].ToString();
            }
            catch
            {
                return "";
            }
        }
        public int GetFieldAsLong(int Index)
        {
            try
            {
                return Convert.ToInt32(dt.DefaultView[mPos][Index]);
            }
            catch
            {
                return 0;
            }
        }
        public bool GetFieldAsBool(int Index)
        {
            try
            {
                return Convert.ToBoolean(dt.DefaultView[mPos][Index]);
            }
            catch
            {
                return false;
            }
        }
        public int GetLong(string Key)
        {
            try
            {
                return Convert.ToInt32(dt.DefaultView[mPos][Key]);
            }
            catch
            {
                return 0;
            }
        }
        public int GetMax(string Key, string sTable, Connection conn)
        {
            return conn.GetMax(Key, sTable);
        }
        public string GetSQL()
        {
            return mSql;
        }
        /// <summary>
        /// Maps the column's CLR type to a col_Types code; Int32 and Int64 both count as integer,
        /// and any other type or an unknown column gives sdc_error.
        /// </summary>
        public int GetTyp(string Key)
        {
            try
            {
                Type t = dt.Columns[Key].DataType; 
                if (t == Type.GetType("System.String")) return (int)col_Types.sdc_string;
                if (t == Type.GetType("System.Int32") || t == Type.GetType("System.Int64")) return (int)col_Types.sdc_integer;
                if (t == Type.GetType("System.Boolean")) return (int)col_Types.sdc_boolean;
                if (t == Type.GetType("System.DateTime")) return (int)col_Types.sdc_time;
                return (int)col_Types.sdc_error;
            }
            catch
            {
                return (int)col_Types.sdc_error;
            }
        }

        /// <summary>
        /// Same mapping by column index, except that DateTime is not recognised here and yields
        /// sdc_error.
        /// </summary>
        public int GetTypLong(int Index)
        {
            try
            {
                Type t = dt.Columns[Index].DataType; 
                if (t == Type.GetType("System.String")) return (int)col_Types.sdc_string;
                if (t == Type.GetType("System.Int32") || t == Type.GetType("System.Int64")) return (int)col_Types.sdc_integer;
                if (t == Type.GetType("System.Boolean")) return (int)col_Types.sdc_boolean;
                return (int)col_Types.sdc_error;
            }
            catch
            {
                return (int)col_Types.sdc_error;
            }
        }
        /// <summary>
        /// On SQL Server the name PasswortKey is not read as a column; the value of Passwort is
        /// passed to MibelixCrypt.ExtractKey and its result returned.
        /// </summary>
        public string GetValue(string Key)
        {
            try
            {
                if (dbType == eDBType.SQL_Server)
                {
                    if (Key == "PasswortKey")
                        return MibelixCrypt.ExtractKey(dt.DefaultView[mPos]["Passwort"].ToString());
                    return dt.DefaultView[mPos][Key].ToString();
                }
                return dt.DefaultView[mPos][Key].ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Sets the cursor to 0 without checking; on an empty set EOF and BOF still report true.
        /// </summary>
        public void MoveFirst()
		{
			mPos = 0;
		}
		/// <summary>
		/// On an empty set this gives -1, which BOF reports.
		/// </summary>
		public void MoveLast()
		{
			mPos = mList.Count-1;
		}
		/// <summary>
		/// Stops at mList.Count, so repeated calls past the end stay at EOF.
		/// </summary>
		public void MoveNext()
		{
			if(mPos<mList.Count) mPos++;
		}
		/// <summary>
		/// Stops at -1, the BOF position.
		/// </summary>
		public void MovePrevious()
		{
			if(mPos>-1) mPos--;
		}
	    /// <summary>
	    /// Only an index from 1 to mList.Count-1 is taken; 0, negatives and too-large values all go
	    /// to 0, so MoveThis(7) on 5 rows lands on the first row.
	    /// </summary>
	    public void MoveThis(int row)
	    {
           if (row<mList.Count && row >0) mPos = row;
           else mPos = 0;
        }
        /// <summary>
        /// Records the back end, clears mTable so the new table is unnamed, and dispatches to the
        /// matching open. Back-end failures are handled inside those methods, so mSql is set even
        /// when the open failed, and only State tells the outcome. A null conn just shows a message
        /// box.
        /// </summary>
        public void Open(string SQL, Connection conn)
		{
            try
            {
                if(conn==null) 
                {
                    MessageBox.Show("Die Datenbank Connection = null" + Environment.NewLine + SQL, "MibelixRecordSet: Open");
                    return;
                }
                dbType = conn.DBType;
                mTable = "";
                if(dbType==eDBType.Sqlite) OpenSQLite(SQL, conn);
                else if(dbType==eDBType.Access) OpenADO(SQL, conn);
                else if (dbType == eDBType.SQL_Server) OpenSQLServer(SQL, conn);
                mSql = SQL;
            }
            catch {}
		}
        /// <summary>
        /// Like the other Open but names the new DataTable sTable; on the encrypted SQL Server path
        /// OpenSQLServer afterwards replaces mTable with "Optionen" or an empty string.
        /// </summary>
        public void Open(string SQL, string sTable, Connection conn)
		{
            try
            {
                if(conn==null) 
                {
                    MessageBox.Show("Die Datenbank Connection = null", "MibelixRecordSet: Open");
                    return;
                }
                mTable = sTable;
                dbType = conn.DBType;
                if(dbType==eDBType.Sqlite) OpenSQLite(SQL, conn);
                else if(dbType==eDBType.Access) OpenADO(SQL, conn);
                else if (dbType == eDBType.SQL_Server) OpenSQLServer(SQL, conn);
                mSql = SQL;
            }
            catch {}
		}
        /// <summary>
        /// Differs from Open only on SQL Server, where OpenSearchSQLServer applies the WHERE part
        /// in memory instead of on the server.
        /// </summary>
        public void OpenSearch(string SQL, Connection conn)
        {
            try
            {
                if (conn == null)
                {
                    MessageBox.Show("Die Datenbank Connection = null" + Environment.NewLine + SQL, "MibelixRecordSet: Open");
                    return;
                }
                dbType = conn.DBType;
                mTable = "";
                if (dbType == eDBType.Sqlite) OpenSQLite(SQL, conn);
                else if (dbType == eDBType.Access) OpenADO(SQL, conn);
                else if (dbType == eDBType.SQL_Server) OpenSearchSQLServer(SQL, conn);
                mSql = SQL;
            }
            catch { }
        }

        public int Position
        {
            get { return mPos; }
            set { mPos = value; }
        }
		/// <summary>
		/// Counts the rows visible in dt.DefaultView, which excludes rows marked Deleted and
		/// honours a Filter; 0 before any successful open.
		/// </summary>
		public int RecordCount
		{
			get 
			{
                if (mList==null) return 0;
				return dt.DefaultView.Count;
			}
		}
		/// <summary>
		/// Runs SQL and returns the first cell of the first row as an int: -1 for a null conn, 0
		/// for an unknown back end, an empty result, a null cell or any failure. It replaces this
		/// record set's dt, adapter and command, so getters on an open set then read the count
		/// result.
		/// </summary>
		public int SelectCount(string SQL, Connection conn)
		{
            if (conn == null) return -1;
            dbType = conn.DBType;
            if (dbType == eDBType.Sqlite) return SelectCountSQLite(SQL, conn);
            else if (dbType == eDBType.Access) return SelectCountADO(SQL, conn);
            else if (dbType == eDBType.SQL_Server) return SelectCountSQLServer(SQL, conn);
            else return 0;
		}
        
        /// <summary>
        /// The setters write into the row from CurrentRow in memory only, and Update saves it;
        /// failures such as an unknown column or a type mismatch are ignored.
        /// </summary>
        public void SetBool(string Key, bool value)
		{
            try { CurrentRow()[Key] = value; }
			catch {}
		}
		public void SetLong(string Key, int value)
		{
			try { CurrentRow()[Key] = value; }
			catch {}
		}
		/// <summary>
		/// Null becomes an empty string before the write. If the write fails an empty string is
		/// written instead; when the failure came from the row or column, that second write throws
		/// out of the method.
		/// </summary>
		public void SetValue(string Key, string value)
		{
			try
			{
                if(value == null) value = string.Empty;
                else if(value.Length<1) value = string.Empty;
				CurrentRow()[Key] = value;
			}
			catch 
			{
				CurrentRow()[Key] = string.Empty;
			}
		}
        public void SetField(int Key, string value)
        {
            try { CurrentRow()[Key] = value; }
            catch { }
        }

        public int State()
		{
			if (bOpen) return 1;
			else return 0;
		}
		/// <summary>
		/// Executes a statement that returns no rows on mConn's back end and leaves dt unchanged;
		/// mConn comes from a successful open, so one is needed first.
		/// </summary>
		public void SQL(string SQL)
		{
   
            dbType = mConn.DBType;
			if(dbType==eDBType.Sqlite) SQLSQLite(SQL);
			else if (dbType==eDBType.Access) SQLADO(SQL);
            else if (dbType == eDBType.SQL_Server) SQLSQLServer(SQL);
		}
		/// <summary>
		/// Writes pending changes of dt through the adapter of the last open, taking the back end
		/// from mConn rather than from dbType.
		/// </summary>
		public void Update()
		{
            dbType = mConn.DBType;
            if (dbType == eDBType.Sqlite) UpdateSQLite();
            else if (dbType == eDBType.Access) UpdateADO();
            else if (dbType == eDBType.SQL_Server) UpdateSQLServer();
		}
        /// <summary>
        /// Creates command and adapter on conn.consql and registers both on conn, which Close and
        /// the finalizer undo. Failures show a message box and leave bOpen, mList and the cursor as
        /// they were.
        /// </summary>
        private void OpenSQLite(string SQL, Connection conn)
		{
            try
            {
                if (conn == null) return;
                cmdlite = new System.Data.SQLite.SQLiteCommand(SQL, conn.consql);
                sdalite = new System.Data.SQLite.SQLiteDataAdapter(cmdlite);
                conn.Adaptor = sdalite;
                conn.Command = cmdlite;
                dt = new DataTable(mTable);
                sdalite.SelectCommand = cmdlite;
                sdalite.Fill(dt);
                sdalite.Update(dt);
                mList = dt.Rows;
                mCols = dt.Columns.Count;
                mConn = conn;
                mPos = 0;
                bOpen = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "MibelixRecordSet: OpenSQLite");
            }
		}
        /// <summary>
        /// For a query such as select count(*), a first cell of "17" yields 17.
        /// </summary>
        private int SelectCountSQLite(string SQL, Connection conn)
		{
            try
            {
                cmdlite = new System.Data.SQLite.SQLiteCommand(SQL, conn.consql);
                sdalite = new System.Data.SQLite.SQLiteDataAdapter(cmdlite);
                dt = new DataTable();
                sdalite.SelectCommand = cmdlite;
                sdalite.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0][0].ToString() != "") return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
            }
            catch { }

            return 0;
		}
        /// <summary>
        /// Uses a new command on mConn.consql, disposed after the call; errors are rethrown with
        /// the statement text.
        /// </summary>
        private void SQLSQLite(string SQL)
		{
			try
			{
                using (var kmd = mConn.consql.CreateCommand())
                {
                    kmd.CommandText = SQL;
                    kmd.ExecuteNonQuery();
                }
			}
            catch (Exception e)
            {
                throw new Exception("MibelixRecordSet: SQLSQLite" + Environment.NewLine + SQL + Environment.NewLine + e.Message, e);
            }
		}
        /// <summary>
        /// The builder, kept alive while Update runs, supplies the statements for changed, added
        /// and deleted rows; RefreshSchema makes it rebuild them from the current select. All
        /// changes are then accepted in memory.
        /// </summary>
        private void UpdateSQLite()
		{
			if(dt==null) return;
            using (var cmdBuilder = new System.Data.SQLite.SQLiteCommandBuilder(sdalite)) // this is mandatory!!!!!
            {
                try
                {
                    cmdBuilder.RefreshSchema();
                    sdalite.UpdateCommand = cmdBuilder.GetUpdateCommand();
                    sdalite.Update(dt);
                    dt.AcceptChanges();
                }
                catch (Exception e)
                {
                    throw new Exception("MibelixRecordSet: UpdateSQLite" + Environment.NewLine + mSql + Environment.NewLine + e.Message, e);
                }
            }
		}
        /// <summary>
        /// Like OpenSQLite for OleDb on conn.conado, but the command and adapter are not registered
        /// on conn and every failure is swallowed without a message.
        /// </summary>
        private void OpenADO(string SQL, Connection conn)
        {
            try
            {
                if (conn == null) return;
                cmdado = new System.Data.OleDb.OleDbCommand(SQL, conn.conado);
                sdaado = new System.Data.OleDb.OleDbDataAdapter(cmdado);
                dt = new DataTable(mTable);
                sdaado.SelectCommand = cmdado;
                sdaado.Fill(dt);
                sdaado.Update(dt);
                mList = dt.Rows;
                mCols = dt.Columns.Count;
                mConn = conn;
                mPos = 0;
                bOpen = true;
            }
            catch { }
        }
        private void SQLADO(string SQL)
        {
			try
			{
                using (var cmd = mConn.conado.CreateCommand())
                {
                    cmd.CommandText = SQL;
                    cmd.ExecuteNonQuery();
                }
			}
			catch (Exception e)
			{
                throw new Exception("MibelixRecordSet: SQLADO" + Environment.NewLine + SQL + Environment.NewLine + e.Message, e);
			}
        }
        /// <summary>
        /// No explicit AcceptChanges follows; the adapter accepts each row it writes by default.
        /// </summary>
        private void UpdateADO()
        {
            using (var cmdBuilder = new System.Data.OleDb.OleDbCommandBuilder(sdaado)) // this is mandatory!!!!!
            {
                try
                {
                    sdaado.Update(dt);
                }
                catch (Exception e)
                {
                    throw new Exception("MibelixRecordSet: UpdateADO" + Environment.NewLine + mSql + Environment.NewLine + e.Message, e);
                }
            }
        }
        private int SelectCountADO(string SQL, Connection conn)
        {
            try
            {
                cmdado = new System.Data.OleDb.OleDbCommand(SQL, conn.conado);
                sdaado = new System.Data.OleDb.OleDbDataAdapter(cmdado);
                dt = new DataTable();
                sdaado.SelectCommand = cmdado;
                sdaado.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0][0].ToString() != "") return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
            }
            catch { }

            return 0;
        }
        /// <summary>
        /// Queries take the unencrypted path unless the connection has SQLCrypt set or the text
        /// contains Optionen. Otherwise the table is filled, for Optionen the standard key is set,
        /// then the table is decrypted and replaces dt; only then is Passwort of the Optionen row
        /// given to ExtractAndSetKey, so later decryptions use that key. Opening Optionen also runs
        /// the version check; an exception from it ends the open with a message box and bOpen
        /// unchanged.
        /// </summary>
        private void OpenSQLServer(string SQL, Connection conn)
        {
            try
            {
                if (conn == null) return;
                if (!conn.SQLCrypt && SQL.IndexOf("Optionen") < 0)
                {
                    OpenSQLServerNoCrypt(SQL, conn);
                    return;
                }
                cmdserver = new System.Data.SqlClient.SqlCommand(SQL, conn.conserver);
                sdaserver = new System.Data.SqlClient.SqlDataAdapter(cmdserver);
                dt = new DataTable(mTable);
                sdaserver.SelectCommand = cmdserver;
                sdaserver.Fill(dt);
                sdaserver.Update(dt);
                if (SQL.IndexOf("Optionen") > 0)
                {
                    mTable = "Optionen";
                    MibelixCrypt.SetStandardKey();
                }
                else mTable = "";
                dt = MibelixCrypt.DecryptDataTable(dt);
                if (SQL.IndexOf("Optionen") > 0)
                {
                    MibelixCrypt.ExtractAndSetKey(dt.DefaultView[mPos]["Passwort"].ToString());
                }
                mList = dt.Rows;
                mCols = dt.Columns.Count;
                mConn = conn;
                mPos = 0;
                mSql = SQL;
                if (SQL.IndexOf("Optionen") > 0) CheckSQLServerVersion(conn);
                bOpen = true;
                mCrypt = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(SQL + Environment.NewLine + e.Message, "MibelixRecordSet: OpenSQLServer");
            }
        }
        private void OpenSQLServerNoCrypt(string SQL, Connection conn)
        {
            try
            {
                if (conn == null) return;
                cmdserver = new System.Data.SqlClient.SqlCommand(SQL, conn.conserver);
                sdaserver = new System.Data.SqlClient.SqlDataAdapter(cmdserver);
                dt = new DataTable(mTable);
                sdaserver.SelectCommand = cmdserver;
                sdaserver.Fill(dt);
                sdaserver.Update(dt);
                mList = dt.Rows;
                mCols = dt.Columns.Count;
                mConn = conn;
                mPos = 0;
                mSql = SQL;
                if (SQL.IndexOf("Optionen") > 0) CheckSQLServerVersion(conn);
                bOpen = true;
                mCrypt = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "MibelixRecordSet: OpenSQLServerNoCrypt");
            }
        }
        /// <summary>
        /// Splits the uppercased SQL: the select up to the table name after FROM goes to the
        /// server, and everything after WHERE becomes a DataView filter applied once the whole
        /// table is decrypted in memory, so it compares decrypted values. select * from Kunden
        /// where Name like 'A%' sends SELECT * FROM KUNDEN and filters with NAME LIKE 'A%'. The
        /// table name must be followed by a space.
        /// </summary>
        private void OpenSearchSQLServer(string SQL, Connection conn)
        {
            try
            {
                if (conn == null) return;
                if (!conn.SQLCrypt)
                {
                    OpenSearchSQLServerNoCrypt(SQL, conn);
                    return;
                }
                // Literals in the filter are uppercased too; DataTable comparisons ignore case
                // unless CaseSensitive is set.
                SQL = SQL.ToUpper();
                int x = SQL.IndexOf("FROM ");
                if (x < 0) return;
                int y = x + 5;
                int z = SQL.IndexOf(" ", y + 2);
                string sTable = SQL.Substring(y, z - y);
                string sQuery = SQL.Substring(0, z);
                int p = SQL.IndexOf("WHERE ");
                string sFilter = SQL.Substring(p + 6);
                cmdserver = new System.Data.SqlClient.SqlCommand(sQuery, conn.conserver);
                sdaserver = new System.Data.SqlClient.SqlDataAdapter(cmdserver);
                dt = new DataTable(mTable);
                sdaserver.SelectCommand = cmdserver;
                sdaserver.Fill(dt);
                sdaserver.Update(dt);
                if (SQL.IndexOf("OPTIONEN") > 0)
                {
                    mTable = "Optionen";
                    MibelixCrypt.SetStandardKey();
                }
                else mTable = "";
                dt = MibelixCrypt.DecryptDataTable(dt);
                
                if (SQL.IndexOf("OPTIONEN") > 0)
                {
                    MibelixCrypt.ExtractAndSetKey(dt.DefaultView[mPos]["Passwort"].ToString());
                }
                Filter(sFilter);
                mCols = dt.Columns.Count;
                mConn = conn;
                mPos = 0;
                mSql = SQL;
                bOpen = true;
                mCrypt = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "MibelixRecordSet: OpenSearchSQLServer");
            }
        }
        /// <summary>
        /// Same splitting as OpenSearchSQLServer without decryption: the whole table is fetched and
        /// the WHERE part still runs in memory as a DataView filter.
        /// </summary>
        private void OpenSearchSQLServerNoCrypt(string SQL, Connection conn)
        {
            try
            {
                if (conn == null) return;
                SQL = SQL.ToUpper();
                int x = SQL.IndexOf("FROM ");
                if (x < 0) return;
                int y = x + 5;
                int z = SQL.IndexOf(" ", y + 2);
                string sTable = SQL.Substring(y, z - y);
                string sQuery = SQL.Substring(0, z);
                int p = SQL.IndexOf("WHERE ");
                string sFilter = SQL.Substring(p + 6);
                cmdserver = new System.Data.SqlClient.SqlCommand(sQuery, conn.conserver);
                sdaserver = new System.Data.SqlClient.SqlDataAdapter(cmdserver);
                dt = new DataTable(mTable);
                sdaserver.SelectCommand = cmdserver;
                sdaserver.Fill(dt);
                sdaserver.Update(dt);
                Filter(sFilter);
                mCols = dt.Columns.Count;
                mConn = conn;
                mPos = 0;
                mSql = SQL;
                bOpen = true;
                mCrypt = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "MibelixRecordSet: OpenSearchSQLServerNoCrypt");
            }
        }
        private int SelectCountSQLServer(string SQL, Connection conn)
        {
            try
            {
                cmdserver = new System.Data.SqlClient.SqlCommand(SQL, conn.conserver);
                sdaserver = new System.Data.SqlClient.SqlDataAdapter(cmdserver);
                dt = new DataTable();
                sdaserver.SelectCommand = cmdserver;
                sdaserver.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0][0].ToString() != "") return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
            }
            catch { }

            return 0;
        }
        private void SQLSQLServer(string SQL)
        {
            try
            {
                using (var cmd = mConn.conserver.CreateCommand())
                {
                    cmd.CommandText = SQL;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                throw new Exception("MibelixRecordSet: SQLSQLServer" + Environment.NewLine + SQL + Environment.NewLine + e.Message, e);
            }
        }
        /// <summary>
        /// Encrypted connections and the Optionen table go through crypt, write, decrypt: dt is
        /// replaced by CryptDataTable's result, written, then replaced by DecryptDataTable's
        /// result. For Optionen the standard key is set before encrypting and the key from its
        /// Passwort set again after decrypting, as on open. Other tables on a plain connection use
        /// UpdateSQLServerNoCrypt.
        /// </summary>
        private void UpdateSQLServer()
        {
            if (dt == null) return;
            if (!mConn.SQLCrypt && mTable!="Optionen")
            {
                UpdateSQLServerNoCrypt();
                return;
            }
            using (var scb = new System.Data.SqlClient.SqlCommandBuilder(sdaserver))
            {
                try
                {
                    scb.RefreshSchema();
                    sdaserver.UpdateCommand = scb.GetUpdateCommand();
                    if (mTable == "Optionen")
                    {
                        MibelixCrypt.SetStandardKey();
                    }
                    dt = MibelixCrypt.CryptDataTable(dt);
                    sdaserver.Update(dt);
                    dt = MibelixCrypt.DecryptDataTable(dt);
                    if (mTable == "Optionen")
                    {
                        MibelixCrypt.ExtractAndSetKey(dt.DefaultView[mPos]["Passwort"].ToString());
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("MibelixRecordSet: UpdateSQLServer" + Environment.NewLine + mSql + Environment.NewLine + e.Message, e);
                }
            }
        }
        /// <summary>
        /// Plain write through the adapter with a fresh builder; unlike UpdateSQLite no
        /// AcceptChanges is called, the adapter accepting written rows by default.
        /// </summary>
        public void UpdateSQLServerNoCrypt()
        {
            if (dt == null) return;
            using (var scb = new System.Data.SqlClient.SqlCommandBuilder(sdaserver))
            {
                try
                {
                    scb.RefreshSchema();
                    sdaserver.UpdateCommand = scb.GetUpdateCommand();
                    sdaserver.Update(dt);
                }
                catch (Exception e)
                {
                    throw new Exception("MibelixRecordSet: UpdateSQLServerNoCrypt" + Environment.NewLine + mSql + Environment.NewLine + e.Message, e);
                }
            }
        }
        /// <summary>
        /// Reads Flags of the current Optionen row; 0 on an encrypted connection starts the
        /// conversion, 1 and any other value do nothing.
        /// </summary>
        private void CheckSQLServerVersion(Connection conn)
        {
            int iVer = GetLong("Flags");
            switch (iVer)
            {
                case 0:
                    if (conn.SQLCrypt)
                        ConvertSQLServer0_1(conn);
                    break;
                case 1:
                    break;
            }
        }
        /// <summary>
        /// Loads every Benutzer row, replaces each Rechte value with MibelixCrypt.Crypt(value, 0)
        /// and writes the table back, and only then stores MibelixCrypt.SQL_SERVER_VERSION in Flags
        /// and saves the Optionen row. If writing Benutzer fails, the exception leaves Flags at 0,
        /// so the conversion runs again on the next open.
        /// </summary>
        private void ConvertSQLServer0_1(Connection conn)
        {
            try
            {
                var cmd = new System.Data.SqlClient.SqlCommand("Select * from Benutzer", conn.conserver);
                var sda = new System.Data.SqlClient.SqlDataAdapter(cmd);
                var tbl = new DataTable();
                sda.SelectCommand = cmd;
                sda.Fill(tbl);
                sda.Update(tbl);
                DataRowCollection liste = tbl.Rows;
                int cnt = tbl.Rows.Count;
                string st = "";
                for(int i=0;i<cnt;i++)
                {
                    // Reading through DefaultView[i] and writing to liste[i] reach the same row
                    // because the fresh table has no filter or sort.
                    st = tbl.DefaultView[i]["Rechte"].ToString();
                    st = MibelixCrypt.Crypt(st, 0);
                    liste[i]["Rechte"] = st;
                }
                using (var cmdb = new System.Data.SqlClient.SqlCommandBuilder(sda))
                {
                    try
                    {
                        cmdb.RefreshSchema();
                        sda.UpdateCommand = cmdb.GetUpdateCommand();
                        sda.Update(tbl);
                    }
                    catch (Exception e)
                    {
                        throw new Exception("MibelixRecordSet: ConvertSQLServer0_1_Inner" + Environment.NewLine + mSql + Environment.NewLine + e.Message, e);
                    }
                }
                SetLong("Flags", MibelixCrypt.SQL_SERVER_VERSION);
                UpdateSQLServer();

            }
            catch (Exception e)
            {
                throw new Exception("MibelixRecordSet: ConvertSQLServer0_1_Outer" + Environment.NewLine + mSql + Environment.NewLine + e.Message, e);
            }
        }
        #endregion
    }
}
