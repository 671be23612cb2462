using System;
using System.Windows;
using IxvoTran.Diagramming.Wpf.Controllers;

namespace IxvoTran.Diagramming.Wpf.Behaviors
{
	/// <summary>
	/// What is under the pointer when input starts: the item, its handle or manipulator, the
	/// label, and how far the pointer has moved. Written from its callers (InputDispatcher,
	/// DiagramView).
	/// </summary>
	public class InputState
	{
		/// <summary>Gets or sets the item under the pointer, or null.</summary>
		public DiagramItem PointedItem { get; set; }

		/// <summary>Gets or sets the position of the pointer, in diagram coordinates.</summary>
		public Point PointerPosition { get; set; }

		/// <summary>Gets or sets the handle of a selected item under the pointer, or null.</summary>
		public AdjustmentHandle PointedHandle { get; set; }

		/// <summary>Gets or sets the manipulator under the pointer, or null.</summary>
		public Manipulator PointedManipulator { get; set; }

		/// <summary>Gets or sets the label under the pointer, or null.</summary>
		public ItemLabel PointedLabel { get; set; }

		/// <summary>Gets or sets how far the pointer has moved since it was pressed.</summary>
		public double DragDistance { get; set; }
	}

	/// <summary>
	/// Decides what pointer input does in a diagram view: which controller a press starts, which
	/// cursor the pointer shows and what a tap selects. Subclasses set what dragging over empty
	/// space and over nodes does. Written from its callers (DiagramView, InputDispatcher).
	/// </summary>
	public abstract class BehaviorBase
	{
		/// <summary>
		/// Initializes a new instance of the BehaviorBase class for a view.
		/// </summary>
		protected internal BehaviorBase(DiagramView diagramView)
		{
			this.diagramView = diagramView;
		}

		/// <summary>The view the behavior handles the input of.</summary>
		protected internal DiagramView diagramView;

		/// <summary>Gets the view the behavior handles the input of.</summary>
		public DiagramView DiagramView
		{
			get { return diagramView; }
		}

		/// <summary>Gets the diagram of the view.</summary>
		protected Diagram Diagram
		{
			get { return diagramView != null ? diagramView.Diagram : null; }
		}

		/// <summary>Gets or sets the cursor the behavior last chose.</summary>
		public CursorHint CurrentCursor { get; set; }

		/// <summary>
		/// Returns what is under a point: the item, and the handle when the item is selected.
		/// </summary>
		internal InputState CreateInputState(Point point, double dragDistance)
		{
			InputState state = new InputState();
			state.PointerPosition = point;
			state.DragDistance = dragDistance;
			Diagram diagram = Diagram;
			if (diagram == null)
				return state;
			state.PointedManipulator = diagram.HitTestManipulators(point);
			double distance = diagram.AdjustmentHandlesSize / 2;
			if (diagram.ActiveItem != null && diagram.ActiveItem.Selected)
			{
				AdjustmentHandle handle = diagram.ActiveItem.HitTestHandle(point, distance);
				if (handle != null)
				{
					state.PointedItem = diagram.ActiveItem;
					state.PointedHandle = handle;
					return state;
				}
			}
			foreach (DiagramItem item in diagram.Selection.Items)
			{
				AdjustmentHandle handle = item.HitTestHandle(point, distance);
				if (handle != null)
				{
					state.PointedItem = item;
					state.PointedHandle = handle;
					return state;
				}
			}
			state.PointedItem = diagram.GetItemAt(point, false);
			return state;
		}

		/// <summary>
		/// Returns the item a pointer pressed at the point works on, or the view.
		/// </summary>
		internal virtual object FindInteractionTarget(Point position)
		{
			Diagram diagram = Diagram;
			if (diagram == null)
				return diagramView;
			DiagramItem item = diagram.GetItemAt(position, false);
			return item != null ? (object)item : diagramView;
		}

		/// <summary>
		/// Selects the item at the point, or clears the selection over empty space; then raises
		/// the click events when asked.
		/// </summary>
		internal virtual void SelectItemAt(Point position, bool raiseClicked)
		{
			Diagram diagram = Diagram;
			if (diagram == null)
				return;
			DiagramItem item = diagram.GetItemAt(position, false);
			if (item == null)
				diagram.Selection.Clear();
			else if (item.Selected)
				diagram.ActiveItem = item;
			else
				diagram.Selection.Change(item);
			if (raiseClicked)
				diagram.RaiseClicked(item, position, MouseButton.Left, false);
		}

		/// <summary>
		/// Returns the controller a press with the input state starts, or null.
		/// </summary>
		internal virtual PointerController SelectController(InputState state)
		{
			Diagram diagram = Diagram;
			if (diagram == null)
				return null;

			if (state.PointedManipulator != null)
				return new ModifyManipulatorController(diagram, state.PointedManipulator);

			DiagramItem item = state.PointedItem;
			if (item != null && state.PointedHandle != null && !item.Locked)
			{
				if (item is DiagramNode)
				{
					if (diagram.Selection.Items.Count > 1 && IsMoveHandle(state.PointedHandle))
						return new ModifySelectionController(diagram, state.PointedHandle);
					return new ModifyNodeController(diagram, (DiagramNode)item, state.PointedHandle);
				}
				DiagramLink handleLink = item as DiagramLink;
				LinkAdjustmentHandle linkHandle = state.PointedHandle as LinkAdjustmentHandle;
				if (handleLink != null && linkHandle != null)
					return new ModifyLinkController(diagram, handleLink, linkHandle);
			}

			DiagramNode node = item as DiagramNode;
			if (node != null)
				return OnNodePressed(diagram, node, state);

			DiagramLink link = item as DiagramLink;
			if (link != null)
			{
				diagram.Selection.Change(link);
				diagram.ActiveItem = link;
				return new ModifyLinkController(diagram, link, new LinkAdjustmentHandle(-1));
			}

			return OnEmptySpacePressed(diagram, state);
		}

		/// <summary>
		/// Returns the controller a press on a node starts: moving it, by default.
		/// </summary>
		protected internal virtual PointerController OnNodePressed(Diagram diagram, DiagramNode node, InputState state)
		{
			if (node.Locked)
				return new DrawSelectionController(diagram);
			if (!node.Selected)
				diagram.Selection.Change(node);
			diagram.ActiveItem = node;
			return new ModifyNodeController(diagram, node, NodeAdjustmentHandle.Move);
		}

		/// <summary>
		/// Returns the controller a press over empty space starts: drawing a selection rectangle,
		/// by default.
		/// </summary>
		protected internal virtual PointerController OnEmptySpacePressed(Diagram diagram, InputState state)
		{
			return new DrawSelectionController(diagram);
		}

		/// <summary>
		/// Returns the cursor the pointer shows over what the input state describes.
		/// </summary>
		internal virtual CursorHint SelectMouseCursor(InputState state)
		{
			if (state.PointedManipulator != null)
				CurrentCursor = CursorHint.Pointer;
			else if (state.PointedHandle is NodeAdjustmentHandle)
				CurrentCursor = CursorFor((NodeAdjustmentHandle)state.PointedHandle);
			else if (state.PointedHandle is LinkAdjustmentHandle)
				CurrentCursor = CursorHint.Move;
			else if (state.PointedItem is DiagramNode)
				CurrentCursor = NodeCursor((DiagramNode)state.PointedItem);
			else if (state.PointedItem is DiagramLink)
				CurrentCursor = CursorHint.Move;
			else
				CurrentCursor = EmptySpaceCursor;
			return CurrentCursor;
		}

		/// <summary>Gets the cursor shown over empty space.</summary>
		protected virtual CursorHint EmptySpaceCursor
		{
			get { return CursorHint.Pointer; }
		}

		/// <summary>Returns the cursor shown over a node that is not on a handle.</summary>
		protected virtual CursorHint NodeCursor(DiagramNode node)
		{
			return CursorHint.Move;
		}

		private static bool IsMoveHandle(AdjustmentHandle handle)
		{
			NodeAdjustmentHandle nodeHandle = handle as NodeAdjustmentHandle;
			return nodeHandle != null && nodeHandle.HandleType == NodeHandleType.Move;
		}

		private static CursorHint CursorFor(NodeAdjustmentHandle handle)
		{
			switch (handle.HandleType)
			{
				case NodeHandleType.ResizeTopLeft:
				case NodeHandleType.ResizeBottomRight:
					return CursorHint.DiagonalResize;
				case NodeHandleType.ResizeTopRight:
				case NodeHandleType.ResizeBottomLeft:
					return CursorHint.CounterDiagonalResize;
				case NodeHandleType.ResizeTopCenter:
				case NodeHandleType.ResizeBottomCenter:
					return CursorHint.VerticalResize;
				case NodeHandleType.ResizeMiddleLeft:
				case NodeHandleType.ResizeMiddleRight:
					return CursorHint.HorizontalResize;
				case NodeHandleType.Rotate:
					return CursorHint.Rotate;
				default:
					return CursorHint.Move;
			}
		}
	}

	/// <summary>
	/// Modifies the items and draws selection rectangles; creates nothing.
	/// </summary>
	public class ModifyBehavior : BehaviorBase
	{
		/// <summary>Creates the behavior for a view.</summary>
		public ModifyBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}
	}

	/// <summary>
	/// Draws shape nodes over empty space and links from nodes to nodes, and modifies the
	/// selected items: the default behavior of a view.
	/// </summary>
	public class LinkShapesBehavior : BehaviorBase
	{
		/// <summary>Creates the behavior for a view.</summary>
		public LinkShapesBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		/// <summary>Draws a link from the pressed node.</summary>
		protected internal override PointerController OnNodePressed(Diagram diagram, DiagramNode node, InputState state)
		{
			if (node.Locked || !node.AllowOutgoingLinks || node.Selected)
				return base.OnNodePressed(diagram, node, state);
			return new CreateLinkController(diagram, node);
		}

		/// <summary>Draws a shape node.</summary>
		protected internal override PointerController OnEmptySpacePressed(Diagram diagram, InputState state)
		{
			return new CreateNodeController(diagram, () => CreateNode(diagram));
		}

		/// <summary>Creates the node drawn over empty space.</summary>
		protected virtual DiagramNode CreateNode(Diagram diagram)
		{
			return new ShapeNode(diagram);
		}

		/// <inheritdoc/>
		protected override CursorHint EmptySpaceCursor
		{
			get { return CursorHint.Pointer; }
		}

		/// <inheritdoc/>
		protected override CursorHint NodeCursor(DiagramNode node)
		{
			return node.Selected ? CursorHint.Move : CursorHint.DrawLink;
		}
	}

	/// <summary>
	/// Draws shape nodes over empty space and modifies the items.
	/// </summary>
	public class DrawShapesBehavior : LinkShapesBehavior
	{
		/// <summary>Creates the behavior for a view.</summary>
		public DrawShapesBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		/// <summary>Moves the pressed node.</summary>
		protected internal override PointerController OnNodePressed(Diagram diagram, DiagramNode node, InputState state)
		{
			if (node.Locked)
				return new DrawSelectionController(diagram);
			if (!node.Selected)
				diagram.Selection.Change(node);
			diagram.ActiveItem = node;
			return new ModifyNodeController(diagram, node, NodeAdjustmentHandle.Move);
		}

		/// <inheritdoc/>
		protected override CursorHint NodeCursor(DiagramNode node)
		{
			return CursorHint.Move;
		}
	}

	/// <summary>
	/// Scrolls the view by dragging; modifies nothing.
	/// </summary>
	public class PanBehavior : BehaviorBase
	{
		/// <summary>Creates the behavior for a view.</summary>
		public PanBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		/// <summary>Scrolls the view.</summary>
		internal override PointerController SelectController(InputState state)
		{
			return new PanController(diagramView);
		}

		/// <inheritdoc/>
		internal override CursorHint SelectMouseCursor(InputState state)
		{
			CurrentCursor = CursorHint.Move;
			return CurrentCursor;
		}
	}

	/// <summary>
	/// Ignores the pointer.
	/// </summary>
	public class DoNothingBehavior : BehaviorBase
	{
		/// <summary>Creates the behavior for a view.</summary>
		public DoNothingBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}

		/// <summary>Starts nothing.</summary>
		internal override PointerController SelectController(InputState state)
		{
			return null;
		}

		/// <summary>Selects nothing.</summary>
		internal override void SelectItemAt(Point position, bool raiseClicked)
		{
		}
	}
}
