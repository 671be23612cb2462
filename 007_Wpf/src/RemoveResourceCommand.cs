using IxvoTran.DataViews.Wpf;

/// <summary>
/// Removes a resource with its allocations; the result is the index it had.
/// </summary>
internal class RemoveResourceCommand : Command
{
	IResourceViewModel viewModel;

	internal RemoveResourceCommand(ProjectViewModel project, IResourceViewModel viewModel)
		: base(project)
	{
		this.viewModel = viewModel;
	}

	internal int Result { get; private set; }

	internal override void Execute()
	{
		Result = Project.DoRemoveResource(viewModel);
	}

	internal override void Undo()
	{
		if (Result != -1)
			Project.AddResource(viewModel, Result);
	}

	internal override void Redo()
	{
		Execute();
	}
}
