namespace Mibelix.Banco.Print.Drawing
{
    /// <summary>
    /// Enabled switches the picture on or off without removing it.
    /// </summary>
    public interface IPicture
    {
        bool Enabled { get; set; }
        string Text { get; set; }

        void AddText(string text);
        void Load(string filename);
    }
}
