using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Shapes;
using Point = Microsoft.Maui.Graphics.PointF;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Base class for diagram behaviors.
	/// </summary>
	/// <remarks>The BehaviorBase class is an abstract class that represents 
	/// the base implementation of a behavior. 
	/// Behaviors allow to perform a particular diagram manipulation in
	/// response to the user input. Behavior objects contain the code that responds to 
	/// specific user inputs, such as mouse or keyboard events. They are responsible
	/// for showing feedback while a particular action is taking place. Behavior 
	/// objects also can be used to change the diagram cursor. Each Diagram can only
	/// have a single behavior, which is available through its <b>Behavior</b> property.
	/// </remarks>
	public abstract partial class BehaviorBase : Interaction
	{
		InteractionState interactionState;
		Point? pointerDown;
		internal CoreCursor cursor;

		/// <summary>
		/// Begins creating a new diagram item using the current behavior.
		/// </summary>
		/// <param name="point">Specifies the coordinates where the diagram item shall be created.</param>
		/// <returns>An InteractionState object that can be used to continue the interaction
		/// and create the item.</returns>
		/// <remarks>The <b>StartDraw</b> method is usually called by StartInteraction.</remarks>
		public abstract InteractionState StartDraw(Point point);

		/// <summary>
		/// Sets an appropriate mouse cursor for the current behavior.
		/// </summary>
		/// <param name="point">A location in the diagram in document coordinates.</param>
		/// <param name="startInteraction">Indicates if this method should save the 
		///	result in case an interaction must be started.</param>
		/// <returns>An appropriate cursor based on the point's location.</returns>
		/// <remarks>The <b>SetMouseCursor</b> is an abstract method. Each behavior must
		/// implement the necessary code for managing the diagram cursor.</remarks>
		public abstract CoreCursor SetMouseCursor(
			Point point,
			out bool startInteraction);

		/// <summary>
		/// Initializes a new instance of the BehaviorBase class.
		/// </summary>
		/// <param name="diagram">The diagram on which the behavior will act.</param>
		public BehaviorBase(Diagram diagram)
			: base(diagram)
		{ }

		/// <summary>
		/// Begins drawing operation which responds to user's mouse and touch actions.
		/// </summary>
		/// <param name="point">Specifies coordinates of current mouse pointer
		///	location.</param>
		/// <returns>An object which provides information for the interaction process.
		/// Null if no item was selected for an interaction.</returns>
		/// <remarks>StartInteraction method initializes an InteractionState object
		/// which provides information about the currently selected item. 
		///
		/// Some behaviors (e.g. the StampBehavior) are bound to creating a certain
		/// diagram item whenever they start an interaction. Such behaviors override the
		/// <b>StartDraw</b> method, which takes care to initialize the InteractionState
		/// object with the created item.</remarks>
		protected internal virtual InteractionState StartInteraction(
			Point point)
		{
			// With a single pointer the normal hit-testing path runs; otherwise this is a
			// two-pointer gesture on one node.
			if (this.Diagram.selectedPointers.Count == 1)
			{
				bool controlDown = IsKeyDown(VirtualKey.Control);
				// With Control held, the drag acts on the whole selection and creates rather than
				// modifies.
				if (controlDown)
					return new InteractionState(
						this.Diagram.Selection,
						Action.Create,
						null,
						point);

				// find the adjustment handle at the mouse point 
				AdjustmentHandle handle = null;
				foreach (UIElement ui in this.Diagram.HitTestHandles(point))
				{
					var shape = ui as Windows.UI.Xaml.Shapes.Shape;
					if (shape != null)
						if (shape.Tag is AdjustmentHandle)
						{
							handle = shape.Tag as AdjustmentHandle;
							// Handles with a negative index are not treated as adjustment handles,
							// and the loop still stops at the first handle tag found.
							if (handle.Index < 0)
								handle = null;
							break;
						}
				}

				// catch cases where we want to scale multiple selected items
				int htHandle = -1;
				// A handle on an item that is part of a multi-item selection scales the whole
				// selection instead of only that item.
				if (
					handle != null &&
					(this.Diagram.Selection.Items.Count > 1 && handle.Item.Selected))
					return new InteractionState(
						this.Diagram.Selection,
						Action.Modify,
						handle,
						point);

				if (this.Diagram.Selection.HitTestHandle(point, ref htHandle))
					return new InteractionState(
						this.Diagram.Selection,
						Action.Modify,
						handle ?? AdjustmentHandle.FromIndex(this.Diagram.Selection, htHandle),
						point);

				// otherwise, hit test others
				DiagramItem oitem = Diagram.extremeControlPoint;
				// extremeControlPoint is consumed here: it becomes the selection and is cleared,
				// so it is used at most once.
				if (oitem != null && oitem.HitTestHandle(point, ref htHandle))
				{
					this.Diagram.Selection.Change(oitem);
					Diagram.extremeControlPoint = null;
					handle = AdjustmentHandle.FromIndex(oitem, htHandle);
				}

				// hit test the handles of the active item
				DiagramItem item = this.Diagram.ActiveItem;
				if (handle == null &&
					item != null && item.HitTestHandle(point, ref htHandle))
					handle = AdjustmentHandle.FromIndex(item, htHandle);

				// A handle that was hit but cannot be used returns null, so no drawing starts over
				// it either.
				if (handle != null)
				{
					if (this.Diagram.IsItemInteractive(handle.Item) &&
						handle.Item.CanHandle(handle.Index))
					{
						return new InteractionState(
							handle.Item,
							Action.Modify,
							handle, point);
					}

					return null;
				}

				return StartDraw(point);
			}

			DiagramNode node = this.Diagram.GetItemAt(point, false) as DiagramNode;
			if (node is null)
				return null;

			Point point1 = this.Diagram.selectedPointers[0].firstEventPos;
			Point point2 = this.Diagram.selectedPointers[1].firstEventPos;

			// Both pointers must start on the same node; the other pointer is whichever first
			// position does not equal point.
			DiagramNode node1 = this.Diagram.GetItemAt(point == point1 ? point2 : point1, false) as DiagramNode;
			if (node1 is null || node1 != node)
				return null;

			this.Diagram.ActiveItem = node;

			if (!this.Diagram.IsItemInteractive(node))
				return null;

			// Handle index 8 is used for this two-pointer modification of the node.
			return new InteractionState(
					node,
					Action.Modify, 8,
					this.Diagram.selectedPointers[0].PointerId,
					point1, this.Diagram.selectedPointers[1].PointerId, point2);
		}

		/// <summary>
		/// Called by diagram when a mouse down event is detected.
		/// </summary>
		/// <inheritdoc />
		protected internal override bool OnMouseDown(PointerRoutedEventArgs e)
		{
			var action = this.Diagram.selectedPointers.
				FirstOrDefault(p => p.PointerId == e.Pointer.PointerId);

			if (action is null)
				return false;

			// While an interaction runs, extra pointers are dropped from selectedPointers;
			// otherwise the pointer is accepted.
			if (interactionState != null)
				// choose how an interaction in progress shall react to more pointers
				this.Diagram.selectedPointers.Remove(action);
			else
			{
				// shall we start handling the current pointer?
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles diagram's MouseMove event by updating the interaction.
		/// </summary>
		/// <inheritdoc />
		protected internal override void OnMouseMove(PointerRoutedEventArgs e)
		{
			var action = this.Diagram.selectedPointers.
				FirstOrDefault(p => p.PointerId == e.Pointer.PointerId);

			if (action is null)
				return;

			Point pointerPos = action.firstEventPos;
			Point currPos = e.ToDocumentPoint(this.Diagram.DocumentPlane);
			action.secondEventPos = currPos;

			if (interactionState is null)
			{
				// An interaction starts only after the pointer moves past the click threshold,
				// converted into the diagram's measure unit; for example a touch threshold of 5
				// needs more than 5 units of travel.
				if (Utilities.Distance(currPos, pointerPos) > this.ClickSize(e.Pointer.PointerDeviceType))
				{
					// The composite operation opens before StartInteraction so every change made
					// by the interaction is grouped, and is cancelled if no interaction starts.
					this.Diagram.StartCompositeOperation();
					interactionState = StartInteraction(pointerPos);

					if (interactionState is not null)
					{
						interactionState.Start();
					}
					else
						this.Diagram.CancelCompositeOperation();
				}
			}

			if (interactionState is not null)
			{
				interactionState.Update(currPos, e.Pointer.PointerId);
				this.Diagram.SetCursor(interactionState.IsAllowed(currPos) ?
					cursor : Interop.GetForbidden());
				// If the drag should be cancelled, the cursor goes back to the arrow and
				// everything is undone through ClearInteractions.
				if (!interactionState.ShouldCancelDrag()) {
					this.Diagram.RaiseDragOver(interactionState.CurrentItem, currPos);
					return;
				}

				this.Diagram.SetCursor(Interop.GetArrow());
				// the interaction state is reset in ClearInteractions
				ClearInteractions();
			}
		}

		/// <summary>
		/// Called by diagram when a mouse up event is detected.
		/// </summary>
		/// <inheritdoc />
		protected internal override void OnMouseUp(PointerRoutedEventArgs e)
		{
			this.Diagram.SetCursor(Interop.GetArrow());

			var action = this.Diagram.selectedPointers.
				FirstOrDefault(p => p.PointerId == e.Pointer.PointerId);

			// Release is handled only while exactly one tracked pointer remains and it is this
			// one.
			if (this.Diagram.selectedPointers.Count == 1 && action is not null)
			{
				Point newPos = e.ToDocumentPoint(this.Diagram.DocumentPlane);

				action.secondEventPos = newPos;

				if (interactionState != null)
				{
					// A drop at a forbidden position is cancelled and its composite operation
					// rolled back instead of committed.
					if (interactionState.IsAllowed(newPos))
					{
						interactionState.Commit(newPos);
						this.Diagram.RaiseDrop(interactionState.CurrentItem, newPos);
						this.Diagram.CommitCompositeOperation();
					}
					else
					{
						interactionState.Cancel(this.Diagram);
						this.Diagram.CancelCompositeOperation();
					}
				}
				else
				{
					// This click test uses the threshold in the diagram's measure unit, as the drag
					// start does.
					if (Utilities.Distance(newPos, action.firstEventPos) < ClickSize(e.Pointer.PointerDeviceType))
						DoMouseClick(newPos);
				}

				interactionState = null;
			}
		}

		private void DoMouseClick(Point point)
		{
			DiagramItem hit = this.Diagram.GetItemAt(point, true);
			if (IsKeyDown(VirtualKey.Control))
			{
				this.Diagram.Selection.Toggle(hit);
			}
			else
			{
				this.Diagram.Selection.Change(hit);
			}
		}

		internal override void ClearInteractions()
		{
			// Clearing cancels the running interaction, rolls back its composite operation and
			// forgets all tracked pointers.
			if (interactionState != null)
			{
				interactionState.Cancel(this.Diagram);
				this.Diagram.CancelCompositeOperation();
				if (this.Diagram.selectedPointers != null)
				{
					this.Diagram.selectedPointers.Clear();
				}
				interactionState = null;
			}

			pointerDown = default(Point?);
		}

		/// <summary>
		/// Creates a new diagram link.
		/// </summary>
		/// <param name="origin">Source node of the new link.</param>
		/// <param name="point">Point that will serve as origin of the link if its
		/// <b>origin</b> is null.</param>
		/// <returns>The newly created link object.</returns>
		/// <remarks>
		/// This method can be overriden to create diagram links of a custom class.
		/// </remarks>
		protected internal virtual DiagramLink CreateLink(
			DiagramNode origin,
			Point point)
		{
			return new DiagramLink(this.Diagram, origin, point);
		}

		/// <summary>
		/// Gets or sets a value indicating the state of the current interaction.
		/// </summary>
		protected internal InteractionState InteractionState
		{
			get { return interactionState; }
			set { interactionState = value; }
		}

		/// <summary>
		/// Gets or sets the location where a mouse down action started on the diagram's surface.
		/// </summary>
		protected internal Point? MouseDownPoint
		{
			get { return pointerDown; }
			set { pointerDown = value; }
		}

		/// <summary>
		/// Gets an appropriate cursor shape for resizing items by the specified handle.
		/// </summary>
		/// <param name="pt">A point in document space of the handle being dragged.</param>
		/// <param name="handle">The index of the handle.</param>
		/// <param name="active">Indicates whether the associated item is the currently active item.</param>
		/// <param name="autoh">Indicates whether the associated item has auto scaling handles enabled.</param>
		/// <returns>An appropriate cursor for the resize operation.</returns>
		protected CoreCursor SetModfCursor(
			Point pt,
			int handle,
			bool active,
			bool autoh)
		{
			// for automatically scaling nodes 
			// change handle order when they are rotated
			DiagramNode node = null;
			bool nodeAssigned = false;
			if (active)
			{
				if (!(this.Diagram.ActiveItem is DiagramLink))
				{
					node = this.Diagram.ActiveItem as DiagramNode;
					nodeAssigned = true;
				}
			}

			if (!nodeAssigned && autoh && !(this.Diagram.extremeControlPoint is DiagramLink))
			{
				node = this.Diagram.extremeControlPoint as DiagramNode;
				nodeAssigned = true;
			}

			// Handle 8 always gets the drag cursor and handle 9 gets the move cursor.
			if(nodeAssigned && handle != 8)
			{
				if(handle == 9)
				{
					cursor = CursorHint.MoveHint;
					return cursor;
				}

				// On rotated nodes the cursor comes from the pointer's angle around the node's
				// center in 45-degree sectors, not from the handle index; for example 90 degrees
				// gives the vertical resize cursor.
				if(node != null && node.RotationAngle != 0)
				{
					double angle = 0, distance = 0;
					IxvoTran.Geometry.CartesianToPolar(node.GetCenter(), pt, ref angle, ref distance);
					// The angle is flipped and cut to a whole number of degrees in the range 0 to
					// 359 so the sector tests below cover the full circle.
					angle = (int)(360 - angle) % 360;

					if (angle >= 22.5 && angle < 67.5)
						cursor = CursorHint.NWSESizeHint;
					else if (angle >= 67.5 && angle < 112.5)
						cursor = CursorHint.VerticalSizeHint;
					else if (angle >= 112.5 && angle < 157.5)
						cursor = CursorHint.NESWSizeHint;
					else if (angle >= 157.5 && angle < 202.5)
						cursor = CursorHint.HorizontalSizeHint;
					else if (angle >= 202.5 && angle < 247.5)
						cursor = CursorHint.NWSESizeHint;
					else if (angle >= 247.5 && angle < 292.5)
						cursor = CursorHint.VerticalSizeHint;
					else if (angle >= 292.5 && angle < 337.5)
						cursor = CursorHint.NESWSizeHint;
					else
						cursor = CursorHint.HorizontalSizeHint;
				}
				else
					cursor = ModfCursor(handle);
			}
			else
				cursor = CursorHint.DragItem;

			return cursor;
		}

		internal CoreCursor ModfCursor(int handle)
		{
			// Handles 0-3 are corners, with opposite corners sharing a diagonal cursor, and 4-7
			// are edges; any other index gives null.
			switch (handle)
			{
				default:
					break;
				case 0:
				case 2:
					return CursorHint.NWSESizeHint;
				case 1:
				case 3:
					return CursorHint.NESWSizeHint;
				case 4:
				case 6:
					return CursorHint.VerticalSizeHint;
				case 5:
				case 7:
					return CursorHint.HorizontalSizeHint;
			}
			return null;
		}

		internal CoreCursor savedCursor
		{
			get => cursor;
			set => cursor =  value;
		}

		double ClickSize(Windows.Devices.Input.PointerDeviceType pdt)
		{
			// Touch gets a larger click tolerance than mouse or pen because finger contacts are
			// less precise. The tolerance is in WPF points, returned in the diagram's measure unit.
			double maxMouseError = 2;
			if (pdt == Windows.Devices.Input.PointerDeviceType.Touch)
				maxMouseError = 5;

			return MeasureUnit.WpfPoint.Convert(maxMouseError, this.Diagram.MeasureUnit);
		}

		/// <summary>
		/// Returns true if the pointer is touch.
		/// </summary>
		protected internal bool IsTouch(Pointer ptr)
		{
			return ptr.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Touch;
		}

		/// <summary>
		/// Returns true if the specified key is currently pressed.
		/// </summary>
		protected internal bool IsKeyDown(VirtualKey key)
		{
			// Without a CoreWindow on this thread no key is reported as down.
			CoreWindow cw = CoreWindow.GetForCurrentThread();
			if (cw != null)
				return (cw.GetKeyState(key) & CoreVirtualKeyStates.Down) == CoreVirtualKeyStates.Down;
			return false;
		}

	}
}
