using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
    #region ContainerChildEventArgs

    /// <summary>
    ///  Provides data for the ContainerChildInserted and ContainerChildRemoved events of the Diagram class.
    /// </summary>
    public class ContainerChildEventArgs : NodeEventArgs
	{
		private ContainerNode container;

		/// <summary>
		///  Initializes a new instance of the ContainerChildEventArgs class.
		/// </summary>
		/// <param name="container"> Reference to the container node.</param>
		/// <param name="node"> Reference to the inserted child node.</param>
		public ContainerChildEventArgs(ContainerNode container, DiagramNode node)
			: base(node)
		{
			this.container = container;
		}

		/// <summary>
		///  Gets or sets the ContainerNode  for which the event occurred.
		/// </summary>
		public ContainerNode Container
		{
			get { return this.container; }
			set { this.container = value; }
		}

		/// <summary>
		/// Converts the event information to string form.
		/// </summary>
		/// <returns>The string representation of the node and container information.</returns>
		public override string ToString()
		{
			// Formats the event as the child node followed by its container.
			return string.Format(StringDecoder.Lookup(39359), this.Node, this.container);
		}
	}

    #endregion


    #region NodeValidationEventArgs

    /// <summary>
    /// Provides data for the NodeCreating, NodeDropping and CanMove events
    /// of the Diagram class.
    /// </summary>
    public class NodeValidationEventArgs : NodeEventArgs
    {
        private RectangleF selectionRectangle;
        private bool cancel;
        private bool cancelDrag;

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeValidationEventArgs"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public NodeValidationEventArgs(DiagramNode node)
#if MAUI
            : this(node, PointF.Empty, AdjustmentHandles.None)
#else
            : this(node, Point.Empty, AdjustmentHandles.None)
#endif
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeValidationEventArgs"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="mousePosition">The mouse position.</param>
        /// <param name="adjustmentHandle">The handle.</param>
        public NodeValidationEventArgs(DiagramNode node, PointF mousePosition,
            AdjustmentHandles adjustmentHandle)
            : base(node, mousePosition, adjustmentHandle)
        {
            // All flags start cleared, so an operation goes ahead unless a handler sets Cancel or
            // calls CancelDrag.
            selectionRectangle = RectangleF.Empty;
            cancel = false;
            cancelDrag = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeValidationEventArgs"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="selectionRectangle">The selection rectangle.</param>
        public NodeValidationEventArgs(DiagramNode node, RectangleF selectionRectangle)
            : this(node)
        {
            // Set after the chained constructor, which first resets the rectangle to empty.
            this.selectionRectangle = selectionRectangle;
        }

        /// <summary>
        /// Cancels the current dragging operation.
        /// </summary>
        public void CancelDrag()
        {
            // Separate from Cancel: this only stops the drag in progress, and once set it stays
            // set for this event.
            this.cancelDrag = true;
        }

        /// <summary>
        /// Checks whether to cancel the dragging operation.
        /// </summary>
        public bool ShouldCancelDrag()
        {
            // Read back after handlers run to decide whether the drag should stop.
            return this.cancelDrag;
        }

        /// <summary>
        /// Gets or sets whether to cancel the operation.
        /// </summary>
        /// <value><c>true</c> if the operation will be canceled; otherwise, <c>false</c>.</value>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        /// <summary>
        /// Gets the selection rectangle.
        /// </summary>
        /// <value>The get selection rectangle.</value>
        public RectangleF SelectionRectangle
        {
            get { return selectionRectangle; }
        }

        /// <summary>
        /// Gets or sets the override bounds.
        /// </summary>
        /// <value>The override bounds.</value>
        public RectangleF OverrideBounds
        {
            get { return overrideBounds; }
            set { overrideBounds = value; }
        }

		/// <summary>
		/// Empty until a handler assigns bounds; an empty rectangle is what marks that no override
		/// was given.
		/// </summary>
		RectangleF overrideBounds = RectangleF.Empty;
    }

    #endregion


    #region ControlPointEventArgs

    /// <summary>
    ///  Contains arguments passed to a control point change event
    /// </summary>
    public class ControlPointEventArgs : EventArgs
	{
		private ShapeControlPoint controlPoint;
		private ShapeNode node;
		private ShapeFormulaParam oldValue;
		private ShapeFormulaParam newValue;

		/// <summary>
		///  Initializes a new instance of the ControlPointEventArgs class.
		/// </summary>
		public ControlPointEventArgs(
			ShapeControlPoint controlPoint,
			ShapeNode node,
			ShapeFormulaParam oldValue,
			ShapeFormulaParam newValue)
		{
			// Assigned through the properties; the values are kept as given, with no null checks.
			this.ControlPoint = controlPoint;
			this.Node = node;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		#region Properties

		/// <summary>
		///  Gets or sets the control point that was changed.
		/// </summary>
		public ShapeControlPoint ControlPoint
		{
			get { return controlPoint; }
			set { controlPoint = value; }
		}

		/// <summary>
		///  Gets or sets the node that the control point belongs to.
		/// </summary>
		public ShapeNode Node
		{
			get { return node; }
			set { node = value; }
		}

		/// <summary>
		///  Gets or sets the old value of the formula for one of the coordinates
		///  of the control point.
		/// </summary>
		public ShapeFormulaParam OldValue
		{
			get { return oldValue; }
			set { oldValue = value; }
		}

		/// <summary>
		///  Gets or sets the new value of the formula for one of the coordinates
		///  of the control point.
		/// </summary>
		public ShapeFormulaParam NewValue
		{
			get { return newValue; }
			set { newValue = value; }
		}

		#endregion
	}

    #endregion


    #region CellValidationEventArgs

    /// <summary>
    /// Provides data for the CellClicking, CellEditing, CellMoving and CellResizing events
    /// of the Diagram class.
    /// </summary>
    public class CellValidationEventArgs : CellEventArgs
    {
        private bool cancel;
        private bool cancelDrag;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellValidationEventArgs"/> class.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="mouseButton">The mouse button.</param>
        /// <param name="mousePosition">The mouse position.</param>
        /// <param name="column">The column.</param>
        /// <param name="row">The row.</param>
        public CellValidationEventArgs(TableNode.Cell cell,
            MouseButton mouseButton, PointF mousePosition, int column, int row)
            : base(cell, mouseButton, mousePosition, column, row)
        {
            // Both flags start cleared, so the cell operation proceeds unless a handler cancels
            // it.
            this.cancel = false;
            this.cancelDrag = false;
        }

        /// <summary>
        /// Cancels the current dragging operation.
        /// </summary>
        public void CancelDrag()
        {
            // Once set it cannot be cleared from outside; IsDragCancelled reports it only inside
            // the library.
            this.cancelDrag = true;
        }

        /// <summary>
        /// Checks whether the dragging operation was cancelled.
        /// </summary>
        internal bool IsDragCancelled()
        {
            return this.cancelDrag;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CellValidationEventArgs"/> is cancel.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }

    #endregion


    #region GroupEventArgs
    
    /// <summary>
    /// Provides data for the GroupEditBegin/GroupEditEnd events.
    /// </summary>
    public class GroupEventArgs : EventArgs
    {
        private Group group;
        private int index;

        /// <summary>
        /// Initializes a new instance of the GroupEventArgs class.
        /// </summary>
        public GroupEventArgs(Group group)
        {
            this.group = group;
            // An index of -1 means none has been set; SetIndex supplies a real value later.
            this.index = -1;
        }

        /// <summary>
        /// Sets the group.
        /// </summary>
        internal void SetGroup(Group value)
        {
            // Internal setters let the same instance be reused for more than one group or index
            // while handlers see read-only properties.
            group = value;
        }

        /// <summary>
        /// Sets the index.
        /// </summary>
        internal void SetIndex(int value)
        {
            index = value;
        }


        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <value>The group.</value>
        public Group Group
        {
            get { return group; }
        }
        
        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get { return index; } }
    }

    #endregion


    #region RowEventArgs

    /// <summary>
    /// Specifies event information for IxvoTran.Diagramming.TableNode.Row related events.
    /// </summary>
    public class RowEventArgs : EventArgs
    {
        private TableNode table;
        private int rowIndex;

        /// <summary>
        /// Initializes a new instance of the RowEventArgs class.
        /// </summary>
        /// <param name="table">
        /// Reference to the table that the row belongs to.
        /// </param>
        /// <param name="rowIndex">
        /// Index of the row.
        /// </param>
        public RowEventArgs(TableNode table, int rowIndex)
        {
            this.table = table;
            // The index is not checked against the table's row count.
            this.rowIndex = rowIndex;
        }

        /// <summary>
        /// Gets the index of the row.
        /// </summary>
        public int RowIndex { get { return rowIndex; } }

        /// <summary>
        /// Gets the table that the row belongs to.
        /// </summary>
        public TableNode Table { get { return table; } }
    }

    #endregion
}
