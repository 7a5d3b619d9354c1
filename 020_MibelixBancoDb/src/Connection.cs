/*
 * Wraps one database connection that can be SQLite, an Access file through OLE DB, or SQL Server
 * described by an XML settings file, and exposes it to COM. Open picks the backend from the path
 * and from how its open attempts fail, and stores the result in dbType. Most later methods switch
 * on that field and use the matching connection field. Transactions, statement execution, max-ID
 * lookup, schema listing and compaction are dispatched this way, and most errors are rethrown
 * wrapped with the method name. For SQL Server, opening also reads the Optionen table to set the
 * key the crypt helper uses from then on. A Typ 200 row in Daten holds the password copy that
 * SetCurrentPassword and ResetSQLPassword exchange with Optionen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.OleDb;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using Mibelix.Banco.Procs;
using System.IO;
using System.Runtime.InteropServices;
using System.Data.SqlClient;

namespace Mibelix.Banco.Db
{
    /// <summary>
    /// The fixed GUID and ProgId keep the COM registration stable. ClassInterfaceType.None means
    /// COM clients reach the class only through the interfaces it implements, such as IConHelper.
    /// </summary>
    [Guid("198BA62A-D267-4C5B-BADC-6BBC12A1FC34")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("MibelixNet")]
    public class Connection : IConHelper,IDisposable
    {
        public void Dispose()
        {
            // Closes the connection through Close(), then forces a garbage collection and waits
            // for finalizers.
            Close();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// One connection field per backend. Open fills the one that matches dbType, and the
        /// methods below use only that one.
        /// </summary>
        public SQLiteConnection consql;
        public OleDbConnection conado;
        public SqlConnection conserver;
        /// <summary>
        /// These hold the current transactions. BeginTrans or BeginADOTrans sets them, and
        /// CommitTrans, RollbackTrans and Execute use them.
        /// </summary>
        private SQLiteTransaction mTrans;
        private OleDbTransaction mTransADO;
        /// <summary>
        /// Adapters and commands registered through the Adaptor and Command setters; Close disposes
        /// them before it closes the SQLite connection. The lists exist only after Open took the
        /// SQLite path, so registrations are ignored otherwise, for example after the constructor
        /// that takes an existing SQLiteConnection.
        /// </summary>
        private List<SQLiteDataAdapter> mAdaptor;
        private List<SQLiteCommand> mCommand;
        /// <summary>
        /// Set when SQLite reports "file is not a database" and no Access open succeeded. State
        /// then returns 2, which signals that a password is required.
        /// </summary>
        private bool mbPassword = false;
        private bool mbPassEmpty = false;
        private bool mbVerbose = true;
        /// <summary>
        /// Table and ID last returned by GetMax. Repeated calls for the same table then yield
        /// increasing IDs even while the table's maximum has not changed.
        /// </summary>
        private string mLastTable = "";
        private int mLastID = 0;
        /// <summary>
        /// Path of the opened database. This is the file path for SQLite or Access, the XML
        /// settings path for SQL Server, or a connection-string prefix from the SQLiteConnection
        /// constructor.
        /// </summary>
        private string sDBPath ;
        /// <summary>
        /// Password the Access file was opened with. ChangePassword passes it as the old password.
        /// </summary>
        private string sADOPassword = "";
        private string sSQLDBName;
        /// <summary>
        /// Cleared by OpenSQLServer when the Einstellung value in Optionen decrypts to the crypt
        /// helper's uncrypted marker.
        /// </summary>
        private bool bSQLCrypt = true;
        private eDBType dbType;
        private eDbServerType serverType;

        /// <summary>
        /// Write-only: assigning registers the adapter so that Close disposes it. Nothing is added
        /// before the lists exist.
        /// </summary>
        public SQLiteDataAdapter Adaptor
        {
            set
            {
                if (mAdaptor != null)
                    mAdaptor.Add(value);
            }
        }

        public void RemoveAdaptor(SQLiteDataAdapter da)
        {
            if (mAdaptor != null)
                mAdaptor.Remove(da);
        }

        public SQLiteCommand Command
        {
            set
            {
                if (mCommand != null)
                    mCommand.Add(value);
            }
        }

        public void RemoveCommand(SQLiteCommand da)
        {
            if (mCommand != null)
                mCommand.Remove(da);
        }

        /// <summary>
        /// Datenbankpasswort für die Aufrufer: Eintrag "DBPasswort" in appSettings der .config des
        /// Programms. Ohne Eintrag leer, denn dieses SQLite verschlüsselt nicht.
        /// </summary>
        public static string DBPasswort
        {
            get { return System.Configuration.ConfigurationManager.AppSettings["DBPasswort"] ?? ""; }
        }

        /// <summary>
        /// Only sets the type; no connection exists until Open is called, and until then State
        /// returns -1.
        /// </summary>
        public Connection()
        {
            dbType = eDBType.Sqlite;
        }

        /// <summary>
        /// Wraps a connection opened elsewhere without opening it again. dbType keeps its default
        /// value, and the adapter and command lists stay null.
        /// </summary>
        public Connection(SQLiteConnection Sqlite)
        {
            try
            {
                consql = Sqlite;
                // Keeps the connection string up to and including the extension. For "Data
                // Source=C:\db\x.alfdb7;Version=3", offset+7 ends right after ".alfdb7", giving
                // "Data Source=C:\db\x.alfdb7". Without the extension, sDBPath stays null.
                int offset = consql.ConnectionString.IndexOf(".alfdb7");
                if (offset > -1)
                {
                    sDBPath = consql.ConnectionString.Substring(0, offset + 7);
                    // A prefix that contains Password is discarded, leaving an empty path.
                    if (sDBPath.IndexOf("Password") > -1)
                        sDBPath = "";
                }
            }
            catch (Exception ex)
            {
                consql = null;
                throw new Exception("Connection: SQLiteConnection" + Environment.NewLine + ex.Message,ex);
            }
        }

        /// <summary>
        /// Opens as SQLite first; Open may still switch the type to Access or SQL Server.
        /// </summary>
        public Connection(string db)
        {
            dbType = eDBType.Sqlite;
            Open(db, "");
        }

        public Connection(string db, string password)
        {
            dbType = eDBType.Sqlite;
            Open(db, password);
        }

        /// <summary>
        /// isSQLite only chooses which format Open tries first; Open may still end up with another
        /// type.
        /// </summary>
        public Connection(string db, string password, bool isSQLite)
        {
            dbType = isSQLite ? eDBType.Sqlite : eDBType.Access;
            Open(db, password);
        }

        public Connection(string db, string password, bool isSQLite, bool bVerbose)
        {
            dbType = isSQLite ? eDBType.Sqlite : eDBType.Access;
            mbVerbose = bVerbose;
            Open(db, password);
        }

        /// <summary>
        /// Switches the current database on the SQL Server connection. For other types nothing
        /// happens and true is returned. Any exception, such as an unknown database or a connection
        /// that is not open, yields false.
        /// </summary>
        public bool ChangeDatabase(string db)
        {
            try
            {
                if (dbType == eDBType.SQL_Server)
                    conserver.ChangeDatabase(db);

            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false on any exception. This includes a null password on the non-SQLite path,
        /// where Trim is called on it.
        /// </summary>
        public bool ChangePassword(string sPassword)
        {
            try
            {
                if (dbType == eDBType.Sqlite)
                {
                    consql.ChangePassword(sPassword);
                }
            else
            {
                    // For non-SQLite databases, an empty or whitespace-only password removes the
                    // database password. The old password is the one the database was opened with.
                    string sOld = (sADOPassword == "") ? "NULL" : "[" + sADOPassword + "]";
                    // Example: opened with "abc", a new password of " " gives ALTER DATABASE
                    // PASSWORD NULL [abc], and "xy" gives ALTER DATABASE PASSWORD [xy] [abc].
                    if (sPassword.Trim() == "")
                        Execute("ALTER DATABASE PASSWORD NULL " + sOld);
                    else
                        Execute("ALTER DATABASE PASSWORD [" + sPassword + "] " + sOld);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Restores Optionen.Passwort from the Typ 200 Daten row that SetCurrentPassword maintains.
        /// Daten holds the value stored when that row was created, and [Key] holds the last value
        /// saved. If [Key] is set and both give the same extracted key, [Key] is written back and
        /// true is returned. If they differ, the Daten value is restored, the user is told, and
        /// false is returned. Without [Key], Daten is used. A missing row or any exception gives
        /// false.
        /// </summary>
        public bool ResetSQLPassword()
        {
            try
            {
                RecordSet rsOpt = new RecordSet("Select * from Optionen", this);
                RecordSet rsDat = new RecordSet("Select * from Daten where Typ = 200", this);
                if (rsDat.RecordCount < 1)
                {
                    MessageBox.Show("Das Passwort konnte nicht gefunden werden", "Reset Passwort");
                    return false;
                }
                // Both stored values are compared after ExtractKey, not as raw text.
                string pasOrg = MibelixCrypt.ExtractKey(rsDat.GetValue("Daten"));
                string key = rsDat.GetValue("[Key]").Trim();
                if (key != "")
                {
                    key = MibelixCrypt.ExtractKey(key);
                    if (pasOrg != key)
                    {
                        rsOpt.SetValue("Passwort", rsDat.GetValue("Daten"));
                        rsOpt.Update();
                        rsOpt.Close();
                        rsDat.Close();
                        MessageBox.Show("Der aktuelle Password konnte nicht zurückgesetzt werden!\r\nEs wurde die Ursprüngliche Passwort beim erstmalige Umzug auf der SQL-Server zurückgesetzt.\r\nBitte versuchen Sie MIBELIX-BanCo zu starten und verwenden Sie die damalige Passwort", "SQL PAsswort zurücksetzen");
                        return false;
                    }
                    rsOpt.SetValue("Passwort", rsDat.GetValue("[Key]"));
                }
                else
                    rsOpt.SetValue("Passwort", rsDat.GetValue("Daten"));
                rsOpt.Update();
                rsOpt.Close();
                rsDat.Close();

            }
            catch 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the current Optionen.Passwort into the [Key] column of the Typ 200 Daten row. If
        /// that row is missing, it is first created with the same value in Daten. Daten thus keeps
        /// the password from the first call and [Key] the latest one; ResetSQLPassword reads this
        /// pair back. Returns false on any exception.
        /// </summary>
        public bool SetCurrentPassword()
        {
            try
            {
                RecordSet rsOpt = new RecordSet("Select * from Optionen", this);
                RecordSet rsDat = new RecordSet("Select * from Daten where Typ = 200", this);
                string pass = rsOpt.GetValue("Passwort");
                if (rsDat.RecordCount < 1)
                {
                    rsDat.AddNew();
                    rsDat.SetLong("Typ", 200);
                    rsDat.SetLong("BankID", 0);
                    rsDat.SetLong("Flag", 0);
                    rsDat.SetValue("Datum", MibelixProcs.ConvDate2HBCI(DateTime.Now));
                    rsDat.SetValue("Zeit", MibelixProcs.ConvTime2HBCI(DateTime.Now));
                    rsDat.SetValue("Titel", "");
                    rsDat.SetValue("Daten", pass);
                    rsDat.SetValue("[SQL]", "");
                }
                rsDat.SetValue("[Key]", pass);
                rsDat.Update();
                rsDat.Close();
                rsOpt.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the connection that matches dbType, after disposing the registered SQLite
        /// adapters and commands. ClearAllPools runs for every type so pooled SQLite handles
        /// release the file. Exceptions are swallowed, so Close does not throw. The connection
        /// fields keep their disposed objects.
        /// </summary>
        public void Close()
        {
            try
            {
                if (dbType == eDBType.Sqlite)
                {
                    if (consql != null)
                    {
                        if (mAdaptor != null)
                        {
                            foreach (var da in mAdaptor)
                            {
                                da.Dispose();
                            }
                        }
                        if (mCommand != null)
                        {
                            foreach (var da in mCommand)
                            {
                                da.Dispose();
                            }
                        }
                        consql.Close();
                        consql.Dispose();
                    }
                }
                else if (dbType == eDBType.Access)
                {
                    if (conado != null)
                    {
                        conado.Close();
                        conado.Dispose();
                    }
                }
                else if (dbType == eDBType.SQL_Server)
                {
                    if (conserver != null)
                    {
                        conserver.Close();
                        conserver.Dispose();
                    }
                }
                SQLiteConnection.ClearAllPools();
                GC.Collect();
                GC.WaitForPendingFinalizers();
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

        public string SQLDBName()
        {
            return sSQLDBName;
        }

        public bool SQLCrypt
        {
            // Stays true unless OpenSQLServer found the uncrypted marker in Optionen.
            get { return bSQLCrypt; }
            set { bSQLCrypt = false; }
        }

        /// <summary>
        /// Starts a transaction on SQLite or Access. For SQL Server nothing is started, and
        /// CommitTrans and RollbackTrans do nothing there either.
        /// </summary>
        public void BeginTrans()
        {
            if (dbType == eDBType.Sqlite)
                mTrans = consql.BeginTransaction();
            else if (dbType == eDBType.Access)
                mTransADO = conado.BeginTransaction();
        }

        /// <summary>
        /// Starts an Access transaction whatever dbType is, and stores it so that Execute attaches
        /// it to later Access commands. conado must be open.
        /// </summary>
        public OleDbTransaction BeginADOTrans()
        {
            mTransADO = conado.BeginTransaction();
            return mTransADO;
        }

        /// <summary>
        /// Commit failures are rethrown wrapped in an Exception, so the caller learns that the commit failed.
        /// </summary>
        public void CommitTrans()
        {
            try
            {
                if (dbType == eDBType.Sqlite)
                {
                    if (mTrans != null)
                        mTrans.Commit();
                }
                else if (dbType == eDBType.Access)
                {
                    if (mTransADO != null)
                        mTransADO.Commit();
                }
            }
            catch (Exception e)
            {
                throw new Exception("Connection: CommitTrans" + Environment.NewLine + e.Message, e);
            }
        }

        /// <summary>
        /// Without a started transaction nothing happens. Rollback errors are not caught.
        /// </summary>
        public void RollbackTrans()
        {
            if (dbType == eDBType.Sqlite)
            {
                if (mTrans != null)
                    mTrans.Rollback();
            }
            else if (dbType == eDBType.Access)
            {
                if (mTransADO != null)
                    mTransADO.Rollback();
            }
            else if (dbType == eDBType.SQL_Server)
            {
            }
        }

        /// <summary>
        /// Runs a statement that returns no rows on the current backend. It returns true or throws
        /// a wrapped exception, never false, so callers must catch failures rather than test the
        /// result.
        /// </summary>
        public bool Execute(string SQL)
        {
            try
            {
                if (dbType == eDBType.Sqlite)
                {
                    using (SQLiteCommand cmd = consql.CreateCommand())
                    {
                        cmd.CommandText = SQL;
                        cmd.ExecuteNonQuery();
                    }
                }
                else if (dbType == eDBType.Access)
                {
                    using (OleDbCommand cmd = conado.CreateCommand())
                    {
                        // OLE DB needs the pending transaction on each command. A committed or
                        // rolled-back transaction reports a null Connection, so it is not
                        // attached.
                        if (mTransADO != null && mTransADO.Connection != null)
                            cmd.Transaction = mTransADO;
                        cmd.CommandText = SQL;
                        cmd.ExecuteNonQuery();
                    }
                }
                else if (dbType == eDBType.SQL_Server)
                {
                    using (SqlCommand cmd = conserver.CreateCommand())
                    {
                        cmd.CommandText = SQL;
                        // Statements on SQL Server get a 120-second timeout instead of the
                        // provider default.
                        cmd.CommandTimeout = 120;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Connection: Execute" + Environment.NewLine + e.Message, e);
            }
            return true;
        }
        /// <summary>
        /// Runs one statement on the Access connection in its own transaction, which is committed
        /// at once. On failure the transaction is disposed uncommitted, which rolls it back, and
        /// the error is rethrown wrapped. BeginADOTrans replaces mTransADO here, so Execute no
        /// longer attaches an earlier transaction.
        /// </summary>
        public bool ExecuteADO(string SQL)
        {
            OleDbTransaction trans = BeginADOTrans();
            try
            {
                using (OleDbCommand cmd = conado.CreateCommand())
                {
                    cmd.Transaction = trans;
                    cmd.CommandText = SQL;
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                    trans.Dispose();
                    cmd.Dispose();
                }
            }
            catch (Exception e)
            {
                trans.Dispose();
                throw new Exception("Connection: Execute" + Environment.NewLine + e.Message, e);
            }
            return true;
        }

        /// <summary>
        /// Returns the current maximum of Key in sTable, not the next free value. Passing
        /// UmsWithoutAdd reads the Umsätze table but turns off the ID bump below. SQL Server
        /// lookups go to GetMaxServer.
        /// </summary>
        public int GetMax(string Key, string sTable)
        {
            bool bAdd = true;
            if (sTable == "UmsWithoutAdd")
            {
                bAdd = false;
                sTable = "Umsätze";
            }
            if (dbType == eDBType.SQL_Server)
                return GetMaxServer(Key, sTable, bAdd);
            else
            {
                try
                {
                    SQLiteCommand CMD = new SQLiteCommand("Select Max(" + Key + ") from " + sTable, consql);
                    SQLiteDataAdapter DA = new SQLiteDataAdapter(CMD);
                    DataTable DT = new DataTable();

                    DA.SelectCommand = CMD;
                    DA.Fill(DT);
                    if (DT.Rows.Count > 0)
                    {
                        // An empty table gives NULL, whose text is empty, so 0 is returned and
                        // LastID and LastTable stay unchanged.
                        if (DT.Rows[0][0].ToString() != "")
                        {
                            // A maximum that is not an integer makes Convert throw, and the error
                            // is rethrown wrapped.
                            int id = Convert.ToInt32(DT.Rows[0][0].ToString());
                            // For the ID key on the same table as the previous call, a maximum not
                            // above LastID is bumped. With LastID 41 and a database maximum of 41
                            // the result is 42, and the next unchanged call gives 43. Another key
                            // or table resets the memory to the value found.
                            if (sTable == LastTable && Key == "ID" && id <= LastID && bAdd)
                                id = LastID + 1;
                            LastID = id;
                            LastTable = sTable;
                            return id;
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("MibelixConnection: GetMaxID" + Environment.NewLine + e.Message, e);
                }
            }
            return 0;
        }

        /// <summary>
        /// Same lookup and ID bump as GetMax, run through the SQL Server connection and sharing
        /// LastID and LastTable with it.
        /// </summary>
        private int GetMaxServer(string Key, string sTable, bool bAdd)
        {
            try
            {
                SqlCommand CMD = new SqlCommand("Select Max(" + Key + ") from " + sTable, conserver);
                SqlDataAdapter DA = new SqlDataAdapter(CMD);
                DataTable DT = new DataTable();

                DA.SelectCommand = CMD;
                DA.Fill(DT);
                if (DT.Rows.Count > 0)
                {
                    if (DT.Rows[0][0].ToString() != "")
                    {
                        int id = Convert.ToInt32(DT.Rows[0][0].ToString());
                        if (sTable == LastTable && Key == "ID" && id <= LastID && bAdd)
                            id = LastID + 1;
                        LastID = id;
                        LastTable = sTable;
                        return id;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("MibelixConnection: GetMaxServer" + Environment.NewLine + e.Message, e);
            }
            return 0;
        }

        /// <summary>
        /// Adds sColumn to sTable unless Columns already lists it; the name match is
        /// case-sensitive. New columns are NOT NULL with a default of empty text or 0, so existing
        /// rows get a value. Returns true when the column exists or was added, and false on any
        /// exception, including those Execute throws.
        /// </summary>
        public bool InsertColumn(string sTable, string sColumn, bool bString = true)
        {
            try
            {
                List<string> Cols = Columns(sTable);
                if (Cols.IndexOf(sColumn) < 0)  //not found
                {
                    // The column name is quoted in backticks.
                    string sSQL = "ALTER TABLE " + sTable + " ADD COLUMN `" + sColumn + "` ";
                    if (bString)
                        sSQL += "TEXT NOT NULL DEFAULT \"\"";
                    else
                        sSQL += "INT NOT NULL DEFAULT 0";
                    return Execute(sSQL);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsSQLite()
        {
            return dbType == eDBType.Sqlite;
        }

        public eDBType DBType
        {
            get { return dbType; }
        }

        /// <summary>
        /// Rebuilds the SQLite file through consql whatever dbType is. Vacuum is the variant that
        /// also handles SQL Server.
        /// </summary>
        public void Komprimieren()
        {
            using (SQLiteCommand comm = consql.CreateCommand())
            {
                comm.CommandText = "vacuum;";
                comm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Public, so callers can reset or seed the ID memory that GetMax uses.
        /// </summary>
        public int LastID
        {
            get { return mLastID; }
            set { mLastID = value; }
        }

        public string LastTable
        {
            get { return mLastTable; }
            set { mLastTable = value; }
        }

        /// <summary>
        /// Opens db according to dbType, falling back between SQLite and Access. A missing file
        /// only shows a message and opens nothing.
        /// </summary>
        public void Open(string db,string password)
        {
            if (!File.Exists(db))
            {
                 MessageBox.Show("Datenbankdatei " + db + " konnte nicht gefunden werden", "Datenbank öffnen");
                return;
            }
            // Any path containing alfsql is treated as an SQL Server XML settings file. This
            // overrides the type the constructor chose.
            if (db.IndexOf("alfsql") > -1) dbType = eDBType.SQL_Server;
            if (dbType == eDBType.Sqlite)
            {
                // The lists are recreated on every SQLite open, so registrations from an earlier
                // open are dropped.
                mAdaptor = new List<SQLiteDataAdapter>();
                mCommand = new List<SQLiteCommand>();
                mbPassword = false;
                OpenSQLite(db, password);
                // Access is tried when SQLite left no connection or reported "not a database",
                // which an Access file gives as well. Only when Access fails too does mbPassword
                // stand for a password-protected SQLite database.
                if (consql == null || mbPassword)
                {
                    try
                    {
                        OpenADO(db, password);
                        mbPassword = false;
                    }
                    catch
                    {
                        conado = null;
                        // A failed Access open is rethrown only when SQLite had not asked for a
                        // password. Otherwise the error is swallowed and State reports 2.
                        if (!mbPassword) throw;
                    }
                    // A successful Access open makes the connection Access. Otherwise it stays
                    // SQLite with mbPassword still set.
                    dbType = conado == null ? eDBType.Sqlite : eDBType.Access;
                }
            }
            else if (dbType == eDBType.Access)
            {
                // A failed Access open leaves no connection, so the file is tried as SQLite.
                try { OpenADO(db, password); } catch { conado = null; }
                if (conado == null)
                {
                    OpenSQLite(db, password);
                    dbType = conado == null ? eDBType.Sqlite : eDBType.Access;
                }
            }
            else if (dbType == eDBType.SQL_Server)
            {
                OpenSQLServer(db);
            }

        }

        /// <summary>
        /// Opens db as SQLite version 3 in WAL journal mode and probes it with a query on Optionen.
        /// A "not a database" error, from either Open or the probe, sets mbPassword and returns
        /// without throwing. Any other error from opening sets consql to null and is thrown
        /// wrapped.
        /// </summary>
        public void OpenSQLite(string db, string password)
        {
            try
            {
                //check for Shares
                if (db.Substring(0, 2) == "\\\\")
                    db = "\\" + db;
                //sqlite journal mode = wal

                var conBuilder = new System.Data.SQLite.SQLiteConnectionStringBuilder()
                {
                    DataSource = db,
                    Version = 3
                };
                // Even an empty Password entry makes the provider set a key, which an SQLite
                // without encryption rejects; so it is added only when there is a password.
                if (!string.IsNullOrEmpty(password))
                    conBuilder.Password = password;
                conBuilder.JournalMode = System.Data.SQLite.SQLiteJournalModeEnum.Wal;

                //make connection to SQLite
                consql = new SQLiteConnection(conBuilder.ConnectionString);
                consql.Open();
                //test for sqlite3
                try
                {
                    // The reader is opened and closed at once; the query forces SQLite to read the
                    // file.
                    using (SQLiteCommand comm = new SQLiteCommand("SELECT * from Optionen", consql))
                    {
                        using (SQLiteDataReader dr = comm.ExecuteReader())
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the "not a database" message (what SQLite reports for a wrong key)
                    // is treated specially; any other error from the test query is ignored and
                    // the open counts as successful.
                    if (ex.Message.IndexOf("file is not a database") > -1)
                    {
                        mbPassword = true; //got passwordbox at banco
                        return;
                    }
                }
                // Reached on success and after any probe error other than the password case.
                // sDBPath is set only here, so a password failure keeps the previous path.
                mbPassEmpty = password == "";
                mbPassword = false;
                sDBPath = db;
            }
            catch (Exception e)
            {
                consql = null;
                // With WAL in the connection string SQLite reads the file already on Open, so an
                // encrypted file (wrong key) is reported here; State() then also reports 2.
                if (e.Message.IndexOf("file is not a database") > -1)
                {
                    mbPassword = true;
                    return;
                }
                throw new Exception("Connection: OpenSQLite" + Environment.NewLine + e.Message, e);
            }
        }

        /// <summary>
        /// Opens db through OLE DB. Files ending in .accdb use the ACE 12 provider with the
        /// password in quotes; every other extension uses the Jet 4.0 provider in exclusive mode.
        /// The extension test is case-sensitive, so .ACCDB goes to Jet. On success the password and
        /// path are kept for ChangePassword and DBPath. Failures are thrown wrapped and leave an
        /// unopened object in conado, which Open then resets to null.
        /// </summary>
        public void OpenADO(string db,string password)
        {
            try
            {
                //Detect connection String
                string sConnect = "";
                if (Path.GetExtension(db) == ".accdb")
                {
                    sConnect = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + db +
                                   ";Jet OLEDB:Database Password='" + password + "'";
                }
                else
                    sConnect = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db +
                               ";Jet OLEDB:Database Password=" + password + ";Mode=Share Exclusive";

                conado = new OleDbConnection(sConnect);
                conado.Open();
                sADOPassword = password;
                sDBPath = db;
            }
            catch (Exception e)
            {
                throw new Exception("Connection: OpenADO" + Environment.NewLine + e.Message, e);
            }
        }

        /// <summary>
        /// Opens SQL Server from the XML settings file in two steps. First, a connection without a
        /// database checks in master that the named database exists. Then a second connection opens
        /// that database, and Optionen is read to set bSQLCrypt and the crypt helper's key. A
        /// missing database is thrown as FileNotFoundException carrying its name. Every other error
        /// is only shown in a message box, so the method returns normally.
        /// </summary>
        public void OpenSQLServer(string sXMLServer)
        {
            try
            {
                sSQLDBName = "";
                // This first call may rewrite the settings file with encrypted credentials, so the
                // second call below reads the encrypted form.
                string sConnString = GetSQLServerConnectionString(sXMLServer, false, ref sSQLDBName);
               
                //Datenbank vorhanden
                conserver = new SqlConnection(sConnString);
                // The using block disposes this first connection before conserver is replaced.
                using (conserver)
                {
                    conserver.Open();
                    conserver.ChangeDatabase("master");
                    using (SqlCommand cmd = new SqlCommand("SELECT database_id FROM sys.databases WHERE Name = @name", conserver))
                    {
                        cmd.Parameters.AddWithValue("@name", sSQLDBName);
                        Object resultObj = cmd.ExecuteScalar();

                        int databaseID = 0;
                        // A null result or a non-numeric value leaves databaseID at 0, which
                        // counts as missing.
                        if (resultObj != null)
                        {
                            Int32.TryParse(resultObj.ToString(), out databaseID);
                        }
                        if (databaseID <= 0)
                        {
                            throw new FileNotFoundException(sSQLDBName);
                        }
                    }
                }
                // now correct connection
                sConnString = GetSQLServerConnectionString(sXMLServer, true, ref sSQLDBName);
                conserver = new SqlConnection(sConnString);
                conserver.Open();
                sDBPath = sXMLServer;
                //test database for DBPassKey
                RecordSet rsOpt = new RecordSet("Select * from Optionen", this);
                // The standard key must be in place before Einstellung is decrypted; the database
                // key replaces it below.
                MibelixCrypt.SetStandardKey();
                List<String> cols = Columns("Optionen");
                // Databases without an Einstellung column keep bSQLCrypt true.
                if (cols.IndexOf("Einstellung") > -1)
                {
                    string sPass = MibelixCrypt.Decrypt(rsOpt.GetValue("Einstellung"), 0);
                    if (sPass == MibelixCrypt.SQL_UNCRYPT)
                        bSQLCrypt = false;
                }
                // From here on MibelixCrypt uses the database-specific key for all later
                // decrypting.
                MibelixCrypt.SetKey(MibelixCrypt.ExtractKey(rsOpt.GetValue("PasswortKey")));
                rsOpt.Close();
            }
            catch (FileNotFoundException ex)
            {
                // Rethrown as a new exception that carries only the database name.
                throw new FileNotFoundException(ex.Message);
            }
            catch (Exception e)
            {
                // A message containing that error code gets a fixed "server not reachable" text.
                // Other errors show the string from GetSQLServerConnectionStringForMB, which
                // carries no user or password, with the error text in the caption.
                if (e.ToString().IndexOf("0x80004005") > 0)
                    MessageBox.Show(null, "Der SQL-Server ist nicht erreichbar.\nBitte prüfen Sie, ob Ihr Server korrekt funktioniert und von diesem PC erreichbar ist und versuchen Sie es dann erneut.", "Connection: OpenSQLServer");
                else
                {
                    MessageBox.Show(GetSQLServerConnectionStringForMB(sXMLServer), "Connection: OpenSQLServer" + Environment.NewLine + e.Message);

                }
            }
        }

        /// <summary>
        /// Same existence check and two-step open as OpenSQLServer, but it does not read Optionen
        /// or change the crypt key. Every failure is thrown instead of being shown.
        /// </summary>
        public void OpenSQLServerTempDB(string sXMLServer)
        {
            try
            {
                sSQLDBName = "";
                string sConnString = GetSQLServerConnectionString(sXMLServer, false, ref sSQLDBName);

                //Datenbank vorhanden
                conserver = new SqlConnection(sConnString);
                using (conserver)
                {
                    conserver.Open();
                    conserver.ChangeDatabase("master");
                    using (SqlCommand cmd = new SqlCommand("SELECT database_id FROM sys.databases WHERE Name = @name", conserver))
                    {
                        cmd.Parameters.AddWithValue("@name", sSQLDBName);
                        Object resultObj = cmd.ExecuteScalar();

                        int databaseID = 0;
                        if (resultObj != null)
                        {
                            Int32.TryParse(resultObj.ToString(), out databaseID);
                        }
                        if (databaseID <= 0)
                        {
                            throw new FileNotFoundException(sSQLDBName);
                        }
                    }
                }
                // now correct connection
                sConnString = GetSQLServerConnectionString(sXMLServer, true, ref sSQLDBName);
                conserver = new SqlConnection(sConnString);
                conserver.Open();
                sDBPath = sXMLServer;
            }
            catch (FileNotFoundException ex)
            {
                throw new FileNotFoundException(ex.Message);
            }
            catch (Exception e)
            {
                throw new Exception("Connection: OpenSQLServer" + Environment.NewLine + e.Message, e);
            }
        }

        /// <summary>
        /// Builds a SqlClient connection string from the settings XML. The root must be
        /// dbserverproperties in any letter case, and the options sit in the first child of its
        /// first child. bDBName adds the Database entry; DBName receives the Database text whenever
        /// that element exists. The Servertype element sets the serverType field: 1 and 2 map to
        /// the 2000 and 2005 members, anything else to 2008.
        /// </summary>
        private string GetSQLServerConnectionString(string sXMLServer,bool bDBName,ref string DBName)
        {
            string sServerType = "";
            string sServerName = "";
            string sServerNameOrg = "";
            string sDatabase="";
            string sUser="";
            string sPass="";
            bool bCrypted=false;
            bool bUseMSSne=false;
            bool bUseTCPIP=false;

            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver keeps Load from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(sXMLServer);
            XmlNode node = xmlDoc.DocumentElement;
            if (node.Name.ToLower() != "dbserverproperties")
            {
                throw new Exception("Die Datei " + sXMLServer + " ist keine gültige MIBELIX-BanCo-Datei");
            }
            XmlNode nodeOpt = node.ChildNodes[0];
            nodeOpt = nodeOpt.ChildNodes[0];
            string sDBName = nodeOpt.Attributes.Item(0).Value;
            foreach (XmlNode e in nodeOpt.ChildNodes)
            {
                switch (e.LocalName)
                {
                    case "Servertype":
                        if (e.InnerText.Trim() == "1")
                            serverType = eDbServerType.MsSqlSrv2000;
                        else if (e.InnerText.Trim() == "2")
                            serverType = eDbServerType.MsSqlSrv2005;
                        else
                            serverType = eDbServerType.MsSqlSrv2008;
                        continue;
                    case "Servertypename":
                        sServerType = e.InnerText.Trim();
                        continue;
                    // The full Server text, including anything after a comma, goes into the
                    // connection string.
                    case "Server":
                        sServerName = e.InnerText.Trim();
                        sServerNameOrg = sServerName;
                        if (sServerName.IndexOf(",") != -1)
                            sServerNameOrg = sServerName.Substring(0, sServerName.IndexOf(","));
                       continue;
                    case "Database":
                        sDatabase = e.InnerText.Trim();
                        DBName = sDatabase;
                        continue;
                    case "UserID":
                        sUser = e.InnerText;
                        continue;
                    case "Password":
                        sPass = e.InnerText;
                        continue;
                    // Any value other than 0 counts as on, here and for IntegratedSecurity and
                    // TCPIP; a missing element means off.
                    case "Encoding":
                        bCrypted = e.InnerText.Trim() == "0" ? false : true;
                        continue;
                    case "IntegratedSecurity":
                        bUseMSSne = e.InnerText.Trim() == "0" ? false : true;
                        continue;
                    case "TCPIP":
                        bUseTCPIP = e.InnerText.Trim() == "0" ? false : true;
                        continue;
                    default:
                        continue;
                }
            }
            string sConnString = "Server=" + sServerName ;
            if (bUseTCPIP)
                sConnString += ";Network Library=DBMSSOCN";
            if (bDBName)
                sConnString += ";Database=" + sDatabase;
            // With integrated security, UserID and Password are not used at all.
            if (bUseMSSne)
                sConnString += ";Trusted_Connection=True;";
            else
            {
                // Encrypted credentials are decrypted with clsSubCrypt every time a connection
                // string is built.
                if (bCrypted)
                    sConnString += ";User ID=" + clsSubCrypt.Decrypt(sUser) + ";Password=" + clsSubCrypt.Decrypt(sPass);
                else
                {
                    // Plain credentials are read as Base64, re-encrypted with clsSubCrypt, and
                    // written back with Encoding set to 1, and the file is saved. Every later call
                    // then takes the encrypted branch. Saving needs write access to the file, and
                    // a failure propagates to the caller.
                    foreach (XmlNode e in nodeOpt.ChildNodes)
                    {
                        switch (e.LocalName)
                        {
                            case "UserID":
                                e.InnerText = clsSubCrypt.Encrypt( DecryptBase64(sUser));
                                sUser = e.InnerText.Trim();
                                continue;
                            case "Password":
                                e.InnerText = clsSubCrypt.Encrypt( DecryptBase64(sPass));
                                sPass = e.InnerText.Trim();
                                continue;
                            case "Encoding":
                                e.InnerText = "1";
                                bCrypted = true;
                                continue;
                        }
                    }
                    // No Encoding element existed, so one is appended.
                    if (!bCrypted)
                    {
                        XmlElement elemEnc = xmlDoc.CreateElement("Encoding");
                        elemEnc.InnerText="1";
                        nodeOpt.AppendChild(elemEnc);
                    }
                    xmlDoc.Save(sXMLServer);

                    sConnString += ";User ID=" + clsSubCrypt.Decrypt(sUser) + ";Password=" + clsSubCrypt.Decrypt(sPass);
                }
            }
            // Pooling is off, so each Open creates a new physical connection and Close ends it.
            sConnString +=  ";Pooling=False";
            sConnString += ";Application Name=BANCO";
            return sConnString;
        }

        /// <summary>
        /// Builds the same server, database, network and security parts as
        /// GetSQLServerConnectionString for display in error messages. It always includes Database,
        /// leaves User ID and Password empty, and neither decrypts nor rewrites the file.
        /// </summary>
        private string GetSQLServerConnectionStringForMB(string sXMLServer)
        {
            string sServerType = "";
            string sServerName = "";
            string sServerNameOrg = "";
            string sDatabase = "";
            bool bUseMSSne = false;
            bool bUseTCPIP = false;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(sXMLServer);
            XmlNode node = xmlDoc.DocumentElement;
            if (node.Name.ToLower() != "dbserverproperties")
            {
                throw new Exception("Die Datei " + sXMLServer + " ist keine gültige MIBELIX-BanCo-Datei");
            }
            XmlNode nodeOpt = node.ChildNodes[0];
            nodeOpt = nodeOpt.ChildNodes[0];
            string sDBName = nodeOpt.Attributes.Item(0).Value;
            foreach (XmlNode e in nodeOpt.ChildNodes)
            {
                switch (e.LocalName)
                {
                    case "Servertype":
                        if (e.InnerText.Trim() == "1")
                            serverType = eDbServerType.MsSqlSrv2000;
                        else if (e.InnerText.Trim() == "2")
                            serverType = eDbServerType.MsSqlSrv2005;
                        else
                            serverType = eDbServerType.MsSqlSrv2008;
                        continue;
                    case "Servertypename":
                        sServerType = e.InnerText.Trim();
                        continue;
                    case "Server":
                        sServerName = e.InnerText.Trim();
                        sServerNameOrg = sServerName;
                        if (sServerName.IndexOf(",") != -1)
                            sServerNameOrg = sServerName.Substring(0, sServerName.IndexOf(","));
                        continue;
                    case "Database":
                        sDatabase = e.InnerText.Trim();
                        continue;
                    case "IntegratedSecurity":
                        bUseMSSne = e.InnerText.Trim() == "0" ? false : true;
                        continue;
                    case "TCPIP":
                        bUseTCPIP = e.InnerText.Trim() == "0" ? false : true;
                        continue;
                    default:
                        continue;
                }
            }
            string sConnString = "Server=" + sServerName;
            if (bUseTCPIP)
                sConnString += ";Network Library=DBMSSOCN";
            sConnString += ";Database=" + sDatabase;
            if (bUseMSSne)
                sConnString += ";Trusted_Connection=True;";
            else
                sConnString += ";User ID=;Password=";
            sConnString += ";Pooling=False";
            sConnString += ";Application Name=BANCO";
            return sConnString;
        }

        /// <summary>
        /// Decodes Base64 bytes to text with Encoding.Default. Empty input gives empty text, and
        /// invalid Base64 throws FormatException.
        /// </summary>
        private string DecryptBase64(string base64String)
        {
            if (base64String.Length == 0)
                return "";
            byte[] b = Convert.FromBase64String(base64String);
            return System.Text.Encoding.Default.GetString(b);
        }

        /// <summary>
        /// Joins the result of Tables() with "|": Daten and Optionen give "Daten|Optionen", and no
        /// tables give an empty string. sqlite_sequence is skipped only while nothing has been
        /// collected yet, that is, only when it comes first.
        /// </summary>
        public string GetTables()
        {
            List<string> sTables = Tables();
            string sTmp = "";
            foreach (string tab in sTables)
            {
                if (sTmp == "" && tab == "sqlite_sequence")
                    continue;
                sTmp += tab + "|";
            }
            if (sTmp.Length < 1)
                return "";
            return sTmp.Substring(0, sTmp.Length - 1);
        }

        /// <summary>
        /// Returns 2 when a password is needed, 1 when the connection for dbType is open, 0 when it
        /// exists but is not open, and -1 when it is null. The password flag is checked first, so 2
        /// wins even if some connection exists.
        /// </summary>
        public int State()
        {
            if (mbPassword)
                return 2;
            if (dbType == eDBType.Sqlite && consql != null)
                return consql.State == ConnectionState.Open ? 1 : 0;
            else if (dbType == eDBType.Access && conado != null)
                return conado.State == ConnectionState.Open ? 1 : 0;
            else if (dbType == eDBType.SQL_Server && conserver != null)
                return conserver.State == ConnectionState.Open ? 1 : 0;
            return -1;
        }

        /// <summary>
        /// Compacts SQLite with VACUUM or SQL Server with DBCC SHRINKDATABASE. For Access nothing
        /// runs, but true is still returned. Failures are thrown wrapped.
        /// </summary>
        public bool Vacuum()
        {
            try
            {
                if (dbType == eDBType.Sqlite)
                {
                    using (SQLiteCommand comm = consql.CreateCommand())
                    {
                        comm.CommandText = "VACUUM";
                        comm.ExecuteNonQuery();
                    }
                }
                else if (dbType == eDBType.SQL_Server)
                {
                    // The database name goes into an N'' literal with its apostrophes doubled, so
                    // a'b becomes a''b; a null name becomes empty.
                    string sSql = "DBCC SHRINKDATABASE(N'" + (sSQLDBName ?? "").Replace("'", "''") + "')";
                    using (SqlCommand comm = new SqlCommand(sSql, conserver))
                    {
                        comm.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("Connection: Vacuum" + Environment.NewLine + e.Message, e);
            }
        }

        /// <summary>
        /// Lists table names. SQLite reads sqlite_master sorted by name, and SQL Server reads the
        /// Tables schema, whose third column (index 2) is TABLE_NAME. Other types leave the
        /// DataTable empty and return an empty list.
        /// </summary>
        public List<string> Tables()
        {
            List<string> Tables = new List<string>();
            int iCol = 0;
            try
            {
                DataTable dt = new DataTable();
                if (dbType == eDBType.Sqlite)
                {
                    using (SQLiteCommand comm = new SQLiteCommand("SELECT NAME from sqlite_master where type='table' order by NAME", consql))
                    {
                        using (SQLiteDataReader dr = comm.ExecuteReader())
                        {
                            dt.Load(dr);
                        }
                    }
                }
                else if (dbType == eDBType.SQL_Server)
                {
                    dt = conserver.GetSchema("Tables");
                    iCol = 2;
                }

                foreach (DataRow row in dt.Rows)
                {
                    Tables.Add(row.ItemArray[iCol].ToString());
                }
            }
            catch (Exception e)
            {
                throw new Exception("Connection: Tables" + Environment.NewLine + e.Message, e);
            }
            return Tables;
        }

        public List<string> Columns(string sTable)
        {
            List<string> sCol = new List<string>();
            try
            {
                DataTable dt = new DataTable();
                if (dbType == eDBType.Sqlite)
                {
                    using (SQLiteCommand comm = new SQLiteCommand("PRAGMA table_info(" + sTable + ")", consql))
                    {
                        using (SQLiteDataReader dr = comm.ExecuteReader())
                        {
                            dt.Load(dr);
                        }
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        sCol.Add(row.ItemArray[1].ToString());
                    }
                }
                else
                {
                    using (SqlCommand comm = conserver.CreateCommand())
                    {
                        string[] restrictions = { null, null, sTable, null };
                        sCol = conserver.GetSchema("Columns", restrictions).AsEnumerable()
                        .Select(s => s.Field<String>("Column_Name")).ToList();
                    }
                }

            }
            catch (Exception e)
            {
                throw new Exception("Connection: Columns" + Environment.NewLine + e.Message, e);
            }

            return sCol;

        }
    }
}
