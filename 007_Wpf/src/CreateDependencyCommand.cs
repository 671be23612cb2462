using IxvoTran.DataViews.Wpf;

/// <summary>
/// Creates a dependency from one activity to another.
/// </summary>
internal class CreateDependencyCommand : Command
{
	IActivityViewModel from;
	IActivityViewModel to;

	internal CreateDependencyCommand(ProjectViewModel project, IActivityViewModel from, IActivityViewModel to)
		: base(project)
	{
		this.from = from;
		this.to = to;
	}

	internal IDependencyViewModel Result { get; private set; }

	internal override void Execute()
	{
		Result = Project.DoCreateDependency(from, to);
	}

	internal override void Undo()
	{
		if (Result != null)
			Project.DoRemoveDependency(Result);
	}

	internal override void Redo()
	{
		if (Result != null)
			Project.AddDependency(Result, -1);
	}
}
