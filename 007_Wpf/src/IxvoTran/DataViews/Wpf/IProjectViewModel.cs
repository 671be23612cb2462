namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The view model of a project: its activities, dependencies, resources and allocations.
	/// </summary>
	public interface IProjectViewModel
	{
	}
}
