using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using IxvoTran.Diagramming.Silverlight.UtilityInternal;
using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Provides base class for all interaction behaviors.
	/// </summary>
	public abstract class BehaviorBase : Interaction
	{
        public BehaviorBase(Diagram diagram) : base(diagram) { }

        InteractionState interactionState;

        // state of left mouse button, position where pressed
        Nullable<Point> mouseDownPoint;

        /// <summary>
        /// Begins an item creation using the current interaction behavior.
        /// </summary>
        public abstract InteractionState StartDraw(Point point);

        /// <summary>
        /// Decides what a drag started at point will do, in priority order: Ctrl forces creation,
        /// then a selection-wide handle, then the auto-handles item, then the active item, and
        /// finally StartDraw. A null result means no interaction is started.
        /// </summary>
        private InteractionState StartInteraction(Point point)
        {
            // Holding Ctrl always starts a creation, even when the press lands on a handle.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                return new InteractionState((DiagramItem)Diagram.Selection, Action.Create, null, point);

            AdjustmentHandle handle = null;
            int ht = -1;

            // Only the first hit shape carrying an AdjustmentHandle tag is considered; a negative
            // Index marks a tag that does not count as a handle.
            foreach (UIElement element in Diagram.ElementsAt(point))
            {
                Shape s = element as Shape;
                if (s != null && s.Tag is AdjustmentHandle)
                {
                    handle = s.Tag as AdjustmentHandle;
                    if (handle.Index < 0)
                        handle = null;
                    break;
                }
            }

            // check if handle enables modification and the handle owner is selected
            if ((handle != null && Diagram.Selection.Items.Count > 1 && handle.Item.Selected) || // need to move more than one item
                 Diagram.Selection.HitTestHandle(point, out ht))
            {
                // A handle of any selected item moves the whole selection when more than one item
                // is selected, so the handle is rebuilt against the Selection object rather than
                // its own item.
                return new InteractionState((DiagramItem)Diagram.Selection, Action.Modify, 
                    new AdjustmentHandle(Diagram.Selection, handle == null ? ht : handle.Index), point);
            }

            DiagramItem item = Diagram.AutoHandlesItem;
            if (item != null && item.HitTestHandle(point, out ht))
            {
                // Grabbing an auto-handle selects only that item and clears AutoHandlesItem before
                // the modification starts.
                Diagram.Selection.SelectSingle(item);
                Diagram.AutoHandlesItem = null;
                handle = new AdjustmentHandle(item, ht);
            }

            item = Diagram.ActiveItem;
            if (handle == null && item != null && item.HitTestHandle(point, out ht))
            {
                handle = new AdjustmentHandle(item, ht);
            }

            // Non-interactive items, and handles the item refuses to modify, yield null, so no
            // state is started and OnMouseMove cancels the composite operation.
            if (handle != null)
                return handle.Item.NotInteractive() || !handle.Item.CanModify(handle.Index) ? 
                    null : new InteractionState(handle.Item, Action.Modify, handle, point);

            return StartDraw(point); // if nothing else, maybe create something
        }

		/// <summary>
		/// Handles mouse button down reported to the Diagram control.
		/// </summary>
		/// <param name="e">Event data related to the event.</param>
		protected internal override bool OnMouseDown(MouseButtonEventArgs e)
		{
			// Points are taken in DocumentPlane coordinates so later distances are in document
			// units, not screen pixels.
			mouseDownPoint = e.GetPosition(Diagram.DocumentPlane);
            return true;
		}

		/// <summary>
		/// Handles mouse move reported to the Diagram control.
		/// </summary>
		/// <param name="e">Event data related to the event.</param>
		protected internal override void OnMouseMove(MouseEventArgs e)
		{
            if (!mouseDownPoint.HasValue)
                return;

			Point pt = e.GetPosition(Diagram.DocumentPlane);
            
			// Interaction starts only once the pointer has moved more than 2 WPF points, converted
			// to the diagram's MeasureUnit, so small jitter during a click does not start a drag.
			// The state is built from the press position, not the current one.
			if (interactionState == null &&
                Utilities.Distance(pt, mouseDownPoint.Value) > GraphicsUnit.WpfPoint.Convert(2, Diagram.MeasureUnit))
            {
                // The composite operation opens before StartInteraction so every change made
                // during the drag can be committed or cancelled as one unit.
                Diagram.StartCompositeOperation();
				interactionState = StartInteraction(mouseDownPoint.Value);

                if (interactionState != null)
                    interactionState.Start();
                else
                    Diagram.CancelCompositeOperation();

            }

			if (interactionState != null)
			{
                interactionState.Update(pt);
                // A Wait cursor shows while the current point is not an allowed drop position.
                Diagram.ShowMouseCursor(interactionState.IsAllowed(pt) ? Cursors.Arrow : Cursors.Wait);
                if (interactionState.ShouldCancelDrag())
                {
                    Diagram.ShowMouseCursor(Cursors.Arrow);
                    Cancel();
                }
                else
                {
                    // Tracking runs only while the drag is still live; after Cancel the
                    // interaction state is null.
                    Diagram.TrackModifiedItem(interactionState.CurrentItem, pt);          
                }
			}
		}

		/// <summary>
		/// Handles mouse up reported to the Diagram control.
		/// </summary>
		/// <param name="e">Event data related to the event.</param>
		protected internal override void OnMouseUp(MouseButtonEventArgs e)
		{
            Diagram.ShowMouseCursor(Cursors.Arrow);
            Point pt = e.GetPosition(Diagram.DocumentPlane);

            if (interactionState != null)
            {
                // Releasing at a disallowed point rolls the whole drag back instead of committing
                // it.
                if (interactionState.IsAllowed(pt))
                {
                    interactionState.Commit(pt);
                    Diagram.TrackDroppedItem(interactionState.CurrentItem, pt);
                    Diagram.CommitCompositeOperation();
                }
                else
                {
                    interactionState.Cancel(Diagram);
                    Diagram.CancelCompositeOperation();
                }

                interactionState = null;
            }
			else if (mouseDownPoint.HasValue)
			{
				// Any release that does not end a drag counts as a click; the 2 here is the same
				// MeasureUnit-converted threshold as in OnMouseMove.
				if (Utilities.Distance(pt, mouseDownPoint.Value) <= GraphicsUnit.WpfPoint.Convert(2, Diagram.MeasureUnit))
				{
					// Without Ctrl, or when multiple selection is off, the selection is cleared
					// first; with Ctrl the click toggles the item in the existing selection.
					if ((Keyboard.Modifiers & ModifierKeys.Control) == 0 || 
                        !Diagram.Selection.AllowMultipleSelection)
						Diagram.Selection.ClearInternal();
					
					DiagramItem item = Diagram.GetItemAt(mouseDownPoint.Value, true, true);

					if (item != null)
					{
						if (item.Selected)
							Diagram.Selection.RemoveItem(item);
						else
							Diagram.Selection.AddItem(item);
					}
				}
			}

			// Cleared on every release so later moves without a pressed button are ignored.
			mouseDownPoint = null;
		}

        /// <summary>
        /// Cancels currently running interaction and resets internal state.
        /// </summary>
        internal override void Cancel()
        {
            // Any open composite operation is cancelled together with the state, so no
            // half-finished change is left behind.
            if (interactionState != null)
            {
                interactionState.Cancel(Diagram);
                Diagram.CancelCompositeOperation();
                interactionState = null;
            }

            mouseDownPoint = null;
        }

        /// <summary>
        /// Creates a diagram link that starts from an existing node.
        /// </summary>
        /// <param name="origin"> The node that is the starting point for the created link.</param>
        /// <param name="point"> The position of the mouse at the time the user grabbed the
        /// link tail handle.
        /// </param>
        /// <returns> The created diagram link.</returns>
        /// <remarks> Relevant only for diagrams that support links.
        /// The CreateLink method is called when the user grabs a link tail handle
        /// and starts dragging it. The new link inherits various properties of
        /// the origin node - all properties of type <see cref="LinkStyle"/>
        /// are copied to the new link. Use this method to alter the creation process
        /// or change the default properties of the new link.
        /// </remarks>
        protected internal virtual DiagramLink CreateLink(DiagramNode origin, Point point)
        {
            return new DiagramLink(Diagram, origin, point);
        }

        protected internal InteractionState InteractionState
        {
            get { return interactionState; }
            set { interactionState = value; }
        }

        protected internal Nullable<Point> MouseDownPoint
        {
            get { return mouseDownPoint; }
            set { mouseDownPoint = value; }
        }

        internal Cursor currentCursor;

        /// <summary>
        /// Picks a cursor for a hit on handle of the active item or the auto-handles item. Handle 9
        /// is rotation; handle 8 and any hit on a link show Move. Handles 0 to 7 map to resize
        /// cursors.
        /// </summary>
        protected Cursor SetModfCursor(Point pt, int handle, bool active, bool autoh)
        {
            DiagramNode node = null;
            bool nodeDetected = false;

            if (active)
            {
                if (!(Diagram.ActiveItem is DiagramLink))
                {
                    node = Diagram.ActiveItem as DiagramNode;
                    // A non-link ActiveItem counts as a node even if the cast gives null; the null
                    // check below then falls through to the handle-index cursors.
                    nodeDetected = true;
                }
            }

            if (!nodeDetected && autoh)
            {
                if (!(Diagram.AutoHandlesItem is DiagramLink))
                {
                    node = Diagram.AutoHandlesItem as DiagramNode;
                    nodeDetected = true;
                }
            }

            if (nodeDetected && handle != 8)
            {
                if (handle == 9)
                {
                    currentCursor = CursorHint.Rotate;
                }
                else if (node != null && node.RotationAngle != 0)
                {
                    // rotated node

                    double ang = 0, rad = 0;
                    IxvoTran.Geometry2D.Convert.DekartToPolar(node.GetCenter(), pt, ref ang, ref rad);
                    // The angle is flipped to run the other way round and wrapped into 0..359;
                    // truncating to int drops the fraction. For example, 90.7 becomes 269.
                    ang = (int)(360 - ang) % 360;

                    // The circle is split into 45 degree sectors centred on the axes, so opposite
                    // sectors get the same resize cursor.
                    if (ang >= 22.5 && ang < 67.5)
                        currentCursor = CursorHint.DiagonalResize;
                    else if (ang >= 67.5 && ang < 112.5)
                        currentCursor = CursorHint.VerticalResize;
                    else if (ang >= 112.5 && ang < 157.5)
                        currentCursor = CursorHint.CounterDiagonalResize;
                    else if (ang >= 157.5 && ang < 202.5)
                        currentCursor = CursorHint.HorizontalResize;
                    else if (ang >= 202.5 && ang < 247.5)
                        currentCursor = CursorHint.DiagonalResize;
                    else if (ang >= 247.5 && ang < 292.5)
                        currentCursor = CursorHint.VerticalResize;
                    else if (ang >= 292.5 && ang < 337.5)
                        currentCursor = CursorHint.CounterDiagonalResize;
                    else
                        currentCursor = CursorHint.HorizontalResize;
                }
                else
                {
                    // non-rotated node

                    if (handle == 0 || handle == 2)
                        currentCursor = CursorHint.DiagonalResize;

                    // Handle indices not listed here keep the previous cursor.
                    if (handle == 1 || handle == 3)
                        currentCursor = CursorHint.CounterDiagonalResize;

                    if (handle == 4 || handle == 6)
                        currentCursor = CursorHint.VerticalResize;

                    if (handle == 5 || handle == 7)
                        currentCursor = CursorHint.HorizontalResize;
                }
            }
            else
            {
                currentCursor = CursorHint.Move;
            }

            return currentCursor;
        }

		internal Cursor CurrentCursor
		{
			get { return currentCursor; }
			set { currentCursor = value; }
		}

        public abstract Cursor SetMouseCursor(Point point, out bool startInteraction);
	}
}
