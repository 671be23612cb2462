namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Used to specify a pattern that repeats at regular intervals.
	/// </summary>
    public enum RecurrencePattern
	{
        /// <summary>
        /// Repeats at daily intervals.
        /// </summary>
        Daily,
        /// <summary>
        /// Repeats at weekly intervals.
        /// </summary>
        Weekly,
        /// <summary>
        /// Repeats at monthly intervals.
        /// </summary>
        Monthly,
        /// <summary>
        /// Repeats at yearly intervals.
        /// </summary>
        Yearly,
        /// <summary>
        /// Repeats on single or multiple time intervals in a day, specified by a parent recurrence.
        /// </summary>
        ByTimeInterval
	}
}
