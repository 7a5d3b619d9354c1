using System;
using System.Collections.Generic;
using System.Drawing;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Fonts and brushes for the eFont and eBrush names, and the printer whose driver settings
    /// were changed from the print dialog (restored when the preview closes).
    /// </summary>
    internal static class Global
    {
        internal const string ProgramName = "Mibelix";

        internal static readonly Dictionary<eFont, Font> Fonts = CreateFonts();

        internal static readonly Dictionary<eBrush, SolidBrush> Brushes = new Dictionary<eBrush, SolidBrush>
        {
            { eBrush.solid_black, new SolidBrush(Color.Black) },
            { eBrush.solid_gray, new SolidBrush(Color.Gray) },
            { eBrush.solid_red, new SolidBrush(Color.Red) },
            { eBrush.solid_green, new SolidBrush(Color.Green) }
        };

        internal static readonly Font DefaultFont = Fonts[eFont.Arial_10];

        internal static readonly SolidBrush DefaultBrush = Brushes[eBrush.solid_black];

        /// <summary>
        /// Name and original driver settings (DEVMODE) of the printer changed last.
        /// </summary>
        internal static string ChangedPrinterName;
        internal static byte[] ChangedPrinter;

        internal static void RestorePrinterSettings()
        {
            if (ChangedPrinter != null && ChangedPrinterName != null)
                PrinterProperties.SetPrinterSettings(ChangedPrinterName, ChangedPrinter);
            ChangedPrinter = null;
            ChangedPrinterName = null;
        }

        /// <summary>
        /// Reads family, size and style from the eFont name: Arial_8_5_Bold_Italic is Arial,
        /// 8.5 pt, bold and italic.
        /// </summary>
        private static Dictionary<eFont, Font> CreateFonts()
        {
            Dictionary<eFont, Font> fonts = new Dictionary<eFont, Font>();
            foreach (eFont f in Enum.GetValues(typeof(eFont)))
            {
                string[] parts = f.ToString().Split('_');
                float size = float.Parse(parts[1]);
                int i = 2;
                if (i < parts.Length && char.IsDigit(parts[i][0]))
                    size += float.Parse(parts[i++]) / 10;
                FontStyle style = FontStyle.Regular;
                for (; i < parts.Length; i++)
                    style |= (FontStyle)Enum.Parse(typeof(FontStyle), parts[i]);
                fonts.Add(f, new Font(parts[0], size, style));
            }
            return fonts;
        }
    }
}
