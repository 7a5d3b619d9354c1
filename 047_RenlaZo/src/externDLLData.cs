/*
 * Plain data for the output calls: connection credentials, invoice and correction form numbers,
 * and a path.
 */
namespace RenlaZo
{
    public class externDLLData
    {
        public externDLLData() { }
        public string server;
        public string dbname;
        public string user;
        public string pass;
        public int rechnungsFormular;
        public int korrekturFormular;
        public string WawiPfad;
    }
}
