using IxvoTran.DataViews.Wpf;

/// <summary>
/// Allocates a resource to an activity for the activity's period.
/// </summary>
internal class CreateResourceAllocationCommand : Command
{
	IResourceViewModel resource;
	IActivityViewModel activity;

	internal CreateResourceAllocationCommand(ProjectViewModel project, IResourceViewModel resource, IActivityViewModel activity)
		: base(project)
	{
		this.resource = resource;
		this.activity = activity;
	}

	internal IResourceAllocationViewModel Result { get; private set; }

	internal override void Execute()
	{
		Result = Project.DoCreateResourceAllocation(resource, activity);
	}

	internal override void Undo()
	{
		if (Result != null)
		{
			int activityIndex, resourceIndex;
			Project.DoRemoveResourceAllocation(Result, out activityIndex, out resourceIndex);
		}
	}

	internal override void Redo()
	{
		if (Result != null)
			Project.AddResourceAllocation(Result, -1, -1);
	}
}
