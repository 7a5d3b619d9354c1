/*
 * Declares a slice of Excel's cell-range COM interface: a default indexer and a number-format
 * property. Both are reached by late binding through IDispatch using their dispatch ids.
 * TypeIdentifier marks it for type equivalence, so at runtime it matches the real interface with
 * the same GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Office.Interop.Excel
{
  /// <summary>
  /// Because calls go through IDispatch by DispId, the order of members does not matter, but each
  /// DispId must match Excel's.
  /// </summary>
  [ComImport]
  [TypeIdentifier]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [Guid("00020846-0000-0000-C000-000000000046")]
  public interface Range : IEnumerable
  {
    /// <summary>
    /// DispId 0 is the default member. Both indexes are optional and travel as VARIANTs, and the
    /// value read or written is a VARIANT boxed as object.
    /// </summary>
    [DispId(0)]
    [IndexerName("_Default")]
    object this[[Optional][In][MarshalAs(UnmanagedType.Struct)] object RowIndex, [Optional][In][MarshalAs(UnmanagedType.Struct)] object ColumnIndex] { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] [param: Optional][param: In][param: MarshalAs(UnmanagedType.Struct)] set; }
    /// <summary>
    /// The format is read and set as a VARIANT.
    /// </summary>
    [DispId(193)]
    object NumberFormat { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(193)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(193)] [param: MarshalAs(UnmanagedType.Struct)] [param: In]set; }
  }
}
