/*
 * Declares a COM enum that picks credit entries, debit entries or both, and a COM interface,
 * imported by GUID, through which a caller adds order data, counts entries, clears them and
 * requests string output. The interface has no managed body, so each call is dispatched to the COM
 * object by the DispId on its member.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Windows.Forms;
using DaldaTra;

namespace IxdeDor
{
    [Guid("677CC547-D886-4EC0-AFD9-36FFE3186B1C")]
    public enum mibelixGutLastKennung
    {
        mibelixParserGutschrift = 0,
        mibelixParserLastschrift = 1,
        mibelixParserBeides = 2,
    };

    [ComImport]
    [DefaultMember("Item")]
    [Guid("F374A3A9-5510-4F47-AF10-470C6DF7FCE0")]
    public interface _clsSammel
    {
        /// <summary>
        /// If a COM caller omits GutLast, it defaults to mibelixParserGutschrift (0); both
        /// arguments are passed by reference.
        /// </summary>
        [DispId(1610809354)]
        int Add([In, Out, MarshalAs(UnmanagedType.Interface)] ref clsAuftragsDaten Daten, [In, Out, Optional, DefaultParameterValue(mibelixGutLastKennung.mibelixParserGutschrift)] ref mibelixGutLastKennung GutLast);

        [DispId(1610809355)]
        int EbicsCount([In, Out, Optional, DefaultParameterValue(mibelixGutLastKennung.mibelixParserGutschrift)] ref mibelixGutLastKennung GutLast);

        [DispId(1610809356)]
        void Clear();

        [DispId(1610809361)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string WriteXML2([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Version);

        [DispId(1610809366)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GeneriereDTAUS();


    }
}
