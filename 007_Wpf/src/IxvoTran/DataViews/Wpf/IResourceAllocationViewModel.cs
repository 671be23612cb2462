using System;
using System.ComponentModel;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The view model of the allocation of a resource to an activity for a period.
	/// </summary>
	public interface IResourceAllocationViewModel : INotifyPropertyChanged
	{
		object Model { get; }
		IActivityViewModel Activity { get; }
		IResourceViewModel Resource { get; }
		DateTime StartTime { get; set; }
		DateTime EndTime { get; set; }
		TimeSpan Duration { get; set; }

		/// <summary>
		/// Gets or sets the lane of the allocation within its resource's row.
		/// </summary>
		int Index { get; set; }
	}
}
