using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using IxvoTran.DataViews.Wpf;

/// <summary>
/// The view model of a resource data item and the allocations made of it. CollectionChanged
/// relays the changes of the data item's own allocation list when that list is observable.
/// </summary>
internal class ResourceViewModel : AllocatingViewModel, IResourceViewModel
{
	readonly object model;

	internal ResourceViewModel(Resource resource, ProjectViewModel project)
		: this((object)resource, project)
	{
	}

	internal ResourceViewModel(object model, ProjectViewModel project)
	{
		this.model = model;
		Resource resource = model as Resource;
		INotifyCollectionChanged modelAllocations = resource != null ? resource.Allocations as INotifyCollectionChanged : null;
		if (modelAllocations != null)
			modelAllocations.CollectionChanged += (s, e) => { if (CollectionChanged != null) CollectionChanged(this, e); };
	}

	public event NotifyCollectionChangedEventHandler CollectionChanged;

	public object Model
	{
		get { return model; }
	}

	public IEnumerable<IResourceAllocationViewModel> Allocations
	{
		get { return allocations; }
	}
}
