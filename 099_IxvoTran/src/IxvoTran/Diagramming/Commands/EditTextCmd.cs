namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// Sets the text of an in-place editable object (a node, link, label or table cell) and keeps
	/// the old text for undo. Written from its caller, DiagramView.EndEdit, which runs it through
	/// Diagram.ExecuteCommand.
	/// </summary>
	public class EditTextCmd : Command
	{
		public EditTextCmd(InplaceEditable item, string newText)
			: base(typeof(EditTextCmd).Name)
		{
			this.item = item;
			this.newText = newText;
			this.oldText = item.GetTextToEdit();
		}

		protected internal override void Execute(bool undoEnabled)
		{
			item.SetEditedText(newText);

			foreach (Command cmd in SubCommands)
				cmd.Execute(undoEnabled);
		}

		protected internal override void Undo()
		{
			for (int i = SubCommands.Count - 1; i >= 0; i--)
				SubCommands[i].Undo();

			item.SetEditedText(oldText);
			if (Context != null)
				Context.Document.RaiseActionUndone(this);
		}

		protected internal override void Redo()
		{
			item.SetEditedText(newText);

			foreach (Command cmd in SubCommands)
				cmd.Redo();
			if (Context != null)
				Context.Document.RaiseActionRedone(this);
		}

		internal override DiagramItem __n061561183fa6cbfe57e03444()
		{
			return item as DiagramItem;
		}

		/// <summary>
		/// Gets the object whose text the command sets.
		/// </summary>
		public InplaceEditable Item
		{
			get { return item; }
		}

		private InplaceEditable item;
		private string oldText;
		private string newText;
	}
}
