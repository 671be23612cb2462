using System.Collections.ObjectModel;
using IxvoTran.DataViews.Wpf;

/// <summary>
/// Base of the view models that resource allocations belong to (activities and resources).
/// </summary>
internal abstract class AllocatingViewModel : ViewModelBase
{
	protected readonly ObservableCollection<IResourceAllocationViewModel> allocations = new ObservableCollection<IResourceAllocationViewModel>();

	public void AddResourceAllocation(IResourceAllocationViewModel allocation)
	{
		if (!allocations.Contains(allocation))
			allocations.Add(allocation);
	}

	/// <summary>
	/// Removes the allocation and returns the index it had, or -1.
	/// </summary>
	public int RemoveResourceAllocation(IResourceAllocationViewModel allocation)
	{
		int position = allocations.IndexOf(allocation);
		if (position != -1)
			allocations.RemoveAt(position);
		return position;
	}
}
