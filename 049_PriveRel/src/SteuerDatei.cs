/*
 * Two plain data holders with public fields and no logic: one groups string identifiers with
 * double amounts, the other pairs a double with a string and an error flag.
 */
using System.Windows.Forms;

namespace PriveRel
{
    public class steuerDatei
    {
        public string nMandNr = null;
        public string nMandJahr = null;
        public string nRechJahr = null;
        public string nRechNr = null;
        public string SequenceNumber = null;
        /// <summary>
        /// Stays null until assigned; no length is set here.
        /// </summary>
        public string[] kRechnung = null;


        public double fVorsteuer = 0.0;
        public double fZahlbetrag = 0.0;
        public double vorschuss = 0.0;
        public double fMahnkosten = 0.0;
    }
    public class parsedDouble
    {
        public parsedDouble() { }
        public double Value;
        public string fwert;
        /// <summary>
        /// Starts true, so a new instance reports an error until code sets it to false.
        /// </summary>
        public bool error = true;
    }

}
