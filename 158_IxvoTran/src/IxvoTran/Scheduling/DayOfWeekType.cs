namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Types of days of week.
    /// </summary>
    public enum DayOfWeekType
    {
        /// <summary>
        /// Any day.
        /// </summary>
        AnyDay,
        /// <summary>
        /// Any workday.
        /// </summary>
        Workday,
        /// <summary>
        /// Any day from the weekend.
        /// </summary>
        Weekend,
        /// <summary>
        /// Sunday.
        /// </summary>
        Sunday,
        /// <summary>
        /// Monday.
        /// </summary>
        Monday,
        /// <summary>
        /// Tuesday.
        /// </summary>
        Tuesday,
        /// <summary>
        /// Wednesday.
        /// </summary>
        Wednesday,
        /// <summary>
        /// Thursday.
        /// </summary>
        Thursday,
        /// <summary>
        /// Friday.
        /// </summary>
        Friday,
        /// <summary>
        /// Saturday.
        /// </summary>
        Saturday
    }
}
