namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the pattern of a recurring schedule item.
    /// </summary>
    public enum RecurrencePattern
    {
        /// <summary>
        /// Recursion occurs at a daily interval.
        /// </summary>
        Daily,

        /// <summary>
        /// Recursion occurs on specific days of the week at the week interval.
        /// </summary>
        Weekly,

        /// <summary>
        /// Recursion occurs on a day of a month at a month interval.
        /// </summary>
        Monthly,

        /// <summary>
        /// Recursion occurs on a specific day of a specific month.
        /// </summary>
        Yearly,

        /// <summary>
        /// Recursion occurs at a fixed time interval.
        /// </summary>
        ByTimeInterval
    }
}
