namespace IxvoTran.Diagramming.Commands
{
	/// <summary>
	/// A command made of the commands recorded between UndoManager.StartComposite and
	/// CommitComposite; they are undone and redone as one. Written from the composite operations
	/// its callers start (Diagram.StartCompositeOperation, CommitCompositeOperation).
	/// </summary>
	public class CompositeCmd : Command
	{
		public CompositeCmd(string title)
			: base(title)
		{
		}
	}
}
