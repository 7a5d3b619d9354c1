namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType((short) 4304)]
    [ComImport, Guid("4A569939-2AD5-4514-A66B-B27DBF46F67F")]
    public interface _clsUmsAbruf
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030001)]
        int Count();
        /// <summary>
        /// The returned COM interface pointer is wrapped so managed code can use it as
        /// clsUmsatzDaten.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsUmsatzDaten Item([In] int Index);
    }
}
