namespace DaldaTra
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid serves as the CLSID used to create the object. ClassInterface 0 means no class
    /// interface is generated for it.
    /// </summary>
    [ComImport]
    [Guid("5BA56AB2-A1EC-4B9D-9362-4D0251797323")]
    [ClassInterface((short) 0)]
    public class clsAuftragClass : _clsAuftrag, clsAuftrag
    {
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_KontoID([In, Out] ref int p0);
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int get_KontoID();
        /// <summary>
        /// The returned interface pointer is wrapped as clsAuftragsDaten; Response, Saldo and
        /// Umsatz return their types the same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern clsAuftragsDaten Daten();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern clsResult Response();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern clsSaldoDaten Saldo();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern clsUmsAbruf Umsatz();
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool SaldoAbruf();
        /// <summary>
        /// Both date bounds are optional strings passed by reference as BSTRs, so the callee may
        /// rewrite the caller's variables.
        /// </summary>
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool UmsatzAbruf([In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string VonDatum, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string BisDatum);
        /// <summary>
        /// The payment type goes by reference, so the callee can write a different eZahlTyp back
        /// into the caller's variable.
        /// </summary>
        [DispId(0x60030007)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Zahlung([In, Out] ref eZahlTyp Typ);
        [DispId(0x60030008)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern eStatus Status();
    }
}
