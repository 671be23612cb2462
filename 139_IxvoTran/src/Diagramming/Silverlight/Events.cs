using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents event arguments raised after a node's text has changed.
	/// </summary>
	public class EditNodeTextEventArgs : EventArgs
	{
		private DiagramNode node;
		private string oldText;
		private string newText;

		/// <summary>
		/// Initializes a new instance of the EditNodeTextEventArgs class.
		/// </summary>
		/// <param name="node">The node whose text has changed.</param>
		/// <param name="oldText">The old text of the node.</param>
		/// <param name="newText">The new text of the node.</param>
		public EditNodeTextEventArgs(DiagramNode node, string oldText, string newText)
		{
			this.node = node;
			this.oldText = oldText;
			this.newText = newText;
		}

		/// <summary>
		/// Gets the old text of the node.
		/// </summary>
		public string OldText
		{
			get
			{
				return oldText;
			}
		}

		/// <summary>
		/// Gets the new text of the node.
		/// </summary>
		public string NewText
		{
			get
			{
				return newText;
			}
		}

		/// <summary>
		/// Gets the node whose text is changed.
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
	/// Represents event arguments raised after a link's text has changed.
	/// </summary>
	public class EditLinkTextEventArgs : EventArgs
	{
		private DiagramLink link;
		private string oldText;
		private string newText;

		/// <summary>
		/// Initializes a new instance of the EditLinkTextEventArgs class.
		/// </summary>
		/// <param name="link">The link whose text has changed.</param>
		/// <param name="oldText">The old text of the link.</param>
		/// <param name="newText">The new text of the link.</param>
		public EditLinkTextEventArgs(DiagramLink link, string oldText, string newText)
		{
			this.link = link;
			this.oldText = oldText;
			this.newText = newText;
		}

		/// <summary>
		/// Gets the old text of the link.
		/// </summary>
		public string OldText
		{
			get
			{
				return oldText;
			}
		}

		/// <summary>
		/// Gets the new text of the link.
		/// </summary>
		public string NewText
		{
			get
			{
				return newText;
			}
		}

		/// <summary>
		/// Gets the link whose text is changed.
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
	/// Represents event arguments raised for table node cell operations.
	/// </summary>
	public class CellEventArgs : EventArgs
	{
		private Cell cell;
		private Point mousePosition;
		private int column;
		private int row;

		/// <summary>
		/// Initializes a new CellEventArgs instance.
		/// </summary>
		/// <param name="cell">Specifies the cell that raised the event.</param>
		/// <param name="mousePosition">Specifies the mouse pointer position.</param>
		/// <param name="column">Specifies the index of the column of the cell that raised the event.</param>
		/// <param name="row">Specifies the index of the row of the cell that raised the event.</param>
		public CellEventArgs(Cell cell, Point mousePosition, int column, int row)
		{
			this.cell = cell;
			this.mousePosition = mousePosition;
			this.column = column;
			this.row = row;
		}

		/// <summary>
		/// Gets the table node that the cell belongs to.
		/// </summary>
		public TableNode Table
		{
			// Throws when the args were built with a null cell.
			get { return cell.Table; }
		}

		/// <summary>
		/// Gets the cell that raised the event.
		/// </summary>
		public Cell Cell
		{
			get { return cell; }
		}

		/// <summary>
		/// Gets the mouse pointer position of the cell that triggered the event.
		/// </summary>
		public Point MousePosition
		{
			get { return mousePosition; }
		}

		/// <summary>
		/// Gets the index of the column of the cell that triggered the event.
		/// </summary>
		public int Column
		{
			get { return column; }
		}

		/// <summary>
		/// Gets the index of the row of the cell that triggered the event.
		/// </summary>
		public int Row
		{
			get { return row; }
		}
	}

	/// <summary>
	/// Represents event arguments raised for diagram
	/// items when a validation in needed to be done.
	/// </summary>
	public class ValidationEventArgs : EventArgs
	{
		private bool cancel;
		private bool cancelDrag;

		/// <summary>
		/// Creates a new instance of <b>ValidationEventArgs</b>.
		/// </summary>
		/// <param name="mousePosition">Specifies the current position of the mouse pointer.</param>
		public ValidationEventArgs(Point mousePosition)
		{
			// Assigns the auto-property, which starts at the default point until this runs.
			MousePosition = mousePosition;
			cancel = false;
			cancelDrag = false;
		}

		/// <summary>
		/// Cancels the current mouse drag.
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
		/// Gets or sets the position of the mouse pointer.
		/// </summary>
		public Point MousePosition { get; set; }
	}

	/// <summary>
	/// Represents event arguments for item creation events.
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		private UIElement item;
		private int index;

		/// <summary>
		/// Initializes a new ItemEventArgs instance.
		/// </summary>
		/// <param name="item">Specifies the item of the event.</param>
		public ItemEventArgs(DiagramItem item)
		{
			this.item = item;
			// -1 until SetIndex is called with the item's position in the collection.
			this.index = -1;
		}

		/// <summary>
		/// Lets the raiser replace the item after construction, so handlers may see a different
		/// element than the one passed in.
		/// </summary>
		internal void SetItem(UIElement newItem)
		{
			this.item = newItem;
		}

		internal void SetIndex(int newIndex)
		{
			this.index = newIndex;
		}

		/// <summary>
		/// Gets the item of the event.
		/// </summary>
		public UIElement Item
		{
			get { return item; }
		}

		/// <summary>
		/// Gets the index of the item in the Nodes collection.
		/// </summary>
		public int Index
		{
			get { return index; }
		}
	}

	/// <summary>
	/// Represents event arguments for assigning and removing nodes to and from containers.
	/// </summary>
	public class ContainerChildEventArgs : NodeEventArgs
	{
		/// <summary>
		/// Settable, so a handler can redirect which container is used.
		/// </summary>
		private ContainerNode container;

		/// <summary>
		/// Creates a new instance of ContainerChildEventArgs.
		/// </summary>
		/// <param name="container">Specifies the container node to which a node will be added or from which a node will be removed.</param>
		/// <param name="node">Specifies the node that will be added to or removed from the container.</param>
		public ContainerChildEventArgs(ContainerNode container, DiagramNode node)
			: base(node)
		{
			this.container = container;
		}

		/// <summary>
		/// Gets or sets the container raising the event.
		/// </summary>
		public ContainerNode Container
		{
			get { return container; }
			set { container = value; }
		}

		/// <summary>
		/// Returns a string representation of the object.
		/// </summary>
		/// <returns>A string representation of the object.</returns>
		public override string ToString()
		{
			return string.Format("Node: {0}, Container: {1}", this.Node, this.container);
		}
	}

	/// <summary>
	/// Represents event arguments passed to UndoExecuted events.
	/// </summary>
	public class UndoEventArgs : EventArgs
	{
		private Command command;

		/// <summary>
		/// Initializes a new instance of UndoEventArgs.
		/// </summary>
		/// <param name="command">Command executed or unexecuted.</param>
		public UndoEventArgs(Command command)
		{
			this.command = command;
		}

		/// <summary>
		/// Gets the command being executed or unexecuted.
		/// </summary>
		public Command Command
		{
			get { return command; }
		}
	}
}
