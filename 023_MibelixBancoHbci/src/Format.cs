/*
 * Enumerates value formats, numbered from 0 upward in declaration order.
 */
namespace Mibelix.Banco.Hbci
{
    public enum Format
    {
        Alphanumeric = 0,
        ByteVector,
        CountryCode,
        CurrencyCode,
        Currency,
        Date,
        DEG,
        Digits,
        DTAText,
        Float,
        GDG,
        HexString,
        ID,
        Numeric,
        Object,
        RawText,
        Text,
        Time,
        Unicode,
        Value,
        VirtualDate,
        YesNo,
        /// <summary>
        /// Takes the value 22; inserting any earlier member renumbers it.
        /// </summary>
        Unknown
    }
}
