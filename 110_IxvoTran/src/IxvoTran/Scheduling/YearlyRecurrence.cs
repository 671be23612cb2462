namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the method used to calculate the recurrences when RecurrencePattern specifies a yearly recurrence.
    /// </summary>
    public enum YearlyRecurrence
    {
        /// <summary>
        /// Specifies the yearly recurrence by specific date (day number).
        /// </summary>
        SpecificDate,

        /// <summary>
        /// Specifies the yearly recurrence by day type.
        /// </summary>
        ByDayType,
    }
}
