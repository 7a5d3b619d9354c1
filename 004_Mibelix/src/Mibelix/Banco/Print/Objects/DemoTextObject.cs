namespace Mibelix.Banco.Print.Objects
{
    /// <summary>
    /// The "Demoversion" text laid across every page of a demo document.
    /// </summary>
    internal class DemoTextObject : BlockObject
    {
    }
}
