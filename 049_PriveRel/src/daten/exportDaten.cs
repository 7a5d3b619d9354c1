/*
 * Plain data holders for the export and reconciliation sheet: pdfRow carries one booked amount
 * with its document, customer and account data plus the source DataRow, saldoResponse pairs a
 * balance with a transaction key, and SkrYearKey is a value-equality key for grouping lines by
 * account and invoice year.
 */
using System.Collections.Generic;
using System.Data;

namespace PriveRel
{
    /// <summary>
    /// One booked amount of the export list (exportForm.setPDFRows).
    /// </summary>
    public class pdfRow
    {
        public int kBestellung;
        public int typeBuchung;
        public string kUmsatz;
        public string belegDatum;
        public string belegNr;
        public double belegValue;
        public string rechnungsJahr;
        public string gutschriftNr;
        public double gutschriftvalue;
        public double skontovalue;
        public string kundenNr;
        public string konto;
        public string name;
        public double value;
        public string SKR;
        public DataRow row;
    }

    public class saldoResponse
    {
        public double saldovalue;
        public int kUmsatz;
    }

    /// <summary>
    /// Key of one summary line of the reconciliation sheet: account and invoice year.
    /// </summary>
    public class SkrYearKey<TSkr, TJahr>
    {
        public SkrYearKey(TSkr skr, TJahr rechnungsJahr)
        {
            SKR = skr;
            this.rechnungsJahr = rechnungsJahr;
        }

        public TSkr SKR { get; }
        public TJahr rechnungsJahr { get; }

        /// <summary>
        /// Two keys are equal only when both are SkrYearKey of the same type arguments and both
        /// parts match by the default comparer, so they group correctly in dictionaries and
        /// GroupBy.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is SkrYearKey<TSkr, TJahr> other && EqualityComparer<TSkr>.Default.Equals(SKR, other.SKR) && EqualityComparer<TJahr>.Default.Equals(rechnungsJahr, other.rechnungsJahr);
        }

        public override int GetHashCode()
        {
            // Combines both part hashes, e.g. part hashes 7 and 5 give 7*31+5 = 222; a null part
            // hashes as 0, and overflow wraps in the default unchecked context.
            return EqualityComparer<TSkr>.Default.GetHashCode(SKR) * 31 + EqualityComparer<TJahr>.Default.GetHashCode(rechnungsJahr);
        }
    }
}
