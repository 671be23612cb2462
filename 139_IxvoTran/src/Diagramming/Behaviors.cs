using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Incapsulates an interaction state with a diagram.
    /// </summary>
    public abstract class Interaction
    {
        private Diagram diagram;

        /// <summary>
        /// Carries out the interaction when the mouse button is
        /// pressed on the diagram.
        /// </summary>
        /// <param name="e">Arguments of the MouseDown event.</param>
        /// <returns>true if the click is completely handeled by the method and
        /// the MouseDown event should not fire. False otherwise.</returns>
        protected internal abstract bool OnMouseDown(MouseButtonEventArgs e);

        /// <summary>
        /// Carries out the interaction when the mouse moves over the diagram.
        /// </summary>
        /// <param name="e">Arguments of the MouseMove event.</param>
        protected internal abstract void OnMouseMove(MouseEventArgs e);

        /// <summary>
        /// Carries out the interaction when the mouse button is
        /// released over the diagram.
        /// </summary>
        /// <param name="e">Arguments of the MouseUp event.</param>
        protected internal abstract void OnMouseUp(MouseButtonEventArgs e);

        /// <summary>
        /// Called from the diagram when its autoScroll property is true
        /// and the mouse is over the diagram.
        /// </summary>
        /// <returns>True if the diagram should auto scroll.</returns>
        internal virtual bool SupportsAutoScroll()
        {
            return true;
        }

        /// <summary>
        /// Resets the interaction state and performs cleanup.
        /// </summary>
        internal virtual void Cancel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Interaction class.
        /// </summary>
        /// <param name="diagram"></param>
        protected Interaction(Diagram diagram)
        {
            this.Diagram = diagram;
        }

        /// <summary>
        /// Gets the diagram for which this interaction is working on.
        /// </summary>
        protected Diagram Diagram
        {
            get { return diagram; }
            private set { diagram = value; }
        }
    }

    /// <summary>
    /// Unifies diagram behaviors that have different implementation,
    /// but share the code that selects an item under mouse click.
    /// </summary>
    public abstract class BehaviorBase : Interaction
    {
        private InteractionState interactionState;
        private Point? mouseDownPoint;
        internal Cursor currentCursor;

        /// <summary>
        /// Initializes a new instance of the BehaviorBase class.
        /// </summary>
        /// <param name="diagram">The diagram over which the behavior will
        /// be used.</param>
        public BehaviorBase(Diagram diagram)
            : base(diagram)
        {
        }

        /// <summary>
        /// Initiates a new drawing operation.
        /// </summary>
        /// <param name="point">A point on the diagram's surface.</param>
        /// <returns>The interaction state used for drawing a new item.</returns>
        public abstract InteractionState StartDraw(Point point);

        protected internal virtual InteractionState StartInteraction(Point point)
        {
            // Holding Control when a drag starts always begins a creation over the current
            // selection, even if the press was on a handle.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                // create item in place
                return new InteractionState(Diagram.Selection, Action.Create, null, point);
            }
            else
            {
                // First look for a handle shape under the point. A handle whose Index is negative
                // counts as no hit, and the search stops at the first handle shape found either
                // way.
                AdjustmentHandle hitHandle = null;
                int handleIndex = -1;
                foreach (UIElement element in Diagram.ElementsAt(point))
                {
                    System.Windows.Shapes.Shape handle = element as System.Windows.Shapes.Shape;
                    if (handle != null &&
                        handle.Tag is AdjustmentHandle)
                    {
                        hitHandle = handle.Tag as AdjustmentHandle;
                        if (hitHandle.Index < 0)
                            hitHandle = null;
                        break;
                    }
                }

                // With more than one item selected, a handle of a selected item, or a handle of
                // the selection itself, modifies the whole selection as one.
                if ((hitHandle != null && Diagram.Selection.Items.Count > 1 && hitHandle.Item.Selected) ||
                    Diagram.Selection.HitTestHandle(point, ref handleIndex))
                {
                    // adjust multiple selected items
                    return new InteractionState(Diagram.Selection, Action.Modify, hitHandle ?? new AdjustmentHandle(Diagram.Selection, handleIndex), point); 
                }
                else
                {
                    // check the auto handle item
                    DiagramItem autoHandlesItem = Diagram.AutoHandlesItem;
                    // Grabbing a handle of the auto-handles item selects that item and clears
                    // AutoHandlesItem, so it is then handled like any other selected item.
                    if (autoHandlesItem != null &&
                        autoHandlesItem.HitTestHandle(point, ref handleIndex))
                    {
                        // select the auto-handle item
                        Diagram.Selection.Change(autoHandlesItem);
                        Diagram.AutoHandlesItem = null;
                        hitHandle = new AdjustmentHandle(autoHandlesItem, handleIndex);
                    }

                    // check the single selected item
                    // to allow modifying deselected items
                    DiagramItem activeItem = Diagram.ActiveItem;
                    // The active item's handles are tested only when no earlier check found a
                    // handle, so the auto-handles item wins when both are under the point.
                    if (hitHandle == null &&
                        activeItem != null &&
                        activeItem.HitTestHandle(point, ref handleIndex))
                    {
                        hitHandle = new AdjustmentHandle(activeItem, handleIndex);
                    }

                    if (hitHandle != null)
                    {
                        // A handle hit on an item that is not interactive, or whose handle cannot
                        // be modified, returns null so that no drag starts. It does not fall back
                        // to drawing.
                        return
                            (!Diagram.IsItemInteractive(hitHandle.Item) || !hitHandle.Item.CanModify(hitHandle.Index)) ?
                            (InteractionState)null :
                            new InteractionState(hitHandle.Item, Action.Modify, hitHandle, point);
                    }

                    // A press that hits no handle starts a drawing operation, as defined by the
                    // subclass.
                    return StartDraw(point);
                }
            }
        }

        protected internal override bool OnMouseDown(MouseButtonEventArgs e)
        {
            // Only the press point is recorded here. The interaction is started later in
            // OnMouseMove, once the mouse has moved far enough.
            mouseDownPoint = e.GetPosition(Diagram.DocumentPlane);

            return true;
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            if (!mouseDownPoint.HasValue)
                return;

            Point point = e.GetPosition(Diagram.DocumentPlane);

            // The drag starts only after the mouse moves more than 2 WPF points, converted into
            // the diagram's measure unit. Shorter moves stay a click and reach SelectItemAt on
            // mouse up.
            if (interactionState == null &&
                Utilities.Distance(point, mouseDownPoint.Value) > GraphicsUnit.WpfPoint.Convert(2, Diagram.MeasureUnit))
            {
                // The composite operation is opened before StartInteraction so that changes it
                // makes, such as selecting the auto-handles item, are grouped with the drag. It is
                // cancelled when no interaction results.
                Diagram.StartCompositeOperation();

                interactionState = StartInteraction(mouseDownPoint.Value);
                if (interactionState != null)
                    interactionState.Start();
                else
                    Diagram.CancelCompositeOperation();
            }

            if (interactionState != null)
            {
                interactionState.Update(point);
                Diagram.ShowMouseCursor(
                    interactionState.IsAllowed(point) ?
                    currentCursor : Interop.GetDisallowCursor());

                // cancel interaction if moved far from the document
                if (interactionState.ShouldCancelDrag())
                {
                    // The cursor is reset before Cancel because Cancel clears interactionState,
                    // and no later move will update the cursor for this drag.
                    Diagram.ShowMouseCursor(Interop.GetMoveCursor());
                    Cancel();
                }
                else Diagram.TrackModifiedItem(interactionState.CurrentItem, point);
            }
        }

        protected internal override void OnMouseUp(MouseButtonEventArgs e)
        {
            // The cursor is reset whether the drop is committed or rejected.
            Diagram.ShowMouseCursor(Interop.GetMoveCursor());

            Point point = e.GetPosition(Diagram.DocumentPlane);
            if (interactionState != null)
            {
                // A drop at a disallowed point rolls the operation back instead of committing it.
                if (interactionState.IsAllowed(point))
                {
                    interactionState.Commit(point);
                    Diagram.TrackDroppedItem(interactionState.CurrentItem, point);
                    Diagram.CommitCompositeOperation();
                }
                else
                {
                    interactionState.Cancel(Diagram);
                    Diagram.CancelCompositeOperation();
                }
                interactionState = null;
            }
            else if (
                mouseDownPoint.HasValue &&
                Utilities.Distance(point, mouseDownPoint.Value) <= GraphicsUnit.WpfPoint.Convert(2, Diagram.MeasureUnit))
            {
                SelectItemAt(point);
            }

            mouseDownPoint = null;
        }

        private void SelectItemAt(Point currentPoint)
        {
            DiagramItem item = Diagram.GetItemAt(currentPoint, true);

            // Control+click adds or removes the item from the selection. A plain click replaces
            // the selection with the item.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                Diagram.Selection.Toggle(item);
            else
                Diagram.Selection.Change(item);
        }

        /// <summary>
        /// Rolls back any interaction in progress and its composite operation, then forgets the
        /// press point so that further moves start nothing.
        /// </summary>
        internal override void Cancel()
        {
            if (interactionState != null)
            {
                interactionState.Cancel(Diagram);
                Diagram.CancelCompositeOperation();
                interactionState = null;
            }

            mouseDownPoint = null;
        }

        /// <summary>
        /// Creates a new DiagramLink between two items.
        /// </summary>
        /// <param name="origin">Origin item for the link.</param>
        /// <param name="point">Destination point for the link. If the
        /// mouse button is released over an item, that item is used as
        /// the destination.</param>
        /// <returns>The newly constructed link.</returns>
        protected internal virtual DiagramLink CreateLink(DiagramNode origin, Point point)
        {
            return new DiagramLink(Diagram, origin, point);
        }

        protected internal InteractionState InteractionState
        {
            get { return interactionState; }
            set { interactionState = value; }
        }

        protected internal Point? MouseDownPoint
        {
            get { return mouseDownPoint; }
            set { mouseDownPoint = value; }
        }
        /// <summary>
        /// Picks the cursor for a handle of the active item, or else of the auto-handles item,
        /// provided it is not a link. Handle 8 gives the move cursor and handle 9 the rotate
        /// cursor. Other handles give a resize cursor.
        /// </summary>
        protected Cursor SetModfCursor(Point pt, int handle, bool active, bool autoh)
        {
            DiagramNode dn = null;
            bool dnf = false;

            if (active && Diagram.ActiveItem as DiagramLink == null)
            {
                dn = Diagram.ActiveItem as DiagramNode;
                dnf = true;
            }

            if (!dnf && autoh && Diagram.AutoHandlesItem as DiagramLink == null)
            {
                dn = Diagram.AutoHandlesItem as DiagramNode;
                dnf = true;
            }

            // If the item found is a link, dnf stays false and the move cursor is chosen.
            if (dnf && handle != 8)
            {
                if (handle == 9)
                {
                    // for user-interactive rotation handle
                    currentCursor = CursorHint.Rotate;
                }
                else if (dn != null && dn.RotationAngle != 0)
                {
                    double a = 0, d = 0;
                    IxvoTran.Geometry2D.Convert.CartesianToPolar(
                        dn.GetCenter(), pt, ref a, ref d);

                    // The angle is flipped to (360 - a) and reduced to the range 0 to 359. Casting
                    // to int drops the fraction, so 359.7 becomes 359.
                    a = (int)(360 - a) % 360;

                    // Each 45 degree sector centered on a multiple of 45 maps to one resize
                    // cursor, and opposite sectors share a cursor. For example, 30 degrees falls
                    // in 22.5 to 67.5 and gives DiagonalResize, as does 210 degrees.
                    if (a >= 22.5 && a < 67.5)
                        currentCursor = CursorHint.DiagonalResize;
                    else if (a >= 67.5 && a < 112.5)
                        currentCursor = CursorHint.VerticalResize;
                    else if (a >= 112.5 && a < 157.5)
                        currentCursor = CursorHint.CounterDiagonalResize;
                    else if (a >= 157.5 && a < 202.5)
                        currentCursor = CursorHint.HorizontalResize;
                    else if (a >= 202.5 && a < 247.5)
                        currentCursor = CursorHint.DiagonalResize;
                    else if (a >= 247.5 && a < 292.5)
                        currentCursor = CursorHint.VerticalResize;
                    else if (a >= 292.5 && a < 337.5)
                        currentCursor = CursorHint.CounterDiagonalResize;
                    else currentCursor = CursorHint.HorizontalResize;
                }
                else
                {
                    //return node resize cursor
                    currentCursor = GetResizeCursor(handle);
                }
            }
            else
            {
                //return item move cursor
                currentCursor = CursorHint.Move;
            }

            return currentCursor;
        }

        /// <summary>
        /// Handles 0 to 7 map in pairs to the four resize cursors. Any other index returns null.
        /// </summary>
        internal Cursor GetResizeCursor(int handle)
        {
            if (handle == 0 || handle == 2)
            {
                return CursorHint.DiagonalResize;
            }
            else if (handle == 1 || handle == 3)
            {
                return CursorHint.CounterDiagonalResize;
            }
            else if (handle == 4 || handle == 6)
            {
                return CursorHint.VerticalResize;
            }
            else if (handle == 5 || handle == 7)
            {
                return CursorHint.HorizontalResize;
            }

            //no cursor
            return null;
        }

        internal Cursor CurrentCursor
        {
            get { return currentCursor; }
            set { currentCursor = value; }
        }

        /// <summary>
        /// Determines the mouse cursor to show at the specified point.
        /// </summary>
        /// <param name="point">A point on the diagram's surface.</param>
        /// <param name="startInteraction">Whether interaction should begin on mouse down.</param>
        /// <returns>The cursor to be shown by the diagram.</returns>
        public abstract Cursor SetMouseCursor(Point point, out bool startInteraction);
    }

    public class ModifyBehavior : BehaviorBase
    {
        /// <summary>
        /// Initializes a new instance of the ModifyBehavior class.
        /// </summary>
        /// <param name="diagram">The Diagram object for which this interaction is used.</param>
        protected internal ModifyBehavior(Diagram diagram)
            : base(diagram)
        {
        }

        /// <summary>
        /// Initiates a new drawing operation over the current selection.
        /// </summary>
        /// <param name="point">A point on the diagram's surface.</param>
        /// <returns>The interaction state used for drawing a new item.</returns>
        public override InteractionState StartDraw(Point point)
        {
            return new InteractionState(Diagram.Selection, Action.Create, null, point);
        }

        /// <summary>
        /// Allows discovery of where the resize handles are and set appropriate cursor.
        /// </summary>
        /// <param name="point">Mouse event position</param>
        /// <param name="startInteraction">Should the interaction start on mouse down</param>
        /// <returns>A cursor to be set by the diagram</returns>
        public override Cursor SetMouseCursor(Point point, out bool startInteraction)
        {
            // startInteraction is true by default. It is false only when the point hits no handle
            // at all.
            int handle = 0;
            bool activeHit = false;
            bool autoHit = false;
            startInteraction = true;

            // use handles of selected items
            AdjustmentHandle hitHandle = Diagram.Selection.HitTestHandle(point);
            if (hitHandle != null)
            {
                // Node handles below 8 are resize handles. Any other handle, and any handle of a
                // non-node item, shows the move cursor.
                if (hitHandle.Item is DiagramNode && hitHandle.Index < 8)
                    CurrentCursor = GetResizeCursor(hitHandle.Index);
                else
                    CurrentCursor = CursorHint.Move;
            }
            else
            {
                // The active item is tested before the auto-handles item. Only one of the two
                // flags can be set.
                if (Diagram.ActiveItem != null &&
                    Diagram.ActiveItem.HitTestHandle(point, ref handle))
                {
                    activeHit = true;
                }
                else if (Diagram.AutoHandlesItem != null &&
                    Diagram.AutoHandlesItem.HitTestHandle(point, ref handle))
                {
                    autoHit = true;
                }

                if (activeHit || autoHit)
                {
                    SetModfCursor(point, handle, activeHit, autoHit);
                }
                else
                {
                    //return the pointer and skip interaction on left down
                    CurrentCursor = CursorHint.Pointer;
                    // Plain pointer. A press here should not start an interaction.
                    startInteraction = false;
                }
            }

            return CurrentCursor;
        }
    }
}
