namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Defines style of yearly recurrences in IxvoTran.Period namespace.
    /// </summary>
    public enum YearlyRecurrence
    {
        /// <summary>
        /// By specific month and numeric day of month.
        /// </summary>
        SpecificDate,
        /// <summary>
        /// By type of day of month and month.
        /// </summary>
        ByDayType
    }
}
