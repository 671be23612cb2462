namespace IxvoTran.Diagramming.Wpf.Commands
{
	/// <summary>
	/// Records adding an item to the diagram.
	/// </summary>
	public class AddItemCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the AddItemCmd class.
		/// </summary>
		public AddItemCmd(DiagramItem item)
			: base(typeof(AddItemCmd).Name)
		{
			this.item = item;
		}

		/// <summary>Gets the added item.</summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		/// <summary>
		/// Keeps the state the item has right after it was added, restored on redo.
		/// </summary>
		internal void SetNewState()
		{
			newState = item.SaveState();
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			Diagram diagram = GetDiagram(item);
			if (diagram != null)
			{
				diagram = item.Parent ?? diagram;
				diagram.RemoveItem(item);
				removedFrom = diagram;
			}
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			Diagram diagram = removedFrom ?? GetDiagram(item);
			if (diagram != null)
			{
				diagram.InsertItem(item);
				if (newState != null)
					item.RestoreState(newState);
			}
			base.Redo();
		}

		private DiagramItem item;
		private DiagramItemState newState;
		private Diagram removedFrom;
	}

	/// <summary>
	/// Removes an item from the diagram, with the links of a removed node; undo puts them back.
	/// </summary>
	public class RemoveItemCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the RemoveItemCmd class.
		/// </summary>
		public RemoveItemCmd(DiagramItem item)
			: base(typeof(RemoveItemCmd).Name)
		{
			this.item = item;
		}

		/// <summary>Gets the item the command removes.</summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		/// <summary>
		/// Removes the item, and first the links of a node.
		/// </summary>
		protected internal override void Execute(bool undoEnabled)
		{
			diagram = GetDiagram(item);
			if (diagram == null)
				return;
			DiagramNode node = item as DiagramNode;
			if (node != null)
			{
				foreach (DiagramLink link in node.GetAllLinks())
				{
					if (removedLinks.Contains(link) || link.Parent != diagram)
						continue;
					removedLinks.Add(link);
					linkStates.Add(link.SaveState());
					diagram.RemoveItem(link);
				}
			}
			itemState = item.SaveState();
			diagram.RemoveItem(item);
			base.Execute(undoEnabled);
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			if (diagram == null)
				return;
			diagram.InsertItem(item);
			if (itemState != null)
				item.RestoreState(itemState);
			for (int i = 0; i < removedLinks.Count; i++)
			{
				diagram.InsertItem(removedLinks[i]);
				removedLinks[i].RestoreState(linkStates[i]);
			}
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			if (diagram == null)
				return;
			foreach (DiagramLink link in removedLinks)
				diagram.RemoveItem(link);
			diagram.RemoveItem(item);
			base.Redo();
		}

		private readonly DiagramItem item;
		private Diagram diagram;
		private DiagramItemState itemState;
		private readonly System.Collections.Generic.List<DiagramLink> removedLinks = new System.Collections.Generic.List<DiagramLink>();
		private readonly System.Collections.Generic.List<DiagramItemState> linkStates = new System.Collections.Generic.List<DiagramItemState>();
	}

	/// <summary>
	/// Records a change of an item's state (bounds, points, rotation).
	/// </summary>
	public class ModifyItemCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the ModifyItemCmd class; the item's current state is
		/// the one undo restores.
		/// </summary>
		public ModifyItemCmd(DiagramItem item)
			: base(typeof(ModifyItemCmd).Name)
		{
			this.item = item;
			oldState = item.SaveState();
		}

		/// <summary>
		/// Initializes a new instance of the ModifyItemCmd class for a modification already done:
		/// oldState is the state before it, the item's current state the one redo restores.
		/// </summary>
		internal ModifyItemCmd(DiagramItem item, DiagramItemState oldState)
			: base(typeof(ModifyItemCmd).Name)
		{
			this.item = item;
			this.oldState = oldState ?? item.SaveState();
			newState = item.SaveState();
		}

		/// <summary>
		/// Sets the diagram the command is recorded in.
		/// </summary>
		internal void SetOldState(CommandContext context)
		{
			Context = context;
		}

		/// <summary>
		/// Keeps the item's new state, restored on redo.
		/// </summary>
		protected internal override void Execute(bool undoEnabled)
		{
			newState = item.SaveState();
			base.Execute(undoEnabled);
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			item.RestoreState(oldState);
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			if (newState != null)
				item.RestoreState(newState);
			base.Redo();
		}

		private DiagramItem item;
		private DiagramItemState oldState;
		private DiagramItemState newState;
	}

	/// <summary>
	/// Records adding a group to the diagram.
	/// </summary>
	public class AddGroupCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the AddGroupCmd class.
		/// </summary>
		public AddGroupCmd(DiagramItem mainItem, Group group, bool cloned)
			: base(typeof(AddGroupCmd).Name)
		{
			this.mainItem = mainItem;
			this.group = group;
			this.cloned = cloned;
		}

		/// <inheritdoc/>
		protected internal override void Execute(bool undoEnabled)
		{
			if (group.MainItem != mainItem)
				group.SetMainItem(mainItem);
			if (group.Parent != null && !group.Parent.Groups.Contains(group))
				group.Parent.Groups.Add(group);
			base.Execute(undoEnabled);
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			if (group.Parent != null)
				group.Parent.DetachGroup(group);
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			Execute(true);
		}

		private DiagramItem mainItem;
		private Group group;
		private bool cloned;
	}

	/// <summary>
	/// Records removing a group from the diagram.
	/// </summary>
	public class RemoveGroupCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the RemoveGroupCmd class.
		/// </summary>
		public RemoveGroupCmd(DiagramItem mainItem, Group group)
			: base(typeof(RemoveGroupCmd).Name)
		{
			this.mainItem = mainItem;
			this.group = group;
			saved = new Group(group);
		}

		/// <inheritdoc/>
		protected internal override void Execute(bool undoEnabled)
		{
			diagram = group.Parent;
			if (diagram != null)
				diagram.DetachGroup(group);
			base.Execute(undoEnabled);
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			group.SetMainItem(mainItem);
			foreach (Group.Attachment attachment in saved.Attachments)
				group.InternalAttach(attachment.Clone(), true);
			if (diagram != null && !diagram.Groups.Contains(group))
				diagram.Groups.Add(group);
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			Execute(true);
		}

		private DiagramItem mainItem;
		private Group group;
		private Group saved;
		private Diagram diagram;
	}

	/// <summary>
	/// Records resizing a table column.
	/// </summary>
	public class ResizeTableColumnCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the ResizeTableColumnCmd class for a column object of the table.
		/// </summary>
		public ResizeTableColumnCmd(TableNode table, TableNode.Column column)
			: this(table, table.Columns.IndexOf(column))
		{
		}

		/// <summary>
		/// Initializes a new instance of the ResizeTableColumnCmd class; the column's current
		/// width is the one undo restores.
		/// </summary>
		public ResizeTableColumnCmd(TableNode table, int column)
			: base(typeof(ResizeTableColumnCmd).Name)
		{
			this.table = table;
			this.column = column;
			oldWidth = table.Columns[column].Width;
			oldBounds = table.Bounds;
		}

		/// <inheritdoc/>
		protected internal override void Execute(bool undoEnabled)
		{
			newWidth = table.Columns[column].Width;
			newBounds = table.Bounds;
			base.Execute(undoEnabled);
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			table.Columns[column].Width = oldWidth;
			table.SetBounds(oldBounds, true, true);
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			table.Columns[column].Width = newWidth;
			table.SetBounds(newBounds, true, true);
			base.Redo();
		}

		private TableNode table;
		private int column;
		private double oldWidth, newWidth;
		private System.Windows.Rect oldBounds, newBounds;
	}

	/// <summary>
	/// Records resizing a table row.
	/// </summary>
	public class ResizeTableRowCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the ResizeTableRowCmd class for a row object of the table.
		/// </summary>
		public ResizeTableRowCmd(TableNode table, TableNode.Row row)
			: this(table, table.Rows.IndexOf(row))
		{
		}

		/// <summary>
		/// Initializes a new instance of the ResizeTableRowCmd class; the row's current height
		/// is the one undo restores.
		/// </summary>
		public ResizeTableRowCmd(TableNode table, int row)
			: base(typeof(ResizeTableRowCmd).Name)
		{
			this.table = table;
			this.row = row;
			oldHeight = table.Rows[row].Height;
			oldBounds = table.Bounds;
		}

		/// <inheritdoc/>
		protected internal override void Execute(bool undoEnabled)
		{
			newHeight = table.Rows[row].Height;
			newBounds = table.Bounds;
			base.Execute(undoEnabled);
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			table.Rows[row].Height = oldHeight;
			table.SetBounds(oldBounds, true, true);
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			table.Rows[row].Height = newHeight;
			table.SetBounds(newBounds, true, true);
			base.Redo();
		}

		private TableNode table;
		private int row;
		private double oldHeight, newHeight;
		private System.Windows.Rect oldBounds, newBounds;
	}

	/// <summary>
	/// Records scrolling a table's rows.
	/// </summary>
	public class ScrollTableCmd : Command
	{
		/// <summary>
		/// Initializes a new instance of the ScrollTableCmd class; the table's current first
		/// shown row is the one undo restores.
		/// </summary>
		public ScrollTableCmd(TableNode table)
			: base(typeof(ScrollTableCmd).Name)
		{
			this.table = table;
			oldRow = table.CurrentScrollRow;
		}

		/// <inheritdoc/>
		protected internal override void Execute(bool undoEnabled)
		{
			newRow = table.CurrentScrollRow;
			base.Execute(undoEnabled);
		}

		/// <inheritdoc/>
		protected internal override void Undo()
		{
			base.Undo();
			table.CurrentScrollRow = oldRow;
		}

		/// <inheritdoc/>
		protected internal override void Redo()
		{
			table.CurrentScrollRow = newRow;
			base.Redo();
		}

		private TableNode table;
		private int oldRow, newRow;
	}
}
