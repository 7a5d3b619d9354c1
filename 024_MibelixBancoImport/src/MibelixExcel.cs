/*
 * Reads every table the Jet OLE DB provider reports for an Excel file into one DataSet, with one
 * DataTable per sheet. The headers flag chooses whether the first row of each sheet gives the
 * column names (HDR=Yes) or is read as data (HDR=No).
 */
using System.Data;
using System.Data.OleDb;

namespace Mibelix.Banco.Import
{
    public static class MibelixExcel
    {
        public static DataSet GetExcelDataSet(string excelFile, bool headers)
        {
            DataSet ds = new DataSet();
            OleDbConnection oledbConn = new OleDbConnection();
            string connectionString = "Data Source=" + excelFile + ";" + "Provider=Microsoft.Jet.OLEDB.4.0;";
            if(headers) connectionString +=  "Extended Properties=\"Excel 8.0;HDR=Yes\"";
            else connectionString += "Extended Properties=\"Excel 8.0;HDR=No\"";
            oledbConn.ConnectionString = connectionString;
            oledbConn.Open();
            // The restriction array filters the schema rows to the fourth column, the table type,
            // so only entries of type TABLE are listed.
            DataTable dt = oledbConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            foreach (DataRow sheetRow in dt.Rows)
            {
                string sTableName = sheetRow["Table_Name"].ToString();
                string sqlString =  "SELECT * FROM [" + sTableName + "]";
                OleDbDataAdapter dAdapter = new OleDbDataAdapter(sqlString, oledbConn);
                // Fill creates a DataTable named after the sheet, so the tables in the returned
                // DataSet can be looked up by the same names the provider reported.
                dAdapter.Fill(ds, sTableName);
            }
            oledbConn.Close();
            return ds;
        }
    }
}
