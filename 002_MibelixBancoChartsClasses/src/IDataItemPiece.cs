namespace Mibelix.Banco.Charts.Interfaces
{
    /// <summary>
    /// One piece of a pie chart.
    /// </summary>
    public interface IDataItemPiece
    {
        string Text { get; set; }
        double Value { get; set; }
        bool Exploded { get; set; }
    }
}
