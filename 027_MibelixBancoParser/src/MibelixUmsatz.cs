/*
 * Holds one bank transaction for COM clients under a fixed ProgId and Guid. Amounts and balances
 * are MibelixSaldo objects, the two accounts are MibelixKonto objects, payee and purpose are
 * MibelixHbciText objects, and everything else is a plain string or int. The constructor calls
 * Init, which gives every object-typed field a fresh empty instance so a new transaction never
 * returns null from those getters. Split bookings are appended with Add, counted with Count and
 * handed out by SplittBuchungen, all over one shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibelix.Banco.Parser;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// ClassInterfaceType.None means no automatic class interface is generated, so COM clients
    /// reach the object through IUmsatzHelper; the fixed Guid keeps the class identity stable for
    /// registered clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("34A68D86-FD0A-4926-8D88-03756546984E")]
    [ProgId("Mibelix.Banco.Parser.Transaction")]
    public class MibelixUmsatz : IUmsatzHelper
    {
        MibelixSaldo mBetrag;
        public MibelixHbciText Recipient { get; set;}
        public MibelixHbciText PurposeText { get; set; }

        // Die deutschen Namen der Aufrufer (Import, Scraping) für dieselben Felder
        public MibelixHbciText Empf { get { return Recipient; } set { Recipient = value; } }
        /// <summary>
        /// Assigning through VWZ replaces the PurposeText object itself, so both names then refer
        /// to the new instance.
        /// </summary>
        public MibelixHbciText VWZ { get { return PurposeText; } set { PurposeText = value; } }
        public string Bezugsreferenz { get { return RelatedReference; } set { RelatedReference = value; } }

        private MibelixSaldo mSaldoVor;
        private MibelixSaldo mSaldoNach;
        private MibelixSaldo mSaldoSchluss;
        private MibelixSaldo mSaldoValuta;
        private MibelixSaldo mSaldoValutaZukunft;
        /// <summary>
        /// Backing field for UrsprungBetrag; mCHGS below backs GebuehrenBetrag, which is separate
        /// from the Gebuehr property.
        /// </summary>
        private MibelixSaldo mOCMT;
        private MibelixSaldo mCHGS;
        private MibelixSaldo mNetto;
        private MibelixSaldo mGebuehr;
        MibelixKonto mKonto;
        MibelixKonto mGegenKonto;

        /// <summary>
        /// Created only in Init; Count, Add and SplittBuchungen all assume it is non-null.
        /// </summary>
        List<MibelixUmsatzSplit> mSplitt;

        public string NameAsString { get; set; }
        public string VWZAsString { get; set; }
        public int Status { get; set; }
        public int LeseStatus { get; set; }
        public int EditStatus { get; set; }

        public int Flags { get; set; }
        public int AuftID { get; set; }
        public int ConversionId { get; set; }
        public int Steuer { get; set; }
        public int Statement { get; set; }
        public string StatementNumber { get; set; }
        public int Seite { get; set; }
        public string Buchungsdatum { get; set; }
        public string Wertstellungsdatum { get; set; }
        public string AuswDatum { get; set; }
        public string Auftragsreferenz { get; set; }
        public string RelatedReference { get; set; }
        public int Kategorie { get; set; }
        public string KategorieString { get; set; }
        public string Key { get; set; }
        public string Ref { get; set; }
        public string BankRef { get; set; }
        public string Primanota { get; set; }
        public string Buchungstext { get; set; }
        public string Buchungskey { get; set; }
        public string BuchungsID { get; set; }
        public string Regeln { get; set; }
        public string Notiz { get; set; }
        public string GVCode { get; set; }

        // SEPA
        public string EndToEndID { get; set; }
        public string MandatsRef { get; set; }
        public string GlaubigerID { get; set; }
        public string SEPADaten { get; set; }

        public string LaufNr { get; set; }

        public MibelixUmsatz()
        {
            // Every object-typed field stays null until Init runs, so this call must come before
            // any accessor is used.
            Init();
        }
        #region Properties
        public MibelixSaldo Betrag
        {
            get { return mBetrag; }
            // The setter stores whatever reference it gets, including null, and drops the instance
            // that Init created.
            set { mBetrag = value; }
        }
        /// <summary>
        /// Not derived from Betrag here: setting one never updates the other, so callers must keep
        /// them in sync.
        /// </summary>
        public string BetragAsString { get; set; }
        public string Währung { get; set; }
        public MibelixSaldo SaldoVor
        {
            get { return mSaldoVor; }
            set { mSaldoVor = value; }
        }
        public string SaldoVorAsString { get; set; }
        public MibelixSaldo SaldoNach
        {
            get { return mSaldoNach; }
            set { mSaldoNach = value; }
        }
        public string SaldoNachAsString { get; set; }
        public MibelixSaldo SaldoSchluss
        {
            get { return mSaldoSchluss; }
            set { mSaldoSchluss = value; }
        }
        public MibelixSaldo SaldoValuta
        {
            get { return mSaldoValuta; }
            set { mSaldoValuta = value; }
        }
        public MibelixSaldo SaldoValutaZukunft
        {
            get { return mSaldoValutaZukunft; }
            set { mSaldoValutaZukunft = value; }
        }
        public MibelixSaldo UrsprungBetrag
        {
            get { return mOCMT; }
            set { mOCMT = value; }
        }
        public MibelixSaldo GebuehrenBetrag
        {
            get { return mCHGS; }
            set { mCHGS = value; }
        }
        public MibelixSaldo Netto
        {
            get { return mNetto; }
            set { mNetto = value; }
        }
        public MibelixSaldo Gebuehr
        {
            get { return mGebuehr; }
            set { mGebuehr = value; }
        }
        public MibelixKonto Konto
        {
            get { return mKonto; }
            set { mKonto = value; }
        }
        public MibelixKonto GegenKonto
        {
            get { return mGegenKonto; }
            set { mGegenKonto = value; }
        }
        public string Gegenkonto_IBAN { get; set; }
        public string Gegenkonto_BIC { get; set; }
        public string Konto_IBAN { get; set; }
        /// <summary>
        /// Returns 0 right after construction or after another Init call, because Init installs an
        /// empty list.
        /// </summary>
        public int Count()
        {
            return mSplitt.Count();
        }
        public void Add(MibelixUmsatzSplit umsSplit)
        {
            mSplitt.Add(umsSplit);
        }
        /// <summary>
        /// Returns the live list rather than a copy, so a caller that adds or removes items changes
        /// this transaction's splits directly.
        /// </summary>
        public List<MibelixUmsatzSplit> SplittBuchungen()
        {
            return mSplitt;
        }
        
        /// <summary>
        /// Public and callable again: a second call replaces every amount, account, text and the
        /// split list with new empty objects, but leaves all string and int properties as they
        /// were, for example Buchungsdatum and Status keep their values.
        /// </summary>
        public void Init()
        {
            mBetrag = new MibelixSaldo();
            mOCMT = new MibelixSaldo(); mCHGS = new MibelixSaldo(); mSaldoVor = new MibelixSaldo();
            mSaldoNach = new MibelixSaldo();
            mSaldoSchluss = new MibelixSaldo(); mSaldoValuta = new MibelixSaldo();
            mSaldoValutaZukunft = new MibelixSaldo(); mNetto = new MibelixSaldo();
            mGebuehr = new MibelixSaldo();
            mKonto = new MibelixKonto();
            mGegenKonto = new MibelixKonto();
            // Set through the properties, so Empf and VWZ immediately see these same instances.
            Recipient = new MibelixHbciText();
            PurposeText = new MibelixHbciText();
            mSplitt = new List<MibelixUmsatzSplit>();
        }
        #endregion
    }
}
