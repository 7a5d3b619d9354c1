/*
 * Stores a SQL Server connection string and runs text queries with it, returning either the first
 * column of the first row as a string or every row in a DataTable. Each call opens and closes its
 * own connection, so calls share only the stored string. A failed scalar query yields an empty
 * string, while a failed table query shows a message box and returns the table as far as it was
 * filled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Bonigateway
{
    public class SqlDatabase
    {
        public string connectionString = "";
        

        public SqlDatabase(string connstring)
        {
            this.connectionString = connstring;
            
        }

        /// <summary>
        /// Both query methods build their connection from this value.
        /// </summary>
        public string stringbuilder()
        {
            return this.connectionString;
        }

        public string getSingleSQLResult(string query)
        {
            string result = "";
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(stringbuilder()))
                {
                SqlCommand sqlCommand = new SqlCommand();
                sqlCommand.CommandText = query;
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.Connection = sqlConnection;
                sqlConnection.Open();

                // With no rows ExecuteScalar returns null, so ToString throws and the catch leaves
                // result as "".
                result = sqlCommand.ExecuteScalar().ToString();
                sqlConnection.Close();
                }
            }
            catch (Exception) { }
            return result;
        }

        public DataTable getSQLResults(string query, bool openDebug = false)
        {
            // Created before the try so the caller always receives a table, empty if opening or
            // reading fails.
            DataTable dataTable = new DataTable();
            SqlConnection sqlConnection = new SqlConnection(stringbuilder());
            try
            {
                SqlCommand sqlCommand = new SqlCommand();

                sqlConnection.Open();

                sqlCommand.CommandText = query;
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.Connection = sqlConnection;
               
                SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
                dataTable.Load(sqlDataReader);
                sqlDataReader.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler in der Datenbankabfrage\r\n" + ex);
            }
            // Sits after the catch, so the connection is closed on both success and failure.
            sqlConnection.Close();
            return dataTable;
        }
    }
}
