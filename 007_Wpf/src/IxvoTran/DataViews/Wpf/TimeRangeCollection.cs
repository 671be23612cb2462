namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// Periods of the day in the order of their start, such as a project's non-working hours.
	/// </summary>
	public class TimeRangeCollection : SortedObservableCollection<TimeRange>
	{
		public TimeRangeCollection()
		{
		}

		public TimeRangeCollection(bool areItemsUnique)
			: base(areItemsUnique)
		{
		}
	}
}
