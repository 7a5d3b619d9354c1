namespace Mibelix.Banco.Chipcard
{
    /// <summary>
    /// Answer of the card to one APDU: the data bytes and the status word SW1 SW2.
    /// </summary>
    public class MIBELIXResponse
    {
        public byte[] Data { get; set; }
        public byte SW1 { get; set; }
        public byte SW2 { get; set; }
    }

    /// <summary>
    /// Holds the response of the last command sent to the card.
    /// </summary>
    public static class MibelixCommand
    {
        public static MIBELIXResponse mibelixApdu = new MIBELIXResponse();
    }
}
