/*
 * Forwards each mouse-down, move and up point, plus drag cancellation, to the manipulator supplied
 * at construction.
 */
using IxvoTran.Diagramming.Wpf;

// Reroutes mouse events to a manipulator.
internal class ManipulatorInteraction : Interaction
{
	private Manipulator manipulator;

	protected internal ManipulatorInteraction(DiagramView view, Manipulator manipulator)
		: base(view)
	{ this.manipulator = manipulator; }


	protected internal override void OnMouseDown(System.Windows.Point point, MouseButton button)
	{
		manipulator.OnMouseDown(point);
	}


	protected internal override void OnMouseMove(System.Windows.Point point)
	{
		manipulator.OnMouseMove(point);
		// After each move the diagram is invalidated so it redraws with the manipulator's new
		// state. The cursor is only replaced when the hint is not DontChange; otherwise the
		// current cursor stays.
		this.Diagram.InvalidateVisual();
		var hint = manipulator.SetMouseCursor(point);
		if (hint != CursorHint.DontChange)
			this.fmh.Cursor = Diagram.bf(hint);
	}


	protected internal override void OnMouseUp(System.Windows.Point point, MouseButton button)
	{
		manipulator.OnMouseUp(point);
	}
    
	protected internal override void CancelDrag()
	{
		manipulator.Cancel();
	}
}
