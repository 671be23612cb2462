using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf.Commands
{
	/// <summary>
	/// Represents a command that adds or removes pages to a container.
	/// </summary>
	/// <remarks>
	/// The <b>ContainerPagesCmd</b> class represents a <see cref="Command">Command</see> that modifies the
	/// pages associated with a container shape.
	/// </remarks>
	public class ContainerPagesCmd : Command
	{
		PagedContainerNode container;
		List<ContainerPage> oldPages;
		List<ContainerPage> newPages;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerPagesCmd" /> class.
		/// </summary>
		/// <param name="container">The <see cref="PagedContainerNode">PagedContainerNode</see> to create a command for.</param>
		public ContainerPagesCmd(PagedContainerNode container) : base(ResourceStrings.GetString(9794))
		{
			this.container = container;
			// The snapshot is taken at construction, so the command must be created before the
			// pages change; a copy keeps later edits to the live list from altering it.
			this.oldPages = new List<ContainerPage>(container.Pages);
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="undoEnabled">Indicates whether undo is enabled or not.</param>
		protected internal override void Execute(bool undoEnabled)
		{
			// Execute runs after the change, so the container's current pages become the redo
			// state.
			this.newPages = new List<ContainerPage>(container.Pages);

			foreach (Command arg in SubCommands)
				arg.Execute(undoEnabled);
		}

		/// <summary>
		/// Undoes the result of the <see cref="Execute" /> method.
		/// </summary>
		protected internal override void Undo()
		{
			// A fresh copy is assigned so that later edits to the container's list never alter the
			// stored snapshot and undo stays repeatable.
			container.Pages = new List<ContainerPage>(oldPages);

			// Sub-commands are undone in reverse order of execution so that each one sees the
			// state it left behind.
			for (int i = SubCommands.Count - 1; i >= 0; i--)
				SubCommands[i].Undo();

			Context.Document.OnUndo(this);
		}

		/// <summary>
		/// Reexecutes the <see cref="Execute" /> method.
		/// </summary>
		protected internal override void Redo()
		{
			container.Pages = new List<ContainerPage>(newPages);

			foreach (Command arg in SubCommands)
				arg.Redo();

			Context.Document.OnRedo(this);
		}
	}
}
