using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// The link event arguments stand in no WPF copy; ported from 139's Silverlight
	// LinkEventArgs.cs and Args.cs (the same System.Windows types).

	/// <summary>
	/// Provides information about events that refer to a link.
	/// </summary>
	public class LinkEventArgs : System.EventArgs 
	{
		/// <summary>
		/// Left at its default unless the MouseButton overload is used.
		/// </summary>
		private MouseButton mouseButton;
		private DiagramLink link;
		private Point mousePosition;
		/// <summary>
		/// An integer handle index rather than an enum; 0 comes from the link-only constructor and
		/// -1 from the mouse-button constructor.
		/// </summary>
		private int adjustmentHandle;

		/// <summary>
		/// Initializes a new instance of the LinkEventArgs class.
		/// </summary>
		/// <param name="link"></param>
		public LinkEventArgs(DiagramLink link)
			: this(link, new Point(), 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the LinkEventArgs class.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="mousePosition"></param>
		/// <param name="adjustmentHandle"></param>
		public LinkEventArgs(DiagramLink link, Point mousePosition, int adjustmentHandle)
		{
			this.link = link;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = adjustmentHandle;
		}

		/// <summary>
		/// Initializes a new instance of the LinkEventArgs class.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="mousePosition"></param>
		/// <param name="mouseButton"></param>
		public LinkEventArgs(DiagramLink link, Point mousePosition, MouseButton mouseButton)
		{
			this.link = link;
			this.mousePosition = mousePosition;
			this.mouseButton = mouseButton;
			// -1 marks that no adjustment handle is involved, unlike the link-only constructor,
			// which passes 0.
			this.adjustmentHandle = -1;
		}

		/// <summary>
		/// Gets the pressed/released mouse button in case this event was
		/// triggered by mouse activity.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}

		/// <summary>
		/// Gets the link this event refers to.
		/// </summary>
		public DiagramLink Link
		{
			get { return link; }
		}

		/// <summary>
		/// Gets the mouse position in client coordinates, in case the event
		/// was triggered by mouse activity.
		/// </summary>
		public Point MousePosition
		{
			get { return mousePosition; }
			set { mousePosition = value; }
		}

		/// <summary>
		/// Gets the adjustment handle being manipulated, in case this event
		/// was fired during modification of an adjustment handle.
		/// </summary>
		public int AdjustmentHandle
		{
			// A handler must treat -1 as no handle; 0 can be either the first handle or the
			// link-only default.
			get { return adjustmentHandle; }
			set { adjustmentHandle = value; }
		}
	}

    /// <summary>
    /// Provides information about events that refer to a virtual link.
    /// </summary>
    public class VirtualLinkEventArgs : LinkEventArgs
    {
        /// <summary>
        /// Uses the link-only constructor, so MousePosition is the default point and
        /// AdjustmentHandle is 0.
        /// </summary>
        public VirtualLinkEventArgs(DiagramLink link, object dataItem)
            : base(link)
        {
            DataItem = dataItem;
        }

        /// <summary>
        /// Gets the data item associated with the virtual link.
        /// </summary>
        public object DataItem { get; set; }
    }

	public class LinkValidationEventArgs : LinkEventArgs
	{
	    /// <summary>
	    /// Constructs an object with specified link instance.
	    /// </summary>
	    /// <param name="link">The link.</param>
	    public LinkValidationEventArgs(DiagramLink link) : this(link, new Point(), -1, null, -1, -1)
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
	    public LinkValidationEventArgs(DiagramLink link, Point mousePosition, int adjustmentHandle, DiagramNode node, int anchorIndex, int tableRow)
	        : base(link, mousePosition, adjustmentHandle)
	    {
	        // The defaults are -1 for no anchor point, -1 for no table row, a null node and an
	        // empty selection rectangle.
	        this.anchorIndex = anchorIndex;
	        this.tableRow = tableRow;
	        this.node = node;
	        cancel = false;
	        cancelDrag = false;
	        selectionRectangle = Rect.Empty;
	    }
	    /// <summary>
	    /// Constructs an object with the specified link and selection rectangle.
	    /// </summary>
	    /// <param name="link">The link.</param>
	    /// <param name="selectionRectangle">The selection rectangle.</param>
	    public LinkValidationEventArgs(DiagramLink link, Rect selectionRectangle)
	        : this(link)
	    {
	        this.selectionRectangle = selectionRectangle;
	    }

	    private DiagramNode node;
	    private bool cancel;
	    private bool cancelDrag;
	    private int anchorIndex;
	    private int tableRow;
	    private Rect selectionRectangle;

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
	    public Rect SelectionRectangle
	    {
	        get { return selectionRectangle; }
	    }
	}
}
