namespace PriveRel.settings
{
    /// <summary>
    /// Ledger account (SKR) per company, booking type and payment method
    /// (belmefenSachkontenRahmen). nType -1 is the account for excluded transactions.
    /// </summary>
    public class SKRData
    {
        public int kFirma;
        public int nType;
        public int kZahlungsart;
        public string nameZahlart;
        public string SKR;
        public double skonto;
    }

    /// <summary>
    /// Skonto rule of a payment method (plugin value "Skonto" + kMandant).
    /// </summary>
    public class skontoRegeln
    {
        public string kZahlart;
        public float skontovalue;
        public bool ausgleich;
        public string ausgleichZahlart;
        public string SKRKonto;
    }

    /// <summary>
    /// Own rule for the purpose text (plugin value "RegEx"): for the field kind art, the matches
    /// of pattern are replaced with replacewith before the field is looked up, and a hit scores
    /// punkte.
    /// </summary>
    public class ownRegExClass
    {
        public string art;
        public string pattern;
        public int punkte;
        public string replacewith;
    }
}
