/*
 * P/Invoke declarations for two user32 scroll functions: reading a window's scrollbar state and
 * scrolling its client area.
 */
namespace Mibelix.Banco.Print.PrintControllers
{
    using System.Runtime.InteropServices;

    internal static class SafeNativeMethods
    {
        /// <summary>
        /// ExactSpelling makes the runtime look up the exact entry name without an A or W suffix,
        /// which suits these functions since user32 exports them under one name.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool GetScrollInfo(HandleRef hWnd, int fnBar, [In, Out] NativeMethods.SCROLLINFO si);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool ScrollWindow(HandleRef hWnd, int nXAmount, int nYAmount, ref NativeMethods.RECT rectScrollRegion, ref NativeMethods.RECT rectClip);
    }
}
