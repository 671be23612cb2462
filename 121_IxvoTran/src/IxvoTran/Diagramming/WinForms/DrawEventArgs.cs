using System;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Provides data for drawing events of a diagram view, such as DrawMagnifier.
	/// </summary>
	public class DrawEventArgs : EventArgs
	{
		internal DrawEventArgs(IGraphics graphics, RectangleF bounds)
		{
			this.graphics = graphics;
			this.bounds = bounds;
		}

		/// <summary>
		/// Gets the graphics surface to draw on.
		/// </summary>
		public IGraphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Gets the bounds of the drawn element.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
		}

		private IGraphics graphics;
		private RectangleF bounds;
	}
}
