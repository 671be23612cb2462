/*
 * Turns pointer input into diagram edits and view zoom. The single-pointer controllers share one
 * pattern: pointer down builds an InteractionState, each move validates and updates it, and
 * pointer up completes it when the release point is allowed or cancels it otherwise. A drag the
 * state asks to cancel has its state set to null, so later moves and the release are ignored. The
 * gesture controllers receive pointer lists and pass the first two pointers to DoTap, then DoPress
 * on each press or drag, then DoRelease. Each press rebuilds the result from values captured at
 * construction and at the tap, so DoTap must run before DoPress.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Geometry2D;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace IxvoTran.Diagramming.Wpf.Controllers
{
    /// <summary>
    /// Drags out a selection with one pointer, using an InteractionState on the diagram's selection
    /// with the Move handle and the Create action.
    /// </summary>
    internal class CreateSelectionController : SinglePointerController
    {

        public CreateSelectionController(Diagram diagram)
        {
            Diagram = diagram;
            startPoint = new Point();
        }

        /// <summary>
        /// Called when a pointer button is pressed.
        /// </summary>
        /// <param name="pointer">The last known state of the pointer device.</param>
        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);

            Point pt = pointer.CurrentPoint;
            startPoint = pt;

            state = new InteractionState(Diagram.Selection,
                NodeAdjustmentHandle.Move, Action.Create);
            state.Start(pt, Diagram);
        }

        /// <summary>
        /// Called when the pointer is moved over the diagram.
        /// </summary>
        /// <param name="pointer">The last known state of the pointer device.</param>
        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);

            // The state is null before any pointer down and after a drag cancelled below, so those
            // moves are ignored.
            if (Cancelled || state == null) return;

            Point pt = pointer.CurrentPoint;

            CursorHint hint = state.ValidateAndSetCursor(pt, Diagram);

            // Once the state asks to abandon the drag, it is cancelled and dropped, so the rest of
            // the gesture, including the release, does nothing; the sticky guides are then
            // refreshed.
            if (state.ShouldCancelDrag())
            {
                state.Cancel(Diagram);
                state = null;
                Diagram.UpdateStickyGuides();
                return;
            }

            bool allow = state.Update(pt, Diagram);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);

            if (Cancelled || state == null) return;

            Point pt = pointer.CurrentPoint;
            // The release point decides the outcome: allowed completes the interaction, anything
            // else cancels it.
            if (!state.IsAllowed(pt))
            {
                state.Cancel(Diagram);
            }
            else
            {
                state.Complete(pt, Diagram);
            }
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);

            // The state is null if no pointer down happened or the drag was already abandoned in
            // OnPointerMove, and then there is nothing to cancel.
            if (state != null)
            {
                state.Cancel(Diagram);
            }
        }

        private Diagram Diagram
        {
            get { return diagram; }
            set { diagram = value; }
        }

        private Diagram diagram;
        private Point startPoint;
        private InteractionState state;
    }

    /// <summary>
    /// Adapts list-based gesture callbacks to two-pointer callbacks. Lists with fewer than two
    /// pointers are ignored, and pointers after the second are never looked at.
    /// </summary>
    internal abstract class WpfGestureController : PointerController
    {
        protected WpfGestureController()
        {
        }

        internal override void OnTap(List<PointerInfo> pointers)
        {
            if (pointers.Count > 1)
                DoTap(pointers[0], pointers[1]);
        }

        internal override void OnPress(List<PointerInfo> pointers)
        {
            if (pointers.Count > 1)
                DoPress(pointers[0], pointers[1]);
        }

        /// <summary>
        /// A drag is forwarded to DoPress, so subclasses handle both presses and drags in that one
        /// method.
        /// </summary>
        internal override void OnDrag(List<PointerInfo> pointers)
        {
            if (pointers.Count > 1)
                DoPress(pointers[0], pointers[1]);
        }

        internal override void OnRelease(List<PointerInfo> pointers)
        {
            if (pointers.Count > 1)
                DoRelease(pointers[0], pointers[1]);
        }

        public virtual void DoTap(PointerInfo first, PointerInfo second)
        {
        }

        public virtual void DoPress(PointerInfo first, PointerInfo second)
        {
        }

        public virtual void DoRelease(PointerInfo first, PointerInfo second)
        {
        }

        public virtual void Cancel(PointerInfo first, PointerInfo second)
        {
        }
    }

    /// <summary>
    /// Initiates move or resize interaction with a diagram node.
    /// </summary>
    internal class NodeHandleController : WpfGestureController
    {
        /// <summary>
        /// The node's bounds and angle are captured once, and every DoPress works from these
        /// originals rather than the node's current values, so repeated presses replace earlier
        /// results instead of compounding them.
        /// </summary>
        public NodeHandleController(Diagram diagram, DiagramNode node)
        {
            Diagram = diagram;
            this.node = node;
            origBounds = node.Bounds;
            origAngle = node.RotationAngle;
        }

        /// <summary>
        /// Records the reference state of the pinch: the midpoint of the fingers, their distance,
        /// and the angle of the line between them as origRotateAngle.
        /// </summary>
        public override void DoTap(PointerInfo first, PointerInfo second)
        {
            Point pf = first.CurrentPoint;
            Point ps = second.CurrentPoint;
            FingersCenter = InternalUtils.MidPoint(pf, ps);
            FingersDistance = Utilities.Distance(pf, ps);

            double theta = 0;
            Convert.CartesianToPolar(pf, ps, ref origRotateAngle, ref theta);

            // The starting distance is raised to at least one millimeter in the diagram's unit so
            // the ratio in DoPress never divides by a tiny value. Example: fingers starting 0.2 mm
            // apart count as 1 mm, so spreading them to 5 mm gives a ratio of 5.
            double limit = Constants.GetMillimeter(Diagram.MeasureUnit);
            if (FingersDistance < limit)
                FingersDistance = limit;

            base.DoTap(first, second);
        }

        public override void DoPress(PointerInfo first, PointerInfo second)
        {
            base.DoPress(first, second);
            if (Cancelled) return;

            Moved = true;
            Point pf = first.CurrentPoint;
            Point ps = second.CurrentPoint;

            Rect bounds = origBounds;

            // Scale follows finger spread. Example: fingers that started 40 units apart and are
            // now 60 apart give a ratio of 1.5, so the original bounds are scaled by 1.5 in both
            // directions.
            double ratio = Utilities.Distance(pf, ps) / FingersDistance;
            bounds = Utilities.ScaleRectSize(bounds, ratio, ratio);
            Point center = InternalUtils.MidPoint(pf, ps);

            // The node follows the movement of the finger midpoint: a midpoint moving from
            // (100,100) to (110,95) shifts the original bounds' center by (10,-5).
            double dx = center.X - FingersCenter.X;
            double dy = center.Y - FingersCenter.Y;

            Point c = InternalUtils.GetCenter(origBounds);
            c.X += dx;
            c.Y += dy;
            bounds = Utilities.SetCenter(bounds, c);

            // Rotation applies only when the node enables the Rotate handle. The new angle is
            // origAngle plus the change in the finger line's angle. Example: origAngle 30, finger
            // angle going from 90 to 80 gives 40. C# % keeps the sign of the dividend, so the
            // result can be negative, within (-360, 360).
            if ((node.EnabledHandles & AdjustmentHandles.Rotate) != 0)
            {
                double theta = 0;
                double rotateAngle = 0;
                Convert.CartesianToPolar(pf, ps, ref rotateAngle, ref theta);

                double delta = origRotateAngle - rotateAngle;
                node.RotationAngle = (origAngle + delta) % 360;
            }

            // Both corners are snapped separately. When they snap to the same grid line, the zero
            // width or height is replaced by one grid step.
            if (Diagram.AlignToGrid)
            {
                Point topLeft = Diagram.AlignPointToGrid(bounds.Location);
                Point bottomRight = Diagram.AlignPointToGrid(
                    new Point(bounds.Right, bounds.Bottom));
                bounds = Utilities.FromLTRB(
                    topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);

                if (bounds.Width == 0) bounds.Width = Diagram.GridSizeX;
                if (bounds.Height == 0) bounds.Height = Diagram.GridSizeY;
            }

            // Handlers of the adjusting event can cancel the gesture. Cancel sets Cancelled, so
            // later presses stop right after the base call and DoRelease returns early.
            NodeValidationEventArgs ea = new NodeValidationEventArgs(node, center, AdjustmentHandles.All);
            Diagram.RaiseNodeAdjusting(ea);
            if (ea.IsCancelled())
            {
                Cancel(first, second);
                return;
            }

            // Bounds supplied by a handler replace the computed ones.
            Rect? rt = ea.OverrideBounds;
            if (rt != null)
                bounds = (Rect)rt;

            // A move constraint puts back the locked coordinate from the original bounds. It is
            // applied after the override and before validation, so the override bounds are also
            // constrained.
            if (node.Constraints.MoveDirection == DirectionConstraint.Horizontal)
                bounds.Y = origBounds.Y;
            else if (node.Constraints.MoveDirection == DirectionConstraint.Vertical)
                bounds.X = origBounds.X;

            // Rejected bounds leave the node as it was and clear Moved, but Cancelled stays false,
            // so the next press tries again.
            if (ea.Cancel || !Diagram.AllowNodeBounds(node, bounds))
            {
                Moved = false;
                return; 
            }

            node.SetBounds(bounds, true, true);

            // When rerouting while modifying is enabled, every link of the node is rerouted with
            // the router suspended, then the router is resumed.
            if ((Diagram.RoutingOptions.TriggerRerouting & RerouteLinks.WhileModifying) != 0)
            {
                Diagram.SuspendLinkRouter();
                foreach (DiagramLink link in node.GetAllLinks())
                {
                    link.Route();
                }
                Diagram.ResumeLinkRouter(true);
            }

            // DoRelease compares against this to tell whether the final finger position was
            // already applied.
            lastCenter = center;

            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(node);
        }

        /// <summary>
        /// Applies the final position through DoPress if the finger midpoint moved since the last
        /// applied press. It then asks the adjusting handlers once more and raises NodeModified
        /// only if they do not cancel.
        /// </summary>
        public override void DoRelease(PointerInfo first, PointerInfo second)
        {
            Point startCenter = first.CurrentPoint;
            Point currCenter = second.CurrentPoint;

            Point center = InternalUtils.MidPoint(startCenter, currCenter);
            if (center != lastCenter)
                DoPress(first, second);

            if (Cancelled)
                return;

            NodeValidationEventArgs ea = new NodeValidationEventArgs(node, center, AdjustmentHandles.All);
            Diagram.RaiseNodeAdjusting(ea);

            if (ea.Cancel)
            {
                Cancel(first, second);
                return;
            }

            Diagram.RaiseNodeModified(node, center, AdjustmentHandles.All);

            base.DoRelease(first, second);
        }

        /// <summary>
        /// Only sets the flag. The node keeps whatever bounds and angle were last applied;
        /// origBounds and origAngle are not restored.
        /// </summary>
        public override void Cancel(PointerInfo first, PointerInfo second)
        {
            Cancelled = true;
        }

        private Diagram Diagram
        {
            get { return diagram; }
            set { diagram = value; }
        }

        private Diagram diagram;
        private DiagramNode node;
        private Rect origBounds;
        private double origAngle;
        private double FingersDistance;
        private Point FingersCenter;
        private double origRotateAngle;
        private Point lastCenter;
    }

    internal class DiagramZoomController : WpfGestureController
    {
        /// <summary>
        /// Zoom and scroll are captured once. Every press derives the new values from these, not
        /// from the view's current state.
        /// </summary>
        public DiagramZoomController(DiagramView view)
        {
            this.view = view;
            this.diagram = view.Diagram;

            origZoom = view.ZoomFactor;
            origScrollX = view.ScrollX;
            origScrollY = view.ScrollY;

            currScrollX = view.ScrollX;
            currScrollY = view.ScrollY;
        }

        /// <summary>
        /// Uses the start device points. The midpoint is kept in device units for the pan math and
        /// is also stored converted to diagram coordinates.
        /// </summary>
        public override void DoTap(PointerInfo first, PointerInfo second)
        {
            Point pf = first.StartDevicePoint;
            Point ps = second.StartDevicePoint;

            startCenter = InternalUtils.MidPoint(pf, ps);
            FingersCenter = view.ViewToDiagram(startCenter);
            FingersDistance = Utilities.Distance(first.StartDevicePoint, second.StartDevicePoint);

            base.DoTap(first, second);
        }

        public override void DoPress(PointerInfo first, PointerInfo second)
        {
            base.DoPress(first, second);

            Point pf = first.CurrentDevicePoint;
            Point ps = second.CurrentDevicePoint;

            // A press with both device points unchanged since the last one changes nothing, so
            // zoom and scroll are not reapplied.
            if (lastPf == pf && lastPs == ps)
                return;
            lastPf = pf;
            lastPs = ps;

            // Zoom is the original zoom times the spread ratio. Example: fingers that started 100
            // px apart and are now 150 px apart with origZoom 100 give a ZoomFactor of 150.
            double ratio = Utilities.Distance(first.CurrentDevicePoint, second.CurrentDevicePoint) / FingersDistance;
            double scale = origZoom * ratio;
            view.ZoomFactor = scale;

            Point center = InternalUtils.MidPoint(first.CurrentDevicePoint, second.CurrentDevicePoint);

            double unitScale = view.Diagram.MeasureUnit.Convert(1, GraphicsUnit.WpfPoint);

            Matrix matrix = new Matrix();
            matrix.Translate(-currScrollX, -currScrollY);
            matrix.Scale(unitScale, unitScale);
            matrix.Invert();

            // The midpoint shift in device pixels is divided by the ratio and subtracted from the
            // original scroll. Example: a 30 px shift to the right at ratio 1.5 gives dx 20 and a
            // scroll to origScrollX - 20.
            double dx = center.X - startCenter.X;
            double dy = center.Y - startCenter.Y;
            dx /= ratio;
            dy /= ratio;

            view.ScrollTo(origScrollX - dx, origScrollY - dy);
        }

        public override void DoRelease(PointerInfo first, PointerInfo second)
        {
            base.DoRelease(first, second);
        }

        /// <summary>
        /// Does nothing, so zoom and scroll stay at the last applied values.
        /// </summary>
        public override void Cancel(PointerInfo first, PointerInfo second)
        {
        }

        private DiagramView view;
        private Diagram diagram;

        private double origZoom;
        private double origScrollX;
        private double origScrollY;

        private double currScrollX;
        private double currScrollY;

        private double FingersDistance;
        private Point FingersCenter;

        private Point startCenter;
        private Point lastPf, lastPs;

    }

    /// <summary>
    /// Drags one handle of a link through an InteractionState with the Modify action. The diagram
    /// is resized to fit the link after each update and after completion when AutoResize is on.
    /// </summary>
    internal class LinkHandleController : SinglePointerController
    {

        public LinkHandleController(
            Diagram diagram,
            DiagramLink link,
            LinkAdjustmentHandle handle)
        {
            Diagram = diagram;
            Link = link;
            Handle = handle;
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);

            Point start = pointer.CurrentPoint;

            // Cancelled is checked after the base call, so a cancel recorded there stops the state
            // from being created.
            if (Cancelled)
                return;

            origBounds = Link.GetBounds();

            state = new InteractionState(Link, Handle,
                Action.Modify);
            state.Start(start, Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);

            if (Cancelled || state == null)
                return;

            // Moved becomes true as soon as a move reaches this point, even if the drag is
            // abandoned just below.
            Moved = true;

            Point pt = pointer.CurrentPoint;

            CursorHint hint = state.ValidateAndSetCursor(pt, Diagram);

            if (state.ShouldCancelDrag())
            {
                state.Cancel(Diagram);
                state = null;
                Diagram.UpdateStickyGuides();
                return;
            }

            bool allow = state.Update(pt, Diagram);

            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(Link);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);

            if (Cancelled || state == null)
                return;

            Moved = true;

            Point pt = pointer.CurrentPoint;
            if (!state.IsAllowed(pt))
            {
                state.Cancel(Diagram);
            }
            else
            {
                state.Complete(pt, Diagram);

                if (Diagram.AutoResize != AutoResize.None)
                    Diagram.ResizeToFitItem(Link);
            }
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            
            if (state != null)
            {
                state.Cancel(Diagram);
            }
        }

        /// <summary>
        /// Marks this controller as operating on an item's adjustment handle.
        /// </summary>
        internal override bool IsItemHandle()
        {
            return true;
        }

        internal Diagram Diagram
        {
            get { return diagram; }
            set { diagram = value; }
        }

        internal DiagramLink Link
        {
            get { return link; }
            set { link = value; }
        }

        internal LinkAdjustmentHandle Handle
        {
            get { return handle; }
            set { handle = value; }
        }

        private Diagram diagram;
        private DiagramLink link;
        private LinkAdjustmentHandle handle;
        private Rect origBounds;
        private InteractionState state;
    }

    /// <summary>
    /// Forwards pointer events directly to a Manipulator: down passes the start point, while move
    /// and up pass the current point. It does not call the base-class handlers.
    /// </summary>
    internal class ManipulationPointController : SinglePointerController
    {

        public ManipulationPointController(Diagram diagram, Manipulator manipulator)
        {
            diagr = diagram;
            this.manipulator = manipulator;
        }
        public override void OnPointerDown(PointerInfo pointer)
        {
            double hitDist = diagr.EffectiveTouchHitDistance();
            manipulator.OnMouseDown(pointer.StartPoint);
        }
        public override void OnPointerMove(PointerInfo pointer)
        {
            double hitDist = diagr.EffectiveTouchHitDistance();
            manipulator.OnMouseMove(pointer.CurrentPoint);
        }
        public override void OnPointerUp(PointerInfo pointer)
        {
            double hitDist = diagr.EffectiveTouchHitDistance();
            manipulator.OnMouseUp(pointer.CurrentPoint);
        }
        private readonly Diagram diagr;
        private readonly Manipulator manipulator;
    }

    /// <summary>
    /// Drags one adjustment handle of a node through an InteractionState with the Modify action. It
    /// starts from the pointer's start point and refits the diagram to the node when AutoResize is
    /// on.
    /// </summary>
    internal class NodeAdjustmentHandleController : SinglePointerController
    {

        public NodeAdjustmentHandleController(Diagram diagram, DiagramNode node,
            AdjustmentHandle handle)
        {
            Diagram = diagram;
            Node = node;
            AdjustmentHandle = handle;
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);

            if (Cancelled)
                return;

            Point start = pointer.StartPoint;

            state = new InteractionState(Node, AdjustmentHandle,
                Action.Modify);
            state.Start(start, Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);

            if (Cancelled || state == null)
                return;

            Moved = true;

            Point pt = pointer.CurrentPoint;

            CursorHint hint = state.ValidateAndSetCursor(pt, Diagram);

            if (state.ShouldCancelDrag())
            {
                state.Cancel(Diagram);
                state = null;
                Diagram.UpdateStickyGuides();
                return;
            }

            state.Update(pt, Diagram);

            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(Node);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);

            if (Cancelled || state == null)
                return;

            Point pt = pointer.CurrentPoint;
            if (!state.IsAllowed(pt))
            {
                state.Cancel(Diagram);
            }
            else
            {
                state.Complete(pt, Diagram);

                if (Diagram.AutoResize != AutoResize.None)
                    Diagram.ResizeToFitItem(Node);
            }
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            
            if (state != null)
            {
                state.Cancel(Diagram);
            }
        }

        internal static void FlattenChildrenAndParents(DiagramNode[] nodes, NodeHandleType type)
        {
            foreach (DiagramNode parent in nodes.Where((node) => node.Container != null).Select((node) => node.Container).Distinct())
            {
            }
        }

        /// <summary>
        /// Hit-tests at dragPoint, accepting only container nodes that are not in the dragged list
        /// and that the diagram reports as interactive.
        /// </summary>
        internal static void GetContainerUnderPointerIgnoringDragged(Diagram di, List<DiagramNode> dragged, Point dragPoint)
        {
            DiagramItem item = di.GetItemAt(dragPoint, (sender) =>
            {
                ContainerNode newContainer = sender as ContainerNode;
                return newContainer != null && !dragged.Contains(newContainer) && (di.IsItemInteractive(newContainer));
            });
        }

        internal Diagram Diagram
        {
            get { return diagram; }
            set { diagram = value; }
        }

        internal DiagramNode Node
        {
            get { return node; }
            set { node = value; }
        }

        internal AdjustmentHandle AdjustmentHandle
        {
            get { return handle; }
            set { handle = value; }
        }

        internal DiagramItemState State
        {
            get { return itemState; }
            set { itemState = value; }
        }

        internal override bool IsItemHandle()
        {
            return true;
        }

        private Diagram diagram;
        private DiagramNode node;
        private AdjustmentHandle handle;
        private DiagramItemState itemState;
        private InteractionState state;
    }

    /// <summary>
    /// Adjusts the whole selection through one handle. The cast with as leaves AdjustmentHandle
    /// null when the handle is not a NodeAdjustmentHandle.
    /// </summary>
    internal class SelectionAdjustmentController : SinglePointerController
    {
        public SelectionAdjustmentController(Diagram diagram, AdjustmentHandle handle)
        {
            Diagram = diagram;
            // Copies the selection's items, so later changes to the diagram's selection do not
            // change this list.
            selection = new List<DiagramItem>(
                diagram.Selection.Items);
            others = new List<DiagramItem>();

            AdjustmentHandle = handle as NodeAdjustmentHandle;
            // Only nodes get an entry in originalBounds, keyed by item. Dictionary.Add throws if
            // the same item appears twice.
            foreach (DiagramItem item in selection)
            {
                DiagramNode node = item as DiagramNode;
                if (node != null)
                    originalBounds.Add(item, node.Bounds);
            }
        }

        public override void OnPointerDown(PointerInfo pointer)
        {
            base.OnPointerDown(pointer);

            Point start = pointer.StartPoint;

            state = new InteractionState(Diagram.Selection,
                AdjustmentHandle, Action.Modify);
            state.Start(start, Diagram);
        }

        public override void OnPointerMove(PointerInfo pointer)
        {
            base.OnPointerMove(pointer);

            if (Cancelled || state == null)
                return;

            Moved = true;

            Point pt = pointer.CurrentPoint;

            CursorHint hint = state.ValidateAndSetCursor(pt, Diagram);

            if (state.ShouldCancelDrag())
            {
                state.Cancel(Diagram);
                state = null;
                Diagram.UpdateStickyGuides();
                return;
            }

            bool allow = state.Update(pt, Diagram);

            if (Diagram.AutoResize != AutoResize.None)
                Diagram.ResizeToFitItem(Diagram.Selection);
        }

        public override void OnPointerUp(PointerInfo pointer)
        {
            base.OnPointerUp(pointer);
            
            if (Cancelled || state == null)
                return;

            Point pt = pointer.CurrentPoint;
            if (!state.IsAllowed(pt))
            {
                state.Cancel(Diagram);
            }
            else
            {
                state.Complete(pt, Diagram);

                if (Diagram.AutoResize != AutoResize.None)
                    Diagram.ResizeToFitItem(Diagram.Selection);
            }
        }

        public override void OnCancel(PointerInfo pointer)
        {
            base.OnCancel(pointer);
            
            if (state != null)
            {
                state.Cancel(Diagram);
            }
        }

        /// <summary>
        /// Returns false as soon as any item in others is a node, and true for an empty list.
        /// </summary>
        private bool CanFlattenSelection()
        {
            foreach (DiagramItem item in others)
            {
                if (item as DiagramNode != null)
                    return false;
            }
            return true;
        }

        private void OnMoveNode(DiagramNode node)
        {
        }

        private void OnMoveLink(DiagramLink link)
        {
        }

        /// <summary>
        /// Sends each selected node to OnMoveNode and each link to OnMoveLink. Items that are
        /// neither are skipped.
        /// </summary>
        private void MoveAll()
        {
            foreach (DiagramItem item in selection)
            {
                DiagramNode node = item as DiagramNode;
                if (node != null)
                    OnMoveNode(node);

                DiagramLink link = item as DiagramLink;
                if (link != null)
                    OnMoveLink(link);
            }
        }
        private Diagram Diagram
        {
            get { return diagram; }
            set { diagram = value; }
        }

        public NodeAdjustmentHandle AdjustmentHandle { get; private set; }

        /// <summary>
        /// Returns the live dictionary, so callers see and can change the same instance.
        /// </summary>
        public Dictionary<DiagramItem, Rect> OriginalBoundsDict
        {
            get { return originalBounds; }
        }

        #region Data
        private Diagram diagram;
        private List<DiagramItem> selection;
        private List<DiagramItem> others;
        private Dictionary<DiagramItem, Rect> originalBounds = 
            new Dictionary<DiagramItem, Rect>();
        private InteractionState state;
        #endregion
    }

}
