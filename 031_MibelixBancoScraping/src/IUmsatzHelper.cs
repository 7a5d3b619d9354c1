/*
 * Exposes six string properties through a COM dispatch interface with fixed DispIds 0 to 5; dates
 * and Betrag are strings too, so whichever side sets or reads them handles parsing and formatting.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [Guid("45F3BD76-7D4A-47C5-A7B3-E7B667D19904")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IUmsatzHelper
    {
        [DispId(0x60020000 + 0)]
        string Buchungsdatum { get; set; }

        [DispId(0x60020000 + 1)]
        string Wertstellungsdatum { get; set; }

        [DispId(0x60020000 + 2)]
        string Empf { get; set; }

        [DispId(0x60020000 + 3)]
        string Betrag { get; set; }

        [DispId(0x60020000 + 4)]
        string VWZ { get; set; }

        [DispId(0x60020000 + 5)]
        string Waehrung { get; set; }
    }
}
