namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Describes how an item relates to a single day in the view.
	/// </summary>
	internal enum ScheduleItemPresence
	{
		/// <summary>Does not intersect with the view day</summary>
		NotVisible,
		/// <summary>Item covers the entire day, but doesn't start/stop at this day explicitly</summary>
		WholeDay,
		/// <summary>Contained entirely within this day</summary>
		Inside
	}
}
