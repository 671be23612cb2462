/*
 * Keeps view-model mirrors of four caller-supplied model collections (activities, dependencies,
 * resources and resource allocations) in step in both directions. Changes made by others to those
 * collections arrive as weak collection-changed events and are routed to handlers that build or
 * tear down view models. Model-to-view-model dictionaries let each handler find the view model for
 * a changed model object. The public Create/Add/Remove methods write to the model list with
 * isUpdating raised, so the handlers ignore the echo, and then update the view-model side
 * themselves. With undo enabled, these mutators send a command to the undo history inside a
 * composite operation; otherwise they call the matching Do* method directly. The class also finds
 * a critical path through the activity graph, searches for free working time for a resource using
 * the non-working calendar, and saves and loads the models as XML.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.Specialized;
using System.Linq;
using IxvoTran.DataViews.Wpf;

internal class ProjectViewModel : IProjectViewModel, INotifyPropertyChanged, ICanSerialize, IWeakEventListener, ICloneable
{
	/// <summary>
	/// Optional factories for new model objects. When an activator is null, throws, or returns
	/// null, the Do* create methods fall back to the built-in Activity, Dependency, Resource or
	/// ResourceAllocation type.
	/// </summary>
	private IActivator activityActivator;
	private IActivator dependencyActivator;
	private IActivator resourceActivator;
	private IActivator resourceAllocationActivator;
	/// <summary>
	/// Only stored and returned by IsEndTimeSticky here; nothing else in this class reads it.
	/// </summary>
	private bool stickyEnd;
	private DateTime? projectStart;
	private DateTime? projectEnd;
	/// <summary>
	/// The caller's collections cast to IList. An argument that is null or not an IList leaves its
	/// field null, and the add and remove methods for that kind then return false or -1, or throw.
	/// ReceiveWeakEvent compares these fields by reference to route events.
	/// </summary>
	private IList iActivities;
	private IList iResources;
	private IList iDependencies;
	private IList iResourceAllocations;
	/// <summary>
	/// Property paths on the model objects. In this class only fromPath and toPath are used, to
	/// bind dependency endpoints on models that do not implement IDependency; the rest are kept so
	/// Clone can pass them on.
	/// </summary>
	internal string activityNamePath;
	internal string activityStartPath;
	internal string activityEndPath;
	internal string activityDurationPath;
	internal string activityProgressPath;
	internal string activityColorPath;
	internal string resourceNamePath;
	internal string resourceColorPath;
	internal string resourceCapacityPath;
	internal string allocationStartPath;
	internal string allocationDurationPath;
	internal string allocationUnitsPath;
	internal string allocationNotePath;
	internal string fromPath;
	internal string toPath;
	internal IValueConverter valueConverter;
	/// <summary>
	/// Holds only top-level activity view models; children live in each parent's Subactivities.
	/// activityToModelMap, by contrast, has an entry for every activity in the tree, because
	/// mapViewModels walks whole subtrees.
	/// </summary>
	private ObservableCollection<IActivityViewModel> activityViewModels;
	private Dictionary<object, IActivityViewModel> activityToModelMap;
	private ObservableCollection<IDependencyViewModel> dependencyViewModels;
	private Dictionary<object, IDependencyViewModel> dependencyToModelMap;
	private ObservableCollection<IResourceViewModel> resourceViewModels;
	private Dictionary<object, IResourceViewModel> resourceToModelMap;
	/// <summary>
	/// Allocations have no flat view-model list of their own; they are reached through each
	/// activity's ResourceAllocations, and this map is used only to find and unmap them.
	/// </summary>
	private Dictionary<object, IResourceAllocationViewModel> allocationToModelMap;
	/// <summary>
	/// Raised around every write this class makes to a model collection, so the collection-changed
	/// handlers skip the resulting notification instead of creating a second view model for the
	/// same model.
	/// </summary>
	private bool isUpdating;
	private SortedObservableCollection<DayOfWeek> nonWorkingDays;
	private TimeRangeCollection nonWorkingHours;
	/// <summary>
	/// Null means undo is disabled; UndoEnabled, CanUndo and the composite-operation methods all
	/// test this field.
	/// </summary>
	private UndoHistory undoManager;
	private System.Windows.Input.ICommand undoCommand;
	private System.Windows.Input.ICommand redoCommand;
	private System.Windows.Input.ICommand createActivityCommand;

	public ProjectViewModel(
		IEnumerable activities,
		IEnumerable dependencies,
		IEnumerable resources,
		IEnumerable allocations,
		string activityNamePath,
		string activityStartPath,
		string activityEndPath,
		string activityDurationPath,
		string activityProgressPath,
		string activityColorPath,
		string resourceNamePath,
		string resourceColorPath,
		string resourceCapacityPath,
		string allocationStartPath,
		string allocationDurationPath,
		string allocationUnitsPath,
		string allocationNotePath,
		string fromPath,
		string toPath,
		IValueConverter valueConverter)
	{
		// A plain IEnumerable that is not an IList still gets view models at 130, because seeding
		// tests the original parameter, but later Add/Remove calls for that kind are refused.
		iActivities = activities as IList;
		iDependencies = dependencies as IList;
		iResources = resources as IList;
		iResourceAllocations = allocations as IList;

		// Subscribes through CollectionChangedEventManager so the model collections hold this
		// instance only weakly; notifications come back through ReceiveWeakEvent.
		INotifyCollectionChanged incc;
		incc = iActivities as INotifyCollectionChanged;
		if (incc != null)
			CollectionChangedEventManager.AddListener(incc, this);

		incc = iDependencies as INotifyCollectionChanged;
		if (incc != null)
			CollectionChangedEventManager.AddListener(incc, this);

		incc = iResources as INotifyCollectionChanged;
		if (incc != null)
			CollectionChangedEventManager.AddListener(incc, this);

		incc = iResourceAllocations as INotifyCollectionChanged;
		if (incc != null)
			CollectionChangedEventManager.AddListener(incc, this);

		this.activityNamePath = activityNamePath;
		this.activityStartPath = activityStartPath;
		this.activityEndPath = activityEndPath;
		this.activityDurationPath = activityDurationPath;
		this.activityProgressPath = activityProgressPath;
		this.activityColorPath = activityColorPath;
		this.resourceNamePath = resourceNamePath;
		this.resourceColorPath = resourceColorPath;
		this.resourceCapacityPath = resourceCapacityPath;
		this.allocationStartPath = allocationStartPath;
		this.allocationDurationPath = allocationDurationPath;
		this.allocationUnitsPath = allocationUnitsPath;
		this.allocationNotePath = allocationNotePath;
		this.fromPath = fromPath;
		this.toPath = toPath;
		this.valueConverter = valueConverter;

		// The lists and maps must exist before seeding, because the add* methods below fill them.
		activityViewModels = new System.Collections.ObjectModel.ObservableCollection<IActivityViewModel>();
		activityToModelMap = new Dictionary<object, IActivityViewModel>();

		dependencyViewModels = new System.Collections.ObjectModel.ObservableCollection<IDependencyViewModel>();
		dependencyToModelMap = new Dictionary<object, IDependencyViewModel>();

		resourceViewModels = new System.Collections.ObjectModel.ObservableCollection<IResourceViewModel>();
		resourceToModelMap = new Dictionary<object, IResourceViewModel>();

		allocationToModelMap = new Dictionary<object, IResourceAllocationViewModel>();

		// Seeding order matters: activities come before dependencies because
		// CreateDependencyViewModel looks up endpoint view models in activityToModelMap.
		// Allocations are added last, after activities and resources exist. Starting at index 0
		// and incrementing keeps the models' order.
		if (activities != null)
			addActivityModels(null, activities, 0);

		if (dependencies != null)
			addDependencyModels(dependencies, 0);

		if (resources != null)
			addResourceModels(resources, 0);

		if (allocations != null)
			addResourceAllocationModels(allocations, 0);

		invalidateActivities();

		// Default calendar: weekends are off, and the hour ranges 0:00–8:00, 12:00–13:00 and
		// 17:00–24:00 are off, which leaves 8:00–12:00 and 13:00–17:00 as the working stretches of
		// each weekday.
		nonWorkingDays = new SortedObservableCollection<DayOfWeek>(true)
		{
			DayOfWeek.Sunday,
			DayOfWeek.Saturday
		};
		nonWorkingHours = new TimeRangeCollection(true)
		{
			new TimeRange(0, 0, 8, 0),
			new TimeRange(12, 0, 13, 0),
			new TimeRange(17, 0, 24, 0)
		};
		// Both fields are already null, so these setters return early and raise no PropertyChanged
		// here.
		this.ProjectStart = null;
		this.ProjectEnd = null;
	}

	public object Clone()
	{
		// The clone shares the same model collection instances and subscribes to them as well, so
		// both instances react to every change. Only the paths, the converter and the activators
		// are carried over; the calendar, undo state, IsEndTimeSticky and project bounds start
		// from the constructor defaults.
		ProjectViewModel p = new ProjectViewModel(
			iActivities, iDependencies, iResources, iResourceAllocations,
			activityNamePath, activityStartPath, activityEndPath,
			activityDurationPath, activityProgressPath, activityColorPath,
			resourceNamePath, resourceColorPath, resourceCapacityPath,
			allocationStartPath, allocationDurationPath, allocationUnitsPath,
			allocationNotePath, fromPath, toPath, valueConverter);
		p.ActivityActivator = ActivityActivator;
		p.DependencyActivator = DependencyActivator;
		p.ResourceActivator = ResourceActivator;
		p.ResourceAllocationActivator = ResourceAllocationActivator;
		return p;
	}

	public IEnumerable<object> FindCriticalPath()
	{
		// Builds a graph with one vertex per top-level activity, weighted by its length in days;
		// for example, a span from Monday 0:00 to Tuesday 12:00 weighs 1.5. Subactivities have no
		// vertex.
		Graph g = new Graph();
		Dictionary<IActivityViewModel, Vertex> map = new Dictionary<IActivityViewModel, Vertex>();
		IActivityViewModel startViewModel = null;
		IActivityViewModel endViewModel = null;
		foreach (var a in activityViewModels)
		{
			Vertex node = g.AddVertex();
			node.Weight = (a.EndTime - a.StartTime).TotalDays;
			node.Model = a;
			node.Title = a.ActivityName;
			map.Add(a, node);

			// The start activity has the earliest start, with ties going to the earlier end. The
			// end activity has the latest end, with ties going to the later start. For A(1–3),
			// B(1–2) and C(2–5), the start is B and the end is C.
			if (startViewModel == null)
				startViewModel = a;
			else if (a.StartTime < startViewModel.StartTime ||
				(a.StartTime == startViewModel.StartTime && a.EndTime < startViewModel.EndTime))
				startViewModel = a;
			if (endViewModel == null)
				endViewModel = a;
			else if (a.EndTime > endViewModel.EndTime ||
				(a.EndTime == endViewModel.EndTime && a.StartTime > endViewModel.StartTime))
				endViewModel = a;
		}
		// Only dependencies whose two endpoints are both top-level vertices become edges; a link
		// touching a subactivity, or one with a null endpoint, is left out.
		foreach (var d in dependencyViewModels)
		{
			Vertex from, to;
			if (map.TryGetValue(d.From, out from) && map.TryGetValue(d.To, out to))
			{
				Edge link = g.AddEdge(from, to);
				link.Model = d;
			}
		}
		// With no activities, both are still null and there is no path to report.
		if (startViewModel == null || endViewModel == null)
			return null;

		Vertex start = null, end = null;
		if (!map.TryGetValue(startViewModel, out start))
			return null;
		if (!map.TryGetValue(endViewModel, out end))
			return null;

		// FindPath returns a mixed sequence of vertices and edges, which is translated back into
		// the activity view models and dependency view models stored in their Model fields, in the
		// same order.
		var criticalPath = g.FindPath(start, end);
		var ret = new List<object>();
		foreach (var i in criticalPath)
		{
			if (i is Vertex)
				ret.Add((i as Vertex).Model);
			else
				ret.Add((i as Edge).Model);
		}
		return ret;
	}

	public DateTime FindFreePeriod(IResourceViewModel resource, TimeSpan duration)
	{
		// A missing bound is filled from the top-level activities, and a bound that is set can
		// still be widened by them. With ProjectStart set to the 5th, ProjectEnd unset, and
		// activities spanning the 3rd to the 20th, the window becomes the 3rd to the 20th.
		DateTime? from = ProjectStart;
		DateTime? to = ProjectEnd;
		if (!from.HasValue || !to.HasValue)
		{
			foreach (var a in Activities)
			{
				if (!from.HasValue || from.Value > a.StartTime)
					from = a.StartTime;
				if (!to.HasValue || to.Value < a.EndTime)
					to = a.EndTime;
			}
		}
		// Reached only when a bound is missing and there are no activities; DateTime.MinValue is
		// this method's "nothing found" result.
		if (!from.HasValue || !to.HasValue)
			return DateTime.MinValue;
		return FindFreePeriod(resource, duration, from.Value, to.Value);
	}

	public DateTime FindFreePeriod(IResourceViewModel resource, TimeSpan duration, DateTime fromTime, DateTime toTime)
	{
		// Collects the resource's allocations into a RangeSet. Ranges is read as a flat list of
		// alternating boundaries, so pair i, i+1 is one span.
		RangeSet occupied = new RangeSet();
		foreach (var allocation in resource.Allocations)
			occupied.Add(allocation.StartTime, allocation.EndTime);

		// The probe runs over two weeks starting on the most recent Sunday, since Sunday is 0 in
		// DayOfWeek; on a Wednesday, weekStart is three days back. It checks that the calendar has
		// at least one working stretch as long as the duration.
		DateTime weekStart = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
		DateTime weekEnd = weekStart.AddDays(14);
		if (nonWorkingDays.Count > 0 || nonWorkingHours.Count > 0)
		{
			RangeSet fillers = new RangeSet();
			for (int i = 0; i < 2; i++)
			{
				// Each non-working weekday becomes a full-day range, in each of the two weeks.
				foreach (DayOfWeek day in nonWorkingDays)
					fillers.Add(weekStart.AddDays(7 * i + (int)day), weekStart.AddDays(7 * i + (int)day + 1));
			}
			// Each non-working hour range is added on all 14 days; a range ending at 24:00 runs to
			// the next midnight.
			for (int i = 0; i < 14; i++)
				for (int j = 0; j < nonWorkingHours.Count; j++)
				{
					TimeSpan start = nonWorkingHours[j].First;
					TimeSpan end = nonWorkingHours[j].Second;
					fillers.Add(weekStart.AddDays(i).Add(start), weekStart.AddDays(i).Add(end));
				}
			bool anyFree = false;
			// The loop below treats each pair that AsVisibleRange returns as a free span. With the
			// default calendar, the longest such span is 4 hours, so a 5-hour request returns
			// MinValue here without searching.
			fillers = fillers.AsVisibleRange(weekStart, weekEnd);
			for (int i = 0; i < fillers.Ranges.Count; i += 2)
			{
				DateTime free = fillers.Ranges[i];
				if (fillers.Ranges[i + 1] - free >= duration)
				{
					anyFree = true;
					break;
				}
			}

			// the whole two weeks are filled with non-working time
			if (!anyFree)
				return DateTime.MinValue;
		}

		// The spans read below are clipped to fromTime..toTime and are also treated as free time
		// for the resource.
		occupied = occupied.AsVisibleRange(fromTime, toTime);
		for (int o = 0; o < occupied.Ranges.Count; o += 2)
		{
			DateTime from = occupied.Ranges[o];
			DateTime to = occupied.Ranges[o + 1];
			// Walks one free span in working stretches. AdvanceTime moves to the next working
			// moment, and ClipTime finds where that stretch ends. The span must hold a single
			// unbroken stretch of at least the duration; stretches on either side of a break are
			// not added together.
			while (true)
			{
				// Trace with the default calendar, a span from Monday 10:00 to Tuesday 18:00, and
				// 3 hours: 10:00 clips to 12:00, which is 2 hours and too short; 12:00 advances to
				// 13:00 and clips to 17:00, which is 4 hours, so Monday 13:00 is returned.
				from = AdvanceTime(from);
				if (from >= to)
					break;
				DateTime until = ClipTime(from);
				// MinValue from ClipTime means no calendar is set, so the whole rest of the span
				// is working time.
				if (until == DateTime.MinValue)
					until = to;
				if (until > to)
					until = to;
				if (from >= until)
					break;
				if (until - from >= duration)
					return from;
				from = until;
			}
		}

		return DateTime.MinValue;
	}

	/// <summary>
	/// Moves t forward until it is neither on a non-working day nor inside a non-working hour
	/// range. The outer loop repeats until a whole pass changes nothing, because leaving one range
	/// can land in another. For example, Monday 17:00 leaves 17–24 for Tuesday 0:00, which is
	/// inside 0–8, and the next pass moves it to Tuesday 8:00.
	/// </summary>
	private DateTime AdvanceTime(DateTime t)
	{
		if (nonWorkingDays.Count == 0 && nonWorkingHours.Count == 0)
			return t;

		while (true)
		{
			// A non-working day is skipped to the next midnight, and the check repeats, so
			// Saturday moves to Sunday and then to Monday 0:00.
			while (IsNonWorkingDay(t))
				t = t.Date.AddDays(1);

			DateTime before = t;
			// The ranges are checked once each, in collection order, during a pass; a jump made by
			// one range can be caught by a later one in the same pass.
			for (int i = 0; i < nonWorkingHours.Count; i++)
				if (nonWorkingHours[i].First <= t.TimeOfDay && t.TimeOfDay < nonWorkingHours[i].Second)
					t = t.Date.Add(nonWorkingHours[i].Second);

			if (t == before)
				break;
		}
		return t;
	}

	/// <summary>
	/// Returns the end of the working stretch that starts at t. That is the start of the first
	/// range, in collection order, that begins after t's time of day; if none does, it is the first
	/// range's start on the next day. At 13:30 with the default ranges, 0:00 and 12:00 are passed
	/// over and 17:00 is returned.
	/// </summary>
	private DateTime ClipTime(DateTime t)
	{
		// MinValue here tells FindFreePeriod there is no calendar to clip against.
		if (nonWorkingDays.Count == 0 && nonWorkingHours.Count == 0)
			return DateTime.MinValue;
		// A non-working day clips to t itself, which makes the stretch empty.
		if (IsNonWorkingDay(t))
			return t;
		for (int i = 0; i < nonWorkingHours.Count; i++)
		{
			if (t.TimeOfDay < nonWorkingHours[i].First)
				return t.Date.Add(nonWorkingHours[i].First);
		}
		if (nonWorkingHours.Count > 0)
			return t.Date.AddDays(1).Add(nonWorkingHours[0].First);
		return t;
	}

	private bool IsNonWorkingDay(DateTime t)
	{
		foreach (var day in nonWorkingDays)
		{
			if (t.DayOfWeek == day)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Writes a root element with one section each for activities, resources, dependencies and
	/// allocations, in that order. A section is left out when its list is null. Only items of the
	/// concrete Activity, Resource, Dependency and ResourceAllocation types are written; items of
	/// other types are skipped.
	/// </summary>
	void ICanSerialize.SaveToXml(string filename)
	{
		System.Xml.Linq.XDocument doc = new System.Xml.Linq.XDocument();
		XmlContext context = new XmlContext(XmlContext.LatestFormat);

		var root = context.AddChildElement(StringDecoder.GetString(20333), doc);
		if (iActivities != null)
		{
			var activities = context.AddChildElement(StringDecoder.GetString(20346), root);
			foreach (var a in iActivities)
			{
				if (a is Activity)
				{
					var child = context.AddChildElement(StringDecoder.GetString(20257), activities);
					context.WriteActivity(a as Activity, child);
				}
			}
		}

		if (iResources != null)
		{
			var resources = context.AddChildElement(StringDecoder.GetString(20264), root);
			foreach (var a in iResources)
			{
				if (a is Resource)
				{
					var child = context.AddChildElement(StringDecoder.GetString(29583), resources);
					context.WriteResource(a as Resource, child);
				}
			}
		}

		if (iDependencies != null)
		{
			var dependencies = context.AddChildElement(StringDecoder.GetString(29605), root);
			foreach (var a in iDependencies)
			{
				if (a is Dependency)
				{
					var child = context.AddChildElement(StringDecoder.GetString(29608), dependencies);
					context.WriteDependency(a as Dependency, child);
				}
			}
		}

		if (iResourceAllocations != null)
		{
			var allocations = context.AddChildElement(StringDecoder.GetString(29263), root);
			foreach (var a in iResourceAllocations)
			{
				if (a is ResourceAllocation)
				{
					var child = context.AddChildElement(StringDecoder.GetString(29289), allocations);
					context.WriteResourceAllocation(a as ResourceAllocation, child);
				}
			}
		}

		doc.Save(filename);
	}

	void ICanSerialize.LoadFromXml(string filename)
	{
		// If the expected root element is missing, the method returns before anything is cleared,
		// so the current project stays as it was.
		var doc = System.Xml.Linq.XDocument.Load(filename);
		XmlContext context = new XmlContext(XmlContext.LatestFormat);

		var root = doc.Element(StringDecoder.GetString(29385));
		if (root == null)
			return;
		// The maps are cleared first and then each list. Clearing an observable list raises a
		// collection-changed notification that reaches this instance's handlers.
		activityToModelMap.Clear();
		dependencyToModelMap.Clear();
		resourceToModelMap.Clear();
		allocationToModelMap.Clear();
		if (iActivities != null)
			iActivities.Clear();
		if (iDependencies != null)
			iDependencies.Clear();
		if (iResources != null)
			iResources.Clear();
		if (iResourceAllocations != null)
			iResourceAllocations.Clear();
		// Sections are looked up by element name, so their order in the file does not matter.
		// Activities are re-added before dependencies, so that when each added dependency raises
		// its Add notification, its endpoints can already be found in activityToModelMap. Entries
		// that read back as null are skipped.
		if (iActivities != null)
		{
			var activities = root.Element(StringDecoder.GetString(29413));
			if (activities != null)
			{
				foreach (var xe in activities.Elements())
				{
					Activity a = context.ReadActivity(xe);
					if (a != null)
						iActivities.Add(a);
				}
			}
		}

		if (iDependencies != null)
		{
			var dependencies = root.Element(StringDecoder.GetString(29418));
			if (dependencies != null)
			{
				foreach (var xe in dependencies.Elements())
				{
					Dependency d = context.ReadDependency(xe);
					if (d != null)
						iDependencies.Add(d);
				}
			}
		}

		if (iResources != null)
		{
			var resources = root.Element(StringDecoder.GetString(29437));
			if (resources != null)
			{
				foreach (var xe in resources.Elements())
				{
					Resource r = context.ReadResource(xe);
					if (r != null)
						iResources.Add(r);
				}
			}
		}

		if (iResourceAllocations != null)
		{
			var allocations = root.Element(StringDecoder.GetString(29315));
			if (allocations != null)
			{
				foreach (var xe in allocations.Elements())
				{
					ResourceAllocation r = context.ReadResourceAllocation(xe);
					if (r != null)
						iResourceAllocations.Add(r);
				}
			}
		}
	}

	private void invalidateActivities()
	{
		RaiseInvalidateActivityIndexes(activityViewModels);
	}

	/// <summary>
	/// Dispatches by reference identity of the sender against the four model lists. Any
	/// CollectionChangedEventManager event counts as handled, even from a sender that matches none
	/// of them.
	/// </summary>
	public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
	{
		if (managerType == typeof(CollectionChangedEventManager))
		{
			NotifyCollectionChangedEventArgs args = e as NotifyCollectionChangedEventArgs;
			if (iActivities == sender)
				OnActivitiesChanged(sender, args);
			else if (iDependencies == sender)
				onDependenciesChanged(sender, args);
			else if (iResources == sender)
				onResourcesChanged(sender, args);
			else if (iResourceAllocations == sender)
				onResourceAllocationsChanged(sender, args);
			return true;
		}
		return false;
	}

	private void OnActivitiesChanged(object a, NotifyCollectionChangedEventArgs e)
	{
		if (isUpdating)
			return;

		// A Reset carries no item lists, so every activity view model is removed, and the undo
		// history is discarded because its commands refer to view models that are now gone.
		if (e.Action == NotifyCollectionChangedAction.Reset)
		{
			ClearActivities();
			PurgeUndoHistory();
			invalidateActivities();
			return;
		}

		if (e.NewItems != null && e.NewItems.Count > 0)
		{
			// New items are mirrored at the model's NewStartingIndex. Bounds are then invalidated
			// from the last new item onward, because every activity listed after it may have
			// moved.
			addActivityModels(null, e.NewItems, e.NewStartingIndex);
			InvalidateBounds(activityToModelMap[e.NewItems[e.NewItems.Count - 1]]);
		}

		if (e.OldItems != null && e.OldItems.Count > 0)
		{
			// Bounds are invalidated before the removal, while the view model can still be found
			// in the map and the tree walk. A Replace event has both lists and takes both
			// branches, with the add first.
			InvalidateBounds(activityToModelMap[e.OldItems[e.OldItems.Count - 1]]);
			removeActivityModels(e.OldItems);
		}

		invalidateActivities();
	}

	private void onResourcesChanged(object a, NotifyCollectionChangedEventArgs e)
	{
		if (isUpdating)
			return;

		if (e.Action == NotifyCollectionChangedAction.Reset)
		{
			ClearResources();
			PurgeUndoHistory();
			RaiseInvalidateActivityIndexes(resourceViewModels);
			return;
		}

		// Additions and removals are mirrored here.
		if (e.NewItems != null && e.NewItems.Count > 0)
		{
			// Mirrors the new resources at the same positions; addResourceModels also discards the
			// undo history.
			addResourceModels(e.NewItems, e.NewStartingIndex);
		}

		if (e.OldItems != null && e.OldItems.Count > 0)
		{
			// Removing each resource view model also removes its allocations, and the undo history
			// is discarded afterwards.
			foreach (object o in e.OldItems)
			{
				IResourceViewModel rvm = FindResourceViewModel(o);
				if (rvm != null)
					removeResource(o, rvm);
			}
			PurgeUndoHistory();
		}

		RaiseInvalidateActivityIndexes(resourceViewModels);
	}

	/// <summary>
	/// Receives both the allocation list's weak events and each resource view model's
	/// CollectionChanged, because mapResourceViewModel subscribes this same handler; isUpdating
	/// silences both during this class's own writes.
	/// </summary>
	private void onResourceAllocationsChanged(object a, NotifyCollectionChangedEventArgs e)
	{
		if (isUpdating)
			return;

		if (e.Action == NotifyCollectionChangedAction.Reset)
		{
			ClearResourceAllocations();
			PurgeUndoHistory();
			RaiseInvalidateActivityIndexes(resourceViewModels);
			return;
		}

		if (e.NewItems != null && e.NewItems.Count > 0)
		{
			addResourceAllocationModels(e.NewItems, e.NewStartingIndex);
		}

		if (e.OldItems != null && e.OldItems.Count > 0)
		{
			foreach (object o in e.OldItems)
			{
				IResourceAllocationViewModel rava = FindAllocationViewModel(o);
				int ignored;
				DoRemoveResourceAllocation(rava, out ignored, out ignored);
			}
		}

		RaiseInvalidateActivityIndexes(resourceViewModels);
	}

	/// <summary>
	/// Inserts consecutive items at consecutive indexes starting at index, so a batch keeps its
	/// order. The undo history is discarded after any such externally driven addition.
	/// </summary>
	private void addActivityModels(IActivityViewModel parent, IEnumerable a, int index)
	{
		foreach (var o in a)
		{
			IActivityViewModel am = createActivityViewModel(o, parent);
			appendActivity(am, parent, index++);
		}
		PurgeUndoHistory();
	}

	private void addResourceModels(IEnumerable a, int index)
	{
		foreach (var o in a)
		{
			IResourceViewModel rm = createResourceViewModel(o);
			appendResource(rm, index++);
		}
		PurgeUndoHistory();
		RaiseInvalidateActivityIndexes(Resources);
	}

	private void addResourceAllocationModels(IEnumerable a, int index)
	{
		foreach (var o in a)
		{
			// The view model is built without an explicit resource or activity; the two calls that
			// follow use the Activity and Resource it exposes to link the allocation into both
			// sides.
			AllocationViewModel am;
			if (o is ResourceAllocation)
				am = new AllocationViewModel(o as ResourceAllocation, this, null, null);
			else
				am = new AllocationViewModel(o, this, null, null);
			mapAllocationViewModel(am);
			am.Activity.AddResourceAllocation(am);
			am.Resource.AddResourceAllocation(am);
		}
		PurgeUndoHistory();
		RaiseInvalidateActivityIndexes(Resources);
	}

	private void removeActivityModels(IEnumerable a)
	{
		foreach (object o in a)
			removeActivity(o);
		PurgeUndoHistory();
	}

	/// <summary>
	/// Unlike the other handlers, plain dependency additions and removals leave the undo history in
	/// place; only a Reset discards it.
	/// </summary>
	private void onDependenciesChanged(object a, NotifyCollectionChangedEventArgs e)
	{
		if (isUpdating)
			return;

		if (e.Action == NotifyCollectionChangedAction.Reset)
		{
			ClearDependencies();
			PurgeUndoHistory();
			return;
		}

		if (e.NewItems != null)
		{
			if (e.NewItems.Count > 0)
				addDependencyModels(e.NewItems, e.NewStartingIndex);
		}

		if (e.OldItems != null && e.OldItems.Count > 0)
			removeDependencyModels(e.OldItems);
	}

	private void addDependencyModels(IEnumerable a, int index)
	{
		foreach (var o in a)
		{
			IDependencyViewModel dm = CreateDependencyViewModel(o);
			appendDependency(dm, index++);
		}
	}

	private void removeDependencyModels(IEnumerable a)
	{
		foreach (var o in a)
			removeDependency(o);
	}

	/// <summary>
	/// Reacts to an activity's property changes. One property invalidates bounds from this activity
	/// onward and refreshes activity indexes; certain others refresh the resource rows or raise
	/// Changed for listeners.
	/// </summary>
	private void onActivityChanged(object a, PropertyChangedEventArgs e)
	{
		IActivityViewModel am = a as IActivityViewModel;
		if (StringDecoder.GetString(29358) == e.PropertyName)
		{
			InvalidateBounds(am);
			invalidateActivities();
		}
		else if (StringDecoder.GetString(29370) == e.PropertyName)
		{
			RaiseInvalidateActivityIndexes(resourceViewModels);
		}
		else if (StringDecoder.GetString(28997) != e.PropertyName &&
			StringDecoder.GetString(29009) == e.PropertyName)
		{
			RaiseInvalidateActivityIndexes(resourceViewModels);
		}
		if (e.PropertyName == StringDecoder.GetString(29009) ||
			e.PropertyName == StringDecoder.GetString(29031))
		{
			RaiseChanged();
		}
	}

	void onDependencyChanged(object a, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == StringDecoder.GetString(29039) ||
			e.PropertyName == StringDecoder.GetString(29034))
		{
			RaiseChanged();
		}
	}

	private void onResourceAllocationPropertyChanged(object a, PropertyChangedEventArgs e)
	{
		if (StringDecoder.GetString(29054) == e.PropertyName || StringDecoder.GetString(28939) == e.PropertyName)
			RaiseInvalidateActivityIndexes(resourceViewModels);
	}

	/// <summary>
	/// The sender is the parent activity view model whose Subactivities changed, so new items are
	/// added as its children. Otherwise it follows the same steps as OnActivitiesChanged.
	/// </summary>
	private void onSubactivitiesChanged(object a, NotifyCollectionChangedEventArgs e)
	{
		if (isUpdating)
			return;

		if (e.NewItems != null)
		{
			if (e.NewItems.Count > 0)
			{
				addActivityModels(a as IActivityViewModel, e.NewItems, e.NewStartingIndex);
				InvalidateBounds(activityToModelMap[e.NewItems[e.NewItems.Count - 1]]);
			}
		}

		if (e.OldItems != null && e.OldItems.Count > 0)
		{
			InvalidateBounds(activityToModelMap[e.OldItems[e.OldItems.Count - 1]]);
			removeActivityModels(e.OldItems);
		}

		invalidateActivities();
	}

	/// <summary>
	/// Marks as invalid every activity that follows vm in AllActivities order; vm itself and
	/// everything before it are left alone. With order A, B, C, D and vm = B, only C and D are
	/// marked. A null vm marks all of them, and a vm that is not found marks none.
	/// </summary>
	private void InvalidateBounds(IActivityViewModel vm)
	{
		IEnumerable<IActivityViewModel> all = this.AllActivities();
		if (vm == null)
		{
			foreach (IActivityViewModel am in all)
				am.IsBoundsValid = false;
		}
		else
		{
			bool found = false;
			foreach (IActivityViewModel am in all)
			{
				if (found)
				{
					am.IsBoundsValid = false;
				}
				else if (am == vm)
				{
					found = true;
				}
			}
		}
	}

	/// <summary>
	/// Marks all viewmodels' bounds as invalidated.
	/// </summary>
	public virtual void InvalidateBounds()
	{
		InvalidateBounds(null);
	}

	/// <summary>
	/// With undo enabled, the command's result is returned; the command runs inside its own
	/// composite operation, so it forms one undo step.
	/// </summary>
	public virtual IActivityViewModel CreateActivity(IActivityViewModel parent, int index)
	{
		if (UndoEnabled)
		{
			var command = new CreateActivityCommand(this, parent, index);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
			return command.Result;
		}
		return DoCreateActivity(parent, index);
	}

	public virtual IActivityViewModel DoCreateActivity(IActivityViewModel parent, int index)
	{
		// Unlike AddActivity, which returns false, a missing activity list makes creation throw.
		if (iActivities == null)
			throw new System.NullReferenceException("No collection is specified for activity models.");
		if (parent != null)
		{
			if (!(parent.Subactivities is IList))
				return null;
		}

		object activity = null;
		// Any exception from the activator is swallowed, and the built-in Activity type is used
		// instead.
		if (ActivityActivator != null)
		{
			try { activity = ActivityActivator.CreateInstance(); }
			catch { }
		}
		if (activity == null)
			activity = new Activity();
		IActivityViewModel viewModel = createActivityViewModel(activity, parent);
		if (!AddActivity(viewModel, parent, index))
			return null;
		invalidateActivities();
		return viewModel;
	}

	private IActivityViewModel createActivityViewModel(object o, IActivityViewModel parent)
	{
		if (o is Activity)
			return new ActivityViewModel(o as Activity, parent, this);
		else
			return new ActivityViewModel(o, parent, this);
	}

	private IResourceViewModel createResourceViewModel(object o)
	{
		if (o is Resource)
			return new ResourceViewModel(o as Resource, this);
		else
			return new ResourceViewModel(o, this);
	}

	/// <summary>
	/// Places the view model under the parent it already reports, at the given index; -1 appends.
	/// </summary>
	public virtual bool AddActivity(IActivityViewModel viewModel, int index)
	{
		return AddActivity(viewModel, viewModel.Parent, index);
	}

	private bool AddActivity(IActivityViewModel viewModel, IActivityViewModel parent, int index)
	{
		if (iActivities == null)
			return false;
		if (parent != null)
		{
			if (!(parent.Subactivities is IList))
				return false;
		}
		object model = viewModel.Model;
		if (model == null)
			return false;

		// The model is written with isUpdating raised so the collection-changed echo is ignored.
		// The view model is then inserted at the same index by appendActivity, keeping the model
		// and view-model lists aligned.
		isUpdating = true;
		if (parent == null)
		{
			if (index == -1)
				iActivities.Add(model);
			else
				iActivities.Insert(index, model);
		}
		else
			parent.AddModelChild(index, model);
		isUpdating = false;

		appendActivity(viewModel, parent, index);
		InvalidateBounds(viewModel);
		invalidateActivities();
		return true;
	}

	private void appendActivity(IActivityViewModel viewModel, IActivityViewModel parent, int index)
	{
		if (parent == null)
		{
			if (index == -1)
				activityViewModels.Add(viewModel);
			else
				activityViewModels.Insert(index, viewModel);
		}
		else
		{
			if (index == -1)
				(parent.Subactivities as IList).Add(viewModel);
			else
				(parent.Subactivities as IList).Insert(index, viewModel);
			// A SemiAuto parent switches to Auto when it gets its first child, and the child's own
			// AutoUpdate runs; removeActivity reverses this when the last child goes.
			if (parent.ScheduleMode == ScheduleMode.SemiAuto)
				parent.ScheduleMode = ScheduleMode.Auto;
			viewModel.AutoUpdate();
		}

		// Maps the whole subtree, so a view model that comes back with children registers all of
		// them. Dictionary.Add throws if a model is already mapped.
		mapViewModels(viewModel);
		RaiseChanged();
	}

	private void appendResource(IResourceViewModel viewModel, int index)
	{
		if (index == -1)
			resourceViewModels.Add(viewModel);
		else
			resourceViewModels.Insert(index, viewModel);

		mapResourceViewModel(viewModel);
	}

	private void mapResourceViewModel(IResourceViewModel viewModel)
	{
		resourceToModelMap.Add(viewModel.Model, viewModel);
		// Each resource view model's own collection changes are routed to
		// onResourceAllocationsChanged.
		viewModel.CollectionChanged += onResourceAllocationsChanged;
	}

	private void mapAllocationViewModel(IResourceAllocationViewModel viewModel)
	{
		allocationToModelMap.Add(viewModel.Model, viewModel);
		viewModel.PropertyChanged += onResourceAllocationPropertyChanged;
	}

	/// <summary>
	/// The Find* lookups return null for unknown models; a null key makes TryGetValue throw.
	/// </summary>
	internal IResourceAllocationViewModel FindAllocationViewModel(object r)
	{
		IResourceAllocationViewModel viewModel;
		if (allocationToModelMap.TryGetValue(r, out viewModel) == false)
			return null;
		return viewModel;
	}

	internal IResourceViewModel FindResourceViewModel(object r)
	{
		IResourceViewModel viewModel;
		if (resourceToModelMap.TryGetValue(r, out viewModel) == false)
			return null;
		return viewModel;
	}

	private void unmapResourceViewModel(IResourceViewModel viewModel)
	{
		viewModel.CollectionChanged -= onResourceAllocationsChanged;
		resourceToModelMap.Remove(viewModel.Model);
	}

	private void unmapAllocationViewModel(IResourceAllocationViewModel viewModel)
	{
		viewModel.PropertyChanged -= onResourceAllocationPropertyChanged;
		allocationToModelMap.Remove(viewModel.Model);
	}

	internal IActivityViewModel FindActivityViewModel(object a)
	{
		IActivityViewModel viewModel;
		if (activityToModelMap.TryGetValue(a, out viewModel) == false)
			return null;
		return viewModel;
	}

	private void mapViewModels(IActivityViewModel viewModel)
	{
		var subtree = viewModel.AllSubactivitiesAndSelf();
		foreach (IActivityViewModel am in subtree)
		{
			activityToModelMap.Add(am.Model, am);
			am.PropertyChanged += onActivityChanged;
			am.CollectionChanged += onSubactivitiesChanged;
		}
	}

	/// <summary>
	/// Undoes mapViewModels for the whole subtree, so removed activities stop sending events here.
	/// </summary>
	private void unmapViewModels(IActivityViewModel viewModel)
	{
		var subtree = viewModel.AllSubactivitiesAndSelf();
		foreach (IActivityViewModel am in subtree)
		{
			am.CollectionChanged -= onSubactivitiesChanged;
			am.PropertyChanged -= onActivityChanged;
			activityToModelMap.Remove(am.Model);
		}
	}

	/// <summary>
	/// Removes an activity from the project.
	/// </summary>
	/// <returns>The index at which the activity was previously stored.</returns>
	public virtual int RemoveActivity(IActivityViewModel viewModel)
	{
		if (UndoEnabled)
		{
			var command = new RemoveActivityCommand(this, viewModel);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
			return command.Result;
		}
		return DoRemoveActivity(viewModel);
	}

	public virtual int DoRemoveActivity(IActivityViewModel viewModel)
	{
		if (iActivities == null)
			return -1;
		object model = viewModel.Model;
		if (model == null)
			return -1;

		// The model is removed from the top-level list or through the parent, with the echo
		// suppressed. Bounds are invalidated while the view model is still in the tree; the
		// returned index is its position among its siblings.
		isUpdating = true;
		if (viewModel.Parent == null)
			iActivities.Remove(model);
		else
			viewModel.Parent.RemoveModelChild(model);
		isUpdating = false;

		InvalidateBounds(viewModel);
		return removeActivity(model, viewModel);
	}

	/// <summary>
	/// The entry point for removals that arrive from the model collections, where only the model
	/// object is known.
	/// </summary>
	private int removeActivity(object model)
	{
		if (activityToModelMap.ContainsKey(model) == false)
			return -1;
		var viewModel = activityToModelMap[model];
		if (viewModel == null)
			return -1;
		return removeActivity(model, viewModel);
	}

	private int removeActivity(object model, IActivityViewModel viewModel)
	{
		IList list = null;
		if (viewModel.Parent == null)
			list = activityViewModels;
		else
			list = viewModel.Parent.Subactivities as IList;
		if (list == null)
			return -1;

		// The index is captured before removal and returned to the caller; -1 means the view model
		// was not in its list.
		int ret = list.IndexOf(viewModel);
		list.Remove(viewModel);

		// The dictionary serves as a set of every activity in the removed subtree. Allocations are
		// copied into a list first, because removing them changes the collections being
		// enumerated.
		var dependencies = new Dictionary<IActivityViewModel, IActivityViewModel>();
		var allocations = new List<IResourceAllocationViewModel>();
		foreach (var am in viewModel.AllSubactivitiesAndSelf())
		{
			dependencies.Add(am, am);
			foreach (var a in am.ResourceAllocations)
				allocations.Add(a);
		}

		// Goes through the public RemoveResourceAllocation and RemoveDependency, so with undo
		// enabled these removals are recorded as commands inside the caller's composite operation.
		foreach (var a in allocations)
			RemoveResourceAllocation(a);

		var toRemove = new List<IDependencyViewModel>();
		// Any dependency with either end inside the removed subtree is removed, including links
		// between two members of that subtree.
		foreach (var d in dependencyToModelMap.Values)
		{
			if (dependencies.ContainsKey(d.From) || dependencies.ContainsKey(d.To))
				toRemove.Add(d);
		}
		foreach (var d in toRemove)
			RemoveDependency(d);

		unmapViewModels(viewModel);
		if (viewModel.Parent != null)
		{
			viewModel.AutoUpdate();
			// When a parent in Auto mode loses its last child, it returns to SemiAuto, the reverse
			// of appendActivity.
			if (viewModel.Parent.ScheduleMode == ScheduleMode.Auto &&
				viewModel.Parent.Subactivities.Count() == 0)
				viewModel.Parent.ScheduleMode = ScheduleMode.SemiAuto;
		}
		invalidateActivities();
		RaiseChanged();
		return ret;
	}

	public virtual IDependencyViewModel CreateDependency(IActivityViewModel from, IActivityViewModel to)
	{
		if (UndoEnabled)
		{
			var command = new CreateDependencyCommand(this, from, to);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
			return command.Result;
		}
		return DoCreateDependency(from, to);
	}

	public virtual IDependencyViewModel DoCreateDependency(IActivityViewModel from, IActivityViewModel to)
	{
		if (iDependencies == null)
			throw new System.NullReferenceException("No collection is specified for dependency models.");
		// Self-links and missing endpoints yield null instead of a dependency.
		if (from == to || from == null || to == null)
			return null;
		if (from.Model == null || to.Model == null)
			return null;
		object dependency = null;
		if (DependencyActivator != null)
		{
			try { dependency = DependencyActivator.CreateInstance(); }
			catch { }
		}
		if (dependency == null)
			dependency = new Dependency();

		IDependency concreteDependency = dependency as IDependency;
		// Models that implement IDependency get their endpoints set directly. Other models get
		// them through a DependencyEndpoints element whose properties are bound two-way to
		// fromPath and toPath on the model, so assigning cc.From writes through the binding and
		// valueConverter into the model.
		if (concreteDependency != null)
		{
			concreteDependency.From = from.Model;
			concreteDependency.To = to.Model;
		}
		else
		{
			DependencyEndpoints cc = new DependencyEndpoints(dependency);
			setDependencyBinding(cc, DependencyEndpoints.FromProperty, fromPath, dependency, StringDecoder.GetString(30512));
			setDependencyBinding(cc, DependencyEndpoints.ToProperty, toPath, dependency, StringDecoder.GetString(30686));

			cc.From = from.Model;
			cc.To = to.Model;
		}
		var viewModel = CreateDependencyViewModel(dependency, from, to);

		if (!AddDependency(viewModel, -1))
			return null;
		return viewModel;
	}

	/// <summary>
	/// Used for models arriving from the collection. An endpoint that is not found in
	/// activityToModelMap becomes a null view model instead of failing.
	/// </summary>
	private IDependencyViewModel CreateDependencyViewModel(object dependency)
	{
		IDependency concreteDependency = dependency as IDependency;
		object fromModel = null;
		object toModel = null;
		if (concreteDependency != null)
		{
			fromModel = concreteDependency.From;
			toModel = concreteDependency.To;
		}
		else
		{
			DependencyEndpoints cc = new DependencyEndpoints(dependency);
			setDependencyBinding(cc, DependencyEndpoints.FromProperty, fromPath, dependency, StringDecoder.GetString(30598));
			setDependencyBinding(cc, DependencyEndpoints.ToProperty, toPath, dependency, StringDecoder.GetString(30621));

			fromModel = cc.From;
			toModel = cc.To;
		}

		IActivityViewModel a = null, b = null;
		if (fromModel != null)
			activityToModelMap.TryGetValue(fromModel, out a);
		if (toModel != null)
			activityToModelMap.TryGetValue(toModel, out b);
		return CreateDependencyViewModel(dependency, a, b);
	}

	private void setDependencyBinding(DependencyEndpoints cc, DependencyProperty prop, string prop2ndName, object dataContext, string converterParameter)
	{
		// An empty path sets no binding, so a value assigned to the endpoint stays on the element
		// and does not reach the model.
		if (!string.IsNullOrEmpty(prop2ndName))
		{
			Binding binding = new Binding(prop2ndName);
			binding.Mode = BindingMode.TwoWay;
			if (dataContext != null)
				binding.Source = dataContext;
			binding.Converter = valueConverter;
			binding.ConverterParameter = converterParameter;
			cc.SetBinding(prop, binding);
		}
	}

	private IDependencyViewModel CreateDependencyViewModel(object dependency, IActivityViewModel a, IActivityViewModel b)
	{
		if (dependency is IDependency)
			return new DependencyViewModel(dependency as IDependency, a, b, this);
		return new DependencyViewModel(dependency, a, b, this);
	}

	public virtual bool AddDependency(IDependencyViewModel viewModel, int index)
	{
		if (iDependencies == null)
			return false;
		object dependency = viewModel.Model;
		if (dependency == null)
			return false;

		// Same echo suppression as AddActivity; -1 appends, and the view model goes to the same
		// index in dependencyViewModels.
		isUpdating = true;
		if (index == -1)
			iDependencies.Add(dependency);
		else
			iDependencies.Insert(index, dependency);
		isUpdating = false;

		return appendDependency(viewModel, index);
	}

	private bool appendDependency(IDependencyViewModel viewModel, int index)
	{
		if (index == -1)
			dependencyViewModels.Add(viewModel);
		else
			dependencyViewModels.Insert(index, viewModel);
		mapDependencyViewModel(viewModel);
		RaiseChanged();
		return true;
	}

	private void mapDependencyViewModel(IDependencyViewModel viewModel)
	{
		// Dictionary.Add throws if this dependency model is already mapped.
		dependencyToModelMap.Add(viewModel.Model, viewModel);
		viewModel.PropertyChanged += onDependencyChanged;
	}

	private void unmapDependencyViewModel(IDependencyViewModel viewModel)
	{
		viewModel.PropertyChanged -= onDependencyChanged;
		dependencyToModelMap.Remove(viewModel.Model);
	}

	public virtual int RemoveDependency(IDependencyViewModel viewModel)
	{
		if (UndoEnabled)
		{
			var command = new RemoveDependencyCommand(this, viewModel);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
			return command.Result;
		}
		return DoRemoveDependency(viewModel);
	}

	public virtual int DoRemoveDependency(IDependencyViewModel viewModel)
	{
		if (iDependencies == null)
			return -1;
		object dependency = viewModel.Model;
		if (dependency == null)
			return -1;

		isUpdating = true;
		iDependencies.Remove(dependency);
		isUpdating = false;

		return removeDependency(dependency, viewModel);
	}

	private void removeDependency(object dependency)
	{
		if (dependencyToModelMap.ContainsKey(dependency) == false)
			return;
		IDependencyViewModel viewModel = dependencyToModelMap[dependency];
		if (viewModel == null)
			return;
		removeDependency(dependency, viewModel);
	}

	private int removeDependency(object dependency, IDependencyViewModel viewModel)
	{
		// The position is captured before unmapping and removal and is returned, or -1 if it was
		// not listed.
		int ret = dependencyViewModels.IndexOf(viewModel);
		unmapDependencyViewModel(viewModel);
		dependencyViewModels.Remove(viewModel);

		RaiseChanged();
		return ret;
	}

	// ---- Resources

	/// <summary>
	/// Creates a new ResourceViewModel.
	/// </summary>
	public virtual IResourceViewModel CreateResource()
	{
		if (UndoEnabled)
		{
			var command = new CreateResourceCommand(this);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
			return command.Result;
		}
		return DoCreateResource();
	}

	public virtual IResourceViewModel DoCreateResource()
	{
		// A missing resource list throws here, while AddResource returns false.
		if (iResources == null)
			throw new System.NullReferenceException("No collection is specified for resource models.");
		object resource = null;
		if (ResourceActivator != null)
		{
			try { resource = ResourceActivator.CreateInstance(); }
			catch { }
		}
		if (resource == null)
			resource = new Resource();
		IResourceViewModel viewModel = createResourceViewModel(resource);
		if (!AddResource(viewModel, -1))
			return null;
		RaiseInvalidateActivityIndexes(resourceViewModels);
		return viewModel;
	}

	public virtual bool AddResource(IResourceViewModel viewModel, int index)
	{
		if (iResources == null)
			return false;
		object resource = viewModel.Model;
		if (resource == null)
			return false;

		isUpdating = true;
		// An index of -1 becomes Count, which appends; appendResource then mirrors the same index.
		iResources.Insert(index == -1 ? iResources.Count : index, resource);
		isUpdating = false;

		appendResource(viewModel, index);
		RaiseInvalidateActivityIndexes(resourceViewModels);

		return true;
	}

	public virtual int RemoveResource(IResourceViewModel viewModel)
	{
		if (UndoEnabled)
		{
			var command = new RemoveResourceCommand(this, viewModel);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
			return command.Result;
		}
		return DoRemoveResource(viewModel);
	}

	public virtual int DoRemoveResource(IResourceViewModel viewModel)
	{
		if (iResources == null)
			return -1;
		object resource = viewModel.Model;
		if (resource == null)
			return -1;

		isUpdating = true;
		iResources.Remove(resource);
		isUpdating = false;

		return removeResource(resource, viewModel);
	}

	private int removeResource(object resource, IResourceViewModel viewModel)
	{
		int ret = resourceViewModels.IndexOf(viewModel);
		resourceViewModels.RemoveAt(ret);
		// Allocations are copied with ToList because each removal changes viewModel.Allocations
		// during the loop.
		foreach (var res in viewModel.Allocations.ToList())
			RemoveResourceAllocation(res);

		unmapResourceViewModel(viewModel);

		RaiseInvalidateActivityIndexes(resourceViewModels);
		return ret;
	}
	// ---- Resource Allocations

	public IResourceAllocationViewModel CreateResourceAllocation(IResourceViewModel resource, IActivityViewModel activity)
	{
		if (UndoEnabled)
		{
			var command = new CreateResourceAllocationCommand(this, resource, activity);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
			return command.Result;
		}
		return DoCreateResourceAllocation(resource, activity);
	}

	public IResourceAllocationViewModel DoCreateResourceAllocation(IResourceViewModel resource, IActivityViewModel activity)
	{
		if (resource == null || activity == null || resource.Model == null || activity.Model == null)
			return null;
		object model = null;
		if (ResourceAllocationActivator != null)
		{
			try { model = ResourceAllocationActivator.CreateInstance(); }
			catch { }
		}
		if (model == null)
			model = new ResourceAllocation();
		var allocation = model is ResourceAllocation
			? new AllocationViewModel(model as ResourceAllocation, this, resource, activity)
			: new AllocationViewModel(model, this, resource, activity);

		// The new allocation starts with the activity's start time and duration.
		allocation.StartTime = activity.StartTime;
		allocation.Duration = activity.Duration;

		if (!AddResourceAllocation(allocation, -1, -1))
			return null;
		return allocation;
	}

	public bool AddResourceAllocation(IResourceAllocationViewModel viewModel, int activityIndex, int index)
	{
		if (iResourceAllocations == null)
			return false;
		if (viewModel.Model == null)
			return false;

		// isUpdating stays raised across all the steps, so the model-list Add and the resource
		// view model's CollectionChanged are both ignored by onResourceAllocationsChanged.
		isUpdating = true;

		iResourceAllocations.Add(viewModel.Model);
		mapAllocationViewModel(viewModel);

		// A resource view model that is not yet mapped is appended to the resource list, so
		// allocating an unlisted resource also adds that resource to the view.
		if (FindResourceViewModel(viewModel.Resource.Model) == null)
			appendResource(viewModel.Resource, -1);

		viewModel.Activity.AddResourceAllocation(viewModel);
		viewModel.Resource.AddResourceAllocation(viewModel);

		isUpdating = false;

		RaiseInvalidateActivityIndexes(resourceViewModels);
		return true;
	}

	public void RemoveResourceAllocation(IResourceAllocationViewModel viewModel)
	{
		if (UndoEnabled)
		{
			var command = new RemoveResourceAllocationCommand(this, viewModel);
			StartCompositeOperation();
			ExecuteCommand(command);
			CommitCompositeOperation();
		}
		else
		{
			int ignored1;
			int ignored2;
			DoRemoveResourceAllocation(viewModel, out ignored1, out ignored2);
		}
	}

	public void DoRemoveResourceAllocation(IResourceAllocationViewModel viewModel, out int activityIndex, out int resourceIndex)
	{
		activityIndex = resourceIndex = -1;
		if (iResourceAllocations == null)
			return;
		if (viewModel.Model == null)
			return;

		isUpdating = true;
		// The out values are the positions the allocation held in the activity's and the
		// resource's lists, as reported by their removal methods; both stay -1 when the method
		// returns early.
		activityIndex = viewModel.Activity.RemoveResourceAllocation(viewModel);
		resourceIndex = viewModel.Resource.RemoveResourceAllocation(viewModel);
		iResourceAllocations.Remove(viewModel.Model);
		unmapAllocationViewModel(viewModel);

		isUpdating = false;
	}

	public virtual void ExecuteCommand(Command command)
	{
		if (command == null)
			throw new System.ArgumentNullException("Command cannot be null.");
		// Rejects commands created for another project. With undo disabled, a valid command is
		// accepted, but nothing executes it.
		if (command.Project != this)
			throw new System.InvalidOperationException("This command does not belong this project.");

		if (undoManager != null)
			undoManager.ExecuteCommand(command);
	}

	public virtual void StartCompositeOperation()
	{
		if (undoManager != null)
			undoManager.StartCompositeOperation();
	}

	public virtual void CancelCompositeOperation()
	{
		if (undoManager != null)
			undoManager.EndCompositeOperation(false);
	}

	public virtual void CommitCompositeOperation()
	{
		if (undoManager != null)
			undoManager.EndCompositeOperation(true);
	}

	/// <summary>
	/// Replaces the history with an empty one only while undo is enabled; it never turns undo on.
	/// </summary>
	public virtual void PurgeUndoHistory()
	{
		if (UndoEnabled)
			undoManager = new UndoHistory(this);
	}

	public virtual void Undo()
	{
		if (undoManager != null)
			undoManager.Undo();
	}

	public virtual void Redo()
	{
		if (undoManager != null)
			undoManager.Redo();
	}

	public virtual void RaiseActionUndone(Command affectedCommand)
	{
		if (ActionUndone != null)
			ActionUndone(this, new IxvoTran.DataViews.Wpf.UndoEventArgs(affectedCommand));
	}

	public virtual void RaiseActionRedone(Command affectedCommand)
	{
		if (ActionRedone != null)
			ActionRedone(this, new IxvoTran.DataViews.Wpf.UndoEventArgs(affectedCommand));
	}


	protected virtual void RaisePropertyChanged(PropertyChangedEventArgs e)
	{
		if (PropertyChanged != null)
			PropertyChanged(this, e);
	}

	/// <summary>
	/// The event's sender is the affected collection, not this project, and the EventArgs is null,
	/// so listeners must not dereference it.
	/// </summary>
	protected void RaiseInvalidateActivityIndexes(IEnumerable collection)
	{
		if (InvalidateActivityIndexes != null)
			InvalidateActivityIndexes(collection, null);
	}

	protected void RaiseChanged()
	{
		if (Changed != null)
			Changed(this, EventArgs.Empty);
	}

	public virtual IEnumerable<IActivityViewModel> Activities
	{
		get { return activityViewModels; }
	}

	public virtual IEnumerable<IDependencyViewModel> Dependencies
	{
		get { return dependencyViewModels; }
	}

	public virtual IEnumerable<IResourceViewModel> Resources
	{
		get { return resourceViewModels; }
	}

	public virtual IEnumerable<IResourceAllocationViewModel> ResourceAllocations
	{
		// Walks the whole activity tree lazily on every enumeration, yielding each activity's
		// allocations in tree order.
		get
		{
			var activities = this.AllActivities();
			foreach (var activity in activities)
			{
				foreach (var allocation in activity.ResourceAllocations)
					yield return allocation;
			}
		}
	}

	public virtual IActivator ActivityActivator
	{
		get { return activityActivator; }
		set { activityActivator = value; }
	}

	public virtual IActivator DependencyActivator
	{
		get { return dependencyActivator; }
		set { dependencyActivator = value; }
	}

	public virtual IActivator ResourceActivator
	{
		get { return resourceActivator; }
		set { resourceActivator = value; }
	}

	public virtual IActivator ResourceAllocationActivator
	{
		get { return resourceAllocationActivator; }
		set { resourceAllocationActivator = value; }
	}

	public virtual IxvoTran.DataViews.Wpf.SortedObservableCollection<DayOfWeek> NonWorkingDays
	{
		get { return nonWorkingDays; }
		set
		{
			if (nonWorkingDays == value)
				return;
			nonWorkingDays = value;
			// A newly assigned collection is switched to unique items; FindFreePeriod reads the
			// current collection each time it runs.
			nonWorkingDays.AreItemsUnique = true;
			RaisePropertyChanged(new PropertyChangedEventArgs("NonWorkingDays"));
		}
	}

	public virtual TimeRangeCollection NonWorkingHours
	{
		get { return nonWorkingHours; }
		set
		{
			if (nonWorkingHours == value)
				return;
			nonWorkingHours = value;
			nonWorkingHours.AreItemsUnique = true;
			RaisePropertyChanged(new PropertyChangedEventArgs("NonWorkingHours"));
		}
	}

	public bool IsEndTimeSticky
	{
		get { return stickyEnd; }
		set { stickyEnd = value; }
	}

	public virtual System.Windows.Input.ICommand CreateActivityCommand
	{
		get
		{
			// Created on first use. The command parameter is used as the parent, so a null or
			// non-activity parameter creates a top-level activity, and the new activity is
			// appended.
			if (createActivityCommand == null)
				createActivityCommand = new RelayCommand(
					delegate(object parameter) { CreateActivity(parameter as IActivityViewModel, -1); });
			return createActivityCommand;
		}
	}

	public virtual bool UndoEnabled
	{
		get { return undoManager != null; }
		set
		{
			// Turning undo on starts an empty history and turning it off discards it; setting the
			// current value again keeps the existing history.
			if (UndoEnabled != value)
				undoManager = value ? new UndoHistory(this) : null;
		}
	}

	public virtual bool CanUndo
	{
		// The UndoEnabled check runs first, so undoManager is never dereferenced while it is null.
		get { return UndoEnabled && undoManager.CanUndo; }
	}

	public virtual bool CanRedo
	{
		get { return UndoEnabled && undoManager.CanRedo; }
	}

	public virtual System.Windows.Input.ICommand UndoCommand
	{
		get
		{
			if (undoCommand == null)
				undoCommand = new RelayCommand(
					delegate(object parameter) { Undo(); },
					delegate(object parameter) { return CanUndo; });
			return undoCommand;
		}
	}

	public virtual System.Windows.Input.ICommand RedoCommand
	{
		get
		{
			if (redoCommand == null)
				redoCommand = new RelayCommand(
					delegate(object parameter) { Redo(); },
					delegate(object parameter) { return CanRedo; });
			return redoCommand;
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;


	public event EventHandler<IxvoTran.DataViews.Wpf.UndoEventArgs> ActionUndone;

	public event EventHandler<IxvoTran.DataViews.Wpf.UndoEventArgs> ActionRedone;

	public event EventHandler InvalidateActivityIndexes;

	public event EventHandler Changed;

	/// <summary>
	/// Removes all activities.
	/// </summary>
	public void ClearActivities()
	{
		// Removes from the end, so each removal takes the last item and no indexes shift; all
		// removals are grouped in one composite operation.
		if (activityViewModels.Count == 0)
			return;
		StartCompositeOperation();
		while (activityViewModels.Count > 0)
			RemoveActivity(activityViewModels[activityViewModels.Count - 1]);
		CommitCompositeOperation();
	}

	/// <summary>
	/// Removes all dependencies.
	/// </summary>
	public void ClearDependencies()
	{
		if (dependencyViewModels.Count == 0)
			return;
		StartCompositeOperation();
		while (dependencyViewModels.Count > 0)
			RemoveDependency(dependencyViewModels[dependencyViewModels.Count - 1]);
		CommitCompositeOperation();
	}

	public void ClearResources()
	{
		if (resourceViewModels.Count == 0)
			return;
		StartCompositeOperation();
		while (resourceViewModels.Count > 0)
			RemoveResource(resourceViewModels[resourceViewModels.Count - 1]);
		CommitCompositeOperation();
	}

	public void ClearResourceAllocations()
	{
		// Checks the map, but the loop re-enumerates the activity tree through ResourceAllocations
		// on every pass.
		if (allocationToModelMap.Count == 0)
			return;
		StartCompositeOperation();
		while (ResourceAllocations.Count() > 0)
			RemoveResourceAllocation(ResourceAllocations.ElementAt(ResourceAllocations.Count() - 1));
		CommitCompositeOperation();
	}

	public DateTime? ProjectStart
	{
		get { return projectStart; }
		set
		{
			// PropertyChanged is raised only when the value actually changes; FindFreePeriod uses
			// these bounds as its search window.
			if (projectStart == value)
				return;
			projectStart = value;
			RaisePropertyChanged(new PropertyChangedEventArgs("ProjectStart"));
		}
	}

	public DateTime? ProjectEnd
	{
		get { return projectEnd; }
		set
		{
			if (projectEnd == value)
				return;
			projectEnd = value;
			RaisePropertyChanged(new PropertyChangedEventArgs("ProjectEnd"));
		}
	}

	/// <summary>
	/// A FrameworkElement used only to host two dependency properties, so that WPF bindings with
	/// property paths can read and write dependency endpoints on arbitrary model objects. The model
	/// also becomes its DataContext.
	/// </summary>
	private class DependencyEndpoints : FrameworkElement
	{
		public DependencyEndpoints(object dataContext)
		{
			DataContext = dataContext;
		}

		public object From
		{
			get { return GetValue(FromProperty); }
			set { SetValue(FromProperty, value); }
		}

		public object To
		{
			get { return GetValue(ToProperty); }
			set { SetValue(ToProperty, value); }
		}

		public static readonly DependencyProperty FromProperty =
			DependencyProperty.Register(StringDecoder.GetString(30110), typeof(object), typeof(DependencyEndpoints));

		public static readonly DependencyProperty ToProperty =
			DependencyProperty.Register(StringDecoder.GetString(30125), typeof(object), typeof(DependencyEndpoints));
	}
}
