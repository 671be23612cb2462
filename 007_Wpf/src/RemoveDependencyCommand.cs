using IxvoTran.DataViews.Wpf;

/// <summary>
/// Removes a dependency; the result is the index it had.
/// </summary>
internal class RemoveDependencyCommand : Command
{
	IDependencyViewModel viewModel;

	internal RemoveDependencyCommand(ProjectViewModel project, IDependencyViewModel viewModel)
		: base(project)
	{
		this.viewModel = viewModel;
	}

	internal int Result { get; private set; }

	internal override void Execute()
	{
		Result = Project.DoRemoveDependency(viewModel);
	}

	internal override void Undo()
	{
		if (Result != -1)
			Project.AddDependency(viewModel, Result);
	}

	internal override void Redo()
	{
		Execute();
	}
}
