using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibelix.Banco.Print.Trackbar
{
	/// <summary>
	/// The event arguments for an owner drawn trackbar.
	/// </summary>
	internal class TrackBarDrawItemEventArgs:EventArgs
	{
		/// <summary>
		/// Set once in the constructor and read-only afterwards, so handlers see the state as it
		/// was when the event was raised.
		/// </summary>
		private Rectangle _bounds;
		private Graphics _graphics;
		private TrackBarItemState _state;

		/// <summary>
		/// Creates a new instance of the <see cref="TrackBarDrawItemEventArgs"/> class
		/// using a given graphics objects, bounds and the state of the item.
		/// </summary>
		public TrackBarDrawItemEventArgs(Graphics graphics ,Rectangle bounds, TrackBarItemState state)
		{
			_graphics = graphics;
			_bounds = bounds;
			_state = state;
		}
	
		/// <summary>
		/// Returns the bounds of the item.
		/// </summary>
		public Rectangle Bounds
		{
			get { return _bounds; }
		}
	
		/// <summary>
		/// Returns the graphics to draw the item on.
		/// </summary>
		public Graphics Graphics
		{
			// The graphics is passed in, not created here, so this class never disposes it.
			get { return _graphics; }
		}
		
		/// <summary>
		/// Returns the current state of the trackbar.
		/// </summary>
		public TrackBarItemState State
		{
			get { return _state; }
		}
	}
}
