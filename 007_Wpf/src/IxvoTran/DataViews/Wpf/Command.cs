namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// An undoable change of a project, kept in its undo history.
	/// </summary>
	public abstract class Command
	{
		internal Command(ProjectViewModel project)
		{
			Project = project;
		}

		/// <summary>
		/// The project the command changes.
		/// </summary>
		internal ProjectViewModel Project { get; private set; }

		/// <summary>
		/// Makes the change.
		/// </summary>
		internal abstract void Execute();

		/// <summary>
		/// Reverts the change.
		/// </summary>
		internal abstract void Undo();

		/// <summary>
		/// Makes the change again after it was undone.
		/// </summary>
		internal abstract void Redo();
	}
}
