/*
 * Declares COM interfaces through which .NET code calls an external component; nothing here has an
 * implementation, and the runtime dispatches each call to the COM object by the given GUIDs and
 * DispIds. The DaldaTra interface is the entry point and hands out the user, error and account
 * objects. clsKonten yields clsKonto entries. _clsAuftrag holds a KontoID, runs SaldoAbruf,
 * UmsatzAbruf or Zahlung, and exposes result objects such as clsSaldoDaten. Strings cross the
 * boundary as BSTRs and objects as interface pointers.
 */
namespace DaldaTra
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Main object of the component. The creatable class DaldaTraClass is not declared here: it
    /// comes from the server (on this machine the stand-in stubs/DaldaTraServer).
    /// </summary>
    [ComImport, Guid("B3F86646-6AF1-4C7F-A3A4-1DF020A14471"), TypeLibType((short) 4304)]
    public interface DaldaTra
    {
        /// <summary>
        /// Version is read-only; the getter repeats the property's DispId, and the returned BSTR is
        /// marshaled into a managed string.
        /// </summary>
        [DispId(0x68030000)]
        string Version { [DispId(0x68030000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Every other call needs an accepted key; returns false for a key the component refuses.
        /// </summary>
        [DispId(0x60030001)]
        bool SetLicenseKey([In, Out, MarshalAs(UnmanagedType.BStr)] ref string Key);
        [DispId(0x60030002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsUser User();
        /// <summary>
        /// Text of the last error of the component.
        /// </summary>
        [DispId(0x60030003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsError Error();
        [DispId(0x60030004)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsKonten Konten();
    }

    [ComImport, Guid("6876D475-8FC2-4EE0-8498-C7053B924BD7"), TypeLibType((short) 4304)]
    public interface clsError
    {
        [DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Text();
    }

    /// <summary>
    /// Accounts of the logged-in user. Read loads them; Item counts from 1 to Count.
    /// </summary>
    [ComImport, Guid("5EC7DAA5-AA29-449E-B71B-E365A49178E9"), TypeLibType((short) 4304), DefaultMember("Item")]
    public interface clsKonten
    {
        /// <summary>
        /// Read reports success only as a bool; after a false result, the main object's
        /// Error().Text() is where the component's message is read.
        /// </summary>
        [DispId(0x60030001)]
        bool Read();
        [DispId(0x60030002)]
        int Count();
        /// <summary>
        /// DispId 0 together with DefaultMember("Item") makes Item the default member, so
        /// late-bound callers can index the collection directly; with Count() of 3, the valid
        /// indexes are 1, 2 and 3.
        /// </summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsKonto Item([In] int Index);
    }

    [ComImport, Guid("C70DA3E5-19BD-40CE-9453-DB8D323FE076"), TypeLibType((short) 4304)]
    public interface clsKonto
    {
        [DispId(0x68030000)]
        int KontoID { [DispId(0x68030000)] get; }
        [DispId(0x68030001)]
        string KontoNummer { [DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030002)]
        string Bezeichnung { [DispId(0x68030002)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("B24F5D27-6F7E-425D-885A-D2364562CE1A"), TypeLibType((short) 4304)]
    public interface clsBetrag
    {
        /// <summary>
        /// Wert is a double, so amounts carry binary floating-point rounding; round before display
        /// or compare with a tolerance.
        /// </summary>
        [DispId(0x68030000)]
        double Wert { [DispId(0x68030000)] get; }
    }

    /// <summary>
    /// Balance of an account: SaldoDatum as yyyyMMdd, SaldoZeit as Hmmss.
    /// </summary>
    [ComImport, Guid("94ADDE9F-6FFB-4D84-8E5D-0022DD9EF2DE"), TypeLibType((short) 4304)]
    public interface clsSaldoDaten
    {
        /// <summary>
        /// Both values are packed into ints, so a leading zero is dropped: 9:05:07 arrives as
        /// SaldoZeit 90507, and hours = v / 10000 = 9, minutes = v / 100 % 100 = 5, seconds = v %
        /// 100 = 7. SaldoDatum splits the same way into year, month and day.
        /// </summary>
        [DispId(0x68030000)]
        int SaldoDatum { [DispId(0x68030000)] get; }
        [DispId(0x68030001)]
        int SaldoZeit { [DispId(0x68030001)] get; }
        [DispId(0x68030002)]
        clsBetrag Saldo { [DispId(0x68030002)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("CA5F3685-5010-4C40-BAE7-325DEC181713"), TypeLibType((short) 4304)]
    public interface clsUmsatzDaten
    {
    }

    [ComImport, Guid("37B89EEE-2B6C-4F46-9D6C-56ABEDECD3A2"), TypeLibType((short) 4304)]
    public interface clsAuftragsDaten
    {
    }

    [ComImport, Guid("8EC30438-1921-435D-A9A3-8C1BB5B4D5B6"), TypeLibType((short) 4304)]
    public interface clsMeldung
    {
    }

    [ComImport, Guid("FF344B01-AC7A-498D-BD6C-A91AB0642B5A"), TypeLibType((short) 4304)]
    public interface _clsAdresse
    {
    }

    [ComImport, Guid("7F67F872-E6F8-4875-AA03-A6DF03B0B4A3"), TypeLibType((short) 4304)]
    public interface _clsAuftrag
    {
        /// <summary>
        /// set_KontoID and get_KontoID share one DispId, which is how a COM property put and get
        /// are paired; the setter takes its value by ref, so it must be given a variable.
        /// </summary>
        [DispId(0x68030000)]
        void set_KontoID([In, Out] ref int p0);
        [DispId(0x68030000)]
        int get_KontoID();
        [DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsAuftragsDaten Daten();
        [DispId(0x60030002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsResult Response();
        [DispId(0x60030003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsSaldoDaten Saldo();
        [DispId(0x60030004)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsUmsAbruf Umsatz();
        /// <summary>
        /// SaldoAbruf returns only a bool; the balance values themselves are available solely
        /// through the clsSaldoDaten that Saldo() returns.
        /// </summary>
        [DispId(0x60030005)]
        bool SaldoAbruf();
        /// <summary>
        /// Both dates are [In, Out] ref BSTRs, so any value the component writes into them is
        /// copied back into the caller's variables after the call.
        /// </summary>
        [DispId(0x60030006)]
        bool UmsatzAbruf([In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string VonDatum, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string BisDatum);
        /// <summary>
        /// eZahlTyp declares no named members, so a payment type can only be passed as a value cast
        /// from int; the same holds for comparing the eStatus that Status() returns.
        /// </summary>
        [DispId(0x60030007)]
        bool Zahlung([In, Out] ref eZahlTyp Typ);
        [DispId(0x60030008)]
        eStatus Status();
    }

    [ComImport, Guid("FD4CBE8D-2DA1-4E40-A945-1915899BC967"), TypeLibType((short) 4304), DefaultMember("Item")]
    public interface _clsResult
    {
        [DispId(0x60030001)]
        int Count();
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsMeldung Item([In] int Index);
    }

    /// <summary>
    /// clsResult adds nothing to _clsResult; the CoClass attribute lets C# code write new
    /// clsResult() and get the class named there.
    /// </summary>
    [ComImport, Guid("B92DEEE7-F031-47D6-93AB-5894B30DC367"), TypeLibType((short) 2), CoClass(typeof(clsResultClass))]
    public interface clsResult : _clsResult
    {
    }

    [ComImport, Guid("39F44E6E-AFF6-497E-8721-15419DB2E589"), TypeLibType((short) 2), CoClass(typeof(clsTextClass))]
    public interface clsText : _clsText
    {
    }

    [ComImport, Guid("FAB0BAF1-4BE4-4DA2-92A3-BCAC2FF59C05"), TypeLibType((short) 2), CoClass(typeof(colTextClass))]
    public interface colText : _colText
    {
    }

    [ComImport, Guid("1E0EEF4F-A8DF-4F72-8263-02BA6EFF42D2"), TypeLibType((short) 2), CoClass(typeof(clsUmsAbrufClass))]
    public interface clsUmsAbruf : _clsUmsAbruf
    {
    }

    [ComImport, Guid("A1A41D50-854A-405B-A81B-D5BEB9CC6B84"), TypeLibType((short) 2), CoClass(typeof(clsUmsatzClass))]
    public interface clsUmsatz : _clsUmsatz
    {
    }

    [ComImport, Guid("39B189D4-40EA-4C88-A3DB-5B8BE01B3205"), TypeLibType((short) 2), CoClass(typeof(clsUserClass))]
    public interface clsUser : _clsUser
    {
    }

    [Guid("4F28EBC0-449B-4455-AE8F-D9757E47E593")]
    public enum eZahlTyp
    {
    }

    [Guid("0F2604FC-F93D-4A02-A54C-5A132CFB0579")]
    public enum eStatus
    {
    }
}
