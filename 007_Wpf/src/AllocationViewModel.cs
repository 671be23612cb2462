using System;
using System.ComponentModel;
using IxvoTran.DataViews.Wpf;

/// <summary>
/// The view model of an allocation data item. The activity and resource are those given, or
/// else those the data item names (the Activity and Resource properties of a built-in
/// <see cref="ResourceAllocation"/> or of any data item); the period is read through the
/// project's allocation paths.
/// </summary>
internal class AllocationViewModel : ViewModelBase, IResourceAllocationViewModel
{
	readonly object model;
	readonly ModelAccessor accessor;
	readonly IActivityViewModel activity;
	readonly IResourceViewModel resource;
	int index;

	internal AllocationViewModel(ResourceAllocation allocation, ProjectViewModel project, IResourceViewModel resource, IActivityViewModel activity)
		: this((object)allocation, project, resource, activity)
	{
	}

	internal AllocationViewModel(object model, ProjectViewModel project, IResourceViewModel resource, IActivityViewModel activity)
	{
		this.model = model;
		bool builtIn = model is ResourceAllocation;
		accessor = new ModelAccessor(model, project.valueConverter);
		accessor.Bind(ModelAccessor.ActivityProperty, null, "Activity", "Activity");
		accessor.Bind(ModelAccessor.ResourceProperty, null, "Resource", "Resource");
		accessor.Bind(ModelAccessor.StartProperty, project.allocationStartPath, builtIn ? "StartTime" : null, "StartTime");
		accessor.Bind(ModelAccessor.EndProperty, null, builtIn ? "EndTime" : null, "EndTime");
		accessor.Bind(ModelAccessor.DurationProperty, project.allocationDurationPath, null, "Duration");
		accessor.ValueChanged += (s, e) =>
		{
			if (e.PropertyName == "Start")
				RaisePropertyChanged("StartTime");
			else if (e.PropertyName == "End" || e.PropertyName == "Duration")
				RaisePropertyChanged("EndTime");
		};

		if (activity != null)
			accessor.SetValue(ModelAccessor.ActivityProperty, activity.Model);
		else
			activity = project.FindActivityViewModel(accessor.GetValue(ModelAccessor.ActivityProperty));
		if (resource != null)
			accessor.SetValue(ModelAccessor.ResourceProperty, resource.Model);
		else
			resource = project.FindResourceViewModel(accessor.GetValue(ModelAccessor.ResourceProperty));

		this.activity = activity;
		this.resource = resource;
	}

	public object Model
	{
		get { return model; }
	}

	public IActivityViewModel Activity
	{
		get { return activity; }
	}

	public IResourceViewModel Resource
	{
		get { return resource; }
	}

	public DateTime StartTime
	{
		get { return accessor.GetDate(ModelAccessor.StartProperty); }
		set
		{
			TimeSpan duration = Duration;
			accessor.SetValue(ModelAccessor.StartProperty, value);
			if (!accessor.IsBound(ModelAccessor.DurationProperty))
				accessor.SetValue(ModelAccessor.EndProperty, value + duration);
		}
	}

	public DateTime EndTime
	{
		get { return accessor.GetEndTime(); }
		set { accessor.SetEndTime(value); }
	}

	public TimeSpan Duration
	{
		get { return EndTime - StartTime; }
		set { EndTime = StartTime + value; }
	}

	public int Index
	{
		get { return index; }
		set
		{
			if (index == value)
				return;
			index = value;
			RaisePropertyChanged("Index");
		}
	}
}
