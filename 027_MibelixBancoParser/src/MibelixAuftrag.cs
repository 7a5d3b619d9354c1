namespace Mibelix.Banco.Parser
{
    public class MibelixAuftrag
    {
        /// <summary>
        /// Init creates these sub-objects, so Betrag, Konto and GegenKonto are non-null unless set
        /// to null from outside.
        /// </summary>
        private MibelixKonto mKonto;
        private MibelixKonto mGegenKonto;
        private MibelixSaldo mBetrag;
        private MibelixHbciText Geber;
        private MibelixHbciText Empf;
        private MibelixHbciText VWZ;

        public string AusfDatum { get; set; }
        public string Faellig { get; set; }
        public string AuftragsId { get; set; }
        public string ZeitEinheit { get; set; }
        public string Turnus { get; set; }
        public string AusfTag { get; set; }
        public string ErstmalsAusf { get; set; }
        public string LetztmalsAusf { get; set; }
        public string TextSchl { get; set; } //-- Textschlüssel
        public string RefNr { get; set; }
        public string TAN { get; set; }
        public string Kennung { get; set; }
        public bool Sammel { get; set; }
        public int DateiNr { get; set; }
        public bool Aenderbar { get; set; }
        public bool Loeschbar { get; set; }
        public string GläubigerID { get; set; }    //- Glaeubiger Identifikator/SEPA
        public string Mandatsref { get; set; }      //- Mandatsreferenz
        public string PurposeCode { get; set; }     //- Purpose SEPA
        public string DtOfSgntr { get; set; }       //- DateOfSignature
        public string SequenceTyp { get; set; }     //- Sequencetype
        public string AuftragTyp { get; set; }
        public string MsgId { get; set; }           //- Message ID    (XML)
        public string PmtInfId { get; set; }        //- PaymentInformationID (XML)
        public string EndToEndID { get; set; }      //- End-to-End-ID (XML)
        public string EmpfBankName { get; set; }    //- Empfaengerbank (XML)
        public string EmpfBankOrt { get; set; }     //- Empfaengerbank Ort (XML)
        public string LfdNr { get; set; }     //- Lfd Nr Auftrag (XML)

        /// <summary>
        /// Standard SEPA direct-debit sequence type codes: first, recurring, final and one-off.
        /// </summary>
        public const string Sequence_First = "FRST";
        public const string Sequence_Recuring = "RCUR";
        public const string Sequence_Final = "FNAL";
        public const string Sequence_OneOff = "OOFF";

        /// <summary>
        /// Line indexes read by the AuftragGeber, Empfaenger and Verwendungszweck getters; only the
        /// getX(int) methods change them.
        /// </summary>
        private int ind_Name = 0;
        private int ind_Empf = 0;
        private int ind_VWZ = 0;

        public bool IBANOK { get; set; }
        public bool BICOK { get; set; }
        public bool MandatOK { get; set; }

        #region Constructor
        public MibelixAuftrag() { Init(); }

        /// <summary>
        /// Replaces the amount, both accounts and all three text lists with fresh empty instances,
        /// discarding any lines added so far; the constructor calls it, and scalar properties are
        /// left untouched.
        /// </summary>
        public void Init()
        {
            mBetrag = new MibelixSaldo();
            mKonto = new MibelixKonto();
            mGegenKonto = new MibelixKonto();
            Geber = new MibelixHbciText();
            Empf = new MibelixHbciText();
            VWZ = new MibelixHbciText();
        }
        #endregion
        public MibelixSaldo Betrag
        {
            get { return mBetrag; }
            set { mBetrag = value; }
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

        public int getVWZCount()
        {
            return VWZ.Count;
        }

        public string GetAllVWZ()
        {
            return VWZ.GetAll();
        }

        /// <summary>
        /// Stores ind and then reads through the property, so a later plain read of
        /// Verwendungszweck returns the same line; an out-of-range ind yields an empty string.
        /// </summary>
        public string getVerwendungszweck(int ind)
        {
            ind_VWZ = ind;
            return Verwendungszweck;
        }
        /// <summary>
        /// Setting appends a line and ignores blank values; a null value throws because Add trims
        /// it. Assigning twice keeps both lines.
        /// </summary>
        public string Verwendungszweck
        {
            get { return VWZ.GetText(ind_VWZ); }
            set { VWZ.Add(value); }
        }

        public int getNameCount()
        {
            return Geber.Count;
        }

        public string getAuftragGeber(int ind)
        {
            ind_Name = ind;
            return AuftragGeber;
        }

        /// <summary>
        /// Same append-on-set, index-on-get pattern as Verwendungszweck, using ind_Name.
        /// </summary>
        public string AuftragGeber {
            get { return Geber.GetText(ind_Name); }
            set { Geber.Add(value); }
        }

        public int getEmpfCount()
        {
            return Empf.Count;
        }

        public string GetAllEmpf()
        {
            return Empf.GetAll();
        }

        public string getEmpfaenger(int ind)
        {
            ind_Empf = ind;
            return Empfaenger;
        }
        /// <summary>
        /// Reads the payee line at ind_Empf; setting appends, so getEmpfCount grows with each
        /// non-blank assignment.
        /// </summary>
        public string Empfaenger
        {
            get { return Empf.GetText(ind_Empf); }
            set { Empf.Add(value); }
        }
    }
}
