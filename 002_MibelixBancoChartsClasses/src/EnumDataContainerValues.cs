namespace Mibelix.Banco.Charts.Enums
{
    /// <summary>
    /// Kinds of values a DataItemVariante holds. No caller names a value yet.
    /// </summary>
    public enum EnumDataContainerValues
    {
    }
}
