namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Defines style of monthly recurrences in IxvoTran.Period namespace.
    /// </summary>
    public enum MonthlyRecurrence
    {
        /// <summary>
        /// By numeric day of month.
        /// </summary>
        ByDayNumber,
        /// <summary>
        /// By type of day of month.
        /// </summary>
        ByDayType
    }
}
