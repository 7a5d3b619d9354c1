namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("DD0BE903-2532-4C18-85DA-8A0DB2663648"), TypeLibType((short) 4304), DefaultMember("Item")]
    public interface _colText
    {
        /// <summary>
        /// DispId 0 makes Item the default. Because Index is ref, a C# caller must pass a variable,
        /// not a literal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
        string get_Item([In, Out] ref int Index);
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Item([In, Out] ref int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
        /// <summary>
        /// ItemNet takes Index by value, so a C# caller can pass a literal or an expression
        /// directly.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string get_ItemNet([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030001)]
        void set_ItemNet([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
    }
}
