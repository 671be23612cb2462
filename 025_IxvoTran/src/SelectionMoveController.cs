/*
 * Moves the current selection with a single pointer. Pointer down starts an InteractionState on
 * Diagram.Selection with the Move handle. Moves revalidate, set the cursor and update the drag.
 * Pointer up completes the move if the release point is allowed, otherwise cancels it. A cancelled
 * controller or a null state makes later move and up events do nothing.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;

internal class SelectionMoveController : SinglePointerController
{
	public SelectionMoveController(Diagram diagram)
	{
		this.Diagram = diagram;
	}
	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);
		Point currentPoint = info.CurrentPoint;
		// The state wraps the whole selection, so all selected items move together through the
		// Move handle.
		this.interactionState = new InteractionState(this.Diagram.Selection, NodeAdjustmentHandle.Move, Action.Create);
		this.interactionState.Start(currentPoint, this.Diagram);
	}
	public override void OnPointerMove(PointerInfo info)
	{
		base.OnPointerMove(info);
		if (this.CancelCalled || this.interactionState == null)
		{
			return;
		}
		Point currentPoint = info.CurrentPoint;
		this.interactionState.ValidateAndSetCursor(currentPoint, this.Diagram);
		// On a required cancel the state is dropped and the diagram's controllers are cleared,
		// ending the gesture.
		if (this.interactionState.ShouldCancelDrag())
		{
			this.interactionState.Cancel(this.Diagram);
			this.interactionState = null;
			this.Diagram.ClearControllers();
			return;
		}
		this.interactionState.Update(currentPoint, this.Diagram);
	}
	public override void OnPointerUp(PointerInfo info)
	{
		base.OnPointerUp(info);
		if (this.CancelCalled || this.interactionState == null)
		{
			return;
		}
		Point currentPoint = info.CurrentPoint;
		// The release point gets a final allowance check; a disallowed point cancels the move
		// instead of committing it.
		if (!this.interactionState.IsAllowed(currentPoint))
		{
			this.interactionState.Cancel(this.Diagram);
			return;
		}
		this.interactionState.Complete(currentPoint, this.Diagram);
	}
	public override void OnCancel(PointerInfo info)
	{
		base.OnCancel(info);
		if (this.interactionState != null)
		{
			this.interactionState.Cancel(this.Diagram);
		}
	}
	private Diagram Diagram { get; set; }

	private InteractionState interactionState;
}
