/*
 * Declares the COM contract that lets COM clients use a user control holding payment data:
 * recipient, amount, dates, mode and type. The first interface carries no InterfaceType attribute,
 * so .NET exposes it as dual, reachable through both vtable and IDispatch. The second is
 * dispatch-only and declares three click-style methods with no return value.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Controls
{
  /// <summary>
  /// The GUID and each DispId form the identity that COM clients bind to. Changing or reusing one
  /// breaks clients that were built against the old values. New members should therefore take fresh
  /// DispIds, such as 33 onward here.
  /// </summary>
  [Guid("82D04314-42D3-4996-B417-B779786C75DD"), ComVisible(true)]
  public interface _InteropUserControl {
    [DispId(1)] bool              Visible        { get; set; }
    [DispId(2)] bool              Enabled        { get; set; }
    [DispId(3)] Int32             ForegroundColor { get; set; }
    [DispId(4)] Int32             BackgroundColor { get; set; }
    [DispId(5)] Image             BackgroundImage { get; set; }
    [DispId(6)] void              Refresh();
    [DispId(7)] string            Betrag         { get; set; }
    [DispId(8)] string            EmpfBLZ        { get; set; }
    [DispId(9)] string            EmpfName       { get; set; }
    [DispId(10)] string           EmpfKontoNr    { get; set; }
    [DispId(11)]string            EndToEndId     { get; set; }
    [DispId(12)]bool              Init(Connection conn);
    [DispId(13)]MibelixZahlModus      Modus          { get; set; }
    [DispId(14)]int               Kategorie      { get; set; }
    [DispId(15)]string            Vwz            { get; set; }
    [DispId(16)]string            AusfDatum      { get; set; }
    [DispId(17)]string            EndDatum       { get; set; }
    [DispId(18)]MibelixZahlTyp        Typ            { get; set; }
    /// <summary>
    /// UserChanged declares only a getter, so COM clients can read it but never set it.
    /// </summary>
    [DispId(19)]bool              UserChanged    { get; }
    [DispId(20)]string            TextSchl       { get; set; }
    [DispId(21)]string            Währung        { get; set; }
    [DispId(22)]int               Turnus         { get; set; }
    [DispId(23)]bool              Manuell        { get; set; }
    [DispId(24)]string            Notiz          { get; set; }
    [DispId(25)]int               EmpfID         { get; set; }
    [DispId(26)]int               ZahlID         { get; set; }
    [DispId(27)]string            MandatsRef     { get; set; }
    [DispId(28)]void              Clear();
    [DispId(29)]int               KontoId        { get; set; }
    [DispId(30)]bool              CheckAutoEPay();
    [DispId(31)]string            DTAZV          { get; set; }
    [DispId(32)]string            GlaeubigerId   { get; set; }
  }

  // interface dispattribut
  [Guid("12E11686-6735-48BD-85FA-2AFD14FCCAB5")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true)]
  public interface __InteropUserControl {
    /// <summary>
    /// Because this interface is IDispatch-only, callers reach these methods solely through
    /// IDispatch::Invoke with DispIds 1 to 3.
    /// </summary>
    [DispId(1)] void              Click();
    [DispId(2)] void              DblClick();
    [DispId(3)] void              ButtonClick(string Key, int ID, string Reserve);
  }
}
