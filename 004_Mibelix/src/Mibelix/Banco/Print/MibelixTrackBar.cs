using System.Windows.Forms;
using Mibelix.Banco.Print.Trackbar;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Zoom slider of the preview ribbon: no ticks, free height, transparent background.
    /// </summary>
    internal class MibelixTrackBar : FusionTrackBar
    {
        internal MibelixTrackBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            AutoSize = false;
            TickStyle = TickStyle.None;
            Height = 26;
        }
    }
}
