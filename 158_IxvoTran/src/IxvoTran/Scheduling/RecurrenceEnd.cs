namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Defines the type of the Simple Recurrence pattern ends.
	/// </summary>
	public enum RecurrenceEnd
	{
		/// <summary>
		/// The pattern instances are infinite.
		/// </summary>
        Never,
        /// <summary>
        /// The pattern instances are limited by number of occurrences.
        /// </summary>
        NumOccurrences,
        /// <summary>
        /// The pattern instances are limited by the last time they can start.
        /// </summary>
        EndDate
	}
}
