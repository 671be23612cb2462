/*
 * Resizes, moves and can rotate one node by a two-finger pinch. Pointer down records the initial
 * midpoint, distance and angle between the fingers. Each move rebuilds the bounds from the node's
 * bounds and angle captured at construction. It scales by the distance ratio, shifts the node's
 * center by how far the midpoint moved, and sets the rotation from the change in angle. It snaps
 * to the grid and then asks the diagram to validate the change before applying it. Pointer up
 * applies any pending move and validates again. Finally it reports the node as modified.
 */
using System.Windows;
using IxvoTran;
using IxvoTran.Geometry2D;
using IxvoTran.Diagramming.Wpf;

internal class PinchRotateController : MultiPointerController 
{
	public PinchRotateController(Diagram diagram, DiagramNode node) 
	{
		this.Diagram = diagram;
		this.Node = node;
		// Bounds and angle are captured once; every move computes from this snapshot instead of
		// from the previous frame.
		this.NodeRect = node.Bounds;
		this.NodeAngle = node.RotationAngle;
	}
	public override void OnTwoPointerDown(PointerInfo point1, PointerInfo point2) 
	{
		Point currentPoint1 = point1.CurrentPoint;
		Point currentPoint2 = point2.CurrentPoint;
		this.initScalingCenter = InternalUtils.MidPoint(currentPoint1, currentPoint2);
		this.initScalingDist = Utilities.Distance(currentPoint1, currentPoint2);
		
		double polarRadius = 0;
		Convert.CartesianToPolar(currentPoint1, currentPoint2, ref this.initAngle, ref polarRadius);
		
		// The initial distance is raised to at least one millimetre in the diagram's unit, so the
		// ratio in OnTwoPointerMove never divides by zero or a tiny number when the fingers start
		// together.
		double minSize = Constants.GetMillimeter(Diagram.MeasureUnit);
		if (this.initScalingDist < minSize) this.initScalingDist = minSize;
		
		base.OnTwoPointerDown(point1,point2);
	}

	public override void OnTwoPointerMove(PointerInfo point1, PointerInfo point2) 
	{
		base.OnTwoPointerMove(point1,point2);
		if (CancelCalled) return;
		
		this.DragCalled = true;

		Point currentPoint1 = point1.CurrentPoint;
		Point currentPoint2 = point2.CurrentPoint;

		Rect rect = this.NodeRect;
		// Example: fingers starting 40 apart and now 60 apart give ratio 1.5; the snapshot rect is
		// scaled by 1.5 on both axes.
		double ratio = Utilities.Distance(currentPoint1, currentPoint2) / initScalingDist;
		rect = Utilities.ScaleRectSize(rect, ratio, ratio);
		
		Point scalingCenter = InternalUtils.MidPoint(currentPoint1, currentPoint2);
		double deltaX = scalingCenter.X - initScalingCenter.X;
		double deltaY = scalingCenter.Y - initScalingCenter.Y;

		// The new center is the original center plus the midpoint's displacement; if the midpoint
		// moved by (+20, -5), the node's center moves by the same amount.
		Point center = InternalUtils.GetCenter(NodeRect);
		center.X += deltaX;
		center.Y += deltaY;
		rect = Utilities.SetCenter(rect, center);

		if ((Node.EnabledHandles & AdjustmentHandles.Rotate) != 0)
		{
			double screenAngle = 0;
			double startingAngle = 0;
			Convert.CartesianToPolar(currentPoint1, currentPoint2, ref startingAngle, ref screenAngle);
			// The change is the initial angle minus the current one, added to the starting angle;
			// C# % keeps the sign, so the result lies between -360 and 360, for example 10 + (-30)
			// gives -20.
			double deltaAngle = initAngle - startingAngle;

			// Rotation is written to the node before validation, so it stays even when a later
			// check returns early from this move.
			Node.RotationAngle = (this.NodeAngle + deltaAngle) % 360;
		}

		#region Snap to grid
		if (Diagram.AlignToGrid)
		{
			Point topLeft = Diagram.AlignPointToGrid(rect.Location);
			Point bottomRight = Diagram.AlignPointToGrid(new Point(rect.Right, rect.Bottom));
			rect = Utilities.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
			// Snapping both corners can collapse a small side to zero; it is then widened to one
			// grid cell.
			if (rect.Width == 0) rect.Width = Diagram.GridSizeX;
			if (rect.Height == 0) rect.Height = Diagram.GridSizeY;
		}
		#endregion
		
		var args = new NodeValidationEventArgs(Node, scalingCenter, AdjustmentHandles.All);
		Diagram.interOnNodeResizing(args);
		
		// Cancel the whole interaction
		if (args.ShouldCancelInter())
		{
			// Only sets CancelCalled, so this and later moves and the pointer up return early.
			OnCancel(point1,point2);
			return;
		}

		// A handler may supply replacement bounds, which take the place of the scaled and snapped
		// rect.
		Rect? newBounds = args.OverrideBounds;
		if (newBounds != null) rect = (Rect)newBounds;
		
		// Move constraints apply after any override: horizontal-only keeps the original Y,
		// vertical-only keeps the original X.
		if (Node.Constraints.MoveDirection == DirectionConstraint.Horizontal)
			rect.Y = NodeRect.Y;
		else if (Node.Constraints.MoveDirection == DirectionConstraint.Vertical)
			rect.X = NodeRect.X;

		// A rejected frame is skipped but the gesture continues; DragCalled goes back to false for
		// this move.
		if (args.Cancel || !Diagram.AllowNodeBounds(Node, rect)) {
			this.DragCalled = false;
			return;
		}

		// Resize the node
		Node.SetBounds(rect, true, true);  
		
		// With rerouting-while-modifying enabled, the router is suspended while each attached link
		// routes, then resumed with true.
		if ((Diagram.RoutingOptions.TriggerRerouting & RerouteLinks.WhileModifying) != 0)
		{
			Diagram.SuspendLinkRouter();
			foreach(DiagramLink link in Node.GetAllLinks())
				link.Route();
			Diagram.ResumeLinkRouter(true);
		}
		
		// Recorded only when a move got through to the end; OnTwoPointerUp compares against it.
		oldCenter = scalingCenter;

		if (Diagram.AutoResize != AutoResizeBehavior.AutoResizeOff)
			Diagram.ResizeToFitItem(Node);
	}

	public override void OnTwoPointerUp(PointerInfo point1, PointerInfo point2) 
	{
		Point currentPoint1 = point1.CurrentPoint;
		Point currentPoint2 = point2.CurrentPoint;
		Point scalingCenter = InternalUtils.MidPoint(currentPoint1, currentPoint2);
		// If the last applied midpoint differs from the release midpoint, one more move runs so
		// the final finger position is applied before committing.
		if (scalingCenter != oldCenter)
			OnTwoPointerMove(point1, point2);

		if (CancelCalled) return;

		var args = new NodeValidationEventArgs(Node, scalingCenter, AdjustmentHandles.All);
		Diagram.interOnNodeResizing(args);
		
		// Cancel the whole interaction
		if (args.Cancel)
		{
			// At release only args.Cancel is checked, not ShouldCancelInter as during moves; a
			// cancel here skips OnNodeModified.
			OnCancel(point1,point2);
			return;
		}
		
		Diagram.OnNodeModified(Node, scalingCenter, AdjustmentHandles.All);

		base.OnTwoPointerUp(point1,point2);
	}

	public override void OnCancel(PointerInfo point1, PointerInfo point2)
	{
		// Only raises the flag checked by the move and up handlers; the node's bounds and angle
		// are not changed here.
		CancelCalled = true;
	}

	private Diagram Diagram { get; set; }

	private DiagramNode Node;
	private Rect NodeRect;
	private double NodeAngle;
	private Point initScalingCenter;
	private double initScalingDist;
	private double initAngle;
	private Point oldCenter;
}
