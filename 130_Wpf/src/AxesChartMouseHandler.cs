using System.Windows;
using System.Windows.Input;
using IxvoTran.Charting.Wpf;

/// <summary>
/// Base class for chart gesture handlers.
/// </summary>
class AxesChartMouseHandler
{
	/// <summary>
	/// Creates gesture handler for the specified chart.
	/// </summary>
	/// <param name="chart">The AxesChart instance this gesture
	/// handler is attached to.</param>
	public AxesChartMouseHandler(AxesChart chart)
	{
		bindTo = chart;
	}

	/// <summary>
	/// Called when a mouse button is pressed down
	/// on the chart in the desired chart tool mode.
	/// </summary>
	/// <param name="location">Mouse pointer location.</param>
	/// <param name="mb">Identifies the mouse button that was pressed.</param>
	protected internal virtual void BeginDrag(Point location, MouseButton mb)
	{
		// Only the first press starts a drag. Presses of other buttons during a drag are ignored,
		// so DragButton keeps the button that began it.
		if (DragStartPoint == null)
		{
			DragStartPoint = location;
			DragButton = mb;
		}
	}

	/// <summary>
	/// Called when mouse pointer is moved on the chart.
	/// </summary>
	/// <param name="location">Mouse pointer location.</param>
	protected internal virtual void OnPointerMove(Point location)
	{
	}

	/// <summary>
	/// Called when a mouse button is released.
	/// </summary>
	/// <param name="location">Mouse pointer location.</param>
	/// <param name="mb">Identifies the mouse button that was released.</param>
	protected internal virtual void EndDrag(Point location, MouseButton mb)
	{
		// Any released button ends the drag, even one other than DragButton. Overrides that read
		// DragStartPoint must do so before calling this base method.
		DragStartPoint = null;
	}

	/// <summary>
	/// Called with the arguments of a mouse move event.
	/// </summary>
	protected internal virtual void HandleMouseMove(MouseEventArgs e)
	{
	}

	/// <summary>
	/// Called with the arguments of another mouse event.
	/// </summary>
	protected internal virtual void HandleMouseLeave(MouseEventArgs e)
	{
	}

	/// <summary>
	/// Called when the chart is double-clicked.
	/// </summary>
	protected internal virtual void OnMouseDoubleClick(MouseEventArgs e)
	{
	}

	/// <summary>
	/// Restores the handler to its initial state.
	/// </summary>
	internal void ResetDrag()
	{
		// DragButton is left unchanged, since DragStartPoint alone marks whether a drag is active.
		DragStartPoint = null;
	}

	/// <summary>
	/// Gets the chart this gesture handler is attached to.
	/// </summary>
	public AxesChart Chart
	{
		get => bindTo;
	}

	AxesChart bindTo = null;

	/// <summary>
	/// Null means no drag is in progress.
	/// </summary>
	protected Point? DragStartPoint = null;

	/// <summary>
	/// Only meaningful while DragStartPoint has a value.
	/// </summary>
	protected MouseButton DragButton = MouseButton.Left;
}
