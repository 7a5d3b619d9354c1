/*
 * Exposes login and account strings to COM clients through a late-bound IDispatch interface,
 * giving each property a fixed, consecutive dispatch id.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [Guid("8E347ADE-02D2-4275-9D2F-F77874827B76")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IZugangsHelper
    {
        /// <summary>
        /// Late-bound callers reach properties by these numbers, so changing or reordering them
        /// breaks existing callers.
        /// </summary>
        [DispId(0x60020000 + 0)]
        string Username { get; set; }

        [DispId(0x60020000 + 1)]
        string Password { get; set; }

        [DispId(0x60020000 + 2)]
        string AccountNr { get; set; }

        [DispId(0x60020000 + 3)]
        string SubAccountNr { get; set; }

        [DispId(0x60020000 + 4)]
        string Branch { get; set; }

        [DispId(0x60020000 + 5)]
        string BLZ { get; set; }
    }
}
