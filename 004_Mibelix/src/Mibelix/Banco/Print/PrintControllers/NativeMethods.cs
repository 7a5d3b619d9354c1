/*
 * Managed layouts of the Win32 SCROLLINFO and RECT structures; sequential layout keeps the field
 * order that the native calls read.
 */
namespace Mibelix.Banco.Print.PrintControllers
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Structures for the user32 scroll calls in SafeNativeMethods and UnsafeNativeMethods.
    /// </summary>
    internal static class NativeMethods
    {
        [StructLayout(LayoutKind.Sequential)]
        public class SCROLLINFO
        {
            /// <summary>
            /// Windows checks cbSize, so the initializer fills in the marshalled size of this class
            /// for every new instance.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
