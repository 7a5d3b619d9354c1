/*
 * Declares a COM-visible, dispatch-only contract of four string properties that late-bound clients
 * reach by fixed DispId rather than by name.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [Guid("FB06CE90-93B0-42CC-8BBA-A2B0646586D4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAuszugsHelper
    {
        /// <summary>
        /// DispIds run from 3 down to 0 in declaration order; numeric callers depend on them
        /// staying unchanged.
        /// </summary>
        [DispId(0x60020000 + 3)]
        string Param { get; set; }

        [DispId(0x60020000 + 2)]
        string AuszugsPfad { get; set; }

        [DispId(0x60020000 + 1)]
        string AuszugsNummer { get; set; }

        [DispId(0x60020000 + 0)]
        string AuszugsJahr { get; set; }

    }
}
