using IxvoTran.DataViews.Wpf;

/// <summary>
/// Removes an activity with its subactivities; the result is the index it had.
/// </summary>
internal class RemoveActivityCommand : Command
{
	IActivityViewModel viewModel;

	internal RemoveActivityCommand(ProjectViewModel project, IActivityViewModel viewModel)
		: base(project)
	{
		this.viewModel = viewModel;
	}

	internal int Result { get; private set; }

	internal override void Execute()
	{
		Result = Project.DoRemoveActivity(viewModel);
	}

	internal override void Undo()
	{
		if (Result != -1)
			Project.AddActivity(viewModel, Result);
	}

	internal override void Redo()
	{
		Execute();
	}
}
