using System;
using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Represents the event parameters of all gauge mouse events.
	/// </summary>
	public class GaugeMouseEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GaugeMouseEventArgs"/> class.
		/// </summary>
		/// <param name="element">The element under the cursor.</param>
		/// <param name="position">The position of the mouse cursor.</param>
		/// <param name="value">The gauge value corresponding to the mouse position.</param>
		public GaugeMouseEventArgs(VisualElement element, PointF position, float value)
		{
			Element = element;
			Position = position;
			Value = value;
		}

		/// <summary>
		/// Gets the element under the mouse cursor.
		/// </summary>
		public VisualElement Element { get; private set; }

		/// <summary>
		/// Gets the position of the mouse cursor, in the coordinates of the element.
		/// </summary>
		public PointF Position { get; private set; }

		/// <summary>
		/// Gets the value of the gauge corresponding to the mouse cursor position.
		/// </summary>
		public float Value { get; private set; }
	}
}
