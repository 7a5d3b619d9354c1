/*
 * Holds the main window so wizard pages can reach its wizard control.
 */
using Mibelix.Banco.Scraping.Wizard;

namespace Mibelix.Banco.Scraping.Wizard
{
    public static class Global
    {
        public static MainWindow m_mainWindow { get; set; }
    }
}
