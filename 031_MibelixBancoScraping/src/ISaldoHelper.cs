/*
 * Exposes Wert and Datum, both typed as strings, through a COM dispatch interface whose members
 * are addressed by fixed DispIds.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [Guid("FFD5E423-AD5B-4E19-8CA1-9FF1FE83D24D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISaldoHelper
    {
        [DispId(0x60020000 + 0)]
        string Wert { get; set; }

        [DispId(0x60020000 + 1)]
        string Datum { get; set; }
    }
}
