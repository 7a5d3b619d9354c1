/*
 * Gives a cursor-style record set over a DataTable filled from either a SQLite or an OleDb
 * database, and exposes it to late-bound COM callers through the IRSHelper dispatch interface.
 * Open picks the backend from conn.IsSQLite(), fills dt, and sets mList, mCols and mPos; getters
 * then read dt.DefaultView at mPos, and setters write into the row that CurrentRow resolves.
 * Update, Delete and DeleteCommit send pending row changes back. For SQLite they rebuild an
 * adapter from the saved select text mSql with a command builder; for OleDb they reuse the adapter
 * Open kept. SQLite work shares the static Params state (DBPath, Password, bBeginTrans, mConn),
 * and Open or SetDataSource must come before any navigation, read or write.
 */
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Mibelix.Banco.Db
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients reach these members only through IRSHelper.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("E66D0B3E-B043-4D64-9D9E-A6538CB6826F")]
    public class RecordSet : IRSHelper, IDisposable
    {
        /// <summary>
        /// The rows the cursor walks: normally dt.Rows, but Filter points it at the rows of a
        /// filtered copy. CurrentRow tests which case holds.
        /// </summary>
        private DataRowCollection mList;
        /// <summary>
        /// The SQLite adapter and command are rebuilt for each open, write or count, and are
        /// disposed on the normal paths. These fields just hold the latest pair.
        /// </summary>
        private SQLiteDataAdapter sdalite;
        private SQLiteCommand cmdlite;

        /// <summary>
        /// The OleDb adapter and command live on after OpenADO so UpdateADO, Delete and
        /// DeleteCommit can attach a command builder to the same adapter.
        /// </summary>
        private OleDbDataAdapter sdaado;
        private OleDbCommand cmdado;
        /// <summary>
        /// The table every read and write goes through; Open replaces it each time.
        /// </summary>
        private DataTable dt;
        private DataSet ds;

        /// <summary>
        /// Leaves dt and mList null, so Open or SetDataSource must run before any navigation or
        /// field access.
        /// </summary>
        public RecordSet()
        {
        }

        /// <summary>
        /// Open swallows its failures, so check State() afterwards to learn whether rows were
        /// loaded.
        /// </summary>
        public RecordSet(string SQL, Connection conn)
        {
            Open(SQL, conn);
        }

        /// <summary>
        /// sTable becomes the DataTable's name.
        /// </summary>
        public RecordSet(string SQL, string sTable, Connection conn)
        {
            Open(SQL, sTable, conn);
        }

        /// <summary>
        /// Runs on the finalizer thread: clears the row list and disposes whichever adapter pair
        /// belongs to the active backend, and for SQLite also runs Close when still open.
        /// </summary>
        ~RecordSet()
        {
            if (mList != null)
                mList.Clear();
            if (mbisSQLite)
            {
                if (sdalite != null)
                    sdalite.Dispose();
                if (cmdlite != null)
                    cmdlite.Dispose();
                if (bOpen)
                    Close();
            }
            else
            {
                if (sdaado != null)
                    sdaado.Dispose();
                if (cmdado != null)
                    cmdado.Dispose();
            }
        }

        /// <summary>
        /// Releases nothing directly; it forces a full collection and blocks until pending
        /// finalizers, including the one above for unreachable instances, have run.
        /// </summary>
        public void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Appends an empty in-memory row, resets mList to dt.Rows (so any Filter view is dropped)
        /// and parks the cursor on the new row. Example: 3 rows gives a new row at index 3 and mPos
        /// 3. Nothing reaches the database until Update.
        /// </summary>
        public void AddNew()
        {
            dt.Rows.Add();
            mList = dt.Rows;

            mPos = mList.Count - 1;
        }

        /// <summary>
        /// sKey and sTable are not used, and the result is 0 in every case.
        /// </summary>
        public int AddNew(string sKey, string sTable)
        {
            AddNew();
            return 0;
        }

        /// <summary>
        /// True when the cursor is before the first row or there are no rows. MovePrevious from 0
        /// gives -1, which is BOF.
        /// </summary>
        public bool BOF
        {
            get
            {
                if ((mPos < 0) || (mList.Count < 1))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Set by the open helpers from the filled table's columns and reset to 0 by Close.
        /// </summary>
        public int ColumnCount
        {
            get { return mCols; }
        }

        /// <summary>
        /// All steps share one try whose catch ignores failures. If any step throws, the later
        /// ones, including resetting mCols and bOpen, are skipped.
        /// </summary>
        public void Close()
        {
            try
            {
                dt.Clear();
                if (!mbisSQLite)
                {
                    sdaado.Dispose();
                    cmdado.Dispose();
                }
                if (dt != null)
                    dt.Dispose();

                mList.Clear();
                mCols = 0;
                bOpen = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the live table, so changes made by the caller are seen by this record set.
        /// </summary>
        public DataTable DataSource()
        {
            return dt;
        }

        /// <summary>
        /// Only dt is replaced; mList, mCols and mPos keep their old values. Getters and CurrentRow
        /// then use the new table's DefaultView.
        /// </summary>
        public void SetDataSource(DataTable d)
        {
            dt = d;
        }

        public DataSet DataSet()
        {
            return ds;
        }

        /// <summary>
        /// Does nothing at EOF. DataRow.Delete only marks the row Deleted, and the row stays in
        /// dt.Rows until AcceptChanges. With bCommit, a command builder lets the adapter send a
        /// DELETE for it. A builder needs mSql to select from one table including a key column.
        /// </summary>
        public void Delete(bool bCommit = true)
        {
            if (EOF)
                return;

            try
            {
                // 20.01.11, 16.04.11
                Connection conLite = new Connection();
                CurrentRow().Delete();
                if (bCommit)
                {
                    if (mbisSQLite)
                    {
                        if (Params.bBeginTrans)
                        {
                            // In transaction mode the shared Params.mConn is used, so the delete
                            // runs inside the transaction its owner later commits or rolls back.
                            cmdlite = new SQLiteCommand(mSql, Params.mConn.consql);
                        }
                        else
                        {
                            // WaitToOpenDB runs before opening, as everywhere else a fresh SQLite
                            // connection is opened in this class.
                            Params.WaitToOpenDB();
                            conLite.Open(Params.DBPath, Params.Password);
                            conLite.consql.Open();
                            cmdlite = new SQLiteCommand(mSql, conLite.consql);
                        }
                        // ende 20.01.11
                        sdalite = new SQLiteDataAdapter(cmdlite);
                        // Constructing the builder attaches it to the adapter, so Update can
                        // produce a DELETE command for rows marked Deleted.
                        SQLiteCommandBuilder builder = new SQLiteCommandBuilder(sdalite);
                        sdalite.Update(dt);
                        builder.Dispose();
                        sdalite.Dispose(); // 20.01.11
                        cmdlite.Dispose(); // 20.01.11
                        conLite.Close();
                        conLite.Dispose();
                    }
                    else
                    {
                        // The OleDb path reuses the adapter kept by OpenADO.
                        OleDbCommandBuilder builder = new OleDbCommandBuilder(sdaado);
                        sdaado.Update(dt);
                    }
                }
                // Without commit the row stays marked Deleted, to be written later by
                // DeleteCommit. With commit, AcceptChanges removes it from dt.Rows.
                if (bCommit)
                    dt.AcceptChanges();
                mList = dt.Rows;
            }
            catch (Exception ex)
            {
                // Wraps the failure with a prefix and keeps the original as the inner exception.
                throw new Exception("MibelixRecordSet: Delete, " + Environment.NewLine + ex.Message, ex);
            }
        }

        /// <summary>
        /// The index is not range-checked. A value at or past the row count makes Delete return at
        /// EOF.
        /// </summary>
        public void Delete(int row, bool bCommit = true)
        {
            mPos = row;
            Delete(bCommit);
        }

        /// <summary>
        /// AcceptChanges marks every current row Unchanged. Deletions marked after this call, with
        /// Delete(false), are then written by DeleteCommit, and any earlier unsaved edits or added
        /// rows are no longer sent.
        /// </summary>
        public void DeleteBegin()
        {
            dt.AcceptChanges();
        }

        /// <summary>
        /// Writes every pending change in dt, not only deletions, then accepts them and puts the
        /// cursor on the last remaining row.
        /// </summary>
        public void DeleteCommit()
        {
            if (mbisSQLite)
            {
                // Open disposed its adapter, so the rows are written through a new one, as in Update.
                UpdateSQLite();
            }
            else
            {
                // Same reuse of the OpenADO adapter as in Delete.
                OleDbCommandBuilder builder = new OleDbCommandBuilder(sdaado);
                sdaado.Update(dt);
            }
            dt.AcceptChanges();
            mList = dt.Rows;
            // With no rows left this gives -1, where BOF is true.
            mPos = mList.Count - 1;
        }

        /// <summary>
        /// False only when mPos is below the row count and at least one row exists. With 3 rows,
        /// mPos 3 is EOF but mPos -1 is not. A null mList throws inside the try and reads as EOF.
        /// </summary>
        public bool EOF
        {
            get
            {
                try
                {
                    if ((mPos < mList.Count) && (mList.Count >= 1))
                        return false;
                    else
                        return true;
                }
                catch
                {
                    return true;
                }
            }
            set
            {
                // The assigned value is ignored; any assignment moves the cursor one past the last
                // row.
                mPos = mList.Count;
            }
        }

        /// <summary>
        /// RowFilter takes a DataView expression such as "Ort = 'X'", and CaseSensitive false makes
        /// its string tests ignore case. mList points at a filtered copy, while getters, setters
        /// and RecordCount keep using dt's filtered DefaultView.
        /// </summary>
        public void Filter(string sFilter)
        {
            dt.CaseSensitive = false;
            dt.DefaultView.RowFilter = sFilter;
            DataTable d = dt.DefaultView.ToTable();
            mList = d.Rows;
        }

        /// <summary>
        /// Unfiltered, the cursor indexes dt.Rows directly. Filtered, mPos goes through DefaultView
        /// to the matching row of dt, so edits land in dt and not in the copy.
        /// </summary>
        private DataRow CurrentRow()
        {
            if (mList == dt.Rows)
                return mList[mPos];
            return dt.DefaultView[mPos].Row;
        }

        /// <summary>
        /// Builds and opens a WHERE query. Plain terms match any field. All "+" terms form one OR
        /// group that must also hold, and each "-" term must be absent from every field. Table,
        /// Fields and sOption are inserted as given; only single quotes in terms are doubled.
        /// Example: Fields "A B", Search "x +y -z" gives "(A like '%x%' or B like '%x%' ) and (A
        /// like '%y%' or B like '%y%' )and (A not like '%z%' and B not like '%z%' )".
        /// </summary>
        public bool Search(Connection db, string Table, string Fields, string Search, string sOption = "")
        {
            string sql = "Select * from " + Table + " where (";
            string sOR = "";
            string[] searchfields;
            List<string> SearchString;
            List<string> SearchPlus;
            List<string> SearchMinus;
            string[] spalte;

            // Felderkennung
            string f = Fields;
            // Fields are separated by single spaces, so two spaces in a row produce an empty field
            // name.
            searchfields = f.Split(' ');
            if (searchfields.Count() == 0)
                return false;

            // Filter erstellen
            SearchString = new List<string>();
            SearchPlus = new List<string>();
            SearchMinus = new List<string>();

            // alle Sucheingaben durchgehen und zuweisen, ob positiv, negativ oder allgemein suchend
            spalte = Search.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in spalte)
            {
                // Every entry has at least one character because empty entries were removed. A
                // lone "+" adds an empty term, giving like '%%'.
                if (s[0] == '+')
                    SearchPlus.Add(s.Substring(1));
                else
                {
                    if (s[0] == '-')
                        SearchMinus.Add(s.Substring(1));
                    else
                        SearchString.Add(s);
                }
            }
            // SQL-String zum Suchen erzeugen
            foreach (string str in SearchString)
            {
                foreach (string fs in searchfields)
                {
                    sOR += fs + " like '%" + str.Replace("'", "''") + "%' or ";
                }
            }
            // Cuts the trailing "or " (3 characters). With no plain terms the first group becomes
            // "1=1", so only the +/- groups restrict the rows.
            sOR = (sOR.Length > 0 ? sOR.Substring(0, sOR.Length - 3) : "1=1") + ") ";
            if (SearchPlus.Count > 0)
            {
                sOR += "and (";
                foreach (string s in SearchPlus)
                {
                    foreach (string fs in searchfields)
                    {
                        sOR += fs + " like '%" + s.Replace("'", "''") + "%' or ";
                    }
                }
                // Again cuts the trailing "or ".
                sOR = sOR.Substring(0, sOR.Length - 3) + ")";
            }
            if (SearchMinus.Count > 0)
            {
                sOR += "and (";
                foreach (string s in SearchMinus)
                {
                    foreach (string fs in searchfields)
                    {
                        sOR += fs + " not like '%" + s.Replace("'", "''") + "%' and ";
                    }
                }
                // Cuts the trailing "and " (4 characters).
                sOR = sOR.Substring(0, sOR.Length - 4) + ")";
            }
            // Reset first so the result reflects only this Open, which reports failure by leaving
            // bOpen false rather than by throwing.
            bOpen = false;
            sql = sql + sOR + " " + sOption;
            Open(sql, db);
            if (!bOpen)
                return false;
            return true;
        }

        /// <summary>
        /// Like every getter here, reads dt.DefaultView at mPos, so a Filter changes which row is
        /// read. Any failure, such as a bad position, an unknown column or DBNull, yields false.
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

        /// <summary>
        /// DBNull converts to "", and a bad index or position also gives "".
        /// </summary>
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

        /// <summary>
        /// Returns int despite the name. Int64 values outside the Int32 range throw and come back
        /// as 0.
        /// </summary>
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

        /// <summary>
        /// Same conversion and fallback to 0 as GetFieldAsLong, by column name.
        /// </summary>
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

        /// <summary>
        /// Copies conn's path and password into the static Params, so later SQLite calls use this
        /// database. Opens its own connection and returns MAX(Key). On an empty table MAX yields
        /// one NULL row, which ToString turns into "", so the result is 0. The local dt hides the
        /// field, so the record set's own table is untouched.
        /// </summary>
        public int GetMax(string Key, string sTable, Connection conn)
        {
            Connection con = new Connection();
            try
            {
                int value = 0;

                Params.DBPath = conn.DBPath();
                Params.Password = conn.Password();
                Params.WaitToOpenDB();
                con.Open(Params.DBPath, Params.Password);
                con.consql.Open();
                cmdlite = new SQLiteCommand("Select Max(" + Key + ") from " + sTable, con.consql);
                sdalite = new SQLiteDataAdapter(cmdlite);
                DataTable dt = new DataTable();
                sdalite.SelectCommand = cmdlite;
                sdalite.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    // 11.06.11
                    if (dt.Rows[0][0].ToString() != "")
                    {
                        // 30.09.08
                        value = Convert.ToInt32(dt.Rows[0][0].ToString());
                    }
                    // For the ID column of the table last served by con, the result is raised past
                    // con.LastID. Example: LastID 7 and MAX 5 give 8, which is then stored as
                    // LastID.
                    if ((sTable == con.LastTable) && (Key == "ID"))
                        if (value <= con.LastID)
                            value = con.LastID + 1;
                    con.LastID = value;
                    con.LastTable = sTable;
                    sdalite.Dispose();
                    cmdlite.Dispose();
                    con.Close();
                    return value;
                }
                sdalite.Dispose();
                cmdlite.Dispose();
                con.Close();
            }
            catch (Exception ex)
            {
                con.Close();
                // The connection is closed before the wrapped exception is thrown.
                throw new Exception("MibelixRecordSet: GetMaxID" + Environment.NewLine + ex.Message, ex);
            }
            return 0;
        }

        public string GetSQL()
        {
            return mSql;
        }

        /// <summary>
        /// Type.GetType("System.String") is typeof(string). An unknown column name makes
        /// Columns[Key] null, the DataType access throws, and the result is -1. Types such as
        /// Double, DateTime or Int16 also give -1.
        /// </summary>
        public int GetTyp(string Key)
        {
            //http://msdn.microsoft.com/de-de/library/system.type.aspx
            try
            {
                //0=String
                //1=Int32, Int64
                //2=Boolean
                //-1=Error
                Type t = dt.Columns[Key].DataType;
                if (t == Type.GetType("System.String"))
                    return 0;
                if ((t == Type.GetType("System.Int32")) || (t == Type.GetType("System.Int64")))
                    return 1;
                if (t == Type.GetType("System.Boolean"))
                    return 2;
                return -1;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Same codes as GetTyp, looked up by column index. An index out of range gives -1.
        /// </summary>
        public int GetTypLong(int Index)
        {
            //http://msdn.microsoft.com/de-de/library/system.type.aspx
            try
            {
                //0=String
                //1=Int32, Int64
                //2=Boolean
                //-1=Error

                Type t = dt.Columns[Index].DataType;
                if (t == Type.GetType("System.String"))
                    return 0;
                if ((t == Type.GetType("System.Int32")) || (t == Type.GetType("System.Int64")))
                    return 1;
                if (t == Type.GetType("System.Boolean"))
                    return 2;
                return -1;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// DBNull becomes "", and any failure also returns "".
        /// </summary>
        public string GetValue(string Key)
        {
            try
            {
                return dt.DefaultView[mPos][Key].ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Sets 0 even when there are no rows; EOF is then true.
        /// </summary>
        public void MoveFirst()
        {
            mPos = 0;
        }

        /// <summary>
        /// Gives -1 on an empty list.
        /// </summary>
        public void MoveLast()
        {
            mPos = mList.Count - 1;
        }

        /// <summary>
        /// Stops at Count, the EOF position, so repeated calls never run further past the end.
        /// </summary>
        public void MoveNext()
        {
            if (mPos < mList.Count)
                mPos++;
        }

        /// <summary>
        /// Stops at -1, the BOF position.
        /// </summary>
        public void MovePrevious()
        {
            if (mPos > -1)
                mPos--;
        }

        /// <summary>
        /// Only 1 to Count-1 is taken as given; 0, negatives and values at or past Count all land
        /// on 0. Example: with 5 rows, MoveThis(3) gives 3 and MoveThis(7) gives 0.
        /// </summary>
        public void MoveThis(int row)
        {
            if ((row >= mList.Count) || (row <= 0))
                mPos = 0;
            else
                mPos = row;
        }

        /// <summary>
        /// mTable is cleared, so the filled table has no name. Exceptions, including ones from
        /// IsSQLite, are swallowed, so success shows only through State(). mSql is saved because
        /// Update and Delete rebuild the SQLite adapter from it.
        /// </summary>
        public void Open(string SQL, Connection conn)
        {
            try
            {
                if (conn == null)
                {
                    System.Windows.Forms.MessageBox.Show("Die Datenbank Connection = null", "MibelixRecordSet: Open");
                    return;
                }
                // 16.08.08
                mbisSQLite = conn.IsSQLite();
                mTable = "";

                if (mbisSQLite)
                    OpenSQLite(SQL, conn);
                else
                    OpenADO(SQL, conn);

                mSql = SQL;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as Open(SQL, conn), but names the DataTable sTable.
        /// </summary>
        public void Open(string SQL, string sTable, Connection conn)
        {
            try
            {
                if (conn == null)
                {
                    System.Windows.Forms.MessageBox.Show("Die Datenbank Connection = null", "MibelixRecordSet: Open");
                    return;
                }
                // 16.08.08
                mTable = sTable;
                mbisSQLite = conn.IsSQLite();
                if (mbisSQLite)
                    OpenSQLite(SQL, conn);
                else
                    OpenADO(SQL, conn);

                mSql = SQL;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills dt and then lets go of the database. The adapter and command are disposed and the
        /// connection closed, so later writes must rebuild an adapter from mSql. A failure is shown
        /// in a message box instead of being thrown, and bOpen is not set.
        /// </summary>
        private void OpenSQLite(string SQL, Connection conn)
        {
            // 20.01.11
            Connection conLite = new Connection();
            try
            {
                if (conn == null)
                    return;

                // Stores the path and password in Params so later Update, Delete and SQL calls
                // reach the same database.
                Params.DBPath = conn.DBPath();
                Params.Password = conn.Password();

                // 16.04.11 - BLZ nicht im BeginTransRS-Modus, weil GetMax einen Gleichzeitigkeitsfehler verursacht
                if ((Params.bBeginTrans) && (Params.DBPath.IndexOf("blz.ai7") < 0))
                {
                    mSql = SQL;
                    cmdlite = new SQLiteCommand(mSql, Params.mConn.consql);
                }
                else
                {
                    Params.WaitToOpenDB();
                    conLite.Open(Params.DBPath, Params.Password);
                    conLite.consql.Open();
                    cmdlite = new SQLiteCommand(SQL, conLite.consql);
                }
                // Releases the adapter left from an earlier call before replacing it.
                if (sdalite != null)
                    sdalite.Dispose();
                sdalite = new SQLiteDataAdapter(cmdlite);
                dt = new DataTable(mTable);
                ds = new DataSet();
                sdalite.SelectCommand = cmdlite;
                sdalite.Fill(dt);
                // Fill leaves every row Unchanged, so this Update has no rows to send.
                sdalite.Update(dt);
                mList = dt.Rows;
                mCols = dt.Columns.Count;
                ds.Tables.Add(dt);
                // The cursor starts on the first row, which is EOF when nothing was returned.
                mPos = 0;
                bOpen = true;
                sdalite.Dispose();
                cmdlite.Dispose();
                conLite.Close();
            }
            catch (Exception ex)
            {
                conLite.Close();
                System.Windows.Forms.MessageBox.Show(ex.Message, "MibelixRecordSet: OpenSQLite");
            }
        }

        /// <summary>
        /// Runs on the caller's conado connection, and keeps the command and adapter in fields for
        /// UpdateADO and Delete. Errors are swallowed silently, leaving bOpen as it was.
        /// </summary>
        private void OpenADO(string SQL, Connection conn)
        {
            try
            {
                if (conn == null)
                    return;

                cmdado = new OleDbCommand(SQL, conn.conado);
                sdaado = new OleDbDataAdapter(cmdado);
                dt = new DataTable(mTable);
                ds = new DataSet();
                sdaado.SelectCommand = cmdado;
                sdaado.Fill(dt);
                sdaado.Update(dt);
                mList = dt.Rows;
                mCols = dt.Columns.Count;
                ds.Tables.Add(dt);
                mPos = 0;
                bOpen = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads or sets the cursor with no range check; out-of-range values show up through BOF
        /// and EOF.
        /// </summary>
        public int Position
        {
            get
            {
                return mPos;
            }
            set
            {
                mPos = value;
            }
        }

        /// <summary>
        /// Counts dt.DefaultView, which honours Filter and leaves out rows marked Deleted. After
        /// Delete(false), RecordCount drops while mList.Count does not.
        /// </summary>
        public int RecordCount
        {
            get
            {
                if (mList == null)
                    return 0;
                else
                    return dt.DefaultView.Count;
            }
        }

        /// <summary>
        /// Returns the first column of the first row as an int, for queries such as SELECT
        /// COUNT(*). Gives -1 for a null connection and 0 for no rows, NULL or an error. dt is not
        /// touched.
        /// </summary>
        public int SelectCount(string SQL, Connection conn)
        {
            if (conn == null)
                return -1;
            if (conn.IsSQLite())
                return SelectCountSQLite(SQL, conn);
            else
                return SelectCountADO(SQL, conn);
        }

        /// <summary>
        /// Also overwrites Params.DBPath and Params.Password with conn's values.
        /// </summary>
        private int SelectCountSQLite(string SQL, Connection conn)
        {
            Connection con = new Connection();
            try
            {
                Params.DBPath = conn.DBPath();
                Params.Password = conn.Password();
                Params.WaitToOpenDB();
                con.Open(Params.DBPath, Params.Password);
                con.consql.Open();
                cmdlite = new SQLiteCommand(SQL, con.consql);
                sdalite = new SQLiteDataAdapter(cmdlite);
                DataTable dt = new DataTable();
                sdalite.SelectCommand = cmdlite;
                sdalite.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0][0].ToString() != "")
                    {
                        sdalite.Dispose();
                        cmdlite.Dispose();
                        con.Close();
                        con.Dispose();
                        return Convert.ToInt32(dt.Rows[0][0].ToString());
                    }
                }
                sdalite.Dispose();
                cmdlite.Dispose();
                con.Close();
                con.Dispose();
            }
            catch
            {
                sdalite.Dispose();
                cmdlite.Dispose();
                con.Close();
                con.Dispose();
            }
            return 0;
        }

        /// <summary>
        /// Uses local command and adapter objects and the caller's conado connection, leaving the
        /// fields kept by OpenADO alone.
        /// </summary>
        private int SelectCountADO(string SQL, Connection conn)
        {
            try
            {
                OleDbCommand cmdado = new OleDbCommand(SQL, conn.conado);
                OleDbDataAdapter sdaado = new OleDbDataAdapter(cmdado);
                DataTable dt = new DataTable();
                sdaado.SelectCommand = cmdado;
                sdaado.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0][0].ToString() != "")
                        return Convert.ToInt32(dt.Rows[0][0].ToString());
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Like all setters, writes into dt through CurrentRow, so it works under a Filter.
        /// Failures such as a type mismatch or unknown column are ignored. Nothing is saved until
        /// Update.
        /// </summary>
        public void SetBool(string Key, bool value)
        {
            try
            {
                CurrentRow()[Key] = value;
            }
            catch
            {
            }
        }

        public void SetLong(string Key, int value)
        {
            try
            {
                CurrentRow()[Key] = value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// null is stored as an empty string, never as DBNull.
        /// </summary>
        public void SetValue(string Key, string value)
        {
            try
            {
                if (value == null)
                    value = string.Empty;
                else
                {
                    if (value.Length < 1)
                        value = string.Empty;
                }
                CurrentRow()[Key] = value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes by column index with no null handling, unlike SetValue.
        /// </summary>
        public void SetField(int Key, string value)
        {
            try
            {
                CurrentRow()[Key] = value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 1 after a successful open, 0 before any open and after Close.
        /// </summary>
        public int State()
        {
            if (bOpen)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Picks the backend from the last Open. mbisSQLite starts true, so before any Open the
        /// command goes to SQLite using the Params path last set.
        /// </summary>
        public void SQL(string SQL)
        {
            if (mbisSQLite)
                SQLSQLite(SQL);
            else
                SQLADO(SQL);
        }

        /// <summary>
        /// Runs one non-query on a new connection of its own, without joining the Params
        /// transaction. Failures are rethrown with the SQL text included.
        /// </summary>
        private void SQLSQLite(string SQL)
        {
            Connection con = new Connection();
            try
            {
                Params.WaitToOpenDB();
                con.Open(Params.DBPath, Params.Password);
                con.consql.Open();
                SQLiteCommand cmd = con.consql.CreateCommand();
                cmd.CommandText = SQL;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                con.Close();
                con.Dispose(); // 20.01.11
            }
            catch (Exception ex)
            {
                con.Close(); // 20.01.11
                con.Dispose(); // 20.01.11
                throw new Exception("MibelixRecordSet: SQLSQLite" + Environment.NewLine + SQL + Environment.NewLine + ex.Message, ex);
            }
        }

        void SQLADO(string SQL)
        {
            try
            {
            }
            catch (Exception ex)
            {
                throw new Exception("MibelixRecordSet: SQLADO" + Environment.NewLine + SQL + Environment.NewLine + ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends every pending change in dt, including added, modified and deleted rows, not only
        /// the current row.
        /// </summary>
        public void Update()
        {
            if (mbisSQLite)
                UpdateSQLite();
            else
                UpdateADO();
        }

        /// <summary>
        /// Returns when no table was ever set. Outside transaction mode it opens its own connection
        /// and wraps the write in a transaction that is committed on success and rolled back on
        /// failure. In transaction mode it uses Params.mConn and leaves commit to that connection's
        /// owner.
        /// </summary>
        private void UpdateSQLite()
        {
            Connection con;
            if (dt == null)
                return;
            con = new Connection();

            // 20.01.11
            if (Params.bBeginTrans)
            {
                cmdlite = new SQLiteCommand(mSql, Params.mConn.consql);
            }
            else
            {
                Params.WaitToOpenDB();
                con.Open(Params.DBPath, Params.Password);
                con.consql.Open();
                cmdlite = new SQLiteCommand(mSql, con.consql);
                con.BeginTransRS();
            }

            sdalite = new SQLiteDataAdapter(cmdlite);

            // http://support.microsoft.com/kb/313902
            SQLiteCommandBuilder cmdBuild = new SQLiteCommandBuilder(sdalite);
            try
            {
                // RefreshSchema makes the builder read mSql's schema again on this new connection
                // before GetUpdateCommand builds the UPDATE.
                cmdBuild.RefreshSchema(); // 16.10.11 neu
                sdalite.UpdateCommand = cmdBuild.GetUpdateCommand();

                sdalite.Update(dt);
                if (!Params.bBeginTrans)
                    con.CommitTransRS();

                cmdBuild.Dispose();
                sdalite.Dispose(); // 20.01.11
                cmdlite.Dispose(); // 20.01.11
                con.Close();
                con.Dispose();
            }
            catch (Exception ex)
            {
                cmdBuild.Dispose();
                sdalite.Dispose(); // 20.01.11
                cmdlite.Dispose(); // 20.01.11
                if (!Params.bBeginTrans)
                    con.RollbackTransRS();
                con.Close(); // 20.01.11
                con.Dispose(); // 20.01.11
                throw new Exception("MibelixRecordSet: UpdateSQLite" + Environment.NewLine + mSql + Environment.NewLine + ex.Message, ex);
            }
        }

        /// <summary>
        /// Works only on the adapter kept by OpenADO. The builder supplies the insert, update and
        /// delete commands for dt's pending rows.
        /// </summary>
        private void UpdateADO()
        {
            OleDbCommandBuilder cmdBuild = new OleDbCommandBuilder(sdaado);
            try
            {
                sdaado.Update(dt);
            }
            catch (Exception ex)
            {
                throw new Exception("MibelixRecordSet: UpdateADO" + Environment.NewLine + mSql + Environment.NewLine + ex.Message, ex);
            }
            cmdBuild.Dispose();
        }

        /// <summary>
        /// The cursor: -1 is BOF, mList.Count is EOF, and Filter, Find and the Move methods all set
        /// it.
        /// </summary>
        private int mPos = 0;
        /// <summary>
        /// Set by the open helpers and cleared by Close and Search.
        /// </summary>
        private bool bOpen = false;
        /// <summary>
        /// Chooses the backend for SQL, Update and Delete, and is set by Open.
        /// </summary>
        private bool mbisSQLite = true;
        private int mCols = 0;
        /// <summary>
        /// The last opened select, reused to rebuild SQLite adapters for writes.
        /// </summary>
        private string mSql = "";
        private string mTable = "";

        /// <summary>
        /// Looks only in the current row of mList, which is the filtered copy when a Filter is
        /// active, and returns the caption and text of the first column containing sSearch. An
        /// empty sSearch matches column 0. Example: row ("12","Berlin") with "ber", ignoring case,
        /// returns column 1.
        /// </summary>
        public bool SearchRow(string sSearch, ref string sSpalte, ref string sInhalt, bool bCase = false)
        {
            // gibt nur das erste gefundene Feld zurück...
            StringComparison comp = StringComparison.CurrentCulture; // 28.07.08
            // Both branches overwrite the default set above.
            if (bCase)
                comp = StringComparison.CurrentCulture; // case sensitive
            else
                comp = StringComparison.CurrentCultureIgnoreCase;

            for (int i = 0; i < mCols; i++)
            {
                if (mList[mPos][i].ToString().IndexOf(sSearch, comp) >= 0)
                {
                    sInhalt = mList[mPos][i].ToString();
                    sSpalte = dt.Columns[i].Caption;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Linear scan from row 0 comparing each value's text exactly, with DBNull as "". No match
        /// leaves the cursor at Count (EOF). An exception, for example an unknown column, sets -1
        /// (BOF).
        /// </summary>
        public bool Find(string Key, string value)
        {
            int lRet;

            try
            {
                for (lRet = 0; lRet < mList.Count; lRet++)
                {
                    if (mList[lRet][Key].ToString() == value)
                    {
                        mPos = lRet;
                        return true;
                    }
                }
                mPos = lRet;
            }
            catch
            {
                mPos = -1;
            }
            return false;
        }
    }


    ///<summary>
    ///Interface IRSHelper
    ///</summary>
    [Guid("2CE84EDE-E7FF-414C-998C-954A462E0B0E")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRSHelper
    {
        ///<summary>
        ///AddNew
        ///</summary>
        [DispId(0x60020018)]
        void AddNew();

        ///<summary>
        ///fragt Anfang von rs ab
        ///</summary>
        [DispId(0x60020004)]
        bool BOF { get; }
        ///<summary>
        ///RecordSet schließt
        ///</summary>
        [DispId(0x60020019)]
        void Close();

        ///<summary>
        ///liefert zurück, wieviele Spalten im RecordSet vorhanden sind
        ///</summary>
        [DispId(0x60020027)]
        int ColumnCount { get; }

        ///<summary>
        ///liefert die DataTable des RecordSets
        ///</summary>
        [DispId(0x60020010)]
        DataTable DataSource();

        ///<summary>
        ///Löschen
        ///</summary>
        [DispId(0x60020020)]
        void Delete(bool bCommit = true);

        ///<summary>
        ///Ende RecordSet, liefert true, wenn RecordSet Ende
        ///</summary>
        [DispId(0x60020005)]
        bool EOF { get; set; }

        // 13.04.09
        [DispId(0x60020034)]
        void Filter(string sFilter);

        ///<summary>
        ///Finden
        ///</summary>
        ///<param name="Key"></param>
        ///<param name="value"></param>
        [DispId(0x60020015)]
        bool Find(string Key, string value);


        // 13.02.08
        [DispId(0x60020033)]
        bool Search(Connection db, string Table, string Fields, string Search, string Option = "");

        /// <summary>
        /// Searches only the current row; the matching column caption and value come back through
        /// the ref parameters.
        /// </summary>
        [DispId(0x60020035)]
        bool SearchRow(string Search, ref string sSpalte, ref string sInhalt, bool bCase = false);

        ///<summary>
        ///liefert einen Boolwert
        ///</summary>
        ///<param name="Key"></param>
        ///<returns></returns>
        [DispId(0x60020022)]
        bool GetBool(string Key);

        // 13.02.08
        ///<summary>
        ///liefert ein Feld des RecordSetts per Index
        ///</summary>
        [DispId(0x60020028)]
        string GetField(int index);

        // 13.02.08
        ///<summary>
        ///liefert ein Boolfeld des RecordSetts per Index
        ///</summary>
        [DispId(0x60020029)]
        bool GetFieldAsBool(int index);

        ///<summary>
        ///liefert ein Feld des RecordSetts per Index als Longwert
        ///</summary>
        ///<param name="index"></param>
        ///<returns></returns>
        [DispId(0x60020030)]
        int GetFieldAsLong(int index);

        ///<summary>
        ///liefert einen Longwert
        ///</summary>
        ///<param name="Key"></param>
        ///<returns></returns>
        [DispId(0x60020012)]
        int GetLong(string Key);

        ///<summary>
        ///liefert den größten Wert der Spalte Key in sTable, sonst 0
        ///</summary>
        [DispId(0x60020024)]
        int GetMax(string Key, string sTable, Connection conn);

        // 07.09.09
        ///<summary>
        ///liefert den Typ der Spalte: String, Int32/Int64, Boolean (0,1,2), sonst -1
        ///</summary>
        [DispId(0x60020021)]
        int GetTyp(string Key);

        /// <summary>
        /// Same type codes as GetTyp, taking a column index.
        /// </summary>
        [DispId(0x60020031)]
        int GetTypLong(int Index);

        ///<summary>
        ///liefert einen String
        ///</summary>
        ///<param name="Key"></param>
        ///<returns></returns>
        [DispId(0x60020001)]
        string GetValue(string Key);

        /// <summary>
        /// Sets position 0 without checking the row count.
        /// </summary>
        [DispId(0x60020008)]
        void MoveFirst();

        /// <summary>
        /// Position becomes -1 on an empty record set.
        /// </summary>
        [DispId(0x60020011)]
        void MoveLast();

        /// <summary>
        /// Stops one past the last row, where EOF is true.
        /// </summary>
        [DispId(0x60020007)]
        void MoveNext();

        /// <summary>
        /// Stops at -1, where BOF is true.
        /// </summary>
        [DispId(0x60020026)]
        void MovePrevious();

        ///<summary>
        ///Verbindung zu öffnendem RecordSet aufbauen, String ist ein SQLAusdruck 
        ///</summary>
        [DispId(0x60020009)]
        void Open(string SQL, Connection conn);

        ///<summary>
        ///liefert/setzt Position im RecordSet
        ///</summary>
        [DispId(0x60020016)]
        int Position { get; set; }

        ///<summary>
        ///liefert die Anzahl der Datensätze im RecordSet
        ///</summary>
        [DispId(0x60020003)]
        int RecordCount { get; }

        /// <summary>
        /// Returns the first value of the first row: -1 for a null connection, 0 for no rows, NULL
        /// or an error.
        /// </summary>
        [DispId(0x60020025)]
        int SelectCount(string SQL, Connection conn);

        ///<summary>
        ///setzt einen Boolwert
        ///</summary>
        ///<param name="Key"></param>
        /// <param name="value"></param>
        [DispId(0x60020023)]
        void SetBool(string Key, bool value);
        ///<summary>
        ///setzt einen Longwert
        ///</summary>
        ///<param name="Key"></param>
        ///<param name="value"></param>
        [DispId(0x60020013)]
        void SetLong(string Key, int value);

        // 07.07.09
        ///<summary>
        ///setzt einen String in Index
        ///</summary>
        [DispId(0x60020032)]
        void SetField(int Key, string value);

        ///<summary>
        ///setzt einen String
        ///</summary>
        ///<param name="Key"></param>
        ///<param name="value"></param>
        [DispId(0x60020002)]
        void SetValue(string Key, string value);

        ///<summary>
        ///führt ein SQL-Befehl aus, z.B. Insert, Update, Delete...
        ///</summary>
        [DispId(0x60020014)]
        void SQL(string SQL);

        ///<summary>
        ///liefert den Status des RecordSetts, liefert 1, wenn aktiv
        ///</summary>
        [DispId(0x60020017)]
        int State();

        ///<summary>
        ///sichert aktuellen Datensatz
        ///</summary>
        [DispId(0x60020006)]
        void Update();

    }
}
