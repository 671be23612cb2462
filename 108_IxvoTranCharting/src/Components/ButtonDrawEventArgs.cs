using System;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Represents the information needed to draw <see cref="ButtonComponent"/>.
	/// </summary>
	public class ButtonDrawEventArgs : EventArgs
	{
		private IGraphics graphics;
		private RectD clipBounds;

		internal ButtonDrawEventArgs(IGraphics graphics, RectD clipBounds)
		{
			// Holds the graphics and local clip rect handed to CustomDraw handlers.
			Graphics = graphics;
			ClipBounds = clipBounds;
		}

		/// <summary>
		/// Gets an <see cref="IGraphics"/> for drawing the button.
		/// </summary>
		public IGraphics Graphics
		{
			get { return graphics; }
			private set { graphics = value; }
		}

		/// <summary>
		/// Gets the bounds of the clipping region in local coordinates.
		/// </summary>
		public RectD ClipBounds
		{
			get { return clipBounds; }
			private set { clipBounds = value; }
		}
	}
}
