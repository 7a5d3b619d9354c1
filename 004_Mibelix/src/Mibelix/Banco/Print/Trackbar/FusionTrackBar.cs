using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Mibelix.Banco.Print.Trackbar
{
    /// <summary>
    /// Track bar whose parts (ticks, thumb, channel) can be chosen for owner drawing; the choice
    /// is edited in the designer with TrackDrawModeEditor.
    /// </summary>
    internal class FusionTrackBar : TrackBar
    {
        private TrackBarOwnerDrawParts m_OwnerDrawParts = TrackBarOwnerDrawParts.None;

        [DefaultValue(typeof(TrackBarOwnerDrawParts), "None")]
        [Editor(typeof(TrackDrawModeEditor), typeof(UITypeEditor))]
        public TrackBarOwnerDrawParts OwnerDrawParts
        {
            get { return m_OwnerDrawParts; }
            set { m_OwnerDrawParts = value; }
        }
    }
}
