namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeLibType 2 is TypeLibTypeFlags.FCanCreate, which marks the type as one that can be
    /// instantiated.
    /// </summary>
    [TypeLibType((short) 2)]
    [Guid("991BCACB-9238-423C-BF8D-EC4DE39BC31D")]
    [CoClass(typeof(clsAdresseClass)), ComImport]
    public interface clsAdresse : _clsAdresse
    {
        /// <summary>
        /// The setter receives the value by reference; get_Land below reads the same property,
        /// because it uses the same DispId.
        /// </summary>
        [DispId(0x68030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Land([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string get_Land();
        /// <summary>
        /// Name takes an int index, so several names can be held under one property; set_Name and
        /// get_Name share DispId 0x68030002.
        /// </summary>
        [DispId(0x68030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Name([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030002)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Name([In] int Index);
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Ort([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [DispId(0x68030001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string get_Ort();
        /// <summary>
        /// Strasse uses DispId 0x68030000; Ort and Land follow at 0x68030001 and 0x68030003.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030000)]
        void set_Strasse([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_Strasse();
    }
}
