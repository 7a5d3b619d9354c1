/*
 * Bare account record: an integer ID plus six strings with no checks, among them IBAN and BIC.
 */
namespace Mibelix.Banco.Parser
{
    public class MibelixKonto
    {
        public int ID { get; set; }
        public string Nummer { get; set; }
        public string BLZ { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string Waehrung { get; set; }
        public string Unterkonto { get; set; }
    }
}
