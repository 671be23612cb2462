namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// Records that an item was added to the diagram: undo takes it out again, redo puts it back.
	/// Written for the diagram's own add path (Diagram.AddItem records it while undo is enabled),
	/// beside its counterpart RemoveItemCmd.
	/// </summary>
	public class AddItemCmd : Command
	{
		public AddItemCmd(DiagramItem item)
			: base(typeof(AddItemCmd).Name)
		{
			this.item = item;
		}

		protected internal override void Undo()
		{
			for (int i = SubCommands.Count - 1; i >= 0; i--)
				SubCommands[i].Undo();

			Diagram diagram = Context != null ? Context.Document : item.Parent;
			if (diagram != null)
			{
				diagram.InternalRemove(item, true);
				diagram.RaiseActionUndone(this);
			}
		}

		protected internal override void Redo()
		{
			Diagram diagram = Context != null ? Context.Document : item.Parent;
			if (diagram != null)
			{
				diagram.InnerAddNoActionDiag(item, true);
				diagram.RaiseActionRedone(this);
			}

			foreach (Command cmd in SubCommands)
				cmd.Redo();
		}

		internal override DiagramItem __n061561183fa6cbfe57e03444()
		{
			return item;
		}

		/// <summary>
		/// Gets the added item.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		private DiagramItem item;
	}
}
