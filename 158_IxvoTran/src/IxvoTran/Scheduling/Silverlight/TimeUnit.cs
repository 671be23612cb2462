namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Specified the time scale for a timetable view represented by a ResourceView calendar type.
    /// </summary>
	public enum TimeUnit
	{
        /// <summary>
        /// Each time unit in the view represents a single second.
        /// </summary>
        Second,
        /// <summary>
        /// Each time unit in the view represents a single minut.
        /// </summary>
        Minute,
        /// <summary>
        /// Each time unit in the view represents a single hour.
        /// </summary>
        Hour,
        /// <summary>
        /// Each time unit in the view represents a single day.
        /// </summary>
        Day,
        /// <summary>
        /// Each time unit in the view represents a single week.
        /// </summary>
        Week,
        /// <summary>
        /// Each time unit in the view represents a single month.
        /// </summary>
        Month,
        /// <summary>
        /// Each time unit in the view represents a single year.
        /// </summary>
        Year
	}
}
