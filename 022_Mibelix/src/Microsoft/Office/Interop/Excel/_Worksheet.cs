/*
 * Declares part of Excel's worksheet COM interface, giving the sheet name and Range objects for
 * cells, columns and addressed areas. The returned Range values are the interface from the
 * previous file, whose indexer and NumberFormat then act on them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Office.Interop.Excel
{
  [ComImport]
  [TypeIdentifier]
  [Guid("000208D8-0000-0000-C000-000000000046")]
  public interface _Worksheet
  {
    /// <summary>
    /// The name crosses the COM boundary as a BSTR in both directions.
    /// </summary>
    [DispId(110)]
    string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(110)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(110)] [param: MarshalAs(UnmanagedType.BStr)] [param: In]set; }
    /// <summary>
    /// Both properties are read-only and return Range interfaces.
    /// </summary>
    [DispId(238)]
    Range Cells { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(238)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    [DispId(241)]
    Range Columns { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(241)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    /// <summary>
    /// In metadata this indexer is named Range. Cell1 is required and Cell2 is optional, both
    /// passed as VARIANTs.
    /// </summary>
    [IndexerName("Range")]
    [DispId(197)]
    Range this[[MarshalAs(UnmanagedType.Struct)] [In]object Cell1, [Optional][In][MarshalAs(UnmanagedType.Struct)] object Cell2] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(197)] [return: MarshalAs(UnmanagedType.Interface)] get; }
  }
}
