/*
 * Exposes an error Message and Code as two string properties through a COM dispatch interface with
 * fixed DispIds.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [Guid("44B09857-A775-44A6-A25F-AA8CDE2137BE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IErrorHelper
    {

        [DispId(0x60020000 + 0)]
        string Message { get; set; }

        [DispId(0x60020000 + 1)]
        string Code { get; set; }
    }
}
