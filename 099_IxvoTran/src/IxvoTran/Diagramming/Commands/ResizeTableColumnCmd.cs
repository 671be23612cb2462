using System.Drawing;
namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// Records the resize of a table column: it keeps the column's width and style and the
	/// table's bounds before the drag, and after it once the drag has ended. Written from its
	/// caller, ColumnResizeManipulator, which creates it at the first move and hands it to
	/// UndoManager.AddCommand at mouse up.
	/// </summary>
	public class ResizeTableColumnCmd : Command
	{
		public ResizeTableColumnCmd(TableNode tableNode, TableNode.Column column)
			: base(typeof(ResizeTableColumnCmd).Name)
		{
			this.tableNode = tableNode;
			this.column = column;
			oldWidth = column.Width;
			oldStyle = column.ColumnStyle;
			oldBounds = tableNode.Bounds;
		}

		private void CaptureFinalState()
		{
			if (finalCaptured)
				return;
			newWidth = column.Width;
			newStyle = column.ColumnStyle;
			newBounds = tableNode.Bounds;
			finalCaptured = true;
		}

		protected internal override void Execute(bool undoEnabled)
		{
			CaptureFinalState();

			foreach (Command cmd in SubCommands)
				cmd.Execute(undoEnabled);
		}

		protected internal override void Undo()
		{
			CaptureFinalState();
			for (int i = SubCommands.Count - 1; i >= 0; i--)
				SubCommands[i].Undo();

			column.Width = oldWidth;
			column.ColumnStyle = oldStyle;
			tableNode.SetBounds(oldBounds, true, true);
			if (Context != null)
				Context.Document.RaiseActionUndone(this);
		}

		protected internal override void Redo()
		{
			column.Width = newWidth;
			column.ColumnStyle = newStyle;
			tableNode.SetBounds(newBounds, true, true);

			foreach (Command cmd in SubCommands)
				cmd.Redo();
			if (Context != null)
				Context.Document.RaiseActionRedone(this);
		}

		internal override DiagramItem __n061561183fa6cbfe57e03444()
		{
			return tableNode;
		}

		private TableNode tableNode;
		private TableNode.Column column;
		private float oldWidth, newWidth;
		private ColumnStyle oldStyle, newStyle;
		private RectangleF oldBounds, newBounds;
		private bool finalCaptured;
	}
}
