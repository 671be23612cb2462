using System;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// The built-in allocation data item: a resource working on an activity for a period.
	/// </summary>
	public class ResourceAllocation : ModelBase
	{
		object activity;
		object resource;
		string activityName;
		DateTime startTime;
		DateTime endTime;
		double progress;

		public object Activity
		{
			get { return activity; }
			set { SetProperty(ref activity, value); }
		}

		public object Resource
		{
			get { return resource; }
			set { SetProperty(ref resource, value); }
		}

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

		public double Progress
		{
			get { return progress; }
			set { SetProperty(ref progress, value); }
		}
	}
}
