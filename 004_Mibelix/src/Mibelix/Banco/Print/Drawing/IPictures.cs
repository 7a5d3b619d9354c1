namespace Mibelix.Banco.Print.Drawing
{
    /// <summary>
    /// Add returns the picture it was given, so calls can be chained.
    /// </summary>
    public interface IPictures
    {
        Picture Add(Picture pic);

        int Count { get; }
        Picture this[int i] { get; }
    }
}
