using System;
using System.Collections.ObjectModel;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The built-in activity data item.
	/// </summary>
	public class Activity : ModelBase
	{
		string activityName;
		DateTime startTime;
		DateTime endTime;
		double progress;
		ObservableCollection<object> subactivities = new ObservableCollection<object>();

		public string ActivityName
		{
			get { return activityName; }
			set { SetProperty(ref activityName, value); }
		}

		public DateTime StartTime
		{
			get { return startTime; }
			set { SetProperty(ref startTime, value); }
		}

		public DateTime EndTime
		{
			get { return endTime; }
			set { SetProperty(ref endTime, value); }
		}

		/// <summary>
		/// Gets or sets the part of the activity that is done, from 0 to 1.
		/// </summary>
		public double Progress
		{
			get { return progress; }
			set { SetProperty(ref progress, value); }
		}

		/// <summary>
		/// Gets the subactivity data items.
		/// </summary>
		public ObservableCollection<object> Subactivities
		{
			get { return subactivities; }
		}
	}
}
