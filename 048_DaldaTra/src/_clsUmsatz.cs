namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType((short) 4304)]
    [DefaultMember("Item")]
    [Guid("8991913E-8F20-4F9A-A1AB-7C6765BFD1DC")]
    [ComImport]
    public interface _clsUmsatz
    {
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Count();
        /// <summary>
        /// DispId 0 and the DefaultMember attribute make Item the default member, so a late-bound
        /// caller that names no member reaches Item.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        clsUmsatzDaten Item([In] int Index);
        /// <summary>
        /// The date bounds are strings, not DateTime, and are optional. They are passed by
        /// reference, so a change the callee makes shows up in the caller's variables.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Read([In] int KontoID, [In, Optional, Out, MarshalAs(UnmanagedType.BStr)] ref string VonDatum, [In, Optional, Out, MarshalAs(UnmanagedType.BStr)] ref string BisDatum);
        /// <summary>
        /// Ungelesen is an optional by-reference bool, so the callee can write back into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030003)]
        bool ReadLast([In] int KontoID, [In] int Number, [In, Out, Optional] ref bool Ungelesen);
        /// <summary>
        /// A C# caller that leaves out Number passes -1.
        /// </summary>
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ReadUngebucht([In] int KontoID, [In] int Number = -1);
    }
}
