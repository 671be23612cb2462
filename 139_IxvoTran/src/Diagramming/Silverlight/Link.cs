using System;
using System.Xml.Serialization;
using System.Windows;
using IxvoTran.Diagramming.Silverlight;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents event arguments passed to link related events.
	/// </summary>
	public class LinkEventArgs : EventArgs
	{
		private MouseButton mouseButton;
		private DiagramLink link;
		private Point mousePosition;
		/// <summary>
		/// Index into the link's control points; -1 means no handle is involved, and 0 or the last
		/// index mean an end point.
		/// </summary>
		private int adjustmentHandle;

		/// <summary>
		/// Creates a new instance of <b>LinkEventArgs</b>.
		/// </summary>
		/// <param name="link">Specifies the link whose events are rised.</param>
		public LinkEventArgs(DiagramLink link)
			: this(link, new Point(), 0)
		{
		}

		/// <summary>
		/// Creates a new instance of <b>LinkEventArgs</b>.
		/// </summary>
		/// <param name="link">Specifies the link whose events are rised.</param>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		/// <param name="adjustmentHandle">Specifies the adjustment handle under the mouse pointer.</param>
		public LinkEventArgs(DiagramLink link, Point mousePosition, int adjustmentHandle)
		{
			this.link = link;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = adjustmentHandle;
		}

		/// <summary>
		/// Creates a new instance of <b>LinkEventArgs</b>.
		/// </summary>
		/// <param name="link">Specifies the link whose events are rised.</param>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		/// <param name="mouseButton">Specifies the mouse button involved in this event.</param>
		public LinkEventArgs(DiagramLink link, Point mousePosition, MouseButton mouseButton)
		{
			this.link = link;
			this.mousePosition = mousePosition;
			this.mouseButton = mouseButton;
			// A click-style event carries no handle, so -1 keeps ChangingOrigin and
			// ChangingDestination false for links with more than one point.
			this.adjustmentHandle = -1;
		}

		/// <summary>
		/// Gets the mouse button involved in this event.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}

		/// <summary>
		/// Gets the item that raised the event.
		/// </summary>
		public DiagramLink Link
		{
			get
			{
				return this.link;
			}
		}

		/// <summary>
		/// Gets or sets the position of the mouse pointer.
		/// </summary>
		public Point MousePosition
		{
			get
			{
				return mousePosition;
			}
			set
			{
				mousePosition = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the index of the adjustment handle that registered the event.
		/// </summary>
		public int AdjustmentHandle
		{
			get
			{
				return adjustmentHandle;
			}
			set
			{
				adjustmentHandle = value;
			}
		}
	}

	/// <summary>
	/// Represents event arguments passed to various events.
	/// </summary>
	public class NodeEventArgs : EventArgs
	{
		private MouseButton mouseButton;
		private DiagramNode node;
		private Point mousePosition;
		private AdjustmentHandles adjustmentHandle;
	
		/// <summary>
		/// Creates a new instance of <b>NodeEventArgs</b>.
		/// </summary>
		/// <param name="node">Specifies the node that generated the event.</param>
		public NodeEventArgs(DiagramNode node)
			: this(node, new Point(), AdjustmentHandles.None)
		{
		}

		/// <summary>
		/// Creates a new instance of <b>NodeEventArgs</b>.
		/// </summary>
		/// <param name="node">Specifies the node that generated the event.</param>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		/// <param name="adjustmentHandle">Specifies the adjustment handle under the mouse pointer.</param>
		public NodeEventArgs(DiagramNode node, Point mousePosition, AdjustmentHandles adjustmentHandle)
		{
			this.node = node;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = adjustmentHandle;
		}

		/// <summary>
		/// Creates a new instance of <b>NodeEventArgs</b>.
		/// </summary>
		/// <param name="node">Specifies the node that generated the event.</param>
		/// <param name="mouseButton">Specifies the mouse button pressed at the time of event rising.</param>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		public NodeEventArgs(DiagramNode node, MouseButton mouseButton, Point mousePosition)
		{
			this.node = node;
			this.mouseButton = mouseButton;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = AdjustmentHandles.None;
		}

		/// <summary>
		/// Creates a new instance of <b>NodeEventArgs</b>.
		/// </summary>
		/// <param name="node">Specifies the node that generated the event.</param>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		public NodeEventArgs(DiagramNode node, Point mousePosition)
		{
			this.node = node;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = AdjustmentHandles.None;
		}

		/// <summary>
		/// Gets the item that raised the event.
		/// </summary>
		public DiagramNode Node
		{
			get
			{
				return this.node;
			}
		}

		/// <summary>
		/// Gets or sets the position of the mouse pointer.
		/// </summary>
		public Point MousePosition
		{
			get
			{
				return mousePosition;
			}
			set
			{
				mousePosition = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the adjustment handle that registered the event.
		/// </summary>
		public AdjustmentHandles AdjustmentHandle
		{
			get
			{
				return adjustmentHandle;
			}
			set
			{
				adjustmentHandle = value;
			}
		}
		
		/// <summary>
		/// Gets the mouse button involved in this event.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}
	}

	/// <summary>
	/// Represents event arguments passed to various events.
	/// </summary>
	public class LinkValidationEventArgs : LinkEventArgs
	{
		private DiagramNode node;
		private bool cancel;
		private bool cancelDrag;
		private int anchorIndex;
		private int tableRow;
		private Rect selectionRectangle;

		/// <summary>
		/// Creates a new instance of <b>LinkValidationEventArgs</b>.
		/// </summary>
		/// <param name="link">Specifies the link that generated the event.</param>
		public LinkValidationEventArgs(DiagramLink link)
			: this(link, new Point(), -1, null, -1, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of <b>LinkValidationEventArgs</b>.
		/// </summary>
		/// <param name="link">Specifies the link that generated the event.</param>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		/// <param name="adjustmentHandle">Specifies the adjustment handle under the mouse pointer.</param>
		/// <param name="node">Specifies the diagram node under the link adjustment handle.</param>
		/// <param name="anchorIndex">Specifies the index of the anchor point of the diagram node under the link adjustment handle.</param>
		/// <param name="tableRow">Specifies the index of the row of the table node under the link adjustment handle.</param>
		public LinkValidationEventArgs(DiagramLink link, Point mousePosition, int adjustmentHandle,
			DiagramNode node, int anchorIndex, int tableRow)
			: base(link, mousePosition, adjustmentHandle)
		{
			this.anchorIndex = anchorIndex;
			this.tableRow = tableRow;
			this.node = node;
			cancel = false;
			cancelDrag = false;
			// Empty unless the selection-rectangle constructor supplies bounds.
			selectionRectangle = Rect.Empty;
		}

		/// <summary>
		/// Creates a new instance of <b>LinkValidationEventArgs</b>.
		/// </summary>
		/// <param name="link">Specifies the link whose events are rised.</param>
		/// <param name="selectionRectangle">Specifies the bounds of the selection.</param>
		public LinkValidationEventArgs(DiagramLink link, Rect selectionRectangle)
			: this(link)
		{
			this.selectionRectangle = selectionRectangle;
		}

		/// <summary>
		/// Cancels any drag on link start or end point.
		/// </summary>
		public void CancelDrag()
		{
			cancelDrag = true;
		}

		/// <summary>
		/// Read after the handlers return; once CancelDrag is called the flag is never reset.
		/// </summary>
		internal bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		/// <summary>
		/// Gets the node associated with the link adjustment handle.
		/// </summary>
		public DiagramNode Node
		{
			get
			{
				return node;
			}
		}

		/// <summary>
		/// Gets the origin node of the link.
		/// </summary>
		public DiagramNode Origin
		{
			get
			{
				// While the origin end is dragged, the node under the handle is the prospective
				// origin rather than the current one.
				if (ChangingOrigin)
					return node;
				// Guards a null link; ChangingOrigin itself does not touch Link, but
				// ChangingDestination does.
				return Link == null ? null : Link.Origin;
			}
		}

		/// <summary>
		/// Gets the destination node of the link.
		/// </summary>
		public DiagramNode Destination
		{
			get
			{
				// ChangingDestination dereferences Link, so it is read only when there is a link.
				if (Link != null && ChangingDestination)
					return node;
				return Link == null ? null : Link.Destination;
			}
		}


		/// <summary>
		/// Gets or sets whether the action will be cancelled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Gets the index of the anchor of the node under the link adjustment handle.
		/// </summary>
		public int AnchorIndex
		{
			get
			{
				return anchorIndex;
			}
		}

		/// <summary>
		/// Gets the index of the row of the table adjustment handle under the link.
		/// </summary>
		public int TableRow
		{
			get
			{
				return tableRow;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the client is changing the origin of the link.
		/// </summary>
		public bool ChangingOrigin
		{
			get
			{
				return this.AdjustmentHandle == 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the client is changing the destination of the link.
		/// </summary>
		public bool ChangingDestination
		{
			get
			{
				// Destination is the last control point; with 3 points that is handle 2. For a
				// single-point link both this and ChangingOrigin are true at handle 0.
				return this.AdjustmentHandle == this.Link.ControlPoints.Count - 1;
			}
		}

		/// <summary>
		/// Gets the rectangle defining the the spatial limits of the selection.
		/// </summary>
		public Rect SelectionRectangle
		{
			get { return selectionRectangle; }
		}
	}

	/// <summary>
	/// Represents a diagram item event args.
	/// </summary>
	public class NodeValidationEventArgs : NodeEventArgs
	{
		private Rect selectionRectangle;
		private bool cancel;
		private bool cancelDrag;

		/// <summary>
		/// Creates a new instance of <b>NodeValidationEventArgs</b>.
		/// </summary>
		/// <param name="node">Specifies the node that generated the event.</param>
		public NodeValidationEventArgs(DiagramNode node)
			: this(node, new Point(), AdjustmentHandles.None)
		{
		}

		/// <summary>
		/// Creates a new instance of <b>NodeValidationEventArgs</b>.
		/// </summary>
		/// <param name="node">Specifies the node that generated the event.</param>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		/// <param name="adjustmentHandle">Specifies the adjustment handle under the mouse pointer.</param>
		public NodeValidationEventArgs(DiagramNode node, Point mousePosition, AdjustmentHandles adjustmentHandle)
			: base(node, mousePosition, adjustmentHandle)
		{
			// Rect.Empty marks "no selection bounds"; only the rectangle constructor replaces it.
			this.selectionRectangle = Rect.Empty;
			cancel = false;
			cancelDrag = false;
		}

		/// <summary>
		/// Creates a new instance of <b>NodeValidationEventArgs</b>.
		/// </summary>
		/// <param name="node">Specifies the node that generated the event.</param>
		/// <param name="selectionRectangle">Specifies the bounds of the selection.</param>
		public NodeValidationEventArgs(DiagramNode node, Rect selectionRectangle)
			: this(node)
		{
			this.selectionRectangle = selectionRectangle;
		}

		/// <summary>
		/// Cancels the current mouse drag.
		/// </summary>
		public void CancelDrag()
		{
			cancelDrag = true;
		}

		/// <summary>
		/// Set by CancelDrag and never cleared, so one instance serves one drag only.
		/// </summary>
		internal bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		/// <summary>
		/// Gets or sets whether the action will be cancelled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		/// <summary>
		/// Gets the rectangle defining the spatial limits of the selection.
		/// </summary>
		public Rect SelectionRectangle
		{
			get
			{
				return selectionRectangle;
			}
		}
	}

	/// <summary>
	/// Represents a diagram event args.
	/// </summary>
	public class DiagramEventArgs : EventArgs
	{
		private Point mousePosition;

		/// <summary>
		/// Creates a new instance of <b>DiagramEventArgs</b>.
		/// </summary>
		/// <param name="mousePosition">Specifies the position of the mouse pointer.</param>
		public DiagramEventArgs(Point mousePosition)
		{
			this.mousePosition = mousePosition;
		}

		/// <summary>
		/// Gets or sets the position of the mouse pointer.
		/// </summary>
		public Point MousePosition
		{
			get
			{
				return mousePosition;
			}
			set
			{
				mousePosition = value;
			}
		}
	}
}
