namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the method used to calculate the recurrences when RecurrencePattern specifies a monthly recurrence.
    /// </summary>
    public enum MonthlyRecurrence
    {
        /// <summary>
        /// Specifies the monthly recurrence by day number.
        /// </summary>
        ByDayNumber,

        /// <summary>
        /// Specifies the monthly recurrence by day type.
        /// </summary>
        ByDayType,
    }
}
