/*
 * COM-visible transaction record exposed through IUmsatzHelper. Booking and value dates, payee,
 * amount, purpose and currency are all strings, and ParseCSV fills one record per imported row.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IScrapingHelperEvents))]
    [Guid("E4B11059-765C-4B37-BDD9-2C364A297F0B")]
    public class Umsatz : IUmsatzHelper
    {
        #region Members

    
        public string Buchungsdatum  { get; set; }
        public string Wertstellungsdatum { get; set; }
        public string Empf { get; set; }
        public string Betrag { get; set; }
        public string VWZ { get; set; }
        public string Waehrung { get; set; }

        #endregion

    }
}
