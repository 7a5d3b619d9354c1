using System;
using System.Drawing;
using System.Windows.Forms;


namespace Mibelix.Banco.Controls.Helpers
{

    /// <summary>
    /// Helpers for WinForms UserControls hosted as ActiveX controls: OLE colours, the window
    /// messages the controls watch, and focus and validation, which a COM host does not drive.
    /// </summary>
    public static class ActiveXControlHelpers
    {
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_PARENTNOTIFY = 0x0210;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_RBUTTONDOWN = 0x0204;

        /// <summary>
        /// An OLE colour as COM hosts pass it (0x00BBGGRR, or 0x800000nn for a system colour).
        /// </summary>
        public static Color GetColorFromOleColor(int oleColor)
        {
            return ColorTranslator.FromOle(oleColor);
        }

        public static int GetOleColorFromColor(Color color)
        {
            return ColorTranslator.ToOle(color);
        }

        /// <summary>
        /// Hooks the handler to LostFocus of the control and of all its children, so focus leaving
        /// any of them reaches the UserControl's validation.
        /// </summary>
        public static void WireUpHandlers(Control ctl, EventHandler validationHandler)
        {
            if (ctl == null)
                return;
            ctl.LostFocus += validationHandler;
            foreach (Control child in ctl.Controls)
                WireUpHandlers(child, validationHandler);
        }

        /// <summary>
        /// Once focus has left the whole UserControl, validates its active child as a form would
        /// when focus moves on.
        /// </summary>
        public static void HandleFocus(UserControl ctl)
        {
            if (!ctl.ContainsFocus && ctl.ActiveControl != null)
                ctl.Validate();
        }
    }

}
