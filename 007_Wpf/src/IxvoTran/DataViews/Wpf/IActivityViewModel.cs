using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The view model of an activity: a row of the activity chart, with its subactivities and the
	/// resource allocations made for it.
	/// </summary>
	public interface IActivityViewModel : INotifyPropertyChanged, INotifyCollectionChanged
	{
		/// <summary>
		/// Gets the activity data item the view model stands for.
		/// </summary>
		object Model { get; }

		/// <summary>
		/// Gets the activity this one is a subactivity of, or null.
		/// </summary>
		IActivityViewModel Parent { get; }

		/// <summary>
		/// Gets the view models of the subactivities; an IList when the data item can hold
		/// subactivities.
		/// </summary>
		IEnumerable<IActivityViewModel> Subactivities { get; }

		/// <summary>
		/// Gets the allocations of resources to the activity.
		/// </summary>
		IEnumerable<IResourceAllocationViewModel> ResourceAllocations { get; }

		string ActivityName { get; set; }
		DateTime StartTime { get; set; }
		DateTime EndTime { get; set; }
		TimeSpan Duration { get; set; }

		/// <summary>
		/// Gets whether the activity takes no time.
		/// </summary>
		bool IsMilestone { get; }

		/// <summary>
		/// Gets or sets whether a summary activity follows the dates of its subactivities.
		/// </summary>
		ScheduleMode ScheduleMode { get; set; }

		/// <summary>
		/// Gets or sets the row of the activity in the chart.
		/// </summary>
		int Index { get; set; }

		/// <summary>
		/// Gets or sets the bounds of the activity's bar in the chart.
		/// </summary>
		Rect Bounds { get; set; }

		/// <summary>
		/// Gets or sets whether <see cref="Bounds"/> is up to date.
		/// </summary>
		bool IsBoundsValid { get; set; }

		/// <summary>
		/// Inserts a subactivity data item into the data item's subactivities (at the end for -1).
		/// </summary>
		void AddModelChild(int index, object model);

		/// <summary>
		/// Removes a subactivity data item from the data item's subactivities.
		/// </summary>
		void RemoveModelChild(object model);

		/// <summary>
		/// Makes the summary activities above this one span their subactivities again.
		/// </summary>
		void AutoUpdate();

		void AddResourceAllocation(IResourceAllocationViewModel allocation);

		/// <summary>
		/// Removes the allocation and returns the index it had, or -1.
		/// </summary>
		int RemoveResourceAllocation(IResourceAllocationViewModel allocation);
	}
}
