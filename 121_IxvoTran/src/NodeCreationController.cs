/*
 * Creates a node by dragging. A press calls the NodeConstructor delegate and starts an
 * InteractionState on the new node with the bottom-right resize handle at the start point, so
 * pointer moves work that handle. Release completes the interaction when the point is allowed and
 * cancels it otherwise. DrawInteraction paints the node while it is being drawn.
 */
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Controllers;
using NodeHandleType = IxvoTran.Diagramming.AdjustmentHandles;

class NodeCreationController :
	SinglePointerController
{
	#region Constructor

	public NodeCreationController(Diagram diagram, NodeConstructor constructor)
	{
		nodeConstructor = constructor;
		this.Diagram = diagram;
		this.AdjustmentHandle = new NodeAdjustmentHandle(NodeHandleType.ResizeMiddleLeft);
	}

	#endregion

	#region Overrides

	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);

		PointF docPoint = info.StartPoint;

		// Each press gets a fresh node from the delegate, so each drag builds its own node.
		this.Node = nodeConstructor();

		mInteraction = new InteractionState(
			Node, NodeAdjustmentHandle.ResizeBottomRight,
			Action.Modify);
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

		// On a drag cancel, the interaction is dropped and the diagram repainted. The null check
		// then makes later moves and the release return early.
		if (mInteraction.ShouldCancelDrag())
		{
			mInteraction.Cancel(diagram);
			mInteraction = null;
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

		if (Node != null)
			Node.Draw(graphics, Diagram.RenderOptions);
	}

	/// <summary>
	/// Returns the node being built, or null before the first press.
	/// </summary>
	internal override object GetExtraData()
	{ return Node; }

	internal override bool ForceTrackPointer()
	{
		return true;
	}

	private Diagram Diagram
	{
		get { return diag; }
		set { diag = value; }
	}

	internal DiagramNode Node
	{
		get { return node; }
		set { node = value; }
	}

	private NodeAdjustmentHandle AdjustmentHandle
	{
		get { return handle; }
		set { handle = value; }
	}

	#endregion

	#region Variables

	internal NodeConstructor nodeConstructor;
	DiagramNode node;
	Diagram diag;
	NodeAdjustmentHandle handle;
	InteractionState mInteraction;

	#endregion
}
