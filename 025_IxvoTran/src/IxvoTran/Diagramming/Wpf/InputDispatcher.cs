/*
 * Routes pointer down, move and up events into PointerInteraction records, each tied to a target
 * object and holding at most two pointers and at most one PointerController. OnPointerDown
 * hit-tests manipulators and picks a target. It then adds the pointer to an interaction already on
 * that target, cancels and drops the first interaction when multi-touch drawing is off, or starts
 * a new interaction. OnPointerMove leaves an interaction without a controller until the drag
 * passes 4 millimetres, then asks the current behavior for one through SelectController and feeds
 * it every later move. On release, the controller finishes; with no controller, the item under the
 * pointer is selected instead. Either way the interaction is removed, while untracked pointers
 * only update the recorded cursor hint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using IxvoTran.Diagramming.Wpf.Behaviors;
using IxvoTran.Diagramming.Wpf.Controllers;

namespace IxvoTran.Diagramming.Wpf
{
    internal class InputDispatcher
    {
        /// <summary>
        /// Cache for GetPointedItem; OnPointerMove clears it on every move, so a hit-test result is
        /// reused only until the pointer moves again.
        /// </summary>
        DiagramItem pointedItem;

        public InputDispatcher()
        {
            interactions = new List<PointerInteraction>();
        }

        #region PointerInteraction

        /// <summary>
        /// Returns the first interaction whose pointers include this id, or null; ids are unique
        /// within one interaction because AddPointer never duplicates them.
        /// </summary>
        private PointerInteraction InteractionByPointerId(int pointerId)
        {
            return interactions.FirstOrDefault(ti => ti.Ids.Contains(pointerId));
        }

        private PointerInteraction InteractionByTarget(object target)
        {
            return interactions.FirstOrDefault(ti => ti.Target == target);
        }

        /// <summary>
        /// Finds an interaction that began on originalTarget but whose Target a controller replaced
        /// through OverrideTarget in OnPointerMove.
        /// </summary>
        private PointerInteraction RetargetedInteraction(object originalTarget)
        {
            return interactions.FirstOrDefault(ti => ti.OriginalTarget == originalTarget && ti.OriginalTarget != ti.Target);
        }

        /// <summary>
        /// Only interactions that passed the drag threshold, or started on a manipulator, have a
        /// controller, so plain taps in progress are not counted.
        /// </summary>
        internal int CountControllers()
        {
            return interactions.Count(ti => ti.Controller != null);
        }

        internal bool ControllersAutoScroll()
        {
            return interactions.Any(ti => ti.Controller != null && ti.Controller.SupportsAutoScroll());
        }

        /// <summary>
        /// Tracks a single interaction with the control.
        /// </summary>
        private class PointerInteraction
        {
            public PointerInteraction()
            {
                Pointers = new List<PointerInfo>();
            }

            public PointerInfo PointerById(int pointerId)
            {
                return Pointers.FirstOrDefault(ti => ti.Id == pointerId);
            }

            /// <summary>
            /// A second add for a known id only refreshes its positions, so each id appears at most
            /// once in Pointers.
            /// </summary>
            public PointerInfo AddPointer(int pointerId, Point currentPoint, Point currentDevicePoint)
            {
                if (PointerById(pointerId) != null)
                    return UpdatePointer(pointerId, currentPoint, currentDevicePoint);

                PointerInfo pointer = new PointerInfo(pointerId, currentPoint, currentDevicePoint);
                Pointers.Add(pointer);
                return pointer;
            }

            /// <summary>
            /// Returns null for an unknown id; OnPointerMove relies on this to skip the
            /// controller's move call.
            /// </summary>
            public PointerInfo UpdatePointer(int pointerId, Point currentPoint, Point currentDevicePoint)
            {
                PointerInfo pointer = PointerById(pointerId);
                if (pointer == null)
                    return null;

                pointer.CurrentPoint = currentPoint;
                pointer.CurrentDevicePoint = currentDevicePoint;
                return pointer;
            }

            /// <summary>
            /// The final positions are written before removal, so the returned PointerInfo carries
            /// the release point that HandlePointerReleased uses for tap selection.
            /// </summary>
            public PointerInfo RemovePointer(int pointerId, Point currentPoint, Point currentDevicePoint)
            {
                PointerInfo pointer = PointerById(pointerId);
                if (pointer == null)
                    return null;

                pointer.CurrentPoint = currentPoint;
                pointer.CurrentDevicePoint = currentDevicePoint;
                Pointers.Remove(pointer);
                return pointer;
            }

            public PointerController Controller { get; set; }

            public List<PointerInfo> Pointers { get; private set; }

            public Manipulator ActiveManipulator { get; set; }

            public IEnumerable<int> Ids { get { return Pointers.Select(x => x.Id); } }

            public object Target { get; set; }

            public object OriginalTarget { get; set; } // before retargeting
        }

        #endregion

        #region Mouse processing

        public void OnPointerDown(int pointerId, Point position, Point deviceLocation)
        {
            pointerPosition = position;

            // A manipulator under the pointer is applied first; if it does not need further mouse
            // messages the event is fully consumed and no interaction is tracked.
            Manipulator hitManip = Diagram.HitTestManipulators(position);
            if (hitManip != null)
            {
                double cutoff = Diagram.EffectiveTouchHitDistance();
                hitManip.Apply(position);
                if (!hitManip.NeedsMouseMessages(position))
                    return;
            }

            // determine interaction target
            object target = null;
            if (hitManip != null)
                target = hitManip.Item;
            else
                target = FindInteractionTarget(position);

            PointerInteraction oldInteraction;
            if (target != null)
            {
                // if another finger is already interacting with the same item, let's cancel its gesture

                bool cancelOtherGesture = false;
                // Only targets that support a two-pointer gesture (a zoomable view or a modifiable
                // node) can take over a gesture another finger started.
                if (target == DiagramView && DiagramView.MultiTouchZoom) cancelOtherGesture = true;
                if (target is DiagramNode && DiagramView.MultiTouchModify) cancelOtherGesture = true;

                if (cancelOtherGesture)
                {
                    // The other finger's interaction started on this target, but its controller
                    // has moved its Target elsewhere.
                    PointerInteraction retargeted = RetargetedInteraction(target);
                    if (retargeted != null)
                    {
                        bool wasMultiTouch = true;

                        // if a short tap is observed, do not cancel the old gesture,
                        // instead restart it (previous finger should've been lifted)
                        PointerInfo retargetedPointer = retargeted.Pointers.FirstOrDefault();
                        if (retargetedPointer != null)
                        {
                            // For example, with TouchGestureInterval at 300 and the first finger
                            // down 500 ms ago, tapInterval exceeds it, wasMultiTouch becomes false
                            // and the old gesture keeps running.
                            TimeSpan tapInterval = DateTime.Now - retargetedPointer.Timestamp;
                            double middleDistance = Utilities.Distance(retargetedPointer.StartDevicePoint, deviceLocation);
                            if (tapInterval.TotalMilliseconds > DiagramView.TouchGestureInterval ||
                                middleDistance > DiagramView.TouchGestureDistance)
                            {
                                wasMultiTouch = false;
                            }
                        }

                        if (wasMultiTouch)
                        {
                            // Restoring Target to OriginalTarget lets InteractionByTarget below
                            // find this interaction, so the new pointer joins it as a second
                            // pointer and the next move can pick a dual-pointer controller.
                            if (retargeted.Controller != null)
                            {
                                retargeted.Controller.OnCancel(retargeted.Pointers);
                                retargeted.Controller = null;

                                // continue dragging with single pointer from the old target
                                retargeted.Target = retargeted.OriginalTarget;
                            }
                        }
                    }
                }
                
                // Any target other than the view or a node always allows a second pointer to join.
                bool allowMultiTouch = true;
                if (target == DiagramView && !DiagramView.MultiTouchZoom) allowMultiTouch = false;
                if (target is DiagramNode && !DiagramView.MultiTouchModify) allowMultiTouch = false;
                
                // The 6.0 check below applies only when the existing interaction has exactly one
                // pointer, and it is measured against that pointer's start point.
                oldInteraction = InteractionByTarget(target);

                // if a second pointer down message is received very close to the first one, the message is ignored
                if (oldInteraction != null && oldInteraction.Pointers.Count == 1 &&
                    Utilities.Distance(position, oldInteraction.Pointers.First().StartPoint) < 6.0)
                    return;

                // A pointer joins an interaction only while it has fewer than two pointers and no
                // controller has taken over; otherwise the down is ignored.
                if (oldInteraction != null && allowMultiTouch)
                {
                    if (oldInteraction.Pointers.Count >= 2)
                        return;

                    if (oldInteraction.Controller != null)
                        return;

                    oldInteraction.AddPointer(pointerId, position, deviceLocation);
                }
                else if (!DiagramView.MultiTouchDraw && interactions.Count > 0)
                {
                    // cancel all ongoing gestures
                    oldInteraction = interactions[0];
                    // In this branch the new pointer is not added to any interaction, so later
                    // moves and the release for its id find nothing.
                    if (oldInteraction.Controller != null)
                    {
                        oldInteraction.Controller.OnCancel(oldInteraction.Pointers);
                        oldInteraction.Controller = null;
                    }
                    interactions.Remove(oldInteraction);
                }
                else
                {
                    // Target and OriginalTarget start equal, so RetargetedInteraction does not
                    // match this interaction until a controller overrides its target.
                    oldInteraction = new PointerInteraction
                    {
                        Target = target,
                        OriginalTarget = target
                    };

                    oldInteraction.AddPointer(pointerId, position, deviceLocation);
                    interactions.Add(oldInteraction);
                }
            }
            else
            {
                // With no target, a pointer id that is already tracked ignores the repeated down.
                oldInteraction = InteractionByPointerId(pointerId);
                if (oldInteraction != null)
                    return;

                oldInteraction = new PointerInteraction();
                oldInteraction.AddPointer(pointerId, position, deviceLocation);
                interactions.Add(oldInteraction);
            }

            // process manipulator events if the manipulator needs mouse messages
            if (hitManip != null && hitManip.NeedsMouseMessages(position))
            {
                // pi is null when the pointer was not added, such as after the cancel branch;
                // otherwise the manipulator controller starts at once, without the 4 mm drag
                // threshold.
                PointerInfo pi = oldInteraction.PointerById(pointerId);
                if (pi != null)
                {
                    ModifyManipulatorController controller = new ModifyManipulatorController(Diagram, hitManip);
                    controller.OnPointerDown(pi);
                    oldInteraction.Controller = controller;
                }
            }
        }

        public void OnPointerMove(int pointerId, Point position, Point deviceLocation)
        {
            // Invalidates the pointed-item cache, because the pointer has moved.
            pointedItem = null;
            pointerPosition = position;

            PointerInteraction oldInteraction = InteractionByPointerId(pointerId);
            if (oldInteraction != null)
            {
                if (oldInteraction.Controller == null)
                {
                    // The StartDevicePoint distance is converted to millimetres; any drag of 4 mm
                    // or less keeps the controller null, so releasing then counts as a tap.
                    double deviceDragDistance = Utilities.Distance(oldInteraction.PointerById(pointerId).StartDevicePoint, deviceLocation);
                    var gestureDistance = GraphicsUnit.Pixel.Convert(deviceDragDistance, GraphicsUnit.Millimeter);
                    if (gestureDistance > 4.0)
                        oldInteraction.Controller = SelectController(oldInteraction, gestureDistance);

                    if (oldInteraction.Controller != null)
                    {
                        // The controller receives the pointers before this move's position is
                        // stored, so its down call sees the positions from before the move that
                        // crossed the threshold.
                        oldInteraction.Controller.OnPointerDown(oldInteraction.Pointers);

                        // Only Target changes; OriginalTarget is kept so a later pointer on the
                        // original target can find this interaction through RetargetedInteraction.
                        object overrideTarget = oldInteraction.Controller.OverrideTarget();
                        if (overrideTarget != null)
                            oldInteraction.Target = overrideTarget;
                    }
                }
                // Positions are updated before OnPointerMove so the controller sees this move's
                // coordinates.
                if (oldInteraction.UpdatePointer(pointerId, position, deviceLocation) != null)
                {
                    if (oldInteraction.Controller != null)
                    {
                        oldInteraction.Controller.OnPointerMove(oldInteraction.Pointers);

                        // an action was canceled because pointer has been moved too far away
                        if (!oldInteraction.Controller.Validate())
                        {
                            // While the controller reports the action invalid, the cursor hint
                            // switches to its disallow hint; once valid again it reverts to the
                            // hint chosen while hovering.
                            CursorHint cancelCursor = oldInteraction.Controller.DisallowCursor();
                            if (lastCursor != cancelCursor)
                                lastCursor = cancelCursor;
                        }
                        else if (lastCursor != interactionCursor)
                            lastCursor = interactionCursor;

                        // After cancellation the interaction is removed, so later moves and the
                        // release of its pointers are treated as untracked.
                        if (oldInteraction.Controller.ShouldCancelDrag())
                        {
                            oldInteraction.Controller.OnCancel(oldInteraction.Pointers);
                            interactions.Remove(oldInteraction);
                        }
                    }
                }
                Diagram.Invalidate();
            }
            else
            {
                // Hover path: a manipulator or empty space gives a Pointer hint, an item lets the
                // behavior choose, and no behavior leaves DontChange.
                BehaviorBase behavior = GetBehavior();
                CursorHint newTouchCursor = CursorHint.DontChange;

                Manipulator hitManip = Diagram.HitTestManipulators(position);
                if (hitManip != null)
                {
                    newTouchCursor = CursorHint.Pointer;
                }
                else if (behavior != null)
                {
                    DiagramItem item = FindInteractionTarget(position) as DiagramItem;
                    if (item != null)
                    {
                        AdjustmentHandle hitHandle = null;
                        // Adjustment handles are hit-tested only on selected items.
                        if (item.Selected)
                            hitHandle = item.HitTestHandle(position, Diagram.EffectiveTouchHitDistance());

                        InputState inputState = new InputState
                        {
                            PointedItem = item,
                            PointerPosition = position,
                            PointedHandle = hitHandle
                        };
                        newTouchCursor = behavior.SelectMouseCursor(inputState);
                    }
                    else
                    {
                        newTouchCursor = CursorHint.Pointer;
                    }
                }

                // DontChange never overwrites the recorded hints.
                if (lastCursor != newTouchCursor && newTouchCursor != CursorHint.DontChange)
                {
                    interactionCursor = newTouchCursor;
                    lastCursor = newTouchCursor;
                }
            }
        }

        public void OnPointerUp(int pointerId, Point position, Point deviceLocation)
        {
            HandlePointerReleased(pointerId, position, deviceLocation, true);
        }

        #endregion

        /// <summary>
        /// accept selects between finishing (OnPointerUp) and cancelling the controller. Both
        /// receive the pointers while the released pointer is still among them, at its last move
        /// position. The whole interaction is then removed, including a second pointer still on it.
        /// </summary>
        private void HandlePointerReleased(int pointerId, Point position, Point deviceLocation, bool accept)
        {
            PointerInteraction interaction = InteractionByPointerId(pointerId);
            if (interaction != null)
            {
                if (accept)
                {
                    if (interaction.Controller != null)
                        interaction.Controller.OnPointerUp(interaction.Pointers);
                }
                else
                {
                    if (interaction.Controller != null)
                        interaction.Controller.OnCancel(interaction.Pointers);
                }

                PointerInfo pointerUp = interaction.RemovePointer(pointerId, position, deviceLocation);
                // No controller means the pointer never passed the drag threshold, so the release
                // is treated as a tap that selects the item at the release point.
                if (accept && interaction.Controller == null)
                {
                    BehaviorBase behavior = GetBehavior();
                    if (behavior != null)
                        behavior.SelectItemAt(pointerUp.CurrentPoint, true);
                }

                interaction.Controller = null;
                interactions.Remove(interaction);
            }
            // Runs even when the id is unknown, so every release repaints.
            Diagram.Invalidate();
        }

        /// <summary>
        /// Each controller gets OnCancel before the list is emptied; interactions without a
        /// controller are simply dropped.
        /// </summary>
        internal void CancelAllInteractions()
        {
            foreach (PointerInteraction interaction in interactions)
            {
                if (interaction.Controller != null)
                    interaction.Controller.OnCancel(interaction.Pointers);
            }
            interactions.Clear();
        }

        #region Utilities

        /// <summary>
        /// Hit-tests lazily at the last pointer position and keeps the result until the next move
        /// clears pointedItem.
        /// </summary>
        private DiagramItem GetPointedItem()
        {
            if (pointedItem != null)
                return pointedItem;

            pointedItem = Diagram.GetItemAt(pointerPosition, true);
            return pointedItem;
        }

        /// <summary>
        /// Two pointers on a node with MultiTouchModify, or on the view with MultiTouchZoom, get a
        /// dual-pointer controller. Any other case falls through to the behavior, using the first
        /// pointer's start point. Null is returned when there is no behavior or no pointer.
        /// </summary>
        private PointerController SelectController(PointerInteraction interaction, double dragDistance)
        {
            BehaviorBase behavior = GetBehavior();
            if (behavior == null)
                return null;

            if (interaction == null)
                return null;

            List<PointerInfo> pointers = interaction.Pointers;
            if (pointers.Count > 1) // multi-touch
            {
                DiagramNode node = interaction.Target as DiagramNode;
                if (node != null && DiagramView.MultiTouchModify)
                    return new DualPointerNodeController(Diagram, node);

                DiagramView view = interaction.Target as DiagramView;
                if (view != null && DiagramView.MultiTouchZoom)
                    return new DualPointerViewController(view);
            }

            if (pointers.Count > 0)
            {
                PointerInfo pointer = pointers[0];
                InputState inputState = new InputState
                {
                    PointedItem = interaction.Target as DiagramItem,
                    PointerPosition = pointer.StartPoint,
                    PointedHandle = null,
                    PointedManipulator = interaction.ActiveManipulator,
                    PointedLabel = interaction.Target as ItemLabel,
                    DragDistance = dragDistance
                };

                // On a selected link, handles are matched against its control points with the link
                // hit distance; on a selected node the node's own handle test uses the touch hit
                // distance.
                DiagramLink link = inputState.PointedItem as DiagramLink;
                if (link != null && link.Selected)
                    inputState.PointedHandle = HitTestLinkHandle(link.ControlPoints, pointer.StartPoint);

                DiagramNode node = inputState.PointedItem as DiagramNode;
                if (node != null && node.Selected)
                {
                    double hitTestDistance = Diagram.EffectiveTouchHitDistance();
                    inputState.PointedHandle = node.HitTestHandle(pointer.StartPoint, hitTestDistance);
                }

                return behavior.SelectController(inputState);
            }
            return null;
        }

        private BehaviorBase GetBehavior()
        {
            return TouchBehavior;
        }

        /// <summary>
        /// With multi-touch drawing off and an interaction running, every new pointer goes to the
        /// first interaction's original target; without a behavior the view itself is the target.
        /// </summary>
        private object FindInteractionTarget(Point position)
        {
            if (!DiagramView.MultiTouchDraw && interactions.Count > 0)
            {
                // keep the same target if multitouch disabled
                return interactions[0].OriginalTarget;
            }
            else
            {
                BehaviorBase behavior = GetBehavior();
                if (behavior == null)
                    return DiagramView;

                return behavior.FindInteractionTarget(position);
            }
        }

        /// <summary>
        /// Returns a handle for the nearest control point within the hit distance, or null. For
        /// example, with hitTest 3 and points at distances 2 and 1, the squared distances 4 and 1
        /// are both under 9, and the second point wins.
        /// </summary>
        private AdjustmentHandle HitTestLinkHandle(PointCollection points, Point buttonDownPosition)
        {
            double hitTest = Diagram.LinkHitDistance;
            // A LinkHitDistance of zero falls back to the default for the diagram's measure unit.
            if (hitTest == 0)
                hitTest = Constants.GetLineHitTest(Diagram.MeasureUnit);

            int hitIndex = -1;
            double hitRadius = double.MaxValue;
            for (int i = 0; i < points.Count; i++)
            {
                // The squared distance is compared against hitTest squared; the nearest point
                // inside wins, and ties keep the lower index.
                double disSq_i = Utilities.DistanceSq(points[i], buttonDownPosition);
                if (disSq_i < hitTest * hitTest && disSq_i < hitRadius)
                {
                    hitRadius = disSq_i;
                    hitIndex = i;
                }
            }

            if (hitIndex != -1)
                return new LinkAdjustmentHandle(hitIndex);

            return null;
        }

        #endregion

        /// <summary>
        /// Read anew on each access, so a behavior change in the view applies to the next event.
        /// </summary>
        public BehaviorBase TouchBehavior { get { return DiagramView.CurrentBehavior(); } }

        public SinglePointerController TapController { get; set; }

        public DiagramView DiagramView { get; internal set; }

        /// <summary>
        /// Diagram and TouchBehavior both dereference DiagramView, so it must be assigned before
        /// any pointer event arrives.
        /// </summary>
        public Diagram Diagram { get { return DiagramView.Diagram; } }

        Point pointerPosition;

        /// <summary>
        /// Last cursor hint recorded from a hover or a controller's validity.
        /// </summary>
        CursorHint lastCursor = CursorHint.DontChange;

        /// <summary>
        /// Hint chosen while hovering, restored after a controller becomes valid again.
        /// </summary>
        CursorHint interactionCursor = CursorHint.DontChange;

        List<PointerInteraction> interactions;
    }
}
