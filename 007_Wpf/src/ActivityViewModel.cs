using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using IxvoTran.DataViews.Wpf;

/// <summary>
/// The view model of an activity data item. A built-in <see cref="Activity"/> is read through its
/// properties and can hold subactivities; any other item through the project's activity paths.
/// A summary activity in <see cref="ScheduleMode.Auto"/> spans its subactivities.
/// </summary>
internal class ActivityViewModel : AllocatingViewModel, IActivityViewModel
{
	readonly object model;
	readonly IActivityViewModel parent;
	readonly ProjectViewModel project;
	readonly ModelAccessor accessor;
	readonly ObservableCollection<IActivityViewModel> subactivities;
	ScheduleMode scheduleMode;
	int index;
	Rect bounds = Rect.Empty;
	bool isBoundsValid;

	internal ActivityViewModel(Activity activity, IActivityViewModel parent, ProjectViewModel project)
		: this((object)activity, parent, project)
	{
	}

	internal ActivityViewModel(object model, IActivityViewModel parent, ProjectViewModel project)
	{
		this.model = model;
		this.parent = parent;
		this.project = project;

		accessor = new ModelAccessor(model, project.valueConverter);
		accessor.Bind(ModelAccessor.NameValueProperty, project.activityNamePath, model is Activity ? "ActivityName" : null, "ActivityName");
		accessor.Bind(ModelAccessor.StartProperty, project.activityStartPath, model is Activity ? "StartTime" : null, "StartTime");
		accessor.Bind(ModelAccessor.EndProperty, project.activityEndPath, model is Activity ? "EndTime" : null, "EndTime");
		accessor.Bind(ModelAccessor.DurationProperty, project.activityDurationPath, null, "Duration");
		accessor.ValueChanged += OnValueChanged;

		// Only built-in activities hold subactivities; their view models are made here, and later
		// changes of the list reach the project through CollectionChanged.
		Activity activityModel = model as Activity;
		if (activityModel != null)
		{
			subactivities = new ObservableCollection<IActivityViewModel>();
			foreach (object child in activityModel.Subactivities)
				subactivities.Add(new ActivityViewModel(child, this, project));
			if (subactivities.Count > 0)
				scheduleMode = ScheduleMode.Auto;
			activityModel.Subactivities.CollectionChanged += OnModelSubactivitiesChanged;
		}
	}

	private void OnValueChanged(object sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
			case "NameValue":
				RaisePropertyChanged("ActivityName");
				break;
			case "Start":
				RaisePropertyChanged("StartTime");
				RaisePropertyChanged("Duration");
				break;
			default:
				RaisePropertyChanged("EndTime");
				RaisePropertyChanged("Duration");
				break;
		}
	}

	private void OnModelSubactivitiesChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		if (CollectionChanged != null)
			CollectionChanged(this, e);
	}

	public event NotifyCollectionChangedEventHandler CollectionChanged;

	public object Model
	{
		get { return model; }
	}

	public IActivityViewModel Parent
	{
		get { return parent; }
	}

	/// <summary>
	/// The subactivities: an IList for a built-in activity, none for other data items.
	/// </summary>
	public IEnumerable<IActivityViewModel> Subactivities
	{
		get { return subactivities ?? NoSubactivities(); }
	}

	private static IEnumerable<IActivityViewModel> NoSubactivities()
	{
		yield break;
	}

	public IEnumerable<IResourceAllocationViewModel> ResourceAllocations
	{
		get { return allocations; }
	}

	public string ActivityName
	{
		get { return Convert.ToString(accessor.GetValue(ModelAccessor.NameValueProperty)); }
		set { accessor.SetValue(ModelAccessor.NameValueProperty, value); }
	}

	public DateTime StartTime
	{
		get { return accessor.GetDate(ModelAccessor.StartProperty); }
		set
		{
			// Moving the start keeps the duration, unless the project keeps ends where they are
			// (IsEndTimeSticky); a data item that stores its duration keeps it anyway.
			TimeSpan duration = Duration;
			accessor.SetValue(ModelAccessor.StartProperty, value);
			if (!project.IsEndTimeSticky && !accessor.IsBound(ModelAccessor.DurationProperty))
				accessor.SetValue(ModelAccessor.EndProperty, value + duration);
			AutoUpdate();
		}
	}

	public DateTime EndTime
	{
		get { return accessor.GetEndTime(); }
		set
		{
			accessor.SetEndTime(value);
			AutoUpdate();
		}
	}

	public TimeSpan Duration
	{
		get { return EndTime - StartTime; }
		set { EndTime = StartTime + value; }
	}

	public bool IsMilestone
	{
		get { return Duration == TimeSpan.Zero; }
	}

	public ScheduleMode ScheduleMode
	{
		get { return scheduleMode; }
		set
		{
			if (scheduleMode == value)
				return;
			scheduleMode = value;
			RaisePropertyChanged("ScheduleMode");
		}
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

	public Rect Bounds
	{
		get { return bounds; }
		set
		{
			bounds = value;
			RaisePropertyChanged("Bounds");
		}
	}

	public bool IsBoundsValid
	{
		get { return isBoundsValid; }
		set { isBoundsValid = value; }
	}

	public void AddModelChild(int index, object model)
	{
		Activity activity = this.model as Activity;
		if (activity == null)
			return;
		if (index == -1)
			activity.Subactivities.Add(model);
		else
			activity.Subactivities.Insert(index, model);
	}

	public void RemoveModelChild(object model)
	{
		Activity activity = this.model as Activity;
		if (activity != null)
			activity.Subactivities.Remove(model);
	}

	/// <summary>
	/// Makes the parent, when it is an automatic summary, span its subactivities, and so on up.
	/// </summary>
	public void AutoUpdate()
	{
		if (parent == null || parent.ScheduleMode != ScheduleMode.Auto || !parent.Subactivities.Any())
			return;

		DateTime start = parent.Subactivities.Min(a => a.StartTime);
		DateTime end = parent.Subactivities.Max(a => a.EndTime);
		if (parent.StartTime != start || parent.EndTime != end)
		{
			parent.StartTime = start;
			parent.EndTime = end;
		}
	}

	public override string ToString()
	{
		return ActivityName;
	}
}
