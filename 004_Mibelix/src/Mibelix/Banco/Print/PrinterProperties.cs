/*
 * Edits a printer's DEVMODE through winspool: the driver fills and edits a buffer, and SetPrinter
 * level 9 stores it as the per-user default. OpenPrinterPropertiesDialog hands back a byte copy of
 * the settings from before, which SetPrinterSettings writes back the same way.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Opens the printer driver's own properties dialog (winspool, Windows only) and stores the
    /// chosen settings as the user's defaults of that printer.
    /// </summary>
    internal static class PrinterProperties
    {
        /// <summary>
        /// Mode flags of DocumentProperties: OUT writes the settings into the output buffer,
        /// IN_BUFFER merges the input buffer first, IN_PROMPT shows the driver's dialog.
        /// </summary>
        private const int DM_OUT_BUFFER = 2;
        private const int DM_IN_PROMPT = 4;
        private const int DM_IN_BUFFER = 8;
        private const int IDOK = 1;

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string printerName, out IntPtr hPrinter, IntPtr defaults);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode)]
        private static extern int DocumentProperties(IntPtr hWnd, IntPtr hPrinter, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetPrinter(IntPtr hPrinter, int level, ref IntPtr printerInfo9, int command);

        /// <summary>
        /// True when the user confirmed the dialog; original receives the settings from before,
        /// unless it already holds some.
        /// </summary>
        internal static bool OpenPrinterPropertiesDialog(IWin32Window owner, string printerName, ref byte[] original)
        {
            IntPtr hPrinter;
            // A printer that cannot be opened ends the call with false and no dialog.
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
                return false;
            IntPtr devMode = IntPtr.Zero;
            try
            {
                // Mode 0 asks only for the size in bytes the DEVMODE buffer needs, driver-private
                // part included.
                int size = DocumentProperties(owner.Handle, hPrinter, printerName, IntPtr.Zero, IntPtr.Zero, 0);
                devMode = Marshal.AllocHGlobal(size);
                DocumentProperties(owner.Handle, hPrinter, printerName, devMode, IntPtr.Zero, DM_OUT_BUFFER);
                byte[] before = new byte[size];
                Marshal.Copy(devMode, before, 0, size);

                // Input and output share one buffer, so the dialog starts from the current
                // settings and its result overwrites them; cancelling returns false before
                // anything is stored.
                if (DocumentProperties(owner.Handle, hPrinter, printerName, devMode, devMode, DM_IN_BUFFER | DM_IN_PROMPT | DM_OUT_BUFFER) != IDOK)
                    return false;
                // Passed by ref, the IntPtr has the layout of PRINTER_INFO_9, a structure with the
                // DEVMODE pointer as its only member.
                if (!SetPrinter(hPrinter, 9, ref devMode, 0))
                    return false;
                // Only the first confirmed call fills original, so repeated dialogs still keep the
                // settings from before the first change.
                if (original == null)
                    original = before;
                return true;
            }
            finally
            {
                if (devMode != IntPtr.Zero)
                    Marshal.FreeHGlobal(devMode);
                ClosePrinter(hPrinter);
            }
        }

        /// <summary>
        /// Writes driver settings got from OpenPrinterPropertiesDialog back as the user's defaults.
        /// </summary>
        internal static void SetPrinterSettings(string printerName, byte[] settings)
        {
            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
                return;
            IntPtr devMode = Marshal.AllocHGlobal(settings.Length);
            try
            {
                Marshal.Copy(settings, 0, devMode, settings.Length);
                SetPrinter(hPrinter, 9, ref devMode, 0);
            }
            finally
            {
                Marshal.FreeHGlobal(devMode);
                ClosePrinter(hPrinter);
            }
        }
    }
}
