using System;
using System.Drawing;

namespace System.Windows.Forms {

	/// <summary>
	/// Provides data for painting a ribbon element.
	/// </summary>
	internal class RibbonElementPaintEventArgs : EventArgs {
		/// <summary>
		/// Every field is set only in the constructors and exposed read-only.
		/// </summary>
		private Rectangle _clip;
		private Graphics _graphics;
		private RibbonElementSizeMode _mode;
		private Control _control;

		/// <summary>
		/// Initializes a new instance of the RibbonElementPaintEventArgs class.
		/// </summary>
		internal RibbonElementPaintEventArgs(Rectangle clip, Graphics graphics, RibbonElementSizeMode mode) {
			_clip = clip;
			_graphics = graphics;
			_mode = mode;
		}
		/// <summary>
		/// Initializes a new instance of the RibbonElementPaintEventArgs class.
		/// </summary>
		internal RibbonElementPaintEventArgs(Rectangle clip, Graphics graphics, RibbonElementSizeMode mode, Control control):this(clip, graphics, mode) {
			// Only this overload sets Control; after the three-argument constructor it stays null,
			// so handlers must check it.
			_control = control;
		}

		/// <summary>
		/// Gets the rectangle in which to paint.
		/// </summary>
		public Rectangle Clip {
			get {
				return _clip;
			}
		}
		/// <summary>
		/// Gets the graphics used to paint.
		/// </summary>
		public Graphics Graphics {
			get {
				return _graphics;
			}
		}
		/// <summary>
		/// Gets the RibbonElementSizeMode.
		/// </summary>
		public RibbonElementSizeMode Mode {
			get {
				return _mode;
			}
		}
		/// <summary>
		/// Gets the Control.
		/// </summary>
		public Control Control {
			get {
				return _control;
			}
		}
	}
}
