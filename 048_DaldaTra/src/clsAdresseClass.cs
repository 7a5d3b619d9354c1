namespace DaldaTra
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterface 0 is ClassInterfaceType.None, so no class interface is generated; callers
    /// reach the members through _clsAdresse or clsAdresse.
    /// </summary>
    [ComImport]
    [ClassInterface((short) 0)]
    [Guid("991BCACB-9238-423C-BF8D-EC4DE39BC31D")]
    [TypeLibType((short) 2)]
    public class clsAdresseClass : _clsAdresse, clsAdresse
    {
        [DispId(0x68030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_Land([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string get_Land();
        /// <summary>
        /// The Index argument picks which name is written; this accessor and get_Name share one
        /// DispId, so they act as one indexed property.
        /// </summary>
        [DispId(0x68030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_Name([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string get_Name([In] int Index);
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_Ort([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string get_Ort();
        /// <summary>
        /// The setter gets the string by reference, as a BSTR, matching the interface declarations
        /// this class implements.
        /// </summary>
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_Strasse([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string get_Strasse();
    }
}
