/*
 * Holds one part of a split booking: a name and purpose text, an amount as a MibelixSaldo, and a
 * category ID and name. The constructor creates empty text and amount objects, so none starts as
 * null.
 */
namespace Mibelix.Banco.Parser
{
    public class MibelixUmsatzSplit
    {
        MibelixSaldo mBetrag;

        public MibelixUmsatzSplit()
        {
            mBetrag = new MibelixSaldo();
            Name = new MibelixHbciText();
            VWZ = new MibelixHbciText();
        }

        public MibelixHbciText Name { get; set; }
        public MibelixHbciText VWZ { get; set; }

        public long KatID = 0;
        public string KatName = "";

        public MibelixSaldo Betrag
        {
            get { return mBetrag; }
            set { mBetrag = value; }
        }
    }
}
