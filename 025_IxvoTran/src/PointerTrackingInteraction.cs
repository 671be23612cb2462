/*
 * Passes each mouse-down, move and up point to fmh.uq, ignoring which button was pressed.
 */
using IxvoTran.Diagramming.Wpf;

// Routes mouse events to the view.
internal class PointerTrackingInteraction : Interaction
{
	protected internal PointerTrackingInteraction(DiagramView view)
		: base(view) 
	{ }


	protected internal override void OnMouseDown(System.Windows.Point point, MouseButton button)
	{
		fmh.uq(point, true);
	}


	protected internal override void OnMouseMove(System.Windows.Point point)
	{
		fmh.uq(point, true);
	}


	protected internal override void OnMouseUp(System.Windows.Point point, MouseButton button)
	{
		// Only mouse-up passes false as the second argument; down and move both pass true.
		fmh.uq(point, false);
	}
}
