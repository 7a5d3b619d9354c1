/*
 * Declares a COM interface for one string property, Text: the get and set accessors have no
 * managed body, and each call goes to the COM object behind the reference.
 */
namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("5415783E-C566-42C0-9B75-1D976C808ACA")]
    [TypeLibType((short) 4304)]
    [ComImport]
    public interface _clsText
    {
        /// <summary>
        /// The setter shares DispId 0x68030000 with get_Text, so COM treats the pair as one
        /// property; the new value travels as a BSTR by reference.
        /// </summary>
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Text([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string get_Text();
    }
}
