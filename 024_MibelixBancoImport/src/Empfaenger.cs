/*
 * Holds one payee or direct-debit record as plain settable properties: names, bank data, amount,
 * currency, mandate details and three OK flags for IBAN, BIC and mandate. The class does no
 * checking of its own.
 */
namespace Mibelix.Banco.Import
{
    public class Empfaenger
    {
        public bool bAdd { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string Bankname { get; set; }
        public string Bankort { get; set; }
        public Parser.MibelixHbciText VWZ { get; set; }
        public string Strasse { get; set; }
        public string Ort { get; set; }
        public string Telefon { get; set; }
        public string Betrag { get; set; }
        public string Währung { get; set; }
        public string Mandatsref { get; set; }
        public string DtOfSgntr { get; set; }
        public string Sequenz { get; set; }
        public int Typ { get; set; }
        public bool IBANOK { get; set; }
        public bool BICOK { get; set; }
        public bool MandatOK { get; set; }

        public Empfaenger()
        {
            // A new record starts with an empty text object for VWZ rather than null, so callers
            // can fill it without creating one first.
            VWZ = new Parser.MibelixHbciText();
        }
    }
}
