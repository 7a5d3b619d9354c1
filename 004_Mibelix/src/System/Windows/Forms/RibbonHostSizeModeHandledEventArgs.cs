/*
 * Event arguments that give a handler the Graphics and size mode for a ribbon-hosted control.
 * ControlSize can be set by the handler, alongside the Handled flag inherited from
 * HandledEventArgs.
 */
using System.Drawing;
using System.ComponentModel;

namespace System.Windows.Forms
{
    class RibbonHostSizeModeHandledEventArgs : HandledEventArgs
    {
        private RibbonElementSizeMode _sizeMode;
        private Graphics _graphics;
        private Size _Size;

        internal RibbonHostSizeModeHandledEventArgs(Graphics graphics, RibbonElementSizeMode sizeMode)
        {
            _graphics = graphics;
            _sizeMode = sizeMode;
        }

        public RibbonElementSizeMode SizeMode
        {
            get { return _sizeMode; }
        }

        public Graphics Graphics
        {
            get { return _graphics; }
        }

        public Size ControlSize
        {
            get { return _Size; }
            // Starts as an empty Size until a handler sets it.
            set { _Size = value; } 
        }
    }
}
