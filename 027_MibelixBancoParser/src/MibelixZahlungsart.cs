/*
 * Plain holder of seven string properties for a payment type, four of them Weisungsschluessel
 * values; each stays null until assigned.
 */
namespace Mibelix.Banco.Parser
{
    public class MibelixZahlungsart
    {
        public MibelixZahlungsart()
        {
        }

        public string Ordervermerk { get; set; }
        public string Weisungsschluessel1 { get; set; }
        public string Weisungsschluessel2 { get; set; }
        public string Weisungsschluessel3 { get; set; }
        public string Weisungsschluessel4 { get; set; }
        public string Zusatz { get; set; }
        public string Kennzeichnung { get; set; }
    }
}
