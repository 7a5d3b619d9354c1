using System;
using System.Windows.Forms;

namespace NorbeDex
{
    /// <summary>
    /// Meldet, wann die Maus das Fenster betritt oder verlässt. Als Nachrichtenfilter sieht er die
    /// Mausnachrichten der ganzen Anwendung, also auch die über den Steuerelementen des Fensters;
    /// beim Verlassen kommt WM_MOUSELEAVE des Steuerelements unter der Maus.
    /// </summary>
    public class MouseBounds : IMessageFilter
    {
        private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_NCMOUSELEAVE = 0x02A2;
        private const int WM_MOUSELEAVE = 0x02A3;

        private Form mForm;
        private bool mInBounds = false;

        public event EventHandler MouseBoundsChanged;

        public MouseBounds(Form form)
        {
            mForm = form;
        }

        public bool MouseInBounds
        {
            get { return mInBounds; }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_MOUSEMOVE || m.Msg == WM_NCMOUSEMOVE || m.Msg == WM_MOUSELEAVE || m.Msg == WM_NCMOUSELEAVE)
            {
                bool bIn = mForm.Visible && mForm.Bounds.Contains(Control.MousePosition);
                if (bIn != mInBounds)
                {
                    mInBounds = bIn;
                    if (MouseBoundsChanged != null) MouseBoundsChanged(this, EventArgs.Empty);
                }
            }
            // Die Nachricht geht weiter an ihr Steuerelement.
            return false;
        }
    }
}
