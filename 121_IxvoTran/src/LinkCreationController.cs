/*
 * Drives the drawing of a new link with one pointer. OnPointerDown builds a DiagramLink anchored
 * at the press point and starts an InteractionState on it. Moves feed that state, and release
 * either completes or cancels it. DrawInteraction paints the link while it is in progress, and
 * GetExtraData hands it to the caller.
 */
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Controllers;

class LinkCreationController :
	SinglePointerController
{
	#region Constructor

	public LinkCreationController(Diagram diagram, DiagramNode begin)
	{
		this.Diagram = diagram;
		this.begin = begin;
		pattern = typeof(DiagramLink);
	}

	#endregion

	#region Overrides

	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);

		PointF docPoint = info.StartPoint;

		Link = new DiagramLink(Diagram);

		// With no starting node, the origin attaches to the diagram's Dummy node, so a link can
		// begin on empty space.
		if (begin != null)
			Link.OriginConnection = begin.CreateConnectionPoint(Link, docPoint, false);
		else
			Link.OriginConnection = Diagram.Dummy.CreateConnectionPoint(Link, docPoint, false);

		// A null handle is passed here, while the node controllers pass a node adjustment handle.
		mInteraction = new InteractionState(
			Link, null, Action.Modify);

		mInteraction.Start(docPoint, Diagram);
	}

	public override void OnPointerMove(PointerInfo info)
	{
		base.OnPointerMove(info);
		if (isCancelled || mInteraction == null)
			return;

		isValid = true;
		Diagram diagram = this.Diagram;
		PointF docPoint = info.CurrentPoint;

		mInteraction.ValidateAndSetCursor(docPoint, Diagram);

		// A drag cancel drops the link and sets isCancelled, so later moves, the release and
		// DrawInteraction all do nothing.
		if (mInteraction.ShouldCancelDrag())
		{
			mInteraction.Cancel(diagram);
			mInteraction = null;
			Link = null;
			isCancelled = true;
			diagram.Invalidate();
			return;
		}

		mInteraction.Update(docPoint, diagram);
	}

	public override void OnPointerUp(PointerInfo info)
	{
		base.OnPointerUp(info);

		if (isCancelled || mInteraction == null)
			return;

		isValid = true;
		Diagram diagram = this.Diagram;
		PointF currPoint = info.CurrentPoint;

		// A release at a point the interaction rejects cancels it instead of completing the link.
		if (!mInteraction.IsAllowed(currPoint))
		{
			mInteraction.Cancel(diagram);
			return;
		}

		mInteraction.Complete(currPoint, diagram);
	}

	public override void DrawInteraction(IGraphics graphics)
	{
		base.DrawInteraction(graphics);

		if (isCancelled)
			return;

		if (Link != null)
			Link.Draw(graphics, Diagram.RenderOptions);
	}

	internal override object GetExtraData()
	{ return Link; }

	public override CursorHint DisallowCursor()
	{
		return CursorHint.Magnet;
	}

	internal override bool ForceTrackPointer()
	{
		return true;
	}

	private Diagram Diagram
	{
		get { return diag; }
		set { diag = value; }
	}

	internal DiagramLink Link
	{
		get { return link; }
		set { link = value; }
	}

	#endregion

	#region Variables

	Diagram diag;
	DiagramLink link;
	DiagramNode begin;
	System.Type pattern;
	InteractionState mInteraction;

	#endregion
}
