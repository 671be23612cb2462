using IxvoTran.DataViews.Wpf;

/// <summary>
/// Creates an activity (a subactivity of parent when given) at the index, -1 for the end.
/// </summary>
internal class CreateActivityCommand : Command
{
	IActivityViewModel parent;
	int index;

	internal CreateActivityCommand(ProjectViewModel project, IActivityViewModel parent, int index)
		: base(project)
	{
		this.parent = parent;
		this.index = index;
	}

	internal IActivityViewModel Result { get; private set; }

	internal override void Execute()
	{
		Result = Project.DoCreateActivity(parent, index);
	}

	internal override void Undo()
	{
		if (Result != null)
			Project.DoRemoveActivity(Result);
	}

	internal override void Redo()
	{
		if (Result != null)
			Project.AddActivity(Result, index);
	}
}
