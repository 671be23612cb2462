using IxvoTran.DataViews.Wpf;

/// <summary>
/// Creates a resource.
/// </summary>
internal class CreateResourceCommand : Command
{
	internal CreateResourceCommand(ProjectViewModel project)
		: base(project)
	{
	}

	internal IResourceViewModel Result { get; private set; }

	internal override void Execute()
	{
		Result = Project.DoCreateResource();
	}

	internal override void Undo()
	{
		if (Result != null)
			Project.DoRemoveResource(Result);
	}

	internal override void Redo()
	{
		if (Result != null)
			Project.AddResource(Result, -1);
	}
}
