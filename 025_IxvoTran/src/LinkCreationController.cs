/*
 * Drives the creation of one diagram link from a single pointer gesture. Pointer down builds a new
 * DiagramLink anchored at the press point and starts an InteractionState in Create mode. Each move
 * revalidates, updates the cursor and updates the state. Pointer up either completes or cancels
 * depending on whether the release point is allowed. The state is held between these calls, and
 * moves and ups do nothing once it is null or the controller is cancelled.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;

internal class LinkCreationController : SinglePointerController
{
	public LinkCreationController(Diagram diagram, DiagramNode originNode)
	{
		this.Diagram = diagram;
		this.originNode = originNode;
	}
	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);
		Point startPoint = info.StartPoint;
		this.Link = new DiagramLink(this.Diagram);
		// Without an origin node, the link's origin attaches to Diagram.Dummy, so a link can start
		// on empty canvas.
		if (this.originNode != null)
		{
			this.Link.OriginConnection = this.originNode.CreateConnectionPoint(this.Link, startPoint, false);
		}
		else
		{
			this.Link.OriginConnection = this.Diagram.Dummy.CreateConnectionPoint(this.Link, startPoint, false);
		}
		// The handle argument is null here; the state is keyed to the new link itself.
		this.interactionState = new InteractionState(this.Link, null, Action.Create);
		this.interactionState.Start(startPoint, this.Diagram);
	}
	public override void OnPointerMove(PointerInfo info)
	{
		base.OnPointerMove(info);
		if (this.CancelCalled || this.interactionState == null)
		{
			return;
		}
		this.DragCalled = true;
		Point currentPoint = info.CurrentPoint;
		this.interactionState.ValidateAndSetCursor(currentPoint, this.Diagram);
		// When a drag must be cancelled, the state is nulled and the diagram's controllers
		// cleared, so later move and up events return at the guard above.
		bool shouldCancelDrag = this.interactionState.ShouldCancelDrag();
		if (shouldCancelDrag)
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
		this.DragCalled = true;
		Point currentPoint = info.CurrentPoint;
		// The release point is checked once more before completing; a disallowed point cancels
		// rather than commits the link.
		bool flag = !this.interactionState.IsAllowed(currentPoint);
		if (flag)
		{
			this.interactionState.Cancel(this.Diagram);
		}
		else
		{
			this.interactionState.Complete(currentPoint, this.Diagram);
		}
	}
	public override void OnCancel(PointerInfo info)
	{
		base.OnCancel(info);
		if (this.interactionState != null)
		{
			this.interactionState.Cancel(this.Diagram);
		}
	}
	/// <summary>
	/// Returns null until OnPointerDown has created the link.
	/// </summary>
	internal override object GetCreatedLink()
	{
		return this.Link;
	}
	public override CursorHint DisallowCursor()
	{
		return CursorHint.DisallowLink;
	}
	internal override bool AllowsCreation()
	{
		return true;
	}
	private Diagram Diagram { get; set; }
	internal DiagramLink Link { get; set; }

	private DiagramNode originNode;
	private InteractionState interactionState;
}
