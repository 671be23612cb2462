using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Diagramming.Wpf.Commands;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// The diagram's other event arguments stand in no WPF copy; ported from 139's Silverlight
	// Args.cs and 099's copies, on WPF types, with the members 025's raisers and handlers use.

	/// <summary>
	/// Provides data for diagram-wide mouse and drawing events.
	/// </summary>
	public class DiagramEventArgs : EventArgs
	{
		private Point mousePosition;
		private MouseButton mouseButton;
		private DrawingContext graphics;

		/// <summary>
		/// Initializes a new instance of the DiagramEventArgs class for a mouse event.
		/// </summary>
		public DiagramEventArgs(MouseButton mouseButton, Point mousePosition)
		{
			this.mouseButton = mouseButton;
			this.mousePosition = mousePosition;
		}

		/// <summary>
		/// Initializes a new instance of the DiagramEventArgs class for a drawing event.
		/// </summary>
		public DiagramEventArgs(DrawingContext graphics)
		{
			this.graphics = graphics;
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
		/// Gets or sets the mouse button that raised the event.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
			set { mouseButton = value; }
		}

		/// <summary>
		/// Gets the drawing context of a drawing event.
		/// </summary>
		public DrawingContext Graphics
		{
			get { return graphics; }
		}
	}

	/// <summary>
	/// Provides data for the event raised when an operation of the diagram fails.
	/// </summary>
	public class DiagramErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the DiagramErrorEventArgs class.
		/// </summary>
		public DiagramErrorEventArgs(Exception exception, string message)
		{
			Exception = exception;
			Message = message;
		}

		/// <summary>
		/// Gets the exception that was thrown.
		/// </summary>
		public Exception Exception { get; private set; }

		/// <summary>
		/// Gets a description of the failed operation.
		/// </summary>
		public string Message { get; private set; }
	}

	/// <summary>
	/// Provides data for the in-place editing events.
	/// </summary>
	public class InPlaceEditEventArgs : EventArgs
	{
		private TextBox textBox;
		private InplaceEditable item;

		internal InPlaceEditEventArgs(InplaceEditable item, TextBox textBox)
		{
			this.item = item;
			this.textBox = textBox;
		}

		/// <summary>
		/// Gets the text box used for editing.
		/// </summary>
		public TextBox TextBox
		{
			get { return textBox; }
		}

		/// <summary>
		/// Gets the edited object.
		/// </summary>
		public InplaceEditable Item
		{
			get { return item; }
		}

		/// <summary>
		/// Gets the edited node, or null when the edited object is not a node.
		/// </summary>
		public DiagramNode Node
		{
			get { return item as DiagramNode; }
		}
	}

	/// <summary>
	/// Provides data for the event raised when the text of a node is edited.
	/// </summary>
	public class EditNodeTextEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the EditNodeTextEventArgs class.
		/// </summary>
		public EditNodeTextEventArgs(DiagramNode node, string oldText, string newText)
		{
			Node = node;
			OldText = oldText;
			NewText = newText;
		}

		/// <summary>Gets the node.</summary>
		public DiagramNode Node { get; private set; }
		/// <summary>Gets the text before the edit.</summary>
		public string OldText { get; private set; }
		/// <summary>Gets the text after the edit.</summary>
		public string NewText { get; private set; }
	}

	/// <summary>
	/// Provides data for the event raised when the text of a link is edited.
	/// </summary>
	public class EditLinkTextEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the EditLinkTextEventArgs class.
		/// </summary>
		public EditLinkTextEventArgs(DiagramLink link, string oldText, string newText)
		{
			Link = link;
			OldText = oldText;
			NewText = newText;
		}

		/// <summary>Gets the link.</summary>
		public DiagramLink Link { get; private set; }
		/// <summary>Gets the text before the edit.</summary>
		public string OldText { get; private set; }
		/// <summary>Gets the text after the edit.</summary>
		public string NewText { get; private set; }
	}

	/// <summary>
	/// Provides data for the events that refer to a table cell.
	/// </summary>
	public class CellEventArgs : EventArgs
	{
		private TableNode.Cell cell;
		private Point mousePosition;
		private int column;
		private int row;

		/// <summary>
		/// Initializes a new instance of the CellEventArgs class.
		/// </summary>
		public CellEventArgs(TableNode.Cell cell, Point mousePosition, int column, int row)
		{
			this.cell = cell;
			this.mousePosition = mousePosition;
			this.column = column;
			this.row = row;
		}

		/// <summary>Gets the table of the cell.</summary>
		public TableNode Table
		{
			get { return cell != null ? cell.Table : null; }
		}

		/// <summary>Gets the cell.</summary>
		public TableNode.Cell Cell
		{
			get { return cell; }
		}

		/// <summary>Gets the mouse position in diagram coordinates.</summary>
		public Point MousePosition
		{
			get { return mousePosition; }
		}

		/// <summary>Gets the column index of the cell, or of the resized column.</summary>
		public int Column
		{
			get { return column; }
		}

		/// <summary>Gets the row index of the cell, or of the resized row.</summary>
		public int Row
		{
			get { return row; }
		}
	}

	/// <summary>
	/// Provides data for the validation events that refer to a table cell, row or column.
	/// </summary>
	public class CellValidationEventArgs : CellEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the CellValidationEventArgs class.
		/// </summary>
		public CellValidationEventArgs(TableNode.Cell cell, Point mousePosition, int column, int row)
			: base(cell, mousePosition, column, row)
		{
		}

		/// <summary>Gets or sets whether the operation is refused.</summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Provides data for the event raised when the text of a table cell is edited.
	/// </summary>
	public class EditCellTextEventArgs : CellEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the EditCellTextEventArgs class.
		/// </summary>
		public EditCellTextEventArgs(TableNode.Cell cell, string oldText, string newText)
			: base(cell, new Point(), cell != null ? cell.Column : -1, cell != null ? cell.Row : -1)
		{
			OldText = oldText;
			NewText = newText;
		}

		/// <summary>Gets the text before the edit.</summary>
		public string OldText { get; private set; }
		/// <summary>Gets the text after the edit.</summary>
		public string NewText { get; private set; }
	}

	/// <summary>
	/// Provides data for the events that refer to a diagram item, or to an element added to the
	/// diagram's item collections that is not an item yet (it is then hosted in a ControlNode).
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		private UIElement item;
		private int index;

		/// <summary>
		/// Initializes a new instance of the ItemEventArgs class.
		/// </summary>
		public ItemEventArgs(UIElement item)
		{
			this.item = item;
			index = -1;
		}

		/// <summary>Gets the item or element.</summary>
		public UIElement Item
		{
			get { return item; }
		}

		/// <summary>Gets the index of the item in its collection, or -1.</summary>
		public int Index
		{
			get { return index; }
			internal set { index = value; }
		}

		/// <summary>
		/// Reuses the arguments for another item, as the diagram does when it raises one event
		/// for each of several items.
		/// </summary>
		internal void ChangeItem(UIElement newItem)
		{
			item = newItem;
		}
	}

	/// <summary>
	/// Provides data for the events of a group collection.
	/// </summary>
	public class GroupEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the GroupEventArgs class.
		/// </summary>
		public GroupEventArgs(Group group)
		{
			Group = group;
			Index = -1;
		}

		/// <summary>Gets the group.</summary>
		public Group Group { get; internal set; }

		/// <summary>Gets the index at which the group is inserted, or -1.</summary>
		public int Index { get; internal set; }
	}

	/// <summary>
	/// Provides data for the events raised when the selection is drawn or modified.
	/// </summary>
	public class SelectionEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the SelectionEventArgs class.
		/// </summary>
		public SelectionEventArgs(Selection selection)
		{
			Selection = selection;
		}

		/// <summary>Gets the selection.</summary>
		public Selection Selection { get; private set; }
	}

	/// <summary>
	/// Provides data for the validation events of the selection.
	/// </summary>
	public class SelectionValidationEventArgs : SelectionEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the SelectionValidationEventArgs class.
		/// </summary>
		public SelectionValidationEventArgs(Selection selection, Point mousePosition, AdjustmentHandles adjustmentHandle)
			: base(selection)
		{
			MousePosition = mousePosition;
			AdjustmentHandle = adjustmentHandle;
		}

		/// <summary>Gets the mouse position in diagram coordinates.</summary>
		public Point MousePosition { get; private set; }
		/// <summary>Gets the handle being dragged.</summary>
		public AdjustmentHandles AdjustmentHandle { get; private set; }
		/// <summary>Gets or sets whether the operation is refused.</summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Provides data for the events of the undo manager.
	/// </summary>
	public class UndoEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the UndoEventArgs class.
		/// </summary>
		public UndoEventArgs(Command command)
		{
			Command = command;
		}

		/// <summary>Gets the command that was executed, undone or redone.</summary>
		public Command Command { get; private set; }
	}

	/// <summary>
	/// Provides data for the validation events of the undo manager.
	/// </summary>
	public class UndoValidationEventArgs : UndoEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the UndoValidationEventArgs class.
		/// </summary>
		public UndoValidationEventArgs(Command command)
			: base(command)
		{
		}

		/// <summary>Gets or sets whether the command is refused.</summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Provides data for the events raised when a link end moves to another anchor point.
	/// </summary>
	public class AnchorPointEventArgs : LinkEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the AnchorPointEventArgs class.
		/// </summary>
		public AnchorPointEventArgs(DiagramLink link, DiagramNode node, int anchorIndex)
			: base(link)
		{
			Node = node;
			AnchorIndex = anchorIndex;
		}

		/// <summary>Gets the node at the link end.</summary>
		public DiagramNode Node { get; private set; }
		/// <summary>Gets the index of the anchor point, or -1.</summary>
		public int AnchorIndex { get; private set; }
	}

	/// <summary>
	/// Provides data for the event that lets the application choose the item at a point.
	/// </summary>
	public class HitTestEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the HitTestEventArgs class.
		/// </summary>
		public HitTestEventArgs(Point mousePosition)
		{
			MousePosition = mousePosition;
		}

		/// <summary>Gets the tested point in diagram coordinates.</summary>
		public Point MousePosition { get; private set; }
		/// <summary>Gets or sets the item found at the point.</summary>
		public DiagramItem HitItem { get; set; }
	}

	/// <summary>
	/// Provides data for the event raised when an item of an unknown class is loaded.
	/// </summary>
	public class InstantiateItemEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the InstantiateItemEventArgs class.
		/// </summary>
		public InstantiateItemEventArgs(string itemClass)
		{
			ItemClass = itemClass;
		}

		/// <summary>Gets the class name written in the file.</summary>
		public string ItemClass { get; private set; }
		/// <summary>Gets or sets the item the application creates for the class.</summary>
		public object Item { get; set; }
	}

	/// <summary>
	/// Provides data for the events raised when an item's Tag is written to or read from XML.
	/// </summary>
	public class SerializeTagEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the SerializeTagEventArgs class.
		/// </summary>
		public SerializeTagEventArgs(XmlElement representation, object obj, object tag, string propertyName, XmlPersistContext context)
		{
			Representation = representation;
			Object = obj;
			Tag = tag;
			PropertyName = propertyName;
			Context = context;
		}

		/// <summary>Gets the XML element that holds the tag.</summary>
		public XmlElement Representation { get; private set; }
		/// <summary>Gets the object whose tag is serialized.</summary>
		public object Object { get; private set; }
		/// <summary>Gets or sets the tag.</summary>
		public object Tag { get; set; }
		/// <summary>Gets the name of the property that holds the tag, if any.</summary>
		public string PropertyName { get; private set; }
		/// <summary>Gets the persistence context.</summary>
		public XmlPersistContext Context { get; private set; }
		/// <summary>Gets or sets whether the handler serialized the tag.</summary>
		public bool Handled { get; set; }
	}

	/// <summary>
	/// Provides data for the events raised when an item's Tag is written to or read from JSON.
	/// </summary>
	public class JsonSerializeTagEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the JsonSerializeTagEventArgs class.
		/// </summary>
		public JsonSerializeTagEventArgs(JsonObject representation, object obj, object tag, string propertyName, JsonPersistContext context)
		{
			Representation = representation;
			Object = obj;
			Tag = tag;
			PropertyName = propertyName;
			Context = context;
		}

		/// <summary>Gets or sets the JSON object that holds the tag.</summary>
		public JsonObject Representation { get; set; }
		/// <summary>Gets the object whose tag is serialized.</summary>
		public object Object { get; private set; }
		/// <summary>Gets or sets the tag.</summary>
		public object Tag { get; set; }
		/// <summary>Gets the name of the property that holds the tag, if any.</summary>
		public string PropertyName { get; private set; }
		/// <summary>Gets the persistence context.</summary>
		public JsonPersistContext Context { get; private set; }
		/// <summary>Gets or sets whether the handler serialized the tag.</summary>
		public bool Handled { get; set; }
	}

	/// <summary>
	/// Provides data for the custom drawing events of items.
	/// </summary>
	public class DrawItemEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the DrawItemEventArgs class.
		/// </summary>
		public DrawItemEventArgs(DiagramItem item, DrawingContext graphics, Rect bounds)
		{
			Item = item;
			Graphics = graphics;
			Bounds = bounds;
		}

		/// <summary>Gets the item being drawn.</summary>
		public DiagramItem Item { get; private set; }
		/// <summary>Gets the drawing context.</summary>
		public DrawingContext Graphics { get; private set; }
		/// <summary>Gets the bounds of the item in the drawing context's coordinates.</summary>
		public Rect Bounds { get; private set; }
	}

	/// <summary>
	/// Provides data for the custom drawing events of nodes.
	/// </summary>
	public class DrawNodeEventArgs : DrawItemEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the DrawNodeEventArgs class.
		/// </summary>
		public DrawNodeEventArgs(DiagramNode node, DrawingContext graphics, Rect bounds)
			: base(node, graphics, bounds)
		{
		}

		/// <summary>Gets the node being drawn.</summary>
		public DiagramNode Node
		{
			get { return (DiagramNode)Item; }
		}
	}

	/// <summary>
	/// Provides data for the custom drawing events of links.
	/// </summary>
	public class DrawLinkEventArgs : DrawItemEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the DrawLinkEventArgs class.
		/// </summary>
		public DrawLinkEventArgs(DiagramLink link, DrawingContext graphics, Rect bounds)
			: base(link, graphics, bounds)
		{
		}

		/// <summary>Gets the link being drawn.</summary>
		public DiagramLink Link
		{
			get { return (DiagramLink)Item; }
		}
	}

	/// <summary>
	/// Provides data for the custom drawing event of table cells.
	/// </summary>
	public class DrawCellEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the DrawCellEventArgs class.
		/// </summary>
		public DrawCellEventArgs(TableNode.Cell cell, DrawingContext graphics, Rect bounds)
		{
			Cell = cell;
			Graphics = graphics;
			Bounds = bounds;
		}

		/// <summary>Gets the cell being drawn.</summary>
		public TableNode.Cell Cell { get; private set; }
		/// <summary>Gets the drawing context.</summary>
		public DrawingContext Graphics { get; private set; }
		/// <summary>Gets the bounds of the cell.</summary>
		public Rect Bounds { get; private set; }
	}

	/// <summary>
	/// Provides data for the custom drawing event of anchor points.
	/// </summary>
	public class DrawAnchorPointEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the DrawAnchorPointEventArgs class.
		/// </summary>
		public DrawAnchorPointEventArgs(DiagramNode node, AnchorPoint anchorPoint, DrawingContext graphics, Point location)
		{
			Node = node;
			AnchorPoint = anchorPoint;
			Graphics = graphics;
			Location = location;
		}

		/// <summary>Gets the node of the anchor point.</summary>
		public DiagramNode Node { get; private set; }
		/// <summary>Gets the anchor point.</summary>
		public AnchorPoint AnchorPoint { get; private set; }
		/// <summary>Gets the drawing context.</summary>
		public DrawingContext Graphics { get; private set; }
		/// <summary>Gets the location of the anchor point.</summary>
		public Point Location { get; private set; }
	}

	/// <summary>
	/// Provides data for the validation event of tree view items.
	/// </summary>
	public class TreeItemValidationEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the TreeItemValidationEventArgs class.
		/// </summary>
		public TreeItemValidationEventArgs(TreeViewItem item)
		{
			Item = item;
		}

		/// <summary>Gets the tree view item.</summary>
		public TreeViewItem Item { get; private set; }
		/// <summary>Gets or sets whether the operation is refused.</summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Provides data for the events that refer to a control hosted in the diagram.
	/// </summary>
	public class ControlNodeEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the ControlNodeEventArgs class.
		/// </summary>
		public ControlNodeEventArgs(DiagramNode node, UIElement control)
		{
			Node = node;
			Control = control;
		}

		/// <summary>Gets the node hosting the control.</summary>
		public DiagramNode Node { get; private set; }
		/// <summary>Gets the hosted control.</summary>
		public UIElement Control { get; private set; }
	}

	/// <summary>
	/// Provides data for the event raised when a node hosting a control is copied.
	/// </summary>
	public class CopyHostedControlEventArgs : ControlNodeEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the CopyHostedControlEventArgs class.
		/// </summary>
		public CopyHostedControlEventArgs(DiagramNode node, UIElement control)
			: base(node, control)
		{
		}

		/// <summary>Gets or sets the copy of the control the application creates.</summary>
		public UIElement Copy { get; set; }
	}

	/// <summary>
	/// Provides data for the event raised when the shape of a link changes.
	/// </summary>
	public class LinkShapeEventArgs : LinkEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the LinkShapeEventArgs class.
		/// </summary>
		public LinkShapeEventArgs(DiagramLink link, LinkShape oldShape, LinkShape newShape)
			: base(link)
		{
			OldShape = oldShape;
			NewShape = newShape;
		}

		/// <summary>Gets the shape before the change.</summary>
		public LinkShape OldShape { get; private set; }
		/// <summary>Gets the shape after the change.</summary>
		public LinkShape NewShape { get; private set; }
	}

	/// <summary>
	/// Provides data for the event raised when a property of a diagram item changes.
	/// </summary>
	public class ItemPropertyChangedEventArgs : ItemEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the ItemPropertyChangedEventArgs class.
		/// </summary>
		public ItemPropertyChangedEventArgs(DiagramItem item, string propertyName)
			: base(item)
		{
			PropertyName = propertyName;
		}

		/// <summary>Gets the name of the changed property.</summary>
		public string PropertyName { get; private set; }
	}
}
