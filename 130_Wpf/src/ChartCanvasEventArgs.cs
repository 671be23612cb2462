using System.Windows;
using System.Windows.Controls;

/// <summary>
/// The RoutedEventArgs that provide an event
/// with the chart's canvas.
/// </summary>
internal class ChartCanvasEventArgs : RoutedEventArgs
{
	/// <summary>
	/// Holds the canvas passed to the constructor; the setter can replace it later.
	/// </summary>
	private Canvas canvas;

	/// <summary>
	/// Initializes a new instance of the ChartCanvasEventArgs class.
	/// </summary>
	/// <param name="eventId">The event id.</param>
	/// <param name="canvas">The chart's canvas.</param>
	public ChartCanvasEventArgs(RoutedEvent eventId, Canvas canvas)
		: base(eventId)
	{
		this.canvas = canvas;
	}

	/// <summary>
	/// Gets or sets a chart canvas.
	/// </summary>
	public Canvas ChartCanvas
	{
		get { return canvas; }
		set { canvas = value; }
	}
}

/// <summary>
/// The RoutedEventArgs that provide an event with the size of
/// the chart's canvas.
/// </summary>
internal class CanvasSizeEventArgs : RoutedEventArgs
{

	/// <summary>
	/// Set once in the constructor; there is no setter, so the size stays the same for this event.
	/// </summary>
	private Size canvasSize;

	/// <summary>
	/// Initializes a new instance of the CanvasSizeEventArgs class.
	/// </summary>
	/// <param name="eventId">The event id.</param>
	/// <param name="size">The chart's size.</param>
	public CanvasSizeEventArgs(RoutedEvent eventId, Size size)
		: base(eventId)
	{
		this.canvasSize = size;
	}

	/// <summary>
	/// Gets the size of the canvas.
	/// </summary>
	public Size CanvasSize
	{
		get { return canvasSize; }
	}
}
