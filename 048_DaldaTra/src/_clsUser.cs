namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("6956A2A6-05F8-4425-8B02-B40423E8FF90")]
    [TypeLibType((short) 4304)]
    [ComImport]
    public interface _clsUser
    {
        /// <summary>
        /// UserID and UserName are by-reference and in/out, so the callee may overwrite the
        /// caller's values. Password is optional but is still passed by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030001)]
        bool Login([In, Out] ref int UserID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UserName, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Password);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030002)]
        bool Logout();
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool IsLoggedIn();
        [DispId(0x68030004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int get_hWndParent();
        /// <summary>
        /// Unlike most setters, this one takes the int by reference.
        /// </summary>
        [DispId(0x68030004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_hWndParent([In, Out] ref int p0);
    }
}
