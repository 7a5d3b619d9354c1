/*
 * Enumerates three procedures, numbered implicitly 0 to 2 in declaration order.
 */
namespace Mibelix.Banco.Hbci
{
    public enum MibelixVerfahren
    {
        HbciPinTan,
        HbciDatei,
        HbciChipkarte
    }
}
