/*
 * A plain data holder for a DSG mode, two date strings and two flags, which both start as false.
 */
using Mibelix.Banco.Comm;

namespace Mibelix.Banco.Comm
{
    public class clsDSG
    {
        public mibelixCommDSG DSG_Modus;
        public string EigeneDatum;
        public string AuftragDatum;
        public bool Eigene = false;
        public bool Auftrag = false;
    }
}
