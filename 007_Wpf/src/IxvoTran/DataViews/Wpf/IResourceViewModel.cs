using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The view model of a resource: a row of the resource chart with the allocations made of it.
	/// CollectionChanged relays changes of the data item's own allocation list, when it is observable.
	/// </summary>
	public interface IResourceViewModel : INotifyPropertyChanged, INotifyCollectionChanged
	{
		object Model { get; }
		IEnumerable<IResourceAllocationViewModel> Allocations { get; }
		void AddResourceAllocation(IResourceAllocationViewModel allocation);

		/// <summary>
		/// Removes the allocation and returns the index it had, or -1.
		/// </summary>
		int RemoveResourceAllocation(IResourceAllocationViewModel allocation);
	}
}
