/*
 * P/Invoke declarations for a gdi32 device-capability query and for setting scrollbar info and
 * position in user32.
 */
namespace Mibelix.Banco.Print.PrintControllers
{
    using System.Runtime.InteropServices;

    internal static class UnsafeNativeMethods
    {
        /// <summary>
        /// SetLastError = true makes Marshal.GetLastWin32Error valid right after this call; nIndex
        /// selects which capability of the device context is returned.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetDeviceCaps(HandleRef hDC, int nIndex);

        /// <summary>
        /// Per Win32, the return value is the scroll box's new position, and redraw controls
        /// whether the scrollbar is repainted.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetScrollInfo", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int SetScrollInfo(HandleRef hWnd, int fnBar, NativeMethods.SCROLLINFO si, bool redraw);

        /// <summary>
        /// Per Win32, returns the previous scroll box position, or 0 on failure, in which case
        /// GetLastWin32Error gives the reason.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetScrollPos", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int SetScrollPos(HandleRef hWnd, int nBar, int nPos, bool bRedraw);
    }
}
