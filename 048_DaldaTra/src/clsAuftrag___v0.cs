namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport]
    [TypeLibType((short) 0x10), Guid("A5911AF2-C520-4DCC-BE63-13F0C20BCD30")]
    public interface clsAuftrag___v0
    {
        /// <summary>
        /// The KontoID setter and get_KontoID share DispId 0x68030000, so they form one int
        /// property; the setter takes the value by reference.
        /// </summary>
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_KontoID([In, Out] ref int p0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030000)]
        int get_KontoID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsAuftragsDaten Daten();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030002)] [return: MarshalAs(UnmanagedType.Interface)]
        clsResult Response();
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)]
        clsSaldoDaten Saldo();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030004)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsUmsAbruf Umsatz();
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SaldoAbruf();
        /// <summary>
        /// Both date bounds are optional and go by reference as BSTRs.
        /// </summary>
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool UmsatzAbruf([In, Optional, Out, MarshalAs(UnmanagedType.BStr)] ref string VonDatum, [In, Optional, Out, MarshalAs(UnmanagedType.BStr)] ref string BisDatum);
        [DispId(0x60030007)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Zahlung([In, Out] ref eZahlTyp Typ);
        [DispId(0x60030008)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        eStatus Status();
        /// <summary>
        /// ZahlungsTyp is a read-write property; unlike Zahlung, its setter takes the eZahlTyp by
        /// value.
        /// </summary>
        [DispId(0x40030011)]
        eZahlTyp ZahlungsTyp { [DispId(0x40030011)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: In] [DispId(0x40030011)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        /// <summary>
        /// DTAZV has only a getter, so it is read-only; it returns a BSTR string.
        /// </summary>
        [DispId(0x68030009)]
        string DTAZV { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x68030009)] get; }
    }
}
