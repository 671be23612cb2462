namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// Records that an item was removed from the diagram: undo puts it back with the links it
	/// had, redo removes it again. Written from its callers (Diagram.RemoveItem records it while
	/// undo is enabled; RedimTableCmd replays the RemoveItemCmd subcommands of the links a
	/// deleted row took with it).
	/// </summary>
	public class RemoveItemCmd : Command
	{
		public RemoveItemCmd(DiagramItem item)
			: base(typeof(RemoveItemCmd).Name)
		{
			this.item = item;
		}

		protected internal override void Execute(bool undoEnabled)
		{
			// The links of a removed node go with it; they are captured first so that undo can
			// bring them back after the node.
			DiagramNode node = item as DiagramNode;
			if (node != null)
				removedLinks = node.GetAllLinks().ToArray();

			Diagram diagram = Context != null ? Context.Document : item.Parent;
			if (diagram != null && item.Parent == diagram)
				diagram.InternalRemove(item, true);

			foreach (Command cmd in SubCommands)
				cmd.Execute(undoEnabled);
		}

		protected internal override void Undo()
		{
			for (int i = SubCommands.Count - 1; i >= 0; i--)
				SubCommands[i].Undo();

			Diagram diagram = Context != null ? Context.Document : null;
			if (diagram != null)
			{
				diagram.InnerAddNoActionDiag(item, true);
				if (removedLinks != null)
				{
					foreach (DiagramLink link in removedLinks)
						if (link.Parent != diagram)
							diagram.InnerAddNoActionDiag(link, true);
				}
				diagram.RaiseActionUndone(this);
			}
		}

		protected internal override void Redo()
		{
			Diagram diagram = Context != null ? Context.Document : item.Parent;
			if (diagram != null && item.Parent == diagram)
			{
				diagram.InternalRemove(item, true);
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
		/// Gets the removed item.
		/// </summary>
		public DiagramItem Item
		{
			get { return item; }
		}

		private DiagramItem item;
		private DiagramLink[] removedLinks;
	}
}
