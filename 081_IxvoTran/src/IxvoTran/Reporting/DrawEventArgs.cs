using System;
using System.Drawing;

using IxvoTran.Reporting;
using IxvoTran.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Holds some information that is passed to the draw event handler.
	/// </summary>
	public class DrawEventArgs : EventArgs
	{
		internal DrawEventArgs(IGraphics g, RectangleF bounds)
		{
			graphics = g;
			this.bounds = bounds;
		}

        /// <summary>
        /// Renders a border.
        /// </summary>
        /// <param name="border">The border to be rendered.</param>
        /// <param name="bounds">Determines where to draw the border.</param>
        public void DrawBorder(Border border, RectangleF bounds)
        {
            // Draws at the given bounds, which can differ from the event's own Bounds.
            Painter.DrawBorder(border, graphics, bounds);
        }

		/// <summary>
		/// Gets an <see cref="IGraphics"/> object that should be used to draw.
		/// </summary>
		public IGraphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Gets a <see cref="RectangleF"/> structure that specifies the dimensions of the drawing area.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
		}

		private IGraphics graphics;
		private RectangleF bounds;
	}
}
