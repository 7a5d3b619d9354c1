/*
 * Splits a tab-separated mandate string into its parts: the first part is the mandate reference,
 * the second a date in the text form MibelixProcs.ConvHBCI2Date reads, and the third the sequence.
 * Each method splits the input again on its own. If the input is null or has too few parts, the
 * method returns the input unchanged instead of throwing.
 */
using System;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Parser
{
    public static class MandatsRef
    {
        /// <summary>
        /// Returns the reference and writes the converted date through dMandat. If the date
        /// conversion throws, dMandat keeps its old value and the whole input is returned.
        /// </summary>
        public static string Split(string sMandat, ref DateTime dMandat, string sSequenz)
        {
            try
            {
                string[] args = { "", "", "" };
                args = sMandat.Split(Convert.ToChar(9));
                dMandat = MibelixProcs.ConvHBCI2Date(args[1]);
                sSequenz = args[2];
                return args[0];
            }
            catch
            {
                return sMandat;
            }
        }

        public static string Mandat(string sMandat)
        {
            try
            {
                string[] args = { "", "", "" };
                args = sMandat.Split(Convert.ToChar(9));
                return args[0];
            }
            catch
            {
                return sMandat;
            }
        }

        public static string Sequenz(string sMandat)
        {
            try
            {
                string[] args = { "", "", "" };
                args = sMandat.Split(Convert.ToChar(9));
                return args[2];
            }
            catch
            {
                return sMandat;
            }
        }

        public static string Datum(string sMandat)
        {
            try
            {
                string[] args = { "", "", "" };
                args = sMandat.Split(Convert.ToChar(9));
                return args[1];
            }
            catch
            {
                return sMandat;
            }
        }
    }
}
