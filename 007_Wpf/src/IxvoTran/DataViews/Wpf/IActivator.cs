namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// Creates the data items of new activities, dependencies, resources or allocations.
	/// </summary>
	public interface IActivator
	{
		object CreateInstance();
	}
}
