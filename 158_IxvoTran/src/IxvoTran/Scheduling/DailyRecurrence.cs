namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Defines style of daily recurrences in IxvoTran.Period namespace.
    /// </summary>
    public enum DailyRecurrence
    {
        /// <summary>
        /// Every n-th day.
        /// </summary>
        ByDayInterval,
        /// <summary>
        /// Monday to Friday.
        /// </summary>
        EveryWorkday,
        /// <summary>
        /// Saturday and Sunday.
        /// </summary>
        EveryWeekend
    }
}
