using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    /// <summary>
    /// COM-visible account balance: amount as text and date as yyyyMMdd.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IScrapingHelperEvents))]
    [Guid("B2D9C5CA-62E4-4545-8ABF-B53493830FF6")]
    public class Saldo : ISaldoHelper
    {
        public string Wert { get; set; }
        public string Datum { get; set; }
    }
}
