/*
 * Records a change of a paged container's active page so it can be undone. The old page is read
 * when the command is built and the new page when Execute runs, so the page switch must happen
 * between those two steps. Undo and Redo both call SetActivePage with the saved page before
 * handling sub-commands.
 */
namespace IxvoTran.Diagramming.Commands
{
	public class PageContainerCmd : Command
	{
		public PageContainerCmd(PagedContainerNode container)
			: base(Command.BuiltInTitles.kug)
		{
			this.container = container;
			oldPage = container.CurrentPage;
		}

		
		protected internal override void Execute(bool undoEnabled)
		{
			newPage = container.CurrentPage;

			foreach (Command subCmd in SubCommands)
				subCmd.Execute(undoEnabled);
		}

		protected internal override void Undo()
		{
			container.SetActivePage(oldPage, true);

			for (int i=SubCommands.Count-1; i>=0; i--)
				SubCommands[i].Undo();

			Context.Document.RaiseActionUndone(this);
		}


		protected internal override void Redo()
		{
			container.SetActivePage(newPage, true);

			foreach (Command subCmd in SubCommands)
				subCmd.Redo();

			Context.Document.RaiseActionRedone(this);
		}
	
		PagedContainerNode container;
		ContainerPage oldPage;
		ContainerPage newPage;
	}
}
