/*
 * Adds keyboard-style vertical scrolling to PrintPreviewControl: each public method passes a Win32
 * scroll-bar code to ScrollVertical, which sets the value of a child VScrollBar when one exists
 * and otherwise feeds a WM_VSCROLL message into the control's own WndProc.
 */
namespace System.Windows.Forms
{
    /// <summary>
    /// Print preview that the keyboard can scroll: to top and bottom, by page and by line.
    /// Scrolls through the control's vertical scroll bar where it is a child control (Mono),
    /// otherwise by WM_VSCROLL messages to the control itself (Windows).
    /// </summary>
    internal class ScrollablePrintPreviewControl : PrintPreviewControl
    {
        private const int WM_VSCROLL = 0x115;
        /// <summary>
        /// Values of the Win32 SB_ codes sent as wParam of WM_VSCROLL.
        /// </summary>
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_PAGEUP = 2;
        private const int SB_PAGEDOWN = 3;
        private const int SB_TOP = 6;
        private const int SB_BOTTOM = 7;

        public void ScrollToTop()
        {
            ScrollVertical(SB_TOP);
        }

        public void ScrollToBottom()
        {
            ScrollVertical(SB_BOTTOM);
        }

        public void ScrollPageUp()
        {
            ScrollVertical(SB_PAGEUP);
        }

        public void ScrollPageDown()
        {
            ScrollVertical(SB_PAGEDOWN);
        }

        public void ScrollUp()
        {
            ScrollVertical(SB_LINEUP);
        }

        public void ScrollDown()
        {
            ScrollVertical(SB_LINEDOWN);
        }

        private void ScrollVertical(int code)
        {
            foreach (Control c in Controls)
            {
                VScrollBar bar = c as VScrollBar;
                if (bar == null)
                    continue;
                // A scroll bar's value can only reach Maximum - LargeChange + 1; with range 0 to
                // 999 and LargeChange 200, max is 800. Math.Max keeps it at Minimum when
                // LargeChange exceeds the range.
                int max = Math.Max(bar.Minimum, bar.Maximum - bar.LargeChange + 1);
                int value = bar.Value;
                switch (code)
                {
                    case SB_TOP: value = bar.Minimum; break;
                    case SB_BOTTOM: value = max; break;
                    case SB_PAGEUP: value -= bar.LargeChange; break;
                    case SB_PAGEDOWN: value += bar.LargeChange; break;
                    case SB_LINEUP: value -= bar.SmallChange; break;
                    case SB_LINEDOWN: value += bar.SmallChange; break;
                }
                // Clamped into range, so PageDown from 700 in that example ends at 800, not 900.
                bar.Value = Math.Min(Math.Max(value, bar.Minimum), max);
                return;
            }
            if (IsHandleCreated)
            {
                // Called directly rather than posted, so the control scrolls before this returns;
                // without a handle nothing happens.
                Message m = Message.Create(Handle, WM_VSCROLL, (IntPtr)code, IntPtr.Zero);
                WndProc(ref m);
            }
        }
    }
}
