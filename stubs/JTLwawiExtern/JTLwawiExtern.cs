// Stand-in for the ERP's JTLwawiExtern.dll (its document output engine: it renders invoices,
// corrections and dunning letters from the ERP's templates to viewer, printer or PDF).
// The renderer cannot be had here: this stand-in has only the members RenlaZo calls and
// renders nothing. JTL_Ausgabe answers 1 ("no output"), which the callers treat as failure.
using System.Collections.Generic;

namespace JTLwawiExtern
{
    public class Ausgabe
    {
        public enum VorlagenTypen
        {
            VorlagentypRechnung,
            VorlagentypRechnungsPosition,
            VorlagentypMahnungA4
        }

        public enum AusgabeModus
        {
            AusgabemodusViewer,
            AusgabemodusDrucker,
            AusgabemodusPDFSilent
        }
    }

    public class CJTLwawiExtern
    {
        /// <summary>Output of the given keys with form kFormular; below 1 means done.</summary>
        public int JTL_Ausgabe(string server, string datenbank, string benutzer, string passwort, int kBenutzer,
            int kFormular, IList<int> keys, Ausgabe.VorlagenTypen typ, Ausgabe.AusgabeModus modus)
        {
            return 1;
        }
    }
}
