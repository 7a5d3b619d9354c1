namespace Mibelix.Banco.Print.PrinterOptions
{
    /// <summary>
    /// Margins (mm) and duplex choice stored for one printer.
    /// </summary>
    internal class PrinterOption
    {
        internal string Name;
        internal int MarginLeft;
        internal int MarginRight;
        internal bool Duplex;
        internal bool DuplexOverLongSide;
    }
}
