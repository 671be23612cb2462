using System;
using System.Windows;
using System.Windows.Controls;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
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
		public GaugeMouseEventArgs(Control element, Point position, double value)
		{
			// The constructor stores the arguments as given; none is checked, so Element may be
			// null and Value is whatever the caller computed.
			Element = element;
			Position = position;
			Value = value;
		}

		/// <summary>
		/// Gets the element under the mouse cursor.
		/// </summary>
		/// <value>The element.</value>
		public Control Element { get; private set; }

		/// <summary>
		/// Gets the position of the mouse cursor.
		/// </summary>
		/// <value>The position.</value>
		public Point Position { get; private set; }

		/// <summary>
		/// Gets the value of the gauge corresponding to the mouse cursor position.
		/// </summary>
		/// <value>The value.</value>
		public double Value { get; private set; }
	}
}
