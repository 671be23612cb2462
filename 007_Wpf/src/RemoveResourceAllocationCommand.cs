using IxvoTran.DataViews.Wpf;

/// <summary>
/// Removes an allocation of a resource to an activity.
/// </summary>
internal class RemoveResourceAllocationCommand : Command
{
	IResourceAllocationViewModel viewModel;
	int activityIndex;
	int resourceIndex;

	internal RemoveResourceAllocationCommand(ProjectViewModel project, IResourceAllocationViewModel viewModel)
		: base(project)
	{
		this.viewModel = viewModel;
	}

	internal override void Execute()
	{
		Project.DoRemoveResourceAllocation(viewModel, out activityIndex, out resourceIndex);
	}

	internal override void Undo()
	{
		Project.AddResourceAllocation(viewModel, activityIndex, resourceIndex);
	}

	internal override void Redo()
	{
		Execute();
	}
}
