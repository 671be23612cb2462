namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// Records a scroll of a table node: it keeps the top row before the scroll, and the top row
	/// after it once the scroll has run. Written from its caller, TableScrollManipulator, which
	/// creates it before scrolling and runs it through UndoManager.hmk afterwards.
	/// </summary>
	public class ScrollTableCmd : Command
	{
		public ScrollTableCmd(TableNode tableNode)
			: base(typeof(ScrollTableCmd).Name)
		{
			this.tableNode = tableNode;
			this.oldRow = tableNode.CurrentScrollRow;
		}

		protected internal override void Execute(bool undoEnabled)
		{
			newRow = tableNode.CurrentScrollRow;

			foreach (Command cmd in SubCommands)
				cmd.Execute(undoEnabled);
		}

		protected internal override void Undo()
		{
			for (int i = SubCommands.Count - 1; i >= 0; i--)
				SubCommands[i].Undo();

			tableNode.CurrentScrollRow = oldRow;
			if (Context != null)
				Context.Document.RaiseActionUndone(this);
		}

		protected internal override void Redo()
		{
			tableNode.CurrentScrollRow = newRow;

			foreach (Command cmd in SubCommands)
				cmd.Redo();
			if (Context != null)
				Context.Document.RaiseActionRedone(this);
		}

		internal override DiagramItem __n061561183fa6cbfe57e03444()
		{
			return tableNode;
		}

		/// <summary>
		/// Gets the scrolled table.
		/// </summary>
		public TableNode TableNode
		{
			get { return tableNode; }
		}

		private TableNode tableNode;
		private int oldRow;
		private int newRow;
	}
}
