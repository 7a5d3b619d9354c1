/*
 * Hosts a WinForms TrackBar as a tool-strip item, turning off its auto-sizing and tick marks, and
 * exposes the hosted control typed as TrackBar.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Mibelix.Banco.Print
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    class ToolStripTrackBar : System.Windows.Forms.ToolStripControlHost
    {
        public ToolStripTrackBar()
            : base(new TrackBar())
        {
            // AutoSize is off so the track bar's height is no longer set automatically and the
            // item can be sized by its layout.
            TrackBarControl.AutoSize = false;
            TrackBarControl.TickStyle = TickStyle.None;
        }
        

        public TrackBar TrackBarControl
        {
            get
            {
                // Returns the TrackBar that the constructor passed to the base host.
                return this.Control as TrackBar;
            }
        }
    }
}
