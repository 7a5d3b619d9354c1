namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [TypeLibType((short) 0x10), Guid("D9651CD7-6DE5-4E3A-9C29-0FF613DA65F8")]
    public interface clsAuftrag___v1
    {
        /// <summary>
        /// Same DispId as get_KontoID below, so the two form one int property; the setter takes the
        /// value by reference.
        /// </summary>
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_KontoID([In, Out] ref int p0);
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int get_KontoID();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        clsAuftragsDaten Daten();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        clsResult Response();
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)]
        clsSaldoDaten Saldo();
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030004)]
        clsUmsAbruf Umsatz();
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SaldoAbruf();
        /// <summary>
        /// VonDatum and BisDatum are optional BSTR strings passed by reference, so changes the
        /// callee makes come back to the caller.
        /// </summary>
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool UmsatzAbruf([In, Optional, Out, MarshalAs(UnmanagedType.BStr)] ref string VonDatum, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string BisDatum);
        [DispId(0x60030007)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Zahlung([In, Out] ref eZahlTyp Typ);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030008)]
        eStatus Status();
        /// <summary>
        /// ZahlungsTyp can be read and written; its setter takes the value by value, marked [In].
        /// </summary>
        [DispId(0x40030011)]
        eZahlTyp ZahlungsTyp { [DispId(0x40030011)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x40030011)] [param: In] set; }
        /// <summary>
        /// DTAZV declares only a getter, so callers can only read the string.
        /// </summary>
        [DispId(0x68030009)]
        string DTAZV { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030009)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
