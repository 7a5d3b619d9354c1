/*
 * Holds the tab character used as a split separator and seven section names as shared strings.
 * Only DB_SPLIT is a compile-time constant; the other names are static fields that can be
 * reassigned at run time.
 */
namespace Mibelix.Banco.Import
{
    public static class Constants
    {
        public const string DB_SPLIT = "\t";
        public static string EXP_FELD_UMS = "Umsätze";
        public static string EXP_FELD_EMP = "Empfänger";
        public static string EXP_FELD_DEP = "Depotdaten";
        public static string EXP_FELD_KAT = "Kategorien";
        public static string EXP_FELD_WKZ = "Multipay";
        public static string EXP_FELD_ZSS = "Zahlungssätze";
        public static string EXP_FELD_OPS = "OPOS";
    }
}
