using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Args.cs (other platform's copy), ported to GDI+ types.
	/// <summary>
	/// Provides data for link validation related events, such as LinkCreating, LinkChanging and LinkChangingEdge.
	/// </summary>
	public class LinkValidationEventArgs : LinkEventArgs
	{
		/// <summary>
		/// Constructs an object with specified link instance.
		/// </summary>
		/// <param name="link">The link.</param>
		public LinkValidationEventArgs(DiagramLink link) : this(link, new PointF(), -1, null, -1, -1)
		{ }
		/// <summary>
		/// Constructs an object with the specified arguments.
		/// </summary>
		/// <param name="link">The link.</param>
		/// <param name="mousePosition">The mouse position.</param>
		/// <param name="adjustmentHandle">The adjustment handle.</param>
		/// <param name="node">The node.</param>
		/// <param name="anchorIndex">The anchor point index.</param>
		/// <param name="tableRow">The table row.</param>
		public LinkValidationEventArgs(DiagramLink link, PointF mousePosition, int adjustmentHandle, DiagramNode node, int anchorIndex, int tableRow)
			: base(link, mousePosition, adjustmentHandle)
		{
			// The defaults are -1 for no anchor point, -1 for no table row, a null node and an
			// empty selection rectangle.
			this.anchorIndex = anchorIndex;
			this.tableRow = tableRow;
			this.node = node;
			cancel = false;
			cancelDrag = false;
			selectionRectangle = RectangleF.Empty;
		}
		/// <summary>
		/// Constructs an object with the specified link and selection rectangle.
		/// </summary>
		/// <param name="link">The link.</param>
		/// <param name="selectionRectangle">The selection rectangle.</param>
		public LinkValidationEventArgs(DiagramLink link, RectangleF selectionRectangle)
			: this(link)
		{
			this.selectionRectangle = selectionRectangle;
		}

		private DiagramNode node;
		private bool cancel;
		private bool cancelDrag;
		private int anchorIndex;
		private int tableRow;
		private RectangleF selectionRectangle;

		/// <summary>
		/// Instructs Diagram that the operation associated with this event
		/// should be canceled. If this method is called, no other event except
		/// operation end event is fired.
		/// </summary>
		public void CancelDrag()
		{
			// Cannot be undone: nothing sets the flag back to false, so once it is set the drag
			// stays canceled.
			cancelDrag = true;
		}

		/// <summary>
		/// Read by the diagram after the handler returns, to stop the drag separately from the
		/// Cancel property.
		/// </summary>
		internal bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		/// <summary>
		/// Gets the node over which the test is being performed.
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
				// While the origin is being dragged, the node under the pointer stands in for the
				// link's current origin. Returns null when there is no link.
				if (ChangingOrigin)
					return node;
				else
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
				// While the destination is being dragged, the node under the pointer stands in for
				// the current destination. Returns null when there is no link.
				if (Link != null && ChangingDestination)
					return node;
				else
					return Link == null ? null : Link.Destination;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the link will be created or modified.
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
		/// Gets the anchor point index of newly created link. The property returns
		/// -1 if there is no anchor point determined for the event.
		/// </summary>
		public int AnchorIndex
		{
			get
			{
				return anchorIndex;
			}
		}

		/// <summary>
		/// Gets the row in a TableNode where the link would be associated. The
		/// property is valid during creation, and editing of the origin.
		/// </summary>
		public int TableRow
		{
			get
			{
				return tableRow;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the origin node of this link is being changed.
		/// </summary>
		public bool ChangingOrigin
		{
			get
			{
				// Handle 0 is the first control point, which is the origin end.
				return AdjustmentHandle == 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the destination node of this link is being changed.
		/// </summary>
		public bool ChangingDestination
		{
			get
			{
				// The last control point is the destination end. Link must not be null here,
				// unlike in Origin and Destination. For a link with 4 control points, handle 3
				// means the destination is changing.
				return AdjustmentHandle == Link.ControlPoints.Count - 1;
			}
		}

		/// <summary>
		/// Gets the bounds of the selection rectangle.
		/// </summary>
		public RectangleF SelectionRectangle
		{
			get { return selectionRectangle; }
		}
	}
}
