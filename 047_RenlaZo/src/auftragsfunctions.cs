/*
 * Data holders: a combo box entry that displays its Text while carrying a Value, and the payload
 * and error record for uploading one order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Data.Odbc;

namespace RenlaZo
{
    public class ComboboxItem
    {
        public string Text { get; set; }
        public object Value { get; set; }

        /// <summary>
        /// List controls show ToString(), so Text is what the user sees and Value stays hidden.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
    public class auftragUploadData
    {
        public DataTable sqlRS;
        /// <summary>
        /// Starts empty rather than null, so documents can be added at once.
        /// </summary>
        public List<byte[]>dokumente = new List<byte []>();
      public byte[] csvArray;
        public string query;
        public int checksum = 0;
        public auftragError error;
        public string Land = null;
        }
    public class auftragError
    {
        public string cRechnungsNr = "";
        public bool isError = false;
        public string errCode;
        public string errMsg;
        public int returnKey = 0;
        public decimal betrag = 0;

    }
}
