/*
 * COM-visible bank access record exposed through IZugangsHelper, holding login name, password,
 * account and sub-account numbers, branch and bank code as plain strings. The scraper picks
 * scripts and CSV handling by BLZ and masks Password in logs.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IScrapingHelperEvents))]
    [Guid("09625B9D-45DA-40AE-B29D-0051FF30DB90")]
    public class MibelixScrapingZugang : IZugangsHelper
    {
        #region Members

        #region Properties

        public string Username { get; set; }

        public string Password { get; set; }

        public string AccountNr { get; set; }

        public string SubAccountNr { get; set; }

        public string Branch { get; set; }

        public string BLZ { get; set; }
        #endregion

        #endregion

    }
}
