/*
 * Passes mouse down, move and up, and drag cancellation from the diagram view to one item label,
 * and on each move sets the view's cursor from the hint the label returns.
 */
using System.Windows;
using System.Windows.Input;
using IxvoTran.Diagramming.Wpf;
using MouseButton = IxvoTran.Diagramming.Wpf.MouseButton;

internal class 
	ItemLabelInteraction : Interaction
{
	private ItemLabel 
		label;

	protected internal ItemLabelInteraction(DiagramView view, ItemLabel label)
		: base(view)
	{
		this.label = label;
	}

	protected internal override void OnMouseDown(Point pos, MouseButton button)
	{
		label.OnMouseDown(pos);
	}

	protected internal override void OnMouseMove(Point pos)
	{
		label.OnMouseMove(pos);

		CursorHint hint = label.SetMouseCursor(pos);
		// A DontChange hint leaves the view's current cursor as it is.
		if (hint != CursorHint.DontChange)
			view.Cursor = Diagram.ConvertHint(hint);
	}

	protected internal override void OnMouseUp(Point pos, MouseButton button)
	{
		label.OnMouseUp(pos);
	}

	protected internal override void CancelDrag()
	{
		label.Cancel();
	}
}
