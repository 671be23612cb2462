namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the method for the end of a recurrence.
    /// </summary>
    public enum RecurrenceEnd
    {
        /// <summary>
        /// The recurrence does not end.
        /// </summary>
        Never,

        /// <summary>
        /// The recurrence ends after a fixed number of occurrences.
        /// </summary>
        NumOccurrences,

        /// <summary>
        /// The recurrence ends after a specific date.
        /// </summary>
        EndDate
    };
}
