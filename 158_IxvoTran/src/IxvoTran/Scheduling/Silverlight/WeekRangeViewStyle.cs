namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Defines the style of the WeewRange calendar visualization.
	/// </summary>
	public enum WeekRangeViewStyle
	{
		/// <summary>
		/// Each occurrence of the Visualization.Start Year is displayed on row.
		/// </summary>
		WeekPerRow,

		/// <summary>
		/// The WeekRangeView displays single week/day per column style visualization.
		/// </summary>
		SingleWeek
	}
}
