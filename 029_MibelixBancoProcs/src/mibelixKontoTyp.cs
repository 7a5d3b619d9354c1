using System;

namespace Mibelix.Banco.Procs
{
    /// <summary>
    /// Kontotyp (Spalte Konten.Kontotyp). Die Werte sind Bits und lassen sich kombinieren,
    /// z.B. als Filter für MibelixKonten.
    /// </summary>
    [Flags]
    public enum mibelixKontoTyp
    {
        mibelixKontoNone = 0,
        mibelixKontoNormal = 1,
        mibelixKontoOffline = 2,
        mibelixKontoDepot = 4,
        mibelixKontoDepotOffline = 8,
        mibelixKontoGeldkarte = 0x10,
        mibelixKontoRechnung = 0x20,
        mibelixKontoPayPal = 0x40,
        /// <summary>
        /// Konto wird im Programm ausgeblendet
        /// </summary>
        Hidden = 0x80,

        // Namen der Aufrufer
        Offline = mibelixKontoOffline,
        nurOffline = mibelixKontoOffline,
        /// <summary>
        /// alle Kontotypen mit Umsätzen (ohne Depots und Rechnungen)
        /// </summary>
        Umsätze = mibelixKontoNormal | mibelixKontoOffline | mibelixKontoGeldkarte | mibelixKontoPayPal,
        /// <summary>
        /// Konten mit Einnahmen und Ausgaben (Auswertung)
        /// </summary>
        EinAus = mibelixKontoNormal | mibelixKontoOffline,
        /// <summary>
        /// Rechnungseingang
        /// </summary>
        Eingang = mibelixKontoRechnung,
        // Namen der alten Version
        alfkontoTyp_Girokonto = mibelixKontoNormal,
        alfkontoTyp_Sparbuch = mibelixKontoOffline,
        alfkontoTyp_Kreditkarte = mibelixKontoGeldkarte,
        alfkontoTyp_Kreditkonto = mibelixKontoPayPal
    }
}
