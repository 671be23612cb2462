/*
 * Rotates, scales and moves one node with two pointers. The press records the pointers' midpoint,
 * their distance and a polar value. Each move rebuilds bounds and angle from the values saved in
 * the constructor, not from the previous move. The result passes grid alignment, the NodeModifying
 * event, move constraints and AllowNodeBounds before it is applied. Release raises NodeModifying
 * again and then the modified notification, while OnCancel restores the original bounds and angle.
 */
using IxvoTran;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Drawing;
using System.Drawing;
using IxvoTran.Geometry.Geometry2D;
using Convert = IxvoTran.Geometry.Geometry2D.Convert;
using NodeHandleType = IxvoTran.Diagramming.AdjustmentHandles;

/// <summary>
/// Provides functionality for rotating and scaling diagram nodes.
/// </summary>
class NodeRotateScaleController : MultiPointerController
{
	#region Constructor

	public NodeRotateScaleController(Diagram diagram, DiagramNode node)
	{
		this.Diagram = diagram;
		this.Node = node;
		originalBounds = node.Bounds;
		originalAngle = node.RotationAngle;
	}

	#endregion

	#region Overrides

	public override void OnTwoPointerDown(PointerInfo pointerA, PointerInfo pointerB)
	{
		PointF first = pointerA.CurrentPoint;
		PointF second = pointerB.CurrentPoint;

		middlePoint = InternalUtils.MidPoint(first, second);
		initialDistance = Utilities.Distance(first, second);

		float initialAngle = 0;
		Convert.CartesianToPolar(first, second,
			ref initialSpan, ref initialAngle);

		// Every move divides by this distance, so it is raised to one millimeter in the diagram's
		// unit. Without this, pointers pressed almost together would give huge scale factors.
		float epsilon = Constants.GetMillimeter(Diagram.MeasureUnit);
		if (initialDistance < epsilon)
			initialDistance = epsilon;

		base.OnTwoPointerDown(pointerA, pointerB);
	}

	public override void OnTwoPointerMove(PointerInfo pointerA, PointerInfo pointerB)
	{
		base.OnTwoPointerMove(pointerA, pointerB);

		if (isCancelled)
			return;

		isValid = true;
		PointF first = pointerA.CurrentPoint;
		PointF second = pointerB.CurrentPoint;

		RectangleF newBounds = originalBounds;
		// The scale factor is the current pointer distance over the starting one. For example,
		// pointers 40 apart at the press and 60 apart now scale the original rectangle by 1.5 in
		// both directions.
		float distance = Utilities.Distance(first, second) / initialDistance;
		newBounds = InternalUtils.ScaleRect(newBounds, distance, distance);

		PointF middlePoint = InternalUtils.MidPoint(first, second);

		float offsetX = middlePoint.X - this.middlePoint.X;
		float offsetY = middlePoint.Y - this.middlePoint.Y;
		// The original center shifts by as far as the midpoint has moved, so the node follows the
		// pointers while it scales.
		PointF center = InternalUtils.GetCenter(originalBounds);
		center.X += offsetX;
		center.Y += offsetY;

		newBounds = InternalUtils.SetCenter(newBounds, center);

		float newAngle = Node.RotationAngle;
		if ((Node.EnabledHandles & NodeHandleType.Rotate) != 0)
		{
			float afterSpan = 0;
			float afterAngle = 0;
			Convert.CartesianToPolar(first, second,
				ref afterSpan, ref afterAngle);

			// The change in the first polar output since the press is added to the original angle.
			// For example, 350 plus 20 gives 370 % 360 = 10. Because % keeps the sign, a negative
			// sum stays negative.
			float rotationDelta = initialSpan - afterSpan;

			newAngle = (originalAngle + rotationDelta) % 360;
		}

		if (Diagram.AlignToGrid)
		{
			PointF alignedPoint = Diagram.AlignPointToGrid(newBounds.Location);
			PointF alignedEndPoint = Diagram.AlignPointToGrid(
				new PointF(newBounds.Right, newBounds.Bottom));

			newBounds = RectangleF.FromLTRB(alignedPoint.X, alignedPoint.Y,
				alignedEndPoint.X, alignedEndPoint.Y);

			// If both corners snap to the same grid line, the size is set to one grid step instead
			// of zero.
			if (newBounds.Width == 0)
				newBounds.Width = Diagram.GridSizeX;

			if (newBounds.Height == 0)
				newBounds.Height = Diagram.GridSizeY;
		}

		NodeValidationEventArgs ev = new
			NodeValidationEventArgs(Node, middlePoint, AdjustmentHandles.All);

		Diagram.RaiseNodeModifying(ev);
		if (ev.ShouldCancelDrag())
		{
			OnCancel(pointerA, pointerB);
			return;
		}
		RectangleF bounds = ev.OverrideBounds;
		if (!bounds.IsEmpty)
			newBounds = bounds;

		// constrained resize or move
		if (Node.Constraints.MoveDirection == DirectionConstraint.Horizontal)
			newBounds.Y = originalBounds.Y;
		else if (Node.Constraints.MoveDirection == DirectionConstraint.Vertical)
			newBounds.X = originalBounds.X;

		// A rejected size only marks the move invalid and leaves the node as last applied; unlike
		// a drag cancel, it does not restore the original bounds.
		if (ev.Cancel || !Diagram.AllowNodeBounds(Node, newBounds))
		{
			isValid = false;
			return;
		}

		Node.RotationAngle = newAngle;
		Node.SetBounds(newBounds, true, true);

		if ((Diagram.RoutingOptions.TriggerRerouting & RerouteLinks.WhileModifying) != 0)
		{
			Diagram.SuspendLinkRouter();

			foreach (DiagramLink link in Node.GetAllLinks())
				link.Route();

			Diagram.ResumeLinkRouter(true);
		}

		this.lastMiddlePoint = middlePoint;

		if (Diagram.AutoResize != AutoResize.None)
			Diagram.ResizeToFitItem(Node);
	}

	public override void OnTwoPointerUp(PointerInfo pointerA, PointerInfo pointerB)
	{
		PointF first = pointerA.CurrentPoint;
		PointF second = pointerB.CurrentPoint;

		PointF middlePoint = InternalUtils.MidPoint(first, second);

		// If the pointers moved after the last applied move, one final move runs at the release
		// positions before the notifications.
		if (middlePoint != lastMiddlePoint)
			OnTwoPointerMove(pointerA, pointerB);

		if (isCancelled)
			return;

		NodeValidationEventArgs ev = new
			NodeValidationEventArgs(Node, middlePoint, AdjustmentHandles.All);

		Diagram.RaiseNodeModifying(ev);
		if (ev.Cancel)
		{
			OnCancel(pointerA, pointerB);
			return;
		}

		Diagram.RaiseModified(Node, middlePoint, AdjustmentHandles.All);

		base.OnTwoPointerUp(pointerA, pointerB);
	}

	public override void OnCancel(PointerInfo pointerA, PointerInfo pointerB)
	{
		this.isCancelled = true;
		Node.RotationAngle = originalAngle;
		Node.SetBounds(originalBounds, true, true);
	}

	public override void DrawInteraction(IGraphics graphics)
	{
	}

	#endregion

	#region Variables

	Diagram Diagram;
	DiagramNode Node;
	RectangleF originalBounds;
	float originalAngle;
	PointF middlePoint;
	float initialDistance;
	float initialSpan;
	PointF lastMiddlePoint;

	#endregion
}
