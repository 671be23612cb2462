namespace IxvoTran.Diagramming.Wpf.Commands
{
	/// <summary>
	/// Represents a command that changes the current page of a container.
	/// </summary>
	/// <remarks>
	/// The <b>PageContainerCmd</b> class represents a <see cref="Command">Command</see> that modifies the
	/// current page of a container shape.
	/// </remarks>
	public class PageContainerCmd : Command
	{
		PagedContainerNode container;
		ContainerPage oldPage;
		ContainerPage newPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="PageContainerCmd" /> class.
		/// </summary>
		/// <param name="container">The <see cref="PagedContainerNode">PagedContainerNode</see> to create a command for.</param>
		public PageContainerCmd(PagedContainerNode container) : base(ResourceStrings.GetString(10102))
		{
			this.container = container;
			// The shown page is captured at construction, so the command must be created before
			// the page is switched.
			this.oldPage = container.CurrentPage;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="undoEnabled">Indicates whether undo is enabled or not.</param>
		protected internal override void Execute(bool undoEnabled)
		{
			// Read after the switch, this is the page that redo shows again.
			this.newPage = container.CurrentPage;

			foreach (Command arg in SubCommands)
				arg.Execute(undoEnabled);
		}

		/// <summary>
		/// Undoes the result of the <see cref="Execute" /> method.
		/// </summary>
		protected internal override void Undo()
		{
			// The stored page is shown again with true as the second argument, the same call redo
			// makes.
			container.Show(oldPage, true);

			// Reverse order mirrors execution so later sub-commands are undone first.
			for (int i = SubCommands.Count - 1; i >= 0; i--)
				SubCommands[i].Undo();

			Context.Document.OnUndo(this);
		}

		/// <summary>
		/// Reexecutes the <see cref="Execute" /> method.
		/// </summary>
		protected internal override void Redo()
		{
			container.Show(newPage, true);

			foreach (Command arg in SubCommands)
				arg.Redo();

			Context.Document.OnRedo(this);
		}
	}
}
