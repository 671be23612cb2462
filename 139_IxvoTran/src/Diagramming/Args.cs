using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Markup;
namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Provides data for link validation related events, such as LinkCreating, LinkChanging and LinkChangingEdge.
    /// </summary>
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

    /// <summary>
    /// Provides data for one of the node validation events such as MovingNode, ResizingNode, DeletingNode and CreatingNode.
    /// </summary>
    public class NodeValidationEventArgs : NodeEventArgs
    {
        /// <summary>
        /// Constructs a NodeValidationEventArgs objects with the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        public NodeValidationEventArgs(DiagramNode node) : this(node, new Point(), AdjustmentHandles.None)
        { }

        /// <summary>
        /// Constructs a NodeValidationEventArgs objects with the specified node, mouse position and adjustment handle.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="mousePosition">The mouse position.</param>
        /// <param name="adjustmentHandle">The adjustment handle.</param>
        public NodeValidationEventArgs(DiagramNode node, Point mousePosition, AdjustmentHandles adjustmentHandle)
            : base(node, mousePosition, adjustmentHandle)
        {
            // An empty rectangle stands for a selection rectangle that was not supplied.
            selectionRectangle = Rect.Empty;
            cancel = false;
            cancelDrag = false;
        }

        /// <summary>
        /// Constructs a NodeValidationEventArgs objects with the specified node and selection rectangle.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="selectionRectangle">The selection rectangle.</param>
        public NodeValidationEventArgs(DiagramNode node, Rect selectionRectangle)
            : this(node)
        {
            this.selectionRectangle = selectionRectangle;
        }

        private Rect selectionRectangle;
        private bool cancel;
        private bool cancelDrag;

        /// <summary>
        /// Instructs Diagram that the operation associated with this event
        /// should be canceled. If this method is called, no other event except
        /// operation end event is fired.
        /// </summary>
        public void CancelDrag()
        {
            // Cannot be undone: nothing clears this flag once it is set.
            cancelDrag = true;
        }

        internal bool ShouldCancelDrag()
        {
            return cancelDrag;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the node will be moved, resized,
        /// deleted or created.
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
        /// Gets the bounds of the selection rectangle.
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
    /// Provides data about common mouse action on the Diagram.
    /// </summary>
    public class DiagramEventArgs : System.EventArgs
    {

        /// <summary>
        /// Gets the position of the mouse pointer at the time the
        /// event occurred.
        /// </summary>
        public Point MousePosition { get => mousePosition; set => mousePosition = value; }

        private Point mousePosition;

        /// <summary>
        /// Gets the button that caused the event.
        /// </summary>
        public MouseButton MouseButton { get => mouseButton; set => mouseButton = value; }

        /// <summary>
        /// Constructs a DiagramEventArgs object with the specified mouse button and mouse position.
        /// </summary>
        /// <param name="mouseButton">The mouse button.</param>
        /// <param name="mousePosition">The mouse position in device independent pixels.</param>
        public DiagramEventArgs(MouseButton mouseButton, Point mousePosition)
        {
            this.mousePosition = mousePosition;
            this.MouseButton = mouseButton;
        }
        private MouseButton mouseButton;
    }

    /// <summary>
    /// Provides data for the InplaceEditorOpening and InplaceEditorClosed events.
    /// </summary>
    public class InPlaceEditEventArgs : EventArgs
    {
        private TextBox textBox;
        /// <summary>
        /// Gets the TextBox control used for editing.
        /// </summary>
        public TextBox TextBox
        {
            get
            {
                return textBox;
            }
        }

        private InplaceEditable item;
        /// <summary>
        /// Gets a reference to the item whose text is being edited.
        /// </summary>
        public InplaceEditable Item
        {
            get
            {
                return item;
            }
        }

        /// <summary>
        /// Gets a reference to the node whose text is being edited.
        /// </summary>
        public DiagramNode Node
        {
            get 
            {
                // Null when the edited item is not a node, for example link or cell text.
                if (item is DiagramNode)
                    return item as DiagramNode;

                return null;
            }
        }

        internal InPlaceEditEventArgs(InplaceEditable item, TextBox textBox)
        {
            this.item = item;
            this.textBox = textBox;
        }
    }

    /// <summary>
    /// Provides data for the NodeTextEdited event of a DiagramNode object.
    /// </summary>
    public class EditNodeTextEventArgs : EventArgs
    {
        private DiagramNode node;
        private string oldText;
        private string newText;

        /// <summary>
        /// Initializes a new instance of the EditNodeTextEventArgs class.
        /// </summary>
        /// <param name="node">The DiagramNode object whose text has been edited.</param>
        /// <param name="oldText">The old text of the DiagramNode object.</param>
        /// <param name="newText">The new text of the DiagramNode object.</param>
        public EditNodeTextEventArgs(DiagramNode node, string oldText, string newText)
        {
            this.node = node;
            this.oldText = oldText;
            this.newText = newText;
        }

        /// <summary>
        /// Gets the old text of the DiagramNode object.
        /// </summary>
        public string OldText
        {
            get
            {
                return oldText;
            }
        }

        /// <summary>
        /// Gets the new text of the DiagramNode object.
        /// </summary>
        public string NewText
        {
            get
            {
                return newText;
            }
        }

        /// <summary>
        /// Gets the DiagramNode object whose text has been edited.
        /// </summary>
        public DiagramNode Node
        {
            get
            {
                return node;
            }
        }
    }

    /// <summary>
    /// Provides data for the LinkTextEdited event of a DiagramLink object.
    /// </summary>
    public class EditLinkTextEventArgs : EventArgs
    {
        private DiagramLink link;
        private string oldText;
        private string newText;

        /// <summary>
        /// Initializes a new instance of the EditLinkTextEventArgs class.
        /// </summary>
        /// <param name="link">The DiagramLink object whose text has been edited.</param>
        /// <param name="oldText">The old text of the DiagramLink object.</param>
        /// <param name="newText">The new text of the DiagramLink object.</param>
        public EditLinkTextEventArgs(DiagramLink link, string oldText, string newText)
        {
            this.link = link;
            this.oldText = oldText;
            this.newText = newText;
        }

        /// <summary>
        /// Gets the old text of the DiagramLink object.
        /// </summary>
        public string OldText
        {
            get
            {
                return oldText;
            }
        }

        /// <summary>
        /// Gets the new text of the DiagramLink object.
        /// </summary>
        public string NewText
        {
            get
            {
                return newText;
            }
        }

        /// <summary>
        /// Gets the DiagramLink object whose text has been edited.
        /// </summary>
        public DiagramLink Link
        {
            get
            {
                return link;
            }
        }
    }

    /// <summary>
    /// Provides data for the table cell action events.
    /// </summary>
    public class CellEventArgs : EventArgs
    {
        private Cell cell;
        private Point mousePosition;
        private int column;
        private int row;

        /// <summary>
        /// Creates an instance of the CellEventArgs class.
        /// </summary>
        /// <param name="cell">The cell the action is performed on.</param>
        /// <param name="mousePosition">The position of the mouse cursor in device independent pixels at the time the action was performed.</param>
        /// <param name="column">The column the cell belongs to.</param>
        /// <param name="row">The row the cell belongs to.</param>
        public CellEventArgs(Cell cell, Point mousePosition, int column, int row)
        {
            this.cell = cell;
            this.mousePosition = mousePosition;
            this.column = column;
            this.row = row;
        }

        /// <summary>
        /// Gets the table that contains the cell the action is performed on.
        /// </summary>
        public TableNode Table
        {
            // Reads the table from the cell on every call, so it reflects the cell's current
            // table, and the cell must not be null.
            get
            {
                return cell.Table;
            }
        }

        /// <summary>
        /// Gets the cell the action is performed on.
        /// </summary>
        public Cell Cell
        {
            get
            {
                return cell;
            }
        }

        /// <summary>
        /// Gets the coordinates of the mouse pointer at the time the action was performed.
        /// </summary>
        public Point MousePosition
        {
            get
            {
                return mousePosition;
            }
        }

        /// <summary>
        /// Gets the column the cell belongs to.
        /// </summary>
        public int Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Gets the row the cell belongs to.
        /// </summary>
        public int Row
        {
            get
            {
                return row;
            }
        }
    }

    /// <summary>
    /// Provides data for a validation event.
    /// </summary>
    public class ValidationEventArgs : EventArgs
    {
        private bool cancel;
        private bool cancelDrag;

        /// <summary>
        /// The mouse position in device independent pixels.
        /// </summary>
        public Point MousePosition { get => mousePosition; set => mousePosition = value; }

        /// <summary>
        /// Constructs an instance of the ValidationEventArgs class.
        /// </summary>
        /// <param name="mousePosition">The mouse position in device independent pixels.</param>
        public ValidationEventArgs(Point mousePosition)
        {
            // Both flags start false, so the operation goes ahead unless a handler sets one of
            // them.
            MousePosition = mousePosition;
            cancel = false;
            cancelDrag = false;
        }

        /// <summary>
        /// Instructs Diagram that the operation associated with this event
        /// should be canceled. If this method is called, no other event except
        /// operation end event is fired.
        /// </summary>
        public void CancelDrag()
        {
            // Separate from Cancel: this stops the whole drag, and the flag is never cleared once
            // it is set.
            cancelDrag = true;
        }

        internal bool ShouldCancelDrag()
        {
            return cancelDrag;
        }

        /// <summary>
        /// Gets or sets a value indicating whether event will be canceled.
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
        private Point mousePosition;
    }

    /// <summary>
    /// Provides data about a DiagramItem event.
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        /// <summary>
        /// Stored as a UIElement, so SetItem can replace it with an element that is not a
        /// DiagramItem.
        /// </summary>
        private UIElement item;
        private int index;

        /// <summary>
        /// Gets the index of the item, or -1 if no index has been set.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        public UIElement Item
        {
            get
            {
                return item;
            }
        }

        /// <summary>
        /// Constructs an instance of the ItemEventArgs class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemEventArgs(DiagramItem item)
        {
            this.item = item;
            // -1 means no index has been set; SetIndex provides one later.
            index = -1;
        }

        /// <summary>
        /// Lets the diagram swap the element after the event object has been built; handlers see
        /// only the getter.
        /// </summary>
        internal void SetItem(UIElement newItem)
        {
            item = newItem;
        }

        internal void SetIndex(int newIndex)
        {
            index = newIndex;
        }
    }

    /// <summary>
    /// Provides data about a container action event.
    /// </summary>
    public class ContainerChildEventArgs : NodeEventArgs
    {
        private ContainerNode container;

        /// <summary>
        /// Initializes a new instance of the ContainerChildEventArgs class.
        /// </summary>
        /// <param name="node">The child node.</param>
        /// <param name="container">The container associated with the child node.</param>
        public ContainerChildEventArgs(ContainerNode container, DiagramNode node)
            : base(node)
        {
            this.container = container;
        }

        /// <summary>
        /// Gets or sets the container associated with the node that is the subject of the event.
        /// </summary>
        public ContainerNode Container
        {
            get
            {
                return container;
            }
            // Settable so a handler can redirect which container the node goes to.
            set
            {
                container = value;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Formats the node and the container using their own string forms.
            return string.Format("Node: {0}, Container: {1}", Node, container);
        }
    }

    /// <summary>
    /// Provides data for an undo event.
    /// </summary>
    public class UndoEventArgs : EventArgs
    {
        private Command command;

        /// <summary>
        /// Constructs an instance of the UndoEventArgs class.
        /// </summary>
        /// <param name="command">The command which was or will be undone.</param>
        public UndoEventArgs(Command command)
        {
            this.command = command;
        }

        /// <summary>
        /// Gets the command which was or will be undone.
        /// </summary>
        public Command Command
        {
            get
            {
                return command;
            }
        }
    }
    /// <summary>
    /// Provides data for a diagram page event.
    /// </summary>
    public class DiagramPageEventArgs : EventArgs
    {
        private DiagramPage diagramPage;

        /// <summary>
        /// Constructs an instance of the DiagramPageEventArgs class.
        /// </summary>
        /// <param name="diagramPage">The diagram page.</param>
        public DiagramPageEventArgs(DiagramPage diagramPage)
        {
            this.diagramPage = diagramPage;
        }

        /// <summary>
        /// Gets the diagram page.
        /// </summary>
        public DiagramPage DiagramPage
        {
            get
            {
                return diagramPage;
            }
        }
    }

    /// <summary>
    /// Provides data for a diagram page validation event.
    /// </summary>
    public class DiagramPageValidationEventArgs : DiagramPageEventArgs
    {
        private bool cancel;

        /// <summary>
        /// Constructs an instance of the DiagramPageValidationEventArgs class.
        /// </summary>
        /// <param name="diagramPage">The diagram page.</param>
        public DiagramPageValidationEventArgs(DiagramPage diagramPage) : base(diagramPage)
        {
            // Starts not canceled; a handler sets Cancel to stop the page operation.
            cancel = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether event will be canceled.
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
    }

}
