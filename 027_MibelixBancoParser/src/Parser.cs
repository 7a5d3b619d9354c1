/*
 * Declares two dispatch-only COM interfaces for late-bound clients. IConHelper declares methods
 * that take a CAMT string, a count, and an indexed lookup returning MibelixUmsatz. IUmsatzHelper
 * exposes one entry's fields as read/write properties. Each interface carries a fixed Guid and
 * each member a fixed DispId, and COM clients bind to these values, so they must stay stable.
 * Amounts, balances and dates cross the boundary as strings.
 */
using System;
using System.Drawing.Design;
using System.Runtime.InteropServices;


////////////////////////////////////////////////////////////////////////////////////////////////////
namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// InterfaceIsIDispatch means callers reach these members through IDispatch with the DispIds
    /// below rather than through a vtable, so the DispId values, not the declaration order,
    /// identify each member.
    /// </summary>
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("9D9F31DB-12FF-48D8-8114-ABB78EC783BA")]
    public interface IConHelper
    {
        /// <summary>
        /// Count and Umsatz(int) together give a COM client an indexed way to walk the entries, one
        /// call per entry.
        /// </summary>
        [DispId(0x60020000)]
        int GetUmsatzCount();

        [DispId(0x60020001)]
        MibelixUmsatz Umsatz(int index);

        /// <summary>
        /// Reports its outcome only as a bool.
        /// </summary>
        [DispId(0x60020002)]
        bool doParseCAMT(String sCAMT);

        /// <summary>
        /// Also reports its outcome as a bool; it takes a single string like doParseCAMT and has
        /// its own DispId.
        /// </summary>
        [DispId(0x60020003)]
        bool doParseCAMTFromFile(String sCAMT);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////
    [ComVisible(true)]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("A0544282-DBD0-4C1E-A69C-D3E75CB7CF27")]
    public interface IUmsatzHelper
    {
        /// <summary>
        /// DispIds restart at 0x60020000 here; each interface has its own dispatch ID space, so the
        /// overlap with IConHelper does not clash, but within this interface every value must be
        /// unique.
        /// </summary>
        [DispId(0x60020000)]
        int Status {
            get;
            set;
        }
        [DispId(0x60020001)]
        int LeseStatus {
            get;
            set;
        }
        [DispId(0x60020002)]
        int EditStatus {
            get;
            set;
        }
        [DispId(0x60020003)]
        int Flags {
            get;
            set;
        }
        [DispId(0x60020004)]
        int AuftID {
            get;
            set;
        }
        [DispId(0x60020005)]
        int ConversionId {
            get;
            set;
        }
        [DispId(0x60020006)]
        int Steuer {
            get;
            set;
        }
        [DispId(0x60020007)]
        int Statement {
            get;
            set;
        }
        [DispId(0x60020008)]
        string StatementNumber {
            get;
            set;
        }
        [DispId(0x60020009)]
        int Seite {
            get;
            set;
        }
        /// <summary>
        /// The dates are typed as string, so this interface sets no date format; the implementation
        /// and the caller must agree on it.
        /// </summary>
        [DispId(0x60020010)]
        string Buchungsdatum {
            get;
            set;
        }
        [DispId(0x60020011)]
        string Wertstellungsdatum {
            get;
            set;
        }
        [DispId(0x60020012)]
        string AuswDatum {
            get;
            set;
        }
        [DispId(0x60020013)]
        string Auftragsreferenz {
            get;
            set;
        }
        [DispId(0x60020014)]
        string RelatedReference {
            get;
            set;
        }
        [DispId(0x60020015)]
        int Kategorie {
            get;
            set;
        }
        [DispId(0x60020016)]
        string KategorieString {
            get;
            set;
        }
        [DispId(0x60020017)]
        string Key {
            get;
            set;
        }
        [DispId(0x60020018)]
        string Ref {
            get;
            set;
        }
        [DispId(0x60020019)]
        string BankRef {
            get;
            set;
        }
        [DispId(0x60020020)]
        string Primanota {
            get;
            set;
        }
        [DispId(0x60020021)]
        string Buchungstext {
            get;
            set;
        }
        [DispId(0x60020022)]
        string Buchungskey {
            get;
            set;
        }
        [DispId(0x60020023)]
        string BuchungsID {
            get;
            set;
        }
        [DispId(0x60020024)]
        string Regeln {
            get;
            set;
        }
        [DispId(0x60020025)]
        string Notiz {
            get;
            set;
        }
        [DispId(0x60020026)]
        string GVCode {
            get;
            set;
        }
        [DispId(0x60020027)]
        string EndToEndID {
            get;
            set;
        }
        [DispId(0x60020028)]
        string MandatsRef {
            get;
            set;
        }
        [DispId(0x60020029)]
        string GlaubigerID {
            get;
            set;
        }
        [DispId(0x60020030)]
        string SEPADaten {
            get;
            set;
        }
        [DispId(0x60020031)]
        string LaufNr {
            get;
            set;
        }
        /// <summary>
        /// Amounts and balances are exposed only as strings, with the AsString suffix; their number
        /// format is not set by this interface.
        /// </summary>
        [DispId(0x60020032)]
        string BetragAsString {
            get;
            set;
        }
        [DispId(0x60020033)]
        string SaldoVorAsString {
            get;
            set;
        }
        [DispId(0x60020034)]
        string NameAsString {
            get;
            set;
        }
        [DispId(0x60020035)]
        string VWZAsString {
            get;
            set;
        }
        [DispId(0x60020036)]
        string SaldoNachAsString {
            get;
            set;
        }
        /// <summary>
        /// The DispIds continue at 0x60020042 after 0x60020036. The name also contains a non-ASCII
        /// letter, so clients that look the member up by name must pass exactly this spelling.
        /// </summary>
        [DispId(0x60020042)]
        string Währung {
            get;
            set;
        }
        /// <summary>
        /// The IBAN and BIC values, like every other property here, are plain strings with no
        /// format enforced by the interface.
        /// </summary>
        [DispId(0x60020043)]
        string Gegenkonto_IBAN {
            get;
            set;
        }
        [DispId(0x60020044)]
        string Gegenkonto_BIC {
            get;
            set;
        }
        [DispId(0x60020045)]
        string Konto_IBAN {
            get;
            set;
        }
    }
}
