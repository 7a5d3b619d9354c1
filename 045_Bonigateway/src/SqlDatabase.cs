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
        /// Returns the stored connection string unchanged.
        /// </summary>
        public string stringbuilder()
        {
            return this.connectionString;
        }

        public string getSingleSQLResult(string query)
        {
            string str1 = "";
            try
            {
                using (SqlConnection sqlConnection1 = new SqlConnection(stringbuilder()))
                {
                SqlCommand sqlCommand1 = new SqlCommand();
                sqlCommand1.CommandText = query;
                sqlCommand1.CommandType = CommandType.Text;
                sqlCommand1.Connection = sqlConnection1;
                sqlConnection1.Open();

                // ExecuteScalar gives null when there is no row, and the resulting exception is
                // swallowed, so an empty string means no row, a NULL value or a failed query
                // alike.
                str1 = sqlCommand1.ExecuteScalar().ToString();
                sqlConnection1.Close();
                }
            }
            catch (Exception) { }
            return str1;
        }

        public DataTable getSQLResults(string query, bool openDebug = false)
        {
            DataTable dataTable = new DataTable();
            SqlConnection sqlConnection1 = new SqlConnection(stringbuilder());
            try
            {
                SqlCommand sqlCommand1 = new SqlCommand();

                sqlConnection1.Open();

                sqlCommand1.CommandText = query;
                sqlCommand1.CommandType = CommandType.Text;
                sqlCommand1.Connection = sqlConnection1;
               
                SqlDataReader sqlDataReader1 = sqlCommand1.ExecuteReader();
                // Load reads the reader to the end, building the columns from the result schema.
                dataTable.Load(sqlDataReader1);
                sqlDataReader1.Close();
            }
            catch (Exception ex)
            {
                // After an error the caller still gets a table, empty or only partly loaded.
                MessageBox.Show("Fehler in der Datenbankabfrage\r\n" + ex);
            }
            // This runs after the catch, so the connection is closed whether or not the query
            // failed.
            sqlConnection1.Close();
            return dataTable;
        }
    }
}
