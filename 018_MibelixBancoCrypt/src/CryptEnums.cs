namespace Mibelix.Banco.Crypt
{
    /// <summary>
    /// Medium that holds the user's keys.
    /// </summary>
    public enum eMedium
    {
        None,
        Chip,
        Disk
    }

    /// <summary>
    /// Security procedure of a bank access.
    /// </summary>
    public enum eVerfahren
    {
        None,
        DDV,
        RDH,
        PinTan
    }

    /// <summary>
    /// Version of the security procedure, also the chip card type.
    /// </summary>
    public enum eVersion
    {
        None,
        Version1,
        Version2,
        Version3
    }
}
