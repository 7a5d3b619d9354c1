namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Flag values are powers of two, so types can be combined bitwise. For example, Normal | Depot
    /// is 5.
    /// </summary>
    [Guid("F86A89F0-D51E-4FF7-9531-7C4CEAA2B751")]
    public enum mibelixKontoTyp
    {
        /// <summary>
        /// Zero means no bits are set; test it by equality, not with a bitwise AND.
        /// </summary>
        mibelixKontoNone = 0,
        mibelixKontoNormal = 1,
        mibelixKontoOffline = 2,
        mibelixKontoDepot = 4,
        mibelixKontoDepotOffline = 8,
        mibelixKontoGeldkarte = 0x10,
        mibelixKontoRechnung = 0x20,
        mibelixKontoPayPal = 0x40
    }
}
