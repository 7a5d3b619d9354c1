/*
 * Declares managed bindings for a COM type library so that .NET code can call its objects through
 * the runtime's COM interop instead of through managed method bodies. Hidden interfaces list each
 * member's dispatch ID and how its arguments are marshalled, while the ComImport classes carry the
 * CLSIDs that let the runtime create or wrap the matching COM objects. Objects handed back by one
 * call, such as the items returned by Item or Add, come back as interface pointers. The runtime
 * wraps each one so its own members can be called in turn. No state is kept on the managed side;
 * every value lives in the COM server.
 */
namespace DaldaTra
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Reflection;
    
    /// <summary>
    /// The Guid is the interface ID the runtime asks for with QueryInterface when a wrapped object
    /// is cast to this type, so changing it breaks the binding even if every member stays the same.
    /// </summary>
    [Guid("997509A3-52E2-424B-BBEC-40FA41A6D61C")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport()]
    public interface clsOnline___v0
    {
        /// <summary>
        /// Returns a COM interface pointer that the runtime wraps, so the caller receives a managed
        /// clsAuftrag reference backed by the server's object.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsAuftrag Add();
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Count();
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsAuftrag Item([In()] int Index);
        /// <summary>
        /// KontoID is passed by reference with In and Out, so the server can write a new value back
        /// into the caller's variable; the caller must pass a variable, not a literal.
        /// </summary>
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Init([In()] [Out()] ref int KontoID);
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Send();
        /// <summary>
        /// COM property put and get are one dispatch member, so this setter and the getter below
        /// share DispId 0x68030001; the runtime tells them apart by the invocation kind, not by the
        /// ID.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_AskBeforeSend([In()] [Out()] ref bool p0);
        /// <summary>
        /// Reads the value stored by set_AskBeforeSend through the same dispatch ID.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AskBeforeSend();
        /// <summary>
        /// Same getter and setter pairing as AskBeforeSend: the new value goes in by reference
        /// under DispId 0x68030000.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_AutoClose([In()] [Out()] ref bool p0);
        [SpecialName()]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AutoClose();
        [DispId(0x60030007)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearDB();
        /// <summary>
        /// Unlike Init, KontoID is passed here by value, so literals and expressions are accepted
        /// directly.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool AktualisiereKonto([In()] int KontoID);
        [DispId(0x6003000a)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();
        /// <summary>
        /// Another property put paired with the getter below through DispId 0x68030008.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030008)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_AskRememberPIN([In()] [Out()] ref bool p0);
        [SpecialName()]
        [DispId(0x68030008)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AskRememberPIN();
    }
    
    /// <summary>
    /// Repeats every member and dispatch ID of clsOnline___v0 under a different interface ID, so
    /// either GUID can be asked for through QueryInterface and both bind to the same signatures.
    /// </summary>
    [Guid("4EB9C8C1-9E69-4471-AD5D-35E8377D68D5")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport()]
    public interface clsOnline___v1
    {
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsAuftrag Add();
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Count();
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsAuftrag Item([In()] int Index);
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Init([In()] [Out()] ref int KontoID);
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Send();
        [SpecialName()]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_AskBeforeSend([In()] [Out()] ref bool p0);
        [SpecialName()]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AskBeforeSend();
        [SpecialName()]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_AutoClose([In()] [Out()] ref bool p0);
        [SpecialName()]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AutoClose();
        [DispId(0x60030007)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearDB();
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool AktualisiereKonto([In()] int KontoID);
        [DispId(0x6003000a)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();
        [SpecialName()]
        [DispId(0x68030008)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_AskRememberPIN([In()] [Out()] ref bool p0);
        [SpecialName()]
        [DispId(0x68030008)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AskRememberPIN();
    }
    
    /// <summary>
    /// ClassInterfaceType.None means the runtime generates no class interface of its own, so calls
    /// are made through the interfaces listed after the colon.
    /// </summary>
    [Guid("B92DEEE7-F031-47D6-93AB-5894B30DC367")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Item")]
    [ComImport()]
    public class clsResultClass : _clsResult, clsResult
    {
        /// <summary>
        /// Returns the item count as a plain int coming straight from the server.
        /// </summary>
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Count();
        /// <summary>
        /// DispId 0 is the standard COM value member, which matches DefaultMember("Item") and makes
        /// Item the default accessor for dispatch callers.
        /// </summary>
        [DispId(0x00000000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsMeldung Item([In()] int Index);
    }
    
    /// <summary>
    /// Of the classes here, only this one, clsUserClass and colTextClass carry
    /// TypeLibTypeFlags.FCanCreate in their type library flags.
    /// </summary>
    [Guid("39F44E6E-AFF6-497E-8721-15419DB2E589")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class clsTextClass : _clsText, clsText
    {
        /// <summary>
        /// The string is marshalled as a BSTR in both directions and passed by reference, so the
        /// caller supplies a string variable that the server may overwrite.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_Text([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// Returns the text as a BSTR, which the runtime turns into a managed string.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Text();
    }
    
    /// <summary>
    /// Unlike clsResultClass and clsUmsatzClass, Item here keeps the ordinary DispId 0x60030002 and
    /// the class has no DefaultMember, so Item is not the default dispatch member.
    /// </summary>
    [Guid("1E0EEF4F-A8DF-4F72-8263-02BA6EFF42D2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class clsUmsAbrufClass : _clsUmsAbruf, clsUmsAbruf
    {
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Count();
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsUmsatzDaten Item([In()] int Index);
    }
    
    /// <summary>
    /// Exposes the same Count and Item pair as clsUmsAbrufClass plus three Read variants; Item uses
    /// DispId 0, so it acts as the default member.
    /// </summary>
    [Guid("A1A41D50-854A-405B-A81B-D5BEB9CC6B84")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Item")]
    [ComImport()]
    public class clsUmsatzClass : _clsUmsatz, clsUmsatz
    {
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Count();
        [DispId(0x00000000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsUmsatzDaten Item([In()] int Index);
        /// <summary>
        /// VonDatum and BisDatum are optional BSTR references passed in both directions; the
        /// strings are handed to the server unparsed, in whatever format the caller supplies.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Read([In()] int KontoID, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string VonDatum, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string BisDatum);
        /// <summary>
        /// Ungelesen is an optional bool passed by reference, so the server can report a value back
        /// through it.
        /// </summary>
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ReadLast([In()] int KontoID, [In()] int Number, [In()] [Out()] [Optional()] ref bool Ungelesen);
        /// <summary>
        /// When Number is left out, the compiler substitutes the declared default of -1; for
        /// example, ReadUngebucht(5) is sent as KontoID 5 and Number -1.
        /// </summary>
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ReadUngebucht([In()] int KontoID, [In()] int Number = -1);
    }
    
    /// <summary>
    /// Declares only getters, so all these values are read-only from managed code. Object-valued
    /// properties come back as wrapped interface pointers, and text values come back as BSTRs.
    /// </summary>
    [Guid("B4FCC2F3-321A-455F-8C88-EA1ABF0CB17E")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport()]
    public interface clsUmsatzDaten___v0
    {
        /// <summary>
        /// Betrag, AnfangsSaldo and SchlussSaldo all return clsBetrag wrappers, each under its own
        /// dispatch ID from 0x6803000e down to 0x6803000c.
        /// </summary>
        [DispId(0x6803000e)]
        clsBetrag Betrag { [DispId(0x6803000e)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6803000d)]
        clsBetrag AnfangsSaldo { [DispId(0x6803000d)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6803000c)]
        clsBetrag SchlussSaldo { [DispId(0x6803000c)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6803000b)]
        clsKonto Konto { [DispId(0x6803000b)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6803000a)]
        clsKonto GegenKonto { [DispId(0x6803000a)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Vwz and Name return colText collections rather than strings; read single lines through
        /// colText's item accessors.
        /// </summary>
        [DispId(0x68030009)]
        colText Vwz { [DispId(0x68030009)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030008)]
        colText Name { [DispId(0x68030008)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The int-valued properties AuszugsNr and Kategorie need no MarshalAs attribute, because a
        /// 32-bit integer passes through as it is.
        /// </summary>
        [DispId(0x68030007)]
        int AuszugsNr { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x68030007)] get; }
        /// <summary>
        /// Values such as BuchungsDatum and WertstellDatum arrive as strings and are not converted
        /// to DateTime here.
        /// </summary>
        [DispId(0x68030006)]
        string BuchungsDatum { [DispId(0x68030006)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030005)]
        string Buchungstext { [DispId(0x68030005)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030004)]
        string GVCode { [DispId(0x68030004)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030003)]
        int Kategorie { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x68030003)] get; }
        [DispId(0x68030002)]
        string Notiz { [DispId(0x68030002)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030001)]
        string Primanota { [DispId(0x68030001)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030000)]
        string WertstellDatum { [DispId(0x68030000)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// BuchungsID takes DispId 0x6803000f, the highest ID in this interface, even though it is
        /// declared last.
        /// </summary>
        [DispId(0x6803000f)]
        string BuchungsID { [DispId(0x6803000f)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
    }
    
    /// <summary>
    /// Matches clsUmsatzClass member for member and adds the read-only MT940 string, which the
    /// class declares no member for.
    /// </summary>
    [Guid("1229C29D-F045-4E43-805B-D29F1831D359")]
    [DefaultMember("Item")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport()]
    public interface clsUmsatz___v0
    {
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Count();
        [DispId(0x00000000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        clsUmsatzDaten Item([In()] int Index);
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Read([In()] int KontoID, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string VonDatum, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string BisDatum);
        /// <summary>
        /// Returns the MT940 value as a BSTR string through a get-only property.
        /// </summary>
        [DispId(0x68030000)]
        string MT940 { [DispId(0x68030000)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool ReadLast([In()] int KontoID, [In()] int Number, [In()] [Out()] [Optional()] ref bool Ungelesen);
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool ReadUngebucht([In()] int KontoID, [In()] int Number = -1);
    }
    
    /// <summary>
    /// Declares the user session members; the UserName getter and the hWndParent pair appear here
    /// but not among clsUserClass's own members.
    /// </summary>
    [Guid("650131CF-240B-4C0F-8488-D1A93E09AFA4")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport()]
    public interface clsUser___v0
    {
        /// <summary>
        /// All three arguments are passed by reference in both directions, so the server may
        /// rewrite UserID, UserName or Password in the caller's variables; Password is marked
        /// optional.
        /// </summary>
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Login([In()] [Out()] ref int UserID, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string UserName, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Password);
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Logout();
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsLoggedIn();
        /// <summary>
        /// Read-only, returned as a BSTR under DispId 0x68030000.
        /// </summary>
        [DispId(0x68030000)]
        string UserName { [DispId(0x68030000)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The parent window handle is read and written as a 32-bit int through the getter and
        /// setter pair sharing DispId 0x68030004.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int get_hWndParent();
        /// <summary>
        /// The new handle goes in by reference, so it must be held in an int variable.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_hWndParent([In()] [Out()] ref int p0);
    }
    
    /// <summary>
    /// Binds to the COM class with this CLSID; constructing it makes the runtime create the COM
    /// object and cast it to the listed interfaces.
    /// </summary>
    [Guid("39B189D4-40EA-4C88-A3DB-5B8BE01B3205")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class clsUserClass : _clsUser, clsUser
    {
        /// <summary>
        /// Same marshalling as clsUser___v0.Login: every argument is a reference that the server
        /// may write back.
        /// </summary>
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Login([In()] [Out()] ref int UserID, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string UserName, [In()] [Out()] [Optional()] [MarshalAs(UnmanagedType.BStr)] ref string Password);
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Logout();
        [DispId(0x60030003)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsLoggedIn();
        [SpecialName()]
        [DispId(0x68030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_hWndParent();
        [SpecialName()]
        [DispId(0x68030004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_hWndParent([In()] [Out()] ref int p0);
    }
    
    /// <summary>
    /// Text collection with two accessor pairs on the same items: Item, the default member under
    /// DispId 0, and ItemNet under DispId 0x68030001.
    /// </summary>
    [Guid("FAB0BAF1-4BE4-4DA2-92A3-BCAC2FF59C05")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Item")]
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class colTextClass : _colText, colText
    {
        /// <summary>
        /// The index is passed by reference, so callers need an int variable even just to read;
        /// get_ItemNet below takes it by value instead.
        /// </summary>
        [SpecialName()]
        [DispId(0x00000000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Item([In()] [Out()] ref int Index);
        /// <summary>
        /// Both the index and the new string are passed by reference, so the server may change
        /// either variable in the caller.
        /// </summary>
        [SpecialName()]
        [DispId(0x00000000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_Item([In()] [Out()] ref int Index, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string p1);
        /// <summary>
        /// Takes the index by value, so for example get_ItemNet(2) works with a literal where
        /// get_Item would need a local int.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_ItemNet([In()] int Index);
        /// <summary>
        /// Writes an item using a by-value index; only the string is passed by reference and
        /// marshalled as a BSTR.
        /// </summary>
        [SpecialName()]
        [DispId(0x68030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_ItemNet([In()] int Index, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string p1);
    }
}
