namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the method used to calculate the recurrences for daily pattern based on RecurrencePattern.
    /// </summary>
    public enum DailyRecurrence
    {
        /// <summary>
        /// Specifies the recurrence by an interval of days.
        /// </summary>
        ByDayInterval,

        /// <summary>
        /// Specifies the recurrence for each workday.
        /// </summary>
        EveryWorkday,

        /// <summary>
        /// Specifies the recurrence for each weekend day.
        /// </summary>
        EveryWeekend,
    }
}
