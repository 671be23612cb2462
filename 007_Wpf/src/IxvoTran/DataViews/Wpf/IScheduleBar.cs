namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Windows;

	/// <summary>
	/// A bar of a schedule row: its period, and the lane it takes among <see cref="LaneCount"/>
	/// lanes of the row.
	/// </summary>
	internal interface IScheduleBar
	{
		DateTime StartTime { get; }
		DateTime EndTime { get; }
		int Lane { get; }
		int LaneCount { get; }

		/// <summary>Tells the bar where it was placed in its row.</summary>
		void OnPlaced(Rect bounds);
	}
}
