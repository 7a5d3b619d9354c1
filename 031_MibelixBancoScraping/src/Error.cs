/*
 * Plain COM-visible error record exposed through IErrorHelper, holding a code and a message as
 * freely settable strings with no logic of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IScrapingHelperEvents))]
    [Guid("47ABE8FF-40B0-4399-B15A-E83A19E2F2AC")]
    public class Error : IErrorHelper
    {
        #region Members

        #region Properties

        public string Code { get; set; }

        public string Message { get; set; }

        #endregion
        #endregion

    }
}
