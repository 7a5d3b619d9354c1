/*
 * Plain data holder with a paid flag, a double betrag, and bank and account strings, all public
 * mutable fields.
 */
namespace PriveRel
{
    public class AuszahlungData
    {
        public bool IsPaid;
        public double betrag;
        public string BIC;
        public string BankCode;
        public string IBAN;
        public string AccountNumber;
        public string Name;
    }
}
