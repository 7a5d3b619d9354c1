using Mibelix.Banco.Charts.Enums;

namespace Mibelix.Banco.Charts.Interfaces
{
    /// <summary>
    /// One variant with its values per EnumDataContainerValues.
    /// </summary>
    public interface IDataItemVariante
    {
        int Number { get; set; }
        string Text { get; set; }
        void add(EnumDataContainerValues type, double value);
        double get(EnumDataContainerValues type);
        int Count();
    }
}
