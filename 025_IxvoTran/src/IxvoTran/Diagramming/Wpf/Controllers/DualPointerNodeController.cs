/*
 * Moves, scales and, when allowed, rotates one diagram node with a two-finger gesture. The node's
 * bounds and angle are captured at construction, and every move is computed from them rather than
 * from the previous move. The size scales with current over starting finger distance, the center
 * follows the finger midpoint, and the angle follows the change in the angle between the fingers.
 * Each candidate result goes through grid snapping, the NodeModifying event, direction constraints
 * and AllowNodeBounds before it is applied. Release reapplies a final move if needed and raises
 * Modified; cancel restores the captured bounds and angle.
 */
namespace IxvoTran.Diagramming.Wpf.Controllers
{
	using System;
	using System.Windows;
	using IxvoTran.Geometry2D;

	/// <summary>
	/// Controlls the process of modifying a diagram node using two touches.
	/// </summary>
	internal class DualPointerNodeController  : DualPointerController
	{
		public DualPointerNodeController(Diagram diagram, DiagramNode node)
		{
            this.Diagram = diagram;
			this.node = node;
			// Captured here rather than at touch down; OnCancel restores these values.
			this.startBounds = node.Bounds;
			this.startAngle = node.RotationAngle;
		}

        public override void OnTouchDown(
            PointerInfo touch1,
            PointerInfo touch2)
        {
            var p = touch1.CurrentPoint;
            var p2 = touch2.CurrentPoint;

            // The starting midpoint, distance and finger angle are the reference for every later
            // move.
            this.startPivot = InternalUtils.MidPoint(p, p2);
            this.startDistance = Utilities.Distance(p, p2);
            double angle = 0;
            // Only the first output is kept as the starting touch angle; the second is discarded.
            IxvoTran.Geometry2D.Convert.CartesianToPolar(
                p,
                p2,
                ref this.startTouchAngle,
                ref angle);

            // A start distance below the value of Constants.GetMillimeter for the diagram's unit,
            // including zero, is replaced by that value before it is used as a divisor.
            var minSize = Constants.GetMillimeter(Diagram.MeasureUnit);
            if (startDistance < minSize)
                startDistance = minSize;

            base.OnTouchDown(touch1, touch2);
        }

        public override void OnTouchMove(
            PointerInfo touch1,
            PointerInfo touch2)
        {
            base.OnTouchMove(touch1, touch2);

            // After a cancel, the rest of the gesture changes nothing.
            if (canceled)
                return;

            validated = true;
            var p = touch1.CurrentPoint;
            var p2 = touch2.CurrentPoint;

            var newBounds = startBounds;
            // The scale is current over starting finger distance, so 40 at start and 60 now gives
            // 1.5. It is applied to the starting bounds as both the horizontal and the vertical
            // factor.
            var scale = Utilities.Distance(p, p2) / this.startDistance;
            newBounds = Utilities.ScaleRectSize(
                newBounds,
                scale,
                scale);

            var midPoint = InternalUtils.MidPoint(p, p2);

            double dx = midPoint.X - startPivot.X;
            double dy = midPoint.Y - startPivot.Y;

            // The center shifts by the midpoint's movement. A start center of (50,50), with the
            // midpoint going from (10,10) to (15,12), becomes (55,52).
            var center = InternalUtils.GetCenter(startBounds);
            center.X += dx;
            center.Y += dy;
            newBounds = Utilities.SetCenter(newBounds, center);

            // Without the Rotate handle enabled, the node keeps its current angle.
            var newAngle = node.RotationAngle;
            if ((this.node.EnabledHandles & AdjustmentHandles.Rotate) != 0)
            {
                double angle = 0;
                double startTouchAngle = 0;

                IxvoTran.Geometry2D.Convert.CartesianToPolar(
                    p,
                    p2,
                    ref startTouchAngle,
                    ref angle);

                // The change in finger angle since touch down is added to the starting angle. The
                // % operator keeps the sign, so 350 plus 20 gives 10, while 10 minus 30 gives -20.
                var deltaAngle = this.startTouchAngle - startTouchAngle;

                newAngle = (startAngle + deltaAngle) % 360;
            }

            if (Diagram.AlignToGrid)
            {
                // Both corners snap independently, so the snapped width or height can collapse to
                // zero.
                var topLeft = Diagram.AlignPointToGrid(
                    newBounds.Location);

                var bottomRight = Diagram.AlignPointToGrid(
                    new Point(newBounds.Right, newBounds.Bottom));

                newBounds = Utilities.FromLTRB(
                    topLeft.X,
                    topLeft.Y,
                    bottomRight.X,
                    bottomRight.Y);

                // A collapsed side is widened to one grid cell, so snapping alone does not leave a
                // zero size.
                if (newBounds.Width == 0)
                    newBounds.Width = Diagram.GridSizeX;

                if (newBounds.Height == 0)
                    newBounds.Height = Diagram.GridSizeY;
            }

            var args = new NodeValidationEventArgs(
                node,
                midPoint,
                AdjustmentHandles.All);

            // Handlers can ask for the whole gesture to be cancelled, veto this step, or supply
            // bounds that replace the proposed ones.
            Diagram.RaiseNodeModifying(args);
            if (args.ShouldCancelDrag())
            {
                // Cancelling restores the starting bounds and angle and sets canceled, so every
                // later move and the release return early.
                OnCancel(touch1, touch2);
                return;
            }

            var modifiedBounds = args.OverrideBounds;
            if (modifiedBounds.HasValue)
                newBounds = modifiedBounds.Value;

            // Direction constraints are applied before validation, so the validated bounds are
            // the bounds that are set.
            if (node.Constraints.MoveDirection == DirectionConstraint.Horizontal)
                newBounds.Y = startBounds.Y;
            else if (
                node.Constraints.MoveDirection == DirectionConstraint.Vertical)
                newBounds.X = startBounds.X;

            // A vetoed or disallowed step is skipped and validated goes false. The node keeps what
            // the last accepted move set.
            if (args.Cancel ||
                Diagram.AllowNodeBounds(node, newBounds) == false)
            {
                validated = false;
                return;
            }

            node.RotationAngle = newAngle;
            node.SetBounds(
                newBounds,
                true,
                true);

            if ((Diagram.RoutingOptions.TriggerRerouting &
                RerouteLinks.WhileModifying) != 0)
            {
                // The router is suspended while each link attached to the node is routed, then
                // resumed.
                Diagram.SuspendLinkRouter();
                foreach (DiagramLink link in node.GetAllLinks())
                    link.Route();

                Diagram.ResumeLinkRouter(true);
            }

            // Recorded only after a step is applied, so OnTouchUp can tell whether the release
            // position was ever applied.
            lastPosition = midPoint;

            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(node);
        }

		public override void OnTouchUp(
            PointerInfo touch1,
            PointerInfo touch2)
		{
            var p = touch1.CurrentPoint;
			var p2 = touch2.CurrentPoint;

            var endPosition = InternalUtils.MidPoint(p, p2);

            // If the release midpoint differs from the last applied one, one more move is run so
            // the final position counts. That move may itself cancel the gesture.
            if (endPosition != lastPosition)
                OnTouchMove(touch1, touch2);

            if (canceled)
                return;

			var args = new NodeValidationEventArgs(
				node,
				endPosition,
				AdjustmentHandles.All);

			// The modifying event is raised once more at release. A veto here cancels and restores
			// the starting state instead of raising Modified.
			Diagram.RaiseNodeModifying(args);
			if (args.Cancel)
			{
				OnCancel(touch1, touch2);
				return;
			}

			// Reached only when neither a move nor the release check cancelled the gesture.
			Diagram.RaiseModified(
				node,
				endPosition,
                AdjustmentHandles.All);

			base.OnTouchUp(touch1, touch2);
		}

		public override void OnCancel(PointerInfo touch1, PointerInfo touch2)
		{
			// Sets the flag and restores the bounds and angle that earlier moves applied.
			canceled = true;
			node.RotationAngle = startAngle;
			node.SetBounds(startBounds, true, true);
		}

		private Diagram Diagram
		{
			get;
			set;
		}

		private DiagramNode node;
		private Rect startBounds;
		private double startAngle;
		private Point startPivot;
		private double startDistance;
		private double startTouchAngle;
		/// <summary>
		/// Stays at (0,0) until a move is applied.
		/// </summary>
		private Point lastPosition;
	}
}
