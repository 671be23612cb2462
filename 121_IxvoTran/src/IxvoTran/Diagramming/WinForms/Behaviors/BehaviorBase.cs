using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Controllers;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	// Written from its callers (the behaviors and controllers of 121, the sample behaviors of
	// 187) after the UWP copy in 099 (IxvoTran/Diagramming/BehaviorBase.cs): the same flow of a
	// press, a drag past a small distance that starts the interaction and a release that ends
	// it or, without a drag, selects the item clicked; here the view's mouse events drive it, and
	// a drag is handed either to the pointer controller the behavior selects for what is under
	// the mouse (SelectController) or to an InteractionState (StartDrawCommon / StartDraw).
	/// <summary>
	/// Base class for diagram behaviors.
	/// </summary>
	/// <remarks>Behaviors perform a particular diagram manipulation in response to the user
	/// input: they respond to the mouse events of a <see cref="DiagramView"/>, choose the
	/// cursor, and start, update and end interactions with the items.</remarks>
	public abstract class BehaviorBase : Interaction
	{
		/// <summary>
		/// Initializes a new instance of the BehaviorBase class.
		/// </summary>
		/// <param name="diagramView">The view whose mouse input the behavior handles.</param>
		protected internal BehaviorBase(DiagramView diagramView)
			: base(diagramView)
		{
		}

		#region Abstract

		/// <summary>
		/// Begins creating a new diagram item, or returns the interaction with an existing one.
		/// </summary>
		/// <param name="point">The document point where the mouse button was pressed.</param>
		public abstract InteractionState StartDraw(PointF point);

		/// <summary>
		/// Returns the cursor for a point under the mouse.
		/// </summary>
		/// <param name="point">A location in the diagram in document coordinates.</param>
		/// <param name="startInteraction">Set to true if a press at the point would start an
		/// interaction with an item.</param>
		public abstract CursorHint SetMouseCursor(PointF point, out bool startInteraction);

		#endregion

		#region Overridables

		/// <summary>
		/// Starts the interaction for a drag with the specified mouse button when no pointer
		/// controller takes it. The button that draws calls <see cref="StartDraw"/>.
		/// </summary>
		protected internal virtual InteractionState StartDrawCommon(PointF point, MouseButtons button)
		{
			if (DiagramView.CheckButton(button, MouseButtonActions.Select))
				return StartDraw(point);
			return null;
		}

		/// <summary>
		/// Returns the controller of a drag that starts at the state's pointed item: a manipulator,
		/// a link handle, a node handle or the handles of a multiple selection. Derived behaviors
		/// add the controllers that create items.
		/// </summary>
		public virtual SinglePointerController SelectController(InputState state)
		{
			if (state.PointedManipulator != null)
				return new ManipulatorDragController(Diagram, state.PointedManipulator);

			AdjustmentHandle handle = state.PointedHandle;
			if (handle == null)
				return null;

			if (state.PointedItem is Selection)
				return new SelectionResizeController(Diagram, handle);

			DiagramLink link = state.PointedItem as DiagramLink;
			if (link != null && handle is LinkAdjustmentHandle)
				return new LinkHandleDragController(Diagram, link, (LinkAdjustmentHandle)handle);

			DiagramNode node = state.PointedItem as DiagramNode;
			if (node != null)
			{
				NodeAdjustmentHandle nodeHandle = handle as NodeAdjustmentHandle;
				if (nodeHandle != null && nodeHandle.Handle == AdjustmentHandles.Move &&
					node.Selected && Diagram.Selection.Items.Count > 1)
					return new MoveSelectionController(Diagram);
				return new NodeHandleDragController(Diagram, node, handle);
			}

			return null;
		}

		/// <summary>
		/// Creates a new diagram link.
		/// </summary>
		protected internal virtual DiagramLink CreateLink()
		{
			return new DiagramLink(Diagram);
		}

		/// <summary>
		/// Returns whether a click selects the item under the mouse.
		/// </summary>
		internal virtual bool AllowSelectNodes()
		{
			return true;
		}

		#endregion

		#region Mouse

		protected internal override void OnMouseDown(Point mousePosition, MouseButtons mouseButton)
		{
			if (controller != null || interaction != null)
			{
				// Another button during a drag cancels it when it is the cancel button.
				if (DiagramView.CheckButton(mouseButton, MouseButtonActions.Cancel))
					CancelDrag();
				return;
			}

			pressed = true;
			dragging = false;
			button = mouseButton;
			downDevice = mousePosition;
			downDoc = DiagramView.ClientToDoc(mousePosition);
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			PointF docPoint = DiagramView.ClientToDoc(mousePosition);

			if (!pressed)
			{
				bool startInteraction;
				CursorHint hint = SetMouseCursor(docPoint, out startInteraction);
				if (hint != CursorHint.DontChange && hint != CursorHint.Pan)
					DiagramView.Cursor = DiagramView.GetCursor(hint);
				return;
			}

			if (!dragging)
			{
				float dx = mousePosition.X - downDevice.X, dy = mousePosition.Y - downDevice.Y;
				float distance = (float)System.Math.Sqrt(dx * dx + dy * dy);
				if (distance < DragThreshold)
					return;
				dragging = true;
				StartDrag(distance);
			}

			if (controller != null)
			{
				pointer.MoveTo(docPoint, mousePosition);
				controller.OnPointerMove(Pointers);
				DiagramView.Cursor = DiagramView.GetCursor(
					controller.Validate() ? CurrentCursor : controller.DisallowCursor());
				DiagramView.Invalidate();
			}
			else if (interaction != null)
			{
				CursorHint hint = interaction.ValidateAndSetCursor(docPoint, Diagram);
				if (interaction.ShouldCancelDrag())
				{
					CancelDrag();
					return;
				}
				interaction.Update(docPoint, Diagram);
				if (hint != CursorHint.DontChange)
					DiagramView.Cursor = DiagramView.GetCursor(hint);
				DiagramView.Invalidate();
			}
		}

		protected internal override void OnMouseUp(Point mousePosition, MouseButtons mouseButton)
		{
			if (!pressed)
				return;
			pressed = false;
			PointF docPoint = DiagramView.ClientToDoc(mousePosition);

			if (controller != null)
			{
				PointerController ended = controller;
				controller = null;
				pointer.MoveTo(docPoint, mousePosition);
				ended.OnPointerUp(Pointers);
			}
			else if (interaction != null)
			{
				InteractionState ended = interaction;
				interaction = null;
				if (ended.IsAllowed(docPoint))
				{
					ended.Complete(docPoint, Diagram);
					Selection lasso = ended.CurrentItem as Selection;
					if (lasso != null && lasso.View == DiagramView &&
						ended.ActionType == IxvoTran.Diagramming.Action.Create)
					{
						RectangleF rect = Utilities.NormalizeRect(RectangleF.FromLTRB(
							ended.StartPoint.X, ended.StartPoint.Y, docPoint.X, docPoint.Y));
						DiagramView.ZoomToRect(rect);
					}
				}
				else
				{
					ended.Cancel(Diagram);
				}
			}
			else if (!dragging && DiagramView.CheckButton(mouseButton, MouseButtonActions.Select))
			{
				OnClick(docPoint);
			}

			dragging = false;
			DiagramView.Cursor = DiagramView.GetCursor(CurrentCursor);
			DiagramView.Invalidate();
		}

		protected internal override void CancelDrag()
		{
			if (controller != null)
			{
				PointerController cancelled = controller;
				controller = null;
				cancelled.OnCancel(Pointers);
			}
			if (interaction != null)
			{
				InteractionState cancelled = interaction;
				interaction = null;
				cancelled.Cancel(Diagram);
			}
			pressed = false;
			dragging = false;
			DiagramView.Invalidate();
		}

		/// <summary>
		/// Starts the drag: a controller for what is under the press point, else an interaction
		/// state, else panning with the scroll button.
		/// </summary>
		private void StartDrag(float distance)
		{
			InputState state = DiagramView.GetInputState(downDoc);
			state.DragDistance = distance;

			if (DiagramView.CheckButton(button, MouseButtonActions.Select))
				controller = SelectController(state);

			if (controller == null)
			{
				interaction = StartDrawCommon(downDoc, button);
				if (interaction != null)
				{
					interaction.Start(downDoc, Diagram);
					return;
				}

				if (DiagramView.IsMouseAction(button, MouseButtonActions.Scroll))
					controller = new ViewPanController(DiagramView);
			}

			if (controller != null)
			{
				pointer = new PointerInfo(0, downDoc, downDevice);
				controller.OnPointerDown(Pointers);
			}
		}

		/// <summary>
		/// Selects the item clicked, or adds it to the selection or removes it from there while
		/// the key for extending the selection is held.
		/// </summary>
		private void OnClick(PointF point)
		{
			if (!AllowSelectNodes())
				return;

			DiagramItem item = Diagram.GetItemAt(point, i => Diagram.IsItemInteractive(i));
			Keys extend = DiagramView.ModifierKeyActions.ToKeys(ModifierKeyAction.ExtendSelection);
			if (extend != Keys.None && (Control.ModifierKeys & extend) == extend)
			{
				if (item != null)
					Diagram.Selection.Toggle(item);
			}
			else
			{
				Diagram.Selection.Change(item);
			}
		}

		/// <summary>
		/// Draws what the running controller shows beside the diagram (e.g. the item being
		/// created).
		/// </summary>
		internal void DrawInteraction(IGraphics graphics)
		{
			if (controller != null)
				controller.DrawInteraction(graphics);
		}

		#endregion

		#region Cursors

		/// <summary>
		/// Sets the move cursor where the point lies on a selected item that can be dragged.
		/// </summary>
		/// <returns>True if the cursor was set.</returns>
		protected internal bool SetDragAreaCursor(PointF point)
		{
			DiagramItem item = Diagram.GetItemAt(point, i => i.Selected && Diagram.IsItemInteractive(i));
			DiagramNode node = item as DiagramNode;
			if (node == null || node.HitTestHandle(point) != NodeAdjustmentHandle.Move)
				return false;
			CurrentCursor = CursorHint.Move;
			return true;
		}

		/// <summary>
		/// Sets the cursor where a press would not create a link: over a manipulator of an item.
		/// </summary>
		/// <returns>True if the cursor was set.</returns>
		protected internal bool SetNoCreateLinkCursor(PointF point)
		{
			DiagramItem item = Diagram.GetItemAt(point, null);
			if (item == null || item.HitTestManipulators(point) == null)
				return false;
			CurrentCursor = CursorHint.Pointer;
			return true;
		}

		/// <summary>
		/// Gets an appropriate cursor for modifying an item through the specified handle.
		/// </summary>
		/// <param name="pt">A point in document space of the handle being dragged.</param>
		/// <param name="handle">The handle.</param>
		/// <param name="active">Indicates whether the associated item is the currently active item.</param>
		/// <param name="autoh">Indicates whether the associated item is the item whose handles the view
		/// shows under the mouse.</param>
		protected internal CursorHint SetModfCursor(PointF pt, AdjustmentHandle handle, bool active, bool autoh)
		{
			DiagramNode node = active ? Diagram.ActiveItem as DiagramNode :
				autoh ? DiagramView.AutoHandlesItem as DiagramNode : null;
			NodeAdjustmentHandle nodeHandle = handle as NodeAdjustmentHandle;

			if (node == null || nodeHandle == null)
			{
				CurrentCursor = CursorHint.Move;
				return CurrentCursor;
			}

			switch (nodeHandle.Handle)
			{
				case AdjustmentHandles.Move:
					CurrentCursor = CursorHint.Move;
					break;
				case AdjustmentHandles.Rotate:
					CurrentCursor = CursorHint.Rotate;
					break;
				case AdjustmentHandles.ResizeTopLeft:
				case AdjustmentHandles.ResizeBottomRight:
					CurrentCursor = CursorHint.DiagonalResize;
					break;
				case AdjustmentHandles.ResizeTopRight:
				case AdjustmentHandles.ResizeBottomLeft:
					CurrentCursor = CursorHint.CounterDiagonalResize;
					break;
				case AdjustmentHandles.ResizeTopCenter:
				case AdjustmentHandles.ResizeBottomCenter:
					CurrentCursor = CursorHint.VerticalResize;
					break;
				default:
					CurrentCursor = CursorHint.HorizontalResize;
					break;
			}
			return CurrentCursor;
		}

		/// <summary>
		/// Gets or sets the cursor the behavior shows.
		/// </summary>
		protected internal CursorHint CurrentCursor
		{
			get { return currentCursor; }
			set { currentCursor = value; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the diagram shown in the view.
		/// </summary>
		protected internal Diagram Diagram
		{
			get { return DiagramView.Diagram; }
		}

		/// <summary>
		/// Gets the running pointer controller, or null.
		/// </summary>
		internal PointerController Controller
		{
			get { return controller; }
		}

		/// <summary>
		/// Gets the running interaction, or null.
		/// </summary>
		protected internal InteractionState InteractionState
		{
			get { return interaction; }
		}

		private List<PointerInfo> Pointers
		{
			get { return new List<PointerInfo> { pointer }; }
		}

		#endregion

		/// <summary>
		/// The distance in pixels the mouse must move with a button down before a drag starts.
		/// </summary>
		internal const float DragThreshold = 4;

		private CursorHint currentCursor = CursorHint.Pointer;
		private PointerController controller;
		private InteractionState interaction;
		private PointerInfo pointer;
		private bool pressed;
		private bool dragging;
		private MouseButtons button;
		private Point downDevice;
		private PointF downDoc;
	}
}
