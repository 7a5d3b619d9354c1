/*
 * PrintDocument whose printer settings are kept as the extended PrinterSettingsEx type.
 */
using System.Drawing.Printing;

namespace Mibelix.Banco.Print
{
	internal class PrintDocumentEx : PrintDocument
	{
        #region Properties

		new internal PrinterSettingsEx PrinterSettings
		{
            get { return (PrinterSettingsEx)base.PrinterSettings; }
            set { base.PrinterSettings = value; }
		}

        #endregion

		internal PrintDocumentEx()
		{
			// Installed before DefaultPageSettings so the page settings are built from the
			// extended settings and the getter's cast holds.
			base.PrinterSettings = new PrinterSettingsEx();
			DefaultPageSettings = new PageSettings(base.PrinterSettings);
		}
	}
}
