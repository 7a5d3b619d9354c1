namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Switches shared by all pages of the process.
    /// </summary>
    internal static class Globals
    {
        /// <summary>
        /// True: texts are measured on the screen instead of the default printer.
        /// </summary>
        internal static bool WithoutPrinterMeasureGraphics;
    }
}
