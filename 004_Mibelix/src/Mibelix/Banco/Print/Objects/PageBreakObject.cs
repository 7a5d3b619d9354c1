namespace Mibelix.Banco.Print.Objects
{
    /// <summary>
    /// Starts a new page, unless the current page is still empty.
    /// </summary>
    internal class PageBreakObject : BlockObject
    {
    }
}
