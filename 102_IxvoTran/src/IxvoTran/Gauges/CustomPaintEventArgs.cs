using System;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Arguments of the events that fire when an element of a gauge has been drawn.
	/// </summary>
	public class CustomPaintEventArgs : EventArgs
	{
		VisualElement element;
		IGraphics graphics;

		/// <summary>
		/// Gets the element that is painted.
		/// </summary>
		public VisualElement Element
		{
			get { return element; }
			internal set { element = value; }
		}

		/// <summary>
		/// Gets the surface the element is painted on, transformed to the element's coordinates.
		/// </summary>
		public IGraphics Graphics
		{
			get { return graphics; }
			internal set { graphics = value; }
		}
	}
}
