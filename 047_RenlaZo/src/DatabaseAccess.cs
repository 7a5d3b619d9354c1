/*
 * Wraps all SQL Server access for the application. Connection settings are encrypted into the
 * current user's registry by writeconfig and read back by regConfig (through init). setConnstring
 * turns them into one static connection string, and stringbuilder hands that string to every query
 * method. Standalone helpers open and close their own connection per call, while UpdateBeleg,
 * insertLogBuchTransaction and Zahlungbuchen work inside a connection and transaction owned by the
 * caller, so their writes commit or roll back together. Errors are mostly swallowed and reported
 * through return values whose meaning differs by method, or written to the log table. init must
 * succeed before any query runs, since until then the shared connection string is unset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace RenlaZo
{
    public class DatabaseAccess
    {
        /// <summary>
        /// Copy of the server name, refreshed on every setConnstring call.
        /// </summary>
        public static string dbserver;
        public string mahnSpeichern { get; set; }
        /// <summary>
        /// Credentials for SQL authentication, read again from the registry by setConnstring; if
        /// that read fails, the values from the previous call remain.
        /// </summary>
        public static string saUser;
        public static string saPw;

        /// <summary>
        /// Decoded settings filled by regConfig and read by setConnstring; being static, they are
        /// shared by all instances.
        /// </summary>
        public static string server;
        public static string database;
        public static string username;
        public static string passwd;

        /// <summary>
        /// When true, setConnstring uses integrated Windows security and ignores the stored user
        /// and password.
        /// </summary>
        public static bool winAuth;
        /// <summary>
        /// Static, so every DatabaseAccess instance uses the connection string last built by
        /// setConnstring.
        /// </summary>
        public static string globalConnString;
        public bool dbError;

        /// <summary>
        /// Returns true only when regConfig loaded complete settings and built the connection
        /// string.
        /// </summary>
        public bool init()
        {
            if (regConfig())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each value is encrypted by Core.StringVerschluesseln and stored as binary. User and
        /// password go under the names key2 and key3, which regConfig and setConnstring read back,
        /// so the names must stay in step. Any registry or encryption error returns false.
        /// </summary>
        public bool writeconfig(string user, string passwd, string server, string database, string winauth)
        {
            try {
                RegistryKey key1 = Registry.CurrentUser.CreateSubKey("Software\\TorveZo\\");
                key1.SetValue("server", Core.StringVerschluesseln(server, false), RegistryValueKind.Binary);
                key1.SetValue("winauth", Core.StringVerschluesseln(winauth, false), RegistryValueKind.Binary);
                key1.SetValue("database", Core.StringVerschluesseln(database, false), RegistryValueKind.Binary);
                key1.SetValue("key2", Core.StringVerschluesseln(user, false), RegistryValueKind.Binary);
                key1.SetValue("key3", Core.StringVerschluesseln(passwd, false), RegistryValueKind.Binary);
                return true;
            } catch (Exception ex) {
                return false;
            }
        }

        /// <summary>
        /// Turns every single quote into a double quote, e.g. O'Neil becomes O"Neil; other
        /// characters pass unchanged, and a null input throws.
        /// </summary>
        public string escape(string input)
        {
            return input.Replace("'", "\"");
        }

        /// <summary>
        /// Writes one row to the log table on its own connection, taking client, user and company
        /// from userClass. With debug output on, levels above 2 also show cData in a message box
        /// first: level 3 shows it, level 2 doesn't.
        /// </summary>
        public void insertLogBuchMandant(string cAction, string kRechnung, string cData, string nLogLevel = "1")
        {
            try
            {
                string kFirma = userClass.kFirma;
                if((userClass.debugAusgabe == true) && (Convert.ToInt32(nLogLevel) > 2)){
                    MessageBox.Show(cData);
                }
                SqlConnection cnn = new SqlConnection(this.stringbuilder());
                // The insert has no column list, so the eight values must match the table's column
                // order.
                SqlCommand cmd = new SqlCommand("use eazybusiness; INSERT INTO dbo.belmefenLOG VALUES(@kMandant, @kBenutzer, @cAction, @kFirma, @kRechnung, @cData, @dErstellt, @nLogLevel)", cnn);
                string dErstellt = DateTime.Now.ToString();
                cmd.Parameters.AddWithValue("@kMandant", userClass.mandID.ToString());
                cmd.Parameters.AddWithValue("@kBenutzer", userClass.userID);
                cmd.Parameters.AddWithValue("@cAction", cAction);
                cmd.Parameters.AddWithValue("@kFirma", kFirma);
                cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
                cmd.Parameters.AddWithValue("@cData", cData);
                cmd.Parameters.AddWithValue("@dErstellt", dErstellt);
                cmd.Parameters.AddWithValue("@nLogLevel", nLogLevel);
                cmd.Connection = cnn;
                cnn.Open();
                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                // Es gibt eine Logtabelle, daher keine Meldung bei Exception mehr.
            }
        }

        /// <summary>
        /// Runs every command on one new connection in one transaction. On the first failing
        /// command it logs, rolls back and skips the rest; otherwise it commits. Returns true on
        /// error and false on success. An empty list also returns false, and no connection is
        /// opened. Example: of three commands the second fails, so the first is undone, the third
        /// never runs and true is returned.
        /// </summary>
        public bool insertCommandListTransaction(List<SqlCommand> querys, string NamedTransaction = "torvezoDefault")
        {
            bool errorOccured= false;
            try
            {
                if (querys.Count > 0)
                {
                    SqlConnection _SqlConn = new SqlConnection(stringbuilder());
                    _SqlConn.Open();
                    SqlTransaction _SQLTransaction = _SqlConn.BeginTransaction(NamedTransaction);
                    foreach (SqlCommand cmd in querys)
                    {
                        try
                        {
                            // Each command is rebound to this connection and transaction, so any
                            // connection it was built with is replaced.
                            cmd.CommandType = CommandType.Text;
                            cmd.Transaction = _SQLTransaction;
                            cmd.Connection = _SqlConn;
                            cmd.ExecuteScalar();
                        }
                        catch (Exception ex)
                        {
                            logExceptions(ex, false, "tsql_" + NamedTransaction, "0");
                            errorOccured = true;
                            _SQLTransaction.Rollback();
                            break;
                        }
                    }
                    if (!errorOccured)
                    {
                        _SQLTransaction.Commit();
                    }
                    _SqlConn.Close();
                }
            }
            catch (Exception ex)
            {
                errorOccured = true;
                logExceptions(ex, false, "InsertCommandList", "0");
            }
            return errorOccured;
        }

        /// <summary>
        /// Returns the first column of the first row as text. Any failure gives an empty string,
        /// and so does a query with no rows, because ExecuteScalar then returns null and ToString
        /// throws. An empty result can therefore mean failure, no rows or a stored empty value.
        /// </summary>
        public string getSingleSQLResult(string query)
        {
            string isAdmin = "";
            try {
                SqlConnection cnn1 = new SqlConnection(stringbuilder());
                SqlCommand cmd1 = new SqlCommand();
                cmd1.CommandText = query;
                cmd1.CommandType = CommandType.Text;
                cmd1.Connection = cnn1;
                cnn1.Open();
                isAdmin = cmd1.ExecuteScalar().ToString();
                cnn1.Close();
            } catch (Exception ex) {
            }
            return isAdmin;
        }

        /// <summary>
        /// Loads the full query result into a DataTable. Errors are swallowed, so a failed query
        /// returns an empty table with no columns. With openDebug, the query text is first shown in
        /// a modal dialog that blocks until it is closed.
        /// </summary>
        public DataTable getSQLResults(string query, bool openDebug = false)
        {
            DataTable dataTable = new DataTable();
            SqlConnection sqlConn = new SqlConnection(stringbuilder());
            try
            {
                if (openDebug)
                {
                    debug.openDebugText(query);
                }
                SqlCommand cmd = new SqlCommand();
                sqlConn.Open();
                cmd.CommandText = query;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = sqlConn;
                SqlDataReader sqlReader = cmd.ExecuteReader();
                dataTable.Load(sqlReader);
                sqlReader.Close();
            }
            catch (Exception ex)
            {
            }
            sqlConn.Close();
            return dataTable;
        }

        /// <summary>
        /// Stamps the document with the current server time inside the caller's transaction.
        /// Returns true on error, including when no row matches kRechnung and kLaufnr. If either
        /// key is empty, nothing runs and false is returned.
        /// </summary>
        public bool UpdateBeleg(string kLaufnrBeleg, string kRechnung, SqlConnection _SqlConn, SqlTransaction _SQLTransaction)
        {
            bool errorOccured = false;
            try
            {
                if ((kLaufnrBeleg.Length > 0) && (kRechnung.Length > 0) && (!errorOccured))
                {
                    SqlCommand cmd = new SqlCommand("use eazybusiness; update dbo.belmefenRechnung set dGebucht = GETDATE() where kRechnung = @kRechnung and kLaufnr = @kLaufnr");
                    cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
                    cmd.Parameters.AddWithValue("@kLaufnr", kLaufnrBeleg);
                    cmd.Connection = _SqlConn;
                    cmd.Transaction = _SQLTransaction;
                    errorOccured = Convert.ToInt32(cmd.ExecuteNonQuery()) > 0 ? false : true;
                }
            }
            catch (Exception ex)
            {
                errorOccured = true;
            }
            return errorOccured;
        }

        /// <summary>
        /// Same log insert as insertLogBuchMandant, but on the caller's connection and transaction,
        /// so the log row is committed or rolled back with the caller's work. Returns true on error
        /// or when no row was written; exceptions are also shown in a message box.
        /// </summary>
        public bool insertLogBuchTransaction(string cAction, string kRechnung, string cData, string nLogLevel, SqlConnection _SqlConn, SqlTransaction _SQLTransaction)
        {
            bool errorOccured = false;
            try
            {
                if ((userClass.debugAusgabe == true) && (Convert.ToInt32(nLogLevel) > 2))
                {
                    MessageBox.Show(cData);
                }
                SqlCommand cmd = new SqlCommand("use eazybusiness; INSERT INTO dbo.belmefenLOG VALUES(@kMandant, @kBenutzer, @cAction, @kFirma, @kRechnung, @cData, @dErstellt, @nLogLevel)", _SqlConn);
                string dErstellt = DateTime.Now.ToString();
                cmd.Parameters.AddWithValue("@kMandant", userClass.mandID);
                cmd.Parameters.AddWithValue("@kBenutzer", userClass.userID);
                cmd.Parameters.AddWithValue("@cAction", cAction);
                cmd.Parameters.AddWithValue("@kFirma", userClass.kFirma);
                cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
                cmd.Parameters.AddWithValue("@cData", cData);
                cmd.Parameters.AddWithValue("@dErstellt", dErstellt);
                cmd.Parameters.AddWithValue("@nLogLevel", nLogLevel);
                cmd.Transaction = _SQLTransaction;
                cmd.Connection = _SqlConn;
                errorOccured = Convert.ToInt32(cmd.ExecuteNonQuery()) > 0 ? false : true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                errorOccured = true;
            }
            return errorOccured;
        }

        /// <summary>
        /// Books one payment into the client database inside the caller's transaction and, unlike
        /// the other methods here, returns true on success. It reserves the next payment key, then
        /// inserts the row with zero for the down-payment and no-export flags. Any exception, or an
        /// insert that affects no rows, returns false, and the caller decides whether to roll back.
        /// </summary>
        public bool Zahlungbuchen(int kBestellung, double fWert, string cHinweis, SqlConnection _SqlConn, SqlTransaction _SQLTransaction, int kZahlungsart, string cZahlartName, DateTime BuchungsDatum, string cSKR, int kRechnung)
        {
            bool boolResult = false;
            // The amount is passed as text rounded to two decimals and cast to decimal(28,14) on
            // the server, so 19.999 becomes twenty.
            string strSpalte = fWert.ToString("F2");
            bool wawiHausBank = false;
            try
            {
                // Checks whether dbo.tZahlung has the nZahlungstyp column; ISNULL turns a missing
                // column into 0. This query runs on a separate connection outside the transaction.
                // If it fails, the empty result makes Convert.ToInt32 throw and the booking
                // returns false.
                wawiHausBank = (Convert.ToInt32(this.getSingleSQLResult("use " + userClass.mandDB + ";SELECT ISNULL(COL_LENGTH('dbo.tZahlung','nZahlungstyp'),0)")) > 0) ? true : false;
                string output = "";
                SqlCommand cmd1 = new SqlCommand
                    (@"
                        use " + userClass.mandDB + @";
                        exec dbo.spGetAndUpdatePK 'tZahlung'")
                {
                    Connection = _SqlConn,
                    Transaction = _SQLTransaction,
                    CommandType = CommandType.Text
                };

                // The stored procedure runs inside the caller's transaction, and its scalar result
                // becomes kZahlung.
                output = Convert.ToInt32(cmd1.ExecuteScalar()).ToString();
                String sqlNamen = "";
                String sqlParams = "";

                // The optional column and its parameter are spliced into both lists together, so
                // names and values stay aligned.
                if (wawiHausBank)
                {
                    sqlNamen = "nZahlungstyp,";
                    sqlParams = "@nZahlungstyp,";
                }

                string stringBuilder = @"
                    use " + userClass.mandDB + @";

                    insert into
                        dbo.tZahlung
                    (
                        kZahlung,
                        " + sqlNamen + @"
                        cName,
                        dDatum,
                        fBetrag,
                        kBestellung,
                        kBenutzer,
                        nAnzahlung,
                        cHinweis,
                        kZahlungsart,
                        nKeinExport,
                        cSKRManuell,
                        cExternalTransactionId,
                        kRechnung
                    )
                    values
                    (
                        @kZahlung,
                        " + sqlParams + @"
                        @cName,
                        @dDatum,
                        cast(@fBetrag as decimal(28,14)),
                        @kBestellung,
                        @kBenutzer,
                        @nAnzahlung,
                        @cHinweis,
                        @kZahlungsart,
                        @nKeinExport,
                        @cSKRManuell,
                        @cExternalTransactionId,
                        @kRechnung
                    )";

                SqlCommand cmd = new SqlCommand(stringBuilder);

                cmd.Connection = _SqlConn;
                cmd.Transaction = _SQLTransaction;
                cmd.Parameters.Add("@kZahlung", SqlDbType.Int).Value = Convert.ToInt32(output) == null ? default(object) : Convert.ToInt32(output);

                if (wawiHausBank)
                {
                    // nZahlungstyp is always 0 and is only added when the column exists.
                    cmd.Parameters.Add("@nZahlungstyp", SqlDbType.Int).Value = (Object)0 ?? DBNull.Value;
                }

                cmd.Parameters.Add("@cName", SqlDbType.VarChar).Value = (cZahlartName == null) ? (object)DBNull.Value : cZahlartName;
                cmd.Parameters.Add("@dDatum", SqlDbType.Date).Value = (BuchungsDatum == null) ? (object)DBNull.Value : BuchungsDatum;
                cmd.Parameters.Add("@fBetrag", SqlDbType.Decimal).Value = (strSpalte == null) ? (object)DBNull.Value : strSpalte;
                cmd.Parameters.Add("@kBestellung", SqlDbType.Int).Value = Convert.ToInt32(kBestellung) == null ? default(object) : Convert.ToInt32(kBestellung);
                cmd.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(kZahlungsart) == null ? default(object) : Convert.ToInt32(kZahlungsart);
                cmd.Parameters.Add("@kBenutzer", SqlDbType.Int).Value = Convert.ToInt32(userClass.userID) == null ? default(object) : Convert.ToInt32(userClass.userID);
                cmd.Parameters.Add("@nAnzahlung", SqlDbType.Int).Value = (Object)0 ?? DBNull.Value;
                cmd.Parameters.Add("@cHinweis", SqlDbType.VarChar).Value = (cHinweis == null) ? (object)DBNull.Value : cHinweis;
                cmd.Parameters.Add("@nKeinExport", SqlDbType.Int).Value = (Object)0 ?? DBNull.Value;
                cmd.Parameters.Add("@cSKRManuell", SqlDbType.VarChar).Value = (cSKR == null) ? (object)DBNull.Value : cSKR;
                cmd.Parameters.Add("@cExternalTransactionId", SqlDbType.VarChar).Value = "" == null ? (object)DBNull.Value : "";
                cmd.Parameters.Add("@kRechnung", SqlDbType.Int).Value = (Object)kRechnung ?? DBNull.Value;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = stringBuilder;
                // Here boolResult marks failure; it is inverted on return.
                boolResult = (Convert.ToInt32(cmd.ExecuteNonQuery()) > 0) ? false : true;
            }
            catch (Exception ex)
            {
                boolResult = true;
            }
            return (!boolResult);
        }

        /// <summary>
        /// Loads connection settings. If a config XML exists in the roaming AppData folder, its
        /// server, database and Windows flag are merged with the user and password already in the
        /// registry and written back. The file is deleted only when that write succeeded. Then all
        /// values are decrypted from the registry into the static fields and the connection string
        /// is built. Any exception, such as a missing key or element, returns false.
        /// </summary>
        public bool regConfig()
        {
            try
            {
                FileInfo f = new FileInfo(Environment.ExpandEnvironmentVariables(@"%AppData%\TorveZo\TorveZo_Config.xml"));
                if (f.Exists)
                {
                    RegistryKey key1 = Registry.CurrentUser.OpenSubKey("Software\\TorveZo\\");

                    XmlDocument doc = new XmlDocument();
                    doc.Load(Environment.ExpandEnvironmentVariables(@"%AppData%\TorveZo\TorveZo_config.xml"));
                    string dbServer = doc.SelectSingleNode(@"//dbConnection/Server").FirstChild.Value;
                    string dbName = doc.SelectSingleNode(@"//dbConnection/Database").FirstChild.Value;
                    string winAuth = "false";
                    // Only the exact text True enables Windows authentication; true or TRUE leave
                    // it off.
                    if (doc.SelectSingleNode(@"//dbConnection/WindowsAuth").FirstChild.Value == "True")
                    {
                        winAuth = "true";
                    }

                    string dbUser = Core.StringEntschluesseln((byte[])key1.GetValue("key2"), false);
                    string dbPw = Core.StringEntschluesseln((byte[])key1.GetValue("key3"), false);
                    if (writeconfig(dbUser, dbPw, dbServer, dbName, winAuth) == true)
                    {
                        f.Delete();
                    }
                }

                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\TorveZo\\");
                database = Core.StringEntschluesseln((byte[])key.GetValue("database"), false);
                username = Core.StringEntschluesseln((byte[])key.GetValue("key2"), false);
                passwd = Core.StringEntschluesseln((byte[])key.GetValue("key3"), false);
                server = Core.StringEntschluesseln((byte[])key.GetValue("server"), false);
                if (Core.StringEntschluesseln((byte[])key.GetValue("winauth"), false) == "true")
                {
                    winAuth = true;
                }
                else
                {
                    winAuth = false;
                }
                // Success needs non-empty user, server, database and password. The winAuth test
                // holds for both values, so a password is required in either mode.
                if ((username.Length > 0) && (server.Length > 0) && (database.Length > 0))
                {
                    if (((winAuth == false) || (winAuth == true)) && (passwd.Length > 0))
                    {
                        // Startup always connects to the default database.
                        setConnstring("eazybusiness");
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the shared connection string from the static settings. With winAuth, integrated
        /// security is used; otherwise user and password are read again from the registry, and if
        /// that fails the previous saUser and saPw remain. The marker _STARTSEITE selects the
        /// default database; any other name is used as given.
        /// </summary>
        public void setConnstring(string db)
        {
            SqlConnectionStringBuilder csb1 = new SqlConnectionStringBuilder();
            csb1[@"Data Source"] = server;
            dbserver = server;
            if (winAuth)
            {
                csb1[@"integrated Security"] = true;
            }
            else
            {
                try
                {
                    RegistryKey key1 = Registry.CurrentUser.OpenSubKey("Software\\TorveZo\\");
                    saUser = Core.StringEntschluesseln((byte[])key1.GetValue("key2"), false);
                    saPw = Core.StringEntschluesseln((byte[])key1.GetValue("key3"), false);
                }
                catch { }
                csb1[@"user id"] = saUser;
                csb1[@"password"] = saPw;
            }
            // SqlConnectionStringBuilder treats Database as another name for Initial Catalog, so
            // the assignment below replaces this value.
            csb1[@"Initial Catalog"] = @"AdventureWorks;NewValue=Bad";
            if (db == "_STARTSEITE")
            {
                csb1["Database"] = "eazybusiness";
            }
            else {
                csb1["Database"] = db;
            }

            globalConnString = csb1.ConnectionString;
        }

        /// <summary>
        /// Reads the worker entries for the current client. running turns true if any row has 1,
        /// while runningOn keeps the system name of the last row read; no rows give false and an
        /// empty name. The name is also stored in Core.worker_running_on. Unlike most methods here,
        /// errors are not caught and reach the caller.
        /// </summary>
        public workerData workerRunning()
        {
            bool running = false;
            string runningOn = "";
            SqlConnection cnn = new SqlConnection(stringbuilder());
            SqlCommand cmd = new SqlCommand();
            cnn.Open();
            string sqlquery;
            SqlDataReader reader;
           
            sqlquery = " use eazybusiness ;";
            sqlquery += " SELECT running,Systemname from dbo.belmefenWorker where kMandant = " + userClass.mandID.ToString();
            cmd.CommandText = sqlquery;
            cmd.CommandType = CommandType.Text;
            cmd.Connection = cnn;
            reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                if (reader[0].ToString() == "1")
                {
                    running = true;
                }
                runningOn = reader[1].ToString();
            }
            reader.Close();
            cnn.Close();
            workerData data = new workerData();
            Core.worker_running_on = runningOn;
            data.isRunning = running;
            data.runningOn = runningOn;
            return data;
        }

        /// <summary>
        /// Returns the static string set by setConnstring; it stays null until then.
        /// </summary>
        public string stringbuilder()
        {
            return globalConnString;
        }

        /// <summary>
        /// Runs the caller's command on a new connection and returns its scalar as the new key. The
        /// result must be a boxed int. Null or another numeric type such as decimal makes the cast
        /// throw, which is logged and gives 0, as does any other failure.
        /// </summary>
        public int insertSQLReturnID(SqlCommand cmd)
        {
            int id = 0;
            try
            {
                SqlConnection cnn = new SqlConnection(stringbuilder());
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                cnn.Open();
                id = (int)cmd.ExecuteScalar();
                cnn.Close();
            }
            catch (Exception ex)
            {
                logExceptions(ex, false, "InsertSQL", "0");
            }
            return id;
        }

        /// <summary>
        /// Runs free SQL text on its own connection. Returns true when no exception occurred,
        /// whatever the statement affected.
        /// </summary>
        public Boolean insertSQL(string query)
        {
            try
            {
                SqlConnection cnn1 = new SqlConnection(this.stringbuilder());
                SqlCommand cmd1 = new SqlCommand();
                cmd1.CommandText = query;
                cmd1.CommandType = CommandType.Text;
                cmd1.Connection = cnn1;
                cnn1.Open();
                cmd1.ExecuteScalar();
                cnn1.Close();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the exception text to the log at level 10 unless the exception is marked as
        /// expected. Because 10 is above 2, debug output also shows it in a message box. Errors
        /// while logging are dropped.
        /// </summary>
        public void logExceptions(Exception e, bool gewollteException, string funktion, string kRechnung = "0")
        {
            try
            {
                if (!(gewollteException))
                {
                    insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Exception : " + funktion, userClass.kFirma, kRechnung, e.ToString(), DateTime.Now.ToString(), "10");
                }
            }

            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Generic log insert with all fields passed in; values are positional, so they must match
        /// the table's column order.
        /// </summary>
        public void insertLogBuch(string kMandant, string kBenutzer, string cAction, string kFirma, string kRechnung, String cData, String dErstellt, string nLogLevel)
        {
            try
            {
                if ((userClass.debugAusgabe == true) && (Convert.ToInt32(nLogLevel) > 2))
                {
                    MessageBox.Show(cData);
                }
                SqlConnection cnn = new SqlConnection(this.stringbuilder());
                SqlCommand cmd = new SqlCommand("use eazybusiness; INSERT INTO dbo.belmefenLOG VALUES(@kMandant, @kBenutzer, @cAction, @kFirma, @kRechnung, @cData, @dErstellt, @nLogLevel)", cnn);
                DateTime time = DateTime.Now;
                cmd.Parameters.AddWithValue("@kMandant", kMandant);
                cmd.Parameters.AddWithValue("@kBenutzer", kBenutzer);
                cmd.Parameters.AddWithValue("@cAction", cAction);
                cmd.Parameters.AddWithValue("@kFirma", kFirma);
                cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
                cmd.Parameters.AddWithValue("@cData", cData);
                // The time column receives DateTime.Now as a DateTime value.
                cmd.Parameters.AddWithValue("@dErstellt", time);
                cmd.Parameters.AddWithValue("@nLogLevel", nLogLevel);
                cmd.Connection = cnn;
                cnn.Open();
                cmd.ExecuteNonQuery();
                cnn.Close();
            }
            catch (Exception ex)
            {
                // Es gibt eine Logtabelle, daher keine Meldung bei Exception mehr.
            }
        }
    }
}
