/*
 * Defines the late-bound COM surface of the scraper: one IDispatch interface takes dates, paths,
 * blz and parameters as strings and reports Boolean outcomes, while results are read back through
 * count-and-index pairs, GetUmsatzCount with GetUmsatz and GetAuszugsCount with GetAuszug. A
 * second dispatch interface declares the WorkIsDone and Progress callbacks, the latter carrying a
 * percentage and text.
 */
using System;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Scraping
{
    [ComVisible(true)]
    [Guid("66390B8F-E5FF-485F-8C14-9F9C26C9547C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IScrapingHelper
    {
        [DispId(0x60020000 + 1)]
        string GetLog();

        [DispId(0x60020000 + 2)]
        Boolean DoUmsaetze(string vonDatum, string bisDatum);

        [DispId(0x60020000 + 3)]
        string GetSupportedKonten();

        [DispId(0x60020000 + 4)]
        Umsatz GetUmsatz(int index);

        [DispId(0x60020000 + 5)]
        void SetPaths(String programPath, String dataPath);

        [DispId(0x60020000 + 6)]
        MibelixScrapingZugang Zugang { get; set; }

        [DispId(0x60020000 + 7)]
        Error Error { get; set; }

        [DispId(0x60020000 + 8)]
        int GetUmsatzCount();

        [DispId(0x60020000 + 9)]
        Saldo Saldo { get; set; }

        /// <summary>
        /// DispIds jump from 9 to 16 here; late-bound clients call by these numbers, so existing
        /// values must not be renumbered.
        /// </summary>
        [DispId(0x60020000 + 16)]
        Boolean ExtendedLog { get; set; }

        [DispId(0x60020000 + 17)]
        Boolean DoAuszug(string ordnerPfad, string param);

        [DispId(0x60020000 + 18)]
        Auszug GetAuszug(int index);

        [DispId(0x60020000 + 19)]
        int GetAuszugsCount();

        [DispId(0x60020000 + 20)]
        Boolean IsGVAllowed(String blz, String gv, String param);
    }

    [ComVisible(true)]
    [Guid("599DF5A7-676B-4CC6-A087-64EE336F9CE2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IScrapingHelperEvents
    {
        /// <summary>
        /// These members carry no DispId attributes, so COM interop assigns their dispatch numbers
        /// instead of this declaration.
        /// </summary>
        void WorkIsDone();

        void Progress(Int32 percent, String text);
    }
}
