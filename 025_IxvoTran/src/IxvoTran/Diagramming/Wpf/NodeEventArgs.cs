using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// The node event arguments stand in no WPF copy; ported from 139's Silverlight
	// NodeEventArgs/Args.cs (the same System.Windows types), with the members 025's raisers and
	// handlers use (OverrideBounds, IsCancelled()).

	/// <summary>
	/// Provides information about events that refer to a node.
	/// </summary>
	public class NodeEventArgs : EventArgs
	{
		private MouseButton mouseButton;
		private DiagramNode node;
		private Point mousePosition;
		private AdjustmentHandles adjustmentHandle;

		/// <summary>
		/// Initializes a new instance of the NodeEventArgs class.
		/// </summary>
		public NodeEventArgs(DiagramNode node)
			: this(node, new Point(), AdjustmentHandles.None)
		{
		}

		/// <summary>
		/// Initializes a new instance of the NodeEventArgs class.
		/// </summary>
		public NodeEventArgs(DiagramNode node, Point mousePosition, AdjustmentHandles adjustmentHandle)
		{
			this.node = node;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = adjustmentHandle;
		}

		/// <summary>
		/// Initializes a new instance of the NodeEventArgs class for a mouse button event.
		/// </summary>
		public NodeEventArgs(DiagramNode node, MouseButton mouseButton, Point mousePosition)
		{
			this.node = node;
			this.mouseButton = mouseButton;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = AdjustmentHandles.None;
		}

		/// <summary>
		/// Gets the node.
		/// </summary>
		public DiagramNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Gets or sets the mouse position in diagram coordinates.
		/// </summary>
		public Point MousePosition
		{
			get { return mousePosition; }
			set { mousePosition = value; }
		}

		/// <summary>
		/// Gets the adjustment handle being dragged, if any.
		/// </summary>
		public AdjustmentHandles AdjustmentHandle
		{
			get { return adjustmentHandle; }
		}

		/// <summary>
		/// Gets the mouse button that raised the event.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}
	}

	/// <summary>
	/// Provides data for node validation events, such as NodeCreating and NodeModifying.
	/// </summary>
	public class NodeValidationEventArgs : NodeEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the NodeValidationEventArgs class.
		/// </summary>
		public NodeValidationEventArgs(DiagramNode node)
			: this(node, new Point(), AdjustmentHandles.None)
		{
		}

		/// <summary>
		/// Initializes a new instance of the NodeValidationEventArgs class.
		/// </summary>
		public NodeValidationEventArgs(DiagramNode node, Point mousePosition, AdjustmentHandles adjustmentHandle)
			: base(node, mousePosition, adjustmentHandle)
		{
			selectionRectangle = Rect.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the NodeValidationEventArgs class for a node drawn as a
		/// selection rectangle.
		/// </summary>
		public NodeValidationEventArgs(DiagramNode node, Rect selectionRectangle)
			: this(node)
		{
			this.selectionRectangle = selectionRectangle;
		}

		private Rect selectionRectangle;
		private Rect? overrideBounds;
		private bool cancel;
		private bool cancelDrag;

		/// <summary>
		/// Cancels the drag operation; it cannot be resumed.
		/// </summary>
		public void CancelDrag()
		{
			cancelDrag = true;
		}

		internal bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		/// <summary>
		/// Gets or sets whether the operation is refused.
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		/// <summary>
		/// Returns whether a handler refused the operation or cancelled the drag.
		/// </summary>
		public bool IsCancelled()
		{
			return cancel || cancelDrag;
		}

		/// <summary>
		/// Gets the selection rectangle drawn to create the node.
		/// </summary>
		public Rect SelectionRectangle
		{
			get { return selectionRectangle; }
		}

		/// <summary>
		/// Gets or sets bounds a handler gives the node instead of the ones the user drew; null
		/// keeps the user's bounds.
		/// </summary>
		public Rect? OverrideBounds
		{
			get { return overrideBounds; }
			set { overrideBounds = value; }
		}
	}

	/// <summary>
	/// Provides information about a node created for a data item of a DataBoundDiagram.
	/// </summary>
	public class VirtualNodeEventArgs : NodeEventArgs
	{
		private object dataItem;

		/// <summary>
		/// Initializes a new instance of the VirtualNodeEventArgs class.
		/// </summary>
		public VirtualNodeEventArgs(DiagramNode node, object dataItem)
			: base(node)
		{
			this.dataItem = dataItem;
		}

		/// <summary>
		/// Gets the data item the node represents.
		/// </summary>
		public object DataItem
		{
			get { return dataItem; }
		}
	}

	/// <summary>
	/// Provides data for the events raised when a node is added to or removed from a container.
	/// </summary>
	public class ContainerChildEventArgs : NodeEventArgs
	{
		private ContainerNode container;

		/// <summary>
		/// Initializes a new instance of the ContainerChildEventArgs class.
		/// </summary>
		public ContainerChildEventArgs(ContainerNode container, DiagramNode node)
			: base(node)
		{
			this.container = container;
		}

		/// <summary>
		/// Gets or sets the container.
		/// </summary>
		public ContainerNode Container
		{
			get { return container; }
			set { container = value; }
		}

		/// <summary>
		/// Gets or sets whether the change is cancelled (read for the Adding and Removing events).
		/// </summary>
		public bool Cancel { get; set; }
	}
}
